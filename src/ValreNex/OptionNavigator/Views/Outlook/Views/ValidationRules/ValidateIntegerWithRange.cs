/*
 * Validation rule that accepts a whole number within the inclusive range Min to Max; parse errors
 * and out-of-range numbers each get their own message naming both bounds.
 */
using System;
using System.Windows.Controls;

namespace ValreNex.OptionNavigator.Views.Outlook.Views.ValidationRules
{
    class ValidateIntegerWithRange : ValidationRule
    {
        public ValidateIntegerWithRange() { }
        /// <summary>
        /// Both bounds default to 0 when unset, which lets only 0 or empty text pass.
        /// </summary>
        private int _min;
        private int _max;

        public int Min
        {
            get { return _min; }
            set { _min = value; }
        }
        public int Max
        {
            get { return _max; }
            set { _max = value; }
        }

        public override ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo)
        {
            int number = 0;

            try
            {
                // Empty text is checked as 0, so it passes only when Min ≤ 0 ≤ Max; a null or
                // non-string value, or text that is not a number or lies beyond int range, throws
                // here and yields the illegal-characters message.
                if (((string)value).Length > 0)
                    number = int.Parse((string)value);
            }
            catch (Exception)
            {
                return new ValidationResult(false,
                  "Illegal characters.  Must be a whole number between " + Min + " and " + Max);
            }

            if ((number < Min) || (number > Max))
            {
                return new ValidationResult(false,
                  "Must be a whole number between " + Min + " and " + Max);
            }

            return new ValidationResult(true, null);
        }

    }
}
