namespace ValreNex.OptionNavigator.Models.DataProvider
{
    /// <summary>
    /// Gives out the program's own ids of the orders it sends.
    /// </summary>
    public interface IGenesisIdGenerator
    {
        string NextGenesisId();
    }
}
