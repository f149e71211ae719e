/*
 * A WPF tab for browsing an option chain and turning clicks on it into orders. ChainMgr supplies
 * the current underlying, its series descriptors and price updates. This control passes them to
 * the underlying selector, the series grid and the order editor, marshalling manager events onto
 * the UI thread. Clicks on quotes or spreads fill the order editor and show the order bar. Place
 * and park go through PortfolioMgr, which can also raise an alert and the OrderPlaced or
 * SelectPortfolio events. ChainMgr must be assigned before any underlying is loaded, and
 * PortfolioMgr before an order is placed or parked.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using ValreNex.OptionNavigator.Controllers.ClientControllers;
using ValreNex.OptionNavigator.CoreResources;
using ValreNex.OptionNavigator.CoreResources.EventHelpers;
using ValreNex.OptionNavigator.Models.DataProvider;
using ValreNex.OptionNavigator.Models.MarketClasses;
using ValreNex.OptionNavigator.Models.MarketClasses.Options;
using ValreNex.OptionNavigator.Models.MarketInterfaces;
using ValreNex.OptionNavigator.Views.Chain;
using ValreNex.OptionNavigator.Views.MarketControls;
using ValreNex.OptionNavigator.Views.OrderControls;
using ValreNex.OptionNavigator.Views.WPFControls;

namespace ValreNex.OptionNavigator.Views.Chain
{
    /// <summary>
    /// Interaction logic for OptionChainControl.xaml
    /// </summary>
    public partial class OptionChainControl : UserControl, IOETabControl
    {
        #region class members

        private ChainMgr m_chainMgr;
        private PortfolioMgr m_portfolioMgr;
        /// <summary>
        /// Read only by the context-menu handler; the constructor sets it to true, so the menu is
        /// not suppressed by it.
        /// </summary>
        private bool _isBloomberg;

        #endregion class members

        public OptionChainControl()
        {
            // The named child controls exist only after InitializeComponent, so every line below
            // depends on it running first. The series grid is put in live mode rather than history
            // mode, and its events and the selector's completion event are wired here, once per
            // instance.
            InitializeComponent();
            d_seriesMgr.IsHistory = false;
            d_seriesMgr.IsLive = true;
            d_seriesMgr.ColumnSettingsChanged += d_seriesMgr_ColumnSettingsChanged;
            d_seriesMgr.SpreadSelected += d_seriesMgr_SpreadSelected;
            d_seriesMgr.MouseInBidAsk += d_seriesMgr_MouseInBidAsk;
            d_underlyingSelector.SelectDone += d_underlyingSelector_SelectDone;
            _isBloomberg = true;
        }

        public OptionChainControl(ChainMgr chainMgr, PortfolioMgr portfolioMgr)
            : this()
        {
            // Assigning through the properties rather than the fields means the ChainMgr setter
            // also hands the manager to the child controls and subscribes to its events. Because
            // of the chained this() call, the child controls are already created when that
            // happens.
            ChainMgr = chainMgr;
            PortfolioMgr = portfolioMgr;
        }

        #region public members

        /// <summary>
        /// Raised asynchronously after a confirmed order is submitted, carrying the submitted order
        /// and a screenshot of the order editor.
        /// </summary>
        public event DoubleArgEventHandler<OrderNew, BitmapSource> OrderPlaced;
        /// <summary>
        /// Raised, with null arguments, when the user picks "Go To Portfolio" in the dialog shown
        /// after parking an order.
        /// </summary>
        public event EventHandler SelectPortfolio;

        /// <summary>
        /// Gets or sets the chain mgr.
        /// </summary>
        /// <value>The chain mgr.</value>
        public ChainMgr ChainMgr
        {
            get { return m_chainMgr; }
            set
            {
                // if there is an existing instance of chainMgr, clean up the events
                if (m_chainMgr != null)
                {
                    // Unsubscribing from the outgoing manager keeps it from calling back into this
                    // control. It also stops the handlers being attached twice if the same manager
                    // is assigned again.
                    m_chainMgr.AllUpdated -= m_chainMgr_AllUpdated;
                    m_chainMgr.PricesUpdated -= m_chainMgr_PricesUpdated;
                    m_chainMgr.UnderlyingChanged -= m_chainMgr_UnderlyingChanged;
                    m_chainMgr.UnderlyingChangeFailed -= m_chainMgr_UnderlyingChangeFailed;
                }

                m_chainMgr = value;
                // The selector and the series grid get the new value even when it is null. Only
                // the event subscription below is skipped for null.
                d_underlyingSelector.ChainMgr = m_chainMgr;
                d_seriesMgr.ChainMgr = m_chainMgr;

                // if this control has subscribed to a new chainMgr, then listen to the
                // chainMgr for changes on underlyings and prices.
                if (m_chainMgr != null)
                {
                    m_chainMgr.AllUpdated += m_chainMgr_AllUpdated;
                    m_chainMgr.PricesUpdated += m_chainMgr_PricesUpdated;
                    m_chainMgr.UnderlyingChanged += m_chainMgr_UnderlyingChanged;
                    m_chainMgr.UnderlyingChangeFailed += m_chainMgr_UnderlyingChangeFailed;
                }
            }
        }

        public SeriesSettings SeriesSettings
        {
            // Passes straight through to the series grid. The default order quantity read by the
            // spread handler comes from these settings.
            get { return d_seriesMgr.Settings; }
            set { d_seriesMgr.Settings = value; }
        }

        public PortfolioMgr PortfolioMgr
        {
            get { return m_portfolioMgr; }
            // Stored without any wiring. The context menu, place and park handlers call it
            // directly and fail, with the error logged, if it is unset.
            set { m_portfolioMgr = value; }
        }

        /// <summary>
        /// Column names read by LoadXml and written back unchanged by SaveXml, so a load followed
        /// by a save round-trips the same names in the same order.
        /// </summary>
        private List<string> m_listColumns = new List<string>();

        #endregion public members

        #region public methods

        /// <summary>
        /// All controls need to do some formatting when the tab containing them
        /// is changed.
        /// </summary>
        public void LegacyInit()
        {
            // The diagonal runs from the top-left corner to the bottom-right. The stops at 0 and 1
            // share one colour and those at 0.2 and 0.75 share another, giving a band that is
            // light in the middle and dark at both ends.
            var backgroundBrush = new LinearGradientBrush();
            backgroundBrush.StartPoint = new Point(0, 0);
            backgroundBrush.EndPoint = new Point(1, 1);
            backgroundBrush.GradientStops.Add(new GradientStop(Color.FromRgb(0x46, 0x46, 0x46), 0));
            backgroundBrush.GradientStops.Add(new GradientStop(Color.FromRgb(0xa6, 0xa6, 0xa6), 0.2));
            backgroundBrush.GradientStops.Add(new GradientStop(Color.FromRgb(0xcb, 0xcb, 0xcb), 0.6));
            backgroundBrush.GradientStops.Add(new GradientStop(Color.FromRgb(0xa6, 0xa6, 0xa6), 0.75));
            backgroundBrush.GradientStops.Add(new GradientStop(Color.FromRgb(0x46, 0x46, 0x46), 1));
            this.d_gridMain.Background = backgroundBrush;

            BitmapImage watermark = new BitmapImage();
            watermark.BeginInit();
            watermark.UriSource = new Uri("pack://application:,,,/Images/Sextant-options-tinted.png");
            watermark.EndInit();

            Image img = new Image();
            img.Source = watermark;
            img.HorizontalAlignment = HorizontalAlignment.Center;
            img.VerticalAlignment = VerticalAlignment.Bottom;
            img.Opacity = .5;
            img.Stretch = Stretch.None;
            img.LayoutTransform = new ScaleTransform(2.0, 2.0);
            // Inserting at index 0 places the image first among the grid's children, so it sits
            // behind the controls declared in markup.
            this.d_gridMain.Children.Insert(0, img);
        }

        public void LoadXml(System.Xml.XmlElement element)
        {
            m_listColumns.Clear();
            // Expects the first child node of element to be the Columns element written by
            // SaveXml, and each of its children to be an element. Any other node there, such as a
            // comment, makes the cast or the loop fail.
            System.Xml.XmlElement cols = element.ChildNodes[0] as System.Xml.XmlElement;
            foreach (System.Xml.XmlElement col in cols.ChildNodes)
            {
                m_listColumns.Add(col.GetAttribute("Name"));
            }
            // The list is rebuilt from scratch on every load, so the visible columns are exactly
            // the names in the XML.
            d_seriesMgr.SetVisibleColumns(m_listColumns);
        }

        public void SaveXml(System.Xml.XmlWriter writer)
        {
            // Writes into the writer's current element. For LoadXml to read it back, Columns must
            // be the first child of the element that is later passed to LoadXml.
            writer.WriteStartElement("Columns");
            foreach (string col in m_listColumns)
            {
                writer.WriteStartElement("Column");
                writer.WriteAttributeString("Name", col);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }

        /// <summary>
        /// Sets the state of the control upon activation.
        /// </summary>
        public void TabActivated()
        {
            d_underlyingSelector.ActivateAndFocus();
        }

        public void SetCurrentUnderlying(string symbol)
        {
            // Runs the same busy state as a user-started selection: the selector is disabled, the
            // panels fade and the please-wait overlay shows. The completion callback restores them
            // through SelectDone, with an empty symbol argument. Calling this before a ChainMgr is
            // set throws and is not caught here.
            d_underlyingSelector_SelectStart(this, EventArgs.Empty);
            m_chainMgr.SetCurrentUnderlyingAsync(symbol, (source, evt) =>
                d_underlyingSelector_SelectDone(source, new SingleEventArg<string>("")));
        }

        #endregion public methods

        #region private methods

        private void ExpandOrderBar()
        {
            d_brdrSpreadOrder.Visibility = System.Windows.Visibility.Visible;
            // The expander's IsCollapsed flag is the inverse of the bar's visibility: a visible
            // bar means a collapsed expander. CollapseOrderBar keeps the same pairing.
            d_cmdExpander.IsCollapsed = true;
        }

        private void CollapseOrderBar()
        {
            d_brdrSpreadOrder.Visibility = System.Windows.Visibility.Collapsed;
            d_cmdExpander.IsCollapsed = false;
        }

        private void ClearSelected(object except)
        {
            // Passing null always clears the underlying selector's selection. Passing the selector
            // itself, as the item-selected handler does, leaves the item just chosen selected.
            if ( d_underlyingSelector != except )
            {
                d_underlyingSelector.DeselectAll();
            }
        }

        private OptionSeriesDescriptor GetFirstMonthly(List<OptionSeriesDescriptor> descriptors)
        {
            // Returns the first descriptor, in list order, whose expiration Option.IsMonthly
            // accepts for its underlying type. The result is null when the list is empty or has no
            // monthly expiration.
            OptionSeriesDescriptor descriptor = null;
            foreach (OptionSeriesDescriptor test in descriptors)
            {
                if (Option.IsMonthly(test.Expiration, test.UnderlyingType))
                {
                    descriptor = test;
                    break;
                }
            }
            return descriptor;
        }

        private void SetupExpirations()
        {
            try
            {
                Mouse.SetCursor(Cursors.Wait);
                // The order bar is hidden because the series grid is rebuilt for new spread
                // parameters just below.
                CollapseOrderBar();
                // All six spread-selector parameters are passed together, so any single change
                // rebuilds the grid from the selector's full current state.
                d_seriesMgr.SetStrategy(d_spreadSelector.CurrentStrategy, d_spreadSelector.StrikeDistances,
                    d_spreadSelector.StrikeCount, d_spreadSelector.LeftRatio, d_spreadSelector.RightRatio,
                    d_spreadSelector.MonthCount);
            }
            finally
            {
                // The finally block puts the arrow back even if SetStrategy throws; the exception
                // still reaches the calling handler, which logs it.
                Mouse.SetCursor(Cursors.Arrow);
            }

        }

        #endregion private methods

        #region event handlers

        /// <summary>
        /// Marking the event handled stops the context menu from opening.
        /// </summary>
        private void d_mnuBloomberg_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            // if BBG isn't available, just cancel the menu
            if (!_isBloomberg)
                e.Handled = true;
        }

        /// <summary>
        /// Handles the Click event of the menu item for requesting bloomberg information.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void d_mnuBloomberg_MenuItem_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                BloombergCommandData data = new BloombergCommandData();
                BloombergCommand cmd = BloombergCommand.NONE;
                MenuItem menuItem = (MenuItem)sender;

                // The clicked item is identified by its Name. An item whose name matches none of
                // these is still sent, with the command left as NONE.
                if (menuItem.Name == "miFA")
                    cmd = BloombergCommand.FA;
                else if (menuItem.Name == "miERN")
                    cmd = BloombergCommand.ERN;
                else if (menuItem.Name == "miOMON")
                    cmd = BloombergCommand.OMON;
                else if (menuItem.Name == "miOV")
                    cmd = BloombergCommand.OV;
                else if (menuItem.Name == "miCN")
                    cmd = BloombergCommand.CN;
                else if (menuItem.Name == "miBuySell")
                    cmd = BloombergCommand.OPT;

                data.BloombergCommand = cmd;
                // Uses the symbol of the first current underlying. An empty list throws, and the
                // catch below logs it without showing the user anything.
                data.Symbol = m_chainMgr.GetCurrentUnderlying()[0].Symbol;

                m_portfolioMgr.BloombergSoftwareCall(data);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        #region order bar event handlers

        private void d_cmdExpander_Collapsed(object sender, EventArgs e)
        {
            try
            {
                // Collapsing the expander reveals the order bar, and expanding it (below) hides
                // the bar, matching the inverse pairing kept by ExpandOrderBar.
                this.ExpandOrderBar();
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }

        }

        private void d_cmdExpander_Expanded(object sender, EventArgs e)
        {
            try
            {
                this.CollapseOrderBar();
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        private void d_seriesMgr_SpreadSelected(object sender, DoubleArgEvent<Spread, Direction> e)
        {
            try
            {
                // The sender is expected to be an OptionSeriesControl2. Otherwise oscontrol is
                // null, the SetOrder calls below throw, and the error is only logged.
                OptionSeriesControl2 oscontrol = sender as OptionSeriesControl2;
                Spread spread = e.ArgumentT;
                // For the Single strategy, each click adds one leg to the order being built. For
                // example, clicking two options in turn yields a two-item order. Other strategies
                // replace the editor's order with the whole clicked spread.
                if (d_spreadSelector.CurrentStrategy == SpreadType.Single && spread.LegsDeprecated.Count > 0)
                {
                    Leg leg = spread.LegsDeprecated[0];
                    // A default order quantity of 0 or less falls back to 1: a setting of 5 gives
                    // 5, a setting of 0 gives 1.
                    int quantity = this.SeriesSettings.DefaultOrderQuantity > 0 ? this.SeriesSettings.DefaultOrderQuantity : 1;
                    OrderItem orderItem = new OrderItem(quantity, leg.Direction, leg.Security, "");
                    // When the editor already holds items, only the item is appended, so the
                    // series control and date are not used on this path.
                    if (d_orderEditor.Order.OrderItems.Count > 0)
                    {
                        // add new order item
                        d_orderEditor.AddOrderItem(orderItem);
                    }
                    else
                    {
                        // new order editor
                        var orderItems = new List<OrderItem>();
                        orderItems.Add(orderItem);
                        OrderNew order = new OrderNew(orderItems, "", Guid.Empty, null, 0.0m,
                            0.0m, OrderType.Limit, OrderDuration.Day, null, "", "", Guid.Empty, "",
                            OrderStatus.NEW, 1, null, BuySell.None, 0);
                        // The buy/sell side of the order follows the side clicked. Later legs
                        // added through AddOrderItem keep only their own leg direction.
                        order.BuyOrSell = e.ArgumentV == Direction.Buy ? BuySell.Buy : BuySell.Sell;
                        d_orderEditor.SetOrder(order, oscontrol.OptionSeries, oscontrol.Descriptor.DateOfDescription.Date);
                    }

                }
                else
                {
                    // new order editor
                    OrderNew order = Spread.ConvertToSpreadNew(spread).Orders[0];
                    // Here the default quantity is set on the order rather than on an item. The
                    // confirmation text multiplies item quantity by order quantity.
                    order.BuyOrSell = e.ArgumentV == Direction.Buy ? BuySell.Buy : BuySell.Sell;
                    order.Quantity = this.SeriesSettings.DefaultOrderQuantity > 0 ? this.SeriesSettings.DefaultOrderQuantity : 1;
                    d_orderEditor.SetOrder(order, oscontrol.OptionSeries, oscontrol.Descriptor.DateOfDescription.Date);
                }

                this.ExpandOrderBar();
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        private void d_seriesMgr_MouseInBidAsk(object sender, DoubleArgEvent<OptionType, Direction> e)
        {
            try
            {
                // Hovering a bid or ask hands its option type and side to the spread selector, so
                // the next spread is built from what the pointer is over.
                d_spreadSelector.SetConstructionParameters(e.ArgumentT, e.ArgumentV);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        private void d_seriesMgr_ColumnSettingsChanged(object sender, SingleEventArg<List<ColumnSettings>> e)
        {
        }

        private void d_spreadOrder_CancelOrderClicked(object sender, EventArgs e)
        {
            try
            {
                this.CollapseOrderBar();
                // Null clears the underlying selector's selection together with the hidden bar.
                ClearSelected(null);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        private void d_spreadOrder_PlaceOrderClicked(object sender, EventArgs e)
        {
            try
            {
                // make a list of the orders
                System.Text.StringBuilder sb = new StringBuilder();
                sb.Append(string.Format("You are about to:{0}{0}", Environment.NewLine));
                foreach (OrderItem item in d_orderEditor.Order.OrderItems)
                {
                    // Each line shows side, total quantity and symbol. The total is item quantity
                    // times order quantity: an item of 2 in an order of 3 reads "Buy 6 XYZ".
                    sb.Append(string.Format("{0} {1} {2}{3}", item.Direction == Direction.Buy ? "Buy" : "Sell",
                        (item.Quantity * d_orderEditor.Order.Quantity).ToString(), item.Symbol, Environment.NewLine));
                }
                sb.Append(string.Format("{0}Do you wish to continue?", Environment.NewLine));

                WinQuery.Show( sb.ToString()
                                , "Place Order Confirmation", ((source, evt) =>
                {
                    try
                    {
                        // Only "Yes" acts. "No" and "Cancel" close the dialog and leave the order
                        // in the editor and the bar open.
                        if (((string)evt.ArgumentT) == "Yes")
                        {
                            CollapseOrderBar();
                            SpreadNew spreadNew = new SpreadNew(d_orderEditor.Order, true);

                            // Submission happens before the alert is created. If it throws, the
                            // catch below reports it to the user, and no alert or OrderPlaced
                            // event follows.
                            m_portfolioMgr.SubmitSpread(new SpreadNew(d_orderEditor.Order, true), d_orderEditor.ScreenShotFromOrder);
                            if (d_orderEditor.IsSetAlert)
                            {
                                // The alert fires when the spread's price rises above its Last
                                // value at the time of submission. Its description is the spread
                                // name, or the alert's own AlertInfo text when the name is empty.
                                Alert alert = new SpreadAlert(spreadNew, spreadNew.Last, MetricAlert.MetricType.Price, CompareAlert.ComparerType.GreaterThan);
                                alert.Description = (spreadNew.Name.Length > 0) ? spreadNew.Name :
                                    alert.AlertInfo();
                                AlertsMgr.Instance.EditNewAlert(alert);
                            }
                            ClearSelected(null);
                            // Raised before CloseContent, so the event carries the order and a
                            // screenshot taken while the editor still holds them.
                            FireEvent.FireDoubleEventArgAsync<OrderNew, BitmapSource>(OrderPlaced, this, d_orderEditor.Order, d_orderEditor.CaptureScreenShot());
                            // The placed order leaves the editor, so the next click starts a new one.
                            d_orderEditor.CloseContent();
                        }
                    }
                    catch (Exception ex)
                    {
                        // Errors inside the dialog callback are shown to the user. The outer catch
                        // only covers building the message and opening the dialog, and it only
                        // logs.
                        WinQuery.Show("Failed to place the order.\r\nDetails: \r\n" + ex.Message, "Order Failed");
                        Log.Error(ex);
                    }
                })
                                , "Yes", "No", "Cancel");
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        private void d_spreadOrder_ParkOrderClicked(object sender, EventArgs e)
        {
            try
            {
                SpreadNew spreadNew = new SpreadNew(d_orderEditor.Order, true);
                // Everything below runs only when parking succeeds. A false result leaves the bar
                // and the editor as they were, with no message.
                if (m_portfolioMgr.ParkSpreadOrder(spreadNew))
                {
                    if (d_orderEditor.IsSetAlert)
                    {
                        Alert alert = new SpreadAlert(spreadNew, spreadNew.Last, MetricAlert.MetricType.Price, CompareAlert.ComparerType.GreaterThan);
                        alert.Description = (spreadNew.Name.Length > 0) ? spreadNew.Name :
                            alert.AlertInfo();
                        AlertsMgr.Instance.EditNewAlert(alert);
                    }
                    this.CollapseOrderBar();
                    ClearSelected(null);
                    d_orderEditor.CloseContent();

                    // The confirmation dialog is opened after the editor is cleared, and only the
                    // "Go To Portfolio" answer raises SelectPortfolio.
                    WinQuery.Show( "The order has been parked in your portfolio."
                                    , "Order Placed"
                                    , ((snd, evt) =>{if( (string)evt.ArgumentT == "Go To Portfolio")
                                        {
                                            FireEvent.FireEventHandler(SelectPortfolio, this, null);
                                        }
                                    })
                                    , "Okay", "Go To Portfolio");
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        #endregion order bar event handlers

        #region spread selector event handlers

        private void d_spreadSelector_MonthsChanged(object sender, EventArgs e)
        {
            try
            {
                // The months, ratio, strike count and strike distance handlers all do the same
                // full rebuild from the spread selector's current values.
                SetupExpirations();
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        private void d_spreadSelector_LeftRatioChanged(object sender, EventArgs e)
        {
            try
            {
                SetupExpirations();
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        private void d_spreadSelector_RightRatioChanged(object sender, EventArgs e)
        {
            try
            {
                SetupExpirations();
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        private void d_spreadSelector_StrategyChanged(object sender, EventArgs e)
        {
            try
            {
                // The editor is cleared before the rebuild, so an order assembled under the
                // previous strategy is not left open.
                d_orderEditor.CloseContent();
                SetupExpirations();
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        private void d_spreadSelector_StrikeCountChanged(object sender, EventArgs e)
        {
            try
            {
                SetupExpirations();
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        private void d_spreadSelector_StrikeDistanceChanged(object sender, EventArgs e)
        {
            try
            {
                SetupExpirations();
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }
        #endregion spread selector event handlers

        #region underlying selector event handlers

        private void d_underlyingSelector_BidClicked(object sender, SingleEventArg<Security> e)
        {
            try
            {
                // Equity gets a lot of 100 and anything else 1, via DefaultQuantity.
                int quantity = DefaultQuantity(e.ArgumentT);
                // Clicking the bid creates a sell, matching the side a bid fills. The ask handler
                // below creates a buy.
                OrderItem orderItem = new OrderItem(quantity, Direction.Sell, e.ArgumentT, "");
                var orderItems = new List<OrderItem>();
                orderItems.Add(orderItem);
                OrderNew order = new OrderNew(orderItems, "", Guid.Empty, null, 0.0m,
                    0.0m, OrderType.Limit, OrderDuration.Day, null, "", "", Guid.Empty, "",
                    OrderStatus.NEW, 1, null, BuySell.None, 0);
                // No option series is passed for an underlying quote, and the current time is used
                // as the order's date.
                d_orderEditor.SetOrder(order, null, DateTime.Now);
                this.ExpandOrderBar();
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        private void d_underlyingSelector_AskClicked(object sender, SingleEventArg<Security> e)
        {
            try
            {
                int quantity = DefaultQuantity(e.ArgumentT);
                OrderItem orderItem = new OrderItem(quantity, Direction.Buy, e.ArgumentT, "");
                var orderItems = new List<OrderItem>();
                orderItems.Add(orderItem);
                OrderNew order = new OrderNew(orderItems, "", Guid.Empty, null, 0.0m,
                    0.0m, OrderType.Limit, OrderDuration.Day, null, "", "", Guid.Empty, "",
                    OrderStatus.NEW, 1, null, BuySell.None, 0);
                d_orderEditor.SetOrder(order, null, DateTime.Now);
                this.ExpandOrderBar();
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        private void d_underlyingSelector_SelectStart(object sender, EventArgs e)
        {
            try
            {
                d_underlyingSelector.IsEnabled = false;
                Cursor = Cursors.Wait;
                // Every new underlying starts with a strike count of 5.
                d_spreadSelector.StrikeCount = 5;

                // fade out
                d_seriesMgr.BeginAnimation(OpacityProperty, m_animOpacityFadeOut);
                // The three panels fade to 0.25 opacity over one second, not to zero, so they stay
                // faintly visible behind the please-wait overlay.
                d_gridSpreadSelector.BeginAnimation(OpacityProperty, m_animOpacityFadeOut);
                d_gridUnderlyingSelector.BeginAnimation(OpacityProperty, m_animOpacityFadeOut);
                this.CollapseOrderBar();
                d_pleaseWait.Visibility = System.Windows.Visibility.Visible;
                d_pleaseWait.Opacity = 1.0;
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        private void d_underlyingSelector_SelectDone(object sender, SingleEventArg<string> e)
        {
            try
            {
                // Reverses SelectStart step by step: re-enables the selector, hides the overlay
                // and fades the same three panels back to full opacity.
                d_underlyingSelector.IsEnabled = true;
                d_pleaseWait.Visibility = System.Windows.Visibility.Collapsed;
                Cursor = Cursors.Arrow;

                // fade in
                d_seriesMgr.BeginAnimation(OpacityProperty, m_animOpacityFadeIn);
                d_gridSpreadSelector.BeginAnimation(OpacityProperty, m_animOpacityFadeIn);
                d_gridUnderlyingSelector.BeginAnimation(OpacityProperty, m_animOpacityFadeIn);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        private void d_underlyingSelector_ItemSelected(object sender, EventArgs e)
        {
            try
            {
                this.CollapseOrderBar();
                // Passing the sender keeps the new selection if it came from the underlying
                // selector.
                ClearSelected(sender);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        private void d_underlyingSelector_ItemDeselected(object sender, EventArgs e)
        {
            try
            {
                this.CollapseOrderBar();
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }
        #endregion underlying selector event handlers

        #region chainManger event handlers

        private void m_chainMgr_AllUpdated(object sender, EventArgs e)
        {
            try
            {
                // Invoke blocks the manager's thread until the views have refreshed. The price
                // handler below uses BeginInvoke, which queues the same refresh and returns at
                // once.
                this.Dispatcher.Invoke(new Action(OnAllUpdated));
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        private void m_chainMgr_PricesUpdated(object sender, EventArgs e)
        {
            try
            {
                this.Dispatcher.BeginInvoke(new Action(OnPricesUpdated));
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        private void m_chainMgr_UnderlyingChanged(object sender, EventArgs e)
        {
            try
            {
                this.CollapseOrderBar();

                // update the underlyings
                d_underlyingSelector.Underlying = m_chainMgr.GetCurrentUnderlying();

                // An empty underlying list leaves the spread selector and the series grid as they
                // were.
                if (d_underlyingSelector.Underlying.Count > 0)
                {
                    string expectedUnderlying = d_underlyingSelector.Underlying[0].Symbol;
                    m_chainMgr.GetCurrentUnderlying();
                    List<OptionSeriesDescriptor> descriptors = m_chainMgr.GetCurrentDescriptors();

                    // update the spread selector
                    d_spreadSelector.StrikeIncrement = 1.0M;
                    
                    // Each new underlying resets the strike increment to 1 and the three strike
                    // distances to 1. The strategy is then reapplied before the series are loaded.
                    d_spreadSelector.StrikeDistances = new List<int>() { 1, 1, 1 };
                    d_seriesMgr.SetStrategy(d_spreadSelector.CurrentStrategy, d_spreadSelector.StrikeDistances, d_spreadSelector.StrikeCount,
                        d_spreadSelector.LeftRatio, d_spreadSelector.RightRatio,
                        d_spreadSelector.MonthCount);

                    // update the option series
                    d_seriesMgr.SetDescriptors(expectedUnderlying, descriptors);
                    // Descriptors are set under the symbol read from the selector just above, and
                    // then the first series is opened.
                    d_seriesMgr.OpenFirst();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        private void m_chainMgr_UnderlyingChangeFailed(object sender, SingleEventArg<string> e)
        {
            try
            {
                // The failed symbol from the event argument is shown to the user. The busy state
                // is cleared separately by the selection's completion callback.
                WinQuery.Show("Failed to load options for symbol: " + e.ArgumentT + ".", "Failed to change Underlying");
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        #endregion chainManger event handlers
        #endregion event handlers

        #region private event handlers

        private void OnAllUpdated()
        {
            try
            {
                // Refreshes the series grid, the underlying selector and the order editor's
                // prices, in that order. OnPricesUpdated does exactly the same three steps.
                d_seriesMgr.UpdateView();
                d_underlyingSelector.UpdateView();
                d_orderEditor.UpdatePrices();
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        private void OnPricesUpdated()
        {
            try
            {
                d_seriesMgr.UpdateView();
                d_underlyingSelector.UpdateView();
                d_orderEditor.UpdatePrices();
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                // Becoming visible animates the main dock panel from 0 to 1 over 500 ms. Hiding
                // sets its opacity to 0 immediately.
                if (this.IsVisible)
                {
                    System.Windows.Media.Animation.DoubleAnimation fadeIn = new System.Windows.Media.Animation.DoubleAnimation();
                    fadeIn.From = 0.0;
                    fadeIn.To = 1.0;
                    fadeIn.Duration = new Duration(TimeSpan.FromMilliseconds(500));
                    this.d_dockMain.BeginAnimation(OpacityProperty, fadeIn);
                }
                else
                {
                    this.d_dockMain.Opacity = 0.0;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        #endregion private event handlers

        private int DefaultQuantity(Security security)
        {
            // Equity gives 100, any other security type gives 1.
            return security.SecurityType == SecurityType.Equity ? 100 : 1;
        }

        /// <summary>
        /// Both animations set only a target and a duration of one second, so each starts from the
        /// element's current opacity. One instance is shared by all three panels faded in
        /// SelectStart and SelectDone.
        /// </summary>
        private DoubleAnimation m_animOpacityFadeIn = new DoubleAnimation(1.0, new Duration(new TimeSpan(0, 0, 1)));
        private DoubleAnimation m_animOpacityFadeOut = new DoubleAnimation(0.25, new Duration(new TimeSpan(0, 0, 1)));
    }
}
