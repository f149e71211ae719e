/*
 * Draws a measuring line on its panel from right-button mouse stages passed in through
 * OnPanelMouse. A press fixes both ends at the pointer, moves stretch the end while the button is
 * held, and a release or leave stops measuring but leaves the line and its text shown. The text is
 * the change in vertical value from start to end, and it stays until the next press or Clear.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace ValreNex.OptionNavigator.Views.GenericControls.Graphing
{
    /// <summary>
    /// A ruler: dragging with the right mouse button draws a line between two points of the panel,
    /// with the change of the vertical value between them; it stays until the next one or Clear.
    /// </summary>
    public class MeasureGraph : MouseGraph
    {
        private readonly TextBlock m_text = new TextBlock();
        private Point m_ptStart;
        private Point m_ptEnd;
        /// <summary>
        /// Measuring is true only while the button is down, whereas shown stays true until Clear.
        /// </summary>
        private bool m_bMeasuring;
        private bool m_bShown;

        public MeasureGraph()
        {
            m_path.StrokeThickness = 1.5;
            m_path.Stroke = Brushes.Black;
            m_path.RenderTransform = new ScaleTransform(1, -1);
            Children.Add(m_path);
            Children.Add(m_text);
        }

        public void Clear()
        {
            m_bShown = false;
            m_path.Data = null;
            m_text.Text = string.Empty;
        }

        protected override void UpdateScaling()
        {
            if (!m_bShown)
            {
                return;
            }
            Point start = Scale(m_ptStart);
            Point end = Scale(m_ptEnd);
            m_path.Data = new LineGeometry(start, end);
            m_text.Foreground = m_path.Stroke;
            // The sign always appears, including for zero: +1.25, -0.50, +0.00.
            m_text.Text = (m_ptEnd.Y - m_ptStart.Y).ToString("+0.00;-0.00", CultureInfo.CurrentCulture);
            SetLeft(m_text, end.X + 4);
            // The text sits 4 pixels right of and 16 pixels above the end.
            SetTop(m_text, -end.Y - 16);
        }

        protected override void OnPanelMouse(MouseEventArgs e, int stage)
        {
            if (stage == Down)
            {
                // A press restarts from a zero-length line at the pointer.
                m_ptStart = m_ptEnd = ValueAt(e);
                m_bMeasuring = m_bShown = true;
            }
            else if (stage == Move && m_bMeasuring)
            {
                m_ptEnd = ValueAt(e);
            }
            else if (stage == Up || stage == Leave)
            {
                // Leaving the panel also ends the drag, and the line remains.
                m_bMeasuring = false;
            }
            // Redraws on every stage, including Enter, which has no branch of its own.
            UpdateScaling();
        }
    }
}
