/*
 * Watches one measure of a spread. Relink points every order item and every position of the spread
 * at the object a lookup returns for its symbol. CurrentValue builds a Spread from the stored
 * SpreadNew on each call and reads the chosen measure from it, using the last price when the
 * measure is not one of the listed ones.
 */
using System;
using System.Linq;
using ValreNex.OptionNavigator.Models.MarketClasses;
using ValreNex.OptionNavigator.Models.MarketClasses.Options;

namespace ValreNex.OptionNavigator.Controllers.ClientControllers
{
    /// <summary>
    /// An alert on a measure of a spread (a spread unit's price or greek).
    /// </summary>
    [Serializable]
    public class SpreadAlert : MetricAlert
    {
        public SpreadAlert(SpreadNew spread, decimal compareValue, MetricType metric, ComparerType comparison)
            : base(compareValue, metric, comparison)
        {
            Spread = spread;
        }

        /// <summary>
        /// The setter is private, and Relink changes the legs inside the spread rather than this
        /// reference.
        /// </summary>
        public SpreadNew Spread { get; private set; }

        public override object CompareSource
        {
            get { return Spread; }
        }

        protected override string SourceName
        {
            get { return Spread.Name; }
        }

        /// <summary>
        /// The legs' securities become the live ones of their symbols.
        /// </summary>
        public override void Relink(Func<string, Security> lookup)
        {
            // SelectMany flattens the items of every order into one sequence.
            foreach (OrderItem item in Spread.Orders.SelectMany(order => order.OrderItems))
            {
                // A null from the lookup keeps the leg's current security, and the same rule
                // applies to the positions below.
                item.Security = lookup(item.Symbol) ?? item.Security;
            }
            foreach (SpreadPosition position in Spread.SpreadPositions)
            {
                position.Security = lookup(position.Symbol) ?? position.Security;
            }
        }

        public override decimal CurrentValue()
        {
            // The measures are read from a Spread built from the SpreadNew on every call.
            Spread spread = new Spread(Spread);
            switch (Metric)
            {
                case MetricType.Ask:
                    return spread.Ask;
                case MetricType.Bid:
                    return spread.Bid;
                case MetricType.Delta:
                    // The greeks and implied volatility are doubles, and an explicit conversion to
                    // decimal throws OverflowException for NaN or infinite values.
                    return (decimal)spread.Delta;
                case MetricType.Gamma:
                    return (decimal)spread.Gamma;
                case MetricType.Theta:
                    return (decimal)spread.Theta;
                case MetricType.Vega:
                    return (decimal)spread.Vega;
                case MetricType.ImpliedVolatility:
                    return (decimal)spread.ImpliedVolatility;
                case MetricType.TheoreticalPrice:
                    return spread.TheoreticalPrice;
                default:
                    // Any measure not listed above, such as Last, reads the spread's last price.
                    return spread.Last;
            }
        }
    }
}
