using System;
using System.Windows;
using System.Windows.Data;
using ValreNex.OptionNavigator.CoreResources;
using ValreNex.OptionNavigator.Models.MarketInterfaces;

namespace ValreNex.OptionNavigator.Views.MarketControls.SpreadOrderControl.Models
{
    /// <summary>
    /// Converts a Directon to a string and back.
    /// </summary>
    class DirectionConverter : IValueConverter
    {
        #region IValueConverter Members

        /// <summary>
        /// Converts an enum to a string.
        /// </summary>
        /// <param name="value">An Enum Direction to convert.</param>
        /// <returns>Returns the Enum as a string.</returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A null or non-Direction value throws here, so bind this converter only to non-null
            // Direction sources.
            Direction direction = (Direction)value;
            return direction.ConvertToString();
        }

        /// <summary>
        /// Converts a string back to a Direction.
        /// </summary>
        /// <param name="value">The string to convert.</param>
        /// <param name="targetType">The target type, which must be Direction.</param>
        /// <param name="parameter">Not used.</param>
        /// <param name="culture">Not used.</param>
        /// <returns>Returns the string as a Direction.</returns>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Only Direction is a valid target; other target types fail loudly rather than
            // returning a wrong enum.
            if (targetType != typeof(Direction))
            {
                throw new InvalidOperationException("The target must be a Direction type.");
            }
            // A null value passes the cast and goes to ConvertToEnum as null.
            return ((string)value).ConvertToEnum<Direction>();
        }

        #endregion
    }
}
