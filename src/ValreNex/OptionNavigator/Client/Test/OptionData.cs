/*
 * Holds one option contract's parsed end-of-day prices; DataRetrieval.GetOptionChain fills every
 * field except IV, which stays zero.
 */
using System;

using ValreNex.OptionNavigator.Models.MarketClasses.OptionFormulas;
using ValreNex.OptionNavigator.Models.MarketInterfaces;

namespace ValreNex.OptionNavigator.Client.Test
{
    public class OptionData
    {
        public decimal Strike;
        public DateTime Expiration;
        public decimal Last;
        public decimal Bid;
        public decimal Ask;
        public decimal IV;
        public OptionType CallOrPut;
    }
}
