/*
 * Runs the Outlook analysis screen. Radio buttons switch between the beginner and advanced filter
 * panels and store the choice as a string in OESettings, which is read back the first time the
 * control becomes visible. An Analyze click checks the current underlying and the selected
 * strategies, widens the filter if needed, opens a modeless progress window and passes the inputs
 * to the background worker. When the worker reports completion, a results window opens, any option
 * series that failed to load are listed, and the progress bar is set to 100. A portfolio selection
 * in the results window is re-raised through SelectPortfolio.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using ValreNex.OptionNavigator.CoreResources.EventHelpers;
using ValreNex.OptionNavigator.CoreResources;
using ValreNex.OptionNavigator.Controllers.Outlook;
using ValreNex.OptionNavigator.Views.Analyzer;
using ValreNex.OptionNavigator.Views.GenericControls;
using ValreNex.OptionNavigator.Views.Outlook.ViewModels;
using ValreNex.OptionNavigator.Controllers.ClientControllers;
using ValreNex.OptionNavigator.Controllers.DataProvider;
using ValreNex.OptionNavigator.Views.MarketControls;
using ValreNex.OptionNavigator.Views.WPFControls;

namespace ValreNex.OptionNavigator.Views.Outlook.Views
{
    public partial class OutlookControl : UserControl
    {
        /// <summary>
        /// Makes the filter-level restore in UserControl_IsVisibleChanged run only once, on the
        /// first visibility change outside the designer.
        /// </summary>
        bool isInitialized = false;
        OutlookBackgroundWorker outlookBackgroundWorker = new OutlookBackgroundWorker();
        IWindowHost _outlookProgressBarHost;
        OEProgressBar myProgressBar;
        UCOutlookResults _outlookResults = null;

        /// <summary>
        /// A new list is created for each analysis and handed to the worker at index 2 of the
        /// argument list.
        /// </summary>
        List<OutlookResult> outlookResultList;
        SingleArgDelegateVoid<double> updatePbDelegate;
        /// <summary>
        /// Re-raised with null arguments whenever a results window raises its own SelectPortfolio.
        /// </summary>
        public EventHandler SelectPortfolio;

        public OutlookControl()
        {
            InitializeComponent();

            d_outlookBeginnerControl.AnalyzeClick += new EventHandler<SingleEventArg<ViewModels.OutlookFilterVM>>(d_outlookBeginnerControl_AnalyzeClick);
            // One worker instance serves every analysis, so this completion handler fires once for
            // each run.
            outlookBackgroundWorker.OutlookCalcComplete += new DoubleArgEventHandler<List<OutlookResult>, List<string>>(outlookBackgroundWorker_OutlookCalcComplete);

            d_stkSelectMode.Visibility = Visibility.Hidden;
        }

        public Controllers.ClientControllers.ChainMgr ChainMgr
        {
            get { return d_underlyingCtrl.ChainMgr; }
            set
            {
                d_underlyingCtrl.ChainMgr = value;
                d_underlyingCtrl.ChainMgr.UnderlyingChanged += ChainMgr_UnderlyingChanged;
            }
        }

        private void AdvancedRadioButton_Checked(object sender, RoutedEventArgs e)
        {
            d_stkBeginner.Visibility = Visibility.Hidden;
            d_stkAdvanced.Visibility = Visibility.Visible;
            // The enum name is stored as a string. Enum.Parse in UserControl_IsVisibleChanged
            // turns it back into the enum, so the stored text must stay a valid member name.
            OESettings.OutlookFilterLevel = OutlookFilterLevel.Experienced.ToString();
        }

        private void BeginnerRadioButton_Checked(object sender, RoutedEventArgs e)
        {
            d_stkBeginner.Visibility = Visibility.Visible;
            d_stkAdvanced.Visibility = Visibility.Hidden;
            OESettings.OutlookFilterLevel = OutlookFilterLevel.Beginner.ToString();
        }

        private void ChainMgr_UnderlyingChanged(object sender, EventArgs e)
        {
            try
            {
                if (d_underlyingCtrl.Underlying != null)
                {
                    int count = d_underlyingCtrl.Underlying.Count;
                }
            }
            catch (Exception)
            {
            }
        }

        private void d_outlookBeginnerControl_AnalyzeClick(object sender, SingleEventArg<ViewModels.OutlookFilterVM> e)
        {
            try
            {
                HashSet<Controllers.Outlook.WizardFilterData> selectedStrategies;
                List<Models.MarketClasses.Security> myUnderlying = ChainMgr.Instance().GetCurrentUnderlying();
                // With no underlying selected, only a message is shown, and no worker or progress
                // window is started.
                if (myUnderlying.Count < 1)
                {
                    WinQuery.Show("You must choose a symbol from the symbol selector on this page or on the Chain page", "No Symbol Selected");
                }

                else
                {
                    outlookResultList = new List<OutlookResult>();

                    // The entries are added in a fixed order: filter, null, result list,
                    // strategies, strategy filter, progress delegate. The worker receives only
                    // this untyped list, so each value is known only by its index.
                    List<object> lstObjs = new List<object>();

                    lstObjs.Add(e.ArgumentT.OutlookFilter);
                    lstObjs.Add(null);
                    lstObjs.Add(outlookResultList);

                    int maxWingWidthInUse;
                    // This also returns the widest wing among the chosen spreads, which is used to
                    // widen the filter below.
                    selectedStrategies = d_outlookBeginnerControl.d_ucOutlookFilters2.GetUserSelectedSpreads(out maxWingWidthInUse);
                    if (selectedStrategies.Count == 0)
                    {
                        WinQuery.Show("You do not have any strategies selected.  Please select at least one strategy.", "No Strategy Selected");
                        // Returning here happens before the progress window is created, so nothing
                        // is left open.
                        return;
                    }

                    // Adjust the Outlook filter parameters if the user selection requires it.

                    if (e.ArgumentT.OutlookFilter.MaxSpreadBodyWidth < maxWingWidthInUse)
                        e.ArgumentT.OutlookFilter.MaxSpreadBodyWidth = maxWingWidthInUse;
                    // Both limits are raised to at least the widest wing. For example, with
                    // MaxSpreadBodyWidth 2, StrikesAroundMoney 8 and a wing width of 5, the body
                    // width becomes 5 and the strikes stay at 8.
                    if (e.ArgumentT.OutlookFilter.StrikesAroundMoney < maxWingWidthInUse)
                        e.ArgumentT.OutlookFilter.StrikesAroundMoney = maxWingWidthInUse;

                    //---------------------------------------------
                    // Manage the progress bar dialog

                    myProgressBar = new OEProgressBar(0, 100, 0, "Outlook Calculations Progress Bar");

                    // The progress bar gets a modeless host and is told which host it sits in.
                    _outlookProgressBarHost = WindowHostFactory.GetModelessWindow(myProgressBar);
                    myProgressBar.ParentHost = _outlookProgressBarHost;
                    // The worker calls this delegate with progress values. UpdateProgressBar moves
                    // each call onto the UI thread.
                    updatePbDelegate = new SingleArgDelegateVoid<double>(UpdateProgressBar);

                    _outlookProgressBarHost.WindowTitle = "Outlook Results";
                    _outlookProgressBarHost.ShowHost();

                    lstObjs.Add(selectedStrategies);
                    lstObjs.Add(d_outlookBeginnerControl.d_ucOutlookFilters2.StrategyFilter);
                    lstObjs.Add(updatePbDelegate);

                    // The call starts the analysis. Results come back only through
                    // OutlookCalcComplete.
                    outlookBackgroundWorker.RunOutlookAnalysis(lstObjs);
                }
            }
            catch (Exception ex)
            {
                // Any exception is logged and not shown to the user.
                Log.Error(ex);
            }
        }

        /// <summary>
        /// ArgumentT holds the computed results, and ArgumentV holds the names of option series
        /// that failed to load.
        /// </summary>
        void outlookBackgroundWorker_OutlookCalcComplete(object sender, DoubleArgEvent<List<OutlookResult>, List<string>> e)
        {
            // A new results control and window are created for every completed run, so earlier
            // result windows stay open.
            _outlookResults = new UCOutlookResults();
            _outlookResults.SelectPortfolio += new EventHandler(_outlookResults_SelectPortfolio);

            // The results are copied into an ObservableCollection before they are bound.
            _outlookResults.OutlookResults = new System.Collections.ObjectModel.ObservableCollection<OutlookResult>(e.ArgumentT);

            //---------------------------------
            // WindowsHost Implementation

            IWindowHost myWindow = WindowHostFactory.GetModelessWindow(_outlookResults);
            myWindow.WindowTitle = "Outlook Results";
            myWindow.ShowHost();

            if (e.ArgumentV.Count > 0)
            {
                // This builds one message with one failed series per line, shown in a single
                // dialog.
                string badList = "The following Option Series were unable to load and will not be reflected in your Outlook Results:" + Environment.NewLine;

                foreach (string opt in e.ArgumentV)
                {
                    badList += opt + Environment.NewLine;
                }

                WinQuery.Show(badList, "Failed Option Series");
            }

            // Setting the bar to 100 at the end marks the run complete.
            UpdateProgressBar(100);
        }

        void _outlookResults_SelectPortfolio(object sender, EventArgs e)
        {
            FireEvent.FireEventHandler(SelectPortfolio, this, null);
        }
        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The designer is skipped, so OESettings is not read at design time.
            if ((DesignerProperties.GetIsInDesignMode(this) == false))
            {
                if (isInitialized == false)
                {
                    isInitialized = true;
                    // Enum.Parse throws if the stored text is not an OutlookFilterLevel name.
                    OutlookFilterLevel filterLevel = (OutlookFilterLevel)Enum.Parse(typeof(OutlookFilterLevel), OESettings.OutlookFilterLevel);
                    switch (filterLevel)
                    {
                        case OutlookFilterLevel.Experienced:
                            d_rbExperienced.IsChecked = true;
                            break;

                        case OutlookFilterLevel.Beginner:
                        // Beginner is the choice for every level except Experienced.
                        default:
                            d_rbBeginner.IsChecked = true;
                            break;

                    }
                }
            }
        }

        //-------------------------------------------------------------------

        public void UpdateProgressBar(double value)
        {
            // BeginInvoke queues the update on the UI thread and returns at once, so the worker
            // thread is not blocked. The delegate binds whichever progress bar myProgressBar
            // refers to at the moment of the call.
            this.Dispatcher.BeginInvoke(new SingleArgDelegateVoid<double>(myProgressBar.SetProgressBarValue), new object[] { value });
        }
    }
}
