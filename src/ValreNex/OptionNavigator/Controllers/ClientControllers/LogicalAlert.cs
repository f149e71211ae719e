/*
 * Combines two alerts into one for AlertsMgr: IsTriggered evaluates both children and joins the
 * results, AlertInfo joins their texts, and Relink and IsTimeBased consult both, so Second must be
 * set even with None.
 */
using System;

namespace ValreNex.OptionNavigator.Controllers.ClientControllers
{
    /// <summary>
    /// Two alerts joined: And needs both to hold, Or either; None is the first alone.
    /// </summary>
    [Serializable]
    public class LogicalAlert : Alert
    {
        public enum LogicalOperation
        {
            None,
            And,
            Or
        }

        public LogicalAlert(Alert first, Alert second, LogicalOperation operation)
        {
            First = first;
            Second = second;
            Operation = operation;
        }

        public Alert First { get; private set; }
        public Alert Second { get; private set; }
        public LogicalOperation Operation { get; private set; }

        public override bool IsTimeBased
        {
            // A clock child makes the whole alert time-based, so AlertsMgr checks it only on time
            // changes.
            get { return First.IsTimeBased || Second.IsTimeBased; }
        }

        public override void Relink(Func<string, Models.MarketClasses.Security> lookup)
        {
            First.Relink(lookup);
            Second.Relink(lookup);
        }

        public override bool IsTriggered()
        {
            // Both children are evaluated every time, so each compare child keeps its remembered
            // last value current for Equal crossings.
            bool first = First.IsTriggered();
            bool second = Second.IsTriggered();
            return Operation == LogicalOperation.And ? first && second : Operation == LogicalOperation.Or ? first || second : first;
        }

        public override string AlertInfo()
        {
            return Operation == LogicalOperation.None ? First.AlertInfo() : "(" + First.AlertInfo() + ") " + Operation.ToString().ToUpperInvariant() + " (" + Second.AlertInfo() + ")";
        }
    }
}
