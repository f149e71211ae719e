namespace ValreNex.OptionNavigator.Models.MarketInterfaces
{
    /// <summary>
    /// The side of a position.
    /// </summary>
    public enum EquitySide
    {
        Long,
        Short,
        Unknown
    }
}
