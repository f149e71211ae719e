namespace ValreNex.OptionNavigator.Models.MarketInterfaces
{
    /// <summary>
    /// The kind of a trading account, by its number in the configuration.
    /// </summary>
    public enum AccountType
    {
        Real,
        Retail
    }
}
