/*
 * Formats and parses the spinner's decimal value as whole part, separator and numerator over
 * Denominator, falling back to the base spinner when Denominator is 1, the separator is empty, or
 * typed text lacks the separator.
 */
using System;
using System.Globalization;

namespace ValreNex.OptionNavigator.Views.GenericControls
{
    /// <summary>
    /// A spinner for prices quoted in fractions: with a Denominator of 32 and the separator "'" in
    /// FormatString, 98.5 shows as 98'16 and "98'16" is read back as 98.5. A Denominator of 1 shows
    /// decimals.
    /// </summary>
    public class FractionSpinner : Spinner
    {
        private int m_denominator = 1;
        private string m_formatString = "'";

        public FractionSpinner()
        {
            DecimalPlaces = 2;
        }

        public int Denominator
        {
            get { return m_denominator; }
            set
            {
                // Zero or negative values become 1, which switches the display to plain decimals
                // and keeps ParseValue from dividing by zero.
                m_denominator = Math.Max(1, value);
                ShowValue();
            }
        }

        /// <summary>
        /// The separator between the whole number and the numerator.
        /// </summary>
        public string FormatString
        {
            get { return m_formatString; }
            set
            {
                m_formatString = value;
                ShowValue();
            }
        }

        protected override string FormatValue(decimal value)
        {
            if (m_denominator == 1 || string.IsNullOrEmpty(m_formatString))
            {
                return base.FormatValue(value);
            }
            decimal whole = decimal.Truncate(value);
            // The numerator is the fractional part times the denominator, rounded to the nearest
            // step and stripped of its sign.
            decimal numerator = Math.Round(Math.Abs(value - whole) * m_denominator);
            // Padding to the denominator's digit count shows 98.03125 at 32 as 98'01, not 98'1; a
            // negative value keeps its sign only on the whole part, so -98.5 shows as -98'16.
            int digits = m_denominator.ToString(CultureInfo.InvariantCulture).Length;
            return whole.ToString(CultureInfo.InvariantCulture) + m_formatString + numerator.ToString(new string('0', digits), CultureInfo.InvariantCulture);
        }

        protected override decimal? ParseValue(string text)
        {
            int separator = string.IsNullOrEmpty(m_formatString) ? -1 : text.IndexOf(m_formatString, StringComparison.Ordinal);
            if (m_denominator == 1 || separator < 0)
            {
                return base.ParseValue(text);
            }
            decimal whole;
            decimal numerator;
            if (!decimal.TryParse(text.Substring(0, separator), NumberStyles.Number, CultureInfo.InvariantCulture, out whole)
                || !decimal.TryParse(text.Substring(separator + m_formatString.Length), NumberStyles.Number, CultureInfo.InvariantCulture, out numerator))
            {
                return null;
            }
            decimal fraction = numerator / m_denominator;
            // A whole part of zero loses its minus sign when parsed, so the text itself is
            // checked: "-0'16" at 32 gives 0 - 0.5 = -0.5, while "98'16" gives 98 + 0.5 = 98.5.
            return whole < 0 || text.TrimStart().StartsWith("-", StringComparison.Ordinal) ? whole - fraction : whole + fraction;
        }
    }
}
