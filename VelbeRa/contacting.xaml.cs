/*
 * Declares a parameterless void delegate and a WPF window whose constructor only builds the
 * controls defined in its XAML markup.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.ServiceModel;

namespace VelbeRa
{
    public delegate void dataready();

    public partial class contacting : Window
    {
        public contacting()
        {
            InitializeComponent();
        }
    }
}
