/*
 * Simplifies polylines with the Ramer–Douglas–Peucker method, once for Point3D lists and once for
 * CurvePoint lists measured by their Point3D. Each call finds the interior point farthest from the
 * chord joining the first and last points. If that point lies beyond maxDistance, the list is
 * split there and both halves are reduced recursively. Otherwise only the two endpoints are kept.
 * Squared distances are compared throughout, so no square roots are needed.
 */
using OBBEBEX.One.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.Commons.SurfaceGeometry.Helpers
{
    public class RamerDouglasPeuckerPointReduction
    {
        /// <summary>
        /// A null list or one with fewer than two points gives an empty list. A list of two points
        /// is copied unchanged. Otherwise the first and last input points are always kept.
        /// </summary>
        public static List<Point3D> ReducePoints(IList<Point3D> points, double maxDistance)
        {
            if (points == null || points.Count < 2)
                return new List<Point3D>();

            if (points.Count == 2)
                return points.ToList();

            //Calculate square of maxDistance
            var maxDistanceSquared = maxDistance * maxDistance;
            //Find the point with the maximum distance
            double dmax = 0;
            int index = 0;
            int end = points.Count - 1;

            // Only the interior points are tested. A strict greater-than keeps the earliest index
            // when several points are equally far.
            for (var i = 1; i < end; i++)
            {
                // The squared distance is compared with the squared tolerance. With maxDistance
                // 0.5 the threshold is 0.25, so a point 0.6 from the chord (0.36) forces a split.
                var d = StraightLine.DistanceSquaredFromPointToLine(points[i], points[0], points[end]);
                if (d > dmax)
                {
                    index = i;
                    dmax = d;
                }
            }

            List<Point3D> resultList = new List<Point3D>();

            // If max distance is greater than epsilon, recursively simplify
            // each line segment
            if (dmax > maxDistanceSquared)
            {
                // Both halves include the split point, so each recursion stays anchored on it.
                List<Point3D> leftHalf = new List<Point3D>();
                for (var i = 0; i <= index; i++)
                {
                    leftHalf.Add(points[i]);
                }

                List<Point3D> rightHalf = new List<Point3D>();
                for (var i = index; i <= end; i++)
                {
                    rightHalf.Add(points[i]);
                }
                var reduced1 = ReducePoints(leftHalf, maxDistance);
                var reduced2 = ReducePoints(rightHalf, maxDistance);

                // The last point of the left result is the split point, which also starts the
                // right result, so it is skipped here. Left [A, C] and right [C, E] give [A, C,
                // E].
                for (var i = 0; i < reduced1.Count - 1; i++)
                    resultList.Add(reduced1[i]);
                resultList.AddRange(reduced2);
            }
            else
            {
                // Just return start and end points
                resultList.Add(points[0]);
                resultList.Add(points[end]);
            }
            return resultList;
        }

        /// <summary>
        /// Runs the same steps for curve points, measuring each by its Point3D and returning the
        /// CurvePoint items themselves.
        /// </summary>
        public static List<CurvePoint> ReducePoints(IList<CurvePoint> points, double maxDistance)
        {
            if(points == null || points.Count < 2)
                return new List<CurvePoint>();

            if(points.Count == 2)
                return points.ToList();

            //Calculate square of maxDistance
            var maxDistanceSquared = maxDistance * maxDistance;
            //Find the point with the maximum distance
            double dmax = 0;
            int index = 0;
            int end = points.Count - 1;

            for (var i = 1; i < end; i++)
            {
                var d = StraightLine.DistanceSquaredFromPointToLine(points[i].Point3D, points[0].Point3D, points[end].Point3D);
                if (d > dmax)
                {
                    index = i;
                    dmax = d;
                }
            }

            var resultList = new List<CurvePoint>();

            // If max distance is greater than epsilon, recursively simplify
            // each line segment
            if (dmax > maxDistanceSquared)
            {
                var leftHalf = new List<CurvePoint>();
                for (var i = 0; i <= index; i++)
                {
                    leftHalf.Add(points[i]);
                }

                var rightHalf = new List<CurvePoint>();
                for (var i = index; i <= end; i++)
                {
                    rightHalf.Add(points[i]);
                }

                var reduced1 = ReducePoints(leftHalf, maxDistance);
                var reduced2 = ReducePoints(rightHalf, maxDistance);

                for (var i = 0; i < reduced1.Count - 1; i++)
                    resultList.Add(reduced1[i]);
                resultList.AddRange(reduced2);
            }
            else
            {
                // Just return start and end points
                resultList.Add(points[0]);
                resultList.Add(points[end]);
            }
            return resultList;
        }
        
    }
}
