namespace ValreNex.Utility.InstrumentLib
{
    /// <summary>
    /// A leg of the old scan model: an instrument and a signed quantity.
    /// </summary>
    public class OldLeg
    {
        public Instrument Instrument { get; set; }
        public int Quantity { get; set; }
    }
}
