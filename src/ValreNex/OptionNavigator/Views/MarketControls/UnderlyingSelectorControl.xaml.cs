/*
 * Hosts a symbol picker, a strip of quote tiles and either a history date stepper or a price-range
 * band for the current underlying. Its ChainMgr supplies the underlying list and symbol lookups;
 * selecting a symbol raises SelectStart, asks the chain manager to load it asynchronously and
 * raises SelectDone when the callback returns, or raises SelectDone at once when LoadUnderlying is
 * false. Assigning Underlying rebuilds the tiles, adding the first three at once and the rest five
 * per 200 ms timer tick. Tile clicks are turned into single-selection events and bid and ask
 * clicks are forwarded with their Security.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using ValreNex.OptionNavigator.CoreResources;
using ValreNex.OptionNavigator.CoreResources.EventHelpers;
using ValreNex.OptionNavigator.Models.MarketClasses;
using ValreNex.OptionNavigator.Models.MarketInterfaces;
using ValreNex.OptionNavigator.Models.MathLib;
using ValreNex.Journal;
using ValreNex.OptionNavigator.Controllers.ClientControllers;
using ValreNex.OptionNavigator.Server.Common;
using ValreNex.OptionNavigator.Views.GenericControls;

namespace ValreNex.OptionNavigator.Views.MarketControls
{
    /// <summary>
    /// Interaction logic for UnderlyingSelectorControl.xaml
    /// </summary>
    public partial class UnderlyingSelectorControl : UserControl
    {
        #region Members
      /// <summary>
      /// Element 0 is the primary underlying: it drives the description, the recent-symbol combo,
      /// the band labels and LastPrice, while every element gets its own quote tile.
      /// </summary>
      List<Security> m_listSecurity = new List<Security>();
      ChainMgr m_chainMgr;
      /// <summary>
      /// Last chosen symbol, written by every selection path; m_chainMgr_SelectDone reads it, so it
      /// must be set before an asynchronous load completes.
      /// </summary>
      string m_strCurrentSymbol = "";
      /// <summary>
      /// Shading parity kept across the Underlying setter and timer ticks, so tiles alternate plain
      /// and shaded as one run even when built in batches.
      /// </summary>
      bool m_bAlternate;
      Brush m_brushAlternating = new SolidColorBrush(Color.FromRgb(203, 203, 203));
      /// <summary>
      /// Builds the tiles past the third in batches; its Tag holds the boxed index of the next
      /// security to add.
      /// </summary>
      DispatcherTimer m_timerUpdateUI = new DispatcherTimer();
        #endregion
        #region Constructor
        public UnderlyingSelectorControl()
        {
            // Defaults to true before the XAML loads, so selections load the underlying unless a
            // host turns this off.
            LoadUnderlying = true;
         InitializeComponent();

      // Each tick handles one batch and restarts the timer only while securities remain, so ticks
      // stop on their own.
      m_timerUpdateUI.Tick += new EventHandler(m_timerUpdateUI_Tick);
      m_timerUpdateUI.Interval = new TimeSpan(0,0,0,0,200);
      m_timerUpdateUI.Tag = 0;

         d_lblDescription.Content = "";
         ShowDateSelector = false;

         //
         // move the quote items to the header marquee
         //
         List<UIElement> listItems = new List<UIElement>();
         // The children are copied into a separate list first because removing elements from the
         // collection being enumerated would break the foreach.
         foreach (UIElement item in d_stkStore.Children)
         {
            listItems.Add(item);
         }
         foreach (UIElement item in listItems)
         {
            d_stkStore.Children.Remove(item);
            // Each quote element moves from the XAML holding panel into the marquee header
            // columns.
            d_mmContent.Header.Columns.Add(item);
         }
        }
        /// <summary>
        /// Chains to the default constructor, so the XAML and timer are ready before the ChainMgr
        /// setter hooks events and builds the tiles.
        /// </summary>
        public UnderlyingSelectorControl(ChainMgr chainMgr)
            : this()
        {
          ChainMgr = chainMgr;
        }
        #endregion

        #region Properties
        public bool LoadUnderlying { get; set; }
        /// <summary>
        /// Returns 0 when no underlying is loaded rather than throwing.
        /// </summary>
        public decimal LastPrice
        {
          get
          {
             decimal dPrice = 0;
             if (m_listSecurity.Count > 0)
             {
                dPrice = m_listSecurity[0].Last;
             }
             return dPrice;
          }
        }
        /// <summary>
        /// Replacing the list detaches the old tiles and builds new ones; the getter hands out the
        /// live list, which the ChainMgr setter clears in place.
        /// </summary>
        public List<Security> Underlying
        {
            get
            {
                return m_listSecurity;
            }
            set
            {
                m_listSecurity = value;

                //
                // unhook old events
                //
                foreach (SecurityQuoteControl item in d_mmContent.Children)
                {
                  // Removing a freshly created delegate works because delegates for the same
                  // method and target compare equal.
                  item.AskClicked -= new EventHandler(SecurityQuoteControl_AskClicked);
                  item.BidClicked -= new EventHandler(SecurityQuoteControl_BidClicked);
                  item.Clicked -= new EventHandler(SecurityQuoteControl_Clicked);
                }
                d_mmContent.ClearItems();

                if (m_listSecurity.Count > 0)
                {
                    // The expiration column is collapsed only when the primary security is a stock
                    // index.
                    if(m_listSecurity[0].SecurityType == SecurityType.StockIndex)
                        d_colExpiration.Visibility = Visibility.Collapsed;
                    else
                        d_colExpiration.Visibility = Visibility.Visible;

                    // The symbol is added to the combo only once, so repeated loads of one symbol
                    // leave no duplicates.
                    if (!d_cboRecent.Items.Contains(m_listSecurity[0].Symbol))
                    {
                        d_cboRecent.Items.Add(m_listSecurity[0].Symbol);
                    }
                    d_cboRecent.Text = m_listSecurity[0].Symbol;
                    m_strCurrentSymbol = m_listSecurity[0].Symbol;
                    // An empty Name falls back to the symbol.
                    d_lblDescription.Content = m_listSecurity[0].Name.Length > 0 ? m_listSecurity[0].Name : m_listSecurity[0].Symbol;

                    // Reset so the first tile of a new list is always unshaded.
                    m_bAlternate = false;

                    // Only the first three tiles are built now; the rest come from the timer. For
                    // 12 securities: tiles 0-2 here, Tag 3; ticks add 3-7 (Tag 8), then 8-11 (Tag
                    // 12), and the timer is not restarted.
                    int iCount = m_listSecurity.Count > 3 ? 3 : m_listSecurity.Count;
                  for (int i = 0; i < iCount; i++)
                  {
                     Security sec = m_listSecurity[i];
                     SecurityQuoteControl sccSipper = new SecurityQuoteControl(sec);
                     if (m_bAlternate)
                     {
                        m_bAlternate = false;
                        sccSipper.Background = m_brushAlternating;
                     }
                     else
                        m_bAlternate = true;

                     sccSipper.Clicked += new EventHandler(SecurityQuoteControl_Clicked);
                     sccSipper.BidClicked += new EventHandler(SecurityQuoteControl_BidClicked);
                      sccSipper.AskClicked += new EventHandler(SecurityQuoteControl_AskClicked);

                      d_mmContent.AddItem(sccSipper);
                  }
                  if (m_listSecurity.Count > 3)
                  {
                    m_timerUpdateUI.Tag = 3;
                     m_timerUpdateUI.Start();
                  }

                }
                else
                {
                    // With no securities the tiles are already cleared and the combo text is
                    // blanked, but the description keeps its previous content.
                    d_cboRecent.Text = "";
                }
                // Refreshes the band labels and the newly added tiles.
                UpdateView();
            }
        }
        /// <summary>
        /// The setter moves the UnderlyingChanged subscription to the new manager, rebuilds the
        /// tiles from its current underlying and then configures the symbol picker by IsTrusted.
        /// </summary>
        public ChainMgr ChainMgr
        {
            get
            {
                return m_chainMgr;
            }
            set
            {
              if (m_chainMgr != null)
              {
                 m_chainMgr.UnderlyingChanged -= new EventHandler(m_chainMgr_UnderlyingChanged);
              }
              m_chainMgr = value;
              // Clears the list in place before any reload; when the new value is null the tiles
              // are not rebuilt.
              Underlying.Clear();
              if (m_chainMgr != null)
              {
                 m_chainMgr.UnderlyingChanged += new EventHandler(m_chainMgr_UnderlyingChanged);
                 Underlying = m_chainMgr.GetCurrentUnderlying();
              }

              // When IsTrusted is false the select button is swapped for a static label and the
              // combo becomes an editable list of every symbol; otherwise the combo is read-only
              // and symbols are picked through d_cmdSelect.
              if (ChainMgr != null && !ChainMgr.IsTrusted)
              {
                 //hide the stock selection button..
                 d_stkSymbolSelect.Children.Remove(d_cmdSelect);
                 Label lblSymbol = new Label();
                 lblSymbol.FontSize = 12;
                 lblSymbol.FontWeight = FontWeights.Bold;
                 lblSymbol.Content = "Current Symbol:";
                 d_stkSymbolSelect.Children.Insert(0,lblSymbol);
                 BuildSelectionCombo();
              }
              else
              {
                 d_cboRecent.IsEditable = false;
                 d_cboRecent.IsReadOnly = true;
              }
            }
        }
        /// <summary>
        /// The date stepper and the standard-deviation band share one place: showing one hides the
        /// other.
        /// </summary>
        public bool ShowDateSelector
        {
            get
            {
                // Visibility is read rather than IsVisible, which stays false until the control is
                // actually displayed.
                return d_stkTimeMachine.Visibility == Visibility.Visible;
            }
            set
            {
                if (value)
                {
                    d_stkTimeMachine.Visibility = Visibility.Visible;
                    d_gridStandardDeviations.Visibility = Visibility.Hidden;
                }
                else
                {
                    d_stkTimeMachine.Visibility = Visibility.Hidden;
                    d_gridStandardDeviations.Visibility = Visibility.Visible;
                }
            }
        }
        public DateTime CurrentDate
        {
            get
            {
                // The time part is dropped, so callers always get midnight of the chosen day.
                return d_dtpHistory.Date.Date;
            }
            set
            {
                d_dtpHistory.Date = value;
            }
        }
      public string CurrentSymbol
      {
         get
         {
            return m_strCurrentSymbol;
         }
      }
        /// <summary>
        /// The getter reads only the description label; the setter paints every label and the band
        /// header borders.
        /// </summary>
        public Brush ContentForeground
        {
            get
            {
                return d_lblDescription.Foreground;
            }
            set
            {
                d_lblDescription.Foreground = value;
                d_cmdSelect.Foreground = value;
                d_dtpHistory.Foreground = value;
                d_lblSDLower2.Foreground = value;
                d_lblSDLower1.Foreground = value;
                d_lblLast.Foreground = value;
                d_lblSDUpper1.Foreground = value;
                d_lblSDUpper2.Foreground = value;

                d_lblSDHead1.Foreground = value;
                d_lblSDHead2.Foreground = value;
                d_lblHeadLast.Foreground = value;
                d_lblSDHead3.Foreground = value;
                d_lblSDHead4.Foreground = value;
                d_lblSDHead1.BorderBrush = value;
                d_lblSDHead2.BorderBrush = value;
                d_lblHeadLast.BorderBrush = value;
                d_lblSDHead3.BorderBrush = value;
                d_lblSDHead4.BorderBrush = value;
            }
        }
        #endregion
        #region Events
        public event SingleEventArgHandler<DateTime> DateChanged;
        public event EventHandler SelectStart;
        public event SingleEventArgHandler<string> SelectDone;
        public event EventHandler ItemSelected;
        public event EventHandler ItemDeselected;
        public event EventHandler SummaryClicked;
      public event SingleEventArgHandler<Security> BidClicked;
      public event SingleEventArgHandler<Security> AskClicked;
      #endregion
        #region Methods
        /// <summary>
        /// Band labels are filled only when the primary security has a HistoricVolatility entry
        /// under key 160; otherwise the band is hidden. Every tile is then refreshed.
        /// </summary>
        public void UpdateView()
      {
         if (m_listSecurity.Count > 0 && m_listSecurity[0].HistoricVolatility.ContainsKey(160))
         {
            // Keeps the band hidden while the date stepper occupies its place.
            if (!ShowDateSelector)
               d_gridStandardDeviations.Visibility = Visibility.Visible;
            Security security = m_listSecurity[0];
            double dUpper1,dLower1, dUpper2, dLower2;
            // Both ranges are centred on BestPrice with the same volatility and 365; the last
            // argument, 1 and then 2, gives the inner and outer label pairs, while the middle
            // label shows Last instead.
            MathRoutines.GetPriceRange((double)security.BestPrice, security.HistoricVolatility[160], 365, 1, out dLower1, out dUpper1);
            MathRoutines.GetPriceRange((double)security.BestPrice, security.HistoricVolatility[160], 365, 2, out dLower2, out dUpper2);

            d_lblSDLower2.Content = security.PricingInfo.PriceFormat.FormatPrice((decimal)dLower2);
            d_lblSDLower1.Content = security.PricingInfo.PriceFormat.FormatPrice((decimal)dLower1);
            d_lblLast.Content = security.PricingInfo.PriceFormat.FormatPrice(security.Last);
            d_lblSDUpper1.Content = security.PricingInfo.PriceFormat.FormatPrice((decimal)dUpper1);
            d_lblSDUpper2.Content = security.PricingInfo.PriceFormat.FormatPrice((decimal)dUpper2);
         }
         else
         {
            d_gridStandardDeviations.Visibility = Visibility.Hidden;
         }

         foreach (SecurityQuoteControl item in d_mmContent.Children)
         {
            if (item != null)
            {
               item.UpdateView();
            }
         }
        }
        /// <summary>
        /// Clears the selection on every tile without raising ItemDeselected.
        /// </summary>
        public void DeselectAll()
        {
            foreach (SecurityQuoteControl quoteControl in d_mmContent.Children)
            {
                if (quoteControl != null)
                {
                    quoteControl.Selected = false;
                }
            }
        }
        /// <summary>
        /// Focuses the select button when IsTrusted is true and the editable combo otherwise;
        /// without a chain manager nothing is focused.
        /// </summary>
        public void ActivateAndFocus()
        {
           if (ChainMgr != null)
           {
              if (m_chainMgr.IsTrusted)
                 Keyboard.Focus(d_cmdSelect);
              else
                 Keyboard.Focus(d_cboRecent);
           }
        }
        /// <summary>
        /// With LoadUnderlying true, SelectDone comes later from m_chainMgr_SelectDone once the
        /// asynchronous load calls back; with it false, SelectDone fires at once. An empty symbol
        /// raises neither SelectStart nor SelectDone.
        /// </summary>
        public void Load(string symbol, DateTime date)
        {
           m_strCurrentSymbol = symbol;
           CurrentDate = date;

           if (SelectStart != null && m_strCurrentSymbol.Length > 0)
              SelectStart(this, EventArgs.Empty);

           if (LoadUnderlying)
           {
              if (m_strCurrentSymbol != null && m_strCurrentSymbol.Length > 0)
              {
                 m_chainMgr.SetCurrentUnderlyingAsync(m_strCurrentSymbol, new SingleEventArgHandler<bool>(m_chainMgr_SelectDone));
              }
           }
           else
           {
              if (SelectDone != null && m_strCurrentSymbol.Length > 0)
                 SelectDone(this, new SingleEventArg<string>(m_strCurrentSymbol));
           }
        }

        /// <summary>
        /// fills the combo box with all symbols currently available from the server.
        /// </summary>
        void BuildSelectionCombo()
        {
            //
            // first remove all of the old stuff
            //
            d_cboRecent.Items.Clear();

            //
            // get all symbols from all chains and load them into the combo box.
            //
            Dictionary<string, List<string>> allSymbols = m_chainMgr.GetAllSymbols();
            // Symbols from every list in the dictionary are merged into one combo, and the sort
            // description below orders them by Content.
            foreach (KeyValuePair<string, List<string>> item in allSymbols)
            {
                foreach (string strSymbol in item.Value)
                {
                  // Items are wrapped in ComboBoxItem, unlike the plain strings the Underlying
                  // setter adds.
                  d_cboRecent.Items.Add(new ComboBoxItem(){Content = strSymbol});
                }
            }
            d_cboRecent.Items.SortDescriptions.Clear();
            d_cboRecent.Items.SortDescriptions.Add(new System.ComponentModel.SortDescription("Content", System.ComponentModel.ListSortDirection.Ascending));
            d_cboRecent.IsEditable = true;
            d_cboRecent.IsReadOnly = false;
            // The SelectionChanged handler is detached, so in this editable mode a symbol is
            // loaded only when the drop-down closes or Enter is pressed, both through
            // LoadComboSymbol.
            d_cboRecent.DropDownClosed += new EventHandler(d_cboRecent_DropDownClosed);
            d_cboRecent.SelectionChanged -= new SelectionChangedEventHandler(d_cboRecent_SelectionChanged);
            d_cboRecent.PreviewKeyDown += new System.Windows.Input.KeyEventHandler(d_cboRecent_PreviewKeyDown);
            d_cboRecent.Focus();
            Keyboard.Focus(d_cboRecent);

        }
        /// <summary>
        /// Acts only when the combo text differs from the current symbol, so closing the drop-down
        /// or pressing Enter on the same symbol does nothing.
        /// </summary>
        void LoadComboSymbol()
      {
         if (d_cboRecent.Text != m_strCurrentSymbol)
         {
            m_strCurrentSymbol = d_cboRecent.Text;

            // An empty text is stored as the current symbol but starts no load and raises no
            // events.
            if (m_strCurrentSymbol.Length == 0)
               return;

            if (SelectStart != null && m_strCurrentSymbol.Length > 0)
               SelectStart(this, EventArgs.Empty);

            if (LoadUnderlying)
            {
               if (m_strCurrentSymbol != null && m_strCurrentSymbol.Length > 0)
               {
                  m_chainMgr.SetCurrentUnderlyingAsync(m_strCurrentSymbol, new SingleEventArgHandler<bool>(m_chainMgr_SelectDone));
               }
            }
            else
            {
               if (SelectDone != null && m_strCurrentSymbol.Length > 0)
                  SelectDone(this, new SingleEventArg<string>(m_strCurrentSymbol));
            }
         }
      }

        /// <summary>
        /// Labels holidays in red with their name, weekends in light gray as "Weekend", and clears
        /// the label on other days.
        /// </summary>
        void CheckForHolidy()
         {
            if (TradingDays.IsTradingHoliday(d_dtpHistory.Date))
            {
               d_lblHolidayName.Foreground = Brushes.Red;
               // The holiday name comes from that year's holiday dictionary keyed by the picker's
               // date.
               d_lblHolidayName.Content = TradingDays.GetTradingHolidays(d_dtpHistory.Date.Year)[d_dtpHistory.Date];
            }
            else if (d_dtpHistory.Date.DayOfWeek == DayOfWeek.Saturday || d_dtpHistory.Date.DayOfWeek == DayOfWeek.Sunday)
            {
               d_lblHolidayName.Foreground = Brushes.LightGray;
               d_lblHolidayName.Content = "Weekend";
            }
            else
            {
               d_lblHolidayName.Content = null;
            }
        }
        #endregion
      #region Event Handlers 

        void d_cboRecent_DropDownClosed(object sender, EventArgs e)
        {
            try
            {
                LoadComboSymbol();
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }
        void d_cboRecent_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            try
            {
                if (e.Key == System.Windows.Input.Key.Return)
                {
                    // Marked handled so the combo's own Return handling does not also run.
                    e.Handled = true;
                    LoadComboSymbol();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }
        /// <summary>
        /// When IsTrusted is true the chain manager shows its own picker and returns the symbol;
        /// otherwise a modal SymbolSelectorControl is shown and win_ModalClosed takes over once it
        /// closes.
        /// </summary>
        void d_cmdSelect_Click(object sender, RoutedEventArgs e)
        {
            try
            {
              if (ChainMgr != null)
              {
                 if (m_chainMgr.IsTrusted)
                 {
                    if (SelectStart != null)
                       SelectStart(this, EventArgs.Empty);
                    m_strCurrentSymbol = ChainMgr.DisplayAndSelectSymbol(m_chainMgr_SelectDone, LoadUnderlying);
                    //
                    // we can deal with the underlying changed event.. just call the done event..
                    //
                    if (SelectDone != null)
                    {
                       // When a load was started the chain manager callback raises SelectDone, so
                       // it is raised here only when no load runs or no symbol came back.
                       if (!LoadUnderlying || m_strCurrentSymbol.Length == 0)
                          SelectDone(this, new SingleEventArg<string>(m_strCurrentSymbol));
                    }
                 }
                 else
                 {
                    // The list shown in the modal selector is the one stored under the "F" key of
                    // GetAllSymbols.
                    List<string> listSymbols = m_chainMgr.GetAllSymbols()["F"];
                    IWindowHost win = WindowHostFactory.GetModalWindow(new SymbolSelectorControl(listSymbols), new SingleEventArgHandler<object>(win_ModalClosed));
                    win.WindowTitle = "Select Symbol";
                    win.ShowHost();
                 }
              }
              // Focus returns to the combo on every path, including when no chain manager is set.
              d_cboRecent.Focus();
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }
        void d_cmdSummaryScreen_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (SummaryClicked != null)
                    SummaryClicked(this, EventArgs.Empty);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }
        /// <summary>
        /// Reads the modal selector's choice; in load mode the asynchronous call gets no callback,
        /// so this path raises no SelectDone when LoadUnderlying is true.
        /// </summary>
        void win_ModalClosed(object sender, EventArgs e)
        {
            try
            {
                SymbolSelectorControl selector = (SymbolSelectorControl) sender;
                m_strCurrentSymbol = selector.SelectedSymbol;
                if(LoadUnderlying)
                {
                    if (m_strCurrentSymbol != null && m_strCurrentSymbol.Length > 0)
                    {
                        // The tiles are refreshed only if the chain manager raises
                        // UnderlyingChanged, handled in m_chainMgr_UnderlyingChanged.
                        m_chainMgr.SetCurrentUnderlyingAsync(m_strCurrentSymbol, null);
                    }
                }
                else
                {
                    if (SelectDone != null && m_strCurrentSymbol.Length > 0)
                    {
                        SelectDone(this, new SingleEventArg<string>(m_strCurrentSymbol));
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        /// <summary>
        /// Steps forward skipping one holiday and the weekend. From Friday: Saturday moves +2 to
        /// Monday, and if Monday is a holiday, Tuesday; from Thursday before a Friday holiday:
        /// Friday, Saturday, then Monday.
        /// </summary>
        void d_cmdNextDay_Click(object sender, RoutedEventArgs e)
        {
            DateTime currentDate = d_dtpHistory.Date.AddDays(1);
            if (TradingDays.IsTradingHoliday(currentDate))
            {
                currentDate = currentDate.AddDays(1);
            }
            if (currentDate.DayOfWeek == DayOfWeek.Saturday)
                currentDate = currentDate.AddDays(2);
            if (currentDate.DayOfWeek == DayOfWeek.Sunday)
                currentDate = currentDate.AddDays(1);
            //
            // fix the correction..
            //
            if (TradingDays.IsTradingHoliday(currentDate))
            {
                currentDate = currentDate.AddDays(1);
            }
            d_dtpHistory.Date = currentDate;
            if (DateChanged != null)
                DateChanged(this, new SingleEventArg<DateTime>(CurrentDate));
        }
        /// <summary>
        /// Mirror of the next-day step. From Monday: Sunday moves −2 to Friday, and if Friday is a
        /// holiday, Thursday; from Sunday: Saturday moves −1 to Friday.
        /// </summary>
        void d_cmdPrevDay_Click(object sender, RoutedEventArgs e)
        {
            DateTime currentDate = d_dtpHistory.Date.AddDays(-1);
            if (TradingDays.IsTradingHoliday(currentDate))
            {
                currentDate = currentDate.AddDays(-1);
            }
            if (currentDate.DayOfWeek == DayOfWeek.Sunday)
                currentDate = currentDate.AddDays(-2);
            if (currentDate.DayOfWeek == DayOfWeek.Saturday)
                currentDate = currentDate.AddDays(-1);
            //
            // fix the correction..
            //
            if (TradingDays.IsTradingHoliday(currentDate))
            {
                currentDate = currentDate.AddDays(-1);
            }
            d_dtpHistory.Date = currentDate;
            if (DateChanged != null)
                DateChanged(this, new SingleEventArg<DateTime>(CurrentDate));
        }
        /// <summary>
        /// Refreshes the holiday label before telling listeners about the new date.
        /// </summary>
        void d_dtpHistory_DateChanged(object sender, EventArgs e)
        {
            CheckForHolidy();
            if (DateChanged != null)
                DateChanged(this, new SingleEventArg<DateTime>(CurrentDate));
        }
        /// <summary>
        /// Loads a newly chosen symbol only when it differs from the current primary security;
        /// nothing happens when no underlying is loaded yet.
        /// </summary>
        private void d_cboRecent_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (m_listSecurity.Count > 0 && e.AddedItems.Count > 0)
            {
                Security selectedSecurity = m_listSecurity[0];
                // AddedItems[0] is read as a string, so ComboBoxItem entries yield null here.
                string strSymbol = e.AddedItems[0] as string;
                if (m_chainMgr != null)
                {
                  // The symbol sent to the load comes from the item at SelectedIndex, while
                  // strSymbol is used for the comparison and for m_strCurrentSymbol.
                  string str = d_cboRecent.Items[d_cboRecent.SelectedIndex] as string;

                  if (str != null && str.Length > 0 && strSymbol != selectedSecurity.Symbol)
                  {
                     if (SelectStart != null)
                        SelectStart(this, EventArgs.Empty);
                     if (LoadUnderlying)
                     {
                        m_chainMgr.SetCurrentUnderlyingAsync(str, new SingleEventArgHandler<bool>(m_chainMgr_SelectDone));
                     }
                     else
                     {
                        m_strCurrentSymbol = strSymbol;
                        FireEvent.FireSingleEventArg<string>(SelectDone, this, m_strCurrentSymbol);
                     }
                  }
                }

            }
        }
        /// <summary>
        /// The bool result is not inspected; SelectDone always reports m_strCurrentSymbol.
        /// </summary>
        void m_chainMgr_SelectDone(object sender, SingleEventArg<bool> e)
        {
            if (SelectDone != null)
                SelectDone(this, new SingleEventArg<string>(m_strCurrentSymbol));
        }
        /// <summary>
        /// With LoadUnderlying false the tiles are left as they are when the chain manager's
        /// underlying changes.
        /// </summary>
        void m_chainMgr_UnderlyingChanged(object sender, EventArgs e)
        {
            if(LoadUnderlying)
                Underlying = ChainMgr.GetCurrentUnderlying();
        }
      void m_timerUpdateUI_Tick(object sender, EventArgs e)
      {
         try
         {
            // Stopped first so a slow batch cannot overlap the next tick; it is restarted below
            // only if securities remain.
            m_timerUpdateUI.Stop();
            int iIndex = (int)m_timerUpdateUI.Tag;
            // Guards against a Tag left over from a longer list that has since been replaced.
            if(iIndex >= m_listSecurity.Count)
               return;
            // At most five tiles per tick, capped at the list end: Tag 3 with 6 securities adds
            // indexes 3-5 and sets Tag to 6.
            int iEnd = iIndex + 5;
            iEnd = iEnd > m_listSecurity.Count ? m_listSecurity.Count : iEnd;
            for(;iIndex < iEnd;iIndex++)
            {
               Security sec = m_listSecurity[iIndex];
               SecurityQuoteControl sccSipper = new SecurityQuoteControl(sec);
               if (m_bAlternate)
               {
                  m_bAlternate = false;
                  sccSipper.Background = m_brushAlternating;
               }
               else
                  m_bAlternate = true;

               sccSipper.Clicked += new EventHandler(SecurityQuoteControl_Clicked);
               sccSipper.BidClicked += new EventHandler(SecurityQuoteControl_BidClicked);
               sccSipper.AskClicked += new EventHandler(SecurityQuoteControl_AskClicked);

               d_mmContent.AddItem(sccSipper);
            }
            m_timerUpdateUI.Tag = iIndex;
            if(iIndex < m_listSecurity.Count)
               m_timerUpdateUI.Start();
         }
         catch (Exception ex)
         {
            Log.Error(ex);
         }

      }

        /// <summary>
        /// Deselects every other tile, then toggles the clicked one, so at most one tile stays
        /// selected; the toggle decides whether ItemSelected or ItemDeselected is raised.
        /// </summary>
        void SecurityQuoteControl_Clicked(object sender, EventArgs e)
        {
           foreach (SecurityQuoteControl item in d_mmContent.Children)
           {
              if (item != sender)
              {
                 item.Selected = false;
              }
           }
           SecurityQuoteControl item2 = sender as SecurityQuoteControl;
           if (item2 != null)
           {
              if (!item2.Selected)
              {
                 item2.Selected = true;
                 if (ItemSelected != null)
                    ItemSelected(this, EventArgs.Empty);
              }
              else
              {
                 item2.Selected = false;
                 if (ItemDeselected != null)
                    ItemDeselected(this, EventArgs.Empty);
              }
           }
        }
        /// <summary>
        /// Forwards the ask click with the security of the tile that was clicked.
        /// </summary>
        void SecurityQuoteControl_AskClicked(object sender, EventArgs e)
        {
            try
            {
                FireEvent.FireSingleEventArg<Security>(this.AskClicked, this, ((SecurityQuoteControl)sender).Security);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }
        /// <summary>
        /// Forwards the bid click with the security of the tile that was clicked.
        /// </summary>
        void SecurityQuoteControl_BidClicked(object sender, EventArgs e)
        {
            try
            {
                FireEvent.FireSingleEventArg<Security>(this.BidClicked, this, ((SecurityQuoteControl)sender).Security);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }
        #endregion
    }
}
