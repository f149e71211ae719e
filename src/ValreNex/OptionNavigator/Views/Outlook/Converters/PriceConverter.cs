/*
 * Value converters that turn numbers into display text for the outlook views: currency for prices,
 * a fixed four-decimal column for maximum risk with tiny magnitudes shown as "0", and a percentage
 * for implied volatility read from an IVData item. Only the price converter converts back; the
 * other two throw from ConvertBack, so they suit one-way bindings.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows;
using ValreNex.OptionNavigator.Controllers.Outlook;
namespace ValreNex.OptionNavigator.Views.Outlook.Converters
{
    [ValueConversion(typeof(decimal), typeof(string))]
    public class PriceConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Formats with the currency pattern of the binding culture, so 1234.5 under en-US
            // becomes "$1,234.50"; a value that is not a boxed decimal throws on the unbox.
            return ((decimal)value).ToString("C", culture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string _value = value.ToString();
            decimal _result;

            // NumberStyles.Any accepts currency symbols and group separators, so text produced by
            // Convert parses back; when parsing fails the original value is returned unchanged.
            if (decimal.TryParse(_value, System.Globalization.NumberStyles.Any, culture, out _result))
                return _result;

            return value;
        }
    }


    [ValueConversion(typeof(double), typeof(string))]
    public class EPMaxRiskConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            decimal temp;
            if (!decimal.TryParse(value.ToString(), out temp))
                temp = new decimal(0, 0, 0, false, 1);

            // The threshold is 5 with scale 5, that is 0.00005, so any value that would round to
            // 0.0000 at four places shows as a bare "0".
            if (Math.Abs(temp) < new decimal(5, 0, 0, false, 5))
                return "0";

            // Right-aligned in 9 characters with four decimals, so 1.23456 becomes "   1.2346".
            return string.Format("{0,9:####0.0000}", temp);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException("IVConverter::ConvertBack()");
        }
    }


    [ValueConversion(typeof(decimal), typeof(string))]
    public class IVConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            IVData _value = (IVData)value;
          
            if (_value.IsIVValue)
            {
                double ivValue = _value.IVValue;
                // The % specifier multiplies by 100, so 0.2534 becomes "  25.34%", padded to 8
                // characters.
                string formattedValue = String.Format("{0,8:###0.00%}", ivValue);
                return formattedValue;
            }
                

            return "No Data";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException("IVConverter::ConvertBack()");
        }
    }
}
