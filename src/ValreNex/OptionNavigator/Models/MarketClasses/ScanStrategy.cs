using System;
using ValreNex.OptionNavigator.Models.MarketInterfaces;

namespace ValreNex.OptionNavigator.Models.MarketClasses
{
    /// <summary>
    /// The strategy a scan looks for: its kind, side and option type, the moneyness valuations,
    /// the strike widths and how many expirations apart its legs may be.
    /// </summary>
    [Serializable]
    public class ScanStrategy
    {
        public ScanStrategy()
        {
            SpreadType = SpreadType.Single;
        }

        public SpreadType SpreadType { get; set; }
        public OptionType OptionType { get; set; }
        public Direction Direction { get; set; }
        public decimal HighValuation { get; set; }
        public decimal LowValuation { get; set; }
        public decimal LeftWidth { get; set; }
        public decimal MidWidth { get; set; }
        public decimal RightWidth { get; set; }
        public decimal DefaultIncrement { get; set; }
        public int ExpirationSpan { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool IsChanged { get; set; }
    }
}
