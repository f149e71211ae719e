namespace ValreNex.OptionNavigator.Views.GenericControls.Graphing
{
    /// <summary>
    /// The graph layer under its earlier name, kept by the bar graphs.
    /// </summary>
    public class OldGraph : Graph
    {
    }
}
