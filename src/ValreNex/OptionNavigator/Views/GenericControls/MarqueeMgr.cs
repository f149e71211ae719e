using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace ValreNex.OptionNavigator.Views.GenericControls
{
    /// <summary>
    /// A list of rows under a header of columns: each row's cells take the width and visibility
    /// of the header column above them. A row starting a drag passes it to BeginDrag.
    /// </summary>
    public class MarqueeMgr : UserControl
    {
        private readonly StackPanel m_items = new StackPanel();
        private readonly ScrollViewer m_scroll = new ScrollViewer { VerticalScrollBarVisibility = ScrollBarVisibility.Auto };

        public MarqueeMgr()
        {
            Header = new MarqueeHeader();
            m_scroll.Content = m_items;
            DockPanel panel = new DockPanel();
            DockPanel.SetDock(Header, Dock.Top);
            panel.Children.Add(Header);
            panel.Children.Add(m_scroll);
            Content = panel;
            Header.ColumnsChanged += (sender, e) => AlignAll();
        }

        public MarqueeHeader Header { get; private set; }

        /// <summary>
        /// The rows, top first.
        /// </summary>
        public UIElementCollection Children
        {
            get { return m_items.Children; }
        }

        public BeginDragHandler BeginDrag { get; set; }

        public bool ShowVerticalScroll
        {
            get { return m_scroll.VerticalScrollBarVisibility != ScrollBarVisibility.Disabled; }
            set { m_scroll.VerticalScrollBarVisibility = value ? ScrollBarVisibility.Auto : ScrollBarVisibility.Disabled; }
        }

        public void AddItem(IMarqueeItem item)
        {
            AddItem(item, 0);
        }

        /// <summary>
        /// Adds a row; fromEnd counts rows back from the bottom (0 adds it at the bottom).
        /// </summary>
        public void AddItem(IMarqueeItem item, int fromEnd)
        {
            item.BeginDrag = (dragged, offset) =>
            {
                if (BeginDrag != null)
                {
                    BeginDrag(dragged, offset);
                }
            };
            m_items.Children.Insert(System.Math.Max(0, m_items.Children.Count - fromEnd), (UIElement)item);
            Align(item);
        }

        public void RemoveItem(IMarqueeItem item)
        {
            m_items.Children.Remove((UIElement)item);
        }

        public void ClearItems()
        {
            m_items.Children.Clear();
        }

        private void AlignAll()
        {
            foreach (UIElement item in m_items.Children)
            {
                if (item is IMarqueeItem)
                {
                    Align((IMarqueeItem)item);
                }
            }
        }

        /// <summary>
        /// A header column as wide as the row's cell under it, and the cell shown as its column is.
        /// </summary>
        private void Align(IMarqueeItem item)
        {
            List<UIElement> cells = item.Columns;
            if (cells == null)
            {
                return;
            }
            for (int i = 0; i < cells.Count && i < Header.Columns.Count; i++)
            {
                FrameworkElement column = Header.Columns[i] as FrameworkElement;
                FrameworkElement cell = cells[i] as FrameworkElement;
                if (column != null && cell != null)
                {
                    column.Width = cell.Width;
                    cell.Visibility = column.Visibility;
                }
            }
        }
    }
}
