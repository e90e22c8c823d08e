using System.Linq;
using GALDALOR.Commons.Plugin.Interfaces.Intersection2D;
using GALDALOR.Commons.Plugin.Interfaces.Projection2D;

namespace GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D
{
    /// <summary>
    /// Parameterized segment extensions
    /// </summary>
    public static class IParameterizedSegment2DExtensions
    {
        #region Intersect

        /// <summary>
        /// Determines if a sample curve intersects another sample curve.  If they do,
        /// the curve parameters and intersection location are returned in one of the out
        /// parameters; usage of the out parameter depends on the overload used.  If they
        /// do not intersect, the return is false and all out parameters' values are null.
        /// Method is adapted from Eberly, 3D Game Engine Design, pages 69-70.
        /// </summary>
        /// <param name="curve1">First parameterized segment</param>
        /// <param name="curve2">Second parameterized segment</param>
        /// <param name="intersectionPoint">The intersection point, if it exists</param>
        /// <returns>True if intersecting, false if not intersecting</returns>
        public static bool Intersect(this IParameterizedSegment2D curve1, IParameterizedSegment2D curve2,
            out IPoint2D intersectionPoint)
        {
            // The bounding-box test uses Snap1D, so segments that only touch still go on to root
            // finding.
            intersectionPoint = null;

            // Do a quick bounding box check
            if (!curve1.BoundingBox.IsOverlappingOrTouching(curve2.BoundingBox, Tolerance.Snap1D))
                return false;

            // Find an intersection, if one exists
            // Function to evaluate holds u and v constant over each individual segment; they are updated appropriately outside this call
            if (IntersectHelper.FindRoot2D((u, v) =>
                    {
                        var p1 = curve1.GetPoint(u);
                        var p2 = curve2.GetPoint(v);
                        return new Point2D(p1.X - p2.X, p1.Y - p2.Y);
                    }, (u, v) =>
                    {
                        IVector2D vec1 = curve1.GetDerivative(u, false);
                        IVector2D vec2 = curve2.GetDerivative(v, false);
                        return new MatrixSquare2D(vec1.X, -vec2.X, vec1.Y, -vec2.Y);
                    }
                    , 0.0, 1.0, 0.0, 1.0, Tolerance.Snap, out var t1, out var t2))
            {
                // Even when a valid solution is found, it may not actually land on
                // both segments; iterative Newton method does not guarantee on curve
                // result.  If this still did not find a solution on both curves, then
                // does not intersect.
                var p1 = curve1.GetPoint(t1);
                var p2 = curve2.GetPoint(t2);

                // Distance comparison: for small distances compare as squared distances
                // This version is the same algorithm, but checking points for their distance apart
                // should be adequate, assuming degenerate case of same points on the same segment
                // is not a concern.
                if (p1.DistanceToSquared(p2) < Tolerance.SnapSquared)
                {
                    intersectionPoint = p1;
                    return true;
                }
            }

            return false;
        }


        #endregion

        #region NearestPoint

        /// <summary>
        /// Finds the nearest point on this parameterized segment to the indicated point.  Result will be an
        /// exact fit if the point is on the segment, but otherwise the result is found iteratively and
        /// may not be exact.
        /// </summary>
        /// <param name="segment">Parameterized segment</param>
        /// <param name="point">Point to find</param>
        /// <param name="tAtPoint">Parameter value at the nearest point</param>
        /// <returns>Nearest point on this segment</returns>
        public static IPoint2D NearestPoint(this IParameterizedSegment2D segment, IPoint2D point,
            out double tAtPoint)
        {
            tAtPoint = 0.0;

            // Case 1: point is on segment
            if (segment.IsPointOnSegment(point, out tAtPoint))
                return point;

            // Case 2: point is not on segment, iteratively solve for nearest point
            IntersectHelper.FindRoots(x => AngleBetweenPointAndCurve(segment, point, x), 0.0, 1.0,
                Tolerance.Default, out var roots, 20);

            double distanceSquared = double.PositiveInfinity;
            // The segment endpoints are always considered alongside any interior roots.
            IPoint2D iPoint = new Point2D();
            foreach (var root in roots.Concat(new[] { 0.0, 1.0 }))
            {
                var candidatePoint = segment.GetPoint(root);
                var candidateDistanceSquared = candidatePoint.DistanceToSquared(point);
                if (candidateDistanceSquared < distanceSquared)
                {
                    distanceSquared = candidateDistanceSquared;
                    iPoint = candidatePoint;
                    tAtPoint = root;
                }
            }

            return iPoint;
        }

        /// <summary>
        /// For all of t, finds the dot product between the curve tangent vector at time t and the
        /// vector from the current location on the parameterized curve at time t to the given point.
        /// The result is zero where the two vectors are perpendicular.  Thus, zeros are honed in on
        /// to minimize the distance between the given point and the curve.
        /// </summary>
        /// <param name="segment">Parameterized segment</param>
        /// <param name="point">Point of interest</param>
        /// <param name="t">Point at which to measure angle</param>
        /// <returns>The dot product of the tangent and the vector to the point</returns>
        private static double AngleBetweenPointAndCurve(IParameterizedSegment2D segment, IPoint2D point, double t)
        {
            // Get the curve and derivative at the current location
            var p = segment.GetPoint(t);
            // The derivative is requested with a true flag here but false in Intersect.
            var d = segment.GetDerivative(t, true);

            // Form the vector between the two points
            var v = new Vector2D(point.X - p.X, point.Y - p.Y);

            return Vector2D.DotProduct(d, v);
        }
        #endregion
    }
}
