/*
 * Shows a trading portfolio in three switchable views: a classic list of all orders and positions,
 * a stack of per-spread SpreadView cards, and a fill history list. Data comes from the
 * PortfolioMgr singleton. Its events are queued onto the UI thread with Dispatcher.BeginInvoke and
 * then rebuild _spreadViews, _orders, _spreadPositions and the fill lists. A symbol combo
 * (d_cboFilter) and the checkboxes in the PortfolioFilter drawer decide what is shown, and their
 * state is kept in OESettings. Actions from cards and list view models end either in PortfolioMgr
 * calls or in InvokeOrderControl, whose modal editor's close handlers submit, park or do nothing.
 */
namespace ValreNex.OptionNavigator.Views.Portfolio
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;
    using System.Windows.Media.Animation;
    using ValreNex.OptionNavigator.Models.MarketClasses;
    using ValreNex.OptionNavigator.Models.MarketClasses.Options;
    using ValreNex.OptionNavigator.Models.MarketInterfaces;
    using ValreNex.OptionNavigator.Views.MarketControls;
    using CoreResources;
    using CoreResources.EventHelpers;
    using Controllers.ClientControllers;
    using Controllers.DataProvider;
    using ValreNex.OptionNavigator.Views.Analyzer;
    using ValreNex.OptionNavigator.Views.GenericControls;
    using ValreNex.OptionNavigator.Views.OrderControls;
    using ValreNex.OptionNavigator.Views.WPFControls;

    using ValreNex.OptionNavigator.Views.Portfolio.Views;
    using ValreNex.OptionNavigator.Views.Portfolio.ViewModels;
    using MyOptionChainView = ValreNex.OptionNavigator.Controllers.ClientControllers.OptionChain;

    public partial class PortfolioControl : UserControl
    {
        #region Events

        /// <summary>
        /// Starts with an empty delegate so raising it never needs a subscriber check; raised
        /// whenever IsAnalyzerVisisble actually changes value.
        /// </summary>
        public event EventHandler AnalyzerVisibleChanged = delegate { };
        /// <summary>
        /// Raised after an analyzer window has been requested from a card, an order row or a
        /// position row.
        /// </summary>
        public event EventHandler GraphClicked = delegate { };
        public event SingleEventArgHandler<string> ProbabilityCalcClicked;
        /// <summary>
        /// Carries the submitted order and a screenshot of the order editor, raised after the
        /// editor closes with PlaceOrder.
        /// </summary>
        public event DoubleArgEventHandler<OrderNew, BitmapSource> OrderSubmitted;
        #endregion

        #region Local Data

        AllOrdersViewModel _allOrdersViewModel;
        AllPositionsViewModel _allPositionsViewModel;
        /// <summary>
        /// Bound to d_FillHistoryView; its Fills collection is refilled from _displayedFillsList by
        /// UpdateVisibleFillHistory.
        /// </summary>
        FillHistory35ViewModel _FillHistory35ViewModel;
        /// <summary>
        /// Scratch list for the fills that pass the current time window and symbol filter; it is
        /// also handed to the fill history view model's constructor.
        /// </summary>
        List<FillNew> _displayedFillsList = new List<FillNew>();
        /// <summary>
        /// Every known fill, kept in ascending EntryTime order by SortByFillEntryTime; the
        /// time-window loop in UpdateVisibleFillHistory relies on this order to stop early.
        /// </summary>
        ValreNex.OptionNavigator.Models.MarketClasses.SOLBENIASortedObservableList<FillNew> _historicFills;

        /// <summary>
        /// Orders for the classic view, rebuilt by UpdateSpreadList from the status checkboxes; the
        /// view model receives filtered copies of this list.
        /// </summary>
        List<OrderNew> _orders = new List<OrderNew>();
        /// <summary>
        /// Open positions for the classic view, one entry per symbol after UpdateSpreadList merges
        /// positions that share a symbol.
        /// </summary>
        List<SpreadPosition> _spreadPositions = new List<SpreadPosition>();
        /// <summary>
        /// Every SpreadView card created, whether shown or not; d_stkSpreadViews.Children holds
        /// only the subset currently on screen.
        /// </summary>
        List<SpreadView> _spreadViews = new List<SpreadView>();
        /// <summary>
        /// Stays false until the constructor has built the view models, so view-choice changes made
        /// while the control is still being built do no layout work.
        /// </summary>
        bool _initComplete;
        /// <summary>
        /// Holds the enum default while the constructor calls SetupLabel and UpdateView; it is set
        /// from the saved view index only at the end of the constructor.
        /// </summary>
        ViewChoice _viewChoice;

        bool m_bIsAnalyzerVisible;
        /// <summary>
        /// Loaded once in the constructor from pack resources of the application.
        /// </summary>
        BitmapImage m_bmpProbCalc, m_bmpAnalyze, m_bmpStainless, m_bmpDelete, m_bmpEdit, m_bmpFlatten, m_bmpPark, m_bmpSubmit;

        /// <summary>
        /// Always stored upper-cased by the Filter setter.
        /// </summary>
        string m_strFilter = "";
        PortfolioMgr m_portfolioMgr;
        private PortfolioFilter portfolioFilter;
        /// <summary>
        /// Read by SortSpreads and set only by the sort combo handler; it is separate from the
        /// SortPortfolioSpreadsBy property, which reads and writes OESettings.
        /// </summary>
        private SortCriteria sortPortfolioSpreadsBy;
        private Dictionary<int, ToggleButton> toggleButtons = new Dictionary<int, ToggleButton>();
        #endregion

        #region ctor

        /// <summary>
        /// The order of steps matters: the drawer's events are wired first, then the manager, then
        /// the view models, and the saved view index is applied last, after _initComplete is set.
        /// </summary>
        public PortfolioControl()
        {
            InitializeComponent();

            // Starts transparent; UserControl_IsVisibleChanged fades the stack in when the control
            // becomes visible.
            d_stkSpreadViews.Opacity = 0;
            m_bmpProbCalc = new BitmapImage(new Uri("pack://application:,,,/Images/CALCULATOR-x-51.png"));
            m_bmpSubmit = new BitmapImage(new Uri("pack://application:,,,/Images/Calculator_16x16.png"));
            m_bmpAnalyze = new BitmapImage(new Uri("pack://application:,,,/Images/Analyze-x-40.png"));
            m_bmpStainless = new BitmapImage(new Uri("pack://application:,,,/Images/StainlessLightSquare.png"));
            m_bmpEdit = new BitmapImage(new Uri("pack://application:,,,/Images/EditOutPur.png"));
            m_bmpPark = new BitmapImage(new Uri("pack://application:,,,/Images/Park.png"));
            m_bmpDelete = new BitmapImage(new Uri("pack://application:,,,/Images/DeleteRed.png"));
            m_bmpFlatten = new BitmapImage(new Uri("pack://application:,,,/Images/stopsign.png"));

            // The drawer's content is cast to PortfolioFilter, so any other content type throws
            // here.
            portfolioFilter = (PortfolioFilter)portfolioDrawer.DrawerContent;
            portfolioDrawer.SummaryControl = portfolioFilter.LblOutput;
            portfolioFilter.Foreground = System.Windows.Media.Brushes.White;
            portfolioFilter.VerticalAlignment = VerticalAlignment.Center;
            portfolioFilter.OnFillHistoryControlChange += new RoutedEventHandler(portfolioFilter_OnFillHistoryControlChange);
            // Spread-position, parked and working checkboxes share one handler, which tells them
            // apart by checkbox Name.
            portfolioFilter.OnSpreadPositions += new RoutedEventHandler(d_chkbxSpreadPositions_Click);
            portfolioFilter.OnSortSpreads += new SelectionChangedEventHandler(d_cboSort_SelectionChanged);
            portfolioFilter.OnParkedOrders += new RoutedEventHandler(d_chkbxSpreadPositions_Click);
            portfolioFilter.OnWorkingOrders += new RoutedEventHandler(d_chkbxSpreadPositions_Click);
            portfolioFilter.OnClassicViewOrderFiltering += new EventHandler(portfolioFilter_OnClassicViewOrderFiltering);

            portfolioFilter.SetupLabel(_viewChoice);
            portfolioFilter.UpdateView(_viewChoice);
            d_cmdCollapseAll.IsCollapsed = true;
            // Called directly so the cards match the collapsed state just given to the button.
            d_cmdCollapseAll_Collapsed(this, null);
            // The setter subscribes to the manager and reloads the portfolio. The manager handlers
            // only queue work with Dispatcher.BeginInvoke, so any work they trigger here runs
            // after this constructor has created the fill list and view models below.
            PortfolioMgr = PortfolioMgr.Instance;
            // Fills are ordered by EntryTime from the start, which the newest-first walk in
            // UpdateVisibleFillHistory needs.
            _historicFills = new SOLBENIASortedObservableList<FillNew>(SortByFillEntryTime);
            _FillHistory35ViewModel = new FillHistory35ViewModel(_displayedFillsList);
            d_FillHistoryView.FillHistoryViewModel = _FillHistory35ViewModel;
            _allPositionsViewModel = new AllPositionsViewModel(_spreadPositions);
            d_AllPositionsView.AnalyzeClicked += new SingleEventArgHandler<SpreadPositionView>(d_AllPositionsView_AnalyzeClicked);

            // Must follow the creation of _allPositionsViewModel, whose events it wires.
            SubscribePositionViewModel();
            d_AllPositionsView.AllPositionsViewModel = _allPositionsViewModel;
            _allOrdersViewModel = new AllOrdersViewModel(_orders);
            _allOrdersViewModel.DeleteOrder += new SingleEventArgHandler<OrderNew>(_allOrdersViewModel_DeleteOrder);
            _allOrdersViewModel.SubmitOrder += new SingleEventArgHandler<OrderNew>(_allOrdersViewModel_SubmitParkedOrder);
            _allOrdersViewModel.ModifyOrder += new SingleEventArgHandler<OrderNew>(_allOrdersViewModel_ModifyOrder);
            _allOrdersViewModel.ParkOrder += new SingleEventArgHandler<OrderNew>(_allOrdersViewModel_ParkOrder);

            d_AllOrdersView.AllOrdersViewModel = _allOrdersViewModel;
            d_AllOrdersView.AnalyzeClicked += new SingleEventArgHandler<OrderView>(d_AllOrdersView_AnalyzeClicked);
            // Set before the fill refresh and view selection below so that the view-choice handler
            // does its layout work.
            _initComplete = true;
            portfolioFilter_OnFillHistoryControlChange(this, null);
            // "All" is added first, so index 0 always means no symbol filter; other methods reset
            // SelectedIndex to 0 to get that meaning.
            d_cboFilter.Items.Add("All");
            d_cboFilter.SelectedIndex = 0;
            // Restores the view saved in OESettings. _viewChoice is then set from the same index,
            // so it is current even when no selection change fires.
            d_cbViewChoice.SelectedIndex = OESettings.ViewIndex;
            _viewChoice = (ViewChoice)d_cbViewChoice.SelectedIndex;
        }

        /// <summary>
        /// Opens an analyzer window for one row of the positions list, turning the row's
        /// SpreadPosition into a SpreadNew first, then raises GraphClicked; failures are logged.
        /// </summary>
        void d_AllPositionsView_AnalyzeClicked(object sender, SingleEventArg<SpreadPositionView> e)
        {
            try
            {
                var positionView = e.ArgumentT;
                var spreadNew = new SpreadNew(positionView.SpreadPositionViewModel.SpreadPosition, true);
                ShowAnalyzer(spreadNew);

                var handler = GraphClicked;
                if (handler != null)
                    handler(this, EventArgs.Empty);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        /// <summary>
        /// Opens an analyzer window for one row of the orders list and raises GraphClicked;
        /// failures are logged.
        /// </summary>
        void d_AllOrdersView_AnalyzeClicked(object sender, SingleEventArg<OrderView> e)
        {
            try
            {
                var orderView = e.ArgumentT;
                ShowAnalyzer(orderView);

                var handler = GraphClicked;
                if (handler != null)
                    handler(this, EventArgs.Empty);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        /// <summary>
        /// The drawer's status checkboxes changed, so the order and position lists are rebuilt from
        /// the manager's spreads.
        /// </summary>
        void portfolioFilter_OnClassicViewOrderFiltering(object sender, EventArgs e)
        {
            UpdateSpreadList();
        }

        void _allOrdersViewModel_DeleteOrder(object sender, SingleEventArg<OrderNew> e)
        {
            // Runs without a catch, so a failure from CancelOrder reaches the view model that
            // raised DeleteOrder.
            m_portfolioMgr.CancelOrder(e.ArgumentT);
        }

        void _allOrdersViewModel_ParkOrder(object sender, SingleEventArg<OrderNew> e)
        {
            m_portfolioMgr.ParkSpreadOrder(e.ArgumentT);
        }

        /// <summary>
        /// Opens the editor for the order as an existing order; the Park button is offered only
        /// when the order is already parked.
        /// </summary>
        void _allOrdersViewModel_ModifyOrder(object sender, SingleEventArg<OrderNew> e)
        {
            InvokeOrderControl(e.ArgumentT, false, e.ArgumentT.Status == OrderStatus.Parked);
        }

        /// <summary>
        /// Submitting a parked order goes through the editor with Park hidden. Because the order's
        /// status is still Parked, PlaceOrder in OnOrderEditorClosedExistingOrder routes it to
        /// SubmitParkedOrder.
        /// </summary>
        void _allOrdersViewModel_SubmitParkedOrder(object sender, SingleEventArg<OrderNew> e)
        {
            try
            {
                InvokeOrderControl(e.ArgumentT, false, false);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        /// <summary>
        /// Paired with UnsubscribePositionViewModel. Flatten from the list uses the same
        /// confirmation handler as flatten from a card.
        /// </summary>
        void SubscribePositionViewModel()
        {
            _allPositionsViewModel.FlattenPosition += new SingleEventArgHandler<SpreadPosition>(spreadView_FlattenPosition);
            _allPositionsViewModel.ModifyPosition += new SingleEventArgHandler<SpreadPosition>(_allPositionsViewModel_ModifyPosition);
        }

        void _allPositionsViewModel_ModifyPosition(object sender, SingleEventArg<SpreadPosition> e)
        {
            try
            {
                // A modify request on a position starts a new limit day order built from that
                // position, not yet placed. The new-order flag sends the editor's close to
                // OnOrderEditorClosedNewOrder.
                InvokeOrderControl(new OrderNew(e.ArgumentT, OrderType.Limit, OrderDuration.Day, OrderStatus.NotPlaced),
                    true, true);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        void UnsubscribePositionViewModel()
        {
            _allPositionsViewModel.FlattenPosition -= new SingleEventArgHandler<SpreadPosition>(spreadView_FlattenPosition);
            _allPositionsViewModel.ModifyPosition -= new SingleEventArgHandler<SpreadPosition>(_allPositionsViewModel_ModifyPosition);
        }

        #endregion

        #region Properties

        /// <summary>
        /// The getter parses the "DaysOfHistory" key of the option application, while the setter
        /// writes OESettings.DaysOfHistory, which the getter does not read. int.Parse throws when
        /// the stored value is not an integer.
        /// </summary>
        public int DaysOfHistory
        {
            get
            {
                var daysOfHistory = OptionDataAggregator.Instance.OptionApplication.GetKeyValue("DaysOfHistory");
                return int.Parse(daysOfHistory);
            }
            set
            {
                OESettings.DaysOfHistory = value;
            }
        }

        /// <summary>
        /// The setter upper-cases the value and filters the card stack at once; a null value throws
        /// at ToUpper. For example, "spy" becomes "SPY" and keeps only cards whose BaseName is
        /// exactly "SPY".
        /// </summary>
        public string Filter
        {
            get { return m_strFilter; }
            set { m_strFilter = value.ToUpper(); FilterSpreads(m_strFilter); }
        }

        /// <summary>
        /// Reads the day count straight from OESettings as a double.
        /// </summary>
        public double GetDaysOfHistory
        {
            get
            {
                return OESettings.DaysOfHistory;
            }
        }

        public bool IsAllHistoryChecked
        {
            get
            {
                return OESettings.IsAllHistoryChecked;
            }
            set
            {
                OESettings.IsAllHistoryChecked = value;
            }
        }

        /// <summary>
        /// Acts only on a real change. Showing puts every card into analyze mode, clears the
        /// analyzer's spread and slides the card stack down. Completion of that slide fades in the
        /// analyzer border, and the end of the fade fills it through AnalyzeCombined. Hiding fades
        /// the border out, then slides the stack back up.
        /// </summary>
        public bool IsAnalyzerVisisble
        {
            get { return m_bIsAnalyzerVisible; }
            set
            {
                if (m_bIsAnalyzerVisible != value)
                {
                    m_bIsAnalyzerVisible = value;
                    if (m_bIsAnalyzerVisible)
                    {
                        foreach (SpreadView view in _spreadViews)
                        {
                            view.AnalyzeMode = true;
                        }

                        // Cleared so the analyzer starts empty; AnalyzeCombined fills it once the
                        // fade-in finishes.
                        d_analyzer.Spread = null;
                        this.Focusable = true;
                        this.Focus();
                        // The stack's top margin moves to two thirds of the control's current
                        // height over 600 ms. For example, with ActualHeight 600 the top margin
                        // becomes 400, and the space above holds the analyzer border.
                        ThicknessAnimation thicknessAnimation = new ThicknessAnimation(new Thickness(4, this.ActualHeight / 3 * 2, 0, 0), new Duration(new TimeSpan(0, 0, 0, 0, 600)));
                        thicknessAnimation.Completed += new EventHandler(animation_Slide_Completed);
                        d_stkSpreadViews.BeginAnimation(MarginProperty, thicknessAnimation);
                    }
                    else
                    {
                        foreach (SpreadView view in _spreadViews)
                        {
                            view.AnalyzeMode = false;
                        }

                        // Fades the analyzer border to 0 over 400 ms; animation_FadeOut_Completed
                        // then moves the stack back to margin 0.
                        DoubleAnimation doubleAnimation = new DoubleAnimation(0, new TimeSpan(0, 0, 0, 0, 400));
                        doubleAnimation.Completed += new EventHandler(animation_FadeOut_Completed);
                        d_brdrAnalyzer.BeginAnimation(Border.OpacityProperty, doubleAnimation);
                    }

                    var handler = AnalyzerVisibleChanged;
                    if (handler != null)
                        handler(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Writing the same value again does nothing; a new value is saved and the visible fill
        /// list is rebuilt.
        /// </summary>
        public bool IsHistoryChecked
        {
            get
            {
                return OESettings.IsHistoryChecked;
            }
            set
            {
                if (OESettings.IsHistoryChecked != value)
                {
                    OESettings.IsHistoryChecked = value;
                    UpdateVisibleFillHistory();
                }
            }
        }

        /// <summary>
        /// These three flags are saved in OESettings and read by LoadPortfolio to decide which
        /// spreads get cards.
        /// </summary>
        public bool IsSpreadPositionsChecked
        {
            get
            {
                return OESettings.IsSpreadPositionsChecked;
            }
            set
            {
                OESettings.IsSpreadPositionsChecked = value;
            }
        }

        public bool IsWorkingOrdersChecked
        {
            get
            {
                return OESettings.IsWorkingOrdersChecked;
            }
            set
            {
                OESettings.IsWorkingOrdersChecked = value;
            }
        }

        public bool IsParkedOrdersChecked
        {
            get
            {
                return OESettings.IsParkedOrdersChecked;
            }
            set
            {
                OESettings.IsParkedOrdersChecked = value;
            }
        }

        /// <summary>
        /// Detaches from the previous manager first, so swapping managers never delivers the same
        /// event twice. It then attaches six handlers and reloads the portfolio; a null value
        /// throws at the first subscription.
        /// </summary>
        public PortfolioMgr PortfolioMgr
        {
            get { return m_portfolioMgr; }
            set
            {
                if (m_portfolioMgr != null)
                {
                    m_portfolioMgr.AccountNotConnected -= new SingleEventArgHandler<string>(m_portfolioMgr_AccountNotConnected);
                    m_portfolioMgr.FillHistoryChanged -= new SingleEventArgHandler<IEnumerable<FillNew>>(m_portfolioMgr_FillHistoryChanged);
                    m_portfolioMgr.GreeksCalculated -= new EventHandler(m_portfolioMgr_GreeksCalculated);
                    m_portfolioMgr.PricesUpdated -= new EventHandler(m_portfolioMgr_PricesUpdated);
                    m_portfolioMgr.PortfolioRefresh -= new EventHandler(m_portfolioMgr_PortfolioRefresh);
                    m_portfolioMgr.SpreadListChanged2 -= new EventHandler(m_portfolioMgr_SpreadListChanged);
                }

                m_portfolioMgr = value;
                m_portfolioMgr.AccountNotConnected += new SingleEventArgHandler<string>(m_portfolioMgr_AccountNotConnected);
                m_portfolioMgr.FillHistoryChanged += new SingleEventArgHandler<IEnumerable<FillNew>>(m_portfolioMgr_FillHistoryChanged);
                m_portfolioMgr.GreeksCalculated += new EventHandler(m_portfolioMgr_GreeksCalculated);
                m_portfolioMgr.PricesUpdated += new EventHandler(m_portfolioMgr_PricesUpdated);
                m_portfolioMgr.PortfolioRefresh += new EventHandler(m_portfolioMgr_PortfolioRefresh);
                m_portfolioMgr.SpreadListChanged2 += new EventHandler(m_portfolioMgr_SpreadListChanged);
                // Reloading straight after subscribing means the handlers attached above receive
                // the refreshed data.
                m_portfolioMgr.ReloadPortfolio(true);
            }
        }

        public SortCriteria SortPortfolioSpreadsBy
        {
            // Enum.Parse throws when the saved string is not a SortCriteria member name.
            get { SortCriteria sortCriteria = (SortCriteria)System.Enum.Parse(typeof(SortCriteria), OESettings.SortCriteria); return sortCriteria; }
            set { OESettings.SortCriteria = value.ToString(); }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Passes the chain manager through to the embedded analyzer.
        /// </summary>
        public void SetChainMgr(ChainMgr chainMgr)
        {
            d_analyzer.SetChainMgr(chainMgr);
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Builds a card only for spreads the manager reports as displayable. Every card lands in
        /// _spreadViews, but it goes on the stack only when it matches the selected symbol or
        /// "All". When isBatch is true, sorting is left to the caller.
        /// </summary>
        void AddSpreadView(SpreadNew spread, bool isBatch = false)
        {
            if (IsDisplayable(spread))
            {
                SpreadView newSpreadView = new SpreadView(spread);
                SubscribeToSpreadViewEvents(newSpreadView);
                // A card created while the analyzer is open joins in analyze mode, like the cards
                // switched by IsAnalyzerVisisble.
                if (IsAnalyzerVisisble)
                    newSpreadView.AnalyzeMode = true;

                Grid lblStatus = new Grid();
                lblStatus.RowDefinitions.Add(new RowDefinition());
                Image imgStainless = new Image();
                imgStainless.Source = m_bmpStainless;
                imgStainless.Stretch = Stretch.Fill;
                Image imgAnalyze = new Image();
                imgAnalyze.Source = m_bmpAnalyze;
                lblStatus.Children.Add(imgStainless);
                lblStatus.Children.Add(imgAnalyze);

                _spreadViews.Add(newSpreadView);

                // The filter combo gains each new base name once, so a symbol with several spreads
                // appears only once.
                if (!d_cboFilter.Items.Contains(spread.BaseName))
                    d_cboFilter.Items.Add(spread.BaseName);

                // Keeps a selection so that SelectedValue below is never null; index 0 is "All".
                if (d_cboFilter.SelectedIndex == -1)
                    d_cboFilter.SelectedIndex = 0;

                if (d_cboFilter.SelectedValue.ToString() == spread.BaseName || d_cboFilter.SelectedValue.ToString() == "All")
                {
                    if (!d_stkSpreadViews.Children.Contains(newSpreadView))
                        d_stkSpreadViews.Children.Add(newSpreadView);
                }
                // LoadPortfolio adds many cards with isBatch true and sorts once at the end
                // instead of after every card.
                if (!isBatch)
                    SortSpreads(_spreadViews);
            }
        }

        /// <summary>
        /// Merges the orders and position copies of every card on the stack that has
        /// AnalyzeCombined checked into one SpreadNew. It then uses the first option leg it finds
        /// to set the analyzer's strike spacing and price bars. Orders are searched first;
        /// positions are searched only when there are no orders. An empty result clears the
        /// analyzer.
        /// </summary>
        void AnalyzeCombined()
        {
            SpreadNew combinedSpread = new SpreadNew();
            foreach (SpreadView spreadView in d_stkSpreadViews.Children)
            {
                if (spreadView.AnalyzeCombined)
                {
                    foreach (OrderNew order in spreadView.Spread.Orders)
                    {
                        combinedSpread.AddOrder(order);
                    }

                    // Copies, as positions in one security are booked into one another.
                    foreach (SpreadPosition position in spreadView.Spread.SpreadPositions)
                    {
                        combinedSpread.AddSpreadPosition(new SpreadPosition(position), true);
                    }
                }
            }

            bool underlyingFound = false;
            // Takes the first option leg of any order; one option is enough to set strike spacing
            // and the underlying, so both loops stop there.
            if (combinedSpread.OrdersCount > 0)
            {
                foreach (OrderNew order in combinedSpread.Orders)
                {
                    foreach (OrderItem orderItem in order.OrderItems)
                    {
                        if (orderItem.Security is Option)
                        {
                            Option option = (Option)orderItem.Security;
                            d_analyzer.MinStrikeDistance = option.OptionPricingInfo.MinStrikeDistance;

                            // Price bars, 200 of them, are fetched only when none are loaded, no
                            // spread is set, or the underlying symbol differs. For example, if the
                            // analyzer already shows SPY and the combined BaseName is SPY, the
                            // loaded bars are kept.
                            if (d_analyzer.Bars == null || d_analyzer.Spread == null || d_analyzer.Spread.Underlying.Symbol != combinedSpread.BaseName)
                            {
                                d_analyzer.Bars = PortfolioMgr.GetPriceHistory(option.Underlying.Symbol, 200);
                            }
                            d_analyzer.Spread = new Spread(combinedSpread);
                            underlyingFound = true;
                            break;
                        }
                    }

                    if (underlyingFound)
                        break;
                }
            }
            else if (!underlyingFound)
            {
                // Only spreads with at least one active position are searched for an option leg
                // here.
                if (SpreadView.SpreadPositionsActiveCount(combinedSpread) > 0)
                {
                    foreach (SpreadPosition position in combinedSpread.SpreadPositions)
                    {
                        if (position.Security is Option)
                        {
                            Option option = (Option)position.Security;
                            d_analyzer.MinStrikeDistance = option.OptionPricingInfo.MinStrikeDistance;

                            // Here bars are reloaded only when bars or spread are missing, with no
                            // symbol comparison.
                            if (d_analyzer.Bars == null || d_analyzer.Spread == null)
                            {
                                d_analyzer.Bars = PortfolioMgr.GetPriceHistory(option.Underlying.Symbol, 200);
                            }
                            d_analyzer.Spread = new Spread(combinedSpread);
                            underlyingFound = true;
                            break;
                        }
                    }
                }
            }

            // When no option leg is found anywhere, the strike spacing falls back to 1.
            if (!underlyingFound)
                d_analyzer.MinStrikeDistance = 1;

            // With nothing combined, the analyzer is emptied of both spread and bars.
            if (combinedSpread.OrdersCount == 0 && combinedSpread.SpreadPositionsCount == 0)
            {
                d_analyzer.Spread = null;
                d_analyzer.Bars = null;
            }
        }

        /// <summary>
        /// Handlers are detached from each card before the cards are dropped from both the stack
        /// and _spreadViews.
        /// </summary>
        void ClearSpreadView()
        {
            foreach (SpreadView view in _spreadViews)
            {
                UnSubscribeToSpreadViewEvents(view);
            }
            d_stkSpreadViews.Children.Clear();
            _spreadViews.Clear();
        }

        void CollapseAll()
        {
            // The loop casts each child to SpreadView; this control adds nothing else to the
            // stack.
            foreach (SpreadView spreadView in d_stkSpreadViews.Children)
            {
                if (spreadView != null)
                {
                    spreadView.Collapse();
                }
            }
        }

        /// <summary>
        /// Runs on the UI thread, queued by m_portfolioMgr_FillHistoryChanged. A null argument
        /// leaves the history empty. Each fill is inserted into the sorted list, then the cards are
        /// rebuilt and the visible fill list is refreshed.
        /// </summary>
        void FillHistoryChanged(SingleEventArg<IEnumerable<FillNew>> e)
        {
            _historicFills.Clear(false);
            if (e != null)
            {
                foreach (FillNew fill in e.ArgumentT)
                {
                    _historicFills.Add(fill, true);
                }
            }
            LoadPortfolio();
            UpdateVisibleFillHistory();
        }

        /// <summary>
        /// An empty filter or "ALL" in any case means no filter; the combo is set to "All" so it
        /// matches. Views keep their order from _spreadViews. Cards of other symbols are taken off
        /// the stack and lose their AnalyzeCombined check, so a later combined analysis covers one
        /// symbol only. Order and position checkboxes are not applied here.
        /// </summary>
        void FilterSpreads(string filter)
        {
            if (filter == "" || filter.ToUpper() == "ALL")
            {
                if(!d_cboFilter.Items.Contains("All"))
                    d_cboFilter.Items.Add("All");

                d_cboFilter.SelectedValue = "All";
                filter = "";
            }

            if (filter != "")
            {
                // Narrowing to one symbol clears the analyzer's spread, so it no longer shows a
                // spread from another symbol.
                d_analyzer.Spread = null;
            }

            List<SpreadView> m_spreadViewFiltered = new List<SpreadView>();
            foreach (SpreadView view in _spreadViews)
            {
                if (view.Spread.BaseName == filter || filter == "")
                {
                    m_spreadViewFiltered.Add(view);
                }
                else
                {
                    view.AnalyzeCombined = false;
                }

                // Every card, shown or hidden, gets the current analyzer state.
                view.AnalyzeMode = IsAnalyzerVisisble;
            }

            d_stkSpreadViews.Children.Clear();
            foreach (SpreadView view in m_spreadViewFiltered)
            {
                d_stkSpreadViews.Children.Add(view);
            }
        }

        /// <summary>
        /// Returns the orders whose BaseName equals the selected combo value, or every order when
        /// "All" is selected. A missing selection is first reset to index 0, which is "All".
        /// </summary>
        List<OrderNew> GetFilteredOrdersList()
        {
            List<OrderNew> filteredOrders = new List<OrderNew>();
            foreach (OrderNew order in _orders)
            {
                if (d_cboFilter.SelectedValue == null)
                    d_cboFilter.SelectedIndex = 0;
                if (d_cboFilter.SelectedValue.ToString() == order.BaseName || d_cboFilter.SelectedValue.ToString() == "All")
                {
                    filteredOrders.Add(order);
                }
            }
            return filteredOrders;
        }

        /// <summary>
        /// Same rule as GetFilteredOrdersList for positions, matching on BaseName.
        /// </summary>
        List<SpreadPosition> GetFilteredPositionsList()
        {
            List<SpreadPosition> filteredPostions = new List<SpreadPosition>();
            foreach (SpreadPosition position in _spreadPositions)
            {
                if (d_cboFilter.SelectedValue.ToString() == position.BaseName || d_cboFilter.SelectedValue.ToString() == "All")
                {
                    filteredPostions.Add(position);
                }
            }
            return filteredPostions;
        }

        void GetMaximizeButtons()
        {
        }

        /// <summary>
        /// Recalculates greeks only on cards currently on the stack. An exception stops the loop
        /// and is logged, so later cards keep their old values.
        /// </summary>
        void GreeksCalculated()
        {
            try
            {
                foreach (SpreadView spreadView in d_stkSpreadViews.Children)
                {
                    spreadView.CalculateGreeks();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }

        }

        /// <summary>
        /// Recalculates greeks on every card in _spreadViews, including cards hidden by the
        /// filters.
        /// </summary>
        void Instance_GreeksCalculated(object sender, EventArgs e)
        {
            foreach (SpreadView view in _spreadViews)
            {
                view.CalculateGreeks();
            }
        }

        /// <summary>
        /// Opens a modal order editor for the order. The first option leg picks the option series
        /// that the editor is given: it is the series in today's chain for that underlying whose
        /// expiration date and root name both match, and the last match wins. With no option leg or
        /// no match, the series is null. An empty BaseName opens nothing and leaves the symbols
        /// active.
        /// </summary>
        void InvokeOrderControl(OrderNew order, bool isNewOrder, bool isParkVisible = true)
        {
            Option option = null;
            string symbol = order.BaseName;
            foreach (OrderItem oi in order.OrderItems )
            {
                if (oi.Security is Option)
                {
                    option = oi.Security as Option;
                    break;
                }
            }

            OptionSeries selectedOptionSeries = null;
            if (option != null)
            {
                // The chain is fetched for the option's underlying as of DateTime.Now.
                MyOptionChainView tmpOptionChain = SecurityLibrary.Instance.GetOptionChain(option.Underlying.Symbol, DateTime.Now);

                foreach (var tmpDesc in tmpOptionChain.Descriptors)
                {
                    var tmpDate = tmpDesc.Expiration;
                    if (tmpDate.Date == option.Expiration.Date && option.BaseName == tmpDesc.RootName)
                    {
                        selectedOptionSeries = SecurityLibrary.Instance.GetOptionSeries(tmpDesc, false);
                    }
                }
            }

            // Deactivation, the editor and the close callback all happen only when the order has a
            // base name.
            if (symbol.Length > 0)
            {
                // The order's symbols are deactivated while the editor is open. Both editor-closed
                // handlers reactivate them when the editor closes with the order; after a cancel
                // the close callback below does.
                SecurityLibrary.Instance.DeactivateSymbols(order.GetSymbols());

                OrderEditorControl orderEditorControl = new OrderEditorControl();
                orderEditorControl.SetOrder(order, selectedOptionSeries, DateTime.Today);
                // The editor window is a fixed 740 by 260.
                orderEditorControl.Width = 740;
                orderEditorControl.Height = 260;
                // Lets callers hide Park, for example for orders that are already working.
                orderEditorControl.IsParkVisible = isParkVisible;

                // The new-order flag only chooses which close handler runs. The editor itself is
                // set up the same way in both cases. A cancel closes with another order than the
                // one edited, so the symbols deactivated above are reactivated here.
                SingleEventArgHandler<object> onClosed = OnOrderEditorClosedExistingOrder;
                if (isNewOrder)
                    onClosed = OnOrderEditorClosedNewOrder;
                IWindowHost theWindowHost = WindowHostFactory.GetModalWindow(orderEditorControl, (s, ev) => { if (ev.ArgumentT != order) SecurityLibrary.Instance.ActivateSymbols(order.GetSymbols()); onClosed(s, ev); });

                // The close callback given to the window host above runs when the editor closes,
                // after ShowHost returns control.
                theWindowHost.ShowHost();
            }
        }

        /// <summary>
        /// Display rules live in the manager; AddSpreadView and UpdateSpreadList both ask it before
        /// building a card.
        /// </summary>
        bool IsDisplayable(SpreadNew spread)
        {
            return m_portfolioMgr.IsDisplayable(spread);
        }

        /// <summary>
        /// Rebuilds every card from PortfolioMgr.Spreads. A spread gets a card when the selected
        /// combo text contains its base name (or contains "All") and it either has a parked or
        /// working order whose checkbox is set or has any position while the positions checkbox is
        /// set. For example, a selected "SPX" also admits a spread whose BaseName is "SP".
        /// </summary>
        void LoadPortfolio()
        {
            ClearSpreadView();

            List<string> symbols = new List<string>();

            bool add = false;
            foreach (SpreadNew spread in PortfolioMgr.Spreads)
            {
                if (d_cboFilter.SelectedValue.ToString().Contains(spread.BaseName) || d_cboFilter.SelectedValue.ToString().Contains("All"))
                {
                    // Reset for each spread, so one spread's result never carries over to the
                    // next.
                    add = false;
                    foreach (OrderNew order in spread.Orders)
                    {
                        if (order.Status == OrderStatus.Parked && IsParkedOrdersChecked)
                        {
                            add = true;
                            break;
                        }
                        if (order.Status == OrderStatus.Working && IsWorkingOrdersChecked)
                        {
                            add = true; break;
                        }
                    }
                    // The position loop only checks the positions flag, so any single position is
                    // enough when that flag is set.
                    foreach (var position in spread.SpreadPositions)
                    {
                        if (IsSpreadPositionsChecked)
                        {
                            add = true;
                            break;
                        }
                    }
                    if (add)
                        AddSpreadView(spread, true);
                }
            }
            // One sort after the batch adds; SortSpreads keeps only the cards AddSpreadView put on
            // the stack.
            SortSpreads(_spreadViews);
        }

        /// <summary>
        /// Runs on the UI thread via m_portfolioMgr_PortfolioRefresh: the displayed fills are
        /// cleared and the cards are rebuilt.
        /// </summary>
        void PortfolioRefresh()
        {
            _displayedFillsList.Clear();
            LoadPortfolio();
        }

        /// <summary>
        /// Refreshes prices only in the visible view: index 0 updates the list view models and
        /// index 1 the cards on the stack. Other indices, such as the history view, do nothing.
        /// Failures are logged.
        /// </summary>
        void PricesUpdated()
        {
            try
            {
                if (d_cbViewChoice.SelectedIndex == 0)
                {
                    d_AllOrdersView.AllOrdersViewModel.UpdatePrices();
                    d_AllPositionsView.AllPositionsViewModel.UpdatePrices();
                }
                else if (d_cbViewChoice.SelectedIndex == 1)
                {
                    foreach (SpreadView spreadView in d_stkSpreadViews.Children)
                    {
                        spreadView.UpdatePrices();
                    }
                }
            }
            catch(Exception ex)
            {
                Log.Error(ex);
            }
        }

        /// <summary>
        /// Finds the first view in theList whose Spread is the same object, detaches its handlers
        /// and removes it from theList only, not from the stack. If none matches, the view passed
        /// in, when non-null, is detached and removed instead.
        /// </summary>
        void RemoveFromList(SpreadNew spread, SpreadView spreadCtrlRemove, List<SpreadView> theList)
        {
            foreach (SpreadView spreadView in theList)
            {
                if (spreadView.Spread == spread)
                {
                    spreadCtrlRemove = spreadView;
                    break;
                }
            }

            if (spreadCtrlRemove != null)
            {
                UnSubscribeToSpreadViewEvents(spreadCtrlRemove);
                theList.Remove(spreadCtrlRemove);
            }
        }

        /// <summary>
        /// Rebuilds the stack from _spreadViews using the drawer's checkboxes directly. A card is
        /// shown when it has a working order with Working checked, a parked order with Parked
        /// checked, or any position with Positions checked. No symbol filter or sort is applied
        /// here.
        /// </summary>
        void RePopulateMarquee()
        {
            d_stkSpreadViews.Children.Clear();
            bool add;
            foreach (SpreadView view in _spreadViews)
            {
                add = false;

                foreach (OrderNew order in view.Spread.Orders)
                {
                    if (portfolioFilter.chkbxWorkingOrders.IsChecked == true && order.Status == OrderStatus.Working)
                    {
                        add = true;
                        break;
                    }

                    if (portfolioFilter.chkbxParkedOrders.IsChecked == true && order.Status == OrderStatus.Parked)
                    {
                        add = true;
                        break;
                    }
                }
                // Positions are checked only when no order has already qualified the card.
                if (!add && portfolioFilter.chkbxSpreadPositions.IsChecked == true)
                {
                    if (view.Spread.SpreadPositions.Count > 0)
                        add = true;
                }
                if (add)
                {
                    d_stkSpreadViews.Children.Add(view);
                }
            }
        }

        /// <summary>
        /// Opens the analyzer window for the given spread; a null spread does nothing.
        /// </summary>
        void ShowAnalyzer(SpreadNew spreadNew)
        {
            if (spreadNew != null)
            {
                List<Spread> overlaySpreads = new List<Spread>();
                foreach (SpreadView sv in _spreadViews)
                {
                    if (spreadNew != sv.Spread && sv != null)
                    {
                        if (sv.Spread.BaseName == spreadNew.BaseName)
                        {
                            overlaySpreads.Add(new Spread(sv.Spread));
                        }
                    }
                }

                ValreNex.OptionNavigator.Views.Analyzer.AnalyzerFactory.Instance.ShowAnalyzerWindow(spreadNew);
            }
        }

        /// <summary>
        /// Opens the analyzer window for a copy of the card's spread and passes copies of every
        /// other card's spread with the same base name as overlays. Hidden cards are included. For
        /// example, three SPY cards and one QQQ card give two SPY overlays when one SPY card is
        /// clicked.
        /// </summary>
        void ShowAnalyzer(SpreadView spreadView)
        {
            if (spreadView != null && spreadView.Spread != null)
            {
                string symbol = spreadView.Spread.BaseName;

                List<Spread> overlaySpreads = new List<Spread>();
                foreach (SpreadView sv in _spreadViews)
                {
                    if (spreadView != sv && sv != null && sv.Spread != null)
                    {
                        if (sv.Spread.BaseName == symbol)
                        {
                            overlaySpreads.Add(new Spread(sv.Spread));
                        }
                    }
                }

                ValreNex.OptionNavigator.Views.Analyzer.AnalyzerFactory.Instance.ShowAnalyzerWindow(new Spread(spreadView.Spread), overlaySpreads);
            }
        }

        /// <summary>
        /// Opens the analyzer window for a new spread built from a copy of the row's order. An
        /// unnamed spread is called "Spread " plus OESettings.SpreadNameSeed.
        /// </summary>
        void ShowAnalyzer(OrderView orderView)
        {
            if (orderView != null && orderView.OrderNewViewModel.Order != null)
            {
                string symbol = orderView.OrderNewViewModel.BaseName;

                List<Spread> overlaySpreads = new List<Spread>();
                foreach (SpreadView sv in _spreadViews)
                {
                    foreach (OrderNew on in sv.Spread.Orders)
                    {
                        if (sv.Spread.BaseName == symbol)
                        {
                            overlaySpreads.Add(new Spread(sv.Spread));
                        }
                    }
                }

                SpreadNew spread = new SpreadNew(new OrderNew(orderView.OrderNewViewModel.Order), true);
                if (String.IsNullOrEmpty(spread.Name))
                {
                    spread.Name = "Spread " + OESettings.SpreadNameSeed;
                }
                ValreNex.OptionNavigator.Views.Analyzer.AnalyzerFactory.Instance.ShowAnalyzerWindow(spread);
            }
        }

        /// <summary>
        /// Ascending by EntryTime, so the oldest fill comes first in _historicFills.
        /// </summary>
        static int SortByFillEntryTime(FillNew fill1, FillNew fill2)
        {
            return fill1.EntryTime.CompareTo(fill2.EntryTime);
        }

        int SortSpreadsByStatus(SpreadView a, SpreadView b)
        {
            return a.Status.CompareTo(b.Status);
        }

        int SortSpreadsBySymbol(SpreadView a, SpreadView b)
        {
            // Throws when the first card's BaseName is null.
            return a.Spread.BaseName.CompareTo(b.Spread.BaseName);
        }

        /// <summary>
        /// Symbol sorts by base name; every other criterion sorts by card status. List.Sort is not
        /// stable, so cards with equal keys may swap places between sorts.
        /// </summary>
        void SortSpreads(List<SpreadView> listSpreadViews)
        {
            if (sortPortfolioSpreadsBy == SortCriteria.Symbol)
                listSpreadViews.Sort(SortSpreadsBySymbol);
            else
                listSpreadViews.Sort(SortSpreadsByStatus);
            // The stack is rebuilt in sorted order from the views that were already on screen,
            // so the current filters are kept.
            var shownViews = d_stkSpreadViews.Children.OfType<SpreadView>().ToList();
            d_stkSpreadViews.Children.Clear();
            foreach (SpreadView spreadView in listSpreadViews)
            {
                if (shownViews.Contains(spreadView))
                    d_stkSpreadViews.Children.Add(spreadView);
            }
        }

        /// <summary>
        /// Must stay paired with UnSubscribeToSpreadViewEvents, which ClearSpreadView,
        /// RemoveFromList and RemoveSpreadView call before dropping a card.
        /// </summary>
        void SubscribeToSpreadViewEvents(SpreadView spreadView)
        {
            spreadView.AddOrder += new SingleEventArgHandler<SpreadNew>(spreadView_AddOrder);
            spreadView.AnalyzeClicked += new SingleEventArgHandler<SpreadView>(SpreadView_AnalyzerButton_Click);
            spreadView.AnalyzeCombinedClicked += new EventHandler(SpreadView_AnalyzeCombinedClicked);
            spreadView.AnalyzerOverlayClicked += new EventHandler(SpreadView_AnalyzerOverlayClicked);
            spreadView.CreateOrderRequest += new SingleEventArgHandler<OrderNew>(spreadView_CreateOrderRequest);
            spreadView.FlattenPosition += new SingleEventArgHandler<SpreadPosition>(spreadView_FlattenPosition);
            spreadView.FlattenSpread += new SingleEventArgHandler<SpreadNew>(SpreadView_FlattenSpread);
            spreadView.GraphClicked += new SingleEventArgHandler<SpreadView>(SpreadView_GraphClicked);
            spreadView.OrderCanceled += new SingleEventArgHandler<OrderNew>(spreadView_CancelOrder);
            spreadView.OrderSubmitted += new DoubleArgEventHandler<bool, OrderNew>(SpreadView_OrderSubmitted);
            spreadView.SpreadNameChanged += new SingleEventArgHandler<SpreadNew>(spreadView_SpreadNameChanged);
            spreadView.WorkingOrderModified += new SingleEventArgHandler<OrderNew>(spreadView_WorkingOrderModified);
            spreadView.WorkingOrderParked += new SingleEventArgHandler<OrderNew>(spreadView_WorkingOrderParked);
        }

        void UnSubscribeToSpreadViewEvents(SpreadView spreadView)
        {
            spreadView.AddOrder -= new SingleEventArgHandler<SpreadNew>(spreadView_AddOrder);
            spreadView.AnalyzeCombinedClicked -= new EventHandler(SpreadView_AnalyzeCombinedClicked);
            spreadView.AnalyzerOverlayClicked -= new EventHandler(SpreadView_AnalyzerOverlayClicked);
            spreadView.CreateOrderRequest -= new SingleEventArgHandler<OrderNew>(spreadView_CreateOrderRequest);
            spreadView.FlattenPosition -= new SingleEventArgHandler<SpreadPosition>(spreadView_FlattenPosition);
            spreadView.FlattenSpread -= new SingleEventArgHandler<SpreadNew>(SpreadView_FlattenSpread);
            spreadView.GraphClicked -= new SingleEventArgHandler<SpreadView>(SpreadView_GraphClicked);
            spreadView.OrderSubmitted -= new DoubleArgEventHandler<bool, OrderNew>(SpreadView_OrderSubmitted);
            spreadView.SpreadNameChanged -= new SingleEventArgHandler<SpreadNew>(spreadView_SpreadNameChanged);
            spreadView.WorkingOrderParked -= new SingleEventArgHandler<OrderNew>(spreadView_WorkingOrderParked);
        }

        /// <summary>
        /// With show-all checked, every fill whose symbol starts with the selected value (or any
        /// fill under "All") is listed oldest first. Otherwise fills are listed newest first and
        /// the walk stops at the first fill older than the window. The symbol test is a prefix, so
        /// "SPY" also matches option symbols beginning with SPY.
        /// </summary>
        void UpdateVisibleFillHistory()
        {
            _displayedFillsList.Clear();
            if (portfolioFilter.chkbxShowAllHistory.IsChecked == true)
            {
                foreach (FillNew kvpFillList in _historicFills)
                {
                    if (kvpFillList.Symbol.StartsWith(d_cboFilter.SelectedValue.ToString()) || d_cboFilter.SelectedValue.ToString() == "All")
                    {
                        _displayedFillsList.Add(kvpFillList);
                    }
                }
            }
            else
            {
                // Walks back from the newest fill, and the loop stops at the first fill past the
                // window. A fill is kept while EntryTime plus the day count is not before today's
                // midnight. With 3 days, a fill from three days ago at 10:00 becomes today at
                // 10:00 and is kept, while one from four days ago becomes yesterday and ends the
                // walk.
                for (int i = _historicFills.Count - 1; i >= 0; i--)
                {    
                    if (_historicFills[i].EntryTime.AddDays((double)portfolioFilter.spDaysFillHistory.Value) < DateTime.Today)
                        break;

                    if (_historicFills[i].Symbol.StartsWith(d_cboFilter.SelectedValue.ToString()) || d_cboFilter.SelectedValue.ToString() == "All")
                    {
                        _displayedFillsList.Add(_historicFills[i]);
                    }
                }
            }

            // The view model's Fills collection is emptied and refilled in the same order as
            // _displayedFillsList.
            _FillHistory35ViewModel.Fills.Clear();
            foreach (var _fill in _displayedFillsList)
            {
                _FillHistory35ViewModel.Fills.Add(_fill);
            }
        }
        #endregion

        #region EventHandlers

        /// <summary>
        /// Second half of hiding the analyzer: after the border has faded out, the stack's margin
        /// returns to 0 over 600 ms.
        /// </summary>
        void animation_FadeOut_Completed(object sender, EventArgs e)
        {
            try
            {
                DoubleAnimation doubleAnimation = sender as DoubleAnimation;
                if(doubleAnimation != null)
                    doubleAnimation.Completed -= new EventHandler(animation_FadeOut_Completed);
                ThicknessAnimation thicknessAnimation = new ThicknessAnimation(new Thickness(0), new TimeSpan(0, 0, 0, 0, 600));
                d_stkSpreadViews.BeginAnimation(MarginProperty, thicknessAnimation);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        /// <summary>
        /// Any change to the drawer's history controls (show-all or day count) rebuilds the visible
        /// fills; errors are logged.
        /// </summary>
        private void portfolioFilter_OnFillHistoryControlChange(object sender, RoutedEventArgs e)
        {
            try
            {
                UpdateVisibleFillHistory();
            }
            catch(Exception ex)
            {
                Log.Error(ex);
            }
        }

        /// <summary>
        /// Last step of showing the analyzer: once the border is fully visible, it is filled with
        /// the combined spread.
        /// </summary>
        void animation_FadeIn_Completed(object sender, EventArgs e)
        {
            try
            {
                AnalyzeCombined();
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        /// <summary>
        /// Runs when the stack has slid down. If the top margin is non-zero, the analyzer border is
        /// sized to fill the gap, made visible at opacity 0 and faded in over 1 second. For
        /// example, a top margin of 400 with border margins of 4 and 4 gives a height of 392.
        /// </summary>
        void animation_Slide_Completed(object sender, EventArgs e)
        {
            try
            {
                ThicknessAnimation thicknessAnimation = sender as ThicknessAnimation;
                if (thicknessAnimation != null)
                    thicknessAnimation.Completed -= new EventHandler(animation_Slide_Completed);
                if (d_stkSpreadViews.Margin.Top != 0)
                {
                    d_brdrAnalyzer.Opacity = 0;
                    d_brdrAnalyzer.Height = d_stkSpreadViews.Margin.Top - (d_brdrAnalyzer.Margin.Top + d_brdrAnalyzer.Margin.Bottom);

                    d_brdrAnalyzer.Visibility = System.Windows.Visibility.Visible;

                    DoubleAnimation doubleAnimation = new DoubleAnimation(1, new Duration(new TimeSpan(0, 0, 0, 1)));
                    doubleAnimation.Completed += new EventHandler(animation_FadeIn_Completed);
                    d_brdrAnalyzer.BeginAnimation(UIElement.OpacityProperty, doubleAnimation);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        /// <summary>
        /// Switches which grid is visible and fills it. Stack view reloads the cards, history view
        /// rebuilds the fills and hides the symbol combo, and classic or any other value rebuilds
        /// both list view models from the filtered lists. Before construction ends only the index
        /// is saved.
        /// </summary>
        void d_cbViewChoice_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (_initComplete)
                {
                    _viewChoice = (ViewChoice)d_cbViewChoice.SelectedIndex;
                    switch (_viewChoice)
                    {
                        case ViewChoice.Marquee:
                            d_ClassicScrollViewer.Visibility = System.Windows.Visibility.Collapsed;
                            grdSpreadView.Visibility = System.Windows.Visibility.Visible;
                            grdFillHistory.Visibility = System.Windows.Visibility.Collapsed;
                            d_cmdCollapseAll.Visibility = System.Windows.Visibility.Visible;
                            d_cboFilter.Visibility = System.Windows.Visibility.Visible;

                            LoadPortfolio();
                            break;
                        case ViewChoice.History:
                            d_ClassicScrollViewer.Visibility = System.Windows.Visibility.Collapsed;
                            grdSpreadView.Visibility = System.Windows.Visibility.Collapsed;
                            grdFillHistory.Visibility = System.Windows.Visibility.Visible;
                            d_cmdCollapseAll.Visibility = System.Windows.Visibility.Collapsed;
                            d_cboFilter.Visibility = System.Windows.Visibility.Collapsed;
                            UpdateVisibleFillHistory();
                            break;
                        case ViewChoice.Classic:
                        default:
                            d_ClassicScrollViewer.Visibility = System.Windows.Visibility.Visible;
                            grdSpreadView.Visibility = System.Windows.Visibility.Collapsed;
                            grdFillHistory.Visibility = System.Windows.Visibility.Collapsed;
                            d_cmdCollapseAll.Visibility = System.Windows.Visibility.Collapsed;
                            d_cboFilter.Visibility = System.Windows.Visibility.Visible;

                            _allPositionsViewModel.CreateNewSpreadPositions(GetFilteredPositionsList());
                            _allPositionsViewModel.UpdateView();
                            _allOrdersViewModel.CreateNewOrders(GetFilteredOrdersList());
                            _allOrdersViewModel.UpdateView();
                            break;

                    }
                    portfolioFilter.UpdateView(_viewChoice);
                }
                // Saved even before _initComplete, so the restored index from OESettings is
                // written back unchanged during construction.
                OESettings.ViewIndex = d_cbViewChoice.SelectedIndex;
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        /// <summary>
        /// Works out which checkbox was clicked by a substring of its Name, checked in the order
        /// Parked, Working, SpreadPositions. It stores the new state in OESettings and then
        /// rebuilds the cards. A sender that is not a CheckBox throws at the cast and is logged.
        /// </summary>
        void d_chkbxSpreadPositions_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                CheckBox chkbx = (CheckBox)sender;
                if (chkbx.Name.Contains("Parked"))
                    IsParkedOrdersChecked = (bool)(((CheckBox)sender).IsChecked != null && (bool)((CheckBox)sender).IsChecked);
                else if (chkbx.Name.Contains("Working"))
                    IsWorkingOrdersChecked = (bool)(((CheckBox)sender).IsChecked != null && (bool)((CheckBox)sender).IsChecked);
                else if (chkbx.Name.Contains("SpreadPositions"))
                {
                    // Copies the clicked box's state onto the drawer's own positions checkbox,
                    // which RePopulateMarquee reads.
                    portfolioFilter.chkbxSpreadPositions.IsChecked = chkbx.IsChecked != null && (bool)chkbx.IsChecked;
                    IsSpreadPositionsChecked = chkbx.IsChecked == true;
                }
                LoadPortfolio();
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }
        /// <summary>
        /// Applies the symbol filter to the stack through Filter, then refreshes the current view.
        /// Index 0 rebuilds the list view models, 1 rebuilds the stack by exact base name, and 2
        /// rebuilds the fill history. A non-string selection clears the filter.
        /// </summary>
        void d_cboFilter_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (d_cboFilter.SelectedItem is string)
                {
                    var filter = d_cboFilter.SelectedItem as string;
                    if (filter == "All") filter = "";
                    Filter = filter;
                }
                else
                    Filter = "";

                switch (d_cbViewChoice.SelectedIndex)
                {
                    case 0:
                        _allOrdersViewModel.CreateNewOrders(GetFilteredOrdersList());
                        _allPositionsViewModel.CreateNewSpreadPositions(GetFilteredPositionsList());
                        break;
                    case 1:
                        d_stkSpreadViews.Children.Clear();
                        foreach (var _view in _spreadViews)
                        {
                            if (_view.Spread.BaseName == (string)d_cboFilter.SelectedItem || (string)d_cboFilter.SelectedItem == "All")
                            {
                                d_stkSpreadViews.Children.Add(_view);
                            }
                        }
                        break;
                    case 2:
                        UpdateVisibleFillHistory();
                        break;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        void d_cboSort_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Parses the combo's Text into SortCriteria; only Symbol sorts by name, and
                // everything else sorts by status.
                sortPortfolioSpreadsBy = ExtensionMethods.ConvertToEnum<SortCriteria>(((ComboBox)sender).Text.ToString());
                SortSpreads(_spreadViews);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        void d_cmdCollapseAll_Collapsed(object sender, EventArgs e)
        {
            try
            {
                CollapseAll();
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        void d_cmdCollapseAll_Expanded(object sender, EventArgs e)
        {

            try
            {
                foreach (SpreadView spreadView in d_stkSpreadViews.Children)
                {
                    if (spreadView != null)
                    {
                        spreadView.Expand();
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        /// <summary>
        /// A reload failure is logged and also shown in a message box with the full exception text.
        /// </summary>
        void d_cmdReload_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                PortfolioMgr.ReloadPortfolio();
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                MessageBox.Show(ex.ToString());
            }
        }

        void m_portfolioMgr_AccountNotConnected(object sender, SingleEventArg<string> e)
        {
            // Throws instead of handling, so the exception goes back to the code that raised
            // AccountNotConnected.
            throw new Exception("Your Account must be connected to streaming to place an order.");
        }

        void m_portfolioMgr_FillHistoryChanged(object sender, SingleEventArg<IEnumerable<FillNew>> e)
        {
            try
            {
                // BeginInvoke only queues FillHistoryChanged on the UI thread and returns; this
                // catch sees queueing failures only, not errors inside the queued work.
                Dispatcher.BeginInvoke(new Action<SingleEventArg<IEnumerable<FillNew>>>(FillHistoryChanged), e);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        void m_portfolioMgr_GreeksCalculated(object sender, EventArgs e)
        {
            try
            {
                // Queued on the UI thread; the queued method has its own catch.
                Dispatcher.BeginInvoke(new Action(GreeksCalculated));
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        void m_portfolioMgr_PortfolioRefresh(object sender, EventArgs e)
        {
            try
            {
                // Queued on the UI thread, where PortfolioRefresh clears the displayed fills and
                // rebuilds the cards.
                Dispatcher.BeginInvoke(new Action(PortfolioRefresh));
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        void m_portfolioMgr_PricesUpdated(object sender, EventArgs e)
        {
            try
            {
                // Queued on the UI thread; PricesUpdated logs its own failures.
                Dispatcher.BeginInvoke(new Action(PricesUpdated));
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        void m_portfolioMgr_SpreadListChanged(object sender, EventArgs e)
        {
            try
            {
                // Queued on the UI thread, where UpdateSpreadList rebuilds cards, orders and
                // positions.
                Dispatcher.BeginInvoke(new Action(UpdateSpreadList));
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        /// <summary>
        /// Handles the editor closing on an order that already existed. The symbols of the returned
        /// order are reactivated first. PlaceOrder submits, Park parks, and Cancel or any other
        /// flag does nothing. A null result throws at GetSymbols and is logged.
        /// </summary>
        void OnOrderEditorClosedExistingOrder(object sender, SingleEventArg<object> e)
        {
            try
            {
                OrderNew orderNew = e.ArgumentT as OrderNew;
                SecurityLibrary.Instance.ActivateSymbols (orderNew.GetSymbols());
                OrderEditorControl orderEditor = (OrderEditorControl)sender;
                switch (orderEditor.ClosedBy)
                {
                    case OrderEditorControl.ClosedFlag.PlaceOrder:
                        bool isComplexMarket = false;
                        // PlaceOrder submits: a parked order goes through SubmitParkedOrder as a
                        // complex order, and any other order is created through OEDACreateUIOrder
                        // as non-complex. The editor's screenshot goes with OrderSubmitted.
                        if (orderNew.Status == OrderStatus.Parked)
                        {
                            isComplexMarket = true;
                            m_portfolioMgr.SubmitParkedOrder(orderNew, isComplexMarket);
                        }
                        else
                            m_portfolioMgr.OEDACreateUIOrder(orderNew, isComplexMarket);
                        FireEvent.FireDoubleEventArg(OrderSubmitted, this, orderNew, orderEditor.CaptureScreenShot());
                        break;
                    case OrderEditorControl.ClosedFlag.Park:
                        // Park hands the edited order to the manager.
                        m_portfolioMgr.ParkSpreadOrder(orderNew);
                        break;
                    case OrderEditorControl.ClosedFlag.Cancel:
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        /// <summary>
        /// Unlike the existing-order handler, PlaceOrder here passes true as the complex-market
        /// flag on both paths, and Park parks the returned order.
        /// </summary>
        void OnOrderEditorClosedNewOrder(object sender, SingleEventArg<object> e)
        {
            try
            {
                // A null result is ignored for new orders. A cancel submits nothing; the edited
                // order's symbols are reactivated by the close callback in InvokeOrderControl.
                if (e.ArgumentT != null)
                {
                    OrderNew orderNew = e.ArgumentT as OrderNew;
                    SecurityLibrary.Instance.ActivateSymbols(orderNew.GetSymbols());
                    OrderEditorControl orderEditor = (OrderEditorControl)sender;
                    switch (orderEditor.ClosedBy)
                    {
                        case OrderEditorControl.ClosedFlag.Cancel: break;
                        case OrderEditorControl.ClosedFlag.PlaceOrder:
                            bool isComplexMarket = true;
                            if (orderNew.Status == OrderStatus.Parked)
                            {
                                isComplexMarket = true;
                                m_portfolioMgr.SubmitParkedOrder(orderNew, isComplexMarket);
                            }
                            else
                                m_portfolioMgr.OEDACreateUIOrder(orderNew, isComplexMarket);
                            // Raised after the manager call, with the editor's screenshot as the
                            // bitmap argument.
                            FireEvent.FireDoubleEventArg(OrderSubmitted, this, orderNew, orderEditor.CaptureScreenShot());
                            break;
                        case OrderEditorControl.ClosedFlag.Park:
                            m_portfolioMgr.ParkSpreadOrder(orderNew);
                            break;
                        default:
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        /// <summary>
        /// Same pattern as the other analyze handlers: opens the analyzer for the order row and
        /// raises GraphClicked.
        /// </summary>
        void OrderControl_GraphClicked(object sender, SingleEventArg<OrderView> orderVw)
        {
            try
            {
                OrderView orderView = orderVw.ArgumentT;
                ShowAnalyzer(orderView);

                var handler = GraphClicked;
                if (handler != null)
                    handler(this, EventArgs.Empty);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        /// <summary>
        /// Matches cards by the spread's GuidID rather than by reference, and removes them from
        /// _spreadViews only, not from the stack.
        /// </summary>
        void RemoveSpreadView(SpreadNew spread)
        {
            foreach (SpreadView view in _spreadViews)
            {
                if (view.Spread.GuidID == spread.GuidID)
                {
                    UnSubscribeToSpreadViewEvents(view);
                    _spreadViews.Remove(view);
                }
            }
        }

        /// <summary>
        /// Starts an order for a card. The first parked or working order is copied as is. With
        /// none, a new limit day order is built from the spread's positions: the first position
        /// creates it and each later one is added as a non-complex item. For example, two positions
        /// and no live orders give one order with two items. With no such order and no positions,
        /// order stays null and the failure is logged.
        /// </summary>
        void spreadView_AddOrder(object sender, SingleEventArg<SpreadNew> e)
        {
            try
            {
                OrderNew order = null;

                bool found = false;
                if (e.ArgumentT.OrdersCount > 0)
                {
                    foreach (OrderNew o in e.ArgumentT.Orders)
                    {
                        if (o.Status == OrderStatus.Parked || o.Status == OrderStatus.Working)
                        {
                            order = new OrderNew(o);
                            found = true;
                            break;
                        }
                    }
                }

                if (!found)
                {
                    foreach (SpreadPosition sp in e.ArgumentT.SpreadPositions)
                    {
                        if (order == null)
                        {
                            var isComplexMarket = false;
                            order = new OrderNew(sp, OrderType.Limit, OrderDuration.Day, OrderStatus.NotPlaced, isComplexMarket);
                        }
                        else
                        {
                            var isComplexMarket = false;
                            order.AddOrderItem(sp, isComplexMarket);
                        }
                    }
                }

                // Opened as a new order with Park visible, so OnOrderEditorClosedNewOrder handles
                // the close.
                InvokeOrderControl(order, true);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        /// <summary>
        /// Opens the analyzer window for the clicked card with its same-symbol overlays, then
        /// raises GraphClicked.
        /// </summary>
        void SpreadView_AnalyzerButton_Click(object sender, SingleEventArg<SpreadView> e)
        {
            try
            {
                var spreadView = e.ArgumentT;
                ShowAnalyzer(spreadView);

                var handler = GraphClicked;
                if (handler != null)
                    handler(this, EventArgs.Empty);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        /// <summary>
        /// Narrows the stack to the clicked card's symbol first, which also unchecks combine on
        /// other symbols' cards. AnalyzeCombined then merges only cards of that symbol, since it
        /// reads the stack.
        /// </summary>
        void SpreadView_AnalyzeCombinedClicked(object sender, EventArgs e)
        {
            try
            {
                SpreadView spreadView = sender as SpreadView;
                if (spreadView != null)
                {
                    FilterSpreads(spreadView.Spread.BaseName);
                }
                AnalyzeCombined();
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        /// <summary>
        /// Narrows the stack to the card's symbol, then adds or removes a copy of the card's spread
        /// as an analyzer overlay according to the card's AnalyzeOverlay flag.
        /// </summary>
        void SpreadView_AnalyzerOverlayClicked(object sender, EventArgs e)
        {
            try
            {
                SpreadView spreadView = sender as SpreadView;
                if (spreadView != null)
                {
                    FilterSpreads(spreadView.Spread.BaseName);
                }
                if (spreadView.AnalyzeOverlay)
                    d_analyzer.AddOverlay(new Spread(spreadView.Spread));
                else
                    d_analyzer.RemoveOverlay(new Spread(spreadView.Spread));
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        /// <summary>
        /// Card cancel requests go to the manager; failures are logged.
        /// </summary>
        void spreadView_CancelOrder(object sender, SingleEventArg<OrderNew> e)
        {
            try
            {
                m_portfolioMgr.CancelOrder(e.ArgumentT);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        void spreadView_CreateOrderRequest(object sender, SingleEventArg<OrderNew> e)
        {
            try
            {
                // Opens the editor as a new order with Park available.
                InvokeOrderControl(e.ArgumentT, true, true);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        /// <summary>
        /// Asks for confirmation before closing a position. On "Flatten" it builds an order from
        /// the single position and reverses each leg's direction so the order offsets the position:
        /// a Buy leg becomes Sell and any other becomes Buy. It then switches the order to Market
        /// and creates it with the complex flag true. Any other answer changes nothing.
        /// </summary>
        void spreadView_FlattenPosition(object sender, SingleEventArg<SpreadPosition> e)
        {
            try
            {
                SpreadPosition spread = e.ArgumentT;
                StringBuilder sb = new StringBuilder();
                string symbolString = (String.IsNullOrEmpty(spread.Name)) ? "this Position" : spread.Name + "?";
                sb.AppendLine("Are you sure you want to flatten " + symbolString);
                sb.AppendLine();
                sb.AppendLine("Flatten will submit a market-price order that will flatten (close out) the following Open Position: ");
                sb.AppendLine("    " + spread.ToString());
                sb.AppendLine();
                sb.Append("'Cancel' will not change this Position");
                sb.Append("\r\n\r\n Please make your selection");
                var winQuery = new WinQuery(sb.ToString(), "Flatten This Position");
                winQuery.AddButton("Flatten", false, false);
                winQuery.AddButton("Cancel", true, true);
                winQuery.ShowDialog((source, evt) =>
                {
                    try
                    {
                        if ((String)evt.ArgumentT == "Flatten")
                        {
                            // e.ArgumentT is captured by the callback, so the order is built from
                            // the position at the time the answer arrives.
                            OrderNew newOrder = new OrderNew(new List<SpreadPosition>(){ e.ArgumentT}, OrderType.Limit, OrderDuration.Day, OrderStatus.NotPlaced);
                            foreach (OrderItem item in newOrder.OrderItems)
                            {
                                item.Direction = (item.Direction == Direction.Buy) ? Direction.Sell : Direction.Buy;
                            }
                            newOrder.OrderType = OrderType.Market;
                            m_portfolioMgr.OEDACreateUIOrder(newOrder, true);
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex);
                    }
                });
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        /// <summary>
        /// Asks for confirmation before flattening a whole spread. Once any order is working or
        /// parked, all of the spread's orders are listed for cancelling, and open positions are
        /// listed when any is active. On "Flatten" the manager does the work through FlattenSpread.
        /// </summary>
        void SpreadView_FlattenSpread(object sender, SingleEventArg<SpreadNew> e)
        {
            try
            {
                SpreadNew spread = e.ArgumentT;
                StringBuilder sb = new StringBuilder();
                string symbolString = (String.IsNullOrEmpty(spread.Name)) ? "this Spread" : spread.Name + "?";
                sb.AppendLine("Are you sure you want to flatten " + symbolString);

                bool cancelableOrdersExist = false;
                foreach (OrderNew order in spread.Orders)
                {
                    if (order.Status == OrderStatus.Working || order.Status == OrderStatus.Parked)
                    {
                        cancelableOrdersExist = true;
                        break;
                    }
                }

                if (cancelableOrdersExist)
                {
                    sb.AppendLine();
                    sb.AppendLine("Flatten will cancel the following Orders: ");
                    // Lists every order of the spread, not only the working and parked ones that
                    // triggered this section.
                    foreach (OrderNew order in spread.Orders)
                    {
                        sb.AppendLine(order.ToString());
                        sb.AppendLine();
                    }
                }

                if (SpreadView.SpreadPositionsActiveCount(spread) != 0)
                {
                    sb.AppendLine();
                    sb.AppendLine("Flatten will submit market-price orders that will flatten (cancel out) the following Open Positions: ");
                    foreach (SpreadPosition position in spread.SpreadPositions)
                    {
                        sb.AppendLine("    " + position.ToString());
                        sb.AppendLine();
                    }
                }
                sb.Append("'Cancel' will not change this Spread");
                sb.Append("\r\n\r\n Please make your selection");
                var winQuery = new WinQuery(sb.ToString(), "Flatten This Spread");
                winQuery.AddButton("Flatten", false, false);
                winQuery.AddButton("Cancel", true, true);
                winQuery.ShowDialog((source, evt) =>
                {
                    try
                    {
                        if ((String)evt.ArgumentT == "Flatten")
                        {
                            PortfolioMgr.FlattenSpread(e.ArgumentT);
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex);
                    }
                });
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        /// <summary>
        /// Same as the analyzer button: opens the analyzer window for the card and raises
        /// GraphClicked.
        /// </summary>
        void SpreadView_GraphClicked(object sender, SingleEventArg<SpreadView> SpreadView)
        {
            try
            {
                SpreadView spreadView = SpreadView.ArgumentT;
                ShowAnalyzer(spreadView);

                var handler = GraphClicked;
                if (handler != null)
                    handler(this, EventArgs.Empty);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        /// <summary>
        /// The bool argument chooses the path. True opens the editor as a new order with Park
        /// visible; false submits the parked order straight to the manager, with that same false as
        /// the complex-market flag.
        /// </summary>
        void SpreadView_OrderSubmitted(object sender, DoubleArgEvent<bool, OrderNew> e)
        {
            try
            {
                if (e.ArgumentT == true)
                    InvokeOrderControl(e.ArgumentV, e.ArgumentT, true);
                else
                    m_portfolioMgr.SubmitParkedOrder(e.ArgumentV, e.ArgumentT);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        /// <summary>
        /// Name changes are passed to the manager without a catch, so failures reach the card that
        /// raised the event.
        /// </summary>
        void spreadView_SpreadNameChanged(object sender, SingleEventArg<SpreadNew> e)
        {
            m_portfolioMgr.ChangeSpreadName(e.ArgumentT);
        }

        void spreadView_WorkingOrderParked(object sender, SingleEventArg<OrderNew> e)
        {
            try
            {
                m_portfolioMgr.ParkSpreadOrder(e.ArgumentT);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        /// <summary>
        /// Edits an order from a card as an existing order. Park is hidden for working orders and
        /// shown for orders in any other status.
        /// </summary>
        void spreadView_WorkingOrderModified(object sender, SingleEventArg<OrderNew> e)
        {
            try
            {
                bool isParkVisible = true;
                if (e.ArgumentT.Status == OrderStatus.Working)
                    isParkVisible = false;
                bool isNewOrder = false;
                InvokeOrderControl(e.ArgumentT, isNewOrder, isParkVisible);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        /// <summary>
        /// Rebuilds all cards and the classic lists from the manager's SpreadsCopy. Cards are
        /// created without being put on the stack; only the stack view fills it, through
        /// RePopulateMarquee. Orders are picked by the drawer's five status checkboxes, and each
        /// order matches at most one status. Positions with a positive Quantity are merged per
        /// symbol. The history view gets no refresh here.
        /// </summary>
        void UpdateSpreadList()
        {
            ClearSpreadView();

            foreach (SpreadNew spread in m_portfolioMgr.SpreadsCopy)
            {
                if (IsDisplayable(spread))
                {
                    SpreadView spreadView = new SpreadView(spread);
                    SubscribeToSpreadViewEvents(spreadView);
                    _spreadViews.Add(spreadView);

                    // Keeps the symbol combo in step with every displayable spread, one entry per
                    // base name.
                    if (!d_cboFilter.Items.Contains(spread.BaseName))
                        d_cboFilter.Items.Add(spread.BaseName);
                }
            }

            _orders.Clear();
            _spreadPositions.Clear();
            foreach (SpreadNew spread in m_portfolioMgr.SpreadsCopy)
            {
                foreach (OrderNew order in spread.Orders)
                {
                    if(portfolioFilter.d_chkbShowWorkingOrders.IsChecked == true && order.Status == OrderStatus.Working)
                        _orders.Add(order);

                    if (portfolioFilter.d_chkbShowParkedOrders.IsChecked == true && order.Status == OrderStatus.Parked)
                        _orders.Add(order);

                    if (portfolioFilter.d_chkbShowFilledOrders.IsChecked == true && order.Status == OrderStatus.Filled)
                        _orders.Add(order);

                    if (portfolioFilter.d_chkbShowCanceledOrders.IsChecked == true && order.Status == OrderStatus.Canceled)
                        _orders.Add(order);

                    if (portfolioFilter.d_chkbShowRejectedOrders.IsChecked == true && order.Status == OrderStatus.Rejected)
                        _orders.Add(order);
                }
                foreach (SpreadPosition spreadPosition in spread.SpreadPositions)
                {
                    // Zero and negative quantities are skipped here.
                    if (spreadPosition.Quantity > 0)
                    {
                        bool add = false;
                        // A later position with an already collected symbol is merged into that
                        // entry. For example, SPY positions of 5 and 3 leave one SPY entry that
                        // has absorbed the second.
                        foreach (var posit in _spreadPositions)
                        {
                            if (posit.Symbol == spreadPosition.Symbol)
                            {
                                add = true;
                                posit.AddSpreadPosition(spreadPosition);
                            }
                        }
                        if (!add)
                            _spreadPositions.Add(spreadPosition);
                    }
                }
            }

            switch (_viewChoice)
            {
                case ViewChoice.Classic:
                    _allPositionsViewModel.CreateNewSpreadPositions(GetFilteredPositionsList());
                    _allPositionsViewModel.UpdateView();
                    _allOrdersViewModel.CreateNewOrders(GetFilteredOrdersList());
                    _allOrdersViewModel.UpdateView();
                    break;
                case ViewChoice.Marquee:                    
                    RePopulateMarquee();
                    break;
            }
        }

        /// <summary>
        /// Fades the card stack from 0 to 1 over 500 ms each time the control becomes visible.
        /// Hiding resets opacity to 0 so the next show fades in again.
        /// </summary>
        void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                if (IsVisible)
                {
                    this.Focusable = true;
                    this.Focus();
                    DoubleAnimation doubleAnimation = new DoubleAnimation();
                    doubleAnimation.From = 0;
                    doubleAnimation.To = 1;
                    doubleAnimation.Duration = new Duration(new TimeSpan(0, 0, 0, 0, 500));
                    d_stkSpreadViews.BeginAnimation(UIElement.OpacityProperty, doubleAnimation);
                }
                else
                {
                    d_stkSpreadViews.Opacity = 0;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        /// <summary>
        /// On load, every card already on the stack is collapsed with QuickCollapse.
        /// </summary>
        void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                foreach (SpreadView spreadView in d_stkSpreadViews.Children)
                {
                    if (spreadView != null)
                    {
                        spreadView.QuickCollapse();
                    }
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
