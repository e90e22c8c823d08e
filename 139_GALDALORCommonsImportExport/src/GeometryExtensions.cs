/*
 * Extension methods on lists of Point3D that thin, search, format and test polylines. The public
 * DouglasPeuckerReduction fixes the two end indices, then calls a private recursive overload that
 * adds the index of each retained interior point to one shared list. PerpendicularDistance
 * supplies that overload's point-to-baseline distance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using OBBEBEX.One.Geometry;

namespace GALDALOR.Commons.ImportExport {
    public static class GeometryExtensions {
        /// <summary>
        /// Each point is compared with its input predecessor, not with the last kept point. The
        /// last input point is then forced in by replacing the last kept one, so [A, B] with B near
        /// A gives [B]. An empty list gives an empty list.
        /// </summary>
        public static List<Point3D> FilterDuplicatedPoints(this List<Point3D> points, double distance) {
            List<Point3D> resultPoints = new List<Point3D>();
            if(points.Count > 0) {
                resultPoints.Add(points[0]);
                for(int i = 1; i < points.Count; i++) {
                    points[i].DistanceTo(points[i - 1]);
                    if(points[i].DistanceTo(points[i - 1]) >= distance)
                        resultPoints.Add(points[i]);
                }
                if(points.Count > 1 && resultPoints.Last() != points.Last()) {
                    resultPoints.RemoveAt(resultPoints.Count - 1);
                    resultPoints.Add(points.Last());
                }
            }
            return resultPoints;
        }


        public static Point3D NearestPoint(this List<Point3D> points, Point3D pnt) {
            double distance;
            double minDistance = double.MaxValue;
            // Point3D is a value type, so this nullable stays null only for an empty list, and
            // Value then throws InvalidOperationException.
            Point3D? returnPnt = null;
            foreach(var node in points) {
                distance = pnt.DistanceTo(node);
                // Strict comparison keeps the earliest of equally near points.
                if(distance < minDistance) {
                    minDistance = distance;
                    returnPnt = node;
                }
            }            
            return returnPnt.Value;
        }

        /// <summary>
        /// Writes one line per point with X, Y and Z separated by spaces, each line ending in "\n".
        /// </summary>
        public static string ToStringList(this List<Point3D> points) {
            StringBuilder sb = new StringBuilder();
            foreach(var p in points)
                sb.AppendFormat("{0} {1} {2}\n", p.X, p.Y, p.Z);                
            return sb.ToString();
        }

        public static bool IsAtY(this List<Point3D> points, double y) {
            // True only when every point lies within 1E-05 of y, so an empty list returns true.
            return points.FindAll(p => { return Math.Abs(p.Y - y) < 1E-05; }).Count == points.Count;
        }

        /// <summary>
        /// Lists of fewer than three points are returned as the same instance, not a copy.
        /// </summary>
        public static List<Point3D> DouglasPeuckerReduction(this List<Point3D> Points, double Tolerance) {
            if(Points == null || Points.Count < 3)
                return Points;
            int firstPointIndex = 0;
            int lastPointIndex = Points.Count - 1;

            // Trailing points within 0.001 of the first are dropped so a closed polyline does not
            // give a zero-length baseline; the index stops at the first point when every point is
            // within 0.001 of it.
            while(lastPointIndex > firstPointIndex && Points[firstPointIndex].DistanceTo(Points[lastPointIndex]) < 0.001) {
                lastPointIndex--;
            }
            
            List<int> pointIndexsToKeep = new List<int>();            
            
            pointIndexsToKeep.Add(firstPointIndex);
            pointIndexsToKeep.Add(lastPointIndex);
            
            DouglasPeuckerReduction(Points,firstPointIndex, lastPointIndex,Tolerance, ref pointIndexsToKeep);
            List<Point3D> returnPoints = new List<Point3D>();

            // Indices are added in recursion order, so sorting restores the original point order.
            pointIndexsToKeep.Sort();
            foreach(int index in pointIndexsToKeep) {
                returnPoints.Add(Points[index]);
            }

            return returnPoints;
        }

        private static void DouglasPeuckerReduction(List<Point3D> points, int firstPoint, int lastPoint, double tolerance, ref List<int> pointIndexsToKeep) {            
            double maxDistance = 0;
            int indexFarthest = 0;

            // Distances at both endpoints are zero, so only an interior point can be chosen.
            for(int index = firstPoint; index < lastPoint; index++) {
                double distance = PerpendicularDistance(points[firstPoint], points[lastPoint], points[index]);
                if(distance > maxDistance) {                    
                    maxDistance = distance;
                    indexFarthest = index;
                }
            }

            // A gap within the tolerance keeps no interior point. The test against index 0 stops a
            // split when nothing beyond zero distance was found.
            if(maxDistance > tolerance && indexFarthest != 0) {                
                pointIndexsToKeep.Add(indexFarthest);

                DouglasPeuckerReduction(points, firstPoint, indexFarthest, tolerance, ref pointIndexsToKeep);
                DouglasPeuckerReduction(points, indexFarthest, lastPoint, tolerance, ref pointIndexsToKeep);
            }
        }


        /// <summary>
        /// Uses Heron's area over the base length b. For (0,0,0), (4,0,0) and (0,3,0): a=3, b=4,
        /// c=5, s=6, area=6, distance=6/4*2=3.
        /// </summary>
        private static double PerpendicularDistance(Point3D Point1, Point3D Point2, Point3D Point) {            
            double a = Point1.DistanceTo(Point);
            double b = Point1.DistanceTo(Point2);            
            double c = Point2.DistanceTo(Point);
            double s = (a + b + c) / 2;
            double distance = Math.Sqrt(s * (s - a) * (s - b) * (s - c)) / b * 2;
            return distance;
        }
    }
}
