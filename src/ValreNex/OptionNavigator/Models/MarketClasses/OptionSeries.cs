using System;
using System.Collections.Generic;
using ValreNex.OptionNavigator.Models.MarketClasses.OptionFormulas;

namespace ValreNex.OptionNavigator.Models.MarketClasses
{
    /// <summary>
    /// The calls and puts of one expiration, by strike.
    /// </summary>
    [Serializable]
    public class OptionSeries
    {
        public OptionSeries()
        {
            CallPutQuotes = new List<CallPutQuote>();
        }

        public OptionSeriesDescriptor Descriptor { get; set; }
        public Security Underlying { get; set; }
        public List<CallPutQuote> CallPutQuotes { get; set; }

        public DateTime Expiration
        {
            get { return Descriptor != null ? Descriptor.Expiration : DateTime.MinValue; }
        }

        public string ExpirationPart
        {
            get { return Descriptor != null ? Descriptor.ExpirationPart : string.Empty; }
        }

        /// <summary>
        /// The strikes' quotes keyed by strike.
        /// </summary>
        public SortedList<decimal, CallPutQuote> ListCallPutQuotes
        {
            get
            {
                SortedList<decimal, CallPutQuote> list = new SortedList<decimal, CallPutQuote>();
                foreach (CallPutQuote quote in CallPutQuotes)
                {
                    list[quote.StrikePrice] = quote;
                }
                return list;
            }
        }

        /// <summary>
        /// The index of the strike nearest the underlying's price, or -1.
        /// </summary>
        public int IndexOfATM
        {
            get
            {
                if (Underlying == null || CallPutQuotes.Count == 0)
                {
                    return -1;
                }
                int best = 0;
                for (int i = 1; i < CallPutQuotes.Count; i++)
                {
                    if (Math.Abs(CallPutQuotes[i].StrikePrice - Underlying.BestPrice) < Math.Abs(CallPutQuotes[best].StrikePrice - Underlying.BestPrice))
                    {
                        best = i;
                    }
                }
                return best;
            }
        }

        /// <summary>
        /// The distance between the strikes next to the money.
        /// </summary>
        public decimal ATMStrikeDistance
        {
            get
            {
                int atm = IndexOfATM;
                if (atm < 0 || CallPutQuotes.Count < 2)
                {
                    return 0;
                }
                int other = atm + 1 < CallPutQuotes.Count ? atm + 1 : atm - 1;
                return Math.Abs(CallPutQuotes[other].StrikePrice - CallPutQuotes[atm].StrikePrice);
            }
        }

        /// <summary>
        /// The smallest distance between two strikes.
        /// </summary>
        public decimal MinimumStrikeDistance
        {
            get
            {
                decimal min = 0;
                for (int i = 1; i < CallPutQuotes.Count; i++)
                {
                    decimal distance = CallPutQuotes[i].StrikePrice - CallPutQuotes[i - 1].StrikePrice;
                    if (distance > 0 && (min == 0 || distance < min))
                    {
                        min = distance;
                    }
                }
                return min;
            }
        }

        /// <summary>
        /// Prices every option of the series and its greeks as of a date.
        /// </summary>
        public void CalcDerivatives(DateTime date)
        {
            foreach (CallPutQuote quote in CallPutQuotes)
            {
                quote.Call.CalculateDerivatives(OptionCalculator.CurrentCalculator, date);
                quote.Put.CalculateDerivatives(OptionCalculator.CurrentCalculator, date);
            }
        }

        /// <summary>
        /// Prices every option with the user's own underlying price, dividend, volatility and rate,
        /// into the options' custom values.
        /// </summary>
        public void CalcCustomDerivatives(DateTime date, double underlyingPrice, double dividend, double volatility, double riskFreeRate)
        {
            foreach (CallPutQuote quote in CallPutQuotes)
            {
                quote.Call.CalculateCustomDerivatives(OptionCalculator.CurrentCalculator, date, underlyingPrice, dividend, volatility, riskFreeRate);
                quote.Put.CalculateCustomDerivatives(OptionCalculator.CurrentCalculator, date, underlyingPrice, dividend, volatility, riskFreeRate);
            }
        }
    }
}
