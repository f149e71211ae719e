using System;
using System.Collections.Generic;
using ValreNex.Models.Bars;

namespace ValreNex.OptionNavigator.Models.DataProvider
{
    /// <summary>
    /// Price bars of the symbols asked for, or the error that stopped the request.
    /// </summary>
    public class GetHistoryArgs : EventArgs
    {
        public Exception Error { get; set; }
        public List<SymbolBars> BarsList { get; set; }
    }
}
