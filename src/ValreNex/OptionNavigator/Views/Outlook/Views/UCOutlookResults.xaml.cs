/*
 * Code-behind for a list of OutlookResult rows shown in a GridView: the user can park, remove,
 * analyze or buy the spread of a row, the last column is kept stretched to fill the list, and
 * clicking a column header sorts by it while an arrow on that header shows the direction. Buying
 * opens an inline order editor and disables the list until one of the editor's park, place or
 * cancel events closes it again. Parking and submitting go through PortfolioMgr.Instance, analysis
 * through AnalyzerFactory.Instance, and handler failures are logged rather than rethrown.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Collections.ObjectModel;

using ValreNex.OptionNavigator.Controllers.Outlook;
using ValreNex.OptionNavigator.Controllers.ClientControllers;
using ValreNex.OptionNavigator.Models.MarketClasses;
using ValreNex.OptionNavigator.Models.MarketClasses.Options;
using ValreNex.OptionNavigator.Views.Analyzer;
using ValreNex.OptionNavigator.CoreResources;

namespace ValreNex.OptionNavigator.Views.Outlook.Views
{
    public partial class UCOutlookResults : UserControl
    {
        /// <summary>
        /// The header currently sorted on and the arrow drawn on it; both stay null until the first
        /// header click, and Sort_Click replaces them together.
        /// </summary>
        private SortAdorner _curAdorner;
        private GridViewColumnHeader _curSortCol;
        
        private ObservableCollection<OutlookResult> outlookResults = new ObservableCollection<OutlookResult>( new List<OutlookResult>());
       
        public event EventHandler SelectPortfolio;
        public event EventHandler SetupClick;

        public UCOutlookResults()
        {
            InitializeComponent();
        }

        public ObservableCollection<OutlookResult> OutlookResults
        {
            get { return outlookResults; }
            set { 
                // Replacing the collection also rebinds the list view, so rows later added to or
                // removed from the new collection show up in the list.
                outlookResults = value;
                lstvOutlookResults.ItemsSource = outlookResults;
            }
        }

        /// <summary>
        /// The getter returns a copy, so changes to the returned list do not reach the view; the
        /// setter wraps the given list in a new observable collection and rebinds through
        /// OutlookResults.
        /// </summary>
        public List<OutlookResult> OutlookResultsList
        {
            get
            {
                List<OutlookResult> temp = new List<OutlookResult>();
                foreach (OutlookResult res in outlookResults)
                {
                    temp.Add(res);
                }

                return temp;
            }
            set
            {
                OutlookResults = new ObservableCollection<OutlookResult>(value);
            }
        }

        private void btnPark_Click(object sender, RoutedEventArgs e)
        {
            // Parks the spread of every selected row; the rows themselves stay in the list.
            foreach (OutlookResult res in lstvOutlookResults.SelectedItems)
            {
                PortfolioMgr.Instance.ParkSpreadOrder(res.Spread);
            }
        }

        private void btnRemove_Click(object sender, RoutedEventArgs e)
        {
            if(lstvOutlookResults.SelectedItems.Count > 0)
            {
                // Walking backwards keeps the indexes below x valid after a removal, and the break
                // leaves the selection loop right after removing, since removing a row can change
                // SelectedItems while it is being enumerated.
                for(int x = outlookResults.Count -1 ; x >=0 ; x--)
                {
                    foreach (OutlookResult res in lstvOutlookResults.SelectedItems)
                    {
                        if (res == outlookResults[x])
                        {
                            outlookResults.Remove(res);
                            break;
                        }
                    }
                }
            }
        }

        #region autoresizing
        public void listView_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            ResizeGrid();
        }

        private void ResizeGrid()
        {
            GridView view = lstvOutlookResults.View as GridView;

            double newSize = 0;

            int x = 0;
            double totalHiddenSize = 0;

            // Sums every column but the last, which gets what is left of the list's width: a list
            // 800 wide whose other columns total 650 gives the last column 150, and it is set to 0
            // when the others already fill the list.
            for (x = 0;  x < view.Columns.Count - 1; x++)
            {
                totalHiddenSize += view.Columns[x].ActualWidth;
            }

            newSize = lstvOutlookResults.ActualWidth - totalHiddenSize;

            if (newSize > 0)
            {
                view.Columns[view.Columns.Count - 1].Width = newSize;
            }
            else
            {
                view.Columns[view.Columns.Count - 1].Width = 0;
            }
        }
        #endregion

        #region sorting
        private void lstvOutlookResults_Loaded(object sender, RoutedEventArgs e)
        {
            // Starts the list sorted by ExpectedResult ascending; Sort_Click later clears this and
            // sets its own key.
            lstvOutlookResults.Items.SortDescriptions.Add(new System.ComponentModel.SortDescription("ExpectedResult", System.ComponentModel.ListSortDirection.Ascending));
        }

        private void Sort_Click(object sender, RoutedEventArgs e)
        {
            // Each header's Tag has to hold the name of the property to sort on.
            GridViewColumnHeader headerClicked = sender as GridViewColumnHeader;

            // Get the field to which to bind
            string bindingField = headerClicked.Tag as string;

            if (_curSortCol != null)
            {
                AdornerLayer.GetAdornerLayer(_curSortCol).Remove(_curAdorner);
            }
            // Only one sort key is kept at a time.
            lstvOutlookResults.Items.SortDescriptions.Clear();

            // By default, set the sort direction to ascending
            System.ComponentModel.ListSortDirection newDir = System.ComponentModel.ListSortDirection.Ascending;

            // See if this is a new or existing select column
            if (_curSortCol == headerClicked && _curAdorner.Direction == newDir)
                newDir = System.ComponentModel.ListSortDirection.Descending;

            // Store the new sort information
            _curSortCol = headerClicked;
            // Clicking the column already sorted ascending switches it to descending; any other
            // click, whether on a new column or on one already descending, sorts ascending, so
            // repeated clicks on one header alternate.
            _curAdorner = new SortAdorner(_curSortCol, newDir);
            AdornerLayer.GetAdornerLayer(_curSortCol).Add(_curAdorner);
            lstvOutlookResults.Items.SortDescriptions.Add(
            new System.ComponentModel.SortDescription(bindingField, newDir));
        }

        private void GridViewColumnHeader_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            GridView view = lstvOutlookResults.View as GridView;

            if (view != null)
            { // this step eliminates the "empty column".
                foreach (GridViewColumn column in view.Columns)
                {
                    // Setting an auto width to its actual width and back to NaN makes WPF measure
                    // the column again to fit its content; columns that had a fixed width also end
                    // up auto-sized here.
                    if (Double.IsNaN(column.Width))
                    {
                        column.Width = column.ActualWidth;
                    }
                    column.Width = Double.NaN;
                }
            }
            // After the columns refit, the last one is stretched again to fill the list.
            ResizeGrid();
        }
        #endregion

        #region colClick
        private void d_imgAnalyze_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Each row image carries its OutlookResult in Tag; if that is missing, the call
                // below throws and the exception is logged.
                OutlookResult _selectedOutlookResult = ((Image)sender).Tag as OutlookResult;

                AnalyzerFactory.Instance.ShowAnalyzerWindow(_selectedOutlookResult.Spread);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        private void d_imgPark_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                OutlookResult _selectedOutlookResult = ((Image)sender).Tag as OutlookResult;
                if (_selectedOutlookResult != null)
                    PortfolioMgr.Instance.ParkSpreadOrder(_selectedOutlookResult.Spread);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        private void d_imgBuy_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Only the spread's first order is loaded into the editor, with noon today passed
                // as the third argument; a spread without orders leaves the editor hidden.
                OutlookResult _selectedOutlookResult = ((Image)sender).Tag as OutlookResult;

                // prepare the order editor
                if (_selectedOutlookResult.Spread.Orders.Count > 0)
                {
                    d_orderEditor.SetOrder(
                        _selectedOutlookResult.Spread.Orders[0], null, DateTime.Today.AddHours(12));
                    d_brdrOrder.Visibility = Visibility.Visible;
                    // The list stays disabled until one of the three editor handlers below
                    // re-enables it.
                    lstvOutlookResults.IsEnabled = false;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        /// <summary>
        /// Parking the order.
        /// </summary>
        private void d_orderEditor_ParkOrderClicked(object sender, EventArgs e)
        {
            try
            {
                // The overlay closes and the list is re-enabled before parking, so a failure in
                // ParkSpread is only logged and leaves the view usable; the edited order, not the
                // row's original spread, is wrapped in a new Spread.
                d_brdrOrder.Visibility = Visibility.Collapsed;
                lstvOutlookResults.IsEnabled = true;
                PortfolioMgr.Instance.ParkSpread(new Spread(new SpreadNew(d_orderEditor.Order, true)));
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        /// <summary>
        /// Placing the order.
        /// </summary>
        private void d_orderEditor_PlaceOrderClicked(object sender, EventArgs e)
        {
            try
            {
                lstvOutlookResults.IsEnabled = true;
                d_brdrOrder.Visibility = Visibility.Collapsed;
                // Submits the edited order as a new spread, passing an empty string as the second
                // argument.
                PortfolioMgr.Instance.SubmitSpread(new Spread(new SpreadNew(d_orderEditor.Order, true)),"");
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        /// <summary>
        /// Cancelling the order.
        /// </summary>
        private void d_orderEditor_CancelOrderClicked(object sender, EventArgs e)
        {
            try
            {
                // Cancelling only closes the editor; nothing is parked or submitted.
                lstvOutlookResults.IsEnabled = true;
                d_brdrOrder.Visibility = Visibility.Collapsed;
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }
        #endregion colClick
    }

    #region sort adorners

    /// <summary>
    /// Draws the sort-direction triangle at the right of a column header; Sort_Click adds and
    /// removes it through the header's adorner layer and reads Direction to choose the order for
    /// the next click.
    /// </summary>
    public class SortAdorner : Adorner
    {
        /// <summary>
        /// A 10 by 5 triangle whose point is at the bottom (y grows downward) for ascending, and
        /// the same shape pointing up for descending.
        /// </summary>
        private static readonly Geometry _AscGeometry =
        Geometry.Parse("M 0,0 L 10,0 L 5,5 Z");

        private static readonly Geometry _DescGeometry =
        Geometry.Parse("M 0,5 L 10,5 L 5,0 Z");

        public SortAdorner(UIElement element, System.ComponentModel.ListSortDirection dir) : base(element)
        {
            Direction = dir;
        }

        public System.ComponentModel.ListSortDirection Direction { get; private set; }

        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);

            Size adornedElementSize = AdornedElement.RenderSize;
            // Headers narrower than 20 get no arrow, since the 10-wide triangle starts 15 from the
            // right edge.
            if (adornedElementSize.Width < 20)
                return;

            // Places the triangle 15 from the right edge and centers its 5-unit height, so a 120
            // by 25 header puts it at (105, 10); Pop afterwards undoes the transform.
            drawingContext.PushTransform(
                new TranslateTransform(
                    AdornedElement.RenderSize.Width - 15,
                    (AdornedElement.RenderSize.Height - 5) / 2));

            drawingContext.DrawGeometry(Brushes.Black, null,
                (Direction == System.ComponentModel.ListSortDirection.Ascending ? _AscGeometry : _DescGeometry));

            drawingContext.Pop();
        }
    }
    #endregion sort adorners
}
