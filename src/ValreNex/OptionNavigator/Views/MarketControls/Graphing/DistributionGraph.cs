/*
 * Draws a price probability curve as three filled shapes: prices below a lower bound, prices
 * between the bounds, and prices above. CalculateDistribution builds each shape in unscaled data
 * units and records the same points in a parallel list. UpdateScaling rebuilds the segment
 * coordinates from those lists using m_ptScaling. The lists and figures must stay in step: list
 * item 0 is the StartPoint and item i is segment i-1. Each path is flipped vertically, and
 * SizeChanged pushes it down by the control's height so that zero probability sits on the bottom
 * edge.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using ValreNex.OptionNavigator.Models.MathLib;
using ValreNex.OptionNavigator.Views.GenericControls.Graphing;
using System.Windows.Shapes;
using ValreNex.OptionNavigator.CoreResources;

namespace ValreNex.OptionNavigator.Views.MarketControls.Graphing {
	public class DistributionGraph : Graph {
		private Path				m_pathLower = new Path();
		private Path				m_pathMid = new Path();
		private Path				m_pathUpper = new Path();
		private PathGeometry		m_geoLower = new PathGeometry();
		private PathGeometry		m_geoMid = new PathGeometry();
		private PathGeometry		m_geoUpper = new PathGeometry();

		/// <summary>
		/// Unscaled copies of each region's points, kept so that rescaling never compounds earlier
		/// scaling.
		/// </summary>
		private List<Point>			m_listLowerPoints = new List<Point>();
		private List<Point>			m_listMidPoints = new List<Point>();
		private List<Point>			m_listUpperPoints = new List<Point>();
		#region Construction
		public DistributionGraph() {
			// Vertical gradient, transparent at the top and maroon from 70% down; the lower and
			// upper regions share it as their stroke.
			LinearGradientBrush lowBorderBrush = new LinearGradientBrush();
			lowBorderBrush.StartPoint = new Point(0, 0);
			lowBorderBrush.EndPoint = new Point(0, 1);
			lowBorderBrush.GradientStops.Add(new GradientStop(Colors.Maroon, 0.7));
			lowBorderBrush.GradientStops.Add(new GradientStop(Colors.Transparent, 0.0));

			LinearGradientBrush midBorderBrush = new LinearGradientBrush();
			midBorderBrush.StartPoint = new Point(0, 0);
			midBorderBrush.EndPoint = new Point(0, 1);
			midBorderBrush.GradientStops.Add(new GradientStop(Colors.Green, 0.7));
			midBorderBrush.GradientStops.Add(new GradientStop(Colors.Transparent, 0.0));

			SizeChanged += new SizeChangedEventHandler(DistributionGraph_SizeChanged);

			m_pathLower.Data = m_geoLower;
			m_pathLower.Fill = Brushes.Maroon;
			m_pathLower.StrokeThickness = 0;
			m_pathLower.Stroke = lowBorderBrush;
			// Flips Y so that a higher probability draws upward.
			m_pathLower.RenderTransform  = new ScaleTransform(1, -1);

			m_pathMid.Data = m_geoMid;
			m_pathMid.Fill = Brushes.Green;
			m_pathMid.StrokeThickness = 0;
			m_pathMid.Stroke = midBorderBrush;
			m_pathMid.RenderTransform = new ScaleTransform(1, -1);

			m_pathUpper.Data = m_geoUpper;
			m_pathUpper.Fill = Brushes.Maroon;
			m_pathUpper.StrokeThickness = 0;
			m_pathUpper.Stroke = lowBorderBrush;
			m_pathUpper.RenderTransform = new ScaleTransform(1, -1);

			Children.Add(m_pathLower);
			Children.Add(m_pathMid);
			Children.Add(m_pathUpper);
		}
		#endregion

		#region Properties
		/// <summary>
		/// Set by CalculateDistribution to the gap between the lowest and highest price.
		/// </summary>
		public double DataWidth { get; private set;  }

		/// <summary>
		/// Highest probability value seen in the last calculation.
		/// </summary>
		public double DataHeight { get; private set; }

		/// <summary>
		///	Origin going left to right, typically on the value axis (x-axis) at 0,0
		/// </summary>
		public Point OriginRecommendation { get; private set; }
		#endregion

		#region Public Methods
		/// <summary>
		/// Example with bounds 90 and 110 and prices 80, 90, 100, 110, 120. At 80 the lower region
		/// starts at (80,0) and rises to (80,p). At 90 the lower region drops to (90,0) and the
		/// middle region starts there. At 110 the price is still in the middle, since the upper
		/// bound is inclusive. At 120 the middle region drops to (120,0) and the upper region
		/// starts.
		/// </summary>
		public void CalculateDistribution(double currentPrice, double volatility, int daysLeft, double lowerHighlightRange, double upperHighlightRange) {
			// Returns before anything is cleared, so a zero price leaves the previous drawing in
			// place.
			if(currentPrice == 0)
				return;

			DataWidth = 0;
			DataHeight = 0;
			OriginRecommendation = new Point(0, 0);

			m_geoMid.Figures.Clear();
			m_geoLower.Figures.Clear();
			m_geoUpper.Figures.Clear();

			m_listLowerPoints.Clear();
			m_listMidPoints.Clear();
			m_listUpperPoints.Clear();

			// The SortedDictionary yields prices in ascending order, which the region switching
			// below relies on.
			SortedDictionary<double, double> sortedPrices = NormalDistributions.ProbabilityAtPrices(currentPrice, 4, 1000, daysLeft, volatility);
			double finalPrice = 0;
			foreach(KeyValuePair<double, double> valuePair in sortedPrices) {
				finalPrice = valuePair.Key;
				if(valuePair.Key < lowerHighlightRange) {
					if(m_geoLower.Figures.Count == 0) {
						// Each region starts on the zero baseline and then rises to the curve, so
						// the closed figure fills the area under the curve.
						m_geoLower.Figures.Add(new PathFigure() { StartPoint = new Point(valuePair.Key, 0), IsClosed = true, IsFilled = true });
						m_geoLower.Figures[0].Segments.Add(new LineSegment(new Point(valuePair.Key, valuePair.Value), true));
						m_listLowerPoints.Add(new Point(valuePair.Key, 0));
						m_listLowerPoints.Add(new Point(valuePair.Key, valuePair.Value));
					}
					else {
						m_geoLower.Figures[0].Segments.Add(new LineSegment(new Point(valuePair.Key, valuePair.Value), true));
						m_listLowerPoints.Add(new Point(valuePair.Key, valuePair.Value));
					}
				}
				else if(valuePair.Key >= lowerHighlightRange && valuePair.Key <= upperHighlightRange) {
					if(m_geoMid.Figures.Count == 0) {
						// Closes the lower region down to the baseline at this price, so it meets
						// the middle region's left edge.
						if(m_geoLower.Figures.Count > 0) {
							m_geoLower.Figures[0].Segments.Add(new LineSegment(new Point(valuePair.Key, 0), true));
							m_listLowerPoints.Add(new Point(valuePair.Key, 0));
						}
						m_geoMid.Figures.Add(new PathFigure() { StartPoint = new Point(valuePair.Key, 0), IsClosed = true, IsFilled = true });
						m_geoMid.Figures[0].Segments.Add(new LineSegment(new Point(valuePair.Key, valuePair.Value), true));
						m_listMidPoints.Add(new Point(valuePair.Key, 0));
						m_listMidPoints.Add(new Point(valuePair.Key, valuePair.Value));
					}
					else {
						m_geoMid.Figures[0].Segments.Add(new LineSegment(new Point(valuePair.Key, valuePair.Value), true));
						m_listMidPoints.Add(new Point(valuePair.Key, valuePair.Value));
					}
				}
				else {
					if(m_geoUpper.Figures.Count == 0) {
						if(m_geoMid.Figures.Count > 0) {
							m_geoMid.Figures[0].Segments.Add(new LineSegment(new Point(valuePair.Key, 0), true));
							m_listMidPoints.Add(new Point(valuePair.Key, 0));
						}
						m_geoUpper.Figures.Add(new PathFigure() { StartPoint = new Point(valuePair.Key, 0), IsClosed = true, IsFilled = true });
						m_geoUpper.Figures[0].Segments.Add(new LineSegment(new Point(valuePair.Key, valuePair.Value), true));
						m_listUpperPoints.Add(new Point(valuePair.Key, 0));
						m_listUpperPoints.Add(new Point(valuePair.Key, valuePair.Value));
					}
					else {
						m_geoUpper.Figures[0].Segments.Add(new LineSegment(new Point(valuePair.Key, valuePair.Value), true));
						m_listUpperPoints.Add(new Point(valuePair.Key, valuePair.Value));
					}
				}

				// find data height
				if (DataHeight < valuePair.Value)
					DataHeight = valuePair.Value;
			}
			// Takes the region still open at the end down to the baseline at the last price. The
			// upper figure needs no extra point, because IsClosed joins it back to its start.
			if(m_geoMid.Figures.Count == 0 && m_geoLower.Figures.Count > 0) {
				m_geoLower.Figures[0].Segments.Add(new LineSegment(new Point(finalPrice, 0), true));
				m_listLowerPoints.Add(new Point(finalPrice, 0));
			}
			else if(m_geoUpper.Figures.Count == 0 && m_geoMid.Figures.Count > 0) {
				m_geoMid.Figures[0].Segments.Add(new LineSegment(new Point(finalPrice, 0), true));
				m_listMidPoints.Add(new Point(finalPrice, 0));
			}
			// Needs at least one price, since First throws on an empty sequence.
			double firstPrice = sortedPrices.Keys.First();
			DataWidth = finalPrice - firstPrice;
			OriginRecommendation = new Point(firstPrice, 0);
		}

		/// <summary>
		/// Skips rescaling until a distribution has been calculated.
		/// </summary>
		protected override void UpdateScaling() {
			if(m_geoMid.Figures.Count == 0 && m_geoLower.Figures.Count == 0 && m_geoUpper.Figures.Count == 0)
				return;

			UpdateLineSegments(m_geoLower, m_listLowerPoints);
			UpdateLineSegments(m_geoMid, m_listMidPoints);
			UpdateLineSegments(m_geoUpper, m_listUpperPoints);
		}

		/// <summary>
		/// Multiplies each stored point by m_ptScaling. For example, (100, 0.02) with scaling (3,
		/// 5000) becomes (300, 100).
		/// </summary>
		private void UpdateLineSegments(PathGeometry geometry, List<Point> points) {
			if(geometry.Figures.Count > 0) {
				geometry.Figures[0].StartPoint = new Point(points[0].X * m_ptScaling.X, points[0].Y * m_ptScaling.Y);
				for(int i=1; i<points.Count; ++i) {

					LineSegment segment = geometry.Figures[0].Segments[i - 1] as LineSegment;
					segment.Point = new Point(points[i].X * m_ptScaling.X, points[i].Y * m_ptScaling.Y);
				}
			}
		}
		#endregion

		#region Event Handlers
		/// <summary>
		/// A top margin equal to the control's height moves each flipped path's y=0 onto the bottom
		/// edge.
		/// </summary>
		private void DistributionGraph_SizeChanged(object sender, SizeChangedEventArgs e) {
			try {
				m_pathLower.Margin = new Thickness(0, this.ActualHeight, 0, 0);
				m_pathMid.Margin = new Thickness(0, this.ActualHeight, 0, 0);
				m_pathUpper.Margin = new Thickness(0, this.ActualHeight, 0, 0);
			}
			catch(Exception ex) {
				// Errors are logged and not rethrown, so a failed resize leaves the old margins.
				Log.Error(ex);
			}
		}
		#endregion
	}
}
