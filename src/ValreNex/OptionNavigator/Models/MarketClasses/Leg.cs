using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ValreNex.OptionNavigator.Models.MarketInterfaces;

namespace ValreNex.OptionNavigator.Models.MarketClasses
{
    /// <summary>
    /// One leg of a spread: a security, the order on it and its fills. Money values are in dollars
    /// (prices times quantity times the security's price multiplier); a sold leg counts negative.
    /// </summary>
    [Serializable]
    public class Leg
    {
        public Leg()
            : this(new Security(), new Order(), new List<OrderFill>())
        {
        }

        public Leg(Security security, Order order)
            : this(security, order, new List<OrderFill>())
        {
        }

        public Leg(Security security, Order order, List<OrderFill> fills)
        {
            Security = security;
            Order = order;
            Fills = fills;
        }

        public Leg(Leg leg)
            : this(leg.Security, new Order(leg.Order), new List<OrderFill>(leg.Fills))
        {
        }

        public Security Security { get; set; }
        public Order Order { get; set; }
        public List<OrderFill> Fills { get; set; }

        /// <summary>
        /// Takes over another leg's security, order and fills.
        /// </summary>
        public void CopyLegData(Leg leg)
        {
            Security = leg.Security;
            Order = new Order(leg.Order);
            Fills = new List<OrderFill>(leg.Fills);
        }

        public Direction Direction
        {
            get { return Order.Direction; }
            set { Order.Direction = value; }
        }

        public DisplayDirection DisplayDirection
        {
            get { return Direction == Direction.Buy ? DisplayDirection.Buy : DisplayDirection.Sell; }
            set { Direction = value == DisplayDirection.Buy ? Direction.Buy : Direction.Sell; }
        }

        [Obsolete("Use Order.Status")]
        public OrderStatus OrderStatusDeprecated
        {
            get { return Order.Status; }
            set { Order.Status = value; }
        }

        [Obsolete("Use Order.Quantity")]
        public int QuantityDeprecated
        {
            get { return Order.Quantity; }
            set { Order.Quantity = value; }
        }

        /// <summary>
        /// 1 for a bought leg, -1 for a sold one.
        /// </summary>
        public int Sign
        {
            get { return Direction == Direction.Buy ? 1 : -1; }
        }

        public int FilledQuantity
        {
            get { return Fills.Sum(fill => fill.Quantity); }
        }

        /// <summary>
        /// The average fill price, else the order's limit price, else the security's best price.
        /// </summary>
        public decimal EntryPrice
        {
            get
            {
                int filled = FilledQuantity;
                if (filled > 0)
                {
                    return Fills.Sum(fill => fill.Price * fill.Quantity) / filled;
                }
                return Order.LimitPrice > 0 ? Order.LimitPrice : Security.BestPrice;
            }
        }

        public DateTime EntryTime
        {
            get { return Fills.Count > 0 ? Fills.Min(fill => fill.Time) : DateTime.MinValue; }
        }

        private decimal Multiplier
        {
            get { return Security.PricingInfo.PriceMultiplier; }
        }

        /// <summary>
        /// What the order costs at its entry price.
        /// </summary>
        public decimal Cost
        {
            get { return Sign * Order.Quantity * EntryPrice * Multiplier; }
        }

        /// <summary>
        /// What the fills cost.
        /// </summary>
        public decimal ActualCost
        {
            get { return Sign * FilledQuantity * EntryPrice * Multiplier; }
        }

        /// <summary>
        /// The gain of the filled quantity at the best price, or -1 when nothing is filled.
        /// </summary>
        public decimal OpenEquity
        {
            get { return FilledQuantity > 0 ? Sign * FilledQuantity * (Security.BestPrice - EntryPrice) * Multiplier : -1M; }
        }

        /// <summary>
        /// The leg's delta in shares of the underlying.
        /// </summary>
        public double Delta
        {
            get
            {
                Option option = Security as Option;
                return option != null ? Sign * Order.Quantity * option.Delta * option.UnderlyingCount : Sign * Order.Quantity;
            }
        }

        public string Description
        {
            get
            {
                return string.Format(CultureInfo.InvariantCulture, "{0} {1} {2} @ {3} {4}", Direction, Order.Quantity, Security.Symbol,
                    Security.PricingInfo.PriceFormat.FormatPrice(EntryPrice), Order.OrderType);
            }
        }

        /// <summary>
        /// Whether the leg is still open on a date: an option until it expires.
        /// </summary>
        public bool GetOpenStatus(DateTime date)
        {
            Option option = Security as Option;
            return option == null || option.Expiration.Date >= date.Date;
        }

        /// <summary>
        /// The leg's value a unit at expiration with the underlying at a price.
        /// </summary>
        public decimal ValueAtExpiration(decimal price)
        {
            Option option = Security as Option;
            if (option == null)
            {
                return price;
            }
            return Math.Max(option.OptionType == OptionType.Call ? price - option.StrikePrice : option.StrikePrice - price, 0);
        }

        /// <summary>
        /// The leg's profit at expiration with the underlying at a price.
        /// </summary>
        public decimal ProfitAtPrice(decimal price)
        {
            return Sign * Order.Quantity * (ValueAtExpiration(price) - EntryPrice) * Multiplier;
        }
    }
}
