/*
 * Shows up to six icon medallions that summarise an options strategy: experience level, volatility
 * view, market outlook, risk, reward, and whether it is a debit or a credit. SetStrategy is the
 * entry point. It empties the medallion container, then asks GetStrategyCategory to map the spread
 * type, direction and option type onto a StrategyCategory. Each field of that category becomes a
 * Grid built by GetMedallion, which holds an Image looked up in the control's own resources. The
 * mapping is a fixed table of nested switches, and any field it leaves at its zero value adds no
 * medallion. MinMedallionSpacing is read only while medallions are built, so a new value shows
 * only after the next SetStrategy call.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ValreNex.OptionNavigator.Models.MarketInterfaces;
using OptionType = ValreNex.OptionNavigator.Models.MarketInterfaces.OptionType;

namespace ValreNex.OptionNavigator.Views.MarketControls
{
    public partial class StrategyMedallionsControl : UserControl
    {
        // Constructor
        public StrategyMedallionsControl()
        {
            // The spacing is read only inside GetMedallion. The medallions built by the
            // constructor therefore get zero margins, and a spacing the host sets afterwards has
            // no effect until SetStrategy is called again.
            MinMedallionSpacing = 0;

            // Must run before SetStrategy, because the generated InitializeComponent assigns
            // d_stkMedallions from markup. The default Vertical/Buy/Call strategy below traces to
            // Novice, High volatility, Bullish, Capped risk, Uncapped reward and Debit.
            InitializeComponent();

            // add this to see plat in designer
            SetStrategy(SpreadType.Vertical, Direction.Buy, OptionType.Call);
        }

        // Properties
        public int MinMedallionSpacing { get; set; }

        // Methods
        public void SetStrategy(SpreadType spreadType, Direction direction, OptionType optionType)
        {
            // clear medallion grid
            foreach (var panel in from UIElement element in d_stkMedallions.Children 
                                  where element is Panel 
                                  select element as Panel)
                panel.Children.Clear();
            // The loop above empties every old medallion grid before the grids themselves are
            // dropped. This detaches each Image from its parent, and a WPF element may have only
            // one parent. If a resource lookup hands back the same Image instance again, adding it
            // to a new grid would fail while the old grid still held it.
            d_stkMedallions.Children.Clear();

            // The category is built fresh on every call, so nothing from the previous strategy
            // carries over. A field left at its zero value (Unknown, or Novice for Level) makes
            // the matching switch below add nothing.
            var category = GetStrategyCategory(spreadType, direction, optionType);

            // Experience medallion
            switch (category.Level)
            {
                // StrategyLevel has no Unknown member, and a new category starts at Novice. So a
                // spread type that GetStrategyCategory does not handle still gets a Novice
                // experience medallion here.
                case StrategyLevel.Novice:
                    // Column 0 places the experience medallion first. Its tooltip text is built as
                    // "Experience: Novice".
                    d_stkMedallions.Children.Add(GetMedallion(0, "Experience", "r_imgLevelBeg", "Novice"));
                    break;

                case StrategyLevel.Intermediate:
                    d_stkMedallions.Children.Add(GetMedallion(0, "Experience", "r_imgLevelMed", "Intermediate"));
                    break;

                case StrategyLevel.Advanced:
                    d_stkMedallions.Children.Add(GetMedallion(0, "Experience", "r_imgLevelAdv", "Advanced"));
                    break;
            }

            // Volatility medallion
            switch (category.Volatility)
            {
                // The labels differ from the enum names. Bearish volatility is shown as Low and
                // Bullish as High, so a bought vertical gets the tooltip "Volatility: High".
                case StrategyVolatility.Bearish:
                    d_stkMedallions.Children.Add(GetMedallion(1, "Volatility", "r_imgVolLow", "Low"));
                    break;

                case StrategyVolatility.Neutral:
                    d_stkMedallions.Children.Add(GetMedallion(1, "Volatility", "r_imgVolMed", "Neutral"));
                    break;

                case StrategyVolatility.Bullish:
                    d_stkMedallions.Children.Add(GetMedallion(1, "Volatility", "r_imgVolHigh", "High"));
                    break;
            }

            // Outlook medallion
            switch (category.Outlook)
            {
                // An Unknown outlook adds nothing, for example a Condor whose option type is
                // neither Call nor Put. The row then has one entry fewer, while the later
                // medallions still ask for their fixed columns 3 to 5.
                case StrategyOutlook.Bearish:
                    d_stkMedallions.Children.Add(GetMedallion(2, "Outlook", "r_imgBearish", "Bearish"));
                    break;

                case StrategyOutlook.Bullish:
                    d_stkMedallions.Children.Add(GetMedallion(2, "Outlook", "r_imgBullish", "Bullish"));
                    break;

                case StrategyOutlook.Neutral:
                    d_stkMedallions.Children.Add(GetMedallion(2, "Outlook", "r_imgNeutral", "Neutral"));
                    break;
            }

            // Risk medallion
            switch (category.Risk)
            {
                // Risk has only two shown outcomes. Unknown, which every handled spread type
                // overwrites when the direction is Buy or Sell, leaves the column empty.
                case StrategyRisk.Capped:
                    d_stkMedallions.Children.Add(GetMedallion(3, "Risk", "r_imgRiskCapped", "Capped"));
                    break;

                case StrategyRisk.UnCapped:
                    d_stkMedallions.Children.Add(GetMedallion(3, "Risk", "r_imgRiskUncapped", "Uncapped"));
                    break;
            }

            // Reward medallion
            switch (category.Reward)
            {
                // The reward medallion goes in column 4. It mirrors the risk switch and uses the
                // same Capped and Uncapped labels.
                case StrategyReward.Capped:
                    d_stkMedallions.Children.Add(GetMedallion(4, "Reward", "r_imgRewardCapped", "Capped"));
                    break;

                case StrategyReward.UnCapped:
                    d_stkMedallions.Children.Add(GetMedallion(4, "Reward", "r_imgRewardUncapped", "Uncapped"));
                    break;
            }

            // Return medallion
            switch (category.Return)
            {
                // Return is always filled for Buy and Sell, because GetStrategyCategory sets it
                // from direction before looking at the spread type. A direction other than those
                // two leaves it Unknown, and no Return medallion appears.
                case StrategyReturn.Credit:
                    d_stkMedallions.Children.Add(GetMedallion(5, "Return", "r_imgReturnCredit", "Credit"));
                    break;

                case StrategyReturn.Debit:
                    d_stkMedallions.Children.Add(GetMedallion(5, "Return", "r_imgReturnDebit", "Debit"));
                    break;
            }
        }

        /// <summary>
        /// Wraps one resource Image in a fresh Grid with a tooltip, a symmetric horizontal margin
        /// and a column index. Each call allocates a new Grid, but the Image comes from the
        /// resource dictionary.
        /// </summary>
        private Grid GetMedallion(int column, string category, string resource, string name)
        {
            // The margin uses integer division, so a spacing of 5 gives 2 on each side. Two
            // neighbours then sit 4 apart, and an odd spacing loses one unit. A spacing of 0 or 1
            // gives no margin.
            Grid grid = new Grid
            {
                ToolTip = category + ": " + name,
                Margin = new Thickness(MinMedallionSpacing / 2, 0, MinMedallionSpacing / 2, 0)
            };

            // Resources is this control's own dictionary, so the key must be defined on the
            // control itself. A missing key or a non-Image entry makes the as-cast produce null.
            grid.Children.Add(Resources[resource] as Image);

            // Sets the Grid.Column attached property with values 0 to 5 in a fixed order. It only
            // affects layout if the container arranges its children by that property.
            grid.SetValue(Grid.ColumnProperty, column);

            return grid;
        }

        /// <summary>
        /// Turns the three inputs into display categories through a fixed table. Return is derived
        /// from direction alone first. The spread type then selects Level, Outlook, Volatility,
        /// Risk and Reward, and some spread types also branch on direction or option type.
        /// </summary>
        private static StrategyCategory GetStrategyCategory(SpreadType spreadType, Direction direction, OptionType optionType)
        {
            // A new struct starts with every enum field at 0. That is Unknown for Risk, Reward,
            // Return, Outlook and Volatility, but Novice for Level.
            StrategyCategory category = new StrategyCategory();

            // Return (by direction)
            switch (direction)
            {
                // Buying means paying, so Debit. Selling means receiving, so Credit (next case).
                // Two spread cases below reassign Return, but always to the value already set
                // here.
                case Direction.Buy:
                    category.Return = StrategyReturn.Debit;
                    break;

                case Direction.Sell:
                    category.Return = StrategyReturn.Credit;
                    break;
            }

            // A spread type with no case here keeps the defaults. Buy then yields only Novice and
            // Debit, and the caller shows just those two medallions.
            switch (spreadType)
            {
                // The Call and Put branches assign identical values, so the option type only
                // matters if it is neither. In that case only Level, and Return from direction,
                // are set.
                case SpreadType.SyntheticStock:
                    category.Level = StrategyLevel.Advanced;

                    switch (optionType)
                    {
                        case OptionType.Call:
                            category.Outlook = StrategyOutlook.Bullish;
                            category.Volatility = StrategyVolatility.Bullish;
                            category.Risk = StrategyRisk.Capped;
                            category.Reward = StrategyReward.UnCapped;
                            break;

                        case OptionType.Put:
                            category.Outlook = StrategyOutlook.Bullish;
                            category.Volatility = StrategyVolatility.Bullish;
                            category.Risk = StrategyRisk.Capped;
                            category.Reward = StrategyReward.UnCapped;
                            break;
                    }
                    break;

                // A bought calendar gets Low volatility and a sold one High. The Risk, Reward,
                // Outlook and starting Level are shared by both directions.
                case SpreadType.CallCalendar:
                    category.Level = StrategyLevel.Intermediate;
                    category.Outlook = StrategyOutlook.Neutral;
                    category.Risk = StrategyRisk.Capped;
                    category.Reward = StrategyReward.Capped;

                    switch (direction)
                    {
                        case Direction.Buy:
                            category.Volatility = StrategyVolatility.Bearish;
                            break;

                        case Direction.Sell:
                            category.Volatility = StrategyVolatility.Bullish;
                            category.Return = StrategyReturn.Credit;
                            // Only a sold calendar depends on the option type. Anything other than
                            // Call raises Level from Intermediate to Advanced, so Sell with Put
                            // gives Advanced, Neutral outlook, High volatility, Capped/Capped and
                            // Credit.
                            if(optionType!=OptionType.Call)
                                category.Level = StrategyLevel.Advanced;
                            break;
                    }
                    break;

                // Direction does not change any field here except Return. Call maps to a Bullish
                // outlook and Put to Bearish, while the rest is fixed for both.
                case SpreadType.Condor:
                    category.Level = StrategyLevel.Advanced;
                    category.Volatility = StrategyVolatility.Neutral;
                    category.Risk = StrategyRisk.Capped;
                    category.Reward = StrategyReward.Capped;

                    switch (optionType)
                    {
                        case OptionType.Call:
                            category.Outlook = StrategyOutlook.Bullish;
                            break;

                        case OptionType.Put:
                            category.Outlook = StrategyOutlook.Bearish;
                            break;
                    }
                    break;

                // Option type is ignored. Buy gives Bullish outlook, High volatility, Capped risk
                // and Uncapped reward, and Sell gives the reverse on every field.
                case SpreadType.Butterfly:
                    category.Level = StrategyLevel.Intermediate;

                    switch (direction)
                    {
                        case Direction.Buy:
                            category.Outlook = StrategyOutlook.Bullish;
                            category.Volatility = StrategyVolatility.Bullish;
                            category.Risk = StrategyRisk.Capped;
                            category.Reward = StrategyReward.UnCapped;
                            break;

                        case Direction.Sell:
                            category.Outlook = StrategyOutlook.Bearish;
                            category.Volatility = StrategyVolatility.Bearish;
                            category.Risk = StrategyRisk.UnCapped;
                            category.Reward = StrategyReward.Capped;
                            break;
                    }
                    break;

                // Option type is ignored. Direction only changes Level and Volatility: Buy is
                // Intermediate with Low volatility, Sell is Advanced with High volatility.
                case SpreadType.CoveredCall:
                    category.Risk = StrategyRisk.Capped;
                    category.Reward = StrategyReward.Capped;

                    switch (direction)
                    {
                        case Direction.Buy:
                            category.Level = StrategyLevel.Intermediate;
                            category.Outlook = StrategyOutlook.Neutral;
                            category.Volatility = StrategyVolatility.Bearish;
                            break;

                        case Direction.Sell:
                            category.Level = StrategyLevel.Advanced;
                            category.Outlook = StrategyOutlook.Neutral;
                            category.Volatility = StrategyVolatility.Bullish;
                            break;
                    }
                    break;

                // Outlook is Neutral for both directions. Buy and Sell swap Volatility, Risk and
                // Reward and differ in Level.
                case SpreadType.CallSynthetic:
                    category.Outlook = StrategyOutlook.Neutral;

                    switch (direction)
                    {
                        case Direction.Buy:
                            category.Level = StrategyLevel.Intermediate;
                            category.Volatility = StrategyVolatility.Bullish;
                            category.Risk = StrategyRisk.Capped;
                            category.Reward = StrategyReward.UnCapped;
                            break;

                        case Direction.Sell:
                            category.Level = StrategyLevel.Advanced;
                            category.Volatility = StrategyVolatility.Bearish;
                            category.Risk = StrategyRisk.UnCapped;
                            category.Reward = StrategyReward.Capped;
                            break;
                    }
                    break;

                // Every field is set inside the direction branches. A direction other than Buy or
                // Sell leaves this spread with only the default Novice level.
                case SpreadType.PutCalendar:
                    switch (direction)
                    {
                        case Direction.Buy:
                            category.Level = StrategyLevel.Intermediate;
                            category.Outlook = StrategyOutlook.Neutral;
                            category.Volatility = StrategyVolatility.Bullish;
                            category.Risk = StrategyRisk.Capped;
                            category.Reward = StrategyReward.Capped;
                            break;

                        case Direction.Sell:
                            category.Level = StrategyLevel.Advanced;
                            category.Outlook = StrategyOutlook.Neutral;
                            category.Volatility = StrategyVolatility.Bearish;
                            category.Risk = StrategyRisk.Capped;
                            category.Reward = StrategyReward.Capped;
                            break;
                    }
                    break;

                // Level is fixed at Novice. Outlook, Risk and Reward flip with both direction and
                // option type: Buy/Call is Bullish with uncapped risk, while Sell/Call is Bearish
                // with capped risk.
                case SpreadType.PutSynthetic:
                    category.Level = StrategyLevel.Novice;

                    switch (direction)
                    {
                        case Direction.Buy:
                            switch (optionType)
                            {
                                case OptionType.Call:
                                    category.Outlook = StrategyOutlook.Bullish;
                                    category.Volatility = StrategyVolatility.Neutral;
                                    category.Risk = StrategyRisk.UnCapped;
                                    category.Reward = StrategyReward.Capped;
                                    break;

                                case OptionType.Put:
                                    category.Outlook = StrategyOutlook.Bearish;
                                    category.Volatility = StrategyVolatility.Neutral;
                                    category.Risk = StrategyRisk.UnCapped;
                                    category.Reward = StrategyReward.Capped;
                                    break;
                            }
                            break;

                        case Direction.Sell:
                            switch (optionType)
                            {
                                case OptionType.Call:
                                    category.Outlook = StrategyOutlook.Bearish;
                                    category.Volatility = StrategyVolatility.Neutral;
                                    category.Risk = StrategyRisk.Capped;
                                    category.Reward = StrategyReward.UnCapped;
                                    break;

                                case OptionType.Put:
                                    category.Outlook = StrategyOutlook.Bullish;
                                    category.Volatility = StrategyVolatility.Neutral;
                                    category.Risk = StrategyRisk.Capped;
                                    category.Reward = StrategyReward.UnCapped;
                                    break;
                            }
                            break;
                    }
                    break;

                // Option type is ignored. Buy is Bearish with Uncapped risk and Capped reward, and
                // Sell is the mirror image, with Neutral volatility for both.
                case SpreadType.Ratio:
                    category.Level = StrategyLevel.Advanced;

                    switch (direction)
                    {
                        case Direction.Buy:
                            category.Outlook = StrategyOutlook.Bearish;
                            category.Volatility = StrategyVolatility.Neutral;
                            category.Risk = StrategyRisk.UnCapped;
                            category.Reward = StrategyReward.Capped;
                            break;

                        case Direction.Sell:
                            category.Outlook = StrategyOutlook.Bullish;
                            category.Volatility = StrategyVolatility.Neutral;
                            category.Risk = StrategyRisk.Capped;
                            category.Reward = StrategyReward.UnCapped;
                            break;
                    }
                    break;

                // Risk and Reward are Capped in both directions. Buying gives High volatility at
                // Intermediate, and selling gives Low volatility at Advanced.
                case SpreadType.Straddle:
                    switch (direction)
                    {
                        case Direction.Buy:
                            category.Level = StrategyLevel.Intermediate;
                            category.Outlook = StrategyOutlook.Neutral;
                            category.Volatility = StrategyVolatility.Bullish;
                            category.Risk = StrategyRisk.Capped;
                            category.Reward = StrategyReward.Capped;
                            break;

                        case Direction.Sell:
                            category.Level = StrategyLevel.Advanced;
                            category.Outlook = StrategyOutlook.Neutral;
                            category.Volatility = StrategyVolatility.Bearish;
                            category.Risk = StrategyRisk.Capped;
                            category.Reward = StrategyReward.Capped;
                            break;
                    }
                    break;

                // The only spread besides Vertical and PutSynthetic that can produce a Novice
                // level from an explicit assignment. That happens for Buy, which is Bullish with
                // uncapped reward.
                case SpreadType.Strangle:
                    switch (direction)
                    {
                        case Direction.Buy:
                            category.Level = StrategyLevel.Novice;
                            category.Outlook = StrategyOutlook.Bullish;
                            category.Volatility = StrategyVolatility.Neutral;
                            category.Risk = StrategyRisk.Capped;
                            category.Reward = StrategyReward.UnCapped;
                            break;

                        case Direction.Sell:
                            category.Level = StrategyLevel.Intermediate;
                            category.Outlook = StrategyOutlook.Bearish;
                            category.Volatility = StrategyVolatility.Neutral;
                            category.Risk = StrategyRisk.UnCapped;
                            category.Reward = StrategyReward.Capped;
                            break;
                    }
                    break;

                // Every branch sets Advanced. A bought backspread takes its outlook from the
                // option type: Call is Bullish and Put is Bearish.
                case SpreadType.Backspreads:
                    switch (direction)
                    {
                        case Direction.Buy:
                            switch (optionType)
                            {
                                case OptionType.Call:
                                    category.Level = StrategyLevel.Advanced;
                                    category.Outlook = StrategyOutlook.Bullish;
                                    category.Volatility = StrategyVolatility.Bullish;
                                    category.Risk = StrategyRisk.Capped;
                                    category.Reward = StrategyReward.UnCapped;
                                    break;

                                case OptionType.Put:
                                    category.Level = StrategyLevel.Advanced;
                                    category.Outlook = StrategyOutlook.Bearish;
                                    category.Volatility = StrategyVolatility.Bullish;
                                    category.Risk = StrategyRisk.Capped;
                                    category.Reward = StrategyReward.UnCapped;
                                    break;
                            }
                            break;

                        // The Sell branches for Call and Put are identical. A sold backspread gets
                        // the same medallions whatever the option type.
                        case Direction.Sell:
                            switch (optionType)
                            {
                                case OptionType.Call:
                                    category.Level = StrategyLevel.Advanced;
                                    category.Outlook = StrategyOutlook.Neutral;
                                    category.Volatility = StrategyVolatility.Bearish;
                                    category.Risk = StrategyRisk.UnCapped;
                                    category.Reward = StrategyReward.Capped;
                                    break;

                                case OptionType.Put:
                                    category.Level = StrategyLevel.Advanced;
                                    category.Outlook = StrategyOutlook.Neutral;
                                    category.Volatility = StrategyVolatility.Bearish;
                                    category.Risk = StrategyRisk.UnCapped;
                                    category.Reward = StrategyReward.Capped;
                                    break;
                            }
                            break;
                    }
                    break;

                // Sell is listed before Buy, but the order of case labels does not affect the
                // result. Selling fixes Low volatility with uncapped risk, and buying fixes High
                // volatility with uncapped reward, with the outlook then following the option
                // type.
                case SpreadType.Vertical:
                    switch (direction)
                    {
                        case Direction.Sell:
                            category.Level = StrategyLevel.Intermediate;
                            category.Reward = StrategyReward.Capped;
                            category.Risk = StrategyRisk.UnCapped;
                            category.Volatility = StrategyVolatility.Bearish;

                            switch (optionType)
                            {
                                case OptionType.Call:
                                    category.Outlook = StrategyOutlook.Bearish;
                                    break;

                                case OptionType.Put:
                                    category.Outlook = StrategyOutlook.Bullish;
                                    break;
                            }
                            break;

                        case Direction.Buy:
                            category.Level = StrategyLevel.Novice;
                            category.Volatility = StrategyVolatility.Bullish;
                            category.Risk = StrategyRisk.Capped;
                            category.Reward = StrategyReward.UnCapped;

                            switch (optionType)
                            {
                                case OptionType.Call:
                                    category.Outlook = StrategyOutlook.Bullish;
                                    break;

                                case OptionType.Put:
                                    category.Outlook = StrategyOutlook.Bearish;
                                    break;
                            }
                            break;
                    }
                    break;

                // Same table as CallSynthetic. Outlook is Neutral for both directions, and the
                // direction swaps Level, Volatility, Risk and Reward.
                case SpreadType.Guts:
                    category.Outlook = StrategyOutlook.Neutral;

                    switch (direction)
                    {
                        case Direction.Buy:
                            category.Level = StrategyLevel.Intermediate;
                            category.Volatility = StrategyVolatility.Bullish;
                            category.Risk = StrategyRisk.Capped;
                            category.Reward = StrategyReward.UnCapped;
                            break;

                        case Direction.Sell:
                            category.Level = StrategyLevel.Advanced;
                            category.Volatility = StrategyVolatility.Bearish;
                            category.Risk = StrategyRisk.UnCapped;
                            category.Reward = StrategyReward.Capped;
                            break;
                    }
                    break;

                // Every inner branch reassigns Return to the value the direction switch already
                // gave it. So only Outlook really varies: Buy/Call and Sell/Put are Bullish, and
                // the other two are Bearish.
                case SpreadType.Collar:
                    category.Level = StrategyLevel.Intermediate;
                    category.Risk = StrategyRisk.Capped;
                    category.Reward = StrategyReward.Capped;
                    category.Volatility = StrategyVolatility.Neutral;

                    switch (direction)
                    {
                        case Direction.Buy:
                            switch (optionType)
                            {
                                case OptionType.Call:
                                    category.Return = StrategyReturn.Debit;
                                    category.Outlook = StrategyOutlook.Bullish;
                                    break;

                                case OptionType.Put:
                                    category.Outlook = StrategyOutlook.Bearish;
                                    category.Return = StrategyReturn.Debit;
                                    break;
                            }
                            break;

                        case Direction.Sell:
                            switch (optionType)
                            {
                                case OptionType.Call:
                                    category.Return = StrategyReturn.Credit;
                                    category.Outlook = StrategyOutlook.Bearish;
                                    break;

                                case OptionType.Put:
                                    category.Return = StrategyReturn.Credit;
                                    category.Outlook = StrategyOutlook.Bullish;
                                    break;
                            }
                            break;
                    }
                    break;
            }

            // The struct is returned by value. The caller gets its own copy, and no state is kept
            // in the control between calls.
            return category;
        }

        // Nested Types

        // track three options: Novice, Intermediate, Advanced
        private enum StrategyLevel
        {
            /// <summary>
            /// With no Unknown member, Novice is the zero value. It doubles as the default for
            /// spread types the mapping does not handle.
            /// </summary>
            Novice, 
            Intermediate, 
            Advanced
        }

        // track credit or debit. Shouldn't be used, but just in case... unknown
        private enum StrategyReturn
        {
            /// <summary>
            /// Unknown is the zero value, so a field nobody assigns is Unknown. SetStrategy has no
            /// case for it and adds no medallion.
            /// </summary>
            Unknown,
            Credit, 
            Debit,
        }

        private enum StrategyOutlook
        {
            /// <summary>
            /// The numeric order differs from StrategyVolatility, where Bearish is 1 and Bullish 3.
            /// Only the named members are compared, never the numbers.
            /// </summary>
            Unknown,
            Bullish,
            Neutral,
            Bearish
        }

        private enum StrategyVolatility
        {
            /// <summary>
            /// Bearish and Bullish here are shown as Low and High volatility by SetStrategy.
            /// </summary>
            Unknown,
            Bearish,
            Neutral,
            Bullish
        }

        private enum StrategyReward
        {
            /// <summary>
            /// Capped and UnCapped each get their own image key and label. Unknown shows no reward
            /// medallion.
            /// </summary>
            Unknown,
            Capped,
            UnCapped
        }

        private enum StrategyRisk
        {
            /// <summary>
            /// The risk values have the same shape as StrategyReward but are a separate type, so
            /// the two fields cannot be mixed up by assignment.
            /// </summary>
            Unknown,
            Capped,
            UnCapped
        }

        /// <summary>
        /// A plain value holder filled by GetStrategyCategory and read once by SetStrategy. Its
        /// zero state means Unknown for every field except Level, which starts at Novice.
        /// </summary>
        private struct StrategyCategory
        {
            public StrategyRisk Risk;
            public StrategyReward Reward;
            public StrategyReturn Return;
            public StrategyLevel Level;
            public StrategyOutlook Outlook;
            public StrategyVolatility Volatility;
        }
    }
}
