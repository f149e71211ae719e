/*
 * A WPF menu bar that keeps one mode button highlighted, lists trading accounts in a combobox and
 * passes button and menu clicks to its host as events. Mode clicks go through SetCurrentButton,
 * which restyles every button and then queues MainMenuButtonClicked on the dispatcher, so the host
 * learns of the change after the click handler returns. Hover handlers swap the same image
 * resources, and _btnCurrent decides whether a mouse-leave restores the plain image. The account
 * list is filled only after SetupAccounts supplies an AccountMgr. It is rebuilt whenever that
 * manager reports new or changed accounts, and a user's pick in the combobox is written back to
 * the manager.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

using ValreNex.OptionNavigator.Controllers.ClientControllers;
using ValreNex.OptionNavigator.CoreResources;
using ValreNex.OptionNavigator.CoreResources.EventHelpers;
using MktAcc = ValreNex.OptionNavigator.Models.MarketClasses;
using MktUI = ValreNex.OptionNavigator.Views.MarketControls;

namespace ValreNex.OptionNavigator.Client.OEControl
{
  /// <summary>
  /// Interaction logic for MainMenuBarUserControl.xaml
  /// </summary>
  public partial class MainMenuBarUserControl : UserControl
  {
    public MainMenuBarUserControl()
    {
      InitializeComponent();
    }

    #region Events

    public event EventHandler DetachClicked;
    public event EventHandler SettingsClicked;

    /// <summary>
    /// Raised through a queued dispatcher call at the end of SetCurrentButton, so handlers run
    /// after the click that caused it has finished.
    /// </summary>
    public event SingleEventArgHandler<MktUI.MainMenuButtonType> MainMenuButtonClicked;

    public event EventHandler AlertsClicked;
    public event EventHandler JournalClicked;
    public event EventHandler HelpClicked;

    #endregion

    /// <summary>
    /// Assigning this property does the full restyle and raises MainMenuButtonClicked, just like a
    /// click; it is not a plain field store.
    /// </summary>
    public MktUI.MainMenuButtonType CurrentMainMenuButton
    {
      get { return _btnCurrent; }
      set { SetCurrentButton(value); }
    }

    #region Public Methods

    /// <summary>
    /// Account features depend on this call: the combobox stays empty and the selection handler has
    /// no manager until it runs. Calling it twice subscribes the handlers twice, so each manager
    /// event would rebuild the list twice.
    /// </summary>
    public void SetupAccounts(AccountMgr accMan)
    {
      _accountMgr = accMan;
      _accountMgr.UnsolicitedAccountChange += accountMgr_UnsolicitedAccountChange;
      _accountMgr.NewAccountsReceived += accountMgr_NewAccountsReceived;
      RepopulateAccountCombobox();
      d_cboAccount.Visibility = Visibility.Visible; // Force make the Account Combobox visible.
    }

    /// <summary>
    /// A button type without a case here changes nothing. Collapsed is used rather than Hidden, so
    /// a hidden button gives up its space in the layout.
    /// </summary>
    public void SetButtonVisibility(MktUI.MainMenuButtonType button, Boolean visible)
    {
      Visibility viz = visible ? Visibility.Visible : Visibility.Collapsed;
      switch (button)
      {
        case MktUI.MainMenuButtonType.Chain: d_btnChain.Visibility = viz; break;
        case MktUI.MainMenuButtonType.Portfolio: d_btnPortfolio.Visibility = viz; break;
        case MktUI.MainMenuButtonType.Volatility: d_btnVolatility.Visibility = viz; break;
        case MktUI.MainMenuButtonType.Outlook: d_btnOutlook.Visibility = viz; break;
        case MktUI.MainMenuButtonType.Filter: d_btnFilter.Visibility = viz; break;
        case MktUI.MainMenuButtonType.Calculator: d_btnCalculator.Visibility = viz; break;
        case MktUI.MainMenuButtonType.History: d_btnHistory.Visibility = viz; break;
        case MktUI.MainMenuButtonType.Settings: d_btnSettings.Visibility = viz; break;
        case MktUI.MainMenuButtonType.Detach: d_btnDetach.Visibility = viz; break;
      }
    }

    #endregion

    #region Private Members

    /// <summary>
    /// Set only by SetupAccounts and read by the combobox code. It stays null until then.
    /// </summary>
    private AccountMgr _accountMgr;
    /// <summary>
    /// Starts as the enum's default value until SetCurrentButton runs. The mouse-leave handlers
    /// compare against it to keep the current button's highlight.
    /// </summary>
    private MktUI.MainMenuButtonType _btnCurrent;

    #region Private Methods

    /// <summary>
    /// Each ComboBoxItem carries the Account in Tag and shows AccountName. The selection handler
    /// casts Tag back to Account to find the chosen number.
    /// </summary>
    private void CreateAccount(MktAcc.Account acct)
    {
      ComboBoxItem item = new ComboBoxItem();
      item.Tag = acct;
      item.Content = acct.AccountName;
      d_cboAccount.Items.Add(item);
      // Selecting the manager's current account here fires SelectionChanged, but the account
      // numbers then match, so cboAccount_SelectionChanged writes nothing back.
      if (_accountMgr.CurrentAccount == acct)
      {
        d_cboAccount.SelectedItem = item;
      }
    }

    /// <summary>
    /// Puts every mode button back to its plain "_X" image and shows every label. Detach has no
    /// entry, so its image is left to its own hover handlers.
    /// </summary>
    private void ResetButtonImages()
    {
      btnChainImage.Source = (BitmapImage)Resources["r_imgChain_X"];
      btnChainLabel.Visibility = Visibility.Visible;

      btnPortfolioImage.Source = (BitmapImage)Resources["r_imgPort_X"];
      btnPortfolioLabel.Visibility = Visibility.Visible;

      btnVolatilityImage.Source = (BitmapImage)Resources["r_imgVol_X"];
      btnVolatilityLabel.Visibility = Visibility.Visible;

      btnOutlookImage.Source = (BitmapImage)Resources["r_imgOtlk_X"];
      btnOutlookLabel.Visibility = Visibility.Visible;

      btnFilterImage.Source = (BitmapImage)Resources["r_imgFltr_X"];
      btnFilterLabel.Visibility = Visibility.Visible;

      btnCalculatorImage.Source = (BitmapImage)Resources["r_imgCalc_X"];
      btnCalculatorLabel.Visibility = Visibility.Visible;

      btnHistoryImage.Source = (BitmapImage)Resources["r_imgHist_X"];
      btnHistoryLabel.Visibility = Visibility.Visible;

      btnSettingsImage.Source = (BitmapImage)Resources["r_imgStng_X"];
      btnSettingsLabel.Visibility = Visibility.Visible;
    }

    /// <summary>
    /// Clearing first keeps rebuilds from adding duplicate rows. Clearing also drops the selection
    /// to null, which the selection handler skips.
    /// </summary>
    private void RepopulateAccountCombobox()
    {
      d_cboAccount.Items.Clear();
      foreach (KeyValuePair<string, MktAcc.Account> acct in _accountMgr.Accounts)
      {
        CreateAccount(acct.Value);
      }
    }

    /// <summary>
    /// ResetButtonImages runs first, so at most one button ends up highlighted. Settings and Detach
    /// have no case below, so selecting either leaves every button plain.
    /// </summary>
    public void SetCurrentButton(MktUI.MainMenuButtonType mainButton)
    {
      ResetButtonImages();

      _btnCurrent = mainButton;

      // History is the only mode that shows the time-machine label, so it is hidden here on every
      // call and shown again only in the History case.
      d_lblTimeMachine.Visibility = System.Windows.Visibility.Hidden;
      // The combobox is brought back only when it shows text. An empty combobox hidden by History
      // stays hidden after leaving History.
      if (d_cboAccount.Text.Length > 0)
      {
        d_cboAccount.Visibility = Visibility.Visible;
      }
      switch (mainButton)
      {
        case MktUI.MainMenuButtonType.Chain:
          btnChainImage.Source = (BitmapImage)Resources["r_imgChain_O"];
          btnChainLabel.Visibility = Visibility.Collapsed;
          break;

        case MktUI.MainMenuButtonType.Portfolio:
          btnPortfolioImage.Source = (BitmapImage)Resources["r_imgPort_O"];
          btnPortfolioLabel.Visibility = Visibility.Collapsed;
          break;

        case MktUI.MainMenuButtonType.Volatility:
          btnVolatilityImage.Source = (BitmapImage)Resources["r_imgVol_O"];
          btnVolatilityLabel.Visibility = Visibility.Collapsed;
          break;

        case MktUI.MainMenuButtonType.Outlook:
          btnOutlookImage.Source = (BitmapImage)Resources["r_imgOtlk_O"];
          btnOutlookLabel.Visibility = Visibility.Collapsed;
          break;

        case MktUI.MainMenuButtonType.Filter:
          btnFilterImage.Source = (BitmapImage)Resources["r_imgFltr_O"];
          btnFilterLabel.Visibility = Visibility.Collapsed;
          break;

        case MktUI.MainMenuButtonType.Calculator:
          btnCalculatorImage.Source = (BitmapImage)Resources["r_imgCalc_O"];
          btnCalculatorLabel.Visibility = Visibility.Collapsed;
          break;

        // Besides the highlight, History swaps the account combobox for the time-machine label;
        // any later call to this method reverses that swap through the two steps above.
        case MktUI.MainMenuButtonType.History:
          btnHistoryImage.Source = (BitmapImage)Resources["r_imgHist_O"];
          btnHistoryLabel.Visibility = Visibility.Collapsed;
          d_lblTimeMachine.Visibility = System.Windows.Visibility.Visible;
          d_cboAccount.Visibility = Visibility.Hidden;
          break;
      }
      // Queued rather than called directly, so exceptions from event handlers do not come back
      // through the click handler's try/catch. Example: clicking Chain restyles at once, and the
      // event fires once the dispatcher runs the queued call.
      Dispatcher.BeginInvoke(new Action<MktUI.MainMenuButtonType>(OnFireButtonClick), _btnCurrent);
    }

    /// <summary>
    /// The event reports _btnCurrent as read when the queued call runs, not the buttonType
    /// argument. Two calls queued close together both report the later button.
    /// </summary>
    private void OnFireButtonClick(MktUI.MainMenuButtonType buttonType)
    {
      if (MainMenuButtonClicked != null)
        FireEvent.FireSingleEventArg(MainMenuButtonClicked, this, _btnCurrent);
    }

    /// <summary>
    /// Rebuilds from _accountMgr.Accounts on whatever thread raises the event. There is no
    /// dispatcher hop here, unlike the unsolicited-change path.
    /// </summary>
    private void accountMgr_NewAccountsReceived(object sender, EventArgs e)
    {
      RepopulateAccountCombobox();
    }

    /// <summary>
    /// The rebuild is queued on the dispatcher, so the combobox is only touched on the UI thread
    /// however the manager raises this event.
    /// </summary>
    private void accountMgr_UnsolicitedAccountChange(
          object sender,
          SingleEventArg<Dictionary<string, MktAcc.Account>> e)
    {
      Dispatcher.BeginInvoke(new Action<SingleEventArg<Dictionary<string, MktAcc.Account>>>(UnsolicitedAccountChange), e);
    }

    /// <summary>
    /// Rebuilds from the dictionary carried by the event, not from _accountMgr.Accounts. The
    /// selected row is still chosen by comparing with _accountMgr.CurrentAccount.
    /// </summary>
    private void UnsolicitedAccountChange(SingleEventArg<Dictionary<string, MktAcc.Account>> e)
    {
      d_cboAccount.Items.Clear();
      foreach (KeyValuePair<string, MktAcc.Account> acct in e.ArgumentT)
      {
        CreateAccount(acct.Value);
      }
    }

    #endregion

    #endregion

    #region Event Handlers

    /// <summary>
    /// Mode click handlers only call SetCurrentButton. Any exception in the restyle is logged
    /// instead of escaping into WPF's routed-event handling.
    /// </summary>
    private void btnCalculator_Click(object sender, RoutedEventArgs e)
    {
      try
      {
        SetCurrentButton(MktUI.MainMenuButtonType.Calculator);
      }
      catch (Exception ex)
      {
        Log.Error(ex);
      }
    }

    private void btnChain_Click(object sender, RoutedEventArgs e)
    {
      try
      {
        SetCurrentButton(MktUI.MainMenuButtonType.Chain);
      }
      catch (Exception ex)
      {
        Log.Error(ex);
      }
    }

    /// <summary>
    /// Detach does not change the current button. It only tells the host, which decides what
    /// detaching means.
    /// </summary>
    private void btnDetach_Click(object sender, RoutedEventArgs e)
    {
      try
      {
        if (DetachClicked != null)
          DetachClicked(this, EventArgs.Empty);
      }
      catch (Exception ex)
      {
        Log.Error(ex);
      }
    }

    private void btnFilter_Click(object sender, RoutedEventArgs e)
    {
      try
      {
        SetCurrentButton(MktUI.MainMenuButtonType.Filter);
      }
      catch (Exception ex)
      {
        Log.Error(ex);
      }
    }

    private void btnHistory_Click(object sender, RoutedEventArgs e)
    {
      try
      {
        SetCurrentButton(MktUI.MainMenuButtonType.History);
      }
      catch (Exception ex)
      {
        Log.Error(ex);
      }
    }

    private void btnOutlook_Click(object sender, RoutedEventArgs e)
    {
      try
      {
        SetCurrentButton(MktUI.MainMenuButtonType.Outlook);
      }
      catch (Exception ex)
      {
        Log.Error(ex);
      }
    }

    private void btnPortfolio_Click(object sender, RoutedEventArgs e)
    {
      try
      {
        SetCurrentButton(MktUI.MainMenuButtonType.Portfolio);
      }
      catch (Exception ex)
      {
        Log.Error(ex);
      }
    }

    /// <summary>
    /// Settings can be reached from this button and from the d_cmdSettings command below. Both
    /// raise the same SettingsClicked event, and neither changes the current button.
    /// </summary>
    private void btnSettings_Click(object sender, RoutedEventArgs e)
    {
      try
      {
        if (SettingsClicked != null)
          SettingsClicked(this, EventArgs.Empty);
      }
      catch (Exception ex)
      {
        Log.Error(ex);
      }
    }

    private void btnVolatility_Click(object sender, RoutedEventArgs e)
    {
      try
      {
        SetCurrentButton(MktUI.MainMenuButtonType.Volatility);
      }
      catch (Exception ex)
      {
        Log.Error(ex);
      }
    }

    /// <summary>
    /// Hovering always shows the "_O" highlighted image. It does not change _btnCurrent, so the
    /// label and the raised events are unaffected.
    /// </summary>
    private void btnCalculator_MouseEnter(object sender, MouseEventArgs e)
    {
      try
      {
        btnCalculatorImage.Source = (BitmapImage)Resources["r_imgCalc_O"];
      }
      catch (Exception ex)
      {
        Log.Error(ex);
      }
    }

    /// <summary>
    /// Restores the plain image only when Calculator is not the current button, so the highlight
    /// set by SetCurrentButton survives a hover. The other mode buttons follow the same pattern.
    /// </summary>
    private void btnCalculator_MouseLeave(object sender, MouseEventArgs e)
    {
      try
      {
        if (CurrentMainMenuButton != MktUI.MainMenuButtonType.Calculator)
        {
          btnCalculatorImage.Source = (BitmapImage)Resources["r_imgCalc_X"];
        }
      }
      catch (Exception ex)
      {
        Log.Error(ex);
      }
    }

    private void btnChain_MouseEnter(object sender, MouseEventArgs e)
    {
      try
      {
        btnChainImage.Source = (BitmapImage)Resources["r_imgChain_O"];
      }
      catch (Exception ex)
      {
        Log.Error(ex);
      }
    }

    private void btnChain_MouseLeave(object sender, MouseEventArgs e)
    {
      try
      {
        if (CurrentMainMenuButton != MktUI.MainMenuButtonType.Chain)
        {
          btnChainImage.Source = (BitmapImage)Resources["r_imgChain_X"];
        }
      }
      catch (Exception ex)
      {
        Log.Error(ex);
      }
    }

    private void btnDetach_MouseEnter(object sender, MouseEventArgs e)
    {
      try
      {
        btnDetachImage.Source = (BitmapImage)Resources["r_imgDtch_O"];
      }
      catch (Exception ex)
      {
        Log.Error(ex);
      }
    }

    /// <summary>
    /// Detach is never the current button in the restyle logic, so leaving always restores its
    /// plain image.
    /// </summary>
    private void btnDetach_MouseLeave(object sender, MouseEventArgs e)
    {
      try
      {
        btnDetachImage.Source = (BitmapImage)Resources["r_imgDtch_X"];
      }
      catch (Exception ex)
      {
        Log.Error(ex);
      }
    }

    private void btnFilter_MouseEnter(object sender, MouseEventArgs e)
    {
      try
      {
        btnFilterImage.Source = (BitmapImage)Resources["r_imgFltr_O"];
      }
      catch (Exception ex)
      {
        Log.Error(ex);
      }
    }

    private void btnFilter_MouseLeave(object sender, MouseEventArgs e)
    {
      try
      {
        if (CurrentMainMenuButton != MktUI.MainMenuButtonType.Filter)
        {
          btnFilterImage.Source = (BitmapImage)Resources["r_imgFltr_X"];
        }
      }
      catch (Exception ex)
      {
        Log.Error(ex);
      }
    }

    private void btnHistory_MouseEnter(object sender, MouseEventArgs e)
    {
      try
      {
        btnHistoryImage.Source = (BitmapImage)Resources["r_imgHist_O"];
      }
      catch (Exception ex)
      {
        Log.Error(ex);
      }
    }

    private void btnHistory_MouseLeave(object sender, MouseEventArgs e)
    {
      try
      {
        if (CurrentMainMenuButton != MktUI.MainMenuButtonType.History)
        {
          btnHistoryImage.Source = (BitmapImage)Resources["r_imgHist_X"];
        }
      }
      catch (Exception ex)
      {
        Log.Error(ex);
      }
    }

    private void btnOutlook_MouseEnter(object sender, MouseEventArgs e)
    {
      try
      {
        btnOutlookImage.Source = (BitmapImage)Resources["r_imgOtlk_O"];
      }
      catch (Exception ex)
      {
        Log.Error(ex);
      }
    }

    private void btnOutlook_MouseLeave(object sender, MouseEventArgs e)
    {
      try
      {
        if (CurrentMainMenuButton != MktUI.MainMenuButtonType.Outlook)
        {
          btnOutlookImage.Source = (BitmapImage)Resources["r_imgOtlk_X"];
        }
      }
      catch (Exception ex)
      {
        Log.Error(ex);
      }
    }

    private void btnPortfolio_MouseEnter(object sender, MouseEventArgs e)
    {
      try
      {
        btnPortfolioImage.Source = (BitmapImage)Resources["r_imgPort_O"];
      }
      catch (Exception ex)
      {
        Log.Error(ex);
      }
    }

    private void btnPortfolio_MouseLeave(object sender, MouseEventArgs e)
    {
      try
      {
        if (CurrentMainMenuButton != MktUI.MainMenuButtonType.Portfolio)
        {
          btnPortfolioImage.Source = (BitmapImage)Resources["r_imgPort_X"];
        }
      }
      catch (Exception ex)
      {
        Log.Error(ex);
      }
    }

    private void btnSettings_MouseEnter(object sender, MouseEventArgs e)
    {
      try
      {
        btnSettingsImage.Source = (BitmapImage)Resources["r_imgStng_O"];
      }
      catch (Exception ex)
      {
        Log.Error(ex);
      }
    }

    /// <summary>
    /// Settings counts as current only when it was assigned through CurrentMainMenuButton or
    /// SetCurrentButton; its click handler never sets it.
    /// </summary>
    private void btnSettings_MouseLeave(object sender, MouseEventArgs e)
    {
      try
      {
        if (CurrentMainMenuButton != MktUI.MainMenuButtonType.Settings)
        {
          btnSettingsImage.Source = (BitmapImage)Resources["r_imgStng_X"];
        }
      }
      catch (Exception ex)
      {
        Log.Error(ex);
      }
    }

    private void btnVolatility_MouseEnter(object sender, MouseEventArgs e)
    {
      try
      {
        btnVolatilityImage.Source = (BitmapImage)Resources["r_imgVol_O"];
      }
      catch (Exception ex)
      {
        Log.Error(ex);
      }
    }

    private void btnVolatility_MouseLeave(object sender, MouseEventArgs e)
    {
      try
      {
        if (CurrentMainMenuButton != MktUI.MainMenuButtonType.Volatility)
        {
          btnVolatilityImage.Source = (BitmapImage)Resources["r_imgVol_X"];
        }
      }
      catch (Exception ex)
      {
        Log.Error(ex);
      }
    }

    /// <summary>
    /// Writes the picked account's number to the manager only when the user has actually chosen a
    /// different account.
    /// </summary>
    private void cboAccount_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      try
      {
        // IsLoaded skips selection events raised while the control is still being built. The null
        // check skips the event raised when Items.Clear empties the list. The number comparison
        // skips the event raised when CreateAccount reselects the account that is already current.
        // Example: current account 1001 and a rebuild selects 1001, so nothing is written; the
        // user picks 1002, so CurrentAccountNumber becomes 1002.
        if ((this.IsLoaded)
            && (d_cboAccount.SelectedItem != null)
            && (_accountMgr.CurrentAccount.AccountNumber != ((MktAcc.Account)((ComboBoxItem)d_cboAccount.SelectedItem).Tag).AccountNumber))
        {
          _accountMgr.CurrentAccountNumber = ((MktAcc.Account)((ComboBoxItem)d_cboAccount.SelectedItem).Tag).AccountNumber;
        }
      }
      catch (Exception ex)
      {
        Log.Error(ex);
      }
    }

    /// <summary>
    /// Darkens the combobox text when the list opens. Nothing in this control sets it back.
    /// </summary>
    private void cboAccount_DropDownOpened(object sender, EventArgs e)
    {
      d_cboAccount.Foreground = Brushes.DarkBlue;
    }

    private void d_cmdAlerts_Click(object sender, RoutedEventArgs e)
    {
      try
      {
        if (AlertsClicked != null)
          AlertsClicked(this, EventArgs.Empty);
      }
      catch (Exception ex)
      {
        Log.Error(ex);
      }
    }

    /// <summary>
    /// Help and Journal are raised through FireEvent.FireEventHandler with null event args, while
    /// Alerts and Detach pass EventArgs.Empty directly. A subscriber should not rely on the args
    /// being non-null.
    /// </summary>
    private void d_cmdHelp_Click(object sender, RoutedEventArgs e)
    {
      try
      {
        FireEvent.FireEventHandler(HelpClicked, this, null);
      }
      catch (Exception ex)
      {
        Log.Error(ex);
      }
    }

    private void d_cmdJournal_Click(object sender, RoutedEventArgs e)
    {
      try
      {
        FireEvent.FireEventHandler(JournalClicked, this, null);
      }
      catch (Exception ex)
      {
        Log.Error(ex);
      }
    }

    /// <summary>
    /// Raises the same SettingsClicked event as btnSettings_Click, but through FireEvent with null
    /// args instead of EventArgs.Empty.
    /// </summary>
    private void d_cmdSettings_Click(object sender, RoutedEventArgs e)
    {
      try
      {
        FireEvent.FireEventHandler(SettingsClicked, this, null);
      }
      catch (Exception ex)
      {
        Log.Error(ex);
      }
    }

    #endregion
  }
}
