/*
 * Declares two data holders with no behaviour: TradeData and gmajTradeData, each made only of
 * public get/set auto-properties that other code fills and reads. Many values appear in both under
 * equal or differently cased names, such as tickVal, pmtVal, nrtVal, nrt, deci, conAtRisk,
 * contracts, margin, corr and signal. Neither class checks its values or ties them to each other,
 * for example high against low.
 */
using System;


namespace VelbeRa
{
    /// <summary>
    /// Unset members keep their defaults: null strings, 0 for int and decimal, and
    /// DateTime.MinValue for displayDate.
    /// </summary>
    public class TradeData
    {
        public string market { get; set; }
        public string signal { get; set; }
        public int type { get; set; }
        public decimal high { get; set; }
        public decimal low { get; set; }
        public string buy { get; set; }
        public string sell { get; set; }
        public DateTime displayDate { get; set; }
        public decimal entry { get; set; }
        public decimal stop { get; set; }
        public decimal target { get; set; }
        public string corr { get; set; }
        public string margin { get; set; }
        public string T03signal { get; set; }
        public string dailyBuy { get; set; }
        public string dailySell { get; set; }
        public string insideBuy { get; set; }
        public string insideSell { get; set; }
        public string blueLine { get; set; }
        /// <summary>
        /// conAtRisk, tickVal, nrtVal and contracts can be null, which is distinct from 0, while
        /// pmtVal and deci cannot; reading .Value on a null one throws InvalidOperationException.
        /// </summary>
        public Nullable<decimal> conAtRisk { get; set; }
        public decimal pmtVal { get; set; }
        public Nullable<decimal> tickVal { get; set; }
        public Nullable<decimal> nrtVal { get; set; }
        public int nrt { get; set; }
        public decimal deci { get; set; }
        public string genSymbol { get; set; }
        public int correlation { get; set; }
        public Nullable<decimal> contracts { get; set; }
        public decimal trvs { get; set; }
        public string typeSig { get; set; }
        public string mainType { get; set; }
    }
    /// <summary>
    /// Uses different casing and names from TradeData, for example Market and EntryPrc. It holds
    /// two dates, HLDate and DisplayDate, and keeps both the string corr and the int Correlation.
    /// </summary>
    public class gmajTradeData
    {
        public DateTime HLDate { get; set; }
        public DateTime DisplayDate { get; set; }
        public string Market { get; set; }
        public string genMarkets { get; set; }
        public int type { get; set; }
        public Nullable<decimal> tickVal { get; set; }
        public decimal pmtVal { get; set; }
        public Nullable<decimal> nrtVal { get; set; }
        public int nrt { get; set; }
        public string exitVal { get; set; }
        public decimal deci { get; set; }
        public string corrVals { get; set; }
        public string margin { get; set; }
        public int bStocks { get; set; }
        public string buy { get; set; }
        public string SL { get; set; }
        public string Sell { get; set; }
        public string InsideBarBuy { get; set; }
        public string InsideBarSell { get; set; }
        public decimal TrueHigh { get; set; }
        public decimal TrueLow { get; set; }
        public decimal EntryPrc { get; set; }
        public decimal StopPrc { get; set; }
        public decimal TargetPrc { get; set; }
        public int Correlation { get; set; }
        public string corr { get; set; }
        public string signal { get; set; }
        /// <summary>
        /// As in TradeData, conAtRisk and contracts may be null, so callers must check HasValue
        /// before using them.
        /// </summary>
        public Nullable<decimal> conAtRisk { get; set; }
        public Nullable<decimal> contracts { get; set; }
        public decimal gmajTrvs { get; set; }
    }
}
