/*
 * Fills shapes for transverse figures and replaces the fill of selected non-point figures that use
 * a solid brush. The replacement is a lighter yellow (255, 255, 38) for "TrvPlateStyle" and a
 * darker one (213, 213, 0) otherwise. When the style is not filled, the fill setter is null
 * whatever the selection. The result is added as a setter on the given WPF style.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;
using DynamicGeometry;

namespace GALDALOR.Nauticus.HullGeometry.Figures.Helpers
{
    public class TrvShapeStyle: ShapeStyle
    {
        protected override void HandleFillProperty(Style existingStyle, IFigure figure)
        {
            var fillColor = Fill;
            var colorBrush = fillColor as SolidColorBrush;
            if (figure != null && figure.Selected &&
                !(this is PointStyle) &&
                colorBrush != null)
            {
                if (figure.Style.Name == "TrvPlateStyle")
                {
                    fillColor = new SolidColorBrush(Color.FromRgb(255, 255, 38));
                }
                else
                {
                    fillColor = new SolidColorBrush(Color.FromRgb(213, 213, 0));
                }
            }

            // This check comes after the highlight, so an unfilled style stays unfilled even when
            // selected.
            if (!IsFilled)
            {
                fillColor = null;
            }

            var fillSetter = new Setter(Shape.FillProperty, fillColor);
            existingStyle.Setters.Add(fillSetter);
        }

        
    }
}
