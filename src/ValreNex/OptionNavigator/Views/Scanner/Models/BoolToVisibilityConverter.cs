using System;
using System.Windows;
using System.Windows.Data;

namespace ValreNex.OptionNavigator.Views.Scanner.Models
{
    /// <summary>Converts a Boolean to a [System.Windows.Visibility] enumeration type value, and vice versa.</summary>
    public class BoolToVisibilityConverter : IValueConverter
    {
        /// <summary>Converts Boolean to a Visibility type, where TRUE = Visibility == VISIBLE and FALSE = Visibility == HIDDEN</summary>
        /// <param name="value">Object to convert</param>
        /// <param name="targetType">Should be == typeof(Visibility)</param>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Hidden is the fallback for any target other than Visibility and for a null or
            // non-bool value, so the element still takes up layout space.
            Visibility returnVisibility = Visibility.Hidden;

            if (targetType.Equals(typeof(Visibility)))
            {
                if (value is bool)
                {
                    // False maps to Hidden, not Collapsed, so the element keeps its layout slot
                    // while invisible.
                    returnVisibility = ((bool)value) ? Visibility.Visible : Visibility.Hidden;
                }

            }
            return returnVisibility;
        }
        /// <summary>If target == BOOL and value == Visibility, then bool= (Visibility == VISIBLE)</summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            bool returnBool = false;

            // Only a bool target with a Visibility value yields true; Collapsed, Hidden and every
            // other input come back as false.
            if ((targetType.Equals(typeof(bool))) && (value is Visibility))
            {
                returnBool = ((Visibility)value == Visibility.Visible);
            }
            return returnBool;
        }
    }  // /class BoolToVisibilityConverter
}  // /namespace ValreNex.OptionNavigator.Views.Scanner.Models
