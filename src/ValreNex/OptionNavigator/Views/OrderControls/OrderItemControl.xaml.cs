/*
 * WPF user control for editing one order item. It shows direction, quantity, option type and
 * strike in combo boxes, with expiration, bid, ask, last and delta in labels. The constructor
 * fills the strike list from an optional series and selects the entry matching the option's
 * strike. UpdateView pushes the item's state into the controls and then refreshes prices.
 * Selection changes go through UpdateData, which, once the control is loaded, swaps the item's
 * security for the chosen quote's call or put, sets direction and raises Modified. Quantity lives
 * in its own field and is never written back to the item; the delete button raises Removed.
 */
using System;
using System.Windows;
using ValreNex.OptionNavigator.CoreResources.EventHelpers;
using ValreNex.OptionNavigator.CoreResources;
using ValreNex.OptionNavigator.Models.MarketClasses;
using ValreNex.OptionNavigator.Models.MarketClasses.Options;
using ValreNex.OptionNavigator.Models.MarketInterfaces;

namespace ValreNex.OptionNavigator.Views.OrderControls
{
    /// <summary>
    /// Interaction logic for OrderItemControl.xaml
    /// </summary>
    public partial class OrderItemControl
    {
        #region Structors

        /// <summary>
        /// Starts both combos with a single selected "N/A" entry, the state kept when the security
        /// is not an option.
        /// </summary>
        public OrderItemControl()
        {
            InitializeComponent();

            d_cboStrike.Items.Clear();
            d_cboOptionType.Items.Clear();

            d_cboStrike.Items.Add("N/A");
            d_cboOptionType.Items.Add("N/A");

            d_cboStrike.SelectedIndex = 0;
            d_cboOptionType.SelectedIndex = 0;
        }

        public OrderItemControl(OrderItem orderItem, OptionSeries series = null)
            : this()
        {
            Series = series;

            OrderItem = orderItem;
            // Quantity is seeded from the item, but later spinner edits change only this field.
            _nQuantity = OrderItem.Quantity;
            var format = OrderItem.Security.PricingInfo.PriceFormat;

            if (OrderItem.Security is Option)
            {
                var option = OrderItem.Security as Option;

                d_spnQuantity.Value = orderItem.Quantity;

                d_cboOptionType.Items.Clear();
                d_cboStrike.Items.Clear();

                d_cboStrike.IsEnabled = true;
                d_cboOptionType.IsEnabled = true;

                if (Series != null)
                {
                    // Strike entries are added in the same order as CallPutQuotes, so UpdateData
                    // can map a combo index straight back to its quote. The exactly equal strike
                    // becomes the selection.
                    foreach (var quote in Series.CallPutQuotes)
                    {
                        d_cboStrike.Items.Add(format.FormatPrice(quote.StrikePrice));

                        if (quote.StrikePrice == option.StrikePrice)
                            d_cboStrike.SelectedIndex = d_cboStrike.Items.Count - 1;
                    }
                }

                // With no series, or no matching strike, SelectedIndex stays -1, so the raw strike
                // is shown as text with two decimals.
                if (d_cboStrike.SelectedIndex == -1)
                    d_cboStrike.Text = option.StrikePrice.ToString("F2");

                d_cboOptionType.Items.Add("Call");
                d_cboOptionType.Items.Add("Put");

                // Index 0 is Call and 1 is Put, and UpdateData depends on this order.
                d_cboOptionType.SelectedIndex = (option.OptionType == OptionType.Call ? 0 : 1);

                // Without a series the strike list is still empty. It gets the one formatted
                // strike, and both combos are locked because there is no quote to switch to.
                if (d_cboStrike.Items.Count == 0)
                {
                    d_cboStrike.Items.Add(format.FormatPrice(option.StrikePrice));

                    d_cboStrike.IsEnabled = false;
                    d_cboOptionType.IsEnabled = false;
                }
            }

            UpdateView();
        }

        #endregion

        #region Public Properties

        public OrderItem OrderItem { get; private set; }

        public int Quantity
        {
            get { return _nQuantity; }

            set
            {
                _nQuantity = value;
                // Setting Quantity refreshes the whole view, which reselects the combos and can
                // fire their selection handlers.
                UpdateView();
            }
        }

        #endregion

        #region Public Members

        public event SingleEventArgHandler<OrderItem> Modified;

        public event EventHandler Removed;

        public void UpdatePrices()
        {
            if (OrderItem != null)
            {
                if (OrderItem.Security is IExpirableSecurity)
                {
                    var expirable = (IExpirableSecurity)OrderItem.Security;

                    // Only expirable securities show a date; anything else shows "N/A".
                    d_lblExpire.Content = expirable.Expiration.ToShortDateString();
                }
                else
                    d_lblExpire.Content = "N/A";

                d_lblAsk.Content = OrderItem.Security.PricingInfo.PriceFormat.FormatPrice(OrderItem.Ask);
                d_lblBid.Content = OrderItem.Security.PricingInfo.PriceFormat.FormatPrice(OrderItem.Bid);
                d_lblLast.Content = OrderItem.Security.PricingInfo.PriceFormat.FormatPrice(OrderItem.Security.Last);
                // A NaN delta is shown as an empty label, not as "NaN".
                d_lblDelta.Content = double.IsNaN(OrderItem.Delta) ? "" : OrderItem.Delta.ToString("F2");
            }
        }

        #endregion

        #region Private Variables

        /// <summary>
        /// Optional series; when null, the item's security is never replaced from a quote.
        /// </summary>
        OptionSeries Series { get; set; }

        int _nQuantity = 1;

        #endregion

        #region Implementation

        void UpdateData()
        {
            // Ignores the selection changes made by the constructor and UpdateView before the
            // control is loaded, so setup neither rewrites the item nor raises Modified.
            if (!IsLoaded)
                return;

            if (OrderItem != null &&
                d_cboDirection.SelectedIndex > -1)
            {
                if (Series != null && d_cboStrike.SelectedIndex > -1)
                {
                    // Relies on strike entries lining up one to one with CallPutQuotes, as built
                    // in the constructor.
                    var quote = Series.CallPutQuotes[d_cboStrike.SelectedIndex];

                    if (d_cboOptionType.SelectedIndex == 0)
                        OrderItem.Security = quote.Call;
                    else
                        OrderItem.Security = quote.Put;
                }

                // Direction index 0 means Buy; any other index means Sell.
                if (d_cboDirection.SelectedIndex == 0)
                    OrderItem.Direction = Direction.Buy;
                else
                    OrderItem.Direction = Direction.Sell;

                FireEvent.FireSingleEventArg(Modified, this, OrderItem);
            }
        }

        void UpdateView()
        {
            // The Direction value is used directly as the combo index, and OptionType is used the
            // same way below.
            d_cboDirection.SelectedIndex = (int)OrderItem.Direction;
            d_spnQuantity.Value = _nQuantity;

            Option option = OrderItem.Security as Option;

            if (option != null)
            {
                d_cboOptionType.SelectedIndex = (int)option.OptionType;

                // Compares formatted strike strings across every entry; the last match wins, and
                // with no match the current selection is left unchanged.
                for (int nStrike = 0; nStrike < d_cboStrike.Items.Count; ++nStrike)
                {
                    if (option.PricingInfo.PriceFormat.FormatPrice(option.StrikePrice) == (string)(d_cboStrike.Items[nStrike]))
                        d_cboStrike.SelectedIndex = nStrike;
                }
            }
            else
            {
                // For a non-option security, both combos show "N/A" and are disabled.
                d_cboOptionType.Text = "N/A";
                d_cboOptionType.IsEnabled = false;

                d_cboStrike.Text = "N/A";
                d_cboStrike.IsEnabled = false;
            }

            UpdatePrices();
        }

        #region Notifications

        /// <summary>
        /// Each handler logs exceptions rather than letting them escape the WPF event.
        /// </summary>
        private void d_cboStrike_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            try
            {
                UpdateData();
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        private void d_cboOptionType_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            try
            {
                UpdateData();
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        private void d_cboDirection_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            try
            {
                UpdateData();
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        private void d_spnQuantity_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                // The spinner value is truncated to int. Modified is raised here without the
                // IsLoaded check, and the new count is read through Quantity, not from OrderItem.
                _nQuantity = (int)d_spnQuantity.Value;
                FireEvent.FireSingleEventArg(Modified, this, OrderItem);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        private void d_cmdDelete_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Copying the event to a local keeps a handler that unsubscribes between the null
                // check and the call from causing a null invoke.
                var removed = Removed;
                if (removed != null)
                    removed(this, EventArgs.Empty);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        #endregion

        #endregion
    }
}
