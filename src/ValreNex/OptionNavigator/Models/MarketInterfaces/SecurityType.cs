namespace ValreNex.OptionNavigator.Models.MarketInterfaces
{
    /// <summary>
    /// The kind of a security.
    /// </summary>
    public enum SecurityType
    {
        Equity,
        Future,
        Option,
        StockIndex
    }
}
