/*
 * Carries the settings of one Outlook search as plain properties with no logic of their own. Each
 * numeric bound sits beside its own Is… switch. Four more switches stand alone with no value: the
 * ATM, ITM and OTM exclusions and the earnings one.
 */
namespace ValreNex.OptionNavigator.Controllers.Outlook
{
    /// <summary>
    /// The bounds an Outlook analysis keeps spreads within; each bound applies only when its Is…
    /// switch is on. Widths count strikes; IV bounds are fractions; probabilities are percentages.
    /// </summary>
    public class OutlookFilter
    {
        public int MaxSpreadBodyWidth { get; set; }
        public int MaxWingWidth { get; set; }
        public int MaxDaysUntilExpiration { get; set; }
        public int MinDaysUntilExpiration { get; set; }
        public int MinVolume { get; set; }
        public int StrikesAroundMoney { get; set; }
        /// <summary>
        /// The only money-valued bound, kept as decimal; IsIncludeCommissions switches it on.
        /// </summary>
        public decimal Commissions { get; set; }
        public double MaxIV { get; set; }
        public double MinIV { get; set; }
        public double MaxProbabilityProfit { get; set; }
        public double MinProbabilityProfit { get; set; }
        public double MinDelta { get; set; }
        public double MinProfit { get; set; }
        public bool IsIncludeCommissions { get; set; }
        /// <summary>
        /// The three moneyness exclusions are independent switches, so any combination of them,
        /// including all three, can be set.
        /// </summary>
        public bool IsExcludeATM { get; set; }
        public bool IsExcludeITM { get; set; }
        public bool IsExcludeOTM { get; set; }
        public bool IsMaxDaysUntilExpiration { get; set; }
        /// <summary>
        /// Switches MinDaysUntilExpiration on, though its name spells the days differently from
        /// that property.
        /// </summary>
        public bool IsMinDaysTilExpiration { get; set; }
        public bool IsMaxIV { get; set; }
        public bool IsMinIV { get; set; }
        public bool IsMaxProbabilityProfit { get; set; }
        public bool IsMinProbabilityProfit { get; set; }
        public bool IsMaxSpreadBodyWidth { get; set; }
        public bool IsMaxWingWidth { get; set; }
        public bool IsMinDelta { get; set; }
        public bool IsMinProfit { get; set; }
        public bool IsMinVolume { get; set; }
        public bool IsStrikesAroundMoney { get; set; }
        public bool IsFilterEarningsBeforeExpiration { get; set; }
    }
}
