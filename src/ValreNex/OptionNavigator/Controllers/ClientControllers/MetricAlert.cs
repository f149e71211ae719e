using System;
using System.Globalization;

namespace ValreNex.OptionNavigator.Controllers.ClientControllers
{
    /// <summary>
    /// An alert on a measure of a security or a spread against a value.
    /// </summary>
    [Serializable]
    public abstract class MetricAlert : CompareAlert
    {
        /// <summary>
        /// The measure watched, as the alert editor lists them.
        /// </summary>
        public enum MetricType
        {
            Ask,
            Bid,
            Delta,
            Gamma,
            ImpliedVolatility,
            Price,
            TheoreticalPrice,
            Theta,
            Vega
        }

        protected MetricAlert(decimal compareValue, MetricType metric, ComparerType comparison)
            : base(comparison)
        {
            CompareValue = compareValue;
            Metric = metric;
        }

        public MetricType Metric { get; set; }
        public decimal CompareValue { get; set; }

        /// <summary>
        /// The measure's value now.
        /// </summary>
        public abstract decimal CurrentValue();

        /// <summary>
        /// The name of what is watched.
        /// </summary>
        protected abstract string SourceName { get; }

        public override bool IsTriggered()
        {
            return Compare(CurrentValue(), CompareValue);
        }

        public override string AlertInfo()
        {
            return string.Format(CultureInfo.InvariantCulture, "{0} {1} {2} {3}", SourceName, Metric, Symbol(Comparison), CompareValue);
        }
    }
}
