/*
 * Extension methods on CurvePoint sequences that test whether points and their direction handles
 * lie in a plane, find axis-aligned planes that contain them, test collinearity and pick the
 * nearest point. The public ArePointsInPlane overloads turn the input into an array and then
 * either fit a plane to the Point3D values and check the handles against it, or hand off to
 * TryGetPlaneObject. TryGetPlaneObject tries constant-X, constant-Y and constant-Z planes through
 * the first point. A handle is checked as the point DirectionIn behind or DirectionOut ahead of
 * its curve point.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.SurfaceGeometry.Model;

namespace GALDALOR.Commons.SurfaceGeometry
{
    public static class CurvePointListExtensions
    {
        public static bool ArePointsInPlane(this IEnumerable<CurvePoint> curvePoints, out PlaneObject plane,
            double? tolerance = null, bool checkDirections = true)
        {
            // A null tolerance becomes Tolerance.Snap, so the point fit and the handle check below
            // use the same value.
            tolerance = tolerance ?? Tolerance.Snap;

            plane = null;
            // The array lets the sequence be enumerated once and then indexed by both checks.
            var curvePointsArray = curvePoints.ToArray();
            int? indexNotInPlane;
            if (!curvePointsArray.Select(cp => cp.Point3D).ToArray().ArePointsInPlane(out plane, out indexNotInPlane,
                tolerance))
                return false;

            // The index from the fit is overwritten here and never returned. When checkDirections
            // is false, only the point fit decides the result.
            return checkDirections == false || ArePointDirectionsInPlane(curvePointsArray, plane, out indexNotInPlane, tolerance);
        }

        /// <summary>
        /// Checks if the points are in a plane and returns the plane(s) they belong to.
        /// Supports co-planar surfaces.
        /// </summary>
        /// <param name="curvePoints">The points.</param>
        /// <param name="planes">Resulting list of planes the points belong to, empty if points are not in a plane.</param>
        /// <returns>
        /// True if all points are in a plane; false otherwise.
        /// </returns>
        public static bool ArePointsInPlane(this IEnumerable<CurvePoint> curvePoints, out List<PlaneObject> planes)
        {
            // The list starts empty so that a caller always gets a list, even when the method
            // returns false.
            planes = new List<PlaneObject>();

            var curvePointsArray = curvePoints.ToArray();

            // points and direction points in in a plane grid, X-Y, X-Z or Y-Z?
            var plane1 = curvePointsArray.TryGetPlaneObject();
            if (plane1 != null)
            {
                planes.Add(plane1);

                // Passing the first plane as planesToAvoid makes the search skip a plane the same
                // as it. For example, points all at X=1 and Z=0 give X=1 first, then Z=0.
                var plane2 = curvePointsArray.TryGetPlaneObject(planes);
                if (plane2 != null)
                    planes.Add(plane2);
            }

            // Only axis-aligned planes are tried, so points in a tilted plane give false here.
            return planes.Count > 0; //points and direction points in in a plane grid, X-Y, X-Z or Y-Z
        }

        public static bool ArePointsInPlane(this IEnumerable<CurvePoint> curvePoints, PlaneObject plane)
        {
            int? indexNotInPlane;
            return curvePoints.ToArray().ArePointsInPlane(plane, out indexNotInPlane);
        }

        /// <summary>
        /// Checks each point and its handles, always at Tolerance.Snap, and stops at the first
        /// failing point, whose index it reports.
        /// </summary>
        private static bool ArePointsInPlane(this IList<CurvePoint> curvePoints, PlaneObject plane, out int? indexOfFirstPointNotInPlane)
        {
            for (var i = 0; i < curvePoints.Count; i++)
            {
                var cp = curvePoints[i];
                if (plane.IsPointInPlane(cp, Tolerance.Snap) == false)
                {
                    indexOfFirstPointNotInPlane = i;
                    return false;
                }
                // The first point's incoming handle, the last point's outgoing handle and
                // zero-length handles are skipped, because no segment uses them.
                if (i != 0 && cp.DirectionIn.LengthSquared > 0 && plane.IsPointInPlane(cp.Point3D - cp.DirectionIn, Tolerance.Snap) == false)
                {
                    indexOfFirstPointNotInPlane = i;
                    return false;
                }
                if (i != curvePoints.Count - 1 && cp.DirectionOut.LengthSquared > 0 && plane.IsPointInPlane(cp.Point3D + cp.DirectionOut, Tolerance.Snap) == false)
                {
                    indexOfFirstPointNotInPlane = i;
                    return false;
                }
            }

            indexOfFirstPointNotInPlane = null;
            return true;
        }

        /// <summary>
        /// Runs the same handle checks as above but leaves out the point itself, because the
        /// caller's fit has already placed the points.
        /// </summary>
        private static bool ArePointDirectionsInPlane(IList<CurvePoint> curvePointsArray, PlaneObject plane, out int? indexOfFirstPointNotInPlane, double? tolerance = null)
        {
            tolerance = tolerance ?? Tolerance.Snap;

            for (var i = 0; i < curvePointsArray.Count; i++)
            {
                var cp = curvePointsArray[i];
                if (i != 0 && cp.DirectionIn.LengthSquared > 0 && plane.IsPointInPlane(cp.Point3D - cp.DirectionIn, tolerance.Value) == false)
                {
                    indexOfFirstPointNotInPlane = i;
                    return false;
                }
                if (i != curvePointsArray.Count - 1 && cp.DirectionOut.LengthSquared > 0 && plane.IsPointInPlane(cp.Point3D + cp.DirectionOut, tolerance.Value) == false)
                {
                    indexOfFirstPointNotInPlane = i;
                    return false;
                }
            }

            indexOfFirstPointNotInPlane = null;
            return true;
        }

        public static PlaneObject TryGetPlaneObject(this IList<CurvePoint> curvePoints, List<PlaneObject> planesToAvoid = null)
        {
            // Returns null for a null or empty list, so the planes overload then gets an empty
            // list.
            if (curvePoints == null || curvePoints.Count <= 0) return null;

            if(planesToAvoid == null)
                planesToAvoid = new List<PlaneObject>();

            // Each candidate plane takes its value from the first point. The order is X, then Y,
            // then Z, so points lying in both an X plane and a Y plane get the X plane.
            var planeX = new PlaneObject { PlaneType = EnumPlaneType.IntersectAxis, Axis = EnumIntersectPlane.X, Value = curvePoints[0].X };
            // Null entries in planesToAvoid never block a plane, because the ?. gives null and
            // null != true is true.
            if (curvePoints.ArePointsInPlane(planeX) && planesToAvoid.All(p => p?.IsSamePlaneAs(planeX) != true)) return planeX;

            var planeY = new PlaneObject { PlaneType = EnumPlaneType.IntersectAxis, Axis = EnumIntersectPlane.Y, Value = curvePoints[0].Y };
            if (curvePoints.ArePointsInPlane(planeY) && planesToAvoid.All(p => p?.IsSamePlaneAs(planeY) != true)) return planeY;

            var planeZ = new PlaneObject { PlaneType = EnumPlaneType.IntersectAxis, Axis = EnumIntersectPlane.Z, Value = curvePoints[0].Z };
            if (curvePoints.ArePointsInPlane(planeZ) && planesToAvoid.All(p => p?.IsSamePlaneAs(planeZ) != true)) return planeZ;

            return null;
        }

        public static bool ArePointsOnLine(this IList<CurvePoint> points, double tolerance)
        {
            // Each interior point is tested against the line through the first and last points. A
            // list with fewer than three points returns true without a test.
            for (var ix = 1; ix < points.Count - 1; ix++)
            {
                if (!Poly3D.IsPointOnLine(points[ix].Point3D, points[0].Point3D, points[points.Count - 1].Point3D,
                    tolerance)) return false;
            }
            return true;
        }

        /// <summary>
        /// Gets the point nearest on the specified curve in the three planes
        /// </summary>
        /// <param name="points">The points.</param>
        /// <param name="axis">The axis.</param>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        public static CurvePoint GetPointNearestCoordinatePlane(this IEnumerable<CurvePoint> points, EnumIntersectPlane axis, double value)
        {
            if (points == null) return null;

            // With an Undefined axis, the first point is returned, or null for an empty sequence.
            if (axis == EnumIntersectPlane.Undefined)
                return points.FirstOrDefault();

            // Picks the point whose coordinate on the given axis is closest to value, as measured
            // by DistanceFromAxis.
            return points.GetObjectWithMinValue(cp => cp.DistanceFromAxis(axis, value));
        }

        /// <summary>
        /// Gets the point nearest the specified point.
        /// </summary>
        /// <param name="points">The points.</param>
        /// <param name="point">The point.</param>
        /// <returns></returns>
        public static CurvePoint GetPointNearestPoint(this IEnumerable<CurvePoint> points, Point3D point)
        {
            if (points == null) return null;

            // Squared distance keeps the same ordering as true distance without a square root.
            return points.GetObjectWithMinValue(cp => cp.DistanceToSquared(point));
        }
    }
}
