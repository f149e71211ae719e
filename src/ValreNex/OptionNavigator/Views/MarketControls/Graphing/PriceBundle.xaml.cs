/*
 * Wraps a GridBundle that stacks a price bar chart, an optional grid and probability band, and a
 * draggable line of projected prices, all sharing the same axes and origin. The constructor
 * attaches only the bar and line-set graphs; SetupGraphs later rebuilds the probability graph,
 * reattaches every graph in drawing order, adds the price label, and then seeds the line and
 * probability calculations through RunCalcs. Axis and origin properties forward straight to the
 * inner bundle, and two events are re-raised so that outside code subscribes only to this control.
 * AdjustablePrices turns the user-edited line back into prices keyed by date.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using ValreNex.OptionNavigator.Models.MarketClasses;
using ValreNex.OptionNavigator.Views.GenericControls.Graphing;

namespace ValreNex.OptionNavigator.Views.MarketControls.Graphing
{
	public partial class PriceBundle : UserControl
	{
		private BarGraph m_graphBar = new BarGraph();
		private ProbGraph m_graphProbability = new ProbGraph();
		private GridGraph m_gridGraph = new GridGraph();
		private LineSetGraph m_graphLineSet = new LineSetGraph();
		/// <summary>
		/// This solid brush is replaced by the gradient the constructor builds, so its colour is
		/// never used for drawing.
		/// </summary>
		private Brush m_brushProb = new SolidColorBrush( 
			Color.FromArgb( 100, 200, 240, 250 ) );		// Light blue
		private Label m_labelPrice = new Label
		{
			Content = "Price",
			HorizontalAlignment = System.Windows.HorizontalAlignment.Right,
			VerticalAlignment = System.Windows.VerticalAlignment.Top,
			Foreground = Brushes.Gray,
			BorderBrush = Brushes.White,
			BorderThickness = new Thickness( 1, 0, 0, 1 ),
			Background = Brushes.Transparent
		};


		//*******************************************************************
		// Constructor
		//*******************************************************************
		public PriceBundle()
		{
			this.InitializeComponent();

			// Create probability gradient
			LinearGradientBrush brushGradient = new LinearGradientBrush();
			// StartPoint and EndPoint use relative coordinates running from top to bottom, so the
			// gradient fades vertically across the probability band.
			brushGradient.StartPoint = new Point( 0.0, 0.0 );
			brushGradient.EndPoint = new Point( 0.0, 1.0 );

			// All stops share this colour and differ only in alpha: 50 at the edges, 150 at the
			// quarter points and 250 at the middle, so the band is most opaque at its centre.
			byte bRed = 131;
			byte bGreen = 189;
			byte bBlue = 224;
			brushGradient.GradientStops.Add( new GradientStop(
				Color.FromArgb( 50, bRed, bGreen, bBlue ), 0.0 ) );
			brushGradient.GradientStops.Add( new GradientStop(
				Color.FromArgb( 150, bRed, bGreen, bBlue ), 0.25 ) );
			brushGradient.GradientStops.Add( new GradientStop(
				Color.FromArgb( 250, bRed, bGreen, bBlue ), 0.50 ) );
			brushGradient.GradientStops.Add( new GradientStop(
				Color.FromArgb( 150, bRed, bGreen, bBlue ), 0.75 ) );
			brushGradient.GradientStops.Add( new GradientStop(
				Color.FromArgb( 50, bRed, bGreen, bBlue ), 1.0 ) );

			this.m_brushProb = brushGradient;

			// By default, the bars are white (like Palm Beach charts)
			this.m_graphBar.Color = Brushes.White;

			// Set the vertical lines to be invisible
			this.m_gridGraph.IsVerticalLinesVisible = false;

			// Set the line color for the adjustable price chart
			this.m_graphLineSet.LineColor = Brushes.DarkOrange;
			// The line set raises this event when its points are edited, and the handler re-raises
			// it as PricesAdjusted.
			this.m_graphLineSet.PointsAdjusted += new EventHandler( m_graphLineSet_PointsAdjusted );

			// Attach the bar graph to the bundle, but have the probability graph start off in 
			// an un-attached state.  The probability graph is attached when we have a current
			// stock loaded and we know the volatility and its expected date range.
			this.d_bundleMain.AddGraph( this.m_graphBar );
			// GridBundle.AddGraph appends to the grid's children, so the line set, added after the
			// bars, is drawn above them.
			this.d_bundleMain.AddGraph( this.m_graphLineSet );
		}


		//*******************************************************************
		// Bars
		//*******************************************************************
		public SortedBars Bars
		{
			get
			{
				return this.m_graphBar.Bars;
			}
			set
			{
				this.m_graphBar.Bars = value;
			}
		}

		//*******************************************************************
		// HorizontalAxis
		//*******************************************************************
		public IAxis HorizontalAxis
		{
			set
			{
				// The GridBundle setter moves its ScaleChanged subscription to the new axis, so
				// the bundle rescales whenever this axis changes.
				this.d_bundleMain.HorizontalAxis = value;
			}
			get
			{
				return this.d_bundleMain.HorizontalAxis;
			}
		}


		//*******************************************************************
		// Origin
		//*******************************************************************
		public Point Origin
		{
			get { return this.d_bundleMain.Origin; }
			set { this.d_bundleMain.Origin = value; }
		}


		//*******************************************************************
		// VerticalAxis
		//*******************************************************************
		public IAxis VerticalAxis
		{
			set
			{
				this.d_bundleMain.VerticalAxis = value;
			}
			get
			{
				return this.d_bundleMain.VerticalAxis;
			}
		}


		//*******************************************************************
		// AdjustablePrices
		//*******************************************************************
		public Dictionary<DateTime, double> AdjustablePrices
		{
			get
			{
				Dictionary<DateTime, double> dictPrices = new Dictionary<DateTime, double>();
				foreach( Point pt in this.m_graphLineSet.Points )
				{
					// The X value is cast to int, which truncates, so two points such as 4.2 and
					// 4.7 map to the same day and Dictionary.Add throws on the duplicate key.
					dictPrices.Add( TradingDaysAxis.GetOffsetDate( ( int )( pt.X ) ), pt.Y );
				}
				return dictPrices;
			}
		}


		//*******************************************************************
		// UserChangedOrigin
		//*******************************************************************
		public event EventHandler UserChangedOrigin;


		//*******************************************************************
		// PricesAdjusted
		//*******************************************************************
		public event EventHandler PricesAdjusted;


		//*******************************************************************
		// SetupGraphs
		//*******************************************************************
		public void SetupGraphs( double lastPrice, double volatility, int offset, int daysForward )
		{
			// When we know the volatility, the graph values are updated, but until then, it's set to 0

			// Create new probability graph with new volatility information
			this.m_graphProbability = new ProbGraph( 0.90, this.m_brushProb, daysForward );

			// Attach graphs in the EXACT ORDER that we want them attached.
			this.d_bundleMain.ClearGraphs();
			// ClearGraphs has already removed every previous graph, including the old probability
			// instance, so reusing the same bar, grid and line-set objects here does not add them
			// twice. The order sets the stacking: grid lines at the bottom and the editable line
			// on top.
			this.d_bundleMain.AddGraph( this.m_gridGraph );
			this.d_bundleMain.AddGraph( this.m_graphBar );
			this.d_bundleMain.AddGraph( this.m_graphProbability );
			this.d_bundleMain.AddGraph( this.m_graphLineSet );

			// Add the price label
			if( this.d_gridMain.Children.Contains( this.m_labelPrice ) )
			{
				this.d_gridMain.Children.Remove( this.m_labelPrice );
			}
			this.d_gridMain.Children.Add( this.m_labelPrice );

			// Run calcs after we have attached the graphs.
			this.RunCalcs( lastPrice, volatility, offset, daysForward );
		}


		//*******************************************************************
		// RunCalcs
		//*******************************************************************
		private void RunCalcs( double lastPrice, double volatility, int offset, int daysForward )
		{
			List<Point> lstPoints = new List<Point>();
			// This adds daysForward + 1 flat points at lastPrice; for offset 10 and daysForward 3
			// the X values are 10, 11, 12 and 13. A negative daysForward leaves the list empty.
			for( double val = 0; val <= daysForward; ++val )
			{
				lstPoints.Add( new Point( offset + val, lastPrice ) );
			}
			this.m_graphLineSet.Points = lstPoints;

			// daysForward is not passed here because it was already given to the ProbGraph
			// constructor in SetupGraphs.
			this.m_graphProbability.RunCalcs( lastPrice, volatility, offset );
		}


		//*******************************************************************
		// d_bundleMain_UserChangedOrigin
		//*******************************************************************
		private void d_bundleMain_UserChangedOrigin( object sender, EventArgs e )
		{
			// The event is re-raised with this control as sender, so subscribers never see the
			// inner bundle.
			if( this.UserChangedOrigin != null )
			{
				this.UserChangedOrigin( this, e );
			}
		}


		//*******************************************************************
		// m_graphLineSet_PointsAdjusted
		//*******************************************************************
		private void m_graphLineSet_PointsAdjusted( object sender, EventArgs e )
		{
			// The event is re-raised with this control as sender, so subscribers read the new
			// values through AdjustablePrices rather than from the line set.
			if( this.PricesAdjusted != null )
			{
				this.PricesAdjusted( this, e );
			}
		}
	}
}
