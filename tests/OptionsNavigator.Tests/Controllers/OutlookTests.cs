using System.Collections.Generic;
using System.Linq;
using System.Threading;
using ValreNex.OptionNavigator.Controllers.ClientControllers;
using ValreNex.OptionNavigator.Controllers.Outlook;
using ValreNex.OptionNavigator.CoreResources.EventHelpers;
using Xunit;

namespace OptionsNavigator.Tests.Controllers
{
    /// <summary>The Outlook matrix and an analysis of the current underlying.</summary>
    public class OutlookTests
    {
        [Fact]
        public void AnalysisBuildsTheChosenStrategyOnTheStrikesAroundTheMoney()
        {
            ControllerTests.StartControllers(new AccountMgr());
            WizardFilterData bullCall = new WizardFilterDataContainer(new StrategyFilter()).BullishLowIV.Single(s => s.Description == "Bull Call Spread");
            var filter = new OutlookFilter { IsStrikesAroundMoney = true, StrikesAroundMoney = 2, IsMaxSpreadBodyWidth = true, MaxSpreadBodyWidth = 1 };
            var results = new List<OutlookResult>();
            double progress = 0;
            var done = new ManualResetEvent(false);
            var worker = new OutlookBackgroundWorker();
            worker.OutlookCalcComplete += (s, e) => done.Set();

            worker.RunOutlookAnalysis(new List<object> { filter, null, results, new HashSet<WizardFilterData> { bullCall }, new StrategyFilter(),
                new SingleArgDelegateVoid<double>(p => progress = p) });

            Assert.True(done.WaitOne(30000));
            Assert.Equal(100, progress);
            Assert.Equal(ChainMgr.Instance().GetCurrentDescriptors().Count * 4, results.Count);
            Assert.All(results, r =>
            {
                Assert.Equal(2, r.Spread.Orders.Single().OrderItems.Count);
                Assert.True(r.Cost > 0 && r.MaxRisk < 0 && r.MaxProfit > 0);
                Assert.Equal(-r.MaxRisk, r.Cost);
                Assert.InRange(r.ProbabilityOfProfit, 1, 99);
                Assert.True(r.ExpectedResult.IsExpectedResultValue && r.IV.IsIVValue);
            });
        }

        [Fact]
        public void MatrixKeepsTheLevelAndBelowAndTheRiskAndReturnAsked()
        {
            var beginnerCredit = new WizardFilterDataContainer(new StrategyFilter { LevelFilter = StrategyLevel.Beginner, ReturnFilter = ReturnCriteria.CreditOnly });
            var advancedUncapped = new WizardFilterDataContainer(new StrategyFilter { LevelFilter = StrategyLevel.Advanced, RiskFilter = RiskCriteria.UnCappedOnly });

            Assert.Equal(new[] { "Bull Put Spread" }, beginnerCredit.BullishHighIV.Select(s => s.Description));
            Assert.Empty(beginnerCredit.BullishLowIV);
            Assert.Equal(new[] { "Short Put" }, advancedUncapped.BullishHighIV.Select(s => s.Description));
            Assert.Equal(new[] { "Short Straddle", "Short Strangle" }, advancedUncapped.NeutralHighIV.Select(s => s.Description));
        }
    }
}
