using System;

namespace ValreNex.OptionNavigator.Models.MathLib
{
    /// <summary>
    /// Small numeric helpers.
    /// </summary>
    public static class MathRoutines
    {
        /// <summary>
        /// The prices a number of standard deviations below and above a price, for a volatility
        /// (a fraction a year) over a number of calendar days, on a lognormal walk.
        /// </summary>
        public static void GetPriceRange(double price, double volatility, double days, double stdDevs, out double lower, out double upper)
        {
            double move = stdDevs * volatility * Math.Sqrt(days / 365.0);
            lower = price * Math.Exp(-move);
            upper = price * Math.Exp(move);
        }

        /// <summary>
        /// The greatest common divisor of the numbers (their signs ignored); 0 for none.
        /// </summary>
        public static int GreatestCommonDivisor(int[] numbers)
        {
            int gcd = 0;
            foreach (int number in numbers)
            {
                int a = Math.Abs(number);
                while (a != 0)
                {
                    int rest = gcd % a;
                    gcd = a;
                    a = rest;
                }
            }
            return gcd;
        }
    }
}
