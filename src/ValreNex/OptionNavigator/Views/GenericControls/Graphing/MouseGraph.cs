/*
 * Subscribes to its parent element's mouse events once it is loaded and forwards each one to
 * OnPanelMouse with a stage code. Only the right button is forwarded, with enter, leave and move.
 * Unloading detaches the handlers. ValueAt turns a mouse position into panel units for subclasses.
 */
using System;
using System.Windows;
using System.Windows.Input;

namespace ValreNex.OptionNavigator.Views.GenericControls.Graphing
{
    /// <summary>
    /// A graph that follows the mouse over the panel it is on: the panel's mouse entering, leaving
    /// and moving, and its right button going down and up.
    /// </summary>
    public abstract class MouseGraph : Graph
    {
        /// <summary>
        /// Stage codes passed to OnPanelMouse.
        /// </summary>
        protected const int Enter = 0;
        protected const int Leave = 1;
        protected const int Move = 2;
        protected const int Down = 3;
        protected const int Up = 4;
        private UIElement m_panel;

        protected MouseGraph()
        {
            // If the parent is not a UIElement, nothing is hooked.
            Loaded += (sender, e) => Hook(Parent as UIElement);
            // Passing null only unhooks, so an unloaded graph stops receiving panel events.
            Unloaded += (sender, e) => Hook(null);
        }

        protected abstract void OnPanelMouse(MouseEventArgs e, int stage);

        /// <summary>
        /// The point under the mouse, in the panel's units.
        /// </summary>
        protected Point ValueAt(MouseEventArgs e)
        {
            Point position = e.GetPosition(this);
            // Divides by the scaling and negates Y. For example, a position of (120, -40) with a
            // scaling of (20, 10) gives (6, 4).
            return new Point(position.X / m_ptScaling.X, -position.Y / m_ptScaling.Y);
        }

        protected void Raise(EventHandler handler)
        {
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        private void Hook(UIElement panel)
        {
            // The old panel is unhooked first, so loading again never subscribes twice.
            if (m_panel != null)
            {
                m_panel.MouseEnter -= Panel_MouseEnter;
                m_panel.MouseLeave -= Panel_MouseLeave;
                m_panel.MouseMove -= Panel_MouseMove;
                m_panel.MouseRightButtonDown -= Panel_MouseRightButtonDown;
                m_panel.MouseRightButtonUp -= Panel_MouseRightButtonUp;
            }
            m_panel = panel;
            if (m_panel != null)
            {
                m_panel.MouseEnter += Panel_MouseEnter;
                m_panel.MouseLeave += Panel_MouseLeave;
                m_panel.MouseMove += Panel_MouseMove;
                m_panel.MouseRightButtonDown += Panel_MouseRightButtonDown;
                m_panel.MouseRightButtonUp += Panel_MouseRightButtonUp;
            }
        }

        private void Panel_MouseEnter(object sender, MouseEventArgs e)
        {
            OnPanelMouse(e, Enter);
        }

        private void Panel_MouseLeave(object sender, MouseEventArgs e)
        {
            OnPanelMouse(e, Leave);
        }

        private void Panel_MouseMove(object sender, MouseEventArgs e)
        {
            OnPanelMouse(e, Move);
        }

        private void Panel_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            OnPanelMouse(e, Down);
        }

        private void Panel_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            OnPanelMouse(e, Up);
        }
    }
}
