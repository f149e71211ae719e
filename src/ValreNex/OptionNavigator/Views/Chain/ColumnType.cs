/*
 * Names kinds of column without a call or put side, such as Delta for both CallDelta and PutDelta.
 */
namespace ValreNex.OptionNavigator.Views.Chain
{
    public enum ColumnType
    {
        /// <summary>
        /// Unknown is 0, so it is default(ColumnType).
        /// </summary>
        Unknown,
        Symbol,
        Last,
        TPrice,
        IV,
        Volume,
        OI,
        Delta,
        Theta,
        Gamma,
        Vega,
        Bid,
        Ask,       
        Strike1,
        Strike2,
        Strike3,
        Strike4,
        CustomTPrice,
        CustomIV,
        CustomDelta,
        CustomTheta,
        CustomGamma, 
        CustomVega,
        ProbProfit,
        IntrinsicValue,
        TimeValue
    }
}
