namespace ValreNex.OptionNavigator.Controllers.Outlook
{
    /// <summary>
    /// The experience a strategy asks for; a level offers its own strategies and those below it.
    /// </summary>
    public enum StrategyLevel
    {
        Beginner,
        IntermeDiate,
        Advanced
    }
}
