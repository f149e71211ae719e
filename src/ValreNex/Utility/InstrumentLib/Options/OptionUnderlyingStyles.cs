using System;

namespace ValreNex.Utility.InstrumentLib.Options
{
    /// <summary>
    /// What an option is exercised into: cash or a future.
    /// </summary>
    [Flags]
    public enum OptionUnderlyingStyles
    {
        Cash = 1,
        Future = 2
    }
}
