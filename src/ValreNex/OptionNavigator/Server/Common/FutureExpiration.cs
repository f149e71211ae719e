/*
 * Represents one futures contract: its ticker, an expiration code and date, live and end-of-day
 * prices, a volatility string, and the option expirations on that future.
 * CalculateImpliedVolatilities passes the evaluation time and the future's last price down to each
 * option expiration.
 */
using System;
using System.Linq;
using System.ServiceModel;
using System.Runtime.Serialization;
using ValreNex.Models.SharedModels;

namespace ValreNex.OptionNavigator.Server.Common
{
	[Serializable]
	[DataContract]
    [ServiceBehavior(IncludeExceptionDetailInFaults = true)]
	public class FutureExpiration
	{
		string ticker;
		int expirationCode;
		DateTime expiration;
		Prices future;
		decimal eodPrice;
		string volatilityString;
		FutureOptionExpiration[] expirations;

		[DataMember]
		public string Ticker
		{
			get { return ticker; }
			set { ticker = value; }
		}

		/// <summary>
		/// Appends the expiration code, integer-divided by 100, to the base after a hyphen. With
		/// base "AB" and code 20231200 this gives "AB-202312". ExpirationCode must be set first,
		/// because a zero code yields "AB-0".
		/// </summary>
		public void SetTicker(string tickerBase)
		{
			ticker = tickerBase + '-' + (expirationCode / 100).ToString();
		}

		[DataMember]
		public int ExpirationCode
		{
			get { return expirationCode; }
			set { expirationCode = value; }
		}
		[DataMember]
		public DateTime Expiration
		{
			get { return expiration; }
			set { expiration = value; }
		}
		[DataMember]
		public Prices Future
		{
			get { return future; }
			set { future = value; }
		}
		[DataMember]
		public decimal EODPrice
		{
			get { return eodPrice; }
			set { eodPrice = value; }
		}
		[DataMember]
		public string VolatilityString
		{
			get { return volatilityString; }
			set { volatilityString = value; }
		}
		[DataMember]
		public FutureOptionExpiration[] Expirations
		{
			get { return expirations; }
			set { expirations = value; }
		}

		/// <summary>
		/// Both Expirations and Future must be set before this runs, because a null array or a null
		/// Future throws here.
		/// </summary>
		public void CalculateImpliedVolatilities(DateTime time)
		{
			foreach (FutureOptionExpiration option in expirations)
			{
				option.CalculateImpliedVolatilities(time, Future.Last);
			}
		}
	}
}
