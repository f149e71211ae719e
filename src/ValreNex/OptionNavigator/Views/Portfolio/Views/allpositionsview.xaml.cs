/*
 * Shows a list of spread positions bound to an AllPositionsViewModel, with an action panel that is
 * visible only while a row is selected. Modify and flatten pass the selected row to the view model
 * wrapped in a SingleEventArg, while Analyze wraps it in a SpreadPositionView and raises
 * AnalyzeClicked for the host to handle. The view model must be assigned through the
 * AllPositionsViewModel property before any action handler runs, since those handlers call it
 * directly. The mouse-up and selection-changed handlers share _previousSelectedIndex, so clicking
 * a selected row a second time clears the selection.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using ValreNex.OptionNavigator.Views.Portfolio.ViewModels;
using ValreNex.OptionNavigator.Views.Outlook.Views;
using ValreNex.OptionNavigator.Views.MarketControls.ViewModels;
using ValreNex.OptionNavigator.CoreResources.EventHelpers;
using ValreNex.OptionNavigator.Views.MarketControls;

namespace ValreNex.OptionNavigator.Views.Portfolio.Views
{
    /// <summary>
    /// Interaction logic for AllPositionsView.xaml
    /// </summary>
    public partial class AllPositionsView : UserControl
    {
        // Event Handlers

        // AnalyzeClicked Event

        public event
            SingleEventArgHandler<SpreadPositionView>
            AnalyzeClicked;

        // Properties

        // ViewModel

        private AllPositionsViewModel _allPositionsViewModel;

        //Weird member to make sure I don't select a selected index twice
        private int _previousSelectedIndex;

        /// <summary>
        /// Constructor
        /// </summary>
        public AllPositionsView()
        {

            InitializeComponent();

            d_grdAllPositionsView.Background = Brushes.Transparent;

            // The panel starts hidden because no row is selected yet; Hidden keeps its layout
            // space, unlike Collapsed.
            d_stpActions.Visibility = Visibility.Hidden;

            // -1 matches the list's SelectedIndex when nothing is selected, so the first click on
            // any row is treated as new.
            _previousSelectedIndex = -1;

        }


        // Gets/Sets for the AllPositions class
        //

        public AllPositionsViewModel AllPositionsViewModel
        {

            get
            {
                return _allPositionsViewModel;
            }

            // Setting DataContext here is what makes the XAML bindings read from the new view
            // model; the action handlers use the field.
            set
            {
                // Set the ViewModel
                //
                _allPositionsViewModel = value;

                // Bind the view to the view model
                //
                DataContext = _allPositionsViewModel;
                
            }

        }

        private void d_btnModify_Click(object sender, RoutedEventArgs e)
        {
            _allPositionsViewModel.ModifyThisPosition(
                                new SingleEventArg<SpreadPositionViewModel> (
                                (SpreadPositionViewModel) d_ListView.SelectedItem));
        }

        private void d_lvFillHistory_Loaded(object sender, RoutedEventArgs e)
        {
            // Sets the starting order to Symbol ascending, with no arrow adorner shown and
            // _CurSortCol still null.
            d_ListView.Items.SortDescriptions.Add(new SortDescription("Symbol", ListSortDirection.Ascending));

        }

        private void GridViewColumnHeader_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {

        }

        /// <summary>
        /// The arrow currently drawn on the sorted header; Sort_Click reads its Direction to decide
        /// whether to flip the order.
        /// </summary>
        private SortAdorner _CurAdorner;
        private GridViewColumnHeader _CurSortCol;
        private void Sort_Click(object sender, RoutedEventArgs e)
        {
            GridViewColumnHeader currentHeader = sender as GridViewColumnHeader;
            // Each header's Tag names the row member that its column shows.
            string sortBy = currentHeader.Tag as string;
            if (_CurSortCol != null)
            {
                AdornerLayer.GetAdornerLayer(_CurSortCol).Remove(_CurAdorner);
                d_ListView.Items.SortDescriptions.Clear();
            } 
 
            ListSortDirection newDir = ListSortDirection.Ascending; 
            // Clicking the same header while it is ascending switches to descending; any other
            // case sorts ascending. So repeated clicks on one header go ascending, descending,
            // ascending.
            if (_CurSortCol == currentHeader && _CurAdorner.Direction == newDir) 
            { 
                newDir = ListSortDirection.Descending; 
            } 
 
            // The adorner is replaced on each click, so only the newest header shows an arrow.
            _CurSortCol = currentHeader; 
            _CurAdorner = new SortAdorner(_CurSortCol, newDir); 
            AdornerLayer.GetAdornerLayer(_CurSortCol).Add(_CurAdorner); 
            d_ListView.Items.SortDescriptions.Add(new SortDescription(sortBy, newDir)); 
        }

        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {
        }

        private void MenuItemFlatten_Click(object sender, RoutedEventArgs e)
        {
            _allPositionsViewModel.FlattenThisPosition(
                    new SingleEventArg<SpreadPositionViewModel>(
                    (SpreadPositionViewModel)d_ListView.SelectedItem));
        }

        private void MenuItemModify_Click(object sender, RoutedEventArgs e)
        {
            _allPositionsViewModel.ModifyThisPosition(
                                new SingleEventArg<SpreadPositionViewModel>(
                                (SpreadPositionViewModel)d_ListView.SelectedItem));
        }

        /// <summary>
        /// For example, clicking row 2 stores 2. Clicking row 2 again finds it equal and sets
        /// SelectedIndex to -1. SelectionChanged then hides the panel and resets the stored index
        /// to -1.
        /// </summary>
        private void d_ListView_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // See if the click is the same as the last click if so set selectIndex to -1 
            if (d_ListView.SelectedIndex != _previousSelectedIndex)
            { _previousSelectedIndex = d_ListView.SelectedIndex; }
            else
            { d_ListView.SelectedIndex = -1; }

        }

        private void d_ListView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            //// Now that we have a selection, make the stack panel visible

            if (d_ListView.SelectedIndex != -1)
            {
                d_stpActions.Visibility = Visibility.Visible;
            }
            else
            {
                d_stpActions.Visibility = Visibility.Hidden;
                // Resetting here lets the next click on any row, including the one just
                // deselected, select it again.
                _previousSelectedIndex = -1;
            }
        }


        private void d_cmdAnalyze_Click(object sender, RoutedEventArgs e)
        {

            // The view is built around the selected row's view model, and subscribers to
            // AnalyzeClicked receive it as the event argument.
            SpreadPositionView ov = 
                new SpreadPositionView((SpreadPositionViewModel) d_ListView.SelectedItem);
            FireEvent.FireSingleEventArg(AnalyzeClicked, this, ov);
        }

        private void MenuItemAnalyze_Click(object sender, RoutedEventArgs e)
        {

        }

    }
}
