namespace ValreNex.OptionNavigator.Models.MarketInterfaces
{
    /// <summary>
    /// How fills are matched to positions.
    /// </summary>
    public enum FillMatchMode
    {
        FillSeries,
        Anonymous
    }
}
