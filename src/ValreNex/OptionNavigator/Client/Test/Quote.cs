/*
 * Holds one snapshot of a symbol's stock price, its per-strike call quotes and the composite
 * volatility derived from them. OptionQuote builds its contract symbol from the underlying,
 * expiration and strike.
 */
using System;
using System.Collections.Generic;

namespace ValreNex.OptionNavigator.Client.Test
{
    public class Quote
    {
        public DateTime QuoteTime = DateTime.MinValue;
        public decimal EquityPrice;
        public SortedList<decimal, OptionQuote> Strikes = new SortedList<decimal,OptionQuote>();
        public decimal CompositeIV;
        public decimal Delta;
    }

    public class OptionQuote
    {
        string m_strSymbol = "";
        string m_strUnderSymbol = "";

        public OptionQuote(string underlyingSymbol)
        {
            m_strUnderSymbol = underlyingSymbol;
        }

        public string Symbol
        {
            get
            {
                if(m_strSymbol.Length == 0)
                {
                    // Built on the first read and then kept, so Expiration and StrikePrice must be
                    // set before Symbol is first read; later changes to them do not alter it.
                    m_strSymbol = m_strUnderSymbol + " " + Expiration.ToString("yyyyMMdd") + " C" + StrikePrice;
                }

                return m_strSymbol;
            }
        }

        public decimal StrikePrice;
        public decimal OptionPrice;
        public decimal IV;
        public DateTime Expiration = DateTime.MinValue;

        /// <summary>
        /// Copies prices and contract terms, but not the underlying or the cached symbol.
        /// </summary>
        public void CopyFrom(OptionQuote quote)
        {
            StrikePrice = quote.StrikePrice;
            Expiration = quote.Expiration;
            OptionPrice = quote.OptionPrice;
            IV = quote.IV;
        }
    }
}
