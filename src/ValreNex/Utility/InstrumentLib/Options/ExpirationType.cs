namespace ValreNex.Utility.InstrumentLib.Options
{
    /// <summary>
    /// The cycle an expiration belongs to.
    /// </summary>
    public enum ExpirationType
    {
        Monthly,
        Weekly,
        Quarterly
    }
}
