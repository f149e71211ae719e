// Generic using()'s
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

// Our using's
using ValreNex.OptionNavigator.Views.Analyzer;
using ValreNex.OptionNavigator.Views.Chain;
using ValreNex.OptionNavigator.CoreResources;
using ValreNex.OptionNavigator.CoreResources.EventHelpers;
using ValreNex.OptionNavigator.Controllers.ClientControllers;
using ValreNex.OptionNavigator.Models.DataProvider;
using ValreNex.OptionNavigator.Controllers.DataProvider;
using ValreNex.OptionNavigator.Views.GenericControls;
using ValreNex.OptionNavigator.Views.History;
using ValreNex.OptionNavigator.Views.MarketControls;
using ValreNex.OptionNavigator.Models.MarketClasses;
using ValreNex.OptionNavigator.Models.MarketInterfaces;
using ValreNex.OptionNavigator.Models.MathLib;
using ValreNex.OptionNavigator.Views.Outlook;
using ValreNex.OptionNavigator.Views.Portfolio;
using ValreNex.OptionNavigator.Views.ProbabilityCalculator;
using ValreNex.OptionNavigator.Views.WPFControls;

namespace ValreNex.OptionNavigator.Client.OEControl
{
  /// <summary>
  /// Interaction logic for SettingsControl.xaml
  /// </summary>
  public partial class SettingsControl : UserControl, IWindowContent
  {
#region fields
    /// <summary>
    /// Mirrors the auto-journaling checkbox; the Checked/Unchecked handlers and the
    /// UseAutoJournaling setter both write it, so it starts true regardless of the checkbox's
    /// initial XAML state until one of them runs.
    /// </summary>
    private bool m_bUserAutoJournaling = true;       // User wants automatic journaling
#endregion

#region events

    /// <summary>
    /// Raised by CloseContent with this control as both sender and argument, so a host can tell
    /// which content asked to close.
    /// </summary>
    public event SingleEventArgHandler<object> ContentClosed;
    /// <summary>
    /// Raised with null event data after the control has already raised ContentClosed.
    /// </summary>
    public event EventHandler VersionClicked;

#endregion

#region constructors
    public SettingsControl()
    {
      InitializeComponent();

      // Handlers are attached only after InitializeComponent, because the checkbox does not exist
      // before it runs.
      d_chkAutoJournaling.Checked += new RoutedEventHandler(d_chkAutoJournaling_Checked);
      d_chkAutoJournaling.Unchecked += new RoutedEventHandler(d_chkAutoJournaling_Unchecked);

      // Shows the four-part version of the assembly containing this code, prefixed with "Version:
      // ".
      d_lblVersion.Content = "Version: " + System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
    }
#endregion

#region properties
    /// <summary>
    /// Exposes the chain series settings child control from the XAML; it is not a copy.
    /// </summary>
    public SeriesSettings ChainSettings
    {
      get { return d_settingsChain; }
    }

    public SeriesSettings HistorySettings
    {
      get { return d_settingsHistory; }
    }

    /// <summary>
    /// The setter stores the value and then updates the checkbox. That update can raise Checked or
    /// Unchecked, which write the same value back again, so the field and the checkbox stay in step
    /// in either direction.
    /// </summary>
    public bool UseAutoJournaling
    {
      get { return m_bUserAutoJournaling; }
      set
      {
        m_bUserAutoJournaling = value;
        d_chkAutoJournaling.IsChecked = value;
      }
    }
#endregion

#region event handlers
    private void d_chkAutoJournaling_Unchecked( object sender, RoutedEventArgs e )
    {
      try
      {
        m_bUserAutoJournaling = false;
      }
      catch (Exception ex)
      {
        Log.Error(ex);
      }
    }

    private void d_chkAutoJournaling_Checked( object sender, RoutedEventArgs e )
    {
      try
      {
        m_bUserAutoJournaling = true;
      }
      catch (Exception ex)
      {
        Log.Error(ex);
      }
    }

    private void d_cmdOK_Click( object sender, RoutedEventArgs e )
    {
      try
      {
        this.CloseContent(); ;
      }
      catch (Exception ex)
      {
        Log.Error(ex);
      }
    }

#endregion

    public void CloseContent()
    {
      FireEvent.FireSingleEventArg(ContentClosed, this, this);
    }

    /// <summary>
    /// ContentClosed is raised before VersionClicked, so handlers for closing run first. An
    /// exception from either is logged rather than propagated.
    /// </summary>
    private void d_lblVersion_MouseLeftButtonUp( object sender, MouseButtonEventArgs e )
    {
      try
      {
        CloseContent();
        FireEvent.FireEventHandler(VersionClicked, this, null);
      }
      catch (Exception ex)
      {
        Log.Error(ex);
      }
    }
}

}
