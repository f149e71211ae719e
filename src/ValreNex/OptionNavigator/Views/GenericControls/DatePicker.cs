using ValreNex.Journal.Views;

namespace ValreNex.OptionNavigator.Views.GenericControls
{
    /// <summary>
    /// The date box with its calendar (the journal's DatePicker1) under the name the screens use.
    /// </summary>
    public class DatePicker : DatePicker1
    {
    }
}
