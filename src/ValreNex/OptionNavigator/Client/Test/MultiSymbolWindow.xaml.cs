/*
 * Shows implied volatility for a fixed set of symbols, one QuoteRowControl per symbol. The start
 * button runs LoadData on the dispatcher. For each row, LoadData reads the selected date's files
 * through DataRetrieval and takes strikes around the closing price in the earliest monthly call
 * expiration. It averages their implied volatilities and records the gap to the published figure
 * as an offset. It then opens SharedMemory and starts a one-minute timer; each tick reads live
 * prices for the same strikes, recomputes the composite, subtracts the stored offset and shows the
 * change since the previous tick.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Windows;
using System.Windows.Controls;

using ValreNex.OptionNavigator.Controllers.ClientControllers;
using ValreNex.OptionNavigator.Controllers.TradeNavigator;
using ValreNex.OptionNavigator.Models.MarketClasses.OptionFormulas;
using ValreNex.OptionNavigator.Models.MarketInterfaces;
using ValreNex.OptionNavigator.CoreResources;
using System.Windows.Threading;

namespace ValreNex.OptionNavigator.Client.Test
{
    /// <summary>
    /// Interaction logic for MultiSymbolWindow.xaml
    /// </summary>
    public partial class MultiSymbolWindow : Window
    {
        public MultiSymbolWindow()
        {
            InitializeComponent();
            d_dtDate.SelectedDate = DateTime.Today.AddDays(-1);

            d_stkMain.Children.Add(new QuoteRowControl("AAPL"));
            d_stkMain.Children.Add(new QuoteRowControl("CAT"));
            d_stkMain.Children.Add(new QuoteRowControl("BA"));
            d_stkMain.Children.Add(new QuoteRowControl("MSFT"));
            d_stkMain.Children.Add(new QuoteRowControl("XOM"));

            // Ticks every minute once the start handler starts it, and DispatcherTimer raises Tick
            // on the UI thread.
            m_timerTick.Interval = new TimeSpan(0, 1, 0);
            m_timerTick.Tick += new EventHandler(m_timerTick_Tick);
        }

        DispatcherTimer m_timerTick = new DispatcherTimer();

        private void LoadData()
        {
            foreach (QuoteRowControl row in d_stkMain.Children)
            {
                // Create symbol data
                EquityData data = new EquityData();
                // One minute before midnight at the end of the selected day; this time keys the
                // first entry in Quotes.
                DateTime quoteTime = d_dtDate.SelectedDate.Value.AddDays(1).AddMinutes(-1);
                data.Symbol = row.Symbol;
                // The dividend read from the file is multiplied by 4 and treated as quarterly to
                // give the annual figure.
                data.AnnualDividend = DataRetrieval.GetDividend(data.Symbol, d_dtDate.SelectedDate.Value) * 4;

                List<string> activeSymbols = new List<string>();
                activeSymbols.Add(data.Symbol);


                Quote quote = new Quote();
                quote.QuoteTime = quoteTime;
                quote.EquityPrice = DataRetrieval.GetClosingStockPrice(row.Symbol, d_dtDate.SelectedDate.Value);

                data.Chain = DataRetrieval.GetOptionChain(row.Symbol, d_dtDate.SelectedDate.Value);

                // The sorted chain's first key is its earliest monthly expiration. An empty chain
                // makes First throw InvalidOperationException, which the start handler logs and
                // shows in the status label.
                DateTime expiration = data.Chain.First().Key;
                // With the default band of two on each side, this gives at most five strikes.
                SortedSet<decimal> within4Strikes = DataRetrieval.GetATMStrikes(quote.EquityPrice, data.Chain[expiration].Keys.ToList());

                SortedList<decimal, OptionData> callChain = data.Chain[expiration];
                foreach (decimal strike in within4Strikes)
                {
                    OptionData chainValue = callChain[strike];
                    OptionQuote optheo = new OptionQuote(data.Symbol);
                    optheo.Expiration = chainValue.Expiration;
                    optheo.StrikePrice = strike;
                    optheo.IV = chainValue.IV;
                    // The option price is the bid/ask midpoint when both are positive, and the
                    // last trade otherwise.
                    optheo.OptionPrice = chainValue.Bid > 0 && chainValue.Ask > 0 ? (chainValue.Bid + chainValue.Ask) / 2 : chainValue.Last;
                    quote.Strikes.Add(strike, optheo);
                    data.DesiredStrikes.Add(strike);
                    activeSymbols.Add(optheo.Symbol);
                }

                // Add opt symbols to active list
                SecurityLibrary.Instance.ActivateSymbols(activeSymbols);

                quote.CompositeIV = DataRetrieval.CalcCompositIV(quote, data.AnnualDividend);

                data.Quotes.Add(quoteTime, quote);
                data.DesiredExpirations.Add(expiration);

                row.Equity = data;
                // The published implied volatility is stored both on the row and on the data
                // record.
                data.InitialIV = row.InitialIV = DataRetrieval.GetImpliedVolatility(data.Symbol, d_dtDate.SelectedDate.Value);

                // calculate difference between initial composit and EOD iv
                data.Offset = quote.CompositeIV - data.InitialIV;

                // Subtracting the offset makes the starting values equal the published figure;
                // composite 0.25 with published 0.22 gives offset 0.03 and displays 0.22.
                row.LastIV = quote.CompositeIV - data.Offset;
                row.CurrentIV = quote.CompositeIV - data.Offset;
            }

            // Opened only after every row has loaded, because each tick reads from it.
            SharedMemory.Instance.Open();
        }

        /// <summary>
        /// Runs on the UI thread. An exception in any row is logged, and the remaining rows are
        /// skipped for that tick.
        /// </summary>
        void m_timerTick_Tick(object sender, EventArgs e)
        {
            try
            {
                foreach (QuoteRowControl row in d_stkMain.Children)
                {
                    // The previous current value becomes last, so Delta covers one tick. The
                    // getter parses the label's two-decimal text, so this value is rounded.
                    row.LastIV = row.CurrentIV;

                    // requery next tick
                    DateTime quoteTime = DateTime.Now;

                    Quote quote = new Quote();
                    quote.QuoteTime = quoteTime;

                    ValreNex.Models.DataManager.PricesRT equity = SharedMemory.Instance.GetSymbolData(row.Equity.Symbol, true);
                    // The equity price uses the same midpoint-or-last rule as the option prices.
                    quote.EquityPrice = equity.Bid > 0 && equity.Ask > 0 ? (equity.Bid + equity.Ask) / 2 : equity.Last;

                    // get option data
                    foreach (DateTime expiration in row.Equity.DesiredExpirations)
                    {
                        foreach (decimal strike in row.Equity.DesiredStrikes)
                        {
                            // Built in the same format as OptionQuote.Symbol, so it names the
                            // contract activated in LoadData.
                            string sym = row.Equity.Symbol + " " + expiration.ToString("yyyyMMdd") + " C" + strike.ToString();
                            var opt = SharedMemory.Instance.GetSymbolData(sym, true);

                            OptionQuote optQuote = new OptionQuote(row.Equity.Symbol);
                            optQuote.Expiration = expiration;

                            // Without live data, the strike's values are copied from the newest
                            // stored quote, which is the one LoadData added because ticks never
                            // append to Quotes.
                            if (opt != null)
                            {
                                optQuote.OptionPrice = opt.Bid > 0 && opt.Ask > 0 ? (opt.Bid + opt.Ask) / 2 : opt.Last;
                            }
                            else
                            {
                                // use last quote
                                optQuote.CopyFrom(row.Equity.Quotes.Last().Value.Strikes[strike]);
                            }

                            optQuote.StrikePrice = strike;
                            // IV is computed only for a positive price; CalcCompositIV recomputes
                            // volatility from OptionPrice and does not read this field.
                            if (optQuote.OptionPrice > 0)
                            {
                                optQuote.IV = DataRetrieval.CalculateVolatility(quote.EquityPrice, row.Equity.AnnualDividend, strike, optQuote.OptionPrice, optQuote.Expiration);
                            }
                            quote.Strikes.Add(strike, optQuote);
                        }
                    }

                    // The offset from LoadData keeps the figure on the published scale.
                    row.CurrentIV = DataRetrieval.CalcCompositIV(quote, row.Equity.AnnualDividend) - row.Equity.Offset;

                    // Both operands come from two-decimal label text, so Delta is the rounded
                    // current minus the rounded last.
                    row.Delta = row.CurrentIV - row.LastIV;
                }
            }
            catch (Exception err)
            {
                Log.Error(err);
            }

        }

        /// <summary>
        /// The outer catch covers only queuing the work, since errors from LoadData are handled
        /// inside the action.
        /// </summary>
        private void d_cmdStart_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                d_lblStatus.Content = "Loading data...";
                // Queued on the dispatcher so the status label can show before loading blocks the
                // UI thread; a failure inside the action is logged and shown in the status label.
                Action action = () =>
                {
                    try
                    {
                        this.LoadData();
                        d_lblStatus.Content = "Running";
                        m_timerTick.Start();
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex);
                        d_lblStatus.Content = ex.Message;
                    }
                };
                Dispatcher.BeginInvoke(action);
            }
            catch(Exception err)
            {
                Log.Error(err);
            }
        }
    }
}
