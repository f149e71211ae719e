using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Threading;

namespace ValreNex.OptionNavigator.Views.Scanner.Views
{
    /// <summary>
    /// Interaction logic for DeepMenu.xaml
    /// </summary>
    public partial class DeepMenu : UserControl
    {
        #region Constructors
        /// <summary>
        /// Constructor
        /// </summary>
        public DeepMenu()
        {
            InitializeComponent();
            // Replaces the collection from the field initializer so the handler is attached to the
            // one actually in use.
            m_colItems = new ObservableCollection<DeepMenuItem>();
            m_colItems.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(Items_CollectionChanged);
        }

        /// <summary>
        /// Only additions are handled; removing or clearing items leaves their rows on screen.
        /// </summary>
        private void Items_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems == null)
                return;
            // Each new item gets its event hookup and a bordered row in the stack panel.
            foreach (DeepMenuItem item in e.NewItems)
            {
                AddMenuItem(item);
            }
        }

        #endregion

        #region Member variables
        /// <summary>
        /// List of items in the Deep Menu
        /// </summary>
        ObservableCollection<DeepMenuItem> m_colItems = new ObservableCollection<DeepMenuItem>();
        #endregion

        #region Properites

        public ObservableCollection<DeepMenuItem> Items
        {
            get { return m_colItems; }
            set
            {
                // Detaches from the old collection so its changes stop adding rows, then shows the
                // new collection's items in place of the old rows.
                Items.CollectionChanged -= new System.Collections.Specialized.NotifyCollectionChangedEventHandler(Items_CollectionChanged);
                d_stackMain.Children.Clear();
                m_colItems = value;
                m_colItems.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(Items_CollectionChanged);
                foreach (DeepMenuItem item in m_colItems)
                    AddMenuItem(item);
            }
        }
        #endregion

        #region Events
        /// <summary>
        /// Fires when an item is added.
        /// </summary>
        public event EventHandler ItemAdded;
        /// <summary>
        /// Fires when an item is selected.
        /// </summary>
        public event EventHandler ItemSelected;
        #endregion

        #region Menu Methods
        /// <summary>
        /// Adds a DeepMenuItem to the menu.
        /// </summary>
        /// <param name="item">Item to add.</param>
        /// <returns>The added menu item.</returns>
        private DeepMenuItem AddMenuItem(DeepMenuItem item)
        {
            // The menu listens to every item so opening one submenu can first close the others,
            // and selections bubble up.
            item.Expanding += new EventHandler(DeepMenuItem_Expanded);
            item.ItemSelected += new EventHandler(DeepMenuItem_Selected);
            //Wrap the item in a border and add it to the menu
            AddMenuItem(item as FrameworkElement);
            return item;
        }
        private void AddMenuItem(FrameworkElement item)
        {
            Border border = new Border();
            // Looks up the resource on this control only; without a "LinearBackground" entry the
            // background is null.
            border.Background = this.Resources["LinearBackground"] as Brush;
            border.Margin = new Thickness(0.0);
            border.Child = item;
            border.BorderBrush = Brushes.Black;
            border.BorderThickness = new Thickness(1.0);
            item.HorizontalAlignment = HorizontalAlignment.Stretch;
            item.VerticalAlignment = VerticalAlignment.Stretch;
            d_stackMain.Children.Add(border);
            // Lets an owning DeepMenuItem show its chevron once the first row arrives.
            if (ItemAdded != null)
                ItemAdded(this, EventArgs.Empty);
        }
        /// <summary>
        /// Closes every item's submenu, including the one about to open, which reopens right after
        /// this runs.
        /// </summary>
        private void DeepMenuItem_Expanded(object sender, EventArgs e)
        {
            foreach (UIElement item in d_stackMain.Children)
            {
                Border border = item as Border;
                if (border != null && border.Child is DeepMenuItem)
                    (border.Child as DeepMenuItem).IsOpen = false;
            }
        }
        private void DeepMenuItem_Selected(object sender, EventArgs e)
        {
            // Passes the original sender so the item actually chosen reaches the outermost
            // listener.
            if (ItemSelected != null)
                ItemSelected(sender, e);
        }
        #endregion
    }
}
