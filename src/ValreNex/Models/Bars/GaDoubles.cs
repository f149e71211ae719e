using System.Collections.Generic;

namespace ValreNex.Models.Bars
{
    /// <summary>
    /// A growing list of values an indicator adds to.
    /// </summary>
    public class GaDoubles : List<double>
    {
    }
}
