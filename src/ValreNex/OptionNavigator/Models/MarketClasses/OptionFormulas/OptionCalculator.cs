namespace ValreNex.OptionNavigator.Models.MarketClasses.OptionFormulas
{
    /// <summary>
    /// The pricing model in use and the risk-free rate it prices with.
    /// </summary>
    public static class OptionCalculator
    {
        private static readonly OptionPricingModel s_model = new OptionPricingModel();

        static OptionCalculator()
        {
            RiskFreeRateOfReturn = 0.0015;
        }

        public static OptionPricingModel CurrentCalculator
        {
            get { return s_model; }
        }

        /// <summary>
        /// The annual risk-free rate, as a fraction.
        /// </summary>
        public static double RiskFreeRateOfReturn { get; set; }
    }
}
