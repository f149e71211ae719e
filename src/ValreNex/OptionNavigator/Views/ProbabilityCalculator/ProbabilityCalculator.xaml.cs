/*
 * Lets a user enter an underlying price, volatility, days left and an upper and lower price bound,
 * then runs a Monte Carlo calculation through MonteCarloCalc and shows the resulting percentages,
 * a distribution graph and a probability-over-time graph. A Go click reads the text boxes and
 * calls BeginCalculate with two callbacks; both move their work onto the Dispatcher thread, where
 * progress updates the bar and completion fills the results and rebuilds the distribution graph.
 * The Go button's Tag holds a GoState that the click handler and the progress handler share to
 * start, cancel and reset a run. A bound width (the straddle box) and the upside and downside
 * boxes are kept in step through m_bUpdatingStraddle. Resizes restart a one-second timer that
 * rebuilds both graphs once the resizing stops, and an underlying change from the ChainMgr fills
 * in price, volatility and bound width.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using ValreNex.OptionNavigator.CoreResources;
using ValreNex.OptionNavigator.CoreResources;
using ValreNex.OptionNavigator.Views.MarketControls.Graphing;
using ValreNex.OptionNavigator.Views.GenericControls.Graphing;
using ValreNex.OptionNavigator.Models.MathLib;
using ValreNex.OptionNavigator.Models.MarketClasses;
using ValreNex.OptionNavigator.Controllers.ClientControllers;
using System.Windows.Threading;

namespace ValreNex.OptionNavigator.Views.ProbabilityCalculator
{
    /// <summary>
    /// Interaction logic for ProbabilityCalculator.xaml
    /// </summary>
    public partial class ProbabilityCalculator : UserControl
    {
        /// <summary>
        /// Run state kept in d_cmdGo.Tag: Go means a click starts a run, Cancel means a run is
        /// active and a click will request a stop, and Cancelled tells the progress handler to
        /// return false. The completion handler always puts the Tag back to Go.
        /// </summary>
        private enum GoState
        {
            Go,
            Cancel,
            Cancelled
        }

        /// <summary>
        /// True while code, not the user, is writing the upside, downside or straddle boxes, so the
        /// TextChanged handlers of those boxes can tell the two apart and do not clear or recompute
        /// each other in a loop.
        /// </summary>
        private bool m_bUpdatingStraddle;
        /// <summary>
        /// A single calculator is reused for every run; each BeginCalculate is matched by the
        /// EndCalculate call in m_calculator_CalculateCompleted.
        /// </summary>
        private MonteCarloCalc m_calculator = new MonteCarloCalc();
        /// <summary>
        /// The three probability layers differ only in their first argument and colour;
        /// RebuildProbabilityGraph builds replacements the same way, so a change here has to be
        /// repeated there.
        /// </summary>
        private ProbabilityGraph m_graphProb50 = new ProbabilityGraph(.50, Brushes.Blue, 45);
        private ProbabilityGraph m_graphProb25 = new ProbabilityGraph(.25, Brushes.LightBlue, 45);
        private ProbabilityGraph m_graphProb10 = new ProbabilityGraph(.10, Brushes.AliceBlue, 45);
        private MeasureGraph m_graphMeasure = new MeasureGraph();
        private DistributionGraph m_graphDistribution = new DistributionGraph();
        /// <summary>
        /// Debounce timer for resizing: every SizeChanged stops and restarts it, so its Tick fires
        /// one interval after the last resize, not once per resize event.
        /// </summary>
        private DispatcherTimer m_timerUpdateGraphs = new DispatcherTimer();
        /// <summary>
        /// One dialog instance is kept and shown again on each click; after OK its Days and
        /// UsingTradingDays values are read back.
        /// </summary>
        private FormTradingDaysCalculator m_dlgCalendar = new FormTradingDaysCalculator();

        //*******************************************************************
        //  CTr
        //*******************************************************************
        public ProbabilityCalculator()
        {
            // Must run first, because every d_ control used below is created by the XAML load.
            InitializeComponent();
            
            // A one-second interval, so graphs are rebuilt one second after the control stops
            // changing size.
            m_timerUpdateGraphs.Interval = new TimeSpan(0, 0, 1);
            m_timerUpdateGraphs.Tick += new EventHandler(m_timerUpdateGraphs_Tick);
            m_graphMeasure.Color = Brushes.Black;
            // Fill brushes come from the control's resource dictionary; the "as Brush" cast gives
            // null if a key holds something other than a Brush.
            m_graphProb50.FillColor = Resources["r_brushBlue"] as Brush;
            m_graphProb25.FillColor = Resources["r_brushLightBlue"] as Brush;
            m_graphProb10.FillColor = Resources["r_brushVLBlue"] as Brush;
            // Only the 50% layer reports completion; its handler hides the working label.
            m_graphProb50.CalculationsDone += new EventHandler(m_graphProb50_CalculationsDone);
            // The horizontal axis is measured in DateTime ticks: 60 days is 60 × 864,000,000,000 =
            // 51,840,000,000,000 ticks, with a major mark every 30 days and the origin at today's
            // ticks.
            d_graphProbability.Width = double.NaN;
            d_graphProbability.HorizontalAxis.AxisLength = TimeSpan.FromDays(60).Ticks;
            d_graphProbability.HorizontalAxis.MajorIncrement = TimeSpan.FromDays(30).Ticks;
            d_graphProbability.HorizontalAxis.FormatString = "y";
            d_graphProbability.VerticalAxis.DecimalPlaces = 0;
            d_graphProbability.VerticalAxis.MajorIncrement = 5;
            d_graphProbability.VerticalAxis.AxisLength = 15;
            d_graphProbability.Origin = new Point(DateTime.Today.Ticks, -1);
            // Layers are added in the same order that RebuildProbabilityGraph uses for the
            // replacement panel.
            d_graphProbability.AddGraph(m_graphProb50);
            d_graphProbability.AddGraph(m_graphProb25);
            d_graphProbability.AddGraph(m_graphProb10);
            d_graphProbability.AddGraph(new GridGraph(Brushes.Gray, true));
            d_graphProbability.AddGraph(new RectangleGraph() { Fill = Brushes.Red });
            d_graphProbability.AddGraph(m_graphMeasure);

            // Same three layers, in the same order, that RebuildDistributionGraph adds to its new
            // panel.
            d_graphDistribution.AddGraph(new GridGraph(new SolidColorBrush(Color.FromRgb(50,50,50)), true));            
            d_graphDistribution.AddGraph(m_graphDistribution);            
            d_graphDistribution.AddGraph(new RectangleGraph() { Fill = Brushes.Red });

            // Starts in the Go state so the first click launches a run.
            d_cmdGo.Tag = GoState.Go;

            // Default bound width of 5 until an underlying sets it from the price.
            Limits = 5;
            // Default horizon: the third Friday of next month. Only the year and month of
            // AddMonths(1) are kept, so a month-end date such as January 31 still lands in
            // February before the day is replaced by the third Friday.
            DateTime expires = DateTime.Now;
            expires = expires.AddMonths(1);
            expires = new DateTime(expires.Year, expires.Month, global::ValreNex.Journal.TradingDays.ThirdFriday(expires.Year, expires.Month));
            // Trading days are counted from today to the day after that Friday; UserControl_Loaded
            // repeats this same calculation.
            int days = global::ValreNex.Journal.TradingDays.CalculateTradingDays(DateTime.Today, expires.Date.AddDays(1));
            // Goes through the TradingDays setter, which also sets the days slider's maximum.
            TradingDays = days;
        }
        #region Properties
        //*******************************************************************
        //  ChainMgr
        //*******************************************************************
        public ChainMgr ChainMgr
        {
            // No field of its own; the manager lives on the embedded underlying control.
            get { return d_underlyingCtrl.ChainMgr; }
            set
            {
                d_underlyingCtrl.ChainMgr = value;
                // The handler is attached to the manager as read back from d_underlyingCtrl, and
                // refreshes price, volatility and bound width whenever the underlying changes.
                d_underlyingCtrl.ChainMgr.UnderlyingChanged += new EventHandler(ChainMgr_UnderlyingChanged);
            }
        }
        //*******************************************************************
        //  Price
        //*******************************************************************
        public decimal Price
        {
            // Reads straight from the text box each time, so it reflects whatever the user has
            // typed.
            get { return d_txtStockPrice.Text.SafeParseDecimal(-1); }
            set
            {
                // Truncates toward zero to cents: 123.456 × 100 = 12345.6, cast to 12345, divided
                // by 100 gives 123.45. A scaled value outside the int range makes the cast throw
                // OverflowException.
                value = (int)(value * 100) / 100.0M;
                d_txtStockPrice.Text = value.ToString();
                // Slider ranges follow the price: underlying and upside run up to twice the price,
                // the upside starts one cent above it, and the downside and straddle sliders stop
                // at the price.
                d_UnderlyingPriceSlider.Maximum = (double)value * 2;
                d_StraddleSlider.Maximum = (double)value;
                d_UpsidePriceSlider.Maximum = (double)value * 2;
                d_UpsidePriceSlider.Minimum = (double)value + .01;
                d_DownsidePriceSlider.Maximum = (double)value;
                // The straddle slider starts at 5% of the price, truncated to cents: 87.30 × 0.05
                // = 4.365, × 100 = 436.5, cast to 436, giving 4.36.
                d_StraddleSlider.Value = (int)(value * 0.05M * 100) / 100.0;
            }
        }
        //*******************************************************************
        //  Limits
        //*******************************************************************
        public decimal Limits
        {
            // The bound width is the straddle box; CalcStraddle adds it to and subtracts it from
            // the price to get the upside and downside.
            get { return d_txtStraddle.Text.SafeParseDecimal(-1); }
            set
            {
                d_txtStraddle.Text = value.ToString();
            }
        }
        //*******************************************************************
        //  UpsidePrice
        //*******************************************************************
        public decimal UpsidePrice
        {
            get { return d_txtUpsidePrice.Text.SafeParseDecimal(-1); }
            set 
            { 
                d_txtUpsidePrice.Text = value.ToString(); 
            }
        }
        //*******************************************************************
        //  DownsidePrice
        //*******************************************************************
        public decimal DownsidePrice
        {
            get { return d_txtDownsidePrice.Text.SafeParseDecimal(-1); }
            set
            {
                d_txtDownsidePrice.Text = value.ToString();
            }
        }
        //*******************************************************************
        //  TradingDays
        //*******************************************************************
        public int TradingDays
        {
            // int.Parse throws on empty or non-integer text; d_txtDaysLeft_LostFocus rewrites the
            // box as an integer so this normally parses.
            get { return int.Parse(d_txtDaysLeft.Text); }
            set
            {
                d_txtDaysLeft.Text = value.ToString();
                // The slider maximum is fixed at 120 whatever value is set.
                d_TradingDaysSlider.Maximum = 120;
            }
        }
        //*******************************************************************
        //  Volatility
        //*******************************************************************
        public decimal Volatility
        {
            get { return (decimal)d_txtVolatility.Text.ToDouble(); }
            set
            {
                // Clamped to at least 0.01 and shown with two decimals: 0 becomes "0.01" and 0.256
                // becomes "0.26".
                value = Math.Max(.01M, value);
                d_txtVolatility.Text = string.Format("{0:f2}", value);
            }
        }
        #endregion
        //*******************************************************************
        //  CalcStraddle
        //*******************************************************************
        private void CalcStraddle()
        {
            // Skips work before XAML load has finished and while either source box is empty.
            if (IsInitialized && d_txtStockPrice.Text.Length > 0 && d_txtStraddle.Text.Length > 0)
            {
                // With the flag set, the upside and downside TextChanged handlers leave the
                // straddle box alone. Example: price 50 and width 5 give upside 55 and downside
                // 45.
                m_bUpdatingStraddle = true;
                decimal straddle = d_txtStraddle.Text.SafeParseDecimal(-1);
                decimal current = d_txtStockPrice.Text.SafeParseDecimal(-1);
                d_txtUpsidePrice.Text = (current + straddle).ToString();
                d_txtDownsidePrice.Text = (current - straddle).ToString();
                m_bUpdatingStraddle = false;
            }
        }
        //*******************************************************************
        //  ClearProbabilityGraphs
        //*******************************************************************
        private void ClearProbabilityGraphs()
        {
            // Clears the probability layers and the measure layer; the distribution graph is left
            // as it is.
            m_graphProb25.Clear();
            m_graphProb50.Clear();
            m_graphProb10.Clear();
            m_graphMeasure.Clear();
        }
        //*******************************************************************
        //  UpdateGraphs
        //  
        //  Sizes the probability graph from the price and volatility of the
        //  underlying and picks a vertical major increment that suits the
        //  size of the standard deviation.
        //*******************************************************************
        private void UpdateGraphs()
        {
            // Worked case: price 50 and volatility 0.30 give stdDev 15, which falls in the
            // under-100 branch and gives an increment of 10. A NaN price makes every comparison
            // false, so the increment stays at its initial 1.
            double price = d_txtStockPrice.Text.SafeParseDouble(double.NaN);
            double volatility = (double)Volatility;
            double stdDev = price * volatility;
            decimal majorIncrement = 1;
            if (stdDev < 1)
            {
                majorIncrement = .1M;
            }
            else if (stdDev < 10)
            {
                majorIncrement = 1;
            }
            else if (stdDev < 100)
            {
                majorIncrement = 10;
            }
            else if (stdDev < 1000)
            {
                majorIncrement = 10;
            }
            else if (stdDev < 10000)
            {
                majorIncrement = 100;
            }
            else if (stdDev < 100000)
            {
                majorIncrement = 1000;
            }
            else if (stdDev < 1000000)
            {
                majorIncrement = 10000;
            }
            // int.TryParse writes 0 into days when the text does not parse, so only the cap below
            // limits the axis length; a valid entry above 45 is shown as 45 days.
            int days = 45;
            int.TryParse(d_txtDaysLeft.Text, out days);
            if (days > 45) days = 45;
            d_graphProbability.HorizontalAxis.AxisLength = TimeSpan.FromDays(days).Ticks;
            // The vertical axis spans 0.6 × stdDev centred on the price: with price 50 and stdDev
            // 15 the length is 9 and the origin is 45.5, so the axis covers 45.5 to 54.5.
            d_graphProbability.VerticalAxis.AxisLength = (decimal)(stdDev * .6);
            d_graphProbability.Origin = new Point(
                DateTime.Today.Ticks, 
                price - (double)d_graphProbability.VerticalAxis.AxisLength / 2.0  );
            d_graphProbability.VerticalAxis.MajorIncrement = majorIncrement;
            // Axis settings are applied only after every property has been set.
            d_graphProbability.VerticalAxis.ApplyChanges();
            d_graphProbability.HorizontalAxis.ApplyChanges();
            // Days is set on every layer before RunCalcs so each calculation uses the same horizon
            // as the axis.
            m_graphProb50.Days = days;
            m_graphProb25.Days = days;
            m_graphProb10.Days = days;
            m_graphProb50.RunCalcs(price, volatility);
            m_graphProb25.RunCalcs(price, volatility);
            m_graphProb10.RunCalcs(price, volatility);
        }
        //*******************************************************************
        //  RebuildDistributionGraph
        //*******************************************************************
        private void RebuildDistributionGraph()
        {
            // Replaces the whole panel instead of reusing it: the old one is removed from the
            // grid, and a new panel goes into row 1 with a new DistributionGraph and the same
            // three layers the constructor adds.
            d_gridGraphs1.Children.Remove(d_graphDistribution);
            d_graphDistribution = new GraphPanel();
            d_graphDistribution.Foreground = Brushes.White;
            d_graphDistribution.Background = Brushes.Black;
            d_graphDistribution.Margin = new Thickness(8,4,4,4);
            d_graphDistribution.SetValue(Grid.RowProperty, 1);
            d_gridGraphs1.Children.Add(d_graphDistribution);
            m_graphDistribution = new DistributionGraph();
            d_graphDistribution.AddGraph(new GridGraph(new SolidColorBrush(Color.FromRgb(50, 50, 50)), true));
            d_graphDistribution.AddGraph(m_graphDistribution);
            d_graphDistribution.AddGraph(new RectangleGraph() { Fill = Brushes.Red });
            double price = d_txtStockPrice.Text.SafeParseDouble(double.NaN);
            // int.Parse throws on non-integer days text; callers catch and log the exception.
            m_graphDistribution.CalculateDistribution(
                price,
                (double)Volatility,
                int.Parse(d_txtDaysLeft.Text),
                d_txtDownsidePrice.Text.SafeParseDouble(double.NaN),
                d_txtUpsidePrice.Text.SafeParseDouble(double.NaN));
            // NaN != 0 is true, so an unparsable price still enters this block.
            if (price != 0)
            {
                d_graphDistribution.HorizontalAxis.AxisLength = (decimal)m_graphDistribution.DataWidth;
                d_graphDistribution.VerticalAxis.AxisLength = (decimal)m_graphDistribution.DataHeight;
                d_graphDistribution.VerticalAxis.DecimalPlaces = 4;
                d_graphDistribution.Origin = m_graphDistribution.OriginRecommendation;
                // Vertical major step is ten to the power of the truncated (log10(height) − 1):
                // height 250 gives 2.398 − 1 = 1.398, truncated to 1, step 10; height 0.05 gives
                // −1.301 − 1 = −2.301, truncated to −2, step 0.01. A zero result is replaced by 1.
                double log = Math.Log10(m_graphDistribution.DataHeight);
                int power = (int)(log - 1);
                double major = Math.Pow(10, power);
                major = major == 0 ? 1 : major;
                d_graphDistribution.VerticalAxis.MajorIncrement = (decimal)major;
                // Horizontal major step is ten to the power of the truncated log10 of the width:
                // width 37 gives 1.568, truncated to 1, step 10.
                d_graphDistribution.HorizontalAxis.MajorIncrement = (decimal)Math.Pow(10, (int)Math.Log10((double)m_graphDistribution.DataWidth ));
                d_graphDistribution.HorizontalAxis.ApplyChanges();
                d_graphDistribution.VerticalAxis.ApplyChanges();                                
            }            
            // Forces a layout pass so the new panel is measured and drawn at once.
            d_graphDistribution.UpdateLayout();
        }            
        //*******************************************************************
        //  RebuildProbabilityGraph
        //*******************************************************************
        private void RebuildProbabilityGraph()
        {
            // Replaces every probability layer and the panel itself. The new 50% layer must be
            // subscribed again, because the handler was attached to the old instance; the measure
            // layer is white here and black in the constructor.
            m_graphProb50 = new ProbabilityGraph(.50, Brushes.Blue, 45);
            m_graphProb25 = new ProbabilityGraph(.25, Brushes.LightBlue, 45);
            m_graphProb10 = new ProbabilityGraph(.10, Brushes.AliceBlue, 45);
            m_graphMeasure = new MeasureGraph();
            m_graphMeasure.Color = Brushes.White;
            m_graphProb50.FillColor = Resources["r_brushBlue"] as Brush;
            m_graphProb25.FillColor = Resources["r_brushLightBlue"] as Brush;
            m_graphProb10.FillColor = Resources["r_brushVLBlue"] as Brush;
            m_graphProb50.CalculationsDone += new EventHandler(m_graphProb50_CalculationsDone);
            d_gridGraphs2.Children.Remove(d_graphProbability);
            d_graphProbability = new GraphPanel();
            d_graphProbability.Background = Brushes.Black;
            d_graphProbability.Foreground = Brushes.White;
            d_graphProbability.Margin = new Thickness(4);
            d_graphProbability.SetValue(Grid.RowProperty, 1);
            d_graphProbability.SetValue(Grid.ColumnProperty, 1);
            // The date axis is assigned before any axis setting below, since those settings apply
            // to whichever axis object the panel holds.
            d_graphProbability.HorizontalAxis = new DateHorizontalAxis();
            d_gridGraphs2.Children.Add(d_graphProbability);
            double price = d_txtStockPrice.Text.SafeParseDouble(double.NaN);    // price of underlying
            // With a zero price the new panel is left without layers; otherwise it is set up as in
            // the constructor and then sized to the price by UpdateGraphs, which also starts the
            // layer calculations.
            if ( price != 0 )
            {
                d_graphProbability.Width = double.NaN;
                d_graphProbability.HorizontalAxis.AxisLength = TimeSpan.FromDays(60).Ticks;
                d_graphProbability.HorizontalAxis.MajorIncrement = TimeSpan.FromDays(30).Ticks;
                d_graphProbability.HorizontalAxis.FormatString = "y";
                d_graphProbability.VerticalAxis.DecimalPlaces = 0;
                d_graphProbability.VerticalAxis.MajorIncrement = 5;
                d_graphProbability.VerticalAxis.AxisLength = 15;
                d_graphProbability.Origin = new Point(DateTime.Today.Ticks, -1);
                d_graphProbability.AddGraph(m_graphProb50);
                d_graphProbability.AddGraph(m_graphProb25);
                d_graphProbability.AddGraph(m_graphProb10);
                d_graphProbability.AddGraph(new GridGraph(Brushes.Gray, true));
                d_graphProbability.AddGraph(new RectangleGraph() { Fill = Brushes.Red });
                d_graphProbability.AddGraph(m_graphMeasure);
                UpdateGraphs();
            }

        }
        //*******************************************************************
        //  cb_CalculateProgress
        //*******************************************************************
        private bool cb_CalculateProgress(long index, long count)
        {
            // Returning false once the Dispatcher is shutting down means the progress handler is
            // not invoked on a Dispatcher that is going away.
            if (Dispatcher.HasShutdownStarted || Dispatcher.HasShutdownFinished)
            {
                return false;
            }
            // Dispatcher.Invoke runs the progress handler synchronously on the UI thread and
            // returns its bool, which becomes this callback's return value.
            return (bool)Dispatcher.Invoke(new MonteCarloCalc.ProgressCallback(m_calculator_CalculateProgress), index, count);
        }
        //*******************************************************************
        //  cb_CalculateCompleted
        //*******************************************************************
        private void cb_CalculateCompleted(IAsyncResult ar)
        {            
            // BeginInvoke queues the completion handler on the UI thread without waiting for it,
            // so the caller returns at once.
            Dispatcher.BeginInvoke(new AsyncCallback(m_calculator_CalculateCompleted), ar);
        }
        #region Handlers
        //*******************************************************************
        //  UserControl_Loaded
        //*******************************************************************
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Repeats the constructor's third-Friday calculation but writes the text box directly,
            // so the slider maximum set by the TradingDays setter is not touched.
            DateTime expires = DateTime.Now;
            expires = expires.AddMonths(1);
            expires = new DateTime(expires.Year, expires.Month, global::ValreNex.Journal.TradingDays.ThirdFriday(expires.Year, expires.Month));
            int days = global::ValreNex.Journal.TradingDays.CalculateTradingDays(DateTime.Today, expires.Date.AddDays(1));
            d_txtDaysLeft.Text = days.ToString();


        }
        //*******************************************************************
        //  UserControl_IsVisibleChanged
        //*******************************************************************
        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (IsVisible)
            {
                // Each time the control becomes visible the main panel fades from fully
                // transparent to opaque.
                System.Windows.Media.Animation.DoubleAnimation da = new System.Windows.Media.Animation.DoubleAnimation();
                da.From = 0;
                da.To = 1;
                d_stackMain.BeginAnimation(StackPanel.OpacityProperty, da);
            }
            else
            {
                // Hiding resets opacity to 0 so the next show starts from transparent.
                d_stackMain.Opacity = 0;
            }
        }
        //*******************************************************************
        //  UserControl_SizeChanged
        //*******************************************************************
        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            try 
            {
                // Both graph panels are emptied during a resize, and the timer restart puts off
                // the rebuild until resizing has been quiet for one interval.
                d_graphDistribution.ClearGraphs();
                d_graphProbability.ClearGraphs();
                m_timerUpdateGraphs.Stop();
                m_timerUpdateGraphs.Start();
            } 
            catch (Exception ex) 
            {
                Log.Error(ex); 
            }            
        }
        //*******************************************************************
        //  d_cmdGo_Click
        //*******************************************************************
        private void d_cmdGo_Click(object sender, RoutedEventArgs e)
        {
            try
            {                
                // A run only starts with a positive price; otherwise the price box gets a 1-pixel
                // border to mark it.
                if (this.Price > 0)
                {
                    if ((GoState)d_cmdGo.Tag == GoState.Go)
                    {
                        // Parsing happens before the Tag changes, so a bad days entry throws into
                        // the catch below while the button is still in the Go state.
                        long days = long.Parse(d_txtDaysLeft.Text);
                        d_gridGraphs.Visibility = Visibility.Visible;
                        d_cmdGo.Content = "Cancel";
                        d_cmdGo.Tag = GoState.Cancel;
                        // The trial count is read from the combo box text and cast to long.
                        double runs = d_cboTrialCount.Text.SafeParseDouble(double.NaN);
                        double price = d_txtStockPrice.Text.SafeParseDouble(double.NaN);    // price of underlying
                        double volatility = (double)Volatility;
                        m_calculator.BeginCalculate(
                            (long)runs,
                            price,
                            (double)d_txtUpsidePrice.Text.SafeParseDouble(double.NaN),
                            (double)d_txtDownsidePrice.Text.SafeParseDouble(double.NaN),
                            days,
                            volatility,
                            new MonteCarloCalc.ProgressCallback(cb_CalculateProgress),
                            new AsyncCallback(cb_CalculateCompleted));
                        // The old distribution layer is hidden until completion, when
                        // RebuildDistributionGraph replaces it with a new one.
                        m_graphDistribution.Visibility = Visibility.Hidden;

                        // The probability graph is rebuilt after BeginCalculate has been called,
                        // using the same price and volatility text.
                        RebuildProbabilityGraph();
                    }
                    else
                    {
                        // A second click does not stop the run itself: it marks it Cancelled,
                        // which the progress handler turns into a false return, and disables the
                        // button until the completion handler enables it again.
                        d_cmdGo.Tag = GoState.Cancelled;
                        d_cmdGo.IsEnabled = false;                        
                    }
                    
                }
                else
                {
                    d_txtStockPrice.BorderThickness = new Thickness(1);
                }
            }
            catch(Exception ex)
            {
                Log.Error(ex);
            }
        }
        //*******************************************************************
        //  d_imgDaysLeft_MouseDown
        //*******************************************************************
        private void d_imgDaysLeft_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // The dialog is a Windows Forms form, so its result is compared with the Windows
                // Forms DialogResult.
                if (m_dlgCalendar.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    if (m_dlgCalendar.UsingTradingDays)
                    {
                        // The label shows whether the dialog counted trading days or calendar
                        // days.
                        d_lblDaysLeft.Content = "Trading Days Left:";
                    }
                    else
                    {
                        d_lblDaysLeft.Content = "Total Days Left:";
                    }
                    d_txtDaysLeft.Text = m_dlgCalendar.Days.ToString();
                }
            }
            catch (Exception ex)
            {
                // Only the stack trace text is logged.
                string message = "**** EXCEPTION Caught " + ex.StackTrace;
                Log.Error(message);
            }
        }
        //*******************************************************************
        //  d_txtDownsidePrice_TextChanged
        //*******************************************************************
        private void d_txtDownsidePrice_TextChanged(object sender, TextChangedEventArgs e)
        {
            try 
            {
                // A user edit of the downside clears the bound width, since the two bounds may no
                // longer be symmetric. The flag stops CalcStraddle's own writes from doing this,
                // and the empty straddle text fails to parse in its handler, so no recalculation
                // follows.
                if (!m_bUpdatingStraddle)
                {
                    m_bUpdatingStraddle = true;
                    d_txtStraddle.Text = "";
                    m_bUpdatingStraddle = false;
                }
            } 
            catch (Exception ex) { Log.Error(ex); }
        }
        //*******************************************************************
        //  d_txtStockPrice_TextChanged
        //*******************************************************************
        private void d_txtStockPrice_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                double value;
                // Invalid price text leaves the slider ranges and the derived bounds unchanged.
                if (double.TryParse(d_txtStockPrice.Text, out value))
                {
                    d_UpsidePriceSlider.Maximum = value * 2;
                    d_UpsidePriceSlider.Minimum = value + .01;
                    d_DownsidePriceSlider.Maximum = value;
                    // Recomputes both bounds around the new price using the current width.
                    CalcStraddle();
                }
            }
            catch (Exception ex) { Log.Error(ex); }
        }
        //*******************************************************************
        //  d_txtStraddle_TextChanged
        //*******************************************************************
        private void d_txtStraddle_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                double value;
                // Runs CalcStraddle only when the width text parses, so clearing the box does not
                // rewrite the bounds.
                if (double.TryParse(d_txtStraddle.Text, out value))
                {
                    CalcStraddle();
                }
            }
            catch (Exception ex) { Log.Error(ex); }
        }
        //*******************************************************************
        //  d_txtUpsidePrice_TextChanged
        //*******************************************************************
        private void d_txtUpsidePrice_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // Same rule as the downside handler: a user edit of the upside clears the bound
                // width.
                if (!m_bUpdatingStraddle)
                {
                    m_bUpdatingStraddle = true;
                    d_txtStraddle.Text = "";
                    m_bUpdatingStraddle = false;
                }
            }
            catch (Exception ex) { Log.Error(ex); }
        }
        //*******************************************************************
        //  d_txtVolatility_LostFocus
        //*******************************************************************
        private void d_txtVolatility_LostFocus(object sender, RoutedEventArgs e)
        {
            decimal val;
            // Values below 0.01 are replaced by ".01" and flagged with a border and tooltip; text
            // that does not parse is left as it is.
            if (decimal.TryParse(d_txtVolatility.Text, out val))
            {
                if (val < .01M)
                {
                    d_txtVolatility.BorderThickness = new Thickness(1);
                    d_txtVolatility.ToolTip = "Volatility must be greater than zero.";
                    d_txtVolatility.Text = ".01";
                }
                else
                {
                    d_txtVolatility.BorderThickness = new Thickness(0);
                    d_txtVolatility.ToolTip = "";                    
                }
            }
        }
        //*******************************************************************
        //  d_txtDaysLeft_LostFocus
        //*******************************************************************
        private void d_txtDaysLeft_LostFocus(object sender, RoutedEventArgs e)
        {
            double days;
            // Clamped to 1 through int.MaxValue and truncated to an integer: 12.7 becomes "12" and
            // 0 becomes "1", so the int.Parse calls elsewhere get valid text.
            if (double.TryParse(d_txtDaysLeft.Text, out days))
            {
                if (days > int.MaxValue)
                {
                    days = int.MaxValue;
                }
                else if ( days < 1 )
                {
                    days = 1;
                }
                d_txtDaysLeft.Text = ((int)days).ToString();
                d_txtDaysLeft.BorderThickness = new Thickness(0);
                d_txtDaysLeft.ToolTip = "";
            }
            else
            {
                // Unparsable text is left in place and only flagged.
                d_txtDaysLeft.BorderThickness = new Thickness(1);
                d_txtDaysLeft.ToolTip = "Days Left must be entered as an integer number.";
            }
        }
        //*******************************************************************
        //  d_txtStraddle_LostFocus
        //*******************************************************************
        private void d_txtStraddle_LostFocus(object sender, RoutedEventArgs e)
        {
            double limits;
            if (double.TryParse(d_txtStraddle.Text, out limits))
            {
                if ( limits < 0) 
                {
                    limits = 0;
                }
                // Parsable text clears any error marking.
                d_txtStraddle.BorderThickness = new Thickness(0);
                d_txtStraddle.ToolTip = "";
            }
            else
            {
                d_txtStraddle.BorderThickness = new Thickness(1);
                d_txtStraddle.ToolTip = "Limits must be entered as a number.";
            }
        }
        //*******************************************************************
        //  d_txtStockPrice_LostFocus
        //*******************************************************************
        private void d_txtStockPrice_LostFocus(object sender, RoutedEventArgs e)
        {
            double price;
            // A border and tooltip mark a price that is zero, negative or not a number; a valid
            // price clears them.
            if (double.TryParse(d_txtStockPrice.Text, out price))
            {
                if ( price <= 0 )
                {
                    d_txtStockPrice.BorderThickness = new Thickness(1);
                    d_txtStockPrice.ToolTip = "Price must be a number greater than zero";
                }
                else
                {
                    d_txtStockPrice.BorderThickness = new Thickness(0);
                    d_txtStockPrice.ToolTip = "";                    
                }
            }
            else
            {
                d_txtStockPrice.BorderThickness = new Thickness(1);
                d_txtStockPrice.ToolTip = "Price must be a number greater than zero.";
            }
        }
        //*******************************************************************
        //  m_calculator_CalculateProgress
        //*******************************************************************
        private bool m_calculator_CalculateProgress(long index, long count)
        {
            // Runs on the UI thread through cb_CalculateProgress. An exception here is logged and
            // the run continues, because bContinue stays true.
            bool bContinue = true;
            try
            {                
                // Value is index + 1, so an index of 0 already shows one step of progress out of
                // count.
                d_progCalculate.Maximum = count;
                d_progCalculate.Value = index + 1;
                if ((GoState)d_cmdGo.Tag == GoState.Cancelled)
                {
                    bContinue = false;
                }
            }
            catch (Exception ex) { Log.Error(ex); }
            return bContinue;
        }
        //*******************************************************************
        //  m_calculator_CalculateCompleted
        //*******************************************************************
        private void m_calculator_CalculateCompleted(IAsyncResult ar)
        {
            try
            {
                // EndCalculate completes the run started in d_cmdGo_Click. With zero trials no
                // results are written.
                MonteCarloCalc.Outputs rv = m_calculator.EndCalculate(ar);
                if (rv.Trials > 0)
                {
                    double trials = (double)rv.Trials;
                    // Each figure is a count over trials as a percentage with two decimals: 1,234
                    // of 10,000 gives "12.34%".
                    d_txbUpsidePercent.Text = ((double)rv.CloseUp / trials * 100.0).ToString("F2") + "%";
                    d_txbDownsidePercent.Text = ((double)rv.CloseDown / trials * 100.0).ToString("F2") + "%";
                    // The two close counts are added to give the chance of closing beyond either
                    // bound.
                    d_txbEitherPercent.Text = ((double)(rv.CloseDown + rv.CloseUp) / trials * 100.0).ToString("F2") + "%";
                    d_txbExceedBoth.Text = ((double)rv.EverBoth / trials * 100.0).ToString("F2") + "%";
                    d_txbExceedDownside.Text = ((double)rv.EverDown / trials * 100.0).ToString("F2") + "%";
                    d_txbExceedUpside.Text = ((double)rv.EverUp / trials * 100.0).ToString("F2") + "%";
                    // Inclusion-exclusion, so trials that crossed both bounds are counted once:
                    // EverUp 3,000 + EverDown 2,500 − EverBoth 400 = 5,100 of 10,000, shown as
                    // "51.00%".
                    d_txbExceedEither.Text = ((double)(rv.EverDown + rv.EverUp - rv.EverBoth) / trials * 100.0).ToString("F2") + "%";                
                    RebuildDistributionGraph();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
            // This reset runs even when the block above threw, so the button always returns to Go
            // and is enabled again.
            d_progCalculate.Value = 0;  // Reset progress
            d_cmdGo.Tag = GoState.Go;
            d_cmdGo.Content = "Go";
            d_cmdGo.IsEnabled = true;
        }
        //*******************************************************************
        //  m_graphProb50_CalculationsDone
        //*******************************************************************
        private void m_graphProb50_CalculationsDone(object sender, EventArgs e)
        {
            // The working label is hidden when the 50% layer finishes; the other layers are not
            // waited for.
            d_lblWorking.Visibility = Visibility.Hidden;

        }
        //*******************************************************************
        //  m_timerUpdateGraphs_Tick
        //*******************************************************************
        private void m_timerUpdateGraphs_Tick(object sender, EventArgs e)
        {
            try 
            {
                // Stopped first so one burst of resizing produces a single rebuild.
                m_timerUpdateGraphs.Stop();
                RebuildProbabilityGraph(); 
                RebuildDistributionGraph(); 
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }

        }
        //*******************************************************************
        //  ChainMgr_UnderlyingChanged
        //*******************************************************************
        private void ChainMgr_UnderlyingChanged(object sender, EventArgs e)
        {
            try
            {
                // With no underlying loaded, price, volatility and width stay as they are, but the
                // probability graphs are still cleared below.
                if ( d_underlyingCtrl.Underlying != null && d_underlyingCtrl.Underlying.Count > 0 )
                {
                    //---------------------------------------------------------------------
                    // BestPrice is either the real-time last or the last close
                    //---------------------------------------------------------------------
                    Price = d_underlyingCtrl.Underlying[0].BestPrice;
                    //---------------------------------------------------------------------
                    // Volatility
                    //  If equity, try IV first.  Use ordered approach
                    //      CompositeIV -> FrontIV -> BackIV -> Back1IV -> Back2IV -> HV20
                    // else use HV20
                    //---------------------------------------------------------------------
                    if (d_underlyingCtrl.Underlying[0] is Equity)
                    {
                        // Each step falls through when its value is 0; the Volatility setter still
                        // raises any value below 0.01 to 0.01.
                        Equity stock = (Equity)d_underlyingCtrl.Underlying[0];
                        IVEntry ivEntry = stock.ImpliedVol;
                        if (ivEntry.CompositeIV != 0)
                        {
                            Volatility = (decimal)ivEntry.CompositeIV;
                        }
                        else if (ivEntry.FrontIV != 0)
                        {
                            Volatility = (decimal)ivEntry.FrontIV;
                        }
                        else if (ivEntry.BackIV != 0)
                        {
                            Volatility = (decimal)ivEntry.BackIV;
                        }
                        else if (ivEntry.Back1IV != 0)
                        {
                            Volatility = (decimal)ivEntry.Back1IV;
                        }
                        else if (ivEntry.Back2IV != 0)
                        {
                            Volatility = (decimal)ivEntry.Back2IV;
                        }
                        else if (d_underlyingCtrl.Underlying[0].HistoricVolatility.ContainsKey(20))
                        {
                            Volatility = (decimal)d_underlyingCtrl.Underlying[0].HistoricVolatility[20];
                        }
                        else
                        {
                            Volatility = .1M;   // no vol so set to low .1
                        }
                    }
                    else
                    {
                        //-----------------------------------------------------------------
                        // Not an equity so just set it to 20 day HV
                        //-----------------------------------------------------------------
                        if (d_underlyingCtrl.Underlying[0].HistoricVolatility.ContainsKey(20))
                        {
                            Volatility = (decimal)d_underlyingCtrl.Underlying[0].HistoricVolatility[20];
                        }
                        else
                        {
                            Volatility = .1M;   // no vol so set to low .1
                        }                        
                    }
                    //---------------------------------------------------------------------
                    // Limits are a round number of 10% of price plus one
                    //---------------------------------------------------------------------
                    Limits = Math.Round(Price / 10 + 1);
                }
                // Old probability curves are cleared because they belong to the previous
                // underlying.
                ClearProbabilityGraphs();
            }
            catch (Exception)
            {
            }
        }
        //*******************************************************************
        //  PriceTextBox_PreviewTextInput
        //*******************************************************************
        private void PriceTextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Filters typed input so the box only ever holds text that parses as a decimal.
            decimal val = 0;
            TextBox txtBox = sender as TextBox;
            if (txtBox.SelectionLength > 0)
            {
                // Selected text is removed first, so the typed characters are checked as a
                // replacement for the selection.
                txtBox.Text = txtBox.Text.Remove(txtBox.SelectionStart, txtBox.SelectionLength);
            }
            // The candidate is the current text with the new characters appended at the end,
            // wherever the caret is: "12" + "." gives "12.", which parses and is allowed, while
            // "12" + "a" is blocked.
            if (!decimal.TryParse(txtBox.Text + e.Text, out val))
            {
                // A lone "." in an empty box fails to parse but is let through, so the user can
                // start a value such as ".5".
                if (txtBox.Text.Length == 0 && e.Text == ".")
                {
                    e.Handled = false;
                }
                else
                {
                    e.Handled = true;
                }
            }
        }
        //*******************************************************************
        //  PriceTextBox_GotFocus
        //*******************************************************************
        void PriceTextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            TextBox textBox = sender as TextBox;
            if (textBox != null)
            {
                // Selecting everything on focus lets the first keystroke replace the whole value.
                textBox.SelectAll();
            }
        }
        #endregion
    }
}
