/*
 * Collects the note-search filters from the form into a dictionary of keys to string arrays and
 * passes it to the journal controller's SearchNotes. The search click rebuilds the parameters and
 * runs the search, and the cancel click raises iSearchCancelled. The one public dictionary is
 * reused and emptied before each build.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using ValreNex.Journal.Controllers;
using ValreNex.OptionNavigator.CoreResources;

namespace ValreNex.Journal.Views
{
    /// <summary>
    /// Interaction logic for SearchNotes.xaml
    /// </summary>
    public partial class SearchNotes : UserControl
    {
        public event EventHandler iSearchCancelled;
        /// <summary>
        /// Keys are "keywords", "dates", "account", "tradeType" and "winLoss"; a key is present
        /// only when its filter applies.
        /// </summary>
        public Dictionary<string, string[]> aParms;

        public SearchNotes()
        {
            InitializeComponent();
            // The field has no initializer, so the dictionary is created here.
            if (aParms == null)
            {
                this.aParms = new Dictionary<string, string[]>();
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            iSearchCancelled(this, new EventArgs());
        }

        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // An exception here, such as a ticked filter with no selected item, is logged and
                // ends the click without searching, its partly built parameters cleared.
                BuildParms(true);
            }
            catch (Exception ex)
            {
                aParms.Clear();
                Log.Error(ex);
            }
        }

        private void BuildParms(bool andSearch)
        {
            // Clearing first is needed because Dictionary.Add throws if a key from an earlier
            // search is still present.
            if (aParms.Count > 0)
            {
                aParms.Clear();
            }

            if (txtKeyWords.Text != String.Empty)
            {
                // Keywords are uppercased and split on commas with no trimming, so "gap, Earnings"
                // gives "GAP" and " EARNINGS".
                string[] sVals = txtKeyWords.Text.ToUpper().Split(',');
                aParms.Add("keywords", sVals);
            }

            // IsChecked is a nullable bool, so a box in the indeterminate state adds no filter.
            if (chkDateRange.IsChecked == true)
            {
                string[] sVals = new string[2];
                // Index 0 holds the from date and index 1 the to date, as short-date strings in
                // the current culture.
                sVals[0] = dpFromDate.Date.ToShortDateString();
                sVals[1] = dpToDate.Date.ToShortDateString();
                aParms.Add("dates", sVals);
            }

            if (chkAccount.IsChecked == true)
            {
                string[] sVals = new string[1];
                sVals[0] = cmbAccount.SelectedItem.ToString();
                aParms.Add("account", sVals);
            }

            if (chkTradeType.IsChecked == true)
            {
                string[] sVals = new string[1];
                sVals[0] = cmbTradeType.SelectedItem.ToString();
                aParms.Add("tradeType", sVals);
            }

            if (chkWinLoss.IsChecked == true)
            {
                string[] sVals = new string[1];
                sVals[0] = cmbWinLoss.SelectedItem.ToString();
                aParms.Add("winLoss", sVals);
            }

            // With false the parameters are only built and no search runs.
            if (andSearch)
            {
                InvokeSearchonController();
            }
        }

        private void InvokeSearchonController()
        {
            if (aParms != null)
            {
                JournalController.Instance.SearchNotes(aParms);
            }
        }

    }
}
