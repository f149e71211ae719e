/*
 * Declares the data service's contract as events, one delegate property and methods, without
 * inheriting the role interfaces. Several methods repeat IOptionMetaData's signatures exactly, so
 * one class implementing both satisfies each with a single public method. Requests come in two
 * forms: synchronous ones that return dictionaries, strings or out values, and void ones that take
 * a state object and a callback.
 */
using System;
using System.Collections.Generic;
using ValreNex.Models.Bars;
using ValreNex.Models.DataManager;
using ValreNex.OptionNavigator.CoreResources.EventHelpers;
using ValreNex.OptionNavigator.Models.MarketClasses;

namespace ValreNex.OptionNavigator.Models.DataProvider
{
    /// <summary>
    /// The program's data service: its start and status, quotes, securities, symbols, history,
    /// announcements and scans. The role interfaces (ITrading, IOptionMetaData, IOptionProvider,
    /// IOptionApplication, IOptionScanner) are implemented by the same object.
    /// </summary>
    public interface IOptionDataSvc
    {
        event SingleEventArgHandler<bool> StatusChange;
        event OnInitialQuoteAvailable InitialQuoteAvailable;
        event OptionDataProviderReadyEventHandler OptionDataProviderReady;
        /// <summary>
        /// A property holding one delegate rather than an event, so assigning it replaces any
        /// earlier handler and the caller can read its return value.
        /// </summary>
        OnSymbolSelectionNeeded SymbolNeedsSelected { get; set; }
        bool CanNotRun { get; }
        bool HaveHighTrustLevel();
        void Start(IRTQuotes quotes);
        void Stop();
        void StreamingStarted();
        void StreamingStopped();
        void SymbolSubscription(List<string> toAdd, List<string> toRemove);
        Dictionary<string, PricesRT> GetRTQuote(string symbol, bool updateCount);
        void CreateSpreadSymbol(string spreadSymbol, List<SpreadInfo> legs, object state, OnInitialQuoteAvailable callback);
        void RemoveSpreadSymbol(string spreadSymbol);
        string DumpSymbolQuotes();
        string DumpSpreadQuotes();
        Security GetUnderlying(string symbol);
        bool GetVolatilitiesOnly(string symbol, out HVHistory hvHistory, out IVHistory ivHistory);
        void GetSecurityHistory(List<string> symbolList, DateTime oldSymbolDate, DateTime atDate, object state, DoubleArgEventHandler<object, Dictionary<string, Security>> callback);
        Dictionary<string, Security> GetSecurityList(List<string> symbolList, DateTime lastUpdated);
        Dictionary<string, Security> GetHistoricalSecurities(List<string> symbolList, DateTime lastUpdated, DateTime quoteDate);
        string SelectSymbol();
        void AddSymbol(string symbol);
        Dictionary<string, List<string>> GetAllSymbols();
        void GetAnnouncementDates(List<string> symbols, object state, Action<object, List<AnnouncementRecord>> callback);
        void RequestBars(List<string> symbols, int count, BarPeriodType period, object state, Action<object, GetHistoryArgs> callback);
        void GetHistory2(List<string> symbols, DateTime start, DateTime end, object state, Action<object, GetHistoryArgs> callback);
        /// <summary>
        /// Unlike the other callback methods, this one takes no state object; the callback gets the
        /// scan's result items and a list of strings.
        /// </summary>
        void ScanAsync(Scan scan, Action<List<ScanResultItem>, List<string>> callback);
    }
}
