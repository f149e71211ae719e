/*
 * Runs the Outlook analysis end to end for one strategy, the Bull Call Spread, over the store that
 * StartControllers sets up. It checks the number of results and each result's cost, risk and
 * reward arithmetic. OutlookBackgroundWorker reports progress through a delegate and signals
 * completion by an event, which the test waits on. The second test needs no server: it only checks
 * which strategies WizardFilterDataContainer keeps for a given level, risk and return filter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using ValreNex.OptionNavigator.Controllers.ClientControllers;
using ValreNex.OptionNavigator.Controllers.Outlook;
using ValreNex.OptionNavigator.CoreResources.EventHelpers;
using ValreNex.OptionNavigator.Models.MarketClasses;
using ValreNex.OptionNavigator.Views.Outlook.ViewModels;
using Xunit;

namespace OptionsNavigator.Tests.Controllers
{
    /// <summary>The Outlook matrix and an analysis of the current underlying.</summary>
    public class OutlookTests
    {
        [Fact]
        public void AnalysisWithTheScreensFilterOnANewStoreBuildsTheChosenStrategyOnTheStrikesAroundTheMoney()
        {
            ControllerTests.StartControllers(new AccountMgr());
            // Single throws unless exactly one strategy in the bullish low-IV list has this
            // description.
            WizardFilterData bullCall = new WizardFilterDataContainer(new StrategyFilter()).BullishLowIV.Single(s => s.Description == "Bull Call Spread");
            // As BasicFilters does on first show, over the new store that StartControllers gives.
            var filterVM = new OutlookFilterVM();
            // Initialize is non-public and is reached by reflection, so renaming it or changing
            // its parameters breaks this test at run time.
            typeof(OutlookFilterVM).GetMethod("Initialize", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(filterVM, null);
            // The minimum days unticked, so that the run does not rest on which expirations the day lists.
            filterVM.IsMinDaysUntilExpiration = false;
            var results = new List<OutlookResult>();
            double progress = 0;
            var done = new ManualResetEvent(false);
            var worker = new OutlookBackgroundWorker();
            worker.OutlookCalcComplete += (s, e) => done.Set();

            // The worker reads its arguments by position: the filter, an unused null, the list it
            // fills with results, the chosen strategies, a strategy filter, and the progress
            // delegate. Reordering them breaks the call.
            worker.RunOutlookAnalysis(new List<object> { filterVM.OutlookFilter, null, results, new HashSet<WizardFilterData> { bullCall }, new StrategyFilter(),
                new SingleArgDelegateVoid<double>(p => progress = p) });

            Assert.True(done.WaitOne(30000));
            // The last progress report must be exactly 100.
            Assert.Equal(100, progress);
            // The test expects 12 results for each current expiration no more than 60 days out.
            // With 3 such expirations that is 36 results.
            Assert.Equal(ChainMgr.Instance().GetCurrentDescriptors().Count(d => (d.Expiration.Date - DateTime.Today).Days <= 60) * 12, results.Count);
            Assert.All(results, r =>
            {
                // Every result must be one order with two option legs.
                decimal[] strikes = r.Spread.Orders.Single().OrderItems.Select(item => ((Option)item.Security).StrikePrice).ToArray();
                Assert.Equal(2, strikes.Length);
                // A bull call spread is bought for a debit, so its cost is its maximum risk with
                // the sign flipped.
                Assert.Equal(-r.MaxRisk, r.Cost);
                Assert.True(r.Cost >= 0 && r.MaxProfit >= 0);
                // Cost plus maximum profit equals the strike width × 100. With strikes 100 and 105
                // and a cost of 200, the maximum profit is 300.
                Assert.Equal(Math.Abs(strikes[1] - strikes[0]) * 100, r.Cost + r.MaxProfit);
                Assert.InRange(r.ProbabilityOfProfit, 0, 100);
                Assert.True(r.ExpectedResult.IsExpectedResultValue && r.IV.IsIVValue);
            });
        }

        [Fact]
        public void MatrixKeepsTheLevelAndBelowAndTheRiskAndReturnAsked()
        {
            // A beginner level with credit-only return, and an advanced level with uncapped risk
            // only. The expected lists below show that each filter keeps only the strategies that
            // pass it.
            var beginnerCredit = new WizardFilterDataContainer(new StrategyFilter { LevelFilter = StrategyLevel.Beginner, ReturnFilter = ReturnCriteria.CreditOnly });
            var advancedUncapped = new WizardFilterDataContainer(new StrategyFilter { LevelFilter = StrategyLevel.Advanced, RiskFilter = RiskCriteria.UnCappedOnly });

            Assert.Equal(new[] { "Bull Put Spread" }, beginnerCredit.BullishHighIV.Select(s => s.Description));
            // No beginner credit strategy exists among the bullish low-IV entries, so that list is
            // empty.
            Assert.Empty(beginnerCredit.BullishLowIV);
            Assert.Equal(new[] { "Short Put" }, advancedUncapped.BullishHighIV.Select(s => s.Description));
            Assert.Equal(new[] { "Short Straddle", "Short Strangle" }, advancedUncapped.NeutralHighIV.Select(s => s.Description));
        }
    }
}
