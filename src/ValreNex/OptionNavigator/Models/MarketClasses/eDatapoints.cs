namespace ValreNex.OptionNavigator.Models.MarketClasses
{
    /// <summary>
    /// The places of a price bar's values in its data.
    /// </summary>
    public enum eDatapoints
    {
        Open,
        High,
        Low,
        Close,
        Volume
    }
}
