/*
 * Places text labels, each a Border around a TextBlock, as canvas children at points given in the
 * panel's units. UpdateScaling, run on every rescale and whenever a label's measured size changes,
 * turns each point into pixels and sets Canvas.Left and Top from the label's size and Alignment.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ValreNex.OptionNavigator.Views.GenericControls.Graphing
{
    /// <summary>
    /// Texts pinned to points of the panel, beside the point as their alignment says.
    /// </summary>
    public class CommentGraph : Graph
    {
        /// <summary>
        /// Each entry pairs a label's Border with its point, in panel units, and its Alignment.
        /// </summary>
        private readonly List<KeyValuePair<Border, KeyValuePair<Point, Alignment>>> m_listComments = new List<KeyValuePair<Border, KeyValuePair<Point, Alignment>>>();

        /// <summary>
        /// Where the text stands from its point: AlignLeftTop puts its top left corner on it.
        /// </summary>
        public enum Alignment
        {
            Left,
            Right,
            Above,
            Below,
            AlignLeftTop
        }

        /// <summary>
        /// Adds a text at a point; with a border it is framed in its colour.
        /// </summary>
        public void AddComment(string text, Point point, Typeface typeface, double size, Brush brush, Alignment alignment, bool border)
        {
            Border comment = new Border
            {
                Child = new TextBlock { Text = text, FontFamily = typeface.FontFamily, FontStyle = typeface.Style, FontWeight = typeface.Weight, FontSize = size, Foreground = brush },
                BorderBrush = brush,
                BorderThickness = new Thickness(border ? 1 : 0),
                Padding = new Thickness(2)
            };
            m_listComments.Add(new KeyValuePair<Border, KeyValuePair<Point, Alignment>>(comment, new KeyValuePair<Point, Alignment>(point, alignment)));
            Children.Add(comment);
            // ActualWidth and ActualHeight stay zero until the label is measured, so positions are
            // computed again once its real size is known.
            comment.SizeChanged += (sender, e) => UpdateScaling();
            UpdateScaling();
        }

        public void ClearComments()
        {
            m_listComments.ForEach(comment => Children.Remove(comment.Key));
            m_listComments.Clear();
        }

        protected override void UpdateScaling()
        {
            foreach (KeyValuePair<Border, KeyValuePair<Point, Alignment>> comment in m_listComments)
            {
                Point point = Scale(comment.Value.Key);
                double width = comment.Key.ActualWidth;
                double height = comment.Key.ActualHeight;
                double left = point.X - width / 2;
                // Labels are not flipped like the shapes, so the scaled Y is negated to land in
                // the canvas's downward coordinates; by default a label is centred on its point.
                // With the point at (100, 50) pixels and a 40 by 20 label, the default gives left
                // 80 and top -60, Left gives left 56, and Above gives top -74.
                double top = -point.Y - height / 2;
                switch (comment.Value.Value)
                {
                    case Alignment.Left:
                        left = point.X - width - 4;
                        break;
                    case Alignment.Right:
                        left = point.X + 4;
                        break;
                    case Alignment.Above:
                        top = -point.Y - height - 4;
                        break;
                    case Alignment.Below:
                        top = -point.Y + 4;
                        break;
                    // Only this case moves both coordinates, putting the label's top left corner
                    // exactly on the point with no 4-pixel gap.
                    case Alignment.AlignLeftTop:
                        left = point.X;
                        top = -point.Y;
                        break;
                }
                SetLeft(comment.Key, left);
                SetTop(comment.Key, top);
            }
        }
    }
}
