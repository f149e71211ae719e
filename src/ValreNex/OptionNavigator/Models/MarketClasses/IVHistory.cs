using System;

namespace ValreNex.OptionNavigator.Models.MarketClasses
{
    /// <summary>
    /// An underlying's implied volatilities, a day an entry.
    /// </summary>
    [Serializable]
    public class IVHistory
    {
        public IVEntry[] History { get; set; }
    }
}
