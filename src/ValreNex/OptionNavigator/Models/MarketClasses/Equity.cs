using System;
using ValreNex.OptionNavigator.Models.MarketInterfaces;

namespace ValreNex.OptionNavigator.Models.MarketClasses
{
    /// <summary>
    /// A stock or an index: its dividend, next earnings and volatilities.
    /// </summary>
    [Serializable]
    public class Equity : Security, IVolatilities
    {
        public Equity()
            : this(string.Empty)
        {
        }

        public Equity(string symbol)
            : base(symbol)
        {
            SecurityType = SecurityType.Equity;
            ImpliedVol = new IVEntry();
            StatisticalVol = new HVEntry();
        }

        /// <summary>
        /// The annual dividend per share.
        /// </summary>
        public decimal DividendRate { get; set; }
        public DateTime NextEarnings { get; set; }
        public IVEntry ImpliedVol { get; set; }
        public HVEntry StatisticalVol { get; set; }
    }
}
