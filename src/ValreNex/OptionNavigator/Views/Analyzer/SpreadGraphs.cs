/*
 * Builds three profit-versus-underlying-price point sets for an option spread. The first is a risk
 * line taken from the spread's own graph keys and profit function. The other two are Bezier curves
 * that reprice each option leg with the current pricing model at two quote dates. Assigning Spread
 * records the lowest and highest option strikes and rebuilds all three, while assigning a quote
 * date or Volatility rebuilds only the two date curves. MinStrikeDistance sets the price step and
 * margins for every graph, but changing it starts no rebuild, so it takes effect on the next
 * assignment of Spread, a date or Volatility.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ValreNex.OptionNavigator.Models.MarketClasses;
using ValreNex.OptionNavigator.Models.MarketClasses.OptionFormulas;
using ValreNex.OptionNavigator.Models.MarketInterfaces;
using System.Windows;
using System.Windows.Media;
using ValreNex.OptionNavigator.Views.GenericControls.Graphing;
using OptionFormulas = ValreNex.OptionNavigator.Models.MarketClasses.OptionFormulas;

namespace ValreNex.OptionNavigator.Views.Analyzer
{
    class SpreadGraphs
    {

        private Brush m_brushRiskGraph = Brushes.White;
        private Brush m_brushDate1 = new SolidColorBrush(Color.FromRgb(78, 133, 66));
        private Brush m_brushDate2 = new SolidColorBrush(Color.FromRgb(78, 163, 216));
        private Spread m_spread = new Spread();

        private LineGraph m_graphRisk = new LineGraph(Brushes.White, 3.0);
        private BezierGraph m_graphDate1 = new BezierGraph();
        private BezierGraph m_graphDate2 = new BezierGraph();

        private DateTime m_date1 = DateTime.Now;
        /// <summary>
        /// The second quote date defaults to four days after the first, so the two curves differ
        /// before either date is assigned.
        /// </summary>
        private DateTime m_date2 = DateTime.Now.AddDays(4);

        /// <summary>
        /// Lowest and highest strike among the option legs. A value of zero means no option leg has
        /// been seen yet, and the pair bounds the price range of the date curves.
        /// </summary>
        private decimal m_dcLowStrike;
        private decimal m_dcHighStrike;

        private double m_dVolatility = .20;

        public SpreadGraphs()
        {
            // This runs before the chained constructors assign Spread, so graphs built there use a
            // price step of 1.
            MinStrikeDistance = 1;

            m_graphDate1.Color = m_brushDate1;
            m_graphDate1.StrokeWidth = 3.0;

            m_graphDate2.Color = m_brushDate2;
            m_graphDate2.StrokeWidth = 3.0;
        }
        public SpreadGraphs(Spread spread): this()
        {
            Spread = spread;
        }
        public SpreadGraphs(Spread spread, Brush color): this(spread)
        {
            // The points were already built by the chained constructor, and only the stroke brush
            // changes here, so no rebuild is needed.
            m_brushRiskGraph = color;
            m_graphRisk.Color = m_brushRiskGraph;

        }

        public DateTime QuoteDate1
        {
            get { return m_date1; }
            set
            {
                m_date1 = value;
                CreateCalculatedGraph(m_graphDate1, m_date1);
            }
        }
        public DateTime QuoteDate2
        {
            get { return m_date2; }
            set 
            { 
                m_date2 = value; 
                CreateCalculatedGraph(m_graphDate2, m_date2);
            }
        }

        public Spread Spread
        {
            get { return m_spread; }
            set
            {
                m_spread = value;
                m_dcLowStrike = 0;
                m_dcHighStrike = 0;

                // Zero serves as the unset marker, so a strike of exactly zero never counts, and
                // legs whose security is not an Option are skipped. For example, strikes 55, 50
                // and 60 give low 50 and high 60.
                foreach (Leg leg in m_spread.LegsDeprecated)
                {
                    Option option = leg.Security as Option;

                    if (option != null)
                    {
                        if (m_dcLowStrike == 0)
                        {
                            m_dcLowStrike = option.StrikePrice;
                        }
                        else if (m_dcLowStrike > option.StrikePrice)
                        {
                            m_dcLowStrike = option.StrikePrice;
                        }

                        if (m_dcHighStrike == 0)
                        {
                            m_dcHighStrike = option.StrikePrice;
                        }
                        else if (m_dcHighStrike < option.StrikePrice)
                        {
                            m_dcHighStrike = option.StrikePrice;
                        }
                    }
                }

                // The strikes must be found first, because both date curves take their price range
                // from them.
                CreateRiskGraph();
                CreateCalculatedGraph(m_graphDate1, QuoteDate1);
                CreateCalculatedGraph(m_graphDate2, QuoteDate2);
            }
        }

        public Graph RiskGraph
        {
            get { return m_graphRisk; }
        }
        public Graph DateGraph1
        {
            get { return m_graphDate1; }
        }
        public Graph DateGraph2
        {
            get { return m_graphDate2; }
        }

        public decimal MinStrikeDistance { get; set; }
        public double Volatility
        {
            get 
            {
                return m_dVolatility; 
            }
            set 
            { 
                // Zero is replaced by the 20% default. Only the date curves are rebuilt, so the
                // risk graph keeps the volatility it was last built with until Spread is assigned
                // again.
                m_dVolatility = (value == 0) ? .20 : value;
                CreateCalculatedGraph(m_graphDate1, m_date1);
                CreateCalculatedGraph(m_graphDate2, m_date2);
            }
        }

        private void CreateRiskGraph()
        {
            // Only the keys are used, and because the dictionary is sorted they arrive in
            // ascending price order.
            SortedDictionary<decimal, int> fixedPricePoints = m_spread.GenerateGraph();

            List<Point> pointList = new List<Point>();

            for (int i = 0; i < fixedPricePoints.Keys.Count; i++)
            {
                decimal point = fixedPricePoints.Keys.ElementAt(i);

                decimal result = m_spread.ProfitAtPrice(point, Volatility);
                Point addPoint = new Point((double)point, (double)result);
                pointList.Add(addPoint);
            }
            // With more than one point, margin points 10 steps beyond the extreme strikes are
            // added. For example, low 50, high 60 and step 1 give 40 and 70. The low margin goes
            // in at index 1, after the first generated point, and the high margin is appended
            // last.
            if (pointList.Count > 1)
            {
                //add points beyond the lowest and highest strikes to accomodate for discrepincies in the price distance and graph distance
                pointList.Insert(1, new Point((double)(m_dcLowStrike - (MinStrikeDistance * 10)),
                    ((double)m_spread.ProfitAtPrice(m_dcLowStrike - (MinStrikeDistance * 10), Volatility))));
                pointList.Add(new Point((double)(m_dcHighStrike + (MinStrikeDistance * 10)),
                    ((double)m_spread.ProfitAtPrice(m_dcHighStrike + (MinStrikeDistance * 10), Volatility))));

                if (m_spread.IsMultiMonth)
                {
                    // For multi-month spreads, 100 points spaced a tenth of a step apart are
                    // inserted after each point from index 1 onward. With step 1, a point at 50 is
                    // followed by 50.1 through 60.0.
                    decimal increment = MinStrikeDistance / 10;

                    for (int i = 1; i < pointList.Count; i++)
                    {
                        decimal graphPoint = (decimal)pointList[i].X;

                        decimal priceX = graphPoint + increment;
                        for (int j = 0; j < 100; j++)
                        {
                            decimal priceY = m_spread.ProfitAtPrice(priceX, Volatility);
                            Point addPoint = new Point((double)priceX, (double)priceY);
                            pointList.Insert(i + 1, addPoint);

                            priceX += increment;
                            // Advancing i over each inserted point means the outer loop's own
                            // increment lands on the next original point, even though pointList
                            // keeps growing.
                            i++;
                        }
                    }
                }
            }

            m_graphRisk.Points = pointList;
        }

        private void CreateCalculatedGraph(BezierGraph graph, DateTime dtDynamicDate)
        {
            List<decimal> fixedPricePoints = new List<decimal>();
            SortedDictionary<decimal, double> pointDictionary = new SortedDictionary<decimal, double>();
            double dVolatility = Volatility;

            // The curve spans from 30% below the low strike to 30% above the high strike. With low
            // 50, high 60 and step 1, that gives prices 35 through 78, which is 44 points.
            decimal lowStrike = m_dcLowStrike - (m_dcLowStrike * (decimal).3);
            if (lowStrike < 0)
            {
                lowStrike = MinStrikeDistance;
            }

            // MinStrikeDistance must be positive for this loop to end. Prices rise strictly, so
            // Add never meets a duplicate key.
            for (decimal price = lowStrike; price <= (m_dcHighStrike + (m_dcHighStrike * (decimal).3)); price += MinStrikeDistance)
            {
                fixedPricePoints.Add(price);
                pointDictionary.Add(price, 0);
            }

            foreach (Leg leg in m_spread.LegsDeprecated)
            {
                Option option = leg.Security as Option;

                if (option != null)
                {
                    // Once any option leg has expired on or before the quote date, the whole curve
                    // is emptied and the remaining legs are not processed.
                    if (option.Expiration.Date <= dtDynamicDate.Date)
                    {
                        pointDictionary.Clear();
                        break;
                    }

                    foreach (decimal price in fixedPricePoints)
                    {
                        double dUnderlyingPrice = (double)price;
                        double dStrikePrice = (double)option.StrikePrice;

                        // The time to expiry is measured from the quote date, not from today,
                        // which is what separates the two curves.
                        double expiration = OptionPricingModel.CalculateYearsToExpiration(dtDynamicDate, option.Expiration);

                        double riskFreeRate = OptionCalculator.RiskFreeRateOfReturn;

                        double yeild = 0;

                        if (option.Underlying is Equity)
                        {
                            yeild = OptionPricingModel.CalculateAnnualYield(dUnderlyingPrice, (double)((Equity)option.Underlying).DividendRate); 
                        }

                        double costToCarry = OptionPricingModel.CalculateCostToCarry(option.Underlying.SecurityType, OptionCalculator.RiskFreeRateOfReturn, yeild);

                        double result = 0;

                        OptionPricingModel calculator = OptionFormulas.OptionCalculator.CurrentCalculator;

                        result = calculator.CalculatePrice(option.OptionType, dUnderlyingPrice, dStrikePrice, expiration,
                            riskFreeRate, costToCarry, dVolatility);
                        // A bought leg profits by the theoretical value minus what was paid, and a
                        // sold leg profits by the premium received minus the value.
                        if (leg.Direction == Direction.Buy)
                        {
                            result -= (double)leg.EntryPrice;
                        }
                        else
                        {
                            result = (double)leg.EntryPrice - result;
                        }
                        // The per-unit profit is scaled by leg quantity times the contract
                        // multiplier, so each leg adds its value in currency terms.
                        result = result * (double)(leg.QuantityDeprecated * option.PricingInfo.PriceMultiplier);

                        // A NaN from the model is dropped, and that price keeps the sum from the
                        // other legs.
                        if (!double.IsNaN(result))
                        {
                            pointDictionary[price] += result;
                        }
                    }
                }
                else if(leg.Security.SecurityType == SecurityType.Future)
                {
                    // Futures legs have no pricing-model value, so they add the leg's own profit
                    // at each grid price.
                    foreach (decimal price in fixedPricePoints)
                    {
                        pointDictionary[price] += (double)leg.ProfitAtPrice(price);
                    }
                }
            }

            //feed the points to the bezier graph
            List<Point> pointList = new List<Point>();
            // The sorted dictionary yields the points in ascending price order, which gives the
            // curve increasing X values.
            foreach (KeyValuePair<decimal, double> pair in pointDictionary)
            {
                pointList.Add(new Point((double)pair.Key, pair.Value));
            }

            graph.Points = pointList;
        }

    }
}
