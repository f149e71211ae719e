using System.Windows.Controls;

namespace ValreNex.OptionNavigator.Views.GenericControls
{
    /// <summary>
    /// A column of a marquee's header; hiding it hides the rows' cells under it.
    /// </summary>
    public class MarqueeColumn : Label
    {
    }
}
