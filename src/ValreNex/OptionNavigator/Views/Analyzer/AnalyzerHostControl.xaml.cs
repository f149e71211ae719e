/*
 * Hosts two synchronized analyzer graphs, a price chart and a dynamic chart for one spread, and
 * keeps their dates, volatility, price lines, axes and overlays in step. Setting Spread rebuilds
 * the spread list and picks a date four days before the first leg's expiration. It then pushes the
 * spread and a volatility to the charts and refills the price-line tables, which price every leg
 * with the current pricing model. Chart events feed into one another and into those tables, and a
 * 100 ms one-shot timer defers the heavier refresh after resizes and animations. A per-symbol
 * cache holds Monte Carlo probability ranges until the preview date or the probability input
 * changes.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using ValreNex.OptionNavigator.CoreResources;
using ValreNex.OptionNavigator.CoreResources.EventHelpers;
using ValreNex.OptionNavigator.Controllers.ClientControllers;
using ValreNex.OptionNavigator.Models.MarketClasses;
using ValreNex.OptionNavigator.Models.MarketInterfaces;
using ValreNex.OptionNavigator.Models.MathLib;
using ValreNex.OptionNavigator.Views.MarketControls;
using OptionFormulas = ValreNex.OptionNavigator.Models.MarketClasses.OptionFormulas;

namespace ValreNex.OptionNavigator.Views.Analyzer
{
    /// <summary>
    /// Interaction logic for AnalyzerHostControl.xaml
    /// </summary>
    public partial class AnalyzerHostControl : UserControl
    {
        /// <summary>
        /// Opacity animations shared by the second graph and its type selector; each runs 400 ms
        /// toward full or zero opacity, and the fade-out's Completed handler starts collapsing the
        /// second graph.
        /// </summary>
        private DoubleAnimation m_animFadeIn = new DoubleAnimation(1.0, new Duration(new TimeSpan(0, 0, 0, 0, 400)));
        private DoubleAnimation m_animFadeOut = new DoubleAnimation(0.0, new Duration(new TimeSpan(0, 0, 0, 0, 400)));
        /// <summary>
        /// Height animation for the second graph, reused for growing and shrinking; From and To are
        /// set before each run, and its Completed handler tells the two cases apart by the second
        /// graph's height.
        /// </summary>
        private DoubleAnimation m_animMultiGraph = new DoubleAnimation();
        /// <summary>
        /// Deferral timer that fires once per Start: every tick stops it first, giving a single
        /// refresh 100 ms later.
        /// </summary>
        private DispatcherTimer m_timer = new DispatcherTimer();
        private MonteCarloCalc m_monteCalc = new MonteCarloCalc();
        /// <summary>
        /// Trial count handed to every Monte Carlo range calculation.
        /// </summary>
        private readonly int mr_nMonteTrials = 10000;
        /// <summary>
        /// Read only in the constructor: when false, the last graph-type entry is removed.
        /// </summary>
        private bool m_bPatentFlag = true;

        private Spread m_spread = null;
        private bool m_bIsSpreadsVisible;
        /// <summary>
        /// Index into m_listOverlayBrushes for the next overlay; it cycles 0, 1, 2 and back to 0.
        /// </summary>
        private int m_nOverlayColorIndex = 0;

        /// <summary>
        /// Probability ranges keyed by underlying symbol; cleared whenever the preview date or
        /// probability changes, so a stored range is reused only while both stay the same.
        /// </summary>
        private Dictionary<string, MonteCarloCalc.RangeResult> m_dictRangeCache = new Dictionary<string, MonteCarloCalc.RangeResult>();
        /// <summary>
        /// The main spread's control is listed first, followed by one control for each entry here.
        /// </summary>
        private List<Spread> m_listMatchingSpreads = new List<Spread>();
        /// <summary>
        /// Overlay colors for spreads toggled from the spread list, handed out in turn.
        /// </summary>
        private List<Brush> m_listOverlayBrushes = new List<Brush>()
        {
            Brushes.Salmon,
            Brushes.DarkCyan,
            Brushes.YellowGreen
        };

        public AnalyzerHostControl()
        {
            // The named child controls used below exist only after InitializeComponent runs.
            InitializeComponent();

            m_timer.Interval = new TimeSpan(0, 0, 0, 0, 100);
            m_timer.Tick += new EventHandler(m_timer_Tick);

            if (m_bPatentFlag == false)
            {
                d_cboGraphType.Items.RemoveAt(d_cboGraphType.Items.Count - 1);
            }

            // These Completed handlers chain the show/hide sequence: fade-out then shrink, and
            // grow then fade-in.
            m_animMultiGraph.Completed += new EventHandler(m_animMultiGraph_Completed);
            m_animFadeOut.Completed += new EventHandler(m_animFadeOut_Completed);

            d_analyzer1.VerticalAxis.ScaleWithSize = true;
            d_analyzer1.HorizontalAxis.ScaleWithSize = true;
            d_analyzer2.VerticalAxis.ScaleWithSize = true;
            d_analyzer2.HorizontalAxis.ScaleWithSize = true;

            d_analyzer1.PriceLine1Changed += this.d_analyzer1_PriceLine1Changed;
            d_analyzer2.PriceLine1Changed += this.d_analyzer2_PriceLine1Changed;
            d_priceChart.DateChanged += this.d_priceChart_DateChanged;
            d_priceChart.PriceLineChanged += this.d_priceChart_PriceLineChanged;

            // Start state: only the first graph area takes part, invisible until
            // UserControl_Loaded fades it in, with the price-line and advanced panels collapsed.
            d_priceChart.Visibility = System.Windows.Visibility.Hidden;
            d_gridViewSelector.Visibility = System.Windows.Visibility.Collapsed;
            d_stkAdvancedControls.Visibility = System.Windows.Visibility.Collapsed;
            d_analyzer1.Opacity = 0;
            d_gridPriceLines.Visibility = System.Windows.Visibility.Collapsed;
            // The second graph shows delta until a type is picked in its own selector.
            d_analyzer2.CurrentGraphType = AnalyzerControl.GraphType.Delta;
        }

        #region Public Properties

        public SortedBars Bars
        {
            set
            {
                d_priceChart.Bars = value;

                // The last graph-type entry is the price chart; it is disabled and relabelled
                // while no bars are set, and re-enabled when bars arrive.
                ComboBoxItem item = (ComboBoxItem)d_cboGraphType.Items[d_cboGraphType.Items.Count - 1];

                if (value == null)
                {
                    item.IsEnabled = false;
                    item.Content = "Price Chart (not available)";
                }
                else
                {
                    item.IsEnabled = true;
                    item.Content = "Price Chart";
                }
            }
            get
            {
                return d_priceChart.Bars;
            }
        }

        public bool IsPriceLinesVisible
        {
            get
            {
                return d_analyzer1.IsPriceLinesVisible;
            }
            set
            {
                // Acts only on a real change, so repeated sets don't redo the layout or the table
                // refresh.
                if (d_analyzer1.IsPriceLinesVisible != value)
                {
                    // Both graphs always share the same price-line visibility; the getter reads
                    // the first.
                    d_analyzer1.IsPriceLinesVisible = value;
                    d_analyzer2.IsPriceLinesVisible = value;
                    if (d_analyzer1.IsPriceLinesVisible)
                    {
                        // The second graph's type selector is collapsed in both branches; here its
                        // opacity is also zeroed so a later fade-in starts from transparent.
                        d_stkGraph2Type.Opacity = 0;
                        d_stkGraph2Type.Visibility = Visibility.Collapsed;
                        d_gridPriceLines.Visibility = Visibility.Visible;
                        d_gridViewSelector.Visibility = Visibility.Visible;
                        d_stkAdvancedControls.Visibility = Visibility.Visible;
                        d_stkVolatility.Visibility = Visibility.Visible;
                        d_lblGraphType.Visibility = Visibility.Visible;
                        // Tables are filled right away because UpdatePriceLineTables returns early
                        // while price lines are hidden, so they may hold old values.
                        this.UpdatePriceLineTables();
                    }
                    else
                    {
                        d_stkGraph2Type.Visibility = Visibility.Collapsed;
                        d_gridPriceLines.Visibility = Visibility.Collapsed;
                        d_gridViewSelector.Visibility = Visibility.Collapsed;
                        d_stkAdvancedControls.Visibility = Visibility.Collapsed;
                        d_stkVolatility.Visibility = Visibility.Collapsed;
                        d_lblGraphType.Visibility = Visibility.Collapsed;
                    }
                }
            }
        }

        public bool IsRightVerticalAxisVisible
        {
            get
            {
                return d_analyzer1.IsRightVerticalAxisVisible;
            }
            set
            {
                d_analyzer1.IsRightVerticalAxisVisible = value;
                d_analyzer2.IsRightVerticalAxisVisible = value;
            }
        }

        public bool IsSpreadsVisible
        {
            get
            {
                return m_bIsSpreadsVisible;
            }
            set
            {
                m_bIsSpreadsVisible = value;
                // Rebuilds the list so the change shows at once; when false the rebuild only
                // clears the list.
                this.CreateSpreadControls();
            }
        }

        public List<Spread> MatchingSpreads
        {
            set
            {
                // Stored as given while the getter hands out a copy, so changes to a returned list
                // don't reach the control list.
                m_listMatchingSpreads = value;
                this.CreateSpreadControls();
            }
            get
            {
                return new List<Spread>(m_listMatchingSpreads);
            }
        }

        public Spread Spread
        {
            get
            {
                return m_spread;
            }
            set
            {
                m_spread = value;
                try
                {
                    // Wait cursor during the rebuild; the finally block restores the arrow even if
                    // a step throws.
                    this.Cursor = Cursors.Wait;

                    this.CreateSpreadControls();

                    if (m_spread != null && m_spread.LegCount > 0)
                    {
                        // Example: a first leg expiring 30 days out gives a picker date 26 days
                        // out. Only leg 0 is read, so with mixed expirations the date follows
                        // whichever leg is first.
                        d_dtpExpiration.Date = m_spread.GetLegOption(0).Expiration.AddDays(-4); // set date to approximate DTE
                    }

                    // Clearing first makes the assignment below a change from null even when the
                    // same spread is set again, as RecreateGraphs does.
                    d_analyzer1.Spread = null;
                    d_analyzer2.Spread = null;
                    // The dynamic date comes from the picker, which was moved above only when the
                    // spread has legs; otherwise the earlier picker date stays.
                    d_analyzer1.DynamicDate = d_dtpExpiration.Date;
                    d_analyzer2.DynamicDate = d_dtpExpiration.Date;
                    this.SetAnalyzerControlsSpread(value);

                    // Volatility is read after the spread is assigned; NaN and zero both fall back
                    // to 0.2. Example: NaN becomes 0, then the spinner shows 0.2 and both graphs
                    // get 0.2.
                    decimal tempVol = (double.IsNaN(d_analyzer1.Volatility)) ? 0 : (decimal)d_analyzer1.Volatility;
                    d_spnVolatility.Value = (tempVol == 0) ? 0.2m : tempVol;
                    d_analyzer1.Volatility = (double)d_spnVolatility.Value;
                    d_analyzer2.Volatility = (double)d_spnVolatility.Value;

                    // Tables use the new spread and the volatility just set.
                    this.UpdatePriceLineTables();
                }
                finally
                {
                    this.Cursor = Cursors.Arrow;
                }
            }
        }

        public decimal MinStrikeDistance
        {
            set
            {
                d_analyzer1.MinStrikeDistance = value;
                d_analyzer2.MinStrikeDistance = value;
            }
            get
            {
                return d_analyzer1.MinStrikeDistance;
            }
        }

        /// <summary>
        /// Static, so the last graph type chosen in any host becomes the starting selection of
        /// hosts loaded later.
        /// </summary>
        private static AnalyzerControl.GraphType ms_defaultGraphType = AnalyzerControl.GraphType.PL;

        public DateTime Today
        {
            set
            {
                d_analyzer1.Today = value;
                // The dynamic date starts two weeks before the given Today until a spread or
                // expiration change replaces it.
                d_analyzer1.DynamicDate = value.AddDays(-14);
                d_analyzer2.Today = value;
                d_analyzer2.DynamicDate = value.AddDays(-14);
            }
            get
            {
                return d_analyzer1.Today;
            }
        }

        #endregion Public Properties

        #region Public Methods

        public void AddOverlay(Spread spread)
        {
            // Public overlays use a fixed pink brush and reach only the first graph, unlike
            // overlays toggled from the spread list, which go to both graphs with cycling colors.
            d_analyzer1.AddOverlay(spread, Brushes.Pink);
        }

        public void RemoveOverlay(Spread spread)
        {
            d_analyzer1.RemoveOverlay(spread);
        }

        public void RecreateGraphs()
        {
            // Reassigns the current spread so the Spread setter reruns its full rebuild; this also
            // resets the expiration picker from the first leg, replacing a date the user picked.
            this.Spread = Spread;
        }

        public void SetChainMgr(ChainMgr chainMgr)
        {
            d_priceChart.ChainMgr = chainMgr;
        }

        public void UpdateView()
        {
            // Nothing is refreshed before load, without a spread, or for a spread without legs;
            // only visible charts are updated, so hidden ones wait for a later refresh.
            if (this.IsLoaded &&
                this.Spread != null &&
                this.Spread.LegsDeprecated.Count > 0)
            {
                if (d_analyzer1.IsVisible)
                {
                    d_analyzer1.UpdateView();
                }

                if (d_analyzer2.IsVisible)
                {
                    d_analyzer2.UpdateView();
                }

                if (d_priceChart.IsVisible)
                {
                    d_priceChart.UpdateView();
                }

                this.UpdatePriceLineTables();
            }
        }

        public void UpdateViewAsync()
        {
            // Defers the refresh: the tick reapplies the spread to the charts and reassigns Bars.
            m_timer.Start();
        }

        #endregion Public Methods

        #region Private Methods

        private void CombineSpreads(Spread destination, Spread source)
        {
            // Appends the source's legs to the destination, then reorders by strike; the source's
            // list is not changed.
            foreach (Leg leg in source.LegsDeprecated)
            {
                destination.LegsDeprecated.Add(leg);
            }
            destination.SortByStrikes();
        }

        private void CreateSpreadControls()
        {
            // Handlers are detached before the controls are dropped, so removed controls no longer
            // call back into this host. The foreach casts every child to SpreadControl and throws
            // on any other child.
            foreach (SpreadControl control in d_stkSpreads.Children)
            {
                control.AnalyzerOverlayClicked -= this.SpreadControl_AnalyzerOverlayClicked;
                control.AnalyzeCombinedClicked -= this.SpreadControl_AnalyzeCombinedClicked;
            }

            d_stkSpreads.Children.Clear();

            if (m_bIsSpreadsVisible)
            {
                // The main spread's control gets no click handlers and isn't in analyze mode; only
                // matching spreads can be overlaid or combined.
                if (m_spread != null)
                {
                    SpreadControl control = new SpreadControl(m_spread);
                    control.Collapse();
                    d_stkSpreads.Children.Add(control);
                }

                if (m_listMatchingSpreads != null)
                {
                    foreach (Spread childSpread in m_listMatchingSpreads)
                    {
                        SpreadControl childControl = new SpreadControl(childSpread);
                        childControl.AnalyzeMode = true;
                        childControl.Collapse();
                        childControl.AnalyzeCombinedClicked += this.SpreadControl_AnalyzeCombinedClicked;
                        childControl.AnalyzerOverlayClicked += this.SpreadControl_AnalyzerOverlayClicked;
                        d_stkSpreads.Children.Add(childControl);
                    }
                }
            }
        }

        private void SetAnalyzerControlsSpread(Spread spread)
        {
            // At most one of the two charts is fed: the price chart when visible, else the dynamic
            // chart when visible; a hidden chart gets the spread when the graph-type selection
            // shows it.
            if (d_priceChart.IsVisible)
            {
                d_priceChart.Spread = spread;
                d_priceChart.DateLine = d_dtpExpiration.Date;
            }
            else if (d_dynamicChart.IsVisible)
            {
                d_dynamicChart.SetData(d_priceChart.Bars, spread);
            }

            // The Monte Carlo range is recomputed only while the price-line panel is showing.
            if (this.IsPriceLinesVisible)
            {
                this.UpdateProbabilityRange();
            }

            // The analyzers get the spread last, after the probability range has been set on them.
            d_analyzer1.Spread = spread;
            d_analyzer2.Spread = spread;
        }

        private void UpdatePriceLineTables()
        {
            // Tables are left untouched while price lines are hidden or no spread is set.
            if (!d_analyzer1.IsPriceLinesVisible ||
                this.Spread == null)
            {
                return;
            }

            // One pricing model and one volatility are used for all legs and both price lines.
            OptionFormulas.OptionPricingModel impliedCalculator = OptionFormulas.OptionCalculator.CurrentCalculator;
            double volatility = d_analyzer1.Volatility;

            // i = 0 fills the "_Now" labels and i = 1 the "_1" labels, each from the first graph's
            // price line of that index.
            for (int i = 0; i < 2; i++)
            {
                decimal priceLineValue = d_analyzer1.GetPriceLineValue(i);
                double spreadVol = volatility;
                double profit = 0;
                double adjProfit = 0;
                double delta = 0;
                double adjDelta = 0;
                double gamma = 0;
                double adjGamma = 0;
                double theta = 0;
                double adjTheta = 0;
                double vega = 0;
                double adjVega = 0;
                // The at-expiration P/L comes straight from the spread; the other two columns are
                // rebuilt below from model prices.
                double expProfit = (double)this.Spread.ProfitAtPrice(priceLineValue);

                foreach (Leg leg in this.Spread.LegsDeprecated)
                {
                    Option legAsOption = leg.Security as Option;

                    if (legAsOption != null)
                    {
                        // Two time spans per leg: from today for the first column and from the
                        // expiration picker's date for the adjusted column, so the two columns
                        // differ only by time left.
                        double yearsOTM = OptionFormulas.OptionPricingModel.CalculateYearsToExpiration(DateTime.Today, (legAsOption).Expiration);
                        double yearsOTMAdj = OptionFormulas.OptionPricingModel.CalculateYearsToExpiration(d_dtpExpiration.Date, (legAsOption).Expiration);
                        double costToCarry = 0;

                        // A dividend yield is used only when the underlying is an Equity. Every
                        // other underlying is priced with a zero dividend.
                        Equity asEquity = legAsOption.Underlying as Equity;
                        if (asEquity != null)
                        {
                            // The yield is derived from the price-line value rather than the
                            // underlying's quoted price, so it moves with the line.
                            double annualYield = OptionFormulas.OptionPricingModel.CalculateAnnualYield((double)priceLineValue, (double)asEquity.DividendRate);
                            costToCarry = OptionFormulas.OptionPricingModel.CalculateCostToCarry(legAsOption.Underlying.SecurityType, OptionFormulas.OptionCalculator.RiskFreeRateOfReturn, annualYield);
                        }
                        else
                        {
                            costToCarry = OptionFormulas.OptionPricingModel.CalculateCostToCarry(legAsOption.Underlying.SecurityType, OptionFormulas.OptionCalculator.RiskFreeRateOfReturn, 0.0);
                        }

                        // The greeks take the leg's side, as the P/L does.
                        double sign = (leg.Direction == Direction.Buy) ? 1.0 : -1.0;
                        // Greek sums are not scaled by quantity or price multiplier, unlike the
                        // P/L sums below.
                        delta += sign * impliedCalculator.CalculateDelta(legAsOption.OptionType, (double)priceLineValue, (double)legAsOption.StrikePrice, yearsOTM, OptionFormulas.OptionCalculator.RiskFreeRateOfReturn, costToCarry, spreadVol);
                        adjDelta += sign * impliedCalculator.CalculateDelta(legAsOption.OptionType, (double)priceLineValue, (double)legAsOption.StrikePrice, yearsOTMAdj, OptionFormulas.OptionCalculator.RiskFreeRateOfReturn, costToCarry, spreadVol);
                        gamma += sign * impliedCalculator.CalculateGamma(legAsOption.OptionType, (double)priceLineValue, (double)legAsOption.StrikePrice, yearsOTM, OptionFormulas.OptionCalculator.RiskFreeRateOfReturn, costToCarry, spreadVol);
                        adjGamma += sign * impliedCalculator.CalculateGamma(legAsOption.OptionType, (double)priceLineValue, (double)legAsOption.StrikePrice, yearsOTMAdj, OptionFormulas.OptionCalculator.RiskFreeRateOfReturn, costToCarry, spreadVol);
                        theta += sign * impliedCalculator.CalculateTheta(legAsOption.OptionType, (double)priceLineValue, (double)legAsOption.StrikePrice, yearsOTM, OptionFormulas.OptionCalculator.RiskFreeRateOfReturn, costToCarry, spreadVol);
                        adjTheta += sign * impliedCalculator.CalculateTheta(legAsOption.OptionType, (double)priceLineValue, (double)legAsOption.StrikePrice, yearsOTMAdj, OptionFormulas.OptionCalculator.RiskFreeRateOfReturn, costToCarry, spreadVol);
                        vega += sign * impliedCalculator.CalculateVega(legAsOption.OptionType, (double)priceLineValue, (double)legAsOption.StrikePrice, yearsOTM, OptionFormulas.OptionCalculator.RiskFreeRateOfReturn, costToCarry, spreadVol);
                        adjVega += sign * impliedCalculator.CalculateVega(legAsOption.OptionType, (double)priceLineValue, (double)legAsOption.StrikePrice, yearsOTMAdj, OptionFormulas.OptionCalculator.RiskFreeRateOfReturn, costToCarry, spreadVol);

                        // Each leg's model value at the price line; P/L is this value times side,
                        // quantity and multiplier, less the spread's cost once at the end.
                        // Example: a bought call worth 2.50 and a sold put worth 1.20, one
                        // contract each with multiplier 100, give 250 - 120 = 130 before the cost.
                        double legProfit = impliedCalculator.CalculatePrice(legAsOption.OptionType, (double)priceLineValue, (double)legAsOption.StrikePrice, yearsOTM, OptionFormulas.OptionCalculator.RiskFreeRateOfReturn, costToCarry, spreadVol);
                        double legAdjProfit = impliedCalculator.CalculatePrice(legAsOption.OptionType, (double)priceLineValue, (double)legAsOption.StrikePrice, yearsOTMAdj, OptionFormulas.OptionCalculator.RiskFreeRateOfReturn, costToCarry, spreadVol);

                        legProfit = (leg.Direction == Direction.Buy) ? legProfit : (legProfit * -1.0);
                        legAdjProfit = (leg.Direction == Direction.Buy) ? legAdjProfit : (legAdjProfit * -1.0);

                        profit += legProfit * (double)(leg.QuantityDeprecated * leg.Security.PricingInfo.PriceMultiplier);
                        adjProfit += legAdjProfit * (double)(leg.QuantityDeprecated * leg.Security.PricingInfo.PriceMultiplier);
                    }
                    else if (leg.Security.SecurityType == SecurityType.Equity)
                    {
                        // Stock legs add price times quantity with the side sign, without
                        // multiplier or time value, so they add the same amount to both columns.
                        // Legs that are neither options nor equity add nothing.
                        double quantityMultiplier = (leg.Direction == Direction.Buy) ? 1 : -1;

                        profit += (double)priceLineValue * leg.QuantityDeprecated * quantityMultiplier;
                        adjProfit += (double)priceLineValue * leg.QuantityDeprecated * quantityMultiplier;
                    }
                }

                // The spread's cost is taken off once from each column, not per leg.
                profit -= (double)this.Spread.Cost;
                adjProfit -= (double)this.Spread.Cost;

                // The Greeks shown are the sum divided by the number of legs. For example, legs
                // with deltas 0.6 and -0.4 sum to 0.2 and show 0.10. LegCount counts the option
                // legs.
                delta /= (double)this.Spread.LegCount;
                adjDelta /= (double)this.Spread.LegCount;
                gamma /= (double)this.Spread.LegCount;
                adjGamma /= (double)this.Spread.LegCount;
                theta /= (double)this.Spread.LegCount;
                adjTheta /= (double)this.Spread.LegCount;
                vega /= (double)this.Spread.LegCount;
                adjVega /= (double)this.Spread.LegCount;

                // The price label is the same in all three columns; only P/L and the greeks differ
                // between them.
                switch (i)
                {
                    case 0:
                        d_lblPrice_Now.Content = priceLineValue.ToString("F2");
                        d_lblPriceAdj_Now.Content = priceLineValue.ToString("F2");
                        d_lblPriceExp_Now.Content = priceLineValue.ToString("F2");
                        d_lblPL_Now.Content = profit.ToString("F2");
                        d_lblPLAdj_Now.Content = adjProfit.ToString("F2");
                        d_lblPLExp_Now.Content = expProfit.ToString("F2");
                        d_lblDelta_Now.Content = delta.ToString("F2");
                        d_lblDeltaAdj_Now.Content = adjDelta.ToString("F2");
                        d_lblGamma_Now.Content = gamma.ToString("F2");
                        d_lblGammaAdj_Now.Content = adjGamma.ToString("F2");
                        d_lblTheta_Now.Content = theta.ToString("F2");
                        d_lblThetaAdj_Now.Content = adjTheta.ToString("F2");
                        d_lblVega_Now.Content = vega.ToString("F2");
                        d_lblVegaAdj_Now.Content = adjVega.ToString("F2");
                        break;
                    case 1:
                        d_lblPrice_1.Content = priceLineValue.ToString("F2");
                        d_lblPriceAdj_1.Content = priceLineValue.ToString("F2");
                        d_lblPriceExp_1.Content = priceLineValue.ToString("F2");
                        d_lblPL_1.Content = profit.ToString("F2");
                        d_lblPLAdj_1.Content = adjProfit.ToString("F2");
                        d_lblPLExp_1.Content = expProfit.ToString("F2");
                        d_lblDelta_1.Content = delta.ToString("F2");
                        d_lblDeltaAdj_1.Content = adjDelta.ToString("F2");
                        d_lblGamma_1.Content = gamma.ToString("F2");
                        d_lblGammaAdj_1.Content = adjGamma.ToString("F2");
                        d_lblTheta_1.Content = theta.ToString("F2");
                        d_lblThetaAdj_1.Content = adjTheta.ToString("F2");
                        d_lblVega_1.Content = vega.ToString("F2");
                        d_lblVegaAdj_1.Content = adjVega.ToString("F2");
                        break;
                }
            }
        }

        private void UpdateProbabilityRange()
        {
            // Days ahead are truncated toward zero; a preview date of today or earlier leaves the
            // ranges on the graphs unchanged.
            DateTime previewDate = d_datePicker.Date;
            int nDaysFromNow = (int)((previewDate - DateTime.Today).TotalDays);
            float nVol;

            if (m_spread != null && nDaysFromNow > 0)
            {
                string symbol = m_spread.Underlying.Symbol;
                // HV20 is used only when the underlying implements IVolatilities; otherwise
                // volatility is 0 and no new range is calculated.
                nVol = (m_spread.Underlying != null &&
                        m_spread.Underlying is IVolatilities) ? ((IVolatilities)m_spread.Underlying).StatisticalVol.HV20 : 0;

                // A range is calculated only on a cache miss with nonzero volatility. Example: a
                // probability of 68 is passed as 0.68, with 10000 trials, the underlying's best
                // price and the days ahead.
                if (!m_dictRangeCache.ContainsKey(m_spread.Underlying.Symbol) &&
                    nVol != 0)
                {
                    MonteCarloCalc.RangeResult rangeResult;
                    rangeResult = m_monteCalc.CalculateRange((double)d_spnProbability.Value / 100.0, mr_nMonteTrials, (double)Spread.Underlying.BestPrice, nDaysFromNow, nVol, 6);
                    m_dictRangeCache[m_spread.Underlying.Symbol] = rangeResult;
                }

                // A cached range is applied even when the current volatility is 0, and only its
                // at-expiration part reaches the graphs.
                if (m_dictRangeCache.ContainsKey(m_spread.Underlying.Symbol))
                {
                    d_analyzer1.ProbabilityRange = m_dictRangeCache[m_spread.Underlying.Symbol].AtExpiration;
                    d_analyzer2.ProbabilityRange = m_dictRangeCache[m_spread.Underlying.Symbol].AtExpiration;
                }
            }
        }

        private void UpdateForExpirationChange()
        {
            if (m_spread == null)
            {
                return;
            }

            // With legs, all three charts follow the picker; with no legs, both analyzers jump to
            // the current time and the price chart's date line keeps its value.
            if (m_spread.LegCount > 0)
            {
                d_analyzer1.DynamicDate = d_dtpExpiration.Date;
                d_analyzer2.DynamicDate = d_dtpExpiration.Date;
                d_priceChart.DateLine = d_dtpExpiration.Date;
            }
            else
            {
                d_analyzer1.DynamicDate = d_analyzer2.DynamicDate = DateTime.Now;
            }

            // UpdateView then refreshes the visible charts and the tables for the new date.
            this.UpdateView();
        }

        #endregion Private Methods

        #region Event Handlers

        private void d_analyzer1_HorizontalScaleChanged(object sender, EventArgs e)
        {
            try
            {
                // Copying only the axis length keeps the price scale of both graphs equal; the
                // second graph's handler copies the other way.
                d_analyzer2.HorizontalAxis.AxisLength = d_analyzer1.HorizontalAxis.AxisLength;
                d_analyzer2.HorizontalAxis.ApplyChanges();
            }
            catch (Exception x)
            {
                Log.Error(x);
            }
        }

        private void d_analyzer1_OriginChanged(object sender, EventArgs e)
        {
            try
            {
                // Only X is shared, so both graphs line up horizontally while each keeps its own
                // vertical origin.
                d_analyzer2.Origin = new Point(d_analyzer1.Origin.X, d_analyzer2.Origin.Y);
            }
            catch (Exception x)
            {
                Log.Error(x);
            }
        }

        private void d_analyzer1_PriceLine1Changed(object sender, SingleEventArg<decimal> e)
        {
            try
            {
                // A price line moved on the first graph is copied to the second, then the tables
                // are refreshed.
                d_analyzer2.SetPriceLineValue(1, e.ArgumentT);
                this.UpdatePriceLineTables();
            }
            catch (Exception x)
            {
                Log.Error(x);
            }
        }

        private void d_analyzer1_PriceLine2Changed(object sender, SingleEventArg<decimal> e)
        {
            try
            {
                d_analyzer2.SetPriceLineValue(2, e.ArgumentT);
                this.UpdatePriceLineTables();
            }
            catch (Exception x)
            {
                Log.Error(x);
            }
        }

        private void d_analyzer2_HorizontalScaleChanged(object sender, EventArgs e)
        {
            try
            {
                d_analyzer1.HorizontalAxis.AxisLength = d_analyzer2.HorizontalAxis.AxisLength;
                d_analyzer1.HorizontalAxis.ApplyChanges();
            }
            catch (Exception x)
            {
                Log.Error(x);
            }
        }

        private void d_analyzer2_OriginChanged(object sender, EventArgs e)
        {
            try
            {
                d_analyzer1.Origin = new Point(d_analyzer2.Origin.X, d_analyzer1.Origin.Y);
            }
            catch (Exception x)
            {
                Log.Error(x);
            }
        }

        private void d_analyzer2_PriceLine1Changed(object sender, SingleEventArg<decimal> e)
        {
            try
            {
                d_analyzer1.SetPriceLineValue(1, e.ArgumentT);
                d_priceChart.PriceLine = e.ArgumentT;
                this.UpdatePriceLineTables();
            }
            catch (Exception x)
            {
                Log.Error(x);
            }
        }

        private void d_analyzer2_PriceLine2Changed(object sender, SingleEventArg<decimal> e)
        {
            try
            {
                d_analyzer1.SetPriceLineValue(2, e.ArgumentT);
                this.UpdatePriceLineTables();
            }
            catch (Exception x)
            {
                Log.Error(x);
            }
        }

        private void d_cboGraphType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Selections made before load are ignored; the saved selection is applied in
            // UserControl_Loaded instead.
            if (!this.IsLoaded)
            {
                return;
            }

            try
            {
                // The selected index is cast straight to GraphType, so combo entries must stay in
                // enum order.
                ms_defaultGraphType = (AnalyzerControl.GraphType)d_cboGraphType.SelectedIndex;

                // The price chart and the dynamic chart each replace the first graph, and the one
                // shown gets the current spread at once.
                if (d_cboGraphType.SelectedIndex == (int)AnalyzerControl.GraphType.PriceChart)
                {
                    d_analyzer1.Visibility = Visibility.Hidden;
                    d_dynamicChart.Visibility = Visibility.Hidden;
                    d_priceChart.Visibility = Visibility.Visible;
                    d_priceChart.Spread = Spread;
                    d_priceChart.DateLine = d_dtpExpiration.Date;
                }
                else if (d_cboGraphType.SelectedIndex == (int)AnalyzerControl.GraphType.DynamicChart)
                {
                    d_analyzer1.Visibility = Visibility.Hidden;
                    d_priceChart.Visibility = Visibility.Hidden;
                    d_dynamicChart.Visibility = Visibility.Visible;
                    d_dynamicChart.SetData(d_priceChart.Bars, Spread);
                }
                else
                {
                    d_priceChart.Visibility = Visibility.Hidden;
                    d_dynamicChart.Visibility = Visibility.Hidden;
                    d_analyzer1.Visibility = Visibility.Visible;
                    d_analyzer1.CurrentGraphType = (AnalyzerControl.GraphType)d_cboGraphType.SelectedIndex;

                    // When the second graph is showing, its horizontal axis settings and origin X
                    // are copied so both graphs stay aligned after the type change.
                    if (d_analyzer2.IsVisible)
                    {
                        d_analyzer1.HorizontalAxis.AxisLength = d_analyzer2.HorizontalAxis.AxisLength;
                        d_analyzer1.HorizontalAxis.MajorIncrement = d_analyzer2.HorizontalAxis.MajorIncrement;
                        d_analyzer1.HorizontalAxis.MinorTicks = d_analyzer2.HorizontalAxis.MinorTicks;
                        d_analyzer1.HorizontalAxis.DecimalPlaces = d_analyzer2.HorizontalAxis.DecimalPlaces;
                        d_analyzer1.HorizontalAxis.ApplyChanges();
                        d_analyzer1.Origin = new Point(d_analyzer2.Origin.X, d_analyzer1.Origin.Y);
                    }
                }
            }
            catch (Exception x)
            {
                Log.Error(x);
            }
        }

        private void d_cboGraph2Type_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!this.IsLoaded)
            {
                return;
            }

            try
            {
                // Same index-to-enum cast; the second graph then takes the first graph's
                // horizontal axis settings and origin X.
                d_analyzer2.CurrentGraphType = (AnalyzerControl.GraphType)d_cboGraph2Type.SelectedIndex;
                d_analyzer2.HorizontalAxis.AxisLength = d_analyzer1.HorizontalAxis.AxisLength;
                d_analyzer2.HorizontalAxis.MajorIncrement = d_analyzer1.HorizontalAxis.MajorIncrement;
                d_analyzer2.HorizontalAxis.MinorTicks = d_analyzer1.HorizontalAxis.MinorTicks;
                d_analyzer2.HorizontalAxis.DecimalPlaces = d_analyzer1.HorizontalAxis.DecimalPlaces;
                d_analyzer2.HorizontalAxis.ApplyChanges();
                d_analyzer2.Origin = new Point(d_analyzer1.Origin.X, d_analyzer2.Origin.Y);
            }
            catch (Exception x)
            {
                Log.Error(x);
            }
        }

        private void d_datePicker_DateChanged(object sender, EventArgs e)
        {
            try
            {
                // Cached ranges depend on the preview date, so all are dropped before recomputing.
                m_dictRangeCache.Clear();
                this.UpdateProbabilityRange();
            }
            catch (Exception x)
            {
                Log.Error(x);
            }
        }

        private void d_dtpExpiration_DateChanged(object sender, EventArgs e)
        {
            try
            {
                this.UpdateForExpirationChange();
            }
            catch (Exception x)
            {
                Log.Error(x);
            }
        }

        private void d_imgSingleGraph_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Marks single-graph mode; the second graph is faded out only if visible, and
                // m_animFadeOut_Completed then shrinks it.
                d_animSingleLeave.To = Colors.Gray;
                d_animMultiLeave.To = Colors.Transparent;
                d_brdrMultiGraph.BorderBrush = Brushes.Transparent;
                d_lblGraphType.Content = "Graph:";

                if (d_analyzer2.Visibility == Visibility.Visible)
                {
                    d_analyzer2.BeginAnimation(OpacityProperty, m_animFadeOut);
                    d_stkGraph2Type.BeginAnimation(OpacityProperty, m_animFadeOut);
                }
            }
            catch (Exception x)
            {
                Log.Error(x);
            }
        }

        private void d_imgMultiGraph_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                d_animSingleLeave.To = Colors.Transparent;
                d_animMultiLeave.To = Colors.Gray;
                d_brdrSingleGraph.BorderBrush = Brushes.Transparent;

                // Grows only from the collapsed state: the graph is made Hidden with zero height
                // and opacity, so it takes layout space while growing to half the panel height but
                // stays invisible until m_animMultiGraph_Completed fades it in.
                if (d_analyzer2.Visibility == Visibility.Collapsed)
                {
                    d_lblGraphType.Content = "Graph 1:";
                    d_analyzer2.Height = 0;
                    d_analyzer2.Visibility = Visibility.Hidden;
                    d_analyzer2.Opacity = 0;
                    m_animMultiGraph.From = 0;
                    m_animMultiGraph.To = d_dockGraphPanels.ActualHeight / 2.0;
                    m_animMultiGraph.Duration = new Duration(new TimeSpan(0, 0, 0, 0, 400));

                    d_analyzer2.BeginAnimation(HeightProperty, m_animMultiGraph);
                }
            }
            catch (Exception x)
            {
                Log.Error(x);
            }
        }

        private void d_priceChart_DateChanged(object sender, EventArgs e)
        {
            try
            {
                // The price chart's date line drives the expiration picker, then the same update
                // as a picker change runs.
                d_dtpExpiration.Date = d_priceChart.DateLine;
                this.UpdateForExpirationChange();
            }
            catch (Exception x)
            {
                Log.Error(x);
            }
        }

        private void d_priceChart_PriceLineChanged(object sender, SingleEventArg<decimal> e)
        {
            try
            {
                d_analyzer1.SetPriceLineValue(1, e.ArgumentT);
                d_analyzer2.SetPriceLineValue(1, e.ArgumentT);
                this.UpdatePriceLineTables();
            }
            catch (Exception x)
            {
                Log.Error(x);
            }
        }

        private void d_spnVolatility_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                // Changes before load are ignored; the Spread setter sets both analyzers itself.
                // Only this handler passes volatility to the price chart.
                if (this.IsLoaded)
                {
                    double volatility = (double)d_spnVolatility.Value;
                    d_analyzer1.Volatility = volatility;
                    d_analyzer2.Volatility = volatility;
                    d_priceChart.Volatility = volatility;
                    this.UpdatePriceLineTables();
                }
            }
            catch (Exception x)
            {
                Log.Error(x);
            }
        }

        private void d_spnProbability_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                // Ranges depend on the probability, so every cached range is dropped.
                m_dictRangeCache.Clear();
                this.UpdateProbabilityRange();
            }
            catch (Exception x)
            {
                Log.Error(x);
            }
        }

        private void m_animFadeOut_Completed(object sender, EventArgs e)
        {
            try
            {
                // Second step of hiding the second graph: after the fade-out, disable its selector
                // and shrink it from its current height to 0.
                d_cboGraph2Type.IsEnabled = false;
                d_stkGraph2Type.Visibility = Visibility.Collapsed;
                d_analyzer2.Visibility = Visibility.Hidden;
                m_animMultiGraph.From = d_analyzer2.ActualHeight;
                m_animMultiGraph.To = 0;
                d_analyzer2.BeginAnimation(HeightProperty, m_animMultiGraph);
            }
            catch (Exception x)
            {
                Log.Error(x);
            }
        }

        private void m_animMultiGraph_Completed(object sender, EventArgs e)
        {
            try
            {
                // Runs after both growing and shrinking; the animated Height holds the To value,
                // so 0 means a shrink has just ended.
                d_analyzer1.Opacity = 1;
                d_analyzer1.ReloadGraphs();

                if (d_analyzer2.Height == 0)
                {
                    d_analyzer2.Visibility = Visibility.Collapsed;
                    // The timer reapplies the spread to the charts 100 ms later.
                    m_timer.Start();
                }
                else
                {
                    // After growing, the selector is enabled and the graph and selector fade in
                    // from zero opacity.
                    d_cboGraph2Type.IsEnabled = true;
                    d_analyzer2.ReloadGraphs();
                    d_analyzer2.Opacity = 0;
                    d_stkGraph2Type.Opacity = 0;
                    d_stkGraph2Type.Visibility = Visibility.Visible;
                    d_analyzer2.Visibility = Visibility.Visible;
                    d_analyzer2.BeginAnimation(OpacityProperty, m_animFadeIn);
                    d_stkGraph2Type.BeginAnimation(OpacityProperty, m_animFadeIn);
                    m_timer.Start();
                }
            }
            catch (Exception x)
            {
                Log.Error(x);
            }
        }

        private void m_timer_Tick(object sender, EventArgs e)
        {
            try
            {
                // Stopped first, so the timer fires once per Start even if a step below throws.
                m_timer.Stop();
                this.SetAnalyzerControlsSpread(this.Spread);
                // Reassigning Bars reapplies them to the price chart and refreshes the price-chart
                // entry's label and enabled state.
                this.Bars = this.Bars;
            }
            catch (Exception x)
            {
                Log.Error(x);
            }
        }

        private void SpreadControl_AnalyzerOverlayClicked(object sender, EventArgs e)
        {
            try
            {
                SpreadControl spreadControl = sender as SpreadControl;
                if (spreadControl != null)
                {
                    if (spreadControl.AnalyzeOverlay)
                    {
                        // Each new overlay takes the next brush; the index wraps after the third,
                        // so a fourth overlay reuses Salmon. Removing an overlay does not rewind
                        // the index.
                        d_analyzer1.AddOverlay(spreadControl.Spread, m_listOverlayBrushes[m_nOverlayColorIndex]);
                        d_analyzer2.AddOverlay(spreadControl.Spread, m_listOverlayBrushes[m_nOverlayColorIndex]);
                        m_nOverlayColorIndex++;
                        if (m_nOverlayColorIndex > 2)
                        {
                            m_nOverlayColorIndex = 0;
                        }
                    }
                    else
                    {
                        d_analyzer1.RemoveOverlay(spreadControl.Spread);
                        d_analyzer2.RemoveOverlay(spreadControl.Spread);
                    }
                }
            }
            catch (Exception x)
            {
                Log.Error(x);
            }
        }

        private void SpreadControl_AnalyzeCombinedClicked(object sender, EventArgs e)
        {
            try
            {
                SpreadControl spreadControl = sender as SpreadControl;
                if (spreadControl != null)
                {
                    // Starts from the main spread and adds legs from each listed control checked
                    // for combining, except one holding the main spread itself; the sender is only
                    // type-checked. The result goes to the charts only, while m_spread and the
                    // tables keep the main spread.
                    Spread combinedSpread = new Spread(m_spread);

                    foreach (SpreadControl control in d_stkSpreads.Children)
                    {
                        if (control.Spread != m_spread &&
                            control.AnalyzeCombined)
                        {
                            this.CombineSpreads(combinedSpread, control.Spread);
                        }
                    }

                    this.SetAnalyzerControlsSpread(combinedSpread);
                }
            }
            catch (Exception x)
            {
                Log.Error(x);
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Tables are filled first; setting the saved graph type raises SelectionChanged
                // now that IsLoaded is true, if the index changes; then the first graph fades in
                // from the zero opacity set in the constructor.
                this.UpdatePriceLineTables();
                d_cboGraphType.SelectedIndex = (int)ms_defaultGraphType;
                d_analyzer1.BeginAnimation(AnalyzerControl.OpacityProperty, m_animFadeIn);
            }
            catch (Exception x)
            {
                Log.Error(x);
            }
        }

        #endregion Event Handlers

        private void Spread_ScrollViewer_SizeChanged(object sender, SizeChangedEventArgs e)
        {

        }

        private void d_dockMain_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            try
            {
                // A resize starts the timer only when none is pending, so a burst of resizes
                // yields one deferred refresh.
                if (!m_timer.IsEnabled)
                {
                    m_timer.Start();
                }
            }
            catch (Exception x)
            {
                Log.Error(x);
            }
        }

    }
}
