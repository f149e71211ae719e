/*
 * Watches one measure of a single security and reads that measure from whichever object the alert
 * currently points at. Relink swaps that object for the one a lookup returns for the same symbol.
 * CurrentValue returns option greeks and implied volatility only when the security is an Option,
 * and falls back to fixed or price values for other securities.
 */
using System;
using ValreNex.OptionNavigator.Models.MarketClasses;

namespace ValreNex.OptionNavigator.Controllers.ClientControllers
{
    /// <summary>
    /// An alert on a measure of one security.
    /// </summary>
    [Serializable]
    public class SecurityAlert : MetricAlert
    {
        public SecurityAlert(Security security, decimal compareValue, MetricType metric, ComparerType comparison)
            : base(compareValue, metric, comparison)
        {
            Security = security;
        }

        /// <summary>
        /// The setter is private so that only Relink can point the alert at another object.
        /// </summary>
        public Security Security { get; private set; }

        public override object CompareSource
        {
            get { return Security; }
        }

        protected override string SourceName
        {
            get { return Security.Symbol; }
        }

        public override void Relink(Func<string, Security> lookup)
        {
            // A lookup that returns null keeps the current object, so a symbol the lookup does not
            // know leaves the alert reading its old copy.
            Security = lookup(Security.Symbol) ?? Security;
        }

        public override decimal CurrentValue()
        {
            // The as cast yields null for any security that is not an Option, which selects the
            // fallbacks below.
            Option option = Security as Option;
            switch (Metric)
            {
                case MetricType.Ask:
                    return Security.Ask;
                case MetricType.Bid:
                    return Security.Bid;
                case MetricType.Delta:
                    // A non-option gets a delta of 1 and zero for the other greeks and for implied
                    // volatility.
                    return option != null ? (decimal)option.Delta : 1;
                case MetricType.Gamma:
                    return option != null ? (decimal)option.Gamma : 0;
                case MetricType.Theta:
                    return option != null ? (decimal)option.Theta : 0;
                case MetricType.Vega:
                    return option != null ? (decimal)option.Vega : 0;
                case MetricType.ImpliedVolatility:
                    return option != null ? (decimal)option.ImpliedVolatility : 0;
                case MetricType.TheoreticalPrice:
                    return option != null ? option.TheoreticalPrice : Security.BestPrice;
                default:
                    // The last trade is used only when it is positive, so a Last of 0 falls back
                    // to BestPrice.
                    return Security.Last > 0 ? Security.Last : Security.BestPrice;
            }
        }
    }
}
