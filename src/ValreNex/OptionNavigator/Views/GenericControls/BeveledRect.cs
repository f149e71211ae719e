/*
 * Draws a panel background as an outer Border whose only child is an inner Border, the face; the
 * face carries both the fill and the coloured edge, so EdgeColor and EdgeWidth act on the inner
 * border, not the outer one.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace ValreNex.OptionNavigator.Views.GenericControls
{
    /// <summary>
    /// A rounded face (FaceBrush) framed by an edge of EdgeWidth in EdgeColor, drawn behind a panel.
    /// </summary>
    public class BeveledRect : Border
    {
        private readonly Border m_face = new Border();
        private Color m_edgeColor = Colors.Gray;

        public BeveledRect()
        {
            Child = m_face;
            // Binding to this control's own CornerRadius keeps the face's corners matching the
            // outer border whenever CornerRadius changes later.
            m_face.SetBinding(CornerRadiusProperty, new Binding("CornerRadius") { Source = this });
            m_face.BorderBrush = new SolidColorBrush(m_edgeColor);
            m_face.BorderThickness = new Thickness(2);
        }

        public Brush FaceBrush
        {
            get { return m_face.Background; }
            set { m_face.Background = value; }
        }

        public Color EdgeColor
        {
            get { return m_edgeColor; }
            set
            {
                m_edgeColor = value;
                m_face.BorderBrush = new SolidColorBrush(value);
            }
        }

        public double EdgeWidth
        {
            // Only the left thickness is read back; the setter always makes all four sides equal.
            get { return m_face.BorderThickness.Left; }
            set { m_face.BorderThickness = new Thickness(value); }
        }
    }
}
