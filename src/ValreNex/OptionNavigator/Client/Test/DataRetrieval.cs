/*
 * Reads end-of-day market data for one symbol from date-named text files and derives volatility
 * figures from it. Stock, dividend and option-chain files are fetched through the shared
 * FileCache, while the implied-volatility file is opened directly with read-write sharing. Each
 * reader scans lines until the symbol matches and returns zero, or an empty chain, when nothing
 * matches. GetATMStrikes picks a small band of strikes around the stock price, and CalcCompositIV
 * averages the implied volatilities that CalculateVolatility computes for each strike of a Quote.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

using ValreNex.OptionNavigator.Models.MarketClasses;
using ValreNex.OptionNavigator.Models.MarketClasses.OptionFormulas;
using ValreNex.OptionNavigator.Models.MarketInterfaces;

namespace ValreNex.OptionNavigator.Client.Test
{
    class DataRetrieval
    {
        /// <summary>
        /// Shared by the readers below; GetFile strips the first root's length from each requested
        /// path, so DataPath must begin with the same root for cache names to line up.
        /// </summary>
        static FileCache ms_fileCache = new FileCache(@"\\data.example\x", @"d:\x");

        /// <summary>
        /// Annual rate as a fraction, used both as the risk-free rate and, less the dividend yield,
        /// as the carry term in CalculateVolatility.
        /// </summary>
        public static decimal RiskFreeRoR = 0.0015m;
        public static string DataPath = @"\\data.example\x";

        public static decimal CalculateVolatility(decimal stockPrice, decimal annualDividend, decimal strike, decimal optionPrice, DateTime expiration)
        {
            // Years to expiry on a 365-day basis, counted from today rather than from the quote
            // date; for example, 73 days gives 0.2, and a past expiration gives a negative value.
            double daysToExpiration = (expiration - DateTime.Today).TotalDays / 365;
            // Always priced as a call. The carry argument is rate minus dividend yield, so stock
            // 100, annual dividend 2 and rate 0.0015 give 0.0015 - 0.02 = -0.0185. A zero stock
            // price throws DivideByZeroException in the decimal division.
            decimal vol = (decimal)OptionCalculator.CurrentCalculator.CalculateImpliedVolatility(OptionType.Call, (double)stockPrice, (double)strike, daysToExpiration, (double)RiskFreeRoR, (double)(RiskFreeRoR - annualDividend / stockPrice), (double)optionPrice);
            return vol;
        }

        public static decimal GetClosingStockPrice(string symbol, DateTime date)
        {
            decimal price = 0;

            // The stock file is named by the date in yyMMdd form followed by s.dat.
            using (FileStream stream = ms_fileCache.GetFile(Path.Combine(DataPath, @"Daily Data", date.ToString("yyMMdd") + "s.dat")))
            {
                StreamReader reader = new StreamReader(stream);

                while (!reader.EndOfStream)
                {
                    string line = reader.ReadLine();

                    // A symbol's record is a header line made of '!' and the symbol, followed by
                    // one line of space-separated price fields, with bid, ask and last at indexes
                    // 10, 11 and 4.
                    if (line.Trim() == "!" + symbol)
                    {
                        line = reader.ReadLine();
                        string[] tokens = line.Split(' ');
                        double bid = double.Parse(tokens[10]);
                        double ask = double.Parse(tokens[11]);
                        double last = double.Parse(tokens[4]);

                        // The midpoint is used only when both bid and ask are nonzero; for
                        // example, bid 9.9 and ask 10.1 give 10.0, and otherwise the last trade
                        // stands.
                        if(bid != 0 && ask != 0)
                        {
                            last = (ask + bid) / 2;
                        }
                        
                        price = (decimal)last;
                        break;
                    }
                }
            }
            return price;
        }

        public static decimal GetImpliedVolatility(string symbol, DateTime date)
        {
            decimal vol = 0;
            // Read from its own location rather than through the cache; ReadWrite sharing lets the
            // file open while another process holds it for writing.
            using (FileStream fs = File.Open(Path.Combine(@"\\calc.example\x\CalcVol", date.ToString("yyMMdd") + "eq.iv"), FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                StreamReader reader = new StreamReader(fs);

                while (!reader.EndOfStream)
                {
                    string line = reader.ReadLine();
                    string[] tokens = line.Split(' ');

                    // Each line holds a symbol and its volatility separated by a space, and the
                    // first match wins.
                    if (tokens[0] == symbol)
                    {
                        vol = decimal.Parse(tokens[1]);
                        break;
                    }
                }
            }

            return vol;
        }

        public static decimal GetDividend(string symbol, DateTime date)
        {
            decimal dividend = 0;
            // The dividend file is tab-separated, with column 3 holding the symbol and column 10
            // the cash amount of the first matching row.
            using (FileStream stream = ms_fileCache.GetFile(Path.Combine(DataPath, @"Dividends", date.ToString("yyMMdd") + "dv.csv")))
            {
                StreamReader reader = new StreamReader(stream);

                while (!reader.EndOfStream)
                {
                    string line = reader.ReadLine();
                    string[] tokens = line.Split('\t');

                    if (tokens[3] == symbol)
                    {
                        double cashDiv = double.Parse(tokens[10]);
                        dividend = (decimal)cashDiv;
                        break;
                    }
                }
            }
            return dividend;
        }

        public static SortedDictionary<DateTime, SortedList<decimal, OptionData>> GetOptionChain(string symbol, DateTime date)
        {
            SortedDictionary<DateTime, SortedList<decimal, OptionData>> chain = new SortedDictionary<DateTime,SortedList<decimal,OptionData>>();

            using (FileStream stream = ms_fileCache.GetFile(Path.Combine(DataPath, @"Daily Data", date.ToString("yyMMdd") + "so.dat")))
            {
                StreamReader reader = new StreamReader(stream);

                while (!reader.EndOfStream)
                {
                    // Records come in pairs, a contract line and then its price line, so both are
                    // read on every pass.
                    string contractLine = reader.ReadLine();
                    string priceLine = reader.ReadLine();
                    string[] tokens = contractLine.Split(' ');
                    // The first token splits on '/'. Part 0 is '@' plus the underlying, and part 2
                    // is the call/put letter followed by the strike, so C105 is a call at 105.
                    string[] contractTokens = tokens[0].Split('/');
                    

                    // parse for underlying
                    if (contractTokens[0] == "@" + symbol)
                    {
                        // The third token is the expiration in yyyyMMdd form, wrapped in square
                        // brackets.
                        string expirationStr = tokens[2].Trim('[', ']');

                        string[] priceTokens = priceLine.Split(' ');

                        DateTime expiration = DateTime.ParseExact(expirationStr, "yyyyMMdd", null);
                        
                        // parse for monthlies only
                        if (Option.IsMonthly(expiration, SecurityType.Option) &&
                            contractTokens[2][0] == 'C')
                        {
                            // Same price rule as the stock file: bid 10, ask 11 and last 4,
                            // replaced by the bid/ask midpoint when both are nonzero.
                            double bid = double.Parse(priceTokens[10]);
                            double ask = double.Parse(priceTokens[11]);
                            double last = double.Parse(priceTokens[4]);
                            if(bid != 0 && ask != 0)
                            {
                                last = (ask + bid) / 2;
                            }


                            // The strike is the text after the leading C.
                            double strike = double.Parse(contractTokens[2].Substring(1));

                            OptionData data = new OptionData();
                            data.Expiration = DateTime.ParseExact(expirationStr, "yyyyMMdd", null);
                            data.Bid = (decimal)bid;
                            data.Ask = (decimal)ask;
                            data.Last = (decimal)last;
                            data.CallOrPut = OptionType.Call;
                            data.Strike = (decimal)strike;

                            // Contracts are grouped by expiration into strike-sorted lists, each
                            // created when its expiration is first seen.
                            if(!chain.ContainsKey(expiration))
                            {
                                chain[expiration] = new SortedList<decimal,OptionData>();
                            }

                            // SortedList.Add throws ArgumentException if the same strike appears
                            // twice for one expiration.
                            chain[expiration].Add(data.Strike, data);
                        }
                    }
                }
            }

            return chain;
        }

        /// <summary>
        /// Finds the first strike at or above the price and adds up to strikesAboveBelow strikes on
        /// each side of it, so the strikes must be ascending for this to be a band around the
        /// price. Past either end it adds the first or last strike instead, which the set
        /// collapses. Example: strikes 90, 95, 100, 105 and 110 with price 97 give i=2 (100), and
        /// the result is all five. If no strike reaches the price, the set is empty.
        /// </summary>
        public static SortedSet<decimal> GetATMStrikes(decimal stockPrice, List<decimal> strikes, int strikesAboveBelow = 2)
        {
            SortedSet<decimal> subset = new SortedSet<decimal>();

            for (int i = 0; i < strikes.Count; i++)
            {
                decimal strike = strikes[i];

                if (strike >= stockPrice)
                {
                    subset.Add(strike);

                    for (int j = 1; j <= strikesAboveBelow; j++)
                    {
                        if (i - j >= 0)
                        {
                            subset.Add(strikes[i - j]);
                        }
                        else
                        {
                            subset.Add(strikes[0]);
                        }

                        if (i + j < strikes.Count)
                        {
                            subset.Add(strikes[i + j]);
                        }
                        else
                        {
                            subset.Add(strikes[strikes.Count - 1]);
                        }
                    }

                    break;

                }

            }

            return subset;
        }

        /// <summary>
        /// Equal-weight mean of the per-strike implied volatilities; dividing each term by the
        /// count before summing gives the same mean, so 0.20 and 0.30 give 0.10 + 0.15 = 0.25.
        /// Empty Strikes returns 0, and if any strike's calculation throws, the error is logged and
        /// 0 is returned.
        /// </summary>
        public static decimal CalcCompositIV(Quote quote, decimal annualDividend)
        {
            decimal composite = 0;

            try
            {
                List<decimal> callStrikes = quote.Strikes.Keys.ToList();
                List<decimal> ivs = new List<decimal>();
                foreach (decimal strike in callStrikes)
                {
                    OptionQuote q = quote.Strikes[strike];
                    ivs.Add(DataRetrieval.CalculateVolatility(quote.EquityPrice, annualDividend, strike, q.OptionPrice, q.Expiration));
                }

                foreach (decimal d in ivs)
                {
                    composite += d / ivs.Count;
                }
            }
            catch(Exception err)
            {
                CoreResources.Log.Error(err);
            }

            return composite;
        }
    }
}
