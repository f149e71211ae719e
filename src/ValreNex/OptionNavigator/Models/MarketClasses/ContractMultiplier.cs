using System;

namespace ValreNex.OptionNavigator.Models.MarketClasses
{
    /// <summary>
    /// A contract's multiplier, a type that the Options Server's contract knows.
    /// </summary>
    [Serializable]
    public class ContractMultiplier
    {
    }
}
