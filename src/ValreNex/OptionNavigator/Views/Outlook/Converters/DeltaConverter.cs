/*
 * Turns a double delta into display text, with "No Data" for values outside the finite range
 * between Double.MinValue and Double.MaxValue.
 */
namespace ValreNex.OptionNavigator.Views.Outlook.Converters
{
    using System;
    using System.Windows.Data;

    [ValueConversion(typeof(double), typeof(string))]
    public class DeltaConverter : IValueConverter
    {
        public object Convert(object value,
            Type targetType,
            object parameter,
            System.Globalization.CultureInfo culture)
        {
            double val = (double)value;
            string retString = "No Data";
            // Infinities and NaN fail this test and show "No Data", as do the two extreme values
            // themselves.
            if ((val > Double.MinValue) && (val < Double.MaxValue)) // No Data 
            {
                // The "#" before the point drops a leading zero, so 0.5 shows ".50", -0.25 shows
                // "-.25" and 0 shows ".00".
                retString = string.Format("{0:#.00}", val);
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
