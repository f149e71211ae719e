/*
 * Maps each FilterType value to the title text shown on a scanner filter card, for WPF bindings
 * that only read from the source. Convert requires a string target, unboxes the bound value as
 * FilterType and picks a fixed label through a switch. Filter types the switch does not name fall
 * through to an empty title. ConvertBack returns null.
 */
using System;
using System.Windows.Data;
using ValreNex.OptionNavigator.Models.MarketClasses;
using FilterType = ValreNex.OptionNavigator.Server.Common.FilterType;


namespace ValreNex.OptionNavigator.Views.Scanner.Models
{
    class FilterSpreadTypeToStringConverter : IValueConverter
    {
        /// <summary>Converts a filter type enum into a descriptive string card title</summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A target type other than string stops the conversion with an
            // InvalidOperationException instead of returning a default.
            if (targetType != typeof(string))
            {
                throw new InvalidOperationException("The target must be a FilterType.");
            }

            // The bound value is unboxed straight to FilterType, so a null value throws a
            // NullReferenceException here.
            FilterType bindIntType = (FilterType)value;
            // The label starts as an empty string, and that is the result for any FilterType the
            // switch below does not name, so an unlisted filter gets a blank title rather than an
            // error.
            object selectedFilterType = "";

            switch (bindIntType)
            {
                case FilterType.ExpectedProfit:
                    selectedFilterType = "Expected Profit";
                    break;
                // The three expiration variants get separate labels: plain Expiration reads "Days
                // to Expiration", while ExpirationLong and ExpirationShort read "Days - Long Term"
                // and "Days - Short Term".
                case FilterType.Expiration:
                    selectedFilterType = "Days to Expiration";
                    break;
                case FilterType.ExpirationLong:
                    selectedFilterType = "Days - Long Term";
                    break;
                case FilterType.ExpirationShort:
                    selectedFilterType = "Days - Short Term";
                    break;
                case FilterType.HistoricalVolatility:
                    selectedFilterType = "Historical";
                    break;
                case FilterType.ImpliedVolatility:
                    selectedFilterType = "Implied";
                    break;
                case FilterType.LiquidOpenInterest:
                    selectedFilterType = "Open Interest";
                    break;
                case FilterType.LiquidVolume:
                    selectedFilterType = "Volume";
                    break;
                case FilterType.OptionAsk:
                    selectedFilterType = "Ask Price";
                    break;
                case FilterType.OptionBid:
                    selectedFilterType = "Bid Price";
                    break;
                case FilterType.ProbabilityProfit:
                    selectedFilterType = "Probability of Profit";
                    break;
                case FilterType.StandardDeviation:
                    selectedFilterType = "Number of Std. Deviations";
                    break;
                case FilterType.TradeCost:
                    selectedFilterType = "Trade Cost";
                    break;
                case FilterType.TradeMaxReward:
                    selectedFilterType = "Trade Maximum Reward";
                    break;
                case FilterType.TradeRisk:
                    selectedFilterType = "Trade Risk";
                    break;
                case FilterType.TradeRiskRewardRatio:
                    selectedFilterType = "Risk to Reward Ratio";
                    break;
            }

            // The result is always a string, typed as object to match the IValueConverter
            // signature; for example, FilterType.TradeRisk returns "Trade Risk".
            return selectedFilterType;

        }  // /convert
        /// <summary>Back conversion is not supported; always returns null</summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        } // /convertback
    } // /class FilterSpreadTypeToStringConverter
}
