using System;
using System.Windows;
using System.Windows.Controls;
using ValreNex.OptionNavigator.CoreResources.EventHelpers;
using ValreNex.OptionNavigator.Views.GenericControls;

namespace ValreNex.OptionNavigator.Views.WPFControls
{
    /// <summary>
    /// A titled progress bar shown in a window host while a long calculation runs; it closes its
    /// host when the value reaches the maximum.
    /// </summary>
    public class OEProgressBar : UserControl, IWindowContent
    {
        private readonly ProgressBar m_bar;

        public OEProgressBar(double minimum, double maximum, double value, string title)
        {
            m_bar = new ProgressBar { Minimum = minimum, Maximum = maximum, Value = value, Height = 20, Width = 300, Margin = new Thickness(8) };
            StackPanel panel = new StackPanel();
            panel.Children.Add(new TextBlock { Text = title, Margin = new Thickness(8, 8, 8, 0) });
            panel.Children.Add(m_bar);
            Content = panel;
        }

        public event SingleEventArgHandler<object> ContentClosed;

        /// <summary>
        /// The host the bar is shown in.
        /// </summary>
        public IWindowHost ParentHost { get; set; }

        public void SetProgressBarValue(double value)
        {
            m_bar.Value = Math.Min(m_bar.Maximum, Math.Max(m_bar.Minimum, value));
            if (value >= m_bar.Maximum)
            {
                CloseContent();
            }
        }

        public void CloseContent()
        {
            FireEvent.FireSingleEventArg(ContentClosed, this, null);
        }
    }
}
