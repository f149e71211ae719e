using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using ValreNex.OptionNavigator.Models.MarketInterfaces;
using ValreNex.Models.SharedModels;

namespace ValreNex.OptionNavigator.Models.MarketClasses
{
    /// <summary>
    /// A tradable security with its latest quote.
    /// </summary>
    [Serializable]
    public class Security : MarketBase
    {
        public Security()
            : this(string.Empty)
        {
        }

        public Security(string symbol)
        {
            Symbol = symbol;
            Name = string.Empty;
            PricingInfo = new PricingInfo();
            HistoricVolatility = new SortedDictionary<double, double>();
        }

        public string Symbol { get; set; }
        public SecurityType SecurityType { get; set; }
        public PricingInfo PricingInfo { get; set; }
        public decimal Bid { get; set; }
        public decimal Ask { get; set; }
        public decimal Last { get; set; }
        public decimal Open { get; set; }
        public decimal High { get; set; }
        public decimal Low { get; set; }
        public decimal Volume { get; set; }
        public decimal OpenInterest { get; set; }
        public DateTime QuoteTime { get; set; }

        /// <summary>
        /// Historic volatility (as a fraction) by the number of days it was measured over.
        /// </summary>
        public SortedDictionary<double, double> HistoricVolatility { get; set; }

        /// <summary>
        /// The quote as a Prices record; setting it takes over its values.
        /// </summary>
        public Prices Price
        {
            get { return new Prices(Bid, Ask, Open, High, Low, Last, (long)Volume, (long)OpenInterest); }
            set
            {
                Bid = value.Bid;
                Ask = value.Ask;
                Open = value.Open;
                High = value.High;
                Low = value.Low;
                Last = value.Last;
                Volume = value.Volume;
                OpenInterest = value.OpenInterest;
            }
        }

        /// <summary>
        /// The best estimate of the price: the middle of bid and ask when both are there, else the last.
        /// </summary>
        public decimal BestPrice
        {
            get { return Bid > 0 && Ask > 0 ? (Bid + Ask) / 2 : Last; }
        }

        /// <summary>
        /// Takes over every value of a security of this kind (or of a kind this one derives from).
        /// </summary>
        public void Clone(Security source)
        {
            for (Type type = source.GetType(); type != null && type != typeof(object); type = type.BaseType)
            {
                if (!type.IsInstanceOfType(this))
                {
                    continue;
                }
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    field.SetValue(this, field.GetValue(source));
                }
            }
            HistoricVolatility = new SortedDictionary<double, double>(source.HistoricVolatility);
        }

        public string ToAllPricesString(bool withTime)
        {
            string prices = string.Format(CultureInfo.InvariantCulture, "{0} bid {1} ask {2} last {3} open {4} high {5} low {6} volume {7}",
                Symbol, Bid, Ask, Last, Open, High, Low, Volume);
            return withTime ? prices + " at " + QuoteTime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) : prices;
        }

        public override string ToString()
        {
            return Symbol;
        }
    }
}
