namespace ValreNex.Utility.InstrumentLib.Options.Spreads
{
    /// <summary>
    /// Spreads of the scan model.
    /// </summary>
    public static class Spread
    {
        /// <summary>
        /// The option side a scanned spread is built on, long or short.
        /// </summary>
        public enum SpreadSide
        {
            Call,
            Put,
            CallShort,
            PutShort
        }
    }
}
