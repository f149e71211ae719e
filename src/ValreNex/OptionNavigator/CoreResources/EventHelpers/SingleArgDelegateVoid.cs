namespace ValreNex.OptionNavigator.CoreResources.EventHelpers
{
    /// <summary>
    /// A method that takes one argument and returns nothing (for Dispatcher calls and callbacks).
    /// </summary>
    public delegate void SingleArgDelegateVoid<T>(T argument);
}
