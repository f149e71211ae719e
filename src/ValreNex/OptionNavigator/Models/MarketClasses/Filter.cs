using System;
using ValreNex.OptionNavigator.Models.MarketInterfaces;
using ValreNex.OptionNavigator.Server.Common;

namespace ValreNex.OptionNavigator.Models.MarketClasses
{
    /// <summary>
    /// A bound on one measure of a scan's results; decimal.MinValue or decimal.MaxValue turns a
    /// side off.
    /// </summary>
    [Serializable]
    public class Filter
    {
        public Filter()
        {
        }

        public Filter(FilterType filterType, decimal minimum, decimal maximum)
        {
            FilterType = filterType;
            Minimum = minimum;
            Maximum = maximum;
        }

        public FilterType FilterType { get; set; }
        public decimal Minimum { get; set; }
        public decimal Maximum { get; set; }
        public FilterDirection Direction { get; set; }
    }
}
