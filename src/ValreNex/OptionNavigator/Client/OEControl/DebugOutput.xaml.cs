/*
 * A WPF debug panel that shows log output live, hosts named command buttons and lets the user pick
 * a server. The constructor registers a trace listener with Log, whose events append text to the
 * output box. Setting Config rebuilds the servers tab from the configuration's server strings and
 * asks OnNeedServer for the current server. Applying a selection reports it through ServerChanged,
 * and the Shutdown button queues the Shutdown event on the dispatcher.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

using ValreNex.OptionNavigator.CoreResources;

namespace ValreNex.OptionNavigator.Client.OEControl
{
	/// <summary>
	/// Interaction logic for DebugOutput.xaml
	/// </summary>
	public partial class DebugOutput : UserControl, IDebugOutput
	{
		public DebugOutput()
		{
			InitializeComponent();

			// The handler is hooked and the dispatcher assigned before the listener joins Log, so
			// the listener is ready for the first trace it receives.
			m_listener.WpfTraceEvent += new WpfEventTraceListener.TraceEventHandler( m_listener_WpfTraceEvent );
			m_listener.Dispatcher = this.Dispatcher;
            Log.AddListener( m_listener );

			// The checkbox starts out showing whether logging is already verbose.
			d_chkVerboseLogging.IsChecked = ( Log.GetLevel() == TraceLevel.Verbose );
		}

		public Configuration Config
		{
			get { return m_config; }
			set 
			{ 
				m_config = value;
				InitializeServersTab();
			}
		}

		public event Action Shutdown;
		public Func<string> OnNeedServer { get; set; }
		public Action<string> ServerChanged { get; set; }

		/// <summary>
		/// Names must be unique. The button's Tag holds the name so Button_Click can find the
		/// callback, which receives the name as its argument.
		/// </summary>
		public void AddCommand( string name, DebugCallback callback )
		{
			if ( m_callbacks.ContainsKey( name ) )
				throw new ArgumentException( "Invalid command.  A command with the same name was already added." );

			Button button = new Button();
			button.Content = name;
			button.Tag = name;
			button.Click += new RoutedEventHandler( Button_Click );

			m_callbacks.Add( name, callback );
			d_stkButtons.Children.Add( button );
		}

		public void ClearOutput()
		{
			// This clears d_txtOut, while the Clear button and the trace handler use d_txtOutput.
			d_txtOut.Clear();
		}

		public void WriteLine( string msg )
		{
			d_txtOut.AppendText( msg + "\r\n" );
			d_txtOut.ScrollToEnd();
		}

		/// <summary>
		/// Rebuilds one unchecked radio button per server string and resets the bold marker. The
		/// current-server text changes only when OnNeedServer is set.
		/// </summary>
		private void InitializeServersTab()
		{
			d_txbCurrentServer.FontWeight = FontWeights.Normal;
			d_lstServers.Items.Clear();
			if ( m_config != null )
			{
				foreach ( string server in m_config.ServerStrings )
					d_lstServers.Items.Add( new RadioButton() { Content = server } );
			}
			if ( OnNeedServer != null )
				d_txbCurrentServer.Text = OnNeedServer();
		}

		private void Button_Click( object sender, RoutedEventArgs e )
		{
			try
			{
				string strTag = ( ( Button )sender ).Tag as string;
				m_callbacks[ strTag ]( strTag );
			}
			catch ( Exception ex )
			{
                Log.Error( ex );
			}
		}

		private void d_cmdApply_Click( object sender, RoutedEventArgs e )
		{
			try
			{
				//iterate through radio buttons on server tab and apply based upon which server is selected
				if ( ServerChanged != null )
				{
					// Every checked radio button is reported, in list order. Nothing happens at
					// all when ServerChanged is unset.
					foreach ( RadioButton button in d_lstServers.Items )
					{
						if ( button.IsChecked == true )
						{
							ServerChanged( button.Content as string );
						}
					}

					//Update the form to show that server
					this.InitializeServersTab();
					// InitializeServersTab resets the weight to normal, so the bold has to be set
					// after that call.
					d_txbCurrentServer.FontWeight = FontWeights.Bold;
				}
			}
			catch ( Exception ex )
			{
				Log.Error( ex );
			}
		}

		private void d_cmdCancel_Click( object sender, RoutedEventArgs e )
		{
			try
			{
				InitializeServersTab();
			}
			catch ( Exception ex )
			{
				Log.Error( ex );
			}
		}

		private void d_cmdClear_Click( object sender, RoutedEventArgs e )
		{
			try
			{
				d_txtOutput.Clear();
			}
			catch ( Exception ex )
			{
				Log.Error( ex );
			}
		}

		private void d_cmdShutdown_Click( object sender, RoutedEventArgs e )
		{
			try
			{
				if ( Shutdown != null )
					this.Dispatcher.BeginInvoke( Shutdown );
			}
			catch ( Exception ex )
			{
				Log.Error( ex );
			}
		}

		private void d_lstServers_SelectionChanged( object sender, SelectionChangedEventArgs e )
		{
		}

		private void d_tabsMain_SelectionChanged( object sender, SelectionChangedEventArgs e )
		{
			try
			{
				if ( d_tabsMain.SelectedIndex == 2 )
				{
					// Rebuilding on every visit to this tab picks up a changed Config or current
					// server.
					InitializeServersTab();
				}
			}
			catch ( Exception ex )
			{
				Log.Error( ex );
			}
		}

		void m_listener_WpfTraceEvent( object sender, WpfEventTraceListenerEventArgs args )
		{
			try
			{
				d_txtOutput.AppendText( args.Message );
				d_txtOutput.ScrollToEnd();
				d_scrView.ScrollToBottom();
			}
			catch ( Exception ) { }
		}

		private void d_chkVerboseLogging_Click( object sender, RoutedEventArgs e )
		{
			// Unchecking always sets Info, not the level that was active before.
			if ( d_chkVerboseLogging.IsChecked == true )
				Log.SetLevel( TraceLevel.Verbose );
			else
				Log.SetLevel( TraceLevel.Info );
		}

		#region Data Members
		private Configuration m_config;
		private Dictionary<string, DebugCallback> m_callbacks = new Dictionary<string, DebugCallback>();				//used for Verbose tab
		WpfEventTraceListener m_listener = new WpfEventTraceListener();
		#endregion
	}
}
