/*
 * Shows one option spread as a WPF control: its symbol, name, equity and delta, a small
 * profit/loss graph, and one child view for each live order and each open position. Assigning
 * Spread (directly or through UpdateSpread) sorts the legs and sets the count labels. It then
 * calls UpdateView, which discards and rebuilds every child view, and UpdateGraph, which redraws
 * the graph. Events from the child view models and from the control's own buttons are re-raised as
 * this control's public events through private delegate fields, so the owner performs the order,
 * flatten and analyze work. The control also joins marquee drag-and-drop, colouring a drop
 * highlight by whether a dragged leg matches the spread's base symbol, and it starts with its
 * order and position areas collapsed.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;
using ValreNex.OptionNavigator.Views.GenericControls;
using ValreNex.OptionNavigator.Controllers.ClientControllers;
using ValreNex.OptionNavigator.Models.MarketClasses.Options;
using ValreNex.OptionNavigator.Models.MarketInterfaces;
using ValreNex.OptionNavigator.Views.MarketControls.ViewModels;
using ValreNex.OptionNavigator.CoreResources;
using ValreNex.OptionNavigator.CoreResources.EventHelpers;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using ValreNex.OptionNavigator.Models.MarketClasses;
using System.Windows.Media.Animation;
using System.ComponentModel;

namespace ValreNex.OptionNavigator.Views.MarketControls
{
    /// <summary>
    /// Interaction logic for SpreadView.xaml
    /// </summary>
    public partial class SpreadView : UserControl, IMarqueeItem, IMarqueeDropZone
    {
        /// <summary>
        /// Backing flag for AnalyzeMode; only that setter writes it, and the same setter shows or
        /// hides the two analyze check boxes.
        /// </summary>
        private bool m_bAnalyzeMode;
        /// <summary>
        /// True while the order and position areas are collapsed. Collapse, QuickCollapse and
        /// Expand test it first so that repeated calls do nothing, and the animation completion
        /// handlers also set it.
        /// </summary>
        private bool m_bCollapsed;
        private BitmapImage m_bmpDollar;

        /// <summary>
        /// Legs waiting to be deleted; RemoveProcessedPendingDeletions takes out the ones already
        /// handled.
        /// </summary>
        private List<Leg> m_pendingDeletions = new List<Leg>();

        /// <summary>
        /// DateTime.MinValue means no date has been set, and in that case CurrentDate reports the
        /// current clock time instead.
        /// </summary>
        private DateTime m_dtCurrent = DateTime.MinValue;
        private double m_dMarqueeHeightCache;
        /// <summary>
        /// Starts as an empty spread so that CurrentValue, Status and similar properties can be
        /// read before a real spread is assigned; the Spread setter replaces it.
        /// </summary>
        SpreadNew _spread = new SpreadNew();

        private Rectangle m_rectHover = new Rectangle();

        #region Private Event Delegates

        /// <summary>
        /// Backing delegates for the public events below. Keeping them as fields lets the control
        /// test them for null, pass them to FireEvent, and, in the AnalyzeCombined setter, detach
        /// one for a moment.
        /// </summary>
        SingleEventArgHandler<SpreadNew> m_onAddOrder;
        SingleEventArgHandler<SpreadNew> m_onAmendOrder;
        SingleEventArgHandler<SpreadView> m_onAnalyze;
        EventHandler m_onAnalyzeCombined;
        EventHandler m_onAnalyzerOverlay;
        SingleEventArgHandler<OrderNew> m_onCreateOrderRequest;
        SingleEventArgHandler<SpreadPosition> m_onFlattenPosition;
        SingleEventArgHandler<SpreadNew> m_onFlattenSpread;
        SingleEventArgHandler<SpreadView> m_onGraphClick;
        RoutedEventHandler m_onHistoryCancelOverride;
        SingleEventArgHandler<Leg> m_onLegParked;
        SingleEventArgHandler<OrderNew> m_onOrderCanceled;
        DoubleArgEventHandler<bool, OrderNew> m_onOrderSubmitted;
        SingleEventArgHandler<List<Leg>> m_onOrdersSubmitted;
        SingleEventArgHandler<List<Leg>> m_onRemovePendingDeletions;
        SingleEventArgHandler<SpreadNew> m_onSpreadNameChanged;
        SingleEventArgHandler<SpreadNew> m_onSpreadCancelled;
        SingleEventArgHandler<OrderNew> m_onWorkingOrderModified;
        SingleEventArgHandler<OrderNew> m_onParkWorkingOrder;

        #endregion

        #region Constructors
        /// <summary>
        /// Builds the XAML tree and then collapses the order and position areas, so every new view
        /// starts with zero-height grids and no borders.
        /// </summary>
        public SpreadView()
        {
            InitializeComponent();
            m_bmpDollar = new BitmapImage(new Uri("pack://application:,,,/Images/Dollar_16x16.png"));
            Collapse();
        }

        /// <summary>
        /// Chains to the default constructor first so that the named XAML controls exist before the
        /// Spread setter fills them.
        /// </summary>
        public SpreadView(SpreadNew spread)
            : this()
        {
            Spread = spread;
            UpdateView();
        }
        #endregion

        #region Public Event Definitions
        /// <summary>
        /// Each event's add and remove go straight to its private delegate, and += combines
        /// handlers, so several listeners can attach to the same event.
        /// </summary>
        public event SingleEventArgHandler<SpreadNew> AddOrder { add { m_onAddOrder += value; } remove { m_onAddOrder -= value; } }
        public event SingleEventArgHandler<SpreadNew> AmendOrder { add { m_onAmendOrder += value; } remove { m_onAmendOrder -= value; } }
        public event SingleEventArgHandler<SpreadView> AnalyzeClicked { add { m_onAnalyze += value; } remove { m_onAnalyze -= value; } }
        public event EventHandler AnalyzeCombinedClicked { add { m_onAnalyzeCombined += value; } remove { m_onAnalyzeCombined -= value; } }
        public event EventHandler AnalyzerOverlayClicked { add { m_onAnalyzerOverlay += value; } remove { m_onAnalyzerOverlay -= value; } }
        public event SingleEventArgHandler<OrderNew> CreateOrderRequest { add { m_onCreateOrderRequest += value; } remove { m_onCreateOrderRequest -= value; } }
        public event SingleEventArgHandler<SpreadPosition> FlattenPosition { add { m_onFlattenPosition += value; } remove { m_onFlattenPosition -= value; } }
        public event SingleEventArgHandler<SpreadNew> FlattenSpread { add { m_onFlattenSpread += value; } remove { m_onFlattenSpread -= value; } }
        public event SingleEventArgHandler<SpreadView> GraphClicked { add { m_onGraphClick += value; } remove { m_onGraphClick -= value; } }
        public event RoutedEventHandler HistoryCancelOverride { add { m_onHistoryCancelOverride += value; } remove { m_onHistoryCancelOverride -= value; } }
        public event SingleEventArgHandler<Leg> LegParked { add { m_onLegParked += value; } remove { m_onLegParked -= value; } }
        public event SingleEventArgHandler<OrderNew> OrderCanceled { add { m_onOrderCanceled += value; } remove { m_onOrderCanceled -= value; } }
        public event DoubleArgEventHandler<bool, OrderNew> OrderSubmitted { add { m_onOrderSubmitted += value; } remove { m_onOrderSubmitted -= value; } }
        public event SingleEventArgHandler<List<Leg>> OrdersSubmitted { add { m_onOrdersSubmitted += value; } remove { m_onOrdersSubmitted -= value; } }
        public event SingleEventArgHandler<List<Leg>> RemovePendingDeletions { add { m_onRemovePendingDeletions += value; } remove { m_onRemovePendingDeletions -= value; } }
        public event SingleEventArgHandler<SpreadNew> SpreadNameChanged { add { m_onSpreadNameChanged += value; } remove { m_onSpreadNameChanged -= value; } }
        public event SingleEventArgHandler<SpreadNew> SpreadCancelled { add { m_onSpreadCancelled += value; } remove { m_onSpreadCancelled -= value; } }
        public event SingleEventArgHandler<OrderNew> WorkingOrderModified { add { m_onWorkingOrderModified += value; } remove { m_onWorkingOrderModified -= value; } }
        public event SingleEventArgHandler<OrderNew> WorkingOrderParked { add { m_onParkWorkingOrder += value; } remove { m_onParkWorkingOrder -= value; } }
        #endregion

        #region Public Properties

        /// <summary>
        /// Ties the visibility of the combined-analysis and overlay check boxes to this flag;
        /// Collapsed removes them from layout instead of leaving blank space.
        /// </summary>
        public bool AnalyzeMode
        {
            get { return m_bAnalyzeMode; }
            set
            {
                m_bAnalyzeMode = value;
                if (m_bAnalyzeMode)
                {
                    d_chkAnalyze.Visibility = Visibility.Visible;
                    d_chkOverlay.Visibility = Visibility.Visible;
                }
                else
                {
                    d_chkAnalyze.Visibility = Visibility.Collapsed;
                    d_chkOverlay.Visibility = Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// Reads the check box directly, so IsChecked must not be null or .Value throws.
        /// </summary>
        public bool AnalyzeCombined
        {
            get { return d_chkAnalyze.IsChecked.Value; }
            set
            {
                // Detaching the AnalyzeCombinedClicked delegate while IsChecked changes means the
                // Checked and Unchecked handlers find it null and raise nothing, so a value set
                // from code does not look like a user click; the delegate is put back right after.
                var analyzeFunc = m_onAnalyzeCombined;
                m_onAnalyzeCombined = null;
                d_chkAnalyze.IsChecked = value;
                m_onAnalyzeCombined = analyzeFunc;
            }
        }

        /// <summary>
        /// Unlike AnalyzeCombined, this setter leaves the delegate attached, so changing the value
        /// raises AnalyzerOverlayClicked through the check box's Checked or Unchecked handler.
        /// </summary>
        public bool AnalyzeOverlay
        {
            get { return d_chkOverlay.IsChecked.Value; }
            set { d_chkOverlay.IsChecked = value; }
        }

        /// <summary>
        /// Set by the owning container; MarqueeMgr_BeginDrag calls it, when it is set, to start a
        /// drag.
        /// </summary>
        public BeginDragHandler BeginDrag { get; set; }

        public List<UIElement> Columns { get { return null; } }

        public DateTime CurrentDate
        {
            // Falls back to DateTime.Now until a date is assigned; assigning a date rebuilds the
            // view.
            get { return m_dtCurrent == DateTime.MinValue ? DateTime.Now : m_dtCurrent; }
            set
            {
                m_dtCurrent = value;
                UpdateView();
            }
        }

        /// <summary>
        /// CurrentValue and OpenEquity both report the spread's ProfitLoss.
        /// </summary>
        public decimal CurrentValue
        {
            get { return Spread.ProfitLoss; }
        }

        public decimal OpenEquity
        {
            get { return Spread.ProfitLoss; }
        }

        public IMarqueeDropZone ParentDropZone { get; set; }

        /// <summary>
        /// Expects a non-null spread, because SortByStrikes is called on it before anything is
        /// displayed.
        /// </summary>
        public SpreadNew Spread
        {
            get { return _spread; }
            set
            {
                _spread = value;
                _spread.SortByStrikes();
                // The order label is shown only when Spread.OrdersCount is at least one.
                // UpdateView later replaces its text with the number of orders it actually
                // displays.
                if (Spread.OrdersCount < 1)
                {
                    d_lblOrders.Visibility = Visibility.Collapsed;
                }
                else
                {
                    d_lblOrders.Content = "Orders: " + Spread.OrdersCount;
                    // Copies this control's own Visibility onto the label, so the label takes
                    // whatever visibility the whole SpreadView has at this moment.
                    d_lblOrders.Visibility = Visibility;
                }
                // Only positions with Quantity above zero count as active, the same rule
                // UpdateView uses when it creates position views.
                if (SpreadPositionsActiveCount(Spread) < 1)
                {
                    d_lblPositions.Visibility = Visibility.Collapsed;
                }
                else
                {
                    d_lblPositions.Content = "Positions: " + SpreadPositionsActiveCount(Spread);
                    d_lblPositions.Visibility = Visibility;
                }

                // Both calls read the newly stored _spread: UpdateView rebuilds the child views
                // and UpdateGraph redraws the graph.
                UpdateView();
                UpdateGraph();
            }
        }

        /// <summary>
        /// Counts positions with a positive quantity and ignores zero or negative quantities; for
        /// example, quantities {2, 0, 5} give 2, and an empty list gives 0.
        /// </summary>
        public static int SpreadPositionsActiveCount(SpreadNew spread)
        {
            int iCt = 0;
            foreach(SpreadPosition positon in spread.SpreadPositions)
            {
                if (positon.Quantity > 0)
                {
                    iCt += 1;
                }
            }

            return iCt;
        }

        public OrderStatus Status { get { return Spread.Status;} }
        #endregion

        #region Public Methods
        /// <summary>
        /// Sizes the button to 36 x 21 with a 5-unit margin and appends it to the adjustments
        /// stack; the return value is its index in that stack.
        /// </summary>
        public int AddActionButton(Button button)
        {
            button.Width = 36;
            button.Height = 21;
            button.Margin = new Thickness(5);
            return d_stkAdjustments.Children.Add(button);
        }

        public bool DropItem(IMarqueeItem item)
        {
            bool bRet = false;

            return bRet;
        }

        /// <summary>
        /// Records the order stack's current height, sets both grids to zero height and removes
        /// their borders; the early return makes repeated calls do nothing.
        /// </summary>
        public void Collapse()
        {
            if (m_bCollapsed)
                return;

            m_dMarqueeHeightCache = d_stkOrderViews.ActualHeight;
            d_cmdCollapse.IsEnabled = true;
            m_bCollapsed = true;

            d_grdOrders.Height = 0; 
            d_grdPositions.Height = 0;

            d_brdPositions.BorderThickness = new Thickness(0);
            d_brdOrders.BorderThickness = new Thickness(0);
        }

        /// <summary>
        /// Double.NaN sets each height back to Auto, so the grids and the order stack size to their
        /// content again. This also undoes the zero height that QuickCollapse sets, and 3-unit
        /// borders are restored.
        /// </summary>
        public void Expand()
        {
            if (!m_bCollapsed)
                return;

            d_cmdCollapse.IsEnabled = true;
            m_bCollapsed = false;

            d_grdOrders.Height = Double.NaN;
            d_stkOrderViews.Height = Double.NaN;
            d_grdPositions.Height = Double.NaN;

            d_brdOrders.BorderThickness = new Thickness(3);
            d_brdPositions.BorderThickness = new Thickness(3);
        }

        /// <summary>
        /// Asks each order view and each position view to recompute its greeks, then shows the
        /// spread's delta.
        /// </summary>
        public void CalculateGreeks()
        {
            foreach (OrderView view in d_stkOrderViews.Children)
            {
                view.CalculateGreeks();
            }
            foreach (SpreadPositionView view in d_stkPositionViews.Children)
            {
                view.CaculateGreeks();
            }
            // A Delta equal to Double.MaxValue is treated as not yet computed and shows the
            // "Calculating" text. Otherwise "#.00" formats it, so 1.5 shows as "1.50" and 0.25 as
            // ".25".
            if (Spread.Delta < Double.MaxValue)
                lblSpreadDelta.Content = "Delta: " + Spread.Delta.ToString("#.00");
            else
              lblSpreadDelta.Content =   "Calculating Delta...";
        }

        /// <summary>
        /// Remove event handlers from the orderview as
        /// it is about to be removed to free up memory.
        /// </summary>
        private void EventDeRegistration(OrderNewViewModel orderNewViewModel)
        {
            orderNewViewModel.OrderCanceled -= orderViewModel_CancelOrder;
            orderNewViewModel.OrderSubmitted -= orderViewModel_OrderSubmitted;
            orderNewViewModel.WorkingOrderModified -= orderViewModel_WorkingOrderModified;
            orderNewViewModel.WorkingOrderParked -= orderViewModel_ParkWorkingOrder;
        }

        /// <summary>
        /// Routes the four order view-model events to handlers that re-raise them as this control's
        /// events, with this control as sender.
        /// </summary>
        private void EventRegistration(OrderNewViewModel orderNewViewModel)
        {
            orderNewViewModel.OrderCanceled += orderViewModel_CancelOrder;
            orderNewViewModel.OrderSubmitted += orderViewModel_OrderSubmitted;
            orderNewViewModel.WorkingOrderModified += orderViewModel_WorkingOrderModified;
            orderNewViewModel.WorkingOrderParked += orderViewModel_ParkWorkingOrder;
        }

        /// <summary>
        /// Only LegControl items are judged; any other item leaves the drop highlight as it was.
        /// For an option leg the underlying's symbol is compared with Spread.BaseName, and for any
        /// other security its own symbol is compared. A match paints the highlight green and a
        /// mismatch paints it red.
        /// </summary>
        public void HoverEnter(IMarqueeItem item)
        {
            if (item is LegControl)
            {
                LegControl legCtrl = item as LegControl;

                if (legCtrl.Leg.Security is Option)
                {
                    if (Spread.BaseName == ((Option)legCtrl.Leg.Security).Underlying.Symbol)
                    {
                        d_rectDropHover.Fill = Brushes.Green;
                        d_rectDropHover.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        d_rectDropHover.Fill = Brushes.Red;
                        d_rectDropHover.Visibility = Visibility.Visible;
                    }
                }
                else
                {
                    if (Spread.BaseName == legCtrl.Leg.Security.Symbol)
                    {
                        d_rectDropHover.Fill = Brushes.Green;
                        d_rectDropHover.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        d_rectDropHover.Fill = Brushes.Red;
                        d_rectDropHover.Visibility = Visibility.Visible;
                    }
                }
            }
        }

        public void HoverLeave()
        {
            // Uses Hidden, not Collapsed, so the highlight keeps its layout space and the control
            // does not resize when the drag leaves.
            d_rectDropHover.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Zeroes only the order stack's height, whereas Collapse zeroes the grids and borders. It
        /// still sets the collapsed flag, so a later Collapse returns at once and only Expand
        /// undoes this.
        /// </summary>
        public void QuickCollapse()
        {
            if (m_bCollapsed)
                return;

            m_dMarqueeHeightCache = d_stkOrderViews.ActualHeight;
            d_stkOrderViews.Height = 0;
            // Puts the collapse toggle into its collapsed state to match.
            d_cmdCollapse.IsCollapsed = true;
            m_bCollapsed = true;
        }

        public void RaiseSpreadChanged()
        {
        }

        /// <summary>
        /// Removes the order or position behind the given child view from the spread, then rebuilds
        /// the view and the graph from the changed spread. An item of any other type changes
        /// nothing in the spread but still triggers the rebuild.
        /// </summary>
        public void RemoveItem(IMarqueeItem item)
        {
            if (item is OrderView)
            {
                OrderView orderView = (OrderView)item;
                Spread.RemoveOrder(orderView.OrderNewViewModel.Order, true);
            }
            else if (item is SpreadPositionView)
            {
                SpreadPositionView spreadPosView = (SpreadPositionView)item;
                Spread.RemoveSpreadPosition(spreadPosView.SpreadPositionViewModel.SpreadPosition, true);
            }

            UpdateView();
            UpdateGraph();
        }

        /// <summary>
        /// Removes each processed leg from the pending list. List.Remove drops only the first
        /// matching entry, and a leg that is not in the list is ignored.
        /// </summary>
        public void RemoveProcessedPendingDeletions(List<Leg> processedLegs)
        {
            for (int i = processedLegs.Count - 1; i > -1; i--)
            {
                m_pendingDeletions.Remove(processedLegs[i]);
            }
        }

        public void UpdateSpread(SpreadNew spread)
        {
            Spread = spread;
        }

        /// <summary>
        /// Rebuilds the whole display from _spread: the labels, one OrderView per live order, one
        /// SpreadPositionView per open position, then the borders and status icons. Existing child
        /// views are thrown away on every call, so no per-view state survives an update.
        /// </summary>
        public void UpdateView()
        {
            d_lblSymbol.Content = _spread.BaseName;
            d_lblProfitLoss.Content = "Equity: " + Spread.ProfitLoss.ToString("C");
            lblSpreadDelta.Content = "Delta: " + Spread.Delta.ToString("#.00");
            
  
            // An enabled name box means the user is editing, so the spread's name must not
            // overwrite the text being typed.
            if (!d_txtName.IsEnabled)
            {
                d_txtName.Text = _spread.Name;
            }

            // The net effect is that Submit and Flatten are both shown on every update.
            CollapseAllButtons();
            d_cmdSubmit.Visibility = Visibility.Visible;
            d_cmdFlatten.Visibility = Visibility.Visible;

            d_stkOrderViews.Children.Clear();
            int count = 0;
            // Each order overwrites the visibility of the limit and stop labels, so the last order
            // in the list decides it. For orders [Stop, Limit], the limit label ends visible and
            // the stop label hidden; with no orders both labels keep their previous state.
            foreach (OrderNew order in _spread.Orders)
            {
                switch(order.OrderType)
                {
                    case OrderType.Market:
                        d_lblOrdersLimit.Visibility = Visibility.Collapsed;
                        d_lblOrdersStop.Visibility = Visibility.Collapsed;
                        break;
                    case OrderType.Stop:
                        d_lblOrdersLimit.Visibility = Visibility.Collapsed;
                        d_lblOrdersStop.Visibility = Visibility.Visible;
                        break;
                    case OrderType.StopLimit:
                        d_lblOrdersLimit.Visibility = Visibility.Visible;
                        d_lblOrdersStop.Visibility = Visibility.Visible;
                        break;
                    default:
                        d_lblOrdersLimit.Visibility = Visibility.Visible;
                        d_lblOrdersStop.Visibility = Visibility.Collapsed;
                        break;
                }

                // Only working or parked orders with a positive quantity get a view and are
                // counted; orders with any other status or with zero quantity are skipped.
                if (order.Quantity > 0 && (order.Status == OrderStatus.Working || order.Status == OrderStatus.Parked))
                {
                    OrderNewViewModel viewModel = new OrderNewViewModel(order);
                    EventRegistration(viewModel);

                    OrderView view = new OrderView(viewModel);
                    d_stkOrderViews.Children.Add(view);
                    count++;
                }
            }

            // count is the number of displayed orders, so it can differ from the
            // Spread.OrdersCount used in the Spread setter.
            d_lblOrders.Content = "Orders: " + count;
            d_lblPositions.Content = "Positions: " + SpreadPositionsActiveCount(Spread);
                
            d_stkPositionViews.Children.Clear();
            foreach (SpreadPosition spreadPosition in Spread.SpreadPositions)
            {
                // Uses the same Quantity > 0 rule as SpreadPositionsActiveCount, so the position
                // label and the number of position views agree.
                if(spreadPosition.Quantity>0)
                {
                    SpreadPositionViewModel spreadPositionViewModel = new SpreadPositionViewModel(spreadPosition);
                    spreadPositionViewModel.CreateOrderRequest += spreadPositionViewModel_CreateOrderRequest;
                    spreadPositionViewModel.FlattenSpreadPositionRequest += SpreadPositionViewModel_FlattenSpreadPositionRequest;
                    SpreadPositionView spreadPositionView = new SpreadPositionView(spreadPositionViewModel);
                    d_stkPositionViews.Children.Add(spreadPositionView);
                }
            }

            ColorSpreadViewByStatus();

            // An empty order stack hides its whole border rather than showing an empty box.
            if (d_stkOrderViews.Children.Count == 0)
            {
                d_brdOrders.Visibility = Visibility.Collapsed;
            }
            else
            {
                d_brdOrders.Visibility = Visibility.Visible;
            }
            if (d_stkPositionViews.Children.Count == 0)
            {
                d_stkSpreadPositions.Visibility = Visibility.Collapsed;
            }
            else
            {
                d_stkSpreadPositions.Visibility = Visibility.Visible;
            }
            // Only Working, Parked and Filled change the icons; any other status leaves them as
            // the previous update set them.
            switch (Spread.Status)
            {
                case OrderStatus.Working:
                    d_parkedSymbol.Visibility = Visibility.Collapsed;
                    d_workingSymbol.Visibility = Visibility.Visible;
                    d_filledSymbol.Visibility = Visibility.Collapsed;
                    break;
                case OrderStatus.Parked:
                    d_parkedSymbol.Visibility = Visibility.Visible;
                    d_workingSymbol.Visibility = Visibility.Collapsed;
                    d_filledSymbol.Visibility = Visibility.Collapsed;
                    break;
                case OrderStatus.Filled:
                    d_parkedSymbol.Visibility = Visibility.Collapsed;
                    d_workingSymbol.Visibility = Visibility.Collapsed;
                    d_filledSymbol.Visibility = Visibility.Visible;
                    break;
            }
        }

        /// <summary>
        /// Refreshes prices in the existing child views and the equity label without rebuilding. It
        /// is lighter than UpdateView, but it adds or removes no views when orders or positions
        /// change.
        /// </summary>
        public void UpdatePrices()
        {
            foreach (OrderView view in d_stkOrderViews.Children)
            {
                view.UpdatePrices();
            }
            foreach (SpreadPositionView view in d_stkPositionViews.Children)
            {
                view.UpdatePrices();
            }
            d_lblProfitLoss.Content = "Equity: " + Spread.ProfitLoss.ToString("C");
        }
        #endregion

        #region Private Methods

        private void CollapseAllButtons()
        {
            d_cmdFlatten.Visibility = Visibility.Collapsed;
            d_cmdSubmit.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Applies the "BrushesBlue" brush and the "Blue4" colour resources. FindResource throws if
        /// a key is not found along the resource lookup chain, and the cast requires Blue4 to be a
        /// Color.
        /// </summary>
        private void ColorSpreadViewByStatus()
        {
            d_stkOrders.Background = FindResource("BrushesBlue") as Brush;
            d_stkSpreadPositions.Background  = FindResource("BrushesBlue") as Brush;

            beveledRect.FaceBrush = FindResource("BrushesBlue") as Brush;
            beveledRect.EdgeColor = (Color)FindResource("Blue4");
        }

        /// <summary>
        /// GenerateGraph returns integer values in key order. Their running total gives the height
        /// at each segment end, so each value is a step change, not an absolute level.
        /// </summary>
        private void UpdateGraph()
        {
            SortedDictionary<decimal, int> finalDataMap = _spread.GenerateGraph();

            int iMinY = 0;
            int iMaxY = 1;
            int iRunningY = 0;

            // The first pass finds the lowest and highest running totals; starting from 0 and 1
            // keeps the vertical range at least 1.
            foreach (int value in finalDataMap.Values)
            {
                iRunningY += value;
                if (iRunningY > iMaxY)
                {
                    iMaxY = iRunningY;
                }
                if (iRunningY < iMinY)
                {
                    iMinY = iRunningY;
                }

            }

            if (iMinY >= iMaxY)
            {
                iMaxY = 1;
                iMinY = 0;
            }

            int X = 1;
            // Spreads the points across 60 units of width; for example, 3 values give an interval
            // of 20, so the points land at x = 5, 25, 45 and 65.
            int INTERVALWIDTH = 60 / finalDataMap.Values.Count;
            // Integer division scales the range into about 15 units of height: a range of 2 gives
            // a DY of 7, and any range above 15 gives 0, which the next line raises to 1.
            double DY = Math.Abs(15/ (iMaxY - iMinY));
            DY = DY < 1 ? 1 : DY;
            // Lifts the zero level above the canvas bottom by the depth of the lowest dip; for
            // example, iMinY of -2 with DY of 5 gives 10, so the line starts at y = 20 - 10 = 10.
            int baseLineY = (int)(-iMinY * DY);

            //draw object
            Polyline polyLine = new Polyline();

            polyLine.StrokeThickness = 2;
            polyLine.Stroke = Brushes.White;

            polyLine.Points.Add(new Point(5, 20 - baseLineY));
            foreach (int value in finalDataMap.Values)
              {
                  // Canvas y grows downward, so each point sits at 20 minus the running height.
                  // Tracing values {1, 1, -2} with DY of 7 and a baseline of 0 gives the points
                  // (5,20), (25,13), (45,6) and (65,20).
                  Point thePoint = new Point(5+ X * INTERVALWIDTH, (20d - (baseLineY + value * DY)));
                  // Clamps every point to y = 4 or lower so that steep rises stay inside the
                  // graph's top edge.
                  if (thePoint.Y < 4)
                  {
                      thePoint.Y = 4;
                  }
                  polyLine.Points.Add(thePoint);
                  X++;
                  // baseLineY carries the running height forward to the next point.
                  baseLineY = (int)(baseLineY + value * DY);
            }

            d_cvsGraph.Children.Clear();
            // A two-leg multi-month spread whose legs share one strike gets the fixed
            // calendar-shaped graphic instead of the computed line.
            if (_spread.IsMultiMonth && _spread.LegCount == 2 && _spread.GetLegOption(0).StrikePrice == _spread.GetLegOption(1).StrikePrice)
            {
                RiskGraphControl clockChart = new RiskGraphControl(SpreadType.Calendar);
                clockChart.Stroke = Brushes.White;
                clockChart.Width = 66;
                clockChart.Height = 24;
                clockChart.StrokeWidth = 2;               
                d_cvsGraph.Children.Add(clockChart);
            }
            else
            {
                d_cvsGraph.Children.Add(polyLine);
            }

            m_rectHover = new Rectangle();
            m_rectHover.StrokeThickness = 4;
            m_rectHover.Stroke = (Brush)this.Resources["BrushHighlight"];
            m_rectHover.Margin = new Thickness(-4, -4, 0, 0);
            m_rectHover.Width = 73;
            m_rectHover.Height = 31;
            m_rectHover.RadiusX = .5;
            m_rectHover.RadiusY = .5;
            m_rectHover.Visibility = Visibility.Hidden;
        }
        #endregion

        #region Animation Events
        /// <summary>
        /// Both completion handlers re-enable the collapse button, record the final state and
        /// unsubscribe themselves, so a reused animation will not call them again.
        /// </summary>
        private void animation_CollapseCompleted(object sender, EventArgs e)
        {
            try
            {
                d_cmdCollapse.IsEnabled = true;
                m_bCollapsed = true;

                DoubleAnimation animation = sender as DoubleAnimation;
                if (animation != null)
                {
                    animation.Completed -= animation_CollapseCompleted;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        private void animation_ExpandCompleted(object sender, EventArgs e)
        {
            try
            {
                d_cmdCollapse.IsEnabled = true;
                m_bCollapsed = false;
                // NaN returns the order stack to Auto height once the expand animation has
                // finished.
                d_stkOrderViews.Height = Double.NaN;

                DoubleAnimation animation = sender as DoubleAnimation;
                if (animation != null)
                {
                    animation.Completed -= animation_ExpandCompleted;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }
        #endregion

        #region Control Events
        /// <summary>
        /// Checked and Unchecked both raise the same event without passing the new state, so
        /// subscribers read AnalyzeCombined to learn it. Exceptions thrown by subscribers are
        /// logged here rather than passed on.
        /// </summary>
        private void d_chkAnalyze_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                if (m_onAnalyzeCombined != null)
                    m_onAnalyzeCombined(this, EventArgs.Empty);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        private void d_chkAnalyze_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                if (m_onAnalyzeCombined != null)
                    m_onAnalyzeCombined(this, EventArgs.Empty);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        /// <summary>
        /// As with the analyze box, both transitions raise AnalyzerOverlayClicked, and subscribers
        /// read AnalyzeOverlay for the state.
        /// </summary>
        private void d_chkOverlay_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                if (m_onAnalyzerOverlay != null)
                    m_onAnalyzerOverlay(this, EventArgs.Empty);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        private void d_chkOverlay_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                if (m_onAnalyzerOverlay != null)
                    m_onAnalyzerOverlay(this, EventArgs.Empty);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        /// <summary>
        /// Abandons an edit: disables the box, restores the spread's stored name and resets the
        /// edit button to its idle "..." caption.
        /// </summary>
        private void d_cmdCancelEditName_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                d_txtName.IsEnabled = false;
                d_txtName.Text = Spread.Name;
                d_cmdEditName.Content = "...";
                d_cmdCancelEditName.Visibility = Visibility.Collapsed;
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }
    
        /// <summary>
        /// Hands the whole spread to the FlattenSpread subscribers, who are left to close its
        /// positions.
        /// </summary>
        private void d_cmdFlatten_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                FireEvent.FireSingleEventArg(m_onFlattenSpread, this, Spread);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        private void d_cmdCollapse_Collapsed(object sender, EventArgs e)
        {
            try
            {
                Collapse();
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        private void d_cmdCollapse_Expanded(object sender, EventArgs e)
        {
            try
            {
                Expand();
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }


        /// <summary>
        /// The edit button's caption doubles as the edit state. "..." means idle, so a click enters
        /// edit mode, selects all the text and shows Cancel. Any other caption means an edit is in
        /// progress, so a click writes the text into Spread.Name and raises SpreadNameChanged.
        /// </summary>
        private void d_cmdEditName_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The cast requires Content to be a string or null.
                if (((string)d_cmdEditName.Content) == "...")
                {
                    d_txtName.IsEnabled = true;
                    d_txtName.SelectionStart = 0;
                    d_txtName.SelectionLength = d_txtName.Text.Length;
                    d_txtName.Focus();
                    d_cmdEditName.Content = "Save";
                    d_cmdCancelEditName.Visibility = Visibility.Visible;
                }
                else
                {
                    d_txtName.IsEnabled = false;
                    d_cmdEditName.Content = "...";
                    d_cmdCancelEditName.Visibility = Visibility.Collapsed;

                    Spread.Name = d_txtName.Text;
                    if (m_onSpreadNameChanged != null)
                        m_onSpreadNameChanged(this, new SingleEventArg<SpreadNew>(Spread));
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        private void d_cmdPlaceOrder_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                FireEvent.FireSingleEventArg(m_onAddOrder, this, Spread);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        private void d_cvsGraph_MouseEnter(object sender, MouseEventArgs e)
        {
            try
            {
                d_brdrGraph.BorderBrush = Brushes.Orange;
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        private void d_cvsGraph_MouseLeave(object sender, MouseEventArgs e)
        {
            try
            {
                d_brdrGraph.BorderBrush = Brushes.Transparent;
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        /// <summary>
        /// Releasing the left button over the graph raises GraphClicked with this view as its
        /// argument.
        /// </summary>
        private void d_cvsGraph_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (m_onGraphClick != null)
                    m_onGraphClick(this, new SingleEventArg<SpreadView>(this));
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        private void d_imgPlaceOrder_ImageFailed(object sender, ExceptionRoutedEventArgs e)
        {
        }

        /// <summary>
        /// Forwards drags started from child items to the BeginDrag delegate set by the owner;
        /// nothing happens when none is set.
        /// </summary>
        private void MarqueeMgr_BeginDrag(IMarqueeItem item, Point ptOffset)
        {
            try
            {
                if (BeginDrag != null)
                {
                    BeginDrag(item, ptOffset);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        void orderViewModel_CancelOrder(object sender, SingleEventArg<OrderNew> e)
        {
            FireEvent.FireSingleEventArg(m_onOrderCanceled, this, e.ArgumentT);
        }

        void orderViewModel_OrderSubmitted(object sender, DoubleArgEvent<bool, OrderNew> e)
        {
            FireEvent.FireDoubleEventArg(m_onOrderSubmitted, this, e.ArgumentT, e.ArgumentV);
        }

        void orderViewModel_ParkWorkingOrder(object sender, SingleEventArg<OrderNew> e)
        {
            FireEvent.FireSingleEventArg(m_onParkWorkingOrder, this, e.ArgumentT);
        }

        /// <summary>
        /// The view model reports a flag along with the order, but only the order (ArgumentV) is
        /// passed on to WorkingOrderModified subscribers.
        /// </summary>
        void orderViewModel_WorkingOrderModified(object sender, DoubleArgEvent<bool, OrderNew> e)
        {
            FireEvent.FireSingleEventArg(m_onWorkingOrderModified, this, e.ArgumentV);
        }

        void spreadPositionViewModel_CreateOrderRequest(object sender, SingleEventArg<SpreadPosition> e)
        {
            // A request from a position becomes a new pending Good-Till-Cancel limit order built
            // from that position; the CreateOrderRequest subscribers decide what to do with it.
            OrderNew order = new OrderNew(e.ArgumentT, OrderType.Limit, OrderDuration.GoodTillCancel, OrderStatus.Pending, false);
            FireEvent.FireSingleEventArg(m_onCreateOrderRequest, this, order);
        }

        void SpreadPositionViewModel_FlattenSpreadPositionRequest(object sender, SingleEventArg<SpreadPosition> e)
        {
            FireEvent.FireSingleEventArg(m_onFlattenPosition, this, e.ArgumentT);
        }

        private void UserControl_MouseDown(object sender, MouseButtonEventArgs e)
        {
        }

        #endregion

        /// <summary>
        /// Passes this view itself so that subscribers can read its Spread and analyze settings;
        /// exceptions from subscribers are not caught here.
        /// </summary>
        private void d_cmdAnalyze_Click(object sender, RoutedEventArgs e)
        {
            FireEvent.FireSingleEventArg(m_onAnalyze, this, this);
        }

        /// <summary>
        /// Opens the alert editor on a new price alert for this spread, preset to the spread's last
        /// price with an equal comparison; any exception is logged.
        /// </summary>
        private void d_cmdAlert_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Alert alert = new SpreadAlert(Spread, Spread.Last, MetricAlert.MetricType.Price, CompareAlert.ComparerType.Equal);

                // A non-empty spread name becomes the description; an empty name falls back to the
                // alert's own AlertInfo text.
                alert.Description = Spread.Name.Length > 0 ? Spread.Name : alert.AlertInfo();
                AlertsMgr.Instance.EditNewAlert(alert);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }
    }
}
