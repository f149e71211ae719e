namespace ValreNex.OptionNavigator.Models.MarketInterfaces
{
    /// <summary>
    /// Which bounds of a scan filter are in force.
    /// </summary>
    public enum FilterDirection
    {
        Bounded,
        BelowMaximum,
        AboveMinimum
    }
}
