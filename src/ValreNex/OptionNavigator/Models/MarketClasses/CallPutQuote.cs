using System;

namespace ValreNex.OptionNavigator.Models.MarketClasses
{
    /// <summary>
    /// The call and the put of one strike of a series.
    /// </summary>
    [Serializable]
    public class CallPutQuote
    {
        public Option Call { get; set; }
        public Option Put { get; set; }

        public decimal StrikePrice
        {
            get { return Call != null ? Call.StrikePrice : Put.StrikePrice; }
        }
    }
}
