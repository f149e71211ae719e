using System;

namespace ValreNex.OptionNavigator.Models.MathLib
{
    /// <summary>
    /// Monte Carlo price paths of a lognormal walk, a day a step: the band a price stays in with a
    /// probability (calendar days, 365 a year), and how often paths close beyond, or touch, a range
    /// (trading days, 252 a year).
    /// </summary>
    public class MonteCarloCalc
    {
        private const double TradingDaysPerYear = 252.0;

        /// <summary>
        /// Reports progress (the trial done and the trial count); returning false stops the run.
        /// </summary>
        public delegate bool ProgressCallback(long index, long count);

        private delegate Outputs CalculateDelegate(long trials, double price, double upside, double downside, long days, double volatility, ProgressCallback progress);

        private readonly CalculateDelegate m_calculate;

        public MonteCarloCalc()
        {
            m_calculate = Calculate;
        }

        /// <summary>
        /// Where the paths closed and what they touched, in trials.
        /// </summary>
        public class Outputs
        {
            public long Trials;
            public long CloseUp;
            public long CloseDown;
            public long EverUp;
            public long EverDown;
            public long EverBoth;
        }

        /// <summary>
        /// The bounds of a price band.
        /// </summary>
        public class RangeOutput
        {
            public double LowerBound;
            public double UpperBound;
        }

        /// <summary>
        /// The band the price ends in at the horizon with the probability asked for.
        /// </summary>
        public class RangeResult
        {
            public RangeOutput AtExpiration = new RangeOutput();
        }

        /// <summary>
        /// The band around the price that the price ends in after the days with the probability
        /// (a fraction), from the given number of trials; the bounds are kept within stdDevs
        /// standard deviations of the walk.
        /// </summary>
        public RangeResult CalculateRange(double probability, int trials, double price, int days, double volatility, int stdDevs)
        {
            Random random = new Random(1);
            double[] closes = new double[trials];
            for (int i = 0; i < trials; i++)
            {
                closes[i] = Walk(random, price, days, volatility / Math.Sqrt(365.0), double.MaxValue, 0, out bool up, out bool down);
            }
            Array.Sort(closes);
            double tail = (1 - probability) / 2;
            double lowerLimit;
            double upperLimit;
            MathRoutines.GetPriceRange(price, volatility, days, stdDevs, out lowerLimit, out upperLimit);
            RangeResult result = new RangeResult();
            result.AtExpiration.LowerBound = Math.Max(closes[(int)(tail * (trials - 1))], lowerLimit);
            result.AtExpiration.UpperBound = Math.Min(closes[(int)((1 - tail) * (trials - 1))], upperLimit);
            return result;
        }

        /// <summary>
        /// Starts the closing-beyond and touching count on another thread.
        /// </summary>
        public IAsyncResult BeginCalculate(long trials, double price, double upside, double downside, long days, double volatility, ProgressCallback progress, AsyncCallback completed)
        {
            return m_calculate.BeginInvoke(trials, price, upside, downside, days, volatility, progress, completed, null);
        }

        public Outputs EndCalculate(IAsyncResult result)
        {
            return m_calculate.EndInvoke(result);
        }

        /// <summary>
        /// Counts the paths that close above upside or below downside, and those that touch them on
        /// the way; a stopped run counts the trials done.
        /// </summary>
        public Outputs Calculate(long trials, double price, double upside, double downside, long days, double volatility, ProgressCallback progress)
        {
            Random random = new Random(Environment.TickCount);
            Outputs outputs = new Outputs();
            long report = Math.Max(1, trials / 100);
            for (long i = 0; i < trials; i++)
            {
                bool touchedUp;
                bool touchedDown;
                double close = Walk(random, price, (int)days, volatility / Math.Sqrt(TradingDaysPerYear), upside, downside, out touchedUp, out touchedDown);
                outputs.Trials++;
                if (close > upside)
                {
                    outputs.CloseUp++;
                }
                else if (close < downside)
                {
                    outputs.CloseDown++;
                }
                if (touchedUp)
                {
                    outputs.EverUp++;
                }
                if (touchedDown)
                {
                    outputs.EverDown++;
                }
                if (touchedUp && touchedDown)
                {
                    outputs.EverBoth++;
                }
                if (progress != null && (i + 1) % report == 0 && !progress(i, trials))
                {
                    break;
                }
            }
            return outputs;
        }

        private static double Walk(Random random, double price, int days, double step, double upside, double downside, out bool touchedUp, out bool touchedDown)
        {
            double drift = -step * step / 2;
            touchedUp = false;
            touchedDown = false;
            for (int day = 0; day < days; day++)
            {
                double u1 = 1.0 - random.NextDouble();
                double u2 = random.NextDouble();
                double z = Math.Sqrt(-2.0 * Math.Log(u1)) * Math.Cos(2.0 * Math.PI * u2);
                price *= Math.Exp(drift + step * z);
                touchedUp |= price >= upside;
                touchedDown |= price <= downside;
            }
            return price;
        }
    }
}
