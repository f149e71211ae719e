using System;
using System.Linq;
using System.Threading;
using ValreNex.Journal;
using ValreNex.OptionNavigator.Controllers.ClientControllers;
using ValreNex.OptionNavigator.Models.MarketClasses;
using Xunit;

namespace OptionsNavigator.Tests.Controllers
{
    /// <summary>J10, J11: volatility history of the current underlying, and a past date's chain.</summary>
    public class ChainHistoryTests
    {
        [Fact]
        public void VolatilityHistoryHasImpliedAndStatisticalEntriesByDay()
        {
            ControllerTests.StartControllers(new AccountMgr());
            VolatilityHistory history = null;
            var done = new ManualResetEvent(false);

            ChainMgr.Instance().GetVolatilities("XYZ", h => { history = h; done.Set(); });

            Assert.True(done.WaitOne(10000));
            Assert.True(history.Implied.History.Length > 200);
            Assert.Equal(history.Implied.History.Length, history.Statistical.History.Length);
            Assert.All(history.Implied.History, e => Assert.True(e.FrontIV > 0 && e.BackIV > e.FrontIV));
            Assert.True(history.Implied.History.Last().Date <= DateTime.Today);
        }

        [Fact]
        public void PastDateChainHasTheExpirationsOfThatDateAndPricesThen()
        {
            ControllerTests.StartControllers(new AccountMgr());
            DateTime past = TradingDays.NextTradingDay(DateTime.Today.AddDays(-60)).AddHours(12);

            OptionChain chain = SecurityLibrary.Instance.GetOptionChain("XYZ", past);
            OptionSeries series = SecurityLibrary.Instance.GetOptionSeries(chain.Descriptors[0], true);
            Option call = series.CallPutQuotes[series.IndexOfATM].Call;
            var copy = new Option(call.OptionType, call.StrikePrice, call.Underlying, call.Expiration);
            copy.Clone(call);
            copy.Bid = 0;
            ChainMgr.Instance().UpdatePrice(copy, past);

            Assert.True(chain.Descriptors[0].Expiration > past && chain.Descriptors[0].Expiration < DateTime.Today.AddDays(-1));
            Assert.True(call.Bid > 0 && call.Ask > call.Bid);
            Assert.Equal(call.Bid, copy.Bid);
            Assert.NotEqual(SecurityLibrary.Instance.GetSecurity("XYZ", false).Last, chain.Underlyings[0].Last);
        }
    }
}
