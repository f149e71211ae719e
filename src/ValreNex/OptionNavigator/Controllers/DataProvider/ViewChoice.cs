namespace ValreNex.OptionNavigator.Controllers.DataProvider
{
    /// <summary>
    /// The portfolio's view, kept by its index in the view combo (OESettings.ViewIndex).
    /// </summary>
    public enum ViewChoice
    {
        Classic,
        Marquee,
        History
    }
}
