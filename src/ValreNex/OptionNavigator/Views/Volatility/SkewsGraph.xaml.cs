/*
 * Plots implied volatility against strike for one selected expiration of the current chain as
 * three data sets: calls, puts and the call/put average. Each data set is drawn twice, as a line
 * or Bezier curve and as a scatter of the same points. The ChainMgr's UnderlyingChanged event
 * rebuilds the expiration list and, while the tab is active, starts a one-shot DispatcherTimer
 * whose tick calls UpdateView. UpdateView hands the selected descriptor to a BackgroundWorker,
 * which loads the series and builds the point lists off the UI thread. The completion handler then
 * assigns those lists to the graphs and rescales the horizontal axis for that series.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.ComponentModel;
using System.Windows.Threading;
using ValreNex.OptionNavigator.Controllers.ClientControllers;
using ValreNex.OptionNavigator.Views.GenericControls.Graphing;
using System.Windows.Media.Effects;
using ValreNex.OptionNavigator.Models.MarketClasses.OptionFormulas;
using ValreNex.OptionNavigator.Models.MarketClasses;
using ValreNex.OptionNavigator.CoreResources;
using ValreNex.OptionNavigator.Views.WPFControls;
using ValreNex.OptionNavigator.CoreResources;

namespace ValreNex.OptionNavigator.Views.Volatility
{
    /// <summary>
    /// Interaction logic for SkewsGraph.xaml
    /// </summary>
    public partial class SkewsGraph : UserControl
    {
        #region Constructors
        /// <summary>
        /// Sets up the fixed vertical axis, registers the grid and the six series graphs with the
        /// host graph, and wires the timer and worker handlers once; the horizontal axis is set
        /// later, per series, in the completion handler.
        /// </summary>
        public SkewsGraph()
        {
            InitializeComponent();
            d_graph.VerticalAxis.MajorIncrement = .005m;
            d_graph.VerticalAxis.MinorTicks = 10;
            d_graph.VerticalAxis.AxisLength = 2;
            d_graph.VerticalAxis.DecimalPlaces = 1;

            d_graph.AddGraph(new GridGraph());
            d_graph.AddGraph(m_graphAvg);
            d_graph.AddGraph(m_graphPuts);
            d_graph.AddGraph(m_graphCalls);
            d_graph.AddGraph(m_graphScatterAvgs);
            d_graph.AddGraph(m_graphScatterPuts);
            d_graph.AddGraph(m_graphScatterCalls);
            // The interval is one second, and the tick handler stops the timer, so each Start
            // yields a single refresh.
            m_timerUpdateUI.Interval = new TimeSpan(0, 0, 0, 0, 1000);
            m_timerUpdateUI.Tick += m_timerUpdateUI_Tick;
            m_wrkrCalcPoints.DoWork += m_wrkrCalcPoints_DoWork;
            m_wrkrCalcPoints.RunWorkerCompleted += m_wrkrCalcPoints_RunWorkerCompleted;
        }
        #endregion //Constructors

        #region Properties
        /// <summary>
        /// Setting this subscribes to UnderlyingChanged, which is the only path that fills the
        /// expiration list, so it must be assigned before anything can be shown; assigning null
        /// throws inside the setter.
        /// </summary>
        public ChainMgr ChainMgr
        {
            get { return m_chainMgr; }
            set { m_chainMgr = value; m_chainMgr.UnderlyingChanged += m_chainMgr_UnderlyingChanged; }
        }
        #endregion //Properties

        #region Methods
        public void UpdateSizing()
        {
            d_graph.UpdateSizing();
        }
        /// <summary>
        /// Starts the timer only on the inactive-to-active transition, so reactivating a tab that
        /// is already active does not recalculate; the tick then refreshes whatever expiration is
        /// selected.
        /// </summary>
        public void TabActivated()
        {
            if (!m_bIsActive)
            {
                m_bIsActive = true;
                m_timerUpdateUI.Start();
            }
        }
        /// <summary>
        /// Only clears the flag, which stops UnderlyingChanged from scheduling refreshes; a tick
        /// already pending or a calculation already running still completes.
        /// </summary>
        public void TabDeactivated()
        {
            m_bIsActive = false;
        }
        /// <summary>
        /// Keeps each descriptor in the item's Tag so UpdateView can pass it to the worker;
        /// clearing the items drops the previous selection, so UpdateView does nothing until an
        /// expiration is picked again.
        /// </summary>
        private void SetupExpirationList()
        {
            d_lstSeries.Items.Clear();
            foreach (OptionSeriesDescriptor desc in m_chainMgr.GetCurrentDescriptors())
            {
                ListViewItem item = new ListViewItem();
                item.Content = desc.ExpirationPart;
                item.Tag = desc;
                d_lstSeries.Items.Add(item);
            }
        }
        /// <summary>
        /// Does nothing until an expiration is selected. If a calculation is already running, the
        /// refresh is retried by the timer one second later, so the latest selection is shown.
        /// </summary>
        private void UpdateView()
        {
            if (d_lstSeries.SelectedItem == null) return;
            if (m_wrkrCalcPoints.IsBusy) { m_timerUpdateUI.Start(); return; }
            m_wrkrCalcPoints.RunWorkerAsync(((ListViewItem)d_lstSeries.SelectedItem).Tag);
        }
        #endregion //Methods

        #region Event Handlers
        /// <summary>
        /// Each checkbox handler shows or hides both the curve and the scatter for one data set
        /// together; Hidden leaves their points in place, so rechecking shows them again without a
        /// recalculation.
        /// </summary>
        private void d_chkShowCalls_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                m_graphCalls.Visibility = Visibility.Visible;
                m_graphScatterCalls.Visibility = Visibility.Visible;
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }
        private void d_chkShowCalls_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                m_graphCalls.Visibility = Visibility.Hidden;
                m_graphScatterCalls.Visibility = Visibility.Hidden;
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }
        private void d_chkShowPuts_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                m_graphPuts.Visibility = Visibility.Visible;
                m_graphScatterPuts.Visibility = Visibility.Visible;
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }
        private void d_chkShowPuts_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                m_graphPuts.Visibility = Visibility.Hidden;
                m_graphScatterPuts.Visibility = Visibility.Hidden;
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }
        private void d_chkShowAverage_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                m_graphAvg.Visibility = Visibility.Visible;
                m_graphScatterAvgs.Visibility = Visibility.Visible;
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }
        private void d_chkShowAverage_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                m_graphAvg.Visibility = Visibility.Hidden;
                m_graphScatterAvgs.Visibility = Visibility.Hidden;
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }
        /// <summary>
        /// Picking an expiration refreshes straight away rather than waiting for the timer.
        /// </summary>
        private void d_lstSeries_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                UpdateView();
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }
        private void Grid_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            try
            {
                d_graph.UpdateSizing();
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }
        /// <summary>
        /// The new underlying's expirations replace the old list, and a refresh is scheduled only
        /// while this tab is active.
        /// </summary>
        private void m_chainMgr_UnderlyingChanged(object sender, EventArgs e)
        {
            try
            {
                SetupExpirationList();
                if (m_bIsActive) m_timerUpdateUI.Start();
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }
        /// <summary>
        /// Stopping first makes the repeating DispatcherTimer act as a one-shot; UpdateView
        /// restarts it when the worker is still busy.
        /// </summary>
        private void m_timerUpdateUI_Tick(object sender, EventArgs e)
        {
            try
            {
                m_timerUpdateUI.Stop();
                UpdateView();
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }
        /// <summary>
        /// Runs on a worker thread with the descriptor from UpdateView as its argument; any failure
        /// leaves e.Result null, which the completion handler treats as nothing to draw.
        /// </summary>
        private void m_wrkrCalcPoints_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                OptionSeries series = null;
                OptionSeriesDescriptor desc = e.Argument as OptionSeriesDescriptor;
                try
                {
                    series = m_chainMgr.GetCurrentSeries(desc);
                }
                catch (Exception)
                {
                    Action<OptionSeriesDescriptor> doAct = (OptionSeriesDescriptor desc2) =>
                    {
                        WinQuery.Show("Failed to load the desired expiration.  Please contact technical support with the following information.\r\n" + 
                            "Details:  " + ((desc2 != null) ? desc2.ToString() : "Invalid Descriptor."));
                    };
                    // The message is queued to the UI thread through the Dispatcher because this
                    // handler runs on the worker thread; series stays null, so no points are
                    // built.
                    this.Dispatcher.BeginInvoke(doAct, desc);
                }
                if (series != null)
                {
                    List<Point> pointsCalls = new List<Point>();
                    List<Point> pointsPuts = new List<Point>();
                    List<Point> pointsAvgs = new List<Point>();

                    // Starting at opposite extremes lets the first quote set both; min and max
                    // cover every call strike, including quotes whose volatilities are filtered
                    // out below.
                    decimal min = decimal.MaxValue;
                    decimal max = decimal.MinValue;
                    List<double> last5 = new List<double>();

                    foreach (CallPutQuote cp in series.CallPutQuotes)
                    {
                        if (cp.Call.StrikePrice < min) min = cp.Call.StrikePrice;
                        if (cp.Call.StrikePrice > max) max = cp.Call.StrikePrice;
                        
                        double denom = 0;
                        double sum = 0;

                        // Derivatives are calculated for both sides with the current calculator
                        // before their ImpliedVolatility values are read.
                        cp.Call.CalculateDerivatives(OptionCalculator.CurrentCalculator);
                        cp.Put.CalculateDerivatives(OptionCalculator.CurrentCalculator);

                        // Volatilities at or below 0.01 are left off the graph; last5 keeps the
                        // five most recent accepted call volatilities, oldest first.
                        if (cp.Call.ImpliedVolatility > .01)
                        {
                            last5.Add(cp.Call.ImpliedVolatility);
                            if (last5.Count > 5) last5.RemoveAt(0);
                            double avg = 0;
                            for (int i = 0; i < last5.Count; i++)
                            {
                                double mult = Math.Pow(2, i);
                                avg += last5[i] * mult;
                            }
                            avg /= Math.Pow(2, last5.Count) - 1;
                            pointsCalls.Add(new Point((double)cp.Call.StrikePrice, cp.Call.ImpliedVolatility));
                            // Plain assignment is enough here because sum starts at zero for each
                            // quote.
                            sum = cp.Call.ImpliedVolatility;
                            denom++;
                        }
                        if (cp.Put.ImpliedVolatility > .01)
                        {
                            pointsPuts.Add(new Point((double)cp.Put.StrikePrice, cp.Put.ImpliedVolatility));
                            sum += cp.Put.ImpliedVolatility;
                            denom++;
                        }
                        // The average point is placed at the call strike and averages whichever
                        // sides passed the filter: a call at 0.30 and a put at 0.34 give 0.32, and
                        // if only the put passes, its value is used alone.
                        if (denom > 0)
                        {
                            pointsAvgs.Add(new Point((double)cp.Call.StrikePrice, sum / denom));
                        }
                    }
                    // The order of this list is the contract with RunWorkerCompleted, which reads
                    // the items back by index 0 to 6.
                    List<object> retValues = new List<object>();
                    retValues.Add(pointsCalls);
                    retValues.Add(pointsPuts);
                    retValues.Add(pointsAvgs);
                    retValues.Add(min);
                    retValues.Add(max);
                    retValues.Add(last5);
                    retValues.Add(series);

                    e.Result = retValues;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }
        /// <summary>
        /// Runs on the UI thread after DoWork; a null result, from a failed load or an error,
        /// leaves the graphs as they were.
        /// </summary>
        private void m_wrkrCalcPoints_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                if (e.Result == null) return;

                List<object> list = e.Result as List<object>;
                List<Point> pointsCalls = (List<Point>)list[0];
                List<Point> pointsPuts = (List<Point>)list[1];
                List<Point> pointsAvgs = (List<Point>)list[2];
                decimal min = (decimal)list[3];
                decimal max = (decimal)list[4];
                List<double> last5 = (List<double>)list[5];
                OptionSeries series = (OptionSeries)list[6];

                // Each curve and its scatter share the same list instance.
                m_graphCalls.Points = pointsCalls;
                m_graphPuts.Points = pointsPuts;
                m_graphAvg.Points = pointsAvgs;
                m_graphScatterCalls.Points = pointsCalls;
                m_graphScatterPuts.Points = pointsPuts;
                m_graphScatterAvgs.Points = pointsAvgs;

                // The horizontal axis starts at the lowest strike and spans the strike range, with
                // a major tick every ten ATM strike distances; strikes 90 to 110 with a distance
                // of 2.5 give an axis 20 long with major ticks every 25.
                d_graph.HorizontalAxis.AxisLength = max - min;
                d_graph.HorizontalAxis.MajorIncrement = series.ATMStrikeDistance * 10;
                d_graph.HorizontalAxis.MinorTicks = 10;
                d_graph.HorizontalAxis.DecimalPlaces = series.ATMStrikeDistance.GetSignificantDigit();
                d_graph.Origin = new Point((double)min, 0);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }
        #endregion //Event Handlers

        #region Member Variables
        private ValreNex.OptionNavigator.Controllers.ClientControllers.ChainMgr m_chainMgr;
        /// <summary>
        /// True while this tab is shown, and it gates the refreshes triggered by underlying
        /// changes.
        /// </summary>
        private bool m_bIsActive;
        /// <summary>
        /// Curve and scatter pairs for calls, puts and averages; the checkbox handlers toggle each
        /// pair together.
        /// </summary>
        LineGraph m_graphCalls = new LineGraph(new List<Point>(), Brushes.LightGreen, 2);
        BezierGraph m_graphPuts = new BezierGraph(new List<Point>(), Brushes.Pink, 2);
        BezierGraph m_graphAvg = new BezierGraph(new List<Point>(), Brushes.LightSteelBlue, 2);
        ScatterGraph m_graphScatterCalls = new ScatterGraph(new List<Point>(), Brushes.DarkGreen, 3, 4);
        ScatterGraph m_graphScatterPuts = new ScatterGraph(new List<Point>(), Brushes.Maroon, 3, 4);
        ScatterGraph m_graphScatterAvgs = new ScatterGraph(new List<Point>(), Brushes.Blue, 3, 2);
        /// <summary>
        /// Only one calculation runs at a time; while it is busy, UpdateView defers through the
        /// timer.
        /// </summary>
        BackgroundWorker m_wrkrCalcPoints = new BackgroundWorker();
        DispatcherTimer m_timerUpdateUI = new DispatcherTimer();
        #endregion //Member Variables
    }
}
