/*
 * Carries one spread found by a scan across the service boundary as a data contract. The
 * constructor with arguments chains to the parameterless one, which creates empty collections for
 * the volatility, quote and Greek data, and then fills the trade fields and legs. The data
 * contract serializer does not run constructors when it deserializes, so on a received instance
 * those members hold whatever the message carried.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ServiceModel;
using ValreNex.Utility.InstrumentLib;
using ValreNex.Utility.InstrumentLib.Options.Spreads;

namespace ValreNex.OptionNavigator.Server.Common
{
    [Serializable, DataContract]
    public class ScanSpread
    {
        public ScanSpread()
        {
            this.HistoricalVolatility = new SortedDictionary<double, double>();
            this.BidPrice = new List<decimal>();
            this.AskPrice = new List<decimal>();
            this.Volume = new List<decimal>();
            this.OpenInterest = new List<decimal>();
            this.Deltas = new List<double>();
            this.Thetas = new List<double>();
            this.Gammas = new List<double>();
        }

        /// <summary>
        /// Legs is stored as the given array reference. Members such as ImpliedVolatility and
        /// UnderlyingPrice keep their defaults until they are set.
        /// </summary>
        public ScanSpread(InstrumentType type, string spreadDescription, string ticker, decimal tradePrice, int expirationDays, string maxRisk, string maxReward, ScanLeg[] legs)
            : this()
        {
            this.UnderlyingType = type;
            this.SpreadDescription = spreadDescription;
            this.Ticker = ticker;
            this.TradePrice = tradePrice;
            this.ExpirationDays = expirationDays;
            this.MaxRisk = maxRisk;
            this.MaxReward = maxReward;
            this.Legs = legs;
        }

        /// <summary>
        /// A SortedDictionary keeps its entries in ascending key order, and adding an existing key
        /// with Add throws.
        /// </summary>
        [DataMember]
        public SortedDictionary<double, double> HistoricalVolatility { get; set; }

        [DataMember]
        public double ImpliedVolatility { get; set; }

        [DataMember]
        public decimal ProbabilityOfProfit { get; set; }

        [DataMember]
        public decimal ExpectedProfit { get; set; }

        [DataMember]
        public List<decimal> BidPrice { get; set; }
        
        [DataMember]
        public List<decimal> AskPrice { get; set; }

        [DataMember]
        public List<decimal> Volume { get; set; }

        [DataMember]
        public List<decimal> OpenInterest { get; set; }

        [DataMember]
        public InstrumentType UnderlyingType { get; set; }

        [DataMember]
        public decimal UnderlyingPrice { get; set; }

        [DataMember]
        public DateTime UnderlyingNextEarnings { get; set; }

        [DataMember]
        public string Ticker { get; set; }

        [DataMember]
        public ScanLeg[] Legs { get; set; }

        /// <summary>
        /// Risk and reward are kept as preformatted strings, and this class only concatenates them
        /// in ToString.
        /// </summary>
        [DataMember]
        public string MaxRisk { get; set; }

        [DataMember]
        public string MaxReward { get; set; }

        [DataMember]
        public int ExpirationDays { get; set; }

        [DataMember]
        public string SpreadDescription { get; set; }

        [DataMember]
        public decimal TradePrice { get; set; }

        [DataMember]
        public List<double> Deltas { get; set; }

        [DataMember]
        public List<double> Thetas { get; set; }

        [DataMember]
        public List<double> Gammas { get; set; }

        /// <summary>
        /// TradePrice uses N2, which gives two decimals with group separators in the current
        /// culture, e.g. 1234.5 gives 1,234.50 under en-US.
        /// </summary>
        public override string ToString()
        {
            return SpreadDescription + " TradePrice: " + TradePrice.ToString("N2") + " MaxRisk: " + MaxRisk + " MaxReward: " + MaxReward;
        }
    }
}
