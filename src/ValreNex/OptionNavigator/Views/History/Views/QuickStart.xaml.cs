/*
 * Offers a calendar date choice inside a window host and reports how it was closed. Both buttons
 * and the parameterless CloseContent raise ContentClosed with the string "OK" or "Cancel" as its
 * argument, and the caller reads the chosen day through Date.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

using ValreNex.OptionNavigator.CoreResources;
using ValreNex.OptionNavigator.CoreResources.EventHelpers;
using ValreNex.OptionNavigator.Views.GenericControls;

namespace ValreNex.OptionNavigator.Views.History.Views
{
  /// <summary>
  /// Interaction logic for QuickStart.xaml
  /// </summary>
  public partial class QuickStart : UserControl, IWindowContent
  {
    private event SingleEventArgHandler<object> m_eventHandlerContentClosed;

    public QuickStart()
    {
      InitializeComponent();
    }

    public DateTime Date
    {
      get { return d_calendar.SelectedDate; }
      set { d_calendar.SelectedDate = value; }
    }

    public void CloseContent()
    {
      CloseContent("Cancel");
    }
    
    /// <summary>
    /// The string is passed on as the event argument unchanged. Listeners are called through the
    /// private delegate that the add and remove accessors build up.
    /// </summary>
    public void CloseContent(string okCancel)
    {
      FireEvent.FireSingleEventArg<object>(m_eventHandlerContentClosed, this, okCancel);
    }

    public event SingleEventArgHandler<object> ContentClosed
    {
      add { m_eventHandlerContentClosed = (SingleEventArgHandler<object>)System.Delegate.Combine(m_eventHandlerContentClosed, value); }
      remove { m_eventHandlerContentClosed = (SingleEventArgHandler<object>)System.Delegate.Remove(m_eventHandlerContentClosed, value); }
    }

    /// <summary>
    /// Exceptions thrown by listeners are logged here rather than let out of the click handler.
    /// </summary>
    private void d_cmdSelectSymbol_Click(object sender, RoutedEventArgs e)
    {
      try
      {
        CloseContent("OK");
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
        CloseContent("Cancel");
      }
      catch (Exception x)
      {
        Log.Error(x);
      }
    }
  }
}
