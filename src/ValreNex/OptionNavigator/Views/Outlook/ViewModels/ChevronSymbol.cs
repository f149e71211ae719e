/*
 * Builds small white double-chevron glyphs, an upward pair and a downward pair, each returned as a
 * new Canvas holding one Path. Each glyph is four line segments drawn around the canvas origin,
 * spanning x from -3 to 3 and y from -4 to 4, so it reaches up and left of the canvas's top-left
 * corner and the caller has to position it with that in mind. The white stroke needs a darker
 * background to be seen.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
namespace ValreNex.OptionNavigator.Views.Outlook.ViewModels
{
    class ChevronSymbol
    {
        public static Canvas CreateUpChevron()
        {
            Canvas upChevronCanvas = new Canvas();
            System.Windows.Shapes.Path upChevronPath = new System.Windows.Shapes.Path();

            GeometryGroup upChevronGeometryGroup = new GeometryGroup();
            // WPF's y axis points down, so (0,-4) lies above (-3,0) and (3,0): these two lines
            // form an upper caret whose tip points up, and the next two repeat it 4 units lower.
            LineGeometry upChevronGeometry1 = new LineGeometry(new Point(-3, 0), new Point(0, -4));
            LineGeometry upChevronGeometry2 = new LineGeometry(new Point(0, -4), new Point(3, 0));
            LineGeometry upChevronGeometry3 = new LineGeometry(new Point(-3, 4), new Point(0, 0));
            LineGeometry upChevronGeometry4 = new LineGeometry(new Point(0, 0), new Point(3, 4));


            upChevronGeometryGroup.Children.Add(upChevronGeometry1);
            upChevronGeometryGroup.Children.Add(upChevronGeometry2);
            upChevronGeometryGroup.Children.Add(upChevronGeometry3);
            upChevronGeometryGroup.Children.Add(upChevronGeometry4);

            upChevronPath.Data = upChevronGeometryGroup;
            upChevronPath.Visibility = Visibility.Visible;
            upChevronPath.Stroke = new SolidColorBrush(Colors.White);

            upChevronCanvas.Children.Add(upChevronPath);

            return upChevronCanvas;
        }
        public static Canvas CreateDownChevron()
        {
            // A new Canvas, Path and brush are made on each call, so every caller gets its own
            // element to place in its own parent.
            Canvas downChevronCanvas = new Canvas();
            System.Windows.Shapes.Path downChevronPath = new System.Windows.Shapes.Path();

            GeometryGroup downChevronGeometryGroup = new GeometryGroup();
            // Mirror of the up chevron: each pair of lines meets at its lowest point, giving two V
            // shapes, the second 4 units below the first.
            LineGeometry downChevronGeometry1 = new LineGeometry(new Point(-3, -4), new Point(0, 0));
            LineGeometry downChevronGeometry2 = new LineGeometry(new Point(0, 0), new Point(3, -4));
            LineGeometry downChevronGeometry3 = new LineGeometry(new Point(-3, 0), new Point(0, 4));
            LineGeometry downChevronGeometry4 = new LineGeometry(new Point(0, 4), new Point(3, 0));

            downChevronGeometryGroup.Children.Add(downChevronGeometry1);
            downChevronGeometryGroup.Children.Add(downChevronGeometry2);
            downChevronGeometryGroup.Children.Add(downChevronGeometry3);
            downChevronGeometryGroup.Children.Add(downChevronGeometry4);

            downChevronPath.Data = downChevronGeometryGroup;
            downChevronPath.Visibility = Visibility.Visible;
            downChevronPath.Stroke = new SolidColorBrush(Colors.White);

            downChevronCanvas.Children.Add(downChevronPath);
            return downChevronCanvas;
        }
    }
}
