/*
 * Exposes one shared instance that wraps an IOptionDataSvc and hands out facades built over it for
 * trading, quoting, metadata, option provider, scanner and application. Start builds these
 * facades, arms a one-shot timer, attaches to the service's events and then starts the service.
 * The facade properties throw until the service raises its ready event or a status change, which
 * goes to the same handler. Each timer tick polls the quotes manager and raises QuotesUpdated when
 * it reports a change. A symbol-keyed request map holds per-symbol callbacks, which run once the
 * service announces that symbol's first quote.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using ValreNex.OptionNavigator.CoreResources;
using ValreNex.Models.DataManager;
using ValreNex.Models.DataManager.Realtime;
using ValreNex.OptionNavigator.Models.DataProvider;
using ValreNex.OptionNavigator.Models.MarketClasses;
using ValreNex.OptionNavigator.CoreResources.EventHelpers;
using System.Windows.Forms;


namespace ValreNex.OptionNavigator.Controllers.DataProvider
{
    public class OptionDataAggregator : IOptionDataAggregator
    {
        /// <summary>
        /// Read from the service in Start; stays false until then.
        /// </summary>
        bool _highTrust = false;
        DataProviderConfig _config;
        /// <summary>
        /// Keyed by symbol. Every read or write locks on the dictionary itself.
        /// </summary>
        Dictionary<string, RequestInformation> _requestMap;
        private IOptionDataSvc _svc = null;
        private ITrading _tradingInterface = null;
        private IOptionMetaData _optionMetaDataInterface = null;
        private IOptionProvider _optionProviderInterface = null;
        private IOptionScanner _optionScannerInterface = null;
        private IOptionApplication _optionApplication = null;
        private IRTQuotes _quotingInterface = null;
        private QuotesManager _quotesManager = null;
        /// <summary>
        /// Set only by the ready handler and cleared by Start and Stop. CheckReady and TimerTick
        /// both test it.
        /// </summary>
        private bool _serviceReady = false;
        /// <summary>
        /// One-shot timer with an infinite period, so TimerTick must re-arm it explicitly after
        /// each run.
        /// </summary>
        private System.Threading.Timer _updateTimer;
        /// <summary>
        /// Together with lockObj, this keeps a second tick from calling Tick while one is still in
        /// progress.
        /// </summary>
        private volatile bool _inTick = false;
        private object lockObj = new object();

        /// <summary>
        /// Created on first read of Instance.
        /// </summary>
        private static OptionDataAggregator instance;

        /// <summary>
        /// Reachable only through Instance. Only the request map is created here; every other
        /// member is filled in by Start.
        /// </summary>
        private OptionDataAggregator()
        {
            _svc = null;
            _tradingInterface = null;
            _quotingInterface = null;
            _optionProviderInterface = null;
            _optionScannerInterface = null;
            _optionMetaDataInterface = null;
            _optionApplication = null;
            _quotesManager = null;
            _requestMap = new Dictionary<string, RequestInformation>();
        }

        /// <summary>
        /// Like the other facade properties, this throws through CheckReady until the ready event
        /// has fired, rather than returning null.
        /// </summary>
        public IOptionDataSvc OptionDataService
        {
            get
            {
                CheckReady();
                return _svc;
            }
        }


        public IDebugOutput DebugOutput
        {
            get;
            set;
        }


        public ITrading TradingInterface
        {
            get
            {
                CheckReady();
                return _tradingInterface;
            }
        }



        public IOptionMetaData OptionMetaDataInterface
        {
            get
            {
                CheckReady();
                return _optionMetaDataInterface;
            }
        }

        public IOptionProvider OptionProviderInterface
        {
            get
            {
                CheckReady();
                return _optionProviderInterface;
            }
        }

        public IOptionScanner OptionScannerInterface
        {
            get
            {
                CheckReady();
                return _optionScannerInterface;
            }
        }

        public IOptionApplication OptionApplication
        {
            get
            {
                CheckReady();
                return _optionApplication;
            }
        }

        public IRTQuotes QuotingInterface
        {
            get
            {
                CheckReady();
                return _quotingInterface;
            }
        }


        /// <summary>
        /// Has no readiness check, so it returns false before Start has run.
        /// </summary>
        public bool HighTrust
        {
            get
            {
                return _highTrust;
            }
        }

        public event EventHandler QuotesUpdated;


        public event EventHandler OptionDataProviderReady;


        public static OptionDataAggregator Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new OptionDataAggregator();
                }
                return instance;
            }
        }

        private void CheckReady()
        {
            if (!_serviceReady)
            {
                throw new Exception("Data Service is not ready Call Start First and wait for the OptionDataProviderReady event to fire.");
            }
        }

        /// <summary>
        /// Reads _svc directly without CheckReady, so it requires Start to have run and Stop not to
        /// have run since.
        /// </summary>
        public bool CanNotRun
        {
           get
            {
                return _svc.CanNotRun;
            }
        }

        /// <summary>
        /// The quoting facade is built before _svc.Start because it is passed to it. The handlers
        /// are attached before the call, so an event raised during the call still reaches them. The
        /// scanner is a direct cast, so the service must implement IOptionScanner or an
        /// InvalidCastException is thrown.
        /// </summary>
        public void Start(DataProviderConfig config, IOptionDataSvc svc)
        {
            _inTick = false;
            _serviceReady = false;
            _config = config;
            _svc = svc;
            _quotesManager = new QuotesManager(_svc);
            _tradingInterface = new Trading(_svc);
            _quotingInterface = new RTQuotes(_svc, this, _quotesManager);
            _optionProviderInterface = new OptionProvider(_svc);
            _optionScannerInterface = (IOptionScanner)_svc;
            _optionMetaDataInterface = new OptionMetaData(_svc, this);
            _highTrust = _svc.HaveHighTrustLevel();
            TimerCallback cb = new TimerCallback(TimerTick);
            // The first tick comes after UpdateFrequenceMS, and only once; TimerTick schedules
            // each later tick.
            _updateTimer = new System.Threading.Timer(cb, null, config.UpdateFrequenceMS, Timeout.Infinite);

            // The symbol-selection hook is wired only for the Fugue provider type; Stop unhooks it
            // under the same test.
            if (config.ProviderType == OptionsDataProvider.Fugue)
            {
                _svc.SymbolNeedsSelected = new OnSymbolSelectionNeeded(_svc_SymbolNeedsSelected);
            }

            _svc.StatusChange += new SingleEventArgHandler<bool>(_svc_StatusChange);
            _svc.InitialQuoteAvailable += new OnInitialQuoteAvailable(_svc_InitialQuoteAvailable);
            _svc.OptionDataProviderReady += new OptionDataProviderReadyEventHandler(_svc_OptionDataProviderReady);
            _svc.Start(_quotingInterface);
            _optionApplication = new OptionApplication(_svc);

            // The debug commands are registered only if DebugOutput was assigned before Start.
            if (DebugOutput != null)
            {
                DebugOutput.AddCommand("Clear", ClearCallback);
                DebugOutput.AddCommand("QuoteDump", QuoteDumpCallback);
                DebugOutput.AddCommand("SubscriptionList", SubListCallback);
                DebugOutput.AddCommand("SpreadQuotes", SpreadQuotesCallback);
                DebugOutput.OnNeedServer = OnServerNeeded;
                DebugOutput.ServerChanged += OnServerChanged;
            }
        }

        private string OnServerNeeded()
        {
            return _optionApplication.CurrentServer;
        }

        private void OnServerChanged(string url)
        {
            _optionApplication.CurrentServer = url;
        }

        private void SpreadQuotesCallback(string name)
        {
            DebugOutput.WriteLine(_quotingInterface.DumpSpreadQuotes());
        }

        private void ClearCallback(string name)
        {
            DebugOutput.ClearOutput();
        }

        private void QuoteDumpCallback(string name)
        {
            DebugOutput.WriteLine(_quotingInterface.DumpSymbolQuotes());
        }

        private void SubListCallback(string name)
        {
            DebugOutput.WriteLine(_quotesManager.DumpSubscriptionList());
        }

        /// <summary>
        /// The timer is stopped first and re-armed only at the end, so the interval counts from
        /// when a tick finishes. For example, with UpdateFrequenceMS 500 and a tick that takes 200
        /// ms, ticks start about 700 ms apart. Before the service is ready, a tick only re-arms the
        /// timer.
        /// </summary>
        private void TimerTick(object state)
        {
            lock (lockObj)
            {
                _updateTimer.Change(Timeout.Infinite, 0);
                if (!_inTick)
                {
                    _inTick = true;

                    if (_serviceReady)
                    {
                        if (this.Tick())
                            FireQuotesUpdated();
                    }

                    _inTick = false;
                }
                _updateTimer.Change(_config.UpdateFrequenceMS, Timeout.Infinite);
            }
        }

        /// <summary>
        /// Marks the service ready before forwarding the event, so subscribers can read the facade
        /// properties without CheckReady throwing.
        /// </summary>
        private void _svc_OptionDataProviderReady(object sender, EventArgs e)
        {
            _serviceReady = true;
            if (OptionDataProviderReady != null)
                OptionDataProviderReady.FireEventHandlerAsync(this, e);
        }


        /// <summary>
        /// The lookup uses the first key of the quote map and is query-only, so no entry is created
        /// for an unknown symbol. The callback and state lists run in parallel: state i is passed
        /// to callback i through delegate BeginInvoke. Clearing both lists afterwards makes each
        /// callback run at most once. Any exception, including from First on an empty map, is
        /// discarded here.
        /// </summary>
        void _svc_InitialQuoteAvailable(object sender, SingleEventArg<InitialQuoteArgs> e)
        {
            try
            {
                RequestInformation req = GetRequestInformation(e.ArgumentT.Quote.Keys.First(), true);

                if (req != null && req.OnInitialQuoteAvailable != null && req.InitialQuoteState != null)
                {

                	for (int i = 0; i < req.OnInitialQuoteAvailable.Count; i++)
                	{
                        if (req.OnInitialQuoteAvailable[i] != null)
				            req.OnInitialQuoteAvailable[i].BeginInvoke(req.InitialQuoteState[i], e, null, null);
                	}                				
					
                    req.InitialQuoteAvailable = true;
                    req.InitialQuoteState =null;
                    req.OnInitialQuoteAvailable = null;
                }
            }
            catch (Exception)
            {
            }
        }


        /// <summary>
        /// Returns an empty string when no handler is set or when the handler throws; the exception
        /// is logged.
        /// </summary>
        string _svc_SymbolNeedsSelected()
        {
            string clickedSymbol = string.Empty;

            try
            {
                if (SymbolNeedsSelected != null)
                {
                    clickedSymbol = SymbolNeedsSelected();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }

            return clickedSymbol;
        }



        /// <summary>
        /// With queryOnly true this only looks up and may return null. With false it creates and
        /// stores an entry on a miss. The map is locked, as callers come from several threads.
        /// </summary>
        internal RequestInformation GetRequestInformation(string symbol, bool queryOnly)
        {
            RequestInformation ret = null;

            lock (_requestMap)
            {
                if (_requestMap.ContainsKey(symbol))
                {
                    ret = _requestMap[symbol];
                }
                else if (!queryOnly)
                {
                    ret = new RequestInformation();
                    _requestMap[symbol] = ret;
                }
            }
            return ret;
        }

        /// <summary>
        /// Symbols that are not present are skipped, so an empty list or duplicate names are
        /// harmless.
        /// </summary>
        internal void RemoveRequestInformation(List<string> symbolsToRemove)
        {
            lock (_requestMap)
            {
                foreach (string symbol in symbolsToRemove)
                {
                    if (_requestMap.ContainsKey(symbol))
                    {
                        _requestMap.Remove(symbol);
                    }
                }
            }
        }


        /// <summary>
        /// Does nothing when _svc is null, that is, before Start or after an earlier Stop. Removing
        /// a newly built delegate works because delegates compare equal by target and method.
        /// </summary>
        public void Stop()
        {
            if (_svc != null)
            {
                _serviceReady = false;
                _svc.Stop();
                _svc.StatusChange -= new SingleEventArgHandler<bool>(_svc_StatusChange);
                _svc.OptionDataProviderReady -= new OptionDataProviderReadyEventHandler(_svc_OptionDataProviderReady);
                if (_config.ProviderType == OptionsDataProvider.Fugue)
                {
                    _svc.SymbolNeedsSelected -= _svc_SymbolNeedsSelected;
                }
                _svc = null;
            }
        }

        /// <summary>
        /// The quotes manager gets the status first. The service is then marked ready whatever the
        /// bool value is, so a status of false also sets _serviceReady.
        /// </summary>
        private void _svc_StatusChange(object sender, SingleEventArg<bool> e)
        {
            _quotesManager.StatusChange(this, e);
            this._svc_OptionDataProviderReady(this, new EventArgs());
        }

        /// <summary>
        /// Call in Callback to evaluate update data
        /// </summary>
        /// <returns>true if quote data changed</returns>
        private bool Tick()
        {
            if (_quotesManager == null)
                throw new Exception("Data Provider Not Initialized.");

            return _quotesManager.Tick();
        }

        /// <summary>
        /// Notify any observers that quote data changed
        /// </summary>
        private void FireQuotesUpdated()
        {
            // The local copy keeps a concurrent unsubscribe between the null check and the call
            // from leaving a null handler.
            EventHandler handler = QuotesUpdated;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        /// <summary>
        /// This and the other forwarded events go straight to the facade without CheckReady, so
        /// subscribing requires Start to have run.
        /// </summary>
        public event EventHandler<TradeNavChannelCreateTicketEventArgs> CreateTicket
        {
            add
            {
                _optionProviderInterface.CreateTicket += value;
            }
            remove
            {
                _optionProviderInterface.CreateTicket -= value;
            }
        }

        public event EventHandler<TradeNavChannelRequestChainEventArgs> RequestChain
        {
            add
            {
                _optionProviderInterface.RequestChain += value;
            }
            remove
            {
                _optionProviderInterface.RequestChain -= value;
            }
        }

        public event EventHandler<TradeNavChannelRequestRiskGraphEventArgs> RequestRiskGraph
        {
            add
            {
                _optionProviderInterface.RequestRiskGraph += value;
            }
            remove
            {
                _optionProviderInterface.RequestRiskGraph -= value;
            }
        }


        /// <summary>
        /// This and the response methods below forward to the option provider facade unchanged.
        /// </summary>
        public void ChainBuilt(string returnMessage)
        {
            _optionProviderInterface.ChainBuilt(returnMessage);
        }

        public void RiskGraphResponse2(string stream)
        {
            _optionProviderInterface.RiskGraphResponse2(stream);
        }


        public void RiskGraphResponse(TradeNavChannelRequestRiskGraphEventArgs request, int points, int graphs, List<DateTime> dates,
            float[] xArray, float[] yArray, string errorMessage)
        {
            _optionProviderInterface.RiskGraphResponse(request, points, graphs, dates, xArray, yArray, errorMessage);
        }

        public void TicketProcessedResponse(string windowID)
        {
            _optionProviderInterface.TicketProcessedResponse(windowID);
        }

        /// <summary>
        /// Set by the host; the Fugue symbol-selection hook calls it and returns its result.
        /// </summary>
        public OnSymbolSelectionNeeded SymbolNeedsSelected { get; set; }

        public List<string> GetGroupSymbols(string groupId)
        {
            return _optionMetaDataInterface.GetGroupSymbols(groupId);
        }

        /// <summary>
        /// Forwards to _optionApplication, which is created only at the end of Start, so
        /// subscribing before then fails.
        /// </summary>
        public event EventHandler ShutdownRequest
        {
            add
            {
                _optionApplication.ShutdownRequest += value;
            }
            remove
            {
                _optionApplication.ShutdownRequest -= value;
            }
        }

        public void AppLoaded()
        {
            _optionApplication.AppLoaded();
        }

        public void AppUnloaded()
        {
            _optionApplication.AppUnloaded();
        }
        public void UnregisterWithSalmon()
        {
            _optionApplication.UnregisterWithSalmon();
        }
    }





}
