/*
 * Code-behind for the plain-note editor; it only loads its XAML markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace ValreNex.Journal.Views
{
    public partial class NoteEntries : UserControl
    {
        public NoteEntries()
        {
            InitializeComponent();
        }
    }
}
