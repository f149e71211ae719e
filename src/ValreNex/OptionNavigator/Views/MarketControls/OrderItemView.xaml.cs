/*
 * Shows one order's symbol, direction, quantity, bid, ask and delta from an OrderItemViewModel in
 * text blocks, and acts as an IMarqueeItem. UpdatePrices compares the bid and ask text already
 * shown with the model's freshly formatted values. It colours each one dark green if it rose, red
 * if it fell and black if unchanged, then writes the new text.
 */
using System;
using System.Windows.Controls;
using ValreNex.OptionNavigator.Views.GenericControls;
using ValreNex.OptionNavigator.ViewModels.MarketViewModels;
using System.Collections.Generic;
using System.Windows;

namespace ValreNex.OptionNavigator.Views.MarketControls
{
    /// <summary>
    /// Interaction logic for OrderItemView.xaml
    /// </summary>
    public partial class OrderItemView : UserControl, IMarqueeItem
    {
        private OrderItemViewModel _orderItemViewModel;

        public BeginDragHandler BeginDrag
        {
            get;
            set;
        }

        public List<UIElement> Columns
        {
            get
            {
                // No column elements are provided to the marquee.
                return null;
            }
        }

        public IMarqueeDropZone ParentDropZone
        {
            get;
            set;
        }

        public OrderItemView(OrderItemViewModel oIVM)
        {
            InitializeComponent();
            // Assigning through the property runs UpdateView, so the text blocks are filled before
            // DataContext is set.
            OrderItemViewModel = oIVM;
            this.DataContext = _orderItemViewModel;
        }

        public OrderItemViewModel OrderItemViewModel
        {
            get
            {
                return _orderItemViewModel;
            }
            set
            {
                // A reference comparison: assigning the same model again does not refresh the
                // view.
                if (_orderItemViewModel != value)
                {
                    _orderItemViewModel = value;
                    UpdateView();
                }
            }
        }
        
        public void UpdateView()
        {
            d_txtSmbol.Text = _orderItemViewModel.Symbol;
            d_txtDir.Text = _orderItemViewModel.Direction.ToString();
            d_txtQty.Text= _orderItemViewModel.Quantity.ToString();
            // "#.00" drops the leading zero, so 0 shows as ".00" and 0.5 as ".50".
            d_txtBid.Text = _orderItemViewModel.Bid.ToString("#.00");
            d_txtAsk.Text = _orderItemViewModel.Ask.ToString("#.00");
            d_txtDelta.Text = _orderItemViewModel.Delta.ToString("#.00");
        }

        /// <summary>
        /// Compares two formatted prices by value, falling back to their text when either does
        /// not parse.
        /// </summary>
        internal static int ComparePrices(string oldText, string newText)
        {
            decimal oldValue, newValue;
            // ".00" and "12.50" both parse as decimals. Example: old "12.50" and new "12.75" gives
            // a negative result, meaning a rise. Any text that fails to parse is compared as a
            // culture-aware string.
            if (decimal.TryParse(oldText, out oldValue) && decimal.TryParse(newText, out newValue))
                return oldValue.CompareTo(newValue);
            return String.Compare(oldText, newText);
        }

        internal void UpdatePrices()
        {
            // The comparison reads the text still on screen, so it has to run before the new price
            // is written.
            if (ComparePrices(d_txtAsk.Text, OrderItemViewModel.Ask.ToString("#.00")) < 0)
            {
                d_txtAsk.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.DarkGreen);
            }
            else if (ComparePrices(d_txtAsk.Text, OrderItemViewModel.Ask.ToString("#.00")) > 0)
            {
                d_txtAsk.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Red);
            }
            else
            {
                d_txtAsk.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Black);
            }

            if (ComparePrices(d_txtBid.Text, OrderItemViewModel.Bid.ToString("#.00")) < 0)
            {
                d_txtBid.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.DarkGreen);
            }
            else if (ComparePrices(d_txtBid.Text, OrderItemViewModel.Bid.ToString("#.00")) > 0)
            {
                d_txtBid.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Red);
            }
            else
            {
                d_txtBid.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Black);
            }

            // The text is written only after both colours are chosen, because the comparisons
            // depend on the old text.
            d_txtAsk.Text = OrderItemViewModel.Ask.ToString("#.00");
            d_txtBid.Text = OrderItemViewModel.Bid.ToString("#.00");
        }

        internal void CalculateGreeks()
        {
            // Only the delta text is refreshed here, with no rise or fall colouring.
            d_txtDelta.Text = OrderItemViewModel.Delta.ToString("#.00");
        }
    }
}
