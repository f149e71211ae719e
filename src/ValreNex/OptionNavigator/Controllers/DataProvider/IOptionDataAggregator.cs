/*
 * Declares one access point that exposes trading, option metadata, option provider, scanner,
 * application and real-time quote interfaces, along with Start and Stop for its lifetime and
 * events for quote updates and provider readiness.
 */
using System;
using ValreNex.OptionNavigator.CoreResources;
using ValreNex.OptionNavigator.Models.DataProvider;
using ValreNex.Models.DataManager;

namespace ValreNex.OptionNavigator.Controllers.DataProvider
{
  public interface IOptionDataAggregator
  {
    IDebugOutput DebugOutput { get; set; }
    ITrading TradingInterface { get; }
    IOptionMetaData OptionMetaDataInterface { get; }
    IOptionProvider OptionProviderInterface { get; }
    IOptionScanner OptionScannerInterface { get; }
    IOptionApplication OptionApplication { get; }
    IRTQuotes QuotingInterface { get; }
    bool HighTrust { get; }
    event EventHandler QuotesUpdated;
    event EventHandler OptionDataProviderReady;
    OnSymbolSelectionNeeded SymbolNeedsSelected { get; set; }
    /// <summary>
    /// Start takes both a configuration and a data service.
    /// </summary>
    void Start(DataProviderConfig config, IOptionDataSvc svc);
    void Stop();
  }
}
