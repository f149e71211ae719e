/*
 * Shows one spread position as a WPF control: its symbol, quantity, direction, equity, cost basis,
 * delta, bid and ask, an optional expiration, and a stack with one fill view per fill. Assigning
 * the view model rebuilds every label and fill view through UpdateView, while UpdatePrices and
 * CaculateGreeks refresh only price and delta labels. Collapse and Expand hide or restore the
 * fills area by changing its border height, with the _collapsed flag keeping each call idempotent.
 * The flatten and create-order buttons pass straight through to the view model.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

using ValreNex.OptionNavigator.Controllers.ClientControllers;
using ValreNex.OptionNavigator.CoreResources;
using ValreNex.OptionNavigator.Models.MarketClasses;
using ValreNex.OptionNavigator.Models.MarketClasses.Options;
using ValreNex.OptionNavigator.Models.MarketInterfaces;
using ValreNex.OptionNavigator.Models.MathLib;
using ValreNex.OptionNavigator.ViewModels.MarketViewModels;
using ValreNex.OptionNavigator.Views.GenericControls;
using ValreNex.OptionNavigator.Views.WPFControls;

namespace ValreNex.OptionNavigator.Views.MarketControls
{
    using ValreNex.OptionNavigator.Views.MarketControls.ViewModels;

    /// <summary> Interaction logic for PositionView.xaml </summary>
    public partial class SpreadPositionView:
        UserControl,
        IMarqueeItem
    {
        #region events and delegates

        #endregion

        #region public properties

        public BeginDragHandler BeginDrag
        {
            get;
            set;
        }

        /// <summary>
        /// A height of zero hides the fills border but leaves it in the layout; the early return
        /// makes repeated calls harmless.
        /// </summary>
        public void Collapse()
        {
            if( _collapsed ) {
                return;
            }

            d_cmdCollapse.IsEnabled = true;
            _collapsed = true;

            d_brdFillViews.Height = 0;
        }

        /// <summary>
        /// Created on the first read, so callers never get null and later reads share the same
        /// list.
        /// </summary>
        public List<UIElement> Columns
        {
            get {
                if( _listColumns == null ) {
                    _listColumns = new List<UIElement>();
                }

                return _listColumns;
            }
        }

        /// <summary>
        /// NaN restores auto sizing, so the border grows back to fit the fill views it holds.
        /// </summary>
        public void Expand()
        {
            if( !_collapsed ) {
                return;
            }

            d_cmdCollapse.IsEnabled = true;
            _collapsed = false;

            d_brdFillViews.Height = Double.NaN;
        }

        /// <summary>
        /// Only a different instance triggers a refresh. Reassigning the same one leaves the labels
        /// as they are. The value must be non-null, because UpdateView reads through it.
        /// </summary>
        public SpreadPositionViewModel SpreadPositionViewModel
        {
            get {
                return _spreadPositionViewModel;
            }
            set {
                if( _spreadPositionViewModel != value ) {
                    _spreadPositionViewModel = value;
                    this.UpdateView();
                }
            }
        }

        public IMarqueeDropZone ParentDropZone
        {
            get;
            set;
        }

        /// <summary>
        /// Rebuilds the whole view from the current view model, including a new set of fill views.
        /// </summary>
        public void UpdateView()
        {
            d_lblSymbol.Content = SpreadPositionViewModel.SpreadPosition.Security.Symbol;
            d_lblLastModifiedTime.Content = SpreadPositionViewModel.SpreadPosition.LastModifiedTime;
            d_lblQuantity.Content = SpreadPositionViewModel.Quantity;
            d_lblDirection.Content = SpreadPositionViewModel.Direction;
            d_lblOpenEquity.Content = SpreadPositionViewModel.SpreadPosition.OpenEquity.ToString( "C" );
            d_lblCostBasis.Content = SpreadPositionViewModel.CostBasis.ToString( "C" );
            d_lblDelta.Content = SpreadPositionViewModel.SpreadPosition.Delta.ToString( "#.00" );

            d_lblBid.Content = SpreadPositionViewModel.Bid.ToString( "C" );
            d_lblAsk.Content = SpreadPositionViewModel.Ask.ToString( "C" );

            DateTime _expiration;

            // Expiration reports whether a date exists. When it returns false, the label is
            // collapsed and takes no space.
            if( SpreadPositionViewModel.Expiration( out _expiration ) ) {
                d_lblExpiration.Visibility = Visibility.Visible;
                d_lblExpiration.Content = _expiration;
            }
            else {
                d_lblExpiration.Visibility = Visibility.Collapsed;
            }

            d_cmdSubmit.Visibility = Visibility.Visible;
            d_cmdFlatten.Visibility = Visibility.Visible;

            // Clearing first keeps repeated refreshes from stacking duplicate fill views.
            d_stkFillViews.Children.Clear();

            FillViewModel _fillVM;
            FillView _fillView;
            
            foreach( FillNew _fill in SpreadPositionViewModel.SpreadPosition.Fills ) {
                _fillVM = new FillViewModel( _fill );
                _fillView = new FillView( _fillVM );
                d_stkFillViews.Children.Add( _fillView );
            }

            // A second pass runs after every fill view is in the stack, so each one fills its own
            // labels.
            foreach( FillView _fillView2 in d_stkFillViews.Children ) {
                _fillView2.UpdateView();
            }

            ColorSpreadPositionViewByStatus(); 

            // A position with zero fills shows no empty stack.
            if( d_stkFillViews.Children.Count == 0 ) {
                d_stkFillViews.Visibility = Visibility.Collapsed;
            }
            else {
                d_stkFillViews.Visibility = Visibility.Visible;
            }
        }

        #endregion

        #region public methods

        /// <summary>
        /// InitializeComponent must run before the view model is assigned, because the setter's
        /// UpdateView writes to named elements. The view then starts collapsed.
        /// </summary>
        public SpreadPositionView( SpreadPositionViewModel openPos )
        {
            InitializeComponent();

            SpreadPositionViewModel = openPos;

            Collapse();
        }

        #endregion

        #region private methods

        private void CollapseAllButtons()
        {

        }

        /// <summary>
        /// FindResource searches this element's resources, then its ancestors, then the
        /// application's, and throws if no "Blue4" key is found.
        /// </summary>
        private void ColorSpreadPositionViewByStatus()
        {
            beveledRect.EdgeColor = ( Color )FindResource( "Blue4" );
        }

        private void d_cmdCancel_Click( object sender, RoutedEventArgs e )
        {
        }

        private void d_cmdCancelEditName_Click( object sender, RoutedEventArgs e )
        {
        }

        private void d_cmdCancelEdits_Click( object sender, RoutedEventArgs e )
        {
        }

        /// <summary>
        /// Exceptions are logged here rather than escaping the event handler.
        /// </summary>
        private void d_cmdCollapse_Collapsed( object sender, EventArgs e )
        {
            try {
                Collapse();
            }
            catch( Exception ex ) {
                Log.Error( ex );
            }
        }

        /// <summary>
        /// Logs exceptions the same way the collapse handler does.
        /// </summary>
        private void d_cmdCollapse_Expanded( object sender, EventArgs e )
        {
            try {
                Expand();
            }
            catch( Exception ex ) {
                Log.Error( ex );
            }
        }

        private void d_cmdCreateOrder_Click( object sender, RoutedEventArgs e )
        {
            SpreadPositionViewModel.CreateOrder();
        }

        private void d_cmdEditName_Click( object sender, RoutedEventArgs e )
        {
        }

        private void d_cmdFlatten_Click( object sender, RoutedEventArgs e )
        {
            SpreadPositionViewModel.FlattenSpreadPosition();
        }

        #endregion

        #region internal methods

        /// <summary>
        /// Refreshes only quotes and open equity, without rebuilding the fills. The "#.00" format
        /// prints 1.5 as "1.50" and 0.5 as ".50".
        /// </summary>
        internal void UpdatePrices()
        {
            d_lblBid.Content = SpreadPositionViewModel.Bid.ToString("#.00");
            d_lblAsk.Content = SpreadPositionViewModel.Ask.ToString("#.00");
            d_lblOpenEquity.Content = SpreadPositionViewModel.SpreadPosition.OpenEquity.ToString("C");
        }


        /// <summary>
        /// Refreshes only the delta label, using the same format as UpdateView. For example, 0.25
        /// shows as ".25".
        /// </summary>
        internal void CaculateGreeks() 
        {
            d_lblDelta.Content = _spreadPositionViewModel.SpreadPosition.Delta.ToString("#.00");
        }
        #endregion

        #region private members

        /// <summary>
        /// Starts false, so the constructor's Collapse call passes its guard and actually collapses
        /// the view.
        /// </summary>
        private bool _collapsed = false;
        private List< UIElement > _listColumns;
        private SpreadPositionViewModel _spreadPositionViewModel;

        #endregion


    }
}
