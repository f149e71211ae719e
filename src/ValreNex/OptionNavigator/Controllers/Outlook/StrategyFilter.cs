namespace ValreNex.OptionNavigator.Controllers.Outlook
{
    /// <summary>
    /// The choices that narrow the strategy matrix.
    /// </summary>
    public class StrategyFilter
    {
        public ReturnCriteria ReturnFilter { get; set; }
        public RewardCriteria RewardFilter { get; set; }
        public RiskCriteria RiskFilter { get; set; }
        public StrategyLevel LevelFilter { get; set; }
    }
}
