using System;
using System.Collections.Generic;
using ValreNex.OptionNavigator.Models.MarketClasses;

namespace ValreNex.OptionNavigator.Models.DataProvider
{
    /// <summary>
    /// The series asked for, with their descriptors.
    /// </summary>
    public class GetOptionSeriesArgs : EventArgs
    {
        public List<OptionSeriesDescriptor> Descriptors { get; set; }
        public List<OptionSeries> Series { get; set; }
    }
}
