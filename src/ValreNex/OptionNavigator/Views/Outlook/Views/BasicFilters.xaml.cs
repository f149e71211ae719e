/*
 * Code-behind for the basic filter panel: it owns one filter view model, sets it as the data
 * context for the XAML bindings and exposes it to parent controls. Ticking a row's checkbox
 * restyles and enables the inputs in that grid row. Day-count text boxes and date pickers convert
 * between a number of days from today and a date, each side rewriting the other. The view model's
 * Initialize runs once, deferred until the control's visibility first changes outside the
 * designer.
 */
namespace ValreNex.OptionNavigator.Views.Outlook.Views
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Animation;
    using ValreNex.OptionNavigator.Controllers.DataProvider;
    using ValreNex.OptionNavigator.Models.MarketClasses;
    using ValreNex.OptionNavigator.Views.Outlook.ViewModels;

    /// <summary>
    /// Interaction logic for BasicFilters.xaml
    /// </summary>
    public partial class BasicFilters : UserControl
    {
        /// <summary>
        /// Keeps Initialize from running on later visibility changes.
        /// </summary>
        bool _isInitialized = false;

        // Data
        OutlookFilterVM outlookFilterVM = new OutlookFilterVM();
        
        /// <summary>
        /// Lets parent controls read the same instance the bindings edit.
        /// </summary>
        public OutlookFilterVM OutlookFilterVM { get { return outlookFilterVM; } }
        
 

        public BasicFilters()
        {
            InitializeComponent();
 
            // Binding paths in the XAML resolve against this view model.
            this.DataContext = outlookFilterVM;
        }

        // Turn filter on and off
        private void chkFilterOnOff_Click(object sender, RoutedEventArgs e)
        {
              
                        // Requires the checkbox's parent to be a Grid whose children are all
                        // Controls; any other child throws during the cast.
                        foreach (Control c in ((Grid)((Control)sender).Parent).Children)
                        {
                            CheckBox chk = (CheckBox)sender;
                            int rowNumber = (int)chk.GetValue(Grid.RowProperty);
                            // Only controls in the checkbox's own grid row are touched.
                            if ((int)c.GetValue(Grid.RowProperty) == rowNumber)
                            {
                                // Exact type matches, so subclasses of Label, TextBox or Button
                                // are left alone; labels are only restyled, never disabled.
                                if (c.GetType() == typeof(Label))
                                    c.Style = chk.IsChecked == true ? (Style)this.FindResource("EnabledLabel") : (Style)this.FindResource("DisabledLabel");
                                if (c.GetType() == typeof(TextBox))
                                {
                                    c.Style = chk.IsChecked == true ? (Style)this.FindResource("EnabledTextBox") : (Style)this.FindResource("DisabledTextBox");
                                    // IsChecked.Value throws if the checkbox is left in the
                                    // indeterminate (null) state.
                                    c.IsEnabled = chk.IsChecked.Value;
                                }
                                if (c.GetType() == typeof(Button)) 
                                {
                                  c.Style = chk.IsChecked == true ? (Style)this.FindResource("EnabledButton") : (Style)this.FindResource("DisabledButton");
                                  c.IsEnabled = chk.IsChecked.Value;  
                                }
                      
                            }
                        }
        
            
        }

        private void txtMaxDaysExp_TextChanged(object sender, TextChangedEventArgs e)
        {
            int days;
          
            // Non-numeric text leaves the date unchanged; negative days give a past date.
            if (Int32.TryParse(txtMaxDaysExp.Text,out days)){
              DateTime expDate = DateTime.Today.AddDays(days);
              d_dpMaxDays.Date = expDate;
            }
        }

        private void chkMinDayUntilExpiration_Checked(object sender, RoutedEventArgs e)
        {

        }

        private void chkMinVolume_Checked(object sender, RoutedEventArgs e)
        {

        }

        private void d_dpMaxDays_DateChanged(object sender, EventArgs e)
        {
            // Days truncates toward zero, so a date 30 days ahead shows "30" and a past date a
            // negative count.
            TimeSpan ts = d_dpMaxDays.Date - DateTime.Today;

            txtMaxDaysExp.Text = ts.Days.ToString();
        }

        private void d_dpMinDays_LostFocus(object sender, EventArgs e)
        {
            TimeSpan ts = d_dpMinDays.Date - DateTime.Today;

            d_txtMinDays.Text = ts.Days.ToString();
        }

        private void d_txtMinDays_LostFocus(object sender, TextChangedEventArgs e)
        {
            int days;

            if (Int32.TryParse(d_txtMinDays.Text, out days))
            {
                DateTime expDate = DateTime.Today.AddDays(days);
                d_dpMinDays.Date = expDate;
            }
        }

        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Skipped in the designer so the view model is not initialized at design time.
            if ((System.ComponentModel.DesignerProperties.GetIsInDesignMode(this) != true) && (!_isInitialized))
            {
                outlookFilterVM.Initialize();

                _isInitialized = true;
            }
        }

        private void chkMaxSpreadBodyWidth_Checked(object sender, RoutedEventArgs e)
        {

        }
    }
}
