using System;
using ValreNex.OptionNavigator.Models.MarketInterfaces;

namespace ValreNex.OptionNavigator.Models.MarketClasses.OptionFormulas
{
    /// <summary>
    /// The generalized Black-Scholes model with a cost of carry b: b = r for a stock without
    /// dividends, r - q with a dividend yield q, 0 for a future. S is the underlying's price, X the
    /// strike, T the years to expiration, r the risk-free rate and v the volatility (fractions a
    /// year). Theta is per calendar day and vega and rho per point (1%) of volatility and rate.
    /// </summary>
    public class OptionPricingModel
    {
        public double CalculatePrice(OptionType type, double s, double x, double t, double r, double b, double v)
        {
            if (t <= 0 || v <= 0)
            {
                return Math.Max(type == OptionType.Call ? s - x : x - s, 0);
            }
            double d1 = D1(s, x, t, b, v);
            double d2 = d1 - v * Math.Sqrt(t);
            double carry = Math.Exp((b - r) * t);
            double discount = Math.Exp(-r * t);
            return type == OptionType.Call
                ? s * carry * CumulativeNormal(d1) - x * discount * CumulativeNormal(d2)
                : x * discount * CumulativeNormal(-d2) - s * carry * CumulativeNormal(-d1);
        }

        public double CalculateDelta(OptionType type, double s, double x, double t, double r, double b, double v)
        {
            if (t <= 0 || v <= 0)
            {
                bool inTheMoney = type == OptionType.Call ? s > x : s < x;
                return inTheMoney ? (type == OptionType.Call ? 1 : -1) : 0;
            }
            double carry = Math.Exp((b - r) * t);
            double nd1 = CumulativeNormal(D1(s, x, t, b, v));
            return type == OptionType.Call ? carry * nd1 : carry * (nd1 - 1);
        }

        public double CalculateGamma(OptionType type, double s, double x, double t, double r, double b, double v)
        {
            if (t <= 0 || v <= 0)
            {
                return 0;
            }
            return Math.Exp((b - r) * t) * NormalDensity(D1(s, x, t, b, v)) / (s * v * Math.Sqrt(t));
        }

        public double CalculateTheta(OptionType type, double s, double x, double t, double r, double b, double v)
        {
            if (t <= 0 || v <= 0)
            {
                return 0;
            }
            double d1 = D1(s, x, t, b, v);
            double d2 = d1 - v * Math.Sqrt(t);
            double carry = Math.Exp((b - r) * t);
            double decay = -s * carry * NormalDensity(d1) * v / (2 * Math.Sqrt(t));
            double theta = type == OptionType.Call
                ? decay - (b - r) * s * carry * CumulativeNormal(d1) - r * x * Math.Exp(-r * t) * CumulativeNormal(d2)
                : decay + (b - r) * s * carry * CumulativeNormal(-d1) + r * x * Math.Exp(-r * t) * CumulativeNormal(-d2);
            return theta / 365;
        }

        public double CalculateVega(OptionType type, double s, double x, double t, double r, double b, double v)
        {
            if (t <= 0 || v <= 0)
            {
                return 0;
            }
            return s * Math.Exp((b - r) * t) * NormalDensity(D1(s, x, t, b, v)) * Math.Sqrt(t) / 100;
        }

        /// <summary>
        /// Rho; an option on a future only loses the discounting of its price.
        /// </summary>
        public double CalculateRho(SecurityType underlyingType, OptionType type, double s, double x, double t, double r, double b, double v)
        {
            if (t <= 0 || v <= 0)
            {
                return 0;
            }
            if (underlyingType == SecurityType.Future)
            {
                return -t * CalculatePrice(type, s, x, t, r, b, v) / 100;
            }
            double d2 = D1(s, x, t, b, v) - v * Math.Sqrt(t);
            double rho = type == OptionType.Call
                ? t * x * Math.Exp(-r * t) * CumulativeNormal(d2)
                : -t * x * Math.Exp(-r * t) * CumulativeNormal(-d2);
            return rho / 100;
        }

        /// <summary>
        /// The volatility at which the model gives the price, found by bisection; 0 when the price
        /// is below the option's intrinsic value.
        /// </summary>
        public double CalculateImpliedVolatility(OptionType type, double s, double x, double t, double r, double b, double price)
        {
            double low = 0.0001;
            double high = 5.0;
            if (t <= 0 || price < CalculatePrice(type, s, x, t, r, b, low) || price > CalculatePrice(type, s, x, t, r, b, high))
            {
                return 0;
            }
            for (int i = 0; i < 100 && high - low > 1e-7; i++)
            {
                double mid = (low + high) / 2;
                if (CalculatePrice(type, s, x, t, r, b, mid) < price)
                {
                    low = mid;
                }
                else
                {
                    high = mid;
                }
            }
            return (low + high) / 2;
        }

        /// <summary>
        /// Years from a date to an expiration, on a 365-day year.
        /// </summary>
        public static double CalculateYearsToExpiration(DateTime from, DateTime expiration)
        {
            return (expiration - from).TotalDays / 365.0;
        }

        /// <summary>
        /// The dividend yield: an annual dividend over the price.
        /// </summary>
        public static double CalculateAnnualYield(double price, double annualDividend)
        {
            return price > 0 ? annualDividend / price : 0;
        }

        /// <summary>
        /// The cost of carry: r - q for a stock or an index, 0 for a future, r for anything else.
        /// </summary>
        public static double CalculateCostToCarry(SecurityType underlyingType, double riskFreeRate, double annualYield)
        {
            switch (underlyingType)
            {
                case SecurityType.Future:
                    return 0;
                case SecurityType.Equity:
                case SecurityType.StockIndex:
                    return riskFreeRate - annualYield;
                default:
                    return riskFreeRate;
            }
        }

        private static double D1(double s, double x, double t, double b, double v)
        {
            return (Math.Log(s / x) + (b + v * v / 2) * t) / (v * Math.Sqrt(t));
        }

        private static double NormalDensity(double z)
        {
            return Math.Exp(-z * z / 2) / Math.Sqrt(2 * Math.PI);
        }

        /// <summary>
        /// The standard normal distribution, to about 1e-7 (the complementary error function of
        /// Numerical Recipes), kept exactly symmetric: N(z) + N(-z) = 1.
        /// </summary>
        public static double CumulativeNormal(double z)
        {
            if (z > 0)
            {
                return 1 - CumulativeNormal(-z);
            }
            double a = -z / Math.Sqrt(2);
            double k = 1 / (1 + 0.5 * a);
            double erfc = k * Math.Exp(-a * a - 1.26551223 + k * (1.00002368 + k * (0.37409196 + k * (0.09678418 + k * (-0.18628806
                + k * (0.27886807 + k * (-1.13520398 + k * (1.48851587 + k * (-0.82215223 + k * 0.17087277)))))))));
            return erfc / 2;
        }
    }
}
