/*
 * Draws a see-through rectangle from the point where a panel mouse press began to where the
 * pointer is now. It drops the rectangle when the button is released or the pointer leaves.
 * OnPanelMouse keeps the two corners, as ValueAt gives them, and a dragging flag. UpdateScaling
 * rebuilds the shape from these through Scale, so a rescale redraws the same corners.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace ValreNex.OptionNavigator.Views.GenericControls.Graphing
{
    /// <summary>
    /// The rectangle swept while the right mouse button is dragged over the panel, shaded in Fill.
    /// </summary>
    public class RectangleGraph : MouseGraph
    {
        private Point m_ptStart;
        private Point m_ptEnd;
        private bool m_bDragging;

        public RectangleGraph()
        {
            m_path.Opacity = 0.3;
            // Mirrors the path vertically, so y values that grow draw upward.
            m_path.RenderTransform = new ScaleTransform(1, -1);
            Children.Add(m_path);
        }

        public Brush Fill
        {
            get { return m_path.Fill; }
            set { m_path.Fill = value; }
        }

        protected override void UpdateScaling()
        {
            m_path.Data = m_bDragging ? new RectangleGeometry(new Rect(Scale(m_ptStart), Scale(m_ptEnd))) : null;
        }

        protected override void OnPanelMouse(MouseEventArgs e, int stage)
        {
            if (stage == Down)
            {
                m_ptStart = m_ptEnd = ValueAt(e);
                m_bDragging = true;
            }
            else if (stage == Move && m_bDragging)
            {
                m_ptEnd = ValueAt(e);
            }
            else if (stage == Up || stage == Leave)
            {
                // Clearing the flag makes the UpdateScaling call below set Data to null, which
                // removes the rectangle at once.
                m_bDragging = false;
            }
            UpdateScaling();
        }
    }
}
