using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace ValreNex.OptionNavigator.Views.GenericControls
{
    /// <summary>
    /// A button that opens a drop-down panel (DrawerContent); the button shows the text of the
    /// SummaryControl, so the drawer's state can be read while it is shut.
    /// </summary>
    public class Drawer : UserControl
    {
        private readonly ToggleButton m_button = new ToggleButton { Content = "..." };
        private readonly Popup m_popup = new Popup { StaysOpen = false };

        public Drawer()
        {
            m_popup.PlacementTarget = m_button;
            m_popup.SetBinding(Popup.IsOpenProperty, new Binding("IsChecked") { Source = m_button, Mode = BindingMode.TwoWay });
            Grid grid = new Grid();
            grid.Children.Add(m_button);
            grid.Children.Add(m_popup);
            Content = grid;
        }

        public UIElement DrawerContent
        {
            get { return m_popup.Child; }
            set { m_popup.Child = value; }
        }

        /// <summary>
        /// The control whose content the button shows.
        /// </summary>
        public ContentControl SummaryControl
        {
            set { m_button.SetBinding(ContentProperty, new Binding("Content") { Source = value }); }
        }
    }
}
