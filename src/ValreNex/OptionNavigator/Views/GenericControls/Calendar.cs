using ValreNex.Journal.Views;

namespace ValreNex.OptionNavigator.Views.GenericControls
{
    /// <summary>
    /// The month calendar (the journal's Calendar1) under the name the screens use.
    /// </summary>
    public class Calendar : Calendar1
    {
    }
}
