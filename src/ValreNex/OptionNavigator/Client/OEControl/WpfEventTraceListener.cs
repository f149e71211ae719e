/*
 * Turns trace output into events raised on a WPF Dispatcher thread, carrying the text in
 * WpfEventTraceListenerEventArgs. Write and WriteLine queue the message asynchronously through
 * BeginInvoke, so the tracing caller does not wait. FireEvent then runs on the dispatcher's
 * thread, where handlers can touch that thread's UI. Dispatcher must be set before messages
 * arrive; until then they are discarded.
 */
using System;
using System.Diagnostics;
using System.Windows.Threading;
using ValreNex.OptionNavigator.CoreResources;

namespace ValreNex.OptionNavigator.Client.OEControl
{
  internal class WpfEventTraceListenerEventArgs : EventArgs
  {
    public WpfEventTraceListenerEventArgs( string msg )
    {
      this.Message = msg;

    }

    public string Message { get; set; }
  }

  /// <summary>
  /// This object is a simple TraceListener that sends messages to an object
  /// that can handle them on a Dispatcher.
  /// 
  /// </summary>
  internal class WpfEventTraceListener : TraceListener, ICustomListener
  {
    public event TraceEventHandler WpfTraceEvent;

    public Dispatcher Dispatcher { get; set; }

    private delegate void MarshallHandler( string msg );
    
    public override void Write( string msg )
    {
      if (Dispatcher != null)
        Dispatcher.BeginInvoke(new MarshallHandler(FireEvent), new object[] { msg });
    }

    /// <summary>
    /// Appends "\r\n" itself, so handlers receive a line terminator with the text.
    /// </summary>
    public override void WriteLine( string msg )
    {
      if (Dispatcher != null)
        Dispatcher.BeginInvoke(new MarshallHandler(FireEvent), new object[]{msg + "\r\n"} );
    }

    private void FireEvent( string msg )
    {
      if (WpfTraceEvent != null)
         WpfTraceEvent( this, new WpfEventTraceListenerEventArgs( msg ));
    }

    public delegate void TraceEventHandler( object sender, WpfEventTraceListenerEventArgs args );

  }
}
