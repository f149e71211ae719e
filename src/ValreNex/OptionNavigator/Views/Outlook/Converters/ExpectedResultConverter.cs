/*
 * Formats an ExpectedResultData for display. When IsExpectedResultValue is set, the value is shown
 * as currency in the binding culture; otherwise the text "No Data" is shown. Conversion back is
 * not supported.
 */
using System;
using System.Windows.Data;
using System.Windows;
using ValreNex.OptionNavigator.Controllers.Outlook;

namespace ValreNex.OptionNavigator.Views.Outlook.Converters
{
    [ValueConversion(typeof(decimal), typeof(string))]
    public class ExpectedResultConverter : IValueConverter
    {
        public object Convert(object value, Type targetType,
             object parameter, System.Globalization.CultureInfo culture)
        {
            // The bound value is cast to ExpectedResultData, whatever the attribute declares, so
            // any other type throws InvalidCastException.
            ExpectedResultData erd = (ExpectedResultData)value;
            if (erd.IsExpectedResultValue)
                return erd.ExpectedResultValue.ToString("C", culture);
            else
                return "No Data";
        }

        public object ConvertBack(object value, Type targetType,
            object parameter, System.Globalization.CultureInfo culture)
        {
            // Always throws, so the binding must be one-way.
            throw new NotImplementedException("ExpectedResultConverter::ConvertBack()");
        }
    }
}
