namespace ValreNex.OptionNavigator.Controllers.Outlook
{
    /// <summary>
    /// Which strategies to offer by their reward: capped, uncapped or both.
    /// </summary>
    public enum RewardCriteria
    {
        BothCapped,
        CappedOnly,
        UnCappedOnly
    }
}
