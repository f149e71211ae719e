/*
 * Exposes the metadata role of the data service; most methods share IOptionDataSvc's exact
 * signatures, while GetGroupSymbols, GetOptionSeriesDescriptors and GetOptionSeries appear only
 * here.
 */
using System;
using System.Collections.Generic;
using ValreNex.OptionNavigator.CoreResources.EventHelpers;
using ValreNex.OptionNavigator.Models.MarketClasses;

namespace ValreNex.OptionNavigator.Models.DataProvider
{
    /// <summary>
    /// Option chains, securities, symbols, volatilities and announcements.
    /// </summary>
    public interface IOptionMetaData
    {
        List<string> GetGroupSymbols(string groupId);
        Security GetUnderlying(string symbol);
        bool GetVolatilitiesOnly(string symbol, out HVHistory hvHistory, out IVHistory ivHistory);
        void GetSecurityHistory(List<string> symbolList, DateTime oldSymbolDate, DateTime atDate, object state, DoubleArgEventHandler<object, Dictionary<string, Security>> callback);
        /// <summary>
        /// Option chains load in two asynchronous steps: this call yields an underlying's series
        /// descriptors as of atDate, and those descriptors are then passed to GetOptionSeries.
        /// </summary>
        void GetOptionSeriesDescriptors(string underlying, DateTime atDate, object state, OnOptionSeriesDescriptorEventHandler callback);
        /// <summary>
        /// The callback's GetOptionSeriesArgs carries both the descriptors and the series.
        /// </summary>
        void GetOptionSeries(string underlying, List<OptionSeriesDescriptor> descriptors, object state, OnOptionSeriesEventHandler callback);
        void SymbolSubscription(List<string> toAdd, List<string> toRemove);
        string SelectSymbol();
        void AddSymbol(string symbol);
        Dictionary<string, List<string>> GetAllSymbols();
        Dictionary<string, Security> GetSecurityList(List<string> symbolList, DateTime lastUpdated);
        Dictionary<string, Security> GetHistoricalSecurities(List<string> symbolList, DateTime lastUpdated, DateTime quoteDate);
        void GetAnnouncementDates(List<string> symbols, object state, Action<object, List<AnnouncementRecord>> callback);
    }
}
