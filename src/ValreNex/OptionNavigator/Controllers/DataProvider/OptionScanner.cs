/*
 * Forwards each scan request unchanged to the data service supplied at construction.
 */
using System;
using System.Collections.Generic;
using ValreNex.OptionNavigator.Models.DataProvider;
using ValreNex.OptionNavigator.Models.MarketClasses;

namespace ValreNex.OptionNavigator.Controllers.DataProvider
{
  public class OptionScanner : IOptionScanner
	{
    private IOptionDataSvc _svc;

    public OptionScanner(IOptionDataSvc svc)
    {
      _svc = svc;
    }

    /// <summary>
    /// The callback is passed straight through, so when and on which thread it runs is up to the
    /// service.
    /// </summary>
    public void ScanAsync(Scan scan, Action<List<ScanResultItem>, List<string>> callback)
    {
      _svc.ScanAsync(scan, callback);
    }
  }
}
