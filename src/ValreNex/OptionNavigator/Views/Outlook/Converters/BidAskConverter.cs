/*
 * Turns a decimal bid or ask price into display text, showing "No Data" for zero and otherwise a
 * two-decimal number right-aligned in an eight-character field.
 */
namespace ValreNex.OptionNavigator.Views.Outlook.Converters
{
    using System;
    using System.Windows.Data;

    [ValueConversion(typeof(decimal), typeof(string))]
    public class BidAskConverter : IValueConverter
    {
        public object Convert(object value,
            Type targetType,
            object parameter,
            System.Globalization.CultureInfo culture)
        {
            // Unboxing needs a boxed decimal; null or any other type throws here.
            decimal val = (decimal)value;
            string retString = "No Data";
            if (val != 0) // No Data 
            {
                // Uses the current culture, not the culture argument; for example 12.5 becomes "
                // 12.50".
                retString = string.Format("{0,8:###0.00}", val);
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
