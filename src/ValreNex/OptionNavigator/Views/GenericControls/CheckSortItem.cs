using System.Windows.Controls;

namespace ValreNex.OptionNavigator.Views.GenericControls
{
    /// <summary>
    /// An item of a CheckSort: a check box with its content, and a Tag for the caller.
    /// </summary>
    public class CheckSortItem : CheckBox
    {
        public new bool IsChecked
        {
            get { return base.IsChecked == true; }
            set { base.IsChecked = value; }
        }
    }
}
