/*
 * An introduction panel whose OK button closes it, firing ContentClosed with a "True" or "False"
 * string that reports the do-not-show-again checkbox.
 */
using System.Windows;
using System.Windows.Controls;

using ValreNex.OptionNavigator.Views.GenericControls;
using ValreNex.OptionNavigator.CoreResources;
using EventHelpers = ValreNex.OptionNavigator.CoreResources.EventHelpers;

namespace ValreNex.OptionNavigator.Client.OEControl
{
	/// <summary>
	/// Interaction logic for IntroductionControl.xaml
	/// </summary>
	public partial class IntroductionControl : UserControl, IWindowContent
	{
		public IntroductionControl()
		{
			InitializeComponent();
		}

		#region IWindowContent Members

		public event EventHelpers.SingleEventArgHandler<object> ContentClosed;

		public void CloseContent()
		{
			// The value is inverted: it means "show again", so a checked box sends "False" and an
			// unchecked or indeterminate box sends "True".
			string strDoNotShow = "True";
			if ( d_chkDoNotShowAgain.IsChecked == true )
				strDoNotShow = "False";

			EventHelpers.FireEvent.FireSingleEventArg( ContentClosed, this, ( object ) strDoNotShow );
		}

		#endregion

		#region Event Handlers
		private void d_cmdOK_Click( object sender, RoutedEventArgs e )
		{
			// Unlike HelpControl, this handler has no try/catch, so exceptions from close handlers
			// propagate to the caller.
			CloseContent();
		}
		#endregion
	}
}
