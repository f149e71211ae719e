/*
 * Lets a user review and edit a multi-leg order before it is placed, parked or cancelled. SetOrder
 * loads an OrderNew with its option series and date, moves the common factor of the item
 * quantities into the order multiplier, seeds limit and stop prices from the quote when both are
 * zero, and builds one OrderItemControl per item. The price boxes, the order-type and duration
 * combos and the item controls all write into the shared _order, then refresh the labels through
 * UpdatePrices or the whole view through UpdateView, which also hands a Spread to the embedded
 * analyzer. Place, Park and Cancel each set ClosedBy, raise their own event and then ContentClosed
 * with the order. Cancel first swaps in an empty order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

using ValreNex.OptionNavigator.CoreResources;
using ValreNex.OptionNavigator.Models.MarketClasses.Options;
using ValreNex.OptionNavigator.Models.MarketClasses;
using ValreNex.OptionNavigator.Models.MarketInterfaces;
using ValreNex.OptionNavigator.Models.MathLib;
using ValreNex.OptionNavigator.Controllers.ClientControllers;
using ValreNex.OptionNavigator.Views.GenericControls;
using ValreNex.OptionNavigator.Views.WPFControls;
using ValreNex.OptionNavigator.Views.Analyzer;
using ValreNex.OptionNavigator.Models.MarketClasses.OptionFormulas;
using ValreNex.OptionNavigator.CoreResources.EventHelpers;
using System.Windows;
using System.Windows.Input;

namespace ValreNex.OptionNavigator.Views.OrderControls
{
    /// <summary>
    /// Interaction logic for OrderEditorControl.xaml
    /// </summary>
    public partial class OrderEditorControl : UserControl, IWindowContent
    {
        #region Public Data
        /// <summary>
        /// Set just before PlaceOrderClicked, ParkOrderClicked or CancelOrderClicked is raised, so
        /// handlers of those events and of ContentClosed can read which button closed the editor.
        /// </summary>
        public enum ClosedFlag { PlaceOrder, Park, Cancel };
        public ClosedFlag ClosedBy { get; set; }
        #endregion

        #region Private Data
        /// <summary>
        /// These start non-null so members that read them before SetOrder is called have objects to
        /// work with; SetOrder replaces all three.
        /// </summary>
        private OrderNew _order = new OrderNew();
        private OptionSeries _optionSeries = new OptionSeries();
        private PriceFormat _priceFormat = new PriceFormat();

        /// <summary>
        /// _priceWhole is stored by the whole-number limit handler and read by the fractional one
        /// (0 until that handler has run). _priceFraction holds the fractional box value already
        /// divided by the format's Fraction, clamped to between 0 and (Fraction-1)/Fraction.
        /// </summary>
        private decimal _priceFraction;
        private decimal _priceWhole;

        /// <summary>
        /// Used as the analyzer's Today in UpdateView, with DynamicDate set two weeks earlier.
        /// </summary>
        private DateTime _dtOrderDate = DateTime.Today;
        #endregion

        #region Ctor and Dtor
        /// <summary>
        /// ScreenShotFromOrder stays empty until SaveScreenshot writes a file, and the Bloomberg
        /// button starts collapsed.
        /// </summary>
        public OrderEditorControl()
        {
            ScreenShotFromOrder = "";
            InitializeComponent();

            // The order-type combo's items must follow the OrderType enum order, because index and
            // enum value are cast into each other here, in UpdateView and in
            // d_cboOrderType_SelectionChanged.
            d_cboOrderType.SelectedIndex = ((int)OrderType.Limit);
            d_cmdBloombergOrder.Visibility = Visibility.Collapsed;

        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Returns the live instance being edited. CloseContent replaces it, so a reference taken
        /// earlier keeps the old order after a cancel.
        /// </summary>
        public OrderNew Order { get { return _order; } }

        /// <summary>
        /// Full path of the last JPEG written by SaveScreenshot.
        /// </summary>
        public string ScreenShotFromOrder { get; private set; }

        /// <summary>
        /// The getter reads IsVisible, which is also false while the control itself is not shown,
        /// so it can differ from what the setter last set.
        /// </summary>
        public bool IsParkVisible
        {
            get { return d_cmdPark.IsVisible; }
            set 
            {
                // With Park shown, Cancel sits alone in column 1 next to it. With Park hidden,
                // Cancel moves to column 0 and spans both columns to fill the gap.
                if (value == true)
                {
                    d_cmdPark.Visibility = Visibility.Visible;
                    d_cmdCancel.SetValue(Grid.ColumnProperty, 1);
                    d_cmdCancel.SetValue(Grid.ColumnSpanProperty, 1);
                }
                else
                {
                    d_cmdPark.Visibility = Visibility.Hidden;
                    d_cmdCancel.SetValue(Grid.ColumnProperty, 0);
                    d_cmdCancel.SetValue(Grid.ColumnSpanProperty, 2);
                }
            }
        }

        /// <summary>
        /// SetOrder resets this box to unchecked each time an order is loaded.
        /// </summary>
        public bool IsSetAlert { 
            get { return d_chkSetAlert.IsChecked.Value;} 
        }

        public bool IsSetAlertVisible
        {
            get { return d_chkSetAlert.IsVisible; }
            set { d_chkSetAlert.Visibility = (value == true) ? System.Windows.Visibility.Visible : System.Windows.Visibility.Hidden; }
        }
        #endregion

        #region IWindowContent Events
        /// <summary>
        /// Raised by all three closing paths (place, park, cancel) with _order as the argument,
        /// after the path-specific event.
        /// </summary>
        public event SingleEventArgHandler<object> ContentClosed;
        #endregion

        #region Public Events
        public event EventHandler PlaceOrderClicked;
        public event EventHandler CancelOrderClicked;
        public event EventHandler ParkOrderClicked;
        #endregion

        #region IWindowContent Methods
        /// <summary>
        /// Cancel path: the order is replaced with a new empty OrderNew and the view refreshed
        /// before either event fires. As a result, ContentClosed carries the empty order rather
        /// than the edited one.
        /// </summary>
        public void CloseContent()
        {
            ClosedBy = ClosedFlag.Cancel;
            _order = new OrderNew();

            UpdateView();

            if (CancelOrderClicked != null)
                CancelOrderClicked(this, new EventArgs());
            if (ContentClosed != null)
                ContentClosed(this, new SingleEventArg<object>(_order));
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// The order of steps matters. Quantities are normalised first, prices seeded only if both
        /// are zero, the price format taken from the first item, and old item controls unsubscribed
        /// and cleared before new ones are built. A null series is replaced with an empty
        /// OptionSeries, so _optionSeries is never null.
        /// </summary>
        public void SetOrder(OrderNew order, OptionSeries series, DateTime orderDate)
        {
            d_chkSetAlert.IsChecked = false; ;


            _dtOrderDate = orderDate;
            _order = order;
            _optionSeries = series == null ? new OptionSeries() : series;
            d_analyzer.MinStrikeDistance = _optionSeries.MinimumStrikeDistance;

            //Trim quantities in order
            ResetQuantities();

            // Only an order with no limit and no stop price is seeded from the market. Any
            // non-zero price the caller set is kept.
            if (_order.LimitPrice == 0 && _order.StopPrice == 0)
                UpdateLimitStop();

            // Every price label and box is formatted with the first item's format; with no items
            // the previous format remains.
            if (_order.OrderItemsCount > 0)
                _priceFormat = _order.OrderItems.First().Security.PricingInfo.PriceFormat;

            ClearView();
            if(_order.OrderItems.Count > 0)
            {
                // For an option the label names its underlying's symbol. Any other security shows
                // its own symbol.
                if (_order.OrderItems[0].Security is Models.MarketClasses.Option)
                    d_lblSymbol.Content = "Underlying: " + ((Option)_order.OrderItems[0].Security).Underlying.Symbol;
                else
                    d_lblSymbol.Content = "Underlying: " + _order.OrderItems[0].Security.Symbol;
            }
            foreach (OrderItem item in _order.OrderItems)
            {
                // Each control is wired to OrderItem_Modified and OrderItem_Removed; ClearView and
                // OrderItem_Removed later remove these same subscriptions.
                OrderItemControl control = new OrderItemControl(item, _optionSeries);
                control.Modified += new SingleEventArgHandler<OrderItem>(OrderItem_Modified);
                control.Removed += new System.EventHandler(OrderItem_Removed);

                // After ResetQuantities the items hold reduced quantities and the order holds the
                // multiplier, so the spinner is scaled back by order.Quantity. For example, items
                // 2 and 4 with a divisor of 2 become 1 and 2 with a multiplier of 2, and show 2
                // and 4 again.
                control.d_spnQuantity.Value *= order.Quantity;
                d_stkOrderItems.Children.Add(control);
            }

            //Fill duration combo
            d_cboDuration.SelectedIndex = (int)_order.Duration;

            UpdateView();
        }

        /// <summary>
        /// Appends the item to the order and adds a wired control. It leaves the quantity
        /// multiplier and the limit and stop prices untouched; they are recalculated only on the
        /// next item edit or removal.
        /// </summary>
        public void AddOrderItem(OrderItem item)
        {
            _order.AddOrderItem(item, true);

            OrderItemControl control = new OrderItemControl(item, _optionSeries);
            control.Modified += new SingleEventArgHandler<OrderItem>(OrderItem_Modified);
            control.Removed += new System.EventHandler(OrderItem_Removed);
            d_stkOrderItems.Children.Add(control);

            UpdateView();
        }

        /// <summary>
        /// Renders the control at 96 dpi using ActualWidth and ActualHeight truncated to whole
        /// pixels. It gives a useful image only after the control has been laid out.
        /// </summary>
        public BitmapSource CaptureScreenShot()
        {
            RenderTargetBitmap renderTarget =
                new RenderTargetBitmap((int)this.ActualWidth, (int)this.ActualHeight, 96, 96, System.Windows.Media.PixelFormats.Pbgra32);

            renderTarget.Render(this);

            return renderTarget;
        }

        /// <summary>
        /// Renders the control the same way as CaptureScreenShot, encodes it as JPEG and writes it
        /// to the temp folder. The path is stored in ScreenShotFromOrder and returned.
        /// </summary>
        public string SaveScreenshot()
        {
            // Render to bitmap
            RenderTargetBitmap bmp = new RenderTargetBitmap((int)this.ActualWidth, (int)this.ActualHeight, 96, 96,
                                                            System.Windows.Media.PixelFormats.Pbgra32);
            bmp.Render(this);
            // save as jpg
            JpegBitmapEncoder jpgEnc = new JpegBitmapEncoder();
            jpgEnc.Frames.Add(BitmapFrame.Create(bmp));

            // Path.GetTempFileName creates a zero-byte .tmp file to reserve a unique name; only
            // that base name is reused here with a .jpg extension. GetTempPath ends with a
            // separator, so plain concatenation gives a valid path.
            ScreenShotFromOrder = Path.GetTempPath() + Path.GetFileNameWithoutExtension(Path.GetTempFileName()) + ".jpg";

            using (Stream stm = File.Create(ScreenShotFromOrder))
            {
                jpgEnc.Save(stm);
            }
            return ScreenShotFromOrder;
        }

        /// <summary>
        /// Item controls refresh first, then the order's Bid, Ask, Last and Delta are formatted
        /// with the current price format. Nothing is touched before InitializeComponent has run.
        /// </summary>
        public void UpdatePrices()
        {
            if (!IsInitialized)
                return;
            
            //Update each item
            foreach (OrderItemControl child in d_stkOrderItems.Children)
            {
                child.UpdatePrices();
            }

            decimal bid = _order.Bid;
            decimal ask = _order.Ask;

            d_lblAsk.Content = _priceFormat.FormatPrice(ask);
            d_lblBid.Content = _priceFormat.FormatPrice(bid);

            d_lblLast.Content = _priceFormat.FormatPrice(_order.Last);
            d_lblDelta.Content = _order.Delta.ToString("N2");

            // A market order has no fixed price, so text replaces the amount. A negative cost
            // basis is money received, shown in green as a credit; for example -1.25 shows "Total
            // Credit: " with 1.25 in the current culture's currency. Zero or positive is shown in
            // red as a cost.
            if (_order.OrderType == ValreNex.OptionNavigator.Models.MarketInterfaces.OrderType.Market)
            {
                d_lblTotalCost.Foreground = System.Windows.Media.Brushes.Black;
                d_lblTotalCost.Content = "Market Price";
            }
            else if (_order.CostBasis < 0)
            {
                d_lblTotalCost.Foreground = System.Windows.Media.Brushes.Green;
                d_lblTotalCost.Content = "Total Credit: " + Math.Abs(_order.CostBasis).ToString("C");
            }
            else
            {
                d_lblTotalCost.Foreground = System.Windows.Media.Brushes.Red;
                d_lblTotalCost.Content = "Total Cost: " + Math.Abs(_order.CostBasis).ToString("C");
            }

            SpreadNew spread = new SpreadNew(_order, true);
            // decimal.MaxValue for reward and decimal.MinValue for risk act as unbounded markers
            // and are shown as "Infinite".
            d_lblMaxReward.Content = spread.MaxReward < decimal.MaxValue ? spread.MaxReward.ToString("C") : "Infinite";
            d_lblMaxRisk.Content = spread.MaxRisk > decimal.MinValue ? spread.MaxRisk.ToString("C") : "Infinite";
        }

        #endregion

        #region Private Methods
        /// <summary>
        /// Unsubscribes each item control before clearing the panel, so removed controls no longer
        /// call back into this editor. Removing a freshly built delegate works because delegates
        /// compare equal by target and method.
        /// </summary>
        private void ClearView()
        {
            if (!IsInitialized)
                return;
            
            //Cleanup
            foreach (OrderItemControl control in d_stkOrderItems.Children)
            {
                control.Modified -= new SingleEventArgHandler<OrderItem>(OrderItem_Modified);
                control.Removed -= new System.EventHandler(OrderItem_Removed);
            }

            d_stkOrderItems.Children.Clear();
        }

        /// <summary>
        /// Runs ResetQuantities first, then sets the limit to the midpoint of Bid and Ask. When
        /// only one side is non-zero, that side is used, and when both are zero the limit is 0. For
        /// example Bid 1.20 and Ask 1.30 give 1.25, while Bid 0 and Ask 1.30 give 1.30. The stop
        /// price always copies the limit.
        /// </summary>
        private void UpdateLimitStop()
        {
            ResetQuantities();

            if (_order.Ask == 0)
            {
                if (_order.Bid == 0)
                    _order.LimitPrice = 0;
                else
                    _order.LimitPrice = _order.Bid;
            }
            else if (_order.Bid == 0)
                _order.LimitPrice = _order.Ask;
            else
                _order.LimitPrice = (_order.Bid + _order.Ask) / 2M;

            _order.StopPrice = _order.LimitPrice;
        }

        /// <summary>
        /// Moves the factor shared by all item quantities into the order multiplier, so the product
        /// of the two stays the same. For example, items 3 and 6 with multiplier 1 and a divisor of
        /// 3 end as items 1 and 2 with multiplier 3.
        /// </summary>
        private void ResetQuantities()
        {
            if (!IsInitialized)
                return;
            
            int[] quantities = new int[_order.OrderItems.Count];

            for (int count = 0; count < _order.OrderItems.Count; count++)
                quantities[count] = _order.OrderItems[count].Quantity;

            int gcd = MathRoutines.GreatestCommonDivisor(quantities);


            _order.Quantity *= gcd;
            foreach (OrderItem item in _order.OrderItems)
                item.Quantity /= gcd;
        }

        /// <summary>
        /// Rebuilds the whole view from _order. It shows either the single price boxes or the split
        /// whole-and-fraction boxes depending on PriceComplex, and enables them by order type. It
        /// then updates the multiplier label and the analyzer. The fraction labels are set even
        /// before initialisation; the rest waits for it.
        /// </summary>
        private void UpdateView()
        {
            d_lblFractionalSlashLimit.Content = "/ " + _priceFormat.Fraction;
            d_lblFractionalSlashStop.Content = "/ " + _priceFormat.Fraction;

            if (!IsInitialized)
                return;
            d_cboOrderType.SelectedIndex = (int)_order.OrderType;

            UpdatePrices();

            // Complex formats split each price into a whole-number part and a count of 1/Fraction
            // units, edited in separate boxes.
            if (_priceFormat.PriceComplex)
            {
                spSimpleLimitPrice.Visibility = Visibility.Collapsed;
                spComplexLimitPrice.Visibility = Visibility.Visible;

                spSimpleStopPrice.Visibility = Visibility.Collapsed;
                spComplexStopPrice.Visibility = Visibility.Visible;

                d_txtLimitPriceComplex.Text = _priceFormat.FormatWholeNumberPriceComponent(Order.LimitPrice);
                d_txtLimitPriceFractional.Text = _priceFormat.FormatFractionalPriceComponent(Order.LimitPrice);
                d_txtStopPriceComplex.Text = _priceFormat.FormatWholeNumberPriceComponent(Order.StopPrice);
                d_txtStopPriceFractional.Text = _priceFormat.FormatFractionalPriceComponent(Order.StopPrice);

                // The enable pattern follows the order type: Market disables both prices, Limit
                // enables only the limit, Stop only the stop, and StopLimit both. The same table
                // is repeated for the simple boxes below.
                switch ((OrderType)d_cboOrderType.SelectedIndex)
                {
                    case ValreNex.OptionNavigator.Models.MarketInterfaces.OrderType.Market:
                        d_txtLimitPriceComplex.IsEnabled = false;
                        d_txtLimitPriceFractional.IsEnabled = false;
                        d_lblLimitPriceWhole.IsEnabled = false;
                        d_lblFormatCharacterLimit.IsEnabled = false;
                        d_lblFormatCharacterLimit.IsEnabled = false;

                        d_txtStopPriceComplex.IsEnabled = false;
                        d_txtStopPriceFractional.IsEnabled = false;
                        d_lblStopPriceWhole.IsEnabled = false;
                        d_lblFormatCharacterStop.IsEnabled = false;
                        d_lblFormatCharacterStop.IsEnabled = false;
                        break;
                    case ValreNex.OptionNavigator.Models.MarketInterfaces.OrderType.Limit:
                        d_txtLimitPriceComplex.IsEnabled = true;
                        d_txtLimitPriceFractional.IsEnabled = true;
                        d_lblLimitPriceWhole.IsEnabled = true;
                        d_lblFormatCharacterLimit.IsEnabled = true;
                        d_lblFormatCharacterLimit.IsEnabled = true;

                        d_txtStopPriceComplex.IsEnabled = false;
                        d_txtStopPriceFractional.IsEnabled = false;
                        d_lblStopPriceWhole.IsEnabled = false;
                        d_lblFormatCharacterStop.IsEnabled = false;
                        d_lblFormatCharacterStop.IsEnabled = false;
                        break;
                    case ValreNex.OptionNavigator.Models.MarketInterfaces.OrderType.Stop:
                        d_txtLimitPriceComplex.IsEnabled = false;
                        d_txtLimitPriceFractional.IsEnabled = false;
                        d_lblLimitPriceWhole.IsEnabled = false;
                        d_lblFormatCharacterLimit.IsEnabled = false;
                        d_lblFormatCharacterLimit.IsEnabled = false;

                        d_txtStopPriceComplex.IsEnabled = true;
                        d_txtStopPriceFractional.IsEnabled = true;
                        d_lblStopPriceWhole.IsEnabled = true;
                        d_lblFormatCharacterStop.IsEnabled = true;
                        d_lblFormatCharacterStop.IsEnabled = true;
                        break;
                    case ValreNex.OptionNavigator.Models.MarketInterfaces.OrderType.StopLimit:
                        d_txtLimitPriceComplex.IsEnabled = true;
                        d_txtLimitPriceFractional.IsEnabled = true;
                        d_lblLimitPriceWhole.IsEnabled = true;
                        d_lblFormatCharacterLimit.IsEnabled = true;
                        d_lblFormatCharacterLimit.IsEnabled = true;

                        d_txtStopPriceComplex.IsEnabled = true;
                        d_txtStopPriceFractional.IsEnabled = true;
                        d_lblStopPriceWhole.IsEnabled = true;
                        d_lblFormatCharacterStop.IsEnabled = true;
                        d_lblFormatCharacterStop.IsEnabled = true;
                        break;
                }
            }
            else
            {
                spSimpleLimitPrice.Visibility = Visibility.Visible;
                spComplexLimitPrice.Visibility = Visibility.Collapsed;

                spSimpleStopPrice.Visibility = Visibility.Visible;
                spComplexStopPrice.Visibility = Visibility.Collapsed;

                d_txtLimitPrice.Text = _priceFormat.FormatPrice(this.Order.LimitPrice);
                d_txtStopPrice.Text = _priceFormat.FormatPrice(this.Order.StopPrice);

                switch ((OrderType)d_cboOrderType.SelectedIndex)
                {
                    case Models.MarketInterfaces.OrderType.Market:
                        d_txtLimitPrice.IsEnabled = false;
                        d_txtStopPrice.IsEnabled = false;
                        d_lblLimitPrice.IsEnabled = false;
                        d_lblStopPrice.IsEnabled = false;
                        break;
                    case Models.MarketInterfaces.OrderType.Limit:
                        d_txtLimitPrice.IsEnabled = true;
                        d_txtStopPrice.IsEnabled = false;
                        d_lblLimitPrice.IsEnabled = true;
                        d_lblStopPrice.IsEnabled = false;
                        break;
                    case Models.MarketInterfaces.OrderType.Stop:
                        d_txtLimitPrice.IsEnabled = false;
                        d_txtStopPrice.IsEnabled = true;
                        d_lblLimitPrice.IsEnabled = false;
                        d_lblStopPrice.IsEnabled = true;
                        break;
                    case Models.MarketInterfaces.OrderType.StopLimit:
                        d_txtLimitPrice.IsEnabled = true;
                        d_txtStopPrice.IsEnabled = true;
                        d_lblLimitPrice.IsEnabled = true;
                        d_lblStopPrice.IsEnabled = true;
                        break;
                }
            }

            //qUANTITY
            d_lblMultiplier.Content = "x " + this.Order.Quantity;
            // The analyzer is dated at the order date, with its dynamic date two weeks earlier.
            d_analyzer.DynamicDate = _dtOrderDate.AddDays(-14);
            d_analyzer.Today = _dtOrderDate;
            if (_order.OrderItems.Count > 0)
            {
                // The analyzer only gets a spread when there is at least one item. Each leg is
                // priced at the side it would cross: buys take Ask as limit and Bid as stop, sells
                // the reverse.
                Spread s = new Spread(new SpreadNew(_order, true));
                foreach(Leg l in s.LegsDeprecated)
                {
                    l.Order.LimitPrice = l.Direction == Direction.Buy ? l.Security.Ask : l.Security.Bid;
                    l.Order.StopPrice = l.Direction == Direction.Buy ? l.Security.Bid : l.Security.Ask;
                }
                d_analyzer.Spread = s;
            }

            if (d_analyzer.Volatility == 0)
            {
                d_analyzer.Volatility = OptionCalculator.RiskFreeRateOfReturn;
            }
        }
        #endregion

        #region Event Trapping
        /// <summary>
        /// Submits the order through PortfolioMgr, then closes through CloseContent. Listeners
        /// therefore see ClosedBy as Cancel and an empty order.
        /// </summary>
        private void d_cmdBloombergOrder_Click(object sender, RoutedEventArgs e)
        {
            PortfolioMgr.Instance.SubmitSpreadAndCallBloomberg(Order);
            CloseContent();
        }

        /// <summary>
        /// Writes the chosen type into the order and rebuilds the view. Errors are logged instead
        /// of escaping the UI event.
        /// </summary>
        private void d_cboOrderType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                _order.OrderType = (OrderType)d_cboOrderType.SelectedIndex;
                UpdateView();
            }
            catch (Exception x)
            {
                Log.Error(x);
            }
        }

        /// <summary>
        /// Unlike cancel, the edited _order is kept, so ContentClosed hands the order as edited to
        /// its listeners. PlaceOrderClicked fires first.
        /// </summary>
        private void d_cmdPlaceOrder_Click(object sender, RoutedEventArgs e)
        {
            try
            {


                ClosedBy = ClosedFlag.PlaceOrder;

                if (PlaceOrderClicked != null)
                    PlaceOrderClicked(this, new EventArgs());
                if (ContentClosed != null)
                {
                    ContentClosed(this, new SingleEventArg<object>(_order));
                }
            }
            catch (Exception x)
            {
                Log.Error(x);
            }
        }

        private void d_cmdCancel_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                CloseContent();
            }
            catch (Exception x)
            {
                Log.Error(x);
            }
        }

        /// <summary>
        /// Like placing, the edited order is kept and passed on. ParkOrderClicked fires before
        /// ContentClosed.
        /// </summary>
        private void d_cmdPark_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ClosedBy = ClosedFlag.Park;

                if (ParkOrderClicked != null)
                    ParkOrderClicked(this, new EventArgs());
                if (ContentClosed != null)
                    ContentClosed(this, new SingleEventArg<object>(_order));
            }
            catch (Exception x)
            {
                Log.Error(x);
            }
        }

        /// <summary>
        /// Acts only for formats whose FormatString starts with '0', and forces the simple price
        /// panels visible. Text that does not parse, such as an empty box, leaves LimitPrice
        /// unchanged. The caret position is saved and restored around UpdatePrices. An empty
        /// FormatString makes the index throw, which the catch logs.
        /// </summary>
        private void d_txtLimitPrice_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                decimal dblValue = 0;

                if (_priceFormat.FormatString[0] == '0')
                {
                    spComplexLimitPrice.Visibility = Visibility.Collapsed;
                    spSimpleLimitPrice.Visibility = Visibility.Visible;

                    spComplexStopPrice.Visibility = Visibility.Collapsed;
                    spSimpleStopPrice.Visibility = Visibility.Visible;

                    if (decimal.TryParse(d_txtLimitPrice.Text, out dblValue))
                    {
                        int intCalc = d_txtLimitPrice.SelectionStart;
                        _order.LimitPrice = dblValue;
                        UpdatePrices();
                        d_txtLimitPrice.SelectionStart = intCalc;
                    }
                }


            }
            catch (Exception x)
            {
                Log.Error(x);
            }
        }

        /// <summary>
        /// Keeps the current fractional part of the limit and replaces the whole part. For example,
        /// a limit of 101.25 with "102" typed becomes 102.25. decimal.Parse throws on empty or
        /// non-numeric text, which is only logged, leaving the price unchanged. The parsed value is
        /// also stored for the fractional handler.
        /// </summary>
        private void d_txtLimitPriceComplex_TextChanged(object sender, TextChangedEventArgs e)
        {

            try
            {
                _priceWhole = decimal.Parse(d_txtLimitPriceComplex.Text);
                int intCalc = d_txtLimitPrice.SelectionStart;
                _order.LimitPrice = _priceWhole + (_order.LimitPrice % 1);
                UpdatePrices();
                d_txtLimitPrice.SelectionStart = intCalc;
                d_lblFormatCharacterLimit.Content = _priceFormat.FractionString[0];
            }
            catch (Exception x)
            {
                Log.Error(x);
            }
        }

        /// <summary>
        /// The box holds a count of 1/Fraction units. With Fraction 32, "8" gives 0.25. "40" gives
        /// 1.25, which is too large: the user is told, the box is reset to 31 and the fraction
        /// becomes 31/32. Negative results become 0. The new limit is _priceWhole plus this
        /// fraction. A Fraction of 0 throws on the division and is only logged.
        /// </summary>
        private void d_txtLimitPriceFractional_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                _priceFraction = decimal.Parse(d_txtLimitPriceFractional.Text) / _priceFormat.Fraction;

                if (_priceFraction >= 1)
                {
                    WinQuery.Show("This security trades in 1/" + _priceFormat.Fraction + "ths.  Value cannot exceed " + (_priceFormat.Fraction - 1));
                    _priceFraction = _priceFormat.Fraction - 1;
                    d_txtLimitPriceFractional.Text = _priceFraction.ToString();
                    _priceFraction /= _priceFormat.Fraction;
                }

                if (_priceFraction < 0)
                    _priceFraction = 0;

                int intCalc = d_txtLimitPrice.SelectionStart;
                _order.LimitPrice = _priceWhole + _priceFraction;
                UpdatePrices();
                d_txtLimitPrice.SelectionStart = intCalc;
                d_lblFormatCharacterLimit.Content = _priceFormat.FractionString[0];
            }
            catch (Exception x)
            {
                Log.Error(x);
            }
        }

        private void d_txtStopPriceFractional_TextChanged(object sender, TextChangedEventArgs e)
        {

        }

        private void d_txtStopPriceComplex_TextChanged(object sender, TextChangedEventArgs e)
        {

        }

        /// <summary>
        /// Unlike the limit handler, this one does not check the format string. Unparseable text
        /// leaves StopPrice unchanged, and the caret is restored after the refresh.
        /// </summary>
        private void d_txtStopPrice_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                decimal dblValue = 0;

                if (decimal.TryParse(d_txtStopPrice.Text, out dblValue))
                {
                    int intCalc = d_txtStopPrice.SelectionStart;
                    _order.StopPrice = dblValue;
                    UpdatePrices();
                    d_txtStopPrice.SelectionStart = intCalc;
                }
            }
            catch (Exception x)
            {
                Log.Error(x);
            }
        }

        /// <summary>
        /// Blocks typed input containing any character that is neither numeric nor '.'. A minus
        /// sign, a comma or letters are therefore rejected. Char.IsNumber also admits other Unicode
        /// numeric characters.
        /// </summary>
        private void OnPreviewTextInput(object sender, System.Windows.Input.TextCompositionEventArgs e)
        {
            try
            {
                e.Handled = !e.Text.All(cc => (Char.IsNumber(cc) || cc == '.'));
            }
            catch (Exception x)
            {
                Log.Error(x);
            }
        }

        /// <summary>
        /// Copies each spinner's full quantity back into its item and resets the multiplier to 1.
        /// UpdateLimitStop then factors out the common divisor again and reprices from the quote,
        /// so any limit or stop the user typed is replaced.
        /// </summary>
        void OrderItem_Modified(object sender, EventArgs e)
        {
            try
            {
                if (!IsInitialized)
                    return;
                
                foreach (OrderItemControl control in d_stkOrderItems.Children)
                    control.OrderItem.Quantity = control.Quantity;

                _order.Quantity = 1;

                UpdateLimitStop();

                UpdateView();
            }
            catch (Exception x)
            {
                Log.Error(x);
            }
        }

        /// <summary>
        /// The sender must be an OrderItemControl. The item is removed from the order by its Guid,
        /// the control is removed and unsubscribed, and the remaining quantities are recomputed and
        /// repriced the same way as after a modification.
        /// </summary>
        void OrderItem_Removed(object sender, EventArgs e)
        {
            try
            {
                OrderItemControl control = (OrderItemControl)sender;
                _order.OrderItems.RemoveByGuid(control.OrderItem, false);
                d_stkOrderItems.Children.Remove(control);
                control.Modified -= new SingleEventArgHandler<OrderItem>(OrderItem_Modified);
                control.Removed -= new EventHandler(OrderItem_Removed);

                foreach (OrderItemControl orderControl in d_stkOrderItems.Children)
                    orderControl.OrderItem.Quantity = orderControl.Quantity;

                _order.Quantity = 1;

                UpdateLimitStop();

                UpdateView();
            }
            catch (Exception x)
            {
                Log.Error(x);
            }
        }

        /// <summary>
        /// Casts the combo index to OrderDuration. It always passes now plus seven days as the date
        /// argument, whichever duration is chosen.
        /// </summary>
        private void d_cboDuration_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                _order.SetDuration((OrderDuration)d_cboDuration.SelectedIndex, DateTime.Now.AddDays(7));
            }
            catch (Exception x)
            {
                Log.Error(x);
            }
        }

        /// <summary>
        /// Builds a price alert on the order's spread that compares against the order's Last price
        /// with GreaterThan. It is described by the spread's name, or by AlertInfo when the name is
        /// empty, and opened in the alert editor.
        /// </summary>
        private void d_cmdSetAlert_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                SpreadNew spread = new SpreadNew(_order, true);
                Alert alertSpread = new SpreadAlert(spread, _order.Last, MetricAlert.MetricType.Price, CompareAlert.ComparerType.GreaterThan);

                alertSpread.Description = ((MarketBase)spread).Name.Length > 0 ? ((MarketBase)spread).Name : alertSpread.AlertInfo();
                AlertsMgr.Instance.EditNewAlert(alertSpread);
            }
            catch (Exception x)
            {
                Log.Error(x);
            }
        }

        private void d_chkSetAlert_Checked(object sender, RoutedEventArgs e)
        {

        }

        private void d_chkSetAlert_Unchecked(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Opens a separate analyzer window on a new SpreadNew built from the current order,
        /// independent of the embedded analyzer.
        /// </summary>
        private void d_lblAnalyzer_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                AnalyzerFactory.Instance.ShowAnalyzerWindow(new SpreadNew(Order, true));
            }
            catch (Exception x)
            {
                Log.Error(x);
            }
        }
        #endregion
    }
}
