/*
 * Validation rule that accepts text parsing as a 32-bit integer under invariant culture and
 * rejects all else with a message.
 */
namespace ValreNex.OptionNavigator.Views.Outlook.Views.ValidationRules
{
    using System;
    using System.Dynamic;
    using System.Globalization;
    using System.Windows.Controls;

    internal class ValidateInteger : ValidationRule
    {
        public override ValidationResult Validate(object value,
            CultureInfo cultureInfo)
        {
            var txt = value as string;
            int x = 0;
            // NumberStyles.Any accepts "1,000" and "5.0" but rejects "5.5"; null text fails and
            // the message then starts with a space.
            bool result = Int32.TryParse(txt, NumberStyles.Any, CultureInfo.InvariantCulture, out x);

            if (!(result))
                return new ValidationResult(false, txt + " is not an Integer");
            return ValidationResult.ValidResult;
        }

    }
}
