using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ValreNex.OptionNavigator.Models.MarketClasses.OptionFormulas;
using ValreNex.OptionNavigator.Models.MarketClasses.Options;
using ValreNex.OptionNavigator.Models.MarketInterfaces;
using ValreNex.OptionNavigator.Models.MathLib;

namespace ValreNex.OptionNavigator.Models.MarketClasses
{
    /// <summary>
    /// A strategy of several legs (the older model, beside SpreadNew). Quotes and greeks are a
    /// spread unit's, in a share's terms: each leg counts its quantity over the legs' common
    /// divisor, a stock leg in round lots of the options' shares. Profits and costs are in dollars.
    /// </summary>
    [Serializable]
    public class Spread : MarketBase
    {
        private readonly List<Leg> m_legs;

        public Spread()
        {
            m_legs = new List<Leg>();
            Name = string.Empty;
            SpreadType = SpreadType.Custom;
        }

        public Spread(SpreadType spreadType, Direction direction, List<Leg> legs, string name)
        {
            SpreadType = spreadType;
            Direction = direction;
            m_legs = legs;
            Name = name;
        }

        /// <summary>
        /// A copy with copies of the legs.
        /// </summary>
        public Spread(Spread spread)
            : this(spread.SpreadType, spread.Direction, spread.m_legs.Select(leg => new Leg(leg)).ToList(), spread.Name)
        {
        }

        /// <summary>
        /// The old form of a new spread: its legs.
        /// </summary>
        public Spread(SpreadNew spread)
            : this(SpreadType.Custom, Direction.Buy, spread.Legs, spread.Name)
        {
        }

        public SpreadType SpreadType { get; set; }
        public Direction Direction { get; set; }

        [Obsolete("Use the SpreadNew model")]
        public List<Leg> LegsDeprecated
        {
            get { return m_legs; }
        }

        /// <summary>
        /// The number of option legs (a stock leg stands after them and is not counted).
        /// </summary>
        public int LegCount
        {
            get { return m_legs.Count(leg => leg.Security is Option); }
        }

        public Leg GetLeg(int index)
        {
            return m_legs[index];
        }

        /// <summary>
        /// The option of an option leg, by its index among the option legs.
        /// </summary>
        public Option GetLegOption(int index)
        {
            return m_legs.Select(leg => leg.Security).OfType<Option>().ElementAt(index);
        }

        /// <summary>
        /// The underlying of the first option leg, else the first leg's security.
        /// </summary>
        public Security Underlying
        {
            get
            {
                Leg optionLeg = m_legs.FirstOrDefault(leg => leg.Security is Option);
                if (optionLeg != null)
                {
                    return ((Option)optionLeg.Security).Underlying;
                }
                return m_legs.Count > 0 ? m_legs[0].Security : null;
            }
        }

        public string Symbol
        {
            get { return Underlying != null ? Underlying.Symbol : string.Empty; }
        }

        public OrderStatus OrderStatus
        {
            get { return m_legs.Count > 0 ? m_legs[0].Order.Status : OrderStatus.Unknown; }
        }

        public bool IsMultiMonth
        {
            get { return m_legs.Select(leg => leg.Security).OfType<Option>().Select(option => option.Expiration.Date).Distinct().Count() > 1; }
        }

        public decimal Bid
        {
            get { return Sum(leg => leg.Direction == Direction.Buy ? leg.Security.Bid : leg.Security.Ask); }
        }

        public decimal Ask
        {
            get { return Sum(leg => leg.Direction == Direction.Buy ? leg.Security.Ask : leg.Security.Bid); }
        }

        public decimal Last
        {
            get { return Sum(leg => leg.Security.Last); }
        }

        public decimal TheoreticalPrice
        {
            get { return Sum(leg => leg.Security is Option ? ((Option)leg.Security).TheoreticalPrice : leg.Security.BestPrice); }
        }

        public decimal CustomTheoreticalPrice
        {
            get { return Sum(leg => leg.Security is Option ? ((Option)leg.Security).CustomTheoreticalPrice : leg.Security.BestPrice); }
        }

        public double Delta
        {
            get { return SumGreek(option => option.Delta, 1); }
        }

        public double Gamma
        {
            get { return SumGreek(option => option.Gamma, 0); }
        }

        public double Theta
        {
            get { return SumGreek(option => option.Theta, 0); }
        }

        public double Vega
        {
            get { return SumGreek(option => option.Vega, 0); }
        }

        public double CustomDelta
        {
            get { return SumGreek(option => option.CustomDelta, 1); }
        }

        public double CustomGamma
        {
            get { return SumGreek(option => option.CustomGamma, 0); }
        }

        public double CustomTheta
        {
            get { return SumGreek(option => option.CustomTheta, 0); }
        }

        public double CustomVega
        {
            get { return SumGreek(option => option.CustomVega, 0); }
        }

        /// <summary>
        /// The mean implied volatility of the option legs.
        /// </summary>
        public double ImpliedVolatility
        {
            get { return MeanOfOptions(option => option.ImpliedVolatility); }
        }

        public double CustomIV
        {
            get { return MeanOfOptions(option => option.CustomIV); }
        }

        /// <summary>
        /// The thinnest leg's volume.
        /// </summary>
        public decimal Volume
        {
            get { return m_legs.Count > 0 ? m_legs.Min(leg => leg.Security.Volume) : 0; }
        }

        public decimal OpenInterest
        {
            get { return m_legs.Count > 0 ? m_legs.Min(leg => leg.Security.OpenInterest) : 0; }
        }

        /// <summary>
        /// The spread's position delta in shares, or double.MaxValue when a leg is not priced.
        /// </summary>
        public double DeltaTotal
        {
            get { return m_legs.Any(leg => leg.Security is Option && double.IsNaN(((Option)leg.Security).Delta)) ? double.MaxValue : m_legs.Sum(leg => leg.Delta); }
        }

        public decimal Cost
        {
            get { return m_legs.Sum(leg => leg.Cost); }
        }

        public decimal CurrentValue
        {
            get { return m_legs.Sum(leg => leg.Sign * leg.Order.Quantity * leg.Security.BestPrice * leg.Security.PricingInfo.PriceMultiplier); }
        }

        public decimal OpenEquity
        {
            get { return m_legs.Where(leg => leg.OpenEquity != -1M).Sum(leg => leg.OpenEquity); }
        }

        public decimal IntrinsicValue()
        {
            return Sum(leg => leg.ValueAtExpiration(Underlying.BestPrice));
        }

        public decimal TimeValue()
        {
            return Sum(leg => leg.Security.BestPrice) - IntrinsicValue();
        }

        public bool GetOpenStatus(DateTime date)
        {
            return m_legs.Any(leg => leg.GetOpenStatus(date));
        }

        /// <summary>
        /// Prices the option legs again from their quotes.
        /// </summary>
        public void UpdatePrice()
        {
            foreach (Option option in m_legs.Select(leg => leg.Security).OfType<Option>())
            {
                option.CalculateDerivatives(OptionCalculator.CurrentCalculator);
            }
        }

        /// <summary>
        /// Orders the option legs by strike, a stock leg after them.
        /// </summary>
        public void SortByStrikes()
        {
            List<Leg> sorted = m_legs.OrderBy(leg => leg.Security is Option ? ((Option)leg.Security).StrikePrice : decimal.MaxValue).ToList();
            m_legs.Clear();
            m_legs.AddRange(sorted);
        }

        /// <summary>
        /// The strikes of the option legs, with how many legs stand at each.
        /// </summary>
        public SortedDictionary<decimal, int> GenerateGraph()
        {
            SortedDictionary<decimal, int> strikes = new SortedDictionary<decimal, int>();
            foreach (Option option in m_legs.Select(leg => leg.Security).OfType<Option>())
            {
                int count;
                strikes.TryGetValue(option.StrikePrice, out count);
                strikes[option.StrikePrice] = count + 1;
            }
            return strikes;
        }

        /// <summary>
        /// The profit at the first expiration with the underlying at a price.
        /// </summary>
        public decimal ProfitAtPrice(decimal price)
        {
            return ProfitAtPrice(price, 0);
        }

        /// <summary>
        /// The profit at the first expiration with the underlying at a price: legs that expire then
        /// are worth their intrinsic value, later ones their model value with the volatility given
        /// (their own implied volatility when it is 0).
        /// </summary>
        public decimal ProfitAtPrice(decimal price, double volatility)
        {
            List<Option> options = m_legs.Select(leg => leg.Security).OfType<Option>().ToList();
            DateTime first = options.Count > 0 ? options.Min(option => option.Expiration.Date) : DateTime.Today;
            decimal profit = 0;
            foreach (Leg leg in m_legs)
            {
                Option option = leg.Security as Option;
                if (option == null || option.Expiration.Date <= first)
                {
                    profit += leg.ProfitAtPrice(price);
                    continue;
                }
                double s = (double)price;
                double t = OptionPricingModel.CalculateYearsToExpiration(first, option.Expiration);
                double r = OptionCalculator.RiskFreeRateOfReturn;
                double b = OptionPricingModel.CalculateCostToCarry(option.Underlying.SecurityType, r, 0);
                double v = volatility > 0 ? volatility : option.ImpliedVolatility;
                decimal value = (decimal)OptionCalculator.CurrentCalculator.CalculatePrice(option.OptionType, s, (double)option.StrikePrice, t, r, b, v);
                profit += leg.Sign * leg.Order.Quantity * (value - leg.EntryPrice) * option.PricingInfo.PriceMultiplier;
            }
            return profit;
        }

        /// <summary>
        /// The chance that the spread ends with a profit at its first expiration, with the
        /// underlying on a lognormal walk at the legs' mean implied volatility.
        /// </summary>
        public double ProbabilityOfProfit(DateTime date)
        {
            List<Option> options = m_legs.Select(leg => leg.Security).OfType<Option>().ToList();
            if (options.Count == 0 || Underlying == null || Underlying.BestPrice <= 0 || ImpliedVolatility <= 0)
            {
                return 0;
            }
            int days = (int)(options.Min(option => option.Expiration.Date) - date.Date).TotalDays;
            double price = (double)Underlying.BestPrice;
            double probability = 0;
            double previous = 0;
            SortedDictionary<double, double> densities = NormalDistributions.ProbabilityAtPrices(price, 5, 2001, Math.Max(days, 1), ImpliedVolatility);
            foreach (KeyValuePair<double, double> point in densities)
            {
                if (previous > 0 && ProfitAtPrice((decimal)point.Key) > 0)
                {
                    probability += point.Value * (point.Key - previous);
                }
                previous = point.Key;
            }
            return probability;
        }

        /// <summary>
        /// A name from the underlying, the expirations, the strikes and the strategy, such as
        /// "XYZ Jan24 100/105 Vertical".
        /// </summary>
        public static string GenerateName(Spread spread)
        {
            List<Option> options = spread.m_legs.Select(leg => leg.Security).OfType<Option>().ToList();
            string expirations = string.Join("/", options.Select(option => option.Expiration.ToString("MMMyy", CultureInfo.InvariantCulture)).Distinct());
            string strikes = string.Join("/", options.Select(option => option.StrikePrice.ToString("0.##", CultureInfo.InvariantCulture)).Distinct());
            return string.Join(" ", new[] { spread.Symbol, expirations, strikes, spread.SpreadType.ToString() }.Where(part => part.Length > 0));
        }

        /// <summary>
        /// The spread as a new spread with one order whose items are the legs, their quantities
        /// over the common divisor and the order's quantity the divisor. The order's limit is the
        /// legs' net limit a unit.
        /// </summary>
        public static SpreadNew ConvertToSpreadNew(Spread spread)
        {
            int divisor = Math.Max(1, MathRoutines.GreatestCommonDivisor(spread.m_legs.Select(leg => leg.Order.Quantity).ToArray()));
            List<OrderItem> items = spread.m_legs.Select(leg => new OrderItem(leg.Order.Quantity / divisor, leg.Direction, leg.Security, string.Empty)).ToList();
            Order first = spread.m_legs.Count > 0 ? spread.m_legs[0].Order : new Order();
            decimal limit = spread.m_legs.Sum(leg => leg.Sign * (leg.Order.Quantity / divisor) * leg.Order.LimitPrice);
            OrderNew order = new OrderNew(items, string.Empty, Guid.NewGuid(), null, limit, first.StopPrice, first.OrderType, first.OrderDuration,
                null, first.BrokerOrderID, first.GenesisID, Guid.NewGuid(), spread.Name, first.Status, divisor, null, BuySell.None, 0);
            return new SpreadNew(order, true) { Name = spread.Name };
        }

        private decimal Sum(Func<Leg, decimal> price)
        {
            decimal total = 0;
            foreach (Leg leg in m_legs)
            {
                total += leg.Sign * UnitQuantity(leg) * price(leg);
            }
            return total;
        }

        private double SumGreek(Func<Option, double> greek, double stockValue)
        {
            double total = 0;
            foreach (Leg leg in m_legs)
            {
                Option option = leg.Security as Option;
                total += leg.Sign * (double)UnitQuantity(leg) * (option != null ? greek(option) : stockValue);
            }
            return total;
        }

        private double MeanOfOptions(Func<Option, double> value)
        {
            List<Option> options = m_legs.Select(leg => leg.Security).OfType<Option>().ToList();
            return options.Count > 0 ? options.Average(value) : 0;
        }

        /// <summary>
        /// A leg's quantity in a spread unit: over the legs' common divisor, a stock leg in the
        /// options' shares a contract.
        /// </summary>
        private decimal UnitQuantity(Leg leg)
        {
            Option firstOption = m_legs.Select(l => l.Security).OfType<Option>().FirstOrDefault();
            int shares = firstOption != null ? firstOption.UnderlyingCount : 1;
            int[] quantities = m_legs.Select(l => l.Security is Option ? l.Order.Quantity : l.Order.Quantity / shares).ToArray();
            int divisor = Math.Max(1, MathRoutines.GreatestCommonDivisor(quantities));
            decimal quantity = leg.Security is Option ? leg.Order.Quantity : (decimal)leg.Order.Quantity / shares;
            return quantity / divisor;
        }
    }
}
