using System;
using System.Collections.Generic;

namespace ValreNex.OptionNavigator.Models.DataProvider
{
    /// <summary>
    /// The host platform's requests (a chain, a ticket, a risk graph) and the answers to them.
    /// </summary>
    public interface IOptionProvider
    {
        event EventHandler<TradeNavChannelCreateTicketEventArgs> CreateTicket;
        event EventHandler<TradeNavChannelRequestChainEventArgs> RequestChain;
        event EventHandler<TradeNavChannelRequestRiskGraphEventArgs> RequestRiskGraph;
        void ChainBuilt(string returnMessage);
        void RiskGraphResponse2(string stream);
        void RiskGraphResponse(TradeNavChannelRequestRiskGraphEventArgs request, int points, int graphs, List<DateTime> dates, float[] xArray, float[] yArray, string errorMessage);
        void TicketProcessedResponse(string windowID);
    }
}
