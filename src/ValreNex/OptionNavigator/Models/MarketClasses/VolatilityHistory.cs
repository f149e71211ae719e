using System;

namespace ValreNex.OptionNavigator.Models.MarketClasses
{
    /// <summary>
    /// An underlying's implied and statistical volatility histories.
    /// </summary>
    [Serializable]
    public class VolatilityHistory
    {
        public IVHistory Implied { get; set; }
        public HVHistory Statistical { get; set; }
    }
}
