using System;

namespace ValreNex.OptionNavigator.Models.MarketClasses
{
    /// <summary>
    /// An underlying's historic volatilities, a day an entry.
    /// </summary>
    [Serializable]
    public class HVHistory
    {
        public HVEntry[] History { get; set; }
    }
}
