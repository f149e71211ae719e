using System;
using System.Collections.Generic;
using ValreNex.OptionNavigator.Models.MarketClasses;

namespace ValreNex.OptionNavigator.Models.DataProvider
{
    /// <summary>
    /// Scans run on the Options Server.
    /// </summary>
    public interface IOptionScanner
    {
        void ScanAsync(Scan scan, Action<List<ScanResultItem>, List<string>> callback);
    }
}
