/*
 * Wraps a list of OrderNew models in OrderNewViewModel items held in an observable collection, so
 * bound views see each add and clear. The constructor and CreateNewOrders both build one view
 * model per order, and CreateNewOrders refills the same collection rather than creating a new one.
 * Per-order actions come in through the ...ThisOrder methods and leave as events carrying the
 * underlying OrderNew. UpdatePrices and UpdateView pass a refresh on to every order.
 */
using System.Collections.Generic;
using ValreNex.OptionNavigator.CoreResources.EventHelpers;
using ValreNex.OptionNavigator.Models.MarketClasses.Options;
using ValreNex.OptionNavigator.Views.MarketControls.ViewModels;
using System.Collections.ObjectModel;
using System.Linq;

namespace ValreNex.OptionNavigator.Views.Portfolio.ViewModels
{
    public class AllOrdersViewModel
    {
        public ObservableCollection<OrderNewViewModel> Orders { get { return _orders; } }

        private ObservableCollection<OrderNewViewModel> _orders;

        public AllOrdersViewModel(List<OrderNew> orders)
        {
            _orders = new ObservableCollection<OrderNewViewModel>();

            foreach (var o in orders)
            {
                _orders.Add(new OrderNewViewModel(o));
            }
        }

        internal void CreateNewOrders(List<OrderNew> orders)
        {
            // Clearing the existing instance keeps current bindings attached, since this class
            // raises no notification that a new collection behind the getter-only property would
            // need.
            Orders.Clear();

            foreach (var o in orders)
            {
                Orders.Add(new OrderNewViewModel(o));
            }
        }

        #region EventHandlers

        public event SingleEventArgHandler<OrderNew> DeleteOrder;
        public event SingleEventArgHandler<OrderNew> ModifyOrder;
        public event SingleEventArgHandler<OrderNew> ParkOrder;
        public event SingleEventArgHandler<OrderNew> SubmitOrder;

        #endregion EventHandlers

        internal void DeleteThisOrder(OrderNewViewModel orderViewModel)
        {
            // Each action unwraps the view model to its Order, so subscribers receive the model
            // rather than the view layer object.
            FireEvent.FireSingleEventArg(DeleteOrder, this, orderViewModel.Order);
        }

        internal void ModifyThisOrder(OrderNewViewModel orderViewModel)
        {
            FireEvent.FireSingleEventArg(ModifyOrder, this, orderViewModel.Order);
        }

        internal void ParkThisOrder(OrderNewViewModel orderViewModel)
        {
            FireEvent.FireSingleEventArg(ParkOrder, this, orderViewModel.Order);
        }

        internal void SubmitThisOrder(OrderNewViewModel orderViewModel)
        {
            FireEvent.FireSingleEventArg(SubmitOrder, this, orderViewModel.Order);
        }

        internal void UpdatePrices()
        {
            foreach (var o in Orders)
            {
                o.UpdatePrices();
            }
        }

        internal void UpdateView()
        {
            foreach (var o in Orders)
            {
                o.UpdateView();
            }
        }
    }
}
