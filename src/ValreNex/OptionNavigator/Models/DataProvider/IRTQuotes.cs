/*
 * Declares the real-time quote service. Callers subscribe to single symbols, lists of symbols or
 * spread symbols built from legs, passing a state object and an OnInitialQuoteAvailable callback,
 * and then read prices by symbol. Each subscribe or create call has a matching unsubscribe or
 * remove call.
 */
using System.Collections.Generic;
using ValreNex.Models.DataManager;
using ValreNex.OptionNavigator.Models.MarketClasses;

namespace ValreNex.OptionNavigator.Models.DataProvider
{
    /// <summary>
    /// Real-time quotes: subscriptions of symbols and spread symbols, their prices and dumps.
    /// </summary>
    public interface IRTQuotes
    {
        PricesRT GetRealtimePrice(string symbol);
        PricesRT GetImmediateRealtimePrice(string symbol);
        /// <summary>
        /// Spread prices come back as a dictionary keyed by string rather than as one PricesRT.
        /// </summary>
        Dictionary<string, PricesRT> GetSpreadRealtimePrice(string symbol);
        /// <summary>
        /// RemoveSpreadSymbol takes the spread symbol and its legs as well, so the caller has to
        /// keep the leg list it passed here.
        /// </summary>
        void CreateSpreadSymbol(string spreadSymbol, List<SpreadInfo> legs, object state, OnInitialQuoteAvailable callback);
        void RemoveSpreadSymbol(string spreadSymbol, List<SpreadInfo> legs);
        void SubscribeSymbol(string symbol, object state, OnInitialQuoteAvailable callback);
        void SubscribeSymbols(List<string> symbols, object state, OnInitialQuoteAvailable callback);
        void UnsubscribeSymbol(string symbol);
        void UnsubscribeSymbols(List<string> symbols);
        string DumpSymbolQuotes();
        string DumpSpreadQuotes();
    }
}
