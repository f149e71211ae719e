/*
 * Shows one order from an OrderNewViewModel as a collapsible panel: header labels for the order's
 * fields, plus one OrderItemView per order item in a stack panel. The constructor assigns the view
 * model, which draws everything through UpdateView. It then subscribes to the model's change
 * event, picks the buttons for the order's status and starts the panel collapsed. UpdatePrices
 * refreshes the model and every child item view, then tints the Bid and Ask labels by how the
 * price moved. Button clicks forward to view-model methods, and the overlay checkbox raises
 * AnalyzerOverlayClicked.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using ValreNex.OptionNavigator.Models.MarketInterfaces;
using ValreNex.OptionNavigator.Models.MarketClasses.Options;
using ValreNex.OptionNavigator.CoreResources;
using ValreNex.OptionNavigator.CoreResources.EventHelpers;
using ValreNex.OptionNavigator.Views.GenericControls;
using ValreNex.OptionNavigator.Views.MarketControls.ViewModels;
using ValreNex.OptionNavigator.Views.WPFControls;
using ValreNex.OptionNavigator.ViewModels.MarketViewModels;

namespace ValreNex.OptionNavigator.Views.MarketControls
{
    /// <summary>
    /// Interaction logic for OrderView.xaml
    /// </summary>
    public partial class OrderView : UserControl, IMarqueeItem
    {
        /// <summary>
        /// Starts false, so the Collapse call at the end of the constructor runs and hides the item
        /// area.
        /// </summary>
        private bool _collapsed;
        private OrderNewViewModel _orderViewModel;

        /// <summary>
        /// InitializeComponent must come first because assigning the view model calls UpdateView,
        /// which writes to the named controls. A null argument leaves the field null, so the
        /// subscription on the next lines would throw.
        /// </summary>
        public OrderView(OrderNewViewModel orderViewModel)
        {
            InitializeComponent();
            // Assigning through the property rather than the field is what triggers the first
            // UpdateView.
            OrderNewViewModel = orderViewModel;
            OrderNewViewModel.OrderViewModelChanged += _orderViewModel_OrderChanged;
            SetButtons();
            Collapse();
        }

        public event EventHandler AnalyzeCombinedClicked;
        /// <summary>
        /// Raised when the overlay checkbox becomes checked.
        /// </summary>
        public event EventHandler AnalyzerOverlayClicked;
        public event SingleEventArgHandler<OrderView> GraphClicked;

        public OrderNewViewModel OrderNewViewModel
        {
            get { return _orderViewModel; }
            set
            {
                // Assigning the instance already held does not redraw the view.
                if (_orderViewModel != value)
                {
                    _orderViewModel = value;
                    UpdateView();
                }
            }
        }

        public List<UIElement> Columns
        {
            get { return null; }
        }

        #region IMarqueeItem Members

        /// <summary>
        /// These IMarqueeItem members are only stored here and are not read elsewhere in this
        /// class.
        /// </summary>
        public IMarqueeDropZone ParentDropZone { get; set;}

        public BeginDragHandler BeginDrag { get; set; }

        #endregion

        /// <summary>
        /// Hides the order items by giving their border zero height. The guard makes repeat calls
        /// do nothing.
        /// </summary>
        public void Collapse()
        {
            if (_collapsed) return;

            d_cmdCollapse.IsEnabled = true;
            _collapsed = true;
            d_brdOrderItems.Height = 0;
        }

        private void CollapseAllButtons()
        {
            d_cmdSave.Visibility = Visibility.Collapsed;
            d_cmdDelete.Visibility = Visibility.Collapsed;
            d_cmdParkOrder.Visibility = Visibility.Collapsed;
            d_cmdCancelEdits.Visibility = Visibility.Collapsed;
        }

        private void ColorOrderViewByStatus()
        {
        }

        public void Expand()
        {
            if (!_collapsed)
                return;

            d_cmdCollapse.IsEnabled = true;
            _collapsed = false;
            // NaN is WPF's automatic height, so the border sizes to its content again.
            d_brdOrderItems.Height = Double.NaN;
        }

        /// <summary>
        /// Does a full redraw of every header label, the limit and stop visibility and the child
        /// item views.
        /// </summary>
        public void UpdateView()
        {
            d_lblSymbol.Content = OrderNewViewModel.BaseName;
            d_lblStatus.Content = OrderNewViewModel.Status + " Order";
            d_lblDuration.Content = OrderNewViewModel.Duration;
            // Day orders have no expiration date to show, so the label reads N/A instead.
            if (OrderNewViewModel.Duration == OrderDuration.Day)
            {
                d_lblOrderExpiration.Content = "N/A";
            }
            else
            {
                d_lblOrderExpiration.Content = OrderNewViewModel.Order.OrderExpiration.ToShortDateString();
            }
            d_lblQuantity.Content = OrderNewViewModel.Quantity;
            d_lblEquity.Content = OrderNewViewModel.OpenEquity.ToString("C");
            d_lblcost.Content = OrderNewViewModel.CostBasis.ToString("C");
            // The "#.00" format drops a leading zero, so 0.5 shows as ".50" and 0 shows as ".00".
            d_lblLimitPrice.Content = OrderNewViewModel.LimitPrice.ToString("#.00");
            d_lblStopPrice.Content = OrderNewViewModel.StopPrice.ToString("C");
            // Market shows neither price, Stop shows only the stop price and StopLimit shows both.
            // Any other type shows only the limit price.
            switch (OrderNewViewModel.OrderType)
            {
                case OrderType.Market:
                    d_lblLimitPrice.Visibility = Visibility.Collapsed;
                    d_lblStopPrice.Visibility = Visibility.Collapsed;
                    break;
                case OrderType.Stop:
                    d_lblLimitPrice.Visibility = Visibility.Collapsed;
                    d_lblStopPrice.Visibility = Visibility.Visible;
                    break;
                case OrderType.StopLimit:
                    d_lblLimitPrice.Visibility = Visibility.Visible;
                    d_lblStopPrice.Visibility = Visibility.Visible;
                    break;
                default:
                    d_lblLimitPrice.Visibility = Visibility.Visible;
                    d_lblStopPrice.Visibility = Visibility.Collapsed;
                    break;
            }
            d_lblAsk.Content = OrderNewViewModel.Ask.ToString("C");
            d_lblBid.Content = OrderNewViewModel.Bid.ToString("C");
            CollapseAllButtons();
            // The old item views are thrown away and rebuilt, each with a new OrderItemViewModel
            // wrapping the order item.
            d_stkOrderItemViews.Children.Clear();
            foreach (OrderItem orderItem in OrderNewViewModel.Order.OrderItems)
            {
                d_stkOrderItemViews.Children.Add(new OrderItemView(new OrderItemViewModel(orderItem)));
            }
            ColorOrderViewByStatus();
        }

        /// <summary>
        /// The loop casts each child to OrderItemView, which holds because UpdateView adds only
        /// OrderItemView instances to this panel.
        /// </summary>
        internal void CalculateGreeks()
        {
            foreach (OrderItemView orderItemView in d_stkOrderItemViews.Children)
            {
                orderItemView.CalculateGreeks();
            }
        }

        /// <summary>
        /// Also runs after every change event, so the buttons follow the order's status as it
        /// changes.
        /// </summary>
        private void SetButtons()
        {
            // Every button is hidden first, then only those that fit the status are shown. Working
            // orders get Delete, Modify and Park. Parked orders get Delete, Modify and Submit. Any
            // other status shows no buttons.
            d_cmdCancelEdits.Visibility = Visibility.Collapsed;
            d_cmdDelete.Visibility = Visibility.Collapsed;
            d_cmdExit.Visibility = Visibility.Collapsed;
            d_cmdModify.Visibility = Visibility.Collapsed;
            d_cmdParkOrder.Visibility = Visibility.Collapsed;
            d_cmdSave.Visibility = Visibility.Collapsed;
            d_cmdSubmit.Visibility = Visibility.Collapsed;
            switch (OrderNewViewModel.Order.Status)
            {
                case OrderStatus.Working:
                    d_cmdDelete.Visibility = Visibility.Visible;
                    d_cmdModify.Visibility = Visibility.Visible;
                    d_cmdParkOrder.Visibility = Visibility.Visible;
                    break;
                case OrderStatus.Parked:
                    d_cmdDelete.Visibility = Visibility.Visible;
                    d_cmdModify.Visibility = Visibility.Visible;
                    d_cmdSubmit.Visibility = Visibility.Visible;
                    break;
            }
        }

        /// <summary>
        /// The view model is refreshed first so the Bid, Ask, equity and delta read below are the
        /// new values.
        /// </summary>
        internal void UpdatePrices()
        {
            OrderNewViewModel.UpdatePrices();
            foreach (OrderItemView orderItemView in d_stkOrderItemViews.Children)
            {
                orderItemView.UpdatePrices();
            }
            // The old label text is compared, as a number, with the new price formatted the same
            // way. If the old price is lower the label turns green, if it is higher it turns
            // pink, and if they are equal it turns white. For example, "1.50" against "1.75" gives
            // green. The comparison must run before the label is overwritten.
            if (OrderItemView.ComparePrices(d_lblAsk.Content.ToString(), OrderNewViewModel.Ask.ToString("#.00")) < 0)
            {
                d_lblAsk.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.LightGreen);
            }
            else if (OrderItemView.ComparePrices(d_lblAsk.Content.ToString(), OrderNewViewModel.Ask.ToString("#.00")) > 0)
            {
                d_lblAsk.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.LightPink);
            }
            else
            {
                d_lblAsk.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.White);
            }
            if (OrderItemView.ComparePrices(d_lblBid.Content.ToString(), OrderNewViewModel.Bid.ToString("#.00")) < 0)
            {
                d_lblBid.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.LightGreen);
            }
            else if (OrderItemView.ComparePrices(d_lblBid.Content.ToString(), OrderNewViewModel.Bid.ToString("#.00")) > 0)
            {
                d_lblBid.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.LightPink);
            }
            else
            {
                d_lblBid.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.White);
            }
            // Labels are overwritten only after both comparisons, so the next call compares
            // against these values.
            d_lblBid.Content = OrderNewViewModel.Bid.ToString("#.00");
            d_lblAsk.Content = OrderNewViewModel.Ask.ToString("#.00");
            d_lblEquity.Content = OrderNewViewModel.OpenEquity.ToString("C");
            // Delta is shown here and in the change handler but not by UpdateView.
            d_lblDelta.Content = OrderNewViewModel.Delta.ToString("#.00");



        }

        #region event handlers
        /// <summary>
        /// Replaces the field directly, which skips the setter and UpdateView. The order items are
        /// not rebuilt and the visibility of the limit and stop labels is not changed. Only the
        /// labels listed here and the buttons are refreshed.
        /// </summary>
        void _orderViewModel_OrderChanged(object sender, DoubleArgEvent<EventType, OrderNewViewModel> e)
        {
            _orderViewModel = e.ArgumentV;
            // Bid and Ask are written as raw numbers here, without the formatting that UpdateView
            // and UpdatePrices apply.
            d_lblAsk.Content = _orderViewModel.Ask;
            d_lblBid.Content = _orderViewModel.Bid;
            d_lblcost.Content = _orderViewModel.CostBasis.ToString("C");
            d_lblDelta.Content = OrderNewViewModel.Delta.ToString("#.00");
            d_lblDuration.Content = _orderViewModel.Duration;
            d_lblEquity.Content = _orderViewModel.OpenEquity.ToString("C");
            d_lblLimitPrice.Content = _orderViewModel.LimitPrice.ToString("C");
            // The expiration is shown as the full value, even for Day orders, unlike the N/A rule
            // in UpdateView.
            d_lblOrderExpiration.Content = _orderViewModel.Order.OrderExpiration;
            d_lblQuantity.Content = _orderViewModel.Quantity;
            d_lblStatus.Content = _orderViewModel.Status;
            d_lblStopPrice.Content = _orderViewModel.StopPrice.ToString("C");
            SetButtons();
        }

        private void d_chkOverlay_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                // Checks for subscribers before raising the event. An exception thrown by a
                // subscriber is logged and not passed on to WPF.
                if (AnalyzerOverlayClicked != null)
                {
                    AnalyzerOverlayClicked(this, EventArgs.Empty);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        private void d_cmdCancel_Click(object sender, RoutedEventArgs e)
        {
            OrderNewViewModel.CancelOrder();
        }

        /// <summary>
        /// The collapse toggle's Collapsed and Expanded events map straight onto Collapse and
        /// Expand, whose guards ignore repeats.
        /// </summary>
        private void d_cmdCollapse_Collapsed(object sender, EventArgs e)
        {
            Collapse();
        }

        private void d_cmdCollapse_Expanded(object sender, EventArgs e)
        {
            Expand();
        }

        /// <summary>
        /// Modify is shown for both Working and Parked orders by SetButtons.
        /// </summary>
        private void d_cmdModify_Click(object sender, RoutedEventArgs e)
        {
            _orderViewModel.ModifyExistingOrder();
        }

        private void d_cmdParkOrder_Click(object sender, RoutedEventArgs e)
        {
            // The Park button is shown only for Working orders.
            OrderNewViewModel.ParkWorkingOrder();
        }

        private void d_cmdSubmit_Click(object sender, RoutedEventArgs e)
        {
            // The Submit button is shown only for Parked orders.
            _orderViewModel.SubmitParkedOrder();
        }

        private void d_imgPlaceOrder_ImageFailed(object sender, ExceptionRoutedEventArgs e)
        {
        }

        #endregion
    }
}
