using System;

namespace ValreNex.OptionNavigator.Models.DataProvider
{
    /// <summary>
    /// The host asks for an underlying's chain file.
    /// </summary>
    public class TradeNavChannelRequestChainEventArgs : EventArgs
    {
        public string UnderlyingSymbol { get; set; }
    }
}
