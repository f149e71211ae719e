using System;

namespace ValreNex.OptionNavigator.Models.MarketClasses
{
    /// <summary>
    /// How a security's prices are shown and what one point of price is worth.
    /// </summary>
    [Serializable]
    public class PricingInfo
    {
        public PricingInfo()
        {
            PriceFormat = new PriceFormat();
            PriceMultiplier = 1;
        }

        public PriceFormat PriceFormat { get; set; }

        /// <summary>
        /// The value of one point of price for one contract (100 for an equity option).
        /// </summary>
        public decimal PriceMultiplier { get; set; }
    }
}
