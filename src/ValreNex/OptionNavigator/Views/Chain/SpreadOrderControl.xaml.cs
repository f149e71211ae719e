/*
 * A WPF user control that builds a multi-leg spread order. It keeps a Spread model, shows one
 * LegOrderControl row per leg in d_mmMain, shows a running debit or credit total, and passes the
 * spread to an analyzer view that can be moved out into a separate tool window. SetSpread and
 * AddPosition load legs and set each leg's order to PendingNew, with prices taken from bid and
 * ask, the current order type and the Day or GTC choice. After that, row DataChanged events and
 * UpdateView refresh the rows, the graphs and the total. The host reacts to the cancel, place and
 * park buttons through three events.
 */
namespace ValreNex.OptionNavigator.Views.Chain
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Windows.Media.Animation;
    using System.Windows.Media.Imaging;

    using ValreNex.OptionNavigator.CoreResources;
    using ValreNex.OptionNavigator.Models.MarketClasses;
    using ValreNex.OptionNavigator.Models.MarketInterfaces;
    using ValreNex.OptionNavigator.Views.MarketControls;
    using ValreNex.OptionNavigator.Views.WPFControls;


    /// <summary>
    /// Interaction logic for SpreadOrderControl.xaml
    /// </summary>
    public partial class SpreadOrderControl : UserControl
    {

        /// <summary>
        /// The m_spread
        /// </summary>
        private Spread m_spread = new Spread();

        /// <summary>
        /// The m_order type
        /// </summary>
        private OrderType m_orderType = OrderType.Limit;

        /// <summary>
        /// The m_anim order control
        /// </summary>
        private DoubleAnimation m_animOrderControl = new DoubleAnimation();

        /// <summary>
        /// The m_d tab height
        /// </summary>
        private double m_dTabHeight = 20.0;

        /// <summary>
        /// The m_d desired height
        /// </summary>
        private double m_dDesiredHeight = 260.0;

        /// <summary>
        /// The d_WND analyzer
        /// </summary>
        readonly Window d_wndAnalyzer = new Window();

        /// <summary>
        /// The m_b user set
        /// </summary>
        private bool m_bUserSet = true;

        /// <summary>
        /// Initializes a new instance of the <see cref="SpreadOrderControl"/> class.
        /// </summary>
        public SpreadOrderControl()
        {
            // The analyzer window is built once and reused: its Closing handler cancels the close
            // and only hides it. EnableModelessKeyboardInterop lets this modeless WPF window
            // receive keyboard input when it is opened from a Windows Forms host.
            d_wndAnalyzer.Closing += new System.ComponentModel.CancelEventHandler(d_wndAnalyzer_Closing);
            d_wndAnalyzer.Content = new Grid();
            d_wndAnalyzer.Width = 400;
            d_wndAnalyzer.Height = 400;
            d_wndAnalyzer.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            d_wndAnalyzer.WindowStyle = WindowStyle.ToolWindow;
            System.Windows.Forms.Integration.ElementHost.EnableModelessKeyboardInterop(d_wndAnalyzer);

            // InitializeComponent has to run before any of the XAML-named d_ fields below are
            // used.
            this.InitializeComponent();

            // Detaches the three price columns from d_stkStore. From here on they are only placed
            // in d_mmMain's header, where the OrderType setter inserts the ones the current type
            // needs.
            d_stkStore.Children.Remove(d_colPrice);
            d_stkStore.Children.Remove(d_colLimit);
            d_stkStore.Children.Remove(d_colStop);

            // Setting the property, not the field, runs the column setup, so with Limit only
            // d_colLimit goes into the header.
            this.OrderType = OrderType.Limit;
            // Collapse and Expand overwrite From and To before each run, so only the 400 ms
            // duration set here lasts.
            m_animOrderControl.From = 1;
            m_animOrderControl.To = 0;
            m_animOrderControl.Duration = new TimeSpan(0, 0, 0, 0, 400);
                       
        }

        /// <summary>
        /// Gets or sets the type of the order.
        /// </summary>
        /// <value>
        /// The type of the order.
        /// </value>
        public OrderType OrderType
        {
            get 
            { 
                return m_orderType; 
            }
            set 
            { 
                // All three price columns are removed first, so switching types never leaves a
                // column twice or keeps one from the old type.
                m_orderType = value;
                d_mmMain.Header.RemoveColumn(d_colLimit);
                d_mmMain.Header.RemoveColumn(d_colStop);
                d_mmMain.Header.RemoveColumn(d_colPrice);
                // Each column is inserted at Count - 1, just before the last header column. For
                // StopLimit with header [A, B, Last], Limit goes in at 2, giving [A, B, Limit,
                // Last], and Stop at 3, giving [A, B, Limit, Stop, Last]. Any other enum value
                // gets no price column.
                switch (m_orderType)
                {
                    case OrderType.Market:
                        d_mmMain.Header.InsertColumn(d_mmMain.Header.Columns.Count - 1, d_colPrice);
                        break;
                    case OrderType.Limit:
                        d_mmMain.Header.InsertColumn(d_mmMain.Header.Columns.Count - 1, d_colLimit);
                        break;
                    case OrderType.Stop:
                        d_mmMain.Header.InsertColumn(d_mmMain.Header.Columns.Count - 1, d_colStop);            
                        break;
                    case OrderType.StopLimit:
                        d_mmMain.Header.InsertColumn(d_mmMain.Header.Columns.Count - 1, d_colLimit);
                        d_mmMain.Header.InsertColumn(d_mmMain.Header.Columns.Count - 1, d_colStop); 
                        break;
                }
                // Every leg row takes the new type, so the rows and the header show the same price
                // fields.
                foreach (LegOrderControl item in d_mmMain.Children)
                {
                    item.OrderType = m_orderType;
                }
                // Keeps the combo box text in step when the type is set from code, as in the
                // constructor.
                d_cboOrderType.Text = m_orderType.ConvertToString();
            }
        }

        /// <summary>
        /// Gets or sets the screen shot from order.
        /// </summary>
        /// <value>
        /// The screen shot from order.
        /// </value>
        public string ScreenShotFromOrder { get; private set; }

        /// <summary>
        /// Gets the spread.
        /// </summary>
        /// <value>
        /// The spread.
        /// </value>
        public Spread Spread
        {
            get { return m_spread; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [show tab].
        /// </summary>
        /// <value>
        /// <c>true</c> if [show tab]; otherwise, <c>false</c>.
        /// </value>
        public bool ShowTab
        {
            get
            {
                // Only Collapsed counts as hidden; a tab set to Hidden by other code still reports
                // true.
                if (d_gridTab.Visibility == Visibility.Collapsed)
                {
                    return false;
                }
                return true;
            }
            set
            {
                d_gridTab.Visibility = value ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [show park button].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [show park button]; otherwise, <c>false</c>.
        /// </value>
        public bool ShowParkButton
        {
            get
            {
                // The getter reads IsVisible, which is also false while the control itself is not
                // shown, so it can differ from the last value set. The setter uses Hidden, so the
                // button keeps its layout space.
                return d_cmdPark.IsVisible;
            }
            set
            {
                d_cmdPark.Visibility = value ? Visibility.Visible : Visibility.Hidden; 
            }
        }

        /// <summary>
        /// Occurs when [cancel order clicked].
        /// </summary>
        public event EventHandler CancelOrderClicked;

        /// <summary>
        /// Occurs when [place order clicked].
        /// </summary>
        public event EventHandler PlaceOrderClicked;

        /// <summary>
        /// Occurs when [park order clicked].
        /// </summary>
        public event EventHandler ParkOrderClicked;

        #region Public Methods

        /// <summary>
        /// Clears the order.
        /// </summary>
        public void ClearOrder()
        {
            // The analyzer, the model and the leg rows in d_mmMain are all reset.
            d_analyzer.Spread = null;
            // The model is replaced by a new Spread rather than emptied, so a Spread taken earlier
            // from the Spread property keeps its legs.
            m_spread = new Spread();
            d_mmMain.ClearItems();
            // With no rows the total is zero, which UpdateCost shows as a debit.
            UpdateCost();
        }

        /// <summary>
        /// Collapses this instance.
        /// </summary>
        public void Collapse()
        {
            // Runs only while taller than the 20-unit tab strip, animating from the current height
            // down to that strip.
            if (this.ActualHeight > m_dTabHeight)
            {
                d_cmdExpander.IsCollapsed = false;
                m_animOrderControl.From = this.ActualHeight;
                m_animOrderControl.To = m_dTabHeight;
                // BeginAnimation holds Height at the animation's end value, so a local Height set
                // later has no visible effect while the animation holds.
                this.BeginAnimation(UserControl.HeightProperty, m_animOrderControl);
            }
        }

        /// <summary>
        /// Expands this instance.
        /// </summary>
        public void Expand()
        {
            // Runs only while shorter than 260. The animation always starts at the tab height, not
            // at the current height.
            if (this.ActualHeight < m_dDesiredHeight)
            {
                d_cmdExpander.IsCollapsed = true;
                m_animOrderControl.From = m_dTabHeight;
                m_animOrderControl.To = m_dDesiredHeight;
                this.BeginAnimation(UserControl.HeightProperty, m_animOrderControl);
            }
        }

        /// <summary>
        /// Adds the position.
        /// </summary>
        /// <param name="leg">The leg.</param>
        public void AddPosition(Leg leg)
        {
            Leg newLeg = new Leg(leg);
            // Quantity becomes filled plus ordered, e.g. 3 filled and 2 ordered gives 5, so the
            // new order covers the whole position.
            newLeg.Order.Quantity = newLeg.FilledQuantity + newLeg.Order.Quantity;
            newLeg.Order.Status = OrderStatus.PendingNew;
            // Limit takes the bid and stop takes the ask whatever the leg's direction, unlike
            // SetSpread, which picks them by direction.
            newLeg.Order.LimitPrice = newLeg.Security.Bid;
            newLeg.Order.StopPrice = newLeg.Security.Ask;
            newLeg.Order.OrderType = this.OrderType;
            // Day is used only when d_radDay is checked; unchecked or null gives GoodTillCancel.
            newLeg.Order.OrderDuration = d_radDay.IsChecked == true ? OrderDuration.Day : OrderDuration.GoodTillCancel;
            // Fills are cleared so the new pending order starts with none recorded.
            newLeg.Fills.Clear();
            m_spread.LegsDeprecated.Add(newLeg);
            // The analyzer is given the spread again after each add, so it receives the spread
            // that now holds the new leg.
            d_analyzer.Spread = m_spread;

            LegOrderControl legControl = new LegOrderControl(newLeg);
            legControl.DataChanged += new EventHandler(LegControl_DataChanged);
            legControl.BorderBrush = Brushes.LightGray;
            legControl.BorderThickness = new Thickness(0, 0, 0, 1);            
            // Every new row gets DataChanged wired to LegControl_DataChanged, so an edit in the
            // row refreshes the graphs and the total.
            d_mmMain.AddItem(legControl, 0);
            UpdateCost();            
        }

        /// <summary>
        /// Saves the screenshot.
        /// </summary>
        /// <returns>path</returns>
        public string SaveScreenshot()
        {
            // The bitmap size is ActualWidth and ActualHeight cut to whole numbers. At 96 DPI one
            // pixel matches one device-independent unit.
            RenderTargetBitmap tmp = new RenderTargetBitmap((int)this.ActualWidth, (int)this.ActualHeight, 96, 96, PixelFormats.Pbgra32);
            tmp.Render(this);
            BitmapEncoder encoder = new JpegBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(tmp));
            // GetTempFileName creates an empty temporary file and returns its name. Only that
            // name, without its extension, is reused as a .jpg in the temp folder.
            this.ScreenShotFromOrder = Path.GetTempPath() + Path.GetFileNameWithoutExtension(Path.GetTempFileName()) + ".jpg";
            using (Stream stream = File.Create(this.ScreenShotFromOrder))
            {
                encoder.Save(stream);
            }
            return this.ScreenShotFromOrder;
        }

        /// <summary>
        /// Sets the spread.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="minStrikeDistance">The min strike distance.</param>
        /// <param name="isBuy">if set to <c>true</c> [is buy].</param>
        public void SetSpread(Spread value, decimal minStrikeDistance, bool isBuy)
        {
            // m_bUserSet is false while the radio buttons are set, so their Checked handlers do
            // not flip the rows that are still shown from the previous spread. It is restored
            // before any row is built.
            m_bUserSet = false;
            if (isBuy)
            {
                d_radBuy.IsChecked = true;
            }
            else
            {
                d_radSell.IsChecked = true;
            }
            m_bUserSet = true;
            m_spread = new Spread(value);
            int callCount = 0;
            int putCount = 0;
            string strikes = "";
            foreach (Leg leg in m_spread.LegsDeprecated)
            {
                // When sell is selected, every leg's direction is inverted. A null IsChecked
                // counts as buy and leaves legs unchanged.
                if (!(d_radBuy.IsChecked ?? true))
                {
                    leg.Order.Direction = leg.Order.Direction == Direction.Buy ? Direction.Sell : Direction.Buy;
                }

                leg.Order.Quantity = leg.FilledQuantity + leg.Order.Quantity;
                leg.Order.Status = OrderStatus.PendingNew;
                // Buy legs get limit = ask and stop = bid; sell legs get limit = bid and stop =
                // ask. For a bid/ask of 1.20/1.30, a buy leg gets limit 1.30 and stop 1.20.
                leg.Order.LimitPrice = leg.Order.Direction == Direction.Buy ? leg.Security.Ask : leg.Security.Bid;
                leg.Order.StopPrice = leg.Order.Direction == Direction.Buy ? leg.Security.Bid : leg.Security.Ask;
                leg.Order.OrderType = this.OrderType;
                leg.Order.OrderDuration = d_radDay.IsChecked == true ? OrderDuration.Day : OrderDuration.GoodTillCancel;
                leg.Fills.Clear();

                // Only option legs count toward the call/put tally and the strike list; other legs
                // change neither.
                Option option = leg.Security as Option;
                if (option != null)
                {
                    if (option.OptionType == OptionType.Call)
                    {
                        callCount++;
                    }
                    else
                    {
                        putCount++;
                    }
                    // Each strike is added with a trailing slash, e.g. "100/105/". The final slash
                    // is cut when the name is stored.
                    strikes += option.StrikePrice.ToString("F" + option.StrikePrice.GetSignificantDigit(4)) + "/";
                }
            }
            {
                // The name is the underlying symbol, then "Call " or "Put " only when every option
                // leg is of that one kind, then the spread type text and the strikes. Mixed calls
                // and puts get neither word.
                string name = "Unknown";
                if (value.Underlying != null)
                {
                    name = value.Underlying.Symbol + " ";
                }
                
                if (callCount > 0)
                {
                    if (putCount == 0)
                    {
                        name += "Call ";
                    }
                }
                else if (putCount > 0)
                {
                    name += "Put ";
                }
                name += value.SpreadType.ConvertToString() + " " + strikes;
                // With no option legs the strike list is empty and the name ends in a space, so it
                // is stored unchanged.
                if (name.EndsWith("/"))
                {
                    m_spread.Name = name.Remove(name.Length - 1);
                }
                else
                {
                    m_spread.Name = name;
                }
                d_txtName.Text = m_spread.Name;
                // The old rows are dropped before the new ones are built. MinStrikeDistance is
                // given to the analyzer before its Spread.
                d_mmMain.ClearItems();
                
                d_analyzer.MinStrikeDistance = minStrikeDistance;
                d_analyzer.Spread = m_spread;
                foreach (Leg leg in m_spread.LegsDeprecated)
                {
                    LegOrderControl legControl = new LegOrderControl(leg);
                    legControl.DataChanged += new EventHandler(LegControl_DataChanged);
                    legControl.BorderBrush = Brushes.LightGray;
                    legControl.BorderThickness = new Thickness(0, 0, 0, 1);
                    d_mmMain.AddItem(legControl, 0);
                }
                UpdateCost();
            }
        }

        /// <summary>
        /// Updates the view.
        /// </summary>
        public void UpdateView()
        {
            // Refreshes each row, then the analyzer, then the total, so the total is computed
            // after the rows update their view.
            foreach (LegOrderControl item in d_mmMain.Children)
            {
                if (item != null)
                {
                    item.UpdateView();
                }
            }
            d_analyzer.UpdateView();
            UpdateCost();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Updates the cost.
        /// </summary>
        private void UpdateCost()
        {
            // Sums the Cost of every row. For example, costs of 250 and -400 give -150, which is
            // shown as 150 in the current culture's currency format, marked credit in green.
            decimal dTotal = 0;
            foreach (LegOrderControl item in d_mmMain.Children)
            {
                if (item != null)
                {
                    dTotal += item.Cost;
                }
            }
            {
                string s = "Total: " + Math.Abs(dTotal).ToString("c");
                // Zero or a positive total is labelled debit and shown in red.
                if (dTotal < 0)
                {
                    s += " (credit)";
                    d_lblTotal.Foreground = Brushes.Green;
                }
                else
                {
                    s += " (debit)";
                    d_lblTotal.Foreground = Brushes.Red;
                }
                d_lblTotal.Content = s;
            }
        }

        #endregion

        //CLICK EVENTS
        #region d_cboOrderType_SelectionChanged
        private void d_cboOrderType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // The selected ComboBoxItem's text is turned into the enum. Any failure, such as
                // no selected item, is caught and logged, and the type stays as it was.
                string selectedString = ((ComboBoxItem)d_cboOrderType.SelectedValue).Content as string;
                this.OrderType = selectedString.ConvertToEnum<OrderType>();
                // Graphs are rebuilt after the type change, then the rows, analyzer and total are
                // refreshed.
                d_analyzer.RecreateGraphs();
                this.UpdateView();
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }
        #endregion

        #region d_cmdCancel_Click
        private void d_cmdCancel_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The order is cleared before CancelOrderClicked is raised, so handlers see an
                // empty spread.
                ClearOrder();
                if (this.CancelOrderClicked != null)
                {
                    this.CancelOrderClicked(this, EventArgs.Empty);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }
        #endregion

        #region d_cmdExpander_Collapsed
        /// <summary>
        /// The expander's Collapsed event expands the control and its Expanded event collapses it,
        /// matching the IsCollapsed values that Expand and Collapse set.
        /// </summary>
        private void d_cmdExpander_Collapsed(object sender, EventArgs e)
        {
            try
            {
                Expand();
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }
        #endregion

        #region d_cmdExpander_Expanded
        private void d_cmdExpander_Expanded(object sender, EventArgs e)
        {
            try
            {
                Collapse();
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }
        #endregion

        #region d_cmdPlaceOrder_Click
        private void d_cmdPlaceOrder_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The screenshot is saved first, so ScreenShotFromOrder holds the new path when
                // PlaceOrderClicked handlers run. If saving throws, the event is not raised and
                // the error is logged.
                SaveScreenshot();
                if (this.PlaceOrderClicked != null)
                {
                    this.PlaceOrderClicked(this, EventArgs.Empty);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }
        #endregion

        #region d_cmdPark_Click
        private void d_cmdPark_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Only raises ParkOrderClicked; the spread and rows are left as they are.
                if (this.ParkOrderClicked != null)
                {
                    this.ParkOrderClicked(this, EventArgs.Empty);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }
        #endregion

        #region d_cmdPopoutAnalyzer_Click
        private void d_cmdPopoutAnalyzer_Click(object sender, RoutedEventArgs e)
        {
            try
            {

                // The analyzer is removed from the side panel before it is added to the window's
                // grid, because a WPF element can have only one parent.
                d_brdrAnalyzer.Visibility = Visibility.Collapsed;
                d_stkAnalyzer.Children.Remove(d_analyzer);

                Grid grdWND = d_wndAnalyzer.Content as Grid;
                if (grdWND != null)
                {
                    grdWND.Children.Add(d_analyzer);
                    // NaN width and height mean automatic size, so the analyzer fills the window
                    // instead of keeping its fixed 220 size.
                    d_analyzer.Width = double.NaN;
                    d_analyzer.Height = double.NaN;
                    d_wndAnalyzer.Title = "Analyzer";
                    d_wndAnalyzer.Background = System.Windows.Media.Brushes.Black;
                    // Show is called only the first time; later the window, hidden by its Closing
                    // handler, is made visible again.
                    if (!d_wndAnalyzer.IsLoaded)
                    {
                        d_wndAnalyzer.Show();
                    }
                    else
                    {
                        d_wndAnalyzer.Visibility = Visibility.Visible;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }
        #endregion

        #region d_radBuy_Checked
        private void d_radBuy_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                // The null check covers calls made before d_mmMain is assigned, and m_bUserSet
                // skips changes made by SetSpread. Each row's direction is toggled, not set to
                // buy, because the buy and sell handlers do the same swap when the user moves
                // between them.
                if (d_mmMain != null && m_bUserSet)
                {
                    foreach (LegOrderControl item in d_mmMain.Children)
                    {
                        if (item.Direction == Direction.Buy)
                        {
                            item.Direction = Direction.Sell;
                        }
                        else
                        {
                            item.Direction = Direction.Buy;
                        }
                    }
                    // The analyzer is given the spread again after the rows change direction.
                    d_analyzer.Spread = m_spread;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }
        #endregion

        #region d_radDay_Checked
        private void d_radDay_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                // Changes only the legs in the model; the rows are not refreshed here.
                if (this.Spread != null)
                {
                    foreach (Leg leg in this.Spread.LegsDeprecated)
                    {
                        leg.Order.OrderDuration = Models.MarketInterfaces.OrderDuration.Day;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }
        #endregion

        #region d_radGTC_Checked
        private void d_radGTC_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                // Same as the Day handler, setting every leg to GoodTillCancel instead.
                if (this.Spread != null)
                {
                    foreach (Leg leg in this.Spread.LegsDeprecated)
                    {
                        leg.Order.OrderDuration = Models.MarketInterfaces.OrderDuration.GoodTillCancel;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }
        #endregion

        #region d_radSell_Checked
        private void d_radSell_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                // Identical to the buy handler. Checking either radio button swaps every row's
                // direction once.
                if (d_mmMain != null && m_bUserSet)
                {
                    foreach (LegOrderControl item in d_mmMain.Children)
                    {
                        if (item.Direction == Direction.Buy)
                        {
                            item.Direction = Direction.Sell;
                        }
                        else
                        {
                            item.Direction = Direction.Buy;
                        }
                    }
                    d_analyzer.Spread = m_spread;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }
        #endregion

        #region d_wndAnalyzer_Closing
        private void d_wndAnalyzer_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                // Cancelling keeps the window object alive so it can be shown again. It is only
                // hidden.
                e.Cancel = true;
                d_wndAnalyzer.Visibility = Visibility.Hidden;

                Grid grid = d_wndAnalyzer.Content as Grid;
                if (grid != null)
                {
                    // The Contains check makes this do nothing when the analyzer is already in the
                    // side panel. Otherwise it is moved back at a fixed 220 by 220 and its border
                    // is shown again.
                    if (grid.Children.Contains(d_analyzer))
                    {
                        grid.Children.Remove(d_analyzer);
                        d_analyzer.Width = 220;
                        d_analyzer.Height = 220;
                        d_stkAnalyzer.Children.Add(d_analyzer);
                        d_brdrAnalyzer.Visibility = Visibility.Visible;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }
        #endregion

        #region LegControl_DataChanged
        /// <summary>
        /// Handles the DataChanged event of the LegControl control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void LegControl_DataChanged(object sender, EventArgs e)
        {
            try
            {
                // Graphs are rebuilt first, then UpdateView refreshes every row, the analyzer and
                // the total.
                d_analyzer.RecreateGraphs();
                this.UpdateView();
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }
        #endregion

        #region UserControl_Unloaded
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // The window is only hidden and the analyzer put back in the side panel, so the
                // same window can be shown again when the control is loaded again.
                d_wndAnalyzer_Closing(d_wndAnalyzer, new System.ComponentModel.CancelEventArgs());
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }
        #endregion
    }
}
