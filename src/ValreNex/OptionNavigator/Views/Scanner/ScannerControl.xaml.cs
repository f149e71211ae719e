/*
 * Lets the user create, edit, save and run option scans, then act on the results. The scan browser
 * supplies the selected scan to the builder, and the builder's Run event hands that scan to the
 * option scanner with OnScanResults as the callback. While the scan runs, the main grid is
 * disabled and faded. The callback re-posts to the UI dispatcher, which restores the grid and
 * either lists errors or pushes the results into the result view. Park and submit events from the
 * result view go to the portfolio manager or to a reused modal order editor, whose own buttons
 * park, submit or cancel.
 */
namespace ValreNex.OptionNavigator.Views.Scanner
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Windows;
    using System.Windows.Controls;

    using ValreNex.OptionNavigator.CoreResources.EventHelpers;
    using ValreNex.OptionNavigator.Models.MarketClasses;
    using ValreNex.OptionNavigator.Controllers.ClientControllers;
    using ValreNex.OptionNavigator.CoreResources;
    using ValreNex.OptionNavigator.Controllers.DataProvider;
    using ValreNex.OptionNavigator.Models.MarketClasses.Options;
    using ValreNex.OptionNavigator.Models.MarketInterfaces;
    using ValreNex.OptionNavigator.Views.Analyzer;
    using ValreNex.OptionNavigator.Views.GenericControls;
    using ValreNex.OptionNavigator.Views.OrderControls;
    using ValreNex.OptionNavigator.Views.WPFControls;

    /// <summary>
    /// Interaction logic for ScannerControl.xaml
    /// </summary>
    public partial class ScannerControl :UserControl
    {
        /// <summary>
        /// Replaced as a whole through the ScanResults setter, which forwards the reference to the
        /// result view.
        /// </summary>
        private List<ScanResultItem> m_listScanResults = new List<ScanResultItem>();
        private PleaseWait m_pleaseWait = new PleaseWait();
        /// <summary>
        /// Fades opacity back to 1.0 over one second and is paired with the fade-out below whenever
        /// the busy state ends.
        /// </summary>
        private System.Windows.Media.Animation.DoubleAnimation m_animOpacityFadeIn =
            new System.Windows.Media.Animation.DoubleAnimation(1.0, new Duration(new TimeSpan(0, 0, 1)));
        /// <summary>
        /// Fades to 0.25 rather than to 0, so the disabled grid stays visible behind the progress
        /// overlay.
        /// </summary>
        private System.Windows.Media.Animation.DoubleAnimation m_animOpacityFadeOut =
            new System.Windows.Media.Animation.DoubleAnimation(0.25, new Duration(new TimeSpan(0, 0, 1)));
        /// <summary>
        /// A single editor instance serves every submit, so its three button events are subscribed
        /// once in the constructor and are not added again on each use.
        /// </summary>
        private OrderEditorControl m_orderEditor = new OrderEditorControl();

        /// <summary>
        /// init
        /// </summary>
        public ScannerControl()
        {
            // Makes sure the scans folder exists under the user's Personal folder before the UI is
            // built; a failure is only logged, so the control still loads.
            try
            {
                string strPath =
                    Environment.GetFolderPath(Environment.SpecialFolder.Personal) +
                    @"\ValreNex\OptionsNavigator\Scans";
                if (Directory.Exists(strPath) == false)
                    Directory.CreateDirectory(strPath);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }

            // Must run before the steps below, because d_gridBackground and the other d_ controls
            // come from the XAML.
            InitializeComponent();

            // please wait is always on top
            m_pleaseWait.HorizontalAlignment = HorizontalAlignment.Center;
            m_pleaseWait.VerticalAlignment = System.Windows.VerticalAlignment.Center;
            m_pleaseWait.Visibility = Visibility.Hidden;
            // A Z-index of 2 keeps the overlay drawn above the background grid's other children.
            m_pleaseWait.SetValue(Grid.ZIndexProperty, 2);
            d_gridBackground.Children.Add(m_pleaseWait);

            // setup the order editor
            m_orderEditor.Height = 240.0;
            // Starting size only, because the submit handler resizes the editor to 600 wide before
            // each display.
            m_orderEditor.Width = 480.0;
            m_orderEditor.CancelOrderClicked += m_orderEditor_CancelOrderClicked;
            m_orderEditor.ParkOrderClicked += m_orderEditor_ParkOrderClicked;
            m_orderEditor.PlaceOrderClicked += m_orderEditor_PlaceOrderClicked;
        }

        /// <summary>
        /// a handle on the scan that was built
        /// </summary>
        public Scan CurrentScan { get { return d_scanBuilder.Scan; } }

        /// <summary>
        /// the results
        /// </summary>
        public List<ScanResultItem> ScanResults
        {
            get { return m_listScanResults; }
            // Assigning a new list refreshes the result view through UpdateView, but adding to or
            // removing from the returned list does not.
            set
            {
                m_listScanResults = value;
                UpdateView();
            }
        }
        /// <summary>
        /// Setting true shows the m_pleaseWait overlay, disables the main grid and fades it to
        /// 0.25; false reverses all three. The getter reports IsVisible, which is also false while
        /// any ancestor is hidden.
        /// </summary>
        public bool IsPleaseWaitVisible
        {
            get { return m_pleaseWait.IsVisible; }
            set
            {
                if (value == true)
                {
                    this.m_pleaseWait.Visibility = Visibility.Visible;
                    this.d_gridMain.IsEnabled = false;
                    this.d_gridMain.BeginAnimation(Grid.OpacityProperty, this.m_animOpacityFadeOut);
                }
                else
                {
                    m_pleaseWait.Visibility = Visibility.Hidden;
                    this.d_gridMain.IsEnabled = true;
                    this.d_gridMain.BeginAnimation(Grid.OpacityProperty, this.m_animOpacityFadeIn);
                }
            }
        }


        public void LoadSymbolGroups(string path)
        {
            d_scanBuilder.LoadSymbolGroups(path);
        }

        #region UI Handlers
        /// <summary>
        /// push the results to the view
        /// </summary>
        private void UpdateView()
        {
            // Hands over the same list reference; ScanResult copies its items into its own
            // observable collection.
            this.d_scanResult.ScanResults = m_listScanResults;
        }

        /// <summary>
        /// Add a new scan for editing
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void d_cmdNewScan_Click(object sender, RoutedEventArgs e)
        {
            d_scanBrowser.AddNewScan();
        }
        /// <summary>
        /// build scan builder view
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void d_scanBrowser_CurrentScanChanged(object sender, EventArgs e)
        {
            // The builder is made visible when a scan is first selected, and it then receives that
            // scan for editing.
            this.d_scanBuilder.Visibility = Visibility.Visible;
            this.d_scanBuilder.Scan = d_scanBrowser.CurrentScan;
        }

        /// <summary>
        /// start the scan
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void d_scanBuilder_Run(object sender, EventArgs e)
        {
            // The busy overlay toggled here and in OnMarshallScanResults is the XAML-declared
            // d_pleaseWait, not the m_pleaseWait behind IsPleaseWaitVisible.
            try
            {
                // show progress
                d_pleaseWait.Visibility = Visibility.Visible;
                this.d_gridMain.IsEnabled = false;
                this.d_scanResult.Visibility = Visibility.Visible;
                this.d_gridMain.BeginAnimation(Grid.OpacityProperty, this.m_animOpacityFadeOut);

                // pass the scan to the scanner
                OptionDataAggregator.Instance.OptionScannerInterface.ScanAsync(this.CurrentScan, OnScanResults);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                d_pleaseWait.Visibility = Visibility.Collapsed;
                this.d_gridMain.IsEnabled = true;
                this.d_gridMain.BeginAnimation(Grid.OpacityProperty, this.m_animOpacityFadeIn);
            }
        }


        /// <summary>
        /// save any changes to the scan
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void d_scanBuilder_Save(object sender, EventArgs e)
        {
            try
            {
                // Saving goes through the browser's current scan, which is the same object the
                // builder was handed when the selection changed.
                d_scanBrowser.SaveCurrent();
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }


        /// <summary>
        /// handle the spread park event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void d_scanResult_Parked(object sender, SingleEventArg<Spread> e)
        {
            try
            {
                // Park and submit in the result view first refresh the spread's name, legs and
                // prices before raising this event.
                PortfolioMgr.Instance.ParkSpread(e.ArgumentT);
                WinQuery.Show(string.Format("{0} has been parked in your Portfolio.", e.ArgumentT.Name), "Parked");
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        private void d_scanResult_SubmitClicked(object sender, SingleEventArg<Spread> e)
        {
            try
            {
                // Converts the spread to the newer form and edits only its first order, forcing it
                // to Sell. Noon today is passed as the third argument to SetOrder.
                var os = Spread.ConvertToSpreadNew(e.ArgumentT);
                var order = os.Orders[0];
                order.BuyOrSell = BuySell.Sell;
                this.m_orderEditor.SetOrder(order, null, DateTime.Today.AddHours(12.0));
                // Resets the size on every submit, widening the editor from the constructor's 480
                // to 600.
                this.m_orderEditor.Height = 240.0;
                this.m_orderEditor.Width = 600.0;
                // OnOrderClosed does nothing, so the outcome is handled entirely by the editor's
                // Place, Park and Cancel events.
                WindowHostFactory.ShowModalWindow(
                    this.m_orderEditor, 
                    "Place Order",
                    OnOrderClosed);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }
        private void OnOrderClosed(object sender, SingleEventArg<object> arg)
        {
        }

        /// <summary>
        /// Only shows a confirmation message; no order is submitted from this handler.
        /// </summary>
        private void d_spreadOrderControl_PlaceOrderClicked(object sender, EventArgs e)
        {
            try
            {
                WinQuery.Show("The order has been submitted.  The order's status can be viewed in your Portfolio.", "Order Submitted");
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }
        private void d_spreadOrderControl_CancelOrderClicked(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// platce the order
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_orderEditor_PlaceOrderClicked(object sender, EventArgs e)
        {
            try
            {
                var order = this.m_orderEditor.Order;
                // Wraps the editor's current order in a SpreadNew, then in a Spread, before
                // submitting it with an empty string as the second argument.
                PortfolioMgr.Instance.SubmitSpread(new Spread(new SpreadNew(order, true)), string.Empty);
                WinQuery.Show("The order has been submitted.  The order's status can be viewed in your Portfolio.",
                              "Order Submitted");
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
            return;
        }

        /// <summary>
        /// park the order without submitting
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_orderEditor_ParkOrderClicked(object sender, EventArgs e)
        {
            try
            {
                var order = this.m_orderEditor.Order;
                // Parks the order the same way it would be submitted, but without sending it.
                PortfolioMgr.Instance.ParkSpread(new Spread(new SpreadNew(order, true)));
                WinQuery.Show("The order has been parked in your Portfolio.", "Parked");
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        /// <summary>
        /// just close the winodw
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_orderEditor_CancelOrderClicked(object sender, EventArgs e)
        {
            try
            {
                // Only informs the user; the order is neither parked nor submitted.
                WinQuery.Show("The order has been cancelled.", "Cancelled");
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }


        /// <summary>
        /// receive the results
        /// </summary>
        /// <param name="results"></param>
        /// <param name="errors"></param>
        private void OnScanResults(List<ScanResultItem> results, List<string> errors)
        {
            // BeginInvoke queues OnMarshallScanResults on the UI dispatcher and returns at once,
            // so this callback can be called from any thread.
            try
            {
                // marshall to ui thread
                this.Dispatcher.BeginInvoke(new Action<List<ScanResultItem>, List<string>>(OnMarshallScanResults), results, errors);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        private void OnMarshallScanResults(List<ScanResultItem> results, List<string> errors)
        {
            try
            {

                // The busy state is restored before branching, so both the error path and the
                // result path leave the grid enabled.
                d_pleaseWait.Visibility = Visibility.Collapsed;
                this.d_gridMain.IsEnabled = true;
                this.d_gridMain.BeginAnimation(Grid.OpacityProperty, this.m_animOpacityFadeIn);

                // Errors are reported only when there are no results. If any results arrive, the
                // errors are dropped. If both lists are empty, an empty list is assigned, which
                // clears the grid.
                if (results.Count == 0 && errors.Count > 0)
                {
                    // build error msg
                    string strError = "The scan failed for the following reasons:\r\n\r\n";
                    // The list is numbered from 1, so errors "a" and "b" become the lines "1.) a"
                    // and "2.) b" under the heading.
                    for (int i = 0; i < errors.Count; ++i)
                        strError += (i + 1) + ".) " + errors[i] + "\r\n";

                    WinQuery.Show(strError, "Error Running Scan");
                }
                else
                {
                    // and show the result
                    this.ScanResults = results;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }



        #endregion

    }
}
