using System;
using ValreNex.Models.SharedModels;

namespace ValreNex.Models.DataManager
{
    /// <summary>
    /// A real-time quote of a symbol; Initialized tells that a first quote has come.
    /// </summary>
    [Serializable]
    public class PricesRT : Prices
    {
        public PricesRT()
        {
        }

        public PricesRT(Prices prices)
            : base(prices)
        {
        }
    }
}
