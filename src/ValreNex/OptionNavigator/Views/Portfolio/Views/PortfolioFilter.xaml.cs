/*
 * Drives a filter panel for portfolio views, switching between three groups of controls for the
 * Classic, Marquee and History views and turning the checked boxes into a "Now Showing …" summary
 * in a label that the host places itself. The constructor restores each control from OESettings,
 * and the click and value handlers write changes back to OESettings. Each handler rebuilds the
 * label text from cached fragment fields, then raises one of the public events with null
 * arguments. Handlers of those events must read the new state from the controls or from
 * OESettings.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using ValreNex.OptionNavigator.Controllers.DataProvider;
using ValreNex.OptionNavigator.CoreResources;
using EventHelpers = ValreNex.OptionNavigator.CoreResources.EventHelpers;
using ValreNex.OptionNavigator.Models.MarketInterfaces;
using ValreNex.OptionNavigator.Views.GenericControls;

namespace ValreNex.OptionNavigator.Views.Portfolio.Views
{
    /// <summary>
    /// Interaction logic for PortfolioFilter.xaml
    /// </summary>
    public partial class PortfolioFilter : UserControl
    {
        #region Private Fields

        /// <summary>
        /// Created here rather than in the XAML, so a host can fetch it through LblOutput and place
        /// it elsewhere; GenerateLabel always writes into whichever instance this field holds.
        /// </summary>
        private Label lblOutput = new Label();
        /// <summary>
        /// Last spinner value seen by spDaysFillHistory_ValueChanged; it filters out repeated
        /// values and is what spDaysFillHistory_LostFocus persists.
        /// </summary>
        private decimal daysOfHistory;
        private string fillHistory;
        /// <summary>
        /// Fragment fields hold label text when their checkbox is ticked and null otherwise;
        /// GenerateLabel uses null to mean "leave this part out".
        /// </summary>
        private string parkedOrders;
        private string spreadPositions;
        private string sortBy;
        private string workingOrders;

        #endregion Private Fields

        #region Public Constructors

        public PortfolioFilter()
        {
            // Must run first, since every named control below is created by it.
            InitializeComponent();

            // Let's set the initial state of the lot of controls
            d_cboSort.SelectedIndex = 0;
             
            lblOutput.Foreground = Brushes.White;

            // default to show nothing yet.
            d_HistoryGrid.Visibility = Visibility.Hidden;

            //------------      put the controls in the state the user had at the last shutdown      ------------------
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                // Restoring is skipped in the designer, where OESettings may not be reachable.
                d_cboSort.ItemsSource = Enum.GetValues(typeof (SortCriteria));
                // spread related controls
                d_cboSort.SelectedIndex =
                    (int) (SortCriteria) Enum.Parse(typeof (SortCriteria), OESettings.SortCriteria);
                chkbxSpreadPositions.IsChecked = OESettings.IsSpreadPositionsChecked;
                chkbxParkedOrders.IsChecked = OESettings.IsParkedOrdersChecked;
                chkbxWorkingOrders.IsChecked = OESettings.IsWorkingOrdersChecked;

                // Fill history related controls
                chkbxShowAllHistory.IsChecked = OESettings.IsAllHistoryChecked;
                spDaysFillHistory.Value = OESettings.DaysOfHistory;

                // Greys out the days spinner when all history is shown, matching what
                // chkShowAll_Click does on a later click.
                if (chkbxShowAllHistory.IsChecked == true)
                {
                    spDaysFillHistory.IsEnabled = false;
                    spDaysFillHistory.Foreground = new SolidColorBrush(Colors.Gray);
                    lblDaysFillHistory.Foreground = new SolidColorBrush(Colors.Gray);
                }
                else
                {
                    spDaysFillHistory.IsEnabled = true;
                    spDaysFillHistory.Foreground = new SolidColorBrush(Colors.Black);
                    lblDaysFillHistory.Foreground = new SolidColorBrush(Colors.Black);
                }

                // classic view controls
                d_chkbShowCanceledOrders.IsChecked = OESettings.IsClassicalViewCanceledOrdersChecked;
                d_chkbShowFilledOrders.IsChecked = OESettings.IsClassicalViewFilledOrdersChecked;
                d_chkbShowParkedOrders.IsChecked = OESettings.IsClassicalViewParkedOrdersChecked;
                d_chkbShowRejectedOrders.IsChecked = OESettings.IsClassicalViewRejectedOrdersChecked;
                d_chkbShowWorkingOrders.IsChecked = OESettings.IsClassicalViewWorkingOrdersChecked;
            }
        }

        #endregion Public Constructors

        #region Public Events

        public event RoutedEventHandler OnFillHistoryControlChange;

        public event EventHandler OnClassicViewOrderFiltering;

        public event RoutedEventHandler OnParkedOrders;

        public event SelectionChangedEventHandler OnSortSpreads;

        public event RoutedEventHandler OnSpreadPositions;

        // event for orders
        public event RoutedEventHandler OnWorkingOrders;

        #endregion Public Events

        #region Public Properties

        /// <summary>
        /// Replacing the label drops the white foreground set in the constructor, because that was
        /// set only on the first instance.
        /// </summary>
        public Label LblOutput
        {
            get { return lblOutput; }
            set { lblOutput = value; }
        }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// The flag means "show all history is on": true dims the days spinner and its caption to
        /// 30% opacity, false restores full opacity.
        /// </summary>
        public void EnableAllHistory(bool isEnabled)
        {
            if (isEnabled)
            {
                spDaysFillHistory.Opacity = 0.3;
                lblDaysFillHistory.Opacity = 0.3;
            }
            else
            {
                spDaysFillHistory.Opacity = 1;
                lblDaysFillHistory.Opacity = 1;
            }
        }

        /// <summary>
        /// The fragments must be refreshed from the checkboxes before GenerateLabel reads them, or
        /// the label would show stale choices.
        /// </summary>
        public void SetupLabel(ViewChoice viewChoice)
        {
            SetSpreadPositionLabel();
            SetParkedOrdersLabel();
            SetWorkingOrdersLabel();
            SetSortLabel();
            GenerateLabel(viewChoice);
        }

        public void UpdateView(ViewChoice _viewChoice)
        {
            switch (_viewChoice)
            {
                case ViewChoice.Classic:
                    // user choose the classic view
                    d_MainLabel.Content = "Set these filtering controls as desired";
                    d_HistoryGrid.Visibility = Visibility.Hidden;
                    d_SpreadsGrid.Visibility = Visibility.Hidden;
                    d_ClassicViewGrid.Visibility = Visibility.Visible;
                    break;
                case ViewChoice.Marquee:
                    d_MainLabel.Content = "Set these filtering controls as desired";
                    d_HistoryGrid.Visibility = Visibility.Hidden;
                    d_SpreadsGrid.Visibility = Visibility.Visible;
                    d_ClassicViewGrid.Visibility = Visibility.Hidden;
                    break;
                case ViewChoice.History:
                // Any value other than Classic or Marquee falls through to the History layout.
                default:
                    // user choose the history view
                    d_MainLabel.Content = "Set these filtering controls as desired";
                    d_HistoryGrid.Visibility = Visibility.Visible;
                    d_SpreadsGrid.Visibility = Visibility.Hidden;
                    d_ClassicViewGrid.Visibility = Visibility.Hidden;
                    break;
            }
            GenerateLabel(_viewChoice);
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Returns null when the label is still empty; concatenating null adds nothing, so the
        /// first fragment gets no leading comma.
        /// </summary>
        private string AddComma()
        {
            return lblOutput.Content != null
                       ? ", "
                       : null;
        }

        /// <summary>
        /// Rebuilds the text from scratch each time. Example for Marquee with open positions and
        /// working orders ticked: "Open Positions", then "Open Positions, Working Orders", then
        /// "Now Showing Open Positions, Working Orders".
        /// </summary>
        private void GenerateLabel(ViewChoice viewChoice)
        {
            lblOutput.Content = null;
            switch (viewChoice)
            {
                case ViewChoice.Marquee:
                    // The spread fragment only acts as a flag here; the literal text is written
                    // instead of the field's value.
                    if (spreadPositions != null)
                        lblOutput.Content = "Open Positions";
                    if (workingOrders != null)
                        lblOutput.Content += (AddComma() + workingOrders);
                    if (parkedOrders != null)
                        lblOutput.Content += (AddComma() + parkedOrders);
                    if (fillHistory != null)
                        lblOutput.Content += (AddComma() + fillHistory);
                    break;
                case ViewChoice.History:
                    // Example: with all history off and the spinner at 30, the label becomes "Now
                    // Showing 30 Days of History".
                    if (chkbxShowAllHistory.IsChecked == true)
                        lblOutput.Content = " All Fill History";
                    else 
                        lblOutput.Content = spDaysFillHistory.Value + " Days of History";
                    break;
                default:
                    // ClassicView
                    lblOutput.Content = "all Positions and all Orders";
                    break;
            }
            // In Marquee with nothing ticked the content stays null, so no prefix is added and the
            // label is left empty.
            if (lblOutput.Content != null)
                lblOutput.Content = "Now Showing " + lblOutput.Content;
        }

        /// <summary>
        /// Unlike the other spread checkboxes, this handler does not write the choice to
        /// OESettings; it only updates the fragment, the label and the event.
        /// </summary>
        private void chkbxParkedOrders_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                SetParkedOrdersLabel();
                GenerateLabel(ViewChoice.Marquee);
                if (OnParkedOrders != null)
                    OnParkedOrders(sender, null);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        /// <summary>
        /// Errors from the label update, the event handlers or the settings write are logged rather
        /// than passed on to WPF.
        /// </summary>
        private void chkShowAll_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (chkbxShowAllHistory.IsChecked == true)
                    EnableAllHistory(true);
                else
                    EnableAllHistory(false);

                GenerateLabel(ViewChoice.History);

                // Handlers run before the spinner's IsEnabled is changed below, so they see its
                // old enabled state.
                if (OnFillHistoryControlChange != null)
                    OnFillHistoryControlChange(this, null);

                if (chkbxShowAllHistory.IsChecked == true)
                {
                    spDaysFillHistory.IsEnabled = false;
                }
                else
                {
                    // Only the unchecked path resets the foreground to black; the checked path
                    // relies on the 0.3 opacity set by EnableAllHistory for the dimmed look.
                    spDaysFillHistory.IsEnabled = true;
                    spDaysFillHistory.Foreground = new SolidColorBrush(Colors.Black);
                    lblDaysFillHistory.Foreground = new SolidColorBrush(Colors.Black);
                } OESettings.IsAllHistoryChecked = chkbxShowAllHistory.IsChecked == true;
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        private void chkbxSpreadPositions_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The setting is saved before the label and event, so subscribers reading
                // OESettings see the new value.
                OESettings.IsSpreadPositionsChecked = ((CheckBox) sender).IsChecked == true;
                SetSpreadPositionLabel();
                GenerateLabel(ViewChoice.Marquee);
                if (OnSpreadPositions != null)
                OnSpreadPositions(sender, null);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        private void d_chkbShowCanceledOrders_Click(object sender, RoutedEventArgs e)
        {
            // The classic-view handlers all follow one pattern: save the box's state, then raise
            // OnClassicViewOrderFiltering with this as sender. They have no try/catch, so handler
            // errors reach the caller.
            OESettings.IsClassicalViewCanceledOrdersChecked = ((CheckBox) sender).IsChecked == true;
            EventHelpers.FireEvent.FireEventHandler(OnClassicViewOrderFiltering, this, null);
        }

        private void d_chkbShowExpiredOrders_Click(object sender, RoutedEventArgs e)
        {
            OESettings.IsClassicalViewExpiredOrdersChecked = ((CheckBox) sender).IsChecked == true;
            EventHelpers.FireEvent.FireEventHandler(OnClassicViewOrderFiltering, this, null);
        }

        private void d_chkbShowFilledOrders_Click(object sender, RoutedEventArgs e)
        {
            OESettings.IsClassicalViewFilledOrdersChecked = ((CheckBox) sender).IsChecked == true;
            EventHelpers.FireEvent.FireEventHandler(OnClassicViewOrderFiltering, this, null);
        }

        private void d_chkbShowParkedOrders_Click(object sender, RoutedEventArgs e)
        {
            OESettings.IsClassicalViewParkedOrdersChecked = ((CheckBox) sender).IsChecked == true;
            EventHelpers.FireEvent.FireEventHandler(OnClassicViewOrderFiltering, this, null);
        }

        private void d_chkbShowRejectedOrders_Click(object sender, RoutedEventArgs e)
        {
            OESettings.IsClassicalViewRejectedOrdersChecked = ((CheckBox) sender).IsChecked == true;
            EventHelpers.FireEvent.FireEventHandler(OnClassicViewOrderFiltering, this, null);
        }

        private void d_chkbxShowWorkingOrders_Click(object sender, RoutedEventArgs e)
        {
            // This spread view checkbox saves to the spread setting and raises OnWorkingOrders.
            OESettings.IsWorkingOrdersChecked = ((CheckBox) sender).IsChecked == true;
            // The fragment comes from chkbxWorkingOrders, not from the sender.
            SetWorkingOrdersLabel();
            GenerateLabel(ViewChoice.Marquee);
            if (OnWorkingOrders != null)
                OnWorkingOrders(sender, null);
        }

        private void d_cboSort_DropDownClosed(object sender, EventArgs e)
        {
            try
            {
                // Subscribers to OnSortSpreads get null event args and must read d_cboSort
                // themselves.
                SetSortLabel();
                if (OnSortSpreads != null)
                OnSortSpreads(sender, null);
                // If SelectedValue is null, ToString throws; the catch logs it and the saved
                // criterion stays unchanged.
                OESettings.SortCriteria = d_cboSort.SelectedValue.ToString();
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        private void d_cbClassicalViewWorkingOrderFiltering_Click(object sender, RoutedEventArgs e)
        {
            OESettings.IsClassicalViewWorkingOrdersChecked = ((CheckBox) sender).IsChecked == true;
            EventHelpers.FireEvent.FireEventHandler(OnClassicViewOrderFiltering, this, null);
        }

        private void rbShowCurrentSpreads_Checked(object sender, RoutedEventArgs e)
        {
        }

        private void SetSpreadPositionLabel()
        {
            if (chkbxSpreadPositions.IsChecked == true)
                spreadPositions = " Open Positions";
            else
                spreadPositions = null;
        }

        private void SetParkedOrdersLabel()
        {
            if (chkbxParkedOrders.IsChecked == true)
                parkedOrders = "Parked Orders";
            else
                parkedOrders = null;
        }

        private void SetWorkingOrdersLabel()
        {
            if (chkbxWorkingOrders.IsChecked == true)
                workingOrders = "Working Orders";
            else
                workingOrders = null;
        }

        private void SetSortLabel()
        {
            // Uses the combo's display text, so it reflects whatever the combo shows for the
            // selected item.
            sortBy = "Sorted by " + d_cboSort.Text;
        }

        private void spDaysFillHistory_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                // Compares with the cached value so that a repeat of the same value does not
                // rebuild the label or raise the event again; for example, 30 followed by 30
                // raises once.
                if (spDaysFillHistory.Value != daysOfHistory)
                {
                    daysOfHistory = spDaysFillHistory.Value;

                    GenerateLabel(ViewChoice.History);
                    if (OnFillHistoryControlChange != null)
                        OnFillHistoryControlChange(this, null);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        private void spDaysFillHistory_LostFocus(object sender, RoutedEventArgs e)
        {
            // Saved only when focus leaves the spinner, not on each step; the cast truncates, so
            // 12.7 would be stored as 12.
            OESettings.DaysOfHistory = (int) daysOfHistory;
        }

        private void spDaysFillHistory_Loaded(object sender, RoutedEventArgs e)
        {
            // Re-applies the enabled state once the control is loaded, following the show-all
            // checkbox.
            if (chkbxShowAllHistory.IsChecked == true)
                spDaysFillHistory.IsEnabled = false;
            else
                spDaysFillHistory.IsEnabled = true;
        }

        #endregion Private Methods
    }
}
