/*
 * Holds one equity's data as a serializable data contract. It carries the ticker and description,
 * live prices and an end-of-day price, and display strings for price and volatility. It also
 * carries the option expirations, dividend records with an annual rate and amount, and historical
 * and implied volatility histories. Every member is a plain get/set with no checks, so the arrays
 * and histories stay null until a caller assigns them.
 */
using System;
using System.ServiceModel;
using System.Runtime.Serialization;
using ValreNex.Utility.InstrumentLib;
using ValreNex.Utility.InstrumentLib.Options;
using ValreNex.Models.SharedModels;
using ValreNex.OptionNavigator.Models.MarketClasses;

namespace ValreNex.OptionNavigator.Server.Common {
	[Serializable]
	[DataContract]
	public class Equity {
		Prices pricing;
		decimal eodPrice;
		string ticker, description;
		string priceString, volatilityString;
		/// <summary>
		/// Expirations and Dividends start null rather than empty, so code that reads them has to
		/// handle null.
		/// </summary>
		EquityOptionExpiration[] expirations;
		EquityDividend[] dividends;
		/// <summary>
		/// AnnualDividendRate is a double and AnnualDividendAmount a decimal; nothing in this class
		/// derives either from Dividends or from the other.
		/// </summary>
		double annualDividendRate;
		decimal annualDividendAmount;

		[DataMember]
		public string Ticker {
			get { return ticker; }
			set { ticker = value; }
		}
		[DataMember]
		public string Description {
			get { return description; }
			set { description = value; }
		}
		[DataMember]
		public Prices Pricing {
			get { return pricing; }
			set { pricing = value; }
		}
		[DataMember]
		public decimal EODPrice {
			get { return eodPrice; }
			set { eodPrice = value; }
		}
		[DataMember]
		public string VolatilityString {
			get { return volatilityString; }
			set { volatilityString = value; }
		}
		[DataMember]
		public string PriceString {
			get { return priceString; }
			set { priceString = value; }
		}
		[DataMember]
		public EquityOptionExpiration[] Expirations {
			get { return expirations; }
			set { expirations = value; }
		}
		[DataMember]
		public EquityDividend[] Dividends {
			get { return dividends; }
			set { dividends = value; }
		}
		[DataMember]
		public double AnnualDividendRate {
			get { return annualDividendRate; }
			set { annualDividendRate = value; }
		}
		[DataMember]
		public decimal AnnualDividendAmount {
			get { return annualDividendAmount; }
			set { annualDividendAmount = value; }
		}
		[DataMember]
		public HVHistory HVHistory { get; set; }
		[DataMember]
		public IVHistory IVHistory { get; set; }
	}
}
