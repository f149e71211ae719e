/*
 * Drives the chain, portfolio and alert controllers over a started OptionDataAggregator and checks
 * chains, strategies, context marshalling, spread flattening and alerts. StartControllers is the
 * shared setup. It starts the aggregator through DataServiceTests, creates the SecurityLibrary and
 * ChainMgr singletons over it, and blocks until XYZ is the current underlying. Those singletons
 * and ServerConnection.Proxy are process-wide, so each test rebuilds them and relies on the
 * assembly's disabled parallelization. The order test plays the host through a ChannelFake put on
 * the returned service, and the last two alert tests build their own Equity and need no server.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using OptionsNavigator.Tests.DataService;
using OptionsServer;
using ValreNex.OptionNavigator.Controllers.ClientControllers;
using ValreNex.OptionNavigator.Controllers.DataProvider;
using ValreNex.OptionNavigator.Controllers.TradeNavigator;
using ValreNex.OptionNavigator.CoreResources.EventHelpers;
using ValreNex.OptionNavigator.Models.MarketClasses;
using ValreNex.OptionNavigator.Models.MarketClasses.OptionFormulas;
using ValreNex.OptionNavigator.Models.MarketClasses.Options;
using ValreNex.OptionNavigator.Models.MarketInterfaces;
using ServerConnection = ValreNex.OptionNavigator.Server.Common.ServerConnection;
using Xunit;

namespace OptionsNavigator.Tests.Controllers
{
    /// <summary>The client controllers over the data service, as MainControl creates them.</summary>
    public class ControllerTests
    {
        /// <summary>
        /// The aggregator must be ready before SecurityLibrary and ChainMgr are created over its
        /// Instance, and ChainMgr must exist before an underlying can be set. The service is
        /// returned so tests can attach a channel or reuse its DataFolder.
        /// </summary>
        internal static TradeNavigatorSvc StartControllers(AccountMgr accountMgr)
        {
            TradeNavigatorSvc service = DataServiceTests.StartAggregator();
            SecurityLibrary.CreateInstance(OptionDataAggregator.Instance);
            ChainMgr.CreateInstance(OptionDataAggregator.Instance, accountMgr);
            var changed = new ManualResetEvent(false);
            // The event is set only when the callback's ArgumentT is true. If the switch to XYZ
            // fails, nothing sets it, and the 10-second wait fails the assert.
            ChainMgr.Instance().SetCurrentUnderlyingAsync("XYZ", (s, e) => { if (e.ArgumentT) changed.Set(); });
            Assert.True(changed.WaitOne(10000));
            return service;
        }

        [Fact]
        public void CurrentUnderlyingBringsItsExpirationsAndSeries()
        {
            StartControllers(new AccountMgr());

            // Setup already made XYZ current, so Single passes only if the current underlying list
            // holds exactly that one security.
            Assert.Equal("XYZ", ChainMgr.Instance().GetCurrentUnderlying().Single().Symbol);
            // The series fetched for the first descriptor must carry that descriptor's expiration.
            // It must have 100 as its at-the-money strike, the same strike DataServiceTests finds
            // for XYZ.
            OptionSeriesDescriptor first = ChainMgr.Instance().GetCurrentDescriptors().First();
            OptionSeries series = ChainMgr.Instance().GetCurrentSeries(first);
            Assert.Equal(first.Expiration, series.Expiration);
            Assert.Equal(100m, series.CallPutQuotes[series.IndexOfATM].StrikePrice);
        }

        [Fact]
        public void ChainStrategiesIndexTheirOptionLegsAndAServerMoveReachesTheOptions()
        {
            StartControllers(new AccountMgr());
            // A week out at least: nearer, the cent-rounded quote of the strike above gives no steady volatility.
            OptionSeries series = ChainMgr.Instance().GetCurrentSeries(ChainMgr.Instance().GetCurrentDescriptors().First(d => d.Expiration >= DateTime.Today.AddDays(7)));
            // The assertions below read prices off these same option instances after the server
            // changes, so the series is subscribed first.
            ChainMgr.Instance().SubscribeOptionSeries(series);
            CallPutQuote atm = series.CallPutQuotes[series.IndexOfATM];
            // The LegCount values of 1 and 2, with strike 100 at GetLegOption(0) in both, show the
            // ATM option is leg 0 of the covered call and of the collar. The collar is built from
            // the ATM put and the call one strike above.
            var strategies = new[]
            {
                SpreadFactory.CreateCoveredCall(atm.Call.Underlying, atm.Call),
                SpreadFactory.CreateCollar(atm.Call.Underlying, atm.Put.UnderlyingCount, atm.Put, series.CallPutQuotes[series.IndexOfATM + 1].Call)
            };
            Assert.Equal(new[] { 1, 2 }, strategies.Select(spread => spread.LegCount));
            Assert.All(strategies, spread => Assert.Equal(100m, spread.GetLegOption(0).StrikePrice));

            // Replacing ServerConnection.Proxy with a service over a new one-line market file
            // changes what the server reports for XYZ. The loop polls every 100 ms for up to 100
            // tries, about 10 s, until the underlying's Last is 98 or lower. It does not fail by
            // itself, so the InRange assert is what catches a move that never arrives.
            string market = Path.Combine(DataServiceTests.NewFolder(), "market.txt");
            File.WriteAllText(market, "XYZ;Equity;97.00;1.20;0.30;XYZ Corporation");
            ServerConnection.Proxy = new OptionNavigatorService(market);
            for (int wait = 0; wait < 100 && atm.Call.Underlying.Last > 98; wait++)
            {
                Thread.Sleep(100);
            }
            // Derivatives are recalculated explicitly so that ImpliedVolatility reflects the moved
            // underlying before it is checked against 0.29–0.32.
            atm.Call.CalculateDerivatives(OptionCalculator.CurrentCalculator);

            // The option's Underlying must be the very object the library holds for XYZ, which is
            // how a server update to that security reaches the option.
            Assert.Same(SecurityLibrary.Instance.GetSecurity("XYZ", false), atm.Call.Underlying);
            Assert.InRange(atm.Call.Underlying.Last, 96m, 98m);
            Assert.InRange(atm.Call.ImpliedVolatility, 0.29, 0.32);
        }

        [Fact]
        public void UnderlyingPickedOnAContextIsAnnouncedOnThatContext()
        {
            StartControllers(new AccountMgr());
            // PoolContext lets the handlers tell whether they ran under the context that was
            // current when SetCurrentUnderlyingAsync was called.
            var context = new PoolContext();
            bool changedThere = false, calledBackThere = false;
            var done = new ManualResetEvent(false);
            // The flag is overwritten on each raise, so the last UnderlyingChanged raised before
            // the read below decides it.
            EventHandler changed = (s, e) => changedThere = SynchronizationContext.Current == context;
            ChainMgr.Instance().UnderlyingChanged += changed;
            // The context is installed only around the call and restored in finally. The handlers
            // can see it on pool threads only if ChainMgr captured it at call time.
            SynchronizationContext previous = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(context);
            try
            {
                ChainMgr.Instance().SetCurrentUnderlyingAsync("QRS", (s, e) => { calledBackThere = e.ArgumentT && SynchronizationContext.Current == context; done.Set(); });
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(previous);
            }

            // changedThere is read right after done is set, so the test expects UnderlyingChanged
            // to have been raised before the callback ran.
            Assert.True(done.WaitOne(10000));
            ChainMgr.Instance().UnderlyingChanged -= changed;
            Assert.True(changedThere);
            Assert.True(calledBackThere);
        }

        /// <summary>A context that runs what is posted to it on the pool, as itself.</summary>
        private class PoolContext : SynchronizationContext
        {
            /// <summary>
            /// Each posted callback runs on a pool thread with this context installed as current,
            /// so code inside sees SynchronizationContext.Current equal to it. It is cleared
            /// afterwards so the pool thread does not keep it.
            /// </summary>
            public override void Post(SendOrPostCallback d, object state)
            {
                ThreadPool.QueueUserWorkItem(s =>
                {
                    SetSynchronizationContext(this);
                    d(state);
                    SetSynchronizationContext(null);
                });
            }
        }

        [Fact]
        public void FilledSpreadFlattensInItsOwnSpreadCancelingItsWorkingOrder()
        {
            var accountMgr = new AccountMgr();
            // The account is added before StartControllers, so ChainMgr is created with an
            // AccountMgr that already holds it.
            accountMgr.Accounts.Add("SIM0001", new Account("SIM0001", "Sim", 1, 0m, AccountType.Real, AccountStatus.Active, FillMatchMode.FillSeries));
            TradeNavigatorSvc service = StartControllers(accountMgr);
            var channel = new ChannelFake();
            // Messages posted by the service collect in channel.Posted, and fills are injected
            // with channel.Receive.
            service.Channel = channel;
            PortfolioMgr.Instance.InitializePortfolioMgr(accountMgr, null);
            OptionSeries series = ChainMgr.Instance().GetCurrentSeries(ChainMgr.Instance().GetCurrentDescriptors().First());
            Option call = series.CallPutQuotes[series.IndexOfATM].Call;

            // The single-leg buy must produce exactly one post, a SubmitOrder.
            PortfolioMgr.Instance.SubmitSpread(SpreadFactory.CreateSingle(Direction.Buy, call));
            var posted = channel.Posted.Single();
            Assert.Equal(TradeNavMessages.SubmitOrder, posted.Key);
            // The fill reply starts with the first semicolon field of that post, followed by the
            // call's symbol, 1 and 2.50. The asserts then expect one Filled order and a position
            // quantity of 1.
            channel.Receive(TradeNavMessages.OrderFilled, posted.Value.Split(';')[0] + ";" + call.Symbol + ";1;2.50");
            SpreadNew spread = PortfolioMgr.Instance.SpreadsCopy.Single();
            OrderNew filled = spread.Orders.Single();
            Assert.Equal(OrderStatus.Filled, filled.Status);
            Assert.Equal(1, spread.SpreadPositions.Single().Quantity);

            // The copied order is submitted into a new spread with an empty string. Because
            // SpreadsCopy still has a single spread afterwards, the flatten applies to the spread
            // holding both orders. The flatten order's ID is the first field of the last post.
            OrderNew another = new OrderNew(filled);
            PortfolioMgr.Instance.SubmitSpread(new SpreadNew(another, true), string.Empty);
            PortfolioMgr.Instance.FlattenSpread(PortfolioMgr.Instance.SpreadsCopy.Single());
            string flatten = channel.Posted.Last().Value.Split(';')[0];
            channel.Receive(TradeNavMessages.OrderFilled, flatten + ";" + call.Symbol + ";1;2.60");

            // Once the flatten fills, the copy must have its own broker ID and end Canceled, with
            // a CancelOrder post carrying that ID. The spread keeps its GuidID, its position drops
            // to 0, and the flatten order is Filled.
            Assert.NotEqual(filled.BrokerOrderID, another.BrokerOrderID);
            Assert.Equal(OrderStatus.Canceled, another.Status);
            Assert.Contains(new KeyValuePair<int, string>(TradeNavMessages.CancelOrder, another.BrokerOrderID), channel.Posted);
            SpreadNew flat = PortfolioMgr.Instance.Spreads.Single();
            Assert.Equal(spread.GuidID, flat.GuidID);
            Assert.Equal(0, flat.SpreadPositions.Single().Quantity);
            Assert.Equal(OrderStatus.Filled, flat.Orders.Single(o => o.BrokerOrderID == flatten).Status);
        }

        [Fact]
        public void SavedAlertIsRestoredOnTheLiveSecurityAndAnnounced()
        {
            // The alert is built on a detached Equity and added while AlertsMgr is tied to the
            // first service.
            TradeNavigatorSvc service = StartControllers(new AccountMgr());
            AlertsMgr.Instance.Initialize(service);
            var alert = new SecurityAlert(new Equity("XYZ"), 1m, MetricAlert.MetricType.Price, CompareAlert.ComparerType.GreaterThan) { Description = "XYZ up" };
            AlertsMgr.Instance.AddAlert(alert);
            var announced = new List<Alert>();
            SingleEventArgHandler<Alert> added = (s, e) => announced.Add(e.ArgumentT);
            AlertsMgr.Instance.AlertAdded += added;

            // Re-initializing over a new service on the same DataFolder must read the saved alert
            // back and raise AlertAdded exactly once for it.
            AlertsMgr.Instance.Initialize(DataServiceTests.NewService(service.DataFolder));
            AlertsMgr.Instance.AlertAdded -= added;

            SecurityAlert restored = Assert.IsType<SecurityAlert>(Assert.Single(announced));
            Assert.Equal("XYZ up", restored.Description);
            // The restored alert must point at the library's live XYZ, not the Equity it was built
            // on. With a threshold of 1, the live price passes its GreaterThan check.
            Assert.Same(SecurityLibrary.Instance.GetSecurity("XYZ", false), restored.Security);
            Assert.True(restored.Check());
        }

        [Fact]
        public void SecurityAlertFiresWhenThePriceCrossesAndNotBefore()
        {
            // The comparison is strict and fires on the crossing. A Last of 99 or 100 never fires,
            // and 100.5 fires once. A second Check at 100.5 does not fire again, so fired stays 1.
            var stock = new Equity("XYZ") { Last = 99m };
            var alert = new SecurityAlert(stock, 100m, MetricAlert.MetricType.Price, CompareAlert.ComparerType.GreaterThan);
            int fired = 0;
            alert.AlertOccurred += (s, e) => fired++;

            alert.Check();
            stock.Last = 100m;
            alert.Check();
            Assert.Equal(0, fired);
            stock.Last = 100.5m;
            alert.Check();
            alert.Check();
            Assert.Equal(1, fired);
        }

        [Fact]
        public void LogicalAndNeedsBothAlerts()
        {
            // The Ask of 102 is not below 1, so And is false with only 'above' true. An Ask of 0.5
            // makes both true. A Last of 99 then fails 'above' (99 > 100 is false), and And is
            // false again.
            var stock = new Equity("XYZ") { Last = 101m, Bid = 100m, Ask = 102m };
            var above = new SecurityAlert(stock, 100m, MetricAlert.MetricType.Price, CompareAlert.ComparerType.GreaterThan);
            var narrow = new SecurityAlert(stock, 1m, MetricAlert.MetricType.Ask, CompareAlert.ComparerType.LessThan);
            var both = new LogicalAlert(above, narrow, LogicalAlert.LogicalOperation.And);

            Assert.False(both.Check());
            stock.Ask = 0.5m;
            Assert.True(both.Check());
            stock.Last = 99m;
            Assert.False(both.Check());
        }
    }
}
