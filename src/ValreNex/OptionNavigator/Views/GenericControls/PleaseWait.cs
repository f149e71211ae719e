/*
 * Shows the fixed bold text "Please wait..." in a rounded, padded box with a border. It holds no
 * state; whoever adds it decides where it goes and when it is removed.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ValreNex.OptionNavigator.Views.GenericControls
{
    /// <summary>
    /// A "Please wait..." notice laid over a screen while it loads.
    /// </summary>
    public class PleaseWait : UserControl
    {
        public PleaseWait()
        {
            Content = new Border
            {
                Background = Brushes.WhiteSmoke,
                BorderBrush = Brushes.SteelBlue,
                BorderThickness = new Thickness(2),
                CornerRadius = new CornerRadius(6),
                Padding = new Thickness(20, 10, 20, 10),
                Child = new TextBlock { Text = "Please wait...", FontSize = 16, FontWeight = FontWeights.Bold }
            };
        }
    }
}
