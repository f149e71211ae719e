using System;
using System.Globalization;
using ValreNex.OptionNavigator.Models.MarketClasses.OptionFormulas;
using ValreNex.OptionNavigator.Models.MarketInterfaces;
using ValreNex.Utility.InstrumentLib.Options;

namespace ValreNex.OptionNavigator.Models.MarketClasses
{
    /// <summary>
    /// An option on an underlying security, with its theoretical price and greeks.
    /// </summary>
    [Serializable]
    public class Option : Security, IExpirableSecurity
    {
        private Security m_underlying;

        public Option()
        {
            SecurityType = SecurityType.Option;
            PricingInfo = new OptionPricingInfo { PriceMultiplier = 100 };
            Deliverables = new OptionDeliverables();
        }

        /// <summary>
        /// An option on the given underlying; its type, strike and expiration are set afterwards.
        /// </summary>
        public Option(Security underlying)
            : this()
        {
            Underlying = underlying;
            RootName = underlying.Symbol;
        }

        public Option(OptionType optionType, decimal strike, Security underlying, DateTime expiration)
            : this(underlying)
        {
            OptionType = optionType;
            StrikePrice = strike;
            Expiration = expiration;
            Symbol = DeriveSymbol(underlying.SecurityType, RootName, expiration, optionType, strike);
        }

        public Option(string symbol, decimal strike, DateTime expiration, OptionType optionType, OptionDeliverables deliverables, OptionStyles style)
            : this()
        {
            Symbol = symbol;
            StrikePrice = strike;
            Expiration = expiration;
            OptionType = optionType;
            Deliverables = deliverables;
            OptionStyle = style;
            if (deliverables.Underlying != null)
            {
                RootName = deliverables.Underlying.Symbol;
            }
        }

        public OptionType OptionType { get; set; }
        public decimal StrikePrice { get; set; }
        public DateTime Expiration { get; set; }
        public string RootName { get; set; }
        public OptionStyles OptionStyle { get; set; }
        public OptionDeliverables Deliverables { get; set; }

        /// <summary>
        /// The underlying security: the one set, else the first deliverable.
        /// </summary>
        public Security Underlying
        {
            get { return m_underlying ?? Deliverables.Underlying; }
            set { m_underlying = value; }
        }

        public int UnderlyingCount
        {
            get { return Deliverables.UnderlyingCount > 0 ? Deliverables.UnderlyingCount : 100; }
        }

        public OptionPricingInfo OptionPricingInfo
        {
            get { return PricingInfo as OptionPricingInfo; }
        }

        /// <summary>
        /// The symbol without the option part: the root.
        /// </summary>
        public string BaseName
        {
            get { return RootName; }
        }

        /// <summary>
        /// The best market price of the option: the middle of bid and ask, else the last, else the theoretical price.
        /// </summary>
        public decimal BestOptionPrice
        {
            get { return BestPrice > 0 ? BestPrice : TheoreticalPrice; }
        }

        public double ImpliedVolatility { get; set; }
        public decimal TheoreticalPrice { get; set; }
        public double Delta { get; set; }
        public double Gamma { get; set; }
        public double Theta { get; set; }
        public double Vega { get; set; }
        public double Rho { get; set; }

        public double CustomIV { get; set; }
        public decimal CustomTheoreticalPrice { get; set; }
        public double CustomDelta { get; set; }
        public double CustomGamma { get; set; }
        public double CustomTheta { get; set; }
        public double CustomVega { get; set; }

        /// <summary>
        /// Prices the option and its greeks as of today.
        /// </summary>
        public void CalculateDerivatives(OptionPricingModel model)
        {
            CalculateDerivatives(model, DateTime.Today);
        }

        /// <summary>
        /// Prices the option and its greeks as of a date: the implied volatility comes from the
        /// market price where there is one, else the underlying's 20-day historic volatility.
        /// </summary>
        public void CalculateDerivatives(OptionPricingModel model, DateTime date)
        {
            Security underlying = Underlying;
            if (underlying == null || underlying.BestPrice <= 0)
            {
                return;
            }
            double s = (double)underlying.BestPrice;
            Equity equity = underlying as Equity;
            double dividend = equity != null ? (double)equity.DividendRate : 0;
            double r = OptionCalculator.RiskFreeRateOfReturn;
            double t = OptionPricingModel.CalculateYearsToExpiration(date, Expiration);
            double b = CostToCarry(s, dividend, r);
            if (BestPrice > 0 && t > 0)
            {
                ImpliedVolatility = model.CalculateImpliedVolatility(OptionType, s, (double)StrikePrice, t, r, b, (double)BestPrice);
            }
            if (ImpliedVolatility <= 0 && underlying.HistoricVolatility.ContainsKey(20))
            {
                ImpliedVolatility = underlying.HistoricVolatility[20];
            }
            double[] values = Price(model, s, t, r, b, ImpliedVolatility);
            TheoreticalPrice = (decimal)values[0];
            Delta = values[1];
            Gamma = values[2];
            Theta = values[3];
            Vega = values[4];
            Rho = model.CalculateRho(underlying.SecurityType, OptionType, s, (double)StrikePrice, t, r, b, ImpliedVolatility);
        }

        /// <summary>
        /// Prices the option with the user's own underlying price, dividend, volatility and rate,
        /// into the custom values; a negative input (-1) takes the live value.
        /// </summary>
        public void CalculateCustomDerivatives(OptionPricingModel model, DateTime date, double underlyingPrice, double dividend, double volatility, double riskFreeRate)
        {
            if (Underlying == null)
            {
                return;
            }
            Equity equity = Underlying as Equity;
            underlyingPrice = underlyingPrice < 0 ? (double)Underlying.BestPrice : underlyingPrice;
            dividend = dividend < 0 ? (equity != null ? (double)equity.DividendRate : 0) : dividend;
            volatility = volatility < 0 ? ImpliedVolatility : volatility;
            riskFreeRate = riskFreeRate < 0 ? OptionCalculator.RiskFreeRateOfReturn : riskFreeRate;
            double t = OptionPricingModel.CalculateYearsToExpiration(date, Expiration);
            double[] values = Price(model, underlyingPrice, t, riskFreeRate, CostToCarry(underlyingPrice, dividend, riskFreeRate), volatility);
            CustomIV = volatility;
            CustomTheoreticalPrice = (decimal)values[0];
            CustomDelta = values[1];
            CustomGamma = values[2];
            CustomTheta = values[3];
            CustomVega = values[4];
        }

        private double CostToCarry(double underlyingPrice, double dividend, double riskFreeRate)
        {
            double yield = Underlying is Equity ? OptionPricingModel.CalculateAnnualYield(underlyingPrice, dividend) : 0;
            return OptionPricingModel.CalculateCostToCarry(Underlying.SecurityType, riskFreeRate, yield);
        }

        private double[] Price(OptionPricingModel model, double s, double t, double r, double b, double v)
        {
            double x = (double)StrikePrice;
            return new[]
            {
                model.CalculatePrice(OptionType, s, x, t, r, b, v),
                model.CalculateDelta(OptionType, s, x, t, r, b, v),
                model.CalculateGamma(OptionType, s, x, t, r, b, v),
                model.CalculateTheta(OptionType, s, x, t, r, b, v),
                model.CalculateVega(OptionType, s, x, t, r, b, v)
            };
        }

        /// <summary>
        /// The option's symbol from its parts, in the OCC form: the root padded to six, the
        /// expiration as yyMMdd, C or P, and the strike in thousandths on eight digits
        /// ("AAPL  240119C00150000").
        /// </summary>
        public static string DeriveSymbol(SecurityType underlyingType, string root, DateTime expiration, OptionType optionType, decimal strike)
        {
            return string.Format(CultureInfo.InvariantCulture, "{0,-6}{1:yyMMdd}{2}{3:00000000}",
                root, expiration, optionType == OptionType.Call ? 'C' : 'P', decimal.Round(strike * 1000));
        }

        /// <summary>
        /// The standard monthly expiration: the third Friday of the month, or the Saturday after it.
        /// </summary>
        public static bool IsMonthly(DateTime expiration, SecurityType underlyingType)
        {
            DateTime thirdFriday = new DateTime(expiration.Year, expiration.Month, ValreNex.Journal.TradingDays.ThirdFriday(expiration.Year, expiration.Month));
            return expiration.Date == thirdFriday || expiration.Date == thirdFriday.AddDays(1);
        }

        /// <summary>
        /// A quarterly expiration: the last trading day of March, June, September or December that is not a monthly one.
        /// </summary>
        public static bool IsQuarterly(DateTime expiration, SecurityType underlyingType)
        {
            if (expiration.Month % 3 != 0 || IsMonthly(expiration, underlyingType))
            {
                return false;
            }
            DateTime last = new DateTime(expiration.Year, expiration.Month, DateTime.DaysInMonth(expiration.Year, expiration.Month));
            while (!ValreNex.Journal.TradingDays.IsTradingDay(last))
            {
                last = last.AddDays(-1);
            }
            return expiration.Date == last;
        }

        /// <summary>
        /// A weekly expiration: any other Friday.
        /// </summary>
        public static bool IsWeekly(DateTime expiration, SecurityType underlyingType)
        {
            return expiration.DayOfWeek == DayOfWeek.Friday && !IsMonthly(expiration, underlyingType) && !IsQuarterly(expiration, underlyingType);
        }

        /// <summary>
        /// Mini options (ten shares) have their root marked with a trailing 7.
        /// </summary>
        public static bool IsMini(string rootName, SecurityType underlyingType)
        {
            return underlyingType != SecurityType.Future && !string.IsNullOrEmpty(rootName) && rootName.EndsWith("7", StringComparison.Ordinal);
        }
    }
}
