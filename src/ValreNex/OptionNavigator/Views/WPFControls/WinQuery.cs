using System.Windows;
using System.Windows.Controls;
using ValreNex.OptionNavigator.CoreResources.EventHelpers;
using ValreNex.OptionNavigator.Views.GenericControls;

namespace ValreNex.OptionNavigator.Views.WPFControls
{
    /// <summary>
    /// A modal message with a row of buttons (and, for ShowInput, a text box). The callback gets the
    /// text of the button pressed, or for an input the text entered (null when cancelled or closed).
    /// </summary>
    public class WinQuery : UserControl, IWindowContent
    {
        private readonly string m_title;
        private readonly StackPanel m_buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
        private readonly DockPanel m_main = new DockPanel { Margin = new Thickness(8), MinWidth = 300, MaxWidth = 600 };
        private TextBox m_input;

        public WinQuery(string message, string title)
        {
            m_title = title;
            DockPanel.SetDock(m_buttons, Dock.Bottom);
            m_main.Children.Add(m_buttons);
            TextBlock text = new TextBlock { Text = message, TextWrapping = TextWrapping.Wrap, Margin = new Thickness(0, 0, 0, 8) };
            DockPanel.SetDock(text, Dock.Top);
            m_main.Children.Add(text);
            Content = m_main;
        }

        public event SingleEventArgHandler<object> ContentClosed;

        public static void Show(string message)
        {
            Show(message, string.Empty);
        }

        public static void Show(string message, string title)
        {
            Show(message, title, null);
        }

        /// <summary>
        /// The message with the buttons given ("OK" when none): the first is the default; the cancel (Esc)
        /// is the button that declines ("No" or "Cancel"), else the last.
        /// </summary>
        public static void Show(string message, string title, SingleEventArgHandler<object> callback, params string[] buttons)
        {
            WinQuery query = new WinQuery(message, title);
            if (buttons == null || buttons.Length == 0)
            {
                buttons = new[] { "OK" };
            }
            int cancel = System.Array.FindIndex(buttons, b => b == "No" || b == "Cancel");
            if (cancel < 0)
            {
                cancel = buttons.Length - 1;
            }
            for (int i = 0; i < buttons.Length; i++)
            {
                query.AddButton(buttons[i], i == 0, i == cancel);
            }
            query.ShowDialog(callback);
        }

        /// <summary>
        /// Asks for a text, starting from the value given.
        /// </summary>
        public static void ShowInput(string message, string title, string value, SingleEventArgHandler<object> callback)
        {
            WinQuery query = new WinQuery(message, title);
            query.m_input = new TextBox { Text = value ?? string.Empty, Margin = new Thickness(0, 0, 0, 8) };
            DockPanel.SetDock(query.m_input, Dock.Top);
            query.m_main.Children.Insert(1, query.m_input);
            query.AddButton("OK", true, false);
            query.AddButton("Cancel", false, true);
            query.ShowDialog(callback);
        }

        public void AddButton(string text, bool isDefault, bool isCancel)
        {
            AddButton(text, isDefault, isCancel, null);
        }

        /// <summary>
        /// A button that closes the query with its text, after the click handler given.
        /// </summary>
        public void AddButton(string text, bool isDefault, bool isCancel, RoutedEventHandler click)
        {
            Button button = new Button { Content = text, IsDefault = isDefault, IsCancel = isCancel, MinWidth = 75, Margin = new Thickness(4, 0, 0, 0) };
            if (click != null)
            {
                button.Click += click;
            }
            button.Click += (sender, e) => Close(m_input == null ? text : isCancel ? null : m_input.Text);
            m_buttons.Children.Add(button);
        }

        public void ShowDialog(SingleEventArgHandler<object> callback)
        {
            IWindowHost host = WindowHostFactory.GetModalWindow(this, callback);
            host.WindowTitle = m_title;
            host.ShowHost();
        }

        public void CloseContent()
        {
            Close(null);
        }

        private void Close(object result)
        {
            FireEvent.FireSingleEventArg(ContentClosed, this, result);
        }
    }
}
