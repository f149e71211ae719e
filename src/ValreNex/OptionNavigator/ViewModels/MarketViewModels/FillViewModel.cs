/*
 * Exposes a FillNew to views as read-only properties. Each getter forwards to the wrapped fill on
 * every read, so values always reflect the fill's current state. Nothing is copied or cached, and
 * this class itself raises no change notification.
 */
using System;
using ValreNex.OptionNavigator.Models.MarketClasses.Options;
using ValreNex.OptionNavigator.Models.MarketClasses;
using ValreNex.OptionNavigator.Models.MarketInterfaces;

namespace ValreNex.OptionNavigator.ViewModels.MarketViewModels
{
    public class FillViewModel : Models.MarketClasses.MarketBase
    {
        public FillViewModel(FillNew fill)
        {
            Fill = fill;
        }

        public string AccountNumber
        {
            get { return Fill.AccountNumber; }
        }

        public string BrokerFillID
        {
            get { return Fill.BrokerFillID; }
        }

        public string BrokerOrderID
        {
            get { return Fill.BrokerOrderID; }
        }

        public Direction Direction
        {
            get { return Fill.Direction; }
        }

        public decimal EntryPrice
        {
            get { return Fill.EntryPrice; }
        }

        public DateTime EntryTime
        {
            get { return Fill.EntryTime; }
        }

        /// <summary>
        /// Assigned only by the constructor. It must be non-null, since every forwarding getter
        /// dereferences it.
        /// </summary>
        public FillNew Fill { get; private set; }

        public int Quantity
        {
            get { return Fill.Quantity; }
        }

        public Security Security { get; private set; }

        public string Symbol
        {
            get { return Fill.Symbol;}
        }

        public decimal TotalCost
        {
            get { return Fill.TotalCost; }
        }
    }
}
