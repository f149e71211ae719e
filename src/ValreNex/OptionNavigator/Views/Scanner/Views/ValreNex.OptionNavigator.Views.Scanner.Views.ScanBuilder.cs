using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

using System.IO;
using ValreNex.OptionNavigator.CoreResources;
using ValreNex.OptionNavigator.CoreResources.EventHelpers;
using ValreNex.OptionNavigator.Models.MarketClasses;
using ValreNex.OptionNavigator.Views.WPFControls;
using FilterType = ValreNex.OptionNavigator.Server.Common.FilterType;


namespace ValreNex.OptionNavigator.Views.Scanner.Views
{
    /// <summary>
    /// Interaction logic for ScanBuilder.xaml
    /// </summary>
    public partial class ScanBuilder : UserControl
    {
        #region Members

        /// <summary>The current scan data model.
        /// </summary>
        private Scan m_scan = new Scan("New Scan");
        /// <summary>
        /// Grid that receives the next filter row; AddNewRow always replaces it, so after any row
        /// is filled an empty grid sits at the end of the filter stack.
        /// </summary>
        private Grid m_gridNewRow = new Grid();

        /// <summary>Symbol groups by id.
        /// </summary>
        private Dictionary<string, string> _symbolGroupById = new Dictionary<string, string>();

        #endregion

        #region Constructors

        public ScanBuilder()
        {
            InitializeComponent();

            // The symbol group menu is opened by hand from the combo box's mouse handler, so it
            // needs an explicit placement target to appear under the combo box.
            d_ctxFilterFrom.PlacementTarget = d_cboFilterFrom;

            // AddFilterRow fills m_gridNewRow, so a grid must exist before the first filter is
            // added.
            this.AddNewRow();

            DeepMenuItem itemHistory = new DeepMenuItem("Greeks");
            d_deepMenu.Items.Add(itemHistory);
            itemHistory.Menu.Items.Add(new DeepMenuItem("Delta"));
            itemHistory.Menu.Items.Add(new DeepMenuItem("Theta"));

            itemHistory = new DeepMenuItem("Dates");
            d_deepMenu.Items.Add(itemHistory);
            itemHistory.Menu.Items.Add(new DeepMenuItem("Days to Expiration"));
            itemHistory.Menu.Items.Add(new DeepMenuItem("Days to Next Earnings"));

            itemHistory = new DeepMenuItem("Volatility");
            d_deepMenu.Items.Add(itemHistory);
            itemHistory.Menu.Items.Add(new DeepMenuItem("Historic Volatility"));
            itemHistory.Menu.Items.Add(new DeepMenuItem("Implied Volatility"));

            itemHistory = new DeepMenuItem("Risk/Reward");
            d_deepMenu.Items.Add(itemHistory);
            itemHistory.Menu.Items.Add(new DeepMenuItem("Trade Cost"));
            itemHistory.Menu.Items.Add(new DeepMenuItem("Trade Risk"));
            itemHistory.Menu.Items.Add(new DeepMenuItem("Trade Maximum Reward"));
            itemHistory.Menu.Items.Add(new DeepMenuItem("Risk to Reward Ratio"));

            itemHistory = new DeepMenuItem("Option Quote");
            d_deepMenu.Items.Add(itemHistory);
            itemHistory.Menu.Items.Add(new DeepMenuItem("Bid Price"));
            itemHistory.Menu.Items.Add(new DeepMenuItem("Ask Price"));

            itemHistory = new DeepMenuItem("Option Liquidity");
            d_deepMenu.Items.Add(itemHistory);
            itemHistory.Menu.Items.Add(new DeepMenuItem("Volume"));
            itemHistory.Menu.Items.Add(new DeepMenuItem("Open Interest"));

            itemHistory = new DeepMenuItem("Probability");
            d_deepMenu.Items.Add(itemHistory);
            itemHistory.Menu.Items.Add(new DeepMenuItem("Number of Std. Deviations"));
            itemHistory.Menu.Items.Add(new DeepMenuItem("Probability Of Profit"));
            itemHistory.Menu.Items.Add(new DeepMenuItem("Expected Profit"));
        }

        #endregion

        #region Public

        #region Properties

        /// <summary>Fired when the current scan is set to Run.
        /// </summary>
        public event EventHandler Run;

        /// <summary>Fired when the current scan is set to Save.
        /// </summary>
        public event EventHandler Save;

        /// <summary>Whether the current scan is new or has been changed.
        /// </summary>
        public bool IsChanged
        {
            get;
            set;
        }

        /// <summary>The current scan to use.
        /// </summary>
        public Scan Scan
        {
            get {
                return m_scan;
            }
            set {
                m_scan = value;
                d_stratControl.Strategy = m_scan.Strategy;
                UpdateView();
            }
        }

        #endregion

        /// <summary>
        /// Each non-empty line of the file is a tab-separated group whose first field starts with a
        /// space-separated index word. Lines sharing an index become a submenu named after that
        /// index, and a lone line becomes a top-level item. Only entries with exactly three tab
        /// fields become clickable; field 0 is the display name and field 1 is the group id. A
        /// missing file leaves the menu and lookup unchanged.
        /// </summary>
        public void LoadSymbolGroups(string path)
        {
            string file = path;

            // Splitting on '\r' alone leaves a leading '\n' on each following line; the Trim calls
            // below remove it.
            if (File.Exists(file))
            {
                // Read the file.
                string input = File.OpenText(file).ReadToEnd();

                // Split the file.
                string[] entireLines = input.Split('\r');

                // Clear the menu and the group lookup.
                d_ctxFilterFrom.Items.Clear();
                _symbolGroupById.Clear();

                // Build a collection of symbol groups by id.
                SortedDictionary<string, SortedList<string, string>> sectors = new SortedDictionary<string, SortedList<string, string>>();
                foreach (string line in entireLines)
                {
                    string trimmedLine = line.Trim();

                    // Dont add empty items.
                    if (trimmedLine.Length > 0)
                    {
                        // Look for groups without an index with a letter in it.  "OPTNG  Optionable Stocks (also ETFs)"
                        string[] workspaceParts = line.Trim().Split('\t');

                        // Extract the index from the parts that contain it.  "L_4   Leveraged Bullish/Bearish (2X)".
                        string bothParts = workspaceParts[0];
                        string[] subparts = bothParts.Split(' ');

                        // String.Split always returns at least one element, so the else branch
                        // never runs.
                        if (subparts.Length > 0)
                        {
                            // Clean up the index field.
                            string indexPart = subparts[0].ToLower();

                            // Group the line under its index.
                            if (sectors.ContainsKey(indexPart))
                            {
                                // SortedList.Add throws on a duplicate key, so two identical lines
                                // in the file make this method throw.
                                sectors[indexPart].Add(trimmedLine, trimmedLine);
                            }
                            else
                            {
                                // Add this new item to the collection (there are different sectors).
                                SortedList<string, string> validEntries = new SortedList<string, string>();
                                validEntries.Add(trimmedLine, trimmedLine);
                                sectors.Add(indexPart, validEntries);
                            }
                        }
                        else
                        {
                            SortedList<string, string> validEntries = new SortedList<string, string>();
                            validEntries.Add(trimmedLine, trimmedLine);
                            sectors.Add(workspaceParts[0], validEntries);
                        }
                    }
                }

                // Now there are a number of symbol loading things that need to be done.
                // 1. For each sector in the list insert a submenu with name as the sector.
                // 2. For each item in the submenu insert a menu item with the description and with a click that has the id.
                //    EX.   ETFs               <- Submenu for the Sector.
                //                ETF List     <- Menu item for the group that has a special click event that will load that group's symbols.
                //                ETF List     <- Second menu item for the second group.
                string lastindex = "All";
                // Sectors are visited in ordinal key order of the lower-cased index, and that
                // order becomes the menu order.
                foreach (string firstIndex in sectors.Keys)
                {
                    // Get the current sector.
                    SortedList<string, string> sector = sectors[firstIndex];

                    // The sector holds several groups.
                    if (sector.Count > 1)
                    {
                        // Get the first element in the sector, it should have an index and a description.
                        // EX. "ETF List   An Unusual Group of ETFs"
                        string firstElement = sector.Keys[0].Split('\t')[0];
                        // The first entry's index word is kept in its original case as the submenu
                        // header.
                        string firstSplitted = firstElement.Split(' ')[0];

                        // The first element in a group with multiple indicies is a submenu that has the index name (ex. ETF).
                        MenuItem parentMenuItem = new MenuItem();
                        parentMenuItem.Header = firstSplitted;
                        // An "All" sector drops its entries and becomes a single clickable header
                        // with no Tag. The click then only resets the combo text and leaves
                        // GroupId unchanged.
                        if (firstSplitted == "All")
                        {
                            sector.Clear();
                            parentMenuItem.Click += SymbolMenuItem_Click;
                        }

                        // Add the groups to the submenu.
                        foreach (string entry in sector.Keys)
                        {
                            // Get the symbol information.
                            string[] symbolDescriptions = entry.Split('\t');
                            if (symbolDescriptions.Length == 3)
                            {
                                // Dictionary.Add throws if two entries share an id, which aborts
                                // the whole load part way through. Groups in single-entry sectors
                                // are added in the branch below instead.
                                _symbolGroupById.Add(symbolDescriptions[1], symbolDescriptions[0]);

                                // Build the symbol group item.
                                MenuItem item = new MenuItem();
                                item.Header = symbolDescriptions[0];
                                parentMenuItem.Items.Add(item);

                                // Set its tag.
                                item.Tag = symbolDescriptions[1];
                                item.Click += SymbolMenuItem_Click;

                                // Remember the default group.
                                if (symbolDescriptions[0] == "Optionable Stocks")
                                {
                                    // The combo box shows "All" unless a group named exactly
                                    // "Optionable Stocks" exists in a multi-entry sector.
                                    lastindex = symbolDescriptions[0];
                                }
                            }
                        }

                        d_ctxFilterFrom.Items.Add(parentMenuItem);                        
                    }
                    else
                    {
                        // Get the index's only symbol list.
                        string[] subParts = sector.Keys[0].Split('\t');

                        // If it is properly designed load it.
                        if (subParts.Length == 3)
                        {
                            // Build the symbol group item.
                            MenuItem item = new MenuItem();
                            item.Header = subParts[0];
                            d_ctxFilterFrom.Items.Add(item);
                            _symbolGroupById[subParts[1]] = subParts[0];

                            // Set its tag.
                            item.Tag = subParts[1];
                            item.Click += SymbolMenuItem_Click;
                        }
                    }
                }

                // Show the selected group.
                SetComboText(lastindex);
            }
        }

        #endregion

        #region Private

        /// <summary>Adds a filter display to the filters list.
        /// </summary>
        private void AddFilterRow(FilterControl filter)
        {
            // The filter is placed into the pending empty grid, and a fresh empty grid is then
            // appended for the next filter.
            Grid grid = m_gridNewRow;

            // Add the rows.
            Label labelDesc = new Label();
            labelDesc.Content = FilterControl.ConvertToFilterName(filter.Filter.FilterType);
            // The Tag chain button -> filter -> label -> grid is what ButtonRemove_Click follows
            // to find the row to delete.
            labelDesc.Tag = grid;
            filter.Tag = labelDesc;
            labelDesc.SetValue(Grid.ColumnProperty, 0);
            grid.Children.Add(labelDesc);

            filter.Margin = new Thickness(5, 0, 5, 0);
            filter.SetValue(Grid.ColumnProperty, 1);
            grid.Children.Add(filter);

            Button buttonDelete = new Button();
            buttonDelete.Content = "X";
            buttonDelete.HorizontalAlignment = HorizontalAlignment.Center;
            buttonDelete.Tag = filter;
            buttonDelete.Width = 25;
            buttonDelete.Click += ButtonRemove_Click;
            buttonDelete.SetValue(Grid.ColumnProperty, 2);
            grid.Children.Add(buttonDelete);

            AddNewRow();
        }

        /// <summary>Prepares a grid for a new filter row.
        /// </summary>
        private void AddNewRow()
        {
            // Add the grid.
            Grid grid = new Grid();
            ColumnDefinition columnDef = new ColumnDefinition();
            // The shared size groups line up the label and button columns across every row,
            // because the stack panel is a shared size scope. The middle column takes the
            // remaining width.
            columnDef.SharedSizeGroup = "shared_col1";
            grid.ColumnDefinitions.Add(columnDef);

            columnDef = new ColumnDefinition();
            columnDef.Width = new System.Windows.GridLength(1, System.Windows.GridUnitType.Star);
            grid.ColumnDefinitions.Add(columnDef);

            columnDef = new ColumnDefinition();
            columnDef.SharedSizeGroup = "shared_col3";
            grid.ColumnDefinitions.Add(columnDef);
            d_stackFilters.Children.Add(grid);
            m_gridNewRow = grid;
        }

        /// <summary>Updates the user interface.
        /// </summary>
        private void UpdateView()
        {
            // Clear the layout.
            d_stackFilters.Children.Clear();
            // Clearing the stack removes the pending empty grid too, so a new one is needed before
            // filters are re-added.
            this.AddNewRow();

            if (m_scan == null)
            {
                return;
            }

            // 200 is not an entry in the Max Results combo box, so it is mapped to 250.
            if (m_scan.MaxResults == 200)
            {
                m_scan.MaxResults = 250;
            }

            d_txtName.Content = m_scan.Name;
            d_cboMaxResults.Text = m_scan.MaxResults.ToString();            

            // Reset the symbols combobox.
            if (_symbolGroupById.ContainsKey(m_scan.GroupId))
            {
                SetComboText(_symbolGroupById[m_scan.GroupId]);
            }

            // Add the filters.
            foreach (Filter filter in m_scan.Filters)
            {
                // Reloaded filters always get increment 1 and rounding 2, not the per-type
                // defaults from CreateFilterControl.
                FilterControl control = new FilterControl(filter, new decimal(1), 2);
                AddFilterRow(control);
            }
        }

        #region Used for Canned scans (fed to the filter user interface).

        /// <summary>Creates a filter with default level values.
        /// </summary>
        private static FilterControl CreateFilterControl(FilterType filterType)
        {
            Filter filter = null;
            decimal increment = new decimal(1);
            int round = 2;
            switch (filterType)
            {
                case FilterType.Delta:
                case FilterType.Gamma:
                case FilterType.Theta:
                case FilterType.Vega:
                    // Greeks range from 0 to 200 with no decimals.
                    filter = new Filter(filterType, new decimal(0), new decimal(200));
                    round = 0;
                    break;

                case FilterType.DaysToEarnings:
                    filter = new Filter(filterType, new decimal(0), new decimal(1));
                    round = 2;
                    increment = new decimal(.1);
                    break;

                case FilterType.HistoricalVolatility:
                case FilterType.ImpliedVolatility:
                case FilterType.ProbabilityProfit:
                    filter = new Filter(filterType, new decimal(0), new decimal(100));
                    break;

                case FilterType.TradeCost:
                case FilterType.TradeRisk:
                    filter = new Filter(filterType, new decimal(0), new decimal(1000));
                    round = 0;
                    increment = new decimal(100);
                    break;

                case FilterType.TradeMaxReward:
                    filter = new Filter(filterType, new decimal(1), new decimal(5));
                    round = 0;
                    break;

                case FilterType.TradeRiskRewardRatio:
                    filter = new Filter(filterType, new decimal(0), new decimal(1));
                    increment = new decimal(.1);
                    break;

                default:
                    filter = new Filter(filterType, new decimal(0), new decimal(100));
                    break;
            }
            // The filter is not yet in the scan; the caller adds it.
            return new FilterControl(filter, increment, round);
        }

        #endregion

        /// <summary>Sets the combo box text through its first item.
        /// </summary>
        private void SetComboText(string text)
        {
            ((ComboBoxItem)d_cboFilterFrom.Items[0]).Content = text;
        }

        #endregion

        #region Event Handling

        private void ButtonRemove_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Get the click params.
                Button button = sender as Button;
                FilterControl filterControl = button.Tag as FilterControl;
                Label labelDesc = filterControl.Tag as Label;
                Grid grid = labelDesc.Tag as Grid;

                // Remove the events.
                m_scan.Filters.Remove(filterControl.Filter);
                d_stackFilters.Children.Remove(grid);
                button.Click -= ButtonRemove_Click;
                // This marks the Scan model as changed, not this control's IsChanged property.
                m_scan.IsChanged = true;
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        private void d_cboFilterFrom_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Hijack the event and display the symbols context menu.
            e.Handled = true;
            d_ctxFilterFrom.IsOpen = true;
        }

        /// <summary>Combo box max results changed.
        /// </summary>
        private void d_cboMaxResults_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Called while the control is still being built.
                if (!this.IsInitialized)
                {
                    return;
                }

                // Select the last item if nothing is selected.
                if (d_cboMaxResults.SelectedIndex == -1)
                {
                    d_cboMaxResults.SelectedIndex = d_cboMaxResults.Items.Count - 1;
                }

                // Set the result count.
                m_scan.MaxResults = int.Parse((d_cboMaxResults.Items[d_cboMaxResults.SelectedIndex] as ComboBoxItem).Content as string);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        /// <summary>Run button clicked.
        /// </summary>
        private void d_cmdRun_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The strategy control's current value is copied into the scan on Run and on Save;
                // the strategy control does not write back to the scan as it changes.
                m_scan.Strategy = d_stratControl.Strategy;

                // Clear the base symbols.
                m_scan.Symbols.Clear();

                // Raise the event.
                if (Run != null)
                {
                    Run(this, EventArgs.Empty);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        /// <summary>Filters are adding through the deep menu.
        /// </summary>
        private void d_deepMenu_ItemSelected(object sender, EventArgs e)
        {
            try
            {
                DeepMenuItem contentItem = sender as DeepMenuItem;
                if (contentItem != null)
                {
                    // Create the new filter template.
                    FilterControl filterControl = CreateFilterControl(FilterControl.ConvertToFilterType(contentItem.ItemContent));

                    m_scan.Filters.Add(filterControl.Filter);

                    // Add a new row.
                    AddFilterRow(filterControl);
                    m_scan.IsChanged = true;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        /// <summary>Symbol menu item has been selected.
        /// </summary>
        private void SymbolMenuItem_Click(object sender, RoutedEventArgs e)
        {
            // e.Source is the item that was actually clicked, even though the event bubbles
            // through the parent submenu header that also has this handler.
            MenuItem item = e.Source as MenuItem;
            if (item != null)
            {
                // Set the selected symbol group.
                string text = item.Header as string;
                string tag = item.Tag as string;
                if (text != null)
                {
                    SetComboText(text);
                    if (tag != null)
                    {
                        m_scan.GroupId = tag;
                    }
                    m_scan.IsChanged = true;
                }
            }
        }

        /// <summary>Edit name button clicked.
        /// </summary>
        private void d_cmdEditName_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Input handler.
                SingleEventArgHandler<object> inputMade = (snd, evt) =>
                {
                    // Set the name.
                    string result = evt.ArgumentT as string;
                    // An empty or cancelled input leaves the name unchanged.
                    if (result != null && result.Length > 0)
                    {
                        d_txtName.Content = result;
                        m_scan.Name = result;
                        m_scan.IsChanged = true;
                    }
                };

                // Get the new name.
                WinQuery.ShowInput("Please enter the new name.", "Edit Name", d_txtName.Content as string, inputMade);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        /// <summary>Save button clicked.
        /// </summary>
        private void d_cmdSave_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                m_scan.Strategy = d_stratControl.Strategy;

                // Raise the event.
                if (Save != null)
                {
                    Save(this, EventArgs.Empty);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        /// <summary>Strategy Direction Has Changed.
        /// </summary>
        private void d_stratControl_StrategyChanged(object sender, EventArgs e)
        {
            try
            {
                d_stratMedals.SetStrategy(d_stratControl.Strategy.SpreadType, d_stratControl.Strategy.Direction, d_stratControl.Strategy.OptionType);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        #endregion
    }
}
