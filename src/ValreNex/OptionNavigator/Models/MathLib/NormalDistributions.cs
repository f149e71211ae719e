using System;
using System.Collections.Generic;

namespace ValreNex.OptionNavigator.Models.MathLib
{
    /// <summary>
    /// The lognormal distribution of a price after some days.
    /// </summary>
    public static class NormalDistributions
    {
        /// <summary>
        /// The probability density of the price after the days, at evenly spaced prices over the
        /// given number of standard deviations either side.
        /// </summary>
        public static SortedDictionary<double, double> ProbabilityAtPrices(double price, double stdDevs, int points, int days, double volatility)
        {
            SortedDictionary<double, double> result = new SortedDictionary<double, double>();
            double sigma = volatility * Math.Sqrt(days / 365.0);
            if (sigma <= 0 || points < 2)
            {
                return result;
            }
            double lower;
            double upper;
            MathRoutines.GetPriceRange(price, volatility, days, stdDevs, out lower, out upper);
            double step = (upper - lower) / (points - 1);
            for (int i = 0; i < points; i++)
            {
                double p = lower + step * i;
                double z = (Math.Log(p / price) + sigma * sigma / 2) / sigma;
                result[p] = Math.Exp(-z * z / 2) / (p * sigma * Math.Sqrt(2 * Math.PI));
            }
            return result;
        }
    }
}
