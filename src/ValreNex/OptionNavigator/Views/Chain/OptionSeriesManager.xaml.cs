/*
 * Shows a vertical stack of expiration controls for one underlying and keeps a shared column
 * header in step with them. SetDescriptors builds one control per descriptor and keeps the same
 * expirations open when the symbol has not changed. SetStrategy and the column settings decide
 * which call, strike and put columns exist, and UpdateColumns hands one ordered column list to the
 * header grid and to every control. A short layout timer widens header labels to match the
 * measured control columns and pushes the merged widths back. A slower greek timer recomputes
 * derivatives for expanded series off the UI thread, then refreshes the view through the
 * dispatcher.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using ValreNex.OptionNavigator.Controllers.ClientControllers;
using ValreNex.OptionNavigator.CoreResources;
using ValreNex.OptionNavigator.Models.MarketClasses;
using ValreNex.OptionNavigator.Models.MarketInterfaces;
using ValreNex.OptionNavigator.Models.MathLib;
using ValreNex.OptionNavigator.Views.MarketControls;
using ValreNex.OptionNavigator.Models.MarketClasses.OptionFormulas;
using Direction = ValreNex.OptionNavigator.Models.MarketInterfaces.Direction;
using System.Windows.Threading;
using ValreNex.OptionNavigator.CoreResources.EventHelpers;

namespace ValreNex.OptionNavigator.Views.Chain
{
    public partial class OptionSeriesManager : UserControl
    {
        /// <summary>
        /// Descriptors in display order. SetStrategy walks forward through this list by index to
        /// find later monthly expirations, so its order matters.
        /// </summary>
        private List<OptionSeriesDescriptor> m_listDescriptors = new List<OptionSeriesDescriptor>();

        /// <summary>
        /// One header label per Column, all created once in the constructor and reused.
        /// UpdateColumns takes them out of the header grid and puts them back each time the layout
        /// changes.
        /// </summary>
        private Dictionary<Column, Label> m_dictHeaders = new Dictionary<Column, Label>();

        /// <summary>
        /// Columns currently shown, in left-to-right order. An item's index is both its grid column
        /// in the header and its index into each control's ColumnWidths, so every expanded control
        /// receives this same list.
        /// </summary>
        private List<Column> m_listVisibleColumns = new List<Column>();

        /// <summary>
        /// Drives the periodic derivative recalculation, and runs only while IsLive is true.
        /// </summary>
        private DispatcherTimer m_timerGreeks = new DispatcherTimer();
        /// <summary>
        /// Fires every 200 ms for a few ticks after a layout change so that header widths can
        /// follow the columns measured inside expanded controls.
        /// </summary>
        private DispatcherTimer m_timerLayout = new DispatcherTimer();

        /// <summary>
        /// Counts layout ticks since the last StartLayoutUpdates. The layout timer stops itself
        /// after the count passes 10.
        /// </summary>
        private int m_nLayoutTick = 0;

        private SpreadType m_strategy = SpreadType.Single;
        private string m_strUnderlyingSymbol = "";
        /// <summary>
        /// Default spacing of the strikes used by multi-leg strategies. SetStrategy replaces it
        /// with the caller's list.
        /// </summary>
        private List<int> m_listStrikeDistances = new List<int> { 1, 1, 1 };
        private int m_nStrikeCount = 5;
        private int m_nLeftRatio = 1;
        private int m_nRightRatio = 1;

        /// <summary>
        /// Used by calendar strategies as the number of monthly expirations to step forward when
        /// choosing the second leg.
        /// </summary>
        private int m_nExpirationCount = 0;

        private bool m_bIsLive = false;

        /// <summary>
        /// Vertical gradient, from steel blue to transparent and back, passed to every expiration
        /// control it creates.
        /// </summary>
        private LinearGradientBrush m_brushHighlight = new LinearGradientBrush();

        /// <summary>
        /// Foreground for strike headers of legs that do not buy, set in SetStrikeHeaders.
        /// </summary>
        private Brush m_brushShort = new SolidColorBrush(Color.FromRgb(0xfa, 0xb0, 0x67));
        /// <summary>
        /// Foreground for strike headers of legs whose order direction is Buy.
        /// </summary>
        private Brush m_brushLong = new SolidColorBrush(Color.FromRgb(0x9f, 0x88, 0xb7));

        /// <summary>
        /// Looked up in SetDescriptors. UpdateView uses it to refresh standard deviation on
        /// collapsed controls and skips that step while it is null.
        /// </summary>
        private Security m_securityUnderlying = null;

        public OptionSeriesManager()
        {
            // Goes through the setter so the greek timer's running state matches the flag from the
            // start.
            IsLive = false;

            // Start and end points on the same x give a top-to-bottom gradient. Stops at 0, 0.5
            // and 1 make the band fade out in the middle.
            m_brushHighlight.StartPoint = new Point(0.0, 0.0);
            m_brushHighlight.EndPoint = new Point(0.0, 1.0);

            m_brushHighlight.GradientStops.Add(new GradientStop(Colors.LightSteelBlue, 0));
            m_brushHighlight.GradientStops.Add(new GradientStop(Colors.Transparent, 0.5));
            m_brushHighlight.GradientStops.Add(new GradientStop(Colors.LightSteelBlue, 1));

            InitializeComponent();

            // The first interval is one minute. SetDescriptors shortens it to 10 seconds so the
            // first recalculation after a load comes sooner, and each tick raises it back to 60
            // seconds.
            m_timerGreeks.Interval = new System.TimeSpan(0, 1, 0);
            m_timerGreeks.Tick += m_timerGreeks_Tick;

            m_timerLayout.Interval = new System.TimeSpan(0, 0, 0, 0, 200);
            m_timerLayout.Tick += m_timerLayout_Tick;

            // Calc settings stay disabled until UpdateSettingsDefaultValues finds a security for
            // the underlying.
            m_settings.IsCalcSettingsEnabled = false;
            m_settings.UseDefaultCalcSettings = true;

            m_dictHeaders.Add(Column.CallSymbol, LabelCache.Instance.GetHeaderLabel("Symbol", Brushes.White));
            m_dictHeaders.Add(Column.CallPoP, LabelCache.Instance.GetHeaderLabel("PoP", Brushes.White));
            m_dictHeaders.Add(Column.CallTimeValue, LabelCache.Instance.GetHeaderLabel("Time", Brushes.White));
            m_dictHeaders.Add(Column.CallIntrinsic, LabelCache.Instance.GetHeaderLabel("Intr", Brushes.White));
            m_dictHeaders.Add(Column.CallLast, LabelCache.Instance.GetHeaderLabel("Last", Brushes.White));
            m_dictHeaders.Add(Column.CallTPrice, LabelCache.Instance.GetHeaderLabel("T.Price", Brushes.White));
            m_dictHeaders.Add(Column.CallIV, LabelCache.Instance.GetHeaderLabel("IV", Brushes.White));
            m_dictHeaders.Add(Column.CallVolume, LabelCache.Instance.GetHeaderLabel("Vlm", Brushes.White));
            m_dictHeaders.Add(Column.CallOI, LabelCache.Instance.GetHeaderLabel("OI", Brushes.White));
            m_dictHeaders.Add(Column.CallDelta, LabelCache.Instance.GetHeaderLabel("Delta", Brushes.White));
            m_dictHeaders.Add(Column.CallTheta, LabelCache.Instance.GetHeaderLabel("Theta", Brushes.White));
            m_dictHeaders.Add(Column.CallGamma, LabelCache.Instance.GetHeaderLabel("Gamma", Brushes.White));
            m_dictHeaders.Add(Column.CallVega, LabelCache.Instance.GetHeaderLabel("Vega", Brushes.White));
            m_dictHeaders.Add(Column.CallBid, LabelCache.Instance.GetHeaderLabel("Bid", Brushes.White));
            m_dictHeaders.Add(Column.CallAsk, LabelCache.Instance.GetHeaderLabel("Ask", Brushes.White));
            // The strike headers start without text. SetStrikeHeaders fills them with each leg's
            // option type while the mouse is over a bid or ask cell.
            m_dictHeaders.Add(Column.Strike1, LabelCache.Instance.GetHeaderLabel("", Brushes.White));
            m_dictHeaders.Add(Column.Strike2, LabelCache.Instance.GetHeaderLabel("", Brushes.White));
            m_dictHeaders.Add(Column.Strike3, LabelCache.Instance.GetHeaderLabel("", Brushes.White));
            m_dictHeaders.Add(Column.Strike4, LabelCache.Instance.GetHeaderLabel("", Brushes.White));
            m_dictHeaders.Add(Column.PutBid, LabelCache.Instance.GetHeaderLabel("Bid", Brushes.White));
            m_dictHeaders.Add(Column.PutAsk, LabelCache.Instance.GetHeaderLabel("Ask", Brushes.White));
            m_dictHeaders.Add(Column.PutVega, LabelCache.Instance.GetHeaderLabel("Vega", Brushes.White));
            m_dictHeaders.Add(Column.PutGamma, LabelCache.Instance.GetHeaderLabel("Gamma", Brushes.White));
            m_dictHeaders.Add(Column.PutTheta, LabelCache.Instance.GetHeaderLabel("Theta", Brushes.White));
            m_dictHeaders.Add(Column.PutDelta, LabelCache.Instance.GetHeaderLabel("Delta", Brushes.White));
            m_dictHeaders.Add(Column.PutOI, LabelCache.Instance.GetHeaderLabel("OI", Brushes.White));
            m_dictHeaders.Add(Column.PutVolume, LabelCache.Instance.GetHeaderLabel("Vlm", Brushes.White));
            m_dictHeaders.Add(Column.PutIV, LabelCache.Instance.GetHeaderLabel("IV", Brushes.White));
            m_dictHeaders.Add(Column.PutTPrice, LabelCache.Instance.GetHeaderLabel("T.Price", Brushes.White));
            m_dictHeaders.Add(Column.PutLast, LabelCache.Instance.GetHeaderLabel("Last", Brushes.White));
            m_dictHeaders.Add(Column.PutIntrinsic, LabelCache.Instance.GetHeaderLabel("Intr", Brushes.White));
            m_dictHeaders.Add(Column.PutTimeValue, LabelCache.Instance.GetHeaderLabel("Time", Brushes.White));
            m_dictHeaders.Add(Column.PutPoP, LabelCache.Instance.GetHeaderLabel("PoP", Brushes.White));
            m_dictHeaders.Add(Column.PutSymbol, LabelCache.Instance.GetHeaderLabel("Symbol", Brushes.White));
            // Custom columns get a lime header to set them apart from the standard greeks.
            m_dictHeaders.Add(Column.CustomCallVega, LabelCache.Instance.GetHeaderLabel("Vega*", Brushes.LimeGreen));
            m_dictHeaders.Add(Column.CustomCallGamma, LabelCache.Instance.GetHeaderLabel("Gamma*", Brushes.LimeGreen));
            m_dictHeaders.Add(Column.CustomCallTheta, LabelCache.Instance.GetHeaderLabel("Theta*", Brushes.LimeGreen));
            m_dictHeaders.Add(Column.CustomCallDelta, LabelCache.Instance.GetHeaderLabel("Delta*", Brushes.LimeGreen));
            m_dictHeaders.Add(Column.CustomCallIV, LabelCache.Instance.GetHeaderLabel("IV*", Brushes.LimeGreen));
            m_dictHeaders.Add(Column.CustomCallTPrice, LabelCache.Instance.GetHeaderLabel("T.Price*", Brushes.LimeGreen));
            m_dictHeaders.Add(Column.CustomPutVega, LabelCache.Instance.GetHeaderLabel("Vega*", Brushes.LimeGreen));
            m_dictHeaders.Add(Column.CustomPutGamma, LabelCache.Instance.GetHeaderLabel("Gamma*", Brushes.LimeGreen));
            m_dictHeaders.Add(Column.CustomPutTheta, LabelCache.Instance.GetHeaderLabel("Theta*", Brushes.LimeGreen));
            m_dictHeaders.Add(Column.CustomPutDelta, LabelCache.Instance.GetHeaderLabel("Delta*", Brushes.LimeGreen));
            m_dictHeaders.Add(Column.CustomPutIV, LabelCache.Instance.GetHeaderLabel("IV*", Brushes.LimeGreen));
            m_dictHeaders.Add(Column.CustomPutTPrice, LabelCache.Instance.GetHeaderLabel("T.Price*", Brushes.LimeGreen));

            m_dictHeaders[Column.Strike1].FontWeight = FontWeights.Bold;
            m_dictHeaders[Column.Strike2].FontWeight = FontWeights.Bold;
            m_dictHeaders[Column.Strike3].FontWeight = FontWeights.Bold;
            m_dictHeaders[Column.Strike4].FontWeight = FontWeights.Bold;

            // The order of this list sets the left-to-right order of the call columns and,
            // reversed, of the put columns. Ask and Bid have no case in UpdateColumns because
            // those columns are always added there.
            m_settings.Columns = new List<ColumnSettings>
            {
                new ColumnSettings{ ColumnType = ColumnType.Ask, IsVisible = true},
                new ColumnSettings{ ColumnType = ColumnType.Bid, IsVisible = true},
                new ColumnSettings{ ColumnType = ColumnType.Delta, IsVisible = true},
                new ColumnSettings{ ColumnType = ColumnType.Gamma, IsVisible = true},
                new ColumnSettings{ ColumnType = ColumnType.IV, IsVisible = true},
                new ColumnSettings{ ColumnType = ColumnType.Last, IsVisible = true},
                new ColumnSettings{ ColumnType = ColumnType.OI, IsVisible = true},
                new ColumnSettings{ ColumnType = ColumnType.Symbol, IsVisible = false},
                new ColumnSettings{ ColumnType = ColumnType.Theta, IsVisible = true},
                new ColumnSettings{ ColumnType = ColumnType.TPrice, IsVisible = true},
                new ColumnSettings{ ColumnType = ColumnType.Vega, IsVisible = true},
                new ColumnSettings{ ColumnType = ColumnType.Volume, IsVisible = true},

                new ColumnSettings{ ColumnType = ColumnType.ProbProfit, IsVisible = false},
                new ColumnSettings{ ColumnType = ColumnType.IntrinsicValue, IsVisible = false},
                new ColumnSettings{ ColumnType = ColumnType.TimeValue, IsVisible = false},

                new ColumnSettings{ ColumnType = ColumnType.CustomDelta, IsVisible = false, Background = Brushes.Beige},
                new ColumnSettings{ ColumnType = ColumnType.CustomGamma, IsVisible = false, Background = Brushes.Beige},
                new ColumnSettings{ ColumnType = ColumnType.CustomIV, IsVisible = false, Background = Brushes.Beige},
                new ColumnSettings{ ColumnType = ColumnType.CustomTheta, IsVisible = false, Background = Brushes.Beige},
                new ColumnSettings{ ColumnType = ColumnType.CustomTPrice, IsVisible = false, Background = Brushes.Beige},
                new ColumnSettings{ ColumnType = ColumnType.CustomVega, IsVisible = false, Background = Brushes.Beige},
            };

            m_dictHeaders[Column.CallPoP].ToolTip = "Probability of Profit";
            m_dictHeaders[Column.PutPoP].ToolTip = "Probability of Profit";

            // Builds the header for the default settings. There are no expiration controls yet, so
            // only the header grid changes.
            UpdateColumns();
        }

        public ChainMgr ChainMgr { get; set; }

        /// <summary>
        /// Starts the greek timer when set to true and stops it when set to false. Repeating the
        /// same value leaves the timer as it is.
        /// </summary>
        public bool IsLive
        {
            get { return m_bIsLive; }
            set
            {
                m_bIsLive = value;
                if (m_bIsLive)
                {
                    if (!m_timerGreeks.IsEnabled)
                    {
                        m_timerGreeks.Start();
                    }
                }
                else
                {
                    if (m_timerGreeks.IsEnabled)
                    {
                        m_timerGreeks.Stop();
                    }
                }
            }
        }

        /// <summary>
        /// The setter does not store the value directly. It sends it through SetStrategy with the
        /// other current strategy values, so headers, controls and columns are all refreshed.
        /// </summary>
        public List<int> StrikeDistances
        {
            get { return m_listStrikeDistances; }
            set
            {
                SetStrategy(m_strategy, value, m_nStrikeCount, m_nLeftRatio, m_nRightRatio, m_nExpirationCount);
            }
        }

        /// <summary>
        /// Forwards to the face brush of the bevel that frames the header.
        /// </summary>
        public Brush HeaderBackground
        {
            get { return d_bvlMain.FaceBrush; }
            set { d_bvlMain.FaceBrush = value; }
        }

        /// <summary>
        /// Setting this rebuilds the columns from the new settings and runs one greek recalculation
        /// at once, without waiting for the timer.
        /// </summary>
        public SeriesSettings Settings
        {
            get { return m_settings; }
            set 
            { 
                m_settings = value;
                UpdateColumns();
                m_timerGreeks_Tick(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Column visibility plus the calculation inputs (price, dividend, volatility, rate) used
        /// for the custom greek columns.
        /// </summary>
        private SeriesSettings m_settings = new SeriesSettings();

        /// <summary>
        /// Declared here and never raised in this class.
        /// </summary>
        public event SingleEventArgHandler<List<ColumnSettings>> ColumnSettingsChanged;
        /// <summary>
        /// Re-raised unchanged from any child control when it reports a non-null selection.
        /// </summary>
        public event DoubleArgEventHandler<Spread, Direction> SpreadSelected;
        /// <summary>
        /// Re-raised after the strike headers have been relabelled for the hovered option type and
        /// direction.
        /// </summary>
        public event DoubleArgEventHandler<OptionType, Direction> MouseInBidAsk;

        /// <summary>
        /// Date given to each new expiration control. When it falls before the current day, the
        /// greek calculations use it as the calculation time instead of now.
        /// </summary>
        private DateTime m_dtToday = DateTime.Now;

        public DateTime Today
        {
            get { return m_dtToday; }
            set { m_dtToday = value; }
        }

        /// <summary>
        /// Passed to each new control and used when loading option series.
        /// </summary>
        private bool m_bIsHistory = false;

        public bool IsHistory
        {
            get { return m_bIsHistory; }
            set { m_bIsHistory = value; }
        }

        /// <summary>
        /// Opens the first expiration in stack order that is a monthly for its underlying type,
        /// then ends the full-load performance timer and flushes trace output. Any error is logged
        /// and not rethrown.
        /// </summary>
        public void OpenFirst()
        {
            try
            {
                foreach (OptionSeriesControl2 control in d_stkExpirations.Children)
                {
                    if (Option.IsMonthly(control.Descriptor.Expiration, control.Descriptor.UnderlyingType))
                    {
                        control.Expand();
                        break;
                    }
                }

                PerfLog.Instance.StopTimer("Full_Load");
                PerfLog.Instance.DumpPerfInfo();
                Trace.Flush();
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        /// <summary>
        /// Replaces the shown expirations. When the symbol matches the current one, the open
        /// expirations are remembered and reopened after the rebuild; a new symbol starts with
        /// every expiration collapsed.
        /// </summary>
        public void SetDescriptors(string symbol, List<OptionSeriesDescriptor> descriptors)
        {
            PerfLog.Instance.StartTimer("OSM.SetDescriptors");

            // Keys are family name and expiration joined by " | ", the same key CreateContent
            // checks. Two open controls with equal keys would make Add throw.
            Dictionary<string, OptionSeriesControl2> dictExpandedControlsByUid = new Dictionary<string, OptionSeriesControl2>();

            // This compares against the old symbol, which is why m_strUnderlyingSymbol is only
            // updated after CreateContent.
            if (symbol == m_strUnderlyingSymbol)
            {
                bool bCollapsed = true;

                foreach (OptionSeriesControl2 control in d_stkExpirations.Children)
                {
                    if (control.IsExpanded)
                    {
                        dictExpandedControlsByUid.Add(control.Descriptor.FamilyName + " | " + control.Descriptor.Expiration, control);
                        bCollapsed = false;
                    }
                }

                // When nothing was open, the first control is reopened so a refresh of the same
                // symbol still shows one series.
                if (bCollapsed && d_stkExpirations.Children.Count > 0)
                {
                    OptionSeriesControl2 control = d_stkExpirations.Children[0] as OptionSeriesControl2;
                    dictExpandedControlsByUid.Add(control.Descriptor.FamilyName + " | " + control.Descriptor.Expiration, control);
                }
            }

            m_listDescriptors = descriptors;

            CreateContent(dictExpandedControlsByUid);

            m_strUnderlyingSymbol = symbol;

            // Forces a layout pass so the new controls are measured before the underlying lookup
            // and settings update.
            this.UpdateLayout();

            m_securityUnderlying = SecurityLibrary.Instance.GetSecurity(m_strUnderlyingSymbol, true);
            UpdateSettingsDefaultValues();

            // Shortens the next greek tick to 10 seconds. The tick handler restores the 60-second
            // interval.
            m_timerGreeks.Interval = new System.TimeSpan(0, 0, 10);

            PerfLog.Instance.StopTimer("OSM.SetDescriptors");
        }

        /// <summary>
        /// Stores the strategy values and applies them to every expiration control. Calendar
        /// strategies hide weekly expirations, and each monthly one is paired with a later monthly
        /// expiration for its far leg.
        /// </summary>
        public void SetStrategy(SpreadType strategy, List<int> strikeDistances, int strikeCount, int leftRatio, int rightRatio, int expirationCount)
        {
            // The strike header labels from the previous strategy's hover are cleared because the
            // legs may differ now.
            m_dictHeaders[Column.Strike1].Content = "";
            m_dictHeaders[Column.Strike2].Content = "";
            m_dictHeaders[Column.Strike3].Content = "";
            m_dictHeaders[Column.Strike4].Content = "";

            m_strategy = strategy;
            m_nStrikeCount = strikeCount;
            m_nLeftRatio = leftRatio;
            m_nRightRatio = rightRatio;
            m_listStrikeDistances = strikeDistances;
            m_nExpirationCount = expirationCount;

            foreach (OptionSeriesControl2 control in d_stkExpirations.Children)
            {
                // Every control is made visible first, so controls hidden by an earlier calendar
                // choice reappear for other strategies.
                control.Visibility = Visibility.Visible;
                OptionSeriesDescriptor descriptorNextMonthly = null;
                if (strategy == SpreadType.Calendar)
                {
                    if (Option.IsWeekly(control.Descriptor.Expiration, SecurityType.Option))
                    {
                        control.Visibility = Visibility.Collapsed;
                    }
                    else
                    {
                        // The search for the far leg starts just after this control's position in
                        // the descriptor list.
                        int nControlIndex = m_listDescriptors.IndexOf(control.Descriptor);

                        int nIndex = nControlIndex + 1;

                        // Counts down once for each later monthly expiration. With a count of 2
                        // and later expirations Feb (weekly), Mar (monthly) and Apr (monthly), Mar
                        // brings it to 1 and Apr to 0, so Apr is chosen. If no match is reached,
                        // the far descriptor stays null.
                        int nMonthlyCount = m_nExpirationCount;

                        for (; nIndex < m_listDescriptors.Count; ++nIndex)
                        {
                            if (Option.IsMonthly(m_listDescriptors[nIndex].Expiration, SecurityType.Option))
                            {
                                nMonthlyCount--;
                                if (nMonthlyCount == 0)
                                {
                                    descriptorNextMonthly = m_listDescriptors[nIndex];
                                    break;
                                }
                            }
                        }
                    }
                }
                // Non-calendar strategies, and weeklies under calendar, get a null far descriptor.
                control.SetStrategy(strategy, strikeDistances, strikeCount, leftRatio, rightRatio, descriptorNextMonthly);
            }

            // The columns depend on the strategy: the time and intrinsic columns exist only for
            // Single, and the number of strike columns varies.
            if (IsLoaded)
            {
                UpdateColumns();
            }

            // Restarts the width sync because the column set or control contents may have changed
            // size.
            StartLayoutUpdates();
        }

        /// <summary>
        /// Turns on exactly the settings whose Name appears in the list and turns off all the
        /// others. Unknown names are ignored. An empty list leaves only the bid, ask and strike
        /// columns.
        /// </summary>
        public void SetVisibleColumns(List<string> listColumnNames)
        {
            foreach (ColumnSettings setting in m_settings.Columns)
            {
                setting.IsVisible = false;

                foreach (string strName in listColumnNames)
                {
                    if (strName == setting.Name)
                    {
                        setting.IsVisible = true;
                        break;
                    }
                }
            }

            UpdateColumns();
        }

        /// <summary>
        /// Expanded controls get a full view refresh. Collapsed ones only recompute standard
        /// deviation, and only once the underlying security is known. Errors are logged rather than
        /// rethrown.
        /// </summary>
        public void UpdateView()
        {
            try
            {
                foreach (OptionSeriesControl2 control in d_stkExpirations.Children)
                {
                    if (control.IsExpanded)
                    {
                        control.UpdateView();
                    }
                    else
                    {
                        if (m_securityUnderlying != null)
                        {
                            control.UpdateStandardDeviation(m_securityUnderlying);
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                Log.Error(ex);
            }
        }

        /// <summary>
        /// Header widths go back to NaN (auto) so the next layout pass can size them from scratch.
        /// The handlers are unhooked so the removed controls no longer raise events into this
        /// manager.
        /// </summary>
        public void ClearContent()
        {
            foreach (Column col in m_listVisibleColumns)
            {
                m_dictHeaders[col].Width = Double.NaN;
            }

            foreach (OptionSeriesControl2 control in d_stkExpirations.Children)
            {
                control.SpreadSelected -= ExpirationControl_SpreadSelected;
                control.Expanded -= ExpirationControl_Expanded;
                control.Collapsed -= ExpirationControl_Collapsed;
                control.MouseInBidAsk -= ExpirationControl_MouseInBidAsk;
            }

            d_stkExpirations.Children.Clear();
        }

        /// <summary>
        /// Creates one control per descriptor, in list order, with the current strategy and visible
        /// columns. Only controls whose key appears in expandedControls have their option series
        /// loaded and are expanded.
        /// </summary>
        private void CreateContent(Dictionary<string, OptionSeriesControl2> expandedControls)
        {
            ClearContent();

            foreach (OptionSeriesDescriptor descriptor in m_listDescriptors)
            {
                OptionSeriesControl2 control = new OptionSeriesControl2(m_brushHighlight, IsLive, IsHistory);
                control.Descriptor = descriptor;
                control.Today = Today;

                control.SpreadSelected += ExpirationControl_SpreadSelected;
                control.Expanded += ExpirationControl_Expanded;
                control.Collapsed += ExpirationControl_Collapsed;
                control.MouseInBidAsk += ExpirationControl_MouseInBidAsk;
                // Every control gets the same list instance. UpdateColumns later hands each of
                // them its new list.
                control.VisibleColumns = m_listVisibleColumns;
                // No far descriptor is passed here, so calendar pairing applies only after a later
                // SetStrategy call.
                control.SetStrategy(m_strategy, StrikeDistances, m_nStrikeCount, m_nLeftRatio, m_nRightRatio, null);

                d_stkExpirations.Children.Add(control);

                if (expandedControls.ContainsKey(descriptor.FamilyName + " | " + descriptor.Expiration))
                {
                    try
                    {
                        // A wait cursor is shown while the series loads. The finally block
                        // restores the arrow even if loading or expanding throws.
                        this.Cursor = Cursors.Wait;
                        control.OptionSeries = SecurityLibrary.Instance.GetOptionSeries(descriptor, IsHistory);
                        control.Expand();
                    }
                    finally
                    {
                        this.Cursor = Cursors.Arrow;
                    }
                }
            }
        }

        /// <summary>
        /// Header text is the option type for option legs. Legs on any other security give an empty
        /// string.
        /// </summary>
        private string GetPositionHeaderText(Leg position)
        {
            if (position.Security is Option)
            {
                return ((Option)position.Security).OptionType.ConvertToString();
            }
            return "";
        }

        /// <summary>
        /// Resetting the tick count gives a full run of layout ticks even if the timer was already
        /// running.
        /// </summary>
        private void StartLayoutUpdates()
        {
            m_nLayoutTick = 0;
            if (!m_timerLayout.IsEnabled)
            {
                m_timerLayout.Start();
            }
        }

        /// <summary>
        /// Labels the strike headers from the legs of a sample spread and colours each one by the
        /// leg's direction. Leg counts other than 1 to 4 leave all four headers empty.
        /// </summary>
        private void SetStrikeHeaders(Spread spread)
        {
            m_dictHeaders[Column.Strike1].Content = "";
            m_dictHeaders[Column.Strike2].Content = "";
            m_dictHeaders[Column.Strike3].Content = "";
            m_dictHeaders[Column.Strike4].Content = "";

            switch (spread.LegsDeprecated.Count)
            {
                case 1:
                    m_dictHeaders[Column.Strike1].Content = GetPositionHeaderText(spread.LegsDeprecated[0]);
                    m_dictHeaders[Column.Strike1].Foreground = spread.LegsDeprecated[0].Order.Direction == Direction.Buy ? m_brushLong : m_brushShort;
                    return;

                case 2:
                    m_dictHeaders[Column.Strike1].Content = GetPositionHeaderText(spread.LegsDeprecated[0]);
                    m_dictHeaders[Column.Strike1].Foreground = spread.LegsDeprecated[0].Order.Direction == Direction.Buy ? m_brushLong : m_brushShort;
                    m_dictHeaders[Column.Strike2].Content = GetPositionHeaderText(spread.LegsDeprecated[1]);
                    m_dictHeaders[Column.Strike2].Foreground = spread.LegsDeprecated[1].Order.Direction == Direction.Buy ? m_brushLong : m_brushShort;
                    return;

                case 3:
                    m_dictHeaders[Column.Strike1].Content = GetPositionHeaderText(spread.LegsDeprecated[0]);
                    m_dictHeaders[Column.Strike1].Foreground = spread.LegsDeprecated[0].Order.Direction == Direction.Buy ? m_brushLong : m_brushShort;

                    // For these three-leg types, the second header shows the third leg, so the
                    // second and third headers show the same leg.
                    if (spread.SpreadType == SpreadType.Condor || spread.SpreadType == SpreadType.Strangle ||
                        spread.SpreadType == SpreadType.ReverseStrangle)
                    {
                        m_dictHeaders[Column.Strike2].Content = GetPositionHeaderText(spread.LegsDeprecated[2]);
                        m_dictHeaders[Column.Strike2].Foreground = spread.LegsDeprecated[2].Order.Direction == Direction.Buy ? m_brushLong : m_brushShort;
                    }
                    else
                    {
                        m_dictHeaders[Column.Strike2].Content = GetPositionHeaderText(spread.LegsDeprecated[1]);
                        m_dictHeaders[Column.Strike2].Foreground = spread.LegsDeprecated[1].Order.Direction == Direction.Buy ? m_brushLong : m_brushShort;
                    }

                    m_dictHeaders[Column.Strike3].Content = GetPositionHeaderText(spread.LegsDeprecated[2]);
                    m_dictHeaders[Column.Strike3].Foreground = spread.LegsDeprecated[2].Order.Direction == Direction.Buy ? m_brushLong : m_brushShort;
                    return;

                case 4:
                    m_dictHeaders[Column.Strike1].Content = GetPositionHeaderText(spread.LegsDeprecated[0]);
                    m_dictHeaders[Column.Strike1].Foreground = spread.LegsDeprecated[0].Order.Direction == Direction.Buy ? m_brushLong : m_brushShort;
                    m_dictHeaders[Column.Strike2].Content = GetPositionHeaderText(spread.LegsDeprecated[1]);
                    m_dictHeaders[Column.Strike2].Foreground = spread.LegsDeprecated[1].Order.Direction == Direction.Buy ? m_brushLong : m_brushShort;
                    m_dictHeaders[Column.Strike3].Content = GetPositionHeaderText(spread.LegsDeprecated[2]);
                    m_dictHeaders[Column.Strike3].Foreground = spread.LegsDeprecated[2].Order.Direction == Direction.Buy ? m_brushLong : m_brushShort;
                    m_dictHeaders[Column.Strike4].Content = GetPositionHeaderText(spread.LegsDeprecated[3]);
                    m_dictHeaders[Column.Strike4].Foreground = spread.LegsDeprecated[3].Order.Direction == Direction.Buy ? m_brushLong : m_brushShort;
                    return;

            }
        }

        /// <summary>
        /// Rebuilds the ordered column list: calls from the settings, then call bid and ask, the
        /// strike columns for the strategy, put bid and ask, then puts mirrored. The old labels are
        /// removed first because a WPF element cannot be added to a panel it already belongs to.
        /// </summary>
        private void UpdateColumns()
        {
            foreach (Column col in m_listVisibleColumns)
            {
                Label control = m_dictHeaders[col];

                if (d_gridHeader.Children.Contains(control))
                {
                    d_gridHeader.Children.Remove(control);
                }
            }

            List<Column> listVisibleCols = new List<Column>();

            // Put columns go onto a stack so that popping them later mirrors the call side around
            // the strikes.
            Stack<Column> stackPut = new Stack<Column>();

            foreach (ColumnSettings setting in m_settings.Columns)
            {
                ColumnType columnType = setting.ColumnType;

                if (setting.IsVisible)
                {
                    switch (columnType)
                    {
                        // Time value and intrinsic columns are only offered for single options.
                        case ColumnType.TimeValue:
                            if (m_strategy == SpreadType.Single)
                            {
                                listVisibleCols.Add(Column.CallTimeValue);
                                stackPut.Push(Column.PutTimeValue);
                            }
                            break;

                        case ColumnType.IntrinsicValue:
                            if (m_strategy == SpreadType.Single)
                            {
                                listVisibleCols.Add(Column.CallIntrinsic);
                                stackPut.Push(Column.PutIntrinsic);
                            }
                            break;

                        case ColumnType.ProbProfit:
                            listVisibleCols.Add(Column.CallPoP);
                            stackPut.Push(Column.PutPoP);
                            break;

                        case ColumnType.Delta:
                            listVisibleCols.Add(Column.CallDelta);
                            stackPut.Push(Column.PutDelta);
                            break;

                        case ColumnType.Gamma:
                            listVisibleCols.Add(Column.CallGamma);
                            stackPut.Push(Column.PutGamma);
                            break;

                        case ColumnType.IV:
                            listVisibleCols.Add(Column.CallIV);
                            stackPut.Push(Column.PutIV);
                            break;

                        case ColumnType.Last:
                            listVisibleCols.Add(Column.CallLast);
                            stackPut.Push(Column.PutLast);
                            break;

                        case ColumnType.OI:
                            listVisibleCols.Add(Column.CallOI);
                            stackPut.Push(Column.PutOI);
                            break;

                        case ColumnType.Symbol:
                            listVisibleCols.Add(Column.CallSymbol);
                            stackPut.Push(Column.PutSymbol);
                            break;

                        case ColumnType.TPrice:
                            listVisibleCols.Add(Column.CallTPrice);
                            stackPut.Push(Column.PutTPrice);
                            break;

                        case ColumnType.Theta:
                            listVisibleCols.Add(Column.CallTheta);
                            stackPut.Push(Column.PutTheta);
                            break;

                        case ColumnType.Vega:
                            listVisibleCols.Add(Column.CallVega);
                            stackPut.Push(Column.PutVega);
                            break;

                        case ColumnType.Volume:
                            listVisibleCols.Add(Column.CallVolume);
                            stackPut.Push(Column.PutVolume);
                            break;

                        case ColumnType.CustomDelta:
                            listVisibleCols.Add(Column.CustomCallDelta);
                            stackPut.Push(Column.CustomPutDelta);
                            break;

                        case ColumnType.CustomTheta:
                            listVisibleCols.Add(Column.CustomCallTheta);
                            stackPut.Push(Column.CustomPutTheta);
                            break;

                        case ColumnType.CustomVega:
                            listVisibleCols.Add(Column.CustomCallVega);
                            stackPut.Push(Column.CustomPutVega);
                            break;

                        case ColumnType.CustomGamma:
                            listVisibleCols.Add(Column.CustomCallGamma);
                            stackPut.Push(Column.CustomPutGamma);
                            break;

                        case ColumnType.CustomTPrice:
                            listVisibleCols.Add(Column.CustomCallTPrice);
                            stackPut.Push(Column.CustomPutTPrice);
                            break;

                        case ColumnType.CustomIV:
                            listVisibleCols.Add(Column.CustomCallIV);
                            stackPut.Push(Column.CustomPutIV);
                            break;
                    }
                }
            }

            // Bid and ask are always shown, next to the strikes, whatever the settings say.
            listVisibleCols.Add(Column.CallBid);
            listVisibleCols.Add(Column.CallAsk);

            // With Delta and IV visible, the calls are CallDelta, CallIV, CallBid, CallAsk, so
            // this count is 4.
            int nCallColCount = listVisibleCols.Count;

            switch (m_strategy)
            {
                case SpreadType.Straddle:
                case SpreadType.ReverseStraddle:
                case SpreadType.Strangle:
                case SpreadType.ReverseStrangle:
                case SpreadType.OverUnder:
                    listVisibleCols.Add(Column.Strike1);
                    listVisibleCols.Add(Column.Strike2);
                    break;

                // Condor shows three strike headers, and Strike3 is not placed in the grid.
                case SpreadType.Condor:
                    listVisibleCols.Add(Column.Strike1);
                    listVisibleCols.Add(Column.Strike2);
                    listVisibleCols.Add(Column.Strike4);
                    break;

                case SpreadType.Butterfly:
                case SpreadType.ReverseButterfly:
                case SpreadType.IronButterfly:
                    listVisibleCols.Add(Column.Strike1);
                    listVisibleCols.Add(Column.Strike2);
                    listVisibleCols.Add(Column.Strike3);
                    listVisibleCols.Add(Column.Strike4);
                    break;

                default:
                    listVisibleCols.Add(Column.Strike1);
                    break;
            }

            // Continuing the example with a single strike column, puts start at grid column 5. The
            // final order is PutBid, PutAsk, PutIV, PutDelta.
            int nPutColStart = listVisibleCols.Count;

            listVisibleCols.Add(Column.PutBid);
            listVisibleCols.Add(Column.PutAsk);

            // The put side has as many columns as the call side, so the call count also serves as
            // the put header span.
            d_lblCallHeader.SetValue(Grid.ColumnSpanProperty, nCallColCount);
            d_lblPutHeader.SetValue(Grid.ColumnSpanProperty, nCallColCount);
            d_lblPutHeader.SetValue(Grid.ColumnProperty, nPutColStart);

            while (stackPut.Count > 0)
            {
                listVisibleCols.Add(stackPut.Pop());
            }

            m_listVisibleColumns = listVisibleCols;

            for (int nColumn = 0; nColumn < m_listVisibleColumns.Count; ++nColumn)
            {
                Column col = m_listVisibleColumns[nColumn];
                Label control = m_dictHeaders[col];
                // Each label gets a minimum width and is placed by its index in the list, so its
                // header column matches the controls' column indexes.
                control.MinWidth = 60;
                control.SetValue(Grid.ColumnProperty, nColumn);
                control.SetValue(Grid.RowProperty, 1);

                d_gridHeader.Children.Add(control);
            }

            // The new list is passed to every control, not just expanded ones, so a control opened
            // later uses the same layout.
            foreach (OptionSeriesControl2 control in d_stkExpirations.Children)
            {
                control.VisibleColumns = m_listVisibleColumns;
            }
        }

        private void d_checkSort_Done(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Shifts the header left as the chain scrolls so it stays aligned with the columns. An
        /// offset of 100 gives a left margin of -84, keeping the fixed 16-pixel base.
        /// </summary>
        private void d_scrollChain_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            try
            {
                d_gridHeader.Margin = new Thickness(16 - e.HorizontalOffset, 4, 0, 4);
            }
            catch(Exception ex)
            {
                Log.Error(ex);
            }
        }

        /// <summary>
        /// Collapsing or expanding changes which controls give widths, so the width sync runs
        /// again.
        /// </summary>
        private void ExpirationControl_Collapsed(object sender, EventArgs e)
        {
            try
            {
                StartLayoutUpdates();
            }
            catch(Exception ex)
            {
                Log.Error(ex);
            }
        }

        private void ExpirationControl_Expanded(object sender, EventArgs e)
        {
            try
            {
                StartLayoutUpdates();
            }
            catch(Exception ex)
            {
                Log.Error(ex);
            }
        }

        /// <summary>
        /// Builds a sample spread from the hovered control for the option type and direction, shows
        /// its legs in the strike headers, then passes the event on. The option type is read
        /// through the single-argument base of the event.
        /// </summary>
        private void ExpirationControl_MouseInBidAsk(object sender, DoubleArgEvent<OptionType, Direction> e)
        {
            try
            {
                Spread spread = ((OptionSeriesControl2)sender).GetDemoSpread(
                    ((SingleEventArg<OptionType>)e).ArgumentT, e.ArgumentV);
                SetStrikeHeaders(spread);

                if (MouseInBidAsk != null)
                {
                    MouseInBidAsk(sender, e);
                }
            }
            catch(Exception ex)
            {
                Log.Error(ex);
            }
        }

        /// <summary>
        /// Forwards the selection unchanged. A null event is dropped.
        /// </summary>
        private void ExpirationControl_SpreadSelected(object sender, DoubleArgEvent<Spread, Direction> e)
        {
            try
            {
                if (e != null)
                {
                    if (SpreadSelected != null)
                    {
                        SpreadSelected(sender, e);
                    }
                }
            }
            catch(Exception ex)
            {
                Log.Error(ex);
            }
        }

        /// <summary>
        /// Signature of the custom-derivative worker: the series to update, then underlying price,
        /// dividend rate, volatility and risk-free rate.
        /// </summary>
        private delegate void GreekCallback(
            List<OptionSeries> listSeries, double underlyingPrice, double dividendRate, double volatility, double riskFreeRate);

        /// <summary>
        /// While live, collects the option series of expanded controls and starts two background
        /// passes: standard derivatives, then custom derivatives. Each pass posts UpdateView back
        /// to the UI thread when it finishes, so one tick refreshes the view twice.
        /// </summary>
        private void m_timerGreeks_Tick(object sender, EventArgs e)
        {
            // The 10-second interval set by SetDescriptors applies only once. From here on, ticks
            // are a minute apart.
            if (m_timerGreeks.Interval < new TimeSpan(0,0,60))
            {
                m_timerGreeks.Interval = new TimeSpan(0, 0, 60);
            }

            GreekCallback fnGetList = new GreekCallback(
                (List<OptionSeries> listSeries, double underlyingPrice, double divRate, double vol, double rfr) =>
                {
                    try
                    {
                        // A Today earlier than the current date pins calculations to that date.
                        // Otherwise the current time is used.
                        DateTime dtCalc = (Today.Date < DateTime.Today) ? Today : DateTime.Now;

                        foreach (OptionSeries series in listSeries)
                        {
                            series.CalcCustomDerivatives(dtCalc, underlyingPrice, divRate, vol, rfr);
                        }

                        // The calculation runs on a thread-pool thread, so the UI refresh is
                        // posted to this control's dispatcher.
                        this.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            UpdateView();

                        }), null);
                    }
                    catch(Exception ex)
                    {
                        Log.Error(ex);
                    }
                    return;
                });

            Action<List<OptionSeries>> fnGetList2 =
                new Action<List<OptionSeries>>(
                (List<OptionSeries> listSeries) =>
                {
                    try
                    {
                        DateTime dtCalc = (Today.Date < DateTime.Today) ? Today : DateTime.Now;

                        foreach (OptionSeries series in listSeries)
                        {
                            series.CalcDerivatives(dtCalc);
                        }

                        this.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            UpdateView();
                        }), null);
                    }
                    catch(Exception ex)
                    {
                        Log.Error(ex);
                    }
                    return;
                });

            try
            {
                if (IsLive)
                {
                    List<OptionSeries> listSeries = new List<OptionSeries>();

                    foreach (OptionSeriesControl2 control in d_stkExpirations.Children)
                    {
                        if (control.IsExpanded)
                        {
                            listSeries.Add(control.OptionSeries);
                        }
                    }

                    // Delegate.BeginInvoke queues the lambda on a thread-pool thread and returns
                    // at once. No callback is given, so completion is seen only through the posted
                    // UpdateView.
                    fnGetList2.BeginInvoke(listSeries, null, null);

                    // User-entered settings are converted from decimal and passed in. With default
                    // settings, -1.0 is passed for every input instead.
                    if (!m_settings.UseDefaultCalcSettings)
                    {
                        fnGetList.BeginInvoke(listSeries,
                            (double)m_settings.UnderlyingPrice, (double)m_settings.DividendRate,
                            (double)m_settings.Volatility, (double)m_settings.RiskFreeRate, null, null);
                    }
                    else
                    {
                        fnGetList.BeginInvoke(listSeries, -1.0, -1.0, -1.0, -1.0, null, null);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }


        /// <summary>
        /// Fills the calculation inputs from the underlying security while default settings are in
        /// use. If the underlying cannot be found, calc settings are disabled and the values are
        /// left unchanged.
        /// </summary>
        private void UpdateSettingsDefaultValues()
        {
            Security security = SecurityLibrary.Instance.GetSecurity(m_strUnderlyingSymbol, false);

            if (security != null)
            {
                m_settings.IsCalcSettingsEnabled = true;

                // User-entered values are kept. Only default settings are refreshed from the
                // security.
                if (m_settings.UseDefaultCalcSettings)
                {
                    if (security is Equity)
                    {
                        m_settings.DividendRate = ((Equity)security).DividendRate;
                    }
                    else
                    {
                        m_settings.DividendRate = 0.0m;
                    }

                    if (security is IVolatilities)
                    {
                        // Non-equities get a dividend rate of 0. A security that does not provide
                        // implied volatilities gets a fixed 0.01.
                        m_settings.Volatility = (decimal)(((IVolatilities)security).ImpliedVol.FrontIV);
                    }
                    else
                    {
                        m_settings.Volatility = 0.01m;
                    }

                    m_settings.UnderlyingPrice = security.BestPrice;
                    m_settings.RiskFreeRate = (decimal)OptionCalculator.RiskFreeRateOfReturn;
                }
            }
            else
            {
                m_settings.IsCalcSettingsEnabled = false;
            }
        }

        /// <summary>
        /// Grows each header label to the widest measured width of its column across expanded
        /// controls, then gives all expanded controls the merged widths so their columns line up.
        /// It stops after 11 ticks (about 2.2 s) or at once when nothing is expanded.
        /// </summary>
        private void m_timerLayout_Tick(object sender, EventArgs e)
        {
            // The stop happens inside this tick, and the rest of the handler still runs one last
            // time.
            if (++m_nLayoutTick > 10)
            {
                m_nLayoutTick = 0;
                m_timerLayout.Stop();
            }

            bool bAnyExpanded = false;
            foreach (OptionSeriesControl2 control in d_stkExpirations.Children)
            {
                if (control.IsExpanded)
                {
                    bAnyExpanded = true;

                    // Widths are matched by index, and both bounds are checked because a control
                    // may report fewer widths than there are columns.
                    for (int ncColIndex = 0; ncColIndex < control.ColumnWidths.Count && ncColIndex < m_listVisibleColumns.Count; ++ncColIndex)
                    {
                        Column col = m_listVisibleColumns[ncColIndex];
                        Label label = m_dictHeaders[col];
                        double nExpandedWidth = control.ColumnWidths[ncColIndex];
                        // Zero widths are ignored. A header width only grows, and NaN (left by
                        // ClearContent) accepts the first measured value.
                        if (nExpandedWidth != 0)
                        {
                            if (Double.IsNaN(label.Width) || label.Width < nExpandedWidth)
                            {
                                label.Width = nExpandedWidth;
                            }
                        }
                    }
                }
            }

            if (!bAnyExpanded)
            {
                m_nLayoutTick = 0;
                m_timerLayout.Stop();
            }
            else
            {
                // Collected in m_listVisibleColumns order, so index i is the width of grid column
                // i in every expanded control.
                List<double> listWidths = new List<double>();

                foreach (Column col in m_listVisibleColumns)
                {
                    Label label = m_dictHeaders[col];

                    listWidths.Add(label.Width);
                }

                foreach (OptionSeriesControl2 control in d_stkExpirations.Children)
                {
                    if (control.IsExpanded)
                    {
                        control.ColumnWidths = listWidths;
                    }
                }
            }
        }

        /// <summary>
        /// The columns are rebuilt for the current strategy, which SetStrategy leaves alone before
        /// Loaded, and header widths are synced once the control is in the visual tree.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                UpdateColumns();
                StartLayoutUpdates();
            }
            catch(Exception)
            {
            }
        }
    }
}
