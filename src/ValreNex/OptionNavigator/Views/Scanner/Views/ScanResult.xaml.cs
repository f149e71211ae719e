/*
 * Shows scan results in a data grid bound to the observable collection of a small view model. The
 * parent assigns a list through ScanResults, and its items are copied into that collection. Action
 * icons work on the selected row. Park and submit refresh the spread and then raise events for the
 * parent, analyze opens the analyzer, and remove and clear change only the collection.
 */
namespace ValreNex.OptionNavigator.Views.Scanner.Views
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    using ValreNex.OptionNavigator.CoreResources.EventHelpers;
    using ValreNex.OptionNavigator.Models.MarketClasses;
    using ValreNex.OptionNavigator.Models.MarketInterfaces;
    using ValreNex.OptionNavigator.CoreResources;
    using ValreNex.OptionNavigator.Controllers.ClientControllers;
    using ValreNex.OptionNavigator.Views.Analyzer;

    using System.Collections.ObjectModel;
    using System.ComponentModel;

    /// <summary>
    /// Interaction logic for ScanResult.xaml
    /// </summary>
    public partial class ScanResult : UserControl
    {
        /// <summary>
        /// Returned by the getter as assigned. Remove and Clear change only m_vm.Results, so this
        /// list can hold items the grid no longer shows.
        /// </summary>
        private List<ScanResultItem> m_listSpreads = new List<ScanResultItem>();
        private ScanResult_VM m_vm = new ScanResult_VM();

        /// <summary>
        /// occurs when a spread is parked sepecifcally by the user
        /// </summary>
        public event SingleEventArgHandler<Spread> Parked;

        /// <summary>
        /// occurs when a specific spread has been selecte d for submit
        /// </summary>
        public event SingleEventArgHandler<Spread> SubmitClicked;


        /// <summary>
        /// init
        /// </summary>
        public ScanResult()
        {
            InitializeComponent();
            m_vm = new ScanResult_VM();
            this.DataContext = m_vm;
            d_gridMain.ItemsSource = null;
            // The ScanResults setter casts DataContext back to ScanResult_VM, so DataContext must
            // remain this view model.
            this.DataContext = m_vm;
        }


        /// <summary>
        /// the results of the scan
        /// </summary>
        public List<ScanResultItem> ScanResults
        {
            get { return m_listSpreads; }
            set
            {
                // Clears the collection and then adds every item, so assigning 3 results after 5
                // leaves exactly 3 rows. The collection instance is kept, so the grid stays bound
                // to the same object.
                m_listSpreads = value;
                var vm = this.DataContext as ScanResult_VM;
                vm.Results.Clear();
                foreach(var scan in this.m_listSpreads)
                {
                    vm.Results.Add(scan);
                }
                d_gridMain.ItemsSource = m_vm.Results; 
            }


        }


        /// <summary>
        /// the spread 
        /// </summary>
        private void ValidateSpread(Spread spread)
        {
            // Changes the spread in place, so the object shown in the grid changes too. It
            // regenerates the name and, for each leg, reloads the security by symbol, sets the
            // limit price to that security's BestPrice and resets the order status to
            // AwaitingStatus.
            spread.Name = Spread.GenerateName(spread);
            foreach(var leg in spread.LegsDeprecated)
            {
                leg.Security = SecurityLibrary.Instance.GetSecurity(leg.Security.Symbol, false);
                leg.Order.LimitPrice = leg.Security.BestPrice;
                leg.Order.Status = OrderStatus.AwaitingStatus;
            }
        }

        #region UI Handlers
        private void d_imgPark_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // park the spread
                ScanResultItem result = d_gridMain.SelectedItem as ScanResultItem;
                ValidateSpread(result.Spread);
                // Raised only when the parent has subscribed; with no subscriber, the spread is
                // refreshed but not parked.
                if (this.Parked != null)
                    this.Parked(this, new SingleEventArg<Spread>(result.Spread));


                // the datagrid does not refresh the visuals,
                // this fixes checkbox col not repainting
                d_gridMain.SelectedItem = null;
                // Clearing both the selected item and the selected cells makes the grid repaint
                // the row.
                d_gridMain.SelectedCells.Clear();
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }
        private void d_imgRemove_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // remove spread from list
                ScanResultItem result = d_gridMain.SelectedItem as ScanResultItem;
                // Nothing is removed when no row is selected.
                if (result != null)
                    this.m_vm.Results.Remove(result);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        private void d_gridMain_SelectedCellsChanged(object sender, SelectedCellsChangedEventArgs e)
        {
        }


        #endregion

        private void d_cmdClear_Click(object sender, RoutedEventArgs e)
        {
            // Empties the displayed collection only; the list returned by ScanResults is left
            // unchanged.
            this.m_vm.Results.Clear();
        }


        /// <summary>
        /// send to analyzer
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void d_imgAnalyze_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // analyze the spread
                ScanResultItem result = d_gridMain.SelectedItem as ScanResultItem;
                ValidateSpread(result.Spread);
                // The spread is refreshed first, so the analyzer opens with current prices, using
                // today's date.
                AnalyzerFactory.Instance.ShowAnalyzerWindow(
                    result.Spread, 
                    DateTime.Today);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        /// <summary>
        /// send for submit
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void d_imgSubmit_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                ScanResultItem result = d_gridMain.SelectedItem as ScanResultItem;
                ValidateSpread(result.Spread);
                // Submission itself happens in the parent, which opens the order editor for this
                // spread.
                if (this.SubmitClicked != null)
                    this.SubmitClicked(this, new SingleEventArg<Spread>(result.Spread));
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }


    }


    /// <summary>
    /// Results is created once with a private setter, so every binding refers to the same
    /// collection for the view model's lifetime. Its CollectionChanged handler is subscribed but
    /// does nothing.
    /// </summary>
    class ScanResult_VM : INotifyPropertyChanged
    {
        /// <summary>
        /// occurs when a property has changed
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Results of the scan
        /// </summary>
        public ObservableCollection<ScanResultItem> Results { get; private set; }



        public ScanResult_VM()
        {
            this.Results = new ObservableCollection<ScanResultItem>();
            this.Results.CollectionChanged += this.Results_CollectionChanged;
        }

        private void Results_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
        }
    }
}
