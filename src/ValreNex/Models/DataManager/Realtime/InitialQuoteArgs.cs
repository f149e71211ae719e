using System.Collections.Generic;

namespace ValreNex.Models.DataManager.Realtime
{
    /// <summary>
    /// The first quote of a subscribed symbol (or of each leg of a spread symbol).
    /// </summary>
    public class InitialQuoteArgs
    {
        public Dictionary<string, PricesRT> Quote { get; set; }
    }
}
