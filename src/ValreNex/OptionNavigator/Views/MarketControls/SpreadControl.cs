using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows;
using System.Windows.Media;
using ValreNex.OptionNavigator.Views.GenericControls;
using ValreNex.OptionNavigator.Models.MarketClasses;
using System.Windows.Media.Imaging;
using System.Windows.Media.Animation;
using ValreNex.OptionNavigator.CoreResources;
using ValreNex.OptionNavigator.CoreResources.EventHelpers;
using System.Windows.Shapes;
using ValreNex.OptionNavigator.Models.MarketInterfaces;
using ValreNex.OptionNavigator.Models;
using ValreNex.OptionNavigator.Views.WPFControls;
using ValreNex.OptionNavigator.Controllers.ClientControllers;
using ValreNex.OptionNavigator.Controllers.DataProvider;

namespace ValreNex.OptionNavigator.Views.MarketControls
{
	/// <summary>
	/// SpreadControl.xaml
	/// </summary>
	public partial class SpreadControl : UserControl, IMarqueeItem, IMarqueeDropZone
	{
		#region Data Members

		private bool m_bAnalyzeMode;
		private bool m_bCollapsed;
		private BitmapImage m_bmpDollar;
		private double m_dMarqueeHeightCache;
		private DateTime m_dtCurrent = DateTime.MinValue;
		private Rectangle m_rectHover = new Rectangle();

		private Spread m_spread = new Spread();

		private List<Leg> m_pendingDeletions = new List<Leg>();

		#endregion

		#region Constructors

		/// <summary>
		/// Generic constructor
		/// </summary>
		public SpreadControl()
		{
			this.InitializeComponent();

			d_mmContent.BeginDrag = new BeginDragHandler(MarqueeMgr_BeginDrag);

			d_mmContent.ShowVerticalScroll = false;
		}

		/// <summary>
		/// Constructor that intializes a spread and adds it to the Marquee
		/// </summary>
		/// <param name="spread"></param>
		public SpreadControl(Spread spread)
			: this()
		{
			Spread = spread;
			ColorSpreadControlByStatus();
		}


		#endregion

		#region Events

		public event SingleEventArgHandler<Spread> AddOrder;
		public event SingleEventArgHandler<Spread> AmendOrder;
		public event EventHandler AnalyzeCombinedClicked;
		public event EventHandler AnalyzerOverlayClicked;
		public event SingleEventArgHandler<Spread> FlattenSpread;
		public event SingleEventArgHandler<SpreadControl> GraphClicked;
		/// <summary>
		/// Allows the consumer to override the flatten button on this control.
		/// </summary>
		public event RoutedEventHandler HistoryCancelOverride;

		public event SingleEventArgHandler<Leg> OrderDeleted;

		public event SingleEventArgHandler<Spread> OrderSubmitted;

		public event SingleEventArgHandler<List<Leg>> OrdersSubmitted;

		public event SingleEventArgHandler<Leg> LegParked;

		public event SingleEventArgHandler<List<Leg>> RemovePendingDeletions;

		public event SingleEventArgHandler<Spread> SpreadChanged;

		public event SingleEventArgHandler<Spread> SpreadCancelled;

		#endregion

		#region Enums/Structs

		#endregion

		#region Methods

		/// <summary>
		/// Adds the "edit" button on the top right corner of the control.
		/// </summary>
		/// <param name="button"></param>
		public int AddActionButton(Button button)
		{
			// Buttons get a fixed size and margin so they line up in the action strip. The return
			// value is the button's index in that strip.
			button.Width = 36;
			button.Height = 21;
			button.Margin = new Thickness(5);
			return d_stkActions.Children.Add(button);
		}

		/// <summary>
		/// Allows the collapsing of a spread control
		/// </summary>
		public void Collapse()
		{
			if (m_bCollapsed)
				return;

			// Cache the current height before setting Height to 0, so the content takes no space.
			m_dMarqueeHeightCache = d_mmContent.ActualHeight;
			d_cmdCollapse.IsEnabled = true;
			m_bCollapsed = true;
			d_mmContent.Height = 0;
		}

		/// <summary>
		/// Allows the expanding of a spread control
		/// </summary>
		public void Expand()
		{
			if (!m_bCollapsed)
				return;

			d_cmdCollapse.IsEnabled = true;
			m_bCollapsed = false;
			// NaN returns the marquee to automatic sizing instead of restoring a fixed height.
			d_mmContent.Height = Double.NaN;
		}

		/// <summary>
		/// Allows a leg to be dropped and put in the marquee on the spread control
		/// </summary>
		/// <param name="item"></param>
		/// <returns></returns>
		public bool DropItem(IMarqueeItem item)
		{
			bool dropped = false;
			LegControl leg = item as LegControl;
			if (leg != null)
			{
				// A leg belongs to this spread when its option's underlying symbol, or for a
				// non-option its own symbol, matches the spread symbol. Items that are not
				// LegControl are always rejected.
				if (leg.Leg.Security is ValreNex.OptionNavigator.Models.MarketClasses.Option)
				{
					if (this.Spread.Symbol == ((ValreNex.OptionNavigator.Models.MarketClasses.Option)leg.Leg.Security).Underlying.Symbol)
						dropped = true;
				}
				else if (this.Spread.Symbol == leg.Leg.Security.Symbol)
					dropped = true;
			}
			if (dropped) // if this leg is NOT part of the same spread, don't add it...
            {
                // Set the drop zone before adding so the marquee item already points back to this
                // control.
                item.ParentDropZone = this;

                // Add at index 0 will put it at the end of the list due to weird ordering of the spreads
                d_mmContent.AddItem(item,0);

				LegControl addedLeg = item as LegControl;
				if (addedLeg != null)
				{
					// The spread's leg list is kept in step with the marquee, and SpreadChanged
					// tells subscribers the legs changed.
					Spread.LegsDeprecated.Add(addedLeg.Leg);

					if (SpreadChanged != null)
						SpreadChanged(this, new SingleEventArg<Spread>(this.Spread));
				}

                this.UpdateView();
                this.UpdateGraph();
            }
            return dropped;
        }

		/// <summary>
		/// Shows the delta of the spread once the greeks have been calculated
		/// </summary>
		public void GreeksCalculated()
		{
			// double.MaxValue marks a delta that has not been calculated yet. The "#.00" format
			// drops a leading zero, so 0.5 shows as ".50".
			if (Spread.DeltaTotal < double.MaxValue)
				lblSpreadDelta.Content = "Delta: " + Spread.DeltaTotal.ToString("#.00");
			else
				lblSpreadDelta.Content = "Calculating Delta...";
		}

		/// <summary>
		/// Allows the hovering for dropping to be shown when a leg is dragged over it
		/// </summary>
		/// <param name="item"></param>
		public void HoverEnter(IMarqueeItem item)
		{
			// Uses the same matching rule as DropItem, so green means a drop would be accepted and
			// red means it would be refused. Items that are not LegControl leave the indicator as
			// it was.
			LegControl leg = item as LegControl;
			if (leg != null)
			{
				if (leg.Leg.Security is ValreNex.OptionNavigator.Models.MarketClasses.Option)
				{
					if (this.Spread.Symbol == ((ValreNex.OptionNavigator.Models.MarketClasses.Option)leg.Leg.Security).Underlying.Symbol)
					{
						d_rectDropHover.Fill = Brushes.Green;
						d_rectDropHover.Visibility = Visibility.Visible;
					}
					else
					{
						d_rectDropHover.Fill = Brushes.Red;
						d_rectDropHover.Visibility = Visibility.Visible;
					}
				}
				else
				{
					if (this.Spread.Symbol == leg.Leg.Security.Symbol)
					{
						d_rectDropHover.Fill = Brushes.Green;
						d_rectDropHover.Visibility = Visibility.Visible;
					}
					else
					{
						d_rectDropHover.Fill = Brushes.Red;
						d_rectDropHover.Visibility = Visibility.Visible;
					}
				}
			}
		}

		/// <summary>
		/// Hides the drop hover indicator on the spread control
		/// </summary>
		public void HoverLeave()
		{
			d_rectDropHover.Visibility = Visibility.Hidden;
		}

		/// <summary>
		/// Makes the edit button on the spread control visible on the top right of the control
		/// </summary>
		public void MakeEditVisible()
		{
			d_cmdExit.Visibility = Visibility.Visible;
		}

		/// <summary>
		/// Allows the collapsing of a spread control without animation
		/// </summary>
		public void QuickCollapse()
		{
			if (m_bCollapsed)
				return;

			m_dMarqueeHeightCache = d_mmContent.ActualHeight;
			d_mmContent.Height = 0;
			// Unlike Collapse, this also sets the button's own state, because no click on the
			// button triggered it.
			d_cmdCollapse.IsCollapsed = true;
			m_bCollapsed = true;
		}

		/// <summary>
		/// Allows a leg to be removed from the spread control
		/// </summary>
		/// <param name="item"></param>
		public void RemoveItem(IMarqueeItem item)
		{
			d_mmContent.RemoveItem(item);
			if ( item is LegControl )
			{
                this.Spread.LegsDeprecated.Remove((item as LegControl).Leg);
				if (SpreadChanged != null)
					SpreadChanged(this, new SingleEventArg<Spread>(this.Spread));
			}

			this.UpdateView();
            this.UpdateGraph();
        }

		/// <summary>
		/// Cleanup control of list of pending pending deletions
		/// <param name="processedLegs">List of legs to remove from pending deletions</param>
		/// </summary>
		public void RemoveProcessedPendingDeletions(List<Leg> processedLegs)
		{
			// List.Remove drops only the first matching leg, and legs that are not pending are
			// ignored.
			for (int idx = processedLegs.Count - 1; idx >= 0; idx--)
			{
				m_pendingDeletions.Remove(processedLegs[idx]);
			}
		}

		/// <summary>
		/// Updates the row of securities corresponding to this spread for the spread controls
		/// </summary>
		/// <param name="spread"></param>
		public void UpdateSpread(Spread spread)
		{
			this.Spread = spread;
		}

		/// <summary>
		/// Refreshes the legs, buttons, status and values shown on the spread control
		/// </summary>
		public void UpdateView()
		{
			m_spread.UpdatePrice();
			d_lblSymbol.Content = m_spread.Symbol;

			// While the name box is enabled the user is editing, so their text is not overwritten.
			if(!d_txtName.IsEnabled)
				d_txtName.Text = m_spread.Name;

			bool isOpen = false;
			// Buttons are reset once, so after the loop each shows if any leg's status offers it.
			// The two checks after the loop then add Delete and Flatten back.
			this.CollapseAllButtons();
			// Every child of the marquee is cast to LegControl, so any other item type would throw
			// here.
			foreach (LegControl ctrl in d_mmContent.Children)
			{
				ctrl.UpdateView();

				if (ctrl.Leg.Fills.Count > 0)
					d_cmdDelete.Visibility = Visibility.Collapsed;

                // show only some of the buttons, in various combinations,
                // based upon the particular status of each leg.
                switch (ctrl.Leg.OrderStatusDeprecated)
                {
                    case OrderStatus.Parked:
						d_cmdSubmit.Visibility = Visibility.Visible;
						d_cmdDelete.Visibility = Visibility.Visible;
                        break;
                    case OrderStatus.Open:
						// Flatten is offered only if someone handles FlattenSpread, because
						// flatten_Click raises it directly.
						if (!ctrl.Leg.GetOpenStatus(CurrentDate) && FlattenSpread != null)
							d_cmdFlatten.Visibility = Visibility.Visible;
                        isOpen = true;
                        break;
                    case OrderStatus.Working:
                        break;
                    case OrderStatus.Closed:
                        break;
                    case OrderStatus.Expired:
                        break;
                    case OrderStatus.Unknown:
                        break;
                }
			}

            // With no Open leg the spread can still be deleted, whatever the last leg's status
            // was.
            if (!isOpen)
				d_cmdDelete.Visibility = Visibility.Visible;
			if (FlattenSpread != null)
				d_cmdFlatten.Visibility = Visibility.Visible;

            this.ColorSpreadControlByStatus();

            if (OptionDataAggregator.Instance.OptionApplication.StreamingOn)
            {
                lblValue.Content = "Last: " + Math.Abs(CurrentValue).ToString("C");
            }
            else
            {
                lblValue.Content = "Not Connected";
            }

            // Zero, negative and tiny values all show N/A rather than a currency amount.
            if (OpenEquity > (decimal)0.0001)
                lblEquity.Content = "Equity: " + OpenEquity.ToString("C");
            else
                lblEquity.Content = "Equity: N/A";
        }

		/// <summary>
		/// Returns the current value of the spread
		/// </summary>
        public decimal CurrentValue
        {
            get { return Spread.CurrentValue; }
        }

		/// <summary>
		/// Returns the equity of the spread when it was open
		/// </summary>
        public decimal OpenEquity
        {
            get { return Spread.OpenEquity; }
        }

		#endregion

		#region Properties

		/// <summary>
		/// Determines whether analyze feature will be shown by the spread control
		/// </summary>
		public bool AnalyzeMode
		{
			get { return m_bAnalyzeMode; }
			set
			{
				m_bAnalyzeMode = value;
				if (m_bAnalyzeMode)
				{
					d_chkAnalyze.Visibility = Visibility.Visible;
					d_chkOverlay.Visibility = Visibility.Visible;
				}
				else
				{
					d_chkAnalyze.Visibility = Visibility.Collapsed;
					d_chkOverlay.Visibility = Visibility.Collapsed;
				}
			}
		}

		/// <summary>
		/// Holds the value of whether or not the spread is set to combine the graph in the analyzer control
		/// </summary>
		public bool AnalyzeCombined
		{
			get { return d_chkAnalyze.IsChecked.Value; }
			set
			{
				// Detach subscribers while setting IsChecked. WPF raises Checked or Unchecked
				// synchronously, so the handler sees no subscribers, and a programmatic set does
				// not report a user click. The AnalyzeOverlay setter below has no such guard, so
				// setting it does raise AnalyzerOverlayClicked.
				EventHandler evtTemp = AnalyzeCombinedClicked;
				AnalyzeCombinedClicked = null;
				d_chkAnalyze.IsChecked = value;
				AnalyzeCombinedClicked = evtTemp;
			}
		}

		/// <summary>
		/// Holds the value of whether or not the spread is set to overlay its graph on top of the analyzer control
		/// </summary>
		public bool AnalyzeOverlay
		{
			get { return d_chkOverlay.IsChecked.Value; }
			// Setting this raises AnalyzerOverlayClicked through the checkbox handlers whenever
			// the value changes.
			set { d_chkOverlay.IsChecked = value; }
		}

		public BeginDragHandler BeginDrag { get; set; }

		public List<UIElement> Columns
		{
			get { return null; }
		}

		public DateTime CurrentDate
		{
			get
			{
                // DateTime.MinValue marks "no date set", and then the current time is used.
                // Setting any other value pins the date and refreshes the view.
                if (m_dtCurrent == DateTime.MinValue)
                    return DateTime.Now;
                return m_dtCurrent;
			}
			set
			{
				m_dtCurrent = value;
				this.UpdateView();
			}
		}

		/// <summary>
		/// The name of the spread parent control
		/// </summary>
		public IMarqueeDropZone ParentDropZone { get; set; }

		/// <summary>
		/// Contains a spread, and displays the correct legs, prices, and piecharts for that spread
		/// </summary>
		public Spread Spread
		{
			get { return m_spread; }
			set
			{
				m_spread = value;

				// Clear all of the controls
				d_mmContent.ClearItems();

                // Sort before creating the leg controls so their on-screen order follows strike
                // order.
                m_spread.SortByStrikes();
				// Add the correct statuses back in
				foreach (Leg leg in m_spread.LegsDeprecated)
				{
                    // Open legs with no fills are not shown as leg controls; they stay in the
                    // spread's list only.
                    if (leg.FilledQuantity != 0 || leg.OrderStatusDeprecated != OrderStatus.Open)
                    {
						LegControl control = new LegControl();
						control.Leg = leg;
						control.ParentDropZone = this;
						// Every leg control created here is wired back to this control, so its
						// order, park and delete actions reach this control's subscribers.
						control.OrderPlaced += LegControl_OrderPlaced;
						control.ParkWorkingOrder += LegControl_ParkWorkingOrder;
						control.OrderDeleted += legControl_OrderDeleted;
						d_mmContent.AddItem(control, 0);
                    }
				}
				UpdateView();

                this.UpdateGraph();
			}
		}

		/// <summary>
		/// Contains the status of the spread order
		/// </summary>
        public OrderStatus Status
        {
            get { return this.Spread.OrderStatus; }
        }
		#endregion

		#region Methods (private)

		/// <summary>
		/// Refreshes the controls in the control bar of the spread controls
		/// </summary>
		private void CollapseAllButtons()
		{
			d_cmdFlatten.Visibility = Visibility.Collapsed;
			d_cmdSubmit.Visibility = Visibility.Collapsed;
			d_cmdParkOrder.Visibility = Visibility.Collapsed;
			d_cmdDelete.Visibility = Visibility.Collapsed;
		}

        private void ColorSpreadControlByStatus()
        {
            // Any status without a case here leaves the colours and labels unchanged. Unknown and
            // Expired change only the labels and keep the current colours.
            switch(this.Spread.OrderStatus)
            {
                default:
                    return;
                case OrderStatus.Unknown:
                    this.d_lblStatus.ToolTip = "The status of this order cannot be determined";
                    this.d_lblStatus.Content = "Unknown";
                    break;
                case OrderStatus.Parked:
                    beveledRect.FaceBrush = (Brush)FindResource("Background_BrushMonthly");
                    beveledRect.EdgeColor = (Color)FindResource("Blue4");

                    this.d_lblStatus.ToolTip = "This is a Parked Spread.  It has not been submitted.";
                    this.d_lblStatus.Content = "Parked Order";
                    break;
                case OrderStatus.Working:
                    beveledRect.FaceBrush = (Brush)FindResource("Background_BrushQuarterly");
                    beveledRect.EdgeColor = (Color)FindResource("Brown4");

                    this.d_lblStatus.ToolTip = "This order has been submitted and is waiting to be filled";
                    this.d_lblStatus.Content = "Working Order";
                    break;
                case OrderStatus.Expired:
                    this.d_lblStatus.ToolTip = "This order has expired";
                    this.d_lblStatus.Content = "Expired";
                    break;
				case OrderStatus.Open:
                    // An Open spread counts as closed once GetOpenStatus is false for CurrentDate.
                    // In that case the value and delta labels are hidden, and nothing in this
                    // control makes them visible again.
                    if (this.Spread.GetOpenStatus(this.CurrentDate))
                    {
                        this.d_lblStatus.Content = this.d_lblStatus.ToolTip = "Open Leg";

                        this.d_lblStatus.ToolTip = "An Open Leg";
                        this.d_lblStatus.ToolTip = "This is an open leg that represents an active contract";
                        beveledRect.FaceBrush = (Brush)FindResource("Background_BrushWeekly");
                        beveledRect.EdgeColor = (Color)FindResource("Red4");
                    }
                    else
                    {
                        beveledRect.FaceBrush = (Brush)FindResource("BrushesGreen");
                        beveledRect.EdgeColor = (Color)FindResource("Green5");

                        this.d_lblStatus.Content = "Closed Order";
                        this.d_lblStatus.ToolTip = "This order has expired and is now closed";
                        this.lblValue.Visibility = Visibility.Hidden;
                        this.lblSpreadDelta.Visibility = Visibility.Hidden;
                        this.lblValue.Visibility = Visibility.Hidden;
				}
                    break;
            }
        }

        /// <summary>
        /// Updates the spread control to draw the graph properly using polylines to be draw on the canvas
        /// </summary>
        private void UpdateGraph()
        {
            // Each value is a step change, not a height, so the curve is their running total. For
            // values 1, -2, 1 the totals are 1, -1, 0, which gives minY -1 and maxY 1, since maxY
            // starts at 1.
            SortedDictionary<decimal, int> graphDataPoints = m_spread.GenerateGraph();

            int minY = 0;
            int maxY = 1;

            // We need to know the max and min over the entire dataset
            int total = 0;
            foreach (int y in graphDataPoints.Values)
            {
                total += y;
                if (total > maxY)
                    maxY = total;
                if (total < minY)
                    minY = total;
            }

            // Keeps the range at least 1 so the y scale below never divides by zero.
            if (minY >= maxY)
            {
                maxY = 1;
                minY = 0;
            }
			int x = 1;
            // Spreads the points over roughly 60 of the canvas's 66 pixels. With 4 points the step
            // is 15 pixels.
            int xIncrement = 60 / graphDataPoints.Values.Count;
            // This is integer division, done before Math.Abs. A range of 2 gives 15 / 2 = 7, and a
            // range of 20 gives 0, which the clip below raises to 1.
            double yFactor = Math.Abs(15 / (maxY - minY));
            // Clip to 1 pixel
            if (yFactor < 1)
                yFactor = 1;
            // Lifts the baseline so the lowest running total sits at the bottom of the drawing
            // area. With minY -1 and yFactor 7, the offset is 7.
            int yOffset = (int)((-minY) * yFactor);

            Polyline line = new Polyline();
            line.StrokeThickness = 2;
            line.Stroke = Brushes.White;
            // Canvas y grows downward, so 20 is the baseline near the bottom of the 24-pixel
            // canvas. Points are stacked on yOffset to follow the running total.
            line.Points.Add(new Point(5, 20 - yOffset));
            Point p;
            foreach (int y in graphDataPoints.Values)
            {
                p = new Point(5 + x * xIncrement, 20 - (yOffset + y * yFactor));
                // Clamps peaks so the line stays inside the 24-pixel canvas, at least 4 pixels
                // from the top.
                if (p.Y < 4)
                    p.Y = 4;
                line.Points.Add(p);
                x++;
                yOffset = (int)(yOffset + y * yFactor);
            }

            this.d_cvsGraph.Children.Clear();
            // A two-leg multi-month spread with equal strikes gets the dedicated near/far chart
            // instead of the polyline. The canvas is cleared first so only one graph is ever
            // shown.
            if (m_spread.IsMultiMonth &&
                m_spread.LegCount == 2 &&
                m_spread.GetLegOption(0).StrikePrice == m_spread.GetLegOption(1).StrikePrice)
            {
                RiskGraphControl chart = new RiskGraphControl(SpreadType.Calendar);
                chart.Stroke = System.Windows.Media.Brushes.White;
                chart.Width = 66;
                chart.Height = 24;
                chart.StrokeWidth = 2;

                d_cvsGraph.Children.Add(chart);
            }
            else
                d_cvsGraph.Children.Add(line);

            // Make the rectangle that goes around ours, clip to that
            m_rectHover = new Rectangle();
			m_rectHover.StrokeThickness = 4;
			m_rectHover.Stroke = (Brush)this.Resources["BrushHighligh"];
            m_rectHover.Margin = new Thickness(-4, -4, 0, 0);
            m_rectHover.Width = (14 * 5) + 3;
            m_rectHover.Height = 31;
			m_rectHover.RadiusX = 0.5;
			m_rectHover.RadiusY = 0.5;
			m_rectHover.Visibility = Visibility.Hidden;
        }

		/// <summary>
		/// Event handler for when the collapse animation has completed
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void animation_CollapseCompleted(object sender, EventArgs e)
		{
			try
			{
				d_cmdCollapse.IsEnabled = true;
				m_bCollapsed = true;

				if(sender is DoubleAnimation)
					((DoubleAnimation)sender).Completed -= animation_CollapseCompleted;
			}
			catch (Exception ex)
			{
				Log.Error(ex);
			}
		}

		/// <summary>
		/// Event handler for when the expand animation has completed
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void animation_ExpandCompleted(object sender, EventArgs e)
		{
			try
			{
				d_cmdCollapse.IsEnabled = true;
				m_bCollapsed = false;
				d_mmContent.Height = Double.NaN;

				if(sender is DoubleAnimation)
					((DoubleAnimation)sender).Completed -= animation_ExpandCompleted;
			}
			catch (Exception ex)
			{
				Log.Error(ex);
			}
		}

		/// <summary>
		/// Event handler for when the spread control's analyzer check button has been check or marked
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void d_chkAnalyze_Checked(object sender, RoutedEventArgs e)
		{
			try
			{
				if (AnalyzeCombinedClicked != null)
					AnalyzeCombinedClicked(this, EventArgs.Empty);
			}
			catch (Exception ex)
			{
				Log.Error(ex);
			}
		}

		/// <summary>
		/// Event handler for when the spread control's analyzer check button has been unchecked and unmarked
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void d_chkAnalyze_Unchecked(object sender, RoutedEventArgs e)
		{
			try
			{
				if (AnalyzeCombinedClicked != null)
					AnalyzeCombinedClicked(this, EventArgs.Empty);
			}
			catch (Exception ex)
			{
				Log.Error(ex);
			}
		}

		/// <summary>
		/// Event handler for when the analyze overlay button was checked or mark on the spread control
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void d_chkOverlay_Checked(object sender, RoutedEventArgs e)
		{
			try
			{
				if (AnalyzerOverlayClicked != null)
					AnalyzerOverlayClicked(this, EventArgs.Empty);
			}
			catch (Exception ex)
			{
				Log.Error(ex);
			}
		}

		/// <summary>
		/// Event handler for when the analyzer overlay button was unchecked and unmarked on the spread control
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void d_chkOverlay_Unchecked(object sender, RoutedEventArgs e)
		{
			try
			{
				if (AnalyzerOverlayClicked != null)
					AnalyzerOverlayClicked(this, EventArgs.Empty);
			}
			catch (Exception ex)
			{
				Log.Error(ex);
			}
		}

		/// <summary>
		/// Event handler for when the cancel button is clicked, this will removed the spread from the spread control
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void d_cmdCancel_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				// Do nothing if you don't have subscribers
				if (SpreadCancelled == null || this.Spread == null)
					return;
				// Exceptions from subscribers are swallowed here without being logged.
				SpreadCancelled(this, new SingleEventArg<Spread>(this.Spread));
			}
			catch (Exception)
			{
				return;
			}
		}

		/// <summary>
		/// Event handler for when the cancel button for editing name is clicked
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void d_cmdCancelEditName_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				d_txtName.IsEnabled = false;
				d_txtName.Text = Spread.Name;
				d_cmdEditName.Content = "...";
				d_cmdCancelEditName.Visibility = Visibility.Collapsed;
			}
			catch (Exception ex)
			{
				Log.Error(ex);
			}
		}

		/// <summary>
		/// Event handler for when the flatten leg button is clicked
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void d_cmdFlatten_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				// A HistoryCancelOverride subscriber replaces the confirmation dialog entirely.
				if (HistoryCancelOverride != null)
					HistoryCancelOverride(this, e);
				else
				{
					StringBuilder builder = new StringBuilder();
					builder.Append("Currently your leg is:\r\n");
					foreach (Leg leg in m_spread.LegsDeprecated)
					{
						builder.Append(leg.Direction + " " + leg.FilledQuantity + " " + leg.Security.Symbol + "\r\n");
					}
					builder.Append("\r\nFlatten will place a market order to get out of this leg as quickly as possible.");
					builder.Append("\r\nCancel will not change your existing leg.");
					builder.Append("\r\n\r\n Please make your selection?");

					WinQuery query = new WinQuery(builder.ToString(), "Change Current Leg");
					// The actual flatten happens only through this dialog button, in
					// flatten_Click.
					query.AddButton("Flatten", false, false, new RoutedEventHandler(flatten_Click));
					query.AddButton("Cancel", true, true);
					query.ShowDialog((SingleEventArgHandler<Object>)null);
				}
			}
			catch (Exception ex)
			{
				Log.Error(ex);
			}
		}

		/// <summary>
		/// Event handler for when a spread control is parked
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void d_cmdParkOrder_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				// Without a LegParked subscriber no leg changes status.
				if (LegParked == null)
					return;

				bool spreadChanged = false;

				// Check tracker status first
				foreach (Leg leg in Spread.LegsDeprecated)
                    if (leg.OrderStatusDeprecated == OrderStatus.Working)
					{
                        leg.Order.Status = OrderStatus.Parked;
						this.UpdateView();
						LegParked(this, new SingleEventArg<Leg>(leg));
						spreadChanged = true;
					}

				if (SpreadChanged != null)
					if(spreadChanged)
						SpreadChanged(this, new SingleEventArg<Spread>(this.Spread));
			}
			catch (Exception ex)
			{
				Log.Error(ex);
			}
		}

		/// <summary>
		/// Event handler when collapse button is double clicked on any spread control
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void d_cmdCollapse_Collapsed(object sender, EventArgs e)
		{
			try
			{
				Collapse();
			}
			catch (Exception ex)
			{
				Log.Error(ex);
			}
		}

		/// <summary>
		/// Event handler when the collapse button is double clicked on an expanded spread control
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void d_cmdCollapse_Expanded(object sender, EventArgs e)
		{
			try
			{
				Expand();
			}
			catch (Exception ex)
			{
				Log.Error(ex);
			}
		}

		/// <summary>
		/// Event handler when the edit button is clicked for modifying the name
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void d_cmdEditName_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				// The button caption also stores the mode: "..." means viewing and "Save" means
				// editing.
				if ((string)d_cmdEditName.Content == "...")
				{
					d_txtName.IsEnabled = true;
					d_txtName.SelectionStart = 0;
					d_txtName.SelectionLength = d_txtName.Text.Length;
					d_txtName.Focus();
					d_cmdEditName.Content = "Save";
					d_cmdCancelEditName.Visibility = Visibility.Visible;
				}
				else
				{
					d_txtName.IsEnabled = false;
					d_cmdEditName.Content = "...";
					d_cmdCancelEditName.Visibility = Visibility.Collapsed;

					// The name is written to the spread only on Save; Cancel restores the text
					// from Spread.Name.
					Spread.Name = d_txtName.Text;
					if (SpreadChanged != null)
						SpreadChanged(this, new SingleEventArg<Spread>(this.Spread));
				}
			}
			catch (Exception ex)
			{
				Log.Error(ex);
			}
		}

		/// <summary>
		/// Event handler for when the order is clicked on the spread control
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void d_cmdPlaceOrder_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				// Nothing happens without a connected account or an OrderSubmitted subscriber, not
				// even the confirmation dialog.
				if (!PortfolioMgr.Instance.IsAccountConnected)
					return;

				if (OrderSubmitted == null)
					return;

				// Build query message
				StringBuilder builder = new StringBuilder();
				List<LegControl> listOrdered = new List<LegControl>();
				builder.Append("Place order for:\r\n\r\n");
				foreach (LegControl control in d_mmContent.Children)
				{
					if (control != null)
					{
						Leg leg = control.Leg;
						// Only Parked legs with a positive quantity are offered. Their status
						// becomes Working only after the user answers Yes.
						if (leg.OrderStatusDeprecated == OrderStatus.Parked &&
							leg.Order.Quantity > 0)
						{
							listOrdered.Add(control);
							builder.Append(leg.Description + "\r\n");
						}
					}
				}
				if (listOrdered.Count == 0)
				{
					WinQuery.Show("There are no parked legs to place an order.");
					return;
				}
				builder.Append("\r\n\r\nDo you wish to continue?");

				// Set up handler
				SingleEventArgHandler<Object> handler = delegate(Object source, SingleEventArg<Object> evt)
				{
					try
					{
						if ((string)evt.ArgumentT == "Yes")
						{
							List<Leg> processedLegs = new List<Leg>();
							foreach (LegControl control in listOrdered)
							{
								control.Leg.Order.Status = OrderStatus.Working;
								control.UpdateView();
								processedLegs.Add(control.Leg);
							}
							if (SpreadChanged != null)
								SpreadChanged(this, new SingleEventArg<Spread>(this.Spread));

							this.UpdateView();
							// SpreadChanged and the view refresh come before OrdersSubmitted, so
							// subscribers see the Working status already applied.
							if (OrdersSubmitted != null)
								OrdersSubmitted(this, new SingleEventArg<List<Leg>>(processedLegs));
						}
					}
					catch (Exception ex)
					{
						Log.Error(ex);
					}
				};

				// Show query message
				WinQuery.Show(builder.ToString(), "Place Order", handler, "Yes", "No", "Cancel");
			}
			catch (Exception ex)
			{
				Log.Error(ex);
			}
		}

		/// <summary>
		/// Event handler for when the mouse enters an analyze graph on a spread control
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void d_cvsGraph_MouseEnter(object sender, MouseEventArgs e)
		{
			try
			{
				d_brdrGraph.BorderBrush = Brushes.Orange;
			}
			catch (Exception ex)
			{
				Log.Error(ex);
			}
		}

		/// <summary>
		/// Event handler for when the mouse leaves an analyze graph on a spread control
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void d_cvsGraph_MouseLeave(object sender, MouseEventArgs e)
		{
			try
			{
				d_brdrGraph.BorderBrush = Brushes.Transparent;
			}
			catch (Exception ex)
			{
				Log.Error(ex);
			}
		}

		/// <summary>
		/// Event handler for when an analyze graph is clicked
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void d_cvsGraph_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			try
			{
				if (GraphClicked != null)
					GraphClicked(this, new SingleEventArg<SpreadControl>(this));
			}
			catch (Exception ex)
			{
				Log.Error(ex);
			}
		}

		/// <summary>
		/// Event handler for when the exist leg button is clicked, this will exit the existing leg accordingly, but not the search template
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void d_exit_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				bool isContainsFills = false;

				// Setup up message
				string areYouSure = "Do you want to ";
				foreach (Leg leg in Spread.LegsDeprecated)
				{
					if (leg.OrderStatusDeprecated == OrderStatus.Working)
					{
						areYouSure += "cancel all working orders and ";
						break;
					}
				}
				foreach (Leg leg in Spread.LegsDeprecated)
				{
					if (leg.OrderStatusDeprecated == OrderStatus.Parked)
					{
						areYouSure += "cancel all parked orders and ";
						break;
					}
				}

				// Setup handler
				SingleEventArgHandler<Object> handler = delegate(Object source, SingleEventArg<Object> evt)
				{
					try
					{
						if ((string)evt.ArgumentT == "Yes")
						{
							// Get all of the order tickets and append their TickerID's to the list
							// Also removes all of the parked/queued orders
							for (int idx = Spread.LegsDeprecated.Count - 1; idx >= 0; idx--)
							{
								if (Spread.LegsDeprecated[idx].OrderStatusDeprecated == OrderStatus.Parked ||
									Spread.LegsDeprecated[idx].OrderStatusDeprecated == OrderStatus.Working)
								{
									m_pendingDeletions.Add(Spread.LegsDeprecated[idx]);
									Spread.LegsDeprecated.RemoveAt(idx);
								}
								else if (Spread.LegsDeprecated[idx].OrderStatusDeprecated == OrderStatus.Open)
									isContainsFills = true;
							}

							// Pending deletions are reported right away only when no Open leg
							// remains. Otherwise they wait for the spread order control's place or
							// cancel action.
							if (!isContainsFills && RemovePendingDeletions != null)
								RemovePendingDeletions(this, new SingleEventArg<List<Leg>>(m_pendingDeletions));

							bool isOpenLegs = false;
							foreach (Leg leg in Spread.LegsDeprecated)
							{
								if (leg.OrderStatusDeprecated == OrderStatus.Open)
								{
									isOpenLegs = true;
									break;
								}
							}

							if (isOpenLegs)
							{
								d_spreadOrderControl.Spread = Spread;
								foreach (Leg leg2 in d_spreadOrderControl.Spread.LegsDeprecated)
								{
									// Reversing the direction turns each leg into its closing
									// order. Open legs get their filled size, at least 1, and all
									// other legs get quantity 0 so they are not traded.
									leg2.Direction = (leg2.Direction == Direction.Buy) ? Direction.Sell : Direction.Buy;
									if (leg2.OrderStatusDeprecated == OrderStatus.Open)
										leg2.Order.Quantity = Math.Max(Math.Abs(leg2.FilledQuantity), 1);
									else
										leg2.Order.Quantity = 0;
								}
								d_spreadOrderControl.OrderTypeVisibility = Visibility.Visible;
								d_spreadOrderControl.Visibility = Visibility.Visible;

								d_spreadOrderControl.GridRowBackground = (System.Windows.Media.Brush)Application.Current.Resources["BrushLightGreenLinearGradientVert"];
							}
						}
					}
					catch (Exception ex)
					{
						Log.Error(ex);
					}
				};
				
				// Ask user to confirm first
				WinQuery.Show(areYouSure + "place orders to exit your current leg in this spread?", "Exit This Spread", handler, "Yes", "No");
			}
			catch (Exception ex)
			{
				Log.Error(ex);
			}
		}

		/// <summary>
		/// Event handler for when the cancel clicked button is clicked on the spread order control
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void d_spreadOrderControl_CancelOrderClicked(object sender, EventArgs e)
		{
			d_spreadOrderControl.Visibility = Visibility.Collapsed;
			// Cancelling puts the held-back legs back at the end of the leg list, so the original
			// leg order is not kept.
			foreach (Leg leg in m_pendingDeletions)
			{
				Spread.LegsDeprecated.Add(leg);
			}
			m_pendingDeletions.Clear();
		}

		/// <summary>
		/// Event handler for when on the spread order control's load function
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void d_spreadOrderControl_Loaded(object sender, RoutedEventArgs e)
		{
			d_spreadOrderControl.Visibility = Visibility.Collapsed;
		}

		/// <summary>
		/// Event handler for when the order is placed on the spread order control
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void d_spreadOrderControl_PlaceOrderClicked(object sender, EventArgs e)
		{
			// Pending deletions are reported before the exit order is added. The list itself is
			// not cleared here; the owner trims it through RemoveProcessedPendingDeletions.
			if (RemovePendingDeletions != null)
				RemovePendingDeletions(this, new SingleEventArg<List<Leg>>(m_pendingDeletions));

			if (AddOrder != null)
				AddOrder(this, new SingleEventArg<Spread>(d_spreadOrderControl.Spread));

			d_spreadOrderControl.Visibility = Visibility.Collapsed;
		}

		/// <summary>
		/// Event handler for the edit button on the template's legs, this will cancel orders accordingly before determining a market order
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void edit_Click(object sender, RoutedEventArgs e)
		{
			bool isParkedOrder = false;
			bool isWorkingOrder = false;
			List<Leg> pendingDeletions = new List<Leg>();

			// Check statuses first
			foreach (Leg leg in Spread.LegsDeprecated)
			{
				if (leg.OrderStatusDeprecated == OrderStatus.Parked)
					isParkedOrder = true;
				if (leg.OrderStatusDeprecated == OrderStatus.Working)
					isWorkingOrder = true;
			}

			if (isParkedOrder)
			{
				// Cancel the parked orders
				SingleEventArgHandler<Object> handlerCancelParkedFunc = delegate(Object source, SingleEventArg<Object> evt)
				{
					try
					{
						if ((string)evt.ArgumentT == "Yes")
						{
							// Iterate backwards because legs are removed by index. Removed legs
							// are collected in the local pendingDeletions.
							for (int idx = Spread.LegsDeprecated.Count - 1; idx >= 0; idx--)
								if (Spread.LegsDeprecated[idx].OrderStatusDeprecated == OrderStatus.Parked)
								{
									pendingDeletions.Add(Spread.LegsDeprecated[idx]);
									Spread.LegsDeprecated.RemoveAt(idx);
								}
						}
					}
					catch (Exception ex)
					{
						Log.Error(ex);
					}
				};
				WinQuery.Show("Do you want to cancel all Parked Orders in this Spread?", "Cancel Parked Orders",
					handlerCancelParkedFunc, "Yes", "No", "Cancel");
			}
			if (isWorkingOrder)
			{
				// Cancel the working orders
				SingleEventArgHandler<Object> handlerCancelWorkingFunc = delegate(Object source, SingleEventArg<Object> evt)
				{
					try
					{
						if ((string)evt.ArgumentT == "Yes")
						{
							for (int idx = Spread.LegsDeprecated.Count - 1; idx >= 0; idx--)
								if (Spread.LegsDeprecated[idx].OrderStatusDeprecated == OrderStatus.Working)
								{
									pendingDeletions.Add(Spread.LegsDeprecated[idx]);
									Spread.LegsDeprecated.RemoveAt(idx);
								}
						}
					}
					catch (Exception ex)
					{
						Log.Error(ex);
					}
				};
				WinQuery.Show("Do you want to cancel all Working Orders in this Spread?", "Cancel Working Orders",
					handlerCancelWorkingFunc, "Yes", "No", "Cancel");
			}
			if (pendingDeletions.Count > 0)
				UpdateView();

			try
			{
				// After cancel parked and working orders, bring up the spread order control to modify any open positions
				bool isOpenOrder = false;
				foreach (Leg leg in Spread.LegsDeprecated)
				{
					if (leg.OrderStatusDeprecated == OrderStatus.Open)
					{
						isOpenOrder = true;
					}
				}

				if (isOpenOrder)
				{
					SingleEventArgHandler<Object> handlerCancelOpenFunc = delegate(Object source, SingleEventArg<Object> evt)
					{
						try
						{
							if ((string)evt.ArgumentT == "Yes")
							{
								ShowSpreadOrderControl();
							}
						}
						catch (Exception ex)
						{
							Log.Error(ex);
						}
					};
					WinQuery.Show("Do you want to modify any Open Positions in this Spread?", "Modify Open Positions",
						handlerCancelOpenFunc, "Yes", "No", "Cancel");
				}
				else if (RemovePendingDeletions != null)
					RemovePendingDeletions(this, new SingleEventArg<List<Leg>>(pendingDeletions));
			}
			catch (Exception ex)
			{
				Log.Error(ex);
			}
		}

		private void ShowSpreadOrderControl()
		{
			d_spreadOrderControl.Spread = Spread;
			foreach (Leg leg in d_spreadOrderControl.Spread.LegsDeprecated)
			{
				// Same closing-order setup as in the exit dialog: reverse each direction, use the
				// filled size (at least 1) for Open legs, and 0 for the rest.
				leg.Direction = (leg.Direction == Direction.Buy) ? Direction.Sell : Direction.Buy;
				if (leg.OrderStatusDeprecated == OrderStatus.Open)
					leg.Order.Quantity = Math.Max(Math.Abs(leg.FilledQuantity), 1);
				else
					leg.Order.Quantity = 0;
			}
			d_spreadOrderControl.OrderTypeVisibility = Visibility.Visible;
			d_spreadOrderControl.Visibility = Visibility.Visible;

			d_spreadOrderControl.GridRowBackground = (System.Windows.Media.Brush)Application.Current.Resources["BrushLightGreenLinearGradientVert"];
		}

		private void flatten_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				// This is reached only from the Flatten button in the dialog.
				FlattenSpread(this, new SingleEventArg<Spread>(m_spread));
			}
			catch (Exception ex)
			{
				Log.Error(ex);
			}
		}

		/// <summary>
		/// Event handler for when an order is modified or date is manipulated from the checkbox toggling of an expired leg of a spread
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void legControl_AmendOrder(object sender, SingleEventArg<Leg> e)
		{
			// Work on a copy so that removing legs for the outgoing message leaves this control's
			// own spread and leg list intact.
			Spread spread = new Spread(Spread);

			for (int idx = spread.LegsDeprecated.Count - 1; idx >= 0; idx--)
			{
				if (spread.LegsDeprecated[idx].Order.GenesisID == e.ArgumentT.Order.GenesisID)
				{
					Spread.LegsDeprecated[idx].CopyLegData(e.ArgumentT);
					
					// Remove the leg we want to change
					spread.LegsDeprecated.RemoveAt(idx);

					// Add back in the changed leg
					spread.LegsDeprecated.Add(e.ArgumentT);
				}
				else
				{
					spread.LegsDeprecated.RemoveAt(idx);
				}
			}
			if (AmendOrder != null)
				AmendOrder(this, new SingleEventArg<Spread>(spread));
		}

		/// <summary>
		/// Event handler for when a leg is canceled from the trash button on the leg control
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void legControl_OrderDeleted(object sender, SingleEventArg<Leg> e)
		{
			if (OrderDeleted != null)
				OrderDeleted(this, e);
		}

		/// <summary>
		/// Event handler for when a leg order is placed
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void LegControl_OrderPlaced(object sender, EventArgs e)
		{
			try
			{
				// Create a mini spread to feed to the GUI for now...
				LegControl controlOrder = sender as LegControl;

				// Copy the spread, then keep only the placed leg, so subscribers get a one-leg
				// spread that shares this spread's other data.
				Spread spreadSingle = new Spread(this.Spread);
				spreadSingle.LegsDeprecated.Clear();
                spreadSingle.LegsDeprecated.Add(controlOrder.Leg);

				if (OrderSubmitted != null)
					OrderSubmitted(this, new SingleEventArg<Spread>(spreadSingle));
			}
			catch (Exception ex)
			{
				Log.Error(ex);
			}
		}

		/// <summary>
		/// Event handler for when a leg is parked from the leg control
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void LegControl_ParkWorkingOrder(object sender, SingleEventArg<Leg> e)
		{
			try
			{
				if (LegParked != null)
					LegParked(this, e);
			}
			catch (Exception ex)
			{
				Log.Error(ex);
			}
		}

		/// <summary>
		/// Event handler for when an item in the marquee begins to be dragged
		/// </summary>
		/// <param name="item"></param>
		/// <param name="ptOffset"></param>
		private void MarqueeMgr_BeginDrag(IMarqueeItem item, Point ptOffset)
		{
			try
			{
				if (BeginDrag != null)
					BeginDrag(item, ptOffset);
			}
			catch (Exception ex)
			{
				Log.Error(ex);
			}
		}

		/// <summary>
		/// Event handler for when the spread control is clicked
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void UserControl_MouseDown(object sender, MouseButtonEventArgs e)
		{
		}

		#endregion
	}
}
