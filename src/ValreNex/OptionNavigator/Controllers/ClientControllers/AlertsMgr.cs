using System;
using System.Collections.Generic;
using System.Linq;
using ValreNex.OptionNavigator.CoreResources;
using ValreNex.OptionNavigator.CoreResources.EventHelpers;
using ValreNex.OptionNavigator.Models.DataProvider;

namespace ValreNex.OptionNavigator.Controllers.ClientControllers
{
    /// <summary>
    /// The user's alerts, kept in the application's key/values ("Alerts"): price alerts are checked
    /// on each price tick, clock alerts on each time change, and each fires when it starts to hold.
    /// </summary>
    public class AlertsMgr : IDisposable
    {
        private const string Key = "Alerts";
        private static readonly AlertsMgr s_instance = new AlertsMgr();
        private IOptionApplication m_application;

        private AlertsMgr()
        {
            Alerts = new List<Alert>();
        }

        public static AlertsMgr Instance
        {
            get { return s_instance; }
        }

        public event SingleEventArgHandler<Alert> AlertAdded;
        public event SingleEventArgHandler<Alert> AlertRemoved;
        public event SingleEventArgHandler<Alert> AlertNeedsEdited;
        public event SingleEventArgHandler<Alert> NewAlertNeedsEdited;

        public List<Alert> Alerts { get; private set; }

        /// <summary>
        /// Reads the saved alerts and announces each; their securities become the library's live,
        /// active ones.
        /// </summary>
        public void Initialize(IOptionApplication application)
        {
            m_application = application;
            string saved = application.GetKeyValue(Key);
            Alerts = saved.Length > 0 ? GenericSerializer.DeserializeObject<List<Alert>>(Convert.FromBase64String(saved)) : new List<Alert>();
            foreach (Alert alert in Alerts)
            {
                Relink(alert);
                FireEvent.FireSingleEventArg(AlertAdded, this, alert);
            }
        }

        public void AddAlert(Alert alert)
        {
            Relink(alert);
            Alerts.Add(alert);
            Save();
            FireEvent.FireSingleEventArg(AlertAdded, this, alert);
        }

        private static void Relink(Alert alert)
        {
            if (SecurityLibrary.Instance != null)
            {
                alert.Relink(symbol => SecurityLibrary.Instance.GetSecurity(symbol));
            }
        }

        public void RemoveAlert(Alert alert)
        {
            Alerts.Remove(alert);
            Save();
            FireEvent.FireSingleEventArg(AlertRemoved, this, alert);
        }

        /// <summary>
        /// Asks for an existing alert to be edited.
        /// </summary>
        public void EditAlert(Alert alert)
        {
            FireEvent.FireSingleEventArg(AlertNeedsEdited, this, alert);
        }

        /// <summary>
        /// Asks for a new alert to be edited before it is added.
        /// </summary>
        public void EditNewAlert(Alert alert)
        {
            FireEvent.FireSingleEventArg(NewAlertNeedsEdited, this, alert);
        }

        public void TickChanged()
        {
            Check(false);
        }

        public void TimeChanged()
        {
            Check(true);
        }

        public void Dispose()
        {
            Save();
        }

        private void Check(bool timeBased)
        {
            foreach (Alert alert in Alerts.Where(a => a.IsTimeBased == timeBased).ToList())
            {
                try
                {
                    alert.Check();
                }
                catch (Exception exp)
                {
                    Log.Error(exp);
                }
            }
        }

        private void Save()
        {
            if (m_application != null)
            {
                m_application.SetKeyValue(Key, Convert.ToBase64String(GenericSerializer.SerializeObject(Alerts)));
            }
        }
    }
}
