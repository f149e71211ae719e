using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;


using ValreNex.OptionNavigator.CoreResources;

namespace ValreNex.Journal.Views
{
    /// <summary>
    /// Interaction logic for DatePicker1.xaml
    /// </summary>
    public partial class DatePicker1 : System.Windows.Controls.UserControl
    {

        #region Event Declarations

        /// <summary>
        /// Event that is called when a date is selected
        /// </summary>
        public event EventHandler DateChanged;

        #endregion


        /// <summary>
        /// creates a DatePicker1 control
        /// </summary>
        public DatePicker1()
        {
            InitializeComponent();
            // The text starts from the calendar's date so both agree; ToShortDateString and
            // DateTime.TryParse both use the current culture, so this text parses back.
            d_txtDate.Text = d_calendar.SelectedDate.ToShortDateString();
        }


        #region Event Handlers
        /// <summary>
        /// event handler for when the date changes in the calendar
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void d_calendar_DateSelected(object sender, EventArgs e)
        {
            // Exceptions from DateChanged subscribers are logged here rather than propagated out
            // of the calendar's mouse handler.
            try
            {
                d_txtDate.Text = d_calendar.SelectedDate.ToShortDateString();
                this.ContextMenu.IsOpen = false;

                if (DateChanged != null)
                {
                    DateChanged(this, new EventArgs());
                }
            }
            catch (Exception ex)
            {
                ValreNex.OptionNavigator.CoreResources.Log.Error(ex);
            }
        }
        /// <summary>
        /// shows the calendar on left mouse button down
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void d_imgCalendar_MouseLeftButtonDown(object sender, 
            System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                // The calendar lives in the ContextMenu so it can open as a popup below the whole
                // control; a right-click opens the same menu.
                this.ContextMenu.PlacementTarget = this;
                this.ContextMenu.Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom;
                this.ContextMenu.IsOpen = true;
                // Marks the press handled so it does not route further to parent elements.
                e.Handled = true;
            }
            catch (Exception ex)
            {
                ValreNex.OptionNavigator.CoreResources.Log.Error(ex);
            }
        }

        /// <summary>
        /// event handler for previewing text input
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void d_txtDate_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            try
            {
                // Enter can arrive here as "\r" text as well as a Return key in d_txtDate_KeyDown;
                // both apply the text the same way.
                if (e.Text == "\r")
                {
                    DateTime dt;
                    // Text that does not parse is left as typed and raises nothing, yet Enter is
                    // still swallowed.
                    if (DateTime.TryParse(d_txtDate.Text, out dt))
                    {
                        d_calendar.SelectedDate = dt;
                        if (DateChanged != null)
                        {
                            DateChanged(this, new EventArgs());
                        }
                    }

                    e.Handled = true;
                }
            }
            catch (Exception ex)
            {
                ValreNex.OptionNavigator.CoreResources.Log.Error(ex);
            }
        }
        /// <summary>
        /// event handler for when focus is placed on the textbox
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void d_txtDate_GotFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                d_txtDate.Background = System.Windows.Media.Brushes.White;
                d_txtDate.Foreground = System.Windows.Media.Brushes.Black;
            }
            catch (Exception ex)
            {
                ValreNex.OptionNavigator.CoreResources.Log.Error(ex);
            }
        }
        /// <summary>
        /// event handler for when focus is lost on the textbox
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void d_txtDate_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                // The box is white on black only while focused. Losing focus does not apply typed
                // text; only Enter does.
                d_txtDate.Background = this.Background;
                d_txtDate.Foreground = this.Foreground;
            }
            catch (Exception ex)
            {
                ValreNex.OptionNavigator.CoreResources.Log.Error(ex);
            }
        }
        /// <summary>
        /// Event handler for when a key is pressed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void d_txtDate_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            try
            {
                if (e.Key == Key.Return)
                {
                    DateTime dt;
                    if (DateTime.TryParse(d_txtDate.Text, out dt))
                    {
                        d_calendar.SelectedDate = dt;
                        // Puts the caret at the end; the typed text is not reformatted.
                        d_txtDate.Select(d_txtDate.Text.Length, 0);
                        if (DateChanged != null)
                        {
                            DateChanged(this, new EventArgs());
                        }
                    }

                    e.Handled = true;
                }
            }
            catch (Exception ex)
            {
                ValreNex.OptionNavigator.CoreResources.Log.Error(ex);
            }
        }
        #endregion
        #region Class Properties
        /// <summary>
        /// gets or sets the date that is being displayed in the control
        /// </summary>
        public DateTime Date
        {
            // Returns the last applied date, which may differ from unconfirmed text in the box.
            get { return d_calendar.SelectedDate; }
            set
            {
                // Setting Date updates calendar and text but does not raise DateChanged.
                d_calendar.SelectedDate = value;
                d_txtDate.Text = value.ToShortDateString();
            }
        }
        #endregion
    }
}
