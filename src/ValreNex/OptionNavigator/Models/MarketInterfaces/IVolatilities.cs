using ValreNex.OptionNavigator.Models.MarketClasses;

namespace ValreNex.OptionNavigator.Models.MarketInterfaces
{
    /// <summary>
    /// A security that knows its latest implied and statistical volatilities.
    /// </summary>
    public interface IVolatilities
    {
        IVEntry ImpliedVol { get; set; }
        HVEntry StatisticalVol { get; set; }
    }
}
