using System;
using System.Collections.Generic;
using System.Linq;
using ValreNex.OptionNavigator.CoreResources.EventHelpers;
using ValreNex.OptionNavigator.Models.MarketInterfaces;

namespace ValreNex.OptionNavigator.Models.MarketClasses.Options
{
    /// <summary>
    /// An order on one or more items: the items carry their quantity a unit and the order the
    /// number of units. Prices are a unit's, a bought item adding and a sold one taking away.
    /// </summary>
    [Serializable]
    public class OrderNew
    {
        private OrderStatus m_status;

        public OrderNew()
        {
            OrderItems = new OrderItemList(OnChanged);
            Fills = new List<FillNew>();
            OrderID = Guid.NewGuid();
            SpreadID = Guid.NewGuid();
            SpreadName = string.Empty;
            AccountNumber = string.Empty;
            Quantity = 1;
            OrderType = OrderType.Limit;
            m_status = OrderStatus.NEW;
            LastModifiedTime = DateTime.Now;
        }

        /// <summary>
        /// A new order like another, with copies of its items, in its spread: it has ids of its own
        /// and no fills.
        /// </summary>
        public OrderNew(OrderNew order)
            : this(order.OrderItems.Select(item => new OrderItem(item.Quantity, item.Direction, item.Security, string.Empty)).ToList(),
                order.AccountNumber, Guid.Empty, null, order.LimitPrice, order.StopPrice, order.OrderType, order.Duration,
                order.OrderExpiration, null, null, order.SpreadID, order.SpreadName, order.Status, order.Quantity,
                order.LastModifiedTime, order.BuyOrSell, order.GroupId)
        {
        }

        public OrderNew(List<OrderItem> orderItems, string accountNumber, Guid orderID, List<FillNew> fills, decimal limitPrice, decimal stopPrice,
            OrderType orderType, OrderDuration duration, DateTime? orderExpiration = null, string brokerOrderID = null, string genesisID = null,
            Guid spreadID = default(Guid), string spreadName = "", OrderStatus status = OrderStatus.NEW, int quantity = 1, DateTime? lastModifiedTime = null,
            BuySell buyOrSell = BuySell.None, int groupId = 0)
            : this()
        {
            OrderItems.AddRange(orderItems);
            AccountNumber = accountNumber;
            OrderID = orderID == Guid.Empty ? Guid.NewGuid() : orderID;
            Fills = fills ?? new List<FillNew>();
            LimitPrice = limitPrice;
            StopPrice = stopPrice;
            OrderType = orderType;
            Duration = duration;
            OrderExpiration = orderExpiration ?? DateTime.Today;
            BrokerOrderID = brokerOrderID;
            GenesisID = genesisID;
            SpreadID = spreadID == Guid.Empty ? Guid.NewGuid() : spreadID;
            SpreadName = spreadName;
            m_status = status;
            Quantity = quantity;
            LastModifiedTime = lastModifiedTime ?? DateTime.Now;
            BuyOrSell = buyOrSell;
            GroupId = groupId;
        }

        /// <summary>
        /// An order on the position's security, its side and quantity.
        /// </summary>
        public OrderNew(SpreadPosition position, OrderType orderType, OrderDuration duration, OrderStatus status)
            : this(new List<SpreadPosition> { position }, orderType, duration, status)
        {
        }

        public OrderNew(SpreadPosition position, OrderType orderType, OrderDuration duration, OrderStatus status, bool notify)
            : this(position, orderType, duration, status)
        {
        }

        /// <summary>
        /// An order on the positions' securities, sides and quantities, in the positions' spread.
        /// </summary>
        public OrderNew(List<SpreadPosition> positions, OrderType orderType, OrderDuration duration, OrderStatus status)
            : this()
        {
            OrderType = orderType;
            Duration = duration;
            m_status = status;
            foreach (SpreadPosition position in positions)
            {
                AddOrderItem(position, false);
            }
            SpreadName = positions.Count > 0 ? positions[0].Name : string.Empty;
            FillNew fill = positions.SelectMany(position => position.Fills).FirstOrDefault();
            if (fill != null)
            {
                SpreadID = fill.SpreadID;
            }
        }

        [field: NonSerialized]
        public event DoubleArgEventHandler<EventType, OrderNew> OrderChanged;

        public OrderItemList OrderItems { get; private set; }
        public List<FillNew> Fills { get; set; }
        public Guid OrderID { get; set; }
        public Guid SpreadID { get; set; }
        public string SpreadName { get; set; }
        public string AccountNumber { get; set; }
        public string BrokerOrderID { get; set; }
        public string GenesisID { get; set; }
        public int GroupId { get; set; }
        public int Quantity { get; set; }
        public decimal LimitPrice { get; set; }
        public decimal StopPrice { get; set; }
        public OrderType OrderType { get; set; }
        public OrderDuration Duration { get; set; }
        public DateTime OrderExpiration { get; set; }
        public BuySell BuyOrSell { get; set; }
        public DateTime LastModifiedTime { get; set; }

        public OrderStatus Status
        {
            get { return m_status; }
            set
            {
                m_status = value;
                OnChanged(true);
            }
        }

        public int OrderItemsCount
        {
            get { return OrderItems.Count; }
        }

        /// <summary>
        /// The base name of the first item.
        /// </summary>
        public string BaseName
        {
            get { return OrderItems.Count > 0 ? OrderItems[0].BaseName : string.Empty; }
        }

        public decimal Bid
        {
            get { return OrderItems.Sum(item => Sign(item) * item.Quantity * (item.Direction == Direction.Buy ? item.Bid : item.Ask)); }
        }

        public decimal Ask
        {
            get { return OrderItems.Sum(item => Sign(item) * item.Quantity * (item.Direction == Direction.Buy ? item.Ask : item.Bid)); }
        }

        public decimal Last
        {
            get { return OrderItems.Sum(item => Sign(item) * item.Quantity * item.Last); }
        }

        public double Delta
        {
            get { return OrderItems.Sum(item => Sign(item) * item.Quantity * item.Delta); }
        }

        /// <summary>
        /// What the order costs in all at its limit price (at the middle of bid and ask for a
        /// market order); below 0 for a credit.
        /// </summary>
        public decimal CostBasis
        {
            get
            {
                decimal price = OrderType == OrderType.Market || LimitPrice == 0 ? (Bid + Ask) / 2 : LimitPrice;
                return price * Quantity * Multiplier;
            }
        }

        /// <summary>
        /// What the order would gain now against its cost.
        /// </summary>
        public decimal OpenEquity
        {
            get { return (Bid + Ask) / 2 * Quantity * Multiplier - CostBasis; }
        }

        private decimal Multiplier
        {
            get { return OrderItems.Count > 0 ? OrderItems[0].Security.PricingInfo.PriceMultiplier : 1; }
        }

        public void SetDuration(OrderDuration duration, DateTime expiration)
        {
            Duration = duration;
            OrderExpiration = duration == OrderDuration.GoodTillDate ? expiration : DateTime.Today;
            OnChanged(true);
        }

        public void AddOrderItem(OrderItem item, bool notify)
        {
            OrderItems.Add(item);
            OnChanged(notify);
        }

        /// <summary>
        /// Adds an item on the position's security, its side and quantity.
        /// </summary>
        public void AddOrderItem(SpreadPosition position, bool notify)
        {
            AddOrderItem(new OrderItem(position.Quantity, position.Direction, position.Security, string.Empty), notify);
        }

        public List<string> GetSymbols()
        {
            return OrderItems.Select(item => item.Symbol).Distinct().ToList();
        }

        private static int Sign(OrderItem item)
        {
            return item.Direction == Direction.Buy ? 1 : -1;
        }

        private void OnChanged(bool notify)
        {
            LastModifiedTime = DateTime.Now;
            if (notify)
            {
                FireEvent.FireDoubleEventArg(OrderChanged, this, EventType.Modified, this);
            }
        }

        /// <summary>
        /// The order as the user reads it: its items, the units, the type and limit, and the status,
        /// such as "Buy 1 XYZ, Sell 1 ABC x 2 Limit 3.50 Working".
        /// </summary>
        public override string ToString()
        {
            return string.Join(", ", OrderItems) + " x " + Quantity + " " + OrderType + " " + LimitPrice.ToString("F2") + " " + Status;
        }
    }
}
