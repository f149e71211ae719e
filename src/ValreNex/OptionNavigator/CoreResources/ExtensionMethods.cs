using System;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;

namespace ValreNex.OptionNavigator.CoreResources
{
    /// <summary>
    /// Parsing and display helpers on strings, numbers and enums.
    /// </summary>
    public static class ExtensionMethods
    {
        /// <summary>
        /// The display text of an enum value: its Description where it has one, else its name.
        /// </summary>
        public static string ConvertToString(this Enum value)
        {
            FieldInfo field = value.GetType().GetField(value.ToString());
            DescriptionAttribute description = field == null ? null : (DescriptionAttribute)Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute));
            return description != null ? description.Description : value.ToString();
        }

        /// <summary>
        /// The enum value whose name or display text is the given text, in any case.
        /// </summary>
        public static T ConvertToEnum<T>(this string text)
        {
            text = text.Trim();
            foreach (Enum value in Enum.GetValues(typeof(T)))
            {
                if (string.Equals(value.ConvertToString(), text, StringComparison.OrdinalIgnoreCase))
                {
                    return (T)(object)value;
                }
            }
            return (T)Enum.Parse(typeof(T), text.Replace(" ", ""), true);
        }

        public static int ToInteger(this string text, bool safe = false, int defaultValue = 0)
        {
            if (!safe)
            {
                return int.Parse(text);
            }
            int value;
            return int.TryParse(text, out value) ? value : defaultValue;
        }

        public static double ToDouble(this string text)
        {
            return double.Parse(text);
        }

        public static double SafeParseDouble(this string text, double defaultValue)
        {
            double value;
            return double.TryParse(text, out value) ? value : defaultValue;
        }

        /// <summary>
        /// The text as a decimal, rounded to the given decimals unless they are negative; the default
        /// where the text is no number.
        /// </summary>
        public static decimal SafeParseDecimal(this string text, decimal defaultValue = 0, int decimals = -1, NumberStyles styles = NumberStyles.Number, IFormatProvider provider = null)
        {
            decimal value;
            if (!decimal.TryParse(text, styles, provider ?? CultureInfo.CurrentCulture, out value))
            {
                return defaultValue;
            }
            return decimals < 0 ? value : Math.Round(value, decimals);
        }

        /// <summary>
        /// How many decimals the value needs, at most maxDigits.
        /// </summary>
        public static int GetSignificantDigit(this decimal value, int maxDigits = 4)
        {
            int digits = 0;
            while (digits < maxDigits && decimal.Round(value, digits) != value)
            {
                digits++;
            }
            return digits;
        }

        public static int GetSignificantDigit(this double value, int maxDigits = 4)
        {
            return ((decimal)value).GetSignificantDigit(maxDigits);
        }

        /// <summary>
        /// The value with the decimals it needs, at most maxDigits.
        /// </summary>
        public static string ToSignificantString(this decimal value, int maxDigits)
        {
            return value.ToString("F" + value.GetSignificantDigit(maxDigits));
        }
    }
}
