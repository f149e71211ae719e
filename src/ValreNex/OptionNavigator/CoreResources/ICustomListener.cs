namespace ValreNex.OptionNavigator.CoreResources
{
    /// <summary>
    /// Marks a listener of the program's own (the debug window, the data service) whose level is set
    /// by Log.SetCustomLevel.
    /// </summary>
    public interface ICustomListener
    {
    }
}
