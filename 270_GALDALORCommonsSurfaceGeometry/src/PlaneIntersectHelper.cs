namespace GALDALOR.Commons.SurfaceGeometry
{
    using System;
    using OBBEBEX.One.Geometry;
    using System.Collections.Generic;

    /// <summary>
    /// PlaneIntersectHelper calculates the intersection between the CurveSegment and a general PlaneObject.
    /// </summary>
    public class PlaneIntersectHelper
    {
        #region Variables

        /// <summary>
        /// The plane.
        /// </summary>
        private Plane _plane;

        /// <summary>
        /// The segment.
        /// </summary>
        private CurveSegment _segment;
        #endregion

        #region Public Methods

        /// <summary>
        /// Computes the intersection between a given segment and plane in the region
        /// between the parameter values specified.
        /// </summary>
        /// <param name="segment">The segment is curve being analyzed.</param>
        /// <param name="plane">The plane is plane being used for intersection.</param>
        /// <param name="tMin">The lower parameter of the region being analyzed.</param>
        /// <param name="tMax">The upper parameter value of the region being analyzed.</param>
        /// <param name="p">Intersection point after the calculation is done.</param>
        /// <param name="t">T value at the intersecting point.</param>
        /// <returns>
        /// Returns true of there is an intersection, else returns false.
        /// </returns>
        public bool IntersectGeneralPlane(CurveSegment segment, PlaneObject plane, double tMin, double tMax, out Point3D p, out double t)
        {
            // On every false return the caller gets t = -1 and p = default, unless a later step
            // overwrites them.
            t = -1;

            p = default;

            // The segment and plane are kept in fields because DistanceSquaredFromPlaneSigned
            // takes only t, so one instance should serve one intersection at a time.
            _segment = segment;
            _plane = plane.GetPlane();
            
            // A straight segment is solved directly on the chord from tMin to tMax. A curved one
            // falls back to a numeric root search.
            if (segment.IsSegmentStraight(true, Tolerance.Default))
            {
                Point3D p1 = segment.GetPointProjected(tMin);
                Point3D p2 = segment.GetPointProjected(tMax);
                if (IntersectLineSegmentPlane(p1, p2, _plane, out Point3D p3, out t))
                {
                    // p, and t in the curved branch, are set before the boundary test, so a false
                    // return can still carry a hit on the unbounded plane.
                    t = tMin + (t * (tMax - tMin));
                    p = p3;
                    // This overload tests the boundary with the full Tolerance.Snap, while the
                    // list overload defaults to a tenth of it.
                    if (plane.IsPointWithinBoundary(p, Tolerance.Snap))
                    {
                        return true;
                    }
                }
                return false;
            }
            else
            {
                // The tolerance is squared to match the squared signed distance that the search
                // evaluates.
                double sMin = Tolerance.SnapSquared;
                if (IntersectHelper.FindRoot(DistanceSquaredFromPlaneSigned, tMin, tMax, sMin, out t, false))
                {
                    p = _segment.GetPointProjected(t);
                    if (plane.IsPointWithinBoundary(p, Tolerance.Snap))
                    {
                        return true;
                    }
                }
            }
            return false;
        }


        /// <summary>
        /// Computes the intersection between a given segment and plane in the region
        /// between the parameter values specified.
        /// </summary>
        /// <param name="segment">The segment is curve being analyzed.</param>
        /// <param name="plane">The plane is plane being used for intersection.</param>
        /// <param name="tMin">The lower parameter of the region being analyzed.</param>
        /// <param name="tMax">The upper parameter value of the region being analyzed.</param>
        /// <param name="pList"> The points at which the curve intersects plane.</param>
        /// <param name="tList"> The segment T list at which the curve intersects plane.</param>
        /// <param name="toleranceSurfaceBoundaryOverride">Tolerance Surface Boundary Override.</param>
        /// <returns>
        /// Returns true of there is an intersection, else returns false.
        /// </returns>
        public bool IntersectGeneralPlane(CurveSegment segment, PlaneObject plane,
            double tMin, double tMax, out List<Point3D> pList, out List<double> tList, double? toleranceSurfaceBoundaryOverride = null)
        {
            // Both lists are created before any branch, so callers always get non-null lists,
            // empty when nothing is found.
            tList = new List<double>();
            pList = new List<Point3D>();

            _segment = segment;
            _plane = plane.GetPlane();
            // The boundary tolerance defaults to a tenth of Snap. For example, a Snap of 0.01
            // gives 0.001. An override replaces it entirely.
            double toleranceSurfaceBoundary = toleranceSurfaceBoundaryOverride ?? Tolerance.Snap / 10;
            
            // The straight branch adds at most one point.
            if (segment.IsSegmentStraight(true, Tolerance.Default))
            {
                Point3D p1 = segment.GetPointProjected(tMin);
                Point3D p2 = segment.GetPointProjected(tMax);
                if (IntersectLineSegmentPlane(p1, p2, _plane, out Point3D p3, out double t) && plane.IsPointWithinBoundary(p3, toleranceSurfaceBoundary))
                {
                    tList.Add(tMin + (t * (tMax - tMin)));
                    pList.Add(p3);
                    return true;
                }
            }
            else
            {
                // The root tolerance is a tenth of Snap, squared. For example, a Snap of 0.01
                // gives 0.001 squared, which is 1e-6.
                double is1 = Tolerance.Snap / 10;
                if (IntersectHelper.FindRoots(DistanceSquaredFromPlaneSigned, tMin, tMax, is1 * is1, out List<double> roots, numberOfSearchIntervals: 20))
                {
                    foreach (double t2 in roots)
                    {
                        Point3D point3D = _segment.GetPointProjected(t2);
                        if (plane.IsPointWithinBoundary(point3D, toleranceSurfaceBoundary))
                        {
                            tList.Add(t2);
                            pList.Add(point3D);
                        }
                    }
                    // Returns true whenever roots were found, even if every root fell outside the
                    // boundary and the lists stay empty. Callers should check the list count.
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Curve Closest Point Locator Functions returns the distance of a point from 
        /// the segment.
        /// </summary>
        /// <param name="t">The curve parameter along the curve segment a point can be specified.</param>
        /// <returns>
        /// Returns the distance of a point from the segment.
        /// </returns>
        private double DistanceSquaredFromPlaneSigned(double t)
        {
            // Evaluated at each trial t by the root search. It relies on _segment and _plane
            // having been set by the calling method.
            Point3D p = _segment.GetPointProjected(t);
            return PlaneObject.DistanceSquaredFromPlaneSigned(_plane, p);
        }

        #endregion

        #region Static Methods

        /// <summary>
        /// Gets the plane object.
        /// </summary>
        /// <param name="projection">The projection provides the normal direction.</param>
        /// <param name="point">The point provides the projected coordinate.</param>
        /// <returns>
        /// Returns the plane object.
        /// </returns>
        public static PlaneObject GetPlaneObject(EnumProjection projection, Point3D point)
        {
            // Builds an axis-aligned plane from three points that share the chosen coordinate. For
            // example, projection X at (5,2,3) gives the plane x = 5 through (5,0,0), (5,1,0) and
            // (5,0,1).
            PlaneObject planeObject = new PlaneObject()
            {
                PlaneType = EnumPlaneType.ThreePoint
            };
            double l;
            if (projection == EnumProjection.X)
            {
                l = point.X;
                planeObject.P1 = new PointObject(l, 0, 0);
                planeObject.P2 = new PointObject(l, 1, 0);
                planeObject.P3 = new PointObject(l, 0, 1);
            }
            else if (projection == EnumProjection.Y)
            {
                l = point.Y;
                planeObject.P1 = new PointObject(0, l, 0);
                planeObject.P2 = new PointObject(1, l, 0);
                planeObject.P3 = new PointObject(0, l, 1);

            }
            else if (projection == EnumProjection.Z)
            {
                l = point.Z;
                planeObject.P1 = new PointObject(0, 0, l);
                planeObject.P2 = new PointObject(0, 1, l);
                planeObject.P3 = new PointObject(1, 0, l);
            }
            // Any projection other than X, Y or Z returns a ThreePoint object with P1 to P3 left
            // unset.
            return planeObject;
        }

        /// <summary>
        /// Method to determine the line segment and plane intersection.
        /// The plane and line segment intersection points are defined  
        /// at nodes 1 and 2 (line_start and line_end) for an element with end1 
        /// and end 2. Like a section plane passing through the center of an element or
        /// straight beam with two triangular elements with two nodes and three edges 
        /// passing through its plane.
        /// </summary>
        /// <param name="lineStart">The line start.</param>
        /// <param name="lineEnd">The line end.</param>
        /// <param name="plane">The plane.</param>
        /// <param name="intersectionPoint">The intersection point.</param>
        /// <param name="t">Value at the intersection.</param>
        /// <returns>Returns false if there is no intersection point.</returns>
        public static bool IntersectLineSegmentPlane(Point3D lineStart, Point3D lineEnd, Plane plane, out Point3D intersectionPoint, out double t)
        {
            // On a false return, t is -1 and the point is default.
            intersectionPoint = default;
            t = -1;

            // Vector parallel to the line
            Vector3D line_d = new Vector3D(
                lineEnd.X - lineStart.X,
                lineEnd.Y - lineStart.Y,
                lineEnd.Z - lineStart.Z);

            // Fixed point p0 at the line start
            Point3D p0 = lineStart;

            // Normal of the plane
            Vector3D plane_n = new Vector3D(plane.A, plane.B, plane.C);

            // This is the dot product of the plane normal and the line direction. Near zero means
            // the line is parallel to the plane, or lineStart equals lineEnd.
            double denominator = ((plane_n.X * line_d.X) + (plane_n.Y * line_d.Y) + (plane_n.Z * line_d.Z));

            // The line segment and plane are parallel
            if (Math.Abs(denominator) < Tolerance.Default) return false;

            // Solves A(x0 + t dx) + B(y0 + t dy) + C(z0 + t dz) + D = 0 for t. For example, the
            // plane x - 5 = 0 (A=1, D=-5) and the line (0,0,0)-(10,0,0) give t = 5/10 = 0.5 and
            // the point (5,0,0).
            t = -((plane.A * p0.X) + (plane.B * p0.Y) + (plane.C * p0.Z) + plane.D) / denominator;

            // The translation factor is between 0 and 1
            if (t < -Tolerance.Default || t > 1 + Tolerance.Default) return false;

            // Using the parametric equation of a line to calculate its
            // intersection with a plane
            intersectionPoint = new Point3D(p0.X + (t * line_d.X), p0.Y + (t * line_d.Y), p0.Z + (t * line_d.Z));
            // t is not clamped, so a hit within Tolerance.Default past either end returns a point
            // slightly outside the segment.
            return true;
        }
        #endregion
    }
}
