using System;
using System.Globalization;

namespace ValreNex.OptionNavigator.Models.MarketClasses
{
    /// <summary>
    /// A price format. "0N2" shows decimals (two here); a format that does not start with '0' shows
    /// fractions: "1'32" shows 98.5 as 98'16 (32nds after the separator ').
    /// </summary>
    [Serializable]
    public class PriceFormat
    {
        private string m_formatString;
        private int m_digits;

        public PriceFormat()
            : this("0N2")
        {
        }

        public PriceFormat(string formatString)
        {
            FormatString = formatString;
        }

        public string FormatString
        {
            get { return m_formatString; }
            set
            {
                m_formatString = value;
                m_digits = int.Parse(value.Substring(2), CultureInfo.InvariantCulture);
                FractionString = value.Substring(1, 1);
            }
        }

        /// <summary>
        /// True when prices are shown as a whole number and a fraction.
        /// </summary>
        public bool PriceComplex
        {
            get { return m_formatString[0] != '0'; }
        }

        /// <summary>
        /// The denominator of a fractional format; 1 for a decimal one.
        /// </summary>
        public int Fraction
        {
            get { return PriceComplex ? m_digits : 1; }
        }

        /// <summary>
        /// The separator between the whole number and the fraction.
        /// </summary>
        public string FractionString { get; private set; }

        public string FormatPrice(double price)
        {
            return FormatPrice((decimal)price);
        }

        public string FormatPrice(decimal price)
        {
            if (!PriceComplex)
            {
                return price.ToString("F" + m_digits, CultureInfo.CurrentCulture);
            }
            string sign = price < 0 ? "-" : "";
            price = Math.Abs(price);
            return sign + FormatWholeNumberPriceComponent(price) + FractionString + FormatFractionalPriceComponent(price);
        }

        public string FormatWholeNumberPriceComponent(decimal price)
        {
            return decimal.Truncate(price).ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The numerator of the fraction, as many digits wide as the denominator.
        /// </summary>
        public string FormatFractionalPriceComponent(decimal price)
        {
            decimal numerator = Math.Round((price - decimal.Truncate(price)) * Fraction);
            return numerator.ToString(new string('0', Fraction.ToString(CultureInfo.InvariantCulture).Length), CultureInfo.InvariantCulture);
        }
    }
}
