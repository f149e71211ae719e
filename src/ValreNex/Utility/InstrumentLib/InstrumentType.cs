namespace ValreNex.Utility.InstrumentLib
{
    /// <summary>
    /// The kind of an instrument in a scan: an underlying, or an option leg (a long option is a
    /// call leg, a short option a put leg).
    /// </summary>
    public enum InstrumentType
    {
        Equity,
        ETF,
        Future,
        LongOption,
        ShortOption
    }
}
