/*
 * Wraps an OrderNew for display in WPF bindings by keeping a cached copy of its prices, quantity,
 * type, duration and status, and raises PropertyChanged when a refreshed value differs from the
 * cache. The constructor subscribes to the order's OrderChanged event, copies the order's values
 * into the properties and builds one OrderItemViewModel per order item. UpdatePrices and
 * UpdateView re-read the wrapped order. When Status changes, six Visibility properties switch to
 * control which order commands the view shows. The command methods only raise events carrying the
 * wrapped order, and each OrderChanged from the order is passed on through OrderViewModelChanged.
 */
using System.Collections.ObjectModel;
using System.Windows;
using ValreNex.OptionNavigator.CoreResources.EventHelpers;
using ValreNex.OptionNavigator.Models.MarketClasses.Options;
using ValreNex.OptionNavigator.Models.MarketInterfaces;
using ValreNex.OptionNavigator.ViewModels.MarketViewModels;

namespace ValreNex.OptionNavigator.Views.MarketControls.ViewModels
{
    /// <summary>
    /// Summary description for OrderNewViewModel.
    /// </summary>
    public class OrderNewViewModel :
        ViewModelBase
    {
        /// <summary>
        /// Each Visibility field starts at Visibility's default value, Visible, and changes only
        /// through its own property setter or through the switching in the Status setter.
        /// </summary>
        private Visibility _analyzeVisibility;
        private decimal _ask;
        private decimal _bid;
        private string _baseName;
        private Visibility _contextMenuVisibility;
        private Visibility _deleteVisibility;
        private double _delta;
        private OrderDuration _duration;
        private string _durationString;
        private EquitySide _equityPosition;
        private decimal _last;
        private decimal _limitPrice;
        private Visibility _modifyVisibility;
        private decimal _openEquity;
        /// <summary>
        /// The wrapped order: its OrderChanged event is subscribed while it is held here, and most
        /// property setters take their new value from it.
        /// </summary>
        private OrderNew _order;
        private int _orderItemsCount;
        /// <summary>
        /// Filled only in the constructor, with one view model per item in the order's OrderItems
        /// at that time; OrderItems returns this same collection instance for binding.
        /// </summary>
        private readonly ObservableCollection<OrderItemViewModel> _orderItems = new ObservableCollection<OrderItemViewModel>();
        private OrderType _orderType;
        private Visibility _parkVisibility;
        private int _quantity;
        private OrderStatus _status;
        private string _statusString;
        private decimal _stopPrice;
        private Visibility _submitVisibility;

        public OrderNewViewModel(OrderNew order)
        {
            _order = order;

            // This subscription pairs with the deregister in the Order setter, which detaches the
            // handler from the old order before attaching it to a new one.
            OrderEventRegister(_order);

            // Each assignment runs the property's setter, which compares the cached field with the
            // order's value and raises PropertyChanged only on a difference; for example, a cached
            // Bid of 0 and an order Bid of 1.25 store 1.25 and raise "Bid".
            Status = order.Status;
            BaseName = order.BaseName;
            Bid = order.Bid;
            Ask = order.Ask;
            Delta = order.Delta;
            Duration = order.Duration;
            Last = order.Last;
            LimitPrice = order.LimitPrice;
            OpenEquity = order.OpenEquity;
            OrderType = order.OrderType;
            Quantity = order.Quantity;
            Status = order.Status;
            StopPrice = order.StopPrice;
            OrderItemViewModel orderItemViewModel;
            // Items are wrapped in the sequence the order enumerates them, so OrderItems lists
            // them in that order.
            foreach (var orderItem in _order.OrderItems)
            {
                orderItemViewModel = new OrderItemViewModel(orderItem);
                _orderItems.Add(orderItemViewModel);
            }
        }

        public Visibility AnalyzeVisibility
        {
            get { return _analyzeVisibility; }
            set
            {
                if (_analyzeVisibility != value)
                {
                    _analyzeVisibility = value;

                    OnPropertyChanged("AnalyzeVisibility");
                }
            }
        }

        public decimal Ask
        {
            get { return _ask; }
            set
            {
                // The cached field is compared with and copied from Order.Ask, and the other
                // order-backed properties below follow the same pattern; a second call while the
                // order's value is unchanged does nothing and raises no change.
                if (_ask != Order.Ask)
                {
                    _ask = Order.Ask;

                    OnPropertyChanged("Ask");
                }
            }
        }

        public string BaseName
        {
            get { return _baseName; }
            set
            {
                if (_baseName != Order.BaseName)
                {
                    _baseName = Order.BaseName;

                    OnPropertyChanged("BaseName");
                }
            }
        }

        public decimal Bid
        {
            get { return _bid; }
            set
            {
                if (_bid != Order.Bid)
                {
                    _bid = Order.Bid;

                    OnPropertyChanged("Bid");
                }
            }
        }

        public Visibility ContextMenuVisibility
        {
            get { return _contextMenuVisibility; }
            set
            {
                if (_contextMenuVisibility != value)
                {
                    _contextMenuVisibility = value;

                    OnPropertyChanged("ContextMenuVisibility");
                }
            }
        }

        /// <summary>
        /// Read straight from the wrapped order with no cache, so no PropertyChanged is raised for
        /// it and a binding shows a new cost basis only when it re-reads.
        /// </summary>
        public decimal CostBasis
        {
            get { return Order.CostBasis; }
        }

        public Visibility DeleteVisibility
        {
            get { return _deleteVisibility; }
            set
            {
                if (_deleteVisibility != value)
                {
                    _deleteVisibility = value;

                    OnPropertyChanged("DeleteVisibility");
                }
            }
        }

        public double Delta
        {
            get { return _delta; }
            set
            {
                if (_delta != Order.Delta)
                {
                    _delta = Order.Delta;

                    OnPropertyChanged("Delta");
                }
            }
        }

        public OrderDuration Duration
        {
            get { return _duration; }
            set
            {
                if (_duration != Order.Duration)
                {
                    _duration = Order.Duration;
                    // Only DurationString reads the order's duration, and it formats it on each
                    // read. Setting Duration also raises a change for DurationString.
                    _durationString = Order.Duration.ToString();

                    OnPropertyChanged("Duration");
                    OnPropertyChanged("DurationString");
                }
            }
        }

        /// <summary>
        /// Formats the Duration property on each read, giving the enum member's name.
        /// </summary>
        public string DurationString
        {
            get { return Duration.ToString(); }
        }

        public EquitySide EquityPosition
        {
            get { return _equityPosition; }
            set
            {
                // The side is derived from OpenEquity: for example, OpenEquity 0 or 150 gives Long
                // and -20 gives Short. The change is raised on every assignment, even when the
                // side stays the same.
                _equityPosition = OpenEquity >= 0 ? EquitySide.Long : EquitySide.Short;

                OnPropertyChanged("EquityPosition");
            }
        }

        public decimal Last
        {
            get { return _last; }
            set
            {
                if (_last != Order.Last)
                {
                    _last = Order.Last;

                    OnPropertyChanged("Last");
                }
            }
        }

        public decimal LimitPrice
        {
            get { return _limitPrice; }
            set
            {
                if (_limitPrice != Order.LimitPrice)
                {
                    _limitPrice = Order.LimitPrice;

                    OnPropertyChanged("LimitPrice");
                }
            }
        }

        public Visibility ModifyVisibility
        {
            get { return _modifyVisibility; }
            set
            {
                if (_modifyVisibility != value)
                {
                    _modifyVisibility = value;

                    OnPropertyChanged("ModifyVisibility");
                }
            }
        }

        public decimal OpenEquity
        {
            get { return _openEquity; }
            set
            {
                if (_openEquity != Order.OpenEquity)
                {
                    _openEquity = Order.OpenEquity;

                    OnPropertyChanged("OpenEquity");

                    // Assigning any value runs EquityPosition's setter, which recomputes Long or
                    // Short from the OpenEquity just stored, so Unknown is not what ends up in the
                    // field.
                    EquityPosition = EquitySide.Unknown;
                }
            }
        }

        public OrderNew Order
        {
            get { return _order; }
            set
            {
                // Detaching the handler from the outgoing order before attaching it to the new one
                // keeps a single subscription; when the same order is assigned again, the handler
                // is removed and added back once.
                OrderEventDeregister(_order);
                _order = value;
                OrderEventRegister(_order);

                // Every assignment raises OrderViewModelChanged as Modified, with this view model
                // as the argument; the cached display properties keep their values until
                // UpdatePrices or UpdateView re-reads the order.
                FireEvent.FireDoubleEventArg(OrderViewModelChanged, this, EventType.Modified, this);
            }
        }

        public ObservableCollection<OrderItemViewModel> OrderItems
        {
            get { return _orderItems; }
        }

        /// <summary>
        /// Holds the order's item count as last read by UpdatePrices or UpdateView; the constructor
        /// does not set it.
        /// </summary>
        public int OrderItemsCount
        {
            get { return _orderItemsCount; }
            set
            {
                if (_orderItemsCount != Order.OrderItemsCount)
                {
                    _orderItemsCount = Order.OrderItemsCount;

                    OnPropertyChanged("OrderItemsCount");
                }
            }
        }

        public OrderType OrderType
        {
            get { return _orderType; }
            set
            {
                if (_orderType != Order.OrderType)
                {
                    _orderType = Order.OrderType;

                    OnPropertyChanged("OrderType");
                }
            }
        }

        public Visibility ParkVisibility
        {
            get { return _parkVisibility; }
            set
            {
                if (_parkVisibility != value)
                {
                    _parkVisibility = value;

                    OnPropertyChanged("ParkVisibility");
                }
            }
        }

        public int Quantity
        {
            get { return _quantity; }
            set
            {
                if (_quantity != Order.Quantity)
                {
                    _quantity = Order.Quantity;

                    OnPropertyChanged("Quantity");
                }
            }
        }

        public OrderStatus Status
        {
            get { return _status; }
            set
            {
                // The block runs only when the order's status differs from the cached one, so
                // repeating the same status leaves the visibility properties as they are.
                if (_status != Order.Status)
                {
                    _status = Order.Status;
                    _statusString = Order.Status.ToString();

                    OnPropertyChanged("Status");
                    OnPropertyChanged("StatusString");

                    // For Parked, all six are shown except Park; the return stops the code below
                    // from collapsing them.
                    if (_status == OrderStatus.Parked)
                    {
                        ContextMenuVisibility = Visibility.Visible;
                        DeleteVisibility = Visibility.Visible;
                        ModifyVisibility = Visibility.Visible;
                        ParkVisibility = Visibility.Collapsed;
                        SubmitVisibility = Visibility.Visible;
                        AnalyzeVisibility = Visibility.Visible;
                        return;
                    }
                    // For Working, all six are shown except Submit.
                    if (_status == OrderStatus.Working)
                    {
                        ContextMenuVisibility = Visibility.Visible;
                        DeleteVisibility = Visibility.Visible;
                        ModifyVisibility = Visibility.Visible;
                        ParkVisibility = Visibility.Visible;
                        SubmitVisibility = Visibility.Collapsed;
                        AnalyzeVisibility = Visibility.Visible;
                        return;
                    }
                    // Any other status collapses all six, the context menu included.
                    ContextMenuVisibility = Visibility.Collapsed;
                    DeleteVisibility = Visibility.Collapsed;
                    ModifyVisibility = Visibility.Collapsed;
                    ParkVisibility = Visibility.Collapsed;
                    SubmitVisibility = Visibility.Collapsed;
                    AnalyzeVisibility = Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// Formatted from Status on each read. Setting Status also raises a change for StatusString.
        /// </summary>
        public string StatusString
        {
            get { return Status.ToString(); }
        }

        public decimal StopPrice
        {
            get { return _stopPrice; }
            set
            {
                if (_stopPrice != _order.StopPrice)
                {
                    _stopPrice = _order.StopPrice;

                    OnPropertyChanged("StopPrice");
                }
            }
        }

        public Visibility SubmitVisibility
        {
            get { return _submitVisibility; }
            set
            {
                if (_submitVisibility != value)
                {
                    _submitVisibility = value;

                    OnPropertyChanged("SubmitVisibility");
                }
            }
        }

        /// <summary>
        /// Fires the OrderCanceled event
        /// </summary>
        public void CancelOrder()
        {
            // Passes the wrapped order with this view model as sender; nothing here changes the
            // order or its status.
            FireEvent.FireSingleEventArg(OrderCanceled, this, Order);
        }

        /// <summary>
        /// Fires the WorkingOrderModified event
        /// </summary>
        public void ModifyExistingOrder()
        {
            // The flag sent with the order is false on every call.
            var isWorkingOrder = false;
            FireEvent.FireDoubleEventArg(WorkingOrderModified, this, isWorkingOrder, Order);
        }

        /// <summary>
        /// Fires the WorkingOrderParked event
        /// </summary>
        public void ParkWorkingOrder()
        {
            FireEvent.FireSingleEventArg(WorkingOrderParked, this, Order);
        }

        /// <summary>
        /// Fires the OrderSubmitted event
        /// </summary>
        public void SubmitParkedOrder()
        {
            // As in ModifyExistingOrder, the flag sent with the order is false.
            FireEvent.FireDoubleEventArg(OrderSubmitted, this, false, Order);
        }

        /// <summary>
        /// Updates the current price property
        /// </summary>
        public void UpdatePrices()
        {
            // Refreshes all thirteen order-backed properties from the wrapped order, and each one
            // raises PropertyChanged only when its value differs from the cache; Status comes near
            // the end, so its visibility switching follows the other updates.
            Ask = Order.Ask;
            BaseName = Order.BaseName;
            Bid = Order.Bid;
            Delta = Order.Delta;
            Duration = Order.Duration;
            Last = Order.Last;
            LimitPrice = Order.LimitPrice;
            OpenEquity = Order.OpenEquity;
            OrderItemsCount = Order.OrderItemsCount;
            OrderType = Order.OrderType;
            Quantity = Order.Quantity;
            Status = Order.Status;
            StopPrice = Order.StopPrice;
        }

        /// <summary>
        /// Updates the order items and the displayed order properties
        /// </summary>
        public void UpdateView()
        {
            // Each item view model refreshes itself first, and then ten order properties are
            // re-read, leaving Ask, Bid and Delta at their last cached values.
            foreach (var orderItem in OrderItems)
            {
                orderItem.UpdateView();
            }
            BaseName = Order.BaseName;
            Duration = Order.Duration;
            Last = Order.Last;
            LimitPrice = Order.LimitPrice;
            OpenEquity = Order.OpenEquity;
            OrderItemsCount = Order.OrderItemsCount;
            OrderType = Order.OrderType;
            Quantity = Order.Quantity;
            Status = Order.Status;
            StopPrice = Order.StopPrice;
        }

        private void OrderEventDeregister(OrderNew _order)
        {
            // Runs on the order currently held, so the handler is removed from the same instance
            // it was added to.
            _order.OrderChanged -= order_OrderChanged;
        }

        private void OrderEventRegister(OrderNew _order)
        {
            _order.OrderChanged +=order_OrderChanged;
        }

        private void order_OrderChanged(object sender, DoubleArgEvent<EventType, OrderNew> e)
        {
            // Assigning Order moves the subscription to the order carried in the event and raises
            // OrderViewModelChanged as Modified.
            Order = e.ArgumentV;

            // A second OrderViewModelChanged follows, carrying the event type from the order, so
            // subscribers get two notifications for one order change, with Modified first.
            FireEvent.FireDoubleEventArg(OrderViewModelChanged, this, e.ArgumentT, this);
        }

        public event SingleEventArgHandler<OrderNew> OrderCanceled;

        /// <summary>
        /// Raised by the Order setter and by order_OrderChanged, each time with this view model as
        /// the argument.
        /// </summary>
        public event DoubleArgEventHandler<EventType, OrderNewViewModel> OrderViewModelChanged;

        public event DoubleArgEventHandler<bool, OrderNew> OrderSubmitted;

        public event DoubleArgEventHandler<bool, OrderNew> WorkingOrderModified;

        public event SingleEventArgHandler<OrderNew> WorkingOrderParked;
    }
}
