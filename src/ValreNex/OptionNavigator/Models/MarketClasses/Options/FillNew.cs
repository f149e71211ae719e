/*
 * Records one executed fill: its price, quantity, side and time, the broker's fill and order ids,
 * and the spread it belongs to. It also derives the fill's signed cash value from these.
 */
using System;
using ValreNex.OptionNavigator.Models.MarketInterfaces;

namespace ValreNex.OptionNavigator.Models.MarketClasses.Options
{
    /// <summary>
    /// A fill of an order on one security.
    /// </summary>
    [Serializable]
    public class FillNew
    {
        /// <summary>
        /// Defaults the multiplier to 1, so that a fill built through its property setters has a
        /// TotalCost that is not zeroed by an unset multiplier.
        /// </summary>
        public FillNew()
        {
            Multiplier = 1;
        }

        public FillNew(decimal entryPrice, int quantity, string brokerFillID, string brokerOrderID, Guid spreadID, string spreadName,
            Direction direction, string symbol, DateTime entryTime, decimal multiplier)
        {
            EntryPrice = entryPrice;
            Quantity = quantity;
            BrokerFillID = brokerFillID;
            BrokerOrderID = brokerOrderID;
            SpreadID = spreadID;
            SpreadName = spreadName;
            Direction = direction;
            Symbol = symbol;
            EntryTime = entryTime;
            Multiplier = multiplier;
        }

        public string AccountNumber { get; set; }
        public string BrokerFillID { get; set; }
        public string BrokerOrderID { get; set; }
        public Guid SpreadID { get; set; }
        public string SpreadName { get; set; }
        public Direction Direction { get; set; }
        public string Symbol { get; set; }
        public decimal EntryPrice { get; set; }
        public DateTime EntryTime { get; set; }
        public int Quantity { get; set; }
        public decimal Multiplier { get; set; }

        /// <summary>
        /// What the fill cost, below 0 for a sale.
        /// </summary>
        public decimal TotalCost
        {
            // Signed by side and scaled by the multiplier: buying 2 at 1.50 with a multiplier of
            // 100 gives 300, and selling the same gives -300.
            get { return (Direction == Direction.Buy ? 1 : -1) * EntryPrice * Quantity * Multiplier; }
        }
    }
}
