/*
 * Shows one alert as a row, with its description in a label and a status ellipse coloured by how
 * recently the alert fired. Setting Alert subscribes to the alert's AlertOccurred, so a firing
 * turns the ellipse red and is passed on through this control's own AlertOccurred. Delete clicks
 * go outward through Deleted, while edit clicks go straight to AlertsMgr. Every handler logs
 * exceptions instead of letting them reach WPF.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using ValreNex.OptionNavigator.Controllers.DataProvider;
using ValreNex.OptionNavigator.CoreResources;
using ValreNex.OptionNavigator.CoreResources.EventHelpers;
using ValreNex.OptionNavigator.Controllers.ClientControllers;
using ValreNex.OptionNavigator.Models.DataProvider;
using ValreNex.OptionNavigator.Views.GenericControls;
using ValreNex.OptionNavigator.Views.WPFControls;

namespace ValreNex.OptionNavigator.Client.OEControl.Alerts
{
    /// <summary>
    /// Interaction logic for AlertItem.xaml
    /// </summary>
    public partial class AlertItem : UserControl
    {
        /// <summary>
        /// Null until the row is given an alert; UpdateView does nothing while it stays null.
        /// </summary>
        private Alert m_alert = null;

        public AlertItem()
        {
            InitializeComponent();
        }

        public AlertItem(Alert alert) : this()
        {
            Alert = alert;
            UpdateView();
            
        }

        public Alert Alert
        {
            get
            {
                return m_alert;
            }
            set
            {
                m_alert = value;
                if (m_alert != null)
                {
                    // This subscription is what makes m_alert_AlertOccurred run when the alert
                    // fires.
                    m_alert.AlertOccurred += new SingleEventArgHandler<Alert>(m_alert_AlertOccurred);
                }
                UpdateView();
            }
        }

        #region ForegroundInfo
        /// <summary>
        /// This hides the inherited property with new, so the label is recoloured only when the
        /// setter is reached through an AlertItem reference, as AddAlertControl in the manager
        /// does.
        /// </summary>
        new public Brush Foreground
        {
            get { return base.Foreground; }
            set
            {
                base.Foreground = value;
                d_lblDescription.Foreground = value;
            }
        }
        #endregion //ForgroundInfo

        #region Events
        public event SingleEventArgHandler<Alert> Deleted;
        public event DoubleArgEventHandler<Alert, Alert> AlertChanged;
        public event SingleEventArgHandler<Alert> AlertOccurred;
        #endregion //Events

        private void UpdateView()
        {
            if (m_alert == null) return;

            d_lblDescription.Content = m_alert.Description;
            // MinValue means the alert has never fired, so the ellipse keeps its XAML fill. For
            // example, firing 3 hours ago gives 0.125 days and red, while 30 hours ago gives 1.25
            // days and yellow.
            if (m_alert.AlertTime != DateTime.MinValue)
            {
                if ((DateTime.Now - m_alert.AlertTime).TotalDays < 1)
                {
                    d_ellipseStatus.Fill = (Brush)Resources["r_brushRed"];
                }
                else
                {
                    d_ellipseStatus.Fill = (Brush)Resources["r_brushYellow"];
                }
            }
        }


        #region Event Handlers
        private void d_cmdDelete_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // This only reports the request; the listener decides whether the alert is
                // actually removed.
                FireEvent.FireSingleEventArg<Alert>(Deleted, this, Alert);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        private void d_cmdEdit_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                AlertsMgr.Instance.EditAlert(m_alert);

            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        private void host_ContentClosed(object sender, SingleEventArg<object> e)
        {
            try
            {
                // Only an "OK" result produces a change, and the old and new alerts are sent
                // together so a listener can swap one for the other.
                if ((string)e.ArgumentT == "OK")
                {
                    Alert oldAlert = m_alert;
                    Alert updateAlert = ((AlertEditor)sender).GenerateAlert();

                    FireEvent.FireDoubleEventArg(
                        AlertChanged, this, 
                        oldAlert, 
                        updateAlert);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        private void m_alert_AlertOccurred(object sender, SingleEventArg<Alert> e)
        {
            try
            {
                // Marks the row red at once, the same colour UpdateView uses for an alert that
                // fired within the last day.
                d_ellipseStatus.Fill = (Brush)Resources["r_brushRed"];
                FireEvent.FireSingleEventArg(AlertOccurred, this, m_alert);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }
        #endregion //Event Handlers
    }
}
