namespace ValreNex.Utility.InstrumentLib.Options
{
    /// <summary>
    /// When an option can be exercised.
    /// </summary>
    public enum OptionStyles
    {
        American,
        European
    }
}
