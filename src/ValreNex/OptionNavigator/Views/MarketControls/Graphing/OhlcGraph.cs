/*
 * Draws price bars as an open-high-low-close chart in WPF. Each bar becomes three open line
 * figures in one PathGeometry drawn by the inherited path: a left tick at the open, a vertical
 * line from high to low, and a right tick at the close. Assigning Bars rebuilds the figures,
 * records the high, the low and the time span of the set, then calls UpdateScaling, which rewrites
 * every point multiplied by the inherited scaling factors. X coordinates are DateTime ticks and Y
 * coordinates are prices, and the path is flipped vertically so larger prices draw higher.
 * UpdateScaling finds each bar's figures by position, so the setter's order of three figures per
 * bar must hold.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using ValreNex.OptionNavigator.Models.MarketClasses;
using ValreNex.OptionNavigator.Views.GenericControls.Graphing;


namespace ValreNex.OptionNavigator.Views.MarketControls.Graphing
{
    class OhlcGraph : OldGraph
    {
        /// <summary>
        /// Twelve hours in DateTime ticks, where one tick is 100 ns: 432,000,000,000 × 100 ns =
        /// 43,200 s.
        /// </summary>
        private readonly long mr_lHalfDay = 432000000000;

        /// <summary>
        /// Six hours in ticks. It is static because the instance field initializers below cannot
        /// read instance fields. The Bars setter uses it as the tick length.
        /// </summary>
        static private long m_lQDay1 = 216000000000;
        /// <summary>
        /// Twelve hours in ticks, the length UpdateScaling gives the tick on each side of a bar.
        /// </summary>
        private long m_lQDay2 = m_lQDay1 * 2;
        private long m_lQDay3 = m_lQDay1 * 3;
        private long m_lQDay4 = m_lQDay1 * 4;
        /// <summary>
        /// Starts empty, so UpdateScaling does nothing before Bars is first assigned.
        /// </summary>
        private SortedBars m_sortedBars = new SortedBars();
        private PathGeometry m_geometry = new PathGeometry();

        public OhlcGraph()
        {
            m_path.StrokeThickness = 4;
            // The path keeps this one geometry, so later changes to m_geometry.Figures show
            // without assigning Data again.
            m_path.Data = m_geometry;
            m_path.StrokeLineJoin = PenLineJoin.Miter;
            // WPF's Y axis grows downward, so this mirror is what makes higher prices draw higher.
            m_path.RenderTransform = new ScaleTransform(1, -1);
            Children.Add(m_path);
        }

        /// <summary>
        /// Creates a new instance of <see cref="OhlcGraph"/>
        /// </summary>
        /// <param name="bars">
        /// The <see cref="SortedBars"/> to use.
        /// </param>
        /// <param name="color">
        /// The color to use when stroking the graph.
        /// </param>
        /// <param name="strokeWidth">
        /// The width to use when stroking the graph:
        /// </param>
        public OhlcGraph(SortedBars bars, Brush color, double strokeWidth) : this()
        {
            m_path.Stroke = color;
            m_path.StrokeThickness = strokeWidth;

            // Goes through the setter, so the figures are built and scaled during construction.
            Bars = bars;
        }

        /// <summary>
        /// Gets the highest high in the current <see cref="Bars"/>
        /// </summary>
        public double HighValue { get; private set; }

        /// <summary>
        /// Gets the lowest low in the current <see cref="Bars"/>
        /// </summary>
        public double LowValue { get; private set; }

        /// <summary>
        /// Gets the date range used last time the images were rendered.
        /// </summary>
        public double DateRange { get; private set; }
        /// <summary>
        /// Gets the date of the first bar used last time the images were rendered.
        /// </summary>
        public DateTime DateLow { get; private set; }

        public SortedBars Bars
        {
            get
            {
                return m_sortedBars;
            }

            set
            {
                m_sortedBars = value;
                // Old figures are removed even when the new set is empty. In that case HighValue,
                // LowValue, DateRange and DateLow keep their previous values and scaling is
                // skipped.
                m_geometry.Figures.Clear();

                if (m_sortedBars.Count > 0)
                {
                    // Values are read in collection order, so first and last are the two ends of
                    // the sorted set. With one bar, DateRange becomes 0.
                    DateTime first = m_sortedBars.Values[0].Time;
                    DateTime last = m_sortedBars.Values[(m_sortedBars.Count - 1)].Time;
                    double max = double.MinValue;
                    double min = double.MaxValue;

                    foreach (KeyValuePair<DateTime, Bar<double>> kvp in m_sortedBars)
                    {
                        // Each bar gets three figures, added in this order, so bar i owns figures
                        // 3i, 3i+1 and 3i+2.
                        PathFigure openFigure = new PathFigure();
                        PathFigure hlFigure = new PathFigure();
                        PathFigure closeFigure = new PathFigure();

                        long lTime = kvp.Key.Ticks;

                        // Data[0] is the open: a horizontal tick from six hours before the bar
                        // time up to the bar time. These unscaled points are replaced when
                        // UpdateScaling runs at the end of the setter.
                        openFigure.StartPoint
                            = new System.Windows.Point(lTime - m_lQDay1, kvp.Value.Data[0]);
                        openFigure.Segments.Add(new LineSegment(new System.Windows.Point(lTime, kvp.Value.Data[0]), true));
                        openFigure.IsClosed = false;

                        hlFigure.StartPoint = new System.Windows.Point(lTime, kvp.Value.Data[1]);
                        hlFigure.Segments.Add(new LineSegment(new System.Windows.Point(lTime, kvp.Value.Data[2]), true));
                        hlFigure.IsClosed = false;

                        closeFigure.StartPoint = new System.Windows.Point(lTime, kvp.Value.Data[3]);
                        closeFigure.Segments.Add(new LineSegment(new System.Windows.Point(lTime + m_lQDay1, kvp.Value.Data[3]), true));
                        closeFigure.IsClosed = false;

                        m_geometry.Figures.Add(openFigure);
                        m_geometry.Figures.Add(hlFigure);
                        m_geometry.Figures.Add(closeFigure);

                        // The high comes from Data[1] and the low from Data[2]. The extreme
                        // starting values are replaced by the first bar, so highs of 5, 7 and 6
                        // give HighValue 7.
                        if (max < kvp.Value.Data[1])
                        {
                            max = kvp.Value.Data[1];
                        }
                        if (min > kvp.Value.Data[2])
                        {
                            min = kvp.Value.Data[2];
                        }
                    }

                    HighValue = max;
                    LowValue = min;
                    DateRange = last.Ticks - first.Ticks;
                    // Date drops the time of day, so DateLow is midnight of the first bar's day.
                    DateLow = first.Date;

                    UpdateScaling();
                }
            }
        }

        protected override void UpdateScaling()
        {
            for (int i = 0; i < m_sortedBars.Count; i++)
            {
                Bar<double> bar = m_sortedBars.Values[i];
                long lTime = m_sortedBars.Values[i].Time.Ticks;
                // For example, bar 2 uses figures 6, 7 and 8, matching the order in which the
                // setter added them.
                int iFigure = i * 3;
                PathFigure openFigure = m_geometry.Figures[iFigure];
                PathFigure hlFigure = m_geometry.Figures[iFigure + 1];
                PathFigure closeFigure = m_geometry.Figures[iFigure + 2];

                // Replaces the thickness from the constructor with 2 whenever at least one bar is
                // scaled.
                m_path.StrokeThickness = 2;

                // Each point is its coordinate times the scaling factor. An open of 10 with
                // m_ptScaling.Y of 3 gives y = 30 before the flip. The open tick now reaches
                // twelve hours left of the bar time.
                openFigure.StartPoint
                    = new System.Windows.Point((lTime - m_lQDay2) * m_ptScaling.X, bar.Data[0] * m_ptScaling.Y);
                ((LineSegment)openFigure.Segments[0]).Point
                    = new System.Windows.Point(lTime * m_ptScaling.X, (bar.Data[0]) * m_ptScaling.Y);

                hlFigure.StartPoint
                    = new System.Windows.Point(lTime * m_ptScaling.X, bar.Data[1] * m_ptScaling.Y);
                ((LineSegment)hlFigure.Segments[0]).Point
                    = new System.Windows.Point(lTime * m_ptScaling.X, bar.Data[2] * m_ptScaling.Y);

                // The close tick runs twelve hours to the right of the bar time, at the Data[3]
                // price.
                closeFigure.StartPoint
                    = new System.Windows.Point(lTime * m_ptScaling.X, (bar.Data[3]) * m_ptScaling.Y);
                ((LineSegment)closeFigure.Segments[0]).Point
                    = new System.Windows.Point((lTime + m_lQDay2) * m_ptScaling.X, bar.Data[3] * m_ptScaling.Y);
            }
        }
    }
}
