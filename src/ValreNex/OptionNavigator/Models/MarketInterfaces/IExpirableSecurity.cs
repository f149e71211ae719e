using System;

namespace ValreNex.OptionNavigator.Models.MarketInterfaces
{
    /// <summary>
    /// A security that expires (an option, a future).
    /// </summary>
    public interface IExpirableSecurity
    {
        DateTime Expiration { get; }
    }
}
