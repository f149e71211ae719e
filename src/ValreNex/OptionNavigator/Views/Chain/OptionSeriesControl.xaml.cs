/*
 * Shows one expiration of an option chain as a collapsible block. The header is filled from a
 * descriptor, and an expanded body holds one row of spreads per strike. Setting Descriptor fills
 * the header labels. Expand loads the series through GetSeries and builds the rows in
 * CreateContent, then subscribes the series with ChainMgr when the control is live; Collapse
 * undoes these steps in reverse. The rows live in m_listRows, and their labels are placed into the
 * 46 column StackPanels held in m_dictColumns, so both collections must change together.
 * SetStrategy chooses which spread each row shows and rebuilds the rows. UpdateView refreshes the
 * rows, the standard-deviation band and the line that marks the underlying price.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using ValreNex.OptionNavigator.CoreResources;
using ValreNex.OptionNavigator.CoreResources;
using ValreNex.OptionNavigator.Models.MarketClasses;
using ValreNex.OptionNavigator.Models.MarketClasses.OptionFormulas;
using ValreNex.OptionNavigator.Models.MarketInterfaces;
using ValreNex.OptionNavigator.Views.GenericControls;
using ValreNex.OptionNavigator.Controllers.ClientControllers;
using Dispatcher = System.Windows.Threading.Dispatcher;
using Brushes = System.Windows.Media.Brushes;
using Color = System.Windows.Media.Color;
using ValreNex.OptionNavigator.Models.MathLib;

namespace ValreNex.OptionNavigator.Views.Chain
{
    public partial class OptionSeriesControl2 : System.Windows.Controls.UserControl
    {
        #region Members
        /// <summary>
        /// Runs once per type, so every instance shares these brushes. ms_brushSelected ends up
        /// holding the orange-edged gradient assigned after LightCoral.
        /// </summary>
        static OptionSeriesControl2()
        {
            ms_brushAlternating = new SolidColorBrush(Color.FromRgb(203, 203, 203));
            ms_brushAtmBk = new SolidColorBrush(Color.FromRgb(217, 234, 213));
            ms_brushStrikeBk = new SolidColorBrush(Color.FromRgb(210, 202, 181));
            ms_brushSelected = Brushes.LightCoral;
            ms_brushMonthly = new SolidColorBrush(Color.FromRgb(20, 66, 92));
            ms_brushWeekly = new SolidColorBrush(Color.FromRgb(80, 20, 27));

            // Select the highlighter
            ms_brushSelected = new LinearGradientBrush(new GradientStopCollection() { 
                                new GradientStop(Colors.Orange, 0), 
                                new GradientStop(Colors.White, 0.2), 
                                new GradientStop(Colors.White, 0.8), 
                                new GradientStop(Colors.Orange, 1.0)}, 90);
        }

        /// <summary>
        /// Filled in the constructor with one StackPanel for each of the 46 Column values.
        /// VisibleColumns, ColumnWidths and the row-building code all index it, so looking up a
        /// Column that was never added throws KeyNotFoundException.
        /// </summary>
        private Dictionary<Column, StackPanel> m_dictColumns = new Dictionary<Column, StackPanel>();
        private OptionSeries m_optionSeries;
        private OptionSeriesDescriptor m_descriptor;
        /// <summary>
        /// Holds the second expiration that calendar spreads pair with. CreateContent loads it on
        /// demand, it is subscribed and unsubscribed together with the main series, and SetStrategy
        /// discards it.
        /// </summary>
        private OptionSeries m_seriesAlternate;
        /// <summary>
        /// Holds one entry per row built by CreateContent, in the order of the series' quotes.
        /// ClearContent detaches, disposes and removes each entry.
        /// </summary>
        private List<OptionSeriesRow> m_listRows = new List<OptionSeriesRow>();
        /// <summary>
        /// The position of a Column in this list is its grid column number in d_gridData.
        /// </summary>
        private List<Column> m_listVisibleColumns = new List<Column>();
        private PriceFormat m_priceFormatGreeks;
        private SpreadType m_spreadType = SpreadType.Naked;
        /// <summary>
        /// Holds three index offsets between successive strikes. CreateContent reads entries 0, 1
        /// and 2 to find quote2, quote3 and quote4, so the list needs at least three items.
        /// </summary>
        private List<int> m_listStrikeDistances = new List<int>() { 1, 1, 1 };
        /// <summary>
        /// A value of 0 shows every strike. A positive value shows twice that many rows, centred on
        /// the at-the-money index.
        /// </summary>
        private int m_nStrikeCount;
        /// <summary>
        /// These quantities are written into the first two and the last two legs of butterfly,
        /// condor, iron butterfly and iron condor spreads.
        /// </summary>
        private int m_nLeftRatio = 1;
        private int m_nRightRatio = 1;
        private bool m_bExpanded = false;
        private Brush m_brushHighlight = System.Windows.Media.Brushes.LightBlue;
        /// <summary>
        /// When true, Expand, Collapse and SetStrategy subscribe or unsubscribe the series with
        /// ChainMgr.
        /// </summary>
        private bool m_bIsLive;
        private static Brush ms_brushAlternating;
        private OptionSeriesDescriptor m_descriptorAlternate;
        private static Brush ms_brushAtmBk;
        private static Brush ms_brushStrikeBk;
        private static Brush ms_brushSelected;
        private static Brush ms_brushMonthly;
        private static Brush ms_brushWeekly;
        private PriceLine m_priceLine = new PriceLine();
        /// <summary>
        /// Passed to every row, both when the row is built and whenever Today is set.
        /// </summary>
        private DateTime m_dtToday = DateTime.Now;
        /// <summary>
        /// Passed to SecurityLibrary.GetOptionSeries when the series is loaded.
        /// </summary>
        private bool m_bIsHistory;
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets a list containing the actual width of each visible column.
        /// </summary>
        /// <value>The column widths.</value>
        public List<double> ColumnWidths
        {
            // Returns the rendered widths of the visible columns in display order. These come from
            // WPF layout, so they are 0 until the control has been measured.
            get
            {
                List<double> lstWidths = new List<double>();
                foreach (Column column in m_listVisibleColumns)
                {
                    lstWidths.Add(m_dictColumns[column].ActualWidth);
                }
                return lstWidths;
            }
            set
            {
                // Stops at the shorter of the two lists. With 15 visible columns and 10 widths,
                // only the first 10 columns change and the other 5 keep their widths.
                for (int n = 0; n < m_listVisibleColumns.Count && n < value.Count; n++)
                {
					m_dictColumns[m_listVisibleColumns[n]].Width = value[n];
                }
            }
        }

	    /// <summary>
	    /// Gets or sets the descriptor.
	    /// </summary>
	    /// <value>The descriptor.</value>
	    public OptionSeriesDescriptor Descriptor
        {
            get { return m_descriptor; }
            set
            {
                // The control collapses first, so the old series is unsubscribed and its rows are
                // disposed. Clearing OptionSeries makes a later Expand load the series for the new
                // descriptor. The Collapsed event fires here if the control was expanded.
                bool bWasExpanded = m_bExpanded;
                Collapse();
                OptionSeries = null;
                m_descriptor = value;
                // With a null descriptor the control stays collapsed and empty, and the header
                // labels keep their old text.
                if (m_descriptor == null) return;
                d_lblExpirationName.Content = ExpirationPartToExpirationName(m_descriptor.ExpirationPart);
                d_lblSeriesSymbol.Content = m_descriptor.RootName + (Option.IsMini(m_descriptor.RootName, m_descriptor.UnderlyingType) ? " (mini)" : "");
                d_lblExpiration.Content = m_descriptor.Expiration.Date;
                // Counts whole calendar days between the expiration and the description date. For
                // example, an expiration on the 20th described on the 13th gives "DTE: 7".
                int dte = (int)(m_descriptor.Expiration.Date - m_descriptor.DateOfDescription.Date).TotalDays;
                d_lblDTE.Content = "DTE: " + dte;
                ForeColor = Brushes.White;
                // A stock index always gets the monthly colours and an empty type label, before
                // any date test is made. Because quarterly is tested before weekly, a date that
                // passes both tests is shown as Quarterly.
                if (m_descriptor.UnderlyingType == SecurityType.StockIndex)
                {
                    d_bevRect.FaceBrush = ms_brushMonthly;
                    d_bevRect.EdgeColor = Color.FromRgb(22, 68, 94);
                    d_lblExpirationType.Content = "";
                }
                else if (Option.IsQuarterly(m_descriptor.Expiration.Date, m_descriptor.UnderlyingType))
                {
                    d_bevRect.FaceBrush = (Brush)Resources["Background_BrushQuarterly"];
                    d_bevRect.EdgeColor = Color.FromRgb(231, 214, 188);
                    d_lblExpirationType.Content = "Quarterly";
                }
                else if (Option.IsWeekly(m_descriptor.Expiration.Date, m_descriptor.UnderlyingType))
                {
                    d_bevRect.FaceBrush = ms_brushWeekly;
                    d_bevRect.EdgeColor = Color.FromRgb(118, 31, 39);
                    d_lblExpirationType.Content = "Weekly";
                }
                else
                {
                    d_bevRect.FaceBrush = ms_brushMonthly;
                    d_bevRect.EdgeColor = Color.FromRgb(22, 68, 94);
                    d_lblExpirationType.Content = "Monthly";
                }
                // Restores the expanded state, which loads and builds the new series.
                if (bWasExpanded)
                {
                    Expand();
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is expanded.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is expanded; otherwise, <c>false</c>.
        /// </value>
        public bool IsExpanded { get { return m_bExpanded; } }

        /// <summary>
        /// Gets or sets the option series.
        /// </summary>
        /// <value>The option series.</value>
        public OptionSeries OptionSeries
        {
            get { return m_optionSeries; }
            set
            {
                // While expanded, assigning a series rebuilds the rows right away, and assigning
                // null clears them, since CreateContent clears before its null check. While
                // collapsed, the value is only stored.
                m_optionSeries = value;
                if (IsExpanded)
                {
                    CreateContent();
                }
            }
        }

	    /// <summary>
	    /// Gets or sets the color of the fore.
	    /// </summary>
	    /// <value>The color of the fore.</value>
	    public Brush ForeColor
	    {
	        // The getter reads a single label, while the setter colours all four header labels.
	        get { return d_lblExpiration.Foreground; }
	        set
	        {
	            d_lblDTE.Foreground = value;
	            d_lblExpiration.Foreground = value;
	            d_lblExpirationName.Foreground = value;
	            d_lblSeriesSymbol.Foreground = value;
	        }
	    }

	    /// <summary>
	    /// Gets or sets the visible columns.
	    /// </summary>
	    /// <value>The visible columns.</value>
	    public List<Column> VisibleColumns
        {
            // Returns a copy, so a caller who edits the result does not change the layout without
            // going through the setter.
            get { return new List<Column>(m_listVisibleColumns); }
            set
            {
                // Removes the old columns' panels from the grid before the new list is laid out.
                // The new list is stored as given, not copied, and is handed to every row.
                foreach (Column eColumn in m_listVisibleColumns)
                {
                    StackPanel stack = m_dictColumns[eColumn];
                    if (d_gridData.Children.Contains(stack))
                    {
                        d_gridData.Children.Remove(stack);
                    }
                }
                m_listVisibleColumns = value;
                for (int nColumn = 0; nColumn < m_listVisibleColumns.Count; nColumn++)
                {
                    Column column = m_listVisibleColumns[nColumn];
                    // Throws for any Column that is not among the 46 mapped in the constructor.
                    StackPanel stack = m_dictColumns[column];
                    // Grid column positions follow list order. The XAML grid defines a column for
                    // each of the 46 Columns.
                    stack.SetValue(Grid.ColumnProperty, nColumn);
                    d_gridData.Children.Add(stack);
                }
                foreach (OptionSeriesRow row in m_listRows)
                {
                    row.VisibleColumns = m_listVisibleColumns;
                }
            }
        }

	    /// <summary>
	    /// Gets or sets the price format to use for Greek values.
	    /// </summary>
	    /// <value>The price format greeks.</value>
	    public PriceFormat PriceFormatGreeks
        {
            get { return m_priceFormatGreeks; }
            set
            {
                // Existing rows get the new format here. Rows built later receive it through their
                // constructor.
                m_priceFormatGreeks = value;
                foreach (OptionSeriesRow row in m_listRows)
                {
                    row.PriceFormatGreeks = m_priceFormatGreeks;
                }
            }
        }

	    /// <summary>
	    /// Gets or sets the today.
	    /// </summary>
	    /// <value>The today.</value>
	    public DateTime Today
        {
            get { return m_dtToday; }
            set
            {
                // Existing rows are updated here. CreateContent sets Today on each new row.
                m_dtToday = value;
                foreach (OptionSeriesRow row in m_listRows)
                {
                    row.Today = Today;
                }
            }
        }

		/// <summary>
		/// Gets or sets a value indicating whether this instance is history.
		/// </summary>
		/// <value>
		/// 	<c>true</c> if this instance is history; otherwise, <c>false</c>.
		/// </value>
		public bool IsHistory
		{
			get { return m_bIsHistory; }
			set { m_bIsHistory = value; }
		}
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="OptionSeriesControl2"/> class.
        /// </summary>
        /// <param name="highlight">The highlight.</param>
        /// <param name="isLive">if set to <c>true</c> [is live].</param>
        /// <param name="bIsHistory"></param>
        public OptionSeriesControl2(Brush highlight, bool isLive, bool bIsHistory)
        {
            // InitializeComponent must run before PriceLine is given d_gridBottom and before the
            // VisibleColumns setter adds panels to d_gridData.
            m_brushHighlight = highlight;

            m_bIsLive = isLive;
            m_bIsHistory = bIsHistory;
            InitializeComponent();
            // Replaces the PriceLine made by the field initializer with one attached to the bottom
            // grid.
            m_priceLine = new PriceLine(d_gridBottom);

            #region Create column objects
            List<StackPanel> stacks = new List<StackPanel>();
            // Builds one white panel per Column and places each in grid row 2 with a 60 pixel
            // minimum width. The column index set here is replaced when VisibleColumns positions
            // the panels.
            for (int n = 0; n < 46; n++)
            {
                StackPanel stack = new StackPanel();
                stack.SetValue(Grid.ColumnProperty, n);
                stack.SetValue(Grid.RowProperty, 2);
                stack.MinWidth = 60;
                stack.Background = Brushes.White;
                stacks.Add(stack);
            }
            // Each Column is tied to a fixed panel. Rows later place their cells into the panel
            // for the cell's Column.
            m_dictColumns.Add(Column.CallSymbol, stacks[0]);
            m_dictColumns.Add(Column.CallLast, stacks[1]);
            m_dictColumns.Add(Column.CallTPrice, stacks[2]);
            m_dictColumns.Add(Column.CallIV, stacks[3]);
            m_dictColumns.Add(Column.CallVolume, stacks[4]);
            m_dictColumns.Add(Column.CallOI, stacks[5]);
            m_dictColumns.Add(Column.CallDelta, stacks[6]);
            m_dictColumns.Add(Column.CallTheta, stacks[7]);
            m_dictColumns.Add(Column.CallGamma, stacks[8]);
            m_dictColumns.Add(Column.CallVega, stacks[9]);
            m_dictColumns.Add(Column.CallBid, stacks[10]);
            m_dictColumns.Add(Column.CallAsk, stacks[11]);
            m_dictColumns.Add(Column.Strike1, stacks[12]);
            m_dictColumns.Add(Column.Strike2, stacks[13]);
            m_dictColumns.Add(Column.Strike3, stacks[14]);
            m_dictColumns.Add(Column.Strike4, stacks[15]);
            m_dictColumns.Add(Column.PutBid, stacks[16]);
            m_dictColumns.Add(Column.PutAsk, stacks[17]);
            m_dictColumns.Add(Column.PutVega, stacks[18]);
            m_dictColumns.Add(Column.PutGamma, stacks[19]);
            m_dictColumns.Add(Column.PutTheta, stacks[20]);
            m_dictColumns.Add(Column.PutDelta, stacks[21]);
            m_dictColumns.Add(Column.PutOI, stacks[22]);
            m_dictColumns.Add(Column.PutVolume, stacks[23]);
            m_dictColumns.Add(Column.PutIV, stacks[24]);
            m_dictColumns.Add(Column.PutTPrice, stacks[25]);
            m_dictColumns.Add(Column.PutLast, stacks[26]);
            m_dictColumns.Add(Column.PutSymbol, stacks[27]);
            m_dictColumns.Add(Column.CustomCallDelta, stacks[28]);
            m_dictColumns.Add(Column.CustomCallGamma, stacks[29]);
            m_dictColumns.Add(Column.CustomCallIV, stacks[30]);
            m_dictColumns.Add(Column.CustomCallTheta, stacks[31]);
            m_dictColumns.Add(Column.CustomCallTPrice, stacks[32]);
            m_dictColumns.Add(Column.CustomCallVega, stacks[33]);
            m_dictColumns.Add(Column.CustomPutDelta, stacks[34]);
            m_dictColumns.Add(Column.CustomPutGamma, stacks[35]);
            m_dictColumns.Add(Column.CustomPutIV, stacks[36]);
            m_dictColumns.Add(Column.CustomPutTheta, stacks[37]);
            m_dictColumns.Add(Column.CustomPutTPrice, stacks[38]);
            m_dictColumns.Add(Column.CustomPutVega, stacks[39]);
            m_dictColumns.Add(Column.CallPoP, stacks[40]);
            m_dictColumns.Add(Column.PutPoP, stacks[41]);
            m_dictColumns.Add(Column.CallIntrinsic, stacks[42]);
            m_dictColumns.Add(Column.PutIntrinsic, stacks[43]);
            m_dictColumns.Add(Column.CallTimeValue, stacks[44]);
            m_dictColumns.Add(Column.PutTimeValue, stacks[45]);
            #endregion ... create column objects

            // This calls the VisibleColumns setter, which adds the 15 default panels to the grid
            // in this order, with Strike1 between the call and put columns.
            VisibleColumns = new List<Column>() 
            {
                Column.CallSymbol, Column.CallTPrice, Column.CallVolume, Column.CallOI, Column.CallLast, Column.CallBid, Column.CallAsk,
                Column.Strike1, Column.PutBid, Column.PutAsk, Column.PutLast, Column.PutOI, Column.PutVolume, Column.PutTPrice, Column.PutSymbol
            };
        }

        #endregion

        #region Methods
        /// <summary>
        /// Collapses this series UI.
        /// </summary>
        public void Collapse()
		{
			try
			{
				// Does nothing unless expanded. The steps run in a set order: clear the flag, hide
				// the body, dispose the rows, release live subscriptions, raise Collapsed, then
				// reset the panel widths to automatic (NaN).
				if (m_bExpanded)
				{
					m_bExpanded = false;
					d_gridBottom.Visibility = Visibility.Collapsed;
					ClearContent();
					// Mirrors the subscription made in Expand, including the alternate series for
					// calendars.
					if (m_bIsLive && OptionSeries != null)
					{
						ChainMgr.Instance().UnsubscribeOptionSeries(OptionSeries);
						if (m_seriesAlternate != null)
						{
							ChainMgr.Instance().UnsubscribeOptionSeries(m_seriesAlternate);
						}
					}
					if (Collapsed != null)
					{
						Collapsed(this, EventArgs.Empty);
					}
					foreach (var stack in m_dictColumns.Values)
					{
						stack.Width = Double.NaN;
					}
				}
			}
			catch (Exception exc)
			{
				// Exceptions are logged and not rethrown, so the control can be left half
				// collapsed.
				CoreResources.Log.Error(exc);
			}

		}

        public void DeSelect(Object except)
        {
        }

        /// <summary>
        /// Expands this series UI.
        /// </summary>
        public void Expand()
        {
            try
            {
                // The finally block restores the arrow cursor. Exceptions from Expand still reach
                // the caller, unlike in Collapse.
                Cursor = Cursors.Wait;
                // Calling Expand again while expanded, or before a descriptor is set, has no
                // effect.
                if (!m_bExpanded && m_descriptor != null)
                {
                    if (OptionSeries == null)
                    {
                        // The series is loaded only once per descriptor, because the Descriptor
                        // setter resets it to null.
                        OptionSeries = GetSeries(m_descriptor);
                    }
                    CreateContent();
                    // If loading failed, the series is null. CreateContent then only clears, the
                    // control stays collapsed and Expanded is not raised.
                    if (OptionSeries != null)
                    {
                        m_bExpanded = true;
                        d_cmdCollapse.IsCollapsed = false;
                        d_gridBottom.Visibility = Visibility.Visible;
                        if (m_bIsLive)
                        {
                            ChainMgr.Instance().SubscribeOptionSeries(OptionSeries);
                            if (m_seriesAlternate != null)
                            {
                                ChainMgr.Instance().SubscribeOptionSeries(m_seriesAlternate);
                            }
                        }
                        if (Expanded != null)
                        {
                            Expanded(this, EventArgs.Empty);
                        }
                    }
                }
            }
            finally
            {
                Cursor = Cursors.Arrow;
            }
        }

        /// <summary>
        /// Gets the demo spread.
        /// </summary>
        /// <param name="optionType">Type of the option.</param>
        /// <param name="direction">The direction.</param>
        /// <returns>A demo (first row) spread</returns>
        public Spread GetDemoSpread(OptionType optionType, Direction direction)
        {
            // Copies the spread of the first row and leaves that row's spread unchanged. Returns
            // null when there are no rows or when the chosen side has no spread.
            Spread spread = null;
            if (m_listRows.Count > 0)
            {
				if (optionType == OptionType.Call && m_listRows[0].SpreadCall != null)
				{
					spread = new Spread(m_listRows[0].SpreadCall);
				}
				else if (optionType == OptionType.Put && m_listRows[0].SpreadPut != null)
                {
                    spread = new Spread(m_listRows[0].SpreadPut);
                }
                // For Sell, the direction of every leg's order is reversed. A spread that buys the
                // 100 call and sells the 105 call becomes one that sells the 100 call and buys the
                // 105 call.
                if (spread != null && direction == Direction.Sell)
                {
                    foreach (Leg leg in spread.LegsDeprecated)
                    {
                        leg.Order.Direction = leg.Order.Direction == Direction.Buy ? Direction.Sell : Direction.Buy;
                    }
                }
            }
            return spread;
        }

        /// <summary>
        /// Sets the strategy.
        /// </summary>
        /// <param name="strategy">The strategy.</param>
        /// <param name="strikeDistances">The strike distances.</param>
        /// <param name="strikeCount">The strike count.</param>
        /// <param name="leftRatio">The left ratio.</param>
        /// <param name="rightRatio">The right ratio.</param>
        /// <param name="alternateDescriptor"></param>
        public void SetStrategy(SpreadType strategy, List<int> strikeDistances, int strikeCount, int leftRatio, int rightRatio, OptionSeriesDescriptor alternateDescriptor = null)
        {
            // Descriptor must be set before this is called, because m_descriptor.ExpirationPart is
            // read below without a null check.
            m_spreadType = strategy;
            m_listStrikeDistances = strikeDistances;
            m_nStrikeCount = strikeCount;
            // The cached alternate is dropped so the next CreateContent loads it again for the new
            // descriptor. A live subscription to the old alternate is released first.
            if (m_bIsLive && IsExpanded && m_seriesAlternate != null)
            {
                ChainMgr.Instance().UnsubscribeOptionSeries(m_seriesAlternate);
            }
            m_seriesAlternate = null;

            m_descriptorAlternate = alternateDescriptor;
            // The header is rebuilt from both expirations, for example "Jan 11 - Mar 11" when an
            // alternate descriptor is given.
            d_lblExpirationName.Content = ExpirationPartToExpirationName(m_descriptor.ExpirationPart);
            if (m_descriptorAlternate != null)
            {
                d_lblExpirationName.Content += " - " + ExpirationPartToExpirationName(m_descriptorAlternate.ExpirationPart);
            }
            // When expanded, the rows are rebuilt for the new strategy and only the alternate
            // series is subscribed again, since the main series' subscription is kept. When
            // collapsed, there is nothing to build.
            if (IsExpanded)
            {
                CreateContent();
                // CreateContent loads the alternate only for Calendar with an alternate
                // descriptor, so for other strategies it stays null and nothing is subscribed.
                if (m_bIsLive && m_seriesAlternate != null)
                {
                    ChainMgr.Instance().SubscribeOptionSeries(m_seriesAlternate);
                }
            }
            else
            {
                ClearContent();
            }
        }

	    /// <summary>
	    /// Updates the standard deviation display.
	    /// </summary>
	    /// <param name="security">The security.</param>
	    public void UpdateStandardDeviation(Security security)
	    {
            // Does nothing if there is no security or no descriptor, and the labels keep their
            // previous text.
            if (security == null || Descriptor == null)
                return;
	        double lower;
	        double upper;
            // Measured from the description date, as for the DTE label.
            int dte = (int)(m_descriptor.Expiration - m_descriptor.DateOfDescription.Date).TotalDays;
            // The expiration's DTE picks a historic-volatility window. For example, 45 days uses
            // the 40-day window, 7 days uses 5, and 240 or more uses 320.
            int days = 320;
            if (dte < 8)
            {
                days = 5;
            }
            else if (dte < 15)
            {
                days = 10;
            }
            else if (dte < 30)
            {
                days = 20;
            }
            else if (dte < 60)
            {
                days = 40;
            }
            else if (dte < 120)
            {
                days = 80;
            }
            else if (dte < 240)
            {
                days = 160;
            }
            // If the security has no volatility for that window, the band is hidden.
            if (security.HistoricVolatility.ContainsKey(days))
            {
                // Both ranges are centred on BestPrice. The fourth argument matches the ±1σ and
                // ±2σ labels shown below.
                MathRoutines.GetPriceRange((double)security.BestPrice, security.HistoricVolatility[days], dte, 1, out lower, out upper);
                double lower2, upper2;
                MathRoutines.GetPriceRange((double)security.BestPrice, security.HistoricVolatility[days], dte, 2, out lower2, out upper2);
                // NaN bounds become 0 because converting NaN to decimal throws an
                // OverflowException.
                if (Double.IsNaN(lower)) lower = 0;
                if (Double.IsNaN(lower2)) lower2 = 0;
                if (Double.IsNaN(upper)) upper = 0;
                if (Double.IsNaN(upper2)) upper2 = 0;

                d_lblSDLower2.Content = "-2σ : " + security.PricingInfo.PriceFormat.FormatPrice((decimal)lower2);
                d_lblSDLower1.Content = "-1σ : " + security.PricingInfo.PriceFormat.FormatPrice((decimal)lower);
                // The Last label shows security.Last, not the BestPrice the band is built around.
                d_lblSDLast.Content = "Last : " + security.PricingInfo.PriceFormat.FormatPrice(security.Last);
                d_lblSDUpper1.Content = "+1σ : " + security.PricingInfo.PriceFormat.FormatPrice((decimal)upper);
                d_lblSDUpper2.Content = "+2σ : " + security.PricingInfo.PriceFormat.FormatPrice((decimal)upper2);
                d_stkStandardDeviation.Visibility = Visibility.Visible;
            }
            else
            {
                d_stkStandardDeviation.Visibility = Visibility.Hidden;
            }
	    }

        /// <summary>
        /// Updates the view.
        /// </summary>
        public void UpdateView()
        {
            // Refreshes every row, then places the price line between rows in proportion to where
            // the underlying price falls among their strikes.
            bool bFirstRow = true;
            Point pntPriceLineStart = new Point(0, 0);
            double dblColumnSpan = 0;
            decimal curPriceCall = 0, curPricePut = 0;
            bool bPriceSet = false;

            if (m_optionSeries != null && m_optionSeries.Underlying != null)
            {
                UpdateStandardDeviation(m_optionSeries.Underlying);
            }
            foreach (OptionSeriesRow row in m_listRows)
            {
                row.UpdateView();

                if (bFirstRow)
                {
                    bFirstRow = false;
                    // Uses the underlying's last price, or BestPrice when Last is 0. Every row has
                    // a call spread, since CreateContent only builds rows that have one.
                    curPriceCall = (row.SpreadCall.Underlying.Last == 0) ? row.SpreadCall.Underlying.BestPrice : row.SpreadCall.Underlying.Last;
                    // X is the left edge of the Strike1 panel relative to the bottom grid, minus
                    // 2. Together with the extra 4 added to the width below, the line overhangs 2
                    // pixels on each side.
                    pntPriceLineStart.X = m_dictColumns[Column.Strike1].TransformToAncestor(d_gridBottom).Transform(new Point(0, 0)).X - 2;

                    // Get a set of the call strike prices.
                    List<decimal> listStrikes = new List<decimal>();
                    foreach(Leg leg in row.SpreadCall.LegsDeprecated)
                    {
                        Option opt = leg.Security as Option;
                        if (opt != null && !listStrikes.Contains(opt.StrikePrice))
                        {
                            listStrikes.Add(opt.StrikePrice);
                        }
                    }

                    switch(listStrikes.Count)
                    {
                        case 1:
                            dblColumnSpan = m_dictColumns[Column.Strike1].ActualWidth;
                            break;
                        case 2:
                            dblColumnSpan = m_dictColumns[Column.Strike1].ActualWidth + m_dictColumns[Column.Strike2].ActualWidth;
                            break;
                        case 3:
                            dblColumnSpan = m_dictColumns[Column.Strike1].ActualWidth + m_dictColumns[Column.Strike2].ActualWidth + m_dictColumns[Column.Strike3].ActualWidth;
                            break;
                        case 4:
                            dblColumnSpan = m_dictColumns[Column.Strike1].ActualWidth + m_dictColumns[Column.Strike2].ActualWidth + m_dictColumns[Column.Strike3].ActualWidth + m_dictColumns[Column.Strike4].ActualWidth;
                            break;
                    }

                }
                // The accumulation treats rows as rising in strike. Each row below the price adds
                // its full height. The first row at or above the price interpolates between row
                // centres: with the previous strike at 100, this one at 105 and the price at 102,
                // the fraction is 0.4 and Y moves by 0.4h − 0.5h.
                if (row.FirstStrike < curPriceCall)
                {
                    pntPriceLineStart.Y += row.Height;
                    curPricePut = row.FirstStrike;
                }
                else if (!bPriceSet)
                {
                    bPriceSet = true;
                    // If the very first row is already at or above the price, curPricePut is still
                    // 0, so the fraction becomes price over strike.
                    decimal nLeftToMove = (curPriceCall - curPricePut) / (row.FirstStrike - curPricePut);
                    pntPriceLineStart.Y += row.Height * (double)nLeftToMove - row.Height / 2;
                }
            }
            // If every row is below the price, Y ends at the total height of all rows.
            if (dblColumnSpan > 0)
            {
                m_priceLine.SetPosition(pntPriceLineStart, dblColumnSpan + 4, curPriceCall);
                m_priceLine.IsVisible = true;
            }
            else
            {
                m_priceLine.IsVisible = false;
            }
        }
        #endregion

        #region Events
        /// <summary>
        /// Clears the content.
        /// </summary>
        private void ClearContent()
        {
            // Empties every column panel and resets its width to automatic. Row handlers are
            // detached before Dispose so that disposed rows raise nothing. d_stkNoResults is not
            // changed here.
            foreach (Column column in m_dictColumns.Keys)
            {
                m_dictColumns[column].Children.Clear();
				m_dictColumns[column].Width = Double.NaN;
            }
            foreach(OptionSeriesRow row in m_listRows)
            {
                row.CallClicked -= Row_CallClicked;
                row.PutClicked -= Row_PutClicked;
                row.MouseInBidAsk -= Row_MouseInBidAsk;
                row.Dispose();
            }
            m_listRows.Clear();
            m_priceLine.IsVisible = false;
            d_gridData.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Gets the option series using the specified descriptor.
        /// </summary>
        /// <param name="descriptor">The option series descriptor.</param>
        /// <returns>The option series.</returns>
        private OptionSeries GetSeries(OptionSeriesDescriptor descriptor)
        {
            // A failed load is logged and reported in a dialog, and null is returned to the
            // caller.
            CoreResources.Log.Info(string.Format("OptionSeriesControl2.GetSeries ( {0} )", descriptor.ToString()));
            OptionSeries series = null;
            try
            {
                series = SecurityLibrary.Instance.GetOptionSeries(descriptor, IsHistory);
            }
            catch(Exception exc)
            {
                CoreResources.Log.Error(exc);
                Views.WPFControls.WinQuery.Show("Failed to load the desired expiration.  Please contact technical support with the following information.\r\nDetails:  " + descriptor.ToString());
            }

	        DateTime dateOfDescription = descriptor.DateOfDescription;
	        // Runs for a past description date when the first call has no quote time. It fetches
	        // prices for that date for strikes within m_nStrikeCount of the at-the-money index:
	        // with IndexOfATM 10, a count of 3 and 30 quotes, that is indexes 7 to 13, and a count
	        // of 0 covers only the ATM strike.
	        if (dateOfDescription.Date != DateTime.Today && series != null && series.CallPutQuotes.Count > 0 && series.CallPutQuotes[0].Call.QuoteTime == DateTime.MinValue)
	        {
                int startIndex = 0;
                if (series.IndexOfATM - m_nStrikeCount >= 0)
                {
                    startIndex = series.IndexOfATM - m_nStrikeCount;
                }
                int lastIndex = series.CallPutQuotes.Count - 1;
                if (series.IndexOfATM + m_nStrikeCount < series.CallPutQuotes.Count)
                {
                    lastIndex = series.IndexOfATM + m_nStrikeCount;
                }
                List<Security> list = new List<Security>();
                for (int index = startIndex; index <= lastIndex; index++)
                {
                    list.Add(series.CallPutQuotes[index].Call);
                    list.Add(series.CallPutQuotes[index].Put);
                }
                SecurityLibrary.Instance.UpdateSecurityPrices(list, descriptor.DateOfDescription.Date, 30000);
	        }

            return series;
        }

        /// <summary>
        /// Creates the content.
        /// </summary>
        private void CreateContent()
        {
            try
            {
                // The no-results panel stays visible unless at least one row is built.
                d_stkNoResults.Visibility = Visibility.Visible;
            	ClearContent();
            	if (OptionSeries == null) return;
            	decimal atm = m_optionSeries.Underlying.BestPrice;
            	Brush bkd = Brushes.Transparent;
            	// Takes a window of rows centred on the ATM index and clamped to the list. With 20
            	// quotes, IndexOfATM at 18 and a strike count of 5, the window is 10 rows, the
            	// start of 13 is pulled back to 10, and rows 10 to 19 are shown.
            	int count = m_nStrikeCount > 0 ? m_nStrikeCount * 2 : OptionSeries.CallPutQuotes.Count;
            	int index = OptionSeries.IndexOfATM - (count / 2);
            	if (index < 0) index = 0;
            	if (count > OptionSeries.CallPutQuotes.Count) count = OptionSeries.CallPutQuotes.Count;
            	if (index + count > OptionSeries.CallPutQuotes.Count) index = OptionSeries.CallPutQuotes.Count - count;
            	if (index < 0) index = 0;

            	// The alternate series is loaded only once, only for calendars, and only when an
            	// alternate descriptor has been given.
            	if (m_spreadType == SpreadType.Calendar && m_seriesAlternate == null && m_descriptorAlternate != null)
            	{
            		m_seriesAlternate = GetSeries(m_descriptorAlternate);
            	}



                // Update all the securities.
                List<Security> listSecurities = new List<Security>();

                for (int currentIndex = index, count2 = 0; currentIndex < OptionSeries.CallPutQuotes.Count && count2 < count; currentIndex++, count2++)
                {
	                Spread spreadCall = null, spreadPut = null;
                    CallPutQuote quote = OptionSeries.CallPutQuotes[currentIndex];
                    // The offsets add up. With distances {1, 2, 1} at index 5, quote2 to quote4
                    // come from indexes 6, 8 and 9, and any index past the end gives null.
                    int nIndex2 = currentIndex + m_listStrikeDistances[0];
		            CallPutQuote quote2 = (nIndex2 < OptionSeries.CallPutQuotes.Count) ? OptionSeries.CallPutQuotes[nIndex2] : null;
                    nIndex2 += m_listStrikeDistances[1];
		            CallPutQuote quote3 = (nIndex2 < OptionSeries.CallPutQuotes.Count) ? OptionSeries.CallPutQuotes[nIndex2] : null;
                    nIndex2 += m_listStrikeDistances[2];
		            CallPutQuote quote4 = (nIndex2 < OptionSeries.CallPutQuotes.Count) ? OptionSeries.CallPutQuotes[nIndex2] : null;

                    // Both sides of every quote in the window are priced, including quotes that
                    // yield no row.
                    listSecurities.Add(quote.Call);
                    listSecurities.Add(quote.Put);

                    // Each row has its own try block, so a failing spread factory call skips that
                    // row and logs it while the rest are still built.
                    try
                    {
                        switch (m_spreadType)
                        {
                            case SpreadType.Calendar:
								// The calendar pairs each strike with the same strike in the
								// alternate expiration. A strike missing from the alternate gets
								// no row.
								if (m_seriesAlternate != null && m_seriesAlternate.ListCallPutQuotes.ContainsKey(quote.StrikePrice))
								{
									CallPutQuote quoteAlt = m_seriesAlternate.ListCallPutQuotes[quote.StrikePrice];
									spreadCall = SpreadFactory.CreateCalendar(Direction.Buy, quote.Call, quoteAlt.Call, 0);
									spreadPut = SpreadFactory.CreateCalendar(Direction.Buy, quote.Put, quoteAlt.Put, 0);
								}
                                break;
                            case SpreadType.Ratio:
                                if (quote2 != null)
                                {
                                    spreadCall = SpreadFactory.CreateRatioCall(quote.Call, quote2.Call, Direction.Buy, 0);
                                    spreadPut = SpreadFactory.CreateRatioPut(quote.Put, quote2.Put, Direction.Buy, 0);
                                }
                                break;
                            case SpreadType.Butterfly:
                                if (quote2 != null && quote3 != null)
                                {
                                    spreadCall = SpreadFactory.CreateButterfly(Direction.Buy, quote.Call, quote2.Call, quote2.Call, quote3.Call, 0);
                                    spreadPut = SpreadFactory.CreateButterfly(Direction.Buy, quote.Put, quote2.Put, quote2.Put, quote3.Put, 0);
                                    // Only the call spread gets these ratio quantities. The put
                                    // spread keeps the quantities the factory gave it.
                                    spreadCall.LegsDeprecated[0].Order.Quantity = m_nLeftRatio;
                                    spreadCall.LegsDeprecated[1].Order.Quantity = m_nLeftRatio;
                                    spreadCall.LegsDeprecated[2].Order.Quantity = m_nRightRatio;
                                    spreadCall.LegsDeprecated[3].Order.Quantity = m_nRightRatio;
                                }
                                break;
                            case SpreadType.Collar:
                                if (quote2 != null)
                                {
                                    // A collar yields only a call spread, so spreadPut stays null.
                                    spreadCall = SpreadFactory.CreateCollar(quote.Call.Underlying, quote.Put.UnderlyingCount, quote.Put, quote2.Call, 0);
                                }
                                break;
                            case SpreadType.Condor:
                                if (quote2 != null && quote3 != null && quote4 != null)
                                {
                                    spreadCall = SpreadFactory.CreateCondor(Direction.Buy, quote.Call, quote2.Call, quote3.Call, quote4.Call, 0);
                                    spreadPut = SpreadFactory.CreateCondor(Direction.Buy, quote.Put, quote2.Put, quote3.Put, quote4.Put, 0);
                                    spreadCall.LegsDeprecated[0].Order.Quantity = m_nLeftRatio;
                                    spreadCall.LegsDeprecated[1].Order.Quantity = m_nLeftRatio;
                                    spreadCall.LegsDeprecated[2].Order.Quantity = m_nRightRatio;
                                    spreadCall.LegsDeprecated[3].Order.Quantity = m_nRightRatio;
                                    spreadPut.LegsDeprecated[0].Order.Quantity = m_nLeftRatio;
                                    spreadPut.LegsDeprecated[1].Order.Quantity = m_nLeftRatio;
                                    spreadPut.LegsDeprecated[2].Order.Quantity = m_nRightRatio;
                                    spreadPut.LegsDeprecated[3].Order.Quantity = m_nRightRatio;
                                }
                                break;
                            case SpreadType.CoveredCall:
                                // The put side is a covered put with every leg then set to Buy.
                                spreadCall = SpreadFactory.CreateCoveredCall(quote.Call.Underlying, quote.Call, 0);
                                spreadPut = SpreadFactory.CreateCoveredPut(quote.Call.Underlying, quote.Put, 0);
                                foreach (Leg leg in spreadPut.LegsDeprecated)
                                {
                                    leg.Direction = Direction.Buy;
                                }
                                break;
                            case SpreadType.IronButterfly:
                                if (quote2 != null && quote3 != null && quote4 != null)
                                {
                                    // The same spread object serves both the call and the put
                                    // side. The check requires quote4, although the legs only use
                                    // quote to quote3.
                                    spreadCall = SpreadFactory.CreateIronButterfly(Direction.Buy, quote.Put, quote2.Put, quote2.Call, quote3.Call, 0);
                                    spreadCall.LegsDeprecated[0].Order.Quantity = m_nLeftRatio;
                                    spreadCall.LegsDeprecated[1].Order.Quantity = m_nLeftRatio;
                                    spreadCall.LegsDeprecated[2].Order.Quantity = m_nRightRatio;
                                    spreadCall.LegsDeprecated[3].Order.Quantity = m_nRightRatio;
                                    spreadPut = spreadCall;
                                }
                                break;
                            case SpreadType.IronCondor:
                                if (quote2 != null && quote3 != null && quote4 != null)
                                {
                                    spreadCall = SpreadFactory.CreateIronCondor(Direction.Buy, quote.Put, quote2.Put, quote3.Call, quote4.Call, 0);
                                    spreadCall.LegsDeprecated[0].Order.Quantity = m_nLeftRatio;
                                    spreadCall.LegsDeprecated[1].Order.Quantity = m_nLeftRatio;
                                    spreadCall.LegsDeprecated[2].Order.Quantity = m_nRightRatio;
                                    spreadCall.LegsDeprecated[3].Order.Quantity = m_nRightRatio;
                                    spreadPut = spreadCall;
                                }
                                break;
                            case SpreadType.Naked:
                            case SpreadType.Single:
                                spreadCall = SpreadFactory.CreateSingle(Direction.Buy, quote.Call, 0);
                                spreadPut = SpreadFactory.CreateSingle(Direction.Buy, quote.Put, 0);
                                break;
                            case SpreadType.Straddle:
                                spreadCall = SpreadFactory.CreateStraddle(Direction.Buy, quote.Call, quote.Put, 0);
                                spreadPut = spreadCall;
                                break;
                            case SpreadType.Strangle:
                                if (quote2 != null)
                                {
                                    spreadCall = SpreadFactory.CreateStrangle(Direction.Buy, quote.Put, quote2.Call, 0);
                                    spreadPut = spreadCall;
                                }
                                break;
                            case SpreadType.Vertical:
                                if (quote2 != null)
                                {
                                    spreadCall = SpreadFactory.CreateVertical(Direction.Buy, quote.Call, quote2.Call, 0);
                                    spreadPut = SpreadFactory.CreateVertical(Direction.Buy, quote.Put, quote2.Put, 0);
                                }
                                break;
                        }

                        // A row exists only when a call spread was built. The put side can still
                        // be null, as it is for a collar.
                        if (spreadCall != null)
                        {

                            OptionSeriesRow row = new OptionSeriesRow(this.Dispatcher, spreadCall, spreadPut, m_listVisibleColumns, atm, bkd, ms_brushAtmBk, ms_brushStrikeBk, m_priceFormatGreeks);
                            row.HighlightBackground = m_brushHighlight;
                            row.SelectedBackground = ms_brushSelected;
                            row.CallClicked += Row_CallClicked;
                            row.PutClicked += Row_PutClicked;
                            row.MouseInBidAsk += Row_MouseInBidAsk;
                            row.Today = Today;

                            m_listRows.Add(row);

                            // Each cell label goes into the panel for its Column, so cells line up
                            // across rows. Every key in row.Cells must be one of the 46 mapped
                            // Columns.
                            foreach (KeyValuePair<Column, System.Windows.Controls.Label> kvp in row.Cells)
                            {
                                m_dictColumns[kvp.Key].Children.Add(kvp.Value);
                            }
                            // The background alternates only between rows actually built, so a
                            // skipped strike does not break the striping.
                            if (bkd == Brushes.Transparent)
                            {
                                bkd = ms_brushAlternating;
                            }
                            else
                            {
                                bkd = Brushes.Transparent;
                            }
                        }
                    }
                    catch (Exception exc)
                    {
                        CoreResources.Log.Error(exc);
                    }
                }
                // The index moves just past the window, and up to four more strikes are priced,
                // which later legs of the last rows may reach.
                index += count;
                for (int currentIndex = 0; currentIndex < 4 && index < OptionSeries.CallPutQuotes.Count; currentIndex++, index++)
                {
                    listSecurities.Add(OptionSeries.CallPutQuotes[index].Call);
                    listSecurities.Add(OptionSeries.CallPutQuotes[index].Put);
                }

                CoreResources.Log.Info(string.Format("\tUpdateSecurityPrices ( '{0}', {1} )", string.Join(",", listSecurities), m_descriptor.DateOfDescription.Date.ToShortDateString()));
                // Fetches prices for the description date. The option derivatives below are then
                // calculated for that same date before each row redraws.
                SecurityLibrary.Instance.UpdateSecurityPrices(listSecurities, m_descriptor.DateOfDescription.Date, 30000);
                foreach (OptionSeriesRow row in m_listRows)
                {
                    foreach (Leg leg in row.SpreadCall.LegsDeprecated)
                    {
                        if (leg.Security is Option)
                        {
                            ((Option)leg.Security).CalculateDerivatives(OptionCalculator.CurrentCalculator, m_descriptor.DateOfDescription.Date);
                        }
                    }
                    // The put spread is null for a collar.
                    if (row.SpreadPut != null)
                    foreach (Leg leg in row.SpreadPut.LegsDeprecated)
                    {
                        if (leg.Security is Option)
                        {
                            ((Option)leg.Security).CalculateDerivatives(OptionCalculator.CurrentCalculator, m_descriptor.DateOfDescription.Date);
                        }
                    }
                    row.UpdateView();
                }

                if (m_listRows.Count > 0)
                {
                    d_gridData.Visibility = Visibility.Visible;
                    d_stkNoResults.Visibility = Visibility.Hidden;
                }
            }
            catch (Exception exc)
            {
                CoreResources.Log.Error(exc);
            }
        }

        /// <summary>
        /// Gets the next CallPutQuote.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="strikePrice">The strike price.</param>
        /// <returns>The next call put quote or null;</returns>
        private CallPutQuote GetNext_CallPutQuote(int index, decimal strikePrice)
        {
            // Searches forward from index for an exact strike and stops at the first strike above
            // the target, so it relies on strikes rising. An index of 0, one out of range, or a
            // strike that is not found gives null.
            CallPutQuote quote = null;
            if (index > 0 && index < OptionSeries.CallPutQuotes.Count)
            {
                decimal existingStrikePrice = OptionSeries.CallPutQuotes[index].Call.StrikePrice;
                for (int checkIndex = index + 1; checkIndex < OptionSeries.CallPutQuotes.Count; checkIndex++)
                {
                    if (OptionSeries.CallPutQuotes[checkIndex].Call.StrikePrice == strikePrice)
                    {
                        quote = OptionSeries.CallPutQuotes[checkIndex];
                        break;
                    }
                    if (OptionSeries.CallPutQuotes[checkIndex].Call.StrikePrice > strikePrice)
                    {
                        break;
                    }
                }
            }
            return quote;
        }
        #endregion

		/// <summary>
		/// Expiration part must be in the format "YYYYMM", for instance "201101".
		/// </summary>
		/// <param name="strExpirationPart"></param>
		/// <returns></returns>
        private String ExpirationPartToExpirationName(String strExpirationPart)
        {            
            // For "201101", the month is 1 and the year is 2011, which gives "Jan 11" with the
            // month abbreviation of the current culture. A string shorter than six characters
            // makes Substring throw, and a month outside 1 to 12 makes the DateTime constructor
            // throw.
            int iMonth = strExpirationPart.Substring(4, 2).ToInteger(true, 0);            
            int iYear = strExpirationPart.Substring(0, 4).ToInteger(true, 0);
            DateTime dtExpiration = new DateTime(iYear, iMonth, 1);

			Log.Info(String.Format("{0} --> {1}{2} --> {3}",
				m_descriptor.ExpirationPart,
				iYear.ToString(),
				iMonth.ToString("00"),
				dtExpiration.ToString("MMM yy")));

            return dtExpiration.ToString("MMM yy");
        }
    }
}
