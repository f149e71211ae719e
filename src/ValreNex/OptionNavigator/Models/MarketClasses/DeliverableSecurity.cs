using System;

namespace ValreNex.OptionNavigator.Models.MarketClasses
{
    /// <summary>
    /// One security delivered on exercise and how many units of it.
    /// </summary>
    [Serializable]
    public class DeliverableSecurity
    {
        public Security Security { get; set; }
        public int Quantity { get; set; }
    }
}
