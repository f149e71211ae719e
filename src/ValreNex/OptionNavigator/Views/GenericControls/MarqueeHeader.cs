/*
 * Keeps a marquee's header columns in a horizontal stack and raises ColumnsChanged after each
 * insert or remove. MarqueeMgr answers that event by realigning the width and visibility of every
 * row's cells.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace ValreNex.OptionNavigator.Views.GenericControls
{
    /// <summary>
    /// The header row of a marquee: its columns side by side.
    /// </summary>
    public class MarqueeHeader : UserControl
    {
        private readonly StackPanel m_columns = new StackPanel { Orientation = Orientation.Horizontal };

        public MarqueeHeader()
        {
            Content = m_columns;
        }

        internal event EventHandler ColumnsChanged;

        public UIElementCollection Columns
        {
            get { return m_columns.Children; }
        }

        public void InsertColumn(int index, MarqueeColumn column)
        {
            // The index is clamped to the stack. With 3 columns, -1 inserts first and 10 appends
            // at the end.
            m_columns.Children.Insert(Math.Max(0, Math.Min(index, m_columns.Children.Count)), column);
            OnColumnsChanged();
        }

        public void RemoveColumn(MarqueeColumn column)
        {
            // The event is raised even when the column was not in the header.
            m_columns.Children.Remove(column);
            OnColumnsChanged();
        }

        private void OnColumnsChanged()
        {
            if (ColumnsChanged != null)
            {
                ColumnsChanged(this, EventArgs.Empty);
            }
        }
    }
}
