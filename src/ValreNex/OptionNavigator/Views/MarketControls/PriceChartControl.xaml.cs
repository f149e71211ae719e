/*
 * Draws a WPF price chart for one option spread: price bars, shaded breakeven regions, Monte Carlo
 * probability bands, and a sub-graph of implied minus historical volatility. Dragging the "What
 * If?" date and price lines raises DateChanged and PriceLineChanged. Setting Bars or Spread pushes
 * data into the graph objects built in the constructor, but SetupGraphs only attaches them to
 * d_graphPanel once the control is loaded and bars exist. m_bGraphsSetup records that, and
 * UpdateCalculatedViews does nothing until it is set. The Spread setter also starts two jobs whose
 * results arrive later: a volatility-history request through ChainMgr and a BackgroundWorker that
 * computes the probability bands.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using ValreNex.OptionNavigator.Models.MarketClasses;
using ValreNex.OptionNavigator.Models.MarketClasses.OptionFormulas;
using ValreNex.OptionNavigator.ViewModels.MarketViewModels;
using ValreNex.OptionNavigator.Controllers.ClientControllers;
using ValreNex.OptionNavigator.CoreResources;
using ValreNex.OptionNavigator.Server.Common;
using ValreNex.OptionNavigator.Views.GenericControls.Graphing;
using ValreNex.OptionNavigator.Views.MarketControls.Graphing;
using ValreNex.OptionNavigator.Models.MathLib;
using ValreNex.OptionNavigator.CoreResources.EventHelpers;
using VolatilityHistory = ValreNex.OptionNavigator.Models.MarketClasses.VolatilityHistory;
using Equity = ValreNex.OptionNavigator.Models.MarketClasses.Equity;
using HVHistory = ValreNex.OptionNavigator.Models.MarketClasses.HVHistory;
using IVHistory = ValreNex.OptionNavigator.Models.MarketClasses.IVHistory;
using HVEntry = ValreNex.OptionNavigator.Models.MarketClasses.HVEntry;
using IVEntry = ValreNex.OptionNavigator.Models.MarketClasses.IVEntry;
using IVolatilities = ValreNex.OptionNavigator.Models.MarketInterfaces.IVolatilities;

namespace ValreNex.OptionNavigator.Views.MarketControls
{
    /// <summary>
    /// Interaction logic for PriceChartControl.xaml
    /// </summary>
    public partial class PriceChartControl : UserControl
    {
        /// <summary>
        /// Ticks in one day: 86,400 seconds × 10,000,000 ticks per second = 8.64e11. Used to pad
        /// the date axis by 30 days when there is no spread expiration to size it from.
        /// </summary>
        double mr_OneDay = 8.64e11; // in ticks

        /// <summary>
        /// Creates every graph object before InitializeComponent so the fields exist for the
        /// XAML-loaded panel. It then wires the worker, sets up the ±1.2 sub-axis for the
        /// IV-minus-HV histogram, and adds the three ordinal lines: "Last" price, draggable "What
        /// If?" price, and draggable "What If?" date.
        /// </summary>
        public PriceChartControl ()
        {
            m_graphOhlc = new OhlcGraph ();
            m_sortedBars = new SortedBars ();
            m_gridGraph = new GridGraph ();
            m_spread = new Spread ();
            m_graphPL = new VectorAreaGraph ();
            m_graphOrdinals = new OrdinalLineGraph ();
            m_lineUpperProb = new LineGraph (Brushes.Yellow, 1);
            m_lineLowerProb = new LineGraph (Brushes.Yellow, 1);
            m_histogramGraph = new HistogramGraph ();
            m_graphComment = new CommentGraph ();

            m_brushGreen = new SolidColorBrush (Color.FromRgb (0, 70, 0));
            m_brushRed = new SolidColorBrush (Color.FromRgb (60, 0, 0));

            m_workerProbability = new BackgroundWorker ();

            InitializeComponent ();

            // Default confidence level in percent; the probability worker divides it by 100, so 60
            // becomes 0.6.
            Probability = 60;
            
            m_workerProbability.DoWork += new DoWorkEventHandler (m_workerProbability_DoWork);
            m_workerProbability.RunWorkerCompleted += new RunWorkerCompletedEventHandler (m_workerProbability_RunWorkerCompleted);

            // The sub-axis runs from -1.2 to +1.2 (start -1.2, length 2.4) with a major tick every
            // 1.0, the range the IV − HV differences are drawn in.
            d_graphPanel.VerticalSubAxis.MinorTicks = 5;
            d_graphPanel.VerticalSubAxis.MajorIncrement = 1;
            d_graphPanel.VerticalSubAxis.AxisLength = 2.4M;
            d_graphPanel.VerticalSubAxis.StartValue = -1.2M;
            d_graphPanel.VerticalSubAxis.ApplyChanges ();

            DateHorizontalAxis dateAxis = new DateHorizontalAxis ();
            Brush dateBrush = Brushes.Red;
            Brush priceBrush = Brushes.Goldenrod;
            d_graphPanel.HorizontalAxis = dateAxis;

            m_graphOhlc.Color = Brushes.White;

            // The date line starts at the current time in ticks; its ordinal is always a tick
            // count, which DateLine and SetDateLineHeader turn back into a DateTime.
            m_linePriceNow = m_graphOrdinals.AddHorizontalLine (0, 3, 2, dateBrush, true, "Last", false, null);
            m_linePrice1 = m_graphOrdinals.AddHorizontalLine (0, 4, 2, priceBrush, true, "What If?", true, null);
            m_lineDate = m_graphOrdinals.AddVerticalLine (DateTime.Now.Ticks, 4, 0, Brushes.CornflowerBlue, true, "What If?", true, null);
            m_lineDate.UserChangingOrdinal += new EventHandler (m_lineDate_UserChangingOrdinal);
            m_lineDate.UserChangedOrdinal += new EventHandler (m_lineDate_UserChangedOrdinal);
            m_linePrice1.UserChangingOrdinal += new EventHandler (m_linePrice1_UserChangingOrdinal);
            
            // Dash pattern {1, 5} in stroke-width units gives the dotted look of both probability
            // bands.
            m_lineUpperProb.DashCollection = new List<double> ( new double[] { 1, 5 } );
            m_lineUpperProb.StrokeWidth = 2;
            m_lineLowerProb.DashCollection = new List<double> (new double[] { 1, 5 } );
            m_lineLowerProb.StrokeWidth = 2;
            
            StackHeader priceHeader = new StackHeader ("What If?", "Price:", priceBrush);
            m_linePrice1.Header = priceHeader;
            StackHeader dateHeader = new StackHeader ("What If?", "Date:", Brushes.CornflowerBlue);
            m_lineDate.Header = dateHeader;

            m_histogramGraph.Color = Brushes.Yellow;
        }

        /// <summary>
        /// Assigning non-null bars rebuilds the panel through SetupGraphs, which still returns
        /// early if the control is not yet loaded or the collection is empty. Assigning null clears
        /// every graph from the panel.
        /// </summary>
        public SortedBars Bars
        {
            get { return m_sortedBars; }
            set {
                m_sortedBars = value;
                if( m_sortedBars != null ) {
                    SetupGraphs();
                } else {
                    d_graphPanel.ClearGraphs();
                }
            }
        }

        public ChainMgr ChainMgr { get; set; }
        
        /// <summary>
        /// Reads the date line's ordinal back as ticks. The setter stores a date's ticks and
        /// refreshes the short-date header text.
        /// </summary>
        public DateTime DateLine
        {
            get { return m_lineDate != null ? new DateTime( (long) m_lineDate.Ordinal ) : DateTime.Now; }
            set { if( m_lineDate != null ) { m_lineDate.Ordinal = (decimal) value.Ticks; SetDateLineHeader(); } }
        }

        /// <summary>
        /// The setter writes the ordinal and a "Price: " label formatted with the line's decimal
        /// places, e.g. 101.5 with 2 places gives "Price: 101.50".
        /// </summary>
        public decimal PriceLine
        {
            get { return m_linePrice1.Ordinal; }
            set { if( m_linePrice1 != null ) { m_linePrice1.Ordinal = value; m_linePrice1.Text = "Price: " + m_linePrice1.Ordinal.ToString( "F" + m_linePrice1.DecimalPlaces ); } }
        }

        /// <summary>
        /// Read on the worker thread by m_workerProbability_DoWork, so a change only affects runs
        /// started afterwards.
        /// </summary>
        public decimal Probability { get; set; }

        /// <summary>
        /// Assigning a spread builds the graphs if they were waiting, then resizes the date axis
        /// and recomputes volatility, breakeven regions and the "Last" line. It then requests
        /// volatility history and starts or queues a probability run. The last two steps need
        /// ChainMgr to be set and the spread to have a non-empty symbol.
        /// </summary>
        public Spread Spread 
        {
            get { return m_spread; }
            set {
                // SetupGraphs runs before m_spread is replaced, so it sizes the axis from the
                // previous spread; the axis is sized again just below from the new one.
                if( !m_bGraphsSetup ) {
                    SetupGraphs(); // in case graphs were waiting for data
                }
                m_spread = value;

                // Axis length is the span from the earliest bar to the first leg's expiration
                // date; with no legs it is the bar range plus 30 days.
                decimal axisLength = 0;
                if( m_spread != null && m_spread.LegCount > 0 ) {
                    DateTime exp = m_spread.GetLegOption (0).Expiration;
                    DateTime date = exp.Date;
                    axisLength = (decimal) (date.Ticks - m_graphOhlc.DateLow.Ticks);
                } else {
                    axisLength = (decimal) (m_graphOhlc.DateRange + mr_OneDay * 30);
                }
                // The cap 103,680,000,000,000 ticks equals 120 × 8.64e11, so the date axis never
                // spans more than 120 days.
                if( axisLength > 103680000000000m ) {
                    axisLength = 103680000000000m;
                }

                d_graphPanel.HorizontalAxis.AxisLength = axisLength;
                d_graphPanel.HorizontalAxis.ApplyChanges ();

                // Order matters: CalcVolatility sets the value that UpdateCalculatedViews passes
                // to every breakeven search.
                CalcVolatility ();
                UpdateCalculatedViews ();
                UpdateView ();

                if( ChainMgr != null && m_spread != null && m_spread.Symbol.Length > 0 ) {
                    List<Security> underlyingList = ChainMgr.GetCurrentUnderlying ();
                    if( underlyingList.Count > 0 ) {
                        m_strOldSymbol = underlyingList[0].Symbol;
                    }
                    // Empties the histogram so old bars do not stay visible while the new history
                    // is fetched; the callback fills it again.
                    m_histogramGraph.Points = new List<System.Windows.Point>();
                    // The lambda wraps the returned history in a SingleEventArg so the same
                    // handler method processes it.
                    ChainMgr.GetVolatilities( m_spread.Symbol, history => m_chainMgr_VolatilitiesReturned( this, new SingleEventArg<VolatilityHistory>( history ) ) );
                    // The bands stay hidden and their label is removed until
                    // m_workerProbability_RunWorkerCompleted supplies points for this spread.
                    m_lineUpperProb.Visibility = Visibility.Hidden;
                    m_lineLowerProb.Visibility = Visibility.Hidden;
                    m_graphComment.ClearComments();
                    // When a run is already busy, this spread is kept and its bands are computed
                    // once the earlier run completes.
                    if( !m_workerProbability.IsBusy ) {
                        m_spreadPendingProbability = null;
                        m_workerProbability.RunWorkerAsync( m_spread );
                    } else {
                        m_spreadPendingProbability = m_spread;
                    }
                }
            }
        }
        
        public event EventHandler DateChanged;
        public event SingleEventArgHandler<decimal> PriceLineChanged;

        /// <summary>
        /// Zero means "derive from the spread": CalcVolatility then averages the legs' implied
        /// volatilities. Any other value is used as is. Either way the breakeven regions are
        /// recomputed.
        /// </summary>
        public double Volatility
        {
            get { return m_dVolatility; }
            set {
                m_dSetVolatility = value;
                if( m_dSetVolatility == 0 ) {
                    CalcVolatility ();
                } else {
                    m_dVolatility = m_dSetVolatility;
                }
                UpdateCalculatedViews ();
            }
        }

        /// <summary>
        /// Only moves the "Last" line; the label puts the price on a second line, e.g.
        /// "Last\r\n123.45" with 2 decimal places.
        /// </summary>
        public void UpdateView ()
        {
            if( m_spread != null && m_spread.Underlying != null ) {
                m_linePriceNow.Ordinal = m_spread.Underlying.Last;
                m_linePriceNow.Text = "Last\r\n" + m_linePriceNow.Ordinal.ToString( "F" + m_linePriceNow.DecimalPlaces );
            }
        }

        /// <summary>
        /// Steps out from the average strike of the unexpired legs in both directions and prices
        /// the spread at each step, looking for the price where total profit changes sign.
        /// lowPrice/highPrice receive the crossing below and above the center. lowProfit/highProfit
        /// get 1 when P/L went from negative to zero-or-positive and -1 for the reverse. Prices
        /// left at 0 mean no crossing was found within 20%.
        /// </summary>
        private static void CalculateBreakevenPriceOnDate( Spread spread, DateTime date, double v, out decimal lowPrice, out decimal highPrice, out int lowProfit, out int highProfit )
        {
            lowProfit = 0;
            highProfit = 0;
            lowPrice = 0;
            highPrice = 0;

            // Step size is 0.2% of the center price, so at most 99 steps (0.2% through 19.8%) are
            // tried on each side.
            decimal targetPercent = .002M;
            decimal price = 0;
            double dAvgVol = 0;
            int unexpiredCount = 0;
            for( int i = 0; i < spread.LegCount; i++ ) {
                Option leg = spread.GetLegOption( i );
                if( leg.Expiration > DateTime.Today ) {
                    dAvgVol += (double) spread.GetLegOption( i ).ImpliedVolatility;
                    price += spread.GetLegOption( i ).StrikePrice;
                    unexpiredCount++;
                }
            }
            // Both averages are over the unexpired legs summed above.
            if( unexpiredCount > 0 ) {
                dAvgVol /= unexpiredCount;
                price /= unexpiredCount;
            }
            // A volatility of 0 means "use the average implied volatility of the unexpired legs".
            if( v == 0 ) {
                v = dAvgVol;
            }

            double dLastProfit = 0;
            double dLastLoss = 0;
            double lastDownPrice = 0;
            double lastDownLoss = 0;
            double lastUpPrice = 0;
            double lastUpProfit = 0;

            // Each pass prices every unexpired leg at center × (1 + p) and at center × (1 − p),
            // summing the up-side P/L into dProfit and the down-side P/L into dLoss.
            for( decimal percentDiff = targetPercent; percentDiff < 0.2M; percentDiff += targetPercent ) {

                double dProfit = 0;
                double dLoss = 0;

                foreach( Leg leg in spread.LegsDeprecated ) {
                    Option put = leg.Security as Option;
                    if( put != null && put.Expiration > DateTime.Today ) {
                        // s is the underlying price being tested; t is measured from the given
                        // date, not from today, so the result is the value on that future date.
                        double s = (double) ( price + ( price * percentDiff ) );
                        double x = (double) put.StrikePrice;
                        double t = OptionPricingModel.CalculateYearsToExpiration( date, put.Expiration );
                        double r = OptionCalculator.RiskFreeRateOfReturn;
                        double dAnnualYield = put.Underlying is Equity ? OptionPricingModel.CalculateAnnualYield( s, (double) ( (Equity) put.Underlying ).DividendRate ) : 0;
                        double b = OptionPricingModel.CalculateCostToCarry( put.Underlying.SecurityType, OptionCalculator.RiskFreeRateOfReturn, dAnnualYield );
                        OptionPricingModel calculator = OptionCalculator.CurrentCalculator;

                        lastUpPrice = s;
                        double dUpPrice = calculator.CalculatePrice( put.OptionType, s, x, t, r, b, v );
                        // Per-contract P/L is model value minus entry for a bought leg and entry
                        // minus model value for a sold leg, then scaled by quantity × price
                        // multiplier.
                        if( leg.Direction == Models.MarketInterfaces.Direction.Buy ) {
                            dUpPrice -= (double) leg.EntryPrice;
                        } else {
                            dUpPrice = (double) leg.EntryPrice - dUpPrice;
                        }
                        dProfit += dUpPrice * (double) ( ( (decimal) leg.QuantityDeprecated ) * put.PricingInfo.PriceMultiplier );

                        s = (double) ( price - ( price * percentDiff ) );
                        lastDownPrice = s;
                        double dDownPrice = calculator.CalculatePrice( put.OptionType, s, x, t, r, b, v );
                        if( leg.Direction == Models.MarketInterfaces.Direction.Buy ) {
                            dDownPrice -= (double) leg.EntryPrice;
                        } else {
                            dDownPrice = (double) leg.EntryPrice - dDownPrice;
                        }
                        dLoss += dDownPrice * (double) ( ( (decimal) leg.QuantityDeprecated ) * put.PricingInfo.PriceMultiplier );
                    }
                }

                // The first pass cannot match because dLastLoss starts at 0. A match happens when
                // the sign flips against the previous pass. The breakeven is the midpoint of the
                // previous and current test prices, e.g. P/L −3 at 97.0 then +1 at 96.8 gives
                // lowPrice 96.9 and lowProfit 1. Once both sides are found the loop stops.
                if( lowPrice == 0 ) {
                    if( dLastLoss < 0 ) {
                        if( dLoss >= 0 ) {
                            lowProfit = 1;
                            lowPrice = (decimal) ( ( lastDownPrice + lastDownLoss ) / 2 );
                            if( highPrice != 0 ) {
                                break; ;
                            }
                        }
                    } else if( dLastLoss > 0 ) {
                        if( dLoss <= 0 ) {
                            lowProfit = -1;
                            lowPrice = (decimal) ( ( lastDownLoss + lastDownPrice ) / 2 );
                            if( highPrice != 0 ) {
                                break; ;
                            }
                        }
                    } else {
                        lowPrice = 0;
                    }
                }
                if( highPrice == 0 ) {
                    if( dLastProfit < 0 ) {
                        if( dProfit >= 0 ) {
                            highProfit = 1;
                            highPrice = (decimal) ( ( lastUpPrice + lastUpProfit ) / 2 );
                            if( lowPrice != 0 ) {
                                break;
                            }
                        }
                    } else if( dLastProfit > 0 ) {
                        if( dProfit <= 0 ) {
                            highProfit = -1;
                            highPrice = (decimal) ( ( lastUpPrice + lastUpProfit ) / 2 );
                            if( lowPrice != 0 ) {
                                break;
                            }
                        }
                    } else {
                        highPrice = 0;
                    }
                }
                // lastDownLoss and lastUpProfit carry the previous pass's test prices, not P/L,
                // for the midpoint calculation above.
                dLastProfit = dProfit;
                dLastLoss = dLoss;
                lastDownLoss = lastDownPrice;
                lastUpProfit = lastUpPrice;
            }
        }

        /// <summary>
        /// Walks the underlying price from startPrice by increment while it stays strictly within
        /// ±20% of startPrice, pricing the unexpired legs at each step. Example: start 100,
        /// increment 0.2 tests 100, 100.2 … 119.8; increment −0.2 tests 100 … 80.2. A startPrice of
        /// 0 runs no steps and returns 0 with price 0.
        /// </summary>
        private static int CalcBreakevenPoint( decimal startPrice, decimal increment, Spread spread, DateTime date, double v, out decimal price )
        {
            int ret = 0;
            price = 0;

            double dLastProfit = double.NaN;
            for( decimal percentDiff = startPrice; percentDiff < startPrice + startPrice * 0.2M && percentDiff > startPrice - startPrice * 0.2M; percentDiff += increment ) {

                // dLastProfit holds the previous step's profit. It starts as NaN, so the first
                // step only records its profit and later steps compare against the previous one.
                double dProfit = 0;

                foreach( Leg leg in spread.LegsDeprecated ) {
                    Option put = leg.Security as Option;
                    if( put != null && put.Expiration > DateTime.Today ) {
                        double s = (double) percentDiff;
                        double x = (double) put.StrikePrice;
                        double t = OptionPricingModel.CalculateYearsToExpiration( date, put.Expiration );
                        double r = OptionCalculator.RiskFreeRateOfReturn;
                        double dAnnualYield = put.Underlying is Equity ? OptionPricingModel.CalculateAnnualYield( s, (double) ( (Equity) put.Underlying ).DividendRate ) : 0;
                        double b = OptionPricingModel.CalculateCostToCarry( put.Underlying.SecurityType, OptionCalculator.RiskFreeRateOfReturn, dAnnualYield );
                        OptionPricingModel calculator = OptionCalculator.CurrentCalculator;

                        double dResultProfit = calculator.CalculatePrice( put.OptionType, s, x, t, r, b, v );
                        if( leg.Direction == Models.MarketInterfaces.Direction.Buy ) {
                            dResultProfit -= (double) leg.EntryPrice;
                        } else {
                            dResultProfit = (double) leg.EntryPrice - dResultProfit;
                        }
                        dProfit += dResultProfit * (double) ( ( (decimal) leg.QuantityDeprecated ) * put.PricingInfo.PriceMultiplier );
                    }
                }

                // On a sign change the current step's price is returned. 1 means the side above
                // that price is profitable, e.g. stepping up from −2 to +1, or stepping down from
                // +1 to −2. −1 means the side above loses.
                if( dLastProfit < 0 ) {
                    if( dProfit >= 0 ) {
                        price = percentDiff;
                        if( increment > 0 ) {
                            ret = 1;
                        } else {
                            ret = -1;
                        }
                        break;
                    } 
                    // With no crossing yet, ret tracks the sign of the latest profit (zero counts
                    // as −1). A loop that ends without a crossing returns that sign with price
                    // still 0.
                    if( dProfit > 0 ) {
                        ret = 1;
                    } else {
                        ret = -1;
                    }
                } else if( dLastProfit >= 0 ) {
                    if( dProfit < 0 ) {
                        price = percentDiff;
                        if( increment > 0 ) {
                            ret = -1;
                        } else {
                            ret = 1;
                        }
                        break;
                    }
                    if( dProfit > 0 ) {
                        ret = 1;
                    } else {
                        ret = -1;
                    }
                }
                dLastProfit = dProfit;
            }
            return ret;
        }

        /// <summary>
        /// Averages implied volatility over all legs, expired ones included; e.g. legs at 0.30 and
        /// 0.40 give 0.35. A non-zero user value from the Volatility setter is kept unchanged.
        /// </summary>
        private void CalcVolatility ()
        {
            double v = m_dSetVolatility;
            if( v == 0.0 && Spread != null && Spread.LegCount > 0 ) {
                for( int i = 0; i < Spread.LegCount; i++ ) {
                    v += (double) Spread.GetLegOption( i ).ImpliedVolatility;
                }
                v /= Spread.LegCount;
            }
            m_dVolatility = v;
        }

        /// <summary>
        /// Requires a loaded control and at least one bar; otherwise it returns without setting
        /// m_bGraphsSetup, and a later Spread assignment or the panel's Loaded handler retries.
        /// </summary>
        private void SetupGraphs ()
        {
            if( !this.IsLoaded || m_sortedBars == null || m_sortedBars.Count == 0 ) {
                return;
            }

            // values for the volatility range
            List<Point> volatilityPts = new List<Point> ();
            foreach( Bar<double> bar in m_sortedBars.Values ) {
                volatilityPts.Add( new Point( bar.Time.Ticks, bar.Data[0] ) );
            }

            m_graphOhlc.Bars = m_sortedBars;
            
            // Clearing first lets the method run repeatedly without stacking duplicate graphs on
            // the panel.
            d_graphPanel.ClearGraphs();
            
            d_graphPanel.AddGraph( m_graphPL );
            d_graphPanel.AddGraph( new DateGridGraph () );
            d_graphPanel.AddGraph( m_graphOhlc );
            d_graphPanel.AddGraph( m_lineUpperProb );
            d_graphPanel.AddGraph( m_lineLowerProb );
            d_graphPanel.AddGraph( m_graphOrdinals );
            d_graphPanel.AddGraph( m_graphComment );

            Label lbl = new Label();
            lbl.Content = "IV - SV";
            lbl.HorizontalAlignment = HorizontalAlignment.Right;
            lbl.VerticalAlignment = VerticalAlignment.Top;
            lbl.Foreground = Brushes.Gray;
            lbl.BorderBrush = Brushes.Gray;
            lbl.BorderThickness = new Thickness( 1 );
            lbl.Background = Brushes.Black;
            
            d_graphPanel.InsertSubGraph( new DateGridGraph (), null);

            d_graphPanel.InsertSubGraph ( m_histogramGraph, null );

            d_graphPanel.SubGrid.Children.Add( lbl );
            
            // Major date ticks every 30 days, labelled with the standard "y" (year-month) pattern.
            d_graphPanel.HorizontalAxis.MajorIncrement = (decimal) ( TimeSpan.TicksPerDay * 30 );
            d_graphPanel.HorizontalAxis.FormatString = "y";
            decimal axisLength = 0;
            if( m_spread != null && m_spread.LegCount > 0 ) {
                DateTime exp = m_spread.GetLegOption (0).Expiration;
                DateTime date = exp.Date;
                axisLength = (decimal) (date.Ticks - m_graphOhlc.DateLow.Ticks);
            } else {
                axisLength = (decimal) (m_graphOhlc.DateRange + mr_OneDay * 30);
            }
            if( axisLength > 103680000000000m ) {
                axisLength = 103680000000000m;
            }
            d_graphPanel.HorizontalAxis.AxisLength = axisLength;
            // The price axis spans exactly the bars' low-to-high range in four major steps, e.g.
            // low 80 and high 120 give length 40 and a tick every 10.
            d_graphPanel.VerticalAxis.MajorIncrement = (decimal) ( (m_graphOhlc.HighValue - m_graphOhlc.LowValue) / 4 );
            d_graphPanel.VerticalAxis.AxisLength = (decimal) (m_graphOhlc.HighValue - m_graphOhlc.LowValue);
            d_graphPanel.VerticalAxis.DecimalPlaces = 0;
            d_graphPanel.VerticalAxis.ApplyChanges(); 
            d_graphPanel.HorizontalAxis.ApplyChanges ();
            // The visible origin starts 60 days before now at the lowest bar value.
            d_graphPanel.Origin = new Point( DateTime.Now.Ticks - TimeSpan.TicksPerDay * 60, m_graphOhlc.LowValue );
            m_bGraphsSetup = true;
        }
        
        /// <summary>
        /// Rebuilds the shaded profit and loss regions. For every second day from today to the
        /// latest unexpired expiration (capped at 120 days), it searches up and down from the
        /// average strike for breakeven prices. It then colours the area and lines from the profit
        /// flags of the first points found.
        /// </summary>
        private void UpdateCalculatedViews ()
        {
            if( m_bGraphsSetup && m_spread != null ) {
                List<Point> breakevenLowPts = new List<Point> ();
                List<Point> breakevenHighPts = new List<Point> ();

                // Example: unexpired legs at 30 and 45 days give numDays 45, so days 0, 2 … 44 are
                // sampled, 23 dates with two searches each.
                int numDays = 0;
                foreach( Leg leg in m_spread.LegsDeprecated ) {
                    Option put = leg.Security as Option;
                    if( put != null && put.Expiration > DateTime.Today ) {
                        int days = (int) (put.Expiration.Date - DateTime.Today).TotalDays;
                        if( days > numDays ) {
                            numDays = days;
                        }
                    }
                }
                if( numDays > 120 ) {
                    numDays = 120;
                }

                int lastLowProfit = 0;
                int lastHighProfit = 0;
                decimal price = 0;
                int unexpiredCount = 0;
                for( int i = 0; i < m_spread.LegCount; i++ ) {
                    Option leg = m_spread.GetLegOption( i );
                    if( leg.Expiration > DateTime.Today ) {
                        price += m_spread.GetLegOption( i ).StrikePrice;
                        unexpiredCount++;
                    }
                }
                if( unexpiredCount > 0 ) {
                    price /= unexpiredCount;
                }
                // priceLow comes from the upward search (positive increment) and priceHigh from
                // the downward search, each with a step of 0.2% of the center price.
                for( int days = 0; days < numDays; days += 2 ) {
                    decimal priceLow = 0, priceHigh = 0;
                    
                    DateTime date = DateTime.Today.AddDays( days );
                    int tempProfLow = CalcBreakevenPoint( price, price * 0.002M, m_spread, date, Volatility, out priceLow );
                    int tempProfHigh = CalcBreakevenPoint( price, price * -0.002M, m_spread, date, Volatility, out priceHigh);
                    // The flag stored is the one from the first date that produced a point. Until
                    // any point exists it follows the latest search, so the colours still reflect
                    // the spread when no crossing is ever found.
                    if( priceLow != 0 ) {
                        if( breakevenLowPts.Count == 0 ) {
                            lastLowProfit = tempProfLow;
                        }
                        breakevenLowPts.Add( new Point( date.Ticks, (double) priceLow ) );
                    } else if( breakevenLowPts.Count == 0 ) {
                        lastLowProfit = tempProfLow;
                    }
                    if( priceHigh != 0 ) {
                        if( breakevenHighPts.Count == 0 ) {
                            lastHighProfit = tempProfHigh;
                        }
                        breakevenHighPts.Add( new Point( date.Ticks, (double) priceHigh ) );
                    } else if( breakevenHighPts.Count == 0 ) {
                        lastHighProfit = tempProfHigh;
                    }
                }

                // The area is redrawn from scratch and bounded on the left at today.
                m_graphPL.ClearLines();
                m_graphPL.BoundaryMinValue = DateTime.Today.Ticks;

                // The upward search's flag picks the background and line brushes when it is
                // non-zero. Otherwise the downward search's flag decides, with the brushes
                // swapped.
                if( lastLowProfit != 0 ) {
                    if( lastLowProfit > 0 ) {
                        m_graphPL.BoundaryBackground = m_brushGreen;
                        m_graphPL.AddLine( breakevenLowPts, m_brushRed, m_brushRed, 1 );
                        if( lastHighProfit != 0 ) {
                            m_graphPL.AddLine( breakevenHighPts, m_brushGreen, m_brushGreen, 1 );
                        }
                    } else {
                        m_graphPL.BoundaryBackground = m_brushRed;
                        m_graphPL.AddLine( breakevenLowPts, m_brushGreen, m_brushGreen, 1 );
                        if( lastHighProfit != 0 ) {
                            m_graphPL.AddLine( breakevenHighPts, m_brushRed, m_brushRed, 1 );
                        }
                    }
                } else if( lastHighProfit != 0 ) {
                    if( lastHighProfit > 0 ) {
                        m_graphPL.BoundaryBackground = m_brushRed;
                        m_graphPL.AddLine( breakevenHighPts, m_brushGreen, m_brushGreen, 1 );
                    } else {
                        m_graphPL.BoundaryBackground = m_brushGreen;
                        m_graphPL.AddLine( breakevenHighPts, m_brushRed, m_brushRed, 1 );
                    }
                }

                // With no breakeven at all, a transparent zero line from today to the first leg's
                // expiration is added so the area graph still has a line spanning that period.
                if( breakevenLowPts.Count == 0 && breakevenHighPts.Count == 0
                  && Spread != null && Spread.LegCount > 0 ) {
                    breakevenLowPts.Add( new Point( DateTime.Today.Ticks, 0 ) );
                    breakevenLowPts.Add( new Point( Spread.GetLegOption (0).Expiration.Ticks, 0 ) );
                    m_graphPL.AddLine( breakevenLowPts, Brushes.Transparent, Brushes.Transparent, 0 );
                }

                // The date line cannot be dragged past the day before the first leg expires. The
                // "What If?" price is reset to 5% above the best price, e.g. 200 becomes 210.
                if( m_spread.LegCount > 0 ) {
                    m_lineDate.MaxValue = m_spread.GetLegOption (0).Expiration.AddDays(-1).Ticks;
                    m_linePriceNow.Ordinal = m_spread.Underlying.BestPrice;
                    m_linePrice1.Ordinal = m_linePriceNow.Ordinal + m_linePriceNow.Ordinal * 0.05M;
                }
            }
        }

        /// <summary>
        /// Builds the IV − HV histogram from the returned history. Front-month implied volatilities
        /// and 5-day historical volatilities are kept only where positive. The two series are
        /// paired by calendar date and each pair gives a bar at the historical date with height IV
        /// − HV, e.g. 0.35 − 0.28 = 0.07. Any exception is logged and leaves the histogram as it
        /// was.
        /// </summary>
        void m_chainMgr_VolatilitiesReturned (object sender, SingleEventArg<VolatilityHistory> e)
        {
            try {
                List<System.Windows.Point> impliedVolatilities = new List<System.Windows.Point> ();
                HVHistory hvOld = e.ArgumentT.Statistical;
                IVHistory ivOld = e.ArgumentT.Implied;

                foreach( IVEntry iv in ivOld.History ) {
                    if( iv.FrontIV > 0 ) {
                        impliedVolatilities.Add( new Point( iv.Date.Ticks, iv.FrontIV ) );
                    }
                }

                List<System.Windows.Point> historicalVolatilities = new List<System.Windows.Point> ();
                foreach( HVEntry hv in hvOld.History) {
                    if( hv.HV5 > 0 ) {
                        historicalVolatilities.Add( new Point( hv.Date.Ticks, hv.HV5 ) );
                    }
                }

                List<System.Windows.Point> volPts = new List<System.Windows.Point> ();

                // Two-index walk: whichever series is on the earlier date is advanced until the
                // dates match or one series reaches its last entry. This pairs entries correctly
                // when both histories are in ascending date order.
                int indexHist = 0;
                for( int indexImplied = 0; indexImplied < impliedVolatilities.Count && indexHist < historicalVolatilities.Count; indexImplied++, indexHist++ ) {
                    DateTime hd = new DateTime( (long) ( historicalVolatilities[indexHist].X ) );
                    DateTime id = new DateTime( (long) ( impliedVolatilities[indexImplied].X ) );
                    while( hd.Date != id.Date && indexImplied < impliedVolatilities.Count - 1 && indexHist < historicalVolatilities.Count - 1 ) {
                        if( hd.Date >= id.Date ) {
                            while( indexImplied < impliedVolatilities.Count - 1 && hd.Date > id.Date ) {
                                ++indexImplied;
                                id = new DateTime( (long) ( impliedVolatilities[indexImplied].X ) );
                            }
                        } else {
                            while( indexHist < historicalVolatilities.Count - 1 && hd.Date < id.Date ) {
                                ++indexHist;
                                hd = new DateTime( (long) ( historicalVolatilities[indexHist].X ) );
                            }
                        }
                        if( indexHist >= historicalVolatilities.Count || indexImplied >= impliedVolatilities.Count ) {
                            break;
                        }
                    }
                    volPts.Add( new Point( historicalVolatilities[indexHist].X, impliedVolatilities[indexImplied].Y - historicalVolatilities[indexHist].Y ) );
                }
                m_histogramGraph.Points = volPts;
            }
            catch( Exception err ) {
                CoreResources.Log.Error( err );
            }
        }
        
        /// <summary>
        /// The volatility actually used for breakeven pricing, either the user's value or the legs'
        /// average from CalcVolatility.
        /// </summary>
        private double m_dVolatility;
        /// <summary>
        /// Set only by SetupGraphs; gates UpdateCalculatedViews and tells the Spread setter whether
        /// the graphs still need building.
        /// </summary>
        private bool m_bGraphsSetup;
        /// <summary>
        /// The value last passed to the Volatility setter; 0 means "derive from the spread's legs".
        /// </summary>
        private double m_dSetVolatility;

        /// <summary>
        /// Raised when a drag of the date line finishes: the header text is updated first, then
        /// DateChanged is raised. Listeners read the new value through DateLine.
        /// </summary>
        private void m_lineDate_UserChangedOrdinal (object sender, EventArgs e)
        {
            try {
                SetDateLineHeader();
                if( DateChanged != null ) {
                    DateChanged( this, EventArgs.Empty );
                }
            } catch( Exception err ) {
                CoreResources.Log.Error( err );
            }
        }

        /// <summary>
        /// Called repeatedly during a drag, so only the header text follows the line; DateChanged
        /// waits for the drag to end.
        /// </summary>
        private void m_lineDate_UserChangingOrdinal ( object sender, EventArgs e )
        {
            try {
                SetDateLineHeader();
            } catch( Exception err ) {
                CoreResources.Log.Error( err );
            }
        }

        /// <summary>
        /// The "d" format prints the short date of the current culture.
        /// </summary>
        private void SetDateLineHeader ()
        {
            m_lineDate.Text = "Date: " + new DateTime( (long) m_lineDate.Ordinal ).ToString( "d" );
        }

        private void SetPriceLineHeader()
        {
        }

        private string m_strOldSymbol = "";

        /// <summary>
        /// Unlike the date line, the price line raises PriceLineChanged on every intermediate drag
        /// position, passing the current ordinal.
        /// </summary>
        private void m_linePrice1_UserChangingOrdinal ( object sender, EventArgs e )
        {
            try {
                OrdinalLine line = sender as OrdinalLine;
                if( line != null ) {
                    line.Text = "Price: " + line.Ordinal.ToString( "F" + line.DecimalPlaces );
                }
                if( PriceLineChanged != null ) {
                    PriceLineChanged( this, new SingleEventArg<decimal> ( m_linePrice1.Ordinal ) );
                }
            } catch( Exception ) {
            }
        }

        /// <summary>
        /// Runs on the UI thread, which started the worker. If another spread arrived while this
        /// run was busy, this run's result is discarded and the worker restarts with that spread,
        /// so only bands for the latest queued spread are drawn. The worker is no longer busy here,
        /// which allows the restart.
        /// </summary>
        void m_workerProbability_RunWorkerCompleted ( object sender, RunWorkerCompletedEventArgs e )
        {
            try {
                if( m_spreadPendingProbability != null ) {
                    Spread pending = m_spreadPendingProbability;
                    m_spreadPendingProbability = null;
                    m_workerProbability.RunWorkerAsync( pending );
                    return;
                }
                // A null result means DoWork returned early (no spread, legs, underlying or
                // historical volatility), so the bands stay hidden.
                RangePoints points = e.Result as RangePoints;
                if( points != null && points.UpperPoints != null && points.LowerPoints != null ) {
                    m_lineUpperProb.Points = points.UpperPoints;
                    m_lineLowerProb.Points = points.LowerPoints;
                    m_lineUpperProb.Visibility = Visibility.Visible;
                    m_lineLowerProb.Visibility = Visibility.Visible;
                    // The label is anchored at the second upper-band point, five days after today.
                    if( m_lineUpperProb.Points.Count > 1 ) {
                        Point p = m_lineUpperProb.Points[1];
                        m_graphComment.AddComment( "Probability of Underlying Price", p, new Typeface( "Arial" ), 12, Brushes.Yellow, CommentGraph.Alignment.AlignLeftTop, true );
                    }
                }
            } catch( Exception ) {
            }
        }
        private Brush m_brushGreen;
        private Brush m_brushRed;
        /// <summary>
        /// Computes the probability bands off the UI thread; see m_workerProbability_DoWork.
        /// </summary>
        private BackgroundWorker m_workerProbability;
        /// <summary>
        /// Holds the latest spread that arrived while a run was busy; each newer arrival replaces
        /// it.
        /// </summary>
        private Spread m_spreadPendingProbability;

        /// <summary>
        /// Runs on a worker thread and touches no UI objects. It samples every fifth day from today
        /// to the first leg's expiration and asks MonteCarloCalc for the price range at the
        /// Probability level. The results become the lower and upper band points, which are handed
        /// back in e.Result.
        /// </summary>
        void m_workerProbability_DoWork ( object sender, DoWorkEventArgs e )
        {
            try {
                Spread spread = e.Argument as Spread;
                // Uses the underlying's 20-day statistical volatility; an underlying without
                // IVolatilities yields 0, which ends the run below with no result.
                float v = spread != null && spread.Underlying is IVolatilities ? ( (IVolatilities) spread.Underlying ).StatisticalVol.HV20 : 0;

                if( spread == null || spread.LegCount == 0 || spread.Underlying == null || v == 0 ) {
                    return;
                }

                // Example: expiration 32 days away samples days 0, 5 … 30, seven dates.
                int days = (int) ( spread.GetLegOption( 0 ).Expiration - DateTime.Today ).TotalDays;
                MonteCarloCalc calc = new MonteCarloCalc ();
                List<Point> unders = new List<Point> ();
                List<Point> overs = new List<Point> ();

                for( int i = 0; i < days; i += 5 ) {
                    // Probability is a percent, so 60 is passed as 0.6 together with the
                    // underlying's best price and the day offset.
                    MonteCarloCalc.RangeResult res = calc.CalculateRange( (double) ( Probability / 100 ), 10000, (double) spread.Underlying.BestPrice, i, v, 4 );
                    // Dates whose bounds are not both positive are left out, so the two lists
                    // always stay the same length and date-aligned.
                    if( res.AtExpiration.LowerBound > 0 && res.AtExpiration.UpperBound > 0 ) {
                        unders.Add( new Point( DateTime.Today.AddDays( i ).Ticks, (double) res.AtExpiration.LowerBound ) );
                        overs.Add( new Point( DateTime.Today.AddDays( i ).Ticks, (double) res.AtExpiration.UpperBound ) );
                    }
                }
                e.Result = new RangePoints () { UpperPoints = overs, LowerPoints = unders };
            }
            catch( Exception ) {
            }
        }

        private OhlcGraph m_graphOhlc;
        private SortedBars m_sortedBars;
        private GridGraph m_gridGraph;
        private Spread m_spread;
        private VectorAreaGraph m_graphPL;
        private OrdinalLineGraph m_graphOrdinals;
        private OrdinalLine m_lineDate;
        private OrdinalLine m_linePriceNow;
        private OrdinalLine m_linePrice1;
        private LineGraph m_lineUpperProb;
        private LineGraph m_lineLowerProb;
        private HistogramGraph m_histogramGraph;
        private CommentGraph m_graphComment;

        /// <summary>
        /// Carries the two band point lists from the worker thread to the completion handler in a
        /// single e.Result object.
        /// </summary>
        private class RangePoints
        {
            public List<System.Windows.Point> UpperPoints;
            public List<System.Windows.Point> LowerPoints;
        }

        private void UserControl_Loaded ( object sender, RoutedEventArgs e )
        {

        }

        /// <summary>
        /// The panel loading is when SetupGraphs can first succeed, so the graphs and breakeven
        /// regions are built here for a spread assigned earlier. Errors are logged instead of
        /// propagating out of the event.
        /// </summary>
        private void d_graphPanel_Loaded ( object sender, RoutedEventArgs e )
        {
            try {
                if( m_spread.LegsDeprecated.Count > 0 ) {
                    SetupGraphs();
                    UpdateCalculatedViews();
                }
            } catch( Exception err ) {
                CoreResources.Log.Error( err );
            }
        }
    }
}
