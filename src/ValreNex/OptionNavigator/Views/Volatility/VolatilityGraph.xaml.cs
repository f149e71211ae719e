/*
 * Plots two years of implied and statistical volatility for the current underlying as switchable
 * lines, with a crosshair that reads every line's value at the mouse date. When ChainMgr reports a
 * new underlying, the control resets the check boxes, empties every line and disables the boxes.
 * It then fetches the history off the UI thread and marshals the answer back through the
 * Dispatcher. A request counter drops answers to older requests, and the stored history is turned
 * into points lazily, the first time each line's box is checked. The crosshair handler then
 * queries every line by the date under the mouse and fills the value labels.
 */
using ValreNex.OptionNavigator.Controllers.ClientControllers;
using ValreNex.OptionNavigator.Models.MarketClasses;
using ValreNex.OptionNavigator.Views.GenericControls.Graphing;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using ValreNex.OptionNavigator.CoreResources;
using ValreNex.OptionNavigator.CoreResources;

namespace ValreNex.OptionNavigator.Views.Volatility

{
    public partial class VolatilityGraph : UserControl

    {
        /// <summary>
        /// Sets up the axes, attaches the crosshair handlers and registers the lines with d_graph;
        /// no data is loaded here, so every line starts empty until an underlying is chosen through
        /// ChainMgr.
        /// </summary>
        public VolatilityGraph()

        {
            InitializeComponent();

            DateHorizontalAxis horiz = new DateHorizontalAxis(4);
            d_graph.HorizontalAxis = horiz;
            m_graphCrosshairs.GridBrush = Brushes.Black;
            m_graphCrosshairs.CrosshairsVisible += new EventHandler(m_graphCrosshairs_CrosshairsVisible);
            m_graphCrosshairs.CrosshairsNotVisible += new EventHandler(m_graphCrosshairs_CrosshairsNotVisible);
            m_graphCrosshairs.MousePositionChanged += new EventHandler(m_graphCrosshairs_MousePositionChanged);

            // Get quarter two years ago
            int firstMonth = ((DateTime.Now.Month - 1) / 3) * 3 + 4;
            int firstYear = DateTime.Now.Year;
            // The month formula yields the first month of the next calendar quarter; e.g. in May,
            // (5-1)/3*3+4 = 7 (July), and in November, (11-1)/3*3+4 = 13, which wraps to January
            // of the following year, so the shown window ends at the start of the coming quarter.
            if (firstMonth > 12)
            {
                firstMonth -= 12;
                firstYear++;
            }
            // Going back two years from that quarter start gives the origin; with the two-year
            // axis length below, the window runs from here up to the start of the next quarter.
            DateTime firstTime = new DateTime(firstYear, firstMonth, 1).AddYears(-2);

            // Set parameters of graph
            d_graph.Origin = new Point(firstTime.Ticks, 0);
            // Horizontal coordinates everywhere in this control are DateTime ticks, which is why
            // the point builders and the crosshair handler convert dates to and from Ticks.
            d_graph.HorizontalAxis.FormatString = "y";
            // The span is measured from firstTime itself, so leap days inside the window are
            // counted exactly rather than using a fixed tick count per year.
            d_graph.HorizontalAxis.AxisLength = firstTime.AddYears(2).Ticks - firstTime.Ticks;
            // One major tick per three months, measured from the first quarter of the window; with
            // MinorTicks = 3, each month gets a subdivision.
            d_graph.HorizontalAxis.MajorIncrement = firstTime.AddMonths(3).Ticks - firstTime.Ticks;
            d_graph.HorizontalAxis.MinorTicks = 3;
            // The vertical range is 0 to 1.5 in steps of 0.5 with ten minor ticks each, so 0.05
            // per minor tick; volatility values are plotted as raw fractions (0.25, not 25).
            d_graph.VerticalAxis.MajorIncrement = 0.5M;
            d_graph.VerticalAxis.MinorTicks = 10;
            d_graph.VerticalAxis.AxisLength = 1.5M;
            d_graph.VerticalAxis.DecimalPlaces = 1;
            // Both axes are given all their parameters before ApplyChanges is called, so any new
            // axis setting must be made before these two calls to take effect.
            d_graph.HorizontalAxis.ApplyChanges();
            d_graph.VerticalAxis.ApplyChanges();

            // Add the grid lines
            d_graph.AddGraph(new DateGridGraph(4));

            // Add one graph for each line.
            d_graph.AddGraph(m_graphStat320Day);
            // Lines are added longest statistical period first and front-month implied last, so
            // the front-month line is registered after all other lines and just before the
            // crosshairs.
            d_graph.AddGraph(m_graphStat160Day);
            d_graph.AddGraph(m_graphStat80Day);
            d_graph.AddGraph(m_graphStat40Day);
            d_graph.AddGraph(m_graphStat20Day);
            d_graph.AddGraph(m_graphStat10Day);
            d_graph.AddGraph(m_graphStat5Day);
            d_graph.AddGraph(m_graphBack2Month);
            d_graph.AddGraph(m_graphBack1Month);
            d_graph.AddGraph(m_graphBackMonth);
            d_graph.AddGraph(m_graphFrontMonth);

            // Do the cross hairs last - on top of all the others.
            d_graph.AddGraph(m_graphCrosshairs);
        }

        /// <summary>
        /// Assigning a ChainMgr is what subscribes this control to UnderlyingChanged; until it is
        /// set, no history is ever requested and all lines stay empty.
        /// </summary>
        public ChainMgr ChainMgr
        {
            set
            {
                m_chainMgr = value;
                m_chainMgr.UnderlyingChanged += new EventHandler(m_chainMgr_UnderlyingChanged);
            }
            get
            {
                return m_chainMgr;
            }
        }

        public void TabActivated()
        {
        }

        public void TabDeactivated()
        {
        }

        /// <summary>
        /// Builds a point list to graph the specified volatility type.
        /// </summary>
        /// <param name="index">0 = front month, 1 = back month, 2 = back 1 month out, 3 = back 2 months out</param>
        private List<Point> BuildIVPointList(int index)
        {
            // An empty list is returned when no history has arrived yet (m_volHistory null) or
            // when index is outside 0 to 3, since vol then stays 0 for every entry and nothing
            // passes the positive check.
            List<Point> rv = new List<Point>();

            // Since same code runs whether we're building front, back, back1 or back2 lists,
            //  we need this loop to get at the appropriate vol values.
            if (m_volHistory != null)
            {
                float vol;
                // Each implied entry supplies one point: X is the entry date in ticks to match the
                // date axis, Y is the chosen expiry's value.
                foreach (IVEntry entry in m_volHistory.Implied.History)
                {
                    vol = 0;
                    switch (index)
                    {
                        case 0:
                            vol = entry.FrontIV;
                            break;
                        case 1:
                            vol = entry.BackIV;
                            break;
                        case 2:
                            vol = entry.Back1IV;
                            break;
                        case 3:
                            vol = entry.Back2IV;
                            break;
                    }

                    // If the value == 0, don't add it to the list.
                    //  This gets rid of straight lines - assumes that 0 is not a viable value.
                    if (vol > 0)
                        rv.Add(new Point(entry.Date.Ticks, vol));
                }
            }

            // Points keep the order of the history collection; e.g. entries with FrontIV 0.31, 0,
            // 0.29 give two points, and the dated zero is skipped, so the line joins the first and
            // third dates directly.
            return rv;
        }


        /// <summary>
        /// Builds a point list to graph the specified volatility type.
        /// </summary>
        /// <param name="index">0 = 5 day, 1 = 10 day, 2 = 20 day, 3 = 40 day, 4 = 80 day, 5 = 160 day, 6 = 320 day</param>
        private List<Point> BuildSVPointList(int index)
        {
            // Same contract as BuildIVPointList but over the statistical history: null history or
            // an index outside 0 to 6 yields an empty list.
            List<Point> rv = new List<Point>();

            // Since same code runs whether we're building any list,
            //  we need this loop to get at the appropriate vol values.
            if (m_volHistory != null)
            {
                float vol;
                // Values of zero or below are dropped exactly as for implied lines, so a period
                // with no data for the longer windows simply starts later on the graph.
                foreach (HVEntry entry in m_volHistory.Statistical.History)
                {
                    vol = 0;
                    switch (index)
                    {
                        case 0:
                            vol = entry.HV5;
                            break;
                        case 1:
                            vol = entry.HV10;
                            break;
                        case 2:
                            vol = entry.HV20;
                            break;
                        case 3:
                            vol = entry.HV40;
                            break;
                        case 4:
                            vol = entry.HV80;
                            break;
                        case 5:
                            vol = entry.HV160;
                            break;
                        case 6:
                            vol = entry.HV320;
                            break;
                    }

                    // If the value == 0, don't add it to the list.
                    //  This gets rid of straight lines - assumes that 0 is not a viable value.
                    if (vol > 0)
                        rv.Add(new Point(entry.Date.Ticks, vol));
                }
            }

            return rv;
        }

        /// <summary>
        /// Clears all graphs - so that the mouse does not move lines that are
        /// not being displayed.
        /// </summary>
        public void ClearAllGraphs()
        {
            // Replacing each line's points with a fresh empty list makes the Points.Count == 0
            // tests in the check handlers rebuild that line from whatever m_volHistory holds next
            // time it is shown.
            m_graphFrontMonth.Points = new List<Point>();
            m_graphBackMonth.Points = new List<Point>();
            m_graphBack1Month.Points = new List<Point>();
            m_graphBack2Month.Points = new List<Point>();
            m_graphStat5Day.Points = new List<Point>();
            m_graphStat10Day.Points = new List<Point>();
            m_graphStat20Day.Points = new List<Point>();
            m_graphStat40Day.Points = new List<Point>();
            m_graphStat80Day.Points = new List<Point>();
            m_graphStat160Day.Points = new List<Point>();
            m_graphStat320Day.Points = new List<Point>();
        }

        // 
        // Designer complains about lines not filling space.  We wait until
        //  graph's size is actually set and inform graph of this.
        //
        public void UpdateSizing()
        {
            // Forwards to the graph so that a caller can recompute layout once the control has its
            // real size; Grid_SizeChanged does the same on every resize.
            d_graph.UpdateSizing();
        }

        #region Chart Visibility Event Handlers ////////////////////////////////////////


        /// <summary>
        /// Points are built only on first display after a clear; if the history holds no positive
        /// values for this line, the list stays empty and the build is repeated on each later
        /// check.
        /// </summary>
        private void d_chkIVFrontMonth_Checked(object sender, RoutedEventArgs e)
        {
            if (m_graphFrontMonth.Points.Count == 0)
                m_graphFrontMonth.Points = BuildIVPointList(0);

            // The line and its value readout become visible together, so the crosshair labels only
            // appear for lines that are shown.
            m_graphFrontMonth.Visibility = Visibility.Visible;
            d_stkFrontMonthVol.Visibility = Visibility.Visible;
            d_lblFrontMonthVol.Visibility = Visibility.Visible;
        }

        private void d_chkIVBackMonth_Checked(object sender, RoutedEventArgs e)
        {
            if (m_graphBackMonth.Points.Count == 0)
                m_graphBackMonth.Points = BuildIVPointList(1);

            m_graphBackMonth.Visibility = Visibility.Visible;
            d_stkBackMonthVol.Visibility = Visibility.Visible;
            d_lblBackMonthVol.Visibility = Visibility.Visible;
        }

        private void d_chkIVBack1_Checked(object sender, RoutedEventArgs e)
        {
            if (m_graphBack1Month.Points.Count == 0)
                m_graphBack1Month.Points = BuildIVPointList(2);

            m_graphBack1Month.Visibility = Visibility.Visible;
            d_stkBack1MonthVol.Visibility = Visibility.Visible;
            d_lblBack1MonthVol.Visibility = Visibility.Visible;
        }

        private void d_chkIVBack2_Checked(object sender, RoutedEventArgs e)
        {
            if (m_graphBack2Month.Points.Count == 0)
                m_graphBack2Month.Points = BuildIVPointList(3);

            m_graphBack2Month.Visibility = Visibility.Visible;
            d_stkBack2MonthVol.Visibility = Visibility.Visible;
            d_lblBack2MonthVol.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Unchecking only hides the line and keeps its points, so re-checking shows it again
        /// without rebuilding; the line uses Hidden while its labels use Collapsed so they give up
        /// their layout space.
        /// </summary>
        private void d_chkIVFrontMonth_Unchecked(object sender, RoutedEventArgs e)
        {
            m_graphFrontMonth.Visibility = Visibility.Hidden;
            d_stkFrontMonthVol.Visibility = Visibility.Collapsed;
            d_lblFrontMonthVol.Visibility = Visibility.Collapsed;
        }

        private void d_chkIVBackMonth_Unchecked(object sender, RoutedEventArgs e)
        {
            m_graphBackMonth.Visibility = Visibility.Hidden;
            d_stkBackMonthVol.Visibility = Visibility.Collapsed;
            d_lblBackMonthVol.Visibility = Visibility.Collapsed;
        }

        private void d_chkIVBack1_Unchecked(object sender, RoutedEventArgs e)
        {
            m_graphBack1Month.Visibility = Visibility.Hidden;
            d_stkBack1MonthVol.Visibility = Visibility.Collapsed;
            d_lblBack1MonthVol.Visibility = Visibility.Collapsed;
        }

        private void d_chkIVBack2_Unchecked(object sender, RoutedEventArgs e)
        {
            m_graphBack2Month.Visibility = Visibility.Hidden;
            d_stkBack2MonthVol.Visibility = Visibility.Collapsed;
            d_lblBack2MonthVol.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Each line below is built if still empty before it is shown; the front month is only made
        /// visible here, as it is built when the history arrives.
        /// </summary>
        private void d_cmdIVSelectAll_Click(object sender, RoutedEventArgs e)
        {
            d_chkIVFrontMonth.IsChecked = true;
            m_graphFrontMonth.Visibility = Visibility.Visible;
            if (m_graphBackMonth.Points.Count == 0)
                m_graphBackMonth.Points = BuildIVPointList(1);
            d_chkIVBackMonth.IsChecked = true;
            m_graphBackMonth.Visibility = Visibility.Visible;
            if (m_graphBack1Month.Points.Count == 0)
                m_graphBack1Month.Points = BuildIVPointList(2);
            d_chkIVBack1.IsChecked = true;
            m_graphBack1Month.Visibility = Visibility.Visible;
            if (m_graphBack2Month.Points.Count == 0)
                m_graphBack2Month.Points = BuildIVPointList(3);
            d_chkIVBack2.IsChecked = true;
            m_graphBack2Month.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Only check state and line visibility change here; points are kept, so selecting the
        /// lines again later needs no rebuild.
        /// </summary>
        private void d_cmdIVClearAll_Click(object sender, RoutedEventArgs e)
        {
            d_chkIVFrontMonth.IsChecked = false;
            d_chkIVBackMonth.IsChecked = false;
            d_chkIVBack1.IsChecked = false;
            d_chkIVBack2.IsChecked = false;
            m_graphFrontMonth.Visibility = Visibility.Hidden;
            m_graphBackMonth.Visibility = Visibility.Hidden;
            m_graphBack1Month.Visibility = Visibility.Hidden;
            m_graphBack2Month.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Statistical handlers follow the same lazy pattern as the implied ones, with
        /// BuildSVPointList indexes 0 to 6 mapping to the 5- to 320-day lines.
        /// </summary>
        private void d_chkSV5_Checked(object sender, RoutedEventArgs e)
        {
            if (m_graphStat5Day.Points.Count == 0)
                m_graphStat5Day.Points = BuildSVPointList(0);

            m_graphStat5Day.Visibility = Visibility.Visible;
            d_stkStat5DayVol.Visibility = Visibility.Visible;
            d_lblStat5DayVol.Visibility = Visibility.Visible;
        }

        private void d_chkSV10_Checked(object sender, RoutedEventArgs e)
        {
            if (m_graphStat10Day.Points.Count == 0)
                m_graphStat10Day.Points = BuildSVPointList(1);

            m_graphStat10Day.Visibility = Visibility.Visible;
            d_stkStat10DayVol.Visibility = Visibility.Visible;
            d_lblStat10DayVol.Visibility = Visibility.Visible;
        }

        private void d_chkSV20_Checked(object sender, RoutedEventArgs e)
        {
            if (m_graphStat20Day.Points.Count == 0)
                m_graphStat20Day.Points = BuildSVPointList(2);

            m_graphStat20Day.Visibility = Visibility.Visible;
            d_stkStat20DayVol.Visibility = Visibility.Visible;
            d_lblStat20DayVol.Visibility = Visibility.Visible;
        }

        private void d_chkSV40_Checked(object sender, RoutedEventArgs e)
        {
            if (m_graphStat40Day.Points.Count == 0)
                m_graphStat40Day.Points = BuildSVPointList(3);

            m_graphStat40Day.Visibility = Visibility.Visible;
            d_stkStat40DayVol.Visibility = Visibility.Visible;
            d_lblStat40DayVol.Visibility = Visibility.Visible;
        }

        private void d_chkSV80_Checked(object sender, RoutedEventArgs e)
        {
            if (m_graphStat80Day.Points.Count == 0)
                m_graphStat80Day.Points = BuildSVPointList(4);

            m_graphStat80Day.Visibility = Visibility.Visible;
            d_stkStat80DayVol.Visibility = Visibility.Visible;
            d_lblStat80DayVol.Visibility = Visibility.Visible;
        }

        private void d_chkSV160_Checked(object sender, RoutedEventArgs e)
        {
            if (m_graphStat160Day.Points.Count == 0)
                m_graphStat160Day.Points = BuildSVPointList(5);

            m_graphStat160Day.Visibility = Visibility.Visible;
            d_stkStat160DayVol.Visibility = Visibility.Visible;
            d_lblStat160DayVol.Visibility = Visibility.Visible;
        }

        private void d_chkSV320_Checked(object sender, RoutedEventArgs e)
        {
            if (m_graphStat320Day.Points.Count == 0)
                m_graphStat320Day.Points = BuildSVPointList(6);

            m_graphStat320Day.Visibility = Visibility.Visible;
            d_stkStat320DayVol.Visibility = Visibility.Visible;
            d_lblStat320DayVol.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// As with the implied lines, the points survive hiding and the value label and its panel
        /// collapse.
        /// </summary>
        private void d_chkSV5_Unchecked(object sender, RoutedEventArgs e)
        {
            m_graphStat5Day.Visibility = Visibility.Hidden;
            d_stkStat5DayVol.Visibility = Visibility.Collapsed;
            d_lblStat5DayVol.Visibility = Visibility.Collapsed;
        }

        private void d_chkSV10_Unchecked(object sender, RoutedEventArgs e)
        {
            m_graphStat10Day.Visibility = Visibility.Hidden;
            d_stkStat10DayVol.Visibility = Visibility.Collapsed;
            d_lblStat10DayVol.Visibility = Visibility.Collapsed;
        }

        private void d_chkSV20_Unchecked(object sender, RoutedEventArgs e)
        {
            m_graphStat20Day.Visibility = Visibility.Hidden;
            d_stkStat20DayVol.Visibility = Visibility.Collapsed;
            d_lblStat20DayVol.Visibility = Visibility.Collapsed;
        }

        private void d_chkSV40_Unchecked(object sender, RoutedEventArgs e)
        {
            m_graphStat40Day.Visibility = Visibility.Hidden;
            d_stkStat40DayVol.Visibility = Visibility.Collapsed;
            d_lblStat40DayVol.Visibility = Visibility.Collapsed;
        }

        private void d_chkSV80_Unchecked(object sender, RoutedEventArgs e)
        {
            m_graphStat80Day.Visibility = Visibility.Hidden;
            d_stkStat80DayVol.Visibility = Visibility.Collapsed;
            d_lblStat80DayVol.Visibility = Visibility.Collapsed;
        }

        private void d_chkSV160_Unchecked(object sender, RoutedEventArgs e)
        {
            m_graphStat160Day.Visibility = Visibility.Hidden;
            d_stkStat160DayVol.Visibility = Visibility.Collapsed;
            d_lblStat160DayVol.Visibility = Visibility.Collapsed;
        }

        private void d_chkSV320_Unchecked(object sender, RoutedEventArgs e)
        {
            m_graphStat320Day.Visibility = Visibility.Hidden;
            d_stkStat320DayVol.Visibility = Visibility.Collapsed;
            d_lblStat320DayVol.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Check boxes are set first and then every empty line is built and shown, so all seven
        /// statistical lines end up visible with data from the current history.
        /// </summary>
        private void d_cmdSVSelectAll_Click(object sender, RoutedEventArgs e)
        {
            d_chkSV5.IsChecked = true;
            d_chkSV10.IsChecked = true;
            d_chkSV20.IsChecked = true;
            d_chkSV40.IsChecked = true;
            d_chkSV80.IsChecked = true;
            d_chkSV160.IsChecked = true;
            d_chkSV320.IsChecked = true;

            if (m_graphStat5Day.Points.Count == 0)
                m_graphStat5Day.Points = BuildSVPointList(0);
            m_graphStat5Day.Visibility = Visibility.Visible;

            if (m_graphStat10Day.Points.Count == 0)
                m_graphStat10Day.Points = BuildSVPointList(1);
            m_graphStat10Day.Visibility = Visibility.Visible;

            if (m_graphStat20Day.Points.Count == 0)
                m_graphStat20Day.Points = BuildSVPointList(2);
            m_graphStat20Day.Visibility = Visibility.Visible;

            if (m_graphStat40Day.Points.Count == 0)
                m_graphStat40Day.Points = BuildSVPointList(3);
            m_graphStat40Day.Visibility = Visibility.Visible;

            if (m_graphStat80Day.Points.Count == 0)
                m_graphStat80Day.Points = BuildSVPointList(4);
            m_graphStat80Day.Visibility = Visibility.Visible;

            if (m_graphStat160Day.Points.Count == 0)
                m_graphStat160Day.Points = BuildSVPointList(5);
            m_graphStat160Day.Visibility = Visibility.Visible;

            if (m_graphStat320Day.Points.Count == 0)
                m_graphStat320Day.Points = BuildSVPointList(6);
            m_graphStat320Day.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Hides all seven statistical lines without touching their points.
        /// </summary>
        private void d_cmdSVClearAll_Click(object sender, RoutedEventArgs e)
        {
            d_chkSV5.IsChecked = false;
            d_chkSV10.IsChecked = false;
            d_chkSV20.IsChecked = false;
            d_chkSV40.IsChecked = false;
            d_chkSV80.IsChecked = false;
            d_chkSV160.IsChecked = false;
            d_chkSV320.IsChecked = false;

            m_graphStat5Day.Visibility = Visibility.Hidden;
            m_graphStat10Day.Visibility = Visibility.Hidden;
            m_graphStat20Day.Visibility = Visibility.Hidden;
            m_graphStat40Day.Visibility = Visibility.Hidden;
            m_graphStat80Day.Visibility = Visibility.Hidden;
            m_graphStat160Day.Visibility = Visibility.Hidden;
            m_graphStat320Day.Visibility = Visibility.Hidden;
        }


        /// <summary>
        /// Runs on each underlying change: the view returns to front-month only, the boxes are
        /// locked while data loads, and a new numbered request is issued.
        /// </summary>
        void m_chainMgr_UnderlyingChanged(object sender, EventArgs e)
        {
            try
            {
                // Set check boxes
                d_chkIVFrontMonth.IsChecked = true;
                // Front month stays checked because OnMarshallGetVols builds only that line when
                // the new history arrives.
                d_chkIVBackMonth.IsChecked = false;
                d_chkIVBack1.IsChecked = false;
                d_chkIVBack2.IsChecked = false;
                d_chkSV5.IsChecked = false;
                d_chkSV10.IsChecked = false;
                d_chkSV20.IsChecked = false;
                d_chkSV40.IsChecked = false;
                d_chkSV80.IsChecked = false;
                d_chkSV160.IsChecked = false;
                d_chkSV320.IsChecked = false;

                // Don't let the vertical line move around if they are checking out vols.
                d_chkIVFrontMonth.IsEnabled = false;
                // Boxes stay disabled until OnMarshallGetVols re-enables them; if no underlying is
                // returned or the request fails, they remain disabled until a later underlying
                // change succeeds.
                d_chkIVBackMonth.IsEnabled = false;
                d_chkIVBack1.IsEnabled = false;
                d_chkIVBack2.IsEnabled = false;
                d_chkSV5.IsEnabled = false;
                d_chkSV10.IsEnabled = false;
                d_chkSV20.IsEnabled = false;
                d_chkSV40.IsEnabled = false;
                d_chkSV80.IsEnabled = false;
                d_chkSV160.IsEnabled = false;
                d_chkSV320.IsEnabled = false;
                
                // Erase all of the graphs
                ClearAllGraphs();

                // ClearAllGraphs runs after the check boxes are reset, so any points the lines
                // still hold from the previous underlying are emptied before the new request is
                // made.
                List<Security> underlying = m_chainMgr.GetCurrentUnderlying();
                // The counter is incremented before the empty check, so even when no request is
                // sent, any answer still pending for the previous underlying no longer matches and
                // is dropped.
                int request = ++m_volRequest;
                if (underlying.Count > 0)
                {
                    // Get the implied volatilities for this symbol 
                    Action<String, Action<VolatilityHistory>> workerAsync = this.m_chainMgr.GetVolatilities;
                    // Only the first security in the list is queried. The delegate runs on a
                    // background thread, and the lambda captures this call's request number so the
                    // answer can be matched later; the history comes back through OnGetVols.
                    workerAsync.BeginInvoke(underlying[0].Symbol, history => OnGetVols(history, request), null, null);
                }
            }
            catch (Exception err)
            {
                // Any exception is logged and swallowed, which leaves the check boxes in whatever
                // state they had reached.
                Log.Error(err);
            }
        }



        // Called by th worker thread; an answer to an earlier request than the latest is dropped.
        private void OnGetVols(VolatilityHistory history, int request)
        {
            // The comparison with m_volRequest happens inside the dispatched action, so it reads
            // the counter on the UI thread, the same thread that increments it.
            try
            {
                // Example: underlying A sends request 1, then B sends request 2; if A's history
                // arrives afterwards, 1 != 2 and it is discarded, so B's lines are never
                // overwritten by A's data.
                this.Dispatcher.BeginInvoke(new Action(() => { if (request == m_volRequest) OnMarshallGetVols(history); }));
            }
            catch (Exception err)
            {
                Log.Error(err);
            }
        }

        /// <summary>
        /// Runs on the UI thread only for the latest request; it installs the new history, unlocks
        /// the boxes and draws the front month.
        /// </summary>
        private void OnMarshallGetVols(VolatilityHistory history)
        {
            try
            {
                // Every later lazy build in the check handlers reads this history, so lines
                // checked from now on show the new underlying.
                m_volHistory = history;

                // Turn back on all of the check boxes
                d_chkIVFrontMonth.IsEnabled = true;
                d_chkIVBackMonth.IsEnabled = true;
                d_chkIVBack1.IsEnabled = true;
                d_chkIVBack2.IsEnabled = true;
                d_chkSV5.IsEnabled = true;
                d_chkSV10.IsEnabled = true;
                d_chkSV20.IsEnabled = true;
                d_chkSV40.IsEnabled = true;
                d_chkSV80.IsEnabled = true;
                d_chkSV160.IsEnabled = true;
                d_chkSV320.IsEnabled = true;

                // Add the first graph (these were deleted by ClearAllGraphs())
                // No need to build points list - only front month selected at this point.
                m_graphFrontMonth.Points = BuildIVPointList(0);
            }
            catch (Exception err)
            {
                Log.Error(err);
            }
        }

        /// <summary>
        /// The crosshair's X is a tick count on the date axis, so casting it to long gives back the
        /// DateTime under the mouse, shown as a short date; Y is shown as the raw axis value to two
        /// decimals.
        /// </summary>
        private void m_graphCrosshairs_MousePositionChanged(object sender, EventArgs e)
        {
            // Update all labels that show value
            DateTime dt = new DateTime((long)m_graphCrosshairs.MousePosition.X);
            d_lblCursorDate.Content = dt.ToString("d");
            d_lblCursorVolatility.Content = m_graphCrosshairs.MousePosition.Y.ToString("F2");
            string formatString = "F2";

            // Each line is queried at the mouse date; a NaN result, e.g. for a line with no points
            // or a date it does not cover, clears that label instead of showing a number.
            double yVal = m_graphFrontMonth.GetY(m_graphCrosshairs.MousePosition.X);
            d_lblFrontMonthVol.Content = Double.IsNaN(yVal) ? "" : yVal.ToString(formatString);

            yVal = m_graphBackMonth.GetY(m_graphCrosshairs.MousePosition.X);
            d_lblBackMonthVol.Content = Double.IsNaN(yVal) ? "" : yVal.ToString(formatString);

            yVal = m_graphBack1Month.GetY(m_graphCrosshairs.MousePosition.X);
            d_lblBack1MonthVol.Content = Double.IsNaN(yVal) ? "" : yVal.ToString(formatString);

            yVal = m_graphBack2Month.GetY(m_graphCrosshairs.MousePosition.X);
            d_lblBack2MonthVol.Content = Double.IsNaN(yVal) ? "" : yVal.ToString(formatString);

            yVal = m_graphStat5Day.GetY(m_graphCrosshairs.MousePosition.X);
            d_lblStat5DayVol.Content = Double.IsNaN(yVal) ? "" : yVal.ToString(formatString);

            yVal = m_graphStat10Day.GetY(m_graphCrosshairs.MousePosition.X);
            d_lblStat10DayVol.Content = Double.IsNaN(yVal) ? "" : yVal.ToString(formatString);

            yVal = m_graphStat20Day.GetY(m_graphCrosshairs.MousePosition.X);
            d_lblStat20DayVol.Content = Double.IsNaN(yVal) ? "" : yVal.ToString(formatString);

            yVal = m_graphStat40Day.GetY(m_graphCrosshairs.MousePosition.X);
            d_lblStat40DayVol.Content = Double.IsNaN(yVal) ? "" : yVal.ToString(formatString);

            yVal = m_graphStat80Day.GetY(m_graphCrosshairs.MousePosition.X);
            d_lblStat80DayVol.Content = Double.IsNaN(yVal) ? "" : yVal.ToString(formatString);

            yVal = m_graphStat160Day.GetY(m_graphCrosshairs.MousePosition.X);
            d_lblStat160DayVol.Content = Double.IsNaN(yVal) ? "" : yVal.ToString(formatString);

            yVal = m_graphStat320Day.GetY(m_graphCrosshairs.MousePosition.X);
            d_lblStat320DayVol.Content = Double.IsNaN(yVal) ? "" : yVal.ToString(formatString);
        }

        private void m_graphCrosshairs_CrosshairsNotVisible(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Only the cursor date and value labels are shown here; the per-line labels follow their
        /// check boxes.
        /// </summary>
        private void m_graphCrosshairs_CrosshairsVisible(object sender, EventArgs e)
        {
            d_lblCursorDate.Visibility = Visibility.Visible;
            d_lblCursorVolatility.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Resizing the grid forwards to d_graph.UpdateSizing so the lines track the grid's current
        /// size.
        /// </summary>
        private void Grid_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            d_graph.UpdateSizing();
        }
        #endregion ////////////////////////////////////////////////////////////////////

        /// <summary>
        /// Held so the UnderlyingChanged handler can fetch the current underlying and start
        /// GetVolatilities.
        /// </summary>
        private ChainMgr m_chainMgr;
        /// <summary>
        /// Null until the first answer arrives; the point builders return empty lists while it is
        /// null.
        /// </summary>
        private VolatilityHistory m_volHistory;
        /// <summary>
        /// Increments once per underlying change; only the answer whose captured number equals it
        /// is applied, and it is read and written only on the UI thread.
        /// </summary>
        private int m_volRequest;

        // Create graphs for each line to be displays
        LineGraph m_graphFrontMonth = new LineGraph(new List<Point>(), Brushes.Black, 2.0);
        /// <summary>
        /// Every line is created with an empty point list and width 2.0, so its first check builds
        /// it; the colours only tell the lines apart.
        /// </summary>
        LineGraph m_graphBackMonth = new LineGraph(new List<Point>(), Brushes.Blue, 2.0);
        LineGraph m_graphBack1Month = new LineGraph(new List<Point>(), Brushes.Green, 2.0);
        LineGraph m_graphBack2Month = new LineGraph(new List<Point>(), Brushes.Red, 2.0);
        LineGraph m_graphStat5Day = new LineGraph(new List<Point>(), Brushes.LightGreen, 2.0);
        LineGraph m_graphStat10Day = new LineGraph(new List<Point>(), Brushes.Pink, 2.0);
        LineGraph m_graphStat20Day = new LineGraph(new List<Point>(), Brushes.LightBlue, 2.0);
        LineGraph m_graphStat40Day = new LineGraph(new List<Point>(), Brushes.Orange, 2.0);
        LineGraph m_graphStat80Day = new LineGraph(new List<Point>(), Brushes.Violet, 2.0);
        LineGraph m_graphStat160Day = new LineGraph(new List<Point>(), Brushes.Yellow, 2.0);
        LineGraph m_graphStat320Day = new LineGraph(new List<Point>(), Brushes.Tan, 2.0);

        // Graph containing the crosshairs
        CrosshairsGraph m_graphCrosshairs = new CrosshairsGraph();
    }
}
