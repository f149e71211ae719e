/*
 * A WPF row control that shows one order leg, whether parked order, working order or open
 * position, and lets the user edit it in place. UpdateView fills the labels from the Leg and its
 * security quotes and picks the visible buttons from the order status. The Modify and exit buttons
 * call EditLeg, which swaps some labels for combo boxes and text boxes and shows the editing
 * buttons; while the cancel-edits button is visible, UpdateView leaves the labels alone. Submit
 * asks for confirmation through WinQuery, then SaveLegEditsDeprecated writes the edit controls
 * back into the leg's order, and EndEditPosition turns the controls back into text. m_tempLeg
 * keeps the leg from before an edit so Cancel can restore it, and m_bAdjusting decides whether a
 * save raises OrderPlaced.
 */
namespace ValreNex.OptionNavigator.Views.MarketControls
{
    using System;
    using System.Text;
    using System.Windows;
    using System.Windows.Input;
    using System.Collections.Generic;
    using System.Text.RegularExpressions;
    using System.Windows.Controls;
    using System.Windows.Media;
    using CoreResources;
    using Controllers.ClientControllers;
    using Models.MarketClasses;
    using Models.MarketInterfaces;

    using ValreNex.OptionNavigator.CoreResources.EventHelpers;
    using ValreNex.OptionNavigator.Views.GenericControls;
    using ValreNex.OptionNavigator.Views.WPFControls;

    /// <summary>
    /// Interaction logic for LegControl.xaml
    /// </summary>
    public partial class LegControl : QuoteUpdateControl, IMarqueeItem
    {
        /// <summary>
        /// Set at the end of EditLeg, by Modify on a working order and by a "Yes" confirmation, and
        /// cleared by the Save button; when it is true at the end of a save, OrderPlaced fires once
        /// and the flag is reset.
        /// </summary>
        private bool m_bAdjusting;
        private Button m_cmdEdit = new Button();
        /// <summary>
        /// Previous ask, bid and last values, passed by reference to UpdateLabel together with the
        /// new quote on every redraw.
        /// </summary>
        private decimal m_dcOldAsk;
        private decimal m_dcOldBid;
        private decimal m_dcOldLast;
        /// <summary>
        /// DateTime.MinValue means "not set", and CurrentDate then falls back to DateTime.Now on
        /// every read.
        /// </summary>
        private DateTime m_dtCurrent = DateTime.MinValue;
        /// <summary>
        /// The three handlers are created once in the constructor, and every attach and detach of
        /// the numeric filters and the status combo uses these fields.
        /// </summary>
        private DataObjectPastingEventHandler m_evtPasteText;
        private TextCompositionEventHandler m_evtPreviewText;
        private SelectionChangedEventHandler m_evtComboStatusChanged;
        /// <summary>
        /// Filled on first read of Columns and never rebuilt.
        /// </summary>
        private List<UIElement> m_listColumns;
        /// <summary>
        /// Starts as an empty Leg; replacing it through the Leg setter also redraws the row.
        /// </summary>
        private Leg m_Leg = new Leg();
        /// <summary>
        /// Exit-button images: this one (DeleteRed) is used for parked and working orders, and
        /// m_positionButtonImage (ExitOut) for open positions.
        /// </summary>
        private Image m_orderButtonImage = new Image();
        private Image m_positionButtonImage = new Image();
        /// <summary>
        /// Matches any run of characters other than digits, '.' and '-', so "-12.5" passes the
        /// filters while "12,5" or "1a" is rejected.
        /// </summary>
        private Regex m_regExNonNumeric = new Regex(@"[^0-9.-]+");
        /// <summary>
        /// The leg as it was before Modify or exit started an edit; Cancel assigns it back to Leg.
        /// </summary>
        private Leg m_tempLeg = null;

        #region constructors

        /// <summary>
        /// Default Constructor
        /// </summary>
        public LegControl()
        {
            // Handler delegates are stored before the XAML elements exist because later code
            // attaches them to edit controls built at run time.
            m_evtPasteText = TextBox_PasteEvent;
            m_evtPreviewText = TextBox_PreviewText;
            m_evtComboStatusChanged = ComboBox_StatusChanged;
            // Creates the named d_ elements; every line after this one depends on them.
            this.InitializeComponent();
            m_positionButtonImage = new Image();
            ImageSourceConverter imgSourceConv = new ImageSourceConverter();
            // The pack URI loads the image from the application's resources, and Stretch.Fill
            // makes it fill the button.
            m_positionButtonImage.Source = (ImageSource)imgSourceConv.ConvertFromString(String.Format("pack://application:,,,/Images/ExitOut.png"));
            m_positionButtonImage.Stretch = Stretch.Fill;
            m_orderButtonImage = new Image();
            imgSourceConv = new ImageSourceConverter();
            m_orderButtonImage.Source = (ImageSource)imgSourceConv.ConvertFromString(String.Format("pack://application:,,,/Images/DeleteRed.png"));
            m_orderButtonImage.Stretch = Stretch.Fill;
            // All buttons start hidden until a Leg is assigned and UpdateView chooses them by
            // status.
            CollapseAllButtons();
            
        }

        /// <summary>
        /// Runs the default constructor first, then the Leg setter, whose UpdateView fills the
        /// labels and buttons for the given leg.
        /// </summary>
        public LegControl(Leg leg) :
            this()
        {
            this.Leg = leg;
        }

        #endregion constructors

        #region interface IMarqueeItem

        /// <summary>
        /// Invoked on left mouse down with the pointer position relative to this control.
        /// </summary>
        public BeginDragHandler BeginDrag { get; set; }

        /// <summary>
        /// Gets or sets the columns.
        /// </summary>
        /// <value>The columns.</value>
        public List<UIElement> Columns
        {
            get
            {

                // Built once from d_stkMain's children; later changes to that panel are not
                // reflected in the cached list.
                if (m_listColumns == null)
                {
                    m_listColumns = new List<UIElement>();
                    // stkMain's children are taken as the columns
                    foreach (UIElement uieChild in this.d_stkMain.Children)
                    {
                        m_listColumns.Add(uieChild);
                    }
                }
                return m_listColumns;
            }
        }

        /// <summary>
        /// GetOpenStatus receives this date to decide whether a position still counts as open,
        /// which drives both the buttons and the colors.
        /// </summary>
        public DateTime CurrentDate
        {
            get
            {
                if (m_dtCurrent != DateTime.MinValue)
                {
                    return m_dtCurrent;
                }
                return DateTime.Now;
            }
            set
            {
                // Setting the date redraws so the open or closed state of a position is
                // re-evaluated.
                m_dtCurrent = value;
                UpdateView();
            }
        }

        /// <summary>
        /// Gets or sets the leg.
        /// </summary>
        /// <value>The leg.</value>
        public Leg Leg
        {
            get
            {
                return m_Leg;
            }
            set
            {
                // Assigning a leg, including restoring m_tempLeg on cancel, redraws immediately
                // unless an edit is in progress.
                m_Leg = value;
                UpdateView();
            }
        }

        /// <summary>
        /// Gets or sets the parent column.
        /// </summary>
        /// <value>The parent column.</value>
        public IMarqueeDropZone ParentDropZone { get; set; }

        #endregion interface IMarqueeItem

        #region events

        /// <summary>
        /// Raised by the exit button for any leg that is not an open position, carrying m_Leg.
        /// </summary>
        public event SingleEventArgHandler<Leg> OrderDeleted;

        /// <summary>
        /// Raised at the end of a save only when m_bAdjusting is set.
        /// </summary>
        public event EventHandler OrderPlaced;

        /// <summary>
        /// Raised by the Park button with the current leg; this control does not change the leg
        /// itself.
        /// </summary>
        public event SingleEventArgHandler<Leg> ParkWorkingOrder;

        #endregion events

        #region methods

        /// <summary>
        /// Ends the edit position.
        /// </summary>
        public void EndEditPosition()
        {
            // The buttons are reset first so the cancel-edits button is hidden; statuses other
            // than Working, Parked and Position leave every button collapsed.
            CollapseAllButtons();
            if (this.Leg.OrderStatusDeprecated == OrderStatus.Working)
            {
                SetWorkingButtons();
            }
            else if (this.Leg.OrderStatusDeprecated == OrderStatus.Parked)
            {
                SetParkedButtons();
            }
            else if (this.Leg.OrderStatusDeprecated == OrderStatus.Position)
            {
                SetPositionButtons();
            }

            // Replaces the Adjust combo with plain text; because the buttons are already reset,
            // the UpdateView call below redraws it in currency format.
            d_lblEntryPrice.Content = Leg.EntryPrice.ToString("F2");
            // if quantity is editable, copy it in from edits
            if (d_lblQuantity.Content is TextBox)
            {
                // An editable quantity is turned back into its typed text.
                d_lblQuantity.Content = ((TextBox)d_lblQuantity.Content).Text;
            }

            if (d_lblDirection.Content is ComboBox)
            {
                // The direction combo holds "Buy" or "Sell", so the label keeps the chosen word.
                d_lblDirection.Content = ((ComboBox)d_lblDirection.Content).SelectedValue.ToString();
            }
            
            try
            {
                // Detach failures are logged and do not stop the rest of the method.
                d_lblQuantity.PreviewTextInput -= m_evtPreviewText;
                DataObject.RemovePastingHandler(this.d_lblQuantity, m_evtPasteText);
            }
            catch (Exception e)
            {
                Log.Error(e);
            }

            // UpdateView only redraws once the editing buttons are hidden, so the button reset above
            // must come first.
            UpdateView();
        }

        /// <summary>
        /// Exits the edit position.
        /// </summary>
        public void ExitEditPosition()
        {
            // Discards the edits: the labels are rebuilt from the leg rather than from the edit
            // controls.
            CollapseAllButtons();

            if (this.Leg.OrderStatusDeprecated == OrderStatus.Working)
            {
                SetWorkingButtons();
                // Orders show their ordered quantity, while a position at the Position branch
                // below shows its filled quantity.
                d_lblQuantity.Content = this.Leg.QuantityDeprecated;
            }
            else if (this.Leg.OrderStatusDeprecated == OrderStatus.Parked)
            {
                SetParkedButtons();
                d_lblQuantity.Content = this.Leg.QuantityDeprecated;
            }
            else if (this.Leg.OrderStatusDeprecated == OrderStatus.Position)
            {
                SetPositionButtons();
                d_lblQuantity.Content = this.Leg.FilledQuantity;
            }

            d_lblEntryPrice.Content = Leg.EntryPrice.ToString("F2");

            // The direction is restored from the leg, dropping any direction combo.
            d_lblDirection.Content = this.Leg.DisplayDirection;

            try
            {
                d_lblQuantity.PreviewTextInput -= m_evtPreviewText;
                DataObject.RemovePastingHandler(this.d_lblQuantity, m_evtPasteText);
            }
            catch (Exception e)
            {
                Log.Error(e);
            }

            // With the editing buttons gone, this redraw repaints every label from the leg.
            UpdateView();
        }

        /// <summary>
        /// Saves the leg edits.
        /// </summary>
        public void SaveLegEditsDeprecated()
        {
            // A status combo is present only when EditLeg allowed status changes; otherwise the
            // label text is the status enum name written by UpdateView, and Enum.Parse throws on
            // any other text, which the calling click handler logs.
            if (d_lblStatus.Content is ComboBox)
            {
                Leg.Order.Status = ((ComboBox)d_lblStatus.Content).Text.ConvertToEnum<OrderStatus>();
            }
            else
            {
                Leg.Order.Status = (OrderStatus)Enum.Parse(typeof(OrderStatus), d_lblStatus.Content.ToString());
            }

            // Reads the chosen direction word from the combo, or the plain label text when the
            // direction was not editable.
            if (d_lblDirection.Content is ComboBox)
            {
                Leg.DisplayDirection = ((ComboBox)d_lblDirection.Content).Text.ConvertToEnum<DisplayDirection>();
            }
            else
            {
                Leg.DisplayDirection = d_lblDirection.Content.ToString().ConvertToEnum<DisplayDirection>();
            }

            // Prices are read only when the entry label holds the Adjust combo built by
            // SetupEntryPriceControl: Items[0] is a panel whose child rows are each a label
            // followed by a text box, with row 0 for entry or limit price and row 1 for stop
            // price, present only for Parked and Working legs.
            if (d_lblEntryPrice.Content is ComboBox)
            {
                ComboBox combo = d_lblEntryPrice.Content as ComboBox;
                StackPanel stackEntryPrice = combo.Items[0] as StackPanel;
                TextBox textEntryPrice = ((StackPanel)stackEntryPrice.Children[0]).Children[1] as TextBox;
                // Both prices start at 0, so a position edit that reads only row 0 leaves
                // stopPrice at 0.
                decimal limitPrice = 0M;
                decimal stopPrice = 0M;
                // Parked orders take both prices straight into the order, and each box loses its
                // numeric filters once it has been read.
                if (Leg.OrderStatusDeprecated == OrderStatus.Parked)
                {
                    Leg.Order.LimitPrice = textEntryPrice.Text.SafeParseDecimal(-1M);
                    textEntryPrice.PreviewTextInput -= m_evtPreviewText;
                    DataObject.RemovePastingHandler(textEntryPrice, m_evtPasteText);
                    textEntryPrice = ((StackPanel)stackEntryPrice.Children[1]).Children[1] as TextBox;
                    Leg.Order.StopPrice = textEntryPrice.Text.SafeParseDecimal(-1M);
                    textEntryPrice.PreviewTextInput -= m_evtPreviewText;
                    DataObject.RemovePastingHandler(textEntryPrice, m_evtPasteText);
                }
                else
                {
                    // The first box is kept and applied below. Positions apply it as the limit or
                    // stop price depending on the order type. Working orders also read the stop box.
                    limitPrice = textEntryPrice.Text.SafeParseDecimal(-1M);
                    if (Leg.OrderStatusDeprecated == OrderStatus.Working)
                    {
                        stopPrice = (((StackPanel)stackEntryPrice.Children[1]).Children[1] as TextBox).Text.SafeParseDecimal(-1M);
                    }
                }
                // int.Parse throws on empty text or on a decimal such as "1.5", which the numeric
                // filter still allows; the exception skips the rest of the save and leaves the
                // edit controls in place.
                int tempQty;
                if (d_lblQuantity.Content is TextBox)
                {
                    tempQty = int.Parse(((TextBox)d_lblQuantity.Content).Text);
                }
                else
                {
                    tempQty = int.Parse(d_lblQuantity.Content.ToString());
                }
                // This checks the status just written from the status label. For a position, a new
                // Order built from the current one replaces Leg.Order, and the order type decides
                // where the price goes: a Stop order edited to "12.40" gets StopPrice 12.40, a
                // Limit order gets LimitPrice 12.40, and any other type keeps the prices it was
                // built with.
                if (Leg.Order.Status == OrderStatus.Position)
                {
                    Order newOrder = new Order(Leg.Order);
                    newOrder.Quantity = tempQty;
                    switch (Leg.Order.OrderType)
                    {
                        case OrderType.Market:
                        case OrderType.Limit:
                        case OrderType.MarketOnClose:
                        case OrderType.LimitCloseOnly:
                        case OrderType.MarketIfTouched:
                            newOrder.LimitPrice = limitPrice;
                            break;
                        case OrderType.Stop:
                        case OrderType.StopLimit:
                        case OrderType.StopCloseOnly:
                        case OrderType.StopWithLimitCloseOnly:
                            newOrder.StopPrice = limitPrice;
                            break;
                    }
                    Leg.Order = newOrder;
                }
                else if (Leg.Order.Status == OrderStatus.Parked)
                {
                    // Parked orders drop their fills and take the new quantity; their prices were
                    // already written above.
                    Leg.Fills.Clear();
                    Leg.Order.Quantity = tempQty;
                }
                else if (Leg.OrderStatusDeprecated == OrderStatus.Working)
                {
                    // Working Stop-type orders take both boxes, so a stop-limit entered as 10.00
                    // and 9.50 gets LimitPrice 10.00 and StopPrice 9.50; limit-type orders take
                    // only the first box.
                    Leg.Order.Quantity = tempQty;
                    switch (Leg.Order.OrderType)
                    {
                        case OrderType.Market:
                        case OrderType.Limit:
                        case OrderType.MarketOnClose:
                        case OrderType.LimitCloseOnly:
                        case OrderType.MarketIfTouched:
                            Leg.Order.LimitPrice = limitPrice;
                            break;
                        case OrderType.Stop:
                        case OrderType.StopLimit:
                        case OrderType.StopCloseOnly:
                        case OrderType.StopWithLimitCloseOnly:
                            Leg.Order.LimitPrice = limitPrice;
                            Leg.Order.StopPrice = stopPrice;
                            break;
                    }
                }
            }
            if (m_bAdjusting)
            {
                // The flag is cleared before OrderPlaced is raised, so the next save raises
                // nothing unless an edit sets it again.
                m_bAdjusting = false;
                if (OrderPlaced != null)
                {
                    OrderPlaced(this, EventArgs.Empty);
                }
            }
            // Turns the remaining edit controls back into text and redraws.
            EndEditPosition();
        }

        /// <summary>
        /// Saves the leg edits.
        /// </summary>
        public void SaveLegEdits()
        {
            // Repeats the steps of SaveLegEditsDeprecated: status, direction, prices and quantity
            // are read from the edit controls or labels, the order is updated according to status
            // and order type, OrderPlaced fires when m_bAdjusting is set, and EndEditPosition
            // closes the edit.
            if (d_lblStatus.Content is ComboBox)
            {
                Leg.Order.Status = ((ComboBox)d_lblStatus.Content).Text.ConvertToEnum<OrderStatus>();
            }
            else
            {
                Leg.Order.Status = (OrderStatus)Enum.Parse(typeof(OrderStatus), d_lblStatus.Content.ToString());
            }

            if (d_lblDirection.Content is ComboBox)
            {
                Leg.DisplayDirection = ((ComboBox)d_lblDirection.Content).Text.ConvertToEnum<DisplayDirection>();
            }
            else
            {
                Leg.DisplayDirection = d_lblDirection.Content.ToString().ConvertToEnum<DisplayDirection>();
            }

            if (d_lblEntryPrice.Content is ComboBox)
            {
                ComboBox combo = d_lblEntryPrice.Content as ComboBox;
                StackPanel stackEntryPrice = combo.Items[0] as StackPanel;
                TextBox textEntryPrice = ((StackPanel)stackEntryPrice.Children[0]).Children[1] as TextBox;
                decimal limitPrice = 0M;
                decimal stopPrice = 0M;
                if (Leg.OrderStatusDeprecated == OrderStatus.Parked)
                {
                    Leg.Order.LimitPrice = textEntryPrice.Text.SafeParseDecimal(-1M);
                    textEntryPrice.PreviewTextInput -= m_evtPreviewText;
                    DataObject.RemovePastingHandler(textEntryPrice, m_evtPasteText);
                    textEntryPrice = ((StackPanel)stackEntryPrice.Children[1]).Children[1] as TextBox;
                    Leg.Order.StopPrice = textEntryPrice.Text.SafeParseDecimal(-1M);
                    textEntryPrice.PreviewTextInput -= m_evtPreviewText;
                    DataObject.RemovePastingHandler(textEntryPrice, m_evtPasteText);
                }
                else
                {
                    // For positions and working orders, the first box is kept in limitPrice and
                    // applied after the quantity is read.
                    limitPrice = textEntryPrice.Text.SafeParseDecimal(-1M);
                    if (Leg.OrderStatusDeprecated == OrderStatus.Working)
                    {
                        stopPrice = (((StackPanel)stackEntryPrice.Children[1]).Children[1] as TextBox).Text.SafeParseDecimal(-1M);
                    }
                }
                int tempQty;
                if (d_lblQuantity.Content is TextBox)
                {
                    tempQty = int.Parse(((TextBox)d_lblQuantity.Content).Text);
                }
                else
                {
                    tempQty = int.Parse(d_lblQuantity.Content.ToString());
                }
                // A position gets a new Order in place of the current one; a parked order is
                // changed in place and loses its fills.
                if (Leg.Order.Status == OrderStatus.Position)
                {
                    Order newOrder = new Order(Leg.Order);
                    newOrder.Quantity = tempQty;
                    switch (Leg.Order.OrderType)
                    {
                        case OrderType.Market:
                        case OrderType.Limit:
                        case OrderType.MarketOnClose:
                        case OrderType.LimitCloseOnly:
                        case OrderType.MarketIfTouched:
                            newOrder.LimitPrice = limitPrice;
                            break;
                        case OrderType.Stop:
                        case OrderType.StopLimit:
                        case OrderType.StopCloseOnly:
                        case OrderType.StopWithLimitCloseOnly:
                            newOrder.StopPrice = limitPrice;
                            break;
                    }
                    Leg.Order = newOrder;
                }
                else if (Leg.Order.Status == OrderStatus.Parked)
                {
                    Leg.Fills.Clear();
                    Leg.Order.Quantity = tempQty;
                }
                else if (Leg.OrderStatusDeprecated == OrderStatus.Working)
                {
                    // Working orders are changed in place, and Stop types also receive the stop
                    // box value.
                    Leg.Order.Quantity = tempQty;
                    switch (Leg.Order.OrderType)
                    {
                        case OrderType.Market:
                        case OrderType.Limit:
                        case OrderType.MarketOnClose:
                        case OrderType.LimitCloseOnly:
                        case OrderType.MarketIfTouched:
                            Leg.Order.LimitPrice = limitPrice;
                            break;
                        case OrderType.Stop:
                        case OrderType.StopLimit:
                        case OrderType.StopCloseOnly:
                        case OrderType.StopWithLimitCloseOnly:
                            Leg.Order.LimitPrice = limitPrice;
                            Leg.Order.StopPrice = stopPrice;
                            break;
                    }
                }
            }
            if (m_bAdjusting)
            {
                m_bAdjusting = false;
                if (OrderPlaced != null)
                {
                    OrderPlaced(this, EventArgs.Empty);
                }
            }
            EndEditPosition();
        }

        /// <summary>
        /// Updates the view.
        /// </summary>
        public void UpdateView()
        {
            // While the cancel-edits button is visible, the labels may hold edit controls. Redrawing here
            // would replace them and lose the user's input.
            if (this.d_cmdCancelEdits.Visibility == Visibility.Visible)
            {
                return;
            }
            // A null Leg leaves every label as it is.
            if (this.Leg!=null)
            {
                // The status label holds the enum value, whose text SaveLegEdits later parses back
                // with Enum.Parse.
                d_lblStatus.Content = m_Leg.OrderStatusDeprecated;
                d_lblName.Content = m_Leg.Security.Symbol;
                d_lblDirection.Content = Leg.DisplayDirection;
                // The ".##" format drops the leading zero and keeps at most two decimals, so 0.456
                // shows as ".46" and 1.234 as "1.23".
                d_lblDelta.Content = m_Leg.Delta.ToString(".##");
                // "C" formats with the current culture's currency symbol and decimals.
                d_lblEntryPrice.Content = m_Leg.EntryPrice.ToString("C");

                //quantity
                if (m_Leg.OrderStatusDeprecated == OrderStatus.Position)
                {
                    d_lblQuantity.Content = m_Leg.FilledQuantity.ToString();
                }
                else if (m_Leg.OrderStatusDeprecated != OrderStatus.Working)
                {
                    d_lblQuantity.Content = m_Leg.Order.Quantity.ToString();
                }
                else
                {
                    d_lblQuantity.Content = m_Leg.Order.Quantity.ToString();
                }

                // DateTime.MinValue marks a leg with no entry time, shown as blank.
                if (m_Leg.EntryTime == DateTime.MinValue)
                {
                    d_lblEntryTime.Content = "";
                }
                else
                {
                    d_lblEntryTime.Content = m_Leg.EntryTime.ToString();
                }
                // -1M marks open equity that is not available, shown as "N/A".
                if (m_Leg.OpenEquity == -1M)
                {
                    d_lblOpenEquity.Content = "N/A";
                }
                else
                {
                    d_lblOpenEquity.Content = m_Leg.OpenEquity.ToString("C");
                }
                d_lblCost.Content = m_Leg.ActualCost.ToString("C");

                // All three quotes use the security's own price format.
                UpdateLabel(d_lblAsk, ref m_dcOldAsk, m_Leg.Security.Ask, m_Leg.Security.PricingInfo.PriceFormat);
                UpdateLabel(d_lblBid, ref m_dcOldBid, m_Leg.Security.Bid, m_Leg.Security.PricingInfo.PriceFormat);
                UpdateLabel(d_lblLastPrice, ref m_dcOldLast, m_Leg.Security.Last, m_Leg.Security.PricingInfo.PriceFormat);

                // Options show their option type through ConvertToString; other securities show
                // the security type name.
                if (m_Leg.Security is Option)
                {
                    d_lblSecurityType.Content = ((Option)m_Leg.Security).OptionType.ConvertToString();
                }
                else
                {
                    d_lblSecurityType.Content = m_Leg.Security.SecurityType.ToString();
                }
                
                // A position gets its buttons only while GetOpenStatus(CurrentDate) is true;
                // closed positions and statuses without a case show none.
                CollapseAllButtons();

                switch (Leg.OrderStatusDeprecated)
                {
                    case OrderStatus.Parked:
                        SetParkedButtons();
                        break;
                    case OrderStatus.Working:
                        SetWorkingButtons();
                        break;
                    case OrderStatus.Position:
                        if (Leg.GetOpenStatus(CurrentDate))
                        {
                            SetPositionButtons();
                        }
                        else
                        {
                            CollapseAllButtons();
                        }
                        break;
                    default:
                        CollapseAllButtons();
                        break;
                }

                // Recolors the background to match the status just drawn.
                UpdateStatusColor();
            }
        }

        /// <summary>Cleanups the entry price control.</summary>
        private void CleanupEntryPriceControl()
        {
            // Runs only when an earlier edit left the Adjust combo in the entry label.
            ComboBox comboBox = d_lblEntryPrice.Content as ComboBox;
            if (comboBox != null)
            {
                StackPanel stackEntryPrice = comboBox.Items[0] as StackPanel;
                if (stackEntryPrice != null)
                {
                    StackPanel stack = stackEntryPrice.Children[0] as StackPanel;
                    // Each row is expected to hold a label followed by a text box; rows with
                    // another child count are skipped.
                    if (stack != null && stack.Children.Count == 2)
                    {
                        TextBox textEntryPrice = stack.Children[1] as TextBox;
                        textEntryPrice.PreviewTextInput -= m_evtPreviewText;
                        DataObject.RemovePastingHandler(textEntryPrice, m_evtPasteText);
                    }
                    if (stackEntryPrice.Children.Count == 2)
                    {
                        stack = stackEntryPrice.Children[1] as StackPanel;
                        if (stack != null && stack.Children.Count == 2)
                        {
                            TextBox textEntryPrice = stack.Children[1] as TextBox;
                            textEntryPrice.PreviewTextInput -= m_evtPreviewText;
                            DataObject.RemovePastingHandler(textEntryPrice, m_evtPasteText);
                        }
                    }
                }
                // Clearing the items lets SetupEntryPriceControl reuse this combo with its new
                // panel as the only item, Items[0].
                comboBox.Items.Clear();
            }
        }

        /// <summary>
        /// Collapses all buttons.
        /// </summary>
        private void CollapseAllButtons()
        {
            // Hiding d_cmdCancelEdits here is what lets UpdateView redraw again after an edit.
            d_cmdSubmit.Visibility = System.Windows.Visibility.Collapsed;
            d_cmdSave.Visibility = System.Windows.Visibility.Collapsed;
            d_cmdExitLeg.Visibility = System.Windows.Visibility.Collapsed;
            d_cmdModify.Visibility = System.Windows.Visibility.Collapsed;
            d_cmdPark.Visibility = System.Windows.Visibility.Collapsed;
            d_cmdCancelEdits.Visibility = System.Windows.Visibility.Collapsed;
        }

        /// <summary>
        /// Edits the leg.
        /// </summary>
        /// <param name="allowStatusChange">if set to <c>true</c> [allow status change].</param>
        /// <param name="isDirectionModifiable">if set to <c>true</c> [is direction modifiable].</param>
        /// <param name="isReverseDirection">if set to <c>true</c> [is reverse direction].</param>
        /// <param name="isQuantityModifiable">if set to <c>true</c> [is quantity modifiable].</param>
        private void EditLeg(bool allowStatusChange = false,
                             bool isDirectionModifiable = true, 
                             bool isReverseDirection = false, 
                             bool isQuantityModifiable = true)
        {

            // Every editing layout includes d_cmdCancelEdits, so from this point UpdateView
            // returns early and the edit controls placed below stay in the labels.
            switch (Leg.OrderStatusDeprecated)
            {
                case OrderStatus.Working:
                    SetEditingWorkingButtons();
                    break;
                case OrderStatus.Parked:
                    SetEditingParkedButtons();
                    break;
                case OrderStatus.Position:
                    SetEditingPositionButtons();
                    break;
                default:
                    CollapseAllButtons();
                    break;
            }

            ComboBox combo;
            // The status combo offers only Position and Parked, starts on the current status, and
            // gets the shared SelectionChanged handler.
            if (allowStatusChange)
            {
                combo = new ComboBox();
                combo.IsEditable = false;
                combo.IsReadOnly = true;
                combo.Items.Add(OrderStatus.Position.ToString());
                combo.Items.Add(OrderStatus.Parked.ToString());
                combo.Text = Leg.OrderStatusDeprecated.ToString();
                combo.SelectionChanged += m_evtComboStatusChanged;
                d_lblStatus.Content = combo;
            }

            // The direction combo starts on "Buy" (index 0) for a Buy leg and on "Sell" (index 1)
            // for anything else.
            if (isDirectionModifiable)
            {
                combo = new ComboBox();
                combo.Items.Add("Buy");
                combo.Items.Add("Sell");
                combo.SelectedIndex = Leg.Direction == Models.MarketInterfaces.Direction.Buy ? 0 : 1;
                d_lblDirection.Content = combo;
                if (isReverseDirection)
                {
                    combo.SelectedValue = combo.SelectedValue.ToString() == "Long" ? "Short" : "Long";
                }
            }
            else if (isReverseDirection)
            {
                // Non-editable reversal shows the opposite direction as plain text: a Buy leg
                // shows "Sell", any other leg "Buy".
                d_lblDirection.Content = Leg.Direction == Models.MarketInterfaces.Direction.Buy ? "Sell" : "Buy";
            }
            else
            {
                
                d_lblDirection.Content = Leg.DisplayDirection;
            }
            combo = new ComboBox();
            combo.Items.Add("Market");
            combo.Items.Add("Stop");
            combo.Items.Add("Limit");
            combo.Items.Add("StopLimit");
            combo.Items.Add("MarketOnClose");
            combo.Items.Add("StopCloseOnly");
            combo.Items.Add("LimitCloseOnly");
            combo.Items.Add("StopWithLimiCloseOnly");
            combo.Items.Add("MarketIfTouched");
            combo.Text = Leg.Order.OrderType.ToString();
            // An editable quantity becomes a text box with the numeric filters; a position starts
            // from its filled quantity and an order from its ordered quantity.
            if (isQuantityModifiable)
            {
                TextBox text = new TextBox();
                if (Leg.OrderStatusDeprecated == OrderStatus.Position)
                {
                    text.Text = Leg.FilledQuantity.ToString();
                }
                else
                {
                    text.Text = Leg.QuantityDeprecated.ToString();
                }
                text.PreviewTextInput += m_evtPreviewText;
                DataObject.AddPastingHandler(text, m_evtPasteText);
                d_lblQuantity.Content = text;
            }
            else
            {
                if (Leg.OrderStatusDeprecated == OrderStatus.Position)
                {
                    d_lblQuantity.Content = Leg.FilledQuantity.ToString();
                }
                else
                {
                    d_lblQuantity.Content = Leg.QuantityDeprecated;
                }
            }

            // The entry-price dropdown is built last, and m_bAdjusting is set so that a later save
            // raises OrderPlaced unless the Save button clears it.
            SetupEntryPriceControl();
            m_bAdjusting = true;
        }

        /// <summary>
        /// Sets the editing parked buttons.
        /// </summary>
        private void SetEditingParkedButtons()
        {
            // Editing a parked order offers cancel, submit and save; each editing layout collapses
            // all buttons first so only its own remain.
            CollapseAllButtons();
            d_cmdCancelEdits.Visibility = System.Windows.Visibility.Visible;
            d_cmdSubmit.Visibility = System.Windows.Visibility.Visible;
            d_cmdSave.Visibility = System.Windows.Visibility.Visible;
        }

        /// <summary>
        /// Sets the editing position buttons.
        /// </summary>
        private void SetEditingPositionButtons()
        {
            // Editing a position offers only submit and cancel.
            CollapseAllButtons();
            d_cmdSubmit.Visibility = System.Windows.Visibility.Visible;
            d_cmdCancelEdits.Visibility = System.Windows.Visibility.Visible;
        }

        /// <summary>
        /// Sets the editing working buttons.
        /// </summary>
        private void SetEditingWorkingButtons()
        {
            // Editing a working order offers cancel and submit, the same buttons as for a
            // position.
            CollapseAllButtons();
            d_cmdCancelEdits.Visibility = System.Windows.Visibility.Visible;
            d_cmdSubmit.Visibility = System.Windows.Visibility.Visible;
        }

        /// <summary>
        /// Sets the parked buttons.
        /// </summary>
        private void SetParkedButtons()
        {
            // Parked orders can be modified, deleted with the red delete image, or submitted.
            CollapseAllButtons();
            d_cmdModify.Visibility = System.Windows.Visibility.Visible;
            d_cmdModify.ToolTip = "Modify this parked order";
            d_cmdExitLeg.Visibility = System.Windows.Visibility.Visible;
            d_cmdExitLeg.ToolTip = "Cancel (delete) this parked order";
            d_cmdExitLeg.Content = m_orderButtonImage;
            d_cmdSubmit.Visibility = System.Windows.Visibility.Visible;
            d_cmdSubmit.ToolTip = "Submit this parked order";
        }

        /// <summary>
        /// Sets the position buttons.
        /// </summary>
        private void SetPositionButtons()
        {
            // For an open position, the exit button uses the exit image and, when clicked, starts
            // an edit of a reversed copy of the leg.
            CollapseAllButtons();
            d_cmdExitLeg.Visibility = System.Windows.Visibility.Visible;
            d_cmdExitLeg.ToolTip = "Submit an order to exit (flatten) this Open Position";
            d_cmdExitLeg.Content = m_positionButtonImage;
            d_cmdModify.Visibility = System.Windows.Visibility.Visible;
            d_cmdModify.ToolTip = "Create and submit an order to modify your leg in this symbol.";
        }

        /// <summary>
        /// Sets the working buttons.
        /// </summary>
        private void SetWorkingButtons()
        {
            // Working orders can be parked, modified or cancelled, and the exit button uses the
            // same delete image as parked orders.
            CollapseAllButtons();
            d_cmdPark.Visibility = System.Windows.Visibility.Visible;
            d_cmdPark.ToolTip = "Delete this working order but create an identical parked order for later use.";
            d_cmdModify.Visibility = System.Windows.Visibility.Visible;
            d_cmdModify.ToolTip = "Modify this working leg if possible.  (Some brokers will not allow you to modify a working market order)";
            d_cmdExitLeg.Content = m_orderButtonImage;
            d_cmdExitLeg.Visibility = System.Windows.Visibility.Visible;
            d_cmdExitLeg.ToolTip = "Cancel this working order if possible. (Some brokers will not allow you to modify a working market order)";
        }

        /// <summary>Setups the entry price control.</summary>
        private void SetupEntryPriceControl()
        {
            // Detaches the filters from any earlier text boxes before new ones are built.
            CleanupEntryPriceControl();
            Label label;
            TextBox textBox;
            // An existing Adjust combo is reused; otherwise a new one is created.
            ComboBox comboBox = d_lblEntryPrice.Content as ComboBox;
            if (comboBox == null)
            {
                comboBox = new ComboBox();
            }
            StackPanel stackEntryPrice = new StackPanel();
            StackPanel stack = new StackPanel();
            // The panel becomes its own focus scope, and its white background sets it off inside
            // the dropdown.
            FocusManager.SetIsFocusScope(stackEntryPrice, true);
            stackEntryPrice.Background = Brushes.White;
            stack.Orientation = Orientation.Horizontal;
            stack.Margin = new Thickness(5, 5, 5, 2);
            label = new Label();
            label.Content = "Entry Price: ";
            label.MinWidth = 64;
            textBox = new TextBox();
            // The entry box starts at the ask when the direction label holds "Long" and at the bid
            // otherwise, with two decimals; e.g. a bid of 1.2 shows "1.20".
            if (d_lblDirection.Content == (object)"Long")
            {
                textBox.Text = Leg.Security.Ask.ToString("F2");
            }
            else
            {
                textBox.Text = Leg.Security.Bid.ToString("F2");
            }
            textBox.FontWeight = FontWeights.Normal;
            textBox.MinWidth = 64;
            textBox.IsReadOnly = false;
            textBox.PreviewTextInput += m_evtPreviewText;
            DataObject.AddPastingHandler(textBox, m_evtPasteText);
            stack.Children.Add(label);
            stack.Children.Add(textBox);
            stackEntryPrice.Children.Add(stack);

            // Parked and working orders relabel the first row as the limit price, filled from the
            // order, and add a second row for the stop price; positions keep the single Entry
            // Price row, which is why the save and submit code reads row 1 only for these
            // statuses.
            if (Leg.OrderStatusDeprecated == OrderStatus.Parked || Leg.OrderStatusDeprecated == OrderStatus.Working)
            {
                label.Content = "Limit Price:";
                textBox.Text = this.Leg.Order.LimitPrice.ToString("F2");
                stack = new StackPanel();
                stack.Orientation = Orientation.Horizontal;
                stack.Margin = new Thickness(5, 2, 5, 5);
                label = new Label();
                label.Content = "Stop Price:";
                label.MinWidth = 64;
                textBox = new TextBox();
                textBox.Text = this.Leg.Order.StopPrice.ToString("F2");
                textBox.FontWeight = FontWeights.Normal;
                textBox.MinWidth = 64;
                textBox.IsReadOnly = false;
                textBox.PreviewTextInput += m_evtPreviewText;
                DataObject.AddPastingHandler(textBox, m_evtPasteText);
                stack.Children.Add(label);
                stack.Children.Add(textBox);
                stackEntryPrice.Children.Add(stack);
            }
            // Giving the panel the TextSearch text "Adjust" makes the editable, read-only combo
            // show "Adjust" instead of the panel itself as its text.
            TextSearch.SetText(stackEntryPrice, "Adjust");
            comboBox.IsEditable = true;
            comboBox.IsReadOnly = true;
            comboBox.Text = "Adjust";
            // Opening the dropdown focuses the first price box.
            comboBox.DropDownOpened += ComboEntryPrice_DropDownOpened;
            comboBox.Items.Add(stackEntryPrice);
            d_lblEntryPrice.Content = comboBox;
        }

        /// <summary>
        /// Updates the color of the control.
        /// </summary>
        /// <param name="label">The label.</param>
        /// <param name="current">The current.</param>
        private void UpdateControlColor(Label label, decimal current)
        {
            // Only string content that parses as a decimal is compared; any other label is left
            // unchanged.
            if (label != null && label.Content is string)
            {
                string strContent = label.Content as string;
                decimal old = 0M;
                if (decimal.TryParse(strContent, out old))
                {
                    // The label text is the old value: "1.20" against a current 1.25 turns green
                    // and bold, against 1.15 red and bold, and an equal value returns to black and
                    // normal weight.
                    if (old > current)
                    {
                        label.Foreground = Brushes.Red;
                        label.FontWeight = FontWeights.Bold;
                    }
                    else if (old < current)
                    {
                        label.Foreground = Brushes.Green;
                        label.FontWeight = FontWeights.Bold;
                    }
                    else
                    {
                        label.Foreground = Brushes.Black;
                        label.FontWeight = FontWeights.Normal;
                    }
                }
            }
        }

        /// <summary>
        /// Updates the color of the status.
        /// </summary>
        private void UpdateStatusColor()
        {
            if (Leg == null)
            {
                return;
            }
            // Light blue for both colors is the starting point; the Open case changes only the
            // gradient, so its edge stays light blue.
            Color gradientColor = Colors.LightBlue;
            Color edgeColor = Colors.LightBlue;
            switch (Leg.OrderStatusDeprecated)
            {
                case OrderStatus.Position:
                    // Open positions use the Red1 resource as the edge color, closed positions a
                    // fixed grey-blue RGB (192, 200, 216).
                    if (Leg.GetOpenStatus(CurrentDate))
                    {
                        gradientColor = Colors.Black;
                        edgeColor = (Color) this.FindResource("Red1");
                    }
                    else
                    {
                        gradientColor = Colors.Black;
                        edgeColor = Color.FromRgb(192,200,216);
                    }
                    break;
                case OrderStatus.Parked:
                    gradientColor = Colors.Black;
                    edgeColor = (Color)this.FindResource("Blue1");
                    break;
                case OrderStatus.Working:
                    gradientColor = Colors.Black;
                    edgeColor = (Color)this.FindResource("Brown1");
                    break;
                case OrderStatus.Open:
                    gradientColor = Colors.LightYellow;
                    break;
                default:
                    // FindResource throws when a key is not found, so the Red1, Blue1 and Brown1
                    // color resources must be reachable from this control.
                    gradientColor = (Color) this.FindResource("Blue1");
                    break;
            }

            // Stops 0 and 3 take the main color and stop 2 the edge color; stop 1 is not changed,
            // and the brush needs at least four stops.
            d_BackgroundBrush.GradientStops[0].Color = gradientColor;
            d_BackgroundBrush.GradientStops[2].Color = edgeColor;
            d_BackgroundBrush.GradientStops[3].Color = gradientColor;
        }

        /// <summary>Combos the box_ status changed.</summary>
        private void ComboBox_StatusChanged(object sender, SelectionChangedEventArgs e)
        {
            // Attached to the status combo that EditLeg builds when status changes are allowed.
            ComboBox combo = sender as ComboBox;
            if (combo != null)
            {
                OrderStatus status = combo.Text.ConvertToEnum<OrderStatus>();
            }
        }

        /// <summary>Combos the entry price_ drop down opened.</summary>
        private void ComboEntryPrice_DropDownOpened(object sender, EventArgs e)
        {
            ComboBox combo = sender as ComboBox;
            if (combo != null)
            {
                // Follows the Items[0] panel layout built by SetupEntryPriceControl to the first
                // row's text box.
                TextBox textEntryPrice = ((StackPanel)((StackPanel)combo.Items[0]).Children[0]).Children[1] as TextBox;
                if (textEntryPrice != null)
                {
                    textEntryPrice.Focus();
                    // Places the caret after the last character with nothing selected.
                    textEntryPrice.Select(textEntryPrice.Text.Length, 0);
                }
            }
        }

        /// <summary>Handles the Click event of the d_cmdCancelEdits control.</summary>
        private void d_cmdCancelEdits_Click(object sender, RoutedEventArgs e)
        {
            // The buttons are reset first, hiding d_cmdCancelEdits, so the redraws below take
            // effect.
            switch (Leg.OrderStatusDeprecated)
            {
                case OrderStatus.Parked:
                    SetParkedButtons();
                    break;
                case OrderStatus.Working:
                    SetWorkingButtons();
                    break;
                case OrderStatus.Position:
                    SetPositionButtons();
                    break;
            }
            // Restores the leg saved by Modify or exit; for a position edit, this drops the copy
            // that was being edited.
            Leg = m_tempLeg;
            EndEditPosition();
            // Labels are rewritten from the restored leg, and the final UpdateView formats them
            // again.
            d_lblDirection.Content = Leg.DisplayDirection.ToString();
            d_lblQuantity.Content = Leg.QuantityDeprecated.ToString();
            d_lblEntryPrice.Content = Leg.EntryPrice.ToString();
            UpdateView();
        }

        /// <summary>Handles the Click event of the d_cmdExitLeg control.</summary>
        private void d_cmdExitLeg_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Exiting a position edits a new Leg built from it, with both order IDs cleared
                // and the quantity set from QuantityDeprecated. EditLeg(false, false, true, false)
                // fixes the status and quantity and shows the direction reversed, so a Buy
                // position of 10 becomes a Sell of 10 that waits for submit.
                if (this.Leg.OrderStatusDeprecated == OrderStatus.Position)
                {
                    m_tempLeg = Leg;
                    Leg = new Leg(m_tempLeg);
                    Leg.Order.GenesisID = null;
                    Leg.Order.BrokerOrderID = null;
                    Leg.Order.Quantity = Leg.QuantityDeprecated;
                    EditLeg(false, false, true, false);
                }
                else
                {
                    // Any other status is handed to the OrderDeleted subscribers; this control
                    // does not remove the leg itself.
                    if (OrderDeleted != null)
                    {
                        OrderDeleted(this, new SingleEventArg<Leg>(this.m_Leg));
                    }
                }
            }
            catch (Exception x)
            {
                Log.Error(x);
            }
        }

        /// <summary>Handles the Click event of the d_cmdModify control.</summary>
        private void d_cmdModify_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // m_tempLeg keeps the leg for Cancel; for a working order it is the same object
                // that gets edited.
                m_tempLeg = Leg;
                if (Leg.Order.Status == OrderStatus.Working)
                {
                    m_bAdjusting = true;
                    EditLeg(false);
                }
                else if (Leg.Order.Status == OrderStatus.Position)
                {
                    // A position is modified through a new Leg built from it with both order IDs
                    // cleared, so the edits apply to a new order rather than the one already
                    // filled.
                    Leg = new Leg(m_tempLeg);
                    Leg.Order.GenesisID = null;
                    Leg.Order.BrokerOrderID = null;
                    Leg.Order.Quantity = Leg.QuantityDeprecated;
                    EditLeg(false);
                }
                else
                {
                    // Parked and other statuses use the same defaults as the working case:
                    // direction and quantity editable, status fixed.
                    EditLeg(false, true, false, true);
                }
            }
            catch (Exception x)
            {
                Log.Error(x);
            }
        }

        /// <summary>Handles the Click event of the d_cmdPark control.</summary>
        private void d_cmdPark_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Only raises the event; any parking is done by the subscribers.
                if (ParkWorkingOrder != null)
                {
                    ParkWorkingOrder(this, new SingleEventArg<Leg>(Leg));
                }
            }
            catch (Exception x)
            {
                Log.Error(x);
            }
        }

        /// <summary>Handles the Click event of the d_cmdSave control.</summary>
        private void d_cmdSave_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Clearing the flag first means saving a parked order's edits does not raise
                // OrderPlaced.
                m_bAdjusting = false;
                SaveLegEditsDeprecated();
            }
            catch (Exception x)
            {
                Log.Error(x);
            }
        }

        /// <summary>Handles the Click event of the d_cmdSubmit control.</summary>
        private void d_cmdSubmit_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The confirmation text uses the values shown in the row, read from the edit
                // controls when they are present and from the label text otherwise.
                StringBuilder query = new StringBuilder();
                query.Append("Place order for: \r\n\r\n");
                string strDirection, strQuantity, strEntry;
                if (d_lblDirection.Content is ComboBox)
                {
                    strDirection = ((ComboBox)d_lblDirection.Content).Text;
                }
                else
                {
                    strDirection = d_lblDirection.Content.ToString();
                }

                if (d_lblQuantity.Content is TextBox)
                {
                    strQuantity = ((TextBox)d_lblQuantity.Content).Text;
                }
                else
                {
                    strQuantity = d_lblQuantity.Content.ToString();
                }

                if (d_lblEntryPrice.Content is ComboBox)
                {
                    ComboBox combo = d_lblEntryPrice.Content as ComboBox;

                    StackPanel stackEntryPrice = combo.Items[0] as StackPanel;

                    TextBox textEntryPrice = ((StackPanel)stackEntryPrice.Children[0]).Children[1] as TextBox;

                    // Limit types show the first box; stop types show the stop box when a second
                    // row exists (parked and working orders) and the first box otherwise; market
                    // types and others add nothing, so the line reads e.g. "XYZ: Sell 5 1.25" or
                    // "XYZ: Buy 10 ".
                    if (this.Leg.Order.OrderType == OrderType.Limit || this.Leg.Order.OrderType == OrderType.LimitCloseOnly)
                    {
                        strEntry = textEntryPrice.Text;
                    }
                    else if (this.Leg.Order.OrderType == OrderType.Stop ||
                             this.Leg.Order.OrderType == OrderType.StopCloseOnly ||
                             this.Leg.Order.OrderType == OrderType.StopLimit ||
                             this.Leg.Order.OrderType == OrderType.StopWithLimitCloseOnly)
                    {
                        if (stackEntryPrice.Children.Count > 1)
                        {
                            textEntryPrice = ((StackPanel)stackEntryPrice.Children[1]).Children[1] as TextBox;
                        }
                        strEntry = textEntryPrice.Text;
                    }
                    else
                    {
                        strEntry = null;
                    }
                        
                    
                }
                else
                {
                    strEntry = d_lblEntryPrice.Content.ToString();
                }

                query.Append(this.Leg.Security.Symbol +
                             ": " +
                             strDirection + " " +
                             strQuantity + " " +
                             strEntry);

                query.Append("\r\n\r\nDo you wish to continue?");

                // The callback runs after the user answers: "Yes" sets m_bAdjusting and saves, so
                // OrderPlaced is raised; "No", "Cancel" or any other answer discards the edits
                // through ExitEditPosition.
                SingleEventArgHandler<object> callback = delegate(object source, SingleEventArg<object> evt)
                {
                    try
                    {
                        if ((string)evt.ArgumentT == "Yes")
                        {
                            m_bAdjusting = true;
                            SaveLegEditsDeprecated();
                        }
                        else
                        {
                            ExitEditPosition();
                        }
                    }
                    catch (Exception x)
                    {
                        Log.Error(x);
                    }
                };

                // The button labels passed here are the strings the callback compares the answer
                // against.
                WinQuery.Show(query.ToString(), "Place Order", callback, new string[]{"Yes", "No", "Cancel"});
            }
            catch (Exception x)
            {
                Log.Error(x);
            }
        }

        /// <summary>Texts the box_ paste event.</summary>
        void TextBox_PasteEvent(object sender, DataObjectPastingEventArgs e)
        {
            // Pasted text is cancelled if any character is not a digit, '.' or '-', so "12.5" is
            // pasted and "12,5" is not; non-text data is always cancelled.
            if (e.DataObject.GetDataPresent(typeof(String)))
            {
                String text = (String)e.DataObject.GetData(typeof(String));
                if (m_regExNonNumeric.IsMatch(text))
                {
                    e.CancelCommand();
                }
            }
            else
            {
                e.CancelCommand();
            }
        }

        /// <summary>Texts the box_ preview text.</summary>
        void TextBox_PreviewText(object sender, TextCompositionEventArgs e)
        {
            // Marking the input handled keeps the typed character out of the text box, so a letter
            // never appears while "7", "." or "-" do.
            if (m_regExNonNumeric.IsMatch(e.Text))
            {
                e.Handled = true;
            }
        }

        /// <summary>Users the control_ mouse left button down.</summary>
        private void UserControl_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Starts a drag only when a BeginDrag handler is set; any error it throws is
                // logged.
                if (BeginDrag != null)
                {
                    BeginDrag(this, e.GetPosition(this));
                }
            }
            catch (Exception x)
            {
                Log.Error(x);
            }
        }
        #endregion methods
    }
}
