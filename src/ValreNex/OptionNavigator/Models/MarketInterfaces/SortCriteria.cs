namespace ValreNex.OptionNavigator.Models.MarketInterfaces
{
    /// <summary>
    /// How the portfolio orders its spreads (kept in the settings by name; Status unless chosen).
    /// </summary>
    public enum SortCriteria
    {
        Status,
        Symbol
    }
}
