/*
 * A Border that carries references to a list box, check box and text block; its own code sets none
 * of them.
 */
namespace ValreNex.OptionNavigator.Views.Outlook.ViewModels
{
    using System.Windows.Controls;

    internal class OutlookMatrixCell : Border
    {
        public OutlookListBox MyOutlookListBox { get; set; }
        public CheckBox MyCheckBox { get; set; }
        public TextBlock MyTextBlock { get; set; }

        public OutlookMatrixCell()
        {

        }
    }
}
