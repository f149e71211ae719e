/*
 * Represents a futures contract. Both constructors set SecurityType to Future and create empty
 * volatility entries, so ImpliedVol and StatisticalVol are not null until they are replaced.
 * Expiration stays at DateTime.MinValue until it is set.
 */
using System;
using ValreNex.OptionNavigator.Models.MarketInterfaces;

namespace ValreNex.OptionNavigator.Models.MarketClasses
{
    /// <summary>
    /// A futures contract.
    /// </summary>
    [Serializable]
    public class Future : Security, IExpirableSecurity, IVolatilities
    {
        /// <summary>
        /// Chains to the symbol constructor with an empty symbol.
        /// </summary>
        public Future()
            : this(string.Empty)
        {
        }

        public Future(string symbol)
            : base(symbol)
        {
            SecurityType = SecurityType.Future;
            ImpliedVol = new IVEntry();
            StatisticalVol = new HVEntry();
        }

        public DateTime Expiration { get; set; }
        public IVEntry ImpliedVol { get; set; }
        public HVEntry StatisticalVol { get; set; }
    }
}
