/*
 * A polyline for label leader lines and markers that hit testing never selects, drawn at z-order
 * 80, whose color sets a cached style with a fixed 1.0 stroke width.
 */
using System.Windows;
using System.Windows.Media;
using DynamicGeometry;
using GALDALOR.Nauticus.HullGeometry.Styles;

namespace GALDALOR.Nauticus.HullGeometry.Figures
{
    public class LabelPolyline : Polyline
    {
        const double StrokeWidth = 1.0;

        public override IFigure HitTest(Point point)
        {
            return null;
        }

        protected override int DefaultZOrder()
        {
            return 80;
        }

        public void SetColor(Color color)
        {
            Style = StyleCache.GetLineStyle(StrokeWidth, color);
        }
    }
}
