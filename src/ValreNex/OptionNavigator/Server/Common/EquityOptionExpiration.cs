/*
 * Describes one option expiration of an equity: its date and type, an ID, an underlying count, an
 * option-properties string, a volatility figure, and its strikes keyed by strike price. Because
 * Strikes is a SortedDictionary, enumerating it returns strikes in ascending price order.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ServiceModel;
using ValreNex.Models.SharedModels;
using ValreNex.Utility.InstrumentLib.Options;

namespace ValreNex.OptionNavigator.Server.Common
{
	[Serializable]
	[DataContract]
	public class EquityOptionExpiration
	{
		/// <summary>
		/// Starts as an empty dictionary, so a new instance can take strikes at once. Adding a
		/// strike price that is already present with Add throws, while the indexer replaces the
		/// entry.
		/// </summary>
		private SortedDictionary<decimal, OptionStrike> strikes = new SortedDictionary<decimal, OptionStrike>();
		DateTime expiration;
		ExpirationType expirationType;
		int expirationID;
		int underlyingCount;
		string optionProperties;
		double volatility;

		[DataMember]
		public DateTime Expiration
		{
			get { return expiration; }
			set { expiration = value; }
		}
		[DataMember]
		public ExpirationType ExpirationType
		{
			get { return expirationType; }
			set { expirationType = value; }
		}
		[DataMember]
		public int ExpirationID
		{
			get { return expirationID; }
			set { expirationID = value; }
		}
		[DataMember]
		public string OptionProperties
		{
			get { return optionProperties; }
			set { optionProperties = value; }
		}
		[DataMember]
		public int UnderlyingCount
		{
			get { return underlyingCount; }
			set { underlyingCount = value; }
		}
		[DataMember]
		public double Volatility
		{
			get { return volatility; }
			set { volatility = value; }
		}
		[DataMember]
		public SortedDictionary<decimal, OptionStrike> Strikes
		{
			get { return strikes; }
			set { strikes = value; }
		}
	}
}
