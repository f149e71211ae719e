namespace ValreNex.OptionNavigator.Models.MarketInterfaces
{
    /// <summary>
    /// The side of a leg or an order item.
    /// </summary>
    public enum Direction
    {
        Buy,
        Sell
    }
}
