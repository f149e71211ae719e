/*
 * Load stores named colours and frozen brushes in Application.Current.Resources under fixed keys.
 * The Brush helper builds each solid brush and freezes it, and the gradient is frozen the same
 * way.
 */
using System.Windows;
using System.Windows.Media;

namespace ValreNex.OptionNavigator.Views.Styles
{
    /// <summary>
    /// Puts the program's shared resources in the application's resources, once, before the first
    /// screen is made: the colours and brushes that the screens look up by key.
    /// </summary>
    public static class Loader
    {
        public static void Load()
        {
            // Returns when there is no WPF application or when "Blue4" already exists. "Blue4" is
            // one of the keys set below, so its presence skips every assignment, even if another
            // caller put that key there.
            if (Application.Current == null || Application.Current.Resources.Contains("Blue4"))
            {
                return;
            }
            ResourceDictionary resources = Application.Current.Resources;
            resources["Red1"] = Colors.Red;
            resources["Blue1"] = Colors.Blue;
            resources["Brown1"] = Colors.SaddleBrown;
            resources["Red4"] = Colors.DarkRed;
            resources["Blue4"] = Colors.SteelBlue;
            resources["Brown4"] = Colors.Sienna;
            resources["Green5"] = Colors.DarkGreen;
            resources["Background_BrushMonthly"] = Brush(Colors.AliceBlue);
            resources["Background_BrushQuarterly"] = Brush(Colors.Linen);
            resources["Background_BrushWeekly"] = Brush(Colors.MistyRose);
            resources["BrushesGreen"] = Brush(Colors.Honeydew);
            resources["BrushesBlue"] = Brush(Colors.LightSteelBlue);
            // An angle of 90 degrees runs the gradient top to bottom, from Honeydew to LightGreen.
            LinearGradientBrush gradient = new LinearGradientBrush(Colors.Honeydew, Colors.LightGreen, 90);
            gradient.Freeze();
            resources["BrushLightGreenLinearGradientVert"] = gradient;
        }

        private static SolidColorBrush Brush(Color color)
        {
            SolidColorBrush brush = new SolidColorBrush(color);
            // Freezing makes the brush read-only, so all lookups can share it and it can be used
            // from any thread.
            brush.Freeze();
            return brush;
        }
    }
}
