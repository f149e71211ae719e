/*
 * Holds the order of one leg as plain settable values. It can be built from defaults, from each
 * value given, or as a copy of another order.
 */
using System;
using ValreNex.OptionNavigator.Models.MarketInterfaces;

namespace ValreNex.OptionNavigator.Models.MarketClasses
{
    /// <summary>
    /// The order of one leg: side, prices, quantity, status, type and duration.
    /// </summary>
    [Serializable]
    public class Order
    {
        /// <summary>
        /// Starts as a parked limit buy of one. The prices stay 0, the duration takes its enum's
        /// default value and both ids stay null.
        /// </summary>
        public Order()
        {
            Direction = Direction.Buy;
            Quantity = 1;
            Status = OrderStatus.Parked;
            OrderType = OrderType.Limit;
        }

        /// <summary>
        /// Sets every value but the two ids, which stay null. Nothing here checks the quantity or
        /// prices, so a 0 or negative quantity is kept as given.
        /// </summary>
        public Order(Direction direction, decimal limitPrice, decimal stopPrice, int quantity, OrderStatus status, OrderType orderType, OrderDuration duration)
        {
            Direction = direction;
            LimitPrice = limitPrice;
            StopPrice = stopPrice;
            Quantity = quantity;
            Status = status;
            OrderType = orderType;
            OrderDuration = duration;
        }

        /// <summary>
        /// Copies all nine properties, the two ids included, so the copy keeps the identity of the
        /// order it came from.
        /// </summary>
        public Order(Order order)
        {
            Direction = order.Direction;
            LimitPrice = order.LimitPrice;
            StopPrice = order.StopPrice;
            Quantity = order.Quantity;
            Status = order.Status;
            OrderType = order.OrderType;
            OrderDuration = order.OrderDuration;
            GenesisID = order.GenesisID;
            BrokerOrderID = order.BrokerOrderID;
        }

        public Direction Direction { get; set; }
        public decimal LimitPrice { get; set; }
        public decimal StopPrice { get; set; }
        public int Quantity { get; set; }
        public OrderStatus Status { get; set; }
        public OrderType OrderType { get; set; }
        public OrderDuration OrderDuration { get; set; }

        /// <summary>
        /// The program's own id of the order, given when it is sent.
        /// </summary>
        public string GenesisID { get; set; }
        public string BrokerOrderID { get; set; }
    }
}
