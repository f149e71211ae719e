// Stand-in for the Options Server (not the real server): prices, chains and volatilities computed
// from the underlyings of market.txt.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using ValreNex.Journal;
using ValreNex.OptionNavigator.Models.MarketClasses;
using ValreNex.OptionNavigator.Models.MarketClasses.OptionFormulas;
using ValreNex.OptionNavigator.Models.MarketInterfaces;

namespace OptionsServer
{
    /// <summary>
    /// The stand-in's market. Each underlying follows a lognormal walk of its volatility, one
    /// trading day a step, that ends at its price today (so a past date has its own price); an
    /// option is worth the pricing model's value at its strike's volatility, quoted around it.
    /// </summary>
    public class MarketModel
    {
        private readonly Dictionary<string, Underlying> m_underlyings = new Dictionary<string, Underlying>();

        public MarketModel(string dataFile)
        {
            foreach (string line in File.ReadAllLines(dataFile).Where(l => l.Trim().Length > 0 && !l.StartsWith("#")))
            {
                string[] fields = line.Split(';');
                m_underlyings[fields[0]] = new Underlying
                {
                    Symbol = fields[0],
                    Type = (SecurityType)Enum.Parse(typeof(SecurityType), fields[1]),
                    Price = double.Parse(fields[2], CultureInfo.InvariantCulture),
                    Dividend = double.Parse(fields[3], CultureInfo.InvariantCulture),
                    Volatility = double.Parse(fields[4], CultureInfo.InvariantCulture),
                    Name = fields[5]
                };
            }
        }

        /// <summary>
        /// An underlying of the data file.
        /// </summary>
        public class Underlying
        {
            public string Symbol;
            public SecurityType Type;
            public double Price;
            public double Dividend;
            public double Volatility;
            public string Name;
        }

        public IEnumerable<string> Symbols
        {
            get { return m_underlyings.Keys; }
        }

        public Underlying Find(string symbol)
        {
            Underlying underlying;
            return symbol != null && m_underlyings.TryGetValue(symbol, out underlying) ? underlying : null;
        }

        /// <summary>
        /// The underlying's price at a time: the walk's close on a past day, and today's price moving
        /// a little through the day.
        /// </summary>
        public double PriceAt(Underlying underlying, DateTime time)
        {
            if (time.Date >= DateTime.Today)
            {
                return underlying.Price * (1 + 0.002 * Math.Sin(2 * Math.PI * DateTime.Now.TimeOfDay.TotalMinutes / 30));
            }
            double logPrice = Math.Log(underlying.Price);
            for (DateTime day = DateTime.Today; day > time.Date; day = day.AddDays(-1))
            {
                if (TradingDays.IsTradingDay(day))
                {
                    logPrice -= DailyReturn(underlying, day);
                }
            }
            return Math.Exp(logPrice);
        }

        /// <summary>
        /// The walk's log return on a day, the same every time it is asked for.
        /// </summary>
        public double DailyReturn(Underlying underlying, DateTime day)
        {
            Random random = new Random(underlying.Symbol.Aggregate(day.Date.Subtract(new DateTime(2000, 1, 1)).Days, (hash, c) => hash * 31 + c));
            double z = Math.Sqrt(-2 * Math.Log(1 - random.NextDouble())) * Math.Cos(2 * Math.PI * random.NextDouble());
            double sigma = underlying.Volatility / Math.Sqrt(252);
            return z * sigma - sigma * sigma / 2;
        }

        /// <summary>
        /// The realized volatility of the walk over a number of trading days up to a date.
        /// </summary>
        public double HistoricVolatility(Underlying underlying, DateTime date, int days)
        {
            List<double> returns = new List<double>();
            for (DateTime day = date.Date; returns.Count < days; day = day.AddDays(-1))
            {
                if (TradingDays.IsTradingDay(day))
                {
                    returns.Add(DailyReturn(underlying, day));
                }
            }
            double mean = returns.Average();
            return Math.Sqrt(returns.Sum(r => (r - mean) * (r - mean)) / (returns.Count - 1) * 252);
        }

        /// <summary>
        /// The implied volatilities on a day: the front month's between the underlying's own and the
        /// walk's realized volatility of the 20 trading days up to it, the later months' a little higher.
        /// </summary>
        public IVEntry ImpliedVolatilities(Underlying underlying, DateTime date)
        {
            float iv = (float)((underlying.Volatility + HistoricVolatility(underlying, date, 20)) / 2);
            return new IVEntry(date.Date, iv, iv * 1.02f, iv * 1.04f, iv * 1.06f, iv * 1.03f, 0, 0);
        }

        /// <summary>
        /// A stock or an index at a time, with its quote and its realized and implied volatilities.
        /// </summary>
        public Security Security(Underlying underlying, DateTime time)
        {
            Equity security = new Equity(underlying.Symbol) { DividendRate = (decimal)underlying.Dividend };
            security.SecurityType = underlying.Type;
            security.Name = underlying.Name;
            Quote(security, PriceAt(underlying, time), 0.0005);
            security.QuoteTime = time;
            security.Volume = 1000000;
            foreach (int days in new[] { 5, 10, 20, 40, 50, 80, 100, 160, 320 })
            {
                security.HistoricVolatility[days] = HistoricVolatility(underlying, time, days);
            }
            Func<int, float> hv = days => (float)security.HistoricVolatility[days];
            security.StatisticalVol = new HVEntry(time.Date, hv(5), hv(10), hv(20), hv(40), hv(80), hv(160), hv(320), hv(20), hv(50), hv(100));
            security.ImpliedVol = ImpliedVolatilities(underlying, time);
            return security;
        }

        /// <summary>
        /// The expirations of an underlying's options after a date: the next three monthly ones and
        /// the next two weekly Fridays.
        /// </summary>
        public List<DateTime> Expirations(DateTime date)
        {
            List<DateTime> expirations = new List<DateTime>();
            for (int month = 0; month < 4; month++)
            {
                DateTime first = new DateTime(date.Year, date.Month, 1).AddMonths(month);
                DateTime monthly = new DateTime(first.Year, first.Month, TradingDays.ThirdFriday(first.Year, first.Month));
                if (monthly > date.Date && expirations.Count(e => !Option.IsWeekly(e, SecurityType.Equity)) < 3)
                {
                    expirations.Add(monthly);
                }
            }
            DateTime friday = date.Date.AddDays(1);
            while (expirations.Count < 5)
            {
                if (friday.DayOfWeek == DayOfWeek.Friday && Option.IsWeekly(friday, SecurityType.Equity))
                {
                    expirations.Add(friday);
                }
                friday = friday.AddDays(1);
            }
            expirations.Sort();
            return expirations;
        }

        public decimal StrikeStep(double price)
        {
            return price < 25 ? 1m : price < 100 ? 2.5m : price < 500 ? 5m : 25m;
        }

        /// <summary>
        /// The price that an expiration's strikes are listed around: the walk's close four months
        /// before it, or yesterday's when that is later, so they stay the same through the day.
        /// </summary>
        public double ListingPrice(Underlying underlying, DateTime expiration)
        {
            DateTime listed = expiration.Date.AddMonths(-4);
            return PriceAt(underlying, listed < DateTime.Today ? listed : DateTime.Today.AddDays(-1));
        }

        /// <summary>
        /// The series of an expiration at a time: strikes within half of its listing price.
        /// </summary>
        public OptionSeries Series(Underlying underlying, OptionSeriesDescriptor descriptor, DateTime time)
        {
            Security security = Security(underlying, time);
            double price = ListingPrice(underlying, descriptor.Expiration);
            decimal step = StrikeStep(price);
            OptionSeries series = new OptionSeries { Descriptor = descriptor, Underlying = security };
            for (decimal strike = Math.Ceiling((decimal)(price * 0.5) / step) * step; strike <= (decimal)(price * 1.5); strike += step)
            {
                series.CallPutQuotes.Add(new CallPutQuote
                {
                    Call = NewOption(security, OptionType.Call, strike, descriptor.Expiration, step, time),
                    Put = NewOption(security, OptionType.Put, strike, descriptor.Expiration, step, time)
                });
            }
            return series;
        }

        public Option NewOption(Security underlying, OptionType type, decimal strike, DateTime expiration, decimal step, DateTime time)
        {
            Option option = new Option(type, strike, underlying, expiration);
            option.Deliverables = new OptionDeliverables(underlying, 100);
            option.PricingInfo = new OptionPricingInfo { PriceMultiplier = 100, MinStrikeDistance = step };
            double s = (double)underlying.Last;
            double t = OptionPricingModel.CalculateYearsToExpiration(time.Date, expiration);
            double r = OptionCalculator.RiskFreeRateOfReturn;
            double q = underlying is Equity ? OptionPricingModel.CalculateAnnualYield(s, (double)((Equity)underlying).DividendRate) : 0;
            double b = OptionPricingModel.CalculateCostToCarry(underlying.SecurityType, r, q);
            double moneyness = Math.Log((double)strike / s);
            double volatility = Find(underlying.Symbol).Volatility * (1 + 2 * moneyness * moneyness);
            option.ImpliedVolatility = volatility;
            Quote(option, OptionCalculator.CurrentCalculator.CalculatePrice(type, s, (double)strike, t, r, b, volatility), 0.02);
            option.QuoteTime = time;
            option.OpenInterest = Math.Round(5000m * (decimal)Math.Exp(-40 * moneyness * moneyness));
            option.Volume = Math.Round(option.OpenInterest / 10);
            return option;
        }

        /// <summary>
        /// Quotes a price: the last at it, bid and ask a fraction of it either side (a cent at least).
        /// </summary>
        private static void Quote(Security security, double price, double spread)
        {
            decimal last = Math.Round((decimal)price, 2);
            decimal half = Math.Max(0.01m, Math.Round(last * (decimal)spread, 2));
            security.Last = last;
            security.Bid = Math.Max(0, last - half);
            security.Ask = last + half;
            security.Open = security.High = security.Low = last;
        }
    }
}
