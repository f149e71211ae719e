/*
 * A help panel that shows the version of the executing assembly. It closes through IWindowContent,
 * firing ContentClosed with the control itself as the argument when OK is clicked.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Reflection;

using ValreNex.OptionNavigator.Views.GenericControls;
using ValreNex.OptionNavigator.CoreResources;
using EventHelpers = ValreNex.OptionNavigator.CoreResources.EventHelpers;

namespace ValreNex.OptionNavigator.Client.OEControl
{
	/// <summary>
	/// Interaction logic for HelpControl.xaml
	/// </summary>
	public partial class HelpControl : UserControl, IWindowContent
	{
		public HelpControl()
		{
			InitializeComponent();

			// GetExecutingAssembly returns the assembly that contains this control, so the version
			// shown is that assembly's.
			d_lblVersion.Content = "Version: " + Assembly.GetExecutingAssembly().GetName().Version.ToString();
		}

		#region IWindowContent Members
		
		public event EventHelpers.SingleEventArgHandler<object> ContentClosed;

		public void CloseContent()
		{
			EventHelpers.FireEvent.FireSingleEventArg<object>( ContentClosed, this, this );
		}

		#endregion

		#region Event Handlers
		private void d_cmdOK_Click( object sender, RoutedEventArgs e )
		{
			try
			{
				CloseContent();
			}
			catch ( Exception ex )
			{
				// Exceptions from the close handlers are logged rather than rethrown.
				Log.Error( ex );
			}
		}
		#endregion
	}
}
