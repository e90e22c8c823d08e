using System;
using System.Collections.Generic;
using OBBEBEX.One.Geometry;

namespace GALDALOR.Sesam.Commons.Geometry.Evaluation
{
    /// <summary>
    /// Points along a polyline taken as a linear spline.
    /// </summary>
    public static class LinearSplineInterpolator
    {
        /// <summary>
        /// The polyline divided into the number of segments of equal length: segments + 1 points, its two ends included.
        /// </summary>
        public static List<Point3D> DivideCurve(IList<Point3D> points, int segments)
        {
            var lengths = new double[points.Count];
            for (var i = 1; i < points.Count; i++)
            {
                lengths[i] = lengths[i - 1] + (points[i] - points[i - 1]).Length;
            }

            var total = lengths[points.Count - 1];
            var result = new List<Point3D>(segments + 1);
            var k = 1;
            for (var s = 0; s <= segments; s++)
            {
                var target = total * s / segments;
                while (k < points.Count - 1 && lengths[k] < target)
                {
                    k++;
                }

                var span = lengths[k] - lengths[k - 1];
                var t = span > 0 ? Math.Min(1, Math.Max(0, (target - lengths[k - 1]) / span)) : 0;
                var a = points[k - 1];
                var b = points[k];
                result.Add(new Point3D(a.X + t * (b.X - a.X), a.Y + t * (b.Y - a.Y), a.Z + t * (b.Z - a.Z)));
            }

            return result;
        }
    }
}
