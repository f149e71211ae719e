using System;
using System.Collections.Generic;
using System.Linq;
using ValreNex.OptionNavigator.Models.MarketInterfaces;

namespace ValreNex.OptionNavigator.Models.MarketClasses.Options
{
    /// <summary>
    /// A position in one security built from its fills, at their average cost: fills on the
    /// position's side add to it, fills on the other side close it and realize the gain.
    /// </summary>
    [Serializable]
    public class SpreadPosition
    {
        private int m_net;
        private decimal m_averagePrice;
        private decimal m_closedEquity;

        public SpreadPosition(FillNew fill, string name, Security security)
        {
            Fills = new List<FillNew>();
            Name = name;
            Security = security;
            AddFill(fill, true);
        }

        /// <summary>
        /// A copy of a position: its fills booked again into a position of its own.
        /// </summary>
        public SpreadPosition(SpreadPosition position)
        {
            Fills = new List<FillNew>();
            Name = position.Name;
            Security = position.Security;
            position.Fills.ForEach(fill => AddFill(fill, true));
        }

        public List<FillNew> Fills { get; private set; }
        public string Name { get; set; }
        public Security Security { get; set; }
        public DateTime LastModifiedTime { get; set; }

        public string Symbol
        {
            get { return Security.Symbol; }
        }

        public string BaseName
        {
            get { return Security is Option ? ((Option)Security).RootName : Security.Symbol; }
        }

        public int Quantity
        {
            get { return Math.Abs(m_net); }
        }

        public Direction Direction
        {
            get { return m_net >= 0 ? Direction.Buy : Direction.Sell; }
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

        private decimal Multiplier
        {
            get { return Fills.Count > 0 ? Fills[0].Multiplier : Security.PricingInfo.PriceMultiplier; }
        }

        /// <summary>
        /// What the open quantity cost, below 0 for a short position.
        /// </summary>
        public decimal CostBasis
        {
            get { return m_averagePrice * m_net * Multiplier; }
        }

        public decimal OpenEquity
        {
            get { return (Security.BestPrice - m_averagePrice) * m_net * Multiplier; }
        }

        public decimal ClosedEquity
        {
            get { return m_closedEquity; }
        }

        public decimal TotalEquity
        {
            get { return OpenEquity + ClosedEquity; }
        }

        /// <summary>
        /// The position's delta in shares of the underlying.
        /// </summary>
        public double Delta
        {
            get { return Security is Option ? ((Option)Security).Delta * m_net * ((Option)Security).UnderlyingCount : m_net; }
        }

        /// <summary>
        /// The expiration of the position's security, when it has one.
        /// </summary>
        public bool Expiration(out DateTime expiration)
        {
            IExpirableSecurity expirable = Security as IExpirableSecurity;
            expiration = expirable != null ? expirable.Expiration : DateTime.MaxValue;
            return expirable != null;
        }

        /// <summary>
        /// Books a fill; with updateTime the position takes the fill's time as its last change.
        /// </summary>
        public void AddFill(FillNew fill, bool updateTime)
        {
            Fills.Add(fill);
            int quantity = fill.Direction == Direction.Buy ? fill.Quantity : -fill.Quantity;
            if (m_net == 0 || Math.Sign(m_net) == Math.Sign(quantity))
            {
                m_averagePrice = (m_averagePrice * Math.Abs(m_net) + fill.EntryPrice * Math.Abs(quantity)) / (Math.Abs(m_net) + Math.Abs(quantity));
            }
            else
            {
                int closed = Math.Min(Math.Abs(quantity), Math.Abs(m_net));
                m_closedEquity += closed * (fill.EntryPrice - m_averagePrice) * Math.Sign(m_net) * fill.Multiplier;
                if (Math.Abs(quantity) > Math.Abs(m_net))
                {
                    m_averagePrice = fill.EntryPrice;
                }
            }
            m_net += quantity;
            if (updateTime)
            {
                LastModifiedTime = fill.EntryTime;
            }
        }
    
        /// <summary>
        /// Books the fills of another position of the same security into this one.
        /// </summary>
        public void AddSpreadPosition(SpreadPosition position)
        {
            foreach (FillNew fill in position.Fills.ToList())
            {
                AddFill(fill, true);
            }
        }

        /// <summary>
        /// The position as the user reads it, such as "Buy 1 XYZ".
        /// </summary>
        public override string ToString()
        {
            return Direction + " " + Quantity + " " + Symbol;
        }
    }
}
