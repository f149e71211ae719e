using System;
using System.Collections.Generic;
using System.Linq;

namespace ValreNex.OptionNavigator.Models.MarketClasses
{
    /// <summary>
    /// A spread that a scan found, with the server's measures of it.
    /// </summary>
    [Serializable]
    public class ScanResultItem
    {
        public Spread Spread { get; set; }
        public decimal TradePrice { get; set; }
        public int ExpirationDays { get; set; }
        public decimal MaxRisk { get; set; }
        public decimal MaxReward { get; set; }
        public decimal ProbabilityOfProfit { get; set; }
        public decimal ExpectedProfit { get; set; }
        public double Delta { get; private set; }
        public double Theta { get; private set; }

        /// <summary>
        /// Takes the legs' deltas; the spread's delta is their sum.
        /// </summary>
        public void SetDeltas(List<double> deltas)
        {
            Delta = deltas == null ? 0 : deltas.Sum();
        }

        public void SetThetas(List<double> thetas)
        {
            Theta = thetas == null ? 0 : thetas.Sum();
        }
    }
}
