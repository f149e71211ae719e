/*
 * Provides wizard content for picking a date and a symbol. Closing is reported through
 * ContentClosed, with "OK" or "Cancel" as the single event argument. The symbol combo is rebuilt
 * from a string list whenever AllSymbols is assigned. The constructor assigns AllSymbols once so
 * the default list appears. Date and Symbol read and write the calendar and combo directly, so
 * they always reflect what the controls hold at that moment. The OK and Cancel buttons, and the
 * IWindowContent CloseContent, all route through one private method that fires the event.
 */
namespace ValreNex.OptionNavigator.Views.History.Views
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    using ValreNex.OptionNavigator.CoreResources;
    using ValreNex.OptionNavigator.CoreResources.EventHelpers;
    using ValreNex.OptionNavigator.Views.GenericControls;

    public partial class Wizard : IWindowContent
    {
        /// <summary>
        /// Default symbols. They appear in the combo only after being passed through the AllSymbols
        /// setter, as the constructor does.
        /// </summary>
        private List<string> m_listAllSymbols = new List<string>
                                                    {
                                                        "A",
                                                        "AAPL",
                                                        "B",
                                                        "BAC",
                                                        "BRCM",
                                                        "C",
                                                        "CAT",
                                                        "CMG",
                                                        "DE",
                                                        "F",
                                                        "FSLR",
                                                        "GS",
                                                        "GMC",
                                                        "JNJ",
                                                        "K",
                                                        "KFT",
                                                        "M",
                                                        "MAN",
                                                        "MAT",
                                                        "MO",
                                                        "MSFT",
                                                        "ORCL",
                                                        "P",
                                                        "SIRI",
                                                        "T",
                                                        "VZ",
                                                        "XOM"
                                                    };

        public Wizard()
        {
            InitializeComponent();

            // Assigns the field to itself through the property so the setter fills d_cboSymbol. It
            // must follow InitializeComponent, because the setter uses the combo.
            AllSymbols = m_listAllSymbols;
        }

        public DateTime Date
        {
            get { return d_calendar.SelectedDate; }
            set { d_calendar.SelectedDate = value; }
        }

        public string Symbol
        {
            // Uses the combo's Text rather than a selected item, so the value is whatever text the
            // box currently shows.
            get { return d_cboSymbol.Text; }
            set { d_cboSymbol.Text = value; }
        }

        public List<string> AllSymbols
        {
            get { return m_listAllSymbols; }
            // Clears the combo, then wraps each string in a new ComboBoxItem, so duplicates appear
            // twice. The list is kept by reference, but items are built only here. Later edits to
            // the list do not reach the combo unless the list is assigned again. A null list makes
            // the foreach throw after the items were already cleared.
            set
            {
                m_listAllSymbols = value;
                d_cboSymbol.Items.Clear();
                foreach (var symbol in m_listAllSymbols)
                {
                    var comboBoxItem = new ComboBoxItem();
                    comboBoxItem.Content = symbol;
                    d_cboSymbol.Items.Add(comboBoxItem);
                }
            }
        }
        #region IWindowContent Members

        public event SingleEventArgHandler<object> ContentClosed;

        /// <summary>
        /// Closing from outside through IWindowContent is reported as "Cancel", the same as the
        /// Cancel button.
        /// </summary>
        public void CloseContent()
        {
            CloseContent("Cancel");
        }

        #endregion IWindowContent Members

        /// <summary>
        /// Sends okCancel as the event's only argument, which is how listeners tell OK from Cancel.
        /// </summary>
        private void CloseContent(string okCancel)
        {
            FireEvent.FireSingleEventArg(ContentClosed, this, okCancel);
        }

        /// <summary>
        /// Fires ContentClosed with "OK". Any exception raised by a listener is logged, not
        /// rethrown.
        /// </summary>
        private void d_cmdOK_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                CloseContent("OK");
            }
            catch (System.Exception ex)
            {
                Log.Error(ex);
            }
        }

        private void d_cmdCancel_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                CloseContent("Cancel");
            }
            catch (System.Exception ex)
            {
                Log.Error(ex);
            }
        }

        /// <summary>
        /// On load, keyboard focus moves to the symbol combo so the user can start choosing a
        /// symbol without clicking it.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                Keyboard.Focus(d_cboSymbol);
            }
            catch (System.Exception ex)
            {
                Log.Error(ex);
            }
        }
    }
}
