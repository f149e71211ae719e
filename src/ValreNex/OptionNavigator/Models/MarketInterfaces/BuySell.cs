namespace ValreNex.OptionNavigator.Models.MarketInterfaces
{
    /// <summary>
    /// The side of a whole order.
    /// </summary>
    public enum BuySell
    {
        None,
        Buy,
        Sell
    }
}
