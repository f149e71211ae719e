/*
 * Validation rule that accepts text parsing as a 32-bit integer no smaller than Min.
 */
namespace ValreNex.OptionNavigator.Views.Outlook.Views.ValidationRules
{
    using System;
    using System.Dynamic;
    using System.Globalization;
    using System.Windows.Controls;

    internal class ValidateIntegerWithMinValue : ValidationRule
    {
        /// <summary>
        /// Defaults to 0, so without a Min setting negative numbers fail.
        /// </summary>
        private int _min;
        public ValidateIntegerWithMinValue()
        {
        }
        public int Min
        {
            get { return _min; }
            set { _min = value; }
        }

        public override ValidationResult Validate(object value,
            CultureInfo cultureInfo)
        {
            var txt = value as string;
            int x = 0;
            // Parsing ignores the culture argument and accepts separators and zero fractions, as
            // NumberStyles.Any allows.
            bool result = Int32.TryParse(txt, NumberStyles.Any, CultureInfo.InvariantCulture, out x);

            // With Min 1, "0" fails with "0 must be a whole number greater than or equal to 1!".
            if (result && x >= Min)
                return ValidationResult.ValidResult;
            else
                return new ValidationResult(false, txt + " must be a whole number greater than or equal to " + Min + "!");
        }
    }
}
