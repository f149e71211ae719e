using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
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
using ValreNex.OptionNavigator.Models.MarketInterfaces;



namespace ValreNex.OptionNavigator.Views.Portfolio.Views
{
    /// <summary>
    /// Interaction logic for AllOrdersView.xaml
    /// </summary>
    public partial class AllOrdersView : UserControl
    {
        // Strongly Typed Event Handlers

        // AnalyzeClicked Event

        public event
            SingleEventArgHandler<OrderView>
            AnalyzeClicked;

        // Properties

        // ViewModel

        private AllOrdersViewModel _allOrdersViewModel;

        //Weird member to make sure I don't select a selected index twice
        private int _previousSelectedIndex;

        /// <summary>
        /// Constructor
        /// </summary>
        public AllOrdersView()
        {
            InitializeComponent();

            d_grdAllOrdersView.Background = Brushes.Transparent;

            // The legs area stays collapsed until a row is first selected; clearing the selection
            // does not collapse it again.
            d_LegsLabel.Visibility = Visibility.Collapsed;
            d_OrderItemListView.Visibility = Visibility.Collapsed;

            // Hidden rather than Collapsed, so the panel keeps its place in the grid while it
            // cannot be seen.
            d_stpActions.Visibility = Visibility.Hidden;

            // -1 matches the ListView's own value for no selection.
            _previousSelectedIndex = -1;
            
        }

        private void d_lvFillHistory_Loaded(object sender, RoutedEventArgs e)
        {
            // The list starts sorted by symbol (the orders' BaseName) ascending with no arrow shown,
            // and _CurSortCol stays null until a header is clicked. This handler is also hooked to
            // the legs list, so each time either list loads another symbol sort is added to the
            // main list.
            d_ListView.Items.SortDescriptions.Add(new SortDescription("BaseName", ListSortDirection.Ascending));

        }

        public AllOrdersViewModel AllOrdersViewModel
        {

            get
            {
                return _allOrdersViewModel;
            }

            set
            {

            
                // Set the ViewModel
                //
                _allOrdersViewModel = value;


                // Bind the view to the view model

                DataContext = _allOrdersViewModel;
                
            }

        }

    
        private void d_btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Each action casts SelectedItem to OrderNewViewModel, so it relies on a row being
            // selected. The buttons are only visible while one is, but the context menu can be
            // opened with nothing selected.
            _allOrdersViewModel.DeleteThisOrder((OrderNewViewModel)d_ListView.SelectedItem);

        }

        private void d_btnModify_Click(object sender, RoutedEventArgs e)
        {
            _allOrdersViewModel.ModifyThisOrder((OrderNewViewModel)d_ListView.SelectedItem);

        }

        private void d_btnPark_Click(object sender, RoutedEventArgs e)
        {
            _allOrdersViewModel.ParkThisOrder((OrderNewViewModel)d_ListView.SelectedItem);

        }

        private void d_btnSubmit_Click(object sender, RoutedEventArgs e)
        {
            _allOrdersViewModel.SubmitThisOrder((OrderNewViewModel)d_ListView.SelectedItem);

        }

        private void d_cmdAnalyze_Click(object sender, RoutedEventArgs e)
        {
            // The order is wrapped in a new OrderView, and hosts listening to AnalyzeClicked show
            // it; this view does not display it.
            OrderView ov = new OrderView((OrderNewViewModel)d_ListView.SelectedItem);
            FireEvent.FireSingleEventArg(AnalyzeClicked, this, ov);
        }

        /// <summary>
        /// Clicking the row that is already selected clears the selection, so a second click hides
        /// the action panel. SelectionChanged resets the remembered index to -1 when the selection
        /// is cleared, so the next click on any row selects it again.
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
                // Now Lets go to the exact location in the list view and move the stack to there

                d_LegsLabel.Visibility   = Visibility.Visible;
                d_OrderItemListView.Visibility = Visibility.Visible;

                // Compute the visible y location of the action panel

                double YLocation = Math.Max(d_ListView.SelectedIndex * 25 - 70, 10);

                // Rows are taken as about 25 units tall, and the panel is raised 70 above the
                // selected row so it sits near it. Math.Max keeps it at least 10 from the top,
                // e.g. index 2 gives 50 - 70 = -20, so 10; index 6 gives 150 - 70 = 80.
                d_stpActions.Margin = new Thickness(10, YLocation, 0, 0);

                // Compute what actions are possible

                OrderNewViewModel or = (OrderNewViewModel) d_ListView.SelectedItem;

                // Only Working and Parked orders show actions. A Working order can be parked but
                // not submitted; a Parked order can be submitted but not parked again. Every other
                // status hides the whole panel.
                if (or.Status == OrderStatus.Working)
                {
                    d_stpActions.Visibility = Visibility.Visible;
                    d_btnCancel.Visibility = Visibility.Visible;
                    d_btnModify.Visibility = Visibility.Visible;
                    d_btnPark.Visibility = Visibility.Visible;
                    d_btnSubmit.Visibility = Visibility.Collapsed;
                    d_btnAnalyze.Visibility = Visibility.Visible;
                }
                else if (or.Status == OrderStatus.Parked)
                {
                    d_stpActions.Visibility = Visibility.Visible;
                    d_btnCancel.Visibility = Visibility.Visible;
                    d_btnModify.Visibility = Visibility.Visible;
                    d_btnPark.Visibility = Visibility.Collapsed;
                    d_btnSubmit.Visibility = Visibility.Visible;
                    d_btnAnalyze.Visibility = Visibility.Visible;
                }
                else
                {
                    d_stpActions.Visibility = Visibility.Hidden;
                }
            }
            else
            {
                d_stpActions.Visibility = Visibility.Hidden;
                _previousSelectedIndex = -1;
            }
        }

        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {

            // Does the same as the Analyze button.
            OrderView ov = new OrderView((OrderNewViewModel)d_ListView.SelectedItem);
            FireEvent.FireSingleEventArg(AnalyzeClicked, this, ov);
        }

        private void MenuItemDelete_Click(object sender, RoutedEventArgs e)
        {
            _allOrdersViewModel.DeleteThisOrder((OrderNewViewModel)d_ListView.SelectedItem);

        }

        private void MenuItemModify_Click(object sender, RoutedEventArgs e)
        {
            _allOrdersViewModel.ModifyThisOrder((OrderNewViewModel)d_ListView.SelectedItem);

        }

        private void MenuItemPark_Click(object sender, RoutedEventArgs e)
        {
            _allOrdersViewModel.ParkThisOrder((OrderNewViewModel)d_ListView.SelectedItem);

        }

        private void MenuItemSubmit_Click(object sender, RoutedEventArgs e)
        {
            _allOrdersViewModel.SubmitThisOrder((OrderNewViewModel)d_ListView.SelectedItem);

        }

        private SortAdorner _CurAdorner;
        private GridViewColumnHeader _CurSortCol;
        private void Sort_Click(object sender, RoutedEventArgs e)
        {
            GridViewColumnHeader currentHeader = sender as GridViewColumnHeader;
            // Each header's Tag names the row member that its column shows.
            string sortBy = currentHeader.Tag as string;
            if (_CurSortCol != null)
            {
                // The old arrow and sort are removed before the new ones are added, so at most one
                // column ever shows an arrow and sorts the list.
                AdornerLayer.GetAdornerLayer(_CurSortCol).Remove(_CurAdorner);
            }
            d_ListView.Items.SortDescriptions.Clear();

            ListSortDirection newDir = ListSortDirection.Ascending;
            // Only a second click on the same header that is already ascending flips to
            // descending; any other header, or a third click, starts again at ascending.
            if (_CurSortCol == currentHeader && _CurAdorner.Direction == newDir)
            {
                newDir = ListSortDirection.Descending;
            }

            _CurSortCol = currentHeader;
            _CurAdorner = new SortAdorner(_CurSortCol, newDir);
            AdornerLayer.GetAdornerLayer(_CurSortCol).Add(_CurAdorner);
            d_ListView.Items.SortDescriptions.Add(new SortDescription(sortBy, newDir));
        }
    }

}
