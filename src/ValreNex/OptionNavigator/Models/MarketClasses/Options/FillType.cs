namespace ValreNex.OptionNavigator.Models.MarketClasses.Options
{
    /// <summary>
    /// Whether fills are the current account's or its history.
    /// </summary>
    public enum FillType
    {
        Current,
        Historical
    }
}
