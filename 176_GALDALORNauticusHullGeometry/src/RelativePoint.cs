/*
 * Positions a point at its first dependency plus a fixed Offset each time Recalculate runs, e.g.
 * master (3,4) with offset (1,-2) gives (4,2), and draws it with the dependent-point shape.
 */
using DynamicGeometry;
using System.Windows;
using System.Windows.Shapes;

namespace GALDALOR.Nauticus.HullGeometry
{
    /*
     * RelativePoint (distance from master point).
     */
    public class RelativePoint : PointBase
    {
        public Point Offset { get; set; }
        public override void Recalculate()
        {
            Coordinates = new Point(Point(0).X + Offset.X, Point(0).Y + Offset.Y);
        }
        protected override Shape CreateShape()
        {
            return Factory.CreateDependentPointShape();
        }
    }
}
