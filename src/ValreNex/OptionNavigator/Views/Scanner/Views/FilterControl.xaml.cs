/*
 * Edits a Filter's minimum, maximum and direction through two spinners and a bounds combo box.
 * Assigning Filter runs UpdateView, which loads the spinners from the filter and picks the combo
 * index, spinner visibility and column widths for its direction. Picking a combo entry resets the
 * filter to the default bounds captured in the parameterized constructor, sets the new direction,
 * opens the unused side and refreshes the view. Spinner edits are written straight back into the
 * held filter. Two static helpers map between display names and FilterType values.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

using ValreNex.OptionNavigator.CoreResources;
using ValreNex.OptionNavigator.Models.MarketClasses;

using ValreNex.OptionNavigator.Models.DataProvider;
using ValreNex.OptionNavigator.Models.MarketInterfaces;
using ValreNex.OptionNavigator.Controllers.DataProvider;
using ValreNex.OptionNavigator.Controllers.ClientControllers;

using ValreNex.OptionNavigator.Views.GenericControls;
using ValreNex.OptionNavigator.Views.MarketControls;
using ValreNex.OptionNavigator.Views.OrderControls;
using FilterType = ValreNex.OptionNavigator.Server.Common.FilterType;


namespace ValreNex.OptionNavigator.Views.Scanner.Views
{
    /// <summary>
    /// A UI interface to edit the bounds of a Filter.
    /// </summary>
    public partial class FilterControl : UserControl
    {
        #region Member Variables //////////////////////////////////////////////
        //----------------------------------------------------------------------

        private Filter m_filter = new Filter(default(FilterType), -0, 100); //default filter with some arbitrary bounds
        /// <summary>
        /// Bounds restored each time the combo selection changes. With the parameterless
        /// constructor they stay 0 and 1, so picking a combo entry resets the filter to 0..1 rather
        /// than to its own bounds.
        /// </summary>
        private decimal m_dcDefaultMaximum = 1;
        private decimal m_dcDefaultMinimum;

        #endregion Member Variables //////////////////////////////////////////
        #region Constructor //////////////////////////////////////////////////
        //----------------------------------------------------------------------
        public FilterControl()
        {
            // Creates the named spinners, combo and grid. The parameterized constructor chains
            // here first, so those elements exist before its body touches them.
            InitializeComponent();
        }

        /// <summary>
        /// parameterized constructor
        /// </summary>
        public FilterControl(Filter filter, decimal increment = 1.0M, int decimalPlaces = 2)
            : this()
        {
            // Spinner formatting is set before Filter is assigned, so the values UpdateView loads
            // go into spinners that are already configured.
            d_spnLeft.DecimalPlaces = decimalPlaces;
            d_spnRight.DecimalPlaces = decimalPlaces;

            // Goes through the property, not the field, so UpdateView loads the new bounds into
            // the spinners and sets the combo for the filter's direction.
            Filter = filter;
            // The incoming bounds become the defaults that d_cboBounds_SelectionChanged restores.
            // For example, a filter of 5..30 makes every later combo change start again from
            // 5..30.
            m_dcDefaultMaximum = filter.Maximum;
            m_dcDefaultMinimum = filter.Minimum;

            d_spnLeft.Increment = increment;
            d_spnRight.Increment = increment;
        }

        #endregion Constructor //////////////////////////////////////////////
        #region Properties ///////////////////////////////////////////////////
        //----------------------------------------------------------------------
        public Filter Filter
        {
            get { return m_filter; }
            set
            {
                m_filter = value;

                // Only the view is refreshed here. The default bounds are not recaptured, so a
                // filter assigned later still resets to the constructor's defaults when the combo
                // changes.
                UpdateView();
            }
        }

        //----------------------------------------------------------------------
        //used to change a string into the FilterType
        public static FilterType ConvertToFilterType(string filterName)
        {
            // Kept only if the default branch's conversion returns this value. Every listed case
            // overwrites it.
            FilterType filterType = default(FilterType);

            // Matches are exact and case-sensitive on the display strings, which are the same
            // texts ConvertToFilterName returns. For example, "Bid Price" gives
            // FilterType.OptionBid, and that value converts back to "Bid Price".
            switch (filterName)
            {
                case "Days to Expiration":
                    filterType   = FilterType.Expiration;
                    break;

                case "Days to Next Earnings":
                    filterType   = FilterType.DaysToEarnings;
                    break;

                case "Days - Short Term":
                    filterType   = FilterType.ExpirationShort;
                    break;

                case "Days - Long Term":
                    filterType   = FilterType.ExpirationLong;
                    break;

                case "Trade Cost":
                    filterType   = FilterType.TradeCost;
                    break;

                case "Trade Risk":
                    filterType   = FilterType.TradeRisk;
                    break;

                case "Trade Maximum Reward":
                    filterType   = FilterType.TradeMaxReward;
                    break;

                case "Risk to Reward Ratio":
                    filterType   = FilterType.TradeRiskRewardRatio;
                    break;

                case "Bid Price":
                    filterType   = FilterType.OptionBid;
                    break;

                case "Ask Price":
                    filterType   = FilterType.OptionAsk;
                    break;

                case "Number of Std. Deviations":
                    filterType = FilterType.StandardDeviation;
                    break;

                case "Probability Of Profit":
                    filterType = FilterType.ProbabilityProfit;
                    break;

                case "Historic Volatility":
                    filterType = FilterType.HistoricalVolatility;
                    break;

                case "Volume":
                    filterType = FilterType.LiquidVolume;
                    break;

                case "Open Interest":
                    filterType = FilterType.LiquidOpenInterest;
                    break;

                default:
                    // Names outside the readable table go through ConvertToEnum, so an enum member
                    // name such as "TradeCost" also converts.
                    filterType   = filterName.ConvertToEnum<FilterType>();
                    break;
            }

            return filterType;
        }

        //----------------------------------------------------------------------
        public static string ConvertToFilterName(FilterType filterType)
        {
            // Every branch below assigns strName, including the default branch, so this initial
            // text is never returned as it stands.
            string strName = "Unknown";

            switch (filterType)
            {
                // The reverse of the ConvertToFilterType table. FilterType.DaysToEarnings has no
                // case here, so it takes the default branch and gets its ConvertToString text, not
                // "Days to Next Earnings".
                case FilterType.Expiration:                strName = "Days to Expiration";           break;
                case FilterType.ExpirationShort:     strName = "Days - Short Term";            break;
                case FilterType.ExpirationLong:      strName = "Days - Long Term";             break;
                case FilterType.TradeCost:                        strName = "Trade Cost";                   break;
                case FilterType.TradeRisk:                        strName = "Trade Risk";                   break;
                case FilterType.TradeMaxReward:                      strName = "Trade Maximum Reward";         break;
                case FilterType.TradeRiskRewardRatio:              strName = "Risk to Reward Ratio";         break;
                case FilterType.OptionBid:                      strName = "Bid Price";                    break;
                case FilterType.OptionAsk:                      strName = "Ask Price";                    break;
                case FilterType.StandardDeviation:          strName = "Number of Std. Deviations";    break;
                case FilterType.ProbabilityProfit:          strName = "Probability Of Profit";        break;
                case FilterType.HistoricalVolatility:       strName = "Historic Volatility";          break;
                case FilterType.LiquidVolume:               strName = "Volume";                       break;
                case FilterType.LiquidOpenInterest:         strName = "Open Interest";                break;

                default:
                    strName                                        = filterType.ConvertToString();
                    break;
            }

            return strName;
        }

        #endregion Properties ////////////////////////////////////////////////
        #region Methods & Functions //////////////////////////////////////////
        //----------------------------------------------------------------------

        private void UpdateView()
        {
            // Both spinners are loaded whatever the direction, so a hidden spinner still holds the
            // filter's bound for the open side.
            d_spnLeft.Value  = m_filter.Minimum;
            d_spnRight.Value = m_filter.Maximum;

            // Only grid columns 0 and 2 are resized, and each holds one spinner. Any column
            // between them keeps its XAML width.
            ColumnDefinition cdLeft   = d_gridLayout.ColumnDefinitions[0];
            ColumnDefinition cdRight  = d_gridLayout.ColumnDefinitions[2];

            // A direction other than the three listed cases leaves the combo, visibility and
            // widths as they were.
            switch(m_filter.Direction)
            {
                default:
                    break;

                case FilterDirection.Bounded:
                    // Indices 0, 1 and 2 must match the cases in d_cboBounds_SelectionChanged,
                    // which maps them back to directions.
                    d_cboBounds.SelectedIndex = 0;

                    d_tbAnd.Visibility       = System.Windows.Visibility.Visible;
                                            d_spnLeft.Visibility = System.Windows.Visibility.Visible;
                                            d_spnRight.Visibility = System.Windows.Visibility.Visible;
                    // Both star columns are 1*, so the two spinners split the free width evenly.
                    cdLeft.SetValue(ColumnDefinition.WidthProperty, new GridLength(1, GridUnitType.Star));
                    cdRight.SetValue(ColumnDefinition.WidthProperty, new GridLength(1, GridUnitType.Star));
                    break;

                case FilterDirection.BelowMaximum:
                    d_cboBounds.SelectedIndex = 1;

                    d_tbAnd.Visibility        = System.Windows.Visibility.Collapsed;
                                             d_spnLeft.Visibility  = System.Windows.Visibility.Collapsed;
                                             d_spnRight.Visibility = System.Windows.Visibility.Visible;
                    // An Auto column whose content is collapsed shrinks to nothing, so the right
                    // spinner takes the whole width.
                    cdLeft.SetValue(ColumnDefinition.WidthProperty, new GridLength(0, GridUnitType.Auto));
                    cdRight.SetValue(ColumnDefinition.WidthProperty, new GridLength(1, GridUnitType.Star));
                    break;

                case FilterDirection.AboveMinimum:
                     // The reverse of BelowMaximum: the left column keeps its star width and the
                     // right column collapses.
                     d_cboBounds.SelectedIndex = 2;

                     d_tbAnd.Visibility        = System.Windows.Visibility.Collapsed;
                                              d_spnLeft.Visibility  = System.Windows.Visibility.Visible;
                                              d_spnRight.Visibility = System.Windows.Visibility.Collapsed;
                     cdLeft.SetValue(ColumnDefinition.WidthProperty, new GridLength(1, GridUnitType.Star));
                     cdRight.SetValue(ColumnDefinition.WidthProperty, new GridLength(0, GridUnitType.Auto));
                    break;
            }
        }

        private void d_cboBounds_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Skips selection changes raised before the control is loaded, such as the
            // constructor's UpdateView setting SelectedIndex, so the incoming filter's bounds are
            // not overwritten. After loading, assigning a Filter with a different direction
            // changes SelectedIndex and runs this handler, which resets that filter's bounds to
            // the defaults.
            if (!IsLoaded) return;

             // Both bounds return to the defaults first, then the chosen direction opens one side.
             // With defaults 0..100, index 1 gives -decimal.MaxValue..100 and index 2 gives
             // 0..decimal.MaxValue.
             m_filter.Maximum = m_dcDefaultMaximum;
             m_filter.Minimum = m_dcDefaultMinimum;

            switch(d_cboBounds.SelectedIndex)
            {
                case 0:
                    m_filter.Direction = FilterDirection.Bounded;
                    break;

                case 1:
                    m_filter.Direction = FilterDirection.BelowMaximum;
                    // The lower bound is opened to -decimal.MaxValue, the smallest decimal, so no
                    // minimum excludes any value.
                    m_filter.Minimum = -decimal.MaxValue;
                    break;

                case 2:
                    m_filter.Direction = FilterDirection.AboveMinimum;
                    // The upper bound is opened to decimal.MaxValue, the largest decimal, so no
                    // maximum excludes any value.
                    m_filter.Maximum = decimal.MaxValue;
                    break;
            }

            // UpdateView sets SelectedIndex to the index already chosen, so this handler is not
            // raised again. It also loads the open bound into the now hidden spinner.
            UpdateView();
        }

        private void d_spnLeft_ValueChanged(object sender, EventArgs e)
        {
            // No check keeps Minimum at or below Maximum. Any change to the spinner's value,
            // including one made by UpdateView, is written back into the filter.
            m_filter.Minimum = d_spnLeft.Value;
        }

        private void d_spnRight_ValueChanged(object sender, EventArgs e)
        {
            // Mirrors the left spinner for Maximum, again without comparing it to Minimum.
            m_filter.Maximum = d_spnRight.Value;
        }

        #endregion Methods & Functions ///////////////////////////////////////
    }
}
