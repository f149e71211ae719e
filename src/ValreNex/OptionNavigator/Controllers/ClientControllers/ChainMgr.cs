/*
 * Keeps the chain on show as a process-wide instance made by CreateInstance, which needs
 * SecurityLibrary.Instance to exist because the constructor subscribes to its PricesUpdated.
 * SetCurrentUnderlyingAsync loads a chain on a thread-pool worker, clears the cached series,
 * activates the underlyings' symbols and swaps in the new underlying and descriptor lists.
 * GetCurrentSeries then fills its cache lazily from the library. On every library price update,
 * subscribed series have their greeks recalculated and PricesUpdated, DerivativesUpdated and
 * AllUpdated are raised in that order. m_series and m_subscribed are each used under their own
 * lock, since the worker reaches m_series off the caller's thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using ValreNex.OptionNavigator.Controllers.DataProvider;
using ValreNex.OptionNavigator.CoreResources;
using ValreNex.OptionNavigator.CoreResources.EventHelpers;
using ValreNex.OptionNavigator.Models.MarketClasses;
using ValreNex.OptionNavigator.Models.MarketClasses.OptionFormulas;

namespace ValreNex.OptionNavigator.Controllers.ClientControllers
{
    /// <summary>
    /// The chain on show: the current underlying, its expirations and the series that are
    /// subscribed, kept priced from the quotes (their greeks recalculated as they change). It is
    /// created with the aggregator and the account manager (whose accounts it does not need).
    /// </summary>
    public class ChainMgr : IDisposable
    {
        /// <summary>
        /// Null until CreateInstance runs; Instance() returns it as it is, so earlier callers get
        /// null.
        /// </summary>
        private static ChainMgr s_instance;
        private readonly IOptionDataAggregator m_aggregator;
        /// <summary>
        /// Series whose greeks the price handler recalculates. Subscribing the same series twice
        /// lists it twice, and one Remove drops only one entry.
        /// </summary>
        private readonly List<OptionSeries> m_subscribed = new List<OptionSeries>();
        /// <summary>
        /// Replaced whole by the worker rather than edited, so a list handed out earlier keeps the
        /// old chain.
        /// </summary>
        private List<Security> m_underlying = new List<Security>();
        private List<OptionSeriesDescriptor> m_descriptors = new List<OptionSeriesDescriptor>();
        /// <summary>
        /// Cache of series by descriptor, emptied when the underlying changes; its lock also covers
        /// lookups in GetCurrentSeries.
        /// </summary>
        private readonly Dictionary<OptionSeriesDescriptor, OptionSeries> m_series = new Dictionary<OptionSeriesDescriptor, OptionSeries>();

        private ChainMgr(IOptionDataAggregator aggregator, AccountMgr accountMgr)
        {
            m_aggregator = aggregator;
            // Dispose removes this handler; until then the library keeps this instance reachable.
            SecurityLibrary.Instance.PricesUpdated += SecurityLibrary_PricesUpdated;
        }

        public static void CreateInstance(IOptionDataAggregator aggregator, AccountMgr accountMgr)
        {
            // Each call replaces the instance; the earlier one keeps its price handler until it is
            // disposed.
            s_instance = new ChainMgr(aggregator, accountMgr);
        }

        public static ChainMgr Instance()
        {
            return s_instance;
        }

        public event EventHandler UnderlyingChanged;
        public event SingleEventArgHandler<string> UnderlyingChangeFailed;
        public event EventHandler PricesUpdated;
        public event EventHandler DerivativesUpdated;
        public event EventHandler AllUpdated;

        /// <summary>
        /// Whether the program runs with its host's trust.
        /// </summary>
        public bool IsTrusted
        {
            get { return m_aggregator.HighTrust; }
        }

        public List<Security> GetCurrentUnderlying()
        {
            return m_underlying;
        }

        public List<OptionSeriesDescriptor> GetCurrentDescriptors()
        {
            return m_descriptors;
        }

        /// <summary>
        /// The series of a current descriptor, read once.
        /// </summary>
        public OptionSeries GetCurrentSeries(OptionSeriesDescriptor descriptor)
        {
            lock (m_series)
            {
                OptionSeries series;
                // A descriptor not yet cached is fetched once from the library under the lock, so
                // concurrent callers share one series; whatever comes back, null included, stays
                // cached until the next underlying change.
                if (!m_series.TryGetValue(descriptor, out series))
                {
                    m_series[descriptor] = series = SecurityLibrary.Instance.GetOptionSeries(descriptor);
                }
                return series;
            }
        }

        /// <summary>
        /// Makes a symbol the current underlying on a worker thread; the callback tells whether it worked.
        /// The events and the callback are raised on the caller's synchronization context, where it has one.
        /// </summary>
        public void SetCurrentUnderlyingAsync(string symbol, SingleEventArgHandler<bool> callback)
        {
            // Read here on the caller's thread, because inside the work item Current would be the
            // pool thread's.
            SynchronizationContext context = SynchronizationContext.Current;
            ThreadPool.QueueUserWorkItem(state =>
            {
                bool changed = false;
                try
                {
                    // The chain is asked for as of today; a chain with no underlyings counts as a
                    // failure and leaves the current state untouched.
                    OptionChain chain = SecurityLibrary.Instance.GetOptionChain(symbol, DateTime.Today);
                    if (chain.Underlyings.Count > 0)
                    {
                        lock (m_series)
                        {
                            // Cached series belong to the old chain's descriptors, so they are
                            // dropped before the new lists are published.
                            m_series.Clear();
                        }
                        // The new underlyings' symbols are made active in the library before the
                        // lists are swapped.
                        SecurityLibrary.Instance.ActivateSymbols(chain.Underlyings.Select(u => u.Symbol).ToList());
                        m_underlying = chain.Underlyings;
                        m_descriptors = chain.Descriptors;
                        changed = true;
                    }
                }
                catch (Exception exp)
                {
                    // Any exception from the lookup or activation is logged and reported as a
                    // failure, because changed is only set after every step has run.
                    Log.Error(exp);
                }
                // Raises UnderlyingChanged, or UnderlyingChangeFailed with the symbol, and then
                // the callback with the outcome.
                SendOrPostCallback raise = unused =>
                {
                    if (changed)
                    {
                        FireEvent.FireEventHandler(UnderlyingChanged, this, EventArgs.Empty);
                    }
                    else
                    {
                        FireEvent.FireSingleEventArg(UnderlyingChangeFailed, this, symbol);
                    }
                    FireEvent.FireSingleEventArg(callback, this, changed);
                };
                // Without a captured context the events and the callback run on the pool thread
                // itself.
                if (context != null)
                {
                    context.Post(raise, null);
                }
                else
                {
                    raise(null);
                }
            });
        }

        /// <summary>
        /// Lets the user choose a symbol; with activate it becomes the current underlying.
        /// </summary>
        public string DisplayAndSelectSymbol(SingleEventArgHandler<bool> callback, bool activate)
        {
            string symbol = m_aggregator.OptionMetaDataInterface.SelectSymbol();
            // An empty selection leaves the underlying as it is, and the callback is then never
            // called.
            if (activate && symbol.Length > 0)
            {
                SetCurrentUnderlyingAsync(symbol, callback);
            }
            return symbol;
        }

        public Dictionary<string, List<string>> GetAllSymbols()
        {
            return m_aggregator.OptionMetaDataInterface.GetAllSymbols();
        }

        /// <summary>
        /// The symbol's implied and statistical volatility history, to the callback.
        /// </summary>
        public void GetVolatilities(string symbol, Action<VolatilityHistory> callback)
        {
            HVHistory hv;
            IVHistory iv;
            // When the lookup fails, the callback still runs synchronously, with null, so callers
            // must handle both outcomes.
            if (m_aggregator.OptionMetaDataInterface.GetVolatilitiesOnly(symbol, out hv, out iv))
            {
                callback(new VolatilityHistory { Implied = iv, Statistical = hv });
            }
            else
            {
                callback(null);
            }
        }

        /// <summary>
        /// Keeps a series' options priced from the quotes.
        /// </summary>
        public void SubscribeOptionSeries(OptionSeries series)
        {
            lock (m_subscribed)
            {
                // The series joins the recalculation list before its call and put symbols are
                // activated.
                m_subscribed.Add(series);
            }
            SecurityLibrary.Instance.ActivateSymbols(Symbols(series));
        }

        public void UnsubscribeOptionSeries(OptionSeries series)
        {
            lock (m_subscribed)
            {
                m_subscribed.Remove(series);
            }
            SecurityLibrary.Instance.DeactivateSymbols(Symbols(series));
        }

        /// <summary>
        /// Prices a security as of a date and, for an option, its greeks.
        /// </summary>
        public void UpdatePrice(Security security, DateTime date)
        {
            // The option is priced together with its underlying, so the greeks computed next see
            // both as of the same date.
            List<Security> securities = new List<Security> { security };
            Option option = security as Option;
            if (option != null && option.Underlying != null)
            {
                securities.Add(option.Underlying);
            }
            SecurityLibrary.Instance.UpdateSecurityPrices(securities, date, 30000);
            if (option != null)
            {
                // The greeks use the calculator current at call time and the given date, not
                // today.
                option.CalculateDerivatives(OptionCalculator.CurrentCalculator, date);
            }
        }

        public void Dispose()
        {
            SecurityLibrary.Instance.PricesUpdated -= SecurityLibrary_PricesUpdated;
        }

        private static List<string> Symbols(OptionSeries series)
        {
            // Every strike row gives its call's symbol and then its put's, so each row needs both
            // legs.
            return series.CallPutQuotes.SelectMany(q => new[] { q.Call.Symbol, q.Put.Symbol }).ToList();
        }

        private void SecurityLibrary_PricesUpdated(object sender, EventArgs e)
        {
            try
            {
                // PricesUpdated fires before the recalculation, so its listeners see new prices
                // with the old greeks.
                FireEvent.FireEventHandler(PricesUpdated, this, EventArgs.Empty);
                List<OptionSeries> subscribed;
                lock (m_subscribed)
                {
                    // The snapshot lets series be subscribed or unsubscribed during the
                    // recalculation without holding the lock through it.
                    subscribed = m_subscribed.ToList();
                }
                foreach (OptionSeries series in subscribed)
                {
                    // Every subscribed series is recalculated as of today's date.
                    series.CalcDerivatives(DateTime.Today);
                }
                FireEvent.FireEventHandler(DerivativesUpdated, this, EventArgs.Empty);
                FireEvent.FireEventHandler(AllUpdated, this, EventArgs.Empty);
            }
            catch (Exception exp)
            {
                // A failure in a listener or in a series is logged and ends this round, including
                // the events that follow.
                Log.Error(exp);
            }
        }
    }
}
