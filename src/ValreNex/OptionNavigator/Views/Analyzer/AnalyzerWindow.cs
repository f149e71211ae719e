/*
 * A WPF tool window that holds one AnalyzerHostControl stretched inside a grid. When the user
 * closes it, the close is cancelled, the window is hidden and Hidden is raised, so the instance
 * survives for reuse. CloseWindow is the way to really close it: it posts a call that removes the
 * Closing handler first. Each size change starts a 500 ms timer, and its tick toggles the
 * control's margin between 0 and 1, which makes WPF lay the control out again.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;
using System.Windows.Controls;

using ValreNex.OptionNavigator.Models.MarketClasses;
using ValreNex.OptionNavigator.Views.GenericControls;

using ValreNex.OptionNavigator.CoreResources;

using ValreNex.OptionNavigator.Controllers.ClientControllers;
using ValreNex.OptionNavigator.Models.MarketClasses.Options;

namespace ValreNex.OptionNavigator.Views.Analyzer
{
    public class AnalyzerWindow : Window
    {
        /// <summary>
        /// Created once in the constructor and exposed through HostControl.
        /// </summary>
        private AnalyzerHostControl             m_hostControl;

        /// <summary>
        /// Also started at the end of the constructor, so the first margin toggle happens 500 ms
        /// after creation.
        /// </summary>
        private DispatcherTimer m_timerSizing = new DispatcherTimer();

        public AnalyzerWindow(ChainMgr chainMgr)
        {
            this.WindowStartupLocation = WindowStartupLocation.Manual;
            this.Width = 1024.0;
            this.Height = 768.0;
            this.ShowInTaskbar = true;
            this.WindowStyle = WindowStyle.ToolWindow;

            this.Closing += new System.ComponentModel.CancelEventHandler(AnalyzerWindow_Closing);
            this.SizeChanged += new SizeChangedEventHandler(AnalyzerWindow_SizeChanged);

            m_timerSizing.Interval = new TimeSpan(0, 0, 0, 0, 500);
            m_timerSizing.Tick += new EventHandler(m_timerSizing_Tick);

            m_hostControl = new AnalyzerHostControl();
            // NaN width and height mean automatic sizing, which lets the Stretch alignments fill
            // the grid.
            m_hostControl.Width = double.NaN;
            m_hostControl.Height = double.NaN;
            m_hostControl.HorizontalAlignment = HorizontalAlignment.Stretch;
            m_hostControl.VerticalAlignment = VerticalAlignment.Stretch;
            m_hostControl.Background = Brushes.Black;
            m_hostControl.Foreground = Brushes.White;
            m_hostControl.SetChainMgr(chainMgr);
            m_hostControl.IsPriceLinesVisible = true;

            Grid gridParent = new Grid();
            gridParent.Background = Brushes.DarkGreen;
            gridParent.Children.Add(m_hostControl);

            this.Content = gridParent;
            m_timerSizing.Start();
        }

        public AnalyzerHostControl HostControl
        {
            get { return m_hostControl; }
        }

        public event EventHandler Hidden;

        public void CloseWindow()
        {
            // Posted through the dispatcher, so the call returns before the window has closed.
            this.Dispatcher.BeginInvoke(new EventHandler(OnCloseWindow), this, EventArgs.Empty);
        }

        private void AnalyzerWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                // Hiding instead of closing keeps the window and its control alive for Hidden
                // listeners.
                e.Cancel = true; // Do not close
                this.Hide(); // Just hide it
                if (this.Hidden != null)
                {
                    this.Hidden(this, EventArgs.Empty);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        private void AnalyzerWindow_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            m_timerSizing.Start();
        }

        void m_timerSizing_Tick(object sender, EventArgs e)
        {
            // Stopped first so the timer ticks once per start instead of repeating.
            m_timerSizing.Stop();

            // The margin alternates so the value always changes. For example, 0 becomes 1, and the
            // next tick turns 1 back into 0.
            if (m_hostControl.Margin.Left == 0)
            {
                m_hostControl.Margin = new System.Windows.Thickness(1);
            }
            else
            {
                m_hostControl.Margin = new System.Windows.Thickness(0);
            }
        }

        private void OnCloseWindow(object sender, EventArgs e)
        {
            try
            {
                // The handlers are removed before Close; otherwise the Closing handler would
                // cancel the close and only hide the window again.
                this.Closing -= new System.ComponentModel.CancelEventHandler(AnalyzerWindow_Closing);
                this.SizeChanged -= new SizeChangedEventHandler(AnalyzerWindow_SizeChanged);

                this.Close();
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }
    }
}
