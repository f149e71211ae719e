/*
 * Models quotes near the money for an underlying. OptionATMQuote holds the underlying's bid, ask
 * and last prices, its implied and historical volatility figures, and a list of
 * SingleOptionATMQuote rows. Each row pairs a call and a put with their symbols, strikes, quote
 * times, prices and days to expiration. Both classes override ToString to build one flat text
 * line, and the outer class embeds each row's string in brackets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Runtime.Serialization;

namespace ValreNex.OptionNavigator.Server.Common {

	/// <summary>
	/// The properties carry DataMember, but the class has no DataContract attribute. The data
	/// contract serializer therefore ignores those markings and serializes public read/write
	/// members instead.
	/// </summary>
	public class SingleOptionATMQuote {
		[DataMember]
		public string CallSymbol { get; set; }
		[DataMember]
		public DateTime CallQuoteTime { get; set; }
		[DataMember]
		public decimal CallStrike { get; set; }
		[DataMember]
		public decimal CallBidPrice { get; set; }
		[DataMember]
		public decimal CallAskPrice { get; set; }
		[DataMember]
		public decimal CallLastPrice { get; set; }
		[DataMember]
		public string PutSymbol { get; set; }
		[DataMember]
		public DateTime PutQuoteTime { get; set; }
		[DataMember]
		public decimal PutStrike { get; set; }
		[DataMember]
		public decimal PutBidPrice { get; set; }
		[DataMember]
		public decimal PutAskPrice { get; set; }
		[DataMember]
		public decimal PutLastPrice { get; set; }
		[DataMember]
		public int DaysToExpiration { get; set; }
		[DataMember]
		public int TradingDaysToExpiration { get; set; }

		/// <summary>
		/// Writes the call fields, then the put fields, then the two day counts, as comma-separated
		/// Name=value pairs. AppendFormat gets no format provider, so dates and decimals use the
		/// current culture.
		/// </summary>
		public override string ToString() {
			StringBuilder strb = new StringBuilder();
			strb.AppendFormat("CallSymbol={0},CallQuoteTime={1},CallStrike={2},CallBidPrice={3},CallAskPrice={4},CallLastPrice={5}",
				CallSymbol, CallQuoteTime, CallStrike, CallBidPrice, CallAskPrice, CallLastPrice);
			strb.AppendFormat(",PutSymbol={0},PutQuoteTime={1},PutStrike={2},PutBidPrice={3},PutAskPrice={4},PutLastPrice={5}",
				PutSymbol, PutQuoteTime, PutStrike, PutBidPrice, PutAskPrice, PutLastPrice);
			strb.AppendFormat(",DaysToExpiration={0},TradingDaysToExpiration={1}",
				DaysToExpiration, TradingDaysToExpiration);
			return strb.ToString();
		}
	}

	public class OptionATMQuote {

		/// <summary>
		/// Starts OptionQuotes as an empty list, so ToString can read Count and enumerate it. If a
		/// caller sets it to null, ToString throws.
		/// </summary>
		public OptionATMQuote() {
			OptionQuotes = new List<SingleOptionATMQuote>();
		}

		[DataMember]
		public string UnderlyingSymbol { get; set; }
		[DataMember]
		public DateTime QuoteTime { get; set; }
		[DataMember]
		public decimal BidPrice { get; set; }
		[DataMember]
		public decimal AskPrice { get; set; }
		[DataMember]
		public decimal LastPrice { get; set; }
		[DataMember]
		public decimal ImpliedVolComposite { get; set; }
		[DataMember]
		public decimal ImpliedVolFront { get; set; }
		[DataMember]
		public decimal HistVol20 { get; set; }
		[DataMember]
		public decimal HistVol40 { get; set; }
		[DataMember]
		public decimal HistVol80 { get; set; }
		[DataMember]
		public List<SingleOptionATMQuote> OptionQuotes { get; set; }

		/// <summary>
		/// Top-level fields are joined with semicolons, while each row's own string uses commas.
		/// After the count and a colon, rows are wrapped in brackets and separated by commas, as in
		/// ";OptionQuotes=2:[...],[...]".
		/// </summary>
		public override string ToString() {
			StringBuilder strb = new StringBuilder();
			strb.AppendFormat("UnderlyingSymbol={0};QuoteTime={1};BidPrice={2};AskPrice={3};LastPrice={4}",
				UnderlyingSymbol, QuoteTime, BidPrice, AskPrice, LastPrice);
			strb.AppendFormat(";ImpliedVolComposite={0};ImpliedVolFront={1};HistVol20={2};HistVol40={3};HistVol80={4}",
				ImpliedVolComposite, ImpliedVolFront, HistVol20, HistVol40, HistVol80);
			strb.AppendFormat(";OptionQuotes={0}:", OptionQuotes.Count);
			// bFirst keeps a comma from appearing before the first row.
			bool bFirst=true;
			foreach( SingleOptionATMQuote optquote in OptionQuotes ) {
				if( !bFirst )
					strb.Append(",");
				strb.AppendFormat("[{0}]", optquote.ToString());
				bFirst=false;
			}
			return strb.ToString();
		}
	}


}
