/*
 * Drives manual tests against the option data aggregator singleton. goBBTestDriver picks a test
 * type and creates the stopwatch, Run subscribes to the aggregator's ready event and starts it,
 * and the ready handler starts timing and runs the chosen test. Most tests issue an asynchronous
 * request through the aggregator's metadata, data, quoting or trading interfaces and carry on in
 * callbacks, some chaining several requests such as descriptors, then series, then history or
 * subscription. Results go to the console or to files in a fixed log folder. The announcement and
 * bar tests wait on a wait handle, while the history test advances a shared symbol index.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using ValreNex.OptionNavigator.CoreResources;
using ValreNex.OptionNavigator.CoreResources.EventHelpers;
using ValreNex.Models.Bars;
using ValreNex.OptionNavigator.Models.DataProvider;
using ValreNex.Models.DataManager;
using ValreNex.Models.DataManager.Realtime;
using ValreNex.OptionNavigator.Models.MarketClasses;
using ValreNex.OptionNavigator.Models.MarketClasses.Options;
using ValreNex.OptionNavigator.Models.MarketInterfaces;
using Object = System.Object;
using System.Text;
using System.IO;

namespace ValreNex.OptionNavigator.Controllers.DataProvider
{
    /// <summary>
    /// Holds per-run state shared between the test methods and their callbacks; an instance runs
    /// the test type stored by the last goBBTestDriver call.
    /// </summary>
    public class BBTestDriver
    {
        /// <summary>
        /// Aggregator singleton, assigned in Run and cleared by Teardown; every test dereferences
        /// it, so tests only work between those two calls.
        /// </summary>
        private OptionDataAggregator svc;
        /// <summary>
        /// Created in goBBTestDriver and started when the provider reports ready; the timing tests
        /// reset and restart it so the elapsed values their callbacks print cover one request
        /// chain.
        /// </summary>
        private Stopwatch tim;
        /// <summary>
        /// Reset to zero by goBBTestDriver and incremented once per RequestChainTest call.
        /// </summary>
        private int count;

        /// <summary>
        /// Filled by LoadSampleChain from the chain file that svc_OptionChainReady writes.
        /// </summary>
        private SortedList<DateTime, OptionSeries> optionChain;

        /// <summary>
        /// _bbSymbols, _genSymbols and _fileNames are parallel lists read at the same _symbolIndex
        /// by the history test: the request symbol, the symbol written into the text output, and
        /// the output file name. The caller fills them, with the latter two at least as long as the
        /// first.
        /// </summary>
        public List<string> _bbSymbols { get; set; }
        public List<string> _genSymbols { get; set; }
        public List<string> _fileNames { get; set; }

        /// <summary>
        /// Countdown of announcement records still awaited; set to the symbol count before the
        /// request and reduced by each callback's record count, with zero meaning the batch is
        /// complete.
        /// </summary>
        int _totalCount;

        /// <summary>
        /// Created on the first announcement callback with a header row and kept across callbacks
        /// so all rows end up in one file.
        /// </summary>
        private StringBuilder announcementBuilder;

        /// <summary>
        /// Serializes announcement callbacks, which share announcementBuilder and _totalCount.
        /// </summary>
        private object _lockObj = new object();

        /// <summary>
        /// Chosen test, read by the ready handler.
        /// </summary>
        TestTypes testType;

        public BBTestDriver()
        {
            // Index starts at the first symbol for HistoryTest.
            _symbolIndex = 0;
            _bbSymbols = new List<string>();
            _genSymbols = new List<string>();

            _fileNames = new List<string>();
        }

        /// <summary>
        /// Resets the counter, creates the stopwatch and records the test type. With hookup false
        /// the caller must call Run later, and Run must not come first because the ready handler
        /// uses the stopwatch and test type set here.
        /// </summary>
        public void goBBTestDriver(IOptionDataSvc bbSvc, DataProviderConfig config, TestTypes inTestType, bool hookup)
        {
            count = 0;
            tim = new Stopwatch();
            testType = inTestType;
            if (hookup)
            {
                this.Run(bbSvc, config);
            }
        }
        public void Run(IOptionDataSvc bbSvc, DataProviderConfig config)
        {
            // Subscribes before Start so the handler is attached before the provider can report
            // ready.
            svc = OptionDataAggregator.Instance;
            svc.OptionDataProviderReady += new EventHandler(svc_OptionDataProviderReady);
            svc.Start(config, bbSvc);
        }

        /// <summary>
        /// Stops the timer, prints the elapsed time and serializes the received chain, writing the
        /// chain file only when serialization returns a non-empty byte array; LoadSampleChain reads
        /// that file back.
        /// </summary>
        private void svc_OptionChainReady(object sender, SingleEventArg<SortedList<DateTime,OptionSeries>> e)
        {
            tim.Stop();
            Console.WriteLine(string.Format("test took {0}", tim.Elapsed.ToString()));
            byte[] b = GenericSerializer.SerializeObject(e.ArgumentT);
            if (b != null && b.Length > 0)
            {
                File.WriteAllBytes("c:\\log\\chain.dat", b);
            }
        }

        private void svc_OptionDataProviderReady(object sender, EventArgs e)
        {
            // The timer starts before dispatch, so elapsed times printed by the tests include the
            // request time.
            tim.Start();
           
            switch (testType)
            {
                // Test types without a case return at once with the timer still running.
                default:
                    return;
                case TestTypes.BlobTest:
                    BlobTest();
                    break;
                case TestTypes.GetFillsTest:
                    GetFillsTest();
                    break;
                case TestTypes.AddOrderTest:
                    AddOrderTest();
                    break;
                case TestTypes.AddAccountTest:
                    AddAccountTest();
                    break;
                case TestTypes.TradingDbTest:
                    TradingDbTest();
                    break;
                case TestTypes.RetreiveChainRequest:
                    RequestChainTest();
                    break;
                case TestTypes.SubscribeTest:
                    SubscribeTest();
                    break;
                case TestTypes.LoadChainTest:
                    LoadSampleChain();
                    break;
                case TestTypes.DataStructCompare:
                    CompareDataStructs();
                    break;
                case TestTypes.HistoryTest:
                    HistoryTest();
                    break;
                case TestTypes.TimeMachineTest:
                    TimeMachineTest();
                    break;
                case TestTypes.FutureTests:
                    DoFutureTests();
                    break;
                case TestTypes.GetSymbolsTest:
                    GetSymbolsTest();
                    break;

                case TestTypes.GetAnnouncementTest:
                    GetAnnouncementTest();
                    break;
                    
            }
        }
          /// <summary>
          /// Requests announcement and dividend data for every symbol in the symbol list file and
          /// blocks until all records arrive or the wait times out. The callback may run several
          /// times: each call appends rows and subtracts its record count from _totalCount, and the
          /// call that brings it to zero writes the announcement file and releases the wait.
          /// </summary>
          public void GetAnnouncementTest()
        {
              Action<object, List<AnnouncementRecord>> completeRoutine = new Action<object, List<AnnouncementRecord>>((state, announcementRecords) =>
                {
                    // Any exception in the callback is caught and dropped, so the handle is then
                    // not set and the caller waits until the timeout throws.
                    try
                    {
                        lock (_lockObj)
                        {
                            // The state list carries the wait handle at index 0; the symbol count
                            // at index 1 is not read here.
                            List<object> inObj = (List<object>)state;
                            EventWaitHandle waitHandle = (EventWaitHandle)inObj[0];
                           
                            // divInfo2 collects one raw row per dividend record of every type;
                            // divInfo collects only derived rows for cash and income dividends.
                            StringBuilder divInfo2 = new StringBuilder();

                            if (announcementBuilder == null)
                            {
                                announcementBuilder = new StringBuilder();
                                announcementBuilder.Append("Symbol\tExpectedReportDate\tAnnouncementDate\tLatestQuarterlyAnnouncementDate\tGICSIndustryGroup\tGICSSubIndustry\tEBIT\r\n");
                            }
                            StringBuilder divInfo = new StringBuilder();
                            foreach (AnnouncementRecord ar in announcementRecords)
                            {
                                // Split() with no arguments splits on whitespace, so "AAPL US
                                // Equity" yields "AAPL" as the short symbol.
                                string[] symarray = ar.Symbol.Split();
                                string symbol = symarray[0].Trim();

                                // Rows are written only when the expected and announcement date
                                // lists have equal length; the other per-row lists are indexed by
                                // the same i and must be at least that long.
                                if (ar.ExpectedReportDateList.Count == ar.AnnouncementDateList.Count)
                                {
                                    for(int i = 0; i < ar.ExpectedReportDateList.Count; i++)
                                    {
                                        announcementBuilder.Append(string.Format("{0}\t{1}\t{2}\t{3}\t{4}\t{5}\t{6}\r\n",
                                            symbol,
                                            ar.ExpectedReportDateList[i],
                                            ar.AnnouncementDateList[i],
                                            ar.LatestAnnouncementDateQuarterly[i],
                                            ar.GICSIndustryGroup[i],
                                            ar.GICSSubIndustry[i],
                                            ar.EBIT[i]));
                                    }
                                }
                                // Walks the dividend records from last to first, so output is in
                                // reverse list order.
                                for(int i = ar.DividendRecords.Count - 1; i >= 0; i--)
                                {
                                    divInfo2.Append(string.Format("{5}\t{0}\t{1}\t{2}\t{3}\t{4}\r\n",
                                        ar.DividendRecords[i].DividentType,
                                        ar.DividendRecords[i].ExDate.ToString("yyyyMMdd"),
                                        ar.DividendRecords[i].DividendAmount,
                                        ar.DividendRecords[i].DividendAmountStr,
                                        ar.DividendRecords[i].Frequency,
                                        ar.Symbol));

                                    // Only these two dividend types produce DIV_CASH, DIV_DIST and
                                    // DIV_ANNRATE rows, each giving the amount and its value
                                    // truncated to long.
                                    if (ar.DividendRecords[i].DividentType.Equals("Regular Cash") || ar.DividendRecords[i].DividentType.Equals("Income"))
                                    {
                                        divInfo.Append(string.Format("{0}\tDIV_CASH\t{1}\t{2}\t{3}\t{4}\r\n",
                                            symbol,
                                            ar.DividendRecords[i].ExDate.ToString("yyyyMMdd"),
                                            ar.DividendRecords[i].PayableDate.ToString("yyyyMMdd"),
                                            ar.DividendRecords[i].DividendAmount,
                                            (long)ar.DividendRecords[i].DividendAmount));
                                        divInfo.Append(string.Format("{0}\tDIV_DIST\t{1}\t{2}\t{3}\t{4}\r\n",
                                            symbol,
                                            ar.DividendRecords[i].ExDate.ToString("yyyyMMdd"),
                                            ar.DividendRecords[i].PayableDate.ToString("yyyyMMdd"),
                                            ar.DividendRecords[i].DividendAmount,
                                            (long)ar.DividendRecords[i].DividendAmount));

                                        // The annual rate defaults to four payments, and Monthly
                                        // uses twelve. For example, a Monthly amount of 0.5 gives
                                        // 6.0 (truncated 6), while a Quarter amount of 0.5 gives
                                        // 2.0; any other frequency also uses four.
                                        double yr = ar.DividendRecords[i].DividendAmount* 4.0;
                                        if (ar.DividendRecords[i].Frequency.Equals("Quarter"))
                                        {
                                            yr = ar.DividendRecords[i].DividendAmount * 4.0;
                                        }
                                        else if (ar.DividendRecords[i].Frequency.Equals("Monthly"))
                                        {
                                            yr = ar.DividendRecords[i].DividendAmount * 12.0;
                                        }

                                        divInfo.Append(string.Format("{0}\tDIV_ANNRATE\t{1}\t{2}\t{3}\t{4}\r\n",
                                            symbol,
                                            ar.DividendRecords[i].ExDate.ToString("yyyyMMdd"),
                                            ar.DividendRecords[i].PayableDate.ToString("yyyyMMdd"),
                                            yr,
                                            (long)yr));
                                    }
                                    
                                }                              
                            }
                            // Both dividend files are appended to rather than overwritten, and
                            // only when this callback produced at least one cash or income row.
                            if (divInfo.Length > 0)
                            {
                                File.AppendAllText(@"c:\log\dividendinfo.txt",divInfo.ToString());
                                File.AppendAllText(@"c:\log\rawdivinfo.txt", divInfo2.ToString());
                            }

                            // Example: with 30 symbols _totalCount starts at 30; callbacks
                            // carrying 10 and then 20 records bring it to 20 and then 0, and only
                            // the second one writes the file and sets the handle.
                            _totalCount -= announcementRecords.Count;
                            if (_totalCount == 0)
                            {
                                if (announcementBuilder.Length > 0)
                                {
                                    File.WriteAllText(@"c:\log\announcements.txt", announcementBuilder.ToString());
                                }

                                // Releases the WaitOne in the calling method.
                                waitHandle.Set();
                            }
                           
                        }
                    }
                    catch (Exception)
                    {
                    }
                    

                });
            List<string> symList = new List<string>();
            string[] symbols = File.ReadAllLines(@"c:\log\dowlist.dat");
            foreach(string s in symbols)
            {
                // Lines containing an underscore are skipped; every other line gets " US Equity"
                // appended to form the request symbol.
                if (!s.Contains("_"))
                {
                    symList.Add(string.Format("{0} US Equity", s));
                }
            }
            // Set before the request so callbacks count down from the full symbol count.
            _totalCount = symList.Count;

            EventWaitHandle handle = new EventWaitHandle(false, EventResetMode.AutoReset);

            var requestState = new List<object> { handle, symList.Count };
            svc.OptionMetaDataInterface.GetAnnouncementDates(symList, requestState, completeRoutine);

            // WaitOne takes milliseconds; on timeout an exception is thrown.
            if (!handle.WaitOne(5000000))
            {
                throw new Exception("Timeout updating price.  At ");
            }
        }

          /// <summary>
          /// Requests all symbols without a callback.
          /// </summary>
          public void GetSymbolsTest()
          {
              svc.OptionMetaDataInterface.GetAllSymbols();
          }

        /// <summary>
        /// Counts the call, then starts the same descriptor, series and history chain as
        /// TimeMachineTest for a fixed symbol and today's date.
        /// </summary>
        public void RequestChainTest()
        {
            count++;


            svc.OptionMetaDataInterface.GetOptionSeriesDescriptors("CLF3 Comdty", DateTime.Now, new object(), OnOptionDescriptorsAvailable1);
        }

        /// <summary>
        /// Builds an account from fixed values and adds it through the trading interface.
        /// </summary>
        public void AddAccountTest()
        {
            ITrading tradingInterface;
            Account a = new Account("1234", "SampleTest", 29, 100000, AccountType.Real, AccountStatus.Active, FillMatchMode.Anonymous);

            tradingInterface = svc.TradingInterface;
            tradingInterface.AddAccount(a);
        }
          
        public void AddOrderTest()
        {
        }
        /// <summary>
        /// Requests bars for one symbol with a fixed count and the Year period, runs each returned
        /// bar set through Indicators.TNConsensus into one shared GaDoubles, and blocks up to 50000
        /// ms for the callback.
        /// </summary>
        public void BlobTest()
        {
            Action<object, GetHistoryArgs> istory = (state, args) =>
            {
                try
                {
                    // A request error is rethrown into the local catch, which swallows it, so the
                    // handle stays unset and the caller times out.
                    if (args.Error != null)
                        throw args.Error;

                    var inObj = state as List<object>;
                    var re = inObj[0] as EventWaitHandle;
                   
                    GaDoubles probs = new GaDoubles();

                    foreach (var bars in args.BarsList)
                    {
                        // probs is passed by ref, so every bar set adds into the same instance.
                        Indicators.TNConsensus(ref probs, bars, false);
                    }
                    re.Set();
                }
                catch (Exception)
                {
                }
            };
            var symbolList = new List<string> { "AAPL US Equity" };
          
            EventWaitHandle handle = new EventWaitHandle(false, EventResetMode.AutoReset);

            var requestState = new List<object> { handle };
            
            OptionDataAggregator.Instance.OptionDataService.RequestBars(symbolList, 33, BarPeriodType.Year, requestState, istory);

            if (!handle.WaitOne(50000))
            {
                throw new Exception("Timeout updating price.  At ");
            }
        }
    
        /// <summary>
        /// Fetches orders for the fixed account; OrdersGotten then amends the first one.
        /// </summary>
        public void GetFillsTest()
        {
            ITrading tradingInterface;

            tradingInterface = svc.TradingInterface;
            tradingInterface.GetOrders("1234", new SingleEventArgHandler<List<OrderNew>>(OrdersGotten));
        }

        private void FillsGotten(object sender, SingleEventArg<List<FillNew>> e)
        {

        }

        /// <summary>
        /// Takes the first returned order, so an empty list throws. It sets that order's limit
        /// price to 1 and sends an amend for its spread with the fixed account and second
        /// identifier.
        /// </summary>
        private void OrdersGotten(object sender, SingleEventArg<List<OrderNew>> e)
        {
            OrderNew fn = e.ArgumentT[0];
            ITrading tradingInterface;

            tradingInterface = svc.TradingInterface;
            fn.LimitPrice = 1m;
            tradingInterface.AmendSpreadOrder("1234", "29", fn.SpreadID, fn.SpreadName,fn);
        }
        
        public void TradingDbTest()
        {
            ITrading tradingInterface;

            tradingInterface = svc.TradingInterface;
            // The cast gives null the Broker type for the call.
            tradingInterface.GetAccounts((Broker)null);
        }

        /// <summary>
        /// Loads two saved Security lists in turn into the same variable, the second replacing the
        /// first.
        /// </summary>
        private void CompareDataStructs()
        {
         byte[] b = System.IO.File.ReadAllBytes("c:\\log\\AAPL_tn.dat");
         var l = GenericSerializer.DeserializeObject<List<Security>>(b); 

         b = System.IO.File.ReadAllBytes("c:\\log\\AAPL_bb.dat");
         l = GenericSerializer.DeserializeObject<List<Security>>(b); 
        }

        /// <summary>
        /// Uses the family name of the second descriptor, so the list needs at least two entries.
        /// </summary>
        private void OptionSeriesDescriptorsAvail(List<OptionSeriesDescriptor> theList, Security underlying)
        {
            svc.OptionMetaDataInterface.GetOptionSeries(theList[1].FamilyName, theList, null, OptionSeriesAvail);
        }

        /// <summary>
        /// Gathers the call and put symbols of the first returned series and subscribes them,
        /// passing an empty second list; nothing happens when Series is null.
        /// </summary>
        private void OptionSeriesAvail(Object state, GetOptionSeriesArgs args)
        {
            if (args.Series != null)
            {
                List<string> symbolList = new List<string>();
                List<string> otherSymbols = new List<string>();

                foreach (CallPutQuote cpq in args.Series[0].CallPutQuotes)
                {
                    symbolList.Add(cpq.Call.Symbol);
                    symbolList.Add(cpq.Put.Symbol);
                }
                svc.OptionMetaDataInterface.SymbolSubscription(symbolList, otherSymbols);
            }
        }

        /// <summary>
        /// Stops and releases the aggregator; a second call does nothing because svc is then null.
        /// </summary>
        public void Teardown()
        {
            if(svc != null)
            {
                svc.Stop();
                svc = null;
            }
        }

        /// <summary>
        /// Starts a quote, descriptor and series chain for one symbol: OnInitialQuoteAvailable,
        /// then OnOptionDescriptorsAvailable, then OnOptionSeriesAvailable.
        /// </summary>
        public void SubscribeTest()
        {
            string symbol = "AAPL US Equity";

            var undSecurity = svc.OptionMetaDataInterface.GetUnderlying(symbol);

            svc.QuotingInterface.SubscribeSymbol(undSecurity.Symbol, null, OnInitialQuoteAvailable);
        }

        /// <summary>
        /// Position in the parallel symbol lists, advanced only by HistoryHere.
        /// </summary>
        int _symbolIndex;

        /// <summary>
        /// Requests one day of history for the current symbol; HistoryHere then works through the
        /// rest one request at a time. Nothing is requested once the index is past the end of the
        /// list.
        /// </summary>
        public void HistoryTest()
        {
            if (_symbolIndex < _bbSymbols.Count)
            {
                var symbolList = new List<string>();
                symbolList.Add(_bbSymbols[_symbolIndex]);
          
                DateTime et = DateTime.Now;
                DateTime st = et.AddDays(-3);
                st = DateTime.Now.AddDays(-1.0);
                svc.OptionDataService.GetHistory2(symbolList, st, et, null, HistoryHere);
            }
        }

        /// <summary>
        /// Converts the tick files now in the log folder under the current symbol's output name,
        /// then advances the index and requests the next symbol, so symbols are processed strictly
        /// in sequence.
        /// </summary>
        public void HistoryHere(object sender, GetHistoryArgs historyArgs)
        {
            ConvertToAsciiTicks(_genSymbols[_symbolIndex], _fileNames[_symbolIndex]);
            _symbolIndex++;
            if (_symbolIndex < _bbSymbols.Count)
            {
                var symbolList = new List<string>();
                symbolList.Add(_bbSymbols[_symbolIndex]);


                DateTime et = DateTime.Now;
                DateTime st = et.AddDays(-1);
                svc.OptionDataService.GetHistory2(symbolList, st, et, null, HistoryHere);
            }
        }
        /// <summary>
        /// Turns every .dat tick file in the log folder into one text file named by file, deleting
        /// each source file after it is read. A line holding the symbol and a yyyyMMdd date is
        /// written whenever the day changes, followed by one line per tick.
        /// </summary>
        public void ConvertToAsciiTicks(string symbol, string file)
        {
            StringBuilder sb;
            DateTime day = DateTime.MinValue;

            sb = new StringBuilder();
            bool foundSomething = false;

            foreach (string datFile in Directory.EnumerateFiles(@"c:\log\", @"*.dat"))
            {
                foundSomething = true;
                Console.WriteLine("Processing " + datFile);
                var b = File.ReadAllBytes(datFile);

                var xt = GenericSerializer.DeserializeObject<List<xTick>>(b);

                for (int i = 0; i < xt.Count; i++)
                {
                    int t = xt[i].time.Day;
                    // Compares only the day-of-month with that of the last header written.
                    if (!t.Equals(day.Day))
                    {
                        day = xt[i].time;
                        sb.Append(string.Format("{0} {1}{2}{3}\r\n", symbol, day.Year.ToString("0000"), day.Month.ToString("00"), day.Day.ToString("00")));
                    }

                    // Example: a tick at 09:30:05 with value 101.5 and size 200 becomes "0930::05
                    // 101.5 200 0".
                    sb.Append(string.Format("{0}{1}::{2} {3} {4} 0\r\n", xt[i].time.Hour.ToString("00"), xt[i].time.Minute.ToString("00"), xt[i].time.Second.ToString("00"), xt[i].value, xt[i].size));
                }
                // Deletes the source file so a later call does not process it again.
                File.Delete(datFile);
            }
           
            // Writes the output only if at least one .dat file was found, overwriting any existing
            // file.
            if (foundSomething)
            {
                string fileName = string.Format(@"c:\log\{0}", file);
                File.WriteAllText(fileName, sb.ToString());
            }
        }

        /// <summary>
        /// Restarts the timer and requests descriptors as of 365 days ago; the chain continues in
        /// OnOptionDescriptorsAvailable1 and OnOptionSeriesAvailable1.
        /// </summary>
        public void TimeMachineTest()
        {
            DateTime expDate = DateTime.Now.AddDays(-365);
            tim.Reset();
            tim.Start();
            svc.OptionMetaDataInterface.GetOptionSeriesDescriptors("AAPL US Equity", expDate, null, OnOptionDescriptorsAvailable1);
        }

        public void DoFutureTests()
        {
                 svc.OptionMetaDataInterface.GetAllSymbols();
        }

        /// <summary>
        /// Copies the last realtime price onto the underlying, restarts the timer and requests
        /// descriptors for the quoted symbol; each step uses the first key of the quote dictionary.
        /// </summary>
        private void OnInitialQuoteAvailable(object state, SingleEventArg<InitialQuoteArgs> e)
        {
            PricesRT rtPrice = svc.QuotingInterface.GetRealtimePrice(e.ArgumentT.Quote.Keys.First());
            Security undSecurity = svc.OptionMetaDataInterface.GetUnderlying(e.ArgumentT.Quote.Keys.First());
            undSecurity.Price.Last = rtPrice.Last;

            tim.Reset();
            tim.Start();

            svc.OptionMetaDataInterface.GetOptionSeriesDescriptors(e.ArgumentT.Quote.Keys.First(), DateTime.Now, null, OnOptionDescriptorsAvailable);
        }

        /// <summary>
        /// Requests series for the first underlying with all returned descriptors, passing the
        /// state through.
        /// </summary>
        private void OnOptionDescriptorsAvailable(Object state, GetOptionSeriesDescriptorArgs args)
        {
            svc.OptionMetaDataInterface.GetOptionSeries(args.Underlyings[0].Symbol, args.Descriptors, state, OnOptionSeriesAvailable);
        }

        private void OnOptionDescriptorsAvailable1(Object state, GetOptionSeriesDescriptorArgs args)
        {
            svc.OptionMetaDataInterface.GetOptionSeries(args.Underlyings[0].Symbol, args.Descriptors, state, OnOptionSeriesAvailable1);
            
        }

        /// <summary>
        /// Ends the SubscribeTest chain by printing the time since the timer restart.
        /// </summary>
        private void OnOptionSeriesAvailable(Object state, GetOptionSeriesArgs args)
        {
            Console.WriteLine(string.Format("elapsed:{0}", tim.Elapsed));
        }

        /// <summary>
        /// Prints the elapsed time and each descriptor's expiration, then requests history for the
        /// call and put symbols of the second series on the date a year back. The counters are set
        /// after the request is issued.
        /// </summary>
        private void OnOptionSeriesAvailable1(Object state, GetOptionSeriesArgs args)
        {
            Console.WriteLine(string.Format("elapsed:{0}", tim.Elapsed));
              DateTime expDate = DateTime.Now.AddDays(-365);
              List<string> chainList = new List<string>();

              foreach(OptionSeriesDescriptor d in args.Descriptors)
              {
                
                 Console.WriteLine(string.Format("Date={0}", d.Expiration));
              }

              if (args.Series.Count > 1)
              {
                  // Reads the second series, so a result with fewer than two series is skipped.
                  foreach (CallPutQuote cp in args.Series[1].CallPutQuotes)
                  {
                      chainList.Add(cp.Call.Symbol);
                      chainList.Add(cp.Put.Symbol);
                  }
              }
              if (chainList.Count > 0)
              {
                // An extra entry is appended, so theMax counts it along with the option symbols.
                chainList.Add("ASDF");
                  svc.OptionDataService.GetHistory2(chainList, expDate,  expDate, null, OnChainQuotes);
                  theMax = chainList.Count;
                  theCounter = 0;
              }
        }

        private int theCounter;
        private int theMax;

        /// <summary>
        /// Counts each history callback and checks whether the first bar set belongs to the
        /// appended entry; the results are not used further.
        /// </summary>
        private void OnChainQuotes(Object state, GetHistoryArgs args)
        {
            theCounter++;

            int t1 = theCounter;
            int t2 = theMax;

            string s = args.BarsList[0].MarketInfo.Symbol;

            bool dd = s.Equals("ASDF");
        }

        /// <summary>
        /// Prints each streamed bid, ask or trade.
        /// </summary>
        private void svc_DataStreamed(object sender, SingleEventArg<BidAskTrade> e)
        {
            Console.WriteLine(e.ArgumentT.ToString());
        }

        /// <summary>
        /// Reads the chain file written by svc_OptionChainReady back into optionChain.
        /// </summary>
        public void LoadSampleChain()
        {
            byte[] c = System.IO.File.ReadAllBytes("c:\\log\\chain.dat");
            this.optionChain = GenericSerializer.DeserializeObject<SortedList<DateTime, OptionSeries>>(c);  
        }
    }
}
