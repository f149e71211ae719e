using System;
using ValreNex.Utility.InstrumentLib.Pricing;

namespace ValreNex.Utility.InstrumentLib.Options
{
    /// <summary>
    /// An options product's exercise style and underlying style, written "American;Future".
    /// </summary>
    public class OptionAttributes
    {
        public OptionStyles Style { get; set; }
        public OptionUnderlyingStyles UnderlyingStyle { get; set; }

        /// <summary>
        /// A pricing calculator for options of these attributes.
        /// </summary>
        public OptionPricing Pricing
        {
            get { return new OptionPricing(UnderlyingStyle); }
        }

        /// <summary>
        /// Reads the attributes from their text; the underlying style must be one of those allowed.
        /// </summary>
        public static OptionAttributes Parse(OptionUnderlyingStyles allowed, string text)
        {
            string[] parts = text.Split(';');
            OptionAttributes attributes = new OptionAttributes
            {
                Style = (OptionStyles)Enum.Parse(typeof(OptionStyles), parts[0], true),
                UnderlyingStyle = (OptionUnderlyingStyles)Enum.Parse(typeof(OptionUnderlyingStyles), parts[1], true)
            };
            if ((attributes.UnderlyingStyle & allowed) != attributes.UnderlyingStyle)
            {
                throw new ArgumentException("Underlying style not allowed: " + text);
            }
            return attributes;
        }

        public override string ToString()
        {
            return Style + ";" + UnderlyingStyle;
        }
    }
}
