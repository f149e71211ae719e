namespace ValreNex.OptionNavigator.Controllers.Outlook
{
    /// <summary>
    /// Which strategies to offer by their risk: capped, uncapped or both.
    /// </summary>
    public enum RiskCriteria
    {
        BothCapped,
        CappedOnly,
        UnCappedOnly
    }
}
