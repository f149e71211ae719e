using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace ValreNex.OptionNavigator.Views.Scanner.Views
{
    /// <summary>
    /// Interaction logic for DeepMenuItem.xaml
    /// </summary>
    public partial class DeepMenuItem : UserControl
    {
        #region Contructors
        public DeepMenuItem()
        {
            InitializeComponent();
            IsChevronVisible = false;
            m_bkBrush.StartPoint = new Point(0.0, 0.0);
            m_bkBrush.EndPoint = new Point(0, 1);
            // Gradient from dark blue through light blue to white near the bottom; the last stop
            // at 0.1 sorts between the first two stops.
            m_bkBrush.GradientStops.Add(new GradientStop(Color.FromRgb(20, 66, 92), 0.0));
            m_bkBrush.GradientStops.Add(new GradientStop(Color.FromRgb(20, 66, 92), 0.6));
            m_bkBrush.GradientStops.Add(new GradientStop(Color.FromRgb(78, 164, 216), 0.85));
            m_bkBrush.GradientStops.Add(new GradientStop(Colors.White, .95));
            m_bkBrush.GradientStops.Add(new GradientStop(Color.FromRgb(20, 66, 92), 0.1));
            // Runs the Menu setter on the initial submenu so its events are hooked and it is
            // placed in the popup.
            Menu = m_deepMenu;
            // The popup opens against the chevron column instead of the mouse position.
            d_contextMenu.PlacementTarget = d_gridExpander;
        }
        public DeepMenuItem(string text)
            : this()
        {
            this.ItemContent = text;
        }
        #endregion

        #region Member Variables
        DeepMenu m_deepMenu = new DeepMenu();
        /// <summary>
        /// The brush for when the mouse is hovered over the DeepMenuItem
        /// </summary>
        LinearGradientBrush m_bkBrush = new LinearGradientBrush();
        #endregion

        #region Behavior
        /// <summary>
        /// Gets an sets the visibility of the Menu expands chevron.
        /// </summary>
        bool IsChevronVisible
        {
            get { return d_pathChevron.IsVisible; }
            // Hidden rather than Collapsed keeps the chevron column its width, so item texts stay
            // aligned whether or not a submenu exists.
            set { d_pathChevron.Visibility = value ? Visibility.Visible : Visibility.Hidden; }
        }
        /// <summary>
        /// Gets or sets if the ContextMenu is open.
        /// </summary>
        public bool IsOpen
        {
            get { return this.ContextMenu.IsOpen; }
            set { this.ContextMenu.IsOpen = value; }
        }
        /// <summary>
        /// Gets or sets the content of the item.
        /// </summary>
        public string ItemContent
        {
            get { return d_lblText.Content as string; }
            set { d_lblText.Content = value; }
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the DeepMenu.
        /// </summary>
        public DeepMenu Menu
        {
            get { return m_deepMenu; }
            set
            {
                // A null menu is rejected before the old one is unhooked, so a failed assignment
                // leaves the item unchanged.
                if (value == null)
                    throw new ArgumentNullException();
                // Unhook before replacing so the old submenu no longer drives this item's chevron
                // or selection.
                m_deepMenu.ItemSelected -= new EventHandler(m_deepMenu_ItemSelected);
                m_deepMenu.ItemAdded -= new EventHandler(m_deepMenu_ItemAdded);
                m_deepMenu = value;
                m_deepMenu.ItemAdded += new EventHandler(m_deepMenu_ItemAdded);
                m_deepMenu.ItemSelected += new EventHandler(m_deepMenu_ItemSelected);
                //Clear out the content
                d_gridPopupContent.Children.Clear();
                //Add our new deep menu
                d_gridPopupContent.Children.Add(m_deepMenu);
                //Set if the chevron is visible if there are any items on the menu
                IsChevronVisible = (m_deepMenu.Items.Count > 0);
            }
        }
        #endregion

        #region Events
        /// <summary>
        /// Fires when the submenu has started expanding.
        /// </summary>
        public event EventHandler Expanding;
        /// <summary>
        /// Fires when the user has selected an item.
        /// </summary>
        public event EventHandler ItemSelected;
        #endregion
        
        /// <summary>
        /// Since removals raise no ItemAdded, the chevron does not hide when items are taken away.
        /// </summary>
        private void m_deepMenu_ItemAdded(object sender, EventArgs e)
        {
            if (m_deepMenu.Items.Count > 0)
            {
                IsChevronVisible = true;
            }
            else
                IsChevronVisible = false;
        }

        /// <summary>
        /// Relays a selection from any depth of submenus up to this item's own listeners.
        /// </summary>
        private void m_deepMenu_ItemSelected(object sender, EventArgs e)
        {
            if (ItemSelected != null)
                ItemSelected(sender, e);
        }

        private void UserControl_MouseEnter(object sender, MouseEventArgs e)
        {
            this.Background = m_bkBrush;
            
        }

        private void UserControl_MouseLeave(object sender, MouseEventArgs e)
        {
            // Clears any effect as well as the hover background.
            this.Effect = null;
            this.Background = Brushes.Transparent;
        }

        private void UserControl_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // An item with a submenu only opens it; only a leaf item reports itself as selected.
            if (Menu != null && Menu.Items.Count > 0)
            {
                //Fire the event to make sure we have a selected control before the menu opens
                if (Expanding != null)
                    Expanding(this, EventArgs.Empty);
                // Opened directly because a left click does not open a ContextMenu on its own.
                this.ContextMenu.IsOpen = true;
            }
            else
            {
                if (ItemSelected != null)
                    ItemSelected(this, EventArgs.Empty);
            }
        }
    }
}
