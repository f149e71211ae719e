/*
 * Holds one quote snapshot (bid, ask, open, high, low, last, volume, open interest) as a
 * serializable data contract, with an optional nested snapshot for the prior day. The constructor
 * used decides that nested snapshot: the default one creates an empty one, and the value
 * constructor leaves it null.
 */
using System;

namespace ValreNex.Models.SharedModels
{
    [System.Runtime.Serialization.DataContract]
    public class Prices
    {
        public Prices()
        {
            // The protected constructor used here creates no further nested instance, so the chain
            // stops at one level instead of recursing.
            YesterdayPrices = new Prices(false);
        }

        protected Prices(bool previousPrices)
        {
        }

        public Prices(decimal bid, decimal ask, decimal open, decimal high, decimal low, decimal last, Int64 volume, Int64 openInterest)
        {
            Bid = bid;
            Ask = ask;
            Open = open;
            High = high;
            Low = low;
            Last = last;
            Volume = volume;
            OpenInterest = openInterest;
            YesterdayPrices = null;
        }

        public Prices(Prices prices) :this()
        {
            Bid = prices.Bid;
            Ask = prices.Ask;
            Open = prices.Open;
            High = prices.High;
            Low = prices.Low;
            Last = prices.Last;
            Volume = prices.Volume;
            OpenInterest = prices.OpenInterest;
            Initialized = prices.Initialized;
            // This replaces the empty snapshot made by this() with the source's reference, so both
            // instances share the same yesterday object.
            YesterdayPrices = prices.YesterdayPrices;
        }

        [System.Runtime.Serialization.DataMember]
        public decimal Ask { get; set; }

        [System.Runtime.Serialization.DataMember]
        public decimal Bid { get; set; }
        /// <summary>
        /// Has no DataMember attribute, so it is not serialized.
        /// </summary>
        public bool Initialized { get; set; }
        [System.Runtime.Serialization.DataMember]
        public decimal High { get; set; }
        [System.Runtime.Serialization.DataMember]
        public decimal Last { get; set; }
        [System.Runtime.Serialization.DataMember]
        public decimal Low { get; set; }

        public decimal Mark
        {
            // Midpoint of bid and ask, e.g. bid 10 and ask 10.5 give 10.25.
            get { return (Bid + Ask) / 2; }
        }

        [System.Runtime.Serialization.DataMember]
        public decimal Open { get; set; }
        [System.Runtime.Serialization.DataMember]
        public Int64 OpenInterest { get; set; }
        [System.Runtime.Serialization.DataMember]
        public Int64 Volume { get; set; }
        private Prices yesterdayPrices;

        [System.Runtime.Serialization.DataMember]
        public Prices YesterdayPrices
        {
            get { return yesterdayPrices; }
            set { yesterdayPrices = value; }
        }
    }
}
