/*
 * Checks the pricing model from OptionCalculator.CurrentCalculator. Call and put prices must
 * satisfy put-call parity with a dividend carry, and the greeks must have the right signs. Implied
 * volatility must round-trip through the price. The tests also cover OCC-style symbols, expiration
 * cycles, Monte Carlo price ranges and touch counts, and decimal or thirty-second price
 * formatting. Most cases compare against values worked out from the inputs.
 */
using System;
using ValreNex.OptionNavigator.Models.MarketClasses;
using ValreNex.OptionNavigator.Models.MarketClasses.OptionFormulas;
using ValreNex.OptionNavigator.Models.MarketInterfaces;
using ValreNex.OptionNavigator.Models.MathLib;
using Xunit;

namespace OptionsNavigator.Tests.Market
{
    /// <summary>Option prices and greeks, implied volatility, symbols, expirations, Monte Carlo ranges, price formats.</summary>
    public class PricingTests
    {
        /// <summary>
        /// One model instance shared by the pricing tests.
        /// </summary>
        private readonly OptionPricingModel m_model = OptionCalculator.CurrentCalculator;

        [Fact]
        public void OptionOnAStockPricesByPutCallParityWithGreeksOfTheRightSigns()
        {
            // The dividend is given as 2 and enters the carry below as 0.02, a 2% rate.
            var stock = new Equity("XYZ") { Last = 100m, DividendRate = 2m };
            stock.HistoricVolatility[20] = 0.3;
            DateTime today = new DateTime(2024, 1, 2);
            var call = new Option(OptionType.Call, 100m, stock, today.AddDays(182));
            var put = new Option(OptionType.Put, 100m, stock, today.AddDays(182));
            call.CalculateDerivatives(m_model, today);
            put.CalculateDerivatives(m_model, today);

            // t = 182 / 365 ≈ 0.4986 years. The carry b is the risk-free rate less the 2%
            // dividend.
            double t = 182 / 365.0, r = OptionCalculator.RiskFreeRateOfReturn, b = r - 0.02;
            // Put-call parity with S = K = 100: C - P = S·e^((b-r)t) - K·e^(-rt).
            double parity = 100 * Math.Exp((b - r) * t) - 100 * Math.Exp(-r * t);
            Assert.Equal(parity, (double)(call.TheoreticalPrice - put.TheoreticalPrice), 6);
            Assert.InRange((double)call.TheoreticalPrice, 7.5, 8.5);
            Assert.InRange(call.Delta, 0.5, 0.6);
            Assert.InRange(put.Delta, -0.5, -0.4);
            // Call and put on the same strike share their gamma, to 9 places.
            Assert.Equal(call.Gamma, put.Gamma, 9);
            Assert.True(call.Gamma > 0 && call.Vega > 0 && call.Theta < 0 && put.Rho < 0);

            // With every custom input at -1, the custom price is expected to equal the theoretical
            // price.
            call.CalculateCustomDerivatives(m_model, today, -1, -1, -1, -1);
            Assert.Equal(call.TheoreticalPrice, call.CustomTheoreticalPrice);
        }

        [Fact]
        public void ImpliedVolatilityRecoversTheVolatilityThatPricedTheOption()
        {
            // A put with the underlying at 50 and the strike at 55, priced at a volatility of
            // 0.42. Solving back must give 0.42 to 5 places.
            double price = m_model.CalculatePrice(OptionType.Put, 50, 55, 0.25, 0.01, 0.01, 0.42);
            Assert.Equal(0.42, m_model.CalculateImpliedVolatility(OptionType.Put, 50, 55, 0.25, 0.01, 0.01, price), 5);
            // A price of 1.0 is below the put's intrinsic value of 55 - 50 = 5, so no volatility
            // can produce it, and 0 is expected.
            Assert.Equal(0, m_model.CalculateImpliedVolatility(OptionType.Put, 50, 55, 0.25, 0.01, 0.01, 1.0));
            // With zero time left, the put is worth only its intrinsic value, 5.
            Assert.Equal(5, m_model.CalculatePrice(OptionType.Put, 50, 55, 0, 0.01, 0.01, 0.42));
        }

        [Fact]
        public void SymbolAndExpirationCycleComeFromTheDate()
        {
            // The root is padded to six characters, the date is written as yymmdd, then C or P,
            // then the strike × 1000 in eight digits: 150 becomes 00150000 and 512.5 becomes
            // 00512500.
            Assert.Equal("AAPL  240119C00150000", Option.DeriveSymbol(SecurityType.Equity, "AAPL", new DateTime(2024, 1, 19), OptionType.Call, 150m));
            Assert.Equal("SPY   240328P00512500", Option.DeriveSymbol(SecurityType.Equity, "SPY", new DateTime(2024, 3, 28), OptionType.Put, 512.5m));
            // 19 January 2024 is the third Friday of its month, and the Saturday after it also
            // counts as monthly.
            Assert.True(Option.IsMonthly(new DateTime(2024, 1, 19), SecurityType.Equity));
            Assert.True(Option.IsMonthly(new DateTime(2024, 1, 20), SecurityType.Equity));
            Assert.True(Option.IsWeekly(new DateTime(2024, 1, 26), SecurityType.Equity));
            Assert.False(Option.IsWeekly(new DateTime(2024, 1, 19), SecurityType.Equity));
            // 28 March 2024, a Thursday, counts as quarterly, while 30 April does not.
            Assert.True(Option.IsQuarterly(new DateTime(2024, 3, 28), SecurityType.Equity));
            Assert.False(Option.IsQuarterly(new DateTime(2024, 4, 30), SecurityType.Equity));
            // A root ending in 7 counts as a mini.
            Assert.True(Option.IsMini("AAPL7", SecurityType.Equity));
        }

        [Fact]
        public void MonteCarloRangeWidensWithVolatilityAndDays()
        {
            var calc = new MonteCarloCalc();
            // The three runs differ only in volatility (0.2 against 0.4) or in days (30 against
            // 120). Each change must widen the range.
            MonteCarloCalc.RangeOutput narrow = calc.CalculateRange(0.68, 4000, 100, 30, 0.2, 6).AtExpiration;
            MonteCarloCalc.RangeOutput wider = calc.CalculateRange(0.68, 4000, 100, 30, 0.4, 6).AtExpiration;
            MonteCarloCalc.RangeOutput longer = calc.CalculateRange(0.68, 4000, 100, 120, 0.2, 6).AtExpiration;

            Assert.True(narrow.LowerBound < 100 && narrow.UpperBound > 100);
            Assert.InRange(narrow.UpperBound - narrow.LowerBound, 9.5, 13.5);
            Assert.True(wider.UpperBound - wider.LowerBound > narrow.UpperBound - narrow.LowerBound);
            Assert.True(longer.UpperBound - longer.LowerBound > narrow.UpperBound - narrow.LowerBound);
        }

        [Fact]
        public void CloseAndTouchCountsOfARangeAndAStoppedRun()
        {
            var calc = new MonteCarloCalc();
            // A callback that keeps returning true lets all 2000 trials run.
            MonteCarloCalc.Outputs all = calc.Calculate(2000, 100, 110, 90, 60, 0.3, (i, n) => true);
            Assert.Equal(2000, all.Trials);
            // A path that closes beyond a level has touched it, so each Ever count is at least its
            // Close count, and the count of paths touching both levels cannot exceed the smaller
            // one.
            Assert.True(all.EverUp >= all.CloseUp && all.EverDown >= all.CloseDown && all.EverBoth <= Math.Min(all.EverUp, all.EverDown));
            Assert.InRange(all.CloseUp, 300, 700);

            // A callback returning false stops the run, and the test expects it to end after 20 of
            // the 2000 trials.
            MonteCarloCalc.Outputs stopped = calc.Calculate(2000, 100, 110, 90, 60, 0.3, (i, n) => false);
            Assert.Equal(20, stopped.Trials);
        }

        [Fact]
        public void PriceFormatShowsDecimalsOrFractions()
        {
            // Two decimals, with 12.345 expected to round up to 12.35.
            Assert.Equal("12.35", new PriceFormat("0N2").FormatPrice(12.345m));
            var thirtySeconds = new PriceFormat("1'32");
            Assert.True(thirtySeconds.PriceComplex);
            // In thirty-seconds, 0.5 × 32 = 16, so 98.5 shows as 98'16.
            Assert.Equal("98'16", thirtySeconds.FormatPrice(98.5m));
            // 0.15625 × 32 = 5, shown as two digits, "05".
            Assert.Equal("05", thirtySeconds.FormatFractionalPriceComponent(101.15625m));
            // 0.25 × 32 = 8, so -3.25 shows as -3'08, with the sign kept in front.
            Assert.Equal("-3'08", thirtySeconds.FormatPrice(-3.25m));
        }

        [Fact]
        public void PriceRangeAndCommonDivisor()
        {
            // With these inputs the range is expected to be 100·e^(∓0.2), about 81.87 to 122.14.
            MathRoutines.GetPriceRange(100, 0.2, 365, 1, out double lower, out double upper);
            Assert.Equal(100 * Math.Exp(-0.2), lower, 9);
            Assert.Equal(100 * Math.Exp(0.2), upper, 9);
            // The common divisor of 6, -9 and 12 is 3, with the negative sign ignored.
            Assert.Equal(3, MathRoutines.GreatestCommonDivisor(new[] { 6, -9, 12 }));
        }
    }
}
