/*
 * Shows one security's quote as a row of labels: ask, bid, last, symbol, open, volume, low, high,
 * plus expiration and earnings text that depends on the security type. Assigning Security stores
 * it and calls UpdateView right away, which refreshes every label. Selected swaps the background
 * between a remembered brush and an animated gradient. TNConsensus writes a signed whole number
 * into a badge and colors it by threshold. Clicks on the control, the bid label and the ask label
 * each raise their own event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Controls.Primitives;

using ValreNex.OptionNavigator.Models.MarketClasses;
using ValreNex.OptionNavigator.Models.MarketInterfaces;
using Security = ValreNex.OptionNavigator.Models.MarketClasses.Security;
using Option = ValreNex.OptionNavigator.Models.MarketClasses.Option;
using Equity = ValreNex.OptionNavigator.Models.MarketClasses.Equity;

using ValreNex.OptionNavigator.CoreResources;
using ValreNex.OptionNavigator.Models.MathLib;
using ValreNex.OptionNavigator.Server.Common;
using ValreNex.OptionNavigator.Views.GenericControls;
using ValreNex.OptionNavigator.Views.WPFControls;
using ValreNex.OptionNavigator.ViewModels.MarketViewModels;
using EventHelpers = ValreNex.OptionNavigator.CoreResources.EventHelpers;

namespace ValreNex.OptionNavigator.Views.MarketControls
{
	/// <summary>
	/// Interaction logic for SecurityQuoteControl.xaml
	/// </summary>
	public partial class SecurityQuoteControl : QuoteUpdateControl, IMarqueeItem
	{
		/// <summary>
		/// Defaults to a new Equity, so the field is never null before Security is first assigned.
		/// </summary>
		Security m_security			= new Equity();
		bool m_bSelected			= false;
		/// <summary>
		/// A vertical gradient running from top to bottom, with three stops that all start
		/// transparent; Selected animates only the outer two.
		/// </summary>
		LinearGradientBrush m_brushSelected = new LinearGradientBrush();
		/// <summary>
		/// Fades a stop from transparent to light steel blue over 300 ms, and is shared by both
		/// outer stops.
		/// </summary>
		ColorAnimation m_animSelected = new ColorAnimation(Colors.Transparent, Colors.LightSteelBlue, new Duration(new TimeSpan(0, 0, 0, 0, 300)));
		/// <summary>
		/// The background to restore when the control is deselected; Selected overwrites it with
		/// whatever background is current at that moment.
		/// </summary>
		Brush m_brushBackground = Brushes.White;
		List<UIElement> m_listColumns;
		/// <summary>
		/// The last shown values, passed by ref to UpdateLabel along with each new quote.
		/// </summary>
		decimal m_dcAsk		= 0.0m;
		decimal m_dcBid		= 0.0m;
		decimal m_dcLast	= 0.0m;
		decimal m_dcConsensus = 0.0m;

		public List<UIElement> Columns
		{
			get
			{
				// Built once, from d_stkMain's children, on first access; later changes to that
				// panel are not reflected in the list.
				if (m_listColumns == null)
				{
					m_listColumns = new List<UIElement>();
					foreach (UIElement item in d_stkMain.Children)
					{
						m_listColumns.Add(item);
					}
				}
				return m_listColumns;
			}
		}

		public Security Security 
		{ 
			get { return m_security; } 
			// Every assignment redraws all the labels at once through UpdateView.
			set 
			{
				m_security = value;
				UpdateView();
			} 
		}

		#region Ctors

		public SecurityQuoteControl()
		{
			InitializeComponent();
			Background = Brushes.Transparent;
			m_brushSelected.StartPoint = new Point(0.0, 0.0);
			m_brushSelected.EndPoint = new Point(0.0, 1.0);
			m_brushSelected.GradientStops.Add(new GradientStop(Colors.Transparent, 0.0));
			m_brushSelected.GradientStops.Add(new GradientStop(Colors.Transparent, 0.5));
			m_brushSelected.GradientStops.Add(new GradientStop(Colors.Transparent, 1.0));
		}

		/// <summary>
		/// Chains to the parameterless constructor, so InitializeComponent has created the labels
		/// before the Security setter calls UpdateView.
		/// </summary>
		public SecurityQuoteControl(Security security) : this() { Security = security; }

		#endregion Ctors

		#region Interface Implementations

		#region IMarqueeItem Members

		public bool Selected
		{
			get	{ return m_bSelected; }
			set 
			{
				// Remembers the current background only when it isn't the selection brush, so
				// setting Selected to true twice doesn't store the gradient as the brush to
				// restore.
				if (Background != m_brushSelected) m_brushBackground = Background;
				m_bSelected = value;
				if (m_bSelected)
				{
					Background = m_brushSelected;
					// The middle stop stays transparent, so the top and bottom edges tint while
					// the center stays clear.
					m_brushSelected.GradientStops[0].BeginAnimation(GradientStop.ColorProperty, m_animSelected);
					m_brushSelected.GradientStops[2].BeginAnimation(GradientStop.ColorProperty, m_animSelected);
				}
				else
				  Background = m_brushBackground;
			}
		}

		public BeginDragHandler BeginDrag { get; set; }
		public IMarqueeDropZone ParentDropZone { get; set; }
		public decimal TNConsensus
		{
			get { return m_dcConsensus; }
			set
			{
				m_dcConsensus = value;
				// Worked example: 45 shows "+45" on a green face, -12 shows "-12" on gray, and 0
				// clears the label and makes both fills transparent. F0 rounds, so 29.6 shows
				// "+30" yet stays gray, because the thresholds compare the unrounded value.
				if (m_dcConsensus > 0.0m)
				{
					d_lblTNConsensus.Content = "+" + m_dcConsensus.ToString("F0");
				}
				else
				{
					d_lblTNConsensus.Content = m_dcConsensus.ToString("F0");
				}

				if (m_dcConsensus == 0.0m)
				{
					d_lblTNConsensus.Content = "";
					d_gfxFace.Fill = Brushes.Transparent;
					d_gfxInnerCircle.Fill = Brushes.Transparent;
				}
				else if (m_dcConsensus >= 30.0m)
				{
					d_gfxFace.Fill = (Brush)(Resources["r_brushFaceGreen"]);
					d_gfxInnerCircle.Fill = (Brush)Resources["r_brushBevelGreen"];
					d_lblTNConsensus.Foreground = Brushes.White;
				}
				else if (m_dcConsensus <= -30.0m)
				{
					d_gfxFace.Fill = (Brush)Resources["r_brushFaceRed"];
					d_gfxInnerCircle.Fill = (Brush)Resources["r_brushBevelRed"];
					d_lblTNConsensus.Foreground = Brushes.White;
				}
				else
				{
					d_gfxFace.Fill = (Brush)Resources["r_brushFaceGray"];
					d_gfxInnerCircle.Fill = (Brush)Resources["r_brushBevelGray"];
					d_lblTNConsensus.Foreground = Brushes.White;
				}
			}
		}
		#endregion

		#endregion

		#region Events

		public event EventHandler Clicked;
		public event EventHandler BidClicked;
		public event EventHandler AskClicked;

		#endregion

		public void UpdateView()
		{
			// Base Security Info
			PriceFormat priceFormat = m_security.PricingInfo.PriceFormat;
			UpdateLabel(d_lblAsk, ref m_dcAsk, m_security.Ask, priceFormat);
			UpdateLabel(d_lblBid, ref m_dcBid, m_security.Bid, priceFormat);
			UpdateLabel(d_lblLast, ref m_dcLast, m_security.Last, priceFormat);
			d_lblSymbol.Content = m_security.Symbol;
			d_lblOpen.Content = priceFormat.FormatPrice(m_security.Open);
			d_lblVolume.Content = m_security.Volume.ToString("F0");
			d_lblLow.Content = priceFormat.FormatPrice(m_security.Low);
			d_lblHigh.Content = priceFormat.FormatPrice(m_security.High);

			// Further Updates based on actual security type
			switch (m_security.SecurityType)
			{
				case SecurityType.Future:
					d_lblExpiration.Content = ((Future)m_security).Expiration.ToString("d");
					d_lblNextEarnings.Content = "N/A";
					break;

				case SecurityType.Equity:
					d_lblExpiration.Content = "";
					// Only dates after DateTime.MinValue are shown; an earnings date of MinValue
					// leaves the label blank.
					if (((Equity)m_security).NextEarnings > DateTime.MinValue)
					{
						d_lblNextEarnings.Content = ((Equity)m_security).NextEarnings.ToString("d");
					}
					else
					{
						d_lblNextEarnings.Content = "";
					}

					break;

				default:
					d_lblExpiration.Content = "";
					d_lblNextEarnings.Content = "N/A";
					break;
			}
		}
		#region Events

		void UserControl_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			if (this.Clicked != null) this.Clicked(this, EventArgs.Empty);
		}

		private void d_lblAsk_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			try
			{
				// Marks the button-up event as handled so it stops routing to ancestors, then
				// raises AskClicked; any exception from a handler is logged and not propagated.
				e.Handled = true;
				EventHelpers.FireEvent.FireEventHandler(this.AskClicked, this, null);
			}
			catch (Exception ex)
			{
				Log.Error(ex);
			}
		}

		private void d_lblBid_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			try
			{
				// Works like the ask handler but raises BidClicked.
				e.Handled = true;
				EventHelpers.FireEvent.FireEventHandler(this.BidClicked, this, null);
			}
			catch (Exception ex)
			{
				Log.Error(ex);
			}
		}

		#endregion Events
	}
}
