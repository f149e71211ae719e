/*
 * Builds spreads with SpreadFactory on XYZ at 100, all legs on one 2030 expiration. The tests
 * check payoffs at given prices and the maximum risk and reward after conversion to SpreadNew.
 * They check order quantities reduced by the legs' common divisor, and the fill accounting of a
 * position. The last test follows a scan out to the server and back. There, ServiceFake replaces
 * the static server proxy, answers Scan2, and records the request so that its arguments can be
 * checked by position.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using OptionsNavigator.Tests.Helpers;
using ValreNex.OptionNavigator.Models.MarketClasses;
using ValreNex.OptionNavigator.Models.MarketClasses.Options;
using ValreNex.OptionNavigator.Models.MarketInterfaces;
using ValreNex.OptionNavigator.Server.Common;
using ValreNex.Utility.InstrumentLib;
using Xunit;
using Option = ValreNex.OptionNavigator.Models.MarketClasses.Option;
using Equity = ValreNex.OptionNavigator.Models.MarketClasses.Equity;
using SpreadSide = ValreNex.Utility.InstrumentLib.Options.Spreads.Spread.SpreadSide;

namespace OptionsNavigator.Tests.Market
{
    /// <summary>Spreads from the factory, order quantities, positions and scans.</summary>
    public class SpreadTests
    {
        /// <summary>
        /// One underlying shared by every quote built through Quote.
        /// </summary>
        private static readonly Equity Stock = new Equity("XYZ") { Last = 100m };

        private static Option Quote(OptionType type, decimal strike, decimal bid, decimal ask)
        {
            // Every quote has the same expiration, so the factory can pair them into verticals and
            // condors.
            return new Option(type, strike, Stock, new DateTime(2030, 1, 18)) { Bid = bid, Ask = ask };
        }

        [Fact]
        public void VerticalProfitIsCappedByItsStrikes()
        {
            Spread vertical = SpreadFactory.CreateVertical(Direction.Buy, Quote(OptionType.Call, 100, 2.9m, 3.1m), Quote(OptionType.Call, 105, 0.9m, 1.1m));

            Assert.Equal(SpreadType.Vertical, vertical.SpreadType);
            // The bid is 2.9 - 1.1 = 1.8 and the ask is 3.1 - 0.9 = 2.2.
            Assert.Equal(1.8m, vertical.Bid);
            Assert.Equal(2.2m, vertical.Ask);
            // The payoffs fit a debit of 2, the difference of the midpoints 3 and 1, times 100.
            // Below 100 the loss is 200. At 103 the spread is worth 3 - 2 = 1, so 100. Above 105
            // it is capped at 5 - 2 = 3, so 300.
            Assert.Equal(-200m, vertical.ProfitAtPrice(90));
            Assert.Equal(-200m, vertical.ProfitAtPrice(100));
            Assert.Equal(100m, vertical.ProfitAtPrice(103));
            Assert.Equal(300m, vertical.ProfitAtPrice(130));

            SpreadNew spread = Spread.ConvertToSpreadNew(vertical);
            Assert.Equal(-200m, spread.MaxRisk);
            Assert.Equal(300m, spread.MaxReward);
        }

        [Fact]
        public void IronCondorKeepsItsCreditBetweenTheShortStrikesAndSellingOpensTheRisk()
        {
            Spread condor = SpreadFactory.CreateIronCondor(Direction.Buy, Quote(OptionType.Put, 90, 0.9m, 1.1m), Quote(OptionType.Put, 95, 1.9m, 2.1m),
                Quote(OptionType.Call, 105, 1.9m, 2.1m), Quote(OptionType.Call, 110, 0.9m, 1.1m));

            // At the midpoints, the credit is 2 + 2 - 1 - 1 = 2, so 200 is kept between the short
            // strikes 95 and 105.
            Assert.Equal(200m, condor.ProfitAtPrice(100));
            Assert.Equal(200m, condor.ProfitAtPrice(95));
            // Beyond a wing, the loss is the 5-point width less the 2 credit, so 300.
            Assert.Equal(-300m, condor.ProfitAtPrice(80));
            Assert.Equal(-300m, condor.ProfitAtPrice(125));
            SpreadNew spread = Spread.ConvertToSpreadNew(condor);
            Assert.Equal(-300m, spread.MaxRisk);
            Assert.Equal(200m, spread.MaxReward);

            SpreadNew nakedCall = Spread.ConvertToSpreadNew(SpreadFactory.CreateSingle(Direction.Sell, Quote(OptionType.Call, 100, 2.9m, 3.1m)));
            // A short call has no cap on its loss, which shows as decimal.MinValue. Its reward is
            // the 3 midpoint × 100.
            Assert.Equal(decimal.MinValue, nakedCall.MaxRisk);
            Assert.Equal(300m, nakedCall.MaxReward);

            Option far = new Option(OptionType.Call, 100, Stock, new DateTime(2030, 4, 19)) { Bid = 4.9m, Ask = 5.1m, ImpliedVolatility = 0.3 };
            SpreadNew calendar = Spread.ConvertToSpreadNew(SpreadFactory.CreateCalendar(Direction.Buy, Quote(OptionType.Call, 100, 2.9m, 3.1m), far));
            // The calendar's risk is only bounded here, between zero and a loss of 300.
            Assert.InRange(calendar.MaxRisk, -300m, 0m);
        }

        [Fact]
        public void OrderOfASpreadCarriesTheLegsCommonDivisor()
        {
            Spread spread = SpreadFactory.CreateRatioCall(Quote(OptionType.Call, 100, 2.9m, 3.1m), Quote(OptionType.Call, 105, 0.9m, 1.1m), Direction.Buy);
            // Leg quantities of 3 and 6 have a common divisor of 3, so the order's quantity
            // becomes 3 and its items become 1 and 2.
            spread.GetLeg(0).Order.Quantity = 3;
            spread.GetLeg(1).Order.Quantity = 6;
            spread.GetLeg(0).Order.LimitPrice = 3.1m;
            spread.GetLeg(1).Order.LimitPrice = 0.9m;

            OrderNew order = Spread.ConvertToSpreadNew(spread).Orders[0];

            Assert.Equal(3, order.Quantity);
            Assert.Equal(new[] { 1, 2 }, new[] { order.OrderItems[0].Quantity, order.OrderItems[1].Quantity });
            // The second leg of the ratio call is the sold one.
            Assert.Equal(Direction.Sell, order.OrderItems[1].Direction);
            // The spread's price per unit is 3.1 - 2 × 0.9 = 1.3, used both as its ask and as its
            // limit.
            Assert.Equal(3.1m - 2 * 0.9m, order.Ask);
            Assert.Equal(3.1m - 2 * 0.9m, order.LimitPrice);
        }

        [Fact]
        public void PositionAveragesItsCostAndRealizesWhatItCloses()
        {
            Option call = Quote(OptionType.Call, 100, 4.9m, 5.1m);
            var position = new SpreadPosition(new FillNew(1m, 2, "f1", "o1", Guid.Empty, "s", Direction.Buy, call.Symbol, DateTime.Today, 100), "s", call);
            // Two buys of 2 at 1 and 2 at 3 average 2 over 4 contracts.
            position.AddFill(new FillNew(3m, 2, "f2", "o1", Guid.Empty, "s", Direction.Buy, call.Symbol, DateTime.Today, 100), true);
            // Selling 3 at 4 realizes (4 - 2) × 3 × 100 = 600. The remaining contract, marked at
            // 5, carries (5 - 2) × 100 = 300 open, for 900 in total.
            position.AddFill(new FillNew(4m, 3, "f3", "o2", Guid.Empty, "s", Direction.Sell, call.Symbol, DateTime.Today, 100), true);

            Assert.Equal(1, position.Quantity);
            Assert.Equal(Direction.Buy, position.Direction);
            Assert.Equal(600m, position.ClosedEquity);
            Assert.Equal(300m, position.OpenEquity);
            Assert.Equal(900m, position.TotalEquity);

            // Selling 3 against the 1 long closes it and opens a short of 2 at 6, so the cost
            // basis is -6 × 2 × 100 = -1200.
            position.AddFill(new FillNew(6m, 3, "f4", "o3", Guid.Empty, "s", Direction.Sell, call.Symbol, DateTime.Today, 100), true);
            Assert.Equal(Direction.Sell, position.Direction);
            Assert.Equal(2, position.Quantity);
            Assert.Equal(-1200m, position.CostBasis);
        }

        [Fact]
        public void ScanGoesToTheServerAsItsRequestAndComesBackAsItems()
        {
            var scan = new Scan("calls") { MaxResults = 5 };
            scan.Strategy.SpreadType = SpreadType.Vertical;
            scan.Strategy.OptionType = OptionType.Call;
            scan.Strategy.Direction = Direction.Sell;
            scan.Strategy.HighValuation = 2;
            // Only a maximum cost of 300 is set, and the minimum is left at decimal.MinValue, so
            // the request's minimum must be inactive.
            scan.Filters.Add(new Filter(FilterType.TradeCost, decimal.MinValue, 300));
            scan.Symbols.Add("XYZ");
            var legs = new[]
            {
                new ScanLeg { Type = InstrumentType.LongOption, Ticker = "XYZ C100", Quantity = -1, Strike = 100, Bid = 3, Ask = 3.2m, Expiration = new DateTime(2030, 1, 18) },
                new ScanLeg { Type = InstrumentType.LongOption, Ticker = "XYZ C105", Quantity = 1, Strike = 105, Bid = 1, Ask = 1.2m, Expiration = new DateTime(2030, 1, 18) }
            };
            // The test expects "320" to come back as a maximum risk of 320 and "999999999" as an
            // unbounded reward, decimal.MaxValue.
            var found = new ScanSpread(InstrumentType.Equity, "XYZ 100/105", "XYZ", 1.8m, 30, "320", "999999999", legs) { UnderlyingPrice = 101 };
            found.OpenInterest.AddRange(new decimal[] { 10, 20 });
            found.Volume.AddRange(new decimal[] { 1, 2 });
            // The fake answers Scan2 with this one spread, and records the call so that its
            // arguments can be read below.
            var server = new ServiceFake<IOptionNavigatorService>().Answer("Scan2", args => new ScanResult(0, new List<ScanSpread> { found }));
            // ServerConnection.Proxy is static, so this replacement stays for later tests. This is
            // one reason the assembly runs its tests one at a time.
            ServerConnection.Proxy = server.Service;
            List<ScanResultItem> items = null;
            var done = new ManualResetEvent(false);

            // The group lookup returns empty lists, so only the scan's own symbols are used.
            ScanManager.ScanAsync(group => new List<string>(), scan, (results, errors) => { items = results; done.Set(); });

            Assert.True(done.WaitOne(10000));
            // The request's arguments are read by position from the first recorded call.
            object[] request = server.Calls[0].Value;
            Assert.Equal(ScanSpreadType.Vertical, request[0]);
            // A sold call vertical must go out as the call-short side.
            Assert.Equal(SpreadSide.CallShort, request[1]);
            Assert.Equal(StrikeValues.Moneyness.Out, ((StrikeValues)request[2]).Money);
            Assert.False(((FilterSpecs)request[3]).Filters[FilterType.TradeCost].MinActive);
            ScanResultItem item = Assert.Single(items);
            Assert.Equal(320m, item.MaxRisk);
            Assert.Equal(decimal.MaxValue, item.MaxReward);
            // The leg with quantity -1 comes back as a sell, and the 105 strike becomes the second
            // leg.
            Assert.Equal(Direction.Sell, item.Spread.GetLeg(0).Direction);
            Assert.Equal(105m, item.Spread.GetLegOption(1).StrikePrice);
            // The underlying's last price comes from the found spread's UnderlyingPrice, 101, not
            // from the shared stock at 100.
            Assert.Equal(101m, item.Spread.Underlying.Last);
            Assert.Equal(SpreadType.Vertical, item.Spread.SpreadType);
        }
    }
}
