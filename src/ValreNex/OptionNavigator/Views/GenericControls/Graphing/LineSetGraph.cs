/*
 * Adds a round handle, 8 pixels across, over every point of the line, and lets the user drag a
 * point vertically by its handle. A left press on a handle records its index and captures the
 * mouse on the whole graph. Each move then rewrites that point's Y and redraws, and the release
 * ends the drag and raises PointsAdjusted once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

namespace ValreNex.OptionNavigator.Views.GenericControls.Graphing
{
    /// <summary>
    /// A line whose points the user can drag up and down by their handles; PointsAdjusted comes when
    /// a point is let go.
    /// </summary>
    public class LineSetGraph : LineGraph
    {
        private readonly List<Ellipse> m_listHandles = new List<Ellipse>();
        /// <summary>
        /// Index of the point being dragged, or -1 when no drag is in progress.
        /// </summary>
        private int m_nDragged = -1;

        public LineSetGraph()
        {
            MouseMove += LineSetGraph_MouseMove;
            MouseLeftButtonUp += LineSetGraph_MouseLeftButtonUp;
        }

        public event EventHandler PointsAdjusted;

        public Brush LineColor
        {
            get { return Color; }
            set
            {
                Color = value;
                // Recolours the existing handles too, so they keep matching the line.
                m_listHandles.ForEach(handle => handle.Fill = value);
            }
        }

        protected override void UpdateScaling()
        {
            // The base draws the line first, then the handles are brought in line with the current
            // points.
            base.UpdateScaling();
            List<Point> points = Points;
            // Handles are removed and added only at the end of the list, so each handle's captured
            // index always stays equal to its position.
            while (m_listHandles.Count > points.Count)
            {
                Children.Remove(m_listHandles[m_listHandles.Count - 1]);
                m_listHandles.RemoveAt(m_listHandles.Count - 1);
            }
            while (m_listHandles.Count < points.Count)
            {
                Ellipse handle = new Ellipse { Width = 8, Height = 8, Fill = Color, Cursor = Cursors.SizeNS };
                int index = m_listHandles.Count;
                handle.MouseLeftButtonDown += (sender, e) =>
                {
                    m_nDragged = index;
                    // Capturing on the graph rather than the handle keeps move and release events
                    // coming even when the pointer leaves the small handle.
                    CaptureMouse();
                    e.Handled = true;
                };
                m_listHandles.Add(handle);
                Children.Add(handle);
            }
            for (int i = 0; i < points.Count; i++)
            {
                Point point = Scale(points[i]);
                // The 4-pixel offset centres the 8-pixel handle on the point. Top uses -Y,
                // matching the mirrored line.
                SetLeft(m_listHandles[i], point.X - 4);
                SetTop(m_listHandles[i], -point.Y - 4);
            }
        }

        private void LineSetGraph_MouseMove(object sender, MouseEventArgs e)
        {
            // Skips moves when no drag is in progress, when the points have shrunk below the
            // dragged index, or when a zero Y scaling would be divided by.
            if (m_nDragged < 0 || m_nDragged >= Points.Count || m_ptScaling.Y == 0)
            {
                return;
            }
            // Only Y changes, and X is kept. For example, a mouse Y of -50 with a Y scaling of 10
            // gives a value of 5.
            Points[m_nDragged] = new Point(Points[m_nDragged].X, -e.GetPosition(this).Y / m_ptScaling.Y);
            UpdateScaling();
        }

        private void LineSetGraph_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (m_nDragged < 0)
            {
                return;
            }
            // Resetting before raising the event means a second release does nothing.
            m_nDragged = -1;
            ReleaseMouseCapture();
            if (PointsAdjusted != null)
            {
                PointsAdjusted(this, EventArgs.Empty);
            }
        }
    }
}
