using System;
using System.Windows;
using ValreNex.OptionNavigator.CoreResources;
using ValreNex.OptionNavigator.Models.MarketClasses;
using ValreNex.OptionNavigator.Models.MarketInterfaces;
using ValreNex.OptionNavigator.Controllers.ClientControllers;

namespace ValreNex.OptionNavigator.Views.Chain
{
    public partial class OptionSeriesControl2
    {
        /// <summary>
        /// Used to raise the Collapsed event.
        /// </summary>
        public event EventHandler Collapsed;

        /// <summary>
        /// Used to raise the Expanded event.
        /// </summary>
        public event EventHandler Expanded;

        /// <summary>
        /// Used to raise the SpreadSelected event.
        /// </summary>
        public event CoreResources.EventHelpers.DoubleArgEventHandler<Spread, Direction> SpreadSelected;

        /// <summary>
        /// Used to raise the MouseInBidAsk event.
        /// </summary>
        public event CoreResources.EventHelpers.DoubleArgEventHandler<OptionType, Direction> MouseInBidAsk;

        #region Control Events

        /// <summary>
        /// Handles the Collapsed event of the d_cmdCollapse control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void d_cmdCollapse_Collapsed(object sender, EventArgs e)
        {
            // Exceptions are logged rather than rethrown so a failure while tearing down rows
            // cannot escape into the collapse button's event dispatch.
            try
            {
                Collapse();
            }
            catch (Exception exc)
            {
                Log.Error(exc);
            }
        }

        /// <summary>
        /// Handles the Expanded event of the d_cmdCollapse control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void d_cmdCollapse_Expanded(object sender, System.EventArgs e)
        {
            // Exceptions are logged rather than rethrown so a failed series load or row build
            // cannot escape into the collapse button's event dispatch.
            try
            {
                Expand();
            }
            catch (Exception exc)
            {
                Log.Error(exc);
            }
        }
        #endregion

        #region UserControl Events

        /// <summary>
        /// Handles the Unloaded event of the UserControl control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // A control that was never expanded has no series, so there is nothing to
                // unsubscribe.
                if (OptionSeries != null)
                {
                    // Unloading drops only the primary series; an alternate calendar series is
                    // unsubscribed only by Collapse.
                    ChainMgr.Instance().UnsubscribeOptionSeries(OptionSeries);
                }
            }
            catch (Exception exc)
            {
                Log.Error(exc);
            }
        }

        #endregion

        #region Row Events

        /// <summary>
        /// Handles the PutClicked event of the Row control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="ValreNex.OptionNavigator.CoreResources.EventHelpers.SingleEventArg&lt;Direction&gt;"/> instance containing the event data.</param>
        private void Row_PutClicked(object sender, CoreResources.EventHelpers.SingleEventArg<Direction> e)
        {
            try
            {
                // The sender must be a row; any other sender, or no SpreadSelected subscribers,
                // makes the click a no-op.
                OptionSeriesRow row = sender as OptionSeriesRow;
                if (row != null && SpreadSelected != null)
                {
                    // The row's put spread is copied, so flipping directions below changes only
                    // the copy and not the spread the row keeps displaying.
                    Spread spread = new Spread(row.SpreadPut);
                    // Rows build every spread as a buy, so a sell is shown by inverting each leg:
                    // Buy becomes Sell and anything else becomes Buy.
                    if (e.ArgumentT == Models.MarketInterfaces.Direction.Sell)
                    {
                        foreach (Leg leg in spread.LegsDeprecated)
                        {
                            leg.Direction = leg.Direction == Models.MarketInterfaces.Direction.Buy ? Direction.Sell : Direction.Buy;
                        }
                    }
                    // The direction clicked is passed along as well, because after the flip the
                    // spread alone no longer says whether the user bought or sold.
                    SpreadSelected(this, new CoreResources.EventHelpers.DoubleArgEvent<Spread, Direction>(spread, e.ArgumentT));
                }
            }
            catch (Exception exc)
            {
                Log.Error(exc);
            }
        }

        /// <summary>
        /// Handles the CallClicked event of the Row control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="ValreNex.OptionNavigator.CoreResources.EventHelpers.SingleEventArg&lt;Direction&gt;"/> instance containing the event data.</param>
        private void Row_CallClicked(object sender, CoreResources.EventHelpers.SingleEventArg<Direction> e)
        {
            try
            {
                // Mirrors Row_PutClicked, using the call-side spread.
                OptionSeriesRow row = sender as OptionSeriesRow;
                if (row != null && SpreadSelected != null)
                {
                    // Copied so inverting the legs for a sell leaves the row's own spread as a
                    // buy.
                    Spread spread = new Spread(row.SpreadCall);
                    if (e.ArgumentT == Models.MarketInterfaces.Direction.Sell)
                    {
                        foreach (Leg leg in spread.LegsDeprecated)
                        {
                            leg.Direction = leg.Direction == Models.MarketInterfaces.Direction.Buy ? Direction.Sell : Direction.Buy;
                        }
                    }
                    SpreadSelected(this, new CoreResources.EventHelpers.DoubleArgEvent<Spread, Direction>(spread, e.ArgumentT));
                }
            }
            catch (Exception exc)
            {
                Log.Error(exc);
            }
        }

        /// <summary>
        /// Handles the MouseInBidAsk event of the Row control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="CoreResources.EventHelpers.DoubleArgEvent&lt;OptionType, Direction&gt;"/> instance containing the event data.</param>
        private void Row_MouseInBidAsk(object sender, CoreResources.EventHelpers.DoubleArgEvent<OptionType, Direction> e)
        {
            try
            {
                // The row's event args are forwarded unchanged, with this control as the sender.
                if (MouseInBidAsk != null)
                {
                    MouseInBidAsk(this, e);
                }
            }
            catch (Exception exc)
            {
                Log.Error(exc);
            }
            
        }

        #endregion

        /// <summary>
        /// Callers can use this to supply a series for a descriptor.
        /// </summary>
        public delegate OptionSeries SeriesDescriptorHandler(OptionSeriesDescriptor descriptor);
        public delegate void SeriesHandler(OptionSeries series);
    }
}
