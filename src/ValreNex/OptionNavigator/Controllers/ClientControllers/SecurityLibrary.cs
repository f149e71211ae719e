/*
 * Keeps a single object for each symbol and keeps the active symbols priced from real-time quotes.
 * The aggregator's QuotesUpdated event reads a price for each active symbol, TakeQuotes writes
 * those prices into the stored objects, and PricesUpdated is raised. Callers share the stored
 * objects through GetSecurity and through today's chains and series, which Remember merges into
 * the store. Past-date data keeps its own objects so that it never receives live prices.
 * CreateInstance must run before Instance returns anything but null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using ValreNex.Models.DataManager;
using ValreNex.OptionNavigator.Controllers.DataProvider;
using ValreNex.OptionNavigator.CoreResources;
using ValreNex.OptionNavigator.CoreResources.EventHelpers;
using ValreNex.OptionNavigator.Models.MarketClasses;

namespace ValreNex.OptionNavigator.Controllers.ClientControllers
{
    /// <summary>
    /// The program's securities, one object a symbol, kept priced from the real-time quotes of the
    /// active symbols; option chains and series (today's or a past date's) from the data service.
    /// </summary>
    public class SecurityLibrary
    {
        private static SecurityLibrary s_instance;
        private readonly IOptionDataAggregator m_aggregator;
        /// <summary>
        /// Shared by the quote handler and the callers, so every read and write takes a lock on
        /// this dictionary.
        /// </summary>
        private readonly Dictionary<string, Security> m_securities = new Dictionary<string, Security>();
        /// <summary>
        /// Holds one activation count per symbol, and a symbol stays in the dictionary only while
        /// its count is above zero.
        /// </summary>
        private readonly Dictionary<string, int> m_active = new Dictionary<string, int>();

        private SecurityLibrary(IOptionDataAggregator aggregator)
        {
            m_aggregator = aggregator;
            m_aggregator.QuotesUpdated += Aggregator_QuotesUpdated;
        }

        public static SecurityLibrary Instance
        {
            get { return s_instance; }
        }

        /// <summary>
        /// Each call replaces the object that Instance returns.
        /// </summary>
        public static void CreateInstance(IOptionDataAggregator aggregator)
        {
            s_instance = new SecurityLibrary(aggregator);
        }

        /// <summary>
        /// The active securities got new quotes.
        /// </summary>
        public event EventHandler PricesUpdated;

        /// <summary>
        /// The symbol's security (null when the server does not know it), made active unless asked not to.
        /// </summary>
        public Security GetSecurity(string symbol, bool activate = true)
        {
            Security security;
            lock (m_securities)
            {
                // Only the lookup runs under the lock; the server request below runs outside it so
                // that a slow reply does not hold up quote handling.
                m_securities.TryGetValue(symbol, out security);
            }
            if (security == null)
            {
                // The server is asked for this one symbol as of now, and a symbol it leaves out of
                // the reply leaves security null.
                m_aggregator.OptionMetaDataInterface.GetSecurityList(new List<string> { symbol }, DateTime.Now).TryGetValue(symbol, out security);
                if (security == null)
                {
                    return null;
                }
                Remember(security);
            }
            if (activate)
            {
                // Every activating call adds one to the symbol's count, including calls for a
                // security that is already stored, so each needs a matching DeactivateSymbols.
                ActivateSymbols(new List<string> { symbol });
            }
            return security;
        }

        /// <summary>
        /// Keeps a security of the chains as the one of its symbol.
        /// </summary>
        private Security Remember(Security security)
        {
            // The first object stored for a symbol wins. A later object with the same symbol is
            // not stored, and the caller receives the stored one instead, so every holder shares
            // one priced object.
            lock (m_securities)
            {
                Security known;
                if (m_securities.TryGetValue(security.Symbol, out known))
                {
                    return known;
                }
                m_securities[security.Symbol] = security;
                return security;
            }
        }

        /// <summary>
        /// Subscribes the symbols' quotes (counting how often each is asked for).
        /// </summary>
        public void ActivateSymbols(List<string> symbols)
        {
            // Only symbols whose count goes from 0 to 1 are subscribed. For example, activating A
            // twice gives a count of 2 and one subscription, deactivating A once leaves it
            // subscribed, and deactivating it again unsubscribes it.
            List<string> added = new List<string>();
            lock (m_active)
            {
                foreach (string symbol in symbols)
                {
                    int count;
                    m_active.TryGetValue(symbol, out count);
                    m_active[symbol] = count + 1;
                    if (count == 0)
                    {
                        added.Add(symbol);
                    }
                }
            }
            if (added.Count > 0)
            {
                // The subscription callback hands each quote snapshot to TakeQuotes. The server
                // call is made outside the lock.
                m_aggregator.QuotingInterface.SubscribeSymbols(added, null, (state, e) => TakeQuotes(e.ArgumentT.Quote));
            }
        }

        public void DeactivateSymbols(List<string> symbols)
        {
            List<string> removed = new List<string>();
            lock (m_active)
            {
                // Symbols that were never activated are skipped, so a count never drops below
                // zero. A symbol that appears again after its removal in the same call is also
                // skipped.
                foreach (string symbol in symbols.Where(m_active.ContainsKey))
                {
                    if (--m_active[symbol] == 0)
                    {
                        m_active.Remove(symbol);
                        removed.Add(symbol);
                    }
                }
            }
            if (removed.Count > 0)
            {
                m_aggregator.QuotingInterface.UnsubscribeSymbols(removed);
            }
        }

        /// <summary>
        /// The symbol's chain at a date; today's underlyings become the library's (a past date's stay apart).
        /// </summary>
        public OptionChain GetOptionChain(string symbol, DateTime date)
        {
            OptionChain chain = null;
            // The server answers on a callback, and this thread waits up to 30 seconds for it
            // before throwing.
            ManualResetEvent done = new ManualResetEvent(false);
            m_aggregator.OptionMetaDataInterface.GetOptionSeriesDescriptors(symbol, date, null, (state, e) =>
            {
                // For today or a later date, each underlying is replaced by the stored object for
                // its symbol.
                chain = new OptionChain { Underlyings = date.Date >= DateTime.Today ? e.Underlyings.Select(Remember).ToList() : e.Underlyings, Descriptors = e.Descriptors };
                done.Set();
            });
            if (!done.WaitOne(30000))
            {
                throw new TimeoutException("No option chain for " + symbol);
            }
            return chain;
        }

        /// <summary>
        /// The series of a descriptor; today's options and their underlying become the library's, so
        /// that they price from its live underlying (a past date's stay apart).
        /// </summary>
        public OptionSeries GetOptionSeries(OptionSeriesDescriptor descriptor, bool isHistory = false)
        {
            OptionSeries series = null;
            ManualResetEvent done = new ManualResetEvent(false);
            m_aggregator.OptionMetaDataInterface.GetOptionSeries(descriptor.RootName, new List<OptionSeriesDescriptor> { descriptor }, null, (state, e) =>
            {
                // Only one descriptor is requested, so only the first series is taken, and it is
                // null when the reply holds none.
                series = e.Series.FirstOrDefault();
                done.Set();
            });
            if (!done.WaitOne(30000))
            {
                throw new TimeoutException("No option series for " + descriptor);
            }
            // For a history request, the series keeps its own objects, so past prices never
            // overwrite the live ones.
            if (series != null && !isHistory)
            {
                series.Underlying = Remember(series.Underlying);
                foreach (CallPutQuote quote in series.CallPutQuotes)
                {
                    // Each leg is replaced by the stored object for its symbol and then tied to
                    // the shared underlying, so the leg is priced off that underlying's live
                    // quotes.
                    quote.Call = (Option)Remember(quote.Call);
                    quote.Put = (Option)Remember(quote.Put);
                    quote.Call.Underlying = series.Underlying;
                    quote.Put.Underlying = series.Underlying;
                }
            }
            return series;
        }

        /// <summary>
        /// Prices the securities as of a date (today: now), waiting for the server at most the time given.
        /// </summary>
        public void UpdateSecurityPrices(List<Security> securities, DateTime date, int timeoutMs)
        {
            // The server is asked once per distinct symbol, and the copy loop below gives the
            // prices to every security that has that symbol.
            List<string> symbols = securities.Select(s => s.Symbol).Distinct().ToList();
            Dictionary<string, Security> prices = null;
            // The request runs on its own thread so that the wait can be bounded by timeoutMs.
            // After a timeout the thread keeps running, but its result is not used.
            Thread worker = new Thread(() => prices = date.Date >= DateTime.Today
                ? m_aggregator.OptionMetaDataInterface.GetSecurityList(symbols, DateTime.Now)
                : m_aggregator.OptionMetaDataInterface.GetHistoricalSecurities(symbols, date, date));
            worker.Start();
            // On a timeout or a null reply the securities keep their old prices.
            if (!worker.Join(timeoutMs) || prices == null)
            {
                Log.Info("SecurityLibrary.UpdateSecurityPrices: no prices in time for " + date.ToShortDateString());
                return;
            }
            foreach (Security security in securities)
            {
                Security price;
                if (prices.TryGetValue(security.Symbol, out price))
                {
                    // Only the listed price fields are copied, so the objects callers hold stay
                    // the same objects.
                    CopyPrices(price, security);
                }
            }
        }

        private static void CopyPrices(Security from, Security to)
        {
            to.Bid = from.Bid;
            to.Ask = from.Ask;
            to.Last = from.Last;
            to.Open = from.Open;
            to.High = from.High;
            to.Low = from.Low;
            to.Volume = from.Volume;
            to.OpenInterest = from.OpenInterest;
            to.QuoteTime = from.QuoteTime;
        }

        /// <summary>
        /// A quote for a symbol that is not stored is dropped. QuoteTime is set to the local time
        /// at which the quote is applied.
        /// </summary>
        private void TakeQuotes(Dictionary<string, PricesRT> quotes)
        {
            foreach (KeyValuePair<string, PricesRT> quote in quotes)
            {
                Security security;
                lock (m_securities)
                {
                    m_securities.TryGetValue(quote.Key, out security);
                }
                if (security != null)
                {
                    security.Price = quote.Value;
                    security.QuoteTime = DateTime.Now;
                }
            }
        }

        private void Aggregator_QuotesUpdated(object sender, EventArgs e)
        {
            try
            {
                List<string> active;
                lock (m_active)
                {
                    // The keys are copied under the lock so that the per-symbol server calls below
                    // run without holding it.
                    active = m_active.Keys.ToList();
                }
                Dictionary<string, PricesRT> quotes = new Dictionary<string, PricesRT>();
                foreach (string symbol in active)
                {
                    PricesRT price = m_aggregator.QuotingInterface.GetRealtimePrice(symbol);
                    if (price != null)
                    {
                        quotes[symbol] = price;
                    }
                }
                TakeQuotes(quotes);
                // PricesUpdated is raised once, after all the prices have been applied.
                FireEvent.FireEventHandler(PricesUpdated, this, EventArgs.Empty);
            }
            catch (Exception exp)
            {
                // Errors are logged rather than rethrown into the aggregator's event.
                Log.Error(exp);
            }
        }
    }
}
