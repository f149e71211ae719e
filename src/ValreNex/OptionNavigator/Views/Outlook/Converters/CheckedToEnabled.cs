/*
 * Converts a nullable checkbox state to a plain bool. A null value gives false, and a bool is
 * passed through unchanged. ConvertBack always yields null.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace ValreNex.OptionNavigator.Views.Outlook.Converters
{
    [ValueConversion(typeof(Nullable<bool>), typeof(bool))]
    internal class CheckedToEnabled : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            bool retVal;

            // A null value counts as unchecked. Any other value that is not a bool throws
            // InvalidCastException at the unboxing cast.
            if (value == null)
                retVal = false;
            else
                retVal = (bool)value;

            return retVal;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }

        #endregion
    }
}
