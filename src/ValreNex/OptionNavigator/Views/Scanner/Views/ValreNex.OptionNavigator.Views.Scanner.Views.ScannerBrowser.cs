/*
 * Lists saved scans in a data grid backed by the d_vmMain view model and tracks the scan of the
 * selected row for other views. On load, the view model reads the saved scans and the first row is
 * selected. Selection changes store that row's Scan and raise CurrentScanChanged. Saving goes
 * through the selected row's Save, and a false result is shown as a name clash. Deleting asks for
 * Yes/No confirmation and removes the row only on "Yes".
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using ValreNex.OptionNavigator.CoreResources;
using ValreNex.OptionNavigator.CoreResources.EventHelpers;
using ValreNex.OptionNavigator.Models.MarketClasses;
using ValreNex.OptionNavigator.Views.WPFControls;
using ValreNex.OptionNavigator.Views.Scanner.ViewModels;


namespace ValreNex.OptionNavigator.Views.Scanner.Views
{
    /// <summary>
    /// Interaction logic for ScannerBrowser.xaml
    /// </summary>
    public partial class ScannerBrowser : UserControl
    {
        #region Members

        /// <summary>Current Scan.
        /// </summary>
        private Scan m_currentScan = null;

        #endregion

        #region Constructors

        public ScannerBrowser()
        {
            InitializeComponent();
        }

        #endregion

        #region Public

        #region Properties

        /// <summary>Fires when the scanner changes.
        /// </summary>
        public event EventHandler CurrentScanChanged;

        /// <summary>Gets the scan from the grid.
        /// </summary>
        public Scan CurrentScan
        {
            get
            {
                // Null until a row is selected; if the selection later becomes empty, it keeps the
                // last selected scan.
                return m_currentScan;
            }
        }

        #endregion

        /// <summary>Add a new scan row.
        /// </summary>
        public void AddNewScan()
        {
            d_vmMain.AddNewScan();
        }

        public void SaveCurrent()
        {
            try
            {
                // With no selected row the cast gives null and the call throws; the catch below
                // logs it, so the user sees no message.
                bool success = (d_dataGrid.SelectedItem as ScannerBrowserRow).Save();
                if (!success)
                {
                    // The message treats a false Save result as a duplicate scan name; the name is
                    // read again from the same selected row.
                    WinQuery.Show("Failed to save scan.  There is another scan with the same name.\r\nScan: " + (d_dataGrid.SelectedItem as ScannerBrowserRow).Name, "Save Failed");
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        #endregion

        #region Event Handling

        /// <summary>Data grid selected row has changed.
        /// </summary>
        private void d_dataGrid_SelectedCellsChanged(object sender, SelectedCellsChangedEventArgs e)
        {
            if (d_dataGrid.SelectedItems.Count > 0)
            {
                // Only the first selected row counts, so a multi-row selection reports a single
                // scan.
                m_currentScan = (d_dataGrid.SelectedItems[0] as ScannerBrowserRow).Scan;
            }

            // Raised on every selection change, even when nothing is selected and m_currentScan
            // keeps its old value.
            if (CurrentScanChanged != null)
            {
                CurrentScanChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>Delete scan clicked.
        /// </summary>
        private void d_imgDelete_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Delete prompt.
                if (d_dataGrid.SelectedIndex >= 0)
                {
                    // Input handler.
                    SingleEventArgHandler<object> deleteScan = (snd, evt) =>
                    {
                        // Successful result.
                        if ((string)evt.ArgumentT == "Yes")
                        {
                            // The row removed is whatever is selected when "Yes" comes back, read
                            // inside the callback rather than captured when the prompt opened.
                            d_vmMain.RemoveScan((ScannerBrowserRow)d_dataGrid.SelectedItem);
                        }
                    };

                    // Ask for confirmation.
                    WinQuery.Show("Are you sure you wish to delete this scan?", "Delete Scan", deleteScan, "Yes", "No");
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        /// <summary>Save clicked.
        /// </summary>
        private void d_imgSave_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // SaveCurrent catches and logs its own exceptions, so this catch rarely sees one.
                SaveCurrent();
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        /// <summary>Scanner loaded.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Load the saved scans.
                d_vmMain.Load();

                // Select the first element.
                if (d_dataGrid.Items.Count > 0)
                {
                    // Selecting a row here is what first gives CurrentScan a value after loading;
                    // with no saved scans it stays null.
                    d_dataGrid.SelectedIndex = 0;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        #endregion
    }
}
