using System;
using ValreNex.OptionNavigator.CoreResources.EventHelpers;
using ValreNex.OptionNavigator.Models.MarketClasses;

namespace ValreNex.OptionNavigator.Controllers.ClientControllers
{
    /// <summary>
    /// An alert: a condition on the market or the clock that tells the user when it starts to hold.
    /// </summary>
    [Serializable]
    public abstract class Alert
    {
        private bool m_holding;

        protected Alert()
        {
            Description = string.Empty;
            AlertTime = DateTime.MinValue;
        }

        /// <summary>
        /// The condition began to hold (the alert fired).
        /// </summary>
        [field: NonSerialized]
        public event SingleEventArgHandler<Alert> AlertOccurred;

        public string Description { get; set; }

        /// <summary>
        /// When the alert last fired; DateTime.MinValue when it never did.
        /// </summary>
        public DateTime AlertTime { get; private set; }

        /// <summary>
        /// Whether the clock (rather than prices) decides the alert.
        /// </summary>
        public virtual bool IsTimeBased
        {
            get { return false; }
        }

        /// <summary>
        /// The condition in words.
        /// </summary>
        public abstract string AlertInfo();

        /// <summary>
        /// Whether the condition holds now.
        /// </summary>
        public abstract bool IsTriggered();

        /// <summary>
        /// Takes the live securities of the symbols the alert watches.
        /// </summary>
        public virtual void Relink(Func<string, Security> lookup)
        {
        }

        /// <summary>
        /// Tests the condition and fires the alert when it starts to hold.
        /// </summary>
        public bool Check()
        {
            bool holding = IsTriggered();
            if (holding && !m_holding)
            {
                AlertTime = DateTime.Now;
                FireEvent.FireSingleEventArg(AlertOccurred, this, this);
            }
            m_holding = holding;
            return holding;
        }
    }
}
