/*
 * Serves an option program's market data, quotes, trading and settings, with the Options Server as
 * the data source and an optional channel to a host platform. The constructor configures the
 * static ServerConnection, creates the settings and journal stores through DataFolder, and opens
 * the channel only when a registry class key exists. Start logs in on a pool thread and then
 * reports streaming and readiness. Quotes are cached per symbol and re-read from the server per
 * underlying at most once a second, and spread quotes are summed from their legs. Accounts,
 * orders, fills, subscriptions and cached prices live in memory under one lock, with events fired
 * outside it. Orders leave through Post and come back filled as channel messages, while slow
 * server requests run on the thread pool through Run.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Microsoft.Win32;
using ValreNex.Journal.Models;
using ValreNex.Models.Bars;
using ValreNex.Models.DataManager;
using ValreNex.Models.DataManager.Realtime;
using ValreNex.Models.SalmonMessage.RequestTypes;
using ValreNex.Models.SharedModels;
using ValreNex.OptionNavigator.Controllers.AppMailLib;
using ValreNex.OptionNavigator.CoreResources;
using ValreNex.OptionNavigator.CoreResources.EventHelpers;
using ValreNex.OptionNavigator.Models.DataProvider;
using ValreNex.OptionNavigator.Models.MarketClasses;
using ValreNex.OptionNavigator.Models.MarketClasses.Options;
using ValreNex.OptionNavigator.Models.MarketInterfaces;
using ValreNex.OptionNavigator.Server.Common;
using Equity = ValreNex.OptionNavigator.Models.MarketClasses.Equity;
using HVHistory = ValreNex.OptionNavigator.Models.MarketClasses.HVHistory;
using IVHistory = ValreNex.OptionNavigator.Models.MarketClasses.IVHistory;

namespace ValreNex.OptionNavigator.Controllers.TradeNavigator
{
    /// <summary>
    /// The program's data service with the Trade Navigator platform as its host. Market data comes
    /// from the Options Server (ServerConnection, ScanManager); quotes of the subscribed symbols are
    /// kept from the server's prices; the host's requests arrive, and orders go out, over the
    /// AppMail channel "OptNavTN" when the host's control is installed (the service then runs with
    /// high trust), else the service runs on its own. Accounts, orders and fills are kept by the
    /// service; settings and journal notes are plain files in DataFolder.
    /// </summary>
    public class TradeNavigatorSvc : IOptionDataSvc, ITrading, IOptionMetaData, IOptionProvider, IOptionApplication, IOptionScanner
    {
        /// <summary>
        /// Registry path under HKEY_CLASSES_ROOT; only whether the key exists is checked, never its
        /// contents.
        /// </summary>
        private const string AppMailClassId = @"CLSID\{CBCAF8A3-A343-11D4-B284-0080C7A5F099}";

        /// <summary>
        /// May be null; when set, host requests are marshalled onto its thread with DoBeginInvoke.
        /// </summary>
        private readonly IHostForm m_hostForm;
        /// <summary>
        /// Optional; without it, SubmitOrder falls back to a GUID in "N" form (32 hex digits, no
        /// dashes).
        /// </summary>
        private readonly IGenesisIdGenerator m_idGenerator;
        /// <summary>
        /// Guards every collection below; events and server calls other than the quote refresh are
        /// made outside it.
        /// </summary>
        private readonly object m_lock = new object();
        /// <summary>
        /// Holds every symbol the server returned for a refreshed underlying, not just subscribed
        /// ones; an entry is removed only when its symbol is unsubscribed.
        /// </summary>
        private readonly Dictionary<string, PricesRT> m_prices = new Dictionary<string, PricesRT>();
        /// <summary>
        /// Local time of the last RefreshPrices per underlying, used to throttle server reads to
        /// one per second.
        /// </summary>
        private readonly Dictionary<string, DateTime> m_refreshed = new Dictionary<string, DateTime>();
        private readonly HashSet<string> m_subscribed = new HashSet<string>();
        /// <summary>
        /// Spread symbol to its legs; spread quotes are computed on demand and never stored in
        /// m_prices.
        /// </summary>
        private readonly Dictionary<string, List<SpreadInfo>> m_spreads = new Dictionary<string, List<SpreadInfo>>();
        /// <summary>
        /// Accounts, orders and fills exist only in memory for the life of this object.
        /// </summary>
        private readonly List<Account> m_accounts = new List<Account>();
        private readonly List<OrderNew> m_orders = new List<OrderNew>();
        private readonly List<FillNew> m_fills = new List<FillNew>();
        private IChannel m_channel;
        private KeyValueStore m_settings;
        private JournalStore m_journal;
        private string m_dataFolder;
        private string m_currentAccount = string.Empty;
        /// <summary>
        /// Last group id handed out; Interlocked.Increment gives the next one, so constructing with
        /// 100 makes the first new order's group 101.
        /// </summary>
        private int m_nextGroupId;
        /// <summary>
        /// Number of GetSecurityHistory requests in flight, changed only with Interlocked.
        /// </summary>
        private int m_historyRequests;
        private bool m_streaming;

        /// <summary>
        /// ServerConnection is static, so the addresses and logon set here apply to every user of
        /// it in the process.
        /// </summary>
        public TradeNavigatorSvc(List<string> servers, string logon, IHostForm hostForm, IGenesisIdGenerator idGenerator, int nextGroupId)
        {
            ServerConnection.ServerAddresses = servers;
            ServerConnection.LogonString = logon;
            m_hostForm = hostForm;
            m_idGenerator = idGenerator;
            m_nextGroupId = nextGroupId;
            // Assigned through the property so the settings and journal stores are created; the
            // key-value and journal methods use them.
            DataFolder = Environment.CurrentDirectory;
            // OpenSubKey returns null when the key is absent, which leaves the service without a
            // channel and without high trust.
            if (Registry.ClassesRoot.OpenSubKey(AppMailClassId) != null)
            {
                // Assigned through the property so MessageReceived is wired to
                // Channel_MessageReceived.
                Channel = new Channel("OptNavTN");
            }
        }

        #region Service

        public event SingleEventArgHandler<bool> StatusChange;
        public event OnInitialQuoteAvailable InitialQuoteAvailable;
        public event OptionDataProviderReadyEventHandler OptionDataProviderReady;
        /// <summary>
        /// The host-request events below are raised by Channel_MessageReceived, on the host form's
        /// thread when one was given.
        /// </summary>
        public event EventHandler<TradeNavChannelCreateTicketEventArgs> CreateTicket;
        public event EventHandler<TradeNavChannelRequestChainEventArgs> RequestChain;
        public event EventHandler<TradeNavChannelRequestRiskGraphEventArgs> RequestRiskGraph;
        public event EventHandler ShutdownRequest;

        /// <summary>
        /// A single delegate rather than an event, because SelectSymbol needs its one return value.
        /// </summary>
        public OnSymbolSelectionNeeded SymbolNeedsSelected { get; set; }

        /// <summary>
        /// True once the Options Server refused the login or could not be reached.
        /// </summary>
        public bool CanNotRun { get; private set; }

        /// <summary>
        /// The folder of the settings file and the journal; the working folder unless set.
        /// </summary>
        public string DataFolder
        {
            get { return m_dataFolder; }
            // Each assignment replaces both stores; for a folder D the settings file is
            // D\OptNavSettings.txt and the journal lives in D\Journal.
            set
            {
                m_dataFolder = value;
                m_settings = new KeyValueStore(Path.Combine(value, "OptNavSettings.txt"));
                m_journal = new JournalStore(Path.Combine(value, "Journal"));
            }
        }

        /// <summary>
        /// The channel to the host; its messages raise the host's requests.
        /// </summary>
        public IChannel Channel
        {
            get { return m_channel; }
            set
            {
                // The old channel's handler is removed first so its messages stop raising
                // requests; the old channel is not disposed here.
                if (m_channel != null)
                {
                    m_channel.MessageReceived -= Channel_MessageReceived;
                }
                m_channel = value;
                if (m_channel != null)
                {
                    m_channel.MessageReceived += Channel_MessageReceived;
                }
            }
        }

        /// <summary>
        /// Changes only through StreamingStarted and StreamingStopped.
        /// </summary>
        public bool StreamingOn
        {
            get { return m_streaming; }
        }

        /// <summary>
        /// High trust follows only from having a channel, so setting Channel to null removes it.
        /// </summary>
        public bool HaveHighTrustLevel()
        {
            return m_channel != null;
        }

        /// <summary>
        /// Logs in to the Options Server on a worker thread and reports ready when it answers.
        /// </summary>
        public void Start(IRTQuotes quotes)
        {
            // Returns at once; the login result arrives later on a pool thread, and on failure or
            // exception no ready or status event is raised.
            ThreadPool.QueueUserWorkItem(state =>
            {
                try
                {
                    CanNotRun = !ServerConnection.Proxy.Login(ServerConnection.LogonString);
                }
                catch (Exception exp)
                {
                    Log.Error(exp);
                    CanNotRun = true;
                }
                if (!CanNotRun)
                {
                    // Fired before the ready event, so StatusChange(true) always precedes
                    // OptionDataProviderReady, and both run on the pool thread.
                    StreamingStarted();
                    // Copied to a local so an unsubscribe between the null check and the call
                    // cannot leave a null delegate.
                    OptionDataProviderReadyEventHandler ready = OptionDataProviderReady;
                    if (ready != null)
                    {
                        ready(this, EventArgs.Empty);
                    }
                }
            });
        }

        public void Stop()
        {
            // Raises StatusChange(false) only if streaming was on.
            StreamingStopped();
            if (m_channel != null)
            {
                // AppUnloaded is posted before Dispose because Post needs the channel still open.
                AppUnloaded();
                m_channel.Dispose();
            }
        }

        /// <summary>
        /// Reports streaming on; nothing when it is already on.
        /// </summary>
        public void StreamingStarted()
        {
            // Only a real change of state raises StatusChange, so repeated calls are harmless.
            if (m_streaming)
            {
                return;
            }
            m_streaming = true;
            FireEvent.FireSingleEventArg(StatusChange, this, true);
        }

        /// <summary>
        /// Reports streaming off; nothing when it is already off (the quote manager answers the
        /// report by stopping again).
        /// </summary>
        public void StreamingStopped()
        {
            if (!m_streaming)
            {
                return;
            }
            m_streaming = false;
            FireEvent.FireSingleEventArg(StatusChange, this, false);
        }

        public void RequestStatus()
        {
            // Unlike the start and stop methods, this reports the current state even when nothing
            // changed.
            FireEvent.FireSingleEventArg(StatusChange, this, m_streaming);
        }

        #endregion

        #region Quotes

        /// <summary>
        /// Takes symbols into the quote book and out of it; each new symbol's first quote is
        /// reported through InitialQuoteAvailable.
        /// </summary>
        public void SymbolSubscription(List<string> toAdd, List<string> toRemove)
        {
            // Removals are processed before additions, so a symbol in both lists ends up
            // subscribed.
            List<string> added = new List<string>();
            lock (m_lock)
            {
                foreach (string symbol in toRemove)
                {
                    m_subscribed.Remove(symbol);
                    m_prices.Remove(symbol);
                }
                // HashSet.Add returns false for a symbol already subscribed or repeated in toAdd,
                // so only new symbols enter the list; AddRange runs the query inside the lock.
                added.AddRange(toAdd.Where(m_subscribed.Add));
            }
            // Quotes are fetched outside the lock because GetRTQuote takes the lock itself and may
            // call the server.
            foreach (string symbol in added)
            {
                Dictionary<string, PricesRT> quote = GetRTQuote(symbol, true);
                // A symbol the server does not return stays subscribed but gets no initial quote
                // event.
                if (quote != null && InitialQuoteAvailable != null)
                {
                    InitialQuoteAvailable(this, new SingleEventArg<InitialQuoteArgs>(new InitialQuoteArgs { Quote = quote }));
                }
            }
        }

        /// <summary>
        /// The symbol's quote (a spread symbol's, then each leg's), its underlying's prices read
        /// again from the server when older than a second; null for a symbol the server does not know.
        /// </summary>
        public Dictionary<string, PricesRT> GetRTQuote(string symbol, bool updateCount)
        {
            List<SpreadInfo> legs;
            lock (m_lock)
            {
                m_spreads.TryGetValue(symbol, out legs);
            }
            // Spread path: bid sums long legs' bids and short legs' asks times quantity. For +1 A
            // (bid 2.00, ask 2.10) and -1 B (bid 1.00, ask 1.05), bid = 2.00 - 1.05 = 0.95 and ask
            // = 2.10 - 1.00 = 1.10.
            if (legs != null)
            {
                Dictionary<string, PricesRT> quotes = new Dictionary<string, PricesRT>();
                quotes[symbol] = new PricesRT();
                foreach (SpreadInfo leg in legs)
                {
                    // Recursive, so a leg can itself be a registered spread; any leg without a
                    // quote makes the whole spread null.
                    Dictionary<string, PricesRT> legQuote = GetRTQuote(leg.Symbol, updateCount);
                    if (legQuote == null)
                    {
                        return null;
                    }
                    PricesRT price = legQuote[leg.Symbol];
                    quotes[leg.Symbol] = price;
                    quotes[symbol].Bid += leg.Quantity * (leg.Quantity > 0 ? price.Bid : price.Ask);
                    quotes[symbol].Ask += leg.Quantity * (leg.Quantity > 0 ? price.Ask : price.Bid);
                    quotes[symbol].Last += leg.Quantity * price.Last;
                }
                return quotes;
            }
            // Prices are refreshed per underlying, so one server call serves an equity and all its
            // option symbols.
            string underlying = UnderlyingOf(symbol);
            lock (m_lock)
            {
                DateTime refreshed;
                // Refreshes when the underlying was never read or was read more than one second
                // ago; the server call runs inside the lock, so concurrent callers wait rather
                // than refresh twice.
                if (!m_refreshed.TryGetValue(underlying, out refreshed) || DateTime.Now - refreshed > TimeSpan.FromSeconds(1))
                {
                    foreach (KeyValuePair<string, Prices> price in ServerConnection.RefreshPrices(underlying))
                    {
                        // Every returned symbol is cached and marked Initialized, whether
                        // subscribed or not.
                        m_prices[price.Key] = new PricesRT(price.Value) { Initialized = true };
                    }
                    // Stamped even when the server returned nothing, so another read waits a
                    // second.
                    m_refreshed[underlying] = DateTime.Now;
                }
                PricesRT quote;
                // A one-entry dictionary, or null when the server's answer did not include the
                // symbol.
                return m_prices.TryGetValue(symbol, out quote) ? new Dictionary<string, PricesRT> { { symbol, quote } } : null;
            }
        }

        public void CreateSpreadSymbol(string spreadSymbol, List<SpreadInfo> legs, object state, OnInitialQuoteAvailable callback)
        {
            lock (m_lock)
            {
                // Registering a name that already exists replaces its legs.
                m_spreads[spreadSymbol] = legs;
            }
            // Runs synchronously on the caller's thread, and the callback receives the caller's
            // state back.
            Dictionary<string, PricesRT> quote = GetRTQuote(spreadSymbol, true);
            if (quote != null && callback != null)
            {
                callback(state, new SingleEventArg<InitialQuoteArgs>(new InitialQuoteArgs { Quote = quote }));
            }
        }

        public void RemoveSpreadSymbol(string spreadSymbol)
        {
            lock (m_lock)
            {
                // Only the definition is dropped; the legs' cached prices stay.
                m_spreads.Remove(spreadSymbol);
            }
        }

        /// <summary>
        /// The subscribed symbols' quotes, a line each.
        /// </summary>
        public string DumpSymbolQuotes()
        {
            lock (m_lock)
            {
                // Reads only the cache and makes no server call; subscribed symbols without a
                // cached price print "no quote".
                return string.Join(Environment.NewLine, m_subscribed.OrderBy(s => s).Select(symbol => symbol + " " + Dump(m_prices.ContainsKey(symbol) ? m_prices[symbol] : null)));
            }
        }

        public string DumpSpreadQuotes()
        {
            List<string> spreads;
            lock (m_lock)
            {
                // Keys are copied under the lock; the quotes are computed outside it because
                // GetRTQuote locks and may call the server.
                spreads = m_spreads.Keys.OrderBy(s => s).ToList();
            }
            // The null-conditional index turns an unquoted spread into "no quote".
            return string.Join(Environment.NewLine, spreads.Select(spread => spread + " " + Dump(GetRTQuote(spread, false)?[spread])));
        }

        private static string Dump(PricesRT price)
        {
            // Invariant culture keeps '.' as the decimal separator in the dump.
            return price == null ? "no quote" : string.Format(CultureInfo.InvariantCulture, "bid {0} ask {1} last {2}", price.Bid, price.Ask, price.Last);
        }

        /// <summary>
        /// The underlying of an option symbol ("ROOT  yyMMddC00000000"), else the symbol itself.
        /// </summary>
        private static string UnderlyingOf(string symbol)
        {
            // Matches 21 characters with C or P at index 12 and returns the first six characters
            // trimmed, so a two-letter root padded with four spaces yields that root.
            return symbol.Length == 21 && (symbol[12] == 'C' || symbol[12] == 'P') ? symbol.Substring(0, 6).Trim() : symbol;
        }

        #endregion

        #region Market data

        public Security GetUnderlying(string symbol)
        {
            return ServerConnection.GetSingleSecurity(symbol, DateTime.Now);
        }

        public bool GetVolatilitiesOnly(string symbol, out HVHistory hvHistory, out IVHistory ivHistory)
        {
            ValreNex.OptionNavigator.Server.Common.HVHistory hv;
            ValreNex.OptionNavigator.Server.Common.IVHistory iv;
            bool found = ServerConnection.GetVolatilitiesOnly(symbol, out hv, out iv);
            // Conversion happens only when found; otherwise both histories are null.
            hvHistory = found ? ValreNex.OptionNavigator.Server.Common.HVHistory.Convert(hv) : null;
            ivHistory = found ? ValreNex.OptionNavigator.Server.Common.IVHistory.Convert(iv) : null;
            return found;
        }

        public void GetSecurityHistory(List<string> symbolList, DateTime oldSymbolDate, DateTime atDate, object state, DoubleArgEventHandler<object, Dictionary<string, Security>> callback)
        {
            // Counted before queuing so HistoryBackgroundWorkerIsBusy is true at once, and
            // uncounted in Run's finally even when the server or callback throws; a server
            // exception is only logged and the callback is skipped.
            Interlocked.Increment(ref m_historyRequests);
            Run(() => callback(this, new DoubleArgEvent<object, Dictionary<string, Security>>(state, ServerConnection.GetHistoricalSecurities(symbolList, oldSymbolDate, atDate))),
                () => Interlocked.Decrement(ref m_historyRequests));
        }

        public bool HistoryBackgroundWorkerIsBusy
        {
            get { return m_historyRequests > 0; }
        }

        public void GetOptionSeriesDescriptors(string underlying, DateTime atDate, object state, OnOptionSeriesDescriptorEventHandler callback)
        {
            // Both the server call and the callback run on a pool thread; a server exception is
            // logged and the callback is skipped.
            Run(() =>
            {
                List<Security> underlyings;
                List<OptionSeriesDescriptor> descriptors = ServerConnection.GetOptionSeriesDescriptors2(underlying, atDate, out underlyings);
                callback(state, new GetOptionSeriesDescriptorArgs { Underlyings = underlyings, Descriptors = descriptors });
            });
        }

        public void GetOptionSeries(string underlying, List<OptionSeriesDescriptor> descriptors, object state, OnOptionSeriesEventHandler callback)
        {
            // The descriptors are passed back alongside the series so the caller can pair them.
            Run(() => callback(state, new GetOptionSeriesArgs { Descriptors = descriptors, Series = ServerConnection.GetOptionSeries(descriptors) }));
        }

        /// <summary>
        /// Synchronous, on the caller's thread.
        /// </summary>
        public Dictionary<string, Security> GetSecurityList(List<string> symbolList, DateTime lastUpdated)
        {
            return ServerConnection.GetSecurityList(symbolList, lastUpdated);
        }

        public Dictionary<string, Security> GetHistoricalSecurities(List<string> symbolList, DateTime lastUpdated, DateTime quoteDate)
        {
            return ServerConnection.GetHistoricalSecurities(symbolList, lastUpdated, quoteDate);
        }

        /// <summary>
        /// Asks the program to choose a symbol; an empty string when nothing asks.
        /// </summary>
        public string SelectSymbol()
        {
            // Copied to a local for the same null-race reason as in Start.
            OnSymbolSelectionNeeded select = SymbolNeedsSelected;
            return select != null ? select() : string.Empty;
        }

        /// <summary>
        /// Keeps a symbol of the user's among all symbols.
        /// </summary>
        public void AddSymbol(string symbol)
        {
            // The "Symbols" setting is comma-separated; pieces left by leading, trailing or
            // doubled commas are dropped, so "A,,B" plus "C" is saved as "A,B,C".
            List<string> symbols = m_settings.Get("Symbols").Split(',').Where(s => s.Length > 0).ToList();
            // The duplicate check is an exact, case-sensitive string comparison.
            if (!symbols.Contains(symbol))
            {
                symbols.Add(symbol);
                m_settings.Set("Symbols", string.Join(",", symbols));
            }
        }

        /// <summary>
        /// The server's symbols and the user's, by their kind ("S" stocks, "I" indexes, "F" futures, …).
        /// </summary>
        public Dictionary<string, List<string>> GetAllSymbols()
        {
            List<string> retired;
            List<string> listed;
            // The whole span from DateTime.MinValue up to now yields every listed and retired
            // symbol.
            ServerConnection.GetSymbolChanges(DateTime.MinValue, DateTime.Now, out retired, out listed);
            // Retired symbols are removed from the listed ones before the user's symbols are
            // appended, so a user symbol stays even if retired; Distinct keeps one copy of each.
            IEnumerable<string> symbols = listed.Except(retired).Concat(m_settings.Get("Symbols").Split(',').Where(s => s.Length > 0)).Distinct();
            // Keys come from SecType.SecurityType, and each list is sorted.
            return symbols.GroupBy(SecType.SecurityType).ToDictionary(group => group.Key, group => group.OrderBy(s => s).ToList());
        }

        /// <summary>
        /// The symbols of a group of GroupNames.txt in DataFolder: its lines are
        /// "name&lt;tab&gt;id&lt;tab&gt;symbols", the symbols separated by commas (as the scanner's
        /// group menu reads them).
        /// </summary>
        public List<string> GetGroupSymbols(string groupId)
        {
            string file = Path.Combine(DataFolder, "GroupNames.txt");
            // A missing file or no matching line gives an empty list; lines with fewer than three
            // tab fields are skipped, the id is trimmed and compared exactly, and the first match
            // wins.
            string[] group = File.Exists(file) ? File.ReadAllLines(file).Select(line => line.Split('\t')).FirstOrDefault(fields => fields.Length > 2 && fields[1].Trim() == groupId) : null;
            // Symbols are trimmed and blanks dropped, so the third field "A, B,,C" gives A, B and
            // C.
            return group != null && group.Length > 2 ? group[2].Split(',').Select(s => s.Trim()).Where(s => s.Length > 0).ToList() : new List<string>();
        }

        /// <summary>
        /// The dividends of the equities, from the server's equity structures.
        /// </summary>
        public void GetAnnouncementDates(List<string> symbols, object state, Action<object, List<AnnouncementRecord>> callback)
        {
            // Symbols without an equity structure are left out; a null Dividends array still
            // produces a record with no dividends.
            Run(() =>
            {
                List<AnnouncementRecord> records = new List<AnnouncementRecord>();
                foreach (string symbol in symbols)
                {
                    ValreNex.OptionNavigator.Server.Common.Equity equity = ServerConnection.GetEquityStructure(symbol);
                    if (equity == null)
                    {
                        continue;
                    }
                    AnnouncementRecord record = new AnnouncementRecord { Symbol = symbol };
                    foreach (EquityDividend dividend in equity.Dividends ?? new EquityDividend[0])
                    {
                        // Every dividend gets the same fixed type and frequency, with its one date
                        // used as both the ex-date and the payable date.
                        record.DividendRecords.Add(new AnnouncementRecord.DividendRecord
                        {
                            DividentType = "Regular Cash",
                            ExDate = dividend.Date,
                            PayableDate = dividend.Date,
                            DividendAmount = (double)dividend.Amount,
                            DividendAmountStr = dividend.Amount.ToString(CultureInfo.InvariantCulture),
                            Frequency = "Quarter"
                        });
                    }
                    records.Add(record);
                }
                callback(state, records);
            });
        }

        /// <summary>
        /// The symbols' daily bars over the last periods (days, weeks, months or years).
        /// </summary>
        public void RequestBars(List<string> symbols, int count, BarPeriodType period, object state, Action<object, GetHistoryArgs> callback)
        {
            DateTime end = DateTime.Today;
            // The count is in calendar units back from today, e.g. 3 months gives a start three
            // months before today; weeks are 7 days each, and any other period counts days.
            DateTime start = period == BarPeriodType.Year ? end.AddYears(-count) : period == BarPeriodType.Month ? end.AddMonths(-count)
                : period == BarPeriodType.Week ? end.AddDays(-7 * count) : end.AddDays(-count);
            GetHistory2(symbols, start, end, state, callback);
        }

        public void GetHistory2(List<string> symbols, DateTime start, DateTime end, object state, Action<object, GetHistoryArgs> callback)
        {
            Run(() =>
            {
                // An exception stops the loop; the bars gathered so far are kept, Error is set,
                // and the callback still runs.
                GetHistoryArgs args = new GetHistoryArgs { BarsList = new List<SymbolBars>() };
                try
                {
                    foreach (string symbol in symbols)
                    {
                        args.BarsList.Add(new SymbolBars { MarketInfo = new MarketInfo { Symbol = symbol }, Bars = Bars(ServerConnection.GetPriceData(symbol, start, end)) });
                    }
                }
                catch (Exception exp)
                {
                    args.Error = exp;
                }
                callback(state, args);
            });
        }

        /// <summary>
        /// The symbol's daily bars over the days back; the period letter is D (the only one kept).
        /// </summary>
        public SortedBars RequestPriceData2(string symbol, char period, int daysBack)
        {
            // daysBack counts calendar days before today.
            return Bars(ServerConnection.GetPriceHistory(symbol, DateTime.Today.AddDays(-daysBack), DateTime.Today));
        }

        private static SortedBars Bars(Security[] days)
        {
            SortedBars bars = new SortedBars();
            foreach (Security day in days)
            {
                // Keyed by date, so a later security on the same date replaces an earlier one; the
                // values are open, high, low, last and volume as doubles.
                bars[day.QuoteTime.Date] = new Bar<double>(day.QuoteTime.Date, new[] { (double)day.Open, (double)day.High, (double)day.Low, (double)day.Last, (double)day.Volume });
            }
            return bars;
        }

        public void ScanAsync(Scan scan, Action<List<ScanResultItem>, List<string>> callback)
        {
            // GetGroupSymbols is passed so the scan can resolve group ids into symbols.
            ScanManager.ScanAsync(GetGroupSymbols, scan, callback);
        }

        /// <summary>
        /// Exceptions from work are logged rather than escaping onto the pool thread, and done runs
        /// afterwards in either case.
        /// </summary>
        private static void Run(Action work, Action done = null)
        {
            ThreadPool.QueueUserWorkItem(state =>
            {
                try
                {
                    work();
                }
                catch (Exception exp)
                {
                    Log.Error(exp);
                }
                finally
                {
                    done?.Invoke();
                }
            });
        }

        #endregion

        #region Host platform

        /// <summary>
        /// A message from the host, on the Communicator's thread: the host's requests are raised on
        /// the host form's thread where there is one.
        /// </summary>
        private void Channel_MessageReceived(object sender, DoubleArgEvent<int, List<string>> e)
        {
            try
            {
                // ArgumentT is the message type and ArgumentV its lines, rejoined with "\n" for
                // the parsers.
                string text = string.Join("\n", e.ArgumentV);
                Action raise = null;
                // Parsing happens on the receiving thread, so a parse error is logged by the outer
                // catch and no event is raised; unknown message types are ignored.
                switch (e.ArgumentT)
                {
                    case TradeNavMessages.RequestChain:
                        TradeNavChannelRequestChainEventArgs chain = TradeNavMessages.ParseRequestChain(text);
                        raise = () => RequestChain?.Invoke(this, chain);
                        break;
                    case TradeNavMessages.CreateTicket:
                        TradeNavChannelCreateTicketEventArgs ticket = TradeNavMessages.ParseCreateTicket(text);
                        raise = () => CreateTicket?.Invoke(this, ticket);
                        break;
                    case TradeNavMessages.RequestRiskGraph:
                        TradeNavChannelRequestRiskGraphEventArgs riskGraph = TradeNavMessages.ParseRequestRiskGraph(text);
                        raise = () => RequestRiskGraph?.Invoke(this, riskGraph);
                        break;
                    case TradeNavMessages.ShutdownRequest:
                        raise = () => ShutdownRequest?.Invoke(this, EventArgs.Empty);
                        break;
                    case TradeNavMessages.OrderFilled:
                        // Fills are handled at once on the receiving thread, not marshalled; the
                        // first line's ';' fields are the broker order id, symbol, quantity and
                        // price.
                        OrderFilled(TradeNavMessages.Lines(text)[0].Split(';'));
                        break;
                }
                if (raise != null && m_hostForm != null)
                {
                    // BeginInvoke does not wait, so handler exceptions cannot reach this catch;
                    // RaiseHostRequest logs them instead. Without a host form, the request is
                    // raised synchronously on the channel's thread.
                    m_hostForm.DoBeginInvoke(new Action(() => RaiseHostRequest(raise)));
                }
                else if (raise != null)
                {
                    RaiseHostRequest(raise);
                }
            }
            catch (Exception exp)
            {
                Log.Error(exp);
            }
        }

        /// <summary>
        /// Keeps a failing handler from ending the host form's or channel's thread.
        /// </summary>
        private static void RaiseHostRequest(Action raise)
        {
            try
            {
                raise();
            }
            catch (Exception exp)
            {
                Log.Error(exp);
            }
        }

        private void Post(int type, string text)
        {
            // Without a channel the message is silently dropped; the local copy of text is what is
            // passed by ref.
            if (m_channel != null)
            {
                m_channel.PostMessage(type, ref text);
            }
        }

        public void ChainBuilt(string returnMessage)
        {
            Post(TradeNavMessages.ChainBuilt, returnMessage);
        }

        public void RiskGraphResponse2(string stream)
        {
            Post(TradeNavMessages.RiskGraphStream, stream);
        }

        public void RiskGraphResponse(TradeNavChannelRequestRiskGraphEventArgs request, int points, int graphs, List<DateTime> dates, float[] xArray, float[] yArray, string errorMessage)
        {
            Post(TradeNavMessages.RiskGraph, TradeNavMessages.FormatRiskGraph(request, points, graphs, dates, xArray, yArray, errorMessage));
        }

        public void TicketProcessedResponse(string windowID)
        {
            Post(TradeNavMessages.TicketProcessed, windowID);
        }

        public void AppLoaded()
        {
            Post(TradeNavMessages.AppLoaded, string.Empty);
        }

        public void AppUnloaded()
        {
            Post(TradeNavMessages.AppUnloaded, string.Empty);
        }

        /// <summary>
        /// The real-time feed is the Options Server's; there is no other registration to end.
        /// </summary>
        public void UnregisterWithSalmon()
        {
            StreamingStopped();
        }

        public void BloombergSoftwareCall(BloombergCommandData bloombergData)
        {
            // Command and symbol are joined with ';'.
            Post(TradeNavMessages.TerminalCommand, bloombergData.BloombergCommand + ";" + bloombergData.Symbol);
        }

        #endregion

        #region Trading

        public event DoubleArgEventHandler<FillType, List<FillNew>> FillsReceived;
        public event EventHandler<OptionNavEnabledEventArgs> OptNavEnableChange;
        public event SingleEventArgHandler<List<OrderNew>> OrdersReceived;
        public event SingleEventArgHandler<Account> UnsolicitedAccount;
        public event SingleEventArgHandler<List<Account>> AccountsReceived;
        public event EventHandler UpdateComplete;

        public void AddAccount(Account account)
        {
            lock (m_lock)
            {
                // All accounts with the same number are replaced, so the list holds one per
                // account number; the event fires outside the lock.
                m_accounts.RemoveAll(a => a.AccountNumber == account.AccountNumber);
                m_accounts.Add(account);
            }
            FireEvent.FireSingleEventArg(UnsolicitedAccount, this, account);
        }

        public void AccountChanged(string accountNumber)
        {
            // Used as the default account by SubmitOrder and as the account of ReversePosition; an
            // empty number disables the program through OptNavEnableChange.
            m_currentAccount = accountNumber;
            OptNavEnableChange?.Invoke(this, new OptionNavEnabledEventArgs { Enabled = accountNumber.Length > 0 });
        }

        public void ConnectToAccount(string accountID)
        {
            AccountChanged(accountID);
        }

        public void GetAccounts(SingleEventArgHandler<List<Account>> callback, Broker CurrentBroker = null)
        {
            List<Account> accounts;
            lock (m_lock)
            {
                // The broker's number is compared with the account's number printed in invariant
                // culture, so 12 matches "12" but not "012"; a null broker returns every account.
                accounts = m_accounts.Where(a => CurrentBroker == null || a.BrokerNumber.ToString(CultureInfo.InvariantCulture) == CurrentBroker.BrokerNumber).ToList();
            }
            FireEvent.FireSingleEventArg(callback, this, accounts);
        }

        public void GetAccounts(Broker CurrentBroker = null)
        {
            GetAccounts(AccountsReceived, CurrentBroker);
        }

        public void GetOrders(string accountNum, SingleEventArgHandler<List<OrderNew>> callback)
        {
            List<OrderNew> orders;
            lock (m_lock)
            {
                // A copied list, so callers can enumerate it without the lock; the orders
                // themselves are shared objects.
                orders = m_orders.Where(o => o.AccountNumber == accountNum).ToList();
            }
            FireEvent.FireSingleEventArg(callback, this, orders);
        }

        public void GetOrders(string accountNum)
        {
            GetOrders(accountNum, OrdersReceived);
        }

        public void GetFills(string accountNum, SingleEventArgHandler<List<FillNew>> callback)
        {
            FireEvent.FireSingleEventArg(callback, this, Fills(accountNum));
        }

        public void GetFills(string accountNum)
        {
            // Current fills are one account's, while historical fills (Fills(null)) are every
            // account's.
            FireEvent.FireDoubleEventArg(FillsReceived, this, FillType.Current, Fills(accountNum));
        }

        public void GetHistoricalFills(SingleEventArgHandler<List<FillNew>> callback)
        {
            FireEvent.FireSingleEventArg(callback, this, Fills(null));
        }

        public void GetHistoricalFills()
        {
            FireEvent.FireDoubleEventArg(FillsReceived, this, FillType.Historical, Fills(null));
        }

        /// <summary>
        /// The account's positions come as its fills, which the portfolio turns into positions.
        /// </summary>
        public void GetPositions(string accountNum)
        {
            GetFills(accountNum);
            // Both run synchronously, so UpdateComplete handlers see the fills already reported.
            UpdateComplete?.Invoke(this, EventArgs.Empty);
        }

        private List<FillNew> Fills(string accountNum)
        {
            lock (m_lock)
            {
                // A null account number selects every fill.
                return m_fills.Where(f => accountNum == null || f.AccountNumber == accountNum).ToList();
            }
        }

        /// <summary>
        /// Sends an order to the host: it gets its ids and the current account, and works.
        /// </summary>
        public void SubmitOrder(OrderNew order)
        {
            // An order without an account takes the current one.
            if (string.IsNullOrEmpty(order.AccountNumber))
            {
                order.AccountNumber = m_currentAccount;
            }
            // Only an order without a broker order id gets new ids, so resubmitting a kept order
            // keeps its GenesisID, BrokerOrderID and group.
            if (string.IsNullOrEmpty(order.BrokerOrderID))
            {
                order.GenesisID = m_idGenerator != null ? m_idGenerator.NextGenesisId() : Guid.NewGuid().ToString("N");
                order.BrokerOrderID = order.GenesisID;
                order.GroupId = Interlocked.Increment(ref m_nextGroupId);
            }
            order.Status = OrderStatus.Working;
            // Kept before posting so a fill message, which looks the order up by broker order id,
            // can find it.
            Keep(order);
            Post(TradeNavMessages.SubmitOrder, TradeNavMessages.FormatOrder(order));
        }

        public void SubmitSpreadOrder(string brokerNumber, OrderNew order, bool newPosition, string screenshot = "")
        {
            SubmitOrder(order);
        }

        public void AmendSpreadOrder(string accountNumber, string brokerNumber, Guid spreadId, string spreadName, OrderNew order)
        {
            // Overwrites the account and spread fields, then resubmits, keeping any existing ids.
            order.AccountNumber = accountNumber;
            order.SpreadID = spreadId;
            order.SpreadName = spreadName;
            SubmitOrder(order);
        }

        public void CancelOrder(OrderNew order)
        {
            // Marked cancelled and reported locally at once; no confirmation from the host is
            // awaited.
            order.Status = OrderStatus.Canceled;
            Keep(order);
            Post(TradeNavMessages.CancelOrder, order.BrokerOrderID);
        }

        public void ParkOrder(string accountNumber, string brokerNumber, Guid spreadId, string spreadName, OrderNew order)
        {
            order.AccountNumber = accountNumber;
            order.SpreadID = spreadId;
            order.SpreadName = spreadName;
            ParkSpreadOrder(accountNumber, brokerNumber, order);
        }

        /// <summary>
        /// Keeps an order without sending it; a working one is cancelled at the host first.
        /// </summary>
        public void ParkSpreadOrder(string accountNumber, string brokerNumber, OrderNew order)
        {
            // Only a working order is cancelled at the host; parking itself never posts anything.
            if (order.Status == OrderStatus.Working)
            {
                Post(TradeNavMessages.CancelOrder, order.BrokerOrderID);
            }
            order.AccountNumber = accountNumber;
            order.Status = OrderStatus.Parked;
            Keep(order);
        }

        public void ParkSpreadOrder(string accountNumber, string brokerNumber, SpreadNew spread)
        {
            foreach (OrderNew order in spread.Orders)
            {
                // Each order is tagged with the spread's GUID and name before parking.
                order.SpreadID = spread.GuidID;
                order.SpreadName = spread.Name;
                ParkSpreadOrder(accountNumber, brokerNumber, order);
            }
        }

        public void ParkExistingOrder(Guid id, string brokerOrderID, string accountNumber)
        {
            OrderNew order;
            lock (m_lock)
            {
                // Matches either id, taking the first kept order in insertion order; no match does
                // nothing.
                order = m_orders.FirstOrDefault(o => o.OrderID == id || o.BrokerOrderID == brokerOrderID);
            }
            if (order != null)
            {
                ParkSpreadOrder(accountNumber, string.Empty, order);
            }
        }

        public void ChangeSpreadName(SpreadNew spread)
        {
            List<OrderNew> orders;
            lock (m_lock)
            {
                orders = m_orders.Where(o => o.SpreadID == spread.GuidID).ToList();
                // Fills are renamed under the lock but not reported; the orders are renamed after
                // it and reported.
                m_fills.Where(f => f.SpreadID == spread.GuidID).ToList().ForEach(f => f.SpreadName = spread.Name);
            }
            orders.ForEach(o => o.SpreadName = spread.Name);
            FireEvent.FireSingleEventArg(OrdersReceived, this, orders);
        }

        /// <summary>
        /// Closes a fill at the market.
        /// </summary>
        public void FlattenFill(FillNew fill)
        {
            // Falls back to a bare Security for the symbol when the server returns none; a Buy
            // fill of 5 becomes a market day order to sell 5 in the same account and spread.
            Security security = GetSecurityList(new List<string> { fill.Symbol }, DateTime.Now).Values.FirstOrDefault() ?? new Security(fill.Symbol);
            Direction side = fill.Direction == Direction.Buy ? Direction.Sell : Direction.Buy;
            SubmitOrder(new OrderNew(new List<OrderItem> { new OrderItem(fill.Quantity, side, security) }, fill.AccountNumber, Guid.Empty, null, 0, 0,
                OrderType.Market, OrderDuration.Day, null, null, null, fill.SpreadID, fill.SpreadName, OrderStatus.NEW, 1, null, BuySell.None, 0));
        }

        /// <summary>
        /// Turns a leg's position over: an order on the other side for twice its quantity.
        /// </summary>
        public void ReversePosition(Leg leg, string groupNumber, string spreadName, string brokerNumber)
        {
            Direction side = leg.Direction == Direction.Buy ? Direction.Sell : Direction.Buy;
            // Twice the larger of filled and ordered quantity, e.g. a buy leg filled 3 of 5 gives
            // a market sell of 10, in the current account with no spread id.
            int quantity = 2 * Math.Max(leg.FilledQuantity, leg.Order.Quantity);
            SubmitOrder(new OrderNew(new List<OrderItem> { new OrderItem(quantity, side, leg.Security) }, m_currentAccount, Guid.Empty, null, 0, 0,
                OrderType.Market, OrderDuration.Day, null, null, null, Guid.Empty, spreadName, OrderStatus.NEW, 1, null, BuySell.None, 0));
        }

        public bool RequestSymbolUpdate(string baseUnderlying, List<string> removeList, List<string> addList, List<string> portfolio)
        {
            // Note the argument order: additions first, removals second; the result is always
            // true.
            SymbolSubscription(addList, removeList);
            return true;
        }

        private void Keep(OrderNew order)
        {
            lock (m_lock)
            {
                // Contains uses the order's equality, so resubmitting the same object does not add
                // it twice; the event fires outside the lock.
                if (!m_orders.Contains(order))
                {
                    m_orders.Add(order);
                }
            }
            FireEvent.FireSingleEventArg(OrdersReceived, this, new List<OrderNew> { order });
        }

        /// <summary>
        /// A leg of a working order filled at the host: the fill is kept and reported, and the order
        /// is filled once every leg is.
        /// </summary>
        private void OrderFilled(string[] fields)
        {
            OrderNew order;
            FillNew fill;
            lock (m_lock)
            {
                // First throws when the order or symbol is unknown; Channel_MessageReceived then
                // logs the exception and the fill is dropped.
                order = m_orders.First(o => o.BrokerOrderID == fields[0]);
                OrderItem item = order.OrderItems.First(i => i.Symbol == fields[1]);
                // Quantity and price are parsed in invariant culture; each fill gets a new
                // "N"-format GUID as its id and takes the order's account.
                fill = new FillNew(decimal.Parse(fields[3], CultureInfo.InvariantCulture), int.Parse(fields[2], CultureInfo.InvariantCulture),
                    Guid.NewGuid().ToString("N"), order.BrokerOrderID, order.SpreadID, order.SpreadName, item.Direction, item.Symbol, DateTime.Now,
                    item.Security.PricingInfo.PriceMultiplier) { AccountNumber = order.AccountNumber };
                m_fills.Add(fill);
                order.Fills.Add(fill);
                // Filled when, for every item, the fills for its symbol total at least item
                // quantity times order quantity; an order of 2 with legs of 1 and 2 needs 2 and 4,
                // and anything less stays Working.
                if (order.OrderItems.All(i => order.Fills.Where(f => f.Symbol == i.Symbol).Sum(f => f.Quantity) >= i.Quantity * order.Quantity))
                {
                    order.Status = OrderStatus.Filled;
                }
            }
            // Both events fire outside the lock, the fill first and then its order.
            FireEvent.FireDoubleEventArg(FillsReceived, this, FillType.Current, new List<FillNew> { fill });
            FireEvent.FireSingleEventArg(OrdersReceived, this, new List<OrderNew> { order });
        }

        #endregion

        #region Application

        public event Action<List<JournalNote>> JournalNotesRetrieved;
        public event Action<Guid> JournalNoteDeleted;
        public event Action<Guid> JournalNoteSaved;
        public event Action<OrderNote> OrderNoteRetrieved;

        public string GetKeyValue(string key)
        {
            return m_settings.Get(key);
        }

        public void SetKeyValue(string key, string value)
        {
            m_settings.Set(key, value);
        }

        public void DeleteKeyValue(string key)
        {
            m_settings.Delete(key);
        }

        public void LogString(string theString)
        {
            Log.Info(theString);
        }

        /// <summary>
        /// The Options Server in use; setting another one connects to it.
        /// </summary>
        public string CurrentServer
        {
            // Empty when no addresses are configured.
            get { return ServerConnection.ServerAddresses.Count > 0 ? ServerConnection.CurrentAddress : string.Empty; }
            set
            {
                // Remove then Insert moves the address to the front without duplicating it: [A, B,
                // C] set to B becomes [B, A, C]; the connection is then reset to start there.
                ServerConnection.ServerAddresses.Remove(value);
                ServerConnection.ServerAddresses.Insert(0, value);
                ServerConnection.StartAtFirstAddress = true;
                ServerConnection.ResetConnection();
            }
        }

        public void SaveJournalNote(JournalNote note)
        {
            m_journal.Save(note);
            // Raised only after the save returns.
            JournalNoteSaved?.Invoke(note.NoteID);
        }

        public void DeleteJournalNote(Guid guid)
        {
            m_journal.Delete(guid);
            JournalNoteDeleted?.Invoke(guid);
        }

        public void LoadNotes(DateTime dateStart, DateTime dateEnd)
        {
            // Compares dates only and includes both ends, so an equal start and end returns that
            // day's notes.
            JournalNotesRetrieved?.Invoke(m_journal.Load(note => note.NoteDate.Date >= dateStart.Date && note.NoteDate.Date <= dateEnd.Date));
        }

        public void LoadNoteByOrderId(Guid orderId)
        {
            // Takes the first order note for the order; when there is none, no event is raised.
            OrderNote note = m_journal.Load(n => n is OrderNote && ((OrderNote)n).OrderID == orderId).Cast<OrderNote>().FirstOrDefault();
            if (note != null)
            {
                OrderNoteRetrieved?.Invoke(note);
            }
        }

        #endregion
    }
}
