using System;
using System.Collections.Generic;

namespace ValreNex.OptionNavigator.Models.DataProvider
{
    /// <summary>
    /// The host sends a ticket for an account, to show in a window of its.
    /// </summary>
    public class TradeNavChannelCreateTicketEventArgs : EventArgs
    {
        public string Account { get; set; }
        public string WindowID { get; set; }
        public List<TicketElement> Elements { get; set; }
    }
}
