/*
 * Plots an options spread on a graph panel: a profit/loss risk line with shaded profit and loss
 * areas, labels at strikes and break-even points, two model-priced curves (one as of Today and one
 * as of a movable date), price marker lines, a probability highlight, and overlay curves for other
 * spreads. Assigning Spread sorts the legs, derives the volatility and the strike bounds, then
 * calls SetupGraphs. SetupGraphs clears and re-adds the layers, draws the risk line, sizes the
 * axes in SetGraphScale and calls UpdateCalculatedGraphs, which replaces the two curves. Nothing
 * is built until the control is loaded, and UserControl_Loaded runs SetupGraphs at that point. The
 * Volatility, DynamicDate and CurrentGraphType setters push changes to overlays and redraw, and
 * several events pass on user changes to scale, origin and the draggable "What If?" price line.
 */
using System;
using System.Collections.Generic;

using ValreNex.OptionNavigator.Models.MathLib;
using ValreNex.OptionNavigator.Models.MarketClasses;
using ValreNex.OptionNavigator.Models.MarketInterfaces;
using ValreNex.OptionNavigator.Views.GenericControls.Graphing;
using ValreNex.OptionNavigator.Models.MarketClasses.OptionFormulas;

using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;
using ValreNex.OptionNavigator.CoreResources;
using ValreNex.OptionNavigator.CoreResources.EventHelpers;
using System.Linq;
using System.Windows.Controls;

namespace ValreNex.OptionNavigator.Views.Analyzer
{
	/// <summary>
    /// Interaction logic for AnalyzerControl.xaml
	/// </summary>
	public partial class AnalyzerControl : UserControl
	{
        #region Fields (31)

        /// <summary>
        /// Curve as of Today. Each UpdateCalculatedGraphs call replaces this instance, and the old
        /// instance is how CreateCalculatedGraph finds the curve to swap on the panel.
        /// </summary>
        private LineGraph m_graph = new BezierGraph();
        /// <summary>
        /// Curve as of m_dtDynamicDate. It is drawn dashed, and the dash pattern is reapplied every
        /// time the instance is replaced.
        /// </summary>
        private LineGraph m_graph_DTE = new BezierGraph();
 		/// <summary>
 		/// True exactly while the draggable "What If?" line exists in m_linePrice1.
 		/// </summary>
 		private bool m_bPriceLinesVisible;
       /// <summary>
       /// Set by the DynamicDate setter to the whole days from the dynamic date to the nearest
       /// option expiration.
       /// </summary>
       private int m_nDTE = 4;

		/// <summary>
		/// Lowest and highest option strikes, found in the Spread setter, with 0 meaning no option
		/// leg was seen. CreateRiskGraph extends the risk line beyond them, and
		/// CreateCalculatedGraph centres Greek plots between them.
		/// </summary>
		private decimal m_dcLowStrike;
		private decimal m_dcHighStrike;
		/// <summary>
		/// Spacing used to push the risk line ten steps past the outer strikes and, in
		/// SetGraphScale, four steps as the fallback axis width.
		/// </summary>
		private decimal m_dcMinStrikeDistance;

		/// <summary>
		/// Holds the vertical marker lines. m_linePriceCurrent is the "Last" line rebuilt in
		/// SetupGraphs, and m_linePrice1 is the draggable line, null while hidden.
		/// </summary>
		private OrdinalLineGraph m_graphPriceLines = new OrdinalLineGraph();
		private OrdinalLine m_linePriceCurrent;
		private OrdinalLine m_linePrice1;

        /// <summary>
        /// White piecewise risk line built by CreateRiskGraph. Calculated curves and the zero axes
        /// are inserted relative to it.
        /// </summary>
        private LineGraph m_graphRisk = new LineGraph();
        /// <summary>
        /// Shades the price band held in ProbabilityRange.
        /// </summary>
        private OrdinalHighlightGraph m_graphHighlight = new OrdinalHighlightGraph();

        private Spread m_spread;
        private MonteCarloCalc.RangeOutput m_rangeProbability;
        /// <summary>
        /// Starts on the profit/loss view, so SetupGraphs draws the risk line by default.
        /// </summary>
        private GraphType m_currentGraphType = GraphType.PL;

        // Color Fields
        private Brush m_brushCurrent = new SolidColorBrush(Color.FromRgb(0xDD, 0x00, 0x77));
        private Brush m_brushDTE = Brushes.Yellow;
        private Brush m_brushPriceCurrent = new SolidColorBrush(Colors.CornflowerBlue);
        private Brush m_brushProbability = new SolidColorBrush(Color.FromArgb(136, 0, 0, 117));
        private Brush m_brushGrid = new SolidColorBrush(Color.FromRgb(80, 80, 80));
        /// <summary>
        /// Semi-transparent fills for loss (maroon) and profit (green) areas under the risk line.
        /// </summary>
        private Brush m_brushMaroonFaded = new SolidColorBrush(Color.FromArgb(150, 150, 0, 0));
        private Brush m_brushGreenFaded = new SolidColorBrush(Color.FromArgb(150, 0, 120, 0));

        // Volatility of the spread.
        private double m_dVolatility;
        /// <summary>
        /// Volatility as requested by the caller. A value of 0 tells CalcVolatility to average the
        /// legs' implied volatilities into m_dVolatility instead.
        /// </summary>
        private double m_dSetVolatility;


        // Date used for "as of date" graphs.
        private DateTime m_dtDynamicDate = DateTime.Today;

        // Date to force upon all prices.
        public DateTime Today = DateTime.Today;


        // Maps spreads to their overlay graphs.
        Dictionary<Spread, SpreadGraphs> m_dictOverlays = new Dictionary<Spread, SpreadGraphs>();

        /// <summary>
        /// Receives the shaded areas from WalkPointsFillProfitLoss. It is emptied at the start of
        /// every SetupGraphs run.
        /// </summary>
        AreaGraph m_graphProfitLossArea = new AreaGraph();
        /// <summary>
        /// Receives the strike and break-even labels. It is emptied at the start of every
        /// SetupGraphs run.
        /// </summary>
        CommentGraph m_graphElements = new CommentGraph();

        #endregion Fields
        #region Constructors (1)

        public AnalyzerControl()
        {
            InitializeComponent();

            // With no spread yet, this leaves the effective volatility at 0, and UpdateView
            // returns early because the control is not loaded.
            this.Volatility = 0;
            // Initial dash pattern only. UpdateCalculatedGraphs swaps in a new instance with
            // pattern {5, 1}.
            m_graph_DTE.DashCollection = new List<double>() { 1, 5 };
        }

        #endregion Constructors

		#region Properties (16)

        public GraphType CurrentGraphType
        {
            get { return this.m_currentGraphType; }
            set
            {
                // Rebuilds only on an actual change, so assigning the current type does nothing.
                if (this.m_currentGraphType != value)
                {
                    this.m_currentGraphType = value;
                    SetupGraphs();
                }
            }
        }

        public DateTime DynamicDate
        {
            get { return this.m_dtDynamicDate; }
            set
            {
                if (this.m_dtDynamicDate != value)
                {
                    this.m_dtDynamicDate = value;

                    // Update the DTE.
                    DateTime dtExpiration = DateTime.MaxValue;

                    // Overlays get the new date even when there is no main spread.
                    foreach (SpreadGraphs spgphs in this.m_dictOverlays.Values)
                        spgphs.QuoteDate2 = this.m_dtDynamicDate;

                    if (this.Spread != null)
                    {
                        // Finds the earliest expiration among option legs. Non-option legs are
                        // skipped.
                        foreach (Leg leg in this.Spread.LegsDeprecated)
                        {
                            var option = leg.Security as Option;
                            if (option != null && option.Expiration < dtExpiration)
                                dtExpiration = option.Expiration;
                        }
                        // Fractional days are truncated; an option expiring 10.5 days after the
                        // dynamic date gives 10. With no option legs the expiration stays
                        // DateTime.MaxValue, giving a very large count.
                        this.m_nDTE = (int)(dtExpiration - this.m_dtDynamicDate).TotalDays;
                        // Redraws only the calculated curves and the Last line. The risk line and
                        // axes stay as they were.
                        UpdateView();
                    }
                }
            }
        }

		/// <summary>
		/// Get a reference to the horizontal axis of the graph panel.
		/// </summary>
		public IAxis HorizontalAxis { get { return this.d_graphPanel.HorizontalAxis; } }

        public bool IsPriceLinesVisible
        {
            get { return this.m_bPriceLinesVisible; }
            set
            {
                if (this.m_bPriceLinesVisible != value)
                {
                    this.m_bPriceLinesVisible = value;
                    if (this.m_bPriceLinesVisible)
                    {
                        // Falls back to 100 when no spread is set. The line starts 10% below that
                        // price, so a price of 50 puts it at 45.
                        decimal dcPrice = (this.m_spread != null) ? this.m_spread.Underlying.BestPrice : 100;
                        this.m_linePrice1 = this.m_graphPriceLines.AddVerticalLine((dcPrice - dcPrice * 0.10m), 6, 2, (Brush)Resources["r_brushAdjustablePriceLine"], true, "What If?", true, Brushes.CornflowerBlue);
                        StackHeader stkHeader = new StackHeader("What If?", "Price: ", Brushes.CornflowerBlue);
                        this.m_linePrice1.Header = stkHeader;
                        stkHeader.Title.FontSize += 1.0;
                        // Hooked so that dragging updates the label and raises PriceLine1Changed.
                        this.m_linePrice1.UserChangingOrdinal += new System.EventHandler(m_linePrice1_UserChangingOrdinal);
                    }
                    else
                    {
                        // Removing with a new delegate works because delegates compare equal by
                        // target and method.
                        this.m_linePrice1.UserChangingOrdinal -= new System.EventHandler(m_linePrice1_UserChangingOrdinal);
                        this.m_graphPriceLines.RemoveLine(this.m_linePrice1);
                        this.m_linePrice1 = null;
                    }
                }
            }
        }

		public bool IsRightVerticalAxisVisible
		{
			get { return this.d_graphPanel.IsRightVerticalAxisVisible; }
			// Passes straight through to the panel.
			set { this.d_graphPanel.IsRightVerticalAxisVisible = value; }
		}

		/// <summary>
		/// Get or set the minimum distance for strike prices.
		/// </summary>
		public decimal MinStrikeDistance
		{
			get { return this.m_dcMinStrikeDistance; }
			// Read when an overlay is created and when the risk line and axes are built. Changing
			// it has no effect until the next rebuild or AddOverlay.
			set { this.m_dcMinStrikeDistance = value; }
		}

		/// <summary>
		/// Get or set the location of the origin on the graph, relative to the graph axes.
		/// </summary>
		public Point Origin
		{
			get { return this.d_graphPanel.Origin; }
			set { this.d_graphPanel.Origin = value; }
		}

        /// <summary>
        /// Sets a range on the price graph to highlight for the probability of an outcome.
        /// </summary>
        public MonteCarloCalc.RangeOutput ProbabilityRange
        {
            get { return this.m_rangeProbability; }
            set
            {
                // Only the highlight layer changes; no other graph is recalculated.
                this.m_rangeProbability = value;
                if (this.m_rangeProbability == null)
                    this.m_graphHighlight.ClearHighlight();
                else
                    this.m_graphHighlight.SetVerticalHighlight((double)value.LowerBound, (double)value.UpperBound, this.m_brushProbability);
            }
        }

        public Spread Spread
        {
            get { return this.m_spread; }
            set
            {
                this.m_spread = value;
                // Overlays are dropped on every assignment, even when the same spread is assigned
                // again.
                ClearOverlays();

                if (this.m_spread != null)
                {
                    // Sorting by strike lets SetGraphScale treat the first and last legs as the
                    // outer strikes.
                    this.m_spread.SortByStrikes();

                    // Find our min and max strikes.
                    this.m_dSetVolatility = 0;
                    CalcVolatility();
                    this.m_dcLowStrike = 0;
                    this.m_dcHighStrike = 0;

                    foreach (var leg in this.m_spread.LegsDeprecated)
                    {
                        var option = leg.Security as Option;
                        if (option != null)
                        {
                            // Zero marks "not yet set", so the first strike seeds both bounds. For
                            // example, strikes 105, 95 and 100 give a low of 95 and a high of 105.
                            if (this.m_dcLowStrike == 0)
                                this.m_dcLowStrike = option.StrikePrice;
                            else if (this.m_dcLowStrike > option.StrikePrice)
                                this.m_dcLowStrike = option.StrikePrice;

                            if (this.m_dcHighStrike == 0)
                                this.m_dcHighStrike = option.StrikePrice;
                            else if (this.m_dcHighStrike < option.StrikePrice)
                                this.m_dcHighStrike = option.StrikePrice;
                        }
                    }

                    // Does nothing until the control is loaded, and UserControl_Loaded builds the
                    // graphs then.
                    SetupGraphs();
                }
                else
                {
                    // A null spread leaves the panel empty, but the price lines and other layers
                    // keep their state for the next SetupGraphs.
                    this.d_graphPanel.ClearGraphs();
                }
            }
        }

		/// <summary>
		/// Get a reference to the vertical axis of the graph panel.
		/// </summary>
		public IAxis VerticalAxis { get { return this.d_graphPanel.VerticalAxis; } }

        public double Volatility
        {
            // Returns the effective value, which may be the derived average rather than what was
            // last assigned.
            get { return this.m_dVolatility; }
            set
            {
                // For example, assigning 0 with legs at 0.30 and 0.20 implied volatility makes the
                // getter return 0.25.
                this.m_dSetVolatility = value;
                CalcVolatility();
                UpdateView();

                // Overlays receive the effective volatility, not the raw assigned value.
                foreach (SpreadGraphs spgphs in this.m_dictOverlays.Values)
                    spgphs.Volatility = this.Volatility;
            }
        }

		/// <summary>
		/// Index 0 is the "Last" line and index 1 is the "What If?" line. It returns 0 while a line
		/// does not exist and throws ArgumentException for any other index.
		/// </summary>
		public decimal GetPriceLineValue(int priceLine)
		{
			if (this.m_linePriceCurrent == null)
				return 0;

			switch (priceLine)
			{
				case 0:
					return this.m_linePriceCurrent.Ordinal;
				case 1:
					if (this.m_linePrice1 != null)
						return this.m_linePrice1.Ordinal;
					else
						return 0;
				default:
					throw new System.ArgumentException("Price Line index is out of range (0-2).");
			}
		}

		/// <summary>
		/// Moves a line and rewrites its label with its own decimal places; with 2 places a value
		/// of 101.5 shows as "101.50". Index 1 is ignored while the "What If?" line is hidden.
		/// </summary>
		public void SetPriceLineValue(int priceLine, decimal value)
		{
			switch (priceLine)
			{
				case 0:
					this.m_linePriceCurrent.Ordinal = value;
					this.m_linePriceCurrent.Text = "Last\r\n" + this.m_linePriceCurrent.Ordinal.ToString("F" + this.m_linePriceCurrent.DecimalPlaces);
					break;
				case 1:
					if (this.m_linePrice1 != null)
					{
						this.m_linePrice1.Ordinal = value;
						this.m_linePrice1.Text = "Price: " + this.m_linePrice1.Ordinal.ToString("F" + this.m_linePrice1.DecimalPlaces);
					}
					break;
				default:
					throw new System.ArgumentException("Price Line index is ot of range (0-2).");
			}
		}

        /// <summary>
        /// Adds a line and curve graph on the plot for the specified Spread.
        /// </summary>
        /// <param name="spread">The Spread to graph.</param>
        /// <param name="color">The brush for the overlay graphs.</param>
        public void AddOverlay(Spread spread, Brush color)
        {
            // A new overlay takes the control's current volatility, strike spacing and dynamic
            // date. Later changes reach it only through the Volatility and DynamicDate setters.
            SpreadGraphs spgphs = new SpreadGraphs(spread, color);

            spgphs.Volatility = this.Volatility;
            spgphs.MinStrikeDistance = this.MinStrikeDistance;
            spgphs.QuoteDate2 = this.DynamicDate;
            // Dictionary.Add throws ArgumentException if this spread already has an overlay.
            this.m_dictOverlays.Add(spread, spgphs);
            this.d_graphPanel.AddGraph(spgphs.DateGraph1);
            this.d_graphPanel.AddGraph(spgphs.DateGraph2);
            this.d_graphPanel.AddGraph(spgphs.RiskGraph);
        }

        // Removes the overlay graphs but not the control's own graphs.
        public void ClearOverlays()
        {
            // Each overlay's three graphs are taken off the panel before the map is cleared.
            foreach (SpreadGraphs spgphs in this.m_dictOverlays.Values)
            {
                // Remove from the graph panel.
                this.d_graphPanel.RemoveGraph(spgphs.RiskGraph);
                this.d_graphPanel.RemoveGraph(spgphs.DateGraph1);
                this.d_graphPanel.RemoveGraph(spgphs.DateGraph2);
            }

            // Clear Dictionary.
            this.m_dictOverlays.Clear();
        }

        /// <summary>
        /// Public entry point for a full rebuild with the current settings.
        /// </summary>
        public void ReloadGraphs()
        {
            SetupGraphs();
        }

        /// <summary>
        /// Removes the line and graph for the specified Spread from the plot.
        /// </summary>
        /// <param name="spread">The Spread to remove.</param>
        public void RemoveOverlay(Spread spread)
        {
            // A spread with no overlay is ignored.
            if (this.m_dictOverlays.ContainsKey(spread))
            {
                SpreadGraphs spgphs = this.m_dictOverlays[spread];

                this.d_graphPanel.RemoveGraph(spgphs.RiskGraph);
                this.d_graphPanel.RemoveGraph(spgphs.DateGraph1);
                this.d_graphPanel.RemoveGraph(spgphs.DateGraph2);

                this.m_dictOverlays.Remove(spread);
            }
        }

        /// <summary>
        /// Refreshes only the "Last" line and the two calculated curves. Axes, the risk line and
        /// labels are rebuilt only by SetupGraphs.
        /// </summary>
        public void UpdateView()
        {
            // Needs a loaded control and at least one leg. Otherwise nothing is drawn.
            if (!this.IsLoaded || this.Spread == null || this.Spread.LegsDeprecated.Count == 0)
                return;

            var undSpreadLeg1 = this.Spread.Underlying;

            // Uses the underlying's Last price, whereas SetupGraphs places this line at BestPrice.
            SetPriceLineValue(0, undSpreadLeg1.Last);

            UpdateCalculatedGraphs();
        }

		#endregion Properties

        #region Events (5)

        /// <summary>
        /// Raised while the user drags the "What If?" line and once after each SetupGraphs run
        /// while that line exists.
        /// </summary>
        public event SingleEventArgHandler<decimal> PriceLine1Changed;
		/// <summary>
		/// These three are relayed from the panel's user-change handlers below.
		/// </summary>
		public event EventHandler HorizontalScaleChanged;
		public event EventHandler OriginChanged;
		public event EventHandler VerticalScaleChanged;

        #endregion Events

        #region Methods (26)

        /// <summary>
        /// Keeps the requested volatility unless it is 0. In that case it uses the mean implied
        /// volatility over the legs; legs of 0.30, 0.20 and 0.40 give 0.30.
        /// </summary>
        private void CalcVolatility()
        {
            double dVolatility = this.m_dSetVolatility;

            if (dVolatility == 0 && this.Spread != null && this.Spread.LegCount > 0)
            {
                for (int ndx = 0; ndx < this.Spread.LegCount; ndx++)
                    dVolatility += (double)this.Spread.GetLegOption(ndx).ImpliedVolatility;
                dVolatility = dVolatility / this.Spread.LegCount;
            }

            this.m_dVolatility = dVolatility;
        }

        /// <summary>
        /// Samples up to 100 evenly spaced underlying prices and sums each leg's model value or
        /// Greek at each price, as of dtDynamicDate. The resulting points become a new BezierGraph
        /// that replaces graphOld on the panel or is added or inserted, and the new graph is
        /// returned.
        /// </summary>
        private LineGraph CreateCalculatedGraph(GraphPanel graphPanel, LineGraph graphOld, GraphType graphType, DateTime dtDynamicDate, Brush brush)
        {
            List<decimal> listDecPrices = new List<decimal>();

            // Calc min and max axis values for the price line. Plots need to use the same values.
            double dVolatility = (this.Volatility < 0.05) ? 0.05 : this.Volatility;
            double dStart = 0;
            double dEnd = 0;

            // The range comes from the first leg's time to expiration. Without legs a one-year
            // horizon is used.
            if (m_spread.LegCount > 0)
            {
                var option = this.m_spread.GetLegOption(0);
                MathRoutines.GetPriceRange((double)this.m_spread.Underlying.BestPrice, dVolatility, (option.Expiration - dtDynamicDate).TotalDays, 10d, out dStart, out dEnd);
            }
            else
            {
                // no Expiration so chose something reasonable
                MathRoutines.GetPriceRange((double)this.m_spread.Underlying.BestPrice, dVolatility, 365d, 10d, out dStart, out dEnd);
            }

            // A NaN start is replaced with 0, and a NaN end collapses the range onto the start.
            if (Double.IsNaN(dStart))
                dStart = 0;
            if (Double.IsNaN(dEnd))
                dEnd = dStart;

            // Break the range down to 100 equal intervals.
            double dPriceAddAmt = (dEnd - dStart) / 100;
            SortedDictionary<decimal, double> dictPriceValues = new SortedDictionary<decimal, double>();

            for (int ndx = 0; ndx < 100; ndx++)
            {
                // Stops when a price repeats. With a zero step, for example after a NaN end, only
                // the start price is kept.
                if (dictPriceValues.ContainsKey((decimal)dStart))
                    break;
                listDecPrices.Add((decimal)dStart);
                dictPriceValues.Add((decimal)dStart, 0);
                dStart = dStart + dPriceAddAmt;
            }
            // Keeps the price list in the same ascending order as the dictionary keys.
            listDecPrices.Sort();

            // Sum the value of each leg at every price.
            foreach (Leg leg in this.m_spread.LegsDeprecated)
            {
                var option = leg.Security as Option;
                if (option != null)
                {
                    // If any option leg has expired on or before the target date, all values are
                    // discarded and the curve gets no points.
                    if (option.Expiration.Date <= dtDynamicDate.Date)
                    {
                        dictPriceValues.Clear();
                        break;
                    }

                    foreach (var decPrice in listDecPrices)
                    {
                        // Calculate option value.
                        double dBondPrice = (double)decPrice;
                        double dStrikePrice = (double)option.StrikePrice;
                        double dYearsToExpiration = OptionPricingModel.CalculateYearsToExpiration(dtDynamicDate, option.Expiration);
                        double dRiskFreeRateOfReturn = OptionCalculator.RiskFreeRateOfReturn;

                        // Only equity underlyings contribute a dividend yield. Others use 0.
                        double dAnnualYield = (option.Underlying is Equity) ? OptionPricingModel.CalculateAnnualYield(dBondPrice, (double)((Equity)option.Underlying).DividendRate) : 0;
                        double dCostToCarry = OptionPricingModel.CalculateCostToCarry(option.Underlying.SecurityType, OptionCalculator.RiskFreeRateOfReturn, dAnnualYield);
                        double dAnswer = 0;
                        var ctFormula = OptionCalculator.CurrentCalculator;
                        // Holds +1 for bought legs and -1 for sold legs. It flips each Greek's
                        // sign for short positions.
                        double isNegative = leg.Direction == Direction.Buy ? 1.0 : -1.0;

                        switch (graphType)
                        {
                            case GraphType.PL:
                                dAnswer = ctFormula.CalculatePrice(option.OptionType, dBondPrice, dStrikePrice, dYearsToExpiration, dRiskFreeRateOfReturn, dCostToCarry, dVolatility);
                                dAnswer *= leg.Direction == Direction.Buy ? 1.0 : -1.0;
                                // For example, selling 2 contracts with a multiplier of 100 at a
                                // model price of 3.5 adds -700 at this price.
                                dAnswer *= (double)((decimal)leg.QuantityDeprecated * ((Security)option).PricingInfo.PriceMultiplier);
                                break;
                            case GraphType.Delta:
                                dAnswer = isNegative * ctFormula.CalculateDelta(option.OptionType, dBondPrice, dStrikePrice, dYearsToExpiration, dRiskFreeRateOfReturn, dCostToCarry, dVolatility);
                                break;
                            case GraphType.Gamma:
                                dAnswer = isNegative * ctFormula.CalculateGamma(option.OptionType, dBondPrice, dStrikePrice, dYearsToExpiration, dRiskFreeRateOfReturn, dCostToCarry, dVolatility);
                                break;
                            case GraphType.Rho:
                                dAnswer = isNegative * ctFormula.CalculateRho(option.Underlying.SecurityType, option.OptionType, dBondPrice, dStrikePrice, dYearsToExpiration, dRiskFreeRateOfReturn, dCostToCarry, dVolatility);
                                break;
                            case GraphType.Theta:
                                // Theta is negated relative to the other Greeks.
                                dAnswer = -isNegative * ctFormula.CalculateTheta(option.OptionType, dBondPrice, dStrikePrice, dYearsToExpiration, dRiskFreeRateOfReturn, dCostToCarry, dVolatility);
                                break;
                            case GraphType.Vega:
                                dAnswer = isNegative * ctFormula.CalculateVega(option.OptionType, dBondPrice, dStrikePrice, dYearsToExpiration, dRiskFreeRateOfReturn, dCostToCarry, dVolatility);
                                break;
                        }

                        // A NaN result from one leg is skipped so it does not wipe out the whole
                        // sum.
                        if (!System.Double.IsNaN(dAnswer))
                            dictPriceValues[decPrice] += dAnswer;
                    }
                }
                else if (leg.Security.SecurityType == SecurityType.Equity)
                {
                    // Equity legs count only on the profit/loss view, as price times quantity,
                    // signed by direction. Greek views ignore them.
                    double isShort = (leg.Direction == Direction.Buy ? 1.0 : -1.0);
                    foreach (var decPrice in listDecPrices)
                    {
                        if (graphType == GraphType.PL)
                            dictPriceValues[decPrice] += ((double)decPrice) * leg.QuantityDeprecated * isShort;
                    }
                }
            }

            // Order Graph DateTime Values and create Points to form Graph.
            List<Point> listPoints = new List<Point>();
            foreach (var kvp in dictPriceValues)
            {
                // Profit/loss subtracts the spread's cost. Greek sums are divided by the leg
                // count, so a delta sum of 1.2 over 3 legs plots as 0.4.
                if (graphType == GraphType.PL)
                    listPoints.Add(new Point((double)kvp.Key, kvp.Value - (double)this.Spread.Cost));
                else
                    listPoints.Add(new Point((double)kvp.Key, kvp.Value / this.Spread.LegsDeprecated.Count));
            }
            LineGraph newGraph = new BezierGraph(listPoints, brush, 3);

            // An already-plotted curve is swapped in place. A new Greek curve is added and the
            // vertical axis is fitted to it. Any other new curve is inserted relative to the risk
            // line.
            if (graphPanel.ContainsGraph(graphOld))
                graphPanel.ReplaceGraph(newGraph, graphOld);
            else if (graphType != GraphType.PL && listPoints.Count > 0)
            {
                graphPanel.AddGraph(newGraph);
                // Calc axis
                double dMax = listPoints[0].Y;
                double dMin = listPoints[0].Y;
                for (int ndx = 0; ndx < listPoints.Count; ndx++)
                {
                    if (listPoints[ndx].Y > dMax)
                        dMax = listPoints[ndx].Y;
                    if (listPoints[ndx].Y < dMin)
                        dMin = listPoints[ndx].Y;
                }
                // Holds the full spread of Y values. The axis spans twice that, with ticks one
                // spread apart, starting a quarter-spread below the minimum; for a minimum of -0.2
                // and a maximum of 0.6 the axis runs from -0.4 to 1.2.
                double dHalf = Math.Abs(dMax - dMin);

                double dVOrigin = dMin - (dHalf * .25);

                // Resets axes values.
                graphPanel.VerticalAxis.AxisLength = (decimal)(dHalf * 2);
                graphPanel.VerticalAxis.MajorIncrement = (decimal)dHalf;
                graphPanel.VerticalAxis.MinorTicks = 5;
                graphPanel.VerticalAxis.DecimalPlaces = graphPanel.VerticalAxis.MajorIncrement.GetSignificantDigit(3);

                graphPanel.VerticalAxis.ApplyChanges();
                // Centres the view on the midpoint of the outer strikes; strikes 95 and 105 with
                // an axis length of 40 put the origin X at 80.
                graphPanel.Origin = new Point((double)((m_dcHighStrike + m_dcLowStrike) / 2m
                                      - graphPanel.HorizontalAxis.AxisLength / 2m),
                                      dVOrigin);
            }
            else
                graphPanel.InsertGraph(newGraph, m_graphRisk);

            return newGraph;
        }

        // Returns the profit for adding the two front month options + changing spread non-front month options to new underlying price
        private decimal CalcProfitForSpread(decimal price)
        {
            decimal dcResult = 0;
            if (this.m_spread.IsMultiMonth)
            {
                DateTime closestDate = m_spread.GetLegOption(0).Expiration;
                for (int i = 1; i < m_spread.LegCount; i++)
                {
                    if (closestDate > m_spread.GetLegOption(i).Expiration)
                        closestDate = m_spread.GetLegOption(i).Expiration;
                }

                foreach (Leg leg in this.m_spread.LegsDeprecated)
                {
                    var option = leg.Security as Option;
                    if (option != null)
                    {
                        if (option.Expiration != closestDate)
                        {
                            // Calc profit for non-front month leg
                            double dVolatility = this.Volatility;
                            // Negative prices are clamped to 0 before pricing.
                            double dStockPrice = (price < 0) ? 0 : (double)price;
                            double dStrikePrice = (double)option.StrikePrice;
                            double dYearsToExpiration = OptionPricingModel.CalculateYearsToExpiration(closestDate, option.Expiration);
                            double dRiskFreeRateOfReturn = OptionCalculator.RiskFreeRateOfReturn;
                            double dAnnualYield = (option.Underlying is Equity) ? OptionPricingModel.CalculateAnnualYield(dStockPrice, (double)((Equity)option.Underlying).DividendRate) : 0;
                            double dCostToCarry = OptionPricingModel.CalculateCostToCarry(option.Underlying.SecurityType, OptionCalculator.RiskFreeRateOfReturn, dAnnualYield);

                            var ctFormula = OptionCalculator.CurrentCalculator;
                            double dValue = ctFormula.CalculatePrice(option.OptionType, dStockPrice, dStrikePrice, dYearsToExpiration, dRiskFreeRateOfReturn, dCostToCarry, dVolatility);
                            if (Double.IsNaN(dValue))
                                dValue = 0;

                            // For example, a bought later-month leg entered at 4.00 and modelled
                            // at 6.50, with quantity 1 and multiplier 100, adds 250.
                            if (leg.Direction == Direction.Buy)
                                dValue -= (double)leg.EntryPrice;
                            else
                                dValue = (double)leg.EntryPrice - dValue;
                            dValue *= (double)((decimal)leg.QuantityDeprecated * ((Security)option).PricingInfo.PriceMultiplier);

                            dcResult += (decimal)dValue;
                        }
                        else // Front month option
                            dcResult += leg.ProfitAtPrice(price);
                    }
                    else // Underlying stock
                        dcResult += leg.ProfitAtPrice(price);
                }
            }
            else
            {
                dcResult = this.m_spread.ProfitAtPrice(price);
            }

            return dcResult;
        }

        /// <summary>
        /// Builds the white profit/loss line from the spread's graph keys. It adds far-out end
        /// points and, for multi-month spreads, dense in-between samples, then adds zero axes,
        /// shaded profit/loss areas and labels. Fewer than two keys leaves the panel without a risk
        /// line.
        /// </summary>
        private void CreateRiskGraph(GraphPanel graphPanel)
        {
            SortedDictionary<decimal, int> dict = this.m_spread.GenerateGraph();

            var listPoints = new List<Point>();

            for (int ndx = 0; ndx < dict.Keys.Count; ndx++)
            {
                decimal strike = dict.Keys.ElementAt(ndx);
                decimal profit = this.m_spread.ProfitAtPrice(strike, this.Volatility);

                Point pt = new Point((double)strike, (double)(profit));
                listPoints.Add(pt);
            }

            if (listPoints.Count > 1)
            {
                // Add first/last extra points
                listPoints.Insert(1, new Point(
                    (double)(this.m_dcLowStrike - (this.m_dcMinStrikeDistance * 10))
                    , (double)this.m_spread.ProfitAtPrice((this.m_dcLowStrike - (this.m_dcMinStrikeDistance * 10)), this.Volatility)));
                listPoints.Add(new Point(
                    (double)(this.m_dcHighStrike + (this.m_dcMinStrikeDistance * 10))
                    , (double)this.m_spread.ProfitAtPrice((this.m_dcHighStrike + (this.m_dcMinStrikeDistance * 10)), this.Volatility)));

                // Add inbetween points for multi-month
                if (m_spread.IsMultiMonth)
                {
                    // Each segment gets 100 samples inserted in ascending order. Advancing ndx
                    // with each insert makes the outer loop step past the new points to the next
                    // original one.
                    decimal nCount = 100;

                    for (int ndx = 1; ndx < listPoints.Count; ndx++)
                    {
                        decimal start = (decimal)listPoints[ndx - 1].X;
                        decimal end = (decimal)listPoints[ndx].X;
                        decimal incAmount = (end - start) / nCount;

                        for (int j = 0; j < nCount; j++)
                        {
                            decimal price = start + (j * incAmount);
                            decimal profit = this.m_spread.ProfitAtPrice(price, this.Volatility);

                            Point pt = new Point((double)price, (double)(profit));
                            listPoints.Insert(ndx, pt);
                            ndx++;
                        }
                    }
                }

                this.m_graphRisk = new LineGraph(listPoints, Brushes.White, 3);
                graphPanel.AddGraph(this.m_graphRisk);
                
                // Add the Zero-Axis
                var ordinalLineGraph = new OrdinalLineGraph();
                ordinalLineGraph.AddVerticalLine(0, 1, 2, Brushes.Gray, false, "", false);
                ordinalLineGraph.AddHorizontalLine(0, 1, 2, Brushes.Gray, false, "", false);
                graphPanel.InsertGraph(ordinalLineGraph, m_graphRisk);

                // The drawn line uses a copy whose end points are pushed 100000 further out and
                // re-priced, so the line runs off both panel edges. The shading still uses the
                // unshifted points.
                var newPointsForCurve = new List<Point>(listPoints);

                // Adjust first and last points.
                double xleft = listPoints[0].X - 100000;
                Point tempPoint = new Point(xleft, (double)this.m_spread.ProfitAtPrice((decimal)xleft, this.Volatility));
                newPointsForCurve[0] = tempPoint;

                double xright = listPoints[listPoints.Count - 1].X + 100000;
                tempPoint = new Point(xright, (double)this.m_spread.ProfitAtPrice((decimal)xright, this.Volatility));
                newPointsForCurve[listPoints.Count - 1] = tempPoint;

                m_graphRisk.Points = newPointsForCurve;

                try
                {
                    // Gets its own copy because the walk overwrites points with zero crossings.
                    // Failures here are logged and the risk line stays.
                    WalkPointsFillProfitLoss(m_graphProfitLossArea, new List<Point>(listPoints), 0);
                    LabelStrikes();
                }
                catch (Exception e)
                {
                    Log.Error(e);
                }
            }
        }

        /// <summary>
        /// Calculate extra points to draw a line for profit/loss at max adverse movement.
        /// Returns additional points with Y=0 only.
        /// </summary>
        /// <param name="strikes">The points at the strike prices.</param>
        /// <returns>The additional points where the profit/loss crosses zero.</returns>
        private List<Point> CalcExtraPoints(List<Point> strikes)
        {
            // The caller's list is copied before points are added at price 0 and price
            // 1,000,000,000.
            strikes = new List<Point>(strikes);
            strikes.Insert(0, new Point(0, (double)m_spread.ProfitAtPrice(0)));
            strikes.Add(new Point(1000000000, (double)m_spread.ProfitAtPrice(1000000000)));

            List<Point> listPoints = new List<Point>();

            for (int ndx = 0; ndx < strikes.Count - 1; ndx++) // foreach strike
            {
                Point p1 = strikes[ndx];
                Point p2 = strikes[ndx + 1];

                // The slope is truncated to two decimals, so slopes under 0.01 in size count as
                // flat and yield no point.
                int num = (int)((p1.Y - p2.Y) / (p1.X - p2.X) * 100);

                if (num != 0) // slope is not zero (flat line)
                {
                    double dSlope = ((double)num) / 100.0d;
                    double dB = p2.Y - (dSlope * p2.X);
                    // For example, (90, -200) and (100, 300) give a slope of 50 and an intercept
                    // of -4700, so a crossing at 94.
                    double dXcalc = (0.0d - dB) / dSlope;
                    listPoints.Add(new Point(dXcalc, 0));
                }
            }

            return listPoints;
        }

        /// <summary>
        /// Fills the spaces between the Y=0 line and Risk Graph points and
        /// labels the break-even points.
        /// </summary>
        /// <param name="areaGraph">The graph that receives the areas.</param>
        /// <param name="listPoints">The points of the risk graph.</param>
        /// <param name="index">The index of the point to start from.</param>
        private void WalkPointsFillProfitLoss(AreaGraph areaGraph, List<Point> listPoints, int index = 0)
        {
            Brush color = this.m_brushMaroonFaded;
            Point ptCurrentProfit = listPoints[index];
            List<Point> listForArea = new List<Point>();
            listForArea.Add(new Point(ptCurrentProfit.X, 0));
            listForArea.Add(ptCurrentProfit);

            if (index < listPoints.Count - 1)
            {
                for (int ndx = index+1; ndx < listPoints.Count; ndx++)
                {
                    Point pt = listPoints[ndx];

                    // Only a strict change of sign counts. A point exactly at 0 does not start a
                    // new area.
                    if (((pt.Y > 0) && (ptCurrentProfit.Y < 0)) || ((pt.Y < 0) && (ptCurrentProfit.Y > 0)))
                    {
                        double dSlope = (pt.Y - ptCurrentProfit.Y) / (pt.X - ptCurrentProfit.X);
                        double dB = ptCurrentProfit.Y - (dSlope * ptCurrentProfit.X);
                        double dXcalc = (0 - dB) / dSlope;

                        // For example, (90, -200) followed by (100, 300) overwrites the point at
                        // 90 with (94, 0), which ends this area and starts the next.
                        listPoints[ndx-1] = new Point(dXcalc, 0);
                        listForArea.Add(listPoints[ndx - 1]);

                        WalkPointsFillProfitLoss(areaGraph, listPoints, ndx - 1);

                        // Add crossover point labels
                        bool isLeftOfLine = true;
                        // Counts as left when the starting index is before the middle; with 10
                        // points, that means indexes 0 to 3.
                        if (index < listPoints.Count / 2 - 1)
                            isLeftOfLine = true;
                        else
                            isLeftOfLine = false;

                        LabelCrossoverPoint(listPoints[ndx - 1], listPoints[ndx], dSlope, isLeftOfLine);
                        break;
                    }
                    else
                        listForArea.Add(pt);

                    // The area turns green once a point after the start with positive profit has
                    // been added. Otherwise it stays maroon.
                    if (pt.Y > 0)
                        color = this.m_brushGreenFaded;
                    ptCurrentProfit = pt;
                }

                listForArea.Add(new Point(ptCurrentProfit.X, 0));

                areaGraph.AddArea(listForArea, color, color, 0);
            }
        }

        /// <summary>
        /// Adds comment labels to the Profit/Loss graph at each strike price.
        /// </summary>
        private void LabelStrikes()
        {
            int prev = 0;
            foreach (var kvp in this.m_spread.GenerateGraph())
            {
                if (kvp.Key > 0)
                {
                    CommentGraph.Alignment alignment;
                    if (kvp.Value > 0)
                        alignment = CommentGraph.Alignment.Right;
                    else if (kvp.Value == 0)
                    {
                        if (prev < 0)
                            alignment = CommentGraph.Alignment.Left;
                        else
                            alignment = CommentGraph.Alignment.Below;
                    }
                    else
                        alignment = CommentGraph.Alignment.Above;

                    // Profit here comes from the one-argument ProfitAtPrice, not the volatility
                    // overload used for the line.
                    this.m_graphElements.AddComment("Strike " + m_spread.Underlying.PricingInfo.PriceFormat.FormatPrice(kvp.Key),
                                                         new Point((double)kvp.Key, (double)m_spread.ProfitAtPrice(kvp.Key)),
                                                         new Typeface("Arial"), 10, Brushes.Yellow, alignment, true);
                }
                // Tracks the previous key's value, including keys skipped at price 0.
                prev = kvp.Value;
            }
        }

        /// <summary>
        /// Adds a comment label to the Profit/Loss graph on the break-even points.
        /// </summary>
        /// <param name="pt">The break-even point.</param>
        /// <param name="ptNext">The point following the break-even point.</param>
        /// <param name="slope">The slope of the graph at the break-even point.</param>
        /// <param name="leftOfLine">Whether the point lies in the left half of the graph.</param>
        private void LabelCrossoverPoint(Point pt, Point ptNext, double slope, bool leftOfLine)
        {
            CommentGraph.Alignment alignment = CommentGraph.Alignment.Below;
            if (leftOfLine)
            {
                if (slope > 0)
                    alignment = CommentGraph.Alignment.Below;
                else
                    alignment = CommentGraph.Alignment.Left;
            }
            else
            {
                if (slope > 0)
                    alignment = CommentGraph.Alignment.Right;
                else
                    alignment = CommentGraph.Alignment.Above;
            }

            // The price uses the underlying's own display format.
            string sPrice = m_spread.Underlying.PricingInfo.PriceFormat.FormatPrice((decimal)pt.X);
            this.m_graphElements.AddComment("Break-Even " + sPrice, pt, new Typeface("Arial"), 10, Brushes.Yellow, alignment, true);
        }

		/// <summary>
		/// Despite all the checks and balances in the HorizontalAxis class, sometimes the calculated HorizontalAxis does not fit the ActualWidth
		/// property which skews the calculated HorizontalAxis. This the only way I could find so far to hack it to stop overlapping and incorrect
		/// calibration.
		/// </summary>
		private void SetGraphScale(GraphPanel graphPanel)
		{
            // Skipped before layout gives the control a size, so the axes keep their previous
            // settings.
            if (this.ActualHeight == 0 || this.ActualWidth == 0)
                return;

            List<decimal> decStrikes = new List<decimal>();
            // Collects each leg's strike in the sorted leg order. With no legs the axes are left
            // unchanged.
            for (int ndx = 0; ndx < this.m_spread.LegCount; ndx++)
            {
                var option = this.m_spread.GetLegOption(ndx);
                decStrikes.Add(option.StrikePrice);
            }

            if (decStrikes.Count == 0)
                return;

            List<Point> listPoints = new List<Point>();
            foreach (var decStrike in decStrikes)
            {
                decimal dcProfit = this.m_spread.ProfitAtPrice(decStrike, this.Volatility);
                listPoints.Add(new Point((double)decStrike, (double)dcProfit));
            }

            // Horizontal span from first to last strike and profit change between them. A zero in
            // either marks a single-strike or flat layout.
            decimal mtmax = (decimal)(listPoints[listPoints.Count - 1].X - listPoints[0].X);
            decimal mmmax = (decimal)(listPoints[listPoints.Count - 1].Y - listPoints[0].Y);

            // Check for Degenerate axes
            if (mtmax == 0 || mmmax == 0)
            {
                // Adds zero-crossing points: the first goes at the front and the second at the
                // end.
                List<Point> listExtra = CalcExtraPoints(listPoints);
                if (listExtra.Count > 1)
                {
                    listPoints.Insert(0, listExtra[0]);
                    listPoints.Add(listExtra[1]);
                }
                else if (listExtra.Count > 0)
                {
                    Point newPoint = listExtra[0];
                    listPoints.Add(newPoint);
                }
                // The width becomes four times the strike span, or four strike spacings if the
                // span is zero. It then grows to four times the widest gap between neighbouring
                // points.
                if (mtmax > 0)
                    mtmax *= 4;
                else
                    mtmax = (MinStrikeDistance * 4);
                for (int ndx = 0; ndx < listPoints.Count-1; ndx++)
                {
                    decimal newXDiff = (decimal)Math.Abs(listPoints[ndx].X - listPoints[ndx + 1].X) * 4;
                    decimal newYDiff = (decimal)Math.Abs(listPoints[ndx].Y - listPoints[ndx + 1].Y) * 4;

                    if (newXDiff > mtmax)
                        mtmax = newXDiff;
                    if (newYDiff > mmmax)
                        mmmax = newYDiff;
                }
            }
            else
            {
                // For example, strikes from 95 to 105 give a width of 40.
                mtmax *= 4;
            }

            // Get max and min y points.
            double maxPointYPlus = listPoints[0].Y;
            double maxPointYMinus = listPoints[0].Y;
            for (int ndx = 0; ndx < listPoints.Count; ndx++)
            {
                if (listPoints[ndx].Y < maxPointYPlus)
                    maxPointYPlus = listPoints[ndx].Y;
                if (listPoints[ndx].Y > maxPointYMinus)
                    maxPointYMinus = listPoints[ndx].Y;
            }

            // The earlier height is replaced. The new height is 2.2 times the larger profit
            // magnitude; a low of -300 and a high of 200 give 660.
            mmmax = 0;

            double mmstart = 0;
            double mmend = 0;
            // Check if Max/Min point is Y or -Y and double it plus padding.
            if (Math.Abs(maxPointYPlus) > Math.Abs(maxPointYMinus))
            {
                mmmax = (decimal)Math.Abs(maxPointYPlus) * 2.2m;
            }
            else
            {
                mmmax = (decimal)Math.Abs(maxPointYMinus) * 2.2m;
            }

            decimal majorhaxisXOrigin = 10;
            decimal majorhaxisYOrigin = 10;

            // Out CME hack for degenerate graphs
            if (listPoints.Count > 0)
            {
                // Each major increment starts at a tenth of its axis and is raised to the first
                // power of ten above it, from 1 to 1,000,000. A height of 660 gives 66, then 100;
                // a width of 40 gives 4, then 10.
                majorhaxisXOrigin = mmmax / 10;
                majorhaxisYOrigin = mtmax / 10;
                for (int i = 0; i < 7; i++)
                {
                    decimal check1 = (decimal)Math.Pow(10, i);
                    decimal check2 = majorhaxisXOrigin / check1;
                    if (check2 < 1.0m)
                    {
                        if (Math.Round(check2) == 0) // i.e. 0.523
                        {
                            majorhaxisXOrigin = check1;
                        }
                        else
                        {
                            majorhaxisXOrigin = check1 * 1;
                        }
                        break;
                    }
                }
                for (int i = 0; i < 7; i++)
                {
                    decimal check1 = (decimal)Math.Pow(10, i);
                    decimal check2 = majorhaxisYOrigin / check1;
                    if (check2 < 1.0m)
                    {
                        check2 = Math.Round(check2);
                        if (check2 == 0) // i.e. 0.523
                        {
                            majorhaxisYOrigin = check1;
                        }
                        else
                        {
                            majorhaxisYOrigin = check1 * 1;
                        }
                        break;
                    }
                }
            }
            else
            {
                majorhaxisXOrigin = Math.Round(mmmax / 2.2m / 10 + 0.0001m);
            }
            graphPanel.VerticalAxis.MajorIncrement = majorhaxisXOrigin;
            graphPanel.VerticalAxis.MinorTicks = 10;
            // The axis is never shorter than one major increment.
            graphPanel.VerticalAxis.AxisLength = (mmmax < majorhaxisXOrigin) ? majorhaxisXOrigin : mmmax;
            graphPanel.VerticalAxis.DecimalPlaces = 0;

            graphPanel.HorizontalAxis.MajorIncrement = majorhaxisYOrigin;
            graphPanel.HorizontalAxis.MinorTicks = 5;
            graphPanel.HorizontalAxis.AxisLength = (mtmax >= majorhaxisYOrigin) ? mtmax : majorhaxisYOrigin;
            // Decimal places come from the control's own panel, which is the same panel
            // SetupGraphs passes in.
            graphPanel.HorizontalAxis.DecimalPlaces = this.d_graphPanel.HorizontalAxis.MajorIncrement.GetSignificantDigit(4);

            // The new axis settings take effect only after these calls.
            graphPanel.VerticalAxis.ApplyChanges();
            graphPanel.HorizontalAxis.ApplyChanges();

            // Re-center X - Axis at middle Average of all Price points.
            double avgPoints = 0;
            foreach (Point pt in listPoints)
            {
                avgPoints += pt.X;
            }

            // Centres horizontally on the mean X of all points and puts profit 0 at mid-height.
            // Strikes 95, 100 and 105 with a width of 40 and a height of 660 give an origin of
            // (80, -330).
            avgPoints = avgPoints / listPoints.Count;
            mmstart = -(double)(graphPanel.VerticalAxis.AxisLength / 2m);
            graphPanel.Origin = new Point(avgPoints - (double)(this.d_graphPanel.HorizontalAxis.AxisLength / 2), mmstart);
		}

		private void SetupGraphs()
		{
            // Both a loaded control and a spread are required; the Loaded handler and later
            // property changes call this again.
            if (!this.IsLoaded || this.Spread == null)
                return;

            // Call Clear() to all comments.
            m_graphElements.ClearComments();
            m_graphProfitLossArea.ClearAreas();

            // Create the price lines.
            this.m_graphPriceLines.RemoveLine(this.m_linePriceCurrent);
            // The old "Last" line is replaced by one at the underlying's BestPrice.
            this.m_linePriceCurrent = this.m_graphPriceLines.AddVerticalLine(this.Spread.Underlying.BestPrice, 3, 2, this.m_brushPriceCurrent, true, "Last", false);
            this.SetPriceLineValue(0, this.Spread.Underlying.BestPrice);

            if (this.IsPriceLinesVisible)
            {
                // The old "What If?" line and its handler are detached before a new line is
                // created 5% above BestPrice.
                this.m_graphPriceLines.RemoveLine(this.m_linePrice1);
                this.m_linePrice1.UserChangingOrdinal -= new System.EventHandler(m_linePrice1_UserChangingOrdinal);
                this.m_linePrice1 = this.m_graphPriceLines.AddVerticalLine(this.Spread.Underlying.BestPrice + this.Spread.Underlying.BestPrice * 0.05m, 6, 2, (Brush)Resources["r_brushAdjustablePriceLine"], true, "What If?", true, Brushes.CornflowerBlue);
                StackHeader stkHeader = new StackHeader("What If?", "Price: ", Brushes.CornflowerBlue);
                this.m_linePrice1.Header = stkHeader;
                stkHeader.Title.FontSize += 1.0;
                this.m_linePrice1.UserChangingOrdinal += new System.EventHandler(m_linePrice1_UserChangingOrdinal);
            }

            // Clear the graphs.
            d_graphPanel.ClearGraphs();

            // Add arranged graphs.
            this.d_graphPanel.AddGraph(this.m_graphProfitLossArea);
            this.d_graphPanel.AddGraph(this.m_graphHighlight);
            this.d_graphPanel.AddGraph(new GridGraph(m_brushGrid));
            this.d_graphPanel.AddGraph(this.m_graphPriceLines);
            this.d_graphPanel.AddGraph(this.m_graphElements);
            
            // Continue add graphs.

            if (this.CurrentGraphType == GraphType.PL)
                CreateRiskGraph(this.d_graphPanel);
            // Axes are set from the strikes before the curves are built. For Greek views,
            // CreateCalculatedGraph then refits the vertical axis to the curve.
            SetGraphScale(this.d_graphPanel);
            UpdateCalculatedGraphs();

            // Moves the "What If?" line to three quarters across the horizontal axis; an origin of
            // 80 and a width of 40 give 110.
            this.SetPriceLineValue(1, (decimal)(d_graphPanel.Origin.X + (double)d_graphPanel.HorizontalAxis.AxisLength / 4 * 3));

            // Listeners get the line's starting price after every rebuild.
            if (this.PriceLine1Changed != null && this.m_linePrice1 != null)
                this.PriceLine1Changed(this, new SingleEventArg<decimal>(this.m_linePrice1.Ordinal));
        }

        /// <summary>
        /// Recomputes each leg's derivatives with the current calculator, then rebuilds the Today
        /// curve and the dynamic-date curve.
        /// </summary>
        private void UpdateCalculatedGraphs()
        {
            // Reset Spread after QuoteSourceChanged to CalculateDerivatives, and CreateGraphs.
            for (int ndx = 0; ndx < this.m_spread.LegCount; ndx++)
            {
                var option = this.m_spread.GetLegOption(ndx);
                option.CalculateDerivatives(OptionCalculator.CurrentCalculator);
            }

            this.m_graph = CreateCalculatedGraph(this.d_graphPanel, this.m_graph, this.CurrentGraphType, this.Today, this.m_brushCurrent);
            this.m_graph_DTE = CreateCalculatedGraph(this.d_graphPanel, this.m_graph_DTE, this.CurrentGraphType, this.m_dtDynamicDate, this.m_brushDTE);
            // Applied again because CreateCalculatedGraph returns a new graph each time.
            this.m_graph_DTE.DashCollection = new List<double>() { 5, 1 };
        }

        void d_graphPanel_UserChangedHorizontalScale(object sender, EventArgs e)
        {
            // Subscriber exceptions are logged instead of escaping into the panel's event.
            try
            {
                if (this.HorizontalScaleChanged != null)
                    this.HorizontalScaleChanged(this, EventArgs.Empty);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        void d_graphPanel_UserChangedOrigin(object sender, EventArgs e)
        {
            try
            {
                if (this.OriginChanged != null)
                    this.OriginChanged(this, EventArgs.Empty);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        void d_graphPanel_UserChangedVerticalScale(object sender, EventArgs e)
        {
            try
            {
                if (this.VerticalScaleChanged != null)
                    this.VerticalScaleChanged(this, EventArgs.Empty);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

		private void m_linePrice1_UserChangingOrdinal(object sender, System.EventArgs e)
		{
            try
            {
                // The label follows the drag, then listeners receive the new price.
                this.m_linePrice1.Text = "Price: " + this.m_linePrice1.Ordinal.ToString("F" + this.m_linePrice1.DecimalPlaces);
                if (this.PriceLine1Changed != null)
                    this.PriceLine1Changed(this, new SingleEventArg<decimal>(this.m_linePrice1.Ordinal));
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
		}

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Exceptions during the first build are logged, not rethrown.
                SetupGraphs();
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        #endregion Methods

        public enum GraphType
        {
            /// <summary>
            /// CreateCalculatedGraph computes values only for PL and the five Greeks. For
            /// DynamicChart and PriceChart, option legs add 0 at every price.
            /// </summary>
            PL, Delta, Gamma, Theta, Vega, Rho, DynamicChart, PriceChart
        }
	}
}
