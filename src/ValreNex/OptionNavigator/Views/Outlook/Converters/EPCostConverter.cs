/*
 * Formats a cost as a four-decimal figure in a nine-character field, or as a single character when
 * the value is at either decimal extreme.
 */
namespace ValreNex.OptionNavigator.Views.Outlook.Converters
{
    using System;
    using System.Windows.Data;
    using System.Windows;

    [ValueConversion(typeof(double), typeof(string))]
    public class EPCostConverter : IValueConverter
    {
        public object Convert(object value,
            Type targetType,
            object parameter,
            System.Globalization.CultureInfo culture)
        {
            decimal val;
            // Any value whose text does not parse as a decimal in the current culture is shown as
            // zero, "   0.0000".
            if (!(decimal.TryParse(value.ToString(), out val))) val = 0;
            // The extreme case returns a char (code 8734), not a string.
            if ((val == Decimal.MaxValue) || (val == Decimal.MinValue))
                return (char)(8734);
            else
                return string.Format("{0,9:####0.0000}", val);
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
