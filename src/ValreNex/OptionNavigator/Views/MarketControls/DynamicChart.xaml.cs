/*
 * Shows an underlying's price bars, its historical volatility and a spread's profit as three graph
 * bundles that share one trading-day horizontal axis. SetData copies the bars, appends a bar for
 * today built from the spread's underlying, and records closing prices by date. It then sizes the
 * window from today to the latest option expiration among the legs and starts a background request
 * for volatility history. When that history returns, the work moves onto the UI thread, the
 * volatility graph is built, and a queued price-adjustment call refreshes the profit graph. Price
 * or volatility adjustments resend the current prices, volatilities, prior closes and volatility
 * data to the profit bundle, while the origin-change handlers keep the three bundles' X origins
 * aligned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Threading.Tasks;

using ValreNex.OptionNavigator.Controllers.ClientControllers;
using ValreNex.OptionNavigator.CoreResources;
using ValreNex.OptionNavigator.Models.MarketClasses;
using ValreNex.OptionNavigator.Models.MarketInterfaces;
using ValreNex.OptionNavigator.ViewModels.MarketViewModels;
using ValreNex.OptionNavigator.Views.GenericControls.Graphing;
using ValreNex.OptionNavigator.Views.MarketControls.Graphing;

namespace ValreNex.OptionNavigator.Views.MarketControls
{
    public partial class DynamicChart : UserControl
    {
        /// <summary>
        /// Closing prices by date: the fourth value of each history bar, plus today's last
        /// underlying price. This dictionary is handed to the profit bundle on every adjustment.
        /// </summary>
        Dictionary<DateTime, double> m_dctPriorPrices = new Dictionary<DateTime, double>();

        /// <summary>
        /// Trading-day offset one past today's bar, set in SetData and reused later when the
        /// volatility graph is built.
        /// </summary>
        int m_nOffset;
        /// <summary>
        /// Trading days from m_nOffset up to the day before the latest expiration; SetData shows
        /// the arithmetic.
        /// </summary>
        int m_nDaysAfter;
        Spread m_spread;
        SortedBars m_sortedBars;

        public DynamicChart() : base()
        {
            InitializeComponent();

            d_vAxisLeft.Mate = d_vAxisRight;
            d_vAxisProfitLeft.Mate = d_vAxisProfitRight;
            d_vAxisVtyLeft.Mate = d_vAxisVtyRight;

            d_bundlePrice.VerticalAxis = d_vAxisLeft;
            d_bundlePrice.HorizontalAxis = d_hAxisTradingDays;

            d_bundleProfit.HorizontalAxis = d_hAxisTradingDays;
            d_bundleProfit.VerticalAxis = d_vAxisProfitLeft;

            d_bundleVlty.VerticalAxis = d_vAxisVtyLeft;
            d_bundleVlty.HorizontalAxis = d_hAxisTradingDays;

            // Both adjustment events end in the same profit refresh, so a change made in either
            // bundle updates the profit graph.
            d_bundlePrice.PricesAdjusted += new EventHandler(d_bundlePrice_PricesAdjusted);
            d_bundleVlty.VolatilitiesAdjusted += new EventHandler(d_bundleVlty_VolatilitiesAdjusted);
        }
        public void SetData(SortedBars bars, Spread spread)
        {
            double val;
            double low = double.MaxValue;
            double high = double.MinValue;

            m_sortedBars = new SortedBars(bars);
            m_spread = spread;

            m_dctPriorPrices.Clear();

            // Low and high come only from the first value of each history bar, so today's bar is
            // not included. With no bars they keep their starting extremes.
            foreach (KeyValuePair<DateTime, Bar<double>> kvp in m_sortedBars)
            {
                val = kvp.Value.Data[0];
                if (val > high) high = val;
                if (val < low) low = val;

                m_dctPriorPrices.Add(kvp.Key, kvp.Value.Data[3]);
            }

            // Today's bar uses open, high, low, last, volume order, so index 3 is the last price,
            // matching the Data[3] used for prior closes.
            double[] todaysData =
                {
                      (double)(double)m_spread.Underlying.Open,
                      (double)(double)m_spread.Underlying.High,
                      (double)(double)m_spread.Underlying.Low,
                      (double)(double)m_spread.Underlying.Last,
                      (double)(double)m_spread.Underlying.Volume
                };

            Bar<double> bar;

            m_sortedBars.Add(DateTime.Today, new Bar<double>(DateTime.Today, todaysData));
            // Dictionary.Add throws if the bars already held today's date, so the history passed
            // in must end before today.
            m_dctPriorPrices.Add(DateTime.Today, (double)(double)m_spread.Underlying.Last);

            d_bundlePrice.Bars = m_sortedBars;

            // With history ending before today, the last bar is the one just added, so
            // currentPrice is the underlying's last price and currentDate is today.
            bar = m_sortedBars.Values.Last();
            var currentPrice = bar.Data[3];
            var currentDate = bar.Time;

            // adding and including one day we extrapolate to include dividend and allowance for orders with last order day to broker before expiration date.
            // ...therefore, the +1
            //
            foreach (Leg leg in m_spread.LegsDeprecated)
                if (leg.Security is Option && currentDate < ((Option)leg.Security).Expiration)
                    currentDate = ((Option)leg.Security).Expiration;

            // we are treating the world as through it's static for our user experience.
            // in the end, we won't be concerned with anything but this very narrow window.

            var expiration = TradingDaysAxis.GetOffset(currentDate);

            // Example: today at offset 250 and the latest expiration at offset 270 give m_nOffset
            // 251 and m_nDaysAfter 270 - 251 - 1 = 18.
            m_nOffset = TradingDaysAxis.GetOffset(bar.Time) + 1;
            m_nDaysAfter = expiration - m_nOffset - 1;  // accounting for the inclusive +1

            // 0.20 is passed as the starting volatility for the price bundle's graphs.
            SetupGraphs(currentPrice, .20, m_nOffset, m_nDaysAfter, low, high);

            // The profit origin is copied even when SetupGraphs returned early because the control
            // was not yet loaded, in which case the price origin was not set by this call.
            d_bundleProfit.Origin = d_bundlePrice.Origin;
            d_bundleProfit.SetupGraphs(m_spread);
            d_bundleProfit.Visibility = Visibility.Visible;

            // The volatility request runs off the UI thread, and its result comes back through
            // ChainMgr_VolatilitiesReturned.
            Task.Factory.StartNew(() => ChainMgr.Instance().GetVolatilities(m_spread.Symbol, ChainMgr_VolatilitiesReturned));
        }
        private void SetupGraphs(double price, double volatility, int offset, int days, double low, double high)
        {
            // Before the control is loaded nothing below runs, so the price graph and axes are
            // left as they were.
            if (!this.IsLoaded) return;

            d_bundlePrice.SetupGraphs(price, volatility, offset, days);

            d_hAxisTradingDays.MajorIncrement = 1;
            d_hAxisTradingDays.FormatString = "y";
            // The horizontal axis shows 110 trading days, with one day per major tick.
            d_hAxisTradingDays.AxisLength = 110;
            d_hAxisTradingDays.ApplyChanges();

            // The price axis spans the historical range in four major steps; for example, low 80
            // and high 120 give length 40 and increment 10.
            d_vAxisLeft.MajorIncrement = (decimal)((high - low) / 4);
            d_vAxisLeft.AxisLength = (decimal)(high - low);
            d_vAxisLeft.DecimalPlaces = 0;
            d_vAxisLeft.ApplyChanges();

            // X places offset+days, which is the day before the latest expiration, 100 days into
            // the 110-day window, leaving 10 days beyond it. Y centres the current price: price
            // 100 with a range of 40 gives origin 80 and an axis from 80 to 120.
            d_bundlePrice.Origin = new Point(offset + days - 100, price - (high - low) / 2);
        }

        private void d_bundlePrice_UserChangedOrigin(object sender, EventArgs e)
        {
            try
            {
                // Only X is shared between the bundles; each keeps its own Y origin because their
                // vertical scales differ.
                d_bundleVlty.Origin = new Point(d_bundlePrice.Origin.X, d_bundleVlty.Origin.Y);
                d_bundleProfit.Origin = new Point(d_bundlePrice.Origin.X, d_bundleProfit.Origin.Y);
            }
            catch (Exception ex)
            {
                ValreNex.OptionNavigator.CoreResources.Log.Error(ex);
            }
        }
        private void d_bundleVolatility_UserChangedOrigin(object sender, EventArgs e)
        {
            try
            {
                // Same alignment as the price handler, driven from the volatility bundle.
                d_bundlePrice.Origin = new Point(d_bundleVlty.Origin.X, d_bundlePrice.Origin.Y);
                d_bundleProfit.Origin = new Point(d_bundleVlty.Origin.X, d_bundleProfit.Origin.Y);
            }
            catch (Exception ex)
            {
                ValreNex.OptionNavigator.CoreResources.Log.Error(ex);
            }
        }
        private void d_bundleProfit_UserChangedOrigin(object sender, EventArgs e)
        {
            try
            {
                // Same alignment again, driven from the profit bundle.
                d_bundlePrice.Origin = new Point(d_bundleProfit.Origin.X, d_bundlePrice.Origin.Y);
                d_bundleVlty.Origin = new Point(d_bundleProfit.Origin.X, d_bundleVlty.Origin.Y);
            }
            catch (Exception ex)
            {
                ValreNex.OptionNavigator.CoreResources.Log.Error(ex);
            }
        }
        // even though this event is initially used to relay volatility adjustments that were prompted
        // from a price change, it already has access to the price and volatility datasets at the time
        // that the event was raised, therefore, it passes the price dataset to the bundle's SetData
        // function in case the PriceBundle event (which is placed after the VolatilityBundle's event in 
        // our current delegate chain) doesn't fire.
        //
        private void d_bundleVlty_VolatilitiesAdjusted(object sender, EventArgs e)
        {
            try
            {
                // Reads the current state of both bundles, so the result is the same no matter
                // which bundle raised the event.
                d_bundleProfit.SetData(
                        d_bundlePrice.AdjustablePrices,
                        d_bundleVlty.AdjustableVolatilities,
                        m_dctPriorPrices,
                        d_bundleVlty.VolatilityData);
            }
            catch (Exception ex)
            {
                ValreNex.OptionNavigator.CoreResources.Log.Error(ex);
            }
        }
        private void d_bundlePrice_PricesAdjusted(object sender, EventArgs e)
        {
            try
            {
                d_bundleProfit.SetData(
                        d_bundlePrice.AdjustablePrices, 
                        d_bundleVlty.AdjustableVolatilities,
                        m_dctPriorPrices,
                        d_bundleVlty.VolatilityData);
            }
            catch (Exception ex)
            {
                ValreNex.OptionNavigator.CoreResources.Log.Error(ex);
            }
        }
        void ChainMgr_VolatilitiesReturned(VolatilityHistory e)
        {
            try
            {
                // This callback arrives from the background task, so the work is queued to the
                // dispatcher thread that owns the controls.
                Dispatcher.BeginInvoke(new Action<VolatilityHistory>(OnVolatilitiesReturned), e);
            }
            catch (Exception ex)
            {
                ValreNex.OptionNavigator.CoreResources.Log.Error(ex);
            }
        }
        void OnVolatilitiesReturned(VolatilityHistory e)
        {
            try
            {
                var stats = e.Statistical;
                var implied = e.Implied;
                var hv = new Dictionary<DateTime, double>();

                // Takes the HV5 figure for each date; a duplicate date throws and is logged below,
                // leaving the volatility graph unset.
                foreach (var entry in stats.History)
                    hv.Add(entry.Date, (double)entry.HV5);
                
                d_bundleVlty.VolatilityData = hv;

                // Uses the window computed in SetData, so SetData must have run before this.
                d_bundleVlty.SetupGraphs(m_nOffset, m_nDaysAfter);

                double high = double.MinValue;
                double low = double.MaxValue;
                double val = 0;

                // After the loop, val holds the value from the final iteration, and the axis below
                // is centred on it.
                foreach (var nv in d_bundleVlty.VolatilityData.Values)
                {
                    val = (double)nv;
                    if (val > high) high = val;
                    if (val < low) low = val;
                    val = (double)nv;
                }

                d_vAxisVtyLeft.MinorTicks = 4;
                d_vAxisVtyLeft.MajorIncrement = 1;
                // The axis runs from low across twice the distance to val, which puts val at its
                // middle: low 15 and a final value of 25 give length 20, origin 15 and an axis
                // from 15 to 35.
                d_vAxisVtyLeft.AxisLength = (decimal)((val - low) * 2);
                d_vAxisVtyLeft.DecimalPlaces = 0;

                d_vAxisVtyLeft.ApplyChanges();
                // val - (val - low) equals low, so the axis starts at the lowest volatility, while
                // X follows the price bundle.
                d_bundleVlty.Origin = new Point(d_bundlePrice.Origin.X, val - (val - low));

                // the dates differ so the origins don't initially match
                Dispatcher.BeginInvoke(new EventHandler(d_bundlePrice_PricesAdjusted), this, EventArgs.Empty);
            }
            catch (Exception ex)
            {
                ValreNex.OptionNavigator.CoreResources.Log.Error(ex);
            }
        }
        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            try
            {
                // Hides the profit graph on any resize; SetData sets it back to Visible.
                d_bundleProfit.Visibility = Visibility.Hidden;
            }
            catch (Exception ex)
            {
                ValreNex.OptionNavigator.CoreResources.Log.Error(ex);
            }
        }
    }
}
