using System.Collections.Generic;
using ValreNex.Models.DataManager;
using ValreNex.OptionNavigator.Controllers.DataProvider;

namespace ValreNex.OptionNavigator.Controllers.TradeNavigator
{
    /// <summary>
    /// The live quotes a window reads by symbol: the data service's latest prices of the symbol,
    /// subscribed the first time it is asked for with subscribe.
    /// </summary>
    public class SharedMemory
    {
        private static readonly SharedMemory s_instance = new SharedMemory();
        private readonly HashSet<string> m_subscribed = new HashSet<string>();

        private SharedMemory()
        {
        }

        public static SharedMemory Instance
        {
            get { return s_instance; }
        }

        /// <summary>
        /// Starts a new reading: symbols are subscribed again as they are asked for.
        /// </summary>
        public void Open()
        {
            lock (m_subscribed)
            {
                m_subscribed.Clear();
            }
        }

        public PricesRT GetSymbolData(string symbol, bool subscribe)
        {
            bool added;
            lock (m_subscribed)
            {
                added = subscribe && m_subscribed.Add(symbol);
            }
            if (added)
            {
                OptionDataAggregator.Instance.QuotingInterface.SubscribeSymbol(symbol, null, (state, e) => { });
            }
            return OptionDataAggregator.Instance.QuotingInterface.GetRealtimePrice(symbol);
        }
    }
}
