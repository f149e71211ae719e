/*
 * Builds and scores candidate spreads on a BackgroundWorker. RunOutlookAnalysis unpacks the
 * argument list. Analyze keeps the expirations that the day limits and the earnings date allow,
 * and loads each series once through a cache. Build then yields spreads by strike index around the
 * money, and Measure rejects or scores each spread. ExpectedResult integrates the spread's profit
 * over a price density. Progress advances once per pair of series and strategy. When the run ends,
 * the caller's result list and the names of the series that failed are passed on.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Threading;
using ValreNex.OptionNavigator.Controllers.ClientControllers;
using ValreNex.OptionNavigator.Controllers.DataProvider;
using ValreNex.OptionNavigator.CoreResources;
using ValreNex.OptionNavigator.CoreResources.EventHelpers;
using ValreNex.OptionNavigator.Models.MarketClasses;
using ValreNex.OptionNavigator.Models.MarketClasses.Options;
using ValreNex.OptionNavigator.Models.MarketInterfaces;
using ValreNex.OptionNavigator.Models.MathLib;

namespace ValreNex.OptionNavigator.Controllers.Outlook
{
    /// <summary>
    /// Runs an Outlook analysis off the UI thread: every selected strategy is built from the
    /// current underlying's chain (the expirations and strikes the filter allows), measured at its
    /// first expiration with the legs' implied volatility, and kept when it passes the filter.
    /// OutlookCalcComplete comes on the thread that started the run, with the results and the
    /// series that could not be loaded.
    /// </summary>
    public class OutlookBackgroundWorker
    {
        /// <summary>
        /// The first argument is the caller's result list, and the second holds "root date" names
        /// of the series that could not be loaded.
        /// </summary>
        public event DoubleArgEventHandler<List<OutlookResult>, List<string>> OutlookCalcComplete;

        /// <summary>
        /// Starts an analysis. The arguments, by position: the OutlookFilter, an unused slot, the
        /// list that receives the results, the HashSet of WizardFilterData to build, the
        /// StrategyFilter, and a SingleArgDelegateVoid&lt;double&gt; that takes the progress in percent.
        /// </summary>
        public void RunOutlookAnalysis(List<object> arguments)
        {
            BackgroundWorker worker = new BackgroundWorker();
            List<string> failed = new List<string>();
            // The caller's own list is filled in place from the worker thread.
            List<OutlookResult> results = (List<OutlookResult>)arguments[2];
            // Arguments 1 and 4 are not read. An exception thrown in Analyze arrives as e.Error.
            worker.DoWork += (sender, e) => Analyze((OutlookFilter)arguments[0], results, (HashSet<WizardFilterData>)arguments[3],
                (SingleArgDelegateVoid<double>)arguments[5], failed);
            worker.RunWorkerCompleted += (sender, e) =>
            {
                if (e.Error != null)
                {
                    Log.Error(e.Error);
                }
                // The event also fires after an error, carrying whatever results had been added by
                // then.
                FireEvent.FireDoubleEventArg(OutlookCalcComplete, this, results, failed);
            };
            worker.RunWorkerAsync();
        }

        private static void Analyze(OutlookFilter filter, List<OutlookResult> results, HashSet<WizardFilterData> strategies, SingleArgDelegateVoid<double> progress, List<string> failed)
        {
            ChainMgr chain = ChainMgr.Instance();
            DateTime today = DateTime.Today;
            // Only the first current underlying is asked about earnings. With the filter off the
            // cutoff is DateTime.MaxValue, so no expiration is dropped for earnings.
            DateTime earnings = filter.IsFilterEarningsBeforeExpiration ? NextEarnings(chain.GetCurrentUnderlying()[0].Symbol, today) : DateTime.MaxValue;
            // The list is sorted so that the next later expiration can be found with
            // FirstOrDefault.
            List<OptionSeriesDescriptor> descriptors = chain.GetCurrentDescriptors().OrderBy(d => d.Expiration).ToList();
            // An expiration is kept only when it falls strictly before the earnings day and its
            // day count passes Allowed.
            List<OptionSeriesDescriptor> allowed = descriptors.Where(d => Allowed(filter, (d.Expiration.Date - today).Days) && d.Expiration.Date < earnings).ToList();
            // Math.Max avoids a division by zero when nothing is allowed. For example, 4 series
            // and 3 strategies give 12 steps of about 8.33 percent each.
            int steps = Math.Max(1, allowed.Count * strategies.Count);
            int step = 0;
            // Each series is loaded and priced once, though a calendar also reads the next one.
            Dictionary<OptionSeriesDescriptor, OptionSeries> loaded = new Dictionary<OptionSeriesDescriptor, OptionSeries>();
            Func<OptionSeriesDescriptor, OptionSeries> seriesOf = d =>
            {
                OptionSeries known;
                // A null result is cached too, so a failed series is neither retried nor reported
                // twice.
                return loaded.TryGetValue(d, out known) ? known : loaded[d] = Load(chain, d, today, failed);
            };
            foreach (OptionSeriesDescriptor descriptor in allowed)
            {
                OptionSeries series = seriesOf(descriptor);
                // The next expiration is searched in all the descriptors, so a calendar's far leg
                // may lie outside the allowed day range.
                OptionSeriesDescriptor next = descriptors.FirstOrDefault(d => d.Expiration > descriptor.Expiration);
                foreach (WizardFilterData strategy in strategies)
                {
                    if (series != null)
                    {
                        // A calendar with no later expiration gets a null far series and yields no
                        // spreads.
                        OptionSeries far = strategy.SpreadType == SpreadType.Calendar && next != null ? seriesOf(next) : null;
                        foreach (Spread spread in Build(strategy, filter, series, far))
                        {
                            OutlookResult result = Measure(spread, strategy, filter, series, today);
                            if (result != null)
                            {
                                results.Add(result);
                            }
                        }
                    }
                    // Progress advances even when the series failed, so the percentage reaches
                    // 100.
                    if (progress != null)
                    {
                        progress(100.0 * ++step / steps);
                    }
                }
            }
        }

        private static bool Allowed(OutlookFilter filter, int days)
        {
            // Past expirations are always rejected. For example, with a minimum of 7 days and a
            // maximum of 60, an expiration 5 days out is rejected and one 30 days out is kept.
            return days >= 0 && (!filter.IsMinDaysTilExpiration || days >= filter.MinDaysUntilExpiration)
                && (!filter.IsMaxDaysUntilExpiration || days <= filter.MaxDaysUntilExpiration);
        }

        /// <summary>
        /// The series, priced for today; null (and named in failed) when it cannot be loaded.
        /// </summary>
        private static OptionSeries Load(ChainMgr chain, OptionSeriesDescriptor descriptor, DateTime today, List<string> failed)
        {
            try
            {
                OptionSeries series = chain.GetCurrentSeries(descriptor);
                // An empty series counts as a failure, just like an exception.
                if (series != null && series.CallPutQuotes.Count > 0)
                {
                    series.CalcDerivatives(today);
                    return series;
                }
            }
            catch (Exception exp)
            {
                Log.Error(exp);
            }
            // The name is built from the root and the short date in the current culture, and
            // duplicate names are not added.
            string name = descriptor.RootName + " " + descriptor.Expiration.ToString("d", CultureInfo.CurrentCulture);
            if (!failed.Contains(name))
            {
                failed.Add(name);
            }
            return null;
        }

        /// <summary>
        /// The day of the symbol's next earnings announcement, DateTime.MaxValue when none is known.
        /// </summary>
        private static DateTime NextEarnings(string symbol, DateTime today)
        {
            DateTime next = DateTime.MaxValue;
            ManualResetEvent done = new ManualResetEvent(false);
            OptionDataAggregator.Instance.OptionMetaDataInterface.GetAnnouncementDates(new List<string> { symbol }, null, (state, records) =>
            {
                // The earliest announcement day on or after today is kept.
                foreach (DateTime date in records.Where(r => r.AnnouncementDateList != null).SelectMany(r => r.AnnouncementDateList).Where(d => d.Date >= today))
                {
                    next = date.Date < next ? date.Date : next;
                }
                done.Set();
            });
            // The wait lasts up to 10 seconds. After a timeout the method returns what has been
            // found so far, which is DateTime.MaxValue when nothing has.
            done.WaitOne(10000);
            return next;
        }

        /// <summary>
        /// The strategy's spreads on the strikes the filter allows: within StrikesAroundMoney of the
        /// money, bodies (between the legs, or the short legs of a condor) up to MaxSpreadBodyWidth
        /// strikes and wings up to MaxWingWidth strikes.
        /// </summary>
        private static IEnumerable<Spread> Build(WizardFilterData strategy, OutlookFilter filter, OptionSeries series, OptionSeries far)
        {
            List<CallPutQuote> quotes = series.CallPutQuotes;
            int atm = series.IndexOfATM;
            // The reach counts strikes, not prices. For example, an ATM index of 10 with a reach
            // of 3 gives indexes 7 to 13, clamped to the chain; with the filter off, the reach
            // covers the whole chain.
            int reach = filter.IsStrikesAroundMoney ? Math.Max(0, filter.StrikesAroundMoney) : quotes.Count;
            int low = Math.Max(0, atm - reach);
            int high = Math.Min(quotes.Count - 1, atm + reach);
            // When enabled, the body and wing widths are at least 1 strike.
            int body = filter.IsMaxSpreadBodyWidth ? Math.Max(1, filter.MaxSpreadBodyWidth) : quotes.Count;
            int wing = filter.IsMaxWingWidth ? Math.Max(1, filter.MaxWingWidth) : quotes.Count;
            Direction direction = strategy.Direction;
            bool calls = strategy.OptionType == OptionType.Call;
            for (int i = low; i <= high; i++)
            {
                switch (strategy.SpreadType)
                {
                    case SpreadType.Single:
                        yield return SpreadFactory.CreateSingle(direction, Pick(quotes[i], calls));
                        break;
                    case SpreadType.Straddle:
                        yield return SpreadFactory.CreateStraddle(direction, quotes[i].Call, quotes[i].Put);
                        break;
                    case SpreadType.Calendar:
                        // The far leg must have exactly the same strike, and the strike is skipped
                        // when the far series lacks it.
                        CallPutQuote later = far != null ? far.CallPutQuotes.FirstOrDefault(q => q.StrikePrice == quotes[i].StrikePrice) : null;
                        if (later != null)
                        {
                            yield return SpreadFactory.CreateCalendar(direction, Pick(quotes[i], calls), Pick(later, calls));
                        }
                        break;
                    case SpreadType.IronButterfly:
                        // The short put and short call both sit at i, and the wings sit w strikes
                        // out on each side, all within low to high. For example, with i=10, low=7,
                        // high=13 and a wing limit of 5, w runs from 1 to 3.
                        for (int w = 1; w <= wing && i - w >= low && i + w <= high; w++)
                        {
                            yield return SpreadFactory.CreateIronButterfly(direction, quotes[i - w].Put, quotes[i].Put, quotes[i].Call, quotes[i + w].Call);
                        }
                        break;
                    case SpreadType.Butterfly:
                        // Here i is the lower wing, i+w is the body counted twice, and i+2w is the
                        // upper wing. For example, with i=7 and high=13, w runs from 1 to 3.
                        for (int w = 1; w <= wing && i + 2 * w <= high; w++)
                        {
                            yield return SpreadFactory.CreateButterfly(direction, Pick(quotes[i], calls), Pick(quotes[i + w], calls), Pick(quotes[i + w], calls), Pick(quotes[i + 2 * w], calls));
                        }
                        break;
                    default:
                        // The upper strike j runs from one strike above i up to body strikes away.
                        for (int j = i + 1; j <= high && j - i <= body; j++)
                        {
                            if (strategy.SpreadType == SpreadType.Vertical)
                            {
                                // The call vertical passes the lower strike first, and the put
                                // vertical passes the higher strike first.
                                yield return calls ? SpreadFactory.CreateVertical(direction, quotes[i].Call, quotes[j].Call) : SpreadFactory.CreateVertical(direction, quotes[j].Put, quotes[i].Put);
                            }
                            else if (strategy.SpreadType == SpreadType.Strangle)
                            {
                                yield return SpreadFactory.CreateStrangle(direction, quotes[i].Put, quotes[j].Call);
                            }
                            else if (strategy.SpreadType == SpreadType.IronCondor)
                            {
                                // The body is i to j, and each wing reaches w strikes further out,
                                // inside low to high.
                                for (int w = 1; w <= wing && i - w >= low && j + w <= high; w++)
                                {
                                    yield return SpreadFactory.CreateIronCondor(direction, quotes[i - w].Put, quotes[i].Put, quotes[j].Call, quotes[j + w].Call);
                                }
                            }
                        }
                        break;
                }
            }
        }

        private static Option Pick(CallPutQuote quote, bool call)
        {
            return call ? quote.Call : quote.Put;
        }

        /// <summary>
        /// The spread's measures for one spread, or null when it fails the filter.
        /// </summary>
        private static OutlookResult Measure(Spread spread, WizardFilterData strategy, OutlookFilter filter, OptionSeries series, DateTime today)
        {
            // Only option legs are checked. A leg with neither a bid nor an ask rejects the
            // spread, and the volume minimum applies to each leg.
            List<Option> options = spread.LegsDeprecated.Select(leg => leg.Security).OfType<Option>().ToList();
            if (options.Any(o => o.Bid <= 0 && o.Ask <= 0) || (filter.IsMinVolume && options.Any(o => o.Volume < filter.MinVolume)))
            {
                return null;
            }
            Option first = options[0];
            decimal atmStrike = series.CallPutQuotes[series.IndexOfATM].StrikePrice;
            // Moneyness is judged from the first option leg against the ATM strike. For example,
            // with an ATM strike of 100, a 95 call is in the money and a 95 put is out of the
            // money.
            bool atTheMoney = first.StrikePrice == atmStrike;
            bool inTheMoney = !atTheMoney && (first.OptionType == OptionType.Call ? first.StrikePrice < atmStrike : first.StrikePrice > atmStrike);
            if ((filter.IsExcludeATM && atTheMoney) || (filter.IsExcludeITM && inTheMoney) || (filter.IsExcludeOTM && !atTheMoney && !inTheMoney))
            {
                return null;
            }

            // The name is set before the conversion so that the SpreadNew and the description both
            // carry it.
            spread.Name = Spread.GenerateName(spread);
            SpreadNew spreadNew = Spread.ConvertToSpreadNew(spread);
            // Commissions are one flat amount per spread.
            decimal commissions = filter.IsIncludeCommissions ? filter.Commissions : 0;
            decimal maxProfit = spreadNew.MaxReward;
            decimal maxRisk = spreadNew.MaxRisk;
            double iv = spread.ImpliedVolatility;
            DateTime expiration = options.Min(o => o.Expiration.Date);
            int days = (expiration - today).Days;
            // A maximum profit of decimal.MaxValue or a maximum risk of decimal.MinValue passes
            // through with no commissions taken off. Direction follows the strategy's IsCredit
            // flag, and the probability of profit is scaled to percent.
            OutlookResult result = new OutlookResult
            {
                Spread = spreadNew,
                SpreadDescription = strategy.Description + " " + spread.Name,
                Direction = strategy.IsCredit ? Direction.Sell : Direction.Buy,
                MaxProfit = maxProfit == decimal.MaxValue ? maxProfit : maxProfit - commissions,
                MaxRisk = maxRisk == decimal.MinValue ? maxRisk : maxRisk - commissions,
                ProbabilityOfProfit = spread.ProbabilityOfProfit(today) * 100,
                Cost = spread.Cost + commissions,
                Delta = spread.Delta,
                Gamma = spread.Gamma,
                Theta = spread.Theta,
                Vega = spread.Vega,
                IV = new IVData { IsIVValue = iv > 0, IVValue = iv },
                Expiration = expiration,
                DaysToExpiration = days,
                ExpectedResult = ExpectedResult(spread, iv, days, commissions)
            };
            // With a finite risk, the margin is the negated risk. Otherwise it is 20 percent of
            // the underlying price times the multiplier times the number of short legs; for
            // example, 0.2 × 50 × 100 × 1 = 1000.
            result.Margin = maxRisk != decimal.MinValue ? -maxRisk
                : 0.2m * spread.Underlying.BestPrice * first.PricingInfo.PriceMultiplier * spread.LegsDeprecated.Count(leg => leg.Direction == Direction.Sell);
            // Any enabled IV bound also requires an IV above zero. The delta bound uses the
            // absolute delta, and the profit bound uses the profit after commissions.
            bool keep = (!filter.IsMinIV || (iv > 0 && iv >= filter.MinIV)) && (!filter.IsMaxIV || (iv > 0 && iv <= filter.MaxIV))
                && (!filter.IsMinProbabilityProfit || result.ProbabilityOfProfit >= filter.MinProbabilityProfit)
                && (!filter.IsMaxProbabilityProfit || result.ProbabilityOfProfit <= filter.MaxProbabilityProfit)
                && (!filter.IsMinDelta || Math.Abs(result.Delta) >= filter.MinDelta)
                && (!filter.IsMinProfit || result.MaxProfit >= (decimal)filter.MinProfit);
            return keep ? result : null;
        }

        /// <summary>
        /// The profit at the first expiration weighted by the chance of each underlying price (a
        /// lognormal walk at the spread's implied volatility), less the commissions.
        /// </summary>
        private static ExpectedResultData ExpectedResult(Spread spread, double iv, int days, decimal commissions)
        {
            // Without an IV or an underlying price, the result carries no value and prints "No
            // Data".
            if (iv <= 0 || spread.Underlying == null || spread.Underlying.BestPrice <= 0)
            {
                return new ExpectedResultData();
            }
            // A zero day count is raised to 1 so that a same-day expiration still gets a spread of
            // prices.
            SortedDictionary<double, double> densities = NormalDistributions.ProbabilityAtPrices((double)spread.Underlying.BestPrice, 5, 401, Math.Max(days, 1), iv);
            double expected = 0;
            double weight = 0;
            double previous = double.NaN;
            // Each point's density times the gap to the previous price weights the profit at that
            // price, and dividing by the total weight makes the weights sum to 1. For example,
            // weights of 0.3 and 0.1 with profits of 200 and -100 give (60 - 10) / 0.4 = 125, less
            // commissions.
            foreach (KeyValuePair<double, double> point in densities)
            {
                if (!double.IsNaN(previous))
                {
                    double width = point.Key - previous;
                    expected += (double)spread.ProfitAtPrice((decimal)point.Key) * point.Value * width;
                    weight += point.Value * width;
                }
                previous = point.Key;
            }
            // A total weight of zero yields a result with no value.
            return weight > 0 ? new ExpectedResultData { IsExpectedResultValue = true, ExpectedResultValue = (decimal)(expected / weight) - commissions } : new ExpectedResultData();
        }
    }
}
