/*
 * Shows one fill as text in a user control that can act as a marquee item. The constructor keeps
 * the given view model and fills the labels from it, and UpdateView can be called again later to
 * refresh them from that same view model.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using ValreNex.OptionNavigator.Models.MarketInterfaces;
using ValreNex.OptionNavigator.ViewModels.MarketViewModels;
using ValreNex.OptionNavigator.Views.GenericControls;

namespace ValreNex.OptionNavigator.Views.MarketControls {
	public partial class FillView : UserControl, IMarqueeItem {
		private FillViewModel   _fillVM;

		public FillView(FillViewModel fillVM) {
			InitializeComponent();

			// The view model must be stored before UpdateView runs, because every label reads it
			// through Fill.
			_fillVM = fillVM;
			UpdateView();
		}

		#region IMarqueeItem Members
		public BeginDragHandler BeginDrag { get; set; }
		public List<UIElement> Columns { get { return null; } }
		public Direction Direction { get { return Fill.Direction; } }
		public FillViewModel Fill { get { return _fillVM; } }
		public IMarqueeDropZone ParentDropZone { get; set; }
		#endregion

		public void UpdateView() {
			d_txtDir.Text = Fill.Direction.ToString();
			d_txtQty.Text = Fill.Quantity.ToString();
			d_txtSymbol.Text = Fill.Symbol;

			// entry
			d_txtEntryTime.Text = Fill.EntryTime.ToShortDateString() + " " + Fill.EntryTime.ToShortTimeString();
			d_txtTotalCost.Text = Fill.TotalCost.ToString("C");
			d_txtEntryPrice.Text = Fill.EntryPrice.ToString("C");

			ColorOrderViewByStatus();
		}

		private void ColorOrderViewByStatus() {
		}

	}
}
