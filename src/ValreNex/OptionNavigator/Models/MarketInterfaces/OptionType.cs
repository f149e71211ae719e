namespace ValreNex.OptionNavigator.Models.MarketInterfaces
{
    /// <summary>
    /// The kind of an option; the order follows the option-type combo boxes.
    /// </summary>
    public enum OptionType
    {
        Call,
        Put
    }
}
