using System;
using System.Collections.Generic;
using ValreNex.OptionNavigator.Models.MarketClasses;

namespace ValreNex.OptionNavigator.Models.DataProvider
{
    /// <summary>
    /// An underlying's expirations: the underlyings found and the descriptors of their series.
    /// </summary>
    public class GetOptionSeriesDescriptorArgs : EventArgs
    {
        public List<Security> Underlyings { get; set; }
        public List<OptionSeriesDescriptor> Descriptors { get; set; }
    }
}
