using System;

namespace ValreNex.OptionNavigator.Models.MarketClasses
{
    /// <summary>
    /// The pricing of an option: its price format and multiplier, and the smallest strike step of its chain.
    /// </summary>
    [Serializable]
    public class OptionPricingInfo : PricingInfo
    {
        public decimal MinStrikeDistance { get; set; }
    }
}
