/*
 * Code-behind for a user control where each checkbox switches the other controls in its grid row
 * between an enabled look and a disabled look. The click handler walks the children of the
 * checkbox's parent grid. It restyles the labels, text boxes and buttons that share the checkbox's
 * row, using styles looked up by key through FindResource.
 */
using System.Windows;
using System.Windows.Controls;

namespace ValreNex.OptionNavigator.Views.Outlook.Views
{
    /// <summary>
    /// Interaction logic for OutlookAdvancedControl.xaml
    /// </summary>
    public partial class OutlookAdvancedControl : UserControl
    {
        public OutlookAdvancedControl()
        {
            InitializeComponent();
                        
        }

        private void chkFilterOnOff_Click(object sender, RoutedEventArgs e)
        {
            // Make sure this is a field that they can toggle on and off via the checkbox
            foreach (Control control in ((Grid)((CheckBox)sender).Parent).Children)
            {
                CheckBox chkCurrent = sender as CheckBox;
                // The checkbox's Grid.Row decides which siblings are touched, so each grid row
                // works as one field that can be switched on or off.
                int nRow = (int)chkCurrent.GetValue(Grid.RowProperty);
                if (((int)control.GetValue(Grid.RowProperty)) == (nRow)) //  Check the rows to see what we should access
                {
                    // Types are compared exactly, so subclasses of Label, TextBox or Button are
                    // skipped. Labels only get a new style and are never disabled.
                    if (control.GetType() == typeof(Label))
                    {
                        control.Style = chkCurrent.IsChecked == true ?
                            (Style)(FindResource("EnabledLabel")) : (Style)(FindResource("DisabledLabel"));
                    }
                    if (control.GetType() == typeof(TextBox))
                    {
                        control.Style = chkCurrent.IsChecked == true ?
                            (Style)(FindResource("EnabledTextBox")) : (Style)(FindResource("DisabledTextBox"));
                        control.IsEnabled = chkCurrent.IsChecked.Value;
                    }
                    if (control.GetType() == typeof(Button))
                    {
                        control.Style = chkCurrent.IsChecked == true ?
                           (Style)(FindResource("EnabledButton")) : (Style)(FindResource("DisabledButton"));
                        control.IsEnabled = chkCurrent.IsChecked.Value;
                    }
                }
            }
        }
    }
}
