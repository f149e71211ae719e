using System.Collections.Generic;
using ValreNex.OptionNavigator.Models.MarketClasses;

namespace ValreNex.OptionNavigator.Controllers.ClientControllers
{
    /// <summary>
    /// An underlying's option chain at a date: the underlyings found and the descriptors of their series.
    /// </summary>
    public class OptionChain
    {
        public List<Security> Underlyings { get; set; }
        public List<OptionSeriesDescriptor> Descriptors { get; set; }
    }
}
