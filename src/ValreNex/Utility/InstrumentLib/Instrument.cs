namespace ValreNex.Utility.InstrumentLib
{
    /// <summary>
    /// An instrument of a scan leg, with its quote.
    /// </summary>
    public class Instrument
    {
        public InstrumentType Type { get; set; }
        public string Symbol { get; set; }
        public decimal Bid { get; set; }
        public decimal Ask { get; set; }
    }
}
