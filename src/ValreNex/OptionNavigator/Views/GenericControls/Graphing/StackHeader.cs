using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ValreNex.OptionNavigator.Views.GenericControls.Graphing
{
    /// <summary>
    /// A small box of a title over a text, shown at the head of an ordinal line.
    /// </summary>
    public class StackHeader : UserControl
    {
        private readonly TextBlock m_title = new TextBlock { FontWeight = FontWeights.Bold };
        private readonly TextBlock m_text = new TextBlock();

        public StackHeader(string title, string text, Brush brush)
        {
            m_title.Text = title;
            m_text.Text = text;
            m_title.Foreground = brush;
            m_text.Foreground = brush;
            StackPanel stack = new StackPanel();
            stack.Children.Add(m_title);
            stack.Children.Add(m_text);
            Content = new Border { Child = stack, BorderBrush = brush, BorderThickness = new Thickness(1), Padding = new Thickness(2), Background = Brushes.Black };
        }

        /// <summary>
        /// The title's text block.
        /// </summary>
        public TextBlock Title
        {
            get { return m_title; }
        }
    }
}
