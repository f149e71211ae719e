/*
 * Pairs a dividend date with its amount as a data contract. The parameterless constructor leaves
 * Date at DateTime.MinValue and Amount at zero until they are set.
 */
using System;
using System.Runtime.Serialization;

namespace ValreNex.OptionNavigator.Server.Common
{
	[Serializable]
	[DataContract]
	public class EquityDividend
	{

		private DateTime date;
		private decimal amount;

		public EquityDividend()
		{ }

		public EquityDividend(DateTime date, decimal amount)
		{
			this.date = date;
			this.amount = amount;
		}

		[DataMember]
		public DateTime Date
		{
			get { return date; }
			set { date = value; }
		}

		[DataMember]
		public decimal Amount
		{
			get { return amount; }
			set { amount = value; }
		}
	}
}
