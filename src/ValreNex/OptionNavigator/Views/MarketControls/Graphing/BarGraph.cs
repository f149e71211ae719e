using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;
using ValreNex.OptionNavigator.Models.MarketClasses;
using ValreNex.OptionNavigator.Views.GenericControls.Graphing;

namespace ValreNex.OptionNavigator.Views.MarketControls.Graphing {
	/// <summary>
	///	This implementation of Candlestick is probably not a practical way of displaying a large amount of data.
	///		It works ok for small amounts (like a day or a week) but trying to view a 20 year daily chart would
	///		have one Path with a few thousand bars. Probably better to take a more performany approach, but this
	///		demonstrates using the Path directly to connect points.
	/// </summary>
	internal class BarGraph : OldGraph {
		private SortedBars				m_sortedBars = new SortedBars();
		private PathGeometry			m_geometry = new PathGeometry();

		#region Construction
		public BarGraph() {
			// reset
			HighValue = 0;
			LowValue = 0;
			DateRange = 0;
			DateStart = DateTime.MinValue;

			m_path.Stroke = Brushes.White;
			m_path.StrokeThickness = 4;
			m_path.Data = m_geometry;

			// scaling is taking care of throughout the rest of the system 
			//	whereas vertical scaling should be constant and not taken into consideration except by lower level drawings
			m_path.StrokeLineJoin = PenLineJoin.Miter;
			// Flipping Y makes larger prices draw higher, since WPF's Y axis grows downward.
			m_path.RenderTransform = new ScaleTransform(1, -1);

			Children.Add(m_path);
		}

		public BarGraph(SortedBars bars, Brush color, double strokeWidth) : this() {
			m_path.Stroke = color;
			m_path.StrokeThickness = strokeWidth;

			Bars = bars;
		}
		#endregion

		#region Properties
		public double HighValue { get; private set; }
		public double LowValue { get; private set; }
		public double DateRange { get; private set; }
		public DateTime DateStart { get; private set; }
		public DateTime DateEnd { get; private set; }

		/// <summary>
		///	Bars
		/// </summary>
		public SortedBars Bars {
			get { return m_sortedBars; }
			set {
				m_sortedBars = value;
				// Old figures are always dropped, so an empty bar set leaves the graph blank while
				// keeping the previous high, low and date values.
				m_geometry.Figures.Clear();

				if(m_sortedBars.Count > 0) {
					DateTime dateStart = m_sortedBars.Values[0].Time;
					DateTime dateEnd = m_sortedBars.Values[m_sortedBars.Count-1].Time;
					// Starting from the extreme opposite values lets the first bar always set both
					// the high and the low.
					double highValue = Double.MinValue;
					double lowValue = Double.MaxValue;

					foreach(KeyValuePair<DateTime, Bar<double>> pair in m_sortedBars) {
						PathFigure figureLow = new PathFigure();
						PathFigure figurePart2 = new PathFigure();
						PathFigure figureHigh = new PathFigure();
						// X is the bar's offset on the trading-days axis, so a non-trading gap
						// between dates takes no horizontal space.
						long ticks = TradingDaysAxis.GetOffset(pair.Key);

						// left tick
						figureLow.StartPoint = new Point(ticks - 0.25, pair.Value.Data[(int)eDatapoints.Open]);
						figureLow.Segments.Add(new LineSegment(new Point(ticks, pair.Value.Data[(int)eDatapoints.Open]), true));
						figureLow.IsClosed = false;

						// low-high bar
						figurePart2.StartPoint = new Point(ticks, pair.Value.Data[(int)eDatapoints.High]);
						figurePart2.Segments.Add(new LineSegment(new Point(ticks, pair.Value.Data[(int)eDatapoints.Low]), true));
						figurePart2.IsClosed = false;

						//  right tick
						figureHigh.StartPoint = new Point(ticks, pair.Value.Data[(int)eDatapoints.Close]);
						figureHigh.Segments.Add(new LineSegment(new Point(ticks + 0.25, pair.Value.Data[(int)eDatapoints.Close]), true));
						figureHigh.IsClosed = false;

						// Each bar adds exactly three figures in the order open, high-low, close;
						// UpdateScaling finds them by index i*3, i*3+1 and i*3+2.
						m_geometry.Figures.Add(figureLow);
						m_geometry.Figures.Add(figurePart2);
						m_geometry.Figures.Add(figureHigh);

						// determine low and high
						if(highValue < pair.Value.Data[(int)eDatapoints.High])
							highValue = pair.Value.Data[(int)eDatapoints.High];
						if(lowValue > pair.Value.Data[(int)eDatapoints.Low])
							lowValue = pair.Value.Data[(int)eDatapoints.Low];
					}

					HighValue = highValue;
					LowValue = lowValue;
					// Range is in DateTime ticks, not trading days; for example two bars one day
					// apart give 864,000,000,000.
					DateRange = dateEnd.Ticks - dateStart.Ticks;
					DateStart = dateStart.Date;
					DateEnd = dateEnd.Date;

					// Rewrites the raw points just built with the current scaling; the open and
					// close ticks widen here from 0.25 to 0.40 of a day.
					UpdateScaling();
				}
			}
		}
		#endregion

		#region Private Methods
		protected override void UpdateScaling() {
			for(int i=0; i<m_sortedBars.Count; ++i) {
				// figure out where each data point should be (and don't flip its Y, since it does it via ScaleTransform)
				Bar<double> bar = m_sortedBars.Values[i];
				long ticks = TradingDaysAxis.GetOffset(m_sortedBars.Values[i].Time);
				// Depends on the three-figures-per-bar order laid down in the Bars setter.
				int baseIndex = i * 3;

				PathFigure figureLow = m_geometry.Figures[baseIndex];
				PathFigure figurePart2 = m_geometry.Figures[baseIndex + 1];
				PathFigure figureHigh = m_geometry.Figures[baseIndex + 2];

				// Overrides any stroke width given to the constructor each time scaling is
				// applied.
				m_path.StrokeThickness = 2;

				figureLow.StartPoint = new Point((ticks - 0.40) * m_ptScaling.X, bar.Data[(int)eDatapoints.Open] * m_ptScaling.Y);
				(figureLow.Segments[0] as LineSegment).Point = new Point(ticks * m_ptScaling.X, bar.Data[(int)eDatapoints.Open] * m_ptScaling.Y);

				figurePart2.StartPoint = new Point(ticks * m_ptScaling.X, bar.Data[(int)eDatapoints.High] * m_ptScaling.Y);
				(figurePart2.Segments[0] as LineSegment).Point = new Point(ticks * m_ptScaling.X, bar.Data[(int)eDatapoints.Low] * m_ptScaling.Y);

				figureHigh.StartPoint = new Point(ticks * m_ptScaling.X, bar.Data[(int)eDatapoints.Close] * m_ptScaling.Y);
				(figureHigh.Segments[0] as LineSegment).Point = new Point((ticks + 0.40) * m_ptScaling.X, bar.Data[(int)eDatapoints.Close] * m_ptScaling.Y);
			}
		}
		#endregion
	}
}
