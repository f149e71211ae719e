using ValreNex.OptionNavigator.Models.MarketClasses;

namespace ValreNex.Models.Bars
{
    /// <summary>
    /// A symbol's price bars.
    /// </summary>
    public class SymbolBars
    {
        public MarketInfo MarketInfo { get; set; }
        public SortedBars Bars { get; set; }
    }
}
