/*
 * Tests the data service and OptionDataAggregator against an OptionNavigatorService object set as
 * the server proxy, and supplies setup that other test classes reuse. NewService points the
 * process-wide ServerConnection.Proxy at a service over market.txt from the output folder and
 * builds a TradeNavigatorSvc on the given data folder. NewFolder makes a fresh temp folder, and
 * StartAggregator combines both, then blocks until the singleton aggregator reports ready. Tests
 * reach chains, quotes, spread symbols, scans, host messages and stored key values through the
 * aggregator's interfaces or the service. DebugOutputFake captures debug commands and output
 * lines, and ChannelFake records posted messages and injects received ones.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using OptionsNavigator.Tests.Helpers;
using OptionsServer;
using ValreNex.Models.DataManager.Realtime;
using ValreNex.OptionNavigator.Controllers.DataProvider;
using ValreNex.OptionNavigator.Controllers.TradeNavigator;
using ValreNex.OptionNavigator.CoreResources;
using ValreNex.OptionNavigator.CoreResources.EventHelpers;
using ValreNex.OptionNavigator.Models.DataProvider;
using ValreNex.OptionNavigator.Models.MarketClasses;
using ValreNex.OptionNavigator.Models.MarketInterfaces;
using ValreNex.OptionNavigator.Server.Common;
using Xunit;

namespace OptionsNavigator.Tests.DataService
{
    /// <summary>The data service over the Options Server stand-in.</summary>
    public class DataServiceTests
    {
        /// <summary>
        /// Proxy is static, so each call redirects server traffic to a fresh service over the same
        /// market file. Only DataFolder varies between calls, which lets two services on one folder
        /// share stored state.
        /// </summary>
        public static TradeNavigatorSvc NewService(string folder)
        {
            ServerConnection.Proxy = new OptionNavigatorService(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "market.txt"));
            return new TradeNavigatorSvc(new List<string>(), "12345,0", null, null, 100) { DataFolder = folder };
        }

        public static string NewFolder()
        {
            // A GUID in "N" format gives each call its own folder name, so services built on
            // different folders share no data files.
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>
        /// Starts the aggregator on a new service and waits for it to report ready.
        /// </summary>
        public static TradeNavigatorSvc StartAggregator(IDebugOutput debugOutput = null)
        {
            // The ready handler is attached before Start so a ready raised during Start is not
            // missed. It is detached afterwards so later starts of the same singleton do not touch
            // this event. DebugOutput is also set before Start, and the tests below call the
            // commands it collects.
            TradeNavigatorSvc service = NewService(NewFolder());
            OptionDataAggregator aggregator = OptionDataAggregator.Instance;
            var ready = new ManualResetEvent(false);
            EventHandler onReady = (s, e) => ready.Set();
            aggregator.OptionDataProviderReady += onReady;
            aggregator.DebugOutput = debugOutput;
            aggregator.Start(new DataProviderConfig { UpdateFrequenceMS = 50 }, service);
            // Fails the calling test if the aggregator is not ready within 10 seconds.
            Assert.True(ready.WaitOne(10000));
            aggregator.OptionDataProviderReady -= onReady;
            return service;
        }

        [Fact]
        public void StartedAggregatorGivesChainsOfTheServer()
        {
            StartAggregator();
            IOptionMetaData metaData = OptionDataAggregator.Instance.OptionMetaDataInterface;
            GetOptionSeriesDescriptorArgs descriptors = null;
            GetOptionSeriesArgs series = null;
            var done = new ManualResetEvent(false);

            // The series request needs the descriptors, so the calls run one after the other and
            // the same event is reset between waits. XYZ must give five descriptors. The first
            // series must match the first descriptor's expiration and have a two-sided quote at
            // the 100 strike, with bid above zero and ask above bid.
            metaData.GetOptionSeriesDescriptors("XYZ", DateTime.Today, null, (state, e) => { descriptors = e; done.Set(); });
            Assert.True(done.WaitOne(10000));
            done.Reset();
            metaData.GetOptionSeries("XYZ", descriptors.Descriptors.Take(1).ToList(), null, (state, e) => { series = e; done.Set(); });
            Assert.True(done.WaitOne(10000));

            Assert.Equal("XYZ", descriptors.Underlyings[0].Symbol);
            Assert.Equal(5, descriptors.Descriptors.Count);
            OptionSeries first = Assert.Single(series.Series);
            Assert.Equal(descriptors.Descriptors[0].Expiration, first.Expiration);
            CallPutQuote atTheMoney = first.CallPutQuotes[first.IndexOfATM];
            Assert.Equal(100m, atTheMoney.StrikePrice);
            Assert.True(atTheMoney.Call.Bid > 0 && atTheMoney.Call.Ask > atTheMoney.Call.Bid);
        }

        [Fact]
        public void SubscribedQuoteComesOnceAndQuoteDumpShowsIt()
        {
            var debug = new DebugOutputFake();
            StartAggregator(debug);
            int firstQuotes = 0;
            var first = new ManualResetEvent(false);
            // The count is kept with Interlocked because the callback runs off the test thread.
            // The extra 500 ms sleep spans ten 50 ms update periods, giving repeat deliveries time
            // to appear, yet the count must stay at 1.
            OptionDataAggregator.Instance.QuotingInterface.SubscribeSymbol("ABC", null, (state, e) => { Interlocked.Increment(ref firstQuotes); first.Set(); });

            Assert.True(first.WaitOne(10000));
            Thread.Sleep(500);
            Assert.Equal(1, firstQuotes);
            Assert.True(OptionDataAggregator.Instance.QuotingInterface.GetRealtimePrice("ABC").Last > 40);

            // Running the registered QuoteDump command must write exactly one line, and it must
            // start with ABC's bid.
            debug.Commands["QuoteDump"]("QuoteDump");
            Assert.StartsWith("ABC bid ", debug.Output.Single());
        }

        [Fact]
        public void SpreadCreatedTwiceLeavesTheQuotesAfterTwoRemoves()
        {
            var debug = new DebugOutputFake();
            StartAggregator(debug);
            IRTQuotes quoting = OptionDataAggregator.Instance.QuotingInterface;
            // Spread symbols are reference counted. Two creates and one remove leave refCount=1 in
            // the first SubscriptionList dump. The second remove brings the count to zero, so the
            // second dump no longer lists the symbol.
            var legs = new List<SpreadInfo> { new SpreadInfo { Symbol = "ABC", Quantity = 1 }, new SpreadInfo { Symbol = "XYZ", Quantity = -1 } };

            quoting.CreateSpreadSymbol("ABC-XYZ", legs, null, null);
            quoting.CreateSpreadSymbol("ABC-XYZ", legs, null, null);
            quoting.RemoveSpreadSymbol("ABC-XYZ", legs);
            debug.Commands["SubscriptionList"]("SubscriptionList");
            quoting.RemoveSpreadSymbol("ABC-XYZ", legs);
            debug.Commands["SubscriptionList"]("SubscriptionList");

            Assert.Contains("'ABC-XYZ' refCount=1", debug.Output[0]);
            Assert.DoesNotContain("'ABC-XYZ'", debug.Output[1]);
        }

        [Fact]
        public void StopAfterStartReturnsAndTellsTheHost()
        {
            TradeNavigatorSvc service = StartAggregator();
            var channel = new ChannelFake();
            service.Channel = channel;

            // Stop must return, turn the service's streaming off, and post exactly one message to
            // the host: AppUnloaded.
            OptionDataAggregator.Instance.Stop();

            Assert.False(service.StreamingOn);
            Assert.Equal(TradeNavMessages.AppUnloaded, channel.Posted.Single().Key);
        }

        [Fact]
        public void ScanOfAGroupFindsVerticalsOfItsSymbolsThatPassTheFilter()
        {
            TradeNavigatorSvc service = StartAggregator();
            // The group list is copied into the service's data folder for GroupId OPTNG. The scan
            // asks for bought call debit spreads with a width of 5, keeping options whose ask is
            // at most 3.
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "GroupNames.txt"), Path.Combine(service.DataFolder, "GroupNames.txt"));
            var scan = new Scan("verticals") { GroupId = "OPTNG", MaxResults = 50 };
            scan.Strategy.SpreadType = SpreadType.CallDebitSpread;
            scan.Strategy.OptionType = OptionType.Call;
            scan.Strategy.Direction = Direction.Buy;
            scan.Strategy.MidWidth = 5;
            scan.Filters.Add(new Filter(FilterType.OptionAsk, decimal.MinValue, 3m));
            List<ScanResultItem> items = null;
            var done = new ManualResetEvent(false);

            OptionDataAggregator.Instance.OptionScannerInterface.ScanAsync(scan, (results, errors) => { items = results; done.Set(); });

            Assert.True(done.WaitOne(20000));
            Assert.NotEmpty(items);
            // Every result must be a two-leg vertical on one of the group's symbols, such as
            // 100/105 on XYZ, with leg 1's strike 5 above leg 0's and both legs asking at most 3.
            Assert.All(items, item =>
            {
                Assert.Contains(item.Spread.Symbol, new[] { "XYZ", "ABC", "QRS" });
                Assert.Equal(2, item.Spread.LegCount);
                Assert.Equal(5m, item.Spread.GetLegOption(1).StrikePrice - item.Spread.GetLegOption(0).StrikePrice);
                Assert.True(item.Spread.GetLeg(0).Security.Ask <= 3m && item.Spread.GetLeg(1).Security.Ask <= 3m);
            });
        }

        [Fact]
        public void ScanRenamedOntoATakenNameKeepsItsFileAndLeavesTheOther()
        {
            // The scanner's folder as ScannerControl makes it and the rows name their files.
            string folder = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\ValreNex\\OptionsNavigator\\Scans\\";
            Directory.CreateDirectory(Path.GetDirectoryName(folder + "x"));
            // Three fresh names keep these files apart from other scans in the shared folder, and
            // finally deletes all three whatever the outcome.
            string[] names = { Guid.NewGuid().ToString("N"), Guid.NewGuid().ToString("N"), Guid.NewGuid().ToString("N") };
            var mine = new ValreNex.OptionNavigator.Views.Scanner.ViewModels.ScannerBrowserRow(new Scan(names[0]));
            var other = new ValreNex.OptionNavigator.Views.Scanner.ViewModels.ScannerBrowserRow(new Scan(names[1]));
            try
            {
                Assert.True(mine.Save() && other.Save());

                // A rename onto names[1], which the other row already saved, must make Save fail
                // and leave names[0].xml in place. A rename to the free names[2] then succeeds and
                // moves the file: names[0].xml is gone, while names[1].xml and names[2].xml both
                // exist.
                mine.Scan.Name = names[1];
                Assert.False(mine.Save());
                Assert.True(File.Exists(folder + names[0] + ".xml"));

                mine.Scan.Name = names[2];
                Assert.True(mine.Save());
                Assert.False(File.Exists(folder + names[0] + ".xml"));
                Assert.True(File.Exists(folder + names[1] + ".xml"));
                Assert.True(File.Exists(folder + names[2] + ".xml"));
            }
            finally
            {
                Array.ForEach(names, name => File.Delete(folder + name + ".xml"));
            }
        }

        [Fact]
        public void ScanFileThatDoesNotReadIsLeftOutOfTheBrowser()
        {
            // The folder that the browser reads, as it names it.
            string folder = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\ValreNex\\OptionsNavigator\\Scans";
            // A truncated XML file is written into the browser's folder, and ScannerBrowser_VM is
            // reached by reflection. After Load, Rows must be non-empty and every row must hold a
            // Scan, so the unreadable file gives no row.
            string file = Path.Combine(Directory.CreateDirectory(folder).FullName, Guid.NewGuid().ToString("N") + ".xml");
            File.WriteAllText(file, "<Scan><Name>");
            Type browserType = typeof(ValreNex.OptionNavigator.Views.Scanner.ViewModels.ScannerBrowserRow).Assembly.GetType("ValreNex.OptionNavigator.Views.Scanner.ViewModels.ScannerBrowser_VM");
            object browser = Activator.CreateInstance(browserType);
            try
            {
                browserType.GetMethod("Load").Invoke(browser, null);

                var rows = (ICollection<ValreNex.OptionNavigator.Views.Scanner.ViewModels.ScannerBrowserRow>)browserType.GetProperty("Rows").GetValue(browser);
                Assert.NotEmpty(rows);
                Assert.All(rows, row => Assert.NotNull(row.Scan));
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void RequestChainFromTheHostIsAnsweredByChainBuilt()
        {
            // No aggregator is started here. The handler answers RequestChain at once with
            // ChainBuilt, so one received RequestChain for XYZ must reach the event with that
            // symbol and produce exactly one ChainBuilt post carrying it.
            TradeNavigatorSvc service = NewService(NewFolder());
            var channel = new ChannelFake();
            service.Channel = channel;
            string requested = null;
            service.RequestChain += (s, e) => { requested = e.UnderlyingSymbol; service.ChainBuilt(e.UnderlyingSymbol); };

            channel.Receive(TradeNavMessages.RequestChain, "XYZ");

            Assert.Equal("XYZ", requested);
            Assert.Equal(new KeyValuePair<int, string>(TradeNavMessages.ChainBuilt, "XYZ"), channel.Posted.Single());
        }

        [Fact]
        public void KeyValueSurvivesANewServiceOverTheSameFolder()
        {
            string folder = NewFolder();
            // A value containing a comma and a newline must come back unchanged from a second
            // service on the same folder. A key never set reads as an empty string rather than
            // null.
            NewService(folder).SetKeyValue("Chain.VisibleColumns", "Bid,Ask\nLast");

            TradeNavigatorSvc again = NewService(folder);

            Assert.Equal("Bid,Ask\nLast", again.GetKeyValue("Chain.VisibleColumns"));
            Assert.Equal(string.Empty, again.GetKeyValue("Missing"));
        }
    }

    public class DebugOutputFake : IDebugOutput
    {
        /// <summary>
        /// A name registered twice keeps only its last callback.
        /// </summary>
        public Dictionary<string, DebugCallback> Commands = new Dictionary<string, DebugCallback>();
        public List<string> Output = new List<string>();
        public Func<string> OnNeedServer { get; set; }
        public Action<string> ServerChanged { get; set; }

        public void AddCommand(string name, DebugCallback callback)
        {
            Commands[name] = callback;
        }

        public void ClearOutput()
        {
            Output.Clear();
        }

        public void WriteLine(string msg)
        {
            Output.Add(msg);
        }
    }

    public class ChannelFake : IChannel
    {
        /// <summary>
        /// Every posted code and message is appended in the order posted.
        /// </summary>
        public List<KeyValuePair<int, string>> Posted = new List<KeyValuePair<int, string>>();
        public event OnChannelMessageReceived MessageReceived;
        public string Name { get; set; }

        /// <summary>
        /// Raises MessageReceived synchronously, with the text as the only list item. A handler
        /// must already be attached, as after service.Channel = channel, before this is called.
        /// </summary>
        public void Receive(int type, string text)
        {
            MessageReceived(this, new DoubleArgEvent<int, List<string>>(type, new List<string> { text }));
        }

        /// <summary>
        /// The ref message is not written back, only recorded.
        /// </summary>
        public void PostMessage(int code, ref string message)
        {
            Posted.Add(new KeyValuePair<int, string>(code, message));
        }

        public void Dispose()
        {
        }
    }
}
