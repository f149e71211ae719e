// Stand-in for the Options Server (not the real server): the server contract answered from the
// market of market.txt.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.ServiceModel;
using ValreNex.Models.SharedModels;
using ValreNex.OptionNavigator.Models.MarketClasses;
using ValreNex.OptionNavigator.Models.MarketClasses.OptionFormulas;
using ValreNex.OptionNavigator.Models.MarketInterfaces;
using ValreNex.OptionNavigator.Server.Common;
using ValreNex.Utility.InstrumentLib;
using Option = ValreNex.OptionNavigator.Models.MarketClasses.Option;
using Spread = ValreNex.Utility.InstrumentLib.Options.Spreads.Spread;

namespace OptionsServer
{
    /// <summary>
    /// The Options Server's contract over the stand-in's market: chains, quotes, histories,
    /// volatilities and scans are computed from it. It counts the calls of each operation (its
    /// profiles) and takes a login with any non-empty id.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class OptionNavigatorService : IOptionNavigatorService
    {
        private readonly string m_dataFile;
        private readonly Dictionary<string, int> m_profiles = new Dictionary<string, int>();
        private MarketModel m_market;

        public OptionNavigatorService(string dataFile)
        {
            m_dataFile = dataFile;
            m_market = new MarketModel(dataFile);
        }

        public bool Login(string id)
        {
            Count("Login");
            return !string.IsNullOrEmpty(id);
        }

        public void Logoff()
        {
            Count("Logoff");
        }

        /// <summary>
        /// There are no futures in the stand-in's market.
        /// </summary>
        public FutureProduct GetFutureStructure(string ticker)
        {
            Count("GetFutureStructure");
            return null;
        }

        public ValreNex.OptionNavigator.Server.Common.Equity GetEquityStructure(string ticker)
        {
            Count("GetEquityStructure");
            MarketModel.Underlying underlying = m_market.Find(ticker);
            if (underlying == null || underlying.Type != SecurityType.Equity)
            {
                return null;
            }
            Security security = m_market.Security(underlying, DateTime.Now);
            return new ValreNex.OptionNavigator.Server.Common.Equity
            {
                Ticker = ticker,
                Description = underlying.Name,
                Pricing = security.Price,
                EODPrice = security.Last,
                AnnualDividendRate = underlying.Dividend
            };
        }

        public List<OptionSeriesDescriptor> GetOptionSeriesDescriptors(string underlyingSymbol, DateTime atDate)
        {
            List<Security> underlyings;
            return GetOptionSeriesDescriptors2(underlyingSymbol, atDate, out underlyings);
        }

        public List<OptionSeriesDescriptor> GetOptionSeriesDescriptors2(string underlyingSymbol, DateTime atDate, out List<Security> underlyingSecurities)
        {
            Count("GetOptionSeriesDescriptors2");
            underlyingSecurities = new List<Security>();
            MarketModel.Underlying underlying = m_market.Find(underlyingSymbol);
            if (underlying == null)
            {
                return new List<OptionSeriesDescriptor>();
            }
            underlyingSecurities.Add(m_market.Security(underlying, atDate));
            return m_market.Expirations(atDate).Select(expiration => new OptionSeriesDescriptor
            {
                RootName = underlyingSymbol,
                FamilyName = underlyingSymbol,
                UnderlyingType = underlying.Type,
                Expiration = expiration,
                DateOfDescription = atDate
            }).ToList();
        }

        public List<OptionSeries> GetOptionSeries(List<OptionSeriesDescriptor> descriptors)
        {
            Count("GetOptionSeries");
            return descriptors.Where(descriptor => m_market.Find(descriptor.RootName) != null)
                .Select(descriptor => m_market.Series(m_market.Find(descriptor.RootName), descriptor, descriptor.DateOfDescription)).ToList();
        }

        public ScanResult Scan(ScanSpreadType type, Spread.SpreadSide direction, StrikeValues strikes, FilterSpecs filters, string[] symbols, int maxResults)
        {
            return Scan2(type, direction, strikes, filters, symbols, maxResults, 0);
        }

        /// <summary>
        /// Finds single options and verticals (others give no result) of the symbols (every symbol
        /// of the market when none is given) on the first expiration at least a week out (later by
        /// the expiration span), by moneyness and width (E, in price), that pass the filters, the
        /// most expected profit first.
        /// </summary>
        public ScanResult Scan2(ScanSpreadType type, Spread.SpreadSide direction, StrikeValues strikes, FilterSpecs filters, string[] symbols, int maxResults, int expirationSpan)
        {
            Count("Scan2");
            List<ScanSpread> found = new List<ScanSpread>();
            if (type == ScanSpreadType.Single || type == ScanSpreadType.Vertical)
            {
                IEnumerable<string> scanned = symbols == null || symbols.Length == 0 ? m_market.Symbols : symbols;
                foreach (MarketModel.Underlying underlying in scanned.Select(m_market.Find).Where(u => u != null))
                {
                    found.AddRange(ScanUnderlying(underlying, type, direction, strikes, expirationSpan).Where(spread => Passes(spread, filters)));
                }
            }
            return new ScanResult(0, found.OrderByDescending(spread => spread.ExpectedProfit).Take(maxResults).ToList());
        }

        private IEnumerable<ScanSpread> ScanUnderlying(MarketModel.Underlying underlying, ScanSpreadType type, Spread.SpreadSide side, StrikeValues strikes, int expirationSpan)
        {
            DateTime expiration = m_market.Expirations(DateTime.Today).Where(e => e >= DateTime.Today.AddDays(7)).Skip(Math.Max(0, expirationSpan)).First();
            OptionSeries series = m_market.Series(underlying, new OptionSeriesDescriptor { RootName = underlying.Symbol, Expiration = expiration }, DateTime.Today);
            bool call = side == Spread.SpreadSide.Call || side == Spread.SpreadSide.CallShort;
            int sign = side == Spread.SpreadSide.Call || side == Spread.SpreadSide.Put ? 1 : -1;
            decimal price = series.Underlying.Last;
            decimal width = strikes.E > 0 ? strikes.E : series.MinimumStrikeDistance;
            List<Option> options = series.CallPutQuotes.Select(quote => call ? quote.Call : quote.Put).ToList();
            for (int i = 0; i < options.Count; i++)
            {
                bool inTheMoney = call ? options[i].StrikePrice < price : options[i].StrikePrice > price;
                bool atTheMoney = i == series.IndexOfATM;
                if (strikes.Money == StrikeValues.Moneyness.At ? !atTheMoney : (strikes.Money == StrikeValues.Moneyness.In) != inTheMoney || atTheMoney)
                {
                    continue;
                }
                if (type == ScanSpreadType.Single)
                {
                    yield return Build(underlying, series, new[] { options[i] }, new[] { sign });
                }
                else
                {
                    Option other = options.FirstOrDefault(option => option.StrikePrice >= options[i].StrikePrice + width);
                    if (other != null)
                    {
                        Option near = call ? options[i] : other;
                        Option far = call ? other : options[i];
                        yield return Build(underlying, series, new[] { near, far }, new[] { sign, -sign });
                    }
                }
            }
        }

        /// <summary>
        /// A scanned spread of options with their signed quantities: its price, risk, reward and
        /// chance of profit at expiration, from the spread's profit over the price range.
        /// </summary>
        private ScanSpread Build(MarketModel.Underlying underlying, OptionSeries series, Option[] options, int[] quantities)
        {
            ValreNex.OptionNavigator.Models.MarketClasses.Spread spread = new ValreNex.OptionNavigator.Models.MarketClasses.Spread();
            List<ScanLeg> legs = new List<ScanLeg>();
            for (int i = 0; i < options.Length; i++)
            {
                Direction direction = quantities[i] > 0 ? Direction.Buy : Direction.Sell;
                spread.LegsDeprecated.Add(new Leg(options[i], new Order { Direction = direction, Quantity = 1 }));
                legs.Add(new ScanLeg
                {
                    Type = options[i].OptionType == OptionType.Call ? InstrumentType.LongOption : InstrumentType.ShortOption,
                    Ticker = options[i].Symbol,
                    Quantity = quantities[i],
                    Strike = options[i].StrikePrice,
                    Expiration = options[i].Expiration,
                    Bid = options[i].Bid,
                    Ask = options[i].Ask
                });
            }
            ValreNex.OptionNavigator.Models.MarketClasses.Options.SpreadNew asNew = ValreNex.OptionNavigator.Models.MarketClasses.Spread.ConvertToSpreadNew(spread);
            double price = (double)series.Underlying.Last;
            int days = (int)(options[0].Expiration - DateTime.Today).TotalDays;
            double probability = 0;
            double expected = 0;
            double previous = 0;
            foreach (KeyValuePair<double, double> point in ValreNex.OptionNavigator.Models.MathLib.NormalDistributions.ProbabilityAtPrices(price, 5, 1001, days, underlying.Volatility))
            {
                if (previous > 0)
                {
                    double profit = (double)spread.ProfitAtPrice((decimal)point.Key);
                    double weight = point.Value * (point.Key - previous);
                    probability += profit > 0 ? weight : 0;
                    expected += profit * weight;
                }
                previous = point.Key;
            }
            ScanSpread scanned = new ScanSpread(InstrumentType.Equity, ValreNex.OptionNavigator.Models.MarketClasses.Spread.GenerateName(spread), underlying.Symbol,
                spread.Ask, days, Money(asNew.MaxRisk), Money(asNew.MaxReward), legs.ToArray());
            scanned.UnderlyingPrice = series.Underlying.Last;
            scanned.ImpliedVolatility = underlying.Volatility;
            scanned.HistoricalVolatility[20] = series.Underlying.HistoricVolatility[20];
            scanned.ProbabilityOfProfit = Math.Round((decimal)probability, 4);
            scanned.ExpectedProfit = Math.Round((decimal)expected, 2);
            for (int i = 0; i < options.Length; i++)
            {
                options[i].CalculateDerivatives(OptionCalculator.CurrentCalculator);
                scanned.Volume.Add(options[i].Volume);
                scanned.OpenInterest.Add(options[i].OpenInterest);
                scanned.Deltas.Add(quantities[i] * options[i].Delta);
                scanned.Thetas.Add(quantities[i] * options[i].Theta);
                scanned.Gammas.Add(quantities[i] * options[i].Gamma);
            }
            return scanned;
        }

        /// <summary>
        /// A money amount as the server writes it: 999999999 without a limit, a loss as a positive amount.
        /// </summary>
        private static string Money(decimal amount)
        {
            return amount == decimal.MaxValue || amount == decimal.MinValue ? "999999999" : Math.Abs(amount).ToString(CultureInfo.InvariantCulture);
        }

        private static bool Passes(ScanSpread spread, FilterSpecs filters)
        {
            return filters.Filters.Values.All(filter => Values(spread, filter.FilterType)
                .All(value => !(filter.MinActive && value < filter.MinValue) && !(filter.MaxActive && value > filter.MaxValue)));
        }

        /// <summary>
        /// What a scanned spread carries for a filter (nothing for Rho and Vega): a value for the
        /// spread, or one a leg for the legs' quotes, liquidity and distance from the price. Percent
        /// for the probability and the volatilities.
        /// </summary>
        private static IEnumerable<decimal> Values(ScanSpread spread, FilterType type)
        {
            Func<string, decimal> money = text => text == "999999999" ? decimal.MaxValue : decimal.Parse(text, CultureInfo.InvariantCulture);
            Func<ScanLeg, decimal> days = leg => (decimal)(leg.Expiration - DateTime.Today).TotalDays;
            decimal risk = money(spread.MaxRisk), reward = money(spread.MaxReward);
            decimal deviation = spread.UnderlyingPrice * (decimal)(spread.ImpliedVolatility * Math.Sqrt(spread.ExpirationDays / 365.0));
            switch (type)
            {
                case FilterType.TradeCost:
                    return new[] { spread.TradePrice * 100 };
                case FilterType.TradeRisk:
                    return new[] { risk };
                case FilterType.TradeMaxReward:
                    return new[] { reward };
                case FilterType.TradeRiskRewardRatio:
                    return new[] { reward == decimal.MaxValue ? 0 : risk == decimal.MaxValue || reward == 0 ? decimal.MaxValue : risk / reward };
                case FilterType.ProbabilityProfit:
                    return new[] { spread.ProbabilityOfProfit * 100 };
                case FilterType.ExpectedProfit:
                    return new[] { spread.ExpectedProfit };
                case FilterType.Delta:
                    return new[] { (decimal)spread.Deltas.Sum() };
                case FilterType.Gamma:
                    return new[] { (decimal)spread.Gammas.Sum() };
                case FilterType.Theta:
                    return new[] { (decimal)spread.Thetas.Sum() };
                case FilterType.Expiration:
                    return new[] { (decimal)spread.ExpirationDays };
                case FilterType.ExpirationShort:
                    return new[] { spread.Legs.Min(days) };
                case FilterType.ExpirationLong:
                    return new[] { spread.Legs.Max(days) };
                case FilterType.ImpliedVolatility:
                    return new[] { (decimal)spread.ImpliedVolatility * 100 };
                case FilterType.HistoricalVolatility:
                    return spread.HistoricalVolatility.ContainsKey(20) ? new[] { (decimal)spread.HistoricalVolatility[20] * 100 } : new decimal[0];
                case FilterType.OptionBid:
                    return spread.Legs.Select(leg => leg.Bid);
                case FilterType.OptionAsk:
                    return spread.Legs.Select(leg => leg.Ask);
                case FilterType.LiquidVolume:
                    return spread.Volume;
                case FilterType.LiquidOpenInterest:
                    return spread.OpenInterest;
                case FilterType.StandardDeviation:
                    return deviation > 0 ? spread.Legs.Select(leg => Math.Abs(leg.Strike - spread.UnderlyingPrice) / deviation) : new decimal[0];
                case FilterType.DaysToEarnings:
                    return spread.UnderlyingNextEarnings > DateTime.MinValue ? new[] { (decimal)(spread.UnderlyingNextEarnings - DateTime.Today).TotalDays } : new decimal[0];
                default:
                    return new decimal[0];
            }
        }

        /// <summary>
        /// The quotes of an underlying and of the options of its nearest expiration, now.
        /// </summary>
        public Dictionary<string, Prices> RefreshPrices(string underlying)
        {
            Count("RefreshPrices");
            Dictionary<string, Prices> prices = new Dictionary<string, Prices>();
            MarketModel.Underlying found = m_market.Find(underlying);
            if (found == null)
            {
                return prices;
            }
            Security security = m_market.Security(found, DateTime.Now);
            prices[underlying] = security.Price;
            foreach (DateTime expiration in m_market.Expirations(DateTime.Today))
            {
                foreach (CallPutQuote quote in m_market.Series(found, new OptionSeriesDescriptor { RootName = underlying, Expiration = expiration }, DateTime.Now).CallPutQuotes)
                {
                    prices[quote.Call.Symbol] = quote.Call.Price;
                    prices[quote.Put.Symbol] = quote.Put.Price;
                }
            }
            return prices;
        }

        /// <summary>
        /// Reads the market file again.
        /// </summary>
        public void RefreshTables(int table)
        {
            Count("RefreshTables");
            m_market = new MarketModel(m_dataFile);
        }

        public void RemLog(int code, string p1, string p2, string p3)
        {
            Count("RemLog");
            Console.WriteLine("{0} {1} {2} {3}", code, p1, p2, p3);
        }

        public void ResetProfile(uint fromID, uint toID)
        {
            lock (m_profiles)
            {
                m_profiles.Clear();
            }
        }

        /// <summary>
        /// How often each operation was called, "name: count".
        /// </summary>
        public string[] GetProfiles(uint fromID, uint toID)
        {
            lock (m_profiles)
            {
                return m_profiles.OrderBy(p => p.Key).Skip((int)fromID - 1).Take((int)(toID - fromID + 1)).Select(p => p.Key + ": " + p.Value).ToArray();
            }
        }

        public void FlushLog()
        {
            Console.Out.Flush();
        }

        public Dictionary<string, Security> GetSecurityList(List<string> symbolList, DateTime lastUpdated)
        {
            Count("GetSecurityList");
            return Securities(symbolList, DateTime.Now);
        }

        /// <summary>
        /// The symbol's daily prices from one date to another.
        /// </summary>
        public Security[] GetPriceData(string symbol, DateTime beginDate, DateTime endDate)
        {
            Count("GetPriceData");
            MarketModel.Underlying underlying = m_market.Find(symbol);
            List<Security> days = new List<Security>();
            for (DateTime day = beginDate.Date; underlying != null && day <= endDate.Date; day = day.AddDays(1))
            {
                if (ValreNex.Journal.TradingDays.IsTradingDay(day))
                {
                    days.Add(m_market.Security(underlying, day));
                }
            }
            return days.ToArray();
        }

        public Dictionary<string, Security> GetSecurityHistory(List<string> symbolList, DateTime symbolDate, DateTime quoteDate)
        {
            Count("GetSecurityHistory");
            return Securities(symbolList, quoteDate);
        }

        public List<Security> HistoricalPricesForSymbol(string symbol, DateTime beginDate, DateTime endDate)
        {
            return GetPriceData(symbol, beginDate, endDate).ToList();
        }

        /// <summary>
        /// The walk's realized and implied volatilities of each trading day from the quarter two
        /// years back (the span of the volatility graph), the later months' implied a little higher.
        /// </summary>
        public bool GetVolatilitiesOnly(string symbol, out ValreNex.OptionNavigator.Server.Common.HVHistory hvHistory, out ValreNex.OptionNavigator.Server.Common.IVHistory ivHistory)
        {
            Count("GetVolatilitiesOnly");
            hvHistory = null;
            ivHistory = null;
            MarketModel.Underlying underlying = m_market.Find(symbol);
            if (underlying == null)
            {
                return false;
            }
            DateTime first = DateTime.Today.AddYears(-2).AddMonths(-3);
            List<DateTime> days = Enumerable.Range(0, (DateTime.Today - first).Days + 1).Select(i => first.AddDays(i)).Where(ValreNex.Journal.TradingDays.IsTradingDay).ToList();
            hvHistory = new ValreNex.OptionNavigator.Server.Common.HVHistory
            {
                History = days.Select(day => new ValreNex.OptionNavigator.Server.Common.HVEntry(day,
                    (float)m_market.HistoricVolatility(underlying, day, 5), (float)m_market.HistoricVolatility(underlying, day, 10),
                    (float)m_market.HistoricVolatility(underlying, day, 20), (float)m_market.HistoricVolatility(underlying, day, 40),
                    (float)m_market.HistoricVolatility(underlying, day, 80), (float)m_market.HistoricVolatility(underlying, day, 160),
                    (float)m_market.HistoricVolatility(underlying, day, 320))).ToArray()
            };
            ivHistory = new ValreNex.OptionNavigator.Server.Common.IVHistory
            {
                History = days.Select(day => m_market.ImpliedVolatilities(underlying, day))
                    .Select(iv => new ValreNex.OptionNavigator.Server.Common.IVEntry(iv.Date, iv.FrontIV, iv.BackIV, iv.Back1IV, iv.Back2IV, iv.CompositeIV)).ToArray()
            };
            return true;
        }

        public ValreNex.OptionNavigator.Server.Common.VolatilityHistory GetVolatilities(string symbol)
        {
            ValreNex.OptionNavigator.Server.Common.HVHistory hv;
            ValreNex.OptionNavigator.Server.Common.IVHistory iv;
            return GetVolatilitiesOnly(symbol, out hv, out iv) ? new ValreNex.OptionNavigator.Server.Common.VolatilityHistory { Statistical = hv, Implied = iv } : null;
        }

        /// <summary>
        /// The underlying's quote and the options at the money of its nearest expiration.
        /// </summary>
        public OptionATMQuote GetATMQuote(string symbol)
        {
            Count("GetATMQuote");
            MarketModel.Underlying underlying = m_market.Find(symbol);
            if (underlying == null)
            {
                return null;
            }
            Security security = m_market.Security(underlying, DateTime.Now);
            DateTime expiration = m_market.Expirations(DateTime.Today)[0];
            OptionSeries series = m_market.Series(underlying, new OptionSeriesDescriptor { RootName = symbol, Expiration = expiration }, DateTime.Now);
            CallPutQuote atm = series.CallPutQuotes[series.IndexOfATM];
            OptionATMQuote quote = new OptionATMQuote
            {
                UnderlyingSymbol = symbol,
                QuoteTime = DateTime.Now,
                BidPrice = security.Bid,
                AskPrice = security.Ask,
                LastPrice = security.Last,
                ImpliedVolFront = (decimal)underlying.Volatility,
                ImpliedVolComposite = (decimal)underlying.Volatility,
                HistVol20 = (decimal)security.HistoricVolatility[20],
                HistVol40 = (decimal)security.HistoricVolatility[40],
                HistVol80 = (decimal)security.HistoricVolatility[80]
            };
            quote.OptionQuotes.Add(new SingleOptionATMQuote
            {
                CallSymbol = atm.Call.Symbol,
                CallStrike = atm.StrikePrice,
                CallBidPrice = atm.Call.Bid,
                CallAskPrice = atm.Call.Ask,
                CallLastPrice = atm.Call.Last,
                CallQuoteTime = atm.Call.QuoteTime,
                PutSymbol = atm.Put.Symbol,
                PutStrike = atm.StrikePrice,
                PutBidPrice = atm.Put.Bid,
                PutAskPrice = atm.Put.Ask,
                PutLastPrice = atm.Put.Last,
                PutQuoteTime = atm.Put.QuoteTime,
                DaysToExpiration = (int)(expiration - DateTime.Today).TotalDays,
                TradingDaysToExpiration = ValreNex.Journal.TradingDays.CalculateTradingDays(DateTime.Today, expiration)
            });
            return quote;
        }

        /// <summary>
        /// The stand-in's symbols were all listed on 1 January 2000 and none was retired.
        /// </summary>
        public bool GetSymbolChanges(DateTime fromDate, DateTime toDate, out List<string> retiredSymbols, out List<string> newSymbols)
        {
            DateTime listed = new DateTime(2000, 1, 1);
            retiredSymbols = new List<string>();
            newSymbols = fromDate <= listed && listed <= toDate ? m_market.Symbols.ToList() : new List<string>();
            return true;
        }

        public Dictionary<KeyValuePair<string, DateTime>, Security> GetSecurityAsFilled(List<KeyValuePair<string, DateTime>> symbolList, DateTime lastUpdated)
        {
            Dictionary<KeyValuePair<string, DateTime>, Security> result = new Dictionary<KeyValuePair<string, DateTime>, Security>();
            foreach (KeyValuePair<string, DateTime> request in symbolList)
            {
                Security security;
                if (Securities(new List<string> { request.Key }, request.Value).TryGetValue(request.Key, out security))
                {
                    result[request] = security;
                }
            }
            return result;
        }

        /// <summary>
        /// Underlyings and options (by their symbol's root, expiration, type and strike) at a time.
        /// </summary>
        private Dictionary<string, Security> Securities(List<string> symbols, DateTime time)
        {
            Dictionary<string, Security> securities = new Dictionary<string, Security>();
            foreach (string symbol in symbols)
            {
                MarketModel.Underlying underlying = m_market.Find(symbol);
                if (underlying != null)
                {
                    securities[symbol] = m_market.Security(underlying, time);
                    continue;
                }
                DateTime expiration;
                if (symbol.Length == 21 && DateTime.TryParseExact(symbol.Substring(6, 6), "yyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out expiration)
                    && (underlying = m_market.Find(symbol.Substring(0, 6).Trim())) != null)
                {
                    Security security = m_market.Security(underlying, time);
                    decimal strike = decimal.Parse(symbol.Substring(13), CultureInfo.InvariantCulture) / 1000;
                    OptionType type = symbol[12] == 'C' ? OptionType.Call : OptionType.Put;
                    securities[symbol] = m_market.NewOption(security, type, strike, expiration, m_market.StrikeStep(m_market.ListingPrice(underlying, expiration)), time);
                }
            }
            return securities;
        }

        private void Count(string operation)
        {
            lock (m_profiles)
            {
                int count;
                m_profiles.TryGetValue(operation, out count);
                m_profiles[operation] = count + 1;
            }
        }
    }
}
