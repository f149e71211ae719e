using System.Windows;
using System.Windows.Controls;

namespace ValreNex.Journal.Views
{
    /// <summary>
    /// Interaction logic for OrderEntries.xaml
    /// </summary>
    public partial class OrderEntries : UserControl
    {
        public OrderEntries ()
        {
            // Builds the note fields declared in XAML; this view holds no logic.
            InitializeComponent();
        }
    }
}
