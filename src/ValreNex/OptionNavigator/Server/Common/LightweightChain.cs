/*
 * Describes an option chain in compact form. It holds a base name and a list of expirations, each
 * with an underlying symbol, root name, hint text, date, type, and strikes that pair a strike
 * price with call and put symbols.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ValreNex.OptionNavigator.Server.Common {
	[DataContract]
	public class LightweightChain {

		public enum ExpirationType {
			Unknown=0,
			Weekly=3, Monthly=4, Quarterly=5
		}

		/// <summary>
		/// Expirations, and each expiration's Strikes, start null rather than empty.
		/// </summary>
		[DataMember]
		public List<SeriesExpiration> Expirations = null;

		[DataMember]
		public string BaseName;


		[DataContract]
		public class SeriesExpiration {
			[DataMember]
			public string UnderlyingSymbol;
			[DataMember]
			public string RootName;
			[DataMember]
			public string ExpirationHint;
			[DataMember]
			public DateTime Expiration;
			/// <summary>
			/// A new expiration defaults to Monthly rather than Unknown.
			/// </summary>
			[DataMember]
			public ExpirationType ExpType = ExpirationType.Monthly;

			[DataMember]
			public List<Strike> Strikes = null;


		}

		[DataContract]
		public class Strike {
			[DataMember]
			public decimal StrikePrice;
			[DataMember]
			public string CallSymbol;
			[DataMember]
			public string PutSymbol;
		}

	}

	
}
