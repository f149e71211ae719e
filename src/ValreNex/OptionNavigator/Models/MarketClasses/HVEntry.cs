/*
 * Holds one day's historic volatilities. The parameterless constructor leaves every value at zero
 * and Date at DateTime.MinValue. The full constructor takes the ten values in window order (5 to
 * 320 days), followed by the three alternative measures.
 */
using System;

namespace ValreNex.OptionNavigator.Models.MarketClasses
{
    /// <summary>
    /// One day's historic (statistical) volatilities over 5 to 320 days, and the alternative 20, 50 and 100-day measures.
    /// </summary>
    [Serializable]
    public class HVEntry
    {
        public HVEntry()
        {
        }

        /// <summary>
        /// All ten values are floats, so passing them in the wrong order compiles without error.
        /// The order is hv5, hv10, hv20, hv40, hv80, hv160, hv320, then hv20Alt, hv50Alt, hv100Alt.
        /// </summary>
        public HVEntry(DateTime date, float hv5, float hv10, float hv20, float hv40, float hv80, float hv160, float hv320, float hv20Alt, float hv50Alt, float hv100Alt)
        {
            Date = date;
            HV5 = hv5;
            HV10 = hv10;
            HV20 = hv20;
            HV40 = hv40;
            HV80 = hv80;
            HV160 = hv160;
            HV320 = hv320;
            HV20Alt = hv20Alt;
            HV50Alt = hv50Alt;
            HV100Alt = hv100Alt;
        }

        public DateTime Date { get; set; }
        public float HV5 { get; set; }
        public float HV10 { get; set; }
        public float HV20 { get; set; }
        public float HV40 { get; set; }
        public float HV80 { get; set; }
        public float HV160 { get; set; }
        public float HV320 { get; set; }
        /// <summary>
        /// The alternative measures cover 20, 50 and 100 days, a different set of windows from the
        /// doubling series above.
        /// </summary>
        public float HV20Alt { get; set; }
        public float HV50Alt { get; set; }
        public float HV100Alt { get; set; }
    }
}
