/*
 * Runs an option spread scan in the background and reports results through a callback. ScanAsync
 * hands the work to RunScanAsync on another thread. RunScanAsync turns the Scan's strategy into a
 * spread side, strike values, filter specs and a ScanSpreadType. It can replace the symbol list
 * from a symbol group. It then calls ServerConnection.Scan and converts each returned ScanSpread
 * into a ScanResultItem through ConvertScanSpread and ConvertScanLeg. The Scan object passed in is
 * changed: its Symbols, LastRun and IsChanged. The callback is invoked in every case with the
 * results and any error messages gathered.
 */
using System;
using System.Linq;
using System.Threading;
using System.Collections.Generic;

using ValreNex.Utility.InstrumentLib;

using ValreNex.OptionNavigator.Models.MarketClasses;
using ValreNex.OptionNavigator.Models.MarketInterfaces;
using ValreNex.OptionNavigator.CoreResources;

using Spread = ValreNex.OptionNavigator.Models.MarketClasses.Spread;
using Option = ValreNex.OptionNavigator.Models.MarketClasses.Option;
using SpreadSide = ValreNex.Utility.InstrumentLib.Options.Spreads.Spread.SpreadSide;

namespace ValreNex.OptionNavigator.Server.Common
{
    public class ScanManager
    {
        /// <summary>
        /// Returns at once. The delegate's BeginInvoke runs RunScanAsync on a thread-pool thread,
        /// with no EndInvoke, so output arrives only through the callback.
        /// </summary>
        public static void ScanAsync(Func<string, List<string>> GetGroupSymbols, Scan scan, Action<List<ScanResultItem>, List<string>> callback)
        {
            Action<Func<string, List<string>>, Scan, Action<List<ScanResultItem>, List<string>>> async = RunScanAsync;
            async.BeginInvoke(GetGroupSymbols, scan, callback, null, null);
        }

        private static void RunScanAsync(Func<string, List<string>> GetGroupSymbols, Scan scan, Action<List<ScanResultItem>, List<string>> callback)
        {
            var scanResults = new List<ScanResultItem>();
            var scanErrors = new List<string>();

            try
            {
                SpreadSide spreadSide;
                // Buy gives the long call or put side. Any other direction gives the matching
                // short side.
                if (scan.Strategy.Direction == Direction.Buy)
                {
                    spreadSide = scan.Strategy.OptionType == OptionType.Call ? SpreadSide.Call : SpreadSide.Put;
                }
                else
                {
                    spreadSide = scan.Strategy.OptionType == OptionType.Call ? SpreadSide.CallShort : SpreadSide.PutShort;
                }

                var strikeValues = new StrikeValues();
                strikeValues.A = scan.Strategy.HighValuation;
                strikeValues.B = scan.Strategy.LowValuation;
                strikeValues.C = scan.Strategy.LeftWidth;
                strikeValues.D = scan.Strategy.RightWidth;
                strikeValues.E = scan.Strategy.MidWidth;

                // Checked in order. LowValuation 0 gives Out even when HighValuation is also 0.
                // Only HighValuation 0 gives In. Both nonzero gives At.
                if (scan.Strategy.LowValuation == 0)
                {
                    strikeValues.Money = StrikeValues.Moneyness.Out;
                }
                else if (scan.Strategy.HighValuation == 0)
                {
                    strikeValues.Money = StrikeValues.Moneyness.In;
                }
                else
                {
                    strikeValues.Money = StrikeValues.Moneyness.At;
                }

                var filters = new FilterSpecs();
                foreach (var sr in scan.Filters)
                {
                    // A bound counts as set only when it differs from its type's extreme, so a
                    // Minimum of decimal.MinValue or a Maximum of decimal.MaxValue leaves that
                    // side open.
                    var fs = new FilterSpec(sr.FilterType, sr.Minimum != decimal.MinValue, sr.Minimum, sr.Maximum != decimal.MaxValue, sr.Maximum);
                    filters.Filters.Add(fs.FilterType, fs);
                }

                // Run the scan in this separate thread because it can take a while.
                ScanSpreadType spreadType = ScanSpreadType.Single;
                // Unlisted spread types stay Single. Ratio maps to Back when the direction is
                // short. The scanner's strategy names (LongCall, CallDebitSpread, ...) map to
                // their shapes.
                switch (scan.Strategy.SpreadType)
                {
                    case SpreadType.Single:
                    case SpreadType.LongCall:
                    case SpreadType.LongPut:
                        spreadType = ScanSpreadType.Single;
                        break;
                    case SpreadType.Straddle:
                        spreadType = ScanSpreadType.Straddle;
                        break;
                    case SpreadType.Strangle:
                        spreadType = ScanSpreadType.Strangle;
                        break;
                    case SpreadType.Vertical:
                    case SpreadType.CallDebitSpread:
                    case SpreadType.PutCreditSpread:
                        spreadType = ScanSpreadType.Vertical;
                        break;
                    case SpreadType.Ratio:
                        spreadType = scan.Strategy.Direction == Direction.Buy ? ScanSpreadType.Ratio : ScanSpreadType.Back;
                        break;
                    case SpreadType.Butterfly:
                    case SpreadType.CallDebitButterfly:
                    case SpreadType.CallCreditButterfly:
                        spreadType = ScanSpreadType.Butterfly;
                        break;
                    case SpreadType.IronButterfly:
                    case SpreadType.CallIronButterfly:
                    case SpreadType.PutIronButterfly:
                        spreadType = ScanSpreadType.ButterflyIron;
                        break;
                    case SpreadType.Condor:
                        spreadType = ScanSpreadType.Condor;
                        break;
                    case SpreadType.IronCondor:
                        spreadType = ScanSpreadType.CondorIron;
                        break;
                    case SpreadType.Calendar:
                    case SpreadType.CalendarCallSpread:
                    case SpreadType.CalendarPutSpread:
                        spreadType = ScanSpreadType.Calendar;
                        break;
                    case SpreadType.CoveredCall:
                    case SpreadType.CoveredPut:
                    case SpreadType.CoveredPac:
                        spreadType = ScanSpreadType.Covered;
                        break;
                }

                // A non-empty GroupId replaces any symbols already on the scan with the group's
                // symbols.
                if (scan.GroupId.Length > 0)
                {
                    scan.Symbols.Clear();
                    scan.Symbols.AddRange(GetGroupSymbols(scan.GroupId));

                    // Check if there are any valid symbols for the server to use.  This scan might be for something other than stocks so not all situations are errors.
                    bool found = false;
                    foreach (var symbol in scan.Symbols)
                    {
                        // This is the best way to determine if a symbol is a stock.  Other logic such as the 1-5 character test does not find BRK/B type symbols.
                        if (!symbol.Contains("-") && !symbol.StartsWith("$"))
                        {
                            found = true;
                            break;
                        }
                    }
                    // The ArgumentException is caught by the general handler below, which adds a
                    // second message. The callback then gets both messages and no results.
                    if (!found)
                    {
                        scanErrors.Add("There are no equities in the selected Symbol Group.  You can only filter for equities.");
                        throw new ArgumentException("Error with scan request.  No equities in desired symbol group.");
                    }
                }

                // Blocking call on this background thread. A TimeoutException from it is turned
                // into a user message below.
                var results = ServerConnection.Scan(
                    spreadType,
                    spreadSide,
                    strikeValues,
                    filters,
                    scan.Symbols.ToArray(),
                    scan.MaxResults,
                    scan.Strategy.ExpirationSpan);

                // LastRun and IsChanged are set only after the server call returns, and before any
                // results are converted.
                scan.LastRun = DateTime.Now;
                scan.IsChanged = true;

                foreach (var s in results.Spreads)
                {
                    var _sr = new ScanResultItem();
                    _sr.ExpectedProfit = s.ExpectedProfit;
                    _sr.ExpirationDays = s.ExpirationDays;
                    // The exact string "999999999" is mapped to decimal.MaxValue. Other text is
                    // parsed with NumberStyles.Any in the current culture, which accepts currency
                    // symbols, thousands separators and parentheses. A parse failure ends the
                    // loop, and items added so far still reach the callback.
                    if (s.MaxReward == "999999999")
                    {
                        _sr.MaxReward = decimal.MaxValue;
                    }
                    else
                    {
                        _sr.MaxReward = decimal.Parse(s.MaxReward, System.Globalization.NumberStyles.Any);
                    }
                    if (s.MaxRisk == "999999999")
                    {
                        _sr.MaxRisk = decimal.MaxValue;
                    }
                    else
                    {
                        _sr.MaxRisk = decimal.Parse(s.MaxRisk, System.Globalization.NumberStyles.Any);
                    }
                    _sr.ProbabilityOfProfit = s.ProbabilityOfProfit;
                    _sr.TradePrice = s.TradePrice;
                    _sr.Spread = ConvertScanSpread(s);
                    // The scan's own strategy type is written over the spread's type. The caller
                    // therefore sees, for example, CallDebitSpread rather than the Vertical shape
                    // sent to the server.
                    _sr.Spread.SpreadType = scan.Strategy.SpreadType;
                    _sr.SetDeltas(s.Deltas);
                    _sr.SetThetas(s.Thetas);

                    scanResults.Add(_sr);
                }
            }
            catch (TimeoutException)
            {
                // Timeouts get their own message and are not logged, unlike other exceptions.
                scanErrors.Add("Timeout occurred while running scan.  Please check your criteria and try again.  If the problem persists the scan may need to be modified to use fewer symbols or filters.");
            }
            catch (Exception e)
            {
                Log.Error(e);
                scanErrors.Add("The scan failed for the following reason: " + e.Message);
            }
            finally
            {
                // Runs on success and on failure, passing whatever results were built before any
                // exception. A null callback discards them.
                if (callback != null)
                {
                    callback.Invoke(scanResults, scanErrors);
                }
            }
        }

        /// <summary>
        /// Builds one underlying from the scan spread and converts every leg against that same
        /// instance. Underlying types other than Future, Equity or ETF throw, which aborts the
        /// whole result loop in RunScanAsync.
        /// </summary>
        private static Spread ConvertScanSpread(ScanSpread scanSpread)
        {
            var spread = new Spread();

            Security underlying;
            switch (scanSpread.UnderlyingType)
            {
                case InstrumentType.Future:
                    underlying = new Future(scanSpread.Ticker);
                    break;
                case InstrumentType.Equity:
                case InstrumentType.ETF:
                    underlying = new Models.MarketClasses.Equity(scanSpread.Ticker);
                    break;
                default:
                    throw new ArgumentException("Invalid underlying type.  Could not convert ScanSpread.");
            }
            underlying.HistoricVolatility = scanSpread.HistoricalVolatility;
            var equity = underlying as Models.MarketClasses.Equity;
            // Only equity and ETF underlyings receive next earnings and last price. A Future keeps
            // its defaults for both.
            if (equity != null)
            {
                equity.NextEarnings = scanSpread.UnderlyingNextEarnings;
                ((Security)equity).Last = scanSpread.UnderlyingPrice;
            }
            // OpenInterest and Volume are read in step with Legs, so each needs at least
            // Legs.Length entries. The spread-level ImpliedVolatility goes to every leg.
            for (int i = 0; i < scanSpread.Legs.Length; i++)
            {
                var sl = scanSpread.Legs[i];
                var leg = ConvertScanLeg(underlying, scanSpread.OpenInterest[i], scanSpread.Volume[i], scanSpread.ImpliedVolatility, sl);
                spread.LegsDeprecated.Add(leg);
            }

            return (spread);
        }

        /// <summary>
        /// Turns a signed scan leg into an order leg. The sign gives direction and the absolute
        /// value gives quantity, so -2 becomes Sell 2.
        /// </summary>
        private static Leg ConvertScanLeg(Security security, decimal openInterest, decimal volume, double iv, ScanLeg scanLeg)
        {
            // A zero quantity becomes 1, written back onto the scan leg, so such a leg is treated
            // as Buy 1.
            if (scanLeg.Quantity == 0)
            {
                scanLeg.Quantity = 1;
            }
            var leg = new Leg();
            leg.Order.Quantity = Math.Abs(scanLeg.Quantity);
            leg.Direction = scanLeg.Quantity < 0 ? Direction.Sell : Direction.Buy;

            // Only InstrumentType.Equity takes this branch. Every other type goes to the option
            // branch, which accepts only LongOption and ShortOption.
            if (scanLeg.Type == InstrumentType.Equity)
            {
                // The quotes are written onto the underlying instance shared by all legs of the
                // spread. With several equity legs, the last one converted sets the values.
                leg.Security = security;
                security.Bid = scanLeg.Bid;
                security.Ask = scanLeg.Ask;
                security.OpenInterest = openInterest;
                security.Volume = volume;
                // Limit and stop prices are both set to the same best price.
                leg.Order.LimitPrice = security.BestPrice;
                leg.Order.StopPrice = security.BestPrice;
            }
            else
            {
                var option = new Option(security);
                leg.Security = (Security)option;
                // Any other type throws here and ends the conversion of all remaining spreads in
                // RunScanAsync.
                switch (scanLeg.Type)
                {
                    case InstrumentType.LongOption:
                        option.OptionType = OptionType.Call;
                        break;
                    case InstrumentType.ShortOption:
                        option.OptionType = OptionType.Put;
                        break;
                    default:
                        throw new ArgumentException("Invalid ScanLeg InstrumentType.  Cannot convert ScanLeg to Position.");
                }
                option.StrikePrice = scanLeg.Strike;
                ((Security)option).Symbol = scanLeg.Ticker;
                option.Expiration = scanLeg.Expiration;
                ((Security)option).Bid = scanLeg.Bid;
                ((Security)option).Ask = scanLeg.Ask;
                ((Security)option).OpenInterest = openInterest;
                ((Security)option).Volume = volume;
                option.ImpliedVolatility = iv;
                // Limit and stop prices both take the option's best price, computed from the
                // quotes and volatility set just above.
                leg.Order.LimitPrice = option.BestOptionPrice;
                leg.Order.StopPrice = option.BestOptionPrice;
            }

            return (leg);
        }
    }
}
