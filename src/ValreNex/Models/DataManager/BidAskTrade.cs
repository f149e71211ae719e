/*
 * Holds one streamed bid, ask and trade of a symbol with its time, and formats it for display with
 * the invariant culture, so decimals always print with a period.
 */
using System;
using System.Globalization;

namespace ValreNex.Models.DataManager
{
    /// <summary>
    /// A streamed quote or trade of a symbol.
    /// </summary>
    [Serializable]
    public class BidAskTrade
    {
        public string Symbol { get; set; }
        public decimal Bid { get; set; }
        public decimal Ask { get; set; }
        public decimal Trade { get; set; }
        public DateTime Time { get; set; }

        public override string ToString()
        {
            // Only the time of day, in 24-hour hours:minutes:seconds, is shown; the date part of
            // Time is dropped.
            return string.Format(CultureInfo.InvariantCulture, "{0} {1:HH:mm:ss} bid {2} ask {3} trade {4}", Symbol, Time, Bid, Ask, Trade);
        }
    }
}
