/*
 * Draws the theoretical profit of an option spread across trading days as a blue curve, with a
 * gray curve from prior prices and green or maroon shaded areas showing where the curve is above
 * or below zero. SetupGraphs resets the layers hosted by d_bundleMain, re-adds the corner label
 * and stores the spread. SetData stores four date-keyed series and calls CalculateProfit.
 * CalculateProfit turns each date into an X through TradingDaysAxis.GetOffset and each price and
 * volatility into a Y through CalculateTheoreticalProfit, then rescales the vertical axis and
 * moves the origin. The axis and origin properties and the UserChangedOrigin event pass straight
 * through to d_bundleMain.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Microsoft.Win32;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Shapes;
using ValreNex.OptionNavigator.Views.GenericControls;
using ValreNex.OptionNavigator.Views.GenericControls.Graphing;
using ValreNex.OptionNavigator.Models.MarketClasses;
using ValreNex.OptionNavigator.Models.MarketInterfaces;
using ValreNex.OptionNavigator.Models.MarketClasses.OptionFormulas;
using ValreNex.OptionNavigator.Models.MathLib;

namespace ValreNex.OptionNavigator.Views.MarketControls.Graphing
{
    public partial class ProfitBundle : UserControl
    {
        #region Class Data Members

        GridGraph m_graphGrid = new GridGraph();
        LineGraph m_graphProfit = new LineGraph();
        LineGraph m_graphPrior = new LineGraph();
        /// <summary>
        /// SetData replaces the four series dictionaries by reference, so later changes the caller
        /// makes to them show up on the next recalculation.
        /// </summary>
        Dictionary<DateTime, double> m_dctPrices = new Dictionary<DateTime, double>();
        Dictionary<DateTime, double> m_dctPriorPrices = new Dictionary<DateTime, double>();
        Dictionary<DateTime, double> m_dctVolatilities = new Dictionary<DateTime, double>();
        Dictionary<DateTime, double> m_dctPriorVolatility = new Dictionary<DateTime, double>();
        /// <summary>
        /// Holds the spread whose legs CalculateTheoreticalProfit prices; only SetupGraphs replaces
        /// it.
        /// </summary>
        Spread m_spread = new Spread();
        AreaGraph m_graphAreas = new AreaGraph();
        /// <summary>
        /// Both brushes run vertically over each area's bounding box, from its top (0) to its
        /// bottom (1).
        /// </summary>
        LinearGradientBrush m_brushProfit = new LinearGradientBrush();
        LinearGradientBrush m_brushLoss = new LinearGradientBrush();

        /// <summary>
        /// Added to d_gridMain by SetupGraphs instead of being declared in markup.
        /// </summary>
        Label m_labelProfit = new Label()
        {
            Content = "Profit",
            HorizontalAlignment = HorizontalAlignment.Right,
            VerticalAlignment = VerticalAlignment.Top,
            Foreground = Brushes.Gray,
            BorderBrush = Brushes.White,
            BorderThickness = new Thickness(1, 0, 0, 1),
            Background = Brushes.Transparent
        };
        #endregion

        #region Construction
        public ProfitBundle()
        {
            InitializeComponent();

            m_graphGrid.IsVerticalLinesVisible = false;

            // Main Profile Graph
            m_graphProfit.Color = Brushes.SteelBlue;
            m_graphProfit.StrokeWidth = 2;

            // Prior Profile Graph
            m_graphPrior.Color = Brushes.Gray;
            m_graphPrior.StrokeWidth = 2;

            // Profit Gradient
            m_brushProfit.StartPoint = new Point(0, 0);
            m_brushProfit.EndPoint = new Point(0, 1);
            // Black at the top, turning green by 40% of the height and staying green to the
            // bottom.
            m_brushProfit.GradientStops.Add(
                new GradientStop(Colors.Black, 0));
            m_brushProfit.GradientStops.Add(
                new GradientStop(Colors.Green, 0.4));
            m_brushProfit.GradientStops.Add(
                new GradientStop(Colors.Green, 1));

            m_brushLoss.StartPoint = new Point(0, 0);
            m_brushLoss.EndPoint = new Point(0, 1);
            // Maroon from the top down to 60% of the height, then fading to black at the bottom.
            m_brushLoss.GradientStops.Add(
                new GradientStop(Colors.Maroon, 0));
            m_brushLoss.GradientStops.Add(
                new GradientStop(Colors.Maroon, 0.6));
            m_brushLoss.GradientStops.Add(
                new GradientStop(Colors.Black, 1));
        }

        #endregion

        #region Synchronized Properites

        /// <summary>
        /// Stores nothing locally; reads and writes go to d_bundleMain.
        /// </summary>
        public IAxis HorizontalAxis
        {
            get
            {
                return d_bundleMain.HorizontalAxis;
            }
            set
            {
                d_bundleMain.HorizontalAxis = value;
            }
        }

        public Point Origin
        {
            get
            {
                return d_bundleMain.Origin;
            }
            set
            {
                d_bundleMain.Origin = value;
            }
        }

        public IAxis VerticalAxis
        {
            get
            {
                return d_bundleMain.VerticalAxis;
            }
            set
            {
                d_bundleMain.VerticalAxis = value;
            }
        }
        #endregion

        #region Synchronized Events
        /// <summary>
        /// Backing delegate for UserChangedOrigin, raised by d_bundleMain_UserChangedOrigin with
        /// this control as sender.
        /// </summary>
        event EventHandler m_userChangedOrigin;
        public event EventHandler UserChangedOrigin
        {
            add { m_userChangedOrigin += value; }
            remove { m_userChangedOrigin -= value; }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// The current profit curve is drawn only when prices and volatilities have the same count
        /// and every price date also has a volatility; prior series have no such requirement.
        /// </summary>
        public void SetData(Dictionary<DateTime, double> prices, Dictionary<DateTime, double> volatilities, Dictionary<DateTime, double> priorPrices, Dictionary<DateTime, double> priorVlty)
        {
            // Update the edit data
            m_dctPrices = prices;
            m_dctVolatilities = volatilities;
            m_dctPriorPrices = priorPrices;
            m_dctPriorVolatility = priorVlty;

            CalculateProfit();
        }

        /// <summary>
        /// Empties the curves and areas but does not recalculate, so nothing is plotted until
        /// SetData runs with the new spread.
        /// </summary>
        public void SetupGraphs(Spread spread)
        {
            m_graphAreas.ClearAreas();
            m_graphPrior.Points = new List<Point>();
            m_graphProfit.Points = new List<Point>();

            d_bundleMain.ClearGraphs();
            d_bundleMain.AddGraph(m_graphGrid);
            d_bundleMain.AddGraph(m_graphAreas);
            d_bundleMain.AddGraph(m_graphPrior);
            d_bundleMain.AddGraph(m_graphProfit);

            // Removing the label before adding it again keeps repeated calls from adding the same
            // element to the grid twice, which WPF rejects.
            if (d_gridMain.Children.Contains(m_labelProfit))
            {
                d_gridMain.Children.Remove(m_labelProfit);
            }
            d_gridMain.Children.Add(m_labelProfit);

            m_spread = spread;
        }

        #endregion

        #region Private Methods
        /// <summary>
        /// Every early return leaves the curves, areas and axes drawn by the previous successful
        /// call unchanged.
        /// </summary>
        private void CalculateProfit()
        {
            if (m_dctPrices.Count == 0 ||
                m_dctVolatilities.Count == 0 ||
                m_spread.LegCount == 0)
            {
                return;
            }
            if (m_dctVolatilities.Count != m_dctPrices.Count)
            {
                return;
            }

            // Setup Current profit graph
            List<Point> points = new List<Point>();
            // high and low track only the current curve; the prior curve does not affect the axis
            // scaling below.
            double high = double.MinValue;
            double low = double.MaxValue;
            foreach (KeyValuePair<DateTime, double> pricePair in m_dctPrices)
            {
                DateTime date = pricePair.Key;
                double price = pricePair.Value;
                // Nothing is drawn if a price date has no volatility; equal counts alone do not
                // guarantee matching dates.
                double vlt;
                if (!m_dctVolatilities.TryGetValue(date, out vlt))
                {
                    return;
                }
                // Dates outside the trading-day table get X = -1 from GetOffset.
                Point pt = new Point(TradingDaysAxis.GetOffset(date), (double)CalculateTheoreticalProfit(date, (decimal)price, vlt));
                points.Add(pt);
                if (pt.Y > high)
                {
                    high = pt.Y;
                }
                if (pt.Y < low)
                {
                    low = pt.Y;
                }
            }
            m_graphProfit.Points = points;

            // Add Profit/Loss Areas
            if (points.Count > 0)
            {
                // Splits the curve into closed polygons along the zero line, treating Y = 0 as
                // profit. Example with Ys 2, -1, 3 at X 0, 1, 2: the profit polygon
                // (0,0),(0,2),(1,0) closes at X1, the loss polygon (1,0),(1,-1),(2,0) closes at
                // X2, and the final profit polygon (2,0),(2,3),(2,0) is closed after the loop.
                // Crossings sit at the X of the first point with the new sign and are not
                // interpolated.
                m_graphAreas.ClearAreas();

                List<Point> area = new List<Point>();
                bool profitOpen = points[0].Y >= 0;
                area.Add(new Point(points[0].X, 0));
                // After the loop this holds the last point, whose X closes the final polygon at
                // zero.
                Point lastPoint = new Point(0, 0);
                foreach (Point pt in points)
                {
                    if (pt.Y >= 0)
                    {
                        if (profitOpen)
                        {
                            area.Add(pt);
                        }
                        else
                        {
                            area.Add(new Point(pt.X, 0));
                            m_graphAreas.AddArea(area, m_brushLoss, Brushes.Transparent, 0);
                            area = new List<Point>();
                            area.Add(new Point(pt.X, 0));
                            area.Add(pt);
                            profitOpen = true;
                        }
                    }
                    else
                    {
                        if (profitOpen)
                        {
                            area.Add(new Point(pt.X, 0));
                            m_graphAreas.AddArea(area, m_brushProfit, Brushes.Transparent, 0);
                            area = new List<Point>();
                            area.Add(new Point(pt.X, 0));
                            area.Add(pt);
                            profitOpen = false;
                        }
                        else
                        {
                            area.Add(pt);
                        }
                    }
                    lastPoint = pt;
                }
                area.Add(new Point(lastPoint.X, 0));
                if (profitOpen)
                {
                    m_graphAreas.AddArea(area, m_brushProfit, Brushes.Transparent, 0);
                }
                else
                {
                    m_graphAreas.AddArea(area, m_brushLoss, Brushes.Transparent, 0);
                }
            }

            // Setup Prior profit graph
            List<KeyValuePair<DateTime, double>> priorPrices = new List<KeyValuePair<DateTime, double>>();
            foreach (KeyValuePair<DateTime, double> pricePair in m_dctPriorPrices)
            {
                priorPrices.Add(pricePair);
            }
            // Only the last 20 entries, in the dictionary's enumeration order, are plotted for the
            // prior curve.
            if (priorPrices.Count > 20)
            {
                priorPrices = priorPrices.GetRange(priorPrices.Count - 20, 20);
            }
            // Holds the last value enumerated, or 0 if there are none; it stands in for any prior
            // date that has no volatility of its own.
            double lastVolatility = 0;
            foreach (double volatility in m_dctPriorVolatility.Values)
            {
                lastVolatility = volatility;
            }
            points = new List<Point>();
            foreach (KeyValuePair<DateTime, double> pricePair in priorPrices)
            {
                DateTime date = pricePair.Key;
                double price = pricePair.Value;
                double vlt = m_dctPriorVolatility.ContainsKey(date) ? m_dctPriorVolatility[date] : lastVolatility;
                Point pt = new Point(TradingDaysAxis.GetOffset(date), (double)CalculateTheoreticalProfit(date, (decimal)price, vlt));
                points.Add(pt);
            }
            m_graphPrior.Points = points;

            // Determine Height of Graph
            d_bundleMain.VerticalAxis.AxisLength = (decimal)(high - low) * (decimal)1.4;
            d_bundleMain.VerticalAxis.MajorIncrement = (decimal)(high - low) / (decimal)4.0;
            d_bundleMain.VerticalAxis.ApplyChanges();

            // Center Zero Line
            d_bundleMain.Origin = new Point(d_bundleMain.Origin.X, low < 0 ? low * 1.2 : low * .8);
        }

        /// <summary>
        /// Adds up each leg's value at the given price and date, then subtracts the spread's Cost
        /// once. Option legs that have not expired on the date are priced with
        /// OptionCalculator.CurrentCalculator. Every other leg, including expired options, uses
        /// Leg.ProfitAtPrice.
        /// </summary>
        private decimal CalculateTheoreticalProfit(DateTime date, decimal price, double volatility)
        {
            decimal totalProfit = new decimal(0);

            foreach (Leg leg in m_spread.LegsDeprecated)
            {
                Option option = leg.Security as Option;
                if (option != null && option.Expiration >= date)
                {
                    double vlt = volatility;
                    // A negative price is clamped to zero before pricing.
                    double p = (double)(price < new decimal(0) ? new decimal(0) : price);
                    double x = (double)option.StrikePrice;
                    double t = OptionPricingModel.CalculateYearsToExpiration(date, option.Expiration);
                    double r = OptionCalculator.RiskFreeRateOfReturn;
                    // The yield is computed only for equity underlyings, from their DividendRate
                    // and the price; other underlyings use 0.
                    double q = option.Underlying is Equity ? OptionPricingModel.CalculateAnnualYield((double)p, (double)((Equity)option.Underlying).DividendRate) : 0;
                    double b = OptionPricingModel.CalculateCostToCarry(option.Underlying.SecurityType, OptionCalculator.RiskFreeRateOfReturn, q);
                    OptionPricingModel m = OptionCalculator.CurrentCalculator;
                    decimal theoreticalPrice = (decimal)m.CalculatePrice(option.OptionType, p, x, t, r, b, vlt);
                    decimal slope = 0;
                    // A bought leg adds the model price and any other direction subtracts it. The
                    // result is scaled by leg quantity and the option's price multiplier.
                    if (leg.Direction == Direction.Buy)
                    {
                        slope = theoreticalPrice;
                    }
                    else
                    {
                        slope = -theoreticalPrice;
                    }
                    totalProfit += slope * ((decimal)leg.QuantityDeprecated * option.PricingInfo.PriceMultiplier);
                }
                else
                {
                    totalProfit += leg.ProfitAtPrice(price);
                }
            }
            totalProfit -= m_spread.Cost;
            return totalProfit;
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Re-raises the inner bundle's event so that subscribers see this control as the sender.
        /// </summary>
        void d_bundleMain_UserChangedOrigin(object sender, EventArgs e)
        {
            if (m_userChangedOrigin != null)
            {
                m_userChangedOrigin(this, e);
            }
        }

        # endregion
    }
}
