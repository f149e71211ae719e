using System;
using ValreNex.OptionNavigator.CoreResources.EventHelpers;
using ValreNex.OptionNavigator.Models.MarketInterfaces;

namespace ValreNex.OptionNavigator.Models.MarketClasses.Options
{
    /// <summary>
    /// One leg of an order: a security, a side and the leg's quantity a unit of the order.
    /// </summary>
    [Serializable]
    public class OrderItem
    {
        private int m_quantity;
        private Direction m_direction;

        public OrderItem(int quantity, Direction direction, Security security)
            : this(quantity, direction, security, string.Empty)
        {
        }

        public OrderItem(int quantity, Direction direction, Security security, string brokerOrderID)
        {
            Guid = Guid.NewGuid();
            m_quantity = quantity;
            m_direction = direction;
            Security = security;
            BrokerOrderID = brokerOrderID;
        }

        [field: NonSerialized]
        public event SingleEventArgHandler<OrderItem> OrderItemChanged;

        public Guid Guid { get; private set; }
        public string BrokerOrderID { get; set; }
        public Security Security { get; set; }

        public int Quantity
        {
            get { return m_quantity; }
            set
            {
                m_quantity = value;
                FireEvent.FireSingleEventArg(OrderItemChanged, this, this);
            }
        }

        public Direction Direction
        {
            get { return m_direction; }
            set
            {
                m_direction = value;
                FireEvent.FireSingleEventArg(OrderItemChanged, this, this);
            }
        }

        public string Symbol
        {
            get { return Security.Symbol; }
        }

        /// <summary>
        /// The root of an option, else the symbol.
        /// </summary>
        public string BaseName
        {
            get { return Security is Option ? ((Option)Security).RootName : Security.Symbol; }
        }

        public decimal Bid
        {
            get { return Security.Bid; }
        }

        public decimal Ask
        {
            get { return Security.Ask; }
        }

        public decimal Last
        {
            get { return Security.Last; }
        }

        /// <summary>
        /// The option's delta a share, 1 for the underlying itself.
        /// </summary>
        public double Delta
        {
            get { return Security is Option ? ((Option)Security).Delta : 1.0; }
        }

        /// <summary>
        /// The item as the user reads it, such as "Buy 1 XYZ".
        /// </summary>
        public override string ToString()
        {
            return Direction + " " + Quantity + " " + Symbol;
        }
    }
}
