using ValreNex.OptionNavigator.Models.MarketClasses;

namespace ValreNex.Models.Bars
{
    /// <summary>
    /// Indicators over price bars.
    /// </summary>
    public static class Indicators
    {
        /// <summary>
        /// Adds the symbol's consensus to the values: the share of its bars that closed above their
        /// open (or, when inverted, below it).
        /// </summary>
        public static void TNConsensus(ref GaDoubles values, SymbolBars bars, bool inverted)
        {
            int count = 0;
            int agreeing = 0;
            foreach (Bar<double> bar in bars.Bars.Values)
            {
                count++;
                double close = bar.Data[(int)eDatapoints.Close];
                double open = bar.Data[(int)eDatapoints.Open];
                if (inverted ? close < open : close > open)
                {
                    agreeing++;
                }
            }
            values.Add(count > 0 ? (double)agreeing / count : 0);
        }
    }
}
