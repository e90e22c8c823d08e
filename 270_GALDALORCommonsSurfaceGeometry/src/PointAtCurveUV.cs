/*
 * Pairs a 3D point with a knuckle flag, both fixed at construction, and exposes the point's
 * coordinates directly. ToString prints the point and the flag together in parentheses.
 */
using OBBEBEX.One.Geometry;

namespace GALDALOR.Commons.SurfaceGeometry
{
    public class PointAtCurveUV
    {
        public Point3D Point { get; }
        public bool IsKnuckle { get; }
        public double X => Point.X;
        public double Y => Point.Y;
        public double Z => Point.Z;

        public PointAtCurveUV(Point3D p, bool knuckle)
        {
            Point = p;
            IsKnuckle = knuckle;
        }

        public override string ToString()
        {
            return "("+Point.ToString()+" - "+IsKnuckle.ToString()+")";
        }

    }
}
