/*
 * Shows a risk amount as its absolute value in the binding culture's currency format, or as a
 * single character for an extreme magnitude.
 */
namespace ValreNex.OptionNavigator.Views.Outlook.Converters
{
    using System;
    using System.Windows.Data;
    using System.Windows;

    [ValueConversion(typeof(double), typeof(string))]
    public class MaxRiskConverter : IValueConverter
    {
        public object Convert(object value,
            Type targetType,
            object parameter,
            System.Globalization.CultureInfo culture)
        {
            decimal val;
            // Text that does not parse becomes zero and shows as zero currency.
            if (!(decimal.TryParse(value.ToString(), out val))) val = 0;
            // Taking the magnitude first means -250 and 250 display the same, for example
            // "$250.00" under an en-US culture.
            val = Math.Abs(val);
            // After Math.Abs only a magnitude equal to Decimal.MaxValue reaches the char (code
            // 8734).
            if ((val == Decimal.MaxValue) || (val == Decimal.MinValue))
                return (char)(8734);
            else
                return val.ToString("C", culture);
        }

        public object ConvertBack(object value,
            Type targetType,
            object parameter,
            System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException("IVConverter::ConvertBack()");
        }
    }
}
