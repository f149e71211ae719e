/*
 * Checks three paths: the volatility history that ChainMgr fetches for XYZ, a spread whose legs
 * are closed by hand, and a chain read for a past date through SecurityLibrary. The first and
 * third tests call ControllerTests.StartControllers first, because both read the shared static
 * controllers and store. The middle test builds its spread from local objects with no server. The
 * history arrives through a callback that sets a ManualResetEvent, and the test waits on that
 * event before it reads the result.
 */
using System;
using System.Linq;
using System.Threading;
using ValreNex.Journal;
using ValreNex.OptionNavigator.Controllers.ClientControllers;
using ValreNex.OptionNavigator.Models.MarketClasses;
using ValreNex.OptionNavigator.Models.MarketClasses.Options;
using ValreNex.OptionNavigator.Models.MarketInterfaces;
using Xunit;

namespace OptionsNavigator.Tests.Controllers
{
    /// <summary>Volatility history of the current underlying, and a past date's chain.</summary>
    public class ChainHistoryTests
    {
        [Fact]
        public void VolatilityHistoryHasImpliedAndStatisticalEntriesByDay()
        {
            ControllerTests.StartControllers(new AccountMgr());
            VolatilityHistory history = null;
            var done = new ManualResetEvent(false);

            // The callback stores the history and then signals. WaitOne below returns false if no
            // signal comes within 10000 ms, so the test fails before it can read a null history.
            ChainMgr.Instance().GetVolatilities("XYZ", h => { history = h; done.Set(); });

            Assert.True(done.WaitOne(10000));
            Assert.True(history.Implied.History.Length > 200);
            Assert.Equal(history.Implied.History.Length, history.Statistical.History.Length);
            // Every day must have a positive front-month implied volatility, and a back-month
            // value above it.
            Assert.All(history.Implied.History, e => Assert.True(e.FrontIV > 0 && e.BackIV > e.FrontIV));
            Assert.True(history.Implied.History.Last().Date <= DateTime.Today);
        }

        [Fact]
        public void FlattenedSpreadBooksItsClosingFillsAndRealizesItsResult()
        {
            var stock = new Equity("XYZ") { Last = 100m };
            DateTime day = new DateTime(2024, 3, 1);
            var call = new Option(OptionType.Call, 100m, stock, new DateTime(2024, 4, 19)) { Bid = 4m, Ask = 4m };
            var put = new Option(OptionType.Put, 95m, stock, new DateTime(2024, 4, 19)) { Bid = 1.5m, Ask = 1.5m };
            var spread = new SpreadNew();
            // The last FillNew argument acts as the contract multiplier in the expected equities
            // below. A long call bought at 3 later closes at 4, giving (4 - 3) × 1 × 100 = 100.
            spread.AddSpreadPosition(new SpreadPosition(new FillNew(3m, 1, "", "", spread.GuidID, "", Direction.Buy, call.Symbol, day, 100), "Time Machine", call), true);
            // The short put is sold at 2 and later bought back at 1.5, giving (2 - 1.5) × 1 × 100
            // = 50.
            spread.AddSpreadPosition(new SpreadPosition(new FillNew(2m, 1, "", "", spread.GuidID, "", Direction.Sell, put.Symbol, day, 100), "Time Machine", put), true);

            // As the history's Flatten books them: each leg's opposite fill at its price, while its positions are enumerated.
            foreach (SpreadPosition position in spread.SpreadPositions)
            {
                // Each closing fill takes the side opposite to its leg, so that the leg's quantity
                // returns to zero.
                Direction closing = position.Direction == Direction.Buy ? Direction.Sell : Direction.Buy;
                // Bid equals Ask on both options, so BestPrice is 4 for the call and 1.5 for the
                // put. The closing fills are dated five days after the opening ones.
                spread.AddSpreadPosition(new SpreadPosition(new FillNew(position.Security.BestPrice, position.Quantity, "", "", spread.GuidID, spread.Name, closing, position.Symbol, day.AddDays(5), 100), "", position.Security), true);
            }

            Assert.Equal(new[] { 0, 0 }, spread.SpreadPositions.Select(p => p.Quantity));
            // The totals follow the traced numbers: 100 for the call leg and 50 for the put leg.
            Assert.Equal(new[] { 100m, 50m }, spread.SpreadPositions.Select(p => p.TotalEquity));
            // With both quantities at zero, no open equity may remain.
            Assert.Equal(0m, spread.SpreadPositions.Sum(p => p.OpenEquity));
        }

        [Fact]
        public void PastDateChainHasTheExpirationsOfThatDateAndPricesThen()
        {
            ControllerTests.StartControllers(new AccountMgr());
            // A trading day about 60 days back, set to noon, so that the chain and the prices are
            // taken as of that moment.
            DateTime past = TradingDays.NextTradingDay(DateTime.Today.AddDays(-60)).AddHours(12);

            OptionChain chain = SecurityLibrary.Instance.GetOptionChain("XYZ", past);
            OptionSeries series = SecurityLibrary.Instance.GetOptionSeries(chain.Descriptors[0], true);
            Option call = series.CallPutQuotes[series.IndexOfATM].Call;
            var copy = new Option(call.OptionType, call.StrikePrice, call.Underlying, call.Expiration);
            copy.Clone(call);
            copy.Bid = 0;
            ChainMgr.Instance().UpdatePrice(copy, past);

            // The first expiration of the past chain falls after the past date and before
            // yesterday, so it has already expired as of today.
            Assert.True(chain.Descriptors[0].Expiration > past && chain.Descriptors[0].Expiration < DateTime.Today.AddDays(-1));
            Assert.True(call.Bid > 0 && call.Ask > call.Bid);
            Assert.Equal(call.Bid, copy.Bid);
            // The past chain's underlying must carry a last price from that date, not the current
            // security's last price.
            Assert.NotEqual(SecurityLibrary.Instance.GetSecurity("XYZ", false).Last, chain.Underlyings[0].Last);
        }
    }
}
