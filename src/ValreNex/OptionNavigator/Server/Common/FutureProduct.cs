/*
 * Groups the futures contracts of one product in a SortedDictionary keyed by integer. It also
 * holds the product's symbol base, descriptive strings, commodity properties and volatility
 * histories. CalculateImpliedVolatilities visits the contracts in ascending key order and has each
 * one recompute its option volatilities. NextValidContract moves a month code onto a month that
 * the product lists in MonthCodes.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Runtime.Serialization;
using ValreNex.Utility.InstrumentLib;
using ValreNex.OptionNavigator.Models.MarketClasses;

namespace ValreNex.OptionNavigator.Server.Common
{
	[Serializable]
	[DataContract]
    [ServiceBehavior(IncludeExceptionDetailInFaults = true)]
	public class FutureProduct
	{
		private SortedDictionary<int, FutureExpiration> futures = new SortedDictionary<int, FutureExpiration>();

		string symbolBase;
		string description;
		string priceString;
		string monthCodes;
		CommodityProperties commodityProperties;

		[DataMember]
		public string SymbolBase
		{
			get { return symbolBase; }
			set { symbolBase = value; }
		}
		[DataMember]
		public string Description
		{
			get { return description; }
			set { description = value; }
		}
		[DataMember]
		public string PriceString
		{
			get { return priceString; }
			set { priceString = value; }
		}
		[DataMember]
		public string MonthCodes
		{
			get { return monthCodes; }
			set { monthCodes = value; }
		}
		[DataMember]
		public CommodityProperties CommodityProperties
		{
			get { return commodityProperties; }
			set { commodityProperties = value; }
		}
		[DataMember]
		public SortedDictionary<int, FutureExpiration> Futures
		{
			get { return futures; }
			set { futures = value; }
		}
		[DataMember]
		public int ProductID { get; set; }
		[DataMember]
		public Dictionary<int, IVHistory> IVHistory { get; set; }
		[DataMember]
		public HVHistory HVHistory { get; set; }
		[DataMember]
		public string HistoricalVolatilityString { get; set; }

		public void CalculateImpliedVolatilities(DateTime time)
		{
			foreach (FutureExpiration expiration in futures.Values)
			{
				expiration.CalculateImpliedVolatilities(time);
			}
		}

		/// <summary>
		/// Reads the month from a code shaped as year*10000 + month*100. The code is returned
		/// unchanged if MonthCodes is null or empty, if the month lies outside 1 to 12, or if that
		/// month's letter is listed. Otherwise the first listed letter with a later month wins; if
		/// none is later, the first listed letter in the next year is used. For example, MonthCodes
		/// "HMUZ" with 20240500 (May is K, which is not listed) gives M, so the result is 20240600.
		/// </summary>
		public int NextValidContract(int monthCode)
		{
			int newMonthCode = monthCode;

			if (monthCodes != null && monthCodes.Length > 0)
			{
				int month = (monthCode / 100) % 100;
				if (month > 0 && month <= 12)
				{
					// The twelve letters are the futures month codes for January through December
					// in order, so a letter's index plus one is its month number.
					string cycle = "FGHJKMNQUVXZ";
					char monthLetter = cycle[month - 1];
					if (monthCodes.IndexOf(monthLetter) < 0)
					{
						int newYear = monthCode / 10000 + 1;
						monthLetter = monthCodes[0];
						for (int i = 0; i < monthCodes.Length; i++)
						{
							int m = cycle.IndexOf(monthCodes[i]) + 1;
							if (m > month)
							{
								monthLetter = monthCodes[i];
								newYear = monthCode / 10000;
								break;
							}
						}

						// Rebuilds the code from the year and month only, so any digits below the
						// hundreds place in the input are dropped. The loop takes the first later
						// month in MonthCodes order, so it returns the nearest one only when the
						// letters are listed in calendar order.
						newMonthCode = (cycle.IndexOf(monthLetter) + 1) * 100 + newYear * 10000;
					}
				}
			}

			return newMonthCode;
		}
	}
}
