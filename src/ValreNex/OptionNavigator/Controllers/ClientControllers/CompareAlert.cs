using System;

namespace ValreNex.OptionNavigator.Controllers.ClientControllers
{
    /// <summary>
    /// An alert that compares a value with a target.
    /// </summary>
    [Serializable]
    public abstract class CompareAlert : Alert
    {
        private decimal? m_last;

        /// <summary>
        /// How the value is compared with the target, as the alert editor lists them: Equal holds
        /// when the value reaches the target, from either side.
        /// </summary>
        public enum ComparerType
        {
            GreaterThan,
            LessThan,
            Equal,
            GreaterThanOrEqual,
            LessThanOrEqual
        }

        protected CompareAlert(ComparerType comparison)
        {
            Comparison = comparison;
        }

        public ComparerType Comparison { get; set; }

        /// <summary>
        /// What the alert watches: a security, a spread or a date.
        /// </summary>
        public abstract object CompareSource { get; }

        protected static string Symbol(ComparerType comparison)
        {
            switch (comparison)
            {
                case ComparerType.LessThan:
                    return "<";
                case ComparerType.Equal:
                    return "reaches";
                case ComparerType.GreaterThanOrEqual:
                    return ">=";
                case ComparerType.LessThanOrEqual:
                    return "<=";
                default:
                    return ">";
            }
        }

        protected bool Compare(decimal value, decimal target)
        {
            decimal? last = m_last;
            m_last = value;
            switch (Comparison)
            {
                case ComparerType.LessThan:
                    return value < target;
                case ComparerType.Equal:
                    return value == target || (last.HasValue && Math.Sign(last.Value - target) != Math.Sign(value - target));
                case ComparerType.GreaterThanOrEqual:
                    return value >= target;
                case ComparerType.LessThanOrEqual:
                    return value <= target;
                default:
                    return value > target;
            }
        }
    }
}
