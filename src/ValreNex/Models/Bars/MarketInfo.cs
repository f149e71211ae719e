namespace ValreNex.Models.Bars
{
    /// <summary>
    /// What a set of bars is of.
    /// </summary>
    public class MarketInfo
    {
        public string Symbol { get; set; }
    }
}
