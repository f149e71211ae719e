/*
 * Lets the user pick an underlying symbol and a past date, load that day's option chain, build
 * single-leg or spread orders by clicking in the series, and record placed orders as simulated
 * positions priced on that date. Picking an underlying fades the panels and shows a wait overlay
 * (SelectStart). SelectDone then starts a 500 ms timer, and its tick calls LoadChainForDate only
 * when the symbol or date differs from the last load. That method queues OnLoadChainForDate, which
 * fetches the chain, fills the series manager and ends in StopWait to lift the overlay. Changing
 * the date also reprices every held position. ChainMgr must be assigned before TabActivated runs,
 * since first activation reads it to choose between the setup wizard and the quick-start dialog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Effects;
using ValreNex.OptionNavigator.Views.Chain;
using ValreNex.OptionNavigator.Views.MarketControls;
using ValreNex.OptionNavigator.Controllers.ClientControllers;
using ValreNex.OptionNavigator.Models.MarketClasses;
using ValreNex.OptionNavigator.Views.WPFControls;
using ValreNex.OptionNavigator.Models.MathLib;
using ValreNex.OptionNavigator.CoreResources;
using ValreNex.OptionNavigator.CoreResources.EventHelpers;
using ValreNex.OptionNavigator.Views.GenericControls;
using System.Windows.Threading;
using ValreNex.OptionNavigator.Models.MarketInterfaces;
using System.Windows.Media.Animation;
using ValreNex.OptionNavigator.Views.OrderControls;
using ValreNex.OptionNavigator.Models.MarketClasses.Options;
using ValreNex.OptionNavigator.Models.MarketClasses.OptionFormulas;
using ValreNex.OptionNavigator.Views.History.Views;
using ValreNex.OptionNavigator.Views.Analyzer;
using ValreNex.Journal;

namespace ValreNex.OptionNavigator.Views.History
{
  /// <summary>
  /// Interaction logic for HistoryControl.xaml
  /// </summary>
  public partial class HistoryControl : UserControl, IOETabControl
  {
    #region Private Member Variables
    /// <summary>
    /// Supplies symbols, prices and the DerivativesUpdated event; the setter moves the event
    /// subscription from the old manager to the new one.
    /// </summary>
    private ChainMgr m_chainMgr;
    private List<SpreadQuoteControl.ColumnNames> m_listColumns = new List<SpreadQuoteControl.ColumnNames>();
    /// <summary>
    /// Started by SelectDone and stopped on its first tick, so each selection leads to at most one
    /// load check, 500 ms later.
    /// </summary>
    private DispatcherTimer m_timerActivate = new DispatcherTimer();
    /// <summary>
    /// Symbol and noon-shifted date of the last chain load, written only in OnLoadChainForDate's
    /// finally block and compared in the timer tick.
    /// </summary>
    private string m_strCurrentSymbol = "";
    private DateTime m_dtCurrentDate = DateTime.MinValue;

    /// <summary>
    /// One instance reused for every summary window; UpdateSummary clears and refills it before
    /// each showing.
    /// </summary>
    private SummaryControl m_summaryControl = new SummaryControl();

    /// <summary>
    /// Shared animations: fade in to full opacity and fade out to 0.25, each over one second,
    /// applied to the same three panels by SelectStart and StopWait.
    /// </summary>
    DoubleAnimation m_animOpacityFadeIn = new DoubleAnimation(1, new Duration(new TimeSpan(0, 0, 1)));
    DoubleAnimation m_animOpacityFadeOut = new DoubleAnimation(.25, new Duration(new TimeSpan(0, 0, 1)));

    private enum Tabs
    {
      PlaceOrder,
      Positions
    }

    /// <summary>
    /// Cleared when the quick-start dialog opens or the wizard closes with OK, so cancelling the
    /// wizard makes it appear again on the next activation.
    /// </summary>
    private bool m_bFirstActivate = true;
    #endregion

    #region Constructor
    public HistoryControl()
    {
      m_timerActivate.Interval = new TimeSpan(0, 0, 0, 0, 500);
      m_timerActivate.Tick += new EventHandler(m_timerActivate_Tick);

      InitializeComponent();

      m_summaryControl.Margin = new Thickness(4);

      // Initialize the date to a weekday a year ago
      DateTime dt = TradingDays.RoundToWeekday(DateTime.Today.AddYears(-1));

      // Make sure that when you first start up, you are not looking at a non-trading day
      bool bLoop = true;
      // Steps forward one day at a time until the date is neither a trading holiday nor a weekend;
      // a Saturday moves to Sunday and then Monday, and a holiday Monday moves on to Tuesday.
      while (bLoop)
      {
        if (TradingDays.IsTradingHoliday(dt) ||
          dt.DayOfWeek == DayOfWeek.Saturday ||
          dt.DayOfWeek == DayOfWeek.Sunday)
        {
          dt = dt.AddDays(1);
        }
        else
        {
          bLoop = false;
        }
      }

      // The spread container takes the selector's date so held positions are valued on the same
      // day the chain is shown.
      d_underlyingSelector.CurrentDate = dt;
      d_spreadContainer.CurrentDate = d_underlyingSelector.CurrentDate;

      d_optionSeriesManager.IsHistory = true;
    }
    #endregion

    #region Properties

    #region ChainMgr property
    public ChainMgr ChainMgr
    {
      get
      {
        return m_chainMgr;
      }
      set
      {
        // Unsubscribing with a new delegate works because delegate equality compares target and
        // method, so the old manager stops calling this control.
        if(m_chainMgr != null)
        {
          m_chainMgr.DerivativesUpdated -= new EventHandler(m_chainMgr_DerivativesUpdated);
        }
        m_chainMgr = value;
        d_optionSeriesManager.ChainMgr = m_chainMgr;
        d_underlyingSelector.ChainMgr = m_chainMgr;
        m_chainMgr.DerivativesUpdated += new EventHandler(m_chainMgr_DerivativesUpdated);
      }
    }
    #endregion

    #region SeriesSettings property
    /// <summary>
    /// Pass-through to the series manager's settings; nothing is cached here.
    /// </summary>
    public SeriesSettings SeriesSettings
    {
      get
      {
        return d_optionSeriesManager.Settings;
      }
      set
      {
        d_optionSeriesManager.Settings = value;
      }
    }
    #endregion
    #endregion

    #region IOETabControl Members

    #region TabActivated method
    public void TabActivated()
    {
      // Runs on every activation, before the first-activation check.
      d_underlyingSelector.ActivateAndFocus();

      // An untrusted manager gets the wizard, seeded with the selector date and the symbol list
      // stored under "S"; the flag is cleared only when the wizard closes with OK. A trusted
      // manager clears the flag at once and shows the quick-start dialog. Both dialogs report back
      // through their close callbacks.
      if (m_bFirstActivate)
      {
        if (!m_chainMgr.IsTrusted)
        {
          Wizard dlgWizard = new Wizard();
          dlgWizard.Date = d_underlyingSelector.CurrentDate;
          dlgWizard.AllSymbols = m_chainMgr.GetAllSymbols()["S"];
          WindowHostFactory.ShowModalTrustedWindow(dlgWizard, "Initial Settings", OnWizardClosed);
        }

        else
        {
          m_bFirstActivate = false;

          QuickStart dlgQuickStart = new QuickStart();
          dlgQuickStart.Date = d_underlyingSelector.CurrentDate;
          WindowHostFactory.ShowModalTrustedWindow(dlgQuickStart, "Quick Start", OnQuickStartClosed);
        }
      }
    }
    #endregion
    #endregion

    #region Private Methods

    #region ClearSelected method
    private void ClearSelected(object except)
    {
    }
    #endregion

    #region SwitchTab method
    /// <summary>
    /// PlaceOrder highlights its tab and swaps the spread container for the order control;
    /// Positions reverses the swap. Both cases then set the bottom grid height to NaN, which WPF
    /// treats as auto-size, and collapse the expander.
    /// </summary>
    private void SwitchTab(Tabs tab)
    {
      switch (tab)
      {
        case Tabs.PlaceOrder:
          d_brdrPlaceOrder.Background = Brushes.SteelBlue;
          d_lblPlaceOrderTab.Foreground = Brushes.White;
          d_lblPlaceOrderTab.FontWeight = FontWeights.Bold;
          d_spreadContainer.Visibility = Visibility.Hidden;
          d_orderControl.Visibility = Visibility.Visible;
          break;

        case Tabs.Positions:
          d_brdrPlaceOrder.Background = Brushes.Black;
          d_lblPlaceOrderTab.Foreground = Brushes.White;
          d_lblPlaceOrderTab.FontWeight = FontWeights.Normal;
          d_spreadContainer.Visibility = Visibility.Visible;
          d_orderControl.Visibility = Visibility.Hidden;
          break;
      }

      d_gridBottom.Height = Double.NaN;
      d_cmdExpander.IsCollapsed = true;
    }
    #endregion

    #region LoadPortfolioPrices method
    /// <summary>
    /// Each position's security is repriced to the given date through the chain manager, then
    /// options recompute their derivatives at that date. A pricing failure shows a message and is
    /// logged, but the loop continues, so several failing positions produce several messages.
    /// Derivatives are still recalculated after a failed update. Finally the container takes the
    /// date and redraws.
    /// </summary>
    private void LoadPortfolioPrices(DateTime date)
    {
      List<string> listSymbols = new List<string>();
      DateTime dtQuoteTime = DateTime.MinValue;

      foreach (SpreadNew spread in d_spreadContainer.Spreads)
      {
        foreach (SpreadPosition position in spread.SpreadPositions)
        {
          listSymbols.Add(position.Security.Symbol);
          if (dtQuoteTime == DateTime.MinValue)
          {
            dtQuoteTime = position.Security.QuoteTime;
          }
        }
      }

      foreach (SpreadNew spread in d_spreadContainer.Spreads)
      {
        foreach (SpreadPosition position in spread.SpreadPositions)
        {
          try
          {
            m_chainMgr.UpdatePrice(position.Security, date);
          }
          catch (Exception ex)
          {
            WinQuery.Show("Error while getting prices.\r\n\r\nDetail:\r\n================\r\n" + ex.Message);
            Log.Error(ex);
          }
          if (position.Security is Option)
          {
            ((Option)position.Security).CalculateDerivatives(OptionCalculator.CurrentCalculator, date);
          }
        }
      }

      d_spreadContainer.CurrentDate = date;
      d_spreadContainer.UpdateView();
    }
    #endregion

    #region LoadChainForDate methods
    private void LoadChainForDate(string symbol, DateTime date)
    {
      // A hyphen in the symbol is treated as a future and rejected; StopWait is called here
      // because the queued load, which normally lifts the overlay, never runs.
      if(symbol.Contains("-"))
      {
        WinQuery.Show("Futures are not currently supported for Time Machine.", "Futures Not Supported");
        StopWait();
        return;
      }

      Log.Info(string.Format("LoadChainForDate ( '{0}', {1} )", symbol, date.ToString("yyyyMMdd HH:mm")));

      this.Cursor = Cursors.Wait;

      // BeginInvoke queues OnLoadChainForDate on the current thread's dispatcher, so the load runs
      // only after the current handler returns, with the wait cursor already set.
      Dispatcher.CurrentDispatcher.BeginInvoke(new DoubleArgEventHandler<string, DateTime>(OnLoadChainForDate),
        this, new DoubleArgEvent<string, DateTime>(symbol, date));
    }
    #endregion

    #region UpdateSeriesData method
    /// <summary>
    /// Pushes all of the spread selector's parameters to the series manager at once; the strike
    /// count, strategy and strike distance handlers all route here.
    /// </summary>
    private void UpdateSeriesData()
    {
      d_optionSeriesManager.SetStrategy(d_spreadSelector.CurrentStrategy, d_spreadSelector.StrikeDistances,
        d_spreadSelector.StrikeCount, d_spreadSelector.LeftRatio, d_spreadSelector.RightRatio,
        d_spreadSelector.MonthCount);
    }
    #endregion

    #region UpdateSummary method
    /// <summary>
    /// A position with TotalEquity of zero or more counts as a winner and adds to gross profit; a
    /// negative one counts as a loser and its negative value is added to gross loss. For example,
    /// equities 50, 0 and -30 give two winners, gross profit 50, one loser, gross loss -30 and
    /// largest loss -30. OpenEquity is summed over all positions.
    /// </summary>
    private void UpdateSummary()
    {
      m_summaryControl.Clear();

      foreach (SpreadNew spread in d_spreadContainer.Spreads)
      {
        for (int i = 0; i < spread.SpreadPositions.Count; i++)
        {
          SpreadPosition sp = spread.SpreadPositions[i];
          m_summaryControl.OpenEquity += sp.OpenEquity;
          if (sp.TotalEquity >= 0)
          {
            m_summaryControl.TotalWinners += 1;
            m_summaryControl.GrossProfit += sp.TotalEquity;
            if (sp.TotalEquity > m_summaryControl.LargestWin)
            {
              m_summaryControl.LargestWin = sp.TotalEquity;
            }
          }
          else
          {
            m_summaryControl.TotalLosers += 1;
            m_summaryControl.GrossLoss += sp.TotalEquity;
            if (sp.TotalEquity < m_summaryControl.LargestLoss)
            {
              m_summaryControl.LargestLoss = sp.TotalEquity;
            }
          }
        }
      }
    }
    #endregion
    #endregion

    #region Private Event Handlers

    #region d_cmdExpander_Expanded method
    /// <summary>
    /// Expanding the command expander hides the order border, and collapsing it shows the border
    /// again, so only one of the two is visible at a time.
    /// </summary>
    private void d_cmdExpander_Expanded(object sender, EventArgs e)
    {
      d_brdrSpreadOrder.Visibility = Visibility.Collapsed;
    }
    #endregion

    #region d_cmdExpander_Collapsed method
    private void d_cmdExpander_Collapsed(object sender, EventArgs e)
    {
      d_brdrSpreadOrder.Visibility = Visibility.Visible;
    }
    #endregion

    #region d_brdrPlaceOrder_MouseLeftButtonDown method
    private void d_brdrPlaceOrder_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
      try
      {
        SwitchTab(Tabs.PlaceOrder);
      }
      catch (Exception ex)
      {
        Log.Error(ex);
      }
    }
    #endregion

    #region d_brdrPositions_MouseLeftButtonDown method
    private void d_brdrPositions_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
      try
      {
        SwitchTab(Tabs.Positions);
      }
      catch (Exception ex)
      {
        Log.Error(ex);
      }
    }
    #endregion

    #region d_optionSeriesManager_MouseInBidAsk method
    /// <summary>
    /// Hovering in a bid or ask cell passes its option type and direction to the spread selector as
    /// construction parameters.
    /// </summary>
    private void d_optionSeriesManager_MouseInBidAsk( object sender, DoubleArgEvent<OptionType, Direction> e )
    {
      try
      {
        d_spreadSelector.SetConstructionParameters( e.ArgumentT, e.ArgumentV );
      }
      catch ( System.Exception ex )
      {
        Log.Error( ex );
      }
    }
    #endregion

    #region d_optionSeriesManager_SpreadSelected method
    /// <summary>
    /// Builds an order from the clicked spread, working on a new Spread made from the event's
    /// spread. For the Single strategy, the first leg becomes a quantity-1 order item. That item is
    /// added to the current order if it already has items; otherwise it starts a new order whose
    /// buy/sell side follows the clicked direction. Any other strategy converts the spread and uses
    /// its first order.
    /// </summary>
    private void d_optionSeriesManager_SpreadSelected(object sender, DoubleArgEvent<Spread, Direction> e)
    {
      try
      {
        OptionSeriesControl2 ctl = sender as OptionSeriesControl2;
        if (e != null && e.ArgumentT != null)
        {
          Spread spread = new Spread(e.ArgumentT);
          if (d_spreadSelector.CurrentStrategy == SpreadType.Single && spread.LegsDeprecated.Count > 0)
          {
            Leg leg = spread.LegsDeprecated[0];
            OrderItem oi = new OrderItem(1, leg.Direction, leg.Security, "");
            // The existing order is marked as a draft before the new item is added to it.
            d_orderControl.Order.Status = OrderStatus.DRAFT;
            if (d_orderControl.Order.OrderItems.Count > 0)
            {
              d_orderControl.AddOrderItem(oi);
            }
            else
            {
              List<OrderItem> li = new List<OrderItem>();
              li.Add(oi);
              OrderNew o = new OrderNew(li, "", new Guid(),null,0.0M,0.0M,OrderType.Market,OrderDuration.Day,
                                        null,"","",new Guid(),"",OrderStatus.Open,1,null,BuySell.None,0);
              o.BuyOrSell = e.ArgumentV == Direction.Buy ? BuySell.Buy : BuySell.Sell;
              // This single-leg path passes only the date part of the descriptor's timestamp,
              // while the spread path below passes the full timestamp.
              d_orderControl.SetOrder(o, ctl.OptionSeries, ctl.Descriptor.DateOfDescription.Date);
            }
          }
          else
          {
            foreach (Leg l in spread.LegsDeprecated)
            {
              // Each leg's order is marked as a draft before conversion, so the order taken from
              // the converted spread carries draft legs.
              l.Order.Status = OrderStatus.DRAFT;
            }
            OrderNew os = Spread.ConvertToSpreadNew(spread).Orders[0];
            os.BuyOrSell = e.ArgumentV == Direction.Buy ? BuySell.Buy : BuySell.Sell;
            d_orderControl.SetOrder(os, ctl.OptionSeries, ctl.Descriptor.DateOfDescription);
          }

          // Collapsing the expander and showing the order border brings the order entry into view.
          d_cmdExpander.IsCollapsed = true;
          d_brdrSpreadOrder.Visibility = Visibility.Visible;
        }
      }
      catch (Exception ex)
      {
        Log.Error(ex);
      }
    }
    #endregion

    #region d_orderControl_PlaceOrderClicked method
    /// <summary>
    /// Simulates a fill for each order item. A buy enters at the ask and a sell at the bid.
    /// Quantity is the item quantity times the order quantity, so a ratio-2 leg on a 3-lot order
    /// fills 6. Entry time is the selector's date. A new Option, Future or Equity matching the
    /// item's security is filled by Clone from it, and the position is tagged "Time Machine". The
    /// resulting spread is added to the container.
    /// </summary>
    private void d_orderControl_PlaceOrderClicked(object sender, EventArgs e)
    {
      try
      {
        SpreadNew spread = new SpreadNew();

        foreach (OrderItem oi in d_orderControl.Order.OrderItems)
        {
          FillNew fill = new FillNew();
          fill.EntryPrice = oi.Direction == Direction.Buy ? oi.Ask : oi.Bid;
          fill.Quantity = oi.Quantity * d_orderControl.Order.Quantity;
          fill.Symbol = oi.Symbol;
          fill.EntryTime = d_underlyingSelector.CurrentDate;
          fill.Direction = oi.Direction;
          fill.Multiplier = oi.Security.PricingInfo.PriceMultiplier;

          Security security;
          if (oi.Security is Option)
          {
            security = new Option();
          }
          else if(oi.Security is Future)
          {
            security = new Future();
          }
          else
          {
            security = new Equity();
          }
          security.Clone(oi.Security);
          
          SpreadPosition sp = new SpreadPosition(
            fill,
            "Time Machine",
            security);

          spread.AddSpreadPosition(sp, true);
        }

        d_spreadContainer.AddSpread(spread);

        // Opening the expander and hiding the order border returns the view to the positions
        // layout.
        d_cmdExpander.IsCollapsed = false;
        d_brdrSpreadOrder.Visibility = Visibility.Collapsed;
      }
      catch (Exception ex)
      {
        Log.Error(ex);
      }
    }
    #endregion

    #region d_orderControl_CancelOrderClicked method
    /// <summary>
    /// Restores the same layout as a placed order, without adding a spread.
    /// </summary>
    private void d_orderControl_CancelOrderClicked(object sender, EventArgs e)
    {
      try
      {
        d_cmdExpander.IsCollapsed = false;
        d_brdrSpreadOrder.Visibility = Visibility.Collapsed;
      }
      catch (Exception ex)
      {
        Log.Error(ex);
      }
    }
    #endregion

    #region d_spreadSelector_MonthsChanged method
    /// <summary>
    /// The months, left-ratio and right-ratio handlers are empty, so those changes do not update
    /// the series manager.
    /// </summary>
    private void d_spreadSelector_MonthsChanged(object sender, EventArgs e)
    {
    }
    #endregion

    #region d_spreadSelector_LeftRatioChanged method
    private void d_spreadSelector_LeftRatioChanged(object sender, EventArgs e)
    {
    }
    #endregion

    #region d_spreadSelector_RightRatioChanged method
    private void d_spreadSelector_RightRatioChanged(object sender, EventArgs e)
    {
    }
    #endregion

    #region d_spreadSelector_StrikeCountChanged method
    /// <summary>
    /// The strike count, strategy and strike distance changes each resend the full parameter set
    /// through UpdateSeriesData.
    /// </summary>
    private void d_spreadSelector_StrikeCountChanged(object sender, EventArgs e)
    {
      try
      {
        UpdateSeriesData();
      }
      catch (Exception ex)
      {
        Log.Error(ex);
      }
    }
    #endregion

    #region d_spreadSelector_StrategyChanged method
    private void d_spreadSelector_StrategyChanged(object sender, EventArgs e)
    {
      try
      {
        UpdateSeriesData();
      }
      catch (Exception ex)
      {
        Log.Error(ex);
      }
    }
    #endregion

    #region d_spreadSelector_StrikeDistanceChanged method
    private void d_spreadSelector_StrikeDistanceChanged(object sender, EventArgs e)
    {
      try
      {
        UpdateSeriesData();
      }
      catch (Exception ex)
      {
        Log.Error(ex);
      }
    }
    #endregion

    #region d_underlyingSelector_DateChanged method
    /// <summary>
    /// Dates from today onward are rejected by comparing date parts, and the series view is
    /// cleared. Otherwise, if a symbol is loaded, the chain is requested at noon of the chosen day,
    /// and positions are repriced at the date as given. Because the chain load is queued, the
    /// repricing finishes before the chain is loaded.
    /// </summary>
    private void d_underlyingSelector_DateChanged(object sender, SingleEventArg<DateTime> e)
    {
      try
      {
        if(e.ArgumentT.Date >= DateTime.Today)
        {
          WinQuery.Show("You cannot select a current or future date for Time Machine.");
          d_optionSeriesManager.ClearContent();
        }
        else if (d_underlyingSelector.CurrentSymbol.Length > 0)
        {
          Log.Info(string.Format("DateChanged {0}", e.ArgumentT.ToString("yyyyMMdd hh:mm")));
          LoadChainForDate(d_underlyingSelector.CurrentSymbol, e.ArgumentT.AddHours(12));
          LoadPortfolioPrices(e.ArgumentT);
        }
      }
      catch(Exception ex)
      {
        Log.Error(ex);
      }
    }
    #endregion

    #region StopWait method
    /// <summary>
    /// Acts only while the overlay is visible, so a second call does nothing; it hides the overlay,
    /// restores the arrow cursor and fades the three panels back in.
    /// </summary>
    private void StopWait()
    {
      if (d_pleaseWait.Visibility == Visibility.Visible)
      {
        d_pleaseWait.Visibility = Visibility.Collapsed;
        Cursor = Cursors.Arrow;

        d_optionSeriesManager.BeginAnimation(OpacityProperty, m_animOpacityFadeIn);
        d_gridSpreadSelector.BeginAnimation(OpacityProperty, m_animOpacityFadeIn);
        d_gridUnderlyingSelector.BeginAnimation(OpacityProperty, m_animOpacityFadeIn);
      }
    }
    #endregion

    #region d_underlyingSelector_ItemDeselected method
    private void d_underlyingSelector_ItemDeselected(object sender, EventArgs e)
    {
    }
    #endregion

    #region d_underlyingSelector_ItemSelected method
    private void d_underlyingSelector_ItemSelected(object sender, EventArgs e)
    {
    }
    #endregion

    #region d_underlyingSelector_SelectStart method
    /// <summary>
    /// Marks the start of a selection: wait cursor, strike count reset to 5, panels faded to 0.25
    /// and the overlay shown. The overlay stays up until StopWait is reached through an empty
    /// selection, an unchanged symbol and date, a futures rejection, or the end of
    /// OnLoadChainForDate.
    /// </summary>
    private void d_underlyingSelector_SelectStart(object sender, EventArgs e)
    {
      try
      {
        this.Cursor = Cursors.Wait;

        d_spreadSelector.StrikeCount = 5;

        d_optionSeriesManager.BeginAnimation(OpacityProperty, m_animOpacityFadeOut);
        d_gridSpreadSelector.BeginAnimation(OpacityProperty, m_animOpacityFadeOut);
        d_gridUnderlyingSelector.BeginAnimation(OpacityProperty, m_animOpacityFadeOut);

        d_pleaseWait.Visibility = Visibility.Visible;
        d_pleaseWait.Opacity = 1;
      }
      catch (Exception ex)
      {
        Log.Error(ex);
      }
    }
    #endregion

    #region d_underlyingSelector_SelectDone method
    /// <summary>
    /// An empty symbol ends the wait at once; any other symbol defers the load decision to the
    /// timer tick.
    /// </summary>
    private void d_underlyingSelector_SelectDone(object sender, SingleEventArg<string> e)
    {
      try
      {
        if (e.ArgumentT.Length > 0)
        {
          m_timerActivate.Start();
        }
        else
        {
          StopWait();
        }
      }
      catch (Exception ex)
      {
        Log.Error(ex);
      }
    }
    #endregion

    #region d_underlyingSelector_SummaryClicked method
    /// <summary>
    /// Totals are recomputed from the current positions each time, then shown in a modal host.
    /// </summary>
    private void d_underlyingSelector_SummaryClicked(object sender, EventArgs e)
    {
      try
      {
        UpdateSummary();

        IWindowHost host = WindowHostFactory.GetModalWindow(m_summaryControl, null);
        host.WindowTitle = "Trade Summary";
        host.ShowHost();
      }
      catch (Exception ex)
      {
        Log.Error(ex);
      }
    }
    #endregion

    #region m_chainMgr_DerivativesUpdated method
    /// <summary>
    /// Dispatcher.Invoke runs OnDerivativesUpdate on this control's thread and blocks the caller
    /// until it finishes, so the event may be raised from any thread.
    /// </summary>
    private void m_chainMgr_DerivativesUpdated(object sender, EventArgs e)
    {
      try
      {
        Dispatcher.Invoke(
          new Action(OnDerivativesUpdate));
      }
      catch (Exception ex)
      {
        Log.Error(ex);
      }

    }
    #endregion

    #region m_timerActivate_Tick method
    private void m_timerActivate_Tick(object sender, EventArgs e)
    {
      try
      {
        // Stopping first makes the timer tick only once per start.
        m_timerActivate.Stop();
        // m_strCurrentSymbol and m_dtCurrentDate are set only in OnLoadChainForDate's finally block.
        // Reselecting the symbol and date that are already loaded therefore skips the reload.
        if (m_strCurrentSymbol != d_underlyingSelector.CurrentSymbol ||
          m_dtCurrentDate != d_underlyingSelector.CurrentDate.AddHours(12))
        {
          LoadChainForDate(d_underlyingSelector.CurrentSymbol, d_underlyingSelector.CurrentDate.AddHours(12));
        }
        else
        {
          StopWait();
        }
      }
      catch (Exception ex)
      {
        Log.Error(ex);
      }
    }
    #endregion

    #region OnDerivativesUpdate method
    private void OnDerivativesUpdate()
    {
      try
      {
        d_optionSeriesManager.UpdateView();
        d_spreadContainer.UpdateView();
      }
      catch (Exception ex)
      {
        Log.Error(ex);
      }
    }
    #endregion

    #region OnLoadChainForDate method
    /// <summary>
    /// The date's Kind is set to Unspecified before the lookup and before it is stored as the
    /// current date.
    /// </summary>
    private void OnLoadChainForDate(object sender, DoubleArgEvent<string, DateTime> e)
    {
      string symbol = e.ArgumentT;
      DateTime date = e.ArgumentV;
      
      Log.Info(string.Format("OnLoadChainForDate ( '{0}', {1} )", symbol, date.ToString("yyyyMMdd HH:mm")));

      date = DateTime.SpecifyKind(date, DateTimeKind.Unspecified);

      try
      {

        Log.Info(string.Format("\tGetOptionChain ( '{0}', {1} )", symbol, date.ToString("yyyyMMdd HH:mm")));
        OptionChain oc = SecurityLibrary.Instance.GetOptionChain(symbol, date);
        foreach(OptionSeriesDescriptor osd in oc.Descriptors)
        {
          Log.Info(string.Format("\t\t{0} - {1}", osd.Expiration.ToString("yyyyMMdd"), osd.DateOfDescription.ToString("yyyyMMdd HH:mm")));
        }
        List<OptionSeriesDescriptor> listSeries = oc.Descriptors;
        List<Security> listUnderlyings = oc.Underlyings;

        // The first series descriptor is tried; if loading it throws and a second exists, that one
        // is tried instead. A failure there reaches the outer catch. With a series in hand, the
        // underlyings and strike settings are applied.
        if (listSeries.Count > 0 && listUnderlyings != null)
        {
          OptionSeries os = null;
          try
          {
            os = SecurityLibrary.Instance.GetOptionSeries(listSeries[0], true);
          }
          catch (Exception)
          {
            if (listSeries.Count > 1)
            {
              os = SecurityLibrary.Instance.GetOptionSeries(listSeries[1], true);
            }
          }
          if (os != null)
          {
            Log.Info("OnLoadChainForDate: non null series");
            d_underlyingSelector.Underlying = listUnderlyings;

            int calls_max = (int)os.ATMStrikeDistance;

            // One list instance is shared by the spread selector and the series manager, giving
            // each strategy a fixed distance of 1 for each of its three entries.
            List<int> spread_distances = new List<int>() { 1, 1, 1 };
            d_spreadSelector.StrikeDistances = spread_distances;
            d_spreadSelector.StrikeIncrement = os.MinimumStrikeDistance;

            d_optionSeriesManager.StrikeDistances = spread_distances;
          }
          else
          {
            Log.Info("OnLoadChainForDate: null series");
          }
        }
        else
        {
          if (listSeries.Count <= 0)
          {
            Log.Info(string.Format("OnLoadChainForDate: listSeries.Count = {0}", listSeries.Count));
          }
          if (listUnderlyings == null)
          {
            Log.Info("OnLoadChainForDate: listUnderlyings is null");
          }
        }

        // These run whether or not a series was loaded, so the series manager always receives the
        // new date and descriptor list unless an exception was thrown earlier.
        d_optionSeriesManager.Today = date;
        d_optionSeriesManager.SetDescriptors(symbol, listSeries);
        d_spreadContainer.UpdateView();
      }
      catch( Exception ex )
      {
        Log.Error( ex );
      }
      finally
      {
        Cursor = Cursors.Arrow;
        // This records the symbol and date even when the lookup threw, so the timer path will not
        // retry the same symbol and date until the user changes one of them.
        m_strCurrentSymbol = symbol;
        m_dtCurrentDate = date;
        // Ending in StopWait here, even after an exception, guarantees the overlay raised by
        // SelectStart is removed.
        StopWait();
      }
    }
    #endregion

    #region OnQuickstartClosed method
    /// <summary>
    /// On OK, the dialog's date is combined with a symbol chosen through the chain manager's
    /// selection dialog, and the underlying selector is loaded with both.
    /// </summary>
    private void OnQuickStartClosed(object sender, SingleEventArg<object> e)
    {
      try
      {
        if ((string)e.ArgumentT == "OK")
        {
          QuickStart dlg = (QuickStart)sender;
          DateTime dt = dlg.Date;
          string strSymbol = m_chainMgr.DisplayAndSelectSymbol(null, false);
          d_underlyingSelector.Load(strSymbol, dt);
        }
      }
      catch (Exception ex)
      {
        Log.Error(ex);
      }
    }
    #endregion

    #region OnWizardClosed method
    /// <summary>
    /// Only OK clears the first-activation flag and loads the wizard's symbol and date; any other
    /// result leaves the flag set for the next activation.
    /// </summary>
    private void OnWizardClosed(object sender, SingleEventArg<object> e)
    {
      try
      {
        if ((string)e.ArgumentT == "OK")
        {
          m_bFirstActivate = false;
          Wizard dlg = sender as Wizard;
          if (dlg != null)
          {
            d_underlyingSelector.Load(dlg.Symbol, dlg.Date);
          }
        }
      }
      catch (Exception ex)
      {
        Log.Error(ex);
      }
    }
    #endregion

    /// <summary>
    /// Gives focus back to the underlying selector whenever visibility changes, on hiding as well
    /// as on showing.
    /// </summary>
    private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
      try
      {
        d_underlyingSelector.Focus();
      }
      catch( Exception ex )
      {
        Log.Error( ex );
      }
    }
    #endregion
  }
}
