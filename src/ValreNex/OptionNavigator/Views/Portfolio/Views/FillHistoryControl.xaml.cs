/*
 * Code-behind that builds the fill history control from its XAML. It exposes an internal UpdateUI
 * entry point that takes a list of fills.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using ValreNex.OptionNavigator.Models.MarketClasses.Options;

namespace ValreNex.OptionNavigator.Views.Portfolio.Views
{
	/// <summary>
	/// Interaction logic for FillHistoryControl.xaml
	/// </summary>
	public partial class FillHistoryControl
	{
		public FillHistoryControl()
		{
			InitializeComponent();
		}

        internal void UpdateUI(List<FillNew> displayedFillsList)
		{
		}
	}
}
