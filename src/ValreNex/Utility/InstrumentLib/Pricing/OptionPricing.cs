/*
 * Turns a call or put price into an implied volatility through the shared option calculator. The
 * day count is converted to years, and the cost of carry is chosen from the underlying style.
 * m_years starts at zero, so SetExpirationDays should run before any volatility is asked for. The
 * risk-free rate is read anew on each call.
 */
using ValreNex.OptionNavigator.Models.MarketClasses.OptionFormulas;
using ValreNex.OptionNavigator.Models.MarketInterfaces;
using ValreNex.Utility.InstrumentLib.Options;

namespace ValreNex.Utility.InstrumentLib.Pricing
{
    /// <summary>
    /// Implied volatilities of an options product's strikes for one expiration: an option on a
    /// future carries no cost (Black's model), an option on cash carries the risk-free rate.
    /// </summary>
    public class OptionPricing
    {
        private readonly OptionUnderlyingStyles m_underlyingStyle;
        private double m_years;

        public OptionPricing(OptionUnderlyingStyles underlyingStyle)
        {
            m_underlyingStyle = underlyingStyle;
        }

        public void SetExpirationDays(double days)
        {
            // A 365-day year is used, so 73 days gives 0.2 years.
            m_years = days / 365.0;
        }

        public double CallImpliedVolatility(double underlyingPrice, double strike, double optionPrice)
        {
            return ImpliedVolatility(OptionType.Call, underlyingPrice, strike, optionPrice);
        }

        public double PutImpliedVolatility(double underlyingPrice, double strike, double optionPrice)
        {
            return ImpliedVolatility(OptionType.Put, underlyingPrice, strike, optionPrice);
        }

        private double ImpliedVolatility(OptionType type, double underlyingPrice, double strike, double optionPrice)
        {
            double r = OptionCalculator.RiskFreeRateOfReturn;
            // The Future flag wins when both flags are set: Cash|Future gives b = 0, and Cash
            // alone gives b = r.
            double b = (m_underlyingStyle & OptionUnderlyingStyles.Future) != 0 ? 0 : r;
            return OptionCalculator.CurrentCalculator.CalculateImpliedVolatility(type, underlyingPrice, strike, m_years, r, b, optionPrice);
        }
    }
}
