/*
 * Treats three UV points as collinear when the absolute value of their cross product, twice the
 * triangle's area, is below tolerance.
 */
using System;

namespace GALDALOR.Commons.SurfaceGeometry.Helpers
{
    public class Point2DLinearity
    {
        public static bool PointsAreLinear(PointUV p1, PointUV p2, PointUV p3, double tolerance)
        {
            return Math.Abs((p2.U - p1.U) * (p3.V - p1.V) - (p2.V - p1.V) * (p3.U - p1.U)) < tolerance;
        }
    }
}
