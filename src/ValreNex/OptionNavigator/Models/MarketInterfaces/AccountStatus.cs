namespace ValreNex.OptionNavigator.Models.MarketInterfaces
{
    /// <summary>
    /// Whether an account may trade, by its number in the configuration.
    /// </summary>
    public enum AccountStatus
    {
        Active,
        CannotSell
    }
}
