/*
 * Adapts an IOptionDataSvc to IOptionProvider by casting it and forwarding every event
 * subscription and response call to it unchanged. It keeps no state beyond the two references, so
 * each result and event comes straight from the service.
 */
using System;
using System.Collections.Generic;
using ValreNex.OptionNavigator.Models.DataProvider;
using ValreNex.OptionNavigator.Models.MarketClasses;

namespace ValreNex.OptionNavigator.Controllers.DataProvider
{
    public class OptionProvider : IOptionProvider
    {
        private IOptionDataSvc _svc;
        private IOptionProvider _optionProviderInterface = null;

        public OptionProvider(IOptionDataSvc svc)
        {
            _svc = svc;
            // The as cast yields null when the service does not implement IOptionProvider. The
            // constructor accepts that, and the first forwarded call then throws
            // NullReferenceException.
            _optionProviderInterface = _svc as IOptionProvider;
        }
        #region IOptionProviderInterface Members

        /// <summary>
        /// Handlers attach to the service's own event, so they run with whatever sender and
        /// arguments the service supplies.
        /// </summary>
        public event EventHandler<TradeNavChannelCreateTicketEventArgs> CreateTicket
        {
            add
            {
                _optionProviderInterface.CreateTicket += value;
            }
            remove
            {
                _optionProviderInterface.CreateTicket -= value;
            }
        }

        public event EventHandler<TradeNavChannelRequestChainEventArgs> RequestChain
        {
            add
            {
                _optionProviderInterface.RequestChain += value;
            }
            remove
            {
                _optionProviderInterface.RequestChain -= value;
            }
        }

        public event EventHandler<TradeNavChannelRequestRiskGraphEventArgs> RequestRiskGraph
        {
            add
            {
                _optionProviderInterface.RequestRiskGraph += value;
            }
            remove
            {
                _optionProviderInterface.RequestRiskGraph -= value;
            }
        }


        /// <summary>
        /// Each response passes its arguments through untouched; checks on the values, if any,
        /// happen in the service.
        /// </summary>
        public void ChainBuilt(string returnMessage)
        {
            _optionProviderInterface.ChainBuilt(returnMessage);
        }

        public void RiskGraphResponse2(string stream)
        {
            _optionProviderInterface.RiskGraphResponse2(stream);
        }

        public void RiskGraphResponse(TradeNavChannelRequestRiskGraphEventArgs request, int points, int graphs, List<DateTime> dates,
            float[] xArray, float[] yArray, string errorMessage)
        {
            _optionProviderInterface.RiskGraphResponse(request, points, graphs, dates, xArray, yArray, errorMessage);
        }

        public void TicketProcessedResponse(string windowID)
        {
            _optionProviderInterface.TicketProcessedResponse(windowID);
        }

        #endregion
    }
}
