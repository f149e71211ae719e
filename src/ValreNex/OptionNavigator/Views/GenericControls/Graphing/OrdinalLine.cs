/*
 * Holds one line of an OrdinalLineGraph: its Line, Label and optional header, which the graph
 * places by calling Place. The setters for Ordinal and Header call Place, so the visuals follow
 * every change. An adjustable line handles its own left-button drag: a press captures the mouse,
 * each move converts the pointer back to a value through OrdinalAt and raises UserChangingOrdinal,
 * and the release raises UserChangedOrdinal.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

namespace ValreNex.OptionNavigator.Views.GenericControls.Graphing
{
    /// <summary>
    /// A line across an ordinal line graph at one value (Ordinal) of the panel's horizontal axis
    /// (a vertical line) or vertical axis (a horizontal line), with its text and an optional
    /// header. An adjustable line is dragged by the user, at most to MaxValue.
    /// </summary>
    public class OrdinalLine
    {
        private readonly OrdinalLineGraph m_graph;
        private readonly bool m_bAdjustable;
        private decimal m_dcOrdinal;
        private UIElement m_header;
        private bool m_bDragging;

        internal OrdinalLine(OrdinalLineGraph graph, bool vertical, decimal ordinal, int thickness, int decimalPlaces, Brush brush, bool showText, string text, bool adjustable, Brush textBackground)
        {
            m_graph = graph;
            IsVertical = vertical;
            // Stored directly, so neither the MaxValue cap nor Place runs here.
            m_dcOrdinal = ordinal;
            DecimalPlaces = decimalPlaces;
            m_bAdjustable = adjustable;
            // With decimal.MaxValue, values are not capped until MaxValue is set.
            MaxValue = decimal.MaxValue;
            // Thickness is at least 1. The cursor shows the drag direction: a vertical line moves
            // left and right.
            Line = new Line { Stroke = brush, StrokeThickness = Math.Max(1, thickness), Cursor = adjustable ? (vertical ? Cursors.SizeWE : Cursors.SizeNS) : null };
            Label = new TextBlock { Text = text, Foreground = brush, Background = textBackground, Visibility = showText ? Visibility.Visible : Visibility.Collapsed };
            // Only adjustable lines react to the mouse.
            if (adjustable)
            {
                Line.MouseLeftButtonDown += Line_MouseLeftButtonDown;
                Line.MouseMove += Line_MouseMove;
                Line.MouseLeftButtonUp += Line_MouseLeftButtonUp;
            }
        }

        /// <summary>
        /// The user is dragging the line (on each move).
        /// </summary>
        public event EventHandler UserChangingOrdinal;

        /// <summary>
        /// The user let the line go.
        /// </summary>
        public event EventHandler UserChangedOrdinal;

        public bool IsVertical { get; private set; }
        public int DecimalPlaces { get; set; }
        public decimal MaxValue { get; set; }

        public decimal Ordinal
        {
            get { return m_dcOrdinal; }
            set
            {
                // The value is capped from above only. For example, MaxValue 100 and a value of
                // 120 give 100. Lowering MaxValue later does not re-cap the current value.
                m_dcOrdinal = Math.Min(MaxValue, value);
                m_graph.Place(this);
            }
        }

        public string Text
        {
            get { return Label.Text; }
            set { Label.Text = value; }
        }

        /// <summary>
        /// A control shown at the line's head (a StackHeader).
        /// </summary>
        public UIElement Header
        {
            get { return m_header; }
            set
            {
                // The old header is taken off the graph first, so replacing it leaves no stale
                // control behind.
                if (m_header != null)
                {
                    m_graph.Children.Remove(m_header);
                }
                m_header = value;
                if (m_header != null)
                {
                    m_graph.Children.Add(m_header);
                }
                m_graph.Place(this);
            }
        }

        internal Line Line { get; private set; }
        internal TextBlock Label { get; private set; }

        public override string ToString()
        {
            // For example, 12.5 with 2 decimal places gives "12.50".
            return m_dcOrdinal.ToString("F" + DecimalPlaces, CultureInfo.CurrentCulture);
        }

        private void Line_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Dragging starts only if the capture succeeded.
            m_bDragging = Line.CaptureMouse();
            e.Handled = true;
        }

        private void Line_MouseMove(object sender, MouseEventArgs e)
        {
            if (!m_bDragging)
            {
                return;
            }
            // Goes through the Ordinal setter, so each move is capped by MaxValue and the line is
            // re-placed before the event is raised.
            Ordinal = m_graph.OrdinalAt(e.GetPosition(m_graph), IsVertical);
            if (UserChangingOrdinal != null)
            {
                UserChangingOrdinal(this, EventArgs.Empty);
            }
        }

        private void Line_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (!m_bDragging)
            {
                return;
            }
            // Cleared before the event, so a repeated release raises nothing.
            m_bDragging = false;
            Line.ReleaseMouseCapture();
            if (UserChangedOrdinal != null)
            {
                UserChangedOrdinal(this, EventArgs.Empty);
            }
        }
    }
}
