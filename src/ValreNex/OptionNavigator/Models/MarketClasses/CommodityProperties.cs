using System;

namespace ValreNex.OptionNavigator.Models.MarketClasses
{
    /// <summary>
    /// The properties of a futures product's commodity, as the Options Server sends them.
    /// </summary>
    [Serializable]
    public class CommodityProperties
    {
    }
}
