/*
 * Describes one set of option properties as a data contract: an integer ID, an option style, and
 * price, strike and delivery-item strings. The full constructor sets all five at once. The empty
 * one leaves ID at zero, Style at its enum default and the strings null.
 */
using System;
using System.ServiceModel;
using System.Runtime.Serialization;
using ValreNex.Utility.InstrumentLib.Options;

namespace ValreNex.OptionNavigator.Server.Common
{
	[Serializable]
	[DataContract]
	public class OptionProperties
	{
		private int id;
		private OptionStyles style;
		private string priceString;
		private string strikeString;
		private string deliveryItemsString;

		public OptionProperties()
		{ }
		/// <summary>
		/// Stores the arguments exactly as given, with no validation, so null strings pass through.
		/// </summary>
		public OptionProperties(int id, OptionStyles style, string priceString, string strikeString, string deliveryItemsString)
		{
			this.id = id;
			this.style = style;
			this.priceString = priceString;
			this.strikeString = strikeString;
			this.deliveryItemsString = deliveryItemsString;
		}

		[DataMember]
		public int ID
		{
			get { return id; }
			set { id = value; }
		}
		[DataMember]
		public OptionStyles Style
		{
			get { return style; }
			set { style = value; }
		}
		[DataMember]
		public string PriceString
		{
			get { return priceString; }
			set { priceString = value; }
		}
		[DataMember]
		public string StrikeString
		{
			get { return strikeString; }
			set { strikeString = value; }
		}
		[DataMember]
		public string DeliveryItemsString
		{
			get { return deliveryItemsString; }
			set { deliveryItemsString = value; }
		}
	}
}
