/*
 * Builds hosts that show a UI element either framed inside the shared Parent panel or in a window
 * of its own. Each host reports once when it closes. ShowHost picks the place from Parent,
 * IsHighTrust and whether the host is modal. Close tears the host down, unhooks the content, and
 * passes the result to ContentClosed and the caller's callback. A content implementing
 * IWindowContent can end its host by raising ContentClosed; otherwise the X button or the window's
 * own close does. ModalOpening and ModalClosing bracket each modal host.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using ValreNex.OptionNavigator.CoreResources.EventHelpers;

namespace ValreNex.OptionNavigator.Views.GenericControls
{
    /// <summary>
    /// Makes the hosts of dialogs and tool windows. A modal content shows over the shell's screens
    /// in its trusted layer (Parent) when there is one, else in a dialog window; a modeless one
    /// shows in a window when the program has its host's trust, else in the layer. ModalOpening and ModalClosing come
    /// around every modal content.
    /// </summary>
    public static class WindowHostFactory
    {
        /// <summary>
        /// The program's main window, owner of the windows made here.
        /// </summary>
        public static Window RootWindow { get; set; }

        /// <summary>
        /// The shell's layer over its screens, where contents show without a window of their own.
        /// </summary>
        public static Panel Parent { get; set; }

        /// <summary>
        /// When Parent is set, true lets modeless hosts open as real windows. Modal hosts use
        /// Parent whenever it is set, whatever this says.
        /// </summary>
        public static bool IsHighTrust { get; set; }

        /// <summary>
        /// Raised with the content as sender: ModalOpening before a modal host is shown, and
        /// ModalClosing after it is torn down but before the result is reported.
        /// </summary>
        public static event EventHandler ModalOpening;
        public static event EventHandler ModalClosing;

        /// <summary>
        /// A width and height of 0 size the window to its content and leave the layer frame
        /// unsized.
        /// </summary>
        public static IWindowHost GetModalWindow(UIElement content, SingleEventArgHandler<object> onClosed)
        {
            return new WindowHost(content, true, 0, 0, onClosed);
        }

        public static IWindowHost GetModalWindow(UIElement content, int width, int height)
        {
            return new WindowHost(content, true, width, height, null);
        }

        public static IWindowHost GetModelessWindow(UIElement content)
        {
            return GetModelessWindow(content, 0, 0);
        }

        /// <summary>
        /// A tool window; a width or height of 0 sizes it to its content.
        /// </summary>
        public static IWindowHost GetModelessWindow(UIElement content, int width, int height)
        {
            return new WindowHost(content, false, width, height, null);
        }

        /// <summary>
        /// The title is set before ShowHost because the layer's title bar and the window read
        /// WindowTitle only when they are built.
        /// </summary>
        public static void ShowModalWindow(UIElement content, string title, SingleEventArgHandler<object> onClosed)
        {
            IWindowHost host = GetModalWindow(content, onClosed);
            host.WindowTitle = title;
            host.ShowHost();
        }

        /// <summary>
        /// A modal content that needs the trusted layer (the introduction and the history wizards).
        /// </summary>
        public static void ShowModalTrustedWindow(UIElement content, string title, SingleEventArgHandler<object> onClosed)
        {
            // Takes the same path as ShowModalWindow: the content lands in Parent when that is
            // set, and in a dialog window otherwise.
            ShowModalWindow(content, title, onClosed);
        }

        private class WindowHost : IWindowHost
        {
            private readonly UIElement m_content;
            private readonly bool m_modal;
            private readonly int m_width;
            private readonly int m_height;
            private readonly SingleEventArgHandler<object> m_onClosed;
            private Window m_window;
            private Border m_layerPanel;
            /// <summary>
            /// Set first thing in Close. It stops a second close, from the user or the content,
            /// from tearing the host down and reporting again.
            /// </summary>
            private bool m_closed;

            public WindowHost(UIElement content, bool modal, int width, int height, SingleEventArgHandler<object> onClosed)
            {
                m_content = content;
                m_modal = modal;
                m_width = width;
                m_height = height;
                m_onClosed = onClosed;
                WindowTitle = string.Empty;
                // Subscribing lets the content end the host itself. Close unsubscribes, so later
                // ContentClosed events from this content no longer reach this host.
                IWindowContent windowContent = content as IWindowContent;
                if (windowContent != null)
                {
                    windowContent.ContentClosed += Content_ContentClosed;
                }
            }

            public event SingleEventArgHandler<object> ContentClosed;

            public string WindowTitle { get; set; }

            public void ShowHost()
            {
                if (m_modal)
                {
                    // Raised before either path is taken. With a dialog window, ShowHost does not
                    // return until that window closes.
                    FireEvent.FireEventHandler(ModalOpening, m_content, EventArgs.Empty);
                }
                // With Parent set and IsHighTrust true, a modal content goes in the layer and a
                // modeless one in a window. With Parent null, every content goes to a window.
                if (Parent != null && (m_modal || !IsHighTrust))
                {
                    ShowInLayer();
                }
                else
                {
                    ShowInWindow();
                }
            }

            private void ShowInLayer()
            {
                Button close = new Button { Content = "X", Width = 20, Margin = new Thickness(2) };
                close.Click += (sender, e) => CloseByUser();
                DockPanel title = new DockPanel { Background = Brushes.SteelBlue };
                DockPanel.SetDock(close, Dock.Right);
                title.Children.Add(close);
                title.Children.Add(new TextBlock { Text = WindowTitle, Foreground = Brushes.White, Margin = new Thickness(4), FontWeight = FontWeights.Bold });
                DockPanel frame = new DockPanel { Background = SystemColors.ControlBrush };
                DockPanel.SetDock(title, Dock.Top);
                frame.Children.Add(title);
                frame.Children.Add(m_content);
                m_layerPanel = new Border
                {
                    Child = frame,
                    BorderBrush = Brushes.SteelBlue,
                    BorderThickness = new Thickness(2),
                    HorizontalAlignment = HorizontalAlignment.Center,
                    VerticalAlignment = VerticalAlignment.Center
                };
                // Both sizes must be positive; otherwise the frame sizes to its content, centred
                // in Parent.
                if (m_width > 0 && m_height > 0)
                {
                    m_layerPanel.Width = m_width;
                    m_layerPanel.Height = m_height;
                }
                Parent.Children.Add(m_layerPanel);
            }

            private void ShowInWindow()
            {
                m_window = new Window { Title = WindowTitle, Content = m_content };
                if (m_width > 0 && m_height > 0)
                {
                    m_window.Width = m_width;
                    m_window.Height = m_height;
                }
                else
                {
                    m_window.SizeToContent = SizeToContent.WidthAndHeight;
                }
                // The owner is set only once the main window is loaded. Before that, the window
                // opens with no owner at the default place.
                if (RootWindow != null && RootWindow.IsLoaded)
                {
                    m_window.Owner = RootWindow;
                    m_window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                }
                // Fires whether the user or Close shut the window. Clearing Content first frees
                // the element to be hosted again. CloseByUser returns at once if Close already
                // ran.
                m_window.Closed += (sender, e) =>
                {
                    m_window.Content = null;
                    CloseByUser();
                };
                if (m_modal)
                {
                    // ShowDialog blocks until the window closes. By then the Closed handler has
                    // run Close.
                    m_window.ShowDialog();
                }
                else
                {
                    m_window.Show();
                }
            }

            /// <summary>
            /// The user closed the host: the content closes as a cancel would, else the host closes with no result.
            /// </summary>
            private void CloseByUser()
            {
                // Covers a close that arrives after the content has already ended the host.
                if (m_closed)
                {
                    return;
                }
                IWindowContent windowContent = m_content as IWindowContent;
                if (windowContent != null)
                {
                    // A content that answers by raising ContentClosed closes the host with its own
                    // result through Content_ContentClosed, which sets m_closed.
                    windowContent.CloseContent();
                }
                // Checked again because the call above may have closed the host. If it has not,
                // the host closes with a null result.
                if (!m_closed)
                {
                    Close(null);
                }
            }

            private void Content_ContentClosed(object sender, SingleEventArg<object> e)
            {
                if (!m_closed)
                {
                    Close(e.ArgumentT);
                }
            }

            private void Close(object result)
            {
                // Set before anything else, so the window close below, whose Closed handler calls
                // CloseByUser, returns at once.
                m_closed = true;
                if (m_content is IWindowContent)
                {
                    ((IWindowContent)m_content).ContentClosed -= Content_ContentClosed;
                }
                // The content leaves the frame before the frame leaves Parent, so the content is
                // left with no parent and can be shown again.
                if (m_layerPanel != null)
                {
                    ((DockPanel)m_layerPanel.Child).Children.Remove(m_content);
                    Parent.Children.Remove(m_layerPanel);
                }
                // A window the user closed is no longer visible, so it is not closed twice.
                if (m_window != null && m_window.IsVisible)
                {
                    m_window.Close();
                }
                if (m_modal)
                {
                    FireEvent.FireEventHandler(ModalClosing, m_content, EventArgs.Empty);
                }
                // The host's listeners hear first, then the factory caller's callback. Both get
                // the content as sender, with the content's result or null after a user close.
                FireEvent.FireSingleEventArg(ContentClosed, m_content, result);
                FireEvent.FireSingleEventArg(m_onClosed, m_content, result);
            }
        }
    }
}
