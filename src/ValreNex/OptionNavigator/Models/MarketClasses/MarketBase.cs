using System;

namespace ValreNex.OptionNavigator.Models.MarketClasses
{
    /// <summary>
    /// The base of the market objects and their view models: every one has a display name.
    /// </summary>
    [Serializable]
    public abstract class MarketBase
    {
        public virtual string Name { get; set; }
    }
}
