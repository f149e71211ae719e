using System;

namespace ValreNex.OptionNavigator.Models.MarketClasses
{
    /// <summary>
    /// An option's sensitivities, a type that the Options Server's contract knows.
    /// </summary>
    [Serializable]
    public class Greeks
    {
    }
}
