using System;
using ValreNex.OptionNavigator.Models.MarketClasses.Options;
using ValreNex.OptionNavigator.Models.MarketInterfaces;

namespace ValreNex.OptionNavigator.Controllers.Outlook
{
    /// <summary>
    /// A spread found by an Outlook analysis, with the measures the results list shows (money for a
    /// position of one spread; MaxRisk is negative and decimal.MinValue when uncapped).
    /// </summary>
    public class OutlookResult
    {
        public SpreadNew Spread { get; set; }
        public string SpreadDescription { get; set; }
        public Direction Direction { get; set; }
        public ExpectedResultData ExpectedResult { get; set; }
        public decimal MaxProfit { get; set; }
        public decimal MaxRisk { get; set; }

        /// <summary>
        /// The chance of a profit at expiration, in percent.
        /// </summary>
        public double ProbabilityOfProfit { get; set; }

        public decimal Cost { get; set; }
        public decimal Margin { get; set; }
        public double Delta { get; set; }
        public double Gamma { get; set; }
        public double Theta { get; set; }
        public double Vega { get; set; }
        public IVData IV { get; set; }
        public DateTime Expiration { get; set; }
        public int DaysToExpiration { get; set; }
    }
}
