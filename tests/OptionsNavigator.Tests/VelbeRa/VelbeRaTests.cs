using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.ServiceModel;
using System.Threading;
using VelbeRa;
using VelbeRa.ServiceReference1;
using Xunit;

namespace OptionsNavigator.Tests.VelbeRaApp
{
    /// <summary>V1, V2: the day's signals from the signal service stand-in, and the saved settings.</summary>
    public class VelbeRaTests : IDisposable
    {
        private readonly string m_previousFolder = Directory.GetCurrentDirectory();

        public VelbeRaTests()
        {
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            Directory.SetCurrentDirectory(folder);
        }

        public void Dispose()
        {
            Directory.SetCurrentDirectory(m_previousFolder);
        }

        [Fact]
        public void SignalsOfAForexEditionSplitBothWaysRowsAndKeepOnlyItsType()
        {
            GetData data = Fetch((d, ready) =>
            {
                d.dr = ready;
                d.GenerateTrades(DateTime.Now, "DCFOREX");
            });

            Assert.Equal(new[] { "EURUSD Buy", "EURUSD Sell", "GBPUSD Buy", "GBPUSD Sell" }, data.tradeData.Select(t => t.market + " " + t.signal));
            Assert.All(data.tradeData, t => Assert.Equal(1, t.type));
            TradeData buy = data.tradeData[0];
            Assert.Equal(1.0960m, buy.entry);
            Assert.Equal(1.0840m, buy.stop);
            Assert.Equal(1.0950m + 0.0005m + 0.0010m, buy.target);
            Assert.Equal(1.0840m, data.tradeData[1].entry);
        }

        [Fact]
        public void SignalsOfAProForexEditionComeThroughTheGmajCall()
        {
            GetData data = Fetch((d, ready) =>
            {
                d.gmajDr = ready;
                d.GenerateGmajTrades(DateTime.Now, "DCPROFX");
            });

            Assert.Equal(new[] { "USDJPY", "AUDUSD", "AUDUSD" }, data.gmajProTradeData.Select(t => t.Market));
            Assert.All(data.gmajProTradeData, t => Assert.Equal(1, t.type));
        }

        /// <summary>
        /// Starts a fetch on a new GetData (its data-ready callback given to start), with the
        /// dcConfig.ini that the callbacks need and the stand-in service open, and waits for it.
        /// </summary>
        private static GetData Fetch(Action<GetData, dataready> start)
        {
            new Config().SaveValuesToFiles("$10000", "1%", "false", "10:30", "16:45");
            GetData data = NewGetData();
            var ready = new ManualResetEvent(false);
            using (ServiceHost host = VelbeRaService.Program.Open(8401, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "signals.txt")))
            {
                start(data, () => ready.Set());
                Assert.True(ready.WaitOne(20000));
            }
            return data;
        }

        /// <summary>
        /// A GetData whose client goes to the stand-in at App.config's address. Mono finds an
        /// endpoint's contract from configuration by loading every type of the program, WPF's among
        /// them, which it lacks; so the fields that GetData's initializers set are set here.
        /// </summary>
        private static GetData NewGetData()
        {
            var data = (GetData)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(GetData));
            data.tradeData = new System.Collections.Generic.List<TradeData>();
            data.gmajProTradeData = new System.Collections.Generic.List<gmajTradeData>();
            typeof(GetData).GetField("client", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(data,
                new Service1SoapClient(new BasicHttpBinding(), new EndpointAddress("http://127.0.0.1:8401/SignalDesk/Service1.asmx")));
            return data;
        }

        [Fact]
        public void FirstRunWritesTheAccountAndRiskItKeeps()
        {
            var config = new Config();
            config.GetValsFromText();
            config.GetValuesFromINI();

            var again = new Config();
            again.GetValsFromText();
            again.GetValuesFromINI();

            Assert.Equal(config.riskVal, again.riskVal);
            Assert.Equal("$10000", again.acctVal);
            Assert.Equal("16:45", again.endShut.ToString("HH:mm"));
        }

        [Fact]
        public void SavedAccountAndRiskAreReadBack()
        {
            new Config().SaveValuesToFiles("$25000", "3%", "true", "09:00", "17:00");

            var config = new Config();
            config.GetValsFromText();
            config.GetValuesFromINI();

            Assert.Equal("$25000", config.acctVal);
            Assert.Equal("3%", config.riskVal);
            Assert.Equal("true", config.useShutTime);
            Assert.Equal("09:00", config.startShut.ToString("HH:mm"));
        }
    }
}
