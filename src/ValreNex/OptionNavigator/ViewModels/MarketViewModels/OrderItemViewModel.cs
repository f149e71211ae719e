/*
 * Wraps an OrderItem for data binding and raises PropertyChanged when its values change. Getters
 * always read the current OrderItem, while each private field only records the value last
 * announced. Every setter ignores its argument: it copies the item's value and notifies when that
 * value differs from the record. UpdateView runs all the setters, and an OrderItemChanged event
 * swaps in a replacement item and moves the subscription to it.
 */
using ValreNex.OptionNavigator.CoreResources;
using ValreNex.OptionNavigator.CoreResources.EventHelpers;
using ValreNex.OptionNavigator.Models.MarketClasses.Options;
using ValreNex.OptionNavigator.Models.MarketInterfaces;
using System.Linq;

namespace ValreNex.OptionNavigator.ViewModels.MarketViewModels
{
    public class OrderItemViewModel: ViewModelBase
    {
        public OrderItemViewModel(OrderItem orderItem)
            : base()
        {
            OrderItem = orderItem;
            
            // The subscription lets the item hand over a replacement through OrderItemChanged, and
            // the handler carries it along to each new item.
            OrderItemEventRegister(orderItem);

            // These assignments only seed the announcement fields, because the setters discard the
            // assigned value and compare against OrderItem. A value equal to its type's default,
            // such as an Ask of 0 or a null BaseName, raises nothing here.
            Ask = orderItem.Ask;
            BaseName = orderItem.BaseName;
            Bid = orderItem.Bid;
            Delta = orderItem.Delta;
            Direction = orderItem.Direction;
            Last = orderItem.Last;
            Quantity = orderItem.Quantity;
            Symbol = orderItem.Symbol;
        }



        private decimal  _ask;
        public decimal Ask
        {
            get { return OrderItem.Ask; }
            // The incoming value is not used. For example, with _ask at 1.25 and OrderItem.Ask now
            // 1.30, any assignment stores 1.30 and raises "Ask". A second call with Ask still at
            // 1.30 finds them equal and stays silent.
            set 
            { 
                if(_ask != OrderItem.Ask)
                {
                    _ask = OrderItem.Ask;
                    OnPropertyChanged("Ask");
                }
            }
        }

        private string _baseName;
        public string BaseName
        {
            get { return OrderItem.BaseName; }
            set 
            { 
                if(_baseName != OrderItem.BaseName)
                {
                    _baseName = OrderItem.BaseName;
                    OnPropertyChanged("BaseName");
                }
            }
        }

        private decimal _bid;
        public decimal Bid
        {
            get { return OrderItem.Bid; }
            set 
            { 
                if(_bid != OrderItem.Bid)
                {
                    _bid = OrderItem.Bid;
                    OnPropertyChanged("Bid");
                }
            }
        }

        private double _delta;
        public double Delta
        {
            get { return OrderItem.Delta; }
            set
            { 
                if(_delta != OrderItem.Delta)
                {
                    _delta = OrderItem.Delta;
                    OnPropertyChanged("Delta");
                }
            }
        }

        private Direction _direction;
        public Direction Direction
        {
            get { return OrderItem.Direction;}
            set
            {
                if(_direction != OrderItem.Direction)
                {
                    _direction = OrderItem.Direction;
                    OnPropertyChanged("Direction");
                }
            }
        }

        private decimal _last;
        public decimal Last
        {
            get { return OrderItem.Last;}
            set
            {
                if(_last != OrderItem.Last)
                {
                    _last = OrderItem.Last;
                    OnPropertyChanged("Last");
                }
            }
        }
        /// <summary>
        /// Only the constructor and the change handler replace this reference. Every getter
        /// dereferences it, so a null item makes each property throw.
        /// </summary>
        protected OrderItem OrderItem { get; private set; }

        private int _quantity;
        public int Quantity
        {
            get { return OrderItem.Quantity;}
            set
            {
                if(_quantity != OrderItem.Quantity)
                {
                    _quantity = OrderItem.Quantity;
                    OnPropertyChanged("Quantity");
                }
            }
        }

        private string _symbol;
        public string Symbol
        {
            get { return OrderItem.Symbol;}
            set
            {
                if(_symbol != OrderItem.Symbol)
                {
                    _symbol = OrderItem.Symbol;
                    OnPropertyChanged("Symbol");
                }
            }
        }

        /// <summary>
        /// Run after the item's values change. Each property whose current value differs from its
        /// last announced value raises PropertyChanged once, and unchanged ones raise nothing.
        /// </summary>
        public void UpdateView()
        {
            Ask = OrderItem.Ask;
            BaseName = OrderItem.BaseName;
            Bid = OrderItem.Bid;
            Delta = OrderItem.Delta;
            Direction = OrderItem.Direction;
            Last = OrderItem.Last;
            Quantity = OrderItem.Quantity;
            Symbol = OrderItem.Symbol;
        }

        private void OrderItemEventDeRegister(OrderItem oi)
        {
            oi.OrderItemChanged -= OrderItem_OrderItemChanged;
        }

        private void OrderItemEventRegister(OrderItem oi)
        {
            oi.OrderItemChanged += OrderItem_OrderItemChanged;
        }

        /// <summary>
        /// Unsubscribing must use the old reference before it is overwritten; otherwise the old
        /// item would keep invoking this handler. The swap raises no PropertyChanged, so listeners
        /// see the new values only when UpdateView next runs.
        /// </summary>
        private void OrderItem_OrderItemChanged(object sender, SingleEventArg<OrderItem> e)
        {
            OrderItemEventDeRegister(OrderItem);
            OrderItem = e.ArgumentT;
            OrderItemEventRegister(OrderItem);
        }
    }
}
