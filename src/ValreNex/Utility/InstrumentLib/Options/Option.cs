using System;

namespace ValreNex.Utility.InstrumentLib.Options
{
    /// <summary>
    /// An option instrument of the old scan model.
    /// </summary>
    public class Option : Instrument
    {
        public DateTime Expiration { get; set; }
        public decimal Strike { get; set; }
    }
}
