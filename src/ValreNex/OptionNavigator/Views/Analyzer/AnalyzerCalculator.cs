using System;
using System.Collections.Generic;
using ValreNex.OptionNavigator.Models.MarketClasses;
using ValreNex.OptionNavigator.Models.MarketClasses.OptionFormulas;
using ValreNex.OptionNavigator.Models.MarketInterfaces;
using ValreNex.OptionNavigator.Models.MathLib;

namespace ValreNex.OptionNavigator.Views.Analyzer
{
    /// <summary>
    /// Class that handles calculation functions on the analyzer
    /// </summary>
    public static class AnalyzerCalculator
    {
        // ========== Public methods

        /// <summary>
        /// Enum that contains the calculation types based on the toggle buttons
        /// </summary>
        public enum CalculationType { ProfitLoss, Delta, Gamma, Theta, Vega, Probability }

        /// <summary>
        /// Calculates the price range based on probabilities
        /// </summary>
        /// <param name="probability"></param>
        /// <param name="currentPrice"></param>
        /// <param name="volatility"></param>
        /// <param name="days"></param>
        /// <returns></returns>
        public static SortedDictionary<int, MonteCarloCalc.RangeResult> CalcProbability(double probability, double currentPrice, double volatility, int days)
        {
            // Declare variables
            var analysis = new SortedDictionary<int, MonteCarloCalc.RangeResult>();

            // Set dynamic calculation
            var mcc = new MonteCarloCalc();
            // Horizons double from one day (1, 2, 4, 8, ...) while below days; with days of 20 the
            // keys are 1, 2, 4, 8, 16 and then 20.
            for (int i = 1; i < days; i *= 2)
            {
                // Each horizon runs 1000 simulated paths; the same arguments are used for the
                // fixed horizon below so results stay comparable.
                var result = mcc.CalculateRange(probability, 1000, currentPrice, i, volatility, 4);
                analysis.Add(i, result);
            }
            // Add fixed date
            var fixedResult = mcc.CalculateRange(probability, 1000, currentPrice, days, volatility, 4);
            // Add throws if days is already a key; this cannot happen from the loop, which stops
            // below days, but days of 1 or less gives only this single entry.
            analysis.Add(days, fixedResult);

            // Return
            return analysis;
        }

        private static double CalcVolatility(Spread spread)
        { 
            double volatility = 0.0;
            // With no spread or no legs the volatility is zero, which the pricing model then
            // receives as is.
            if (spread != null && spread.LegCount > 0)
            {
                for (int i = 0; i < spread.LegCount; i++)
                { 
                    volatility += (double)spread.GetLegOption(i).ImpliedVolatility;
                }
                // Plain average, e.g. legs at 0.20 and 0.30 give 0.25.
                volatility /= spread.LegCount;
            }
            return volatility;
        }

        /// <summary>
        /// Calculates the profit/loss across the range of prices in the chart. Accepts a list of prices to reduce computation time.
        /// </summary>
        /// <param name="listPrices"></param>
        /// <param name="dateToday"></param>
        /// <returns></returns>
        public static SortedDictionary<decimal, double> Calculate(CalculationType calcType, List<decimal> listPrices, Spread spread, DateTime dateToday)
        {
            // -- Declare
            var results = new SortedDictionary<decimal, double>();

            // -- Go through list of prices
            foreach (decimal price in listPrices)
            {
                // Every requested price starts at zero so legs can be summed with += and missing
                // legs leave zero; a duplicate price in the list throws here.
                results.Add(price, 0);
            }

            // -- Go through all legs for calculations
            foreach (var leg in spread.LegsDeprecated)
            {
                // Convert
                var option = leg.Security as Option;
                // Every leg is priced with the same volatility, the mean implied volatility of all
                // legs, not its own; it is recomputed per leg but does not depend on the leg.
                var volatility = CalcVolatility(spread);

                // -- Check if Option
                if (option != null)
                {
                    // Expired option
                    if (option.Expiration.Date < dateToday.Date)
                    {
                        // An expired leg empties the whole result and stops the leg loop, so the
                        // caller gets an empty dictionary rather than a partial sum over the
                        // remaining legs.
                        results.Clear();
                        break;
                    }

                    // Option calculations
                    foreach (decimal price in listPrices)
                    {
                        // -- Application specific calculations
                        double dblPrice = (double)price;
                        double dblStrike = (double)option.StrikePrice;
                        // Time to expiration
                        var timeToExpiration = OptionPricingModel.CalculateYearsToExpiration(dateToday, option.Expiration);
                        // Risk free rate
                        var riskFreeRate = OptionCalculator.RiskFreeRateOfReturn;
                        // Cost of carry
                        var annualYield = (option.Underlying is Equity) ? (double)OptionPricingModel.CalculateAnnualYield(dblPrice, (double)((Equity)option.Underlying).DividendRate) : 0.0;
                        // Cost of carry uses the risk-free rate less the dividend yield for
                        // equities; other underlyings get a yield of zero.
                        var costOfCarry = OptionPricingModel.CalculateCostToCarry(option.Underlying.SecurityType, OptionCalculator.RiskFreeRateOfReturn, annualYield);

                        // -- Calculate value
                        var calcValue = 0.0;
                        var calcModel = OptionCalculator.CurrentCalculator;
                        // Sign of +1 for a bought leg and -1 for a sold one, so the greeks of
                        // short legs subtract from the position total.
                        var calcSign = (leg.Direction == Direction.Buy) ? 1 : -1;

                        // Do value calculations
                        switch (calcType)
                        {
                            // ========== Profit and Loss
                            case CalculationType.ProfitLoss:
                                // Calculate value
                                if (timeToExpiration > 0)
                                {
                                    // Calculate price
                                    calcValue = calcModel.CalculatePrice(option.OptionType, dblPrice, dblStrike, timeToExpiration, riskFreeRate, costOfCarry, volatility);

                                    // Update the price based on direction
                                    if (leg.Direction == Direction.Buy)
                                    {
                                        calcValue -= (double)leg.EntryPrice;
                                    }
                                    else
                                    {
                                        // A sold leg profits when the option value falls below the
                                        // entry price, so the difference is taken the other way
                                        // round from a bought leg.
                                        calcValue = (double)leg.EntryPrice - calcValue;
                                    }

                                    // Update price using option quantity and multiplier
                                    calcValue *= (double)((decimal)leg.QuantityDeprecated * option.PricingInfo.PriceMultiplier);
                                }
                                // Use zero date formula
                                else
                                {
                                    // At or past expiration the model price is not used; the leg's
                                    // own payoff at this price gives the profit, which is why no
                                    // direction or multiplier step follows here.
                                    calcValue = (double)leg.ProfitAtPrice((decimal)dblPrice);
                                }
                                break;

                            // ========== Delta
                            case CalculationType.Delta:
                                // Calculate and update sign of result
                                calcValue = calcSign * calcModel.CalculateDelta(option.OptionType, dblPrice, dblStrike, timeToExpiration, riskFreeRate, costOfCarry, volatility);
                                break;

                            // ========== Gamma
                            case CalculationType.Gamma:
                                calcValue = calcSign * calcModel.CalculateGamma(option.OptionType, dblPrice, dblStrike, timeToExpiration, riskFreeRate, costOfCarry, volatility);
                                break;

                            // ========== Theta
                            case CalculationType.Theta:
                                // Flip sign inside call to calculate theta
                                calcValue = -calcSign * calcModel.CalculateTheta(option.OptionType, dblPrice, dblStrike, timeToExpiration, riskFreeRate, costOfCarry, volatility);
                                break;

                            // ========== Vega 
                            case CalculationType.Vega:
                                calcValue = calcSign * calcModel.CalculateVega(option.OptionType, dblPrice, dblStrike, timeToExpiration, riskFreeRate, costOfCarry, volatility);
                                break;
                        }

                        // Modify dictionary if result is a number
                        if (!double.IsNaN(calcValue))
                        {
                            // A NaN from the model for one leg is dropped instead of poisoning the
                            // total, so that leg simply adds nothing at this price.
                            results[price] += calcValue;
                        }
                    }
                }

                // -- Hard-code results for equity types
                else if (leg.Security.SecurityType == SecurityType.Equity)
                {
                    // Go through prices
                    foreach (decimal price in listPrices)
                    {
                        // Handle type
                        switch (calcType)
                        {
                            // ========== Profit and Loss
                            case CalculationType.ProfitLoss:
                                // Calculate value
                                results[price] += (double)leg.ProfitAtPrice(price);
                                // Equity legs only contribute to profit and loss; for every greek
                                // they leave their prices at the starting zero.
                                break;
                        }
                    }
                }
            }

            // Return
            return results;
        }
    }
}
