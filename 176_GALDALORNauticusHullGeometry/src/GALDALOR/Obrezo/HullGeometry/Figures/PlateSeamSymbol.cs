/*
 * Draws a small triangular seam marker placed at a distance Magnitude from its Source point along
 * Direction, and rotated to face that direction. The marker can be deselected but never selected.
 */
using System.Windows.Media;
using DynamicGeometry;

namespace GALDALOR.Obrezo.HullGeometry.Figures
{
    /// <summary>
    /// PlateSeamSymbol (&gt;)
    /// </summary>
    public class PlateSeamSymbol : TranslatedPoint
    {
        protected override System.Windows.Shapes.Shape CreateShape()
        {
            // The tip is at the origin and the base is 6 units along +X, 6 units tall.
            var polygon = new System.Windows.Shapes.Polygon { Width = 7, Height = 7 };

            polygon.Points.Add(new System.Windows.Point(0, 0));
            polygon.Points.Add(new System.Windows.Point(6, -3));
            polygon.Points.Add(new System.Windows.Point(6, 3));
            return polygon;
        }

        public override void Recalculate()
        {
            if (Source != null)
            {
                // Without a source the existing coordinates are kept and only the existence check
                // and the rotation run.
                Coordinates = Source.Coordinates.GetTranslationPoint(Magnitude, Direction);
            }
            Exists = Coordinates.Exists();
            if (Shape is System.Windows.Shapes.Polygon)
            { 
                // Direction is in radians and RotateTransform takes degrees; for example, pi/2
                // becomes 90.
                Shape.RenderTransform = new RotateTransform(Direction * 180 / System.Math.PI);
            }
        }

        public override void UpdateVisual()
        {
            // Hidden or non-existent symbols are not moved.
            if (!Visible || !Exists) return;
            shape.MoveTo(ToPhysical(Coordinates));
        }

        public override bool Selected
        {
            get { return base.Selected; }
            // Setting true is ignored, so clicks and hover highlighting never mark the symbol as
            // selected.
            set { if (!value) base.Selected = false; }

        }
    }
}
