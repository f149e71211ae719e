/*
 * Gives the data service the host window's size, position, DPI, focus and visibility, with calls
 * to bring it forward, restore it and queue a delegate.
 */
using System;

namespace ValreNex.OptionNavigator.Models.DataProvider
{
    /// <summary>
    /// The window that hosts the program, as the data service sees it.
    /// </summary>
    public interface IHostForm
    {
        float DpiX { get; }
        float DpiY { get; }
        int Left { get; }
        int Top { get; }
        int Height { get; }
        int Width { get; }
        bool TopMost { get; set; }
        bool Enabled { get; set; }
        bool ContainsFocus { get; }
        bool TopLevel { get; set; }
        bool Visible { get; set; }
        /// <summary>
        /// Read-only here, so callers leave the minimized state only through RestoreFromMinimized.
        /// </summary>
        bool IsMinimized { get; }
        void DoBeginInvoke(Delegate method, params object[] args);
        void Activate();
        bool Focus();
        void BringToFront();
        void RestoreFromMinimized();
    }
}
