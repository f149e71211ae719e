namespace ValreNex.OptionNavigator.Models.DataProvider
{
    /// <summary>
    /// The curve the host asks a risk graph for.
    /// </summary>
    public enum GraphType
    {
        ProfitLoss,
        Delta,
        Gamma,
        Theta,
        Vega,
        ProbabilityChart
    }
}
