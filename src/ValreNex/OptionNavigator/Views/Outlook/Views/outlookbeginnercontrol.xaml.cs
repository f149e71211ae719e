/*
 * Hosts the basic filters and raises AnalyzeClick carrying their filter view model, after checking
 * that the expiration range is ordered.
 */
namespace ValreNex.OptionNavigator.Views.Outlook.Views
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Animation;
    using ValreNex.OptionNavigator.CoreResources.EventHelpers;
    using ValreNex.OptionNavigator.Views.Outlook.ViewModels;
    using ValreNex.OptionNavigator.Views.WPFControls;
    using System.Windows.Threading;
    using ValreNex.OptionNavigator.CoreResources;
  

    /// <summary>
    /// Interaction logic for OutlookBeginnerControl.xaml
    /// </summary>
    public partial class OutlookBeginnerControl : UserControl
    {
        // Delegates
        public event EventHandler<SingleEventArg<OutlookFilterVM>> AnalyzeClick;
        /// <summary>
        /// Declared for parent controls to subscribe to; no code here raises it.
        /// </summary>
        public event EventHandler ResultsClick;

        public OutlookBeginnerControl()
        {
            InitializeComponent();
        }
        private void btnAnalyze_Click(object sender, RoutedEventArgs e)
        {
            // Equal minimum and maximum pass; only a maximum below the minimum blocks the event.
            if (d_basicFilters.OutlookFilterVM.MaxDaysUntilExpiration < d_basicFilters.OutlookFilterVM.MinDaysUntilExpiration)
            {
                WinQuery.Show("The Max Days Until Expiration must be greater than or equal to the Min Days Until Expiration.", "Invalid DTE");
                return;
            }
            // With no subscribers the click does nothing.
            if (AnalyzeClick != null)
                AnalyzeClick(this, new SingleEventArg<OutlookFilterVM>(d_basicFilters.OutlookFilterVM));
        }

     

    }
}
