/*
 * Holds per-symbol state built by MultiSymbolWindow.LoadData: dividend, the published and offset
 * volatilities, quote history keyed by time, the call chain, and the strikes and expirations
 * polled on each timer tick.
 */
using System;
using System.Collections.Generic;

namespace ValreNex.OptionNavigator.Client.Test
{
    public class EquityData
    {
        public string Symbol;
        public decimal AnnualDividend;
        public decimal InitialIV;
        public decimal Offset;
        public SortedDictionary<DateTime, Quote> Quotes = new SortedDictionary<DateTime, Quote>();
        public SortedDictionary<DateTime, SortedList<decimal, OptionData>> Chain = new SortedDictionary<DateTime, SortedList<decimal, OptionData>>();
        public SortedSet<decimal> DesiredStrikes = new SortedSet<decimal>();
        public List<DateTime> DesiredExpirations = new List<DateTime>();
    }
}
