using System;
using System.Collections.Generic;

namespace ValreNex.OptionNavigator.Models.DataProvider
{
    /// <summary>
    /// The host asks for a risk graph of a ticket's legs: the curve, the prices from From to To by
    /// Increment (or the days of a probability chart), for its window Handle.
    /// </summary>
    public class TradeNavChannelRequestRiskGraphEventArgs : EventArgs
    {
        public string Handle { get; set; }
        public GraphType Type { get; set; }
        public List<TicketElement> Elements { get; set; }
        public double From { get; set; }
        public double To { get; set; }
        public double Increment { get; set; }
        public int Days { get; set; }
    }
}
