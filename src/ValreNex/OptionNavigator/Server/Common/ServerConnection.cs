/*
 * Acts as the static client-side gateway to the option navigator service over net.tcp. Every
 * wrapper goes through the Proxy property, which lazily picks a starting server address, probes it
 * with a raw socket, opens a channel and logs in with LogonString. Failed addresses are tried in
 * round-robin order from the start index until one works or all have failed. The locked wrappers
 * and RefreshTables retry forever on EndpointNotFoundException and re-read Proxy each time, so a
 * proxy cleared by the Faulted handler or ResetConnection is rebuilt. ServerAddresses and
 * LogonString must be set before the first call, and the binding is configured once and shared by
 * every channel factory.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.Collections.Generic;

using ValreNex.Models.SharedModels;
using ValreNex.OptionNavigator.Models.MarketClasses;
using ValreNex.OptionNavigator.Server.Common;

using ValreNex.OptionNavigator.CoreResources;
using System.Threading;
using ValreNex.Utility.InstrumentLib.Options.Spreads;
using Spread = ValreNex.Utility.InstrumentLib.Options.Spreads.Spread;

namespace ValreNex.OptionNavigator.Server.Common
{
    public static class ServerConnection
    {
        /// <summary>
        /// Held by ResetConnection and by the equity, future, price and scan wrappers, so those
        /// server calls do not overlap; the other wrappers call Proxy without it.
        /// </summary>
        static private object m_lockObject = new object();
        /// <summary>
        /// Guards the lazy connect in the Proxy getter; the setter does not take it. Monitor locks
        /// are reentrant, so Connect can read Proxy on the same thread while this lock is held
        /// without deadlocking.
        /// </summary>
        static private object m_lockProxy = new object();
        /// <summary>
        /// Index into ServerAddresses of the server in use; Connect advances it modulo the list
        /// length after each failed attempt.
        /// </summary>
        static private int m_nCurrentAddress;
        /// <summary>
        /// Index where the current round of attempts began; coming back to it means every address
        /// has failed.
        /// </summary>
        static private int m_nStartAddress;
        static private IOptionNavigatorService m_proxy = null;
        public static IOptionNavigatorService Proxy
        {
            get
            {
                lock (m_lockProxy)
                {
                    // The static constructor has already created m_channelFactory, so in practice
                    // a null m_proxy is what triggers a new connection.
                    if (m_proxy == null || m_channelFactory == null)
                    {
                        // With no addresses the getter skips connecting and returns null, so the
                        // wrappers that dereference Proxy need ServerAddresses filled first.
                        if (ServerAddresses.Count > 0)
                        {
                            var rand = new Random();
                            // The start index is uniform over 0 to Count-1, e.g. 3 addresses give
                            // 0, 1 or 2, unless StartAtFirstAddress pins it to 0.
                            m_nStartAddress = StartAtFirstAddress ? 0 : rand.Next(0, ServerAddresses.Count);
                            m_nCurrentAddress = m_nStartAddress;
                            try
                            {
                                Connect();
                            }
                            catch (EndpointNotFoundException ex)
                            {
                                var errorString = "**** EXCEPTION Caught in " + ex.StackTrace;
                                Log.Error(errorString);
                                var newEx = new EndpointNotFoundException("Options Navigator cannot connect to the Server" + Environment.NewLine + "Please call Contoso Technical Support (555) 010-0100", ex);
                                // Marks the wrapped exception with a Data entry recording that it
                                // was already logged here.
                                newEx.Data.Add("OptNav.ServerConnection.AlreadyLogged", true);
                                throw newEx;
                            }
                        }
                    }
                    // no servers so just return a null proxy
                }
                return m_proxy;
            }
            set
            {
                // This setter is unlocked. Connect stores the new channel here, and Proxy_Faulted
                // and ResetConnection store null so the next read reconnects.
                m_proxy = value;
            }
        }
        /// <summary>
        /// Connect replaces this with a new factory each time. ResetConnection closes it but keeps
        /// the reference, so the next connect is driven by the null proxy.
        /// </summary>
        static private ChannelFactory<IOptionNavigatorService> m_channelFactory = null;
        static private NetTcpBinding m_bindingTcp = new NetTcpBinding();
        /// <summary>
        /// Indexes the list directly, so this throws when ServerAddresses is empty.
        /// </summary>
        static public string CurrentAddress { get { return ServerAddresses[m_nCurrentAddress]; } }
        static public string LogonString { get; set; }
        /// <summary>
        /// TestConnection waits this many seconds; with its 200 ms poll this gives 30 checks.
        /// </summary>
        static private readonly int msr_CONNECT_TIMEOUT = 6; // seconds
        /// <summary>
        /// Becomes true after the first GetOptionSeries; from then on each wrapper logs an
        /// AFTERINITIAL line when it is called.
        /// </summary>
        static private bool _haveInitialCall;
        /// <summary>
        /// Entries must be in host:port form with an IP literal as host, because TestConnection
        /// parses them with IPAddress.Parse and Int32.Parse.
        /// </summary>
        public static List<string> ServerAddresses = new List<string>();
        /// <summary>
        /// True once a server was chosen (put first in ServerAddresses): connections start there, not at random.
        /// </summary>
        public static bool StartAtFirstAddress { get; set; }

        /// <summary>
        /// Configures the shared binding once: reliable sessions with a one-day inactivity timeout
        /// where supported, and no message or transport security. It sets 10 s open and 30 s send
        /// and receive timeouts, with message and buffer limits at int.MaxValue so large replies
        /// are not rejected for size.
        /// </summary>
        static ServerConnection()
        {
            // Mono's NetTcpBinding has no reliable session (the tests run there).
            if (m_bindingTcp.ReliableSession != null)
            {
                m_bindingTcp.ReliableSession.Enabled = true;
                m_bindingTcp.ReliableSession.InactivityTimeout = new TimeSpan(1, 0, 0, 0);
            }
            m_bindingTcp.Security.Message.ClientCredentialType = MessageCredentialType.None;
            m_bindingTcp.Security.Transport.ClientCredentialType = TcpClientCredentialType.None;
            m_bindingTcp.Security.Mode = SecurityMode.None;
            m_bindingTcp.OpenTimeout = new TimeSpan(0, 0, 10);
            m_bindingTcp.ReceiveTimeout = new TimeSpan(0, 0, 30);
            m_bindingTcp.SendTimeout = new TimeSpan(0, 0, 30);
            m_bindingTcp.MaxReceivedMessageSize = int.MaxValue;
            m_bindingTcp.MaxBufferSize = int.MaxValue;
            m_bindingTcp.MaxBufferPoolSize = int.MaxValue;
            m_channelFactory = new ChannelFactory<IOptionNavigatorService>(m_bindingTcp);
            DataContractSerializerOperationBehavior dcsBehavior;
            // MaxItemsInObjectGraph is a per-operation serializer limit, so each operation of the
            // contract is raised to int.MaxValue; Connect repeats this for every new factory.
            foreach (OperationDescription op in m_channelFactory.Endpoint.Contract.Operations)
            {
                dcsBehavior = op.Behaviors.Find<DataContractSerializerOperationBehavior>();
                if (dcsBehavior != null)
                {
                    dcsBehavior.MaxItemsInObjectGraph = int.MaxValue;
                }
            }
        }

        public static List<OptionSeriesDescriptor> GetOptionSeriesDescriptors(string underlyingSymbol, DateTime atDate)
        {
            return Proxy.GetOptionSeriesDescriptors(underlyingSymbol, atDate);
        }

        /// <summary>
        /// Makes the same kind of request as GetOptionSeriesDescriptors, but times the call in
        /// PerfLog, logs a stack trace after the initial load and also returns the underlying
        /// securities.
        /// </summary>
        public static List<OptionSeriesDescriptor> GetOptionSeriesDescriptors2(string underlyingSymbol, DateTime atDate, out List<Security> underlyings)
        {
            if (_haveInitialCall)
            {
                Log.Info("AFTERINITIAL: GetOptionSeriesDescriptors2");
                Log.Verbose(System.Environment.StackTrace);
            }
            PerfLog.Instance.StartTimer("SC.GetDescriptors2");
            // Clearing the DateTime kind makes the data contract serializer send the value without
            // a UTC or local offset, so the server receives the same clock time; several other
            // wrappers do the same with their dates.
            atDate = DateTime.SpecifyKind(atDate, DateTimeKind.Unspecified);
            var result = Proxy.GetOptionSeriesDescriptors2(underlyingSymbol, atDate, out underlyings);
            PerfLog.Instance.StopTimer("SC.GetDescriptors2");
            Log.Flush();
            return result;
        }

        public static List<OptionSeries> GetOptionSeries(List<OptionSeriesDescriptor> descriptors)
        {
            if (_haveInitialCall)
            {
                Log.Info("AFTERINITIAL: GetOptionSeries");
                Log.Verbose(System.Environment.StackTrace);
            }
            var result = new List<OptionSeries>();
            // The first descriptor's date, read before the kinds are cleared, stamps any returned
            // option whose QuoteTime is unset. With no descriptors no server call is made and an
            // empty list is returned.
            var time = descriptors.Count > 0 ? descriptors[0].DateOfDescription : DateTime.MinValue;
            if (descriptors.Count > 0)
            {
                foreach (OptionSeriesDescriptor descriptor in descriptors)
                {
                    descriptor.DateOfDescription = DateTime.SpecifyKind(descriptor.DateOfDescription, DateTimeKind.Unspecified);
                }
                PerfLog.Instance.StartTimer("SC.GetOptionSeries");
                result = Proxy.GetOptionSeries(descriptors);
                PerfLog.Instance.StopTimer("SC.GetOptionSeries");

                // The server may return a quote with only one side. The missing side is built from
                // the other with the opposite option type and the same strike, expiration,
                // deliverables and style, so afterwards both Call and Put are set.
                foreach (OptionSeries series in result)
                {
                    foreach (CallPutQuote quote in series.CallPutQuotes)
                    {
                        // At least one side must be present, because when Call is missing every
                        // field is read from Put.
                        if (quote.Call == null)
                        {
                            var symbol = Option.DeriveSymbol(quote.Put.Underlying.SecurityType, quote.Put.RootName, quote.Put.Expiration, ValreNex.OptionNavigator.Models.MarketInterfaces.OptionType.Call, quote.Put.StrikePrice);
                            var newCall = new Option(symbol, quote.Put.StrikePrice, quote.Put.Expiration, ValreNex.OptionNavigator.Models.MarketInterfaces.OptionType.Call, quote.Put.Deliverables, quote.Put.OptionStyle);
                            newCall.PricingInfo = (PricingInfo)quote.Put.OptionPricingInfo;
                            newCall.QuoteTime = time;
                            quote.Call = newCall;
                        }
                        else if (quote.Put == null)
                        {
                            var symbol = Option.DeriveSymbol(quote.Call.Underlying.SecurityType, quote.Call.RootName, quote.Call.Expiration, ValreNex.OptionNavigator.Models.MarketInterfaces.OptionType.Put, quote.Call.StrikePrice);
                            var newPut = new Option(symbol, quote.Call.StrikePrice, quote.Call.Expiration, ValreNex.OptionNavigator.Models.MarketInterfaces.OptionType.Put, quote.Call.Deliverables, quote.Call.OptionStyle);
                            newPut.PricingInfo = (PricingInfo)quote.Call.OptionPricingInfo;
                            newPut.QuoteTime = time;
                            quote.Put = newPut;
                        }
                        // A side whose time came back unset (MinValue) takes the descriptor time,
                        // e.g. a put with no quote time gets the first descriptor's
                        // DateOfDescription.
                        if (quote.Put.QuoteTime == DateTime.MinValue) quote.Put.QuoteTime = time;
                        if (quote.Call.QuoteTime == DateTime.MinValue) quote.Call.QuoteTime = time;
                    }
                }
            }
            if (_haveInitialCall) Log.Info("ServerConnection.GetOptionSeries: returning");
            // Set only after the first call completes, so AFTERINITIAL logging starts with the
            // next wrapper call.
            _haveInitialCall = true;
            Log.Flush();
            return result;
        }

        /// <summary>
        /// Logs off and closes the factory, logging and swallowing any error from either step, then
        /// clears the proxy so the next Proxy read reconnects. The null check reads Proxy through
        /// the getter, which connects first if no proxy exists yet.
        /// </summary>
        public static void ResetConnection()
        {
            lock (m_lockObject)
            {
                if (Proxy != null)
                {
                    try
                    {
                        Proxy.Logoff();
                        m_channelFactory.Close();
                    }
                    catch (Exception ex)
                    {
                        Log.Error("ServerConnection.Close: " + ex.Message);
                    }
                }
                Proxy = null;
            }
        }

        public static Equity GetEquityStructure(string ticker)
        {
            if (_haveInitialCall) Log.Info("AFTERINITIAL: GetEquityStructure");
            Equity equity = null;
            lock (m_lockObject)
            {
                // Loops until the call returns. Each EndpointNotFoundException is logged and Proxy
                // is read again, which reconnects if the proxy was cleared, while other exceptions
                // escape. The lock is held for the whole loop, so other locked calls wait.
                while (true)
                {
                    try
                    {
                        equity = Proxy.GetEquityStructure(ticker);
                        break;
                    }
                    catch (EndpointNotFoundException ex)
                    {
                        ExceptionHelper.LogEndpointNotFound(ex);
                    }
                }
            }
            return equity;
        }

        public static FutureProduct GetFutureStructure(string ticker)
        {
            FutureProduct future = null;
            if (_haveInitialCall) Log.Info("AFTERINITIAL: GetFutureStructure");
            lock (m_lockObject)
            {
                while (true)
                {
                    try
                    {
                        future = Proxy.GetFutureStructure(ticker);
                        break;
                    }
                    catch (EndpointNotFoundException ex)
                    {
                        ExceptionHelper.LogEndpointNotFound(ex);
                    }
                }
            }
            return future;
        }

        public static Dictionary<string, Prices> RefreshPrices(string underlying)
        {
            Dictionary<string, Prices> prices = null;
            if (_haveInitialCall) Log.Info("AFTERINITIAL: RefreshPrices");
            lock (m_lockObject)
            {
                while (true)
                {
                    try
                    {
                        prices = Proxy.RefreshPrices(underlying);
                        break;
                    }
                    catch (EndpointNotFoundException ex)
                    {
                        ExceptionHelper.LogEndpointNotFound(ex);
                    }
                }
            }
            return prices;
        }

        /// <summary>
        /// Retries like the locked wrappers but without m_lockObject, so it can run alongside them.
        /// </summary>
        public static void RefreshTables(int table)
        {
            if (_haveInitialCall) Log.Info("AFTERINITIAL: RefreshTables");
            while (true)
            {
                try
                {
                    Proxy.RefreshTables(table);
                    break;
                }
                catch (EndpointNotFoundException ex)
                {
                    ExceptionHelper.LogEndpointNotFound(ex);
                }
            }
        }

        /// <summary>
        /// Delegates to Scan with an expiration span of 0.
        /// </summary>
        public static ScanResult ScanOld(ScanSpreadType type, Spread.SpreadSide direction, StrikeValues strikes, FilterSpecs filters, string[] symbols, int maxResults)
        {
            if (_haveInitialCall) Log.Info("AFTERINITIAL: ScanOld");
            return Scan(type, direction, strikes, filters, symbols, maxResults, 0);
        }

        public static ScanResult Scan(ScanSpreadType type, Spread.SpreadSide direction, StrikeValues strikes, FilterSpecs filters, string[] symbols, int maxResults, int expirationSpan)
        {
            ScanResult scanresult = null;
            if (_haveInitialCall) Log.Info("AFTERINITIAL: Scan");
            lock (m_lockObject)
            {
                // The outer catch logs any escaping exception with its inner exception and
                // rethrows it unchanged; EndpointNotFoundException never reaches it because the
                // inner loop retries on it.
                try
                {
                    Log.Info("Entering ServerConnection.Scan()");
                    while (true)
                    {
                        try
                        {
                            scanresult = Proxy.Scan2(type, direction, strikes, filters, symbols, maxResults, expirationSpan);
                            break;
                        }
                        catch (EndpointNotFoundException ex)
                        {
                            ExceptionHelper.LogEndpointNotFound(ex);
                        }
                    }
                    return scanresult;
                }
                catch (Exception ex)
                {
                    Log.Error("ServerConnection.Scan() Exception: " + ex.Message + ":: Inner Exception is : " + ex.InnerException);
                    throw;
                }
            }
        }

        public static Dictionary<string, Security> GetHistoricalSecurities(List<string> symbolList, DateTime symbolDate, DateTime quoteDate)
        {
            if (_haveInitialCall) Log.Info("AFTERINITIAL: GetHistoricalSecurities");
            symbolDate = DateTime.SpecifyKind(symbolDate, DateTimeKind.Unspecified);
            return Proxy.GetSecurityHistory(symbolList, symbolDate, quoteDate);
        }

        public static Dictionary<string, Security> GetSecurityList(List<string> symbolList, DateTime lastupdated)
        {
            if (_haveInitialCall) Log.Info("AFTERINITIAL: GetSecurityList");
            lastupdated = DateTime.SpecifyKind(lastupdated, DateTimeKind.Unspecified);
            Dictionary<string, Security> securities = Proxy.GetSecurityList(symbolList, lastupdated);
            return securities;
        }

        public static bool GetVolatilitiesOnly(string symbol, out HVHistory hvHistory, out IVHistory ivHistory)
        {
            if (_haveInitialCall) Log.Info("AFTERINITIAL: GetVolatilitiesOnly");

            var result = Proxy.GetVolatilitiesOnly(symbol, out hvHistory, out ivHistory);
            return result;
        }

        public static Security[] GetPriceData(string symbol, DateTime beginDate, DateTime endDate)
        {
            if (_haveInitialCall) Log.Info("AFTERINITIAL: GetPriceData");
            beginDate = DateTime.SpecifyKind(beginDate, DateTimeKind.Unspecified);
            endDate = DateTime.SpecifyKind(endDate, DateTimeKind.Unspecified);

            Security[] securities = Proxy.GetPriceData(symbol, beginDate, endDate);
            return securities;
        }

        public static Security GetSingleSecurity(string symbol, DateTime lastUpdated)
        {
            if (_haveInitialCall) Log.Info("AFTERINITIAL: GetSingleSecurity");
            // Asks for one symbol through GetSecurityList and returns null when that key is
            // absent; unlike GetSecurityList, lastUpdated is sent with its kind unchanged.
            Dictionary<string, Security> securities = Proxy.GetSecurityList(new List<string>() { symbol }, lastUpdated);
            if (securities.ContainsKey(symbol)) 
            {
                return securities[symbol];
            }
            return null;
        }

        public static Security[] GetPriceHistory(string symbol, DateTime beginDate, DateTime endDate)
        {
            if (_haveInitialCall) Log.Info("AFTERINITIAL: GetPriceHistory");
            return Proxy.GetPriceData(symbol, beginDate, endDate);
        }

        public static string[] GetProfiles()
        {
            if (_haveInitialCall) Log.Info("AFTERINITIAL: GetProfiles");
            // Uses a default profile range of IDs 1 to 100, the same range the parameterless
            // ResetProfile uses.
            return Proxy.GetProfiles(1, 100);
        }

        public static string[] GetProfiles(uint fromID, uint toID)
        {
            if (_haveInitialCall) Log.Info("AFTERINITIAL: GetProfiles");
            return Proxy.GetProfiles(fromID, toID);
        }

        public static void ResetProfile()
        {
            if (_haveInitialCall) Log.Info("AFTERINITIAL: ResetProfiles");
            Proxy.ResetProfile(1, 100);
        }

        public static void ResetProfile(uint fromID, uint toID)
        {
            if (_haveInitialCall) Log.Info("AFTERINITIAL: ResetProfile");
            Proxy.ResetProfile(fromID, toID);
        }


        public static void FlushLog()
        {
            Proxy.FlushLog();
        }

        public static OptionATMQuote GetATMQuote(string symbol, DateTime quoteDate)
        {
            if (_haveInitialCall) Log.Info("AFTERINITIAL: GetATMQuote");
            var result = Proxy.GetATMQuote(symbol);
            return result;
        }

        public static bool GetSymbolChanges(DateTime fromDate, DateTime toDate, out List<string> retiredSyms, out List<string> newSyms)
        {
            if (_haveInitialCall) Log.Info("AFTERINITIAL: GetSymbolChanges");
            var result = Proxy.GetSymbolChanges(fromDate, toDate, out retiredSyms, out newSyms);
            return result;
        }

        // private methods
        private static void Connect()
        {
            // Expects m_nStartAddress and m_nCurrentAddress to be set by the Proxy getter. A new
            // factory is built each time because ResetConnection may have closed the old one, and
            // a closed factory cannot create channels.
            Log.Info("AFTERINITIAL: Connect");
            m_channelFactory = new ChannelFactory<IOptionNavigatorService>(m_bindingTcp);
            DataContractSerializerOperationBehavior dcsBehavior;
            foreach (OperationDescription op in m_channelFactory.Endpoint.Contract.Operations)
            {
                dcsBehavior = op.Behaviors.Find<DataContractSerializerOperationBehavior>() as DataContractSerializerOperationBehavior;
                if (dcsBehavior != null)
                {
                    dcsBehavior.MaxItemsInObjectGraph = int.MaxValue;
                }
            }

            if (ServerAddresses.Count == 0)
            {
                throw new ArgumentException("ServerAddresses has not been set.  There is no list of servers for the connection.");
            }
            // LogonString must be set and non-empty; this ArgumentException, like the one above,
            // is not caught by the getter.
            if (LogonString.Length == 0)
            {
                throw new ArgumentException("LogonString is empty.  There must be a valid LogonString to connect to the Option Servers.");
            }

            // try all the addresses until one works
            for (int nTest = 0; nTest < ServerAddresses.Count; nTest++)
            {
                // Makes up to Count attempts starting at m_nCurrentAddress. The socket probe gives
                // up on a dead host within msr_CONNECT_TIMEOUT seconds, and a failed probe becomes
                // an EndpointNotFoundException so it takes the same path as a failed channel call.
                try
                {
                    if (!TestConnection(ServerAddresses[m_nCurrentAddress], msr_CONNECT_TIMEOUT))
                        throw new EndpointNotFoundException("Failed test to connect to server " + ServerAddresses[m_nCurrentAddress] + ".");

                    // Only host:port comes from the list; the service path is fixed.
                    EndpointAddress addr = new EndpointAddress("net.tcp://" + ServerAddresses[m_nCurrentAddress] + "/OptionNavigator/OptionNavigatorService");
                    Proxy = m_channelFactory.CreateChannel(addr);
                    (Proxy as ICommunicationObject).Faulted += new EventHandler(Proxy_Faulted);
                    Log.Info("----------------- ServerConnection.Login to IP " + addr.ToString());
                    // Reads Proxy through the getter, which returns the channel just set. A Login
                    // failing with EndpointNotFoundException moves on to the next address, while
                    // any other exception escapes with Proxy still set.
                    Proxy.Login(LogonString);
                    break;
                }
                catch (EndpointNotFoundException ex)
                {
                    ExceptionHelper.LogEndpointNotFound(ex);
                    // go on to the next address
                    m_nCurrentAddress = (m_nCurrentAddress = ++m_nCurrentAddress) % ServerAddresses.Count;
                    if (m_nCurrentAddress == m_nStartAddress)
                    {
                        // there must be an issue with networking so we should not retry
                        var newException = new Exception("Failed to connect to any of the Options Navigator servers.  Please report this problem to Contoso Technical Support at (555) 010-0100.", ex);
                        // This plain Exception is not an EndpointNotFoundException, so it passes
                        // through the getter's catch and the wrappers' retry loops carrying this
                        // Data flag.
                        newException.Data.Add("OptNav.DoNotCatch", true);
                        throw newException;
                    }
                }
            }
        }

        /// <summary>
        /// Probes host:port with a non-blocking TCP connect, polling every 200 ms until it connects
        /// or the timeout in seconds passes, e.g. 6 s gives up to 30 polls. A successful probe is
        /// shut down and disconnected before returning true.
        /// </summary>
        private static bool TestConnection(string server, int timeout)
        {
            string[] hostPort = server.Split(':');
            string host = hostPort[0];
            int port = Int32.Parse(hostPort[1]);
            bool result = false;

            System.Net.IPAddress ipAddress = System.Net.IPAddress.Parse(host);

            System.Net.Sockets.Socket socket = new System.Net.Sockets.Socket(ipAddress.AddressFamily, System.Net.Sockets.SocketType.Stream, System.Net.Sockets.ProtocolType.Tcp);

            int nInterval = 200; // milliseconds

            try
            {
                // Connect using a timeout
                socket.Blocking = false;
                // A non-blocking Connect normally throws because the connect is still in progress;
                // that and any other connect error are ignored, and the polling below decides the
                // result.
                socket.Connect(ipAddress, port);
            }
            catch (Exception)
            { }
            finally
            {
                // Sleeps before the first check even if the connect finished at once, so every
                // probe takes at least 200 ms.
                for (int i = 0; i < timeout * (1000 / nInterval); i++)
                {
                    System.Threading.Thread.Sleep(nInterval);
                    if (socket.Connected)
                        break;
                }
                if (socket.Connected)
                {
                    result = true;
                    socket.Shutdown(System.Net.Sockets.SocketShutdown.Both);
                    socket.Disconnect(false);
                }
            }
            return result;

        }

        /// <summary>
        /// Runs when the channel faults: aborting it and clearing Proxy makes the next Proxy read
        /// build a new connection. Removing a freshly created delegate works because delegates for
        /// the same static method compare equal.
        /// </summary>
        private static void Proxy_Faulted(object sender, EventArgs e)
        {
            if (Proxy != null)
            {
                // Unhook event handlers
                (Proxy as ICommunicationObject).Abort();
                (Proxy as ICommunicationObject).Faulted -= new EventHandler(Proxy_Faulted);
                Proxy = null;
            }
        }
    }
}
