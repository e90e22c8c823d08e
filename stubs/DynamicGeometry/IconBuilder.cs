// Stand-in for the DynamicGeometry figure library: the builder of the small icons of its pointer behaviours.
using System.Windows.Controls;
using System.Windows.Media;

namespace DynamicGeometry
{
    public class IconBuilder
    {
        private const double Size = 16;

        public Canvas Canvas { get; } = new Canvas { Width = Size, Height = Size };

        public static IconBuilder BuildIcon() => new IconBuilder();

        /// <summary>Adds a point at the given fraction of the icon's width and height.</summary>
        public IconBuilder Point(double x, double y)
        {
            var shape = Factory.CreatePointShape();
            shape.Width = shape.Height = Size / 3;
            System.Windows.Controls.Canvas.SetLeft(shape, x * Size - shape.Width / 2);
            System.Windows.Controls.Canvas.SetTop(shape, y * Size - shape.Height / 2);
            Canvas.Children.Add(shape);
            return this;
        }
    }
}
