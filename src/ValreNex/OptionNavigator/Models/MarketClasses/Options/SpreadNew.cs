using System;
using System.Collections.Generic;
using System.Linq;
using ValreNex.OptionNavigator.Models.MarketInterfaces;

namespace ValreNex.OptionNavigator.Models.MarketClasses.Options
{
    /// <summary>
    /// A spread of the newer model: the orders worked on it and the positions it holds. Its legs
    /// are the positions and the order items (times the order's quantity). A true flag on the
    /// constructors (for a spread without a name) and on changes renames the spread from its legs.
    /// </summary>
    [Serializable]
    public class SpreadNew : MarketBase
    {
        public SpreadNew()
        {
            Orders = new List<OrderNew>();
            SpreadPositions = new List<SpreadPosition>();
            GuidID = Guid.NewGuid();
            Name = string.Empty;
        }

        /// <summary>
        /// The spread of an order, with the order's spread id and name.
        /// </summary>
        public SpreadNew(OrderNew order, bool rename)
            : this()
        {
            GuidID = order.SpreadID;
            Name = order.SpreadName;
            AddOrder(order);
            Rename(rename && string.IsNullOrEmpty(Name));
        }

        public SpreadNew(SpreadPosition position, bool rename)
            : this()
        {
            Name = position.Name;
            AddSpreadPosition(position, rename && string.IsNullOrEmpty(Name));
        }

        public Guid GuidID { get; set; }
        public List<OrderNew> Orders { get; private set; }
        public List<SpreadPosition> SpreadPositions { get; private set; }

        public int OrdersCount
        {
            get { return Orders.Count; }
        }

        public int SpreadPositionsCount
        {
            get { return SpreadPositions.Count; }
        }

        public string BaseName
        {
            get { return SpreadPositions.Count > 0 ? SpreadPositions[0].BaseName : Orders.Count > 0 ? Orders[0].BaseName : string.Empty; }
        }

        /// <summary>
        /// Position when it holds positions, else the status of its first order.
        /// </summary>
        public OrderStatus Status
        {
            get { return SpreadPositions.Count > 0 ? OrderStatus.Position : Orders.Count > 0 ? Orders[0].Status : OrderStatus.Unknown; }
        }

        public decimal SpreadPositionsTotalEquity
        {
            get { return SpreadPositions.Sum(position => position.TotalEquity); }
        }

        /// <summary>
        /// The gain of the positions, open and closed.
        /// </summary>
        public decimal ProfitLoss
        {
            get { return SpreadPositionsTotalEquity; }
        }

        public double Delta
        {
            get { return SpreadPositions.Count > 0 ? SpreadPositions.Sum(position => position.Delta) : Orders.Sum(order => order.Delta * order.Quantity); }
        }

        public decimal Last
        {
            get { return AsSpread().Last; }
        }

        /// <summary>
        /// The positions as filled legs, then the orders' items as legs of the orders' status.
        /// </summary>
        public List<Leg> Legs
        {
            get
            {
                List<Leg> legs = new List<Leg>();
                foreach (SpreadPosition position in SpreadPositions)
                {
                    Order order = new Order(position.Direction, 0, 0, position.Quantity, OrderStatus.Position, OrderType.Limit, OrderDuration.Day);
                    legs.Add(new Leg(position.Security, order, position.Fills.Select(fill => new OrderFill(fill.Quantity, fill.EntryPrice, fill.EntryTime)).ToList()));
                }
                foreach (OrderNew order in Orders)
                {
                    foreach (OrderItem item in order.OrderItems)
                    {
                        decimal price = order.OrderItems.Count == 1 ? order.LimitPrice : 0;
                        legs.Add(new Leg(item.Security, new Order(item.Direction, price, order.StopPrice, item.Quantity * order.Quantity, order.Status, order.OrderType, order.Duration)));
                    }
                }
                return legs;
            }
        }

        public int LegCount
        {
            get { return SpreadPositions.Count + Orders.Sum(order => order.OrderItems.Count); }
        }

        public Option GetLegOption(int index)
        {
            return Legs[index].Security as Option;
        }

        public bool IsMultiMonth
        {
            get { return AsSpread().IsMultiMonth; }
        }

        /// <summary>
        /// The most the spread can make at its first expiration, decimal.MaxValue without a limit.
        /// </summary>
        public decimal MaxReward
        {
            get
            {
                Spread spread = AsSpread();
                return Unbounded(spread, 1) ? decimal.MaxValue : ProfitPoints(spread).Max();
            }
        }

        /// <summary>
        /// The most the spread can lose at its first expiration (a negative profit),
        /// decimal.MinValue without a limit.
        /// </summary>
        public decimal MaxRisk
        {
            get
            {
                Spread spread = AsSpread();
                return Unbounded(spread, -1) ? decimal.MinValue : ProfitPoints(spread).Min();
            }
        }

        public SortedDictionary<decimal, int> GenerateGraph()
        {
            return AsSpread().GenerateGraph();
        }

        /// <summary>
        /// Orders each order's items by strike.
        /// </summary>
        public void SortByStrikes()
        {
            foreach (OrderNew order in Orders)
            {
                List<OrderItem> sorted = order.OrderItems.OrderBy(item => item.Security is Option ? ((Option)item.Security).StrikePrice : 0m).ToList();
                order.OrderItems.Clear();
                order.OrderItems.AddRange(sorted);
            }
        }

        public void AddOrder(OrderNew order)
        {
            Orders.Add(order);
        }

        public void RemoveOrder(OrderNew order, bool rename)
        {
            Orders.Remove(order);
            Rename(rename);
        }

        /// <summary>
        /// Adds a position; one in a security that the spread already holds is booked into the
        /// position held (its fills added there), so the list of positions stays as it is.
        /// </summary>
        public void AddSpreadPosition(SpreadPosition position, bool rename)
        {
            SpreadPosition held = SpreadPositions.FirstOrDefault(p => p.Symbol == position.Symbol);
            if (held != null)
            {
                held.AddSpreadPosition(position);
            }
            else
            {
                SpreadPositions.Add(position);
            }
            Rename(rename);
        }

        public void RemoveSpreadPosition(SpreadPosition position, bool rename)
        {
            SpreadPositions.Remove(position);
            Rename(rename);
        }

        private Spread AsSpread()
        {
            return new Spread(this);
        }

        private void Rename(bool rename)
        {
            if (rename && LegCount > 0)
            {
                Spread spread = AsSpread();
                spread.SpreadType = SpreadType.Custom;
                Name = Spread.GenerateName(spread);
            }
        }

        private static decimal FarPrice(Spread spread)
        {
            decimal highest = spread.GenerateGraph().Keys.DefaultIfEmpty(spread.Underlying != null ? spread.Underlying.BestPrice : 0).Max();
            return Math.Max(highest, 1) * 2;
        }

        /// <summary>
        /// Whether the profit keeps growing (sign 1) or falling (sign -1) as the price rises: by at
        /// least a share's worth a point from the far price to twice it (a later leg's time value
        /// alone does not count).
        /// </summary>
        private static bool Unbounded(Spread spread, int sign)
        {
            decimal far = FarPrice(spread);
            return sign * (spread.ProfitAtPrice(far * 2) - spread.ProfitAtPrice(far)) > far;
        }

        private static IEnumerable<decimal> ProfitPoints(Spread spread)
        {
            yield return spread.ProfitAtPrice(0);
            foreach (decimal strike in spread.GenerateGraph().Keys)
            {
                yield return spread.ProfitAtPrice(strike);
            }
            yield return spread.ProfitAtPrice(FarPrice(spread));
        }
    }
}
