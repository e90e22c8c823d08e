/*
 * Helpers on Point3D values and point sets: squared distance, reading one coordinate by axis, and
 * fitting a plane through points. To fit a plane, the code picks three points that span one, using
 * a spacing threshold of a quarter of the largest bounding-box side and retrying with the snap
 * tolerance. It then builds a PlaneObject from those points and tests every point against it. The
 * public plane test returns false with a null index when the set is degenerate, and false with an
 * index when a point lies off the plane.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OBBEBEX.One.Geometry;

namespace GALDALOR.Commons.SurfaceGeometry.Model
{
    public static class Point3DExtensions
    {
        /// <summary>
        /// Squared Euclidean distance without the square root, so callers compare it with squared
        /// thresholds.
        /// </summary>
        public static double DistanceToSquared(this Point3D point, Point3D otherPoint)
        {
            var x = point.X - otherPoint.X;
            var y = point.Y - otherPoint.Y;
            var z = point.Z - otherPoint.Z;

            return x * x + y * y + z * z;
        }

        public static double GetCoordinate(this Point3D point, EnumCoordinate axis)
        {
            switch (axis)
            {
                case EnumCoordinate.X:
                    return point.X;
                case EnumCoordinate.Y:
                    return point.Y;
                case EnumCoordinate.Z:
                    return point.Z;
                // Any axis value other than X, Y or Z yields -1.
                default:
                    return -1;
            }
        }

        public static PlaneObject TryGetPlaneObject(this IList<Point3D> points, List<PlaneObject> planesToAvoid = null)
        {
            // Each point is wrapped as a CurvePoint and handed, with the same planes to avoid, to
            // the CurvePoint array overload.
            return points.Select(p => new CurvePoint(p)).ToArray().TryGetPlaneObject(planesToAvoid);
        }

        private static bool ArePointsInPlane(this IList<Point3D> points, PlaneObject plane,
            out int? indexOfFirstPointNotInPlane, double? tolerance = null)
        {
            tolerance ??= Tolerance.Snap;

            for (var i = 0; i < points.Count; i++)
            {
                var point = points[i];
                if (!plane.IsPointInPlane(point, tolerance.Value))
                {
                    // Stops at the first point off the plane and reports its position in the list.
                    indexOfFirstPointNotInPlane = i;
                    return false;
                }
            }

            // Reached when no point failed, including an empty list; the null index means no point
            // was off the plane.
            indexOfFirstPointNotInPlane = null;
            return true;
        }

        public static bool ArePointsInPlane(this IEnumerable<Point3D> points, out PlaneObject plane,
            out int? indexOfFirstPointNotInPlane, double? tolerance = null)
        {
            tolerance ??= Tolerance.Snap;
            plane = null;
            var pointsArray = points.ToArray();
            if (!pointsArray.TryPick3PointsNotOnLine(out var pickedPoints))
            {
                // No three points span a plane, such as fewer than three, coincident or collinear
                // points, so both plane and index stay null.
                indexOfFirstPointNotInPlane = null;
                return false;
            }

            plane = new PlaneObject(pickedPoints.Item1, pickedPoints.Item2, pickedPoints.Item3);

            // The plane is an input here, so this resolves to the private overload.
            return pointsArray.ArePointsInPlane(plane, out indexOfFirstPointNotInPlane, tolerance);
        }

        public static bool TryPick3PointsNotOnLine(this IEnumerable<Point3D> points, out Tuple<Point3D, Point3D, Point3D> planePoints)
        {
            planePoints = null;
            var pointsArray = points.ToArray();


            var boundingBox = new BoundingBox();
            boundingBox.Reset();
            foreach (var point in pointsArray)
            {
                boundingBox.Update(point);
            }

            // Spacing threshold is a quarter of the largest box side; for example, an 8 x 2 x 0
            // box gives 8 / 4 = 2, so the second point must lie more than 2 from the first.
            var minDistance = Math.Max(Math.Max(Math.Abs(boundingBox.MaxPoint.X - boundingBox.MinPoint.X), Math.Abs(boundingBox.MaxPoint.Y - boundingBox.MinPoint.Y)), Math.Abs(boundingBox.MaxPoint.Z - boundingBox.MinPoint.Z))/4;

            planePoints = Pick3PointsNotOnLine(pointsArray, minDistance);

            // If distance is too long, there should probably exist shorter distanced, if not try again with distance close to minDist on every coord
            if (planePoints == null)
            {
                // The retry accepts points that are only just farther apart than the snap
                // tolerance.
                planePoints = Pick3PointsNotOnLine(pointsArray, Tolerance.Snap);
            }

            if (planePoints == null)
            {
                return false;
            }

            return true;
        }

        private static Tuple<Point3D, Point3D, Point3D> Pick3PointsNotOnLine(Point3D[] points, double minDistanceBetweenPoints)
        {
            Point3D? p1 = null;
            Point3D? p2 = null;
            Point3D? other = null;
            var count = 0;
            foreach (var point in points)
            {
                if (p1 == null)
                {
                    p1 = point;
                }
                else if (DistanceToSquared(p1.Value, point) > minDistanceBetweenPoints*minDistanceBetweenPoints)
                {
                    p2 = point;
                    break;
                }

                // The break comes before this increment, so once p2 is found count holds p2's
                // array index; p1 is always index 0.
                count++;
            }

            if (p2 == null)
            {
                return null;
            }

            Vector3D v1 = p2.Value - p1.Value;
            // Starting below any real squared length lets the first candidate always win.
            double maxLength = double.MinValue;
            Vector3DS normalVector = new Vector3DS();

            // Starting at 1 skips p1, and skipping index count leaves out p2 itself.
            for (var i = 1; i < points.Length; i++)
            {
                if (i == count)
                {
                    continue;
                }

                Vector3D v2 = points[i] - p2.Value;
                if (v2.LengthSquared < Tolerance.SnapSquared)
                {
                    continue;
                }

                // A larger cross product means the point is farther from the line p1–p2; for
                // example, p1 (0,0,0), p2 (4,0,0) and (4,3,0) give v1 (4,0,0), v2 (0,3,0), cross
                // (0,0,12) and length squared 144.
                var cross = Vector3D.CrossProduct(v1, v2);
                var crossLengthSquared = cross.LengthSquared;
                if (crossLengthSquared > maxLength)
                {
                    maxLength = crossLengthSquared;
                    other = points[i];
                    normalVector = (Vector3DS)cross;
                }
            }

            // If even the best candidate is nearly on the line, or no candidate remained, the
            // points count as collinear.
            if (normalVector.LengthSquared < Tolerance.SnapSquared || other == null)
            {
                return null;
            }

            return new Tuple<Point3D, Point3D, Point3D>(p1.Value, p2.Value, other.Value);
        }
    }
}
