/*
 * Lists every alert held by AlertsMgr as an AlertItem row in a stack panel, and keeps that list in
 * step with the manager's added and removed events. Row actions never touch the panel directly:
 * deleting or changing a row calls AlertsMgr, and rows are added or removed only from the
 * AlertAdded and AlertRemoved handlers through the dispatcher. Edit requests from AlertsMgr open a
 * modal AlertEditor, whose OK result becomes an add, or a remove followed by an add. A ten-second
 * timer drives AlertsMgr's time checks, and a placeholder label is shown whenever the panel is
 * empty.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using ValreNex.OptionNavigator.Views.GenericControls;
using ValreNex.OptionNavigator.CoreResources.EventHelpers;
using ValreNex.OptionNavigator.CoreResources;
using ValreNex.OptionNavigator.Models.DataProvider;
using System.Windows.Threading;
using ValreNex.OptionNavigator.Controllers.ClientControllers;
using ValreNex.OptionNavigator.Views.WPFControls;

namespace ValreNex.OptionNavigator.Client.OEControl.Alerts
{
    /// <summary>
    /// Interaction logic for AlertManager.xaml
    /// </summary>
    public partial class AlertManager : UserControl
    {
        /// <summary>
        /// DispatcherTimer raises Tick on the UI thread, so m_timer_Tick always runs there.
        /// </summary>
        private DispatcherTimer m_timer = new DispatcherTimer();
        /// <summary>
        /// Raised with null event args after a new alert is saved from the editor.
        /// </summary>
        public event EventHandler NeedsDisplayed;

        public AlertManager()
        {
            InitializeComponent();

            m_timer.Interval = new TimeSpan(0, 0, 10);
            m_timer.Tick += new EventHandler(m_timer_Tick);
            m_timer.Start();

            // Because the subscriptions come before existing alerts are copied, an alert added in
            // between still arrives, and AddAlertControl's duplicate check keeps it from appearing
            // twice.
            AlertsMgr.Instance.AlertAdded += new SingleEventArgHandler<Alert>(AlertsMgr_AlertAdded);
            AlertsMgr.Instance.AlertRemoved += new SingleEventArgHandler<Alert>(AlertsMgr_AlertRemoved);
            AlertsMgr.Instance.AlertNeedsEdited += new SingleEventArgHandler<Alert>(AlertsMgr_AlertNeedsEdited);
            AlertsMgr.Instance.NewAlertNeedsEdited += new SingleEventArgHandler<Alert>(AlertsMgr_NewAlertNeedsEdited);
            
            // add existing Alerts
            foreach (Alert alert in AlertsMgr.Instance.Alerts)
            {
                AddAlertControl(alert);
            }
        }

        private void AddAlertControl(Alert alert)
        {
            // We have just a little error protection here
            bool found = false;
            // The match is by reference, so a different Alert object with equal contents still
            // gets its own row.
            foreach (AlertItem alertItem in this.d_stkAlerts.Children)
            {
                if (alertItem.Alert == alert)
                {
                    found = true;
                    break;
                }
            }

            if (found) return;

            AlertItem alertItemToAdd = new AlertItem(alert);
            // Setting this through the AlertItem type reaches its hiding setter, which also
            // recolours the description label.
            alertItemToAdd.Foreground = this.Foreground;
            alertItemToAdd.AlertChanged += new DoubleArgEventHandler<Alert, Alert>(AlertItem_AlertChanged);
            alertItemToAdd.Deleted += new SingleEventArgHandler<Alert>(AlertItem_Deleted);
            alertItemToAdd.AlertOccurred += new SingleEventArgHandler<Alert>(AlertItem_AlertOccurred);

            this.d_stkAlerts.Children.Add(alertItemToAdd);

            // Adding any row hides the placeholder, and RemoveAlertControl shows it again once the
            // last row is gone.
            this.d_lblNoAlerts.Visibility = Visibility.Hidden;
        }

        private void AlertItem_AlertOccurred(object sender, SingleEventArg<Alert> e)
        {
            try
            {
                // The message shows the description followed by the alert's own AlertInfo text.
                WinQuery.Show("An ALERT has occurred for " + e.ArgumentT.Description + "\r\n\r\nDetails:\r\n" + e.ArgumentT.AlertInfo());
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        private void RemoveAlertControl(Alert alert)
        {
            foreach (AlertItem alertItem in this.d_stkAlerts.Children)
            {
                if (alertItem.Alert == alert)
                {
                    // The break right after Remove ends the loop before the modified Children
                    // collection is enumerated further.
                    this.d_stkAlerts.Children.Remove(alertItem);
                    // Removing with a new delegate works because delegates compare equal by target
                    // and method.
                    alertItem.AlertChanged -= new DoubleArgEventHandler<Alert, Alert>(AlertItem_AlertChanged);
                    alertItem.Deleted -= new SingleEventArgHandler<Alert>(AlertItem_Deleted);
                    break;
                }
            }
            if (this.d_stkAlerts.Children.Count == 0)
            {
                this.d_lblNoAlerts.Visibility = Visibility.Visible;
            }
        }
        private void AlertItem_AlertChanged(object sender, DoubleArgEvent<Alert, Alert> e)
        {
            try
            {
                // ArgumentT holds the old alert and ArgumentV the replacement, in the order
                // AlertItem fires them. The panel is not touched here; it follows AlertsMgr's
                // AlertRemoved and AlertAdded events.
                AlertsMgr.Instance.RemoveAlert(((SingleEventArg<Alert>)e).ArgumentT);
                AlertsMgr.Instance.AddAlert(e.ArgumentV);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        private void AlertItem_Deleted(object sender, SingleEventArg<Alert> e)
        {
            try
            {
                // The row itself is not removed here, because RemoveAlertControl runs only from
                // the AlertRemoved handler.
                AlertsMgr.Instance.RemoveAlert(e.ArgumentT);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        private void AlertsMgr_AlertAdded(object sender, SingleEventArg<Alert> e)
        {
            try
            {
                // BeginInvoke queues the change on this control's dispatcher. The panel is changed
                // only on its own thread, whatever thread raised the event, and the handler
                // returns without waiting.
                Dispatcher.BeginInvoke(new Action<Alert>(AddAlertControl), e.ArgumentT);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        private void AlertsMgr_AlertRemoved(object sender, SingleEventArg<Alert> e)
        {
            try
            {
                Dispatcher.BeginInvoke(new Action<Alert>(RemoveAlertControl), e.ArgumentT);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        private void AlertsMgr_NewAlertNeedsEdited(object sender, SingleEventArg<Alert> e)
        {
            try
            {
                // This opens the same 600 by 400 modal editor used for an existing alert; only the
                // close handler differs, treating the result as a brand-new alert.
                IWindowHost host = WindowHostFactory.GetModalWindow(new AlertEditor(e.ArgumentT), 600, 400);
                host.WindowTitle = "Alert Editor";
                host.ContentClosed += new SingleEventArgHandler<object>(NewAlertEditor_ContentClosed);
                host.ShowHost();
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        private void AlertsMgr_AlertNeedsEdited(object sender, SingleEventArg<Alert> e)
        {
            try
            {
                IWindowHost host = WindowHostFactory.GetModalWindow(new AlertEditor(e.ArgumentT), 600, 400);
                host.WindowTitle = "Alert Editor";
                host.ContentClosed += new SingleEventArgHandler<object>(AlertEditor_ContentClosed);
                host.ShowHost();
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        private void AlertEditor_ContentClosed(object sender, SingleEventArg<object> e)
        {
            try
            {
                {
                    AlertEditor alertEditor = (AlertEditor)sender;
                    // Any result other than "OK" leaves AlertsMgr unchanged. The original alert
                    // comes from the editor, not from an event argument, so the alert replaced is
                    // the one that was edited.
                    if ((string)e.ArgumentT == "OK")
                    {
                        Alert oldAlert = alertEditor.OriginalAlert;
                        Alert updateAlert = alertEditor.GenerateAlert();
                        // Because the old alert is removed before the new one is added, the old
                        // row is queued for removal before the replacement row is queued for
                        // adding.
                        AlertsMgr.Instance.RemoveAlert(oldAlert);
                        AlertsMgr.Instance.AddAlert(updateAlert);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }


        private void NewAlertEditor_ContentClosed(object sender, SingleEventArg<object> e)
        {
            try
            {
                AlertEditor alertEditor = (AlertEditor)sender;
                if ((string)e.ArgumentT == "OK")
                {
                    Alert updateAlert = alertEditor.GenerateAlert();
                    AlertsMgr.Instance.AddAlert(updateAlert);
                    // This is raised only when a new alert is saved; editing an existing alert
                    // does not raise it.
                    FireEvent.FireEventHandler(NeedsDisplayed, this, null);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }


        private void m_timer_Tick(object sender, EventArgs e)
        {
            try
            {
                // Both calls run every ten seconds, and any exception is logged while the timer
                // keeps ticking.
                AlertsMgr.Instance.TickChanged();
                AlertsMgr.Instance.TimeChanged();
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }
    }
}
