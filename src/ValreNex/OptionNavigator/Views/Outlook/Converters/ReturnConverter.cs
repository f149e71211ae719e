/*
 * Turns a decimal projected return into a percentage string, or "No Data" when the return is
 * exactly zero.
 */
namespace ValreNex.OptionNavigator.Views.Outlook.Converters
{
    using System;
    using System.Windows.Data;

    [ValueConversion(typeof(decimal), typeof(string))]
    public class ReturnConverter : IValueConverter
    {
        public object Convert(object value,
            Type targetType,
            object parameter,
            System.Globalization.CultureInfo culture)
        {
            // Throws unless the value is a boxed decimal.
            decimal projectedReturn = (decimal)value;
            string retString = "No Data";
            if (projectedReturn != 0) // No Data 
            {
                // The "%" specifier multiplies by 100, so 0.125 becomes "  12.50%" padded to eight
                // characters.
                retString = string.Format("{0,8:###0.00%}", projectedReturn);
            }
            return retString;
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
