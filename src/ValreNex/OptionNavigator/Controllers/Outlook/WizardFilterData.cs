using ValreNex.OptionNavigator.Models.MarketInterfaces;

namespace ValreNex.OptionNavigator.Controllers.Outlook
{
    /// <summary>
    /// A strategy of the Outlook matrix: how it is built (spread type, the usual form or its
    /// reverse, calls or puts), the level it asks for, whether its reward and risk are capped and
    /// whether it opens for a credit. Two are the same strategy when their descriptions are.
    /// </summary>
    public class WizardFilterData
    {
        public WizardFilterData(string description, int numberLegs, SpreadType spreadType, Direction direction, OptionType optionType,
            StrategyLevel level, bool isRewardCapped, bool isRiskCapped, bool isCredit)
        {
            Description = description;
            NumberLegs = numberLegs;
            SpreadType = spreadType;
            Direction = direction;
            OptionType = optionType;
            Level = level;
            IsRewardCapped = isRewardCapped;
            IsRiskCapped = isRiskCapped;
            IsCredit = isCredit;
        }

        public string Description { get; private set; }
        public int NumberLegs { get; private set; }
        public SpreadType SpreadType { get; private set; }

        /// <summary>
        /// Buy for the strategy's usual form (as SpreadFactory builds it), Sell for its reverse.
        /// </summary>
        public Direction Direction { get; private set; }

        /// <summary>
        /// The options of a single, vertical, butterfly or calendar.
        /// </summary>
        public OptionType OptionType { get; private set; }

        public StrategyLevel Level { get; private set; }
        public bool IsRewardCapped { get; private set; }
        public bool IsRiskCapped { get; private set; }
        public bool IsCredit { get; private set; }

        public override bool Equals(object obj)
        {
            WizardFilterData other = obj as WizardFilterData;
            return other != null && other.Description == Description;
        }

        public override int GetHashCode()
        {
            return Description.GetHashCode();
        }
    }
}
