/*
 * The constructor passes each of the nine outlook/IV cells' candidates to Keep with the one filter
 * it was given. The lists are therefore fixed once the container is built, and a changed filter
 * needs a new container. All instances share the sixteen static records, and a record that sits in
 * several cells is the same object in each list. A null filter throws inside the constructor.
 */
using System.Collections.Generic;
using System.Linq;
using ValreNex.OptionNavigator.Models.MarketInterfaces;

namespace ValreNex.OptionNavigator.Controllers.Outlook
{
    /// <summary>
    /// The Outlook matrix: the strategies that suit each market outlook (bullish, neutral,
    /// bearish) at each level of implied volatility (high, neutral, low), narrowed by a strategy
    /// filter (the level and those below it, capped or uncapped reward and risk, credit or debit).
    /// </summary>
    public class WizardFilterDataContainer
    {
        /// <summary>
        /// Reward is marked uncapped, so a CappedOnly reward filter drops Long Call and
        /// UnCappedOnly keeps it; Long Put, by contrast, is marked capped.
        /// </summary>
        private static readonly WizardFilterData LongCall = new WizardFilterData("Long Call", 1, SpreadType.Single, Direction.Buy, OptionType.Call, StrategyLevel.Beginner, false, true, false);
        private static readonly WizardFilterData LongPut = new WizardFilterData("Long Put", 1, SpreadType.Single, Direction.Buy, OptionType.Put, StrategyLevel.Beginner, true, true, false);
        /// <summary>
        /// The short singles, straddle and strangle are the only four records with uncapped risk,
        /// and all four are Advanced. So a lower level, or a CappedOnly risk filter, removes every
        /// one of them.
        /// </summary>
        private static readonly WizardFilterData ShortCall = new WizardFilterData("Short Call", 1, SpreadType.Single, Direction.Sell, OptionType.Call, StrategyLevel.Advanced, true, false, true);
        private static readonly WizardFilterData ShortPut = new WizardFilterData("Short Put", 1, SpreadType.Single, Direction.Sell, OptionType.Put, StrategyLevel.Advanced, true, false, true);
        private static readonly WizardFilterData BullCall = new WizardFilterData("Bull Call Spread", 2, SpreadType.Vertical, Direction.Buy, OptionType.Call, StrategyLevel.Beginner, true, true, false);
        /// <summary>
        /// Sell marks the reverse of the put vertical's usual form (Bear Put, which is Buy), which
        /// is why this one opens for a credit.
        /// </summary>
        private static readonly WizardFilterData BullPut = new WizardFilterData("Bull Put Spread", 2, SpreadType.Vertical, Direction.Sell, OptionType.Put, StrategyLevel.Beginner, true, true, true);
        private static readonly WizardFilterData BearPut = new WizardFilterData("Bear Put Spread", 2, SpreadType.Vertical, Direction.Buy, OptionType.Put, StrategyLevel.Beginner, true, true, false);
        private static readonly WizardFilterData BearCall = new WizardFilterData("Bear Call Spread", 2, SpreadType.Vertical, Direction.Sell, OptionType.Call, StrategyLevel.Beginner, true, true, true);
        /// <summary>
        /// OptionType.Call is carried here, but per WizardFilterData.OptionType it has meaning only
        /// for singles, verticals, butterflies and calendars.
        /// </summary>
        private static readonly WizardFilterData LongStraddle = new WizardFilterData("Long Straddle", 2, SpreadType.Straddle, Direction.Buy, OptionType.Call, StrategyLevel.IntermeDiate, false, true, false);
        private static readonly WizardFilterData LongStrangle = new WizardFilterData("Long Strangle", 2, SpreadType.Strangle, Direction.Buy, OptionType.Call, StrategyLevel.IntermeDiate, false, true, false);
        private static readonly WizardFilterData ShortStraddle = new WizardFilterData("Short Straddle", 2, SpreadType.Straddle, Direction.Sell, OptionType.Call, StrategyLevel.Advanced, true, false, true);
        private static readonly WizardFilterData ShortStrangle = new WizardFilterData("Short Strangle", 2, SpreadType.Strangle, Direction.Sell, OptionType.Call, StrategyLevel.Advanced, true, false, true);
        /// <summary>
        /// Buy is the usual form as SpreadFactory builds it, not the cash flow: both iron spreads
        /// still count as credit strategies.
        /// </summary>
        private static readonly WizardFilterData IronCondor = new WizardFilterData("Iron Condor", 4, SpreadType.IronCondor, Direction.Buy, OptionType.Call, StrategyLevel.IntermeDiate, true, true, true);
        private static readonly WizardFilterData IronButterfly = new WizardFilterData("Iron Butterfly", 4, SpreadType.IronButterfly, Direction.Buy, OptionType.Call, StrategyLevel.IntermeDiate, true, true, true);
        private static readonly WizardFilterData CallButterfly = new WizardFilterData("Long Call Butterfly", 4, SpreadType.Butterfly, Direction.Buy, OptionType.Call, StrategyLevel.IntermeDiate, true, true, false);
        private static readonly WizardFilterData CallCalendar = new WizardFilterData("Long Call Calendar", 2, SpreadType.Calendar, Direction.Buy, OptionType.Call, StrategyLevel.Advanced, true, true, false);

        public WizardFilterDataContainer(StrategyFilter filter)
        {
            // Each cell lists its candidates in display order, and Keep preserves that order. It
            // can return an empty list: CreditOnly leaves BullishLowIV with nothing, because Long
            // Call and Bull Call are both debits.
            BullishHighIV = Keep(filter, ShortPut, BullPut);
            BullishNeutralIV = Keep(filter, BullCall, BullPut, LongCall);
            BullishLowIV = Keep(filter, LongCall, BullCall);
            BearishHighIV = Keep(filter, ShortCall, BearCall);
            BearishNeutralIV = Keep(filter, BearPut, BearCall, LongPut);
            BearishLowIV = Keep(filter, LongPut, BearPut);
            NeutralHighIV = Keep(filter, IronCondor, IronButterfly, ShortStraddle, ShortStrangle);
            NeutralNeutralIV = Keep(filter, IronCondor, CallButterfly);
            NeutralLowIV = Keep(filter, CallButterfly, CallCalendar, LongStraddle, LongStrangle);
        }

        public List<WizardFilterData> BullishHighIV { get; private set; }
        public List<WizardFilterData> BullishNeutralIV { get; private set; }
        public List<WizardFilterData> BullishLowIV { get; private set; }
        public List<WizardFilterData> BearishHighIV { get; private set; }
        public List<WizardFilterData> BearishNeutralIV { get; private set; }
        public List<WizardFilterData> BearishLowIV { get; private set; }
        public List<WizardFilterData> NeutralHighIV { get; private set; }
        public List<WizardFilterData> NeutralNeutralIV { get; private set; }
        public List<WizardFilterData> NeutralLowIV { get; private set; }

        private static List<WizardFilterData> Keep(StrategyFilter filter, params WizardFilterData[] strategies)
        {
            // The level test passes when the record is at or below the filter's level, by enum
            // order Beginner < IntermeDiate < Advanced. Each of the other three tests passes
            // outright on its Both value. Otherwise the record's flag must equal whether the
            // capped or credit value was asked for, so UnCappedOnly keeps records whose flag is
            // false. Example: IntermeDiate with risk CappedOnly turns NeutralHighIV's four
            // candidates into Iron Condor and Iron Butterfly, since the short straddle and
            // strangle fail on level.
            return strategies.Where(s => s.Level <= filter.LevelFilter
                && (filter.RewardFilter == RewardCriteria.BothCapped || s.IsRewardCapped == (filter.RewardFilter == RewardCriteria.CappedOnly))
                && (filter.RiskFilter == RiskCriteria.BothCapped || s.IsRiskCapped == (filter.RiskFilter == RiskCriteria.CappedOnly))
                && (filter.ReturnFilter == ReturnCriteria.BothCreditAndDebit || s.IsCredit == (filter.ReturnFilter == ReturnCriteria.CreditOnly))).ToList();
        }
    }
}
