using System.Collections.Generic;
using System.Globalization;
using ValreNex.OptionNavigator.Models.MarketInterfaces;

namespace ValreNex.OptionNavigator.Models.MarketClasses
{
    /// <summary>
    /// Builds the strategies from their options, a contract a leg (two for a ratio's short side),
    /// a stock leg after the option legs. Buy gives the strategy's usual long form; Sell turns every leg over. A group id above 0 is
    /// written on the legs' orders.
    /// </summary>
    public static class SpreadFactory
    {
        public static Spread CreateSingle(Direction direction, Option option, int groupId = 0)
        {
            return Create(SpreadType.Single, direction, groupId, Leg(option, Direction.Buy, 1));
        }

        /// <summary>
        /// Buys the first option and sells the second.
        /// </summary>
        public static Spread CreateVertical(Direction direction, Option first, Option second, int groupId = 0)
        {
            return Create(SpreadType.Vertical, direction, groupId, Leg(first, Direction.Buy, 1), Leg(second, Direction.Sell, 1));
        }

        public static Spread CreateStraddle(Direction direction, Option call, Option put, int groupId = 0)
        {
            return Create(SpreadType.Straddle, direction, groupId, Leg(call, Direction.Buy, 1), Leg(put, Direction.Buy, 1));
        }

        public static Spread CreateStrangle(Direction direction, Option put, Option call, int groupId = 0)
        {
            return Create(SpreadType.Strangle, direction, groupId, Leg(put, Direction.Buy, 1), Leg(call, Direction.Buy, 1));
        }

        /// <summary>
        /// Sells the near option and buys the far one.
        /// </summary>
        public static Spread CreateCalendar(Direction direction, Option near, Option far, int groupId = 0)
        {
            return Create(SpreadType.Calendar, direction, groupId, Leg(near, Direction.Sell, 1), Leg(far, Direction.Buy, 1));
        }

        /// <summary>
        /// Buys the wings and sells the body (the second and third options, usually the same).
        /// </summary>
        public static Spread CreateButterfly(Direction direction, Option low, Option body1, Option body2, Option high, int groupId = 0)
        {
            return Create(SpreadType.Butterfly, direction, groupId, Leg(low, Direction.Buy, 1), Leg(body1, Direction.Sell, 1), Leg(body2, Direction.Sell, 1), Leg(high, Direction.Buy, 1));
        }

        public static Spread CreateCondor(Direction direction, Option first, Option second, Option third, Option fourth, int groupId = 0)
        {
            return Create(SpreadType.Condor, direction, groupId, Leg(first, Direction.Buy, 1), Leg(second, Direction.Sell, 1), Leg(third, Direction.Sell, 1), Leg(fourth, Direction.Buy, 1));
        }

        /// <summary>
        /// Buys the outer put and call and sells the inner ones at the body.
        /// </summary>
        public static Spread CreateIronButterfly(Direction direction, Option lowPut, Option bodyPut, Option bodyCall, Option highCall, int groupId = 0)
        {
            return Create(SpreadType.IronButterfly, direction, groupId, Leg(lowPut, Direction.Buy, 1), Leg(bodyPut, Direction.Sell, 1), Leg(bodyCall, Direction.Sell, 1), Leg(highCall, Direction.Buy, 1));
        }

        public static Spread CreateIronCondor(Direction direction, Option lowPut, Option highPut, Option lowCall, Option highCall, int groupId = 0)
        {
            return Create(SpreadType.IronCondor, direction, groupId, Leg(lowPut, Direction.Buy, 1), Leg(highPut, Direction.Sell, 1), Leg(lowCall, Direction.Sell, 1), Leg(highCall, Direction.Buy, 1));
        }

        /// <summary>
        /// Buys one of the lower call and sells two of the higher.
        /// </summary>
        public static Spread CreateRatioCall(Option lower, Option higher, Direction direction, int groupId = 0)
        {
            return Create(SpreadType.Ratio, direction, groupId, Leg(lower, Direction.Buy, 1), Leg(higher, Direction.Sell, 2));
        }

        /// <summary>
        /// Buys one of the higher put and sells two of the lower.
        /// </summary>
        public static Spread CreateRatioPut(Option lower, Option higher, Direction direction, int groupId = 0)
        {
            return Create(SpreadType.Ratio, direction, groupId, Leg(lower, Direction.Sell, 2), Leg(higher, Direction.Buy, 1));
        }

        /// <summary>
        /// Buys the call's shares of the underlying and sells the call.
        /// </summary>
        public static Spread CreateCoveredCall(Security underlying, Option call, int groupId = 0)
        {
            return Create(SpreadType.CoveredCall, Direction.Buy, groupId, Leg(call, Direction.Sell, 1), Leg(underlying, Direction.Buy, call.UnderlyingCount));
        }

        /// <summary>
        /// Sells the put's shares of the underlying and sells the put.
        /// </summary>
        public static Spread CreateCoveredPut(Security underlying, Option put, int groupId = 0)
        {
            return Create(SpreadType.CoveredPut, Direction.Buy, groupId, Leg(put, Direction.Sell, 1), Leg(underlying, Direction.Sell, put.UnderlyingCount));
        }

        /// <summary>
        /// Buys the shares and the put and sells the call.
        /// </summary>
        public static Spread CreateCollar(Security underlying, int shares, Option put, Option call, int groupId = 0)
        {
            return Create(SpreadType.Collar, Direction.Buy, groupId, Leg(put, Direction.Buy, 1), Leg(call, Direction.Sell, 1), Leg(underlying, Direction.Buy, shares));
        }

        private static Leg Leg(Security security, Direction direction, int quantity)
        {
            return new Leg(security, new Order { Direction = direction, Quantity = quantity });
        }

        private static Spread Create(SpreadType spreadType, Direction direction, int groupId, params Leg[] legs)
        {
            foreach (Leg leg in legs)
            {
                if (direction == Direction.Sell)
                {
                    leg.Direction = leg.Direction == Direction.Buy ? Direction.Sell : Direction.Buy;
                }
                if (groupId > 0)
                {
                    leg.Order.GenesisID = groupId.ToString(CultureInfo.InvariantCulture);
                }
            }
            Spread spread = new Spread(spreadType, direction, new List<Leg>(legs), string.Empty);
            spread.Name = Spread.GenerateName(spread);
            return spread;
        }
    }
}
