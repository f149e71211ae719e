/*
 * Three one-way WPF value converters that turn bound values into display strings. The first
 * formats a decimal, or a string that parses as one, through ExtensionMethods.ToSignificantString
 * with an argument of 4. The second swaps the exact text "999999999" for "Infinity". The third
 * shows a decimal as currency unless its magnitude passes 100,000,000, when it shows "∞". Each
 * ConvertBack returns an empty string, so these converters fit only bindings that never write
 * back.
 */
using System;
using System.Windows.Data;
using ValreNex.OptionNavigator.CoreResources;

namespace ValreNex.OptionNavigator.Views.Scanner.Models
{
    class ConvertToSignificantString : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameer, System.Globalization.CultureInfo culture)
        {
            string retValue = "";
            // Any target type other than string gives the empty string, as does a value that is
            // neither a decimal nor a parseable string.
            if (targetType == typeof(string))
            {
                if (value is decimal)
                {
                    decimal convertValue = (decimal)value;
                    retValue = ExtensionMethods.ToSignificantString(convertValue, 4);
                }
                else if (value is string)
                {
                    decimal convertValue = 0;
                    // TryParse reads the text with the current culture; unparseable text such as
                    // "abc" leaves retValue empty rather than throwing.
                    if(decimal.TryParse(value as string, out convertValue))
                    {
                        retValue = ExtensionMethods.ToSignificantString(convertValue, 4);
                    }
                }
            }
            return retValue;
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
             return "";   
        }
    }  // /class ConvertToSignificantString


    class ConvertNinesToInfinity : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameer, System.Globalization.CultureInfo culture)
        {
            string retValue = "";
            if (targetType == typeof(string))
            {
                retValue = (string)value;
                // Only that exact text is replaced, so "999999999.0" passes through unchanged, and
                // a null value comes back as null.
                if (retValue == "999999999")
                    retValue = "Infinity";
                
            }
            return retValue;
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
             return "";   
        }
    }  // /class ConvertNinesToInfinity

    class ConvertDecimalToInfinity : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameer, System.Globalization.CultureInfo culture)
        {

            decimal convertValue = (decimal)value;
            string retValue = convertValue.ToString("C");

            // Large positive and large negative values both map to the same "∞" symbol; the bounds
            // are exclusive, so 100000000 still prints as currency while 100000001 prints "∞".
            if (convertValue > 100000000)
                retValue = "∞";
            else if (convertValue < -100000000)
                retValue = "∞";

            return retValue;
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return "";
        }
    }  // /class ConvertDecimalToInfinity
}
