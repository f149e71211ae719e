/*
 * Code-behind for a fill list view. Setting the view model also makes it the data context. On
 * load, the rows are sorted by entry time. Each click on a column header re-sorts the rows by that
 * column and moves a SortAdorner to the clicked header.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using ValreNex.OptionNavigator.Views.Portfolio.ViewModels;
using ValreNex.OptionNavigator.Views.Outlook.Views;

namespace ValreNex.OptionNavigator.Views.Portfolio.Views
{
	/// <summary>
	/// Interaction logic for FillHistory35View.xaml
	/// </summary>
	public partial class FillHistory35View
	{
		FillHistory35ViewModel _FillHistoryViewModel;
		/// <summary>
		/// Both of these fields stay null until the first header click, and then they always refer
		/// to the header that is currently sorted and its adorner.
		/// </summary>
		SortAdorner _CurAdorner;
		GridViewColumnHeader _CurSortCol;

		public FillHistory35View()
		{
			InitializeComponent();
			d_ListView.Background = (System.Windows.Media.Brush)FindResource("Background_BrushMonthly");
		}

		public FillHistory35ViewModel FillHistoryViewModel
		{
			get { return _FillHistoryViewModel; }
			set
			{
				_FillHistoryViewModel = value;
				DataContext = FillHistoryViewModel;
			}
		}

		private void d_lvFillHistory_Loaded(object sender, RoutedEventArgs e)
		{
			// This adds an ascending EntryTime key each time Loaded fires. It stays in force until
			// a header click clears it.
			d_ListView.Items.SortDescriptions.Add(new SortDescription("EntryTime", ListSortDirection.Ascending));
		}


		private void Sort_Click(object sender, RoutedEventArgs e)
		{
			GridViewColumnHeader gvc = sender as GridViewColumnHeader;
			// The header's Tag holds the property name that becomes the sort key.
			string str = gvc.Tag as string;

			if (_CurSortCol != null)
			{
				// Removing the old adorner keeps only one header marked.
				AdornerLayer.GetAdornerLayer(_CurSortCol).Remove(_CurAdorner);
			}
			// The initial entry-time sort goes too, so the clicked column is the only key.
			d_ListView.Items.SortDescriptions.Clear();
			
			ListSortDirection lsd = ListSortDirection.Ascending;
			// Clicking the same header toggles the direction. For example, three clicks on one
			// header give ascending, then descending, then ascending again, because on the third
			// click the stored direction is Descending.
			if ((_CurSortCol == gvc) && (_CurAdorner.Direction == lsd))
			{
				lsd = ListSortDirection.Descending;
			}

			_CurSortCol = gvc;
			_CurAdorner = new SortAdorner(_CurSortCol, lsd);
			AdornerLayer.GetAdornerLayer(_CurSortCol).Add(_CurAdorner);
			d_ListView.Items.SortDescriptions.Add(new SortDescription(str, lsd));
		}

	}
}
