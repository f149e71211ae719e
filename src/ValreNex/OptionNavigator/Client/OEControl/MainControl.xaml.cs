/*
 * Hosts the main screen of the options client. It stacks the chain, calculator, outlook, history
 * and portfolio panels, plus the optional scanner and volatility panels, in one grid and shows the
 * one whose tag matches the selected main-menu button. Startup runs in stages: the constructor
 * builds the panels and wires menu events, and Loaded queues OnInitializeControllers. That method
 * starts the data aggregator through CreateDataManager, blocks until its ready event, creates the
 * shared controller singletons, and queues OnLoadControls to bind them into the panels. TradeNav
 * channel handlers answer chain, ticket and risk-graph requests by writing chain files, prompting
 * the user, or sending tab- and semicolon-separated graph streams through the option provider
 * interface. Dispose releases the singletons and stops the aggregator.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Threading;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Threading;
using System.ComponentModel;
using System.Collections.Generic;
using System.Text;
using System.Diagnostics;
using System.Reflection;
using System.Xml.Serialization;
using System.Dynamic;
using System.Diagnostics.Contracts;
using ValreNex.OptionNavigator.Views.ProbabilityCalculator;
using ValreNex.OptionNavigator.Controllers.DataProvider;
using ValreNex.OptionNavigator.CoreResources;
using ValreNex.OptionNavigator.Models.DataProvider;
using ValreNex.OptionNavigator.Models.MarketClasses;
using ValreNex.OptionNavigator.Models.MarketClasses.OptionFormulas;
using ValreNex.OptionNavigator.Models.MarketInterfaces;
using ValreNex.OptionNavigator.Models.MathLib;
using ValreNex.OptionNavigator.Controllers.ClientControllers;
using ValreNex.OptionNavigator.Views.MarketControls;
using ValreNex.OptionNavigator.Views.GenericControls;
using ValreNex.OptionNavigator.Views.Chain;
using ValreNex.OptionNavigator.Views.Portfolio;
using ValreNex.OptionNavigator.CoreResources.EventHelpers;
using ValreNex.OptionNavigator.Views.WPFControls;
using ValreNex.OptionNavigator.Models.MarketClasses.Options;
using ValreNex.OptionNavigator.Views.Analyzer;
using ValreNex.OptionNavigator.Client.OEControl.Alerts;
using ValreNex.OptionNavigator.Views.Outlook.Views;
using ValreNex.OptionNavigator.Views.History;
using ValreNex.Journal.Controllers;
using ValreNex.Journal.Models;
using ValreNex.Journal.Views;
using ValreNex.OptionNavigator.Views.Styles;

namespace ValreNex.OptionNavigator.Client.OEControl
{
    /// <summary>
    /// Interaction logic for MainControl.xaml
    /// </summary>
    public partial class MainControl : UserControl, IDisposable
    {
        /// <summary>
        /// Guards TradeNavChannel_CreateTicket against being entered again while a ticket is still
        /// being processed; it is set on entry and cleared in that method's finally block.
        /// </summary>
        private bool                          m_bInCreateTicket = false;

        /// <summary>
        /// Control size captured once in OnInitializeControllers. UserControl_SizeChanged scales
        /// the trusted layer down when the control becomes smaller than this baseline, and does
        /// nothing while the baseline is still zero.
        /// </summary>
        private double                        m_dStartWidth;
        private double                        m_dStartHeight;
        /// <summary>
        /// Copied from Config.RealTimeId during initialization and passed to CreateDataManager,
        /// which builds the logon string from it.
        /// </summary>
        private string                        m_strRealTimeId = "";
        private IOptionDataAggregator         m_optionDataAggregator;
        private AccountMgr                    m_accountMgr;
        /// <summary>
        /// Panels are created eagerly so the constructor can add them to d_gridHost; they only
        /// receive their controllers later in OnLoadControls.
        /// </summary>
        private OptionChainControl            m_ctrlChain         = new OptionChainControl();
        private ProbabilityCalculator         m_ctrlCalculator    = new ProbabilityCalculator();
        private OutlookControl                m_ctrlOutlook       = new OutlookControl();
        private HistoryControl                m_ctrlHistory       = new HistoryControl();
        /// <summary>
        /// Created in OnInitializeControllers after PortfolioMgr is initialized, so it stays null
        /// until then.
        /// </summary>
        private PortfolioControl              m_ctrlPortfolio;
        /// <summary>
        /// One animation shared by all fade handlers; each handler rewrites From and To before
        /// starting it.
        /// </summary>
        private System.Windows.Media.Animation.DoubleAnimation m_animFade = new System.Windows.Media.Animation.DoubleAnimation();
        /// <summary>
        /// Set by m_optionDataAggregator_OptionDataProviderReady and waited on in
        /// CreateDataManager; as an AutoResetEvent it lets one wait through and then resets itself.
        /// </summary>
        private AutoResetEvent                m_waitStartup = new AutoResetEvent(false);

        private DebugOutput                   m_debugOutput = new DebugOutput();
        private Journal.Views.Journal         m_journal = new Journal.Views.Journal();
        private JournalMgr                    m_journalMgr;
        private AlertManager                  m_alertManager = new AlertManager();

        /// <summary>
        /// Assigned as the trusted layer's LayoutTransform, so changing ScaleX and ScaleY in
        /// UserControl_SizeChanged rescales that layer directly.
        /// </summary>
        private ScaleTransform                m_scaleTransform = new ScaleTransform(1.0,1.0,0,0);
        /// <summary>
        /// Set by the first Dispose call so later calls skip releasing the controllers.
        /// </summary>
        private bool                          m_bDisposed = false;


        /// <summary>
        /// Optional panels supplied by the host through the Scanner and Volatility properties;
        /// while null, their menu buttons stay hidden.
        /// </summary>
        private UserControl                   m_ctrlScanner = null;
        private UserControl                   m_ctrlVolatility = null;

        private Configuration                 m_config = null;
        private SettingsControl               m_settings = new SettingsControl();

        /// <summary>
        /// Raised by FireShutdown when the debug window, the TradeNav channel or a failed startup
        /// asks the host to close.
        /// </summary>
        public event          EventHandler    InitiateShutdown;

        public MainControl()
        {
            try
            {
                Loader.Load();                          // Load default WPF Styles.

                // default startup values - loader should always override
                ForceShutdown = false;

                // Runs after Loader.Load, so the style resources the markup refers to are already
                // available.
                InitializeComponent();
                d_gridTrustedLayer.LayoutTransform = m_scaleTransform;

                // Every fade in and out lasts 300 ms.
                m_animFade.Duration = new Duration(new TimeSpan(0,0,0,0,300));
                // AlertManager asks to be shown through this event; the handler opens it only if
                // it is not already hosted.
                m_alertManager.NeedsDisplayed += new EventHandler(m_alertManager_NeedsDisplayed);
                m_settings.VersionClicked += new EventHandler(m_settings_VersionClicked);
                // Menu button clicks switch which tagged panel in d_gridHost is visible.
                d_mainMenu.MainMenuButtonClicked += new SingleEventArgHandler<MainMenuButtonType>(d_mainMenu_MainMenuButtonClicked);
                d_mainMenu.AlertsClicked += new EventHandler(d_mainMenu_AlertsClicked);
                d_mainMenu.JournalClicked += new EventHandler(d_mainMenu_JournalClicked);
                d_mainMenu.HelpClicked += new EventHandler(d_mainMenu_HelpClicked);
                d_mainMenu.SettingsClicked += new EventHandler(d_mainMenu_SettingsClicked);

                // Customize the Main Toolbar
                d_mainMenu.SetButtonVisibility(MainMenuButtonType.Filter, false);              // Scanner needs attached
                // Chain is the panel shown first, and it is the only host child added here as
                // Visible.
                d_mainMenu.CurrentMainMenuButton = MainMenuButtonType.Chain;
                d_mainMenu.SetButtonVisibility(MainMenuButtonType.Settings, false);
                d_mainMenu.SetButtonVisibility(MainMenuButtonType.Outlook, true);
                d_mainMenu.SetButtonVisibility(MainMenuButtonType.Volatility, false);                   // Volatility hasn't been built yet

                // Setup the Host panel.
                m_ctrlChain.Width = Double.NaN;
                // NaN width and height let each panel size itself to the host grid cell instead of
                // a fixed size.
                m_ctrlChain.Height = Double.NaN;
                m_ctrlChain.Visibility = Visibility.Visible;
                // The Tag holds the menu button that shows this panel;
                // d_mainMenu_MainMenuButtonClicked compares tags to decide visibility.
                m_ctrlChain.Tag = MainMenuButtonType.Chain;
                // Orders from the chain feed the auto-journaling handler, the same handler that
                // the portfolio panel's OrderSubmitted uses.
                m_ctrlChain.OrderPlaced += new DoubleArgEventHandler<OrderNew,BitmapSource>(Controls_OrderPlaced);
                m_ctrlChain.SelectPortfolio += new EventHandler(m_ctrlChain_SelectPortfolio);
                d_gridHost.Children.Add(m_ctrlChain);

                // Probability Calculator
                m_ctrlCalculator.Width = Double.NaN;
                m_ctrlCalculator.Height = Double.NaN;
                m_ctrlCalculator.Visibility = Visibility.Collapsed;
                m_ctrlCalculator.Tag = MainMenuButtonType.Calculator;
                d_gridHost.Children.Add(m_ctrlCalculator);

                m_ctrlOutlook.Width = Double.NaN;
                m_ctrlOutlook.Height = Double.NaN;
                m_ctrlOutlook.Visibility = Visibility.Collapsed;
                m_ctrlOutlook.Tag = MainMenuButtonType.Outlook;
                // Outlook reuses the chain's handler, so both panels switch the menu to Portfolio.
                m_ctrlOutlook.SelectPortfolio += new EventHandler(m_ctrlChain_SelectPortfolio);
                d_gridHost.Children.Add(m_ctrlOutlook);

                m_ctrlHistory.Width = Double.NaN;
                m_ctrlHistory.Height = Double.NaN;
                m_ctrlHistory.Visibility = Visibility.Collapsed;
                m_ctrlHistory.Tag = MainMenuButtonType.History;
                d_gridHost.Children.Add(m_ctrlHistory);

                // Debug Output Window
                m_debugOutput.Width = 500;
                m_debugOutput.Height = 400;
                // Closing through the debug window's Shutdown action is forwarded to the host as
                // InitiateShutdown.
                m_debugOutput.Shutdown += new Action(m_debugOutput_Shutdown);

                // tool tip for version checking
                d_statusBar.ToolTip = "Version: " + Assembly.GetExecutingAssembly().GetName().Version.ToString();

                // Created empty here. CreateDataManager fills it, and subscribers of
                // DataProviderConfigInitialized can adjust it before the aggregator starts.
                DataProviderConfig = new DataProviderConfig();
                // Set up Missing Securities Event
                PortfolioMgr.Instance.MissingSecurities += Instance_MissingSecuritiesEvent;

                // Capture threadId with static instance, then fire an event off to UI Thread
                 PortfolioMgr.Instance.NotifyUIThread += Instance_NotifyUIThread;
            }
            catch (Exception exp)
            {
                // Any failure during construction is only logged, so the control can exist with
                // part of its wiring missing.
                Log.Error(exp);
            }
        }
        public ChainMgr ChainMgr
        {
            get
            {
                // Returns the shared singleton that OnInitializeControllers creates through
                // ChainMgr.CreateInstance.
                return ChainMgr.Instance();
            }
        }
        public Configuration Config
        {
            get
            {
                return m_config;
            }
            set
            {
                // Also pushed to the debug output window; OnInitializeControllers returns early
                // when no configuration was ever set.
                m_config = value;
                m_debugOutput.Config = value;
            }
        }

        public DataProviderConfig DataProviderConfig { get; set; }
        public bool ForceShutdown { get; set; }
        public IHostForm HostForm   { get; set; }

        public IOptionDataSvc MyOptionDataSvc { get; set; }

        /// <summary>
        /// Only contains the enumerated selection from the Loader.Xaml.
        /// Maps directly to the OEModel provider types.
        /// </summary>
        public OptionsDataProvider Provider { get; set; }

        /// <summary>
        /// Sets the Scanner Window.  This can be done after
        /// the panel has been created.
        /// </summary>
        public UserControl Scanner
        {
            get
            {
                return m_ctrlScanner;
            }
            set
            {
                // A supplied panel is added to the host grid collapsed and tagged with the Filter
                // button, and that button is shown; null only hides the button.
                m_ctrlScanner = value;
                // Customize the Main Toolbar
                if (m_ctrlScanner != null)
                {
                    d_mainMenu.SetButtonVisibility(MainMenuButtonType.Filter, true);
                    m_ctrlScanner.Width = Double.NaN;
                    m_ctrlScanner.Height = Double.NaN;
                    m_ctrlScanner.Visibility = Visibility.Collapsed;
                    m_ctrlScanner.Tag = MainMenuButtonType.Filter;
                    d_gridHost.Children.Add(m_ctrlScanner);
                }
                else
                {
                    d_mainMenu.SetButtonVisibility(MainMenuButtonType.Filter, false);
                }
            }
        }
        /// <summary>
        /// Sets the Volatility Window.  This can be done after
        /// the panel has been created.
        /// </summary>
        public UserControl Volatility
        {
            get
            {
                return m_ctrlVolatility;
            }
            set
            {
                // Same pattern as Scanner, using the Volatility button as tag and menu entry.
                m_ctrlVolatility = value;
                if (m_ctrlVolatility != null)
                {
                    d_mainMenu.SetButtonVisibility(MainMenuButtonType.Volatility, true);
                    m_ctrlVolatility.Width = Double.NaN;
                    m_ctrlVolatility.Height = Double.NaN;
                    m_ctrlVolatility.Visibility = Visibility.Collapsed;
                    m_ctrlVolatility.Tag = MainMenuButtonType.Volatility;
                    d_gridHost.Children.Add(m_ctrlVolatility);
                }
                else
                {
                    d_mainMenu.SetButtonVisibility(MainMenuButtonType.Volatility, false);
                }
            }
        }
        /// <summary>
        /// Frees managed resources, Analyzer Factory, & Controllers
        /// </summary>
        public void Dispose()
        {
            try
            {
                // Only the first call releases anything; later calls return here, though the
                // finally block below still runs.
                if (m_bDisposed)
                    return;
                m_bDisposed = true;

                // Detaches the chain panel from the controllers before they are disposed.
                m_ctrlChain.ChainMgr = null;
                m_ctrlChain.PortfolioMgr = null;

                // This call has no try of its own; if it throws, the outer catch logs it and the
                // analyzer and chain disposals are skipped.
                AlertsMgr.Instance.Dispose();

                try
                {
                    AnalyzerFactory.Instance.Dispose();
                }
                catch (Exception exp)
                {
                    Log.Error(exp);
                }
                try
                {
                    ChainMgr.Instance().Dispose();
                }
                catch (Exception exp)
                {
                    Log.Error(exp);
                }
            }
            catch(Exception exp)
            {
                Log.Error(exp);
            }
            finally
            {
                try
                {
                    // Stopping the aggregator sits in finally, so it runs after a failure above
                    // and also on a repeated Dispose call.
                    OptionDataAggregator.Instance.Stop();
                }
                catch(Exception exp)
                {
                    Log.Error(exp);
                }
            }
        }

        /// <summary>
        /// Test method that adds a simulated account.  This method should
        /// be a no-op if used with the TradeNavigator provider.  
        /// </summary>
        public void AddAccountTest()
        {
            // Builds a retail simulated account and hands it to the aggregator's trading
            // interface; its number is the one AddOrderTest submits against.
            Account        account = new Account("SIM0001","Simulated", 29, new Decimal(100000), 
                                AccountType.Retail, AccountStatus.CannotSell, FillMatchMode.FillSeries);
            ITrading       trading = OptionDataAggregator.Instance.TradingInterface;

            trading.AddAccount(account);

        }
        /// <summary>
        /// Test method that adds an iron condor to the simulated account.
        /// This method should be a no-op if used with the TradeNavigator
        /// provider.
        /// </summary>
        public void AddOrderTest()
        {
            Equity        equity = new Equity("AAPL US Equity");
            List<OrderItem> items = new List<OrderItem>();
            ITrading      trading = OptionDataAggregator.Instance.TradingInterface;
            OrderNew      order;
            OrderItem     itemd1, itemd2, itemd3, itemd4;
            OrderType     orderType = OrderType.Limit;
            Decimal       limit = new Decimal(4.00);
            Decimal       stop = new Decimal(0.00);
            OrderDuration duration = OrderDuration.Day;

            // The order starts with an empty item list, a 4.00 limit and day duration; the four
            // legs are added one by one below.
            order = new OrderNew(items, "SIM0001", Guid.Empty, null, limit, stop, orderType, duration);
            itemd1 = new OrderItem(1, Direction.Sell, new Equity("AAPL US 05/19/12 P570 Equity"));
            itemd2 = new OrderItem(1, Direction.Buy, new Equity("AAPL US 05/19/12 P575 Equity"));
            itemd3 = new OrderItem(1, Direction.Buy, new Equity("AAPL US 05/19/12 C580 Equity"));
            itemd4 = new OrderItem(1, Direction.Sell, new Equity("AAPL US 05/19/12 C585 Equity"));
            order.AddOrderItem(itemd1,true);
            order.AddOrderItem(itemd2,true);
            order.AddOrderItem(itemd3,true);
            order.AddOrderItem(itemd4,true);
            // Quantity is the number of whole spreads, set after all legs are in place.
            order.Quantity = 1;
            order.SpreadName = "This Is A Spread124";

            trading.SubmitOrder(order);
        }

        #region EVENTS
        /// <summary>
        /// Fires the ControllersInitialized Event when controllers 
        /// are finally initialized.
        /// </summary>
        public event EventHandler ControllersInitialized;

        /// <summary>
        /// Fires the DataProviderConfigInitialized Event when the
        /// DataProviderConfig object is initialized.
        /// </summary>
        public event EventHandler DataProviderConfigInitialized;
        #endregion

        /// <summary>
        /// Initializes data aggregator
        /// </summary>
        /// <param name="realTimeId"></param>
        /// <param name="serverStrings"></param>
        /// <param name="idGenerator"></param>
        private void CreateDataManager(string realTimeId, List<string> serverStrings, IGenesisIdGenerator idGenerator)
        {
            // setup the DataProviderConfig
            DataProviderConfig.ProviderType         = this.Provider;
            // Server list and logon id come from the configuration via OnInitializeControllers.
            DataProviderConfig.ServerList           = serverStrings;
            // For a realTimeId of abc this yields the logon string abc,0.
            DataProviderConfig.LogonString          = realTimeId + ',' + "0";   // x=accessLevel... 0=exchx, 1=options options only
            DataProviderConfig.HostForm             = this.HostForm;
            DataProviderConfig.IdGenerator          = idGenerator;
            DataProviderConfig.HookDatabase         = true;
            DataProviderConfig.UpdateFrequenceMS    = 1000;   // updates every 1000 ms

            m_optionDataAggregator = OptionDataAggregator.Instance;
            m_optionDataAggregator.DebugOutput = m_debugOutput;
            // The ready event releases m_waitStartup, and the wait below depends on it.
            m_optionDataAggregator.OptionDataProviderReady += new EventHandler(m_optionDataAggregator_OptionDataProviderReady);

            // The callback always answers with an empty symbol.
            m_optionDataAggregator.SymbolNeedsSelected = m_optionDataAggregator_SymbolNeedsSelected;

            // Last chance to manipulate the DataProviderConfig object...
            FireEvent.FireEventHandler(DataProviderConfigInitialized, this, null);

            m_optionDataAggregator.Start(DataProviderConfig, this.MyOptionDataSvc);

            // Now set the window host, which MUST be done after
            // the OptionDataAggregator was initialized.
            WindowHostFactory.IsHighTrust = true;

            // Synchronous startup process, necessary because my model was not to show the shell
            // until the svcHost channel was open and all the settings were read.  only one thread
            // can be used due to threading issues w/ controllers and WCF proxies
            if (!m_waitStartup.WaitOne(30000))
            {
                // Reached when the ready event has not arrived within 30 seconds. The exception
                // leaves this method, and OnInitializeControllers shows it and fires the shutdown.
                throw (new Exception("Timeout error.  Failed to initialize OptionDataAggregator during startup."));
            }
            Log.Info("====================================================================================================");
            Log.Info("============ Starting Options Navigator ==============================================================");
            Log.Info("====================================================================================================");
            // Created only after the wait, so it is built on a started aggregator; it also
            // receives this control's Dispatcher.
            m_journalMgr = new JournalMgr(m_journal, m_optionDataAggregator.OptionApplication, this.Dispatcher);

            // Send greeting
            Log.Info(String.Format("Main.Main() - Opening Communication Channel with {0}", Provider.ToString()));

            // Restore Auto Journaling Config
            string autoJournal = OESettings.UseAutoJournaling.ToString();
            // The stored setting is parsed back into a bool for the settings panel, so the check
            // in Controls_OrderPlaced starts from the saved value.
            if (autoJournal.Length > 0)
                this.m_settings.UseAutoJournaling = bool.Parse(autoJournal);

            // TradeNavigator material
            IOptionDataAggregator oda = OptionDataAggregator.Instance;
            // Requests arriving over the TradeNav channel are routed to the TradeNavChannel_
            // handlers further down.
            oda.OptionProviderInterface.RequestChain += new EventHandler<TradeNavChannelRequestChainEventArgs>(TradeNavChannel_RequestChain);
            oda.OptionProviderInterface.CreateTicket += new EventHandler<TradeNavChannelCreateTicketEventArgs>(TradeNavChannel_CreateTicket);
            oda.OptionProviderInterface.RequestRiskGraph += new EventHandler<TradeNavChannelRequestRiskGraphEventArgs>(TradeNavChannel_RequestRiskGraph);
            // A shutdown request from the channel reaches the host as InitiateShutdown through
            // FireShutdown.
            oda.OptionApplication.ShutdownRequest+= new EventHandler(TradeNavChannel_ShutdownRequest);
            // No error - log in and inform
            oda.OptionApplication.AppLoaded();
        }
        /// <summary>
        /// Background thread for dumping option chain to file system.  This is
        /// used for TradeNavigator only
        /// </summary>
        /// <param name="param"></param>
        private void DumpChain(object param)
        {
            // Runs on a thread-pool thread queued by TradeNavChannel_RequestChain; any error is
            // logged, and ChainBuilt is then not sent.
            try
            {
                // Get symbol & necessary info
                string symbol = param as string;
                Boolean bPut = true;
                List<Security> secs = new List<Security>();
                // Looks up today's chain for the symbol; its underlyings decide the strike-line
                // format and its descriptors list the expirations.
                OptionChain chain = SecurityLibrary.Instance.GetOptionChain(symbol, DateTime.Today);
                secs = new List<Security>(chain.Underlyings);
                List<OptionSeriesDescriptor> ds = new List<OptionSeriesDescriptor>(chain.Descriptors);
                List<OptionSeries> series = new List<OptionSeries>();
                // first three expiration should be all that is necessary for TradeNavigator
                for (int i = 0; i < 3 && i < ds.Count; i++)
                {
                    series.Add(SecurityLibrary.Instance.GetOptionSeries(ds[i]));
                }
                // Determine if we are dealing with Put/Call Combined securities, SPX
                // is an example.
                if( secs.Count > 0 )
                    bPut = (secs[0].SecurityType == SecurityType.Option);


                // Build out a data stream.  The format is:
                // "SYM=SYMBOL\r\nDATE=YYYYMMDD;PW;PER"
                // where PW == (Weekly=3,Monthly=4) and PER == \exppertype
                // STRIKE=price;ss;nss
                DirectoryInfo dir = new DirectoryInfo("Chains");
                // The Chains folder is resolved against the current working directory and created
                // on first use.
                if (!dir.Exists)
                {
                    dir.Create();
                }
                // For symbol XYZ the file is Chains/XYZ.dat, and it is overwritten on every
                // request.
                string filename = Path.Combine(dir.FullName, symbol) + ".dat";
                StreamWriter  stream = new StreamWriter(filename);

                stream.WriteLine("SYM=" + symbol);
                foreach (OptionSeries os in series)
                {
                    // The weekly flag defaults to 4 and is only tested when the series has quotes.
                    int weekly = 4;
                    if (os.CallPutQuotes.Count > 0)
                    {
                        weekly = Option.IsWeekly(os.Expiration, os.Underlying.SecurityType) ? 3 : 4;
                    }
                    // A six-character ExpirationPart gets 00 appended before the semicolon. The
                    // date follows as yyyyMMdd with zero-padded month and day, so month 5, day 9
                    // writes 0509. Then come the fixed 1415 time, the weekly flag and a trailing
                    // 0.
                    stream.WriteLine("DATE=" + os.ExpirationPart + (os.ExpirationPart.Length == 6 ? "00;" : ";") 
                        + os.Expiration.Year.ToString() + os.Expiration.Month.ToString("00") + os.Expiration.Day.ToString("00") 
                        + " 1415;" + weekly.ToString() + ";0");
                    // The branch depends on whether the first underlying is an Option; with no
                    // underlyings bPut stays true and strike lines include symbols.
                    if (bPut)  // all written 
                    {
                        foreach (CallPutQuote cpq in os.CallPutQuotes)
                        {
                            // The strike format drops trailing zeros and keeps up to eight
                            // decimals, so 575 writes 575 and 12.5 writes 12.5; each line then
                            // names the call and put symbols.
                            stream.WriteLine("STRIKE=" + cpq.StrikePrice.ToString("#.########") + ";" + cpq.Call.Symbol + ";" + cpq.Put.Symbol);
                        }
                    }
                    else // putOption
                    {
                        foreach (CallPutQuote cpq in os.CallPutQuotes)
                        {
                            // Only the strike price is written here, with the same number format.
                            stream.WriteLine("STRIKE=" + cpq.StrikePrice.ToString("#.########"));
                        }
                    }
                }
                stream.Close();

                // Tells the channel the file is ready, and only after the writer has been closed.
                OptionDataAggregator.Instance.OptionProviderInterface.ChainBuilt(symbol);
            }
            catch (Exception exp)
            {
                Log.Error(exp);
            }
        }
        /// <summary>
        /// Handles the analyzer stream generation for updates.
        /// </summary>
        /// <param name="stream"></param>
        /// <param name="points"></param>
        /// <param name="date"></param>
        private void GenerateAnalyzerStream(StringBuilder stream, SortedDictionary<decimal, double> points, DateTime date)
        {
            // Appends one curve row: a tab, the date as yyyyMMdd with a fixed 1200 time, then each
            // value in ascending key order of the sorted dictionary. Values are narrowed to float
            // and written in invariant culture, so the decimal separator is always a dot. For
            // points {100: 1.5, 105: 2.25} the row ends ;1.5;2.25. An empty dictionary appends
            // nothing.
            if (points.Count > 0)
            {
                stream.Append("\t");
                stream.Append(date.Year.ToString("0000")+date.Month.ToString("00")+date.Day.ToString("00")+" 1200");
                foreach (double price in points.Values)
                {
                    float fp = (float)price;
                    stream.Append(";");
                    stream.Append(fp.ToString(System.Globalization.CultureInfo.InvariantCulture.NumberFormat));
                }
            }
        }
        /// <summary>
        /// Appends one band row: a tab, the probability label, the price column, and then one bound
        /// per result in ascending key order. upperBound picks the at-expiration UpperBound over
        /// the LowerBound. With label 68, price 2.5 and upper bounds 105 and 110, the row is a tab
        /// followed by 68;2.5;105;110. An empty dictionary appends nothing.
        /// </summary>
        private void GenerateProbabilityStream(StringBuilder stream, SortedDictionary<int, MonteCarloCalc.RangeResult> points, String probability, double price, Boolean upperBound)
        {
            if (points.Count > 0)
            {
                stream.Append("\t");
                stream.Append(probability.ToString());
                stream.Append( ";" + ((float)price).ToString(System.Globalization.CultureInfo.InvariantCulture.NumberFormat));
                foreach (MonteCarloCalc.RangeResult result in points.Values)
                {
                    stream.Append(";");
                    stream.Append(upperBound ? ((float)(float)(result.AtExpiration.UpperBound)).ToString(System.Globalization.CultureInfo.InvariantCulture.NumberFormat) : ((float)(float)(result.AtExpiration.LowerBound)).ToString(System.Globalization.CultureInfo.InvariantCulture.NumberFormat));
                }
            }
        }
        /// <summary>
        /// Internal method to fire the ShutdownRequest event
        /// </summary>
        private void FireShutdown()
        {
            // Skips raising when nobody has subscribed.
            if (InitiateShutdown != null)
                InitiateShutdown(this, EventArgs.Empty);
        }
        /// <summary>
        /// When a new order is placed from the chain...
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Controls_OrderPlaced(Object sender, DoubleArgEvent<OrderNew, BitmapSource> e)
        {
            try
            {
                // Without auto-journaling the order is not recorded at all.
                if (!m_settings.UseAutoJournaling)
                    return;

                // Queued on the Dispatcher so the note and journal window are built on the UI
                // thread; the outer method returns before the note exists.
                this.Dispatcher.BeginInvoke(new EventHandler((se, evt) =>
                {
                    try
                    {
                        OrderNote note = new OrderNote();
                        // m_accountMgr is only assigned in OnInitializeControllers.
                        note.Account = m_accountMgr.CurrentAccountNumber;
                        // Every journaled order is recorded as Buy, with the cost basis at two
                        // decimals, so 4 becomes 4.00.
                        note.BuySell = "Buy";
                        note.Price = e.ArgumentT.CostBasis.ToString("F2");
                        note.Shares = e.ArgumentT.Quantity;
                        note.NoteDate = DateTime.Now;
                        note.OrderID = e.ArgumentT.OrderID;
                        note.ImageSource = e.ArgumentV;
                        note.NoteTitle = e.ArgumentT.SpreadName;
                        foreach (OrderItem oi in e.ArgumentT.OrderItems)
                        {
                            // Each order item is followed by a tab, so the note text of a four-leg
                            // order ends with one.
                            note.NoteText += oi.ToString() + "\t";
                        }
                        note.NoteTitle.TrimEnd(new char[] { '\t' });

                        m_journal.tjControl.StartNewOrderNote(note);

                        // The journal opens modally with the new note already started.
                        IWindowHost win = WindowHostFactory.GetModalWindow(m_journal, null);
                        win.WindowTitle = "Journal";
                        win.ShowHost();
                    }
                    catch(Exception exp)
                    {
                        Log.Error(exp);
                    }
                }), this, e);   
             }
            catch(Exception exp)
            {
                Log.Error(exp);
            }
        }
        private void d_cmdTest_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Opens the debug window at offset 0,0 without blocking the main screen.
                IWindowHost win = WindowHostFactory.GetModelessWindow(m_debugOutput, 0, 0);
                win.WindowTitle = "Debug Output";
                win.ShowHost();
            }
            catch (Exception exp)
            {
                Log.Error(exp);
            }
        }
        private void m_ctrlChain_SelectPortfolio(object sender, EventArgs e)
        {
            // Shared by the chain and outlook panels to jump to the portfolio button.
            d_mainMenu.SetCurrentButton(MainMenuButtonType.Portfolio);
        }
        private void m_debugOutput_Shutdown()
        {
            try
            {
                FireShutdown();
            }
            catch (Exception exp)
            {
                Log.Error(exp);
            }
        }
        private void d_mainMenu_AlertsClicked(object sender, EventArgs e)
        {
            try
            {
                // A hosted AlertManager has a parent, so repeated clicks do not open a second
                // window.
                if (m_alertManager.Parent == null)
                {
                    IWindowHost win = WindowHostFactory.GetModelessWindow(m_alertManager, 600, 400);
                    win.WindowTitle = "Alerts Manager";
                    win.ShowHost();
                }
            }
            catch (Exception exp)
            {
                Log.Error(exp);
            }
        }
        private void d_mainMenu_JournalClicked(object sender, EventArgs e)
        {
            try
            {
                // The same Journal instance is reused, so its content stays between openings.
                IWindowHost win = WindowHostFactory.GetModalWindow(m_journal, null);
                win.WindowTitle = "Journal";
                win.ShowHost();
            }
            catch (Exception exp)
            {
                Log.Error(exp);
            }
        }
        private void d_mainMenu_HelpClicked(object sender, EventArgs e)
        {
            try
            {
                // A new help control is created for each opening.
                HelpControl ctrl = new HelpControl();
                WindowHostFactory.ShowModalWindow(ctrl, "Help", null);
            }
            catch (Exception exp)
            {
                Log.Error(exp);
            }
        }
        private void d_mainMenu_SettingsClicked(object sender, EventArgs e)
        {
            try
            {
                // Reloads the saved Chain and History settings and the stored auto-journaling flag
                // so the dialog starts from them; OnSettingsClosed saves the result.
                m_settings.ChainSettings.SetSettings(SeriesSettings.LoadSettings("Chain"));
                m_settings.HistorySettings.SetSettings(SeriesSettings.LoadSettings("History"));
                m_settings.UseAutoJournaling = OESettings.UseAutoJournaling;
                WindowHostFactory.ShowModalWindow(m_settings, "Settings", OnSettingsClosed);
            }
            catch (Exception exp)
            {
                Log.Error(exp);
            }
        }
        private void d_mainMenu_MainMenuButtonClicked(object sender, SingleEventArg<MainMenuButtonType> e)
        {
            try
            {
                // Tagged panels are shown when their tag matches the clicked button and hidden
                // otherwise; Hidden keeps them in the grid cell where they overlap.
                foreach (UIElement element in d_gridHost.Children)
                {
                    FrameworkElement feMe = element as FrameworkElement;
                    // Children without a button tag keep their visibility.
                    if (feMe != null && feMe.Tag is MainMenuButtonType)
                    {
                        if ((MainMenuButtonType)feMe.Tag == e.ArgumentT)
                        {
                            feMe.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            feMe.Visibility = Visibility.Hidden;
                        }
                    }

                    // Control interface
                    if (feMe.Visibility == Visibility.Visible && feMe is IOETabControl)
                    {
                        ((IOETabControl)feMe).TabActivated();
                    }
                }
                // Tell the PortfolioMgr if the active window is the PortfolioViewer so notifications aren't generated.
                PortfolioMgr.Instance.IsPortfolioVisible = (e.ArgumentT == MainMenuButtonType.Portfolio);
            }
            catch (Exception exp)
            {
                Log.Error(exp);
            }
        }

        /// <summary>
        /// PortfolioMgr event when securities are not found in the database
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Instance_MissingSecuritiesEvent(Object sender, SingleEventArg<List<string>> e)
        {
            // With missing securities A and B, the message ends with A, B.
            string message = "The following securities were not found by the Options Server: " +
                String.Join(", ", e.ArgumentT);
            // The text is built on the raising thread and shown through the Dispatcher, which
            // returns at once.
            Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
                {
                    WinQuery.Show(message, "Missing Securities");
                }));
        }
        /// <summary>
        /// Event fired by static controller thread.  Global handler for notifying the user.
        /// </summary>
        private void Instance_NotifyUIThread(object sender, DoubleArgEvent<string, string> e)
        {
            // ArgumentT is shown as the message text and ArgumentV as the title, on the UI thread.
            Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
            {
                WinQuery.Show(e.ArgumentT, e.ArgumentV);
            }));
        }
        private void m_alertManager_NeedsDisplayed(object sender, EventArgs e)
        {
            try
            {
                // Shown at offset 0,0 when the alert manager asks to be displayed and is not
                // already hosted.
                if (m_alertManager.Parent == null)
                {
                    IWindowHost win = WindowHostFactory.GetModelessWindow(m_alertManager, 0, 0);
                    win.WindowTitle = "Alerts Manager";
                    win.ShowHost();
                }
            }
            catch (Exception exp)
            {
                Log.Error(exp);
            }
        }
        /// <summary>
        /// We don't select symbols yet... consume it.
        /// </summary>
        /// <returns></returns>
        private string m_optionDataAggregator_SymbolNeedsSelected()
        {
            // Every request is answered with an empty symbol.
            string symbol = string.Empty;
            return symbol;
        }
        /// <summary>
        /// Occurs when the OptionDataAggregator is ready
        /// </summary>
        private void m_optionDataAggregator_OptionDataProviderReady(object sender, EventArgs e)
        {
            try
            {
                // Releases the 30-second wait in CreateDataManager.
                m_waitStartup.Set();
            }
            catch (Exception exp)
            {
                Log.Error(exp);
            }
       }
        private void m_settings_VersionClicked(object sender, EventArgs e)
        {
            try
            {
                // Debug Output Window
                m_debugOutput.Width = 500;
                // Size is reset to 500 by 400 each time before the window is shown.
                m_debugOutput.Height = 400;

                IWindowHost win = WindowHostFactory.GetModelessWindow(m_debugOutput, 0, 0);
                win.WindowTitle = "Debug Output";
                win.ShowHost();
            }
            catch (Exception exp)
            {
                Log.Error(exp);
            }
        }
        private void m_trustedWin_HostClosed(object sender, EventArgs e)
        {
        }
        private void m_trustedWin_ModalClosed(object sender, EventArgs e)
        {
            try
            {
                // Restores full opacity over the 300 ms fade and re-enables the main grid.
                m_animFade.From = 0.75;
                m_animFade.To = 1.0;
                d_gridMain.BeginAnimation(UIElement.OpacityProperty, m_animFade);
                d_gridMain.IsEnabled = true;
            }
            catch (Exception exp)
            {
                Log.Error(exp);
            }
        }
        private void m_trustedWin_ModalDisplayed(object sender, EventArgs e)
        {
            try
            {
                // Dims the main grid to 0.75 opacity and disables it.
                m_animFade.From = 1.0;
                m_animFade.To = 0.75;
                d_gridMain.BeginAnimation(UIElement.OpacityProperty, m_animFade);
                d_gridMain.IsEnabled = false;
            }
            catch (Exception exp)
            {
                Log.Error(exp);
            }
        }
        private void Log_UserMessageReceived(string msg, string title)
        {
            Action<string, string> action;
            try
            {
                // The lambda shows the captured msg and title; any failure while showing is logged
                // on the UI thread.
                action = (cbMsg, cbTitle) =>
                {
                    try
                    {
                        WinQuery.Show(msg, title);
                    }
                    catch (Exception exp)
                    {
                        Log.Error(exp);
                    }
                };
                this.Dispatcher.BeginInvoke(action, msg, title);
            }
            catch (Exception exp)
            {
                Log.Error(exp);
            }
        }
        private void OnInitializeControllers()
        {
            try
            {
                // The window host factory is pointed at the trusted layer and its modal events are
                // wired before the Config check, so modal fading works even without a
                // configuration.
                WindowHostFactory.Parent = d_gridTrustedLayer;
                WindowHostFactory.ModalClosing += new EventHandler(WindowHostFactory_ModalClosing);
                WindowHostFactory.ModalOpening += new EventHandler(WindowHostFactory_ModalOpening);

                // Without a configuration nothing is started, and the panels stay unbound because
                // OnLoadControls is never queued.
                if (this.Config == null)
                    return;

                // This runs after Loaded, so the actual size is the laid-out one; it becomes the
                // scaling baseline and the trusted layer's starting size.
                m_dStartWidth = this.ActualWidth;
                m_dStartHeight = this.ActualHeight;

                d_gridTrustedLayer.Width = m_dStartWidth;
                d_gridTrustedLayer.Height = m_dStartHeight;

                Log.SetCustomLevel(TraceLevel.Info);

                // Setup the real-time data provider & AccountMgr
                m_strRealTimeId = this.Config.RealTimeId;
                // The account manager also serves as the id generator passed to CreateDataManager.
                m_accountMgr = new AccountMgr();
                // Blocks until the aggregator reports ready, or the 30-second timeout throws into
                // the generic catch below.
                CreateDataManager(m_strRealTimeId, this.Config.ServerStrings, m_accountMgr);

                // Events are wired only after the data manager has started.
                m_accountMgr.WireupEvents();

                // Populate the accounts from the configuration file
                foreach (Broker broker in this.Config.Brokers)
                {
                    // Broker numbers are parsed as integers, so a non-numeric BrokerNumber throws
                    // FormatException and ends startup through the generic catch.
                    m_accountMgr.Brokers.Add(Int32.Parse(broker.BrokerNumber), broker);
                }
                foreach (Account account in this.Config.Accounts)
                {
                    m_accountMgr.Accounts.Add(account.AccountNumber, account);
                }

                // Setup child controls...
                SecurityLibrary.CreateInstance(m_optionDataAggregator);

                // Setup alerts controller
                AlertsMgr.Instance.Initialize(m_optionDataAggregator.OptionApplication);
                // Singletons are created in dependency order: the security library and alerts
                // first, then ChainMgr and PortfolioMgr, and the analyzer factory last because it
                // is built from both.
                ChainMgr.CreateInstance(m_optionDataAggregator, m_accountMgr);
                PortfolioMgr.Instance.InitializePortfolioMgr(m_accountMgr, OnPortfolioNotifyUser);
                // The portfolio panel is built only now that PortfolioMgr is initialized; its
                // submitted orders also feed auto-journaling.
                m_ctrlPortfolio = new PortfolioControl();
                m_ctrlPortfolio.Width = Double.NaN;
                m_ctrlPortfolio.Height = Double.NaN;
                m_ctrlPortfolio.Visibility = Visibility.Collapsed;
                m_ctrlPortfolio.Tag = MainMenuButtonType.Portfolio;
                m_ctrlPortfolio.OrderSubmitted +=new DoubleArgEventHandler<OrderNew,BitmapSource>(Controls_OrderPlaced);
                d_gridHost.Children.Add(m_ctrlPortfolio);

                AnalyzerFactory.CreateAnalyzerFactory(ChainMgr.Instance(), PortfolioMgr.Instance);

                // Sets the WindowHostFActory...must be done after OptionDataAggregator is loaded.
                WindowHostFactory.IsHighTrust = m_optionDataAggregator.HighTrust;

                // Listeners learn that the controllers exist before the panels are bound to them
                // in OnLoadControls.
                if (this.ControllersInitialized != null)
                {
                    this.ControllersInitialized(this, EventArgs.Empty);
                }
                // Binding the panels is queued as a separate dispatcher pass.
                Dispatcher.BeginInvoke(new Action(OnLoadControls));
            }
            catch (FileNotFoundException exp)
            {
                // FileNotFoundException is caught before its base IOException; both handlers log
                // and request shutdown.
                Log.Error(exp);
                Log.Error("Main> Error opening config file" + exp);
                FireShutdown();
            }
            catch (IOException exp)
            {
                Log.Error(exp);
                Log.Error("Main> Error opening config file" + exp);
                FireShutdown();
            }
            catch(Exception exp)
            {
                Log.Error(exp);
                // Other failures, including the startup timeout, are shown to the user before
                // shutdown.
                WinQuery.Show("Failed to initialize during startup.  Error:\r\n" + exp.ToString());
                FireShutdown();
            }
        }
        private void OnIntroShown(object sender, SingleEventArg<object> e)
        {
            try
            {
                // The intro dialog's result is read as a string and saved under ShowIntroduction,
                // which OnLoadControls reads on later starts.
                String YesNo = (String)e.ArgumentT;
                m_optionDataAggregator.OptionApplication.SetKeyValue("ShowIntroduction", YesNo);
            }
            catch (Exception exp)
            {
                Log.Error(exp);
            }
        }

        private void OnLoadControls()
        {
            try
            {
                // Fills the account selection from the account manager built during
                // initialization.
                d_mainMenu.SetupAccounts(m_accountMgr);
                m_settings.ChainSettings.SetSettings(SeriesSettings.LoadSettings("Chain"));
                m_settings.HistorySettings.SetSettings(SeriesSettings.LoadSettings("History"));

                // Each panel receives the controller singletons only here, after
                // OnInitializeControllers created them.
                m_ctrlChain.ChainMgr = ChainMgr.Instance();
                m_ctrlChain.PortfolioMgr = PortfolioMgr.Instance;
                m_ctrlChain.SeriesSettings = m_settings.ChainSettings;

                m_ctrlCalculator.ChainMgr = ChainMgr.Instance();
                m_ctrlOutlook.ChainMgr = ChainMgr.Instance();

                m_ctrlHistory.ChainMgr = ChainMgr.Instance();
                m_ctrlHistory.SeriesSettings = m_settings.HistorySettings;

                // Set current button, after all windows are loaded
                d_mainMenu.CurrentMainMenuButton = MainMenuButtonType.Chain;

                // An empty StartSymbol leaves the chain without an underlying.
                if (this.Config.StartSymbol.Length > 0)
                    m_ctrlChain.SetCurrentUnderlying(this.Config.StartSymbol);

                string YesNo = m_optionDataAggregator.OptionApplication.GetKeyValue("ShowIntroduction");
                Boolean bShowIt = true;
                // Only a stored value of false, in any letter case, suppresses the introduction; a
                // missing or empty value shows it.
                if (YesNo != null && YesNo.Length > 0 && YesNo.ToLower() == "false")
                {
                    bShowIt = false;
                }
                if (bShowIt)
                {
                    WindowHostFactory.ShowModalTrustedWindow(new IntroductionControl(), 
                        "Welcome to Options Navigator!", OnIntroShown);
                }
                // Log user messages are routed to dialogs only from this point on.
                Log.UserMessageReceived += new Action<string,string>(Log_UserMessageReceived);
                d_txbCurrentServer.Visibility = Visibility.Collapsed;
            }
            catch (Exception exp)
            {
                Log.Error(exp);
            }
        }

        /// <summary>
        /// Invoke delegate for Portfolio Notifications, triggered from PortfolioPanel
        /// </summary>
        private bool OnPortfolioNotifyUser(string message, string title)
        {
            // Portfolio notifications are not shown; the delegate always answers false.
            bool bQuery = false;
            return bQuery;
        }

        /// <summary>
        /// Invoked from SettingsControl, when it receives on finish event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="param"></param>
        private void OnSettingsClosed(object sender, SingleEventArg<object> param)
        {
            try
            {
                // Saves the auto-journaling flag and both series settings, then hands the settings
                // objects to the chain and history panels.
                OESettings.UseAutoJournaling = m_settings.UseAutoJournaling;
                SeriesSettings.SaveSettings(m_settings.ChainSettings, "Chain");
                SeriesSettings.SaveSettings(m_settings.HistorySettings, "History");
                m_ctrlChain.SeriesSettings = m_settings.ChainSettings;
                m_ctrlHistory.SeriesSettings = m_settings.HistorySettings;
            }
            catch (Exception exp)
            {
                Log.Error(exp);
            }
        }
        private void TradeNavChannel_ShutdownRequest(object sender, EventArgs e)
        {
            try
            {
                FireShutdown();
            }
            catch (Exception exp)
            {
                Log.Error(exp);
            }
        }
        private void TradeNavChannel_RequestChain(object sender, TradeNavChannelRequestChainEventArgs e)
        {
            try
            {
                // Chain dumping runs on the thread pool so this handler returns immediately; the
                // symbol travels as the work item's state.
                ThreadPool.QueueUserWorkItem(new WaitCallback(DumpChain), e.UnderlyingSymbol);
            }
            catch (Exception exp)
            {
                Log.Error(exp);
            }
        }
        private void TradeNavChannel_CreateTicket(object sender, TradeNavChannelCreateTicketEventArgs e)
        {
            try
            {
                // A call arriving while another is still running is dropped, not queued.
                if( m_bInCreateTicket )
                {
                    return;
                }
                
                m_bInCreateTicket = true;
                
                // The account is switched by picking the combo item whose account number matches.
                // The selection side effects of the menu are left to change CurrentAccountNumber.
                // If no item matches, the current account stays as it is.
                if (e.Account != m_accountMgr.CurrentAccountNumber)
                {
                    foreach (ComboBoxItem item in this.d_mainMenu.d_cboAccount.Items)
                    {
                        if (((Account)item.Tag).AccountNumber == e.Account)
                        {
                            this.d_mainMenu.d_cboAccount.SelectedItem = item;
                        }
                    }
                }
                // The spread collects one leg for each element after the first.
                Spread spread = new Spread();
                List<string> symbols = new List<string>();
                // All symbols, including the first element's, are resolved in one metadata call
                // for today's date.
                foreach (TicketElement ticketElement in e.Elements)
                {
                    symbols.Add(ticketElement.Symbol);
                }
                Dictionary<string, Security> mapping = OptionDataAggregator.Instance.OptionMetaDataInterface.GetSecurityList(symbols, DateTime.Today);
                for (int i = 0; i < e.Elements.Count; ++i)
                {
                    TicketElement ticketElement = e.Elements[i];
             // First element defines the underlying order
                    if (i != 0)
                    {
                        // Positive quantities buy, and zero or negative ones sell with the
                        // absolute size, so -2 becomes a market sell of 2.
                        Direction direction = ticketElement.Quantity > 0 ? Direction.Buy : Direction.Sell;
                        Order order = new Order(direction, 0, 0, Math.Abs(ticketElement.Quantity), ticketElement.Order.Status, OrderType.Market, ticketElement.Order.Duration);
                        // A symbol missing from the mapping throws here. This method has no catch,
                        // so the exception leaves it after the finally resets the guard.
                        Leg leg = new Leg(mapping[ticketElement.Symbol], order, new List<OrderFill>());
                        spread.LegsDeprecated.Add(leg);
                    }
                }
                // Prompts only when the spread has a symbol and at least one leg.
                if (spread.Symbol.Length > 0 && spread.LegsDeprecated.Count > 0)
                {
                    StringBuilder strbMsg = new StringBuilder("Ticket:\r\n\r\n");
                    foreach (Leg leg in spread.LegsDeprecated)
                    {
                        strbMsg.Append(leg.Description + "\r\n");
                    }
                    strbMsg.Append("\r\nDo you wish to Park or Place an Order on this ticket?");
                    // Runs when the user answers: Cancel does nothing, Place Order submits the
                    // spread, and any other answer parks it in the portfolio.
                    SingleEventArgHandler<object> cb = (snd, evt) =>
                    {
                        string results = evt.ArgumentT as string;
                        if (results == "Cancel")
                        {
                            return;
                        }
                        OrderStatus orderStatus = OrderStatus.Parked;
                        if (results == "Place Order")
                        {
                            orderStatus = OrderStatus.Working;
                        }
                        foreach (Leg leg in spread.LegsDeprecated)
                        {
                            leg.Order.Status = OrderStatus.Parked; // Start in Parked mode...
                        }
                        if (orderStatus == OrderStatus.Parked)
                        {
                            PortfolioMgr.Instance.ParkSpread(spread);
                            WinQuery.Show("Order Parked in portfolio.");
                        }
                        else
                        {
                            PortfolioMgr.Instance.SubmitSpread(spread);
                            WinQuery.Show("Order placed with Trade Navigator.");
                        }
                    };
                    // The three-button prompt is queued on the UI thread.
                    this.Dispatcher.BeginInvoke((Action<string, SingleEventArgHandler<object>>)((msg, myCb) =>
                    {
                        WinQuery.Show(strbMsg.ToString(), "Ticket Received from Trade Navigator", myCb, "Park", "Place Order", "Cancel");
                    }), strbMsg.ToString(), cb);
                    // The channel is answered with the window id as soon as the prompt is queued,
                    // without waiting for the user's choice.
                    OptionDataAggregator.Instance.OptionProviderInterface.TicketProcessedResponse(e.WindowID);
                }
            }
            finally
            {
                // Cleared whatever happens, so the next ticket is accepted.
                m_bInCreateTicket = false;                
            }
        }
        private void TradeNavChannel_RequestRiskGraph(object sender, TradeNavChannelRequestRiskGraphEventArgs e)
        {
            try
            {
                // The graph type is converted to the calculator's type by its numeric value, so
                // both enums must keep matching values.
                AnalyzerCalculator.CalculationType type = (AnalyzerCalculator.CalculationType)e.Type;
                DateTime latestExpiration = DateTime.Today;
                int nroop = 0;

                StringBuilder stream = new StringBuilder();
                // Every stream starts with the window handle, a tab, the graph name and another
                // tab; an unknown type leaves the name empty.
                stream.Append(e.Handle); // Add window ID
                stream.Append("\t");
                switch (e.Type)
                {
                    case GraphType.ProfitLoss:
                        {
                            stream.Append("ProfitLoss");
                        }
                        break;
                    case GraphType.Delta:
                        {
                            stream.Append("Delta");
                        }
                        break;
                    case GraphType.Gamma:
                        {
                            stream.Append("Gamma");
                        }
                        break;
                    case GraphType.Theta:
                        {
                            stream.Append("Theta");
                        }
                        break;
                    case GraphType.Vega:
                        {
                            stream.Append("Vega");
                        }
                        break;
                    case GraphType.ProbabilityChart:
                        {
                            stream.Append("Probability");
                        }
                        break;
                    default:
                        break;
                }
                stream.Append("\t");

                if (type == AnalyzerCalculator.CalculationType.Probability)
                {
                    // Probability uses only the first element's security and needs it to provide
                    // volatilities; otherwise nothing is sent.
                    Security security = SecurityLibrary.Instance.GetSecurity(e.Elements[0].Symbol);
                    IVolatilities underlying = security as IVolatilities;
                    if (underlying != null)
                    {
                        float avgDailym = underlying.StatisticalVol.HV20;

                        if (type == AnalyzerCalculator.CalculationType.Probability && e.Days > 0)
                        {
                            // The header is the HV20 value, then 0, then the day counts doubling
                            // from 1 while below Days, then Days itself; Days 10 gives
                            // HV20;0;1;2;4;8;10.
                            stream.Append(avgDailym.ToString(System.Globalization.CultureInfo.InvariantCulture.NumberFormat));
                            stream.Append( ";0");
                            for (int days = 1; days < e.Days; days *= 2)
                            {
                                stream.Append(";");
                                stream.Append(days.ToString());
                            }
                            stream.Append( ";" + e.Days.ToString());

                            double increment = e.Increment;

                            // Each confidence level of 0.68, 0.95 and 0.99 adds an upper and a
                            // lower row labelled 68, 95 or 99, with the increment in the price
                            // column.
                            var result = AnalyzerCalculator.CalcProbability(0.68, increment, avgDailym, e.Days);
                            GenerateProbabilityStream(stream, result, "68", increment, true);
                            GenerateProbabilityStream(stream, result, "68", increment, false);
                            result = AnalyzerCalculator.CalcProbability(0.95, increment, avgDailym, e.Days);
                            GenerateProbabilityStream(stream, result, "95", increment, true);
                            GenerateProbabilityStream(stream, result, "95", increment, false);
                            result = AnalyzerCalculator.CalcProbability(0.99, increment, avgDailym, e.Days);
                            GenerateProbabilityStream(stream, result, "99", increment, true);
                            GenerateProbabilityStream(stream, result, "99", increment, false);

                            // The probability response is sent only from inside this branch.
                            OptionDataAggregator.Instance.OptionProviderInterface.RiskGraphResponse2(stream.ToString());
                        }
                    }
                }
                else
                {
                    // Non-probability streams carry the requested increment right after the
                    // header.
                    stream.Append(e.Increment.ToString(System.Globalization.CultureInfo.InvariantCulture.NumberFormat));
                    Spread spread = new Spread();
                    foreach (TicketElement ticketElement in e.Elements)
                    {
                        // Zero-quantity elements contribute no leg.
                        if (ticketElement.Quantity != 0)
                        {
                            Security security = SecurityLibrary.Instance.GetSecurity(ticketElement.Symbol);
                            Order order = new Order(ticketElement.Quantity >= 0 ? Direction.Buy : Direction.Sell, 0, 0, Math.Abs(ticketElement.Quantity), OrderStatus.Unfilled, OrderType.Limit, OrderDuration.GoodTillCancel);
                            // Each leg is priced at the security's best price as a
                            // good-till-cancel limit order.
                            order.LimitPrice = security.BestPrice;
                            Leg leg = new Leg(security, order);
                            Option option = security as Option;
                            if (option != null)
                            {
                                // latestExpiration holds the greatest expiration among the option
                                // legs. If no leg is an option it stays at today, and the else
                                // branch sends an empty response.
                                if (option.Expiration.Date > latestExpiration)
                                    latestExpiration = option.Expiration.Date;
                                // Option legs get their derivatives computed with the current
                                // calculator before the curves are evaluated.
                                option.CalculateDerivatives(OptionCalculator.CurrentCalculator);
                            }
                            spread.LegsDeprecated.Add(leg);
                        }
                    }
                    if (latestExpiration != DateTime.Today)
                    {
                        // The span to the latest expiration is split in thirds with integer
                        // truncation. 30 days gives 10, so curves are drawn for today, today+10,
                        // today+20 and the expiration. Under 3 days gives 0, and only today and
                        // the expiration are drawn.
                        nroop = (int)(((TimeSpan)(latestExpiration.Date - DateTime.Today)).TotalDays / 3);
                        List<decimal> prices = new List<decimal>();
                        double increment = e.Increment;
                        // More than 1000 steps are capped by widening the increment: From 50, To
                        // 150 with increment 0.05 is 2000 steps, so the increment becomes 0.1.
                        if (Math.Abs((e.From - e.To) / e.Increment) > 1000)
                        {
                            increment = Math.Abs((e.From - e.To) / 1000.0);
                        }
                        // Each sampled price is both a calculation input and a header column; when
                        // From is above To, no price is sampled.
                        for (double price = e.From; price <= e.To; price += increment)
                        {
                            prices.Add((decimal)price);
                            stream.Append(";");
                            stream.Append(((float)price).ToString(System.Globalization.CultureInfo.InvariantCulture.NumberFormat));
                        }
                        // The first curve is evaluated at today's date.
                        GenerateAnalyzerStream(stream, AnalyzerCalculator.Calculate(type, prices, spread, DateTime.Today), DateTime.Today);
                        if (nroop > 0)
                        {
                            DateTime date1 = DateTime.Today.AddDays(nroop);
                            GenerateAnalyzerStream(stream, AnalyzerCalculator.Calculate(type, prices, spread, date1), date1);
                            date1 = date1.AddDays(nroop);
                            GenerateAnalyzerStream(stream, AnalyzerCalculator.Calculate(type, prices, spread, date1), date1);
                        }
                        // The last curve is evaluated at the latest option expiration.
                        GenerateAnalyzerStream(stream, AnalyzerCalculator.Calculate(type, prices, spread, latestExpiration), latestExpiration);
                    }
                    else
                    {
                        // With no option leg expiring after today, an empty response is sent, and
                        // the stream below still carries only the header.
                        OptionDataAggregator.Instance.OptionProviderInterface.RiskGraphResponse(e, 0, 0, null, null, null, "");
                    }
                    OptionDataAggregator.Instance.OptionProviderInterface.RiskGraphResponse2(stream.ToString());
                }
            }
            catch (Exception exp)
            {
                Log.Error(exp);
            }
        }
        private List<Security> TradeNavChannel_GetSecurities(List<string> symbols, DateTime lastUsed)
        {
            // Answers null for any request.
            return null;
        }
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Initialization is deferred to a later dispatcher pass, so the Loaded handler
                // returns before the blocking startup.
                Dispatcher.BeginInvoke(new Action(OnInitializeControllers));
            }
            catch (Exception exp)
            {
                Log.Error(exp);
            }
        }
        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            try
            {
                // Until OnInitializeControllers records a baseline, resizing has no effect.
                if (m_dStartHeight != 0 && m_dStartWidth != 0)
                {
                    if (e.NewSize.Width < m_dStartWidth)
                    {
                        d_gridTrustedLayer.Width = m_dStartWidth;
                        // Narrower than the baseline, the layer keeps its baseline width and is
                        // scaled instead: baseline 1000 and new width 800 give ScaleX 0.8.
                        m_scaleTransform.ScaleX = (e.NewSize.Width / m_dStartWidth);
                    }
                    else
                    {
                        // Wider than the baseline, the layer takes the new width unscaled.
                        m_scaleTransform.ScaleX = 1.0;
                        d_gridTrustedLayer.Width = e.NewSize.Width;
                    }
                    if (e.NewSize.Height < m_dStartHeight )
                    {
                        d_gridTrustedLayer.Height = m_dStartHeight;
                        // Height follows the same rule independently, so the scale can differ per
                        // axis.
                        m_scaleTransform.ScaleY = (e.NewSize.Height / m_dStartHeight);
                    }
                    else
                    {
                        m_scaleTransform.ScaleY = 1.0;
                        d_gridTrustedLayer.Height = e.NewSize.Height;
                    }
                }
            }
            catch (Exception exp)
            {
                Log.Error(exp);
            }
        }
        private void WindowHostFactory_ModalOpening(object sender, EventArgs e)
        {
            try
            {
                // Dims the main grid to 0.75 opacity over 300 ms and disables input while a modal
                // window is open.
                m_animFade.From = 1.0;
                m_animFade.To = 0.75;
                d_gridMain.BeginAnimation(UIElement.OpacityProperty, m_animFade);
                d_gridMain.IsEnabled = false;
            }
            catch (Exception exp)
            {
                Log.Error(exp);
            }
        }
        private void WindowHostFactory_ModalClosing(object sender, EventArgs e)
        {
            try
            {
                // Reverses the fade and re-enables the main grid when a modal window closes.
                m_animFade.From = 0.75;
                m_animFade.To = 1.0;
                d_gridMain.BeginAnimation(UIElement.OpacityProperty, m_animFade);
                d_gridMain.IsEnabled = true;
            }
            catch (Exception exp)
            {
                Log.Error(exp);
            }
       }
   }
}
