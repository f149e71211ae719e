namespace ValreNex.OptionNavigator.Models.MarketInterfaces
{
    /// <summary>
    /// The side of a leg as a leg's direction combo shows it.
    /// </summary>
    public enum DisplayDirection
    {
        Buy,
        Sell
    }
}
