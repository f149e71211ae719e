using System;

namespace ValreNex.OptionNavigator.Models.MarketClasses
{
    /// <summary>
    /// A leg of a spread symbol: the leg's symbol and its signed quantity a spread unit.
    /// </summary>
    [Serializable]
    public class SpreadInfo
    {
        public string Symbol { get; set; }
        public int Quantity { get; set; }
    }
}
