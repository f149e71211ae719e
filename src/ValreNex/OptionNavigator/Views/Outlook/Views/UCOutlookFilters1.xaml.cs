/*
 * Filter panel for an options outlook analysis whose controls bind to one OutlookFilterVM created
 * in the constructor. The Analyze button passes that same instance to AnalyzeClick subscribers,
 * and the Results button raises ResultsClick. On the first Loaded event, the view model flags and
 * some text boxes get defaults, the view model becomes the DataContext, and the advanced filter
 * grid is collapsed through the handler the chevron button also uses. That handler animates the
 * grid's height and opacity and swaps the chevron. Per-row checkboxes restyle and enable their
 * row's controls, and ValidateDoubleWithRange checks numeric text against an inclusive range.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using ValreNex.OptionNavigator.CoreResources.EventHelpers;
using ValreNex.OptionNavigator.CoreResources;
using ValreNex.OptionNavigator.Views.Outlook.ViewModels;
using ValreNex.OptionNavigator.Views.Outlook.Views.ValidationRules;
using ValreNex.OptionNavigator.Views.GenericControls;

namespace ValreNex.OptionNavigator.Views.Outlook.Views
{
    /// <summary>
    /// Interaction logic for UCOutlookFilters1.xaml
    /// </summary>
    public partial class UCOutlookFilters1 : UserControl
    {
        /// <summary>
        /// Height the advanced grid was last expanded to, reused as the starting height of the
        /// collapse animation. It stays 0 until the first expand.
        /// </summary>
        private double desiredHeight;
        public event EventHandler<SingleEventArg<OutlookFilterVM>> AnalyzeClick;
        public event EventHandler ResultsClick;
        OutlookFilterVM outlookFilterVM;

        public string MyString { get; set; }
        /// <summary>
        /// Starts true so that the first call from the load handler takes the collapse branch.
        /// </summary>
        bool isAdvancedFilterExpanded = true;
        System.Windows.Media.SolidColorBrush lightGray = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.LightGray);
        System.Windows.Media.SolidColorBrush black = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Black);
        List<object> objects = new List<object>();
        /// <summary>
        /// Cleared after the first Loaded run so the defaults are not applied again when the
        /// control is loaded again.
        /// </summary>
        bool m_bInitialLoad = true;

        public UCOutlookFilters1()
        {
            InitializeComponent();
            this.outlookFilterVM = new OutlookFilterVM();           
            this.btnAdvancedControls.Content = ChevronSymbol.CreateDownChevron();
        }

        /// <summary>
        /// Get the Max Days Until Expiration 
        /// </summary>
        public int TxtMaxDaysUntilExpiration
        {
            // int.Parse uses the current culture and throws FormatException for empty or
            // non-numeric text, or OverflowException for values outside the int range.
            get { return int.Parse(txtMaxDaysExp.Text); }
        }

        private void btnAnalyze_Click(object sender, RoutedEventArgs e)
        {            
            if (AnalyzeClick != null)
            {
                // Subscribers get the bound view model itself, so they see every value the user
                // has edited through the bindings.
                AnalyzeClick(this, new SingleEventArg<OutlookFilterVM>(this.outlookFilterVM));
            }            
        }

        private void btnMaxDays_Click(object sender, RoutedEventArgs e)
        {

        }

        private void btnMinDays_Click(object sender, RoutedEventArgs e)
        {

        }

        private void chkFilterOnOff_Click(object sender, RoutedEventArgs e)
        {
            // Make sure this is a field that they can toggle on and off via the checkbox
           foreach(Control control in ((Grid) ((CheckBox) sender).Parent).Children)
            {
                CheckBox chkCurrent = sender as CheckBox;                
                int nRow = (int) chkCurrent.GetValue(Grid.RowProperty);
                // Uses the same row matching as OutlookAdvancedControl: controls sharing the
                // checkbox's Grid.Row are restyled, and Label, TextBox and Button are matched by
                // exact type only.
                if (((int)control.GetValue(Grid.RowProperty)) == (nRow)) //  Check the rows to see what we should access
                {
                    if (control.GetType() == typeof(Label))
                    {
                        control.Style = chkCurrent.IsChecked == true ? 
                            (Style)(FindResource("EnabledLabel")) : (Style)(FindResource("DisabledLabel"));
                    }
                    if (control.GetType() == typeof(TextBox))
                    {
                        control.Style =  chkCurrent.IsChecked == true ? 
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
        private void chkMinVolume_Checked(object sender, RoutedEventArgs e)
        {
            // Deliberate - DO NOT REMOVE
        }

        private void txtMaxDaysExp_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Don't remove
        }

        private void txtMinDaysExp_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Don't remove 
        }

        private void chkMinDayUntilExpiration_Checked(object sender, RoutedEventArgs e)
        {

        }
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
                   
        }

        private void UserControl_Loaded_1(object sender, RoutedEventArgs e)
        {
            // Set initial state of controls/binding.
            // This only needs to be done on initial load, not each time this control is loaded.
            if (m_bInitialLoad == false)
            {
                return;
            }
           
            // Set initial binding for check boxes
            this.outlookFilterVM.IsMaxDaysUntilExpiration = true;
            this.outlookFilterVM.IsMaxSpreadBodyWidth = true;
            this.outlookFilterVM.IsMaxIV = false;
            this.outlookFilterVM.IsMinVolume = false;
            this.outlookFilterVM.IsStrikesAroundMoney = true;            
            this.outlookFilterVM.IsFilterEarningsBeforeExpiration = false;         
            this.outlookFilterVM.IsMinDaysUntilExpiration = true;
            this.outlookFilterVM.MaxIV = 200.0;

            // Formatted with the short date pattern of the current culture.
            this.txtMinDaysUntilExpiration.Text = DateTime.Today.ToShortDateString();
            this.txtMinIV.Text = (0.0).ToString();

            // Assigned only after the defaults are in place. The collapse call that follows passes
            // null event args, which the handler never reads.
            this.DataContext = outlookFilterVM;

            // Set the advanced control state (collapsed).
            btnAdvancedControls_Click(this.btnAdvancedControls, null);

            // Make sure the following code is only executed one.
            m_bInitialLoad = false;
        }
        

        /// <summary>
        /// Handling for expanding / collapsing the advanced control
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnAdvancedControls_Click(object sender, RoutedEventArgs e)
        {                        
            System.Windows.Media.Animation.DoubleAnimation doubleAnimation = new System.Windows.Media.Animation.DoubleAnimation();
            System.Windows.Media.Animation.DoubleAnimation doubleAnimation3 = new System.Windows.Media.Animation.DoubleAnimation();
            // Height animates over 0.25 s while opacity animates over 0.5 s, so the fade finishes
            // after the resize.
            doubleAnimation.Duration = TimeSpan.FromSeconds(.25);  

            if (isAdvancedFilterExpanded == false)
            {
                // Measure the native height of the control, then expand to it.
                this.InvalidateMeasure();
                // Forces a layout pass so the children's ActualHeight values are current before
                // they are summed.
                this.UpdateLayout();
                // Worked example: children with heights 30 and 45 give 20 + 30 + 45 = 95 as the
                // target height.
                desiredHeight = 20; // Account for control bar

                foreach (FrameworkElement child in gridAdvancedFilters.Children)
                {
                    desiredHeight += child.ActualHeight;
                }
                     
                doubleAnimation3.Duration = TimeSpan.FromSeconds(0.5);
                doubleAnimation.To = desiredHeight;
                doubleAnimation.From = 0;
                
                doubleAnimation3.From = 0;
                doubleAnimation3.To = 1;
                isAdvancedFilterExpanded = true;

                ((Button)sender).Content = ChevronSymbol.CreateUpChevron();
            }

            else
            {
                doubleAnimation3.Duration = TimeSpan.FromSeconds(0.5);
                // Close / collapse the ad
                doubleAnimation.To = 0;
                // Collapse starts from the last expanded height. Before any expand this is 0, so
                // the first collapse from the load handler goes straight from 0 to 0.
                doubleAnimation.From = desiredHeight;
                doubleAnimation3.From = 1;
                doubleAnimation3.To = 0;
                isAdvancedFilterExpanded = false;
                ((Button)sender).Content = ChevronSymbol.CreateDownChevron();

            }
            // Button.HeightProperty and Button.OpacityProperty resolve to the FrameworkElement and
            // UIElement properties, so they apply to the grid. With the default HoldEnd fill, the
            // final values stay until the next BeginAnimation replaces them.
            gridAdvancedFilters.BeginAnimation(Button.HeightProperty, doubleAnimation);
            gridAdvancedFilters.BeginAnimation(Button.OpacityProperty, doubleAnimation3);
            
        }

        private void d_cmdResults_Click(object sender, RoutedEventArgs e)
        {
            try
            {                
                if (ResultsClick != null)
                {
                    // Exceptions thrown by ResultsClick subscribers are caught here and passed to
                    // Log.Error instead of reaching WPF.
                    ResultsClick(this, EventArgs.Empty);                    
                }                
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        private void d_datePicker_DateChanged(object sender, EventArgs e)
        {
          
        }

        private void d_dpMinDays_DateChanged(object sender, EventArgs e)
        {
          
        }               
    }    
}
namespace ValreNex.OptionNavigator.Views.Outlook.Views.ValidationRules
{
    /// <summary>
    /// Range check for numeric text in bindings. Min and Max are both inclusive and both default to
    /// 0.0, so if they are not set only 0 passes.
    /// </summary>
    class ValidateDoubleWithRange : ValidationRule
    {
        private double _min;
        private double _max;

        #region Min and Max
        public double Min
        {
            get { return _min; }
            set { _min = value; }
        }

        public double Max
        {
            get { return _max; }
            set { _max = value; }
        }
        #endregion

        public override ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo)
        {
            // Empty text leaves testValue at 0.0, so empty input is valid only when Min <= 0 <=
            // Max.
            double testValue = 0.0;
            // Test for white space, return false if so
            try
            {
                if (((string)value).Length > 0)
                {
                    // Parses with the thread's current culture, not the cultureInfo argument.
                    // Parse failures, and a null value failing at Length, both end in the catch
                    // below with the exception message appended.
                    testValue = Double.Parse((String)value);
                }
            }
            catch (Exception e)
            {
                return new ValidationResult(false, "Illegal characters or " + e.Message);
            }

            // Example with Min 0 and Max 200: "200" passes, while "200.5" and "-1" fail with the
            // range message.
            if (testValue < this.Min || testValue > Max)
            {                
                return new ValidationResult(false, "Please enter a value in the range: " + Min + " - " + Max + ".");
            }
            return new ValidationResult(true, null);
        }        
    }
}
