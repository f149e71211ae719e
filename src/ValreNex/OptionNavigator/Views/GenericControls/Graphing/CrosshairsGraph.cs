/*
 * Draws a vertical and a horizontal line through the mouse position across the whole visible
 * panel, in one Path flipped like the other layers. Entering or leaving the panel shows or hides
 * the path and raises CrosshairsVisible or CrosshairsNotVisible; any other mouse stage stores the
 * position, redraws and raises MousePositionChanged.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace ValreNex.OptionNavigator.Views.GenericControls.Graphing
{
    /// <summary>
    /// Cross lines that follow the mouse over the panel; MousePosition is where it points, in the
    /// panel's units.
    /// </summary>
    public class CrosshairsGraph : MouseGraph
    {
        public CrosshairsGraph()
        {
            m_path.StrokeThickness = 1;
            m_path.Stroke = Brushes.Gray;
            m_path.RenderTransform = new ScaleTransform(1, -1);
            Children.Add(m_path);
        }

        public event EventHandler CrosshairsVisible;
        public event EventHandler CrosshairsNotVisible;
        public event EventHandler MousePositionChanged;

        public Brush GridBrush
        {
            get { return m_path.Stroke; }
            set { m_path.Stroke = value; }
        }

        public Point MousePosition { get; private set; }

        protected override void UpdateScaling()
        {
            // The offset is the negated origin, so negating it gives the visible start values;
            // with origin (10, 0) and a VerticalLength of 5, the vertical line runs from (x, 0) to
            // (x, 5) in panel units before scaling.
            double left = -m_ptOffset.X;
            double bottom = -m_ptOffset.Y;
            Point position = MousePosition;
            GeometryGroup group = new GeometryGroup();
            group.Children.Add(new LineGeometry(Scale(new Point(position.X, bottom)), Scale(new Point(position.X, bottom + (double)VerticalLength))));
            group.Children.Add(new LineGeometry(Scale(new Point(left, position.Y)), Scale(new Point(left + (double)HorizontalLength, position.Y))));
            m_path.Data = group;
        }

        protected override void OnPanelMouse(MouseEventArgs e, int stage)
        {
            if (stage == Enter || stage == Leave)
            {
                m_path.Visibility = stage == Enter ? Visibility.Visible : Visibility.Hidden;
                Raise(stage == Enter ? CrosshairsVisible : CrosshairsNotVisible);
                return;
            }
            MousePosition = ValueAt(e);
            UpdateScaling();
            Raise(MousePositionChanged);
        }
    }
}
