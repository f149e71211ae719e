namespace ValreNex.OptionNavigator.Models.DataProvider
{
    /// <summary>
    /// The platform the program gets its data and trading through.
    /// </summary>
    public enum OptionsDataProvider
    {
        Trader,
        Fugue,
        TnFrance
    }
}
