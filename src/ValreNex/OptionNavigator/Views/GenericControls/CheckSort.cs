/*
 * Shows CheckSortItem entries in a ListBox with Up and Down buttons docked on its right; each
 * press moves the selected entry one place, and GetAllItems returns the entries in their current
 * order, ticked or not.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace ValreNex.OptionNavigator.Views.GenericControls
{
    /// <summary>
    /// A list of items to tick and put in order (with the Up and Down buttons).
    /// </summary>
    public class CheckSort : UserControl
    {
        private readonly ListBox m_list = new ListBox();

        public CheckSort()
        {
            Button up = new Button { Content = "Up", Margin = new Thickness(2) };
            Button down = new Button { Content = "Down", Margin = new Thickness(2) };
            up.Click += (sender, e) => Move(-1);
            down.Click += (sender, e) => Move(1);
            StackPanel buttons = new StackPanel();
            buttons.Children.Add(up);
            buttons.Children.Add(down);
            DockPanel panel = new DockPanel();
            // The buttons are added first with Dock.Right so that the list, added last, fills the
            // rest of the DockPanel.
            DockPanel.SetDock(buttons, Dock.Right);
            panel.Children.Add(buttons);
            panel.Children.Add(m_list);
            Content = panel;
        }

        /// <summary>
        /// The items in their order.
        /// </summary>
        public List<CheckSortItem> GetAllItems()
        {
            return m_list.Items.Cast<CheckSortItem>().ToList();
        }

        public void AddItem(CheckSortItem item)
        {
            m_list.Items.Add(item);
        }

        public void ClearItems()
        {
            m_list.Items.Clear();
        }

        private void Move(int step)
        {
            CheckSortItem item = m_list.SelectedItem as CheckSortItem;
            // The target index is checked against the count before removal: with three items,
            // moving the second down gives index 2, and after the remove leaves two items
            // Insert(2) appends it. Nothing moves with no selection or at the list's end.
            int index = m_list.SelectedIndex + step;
            if (item == null || index < 0 || index >= m_list.Items.Count)
            {
                return;
            }
            m_list.Items.Remove(item);
            m_list.Items.Insert(index, item);
            m_list.SelectedItem = item;
        }
    }
}
