/*
 * Polygon routines over lists of Point2D: shoelace area, centroid and orientation, signed
 * point-to-line distance, path lengths along the boundary, vertex cleanup, point-in-polygon and
 * on-boundary tests, and rectangle construction. Most routines rest on
 * DistancePointStraightLine2dAsVector2d, which splits an offset into a projection along a
 * direction and a signed perpendicular distance. The rectangle builders chain together:
 * CreateEquivalentRectangle tries a triangle rule first, then a quadrilateral built from a
 * supporting edge and turning vertices, and otherwise falls back to the minimum bounding rectangle
 * rescaled to the requested area. All rectangles come back as four corners from CreateRectangle.
 * No state is shared, and only RemovePointsOnEdges changes an input list.
 */
using System;
using System.Collections.Generic;
using GALDALOR.Commons.Plugin.Interfaces.Projection2D;

namespace GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D
{
    public static class Polygon2D
    {
        /// <summary>
        /// Shoelace formula: each term is the cross product of the previous and current vertex, and
        /// their sum is twice the signed area. The centroid sums weight each edge by that term and
        /// are then divided by 3*sum (six times the signed area). Example for
        /// (0,0),(1,0),(1,1),(0,1): terms 0,0,1,1, sum 2, centroid sums 3 and 3, giving area 1,
        /// centroid (0.5,0.5) and clockwise true.
        /// </summary>
        public static void GetAreaAndCentroid(this List<Point2D> polygonPoints, out double area, out Point2D centroid, out bool clockwise)
        {
            area = 0;
            centroid = new Point2D(0, 0);
            clockwise = true;
            // With fewer than three points the outputs stay at zero area, origin centroid and
            // clockwise true.
            if (polygonPoints.Count < 3)
            {
                return;
            }
            for (var i = 0; i < polygonPoints.Count; i++)
            {
                // Wraps so the first vertex pairs with the last, closing the polygon.
                var iPrev = i == 0 ? polygonPoints.Count - 1 : i - 1;
                var nextArea = polygonPoints[iPrev].X * polygonPoints[i].Y - polygonPoints[i].X * polygonPoints[iPrev].Y;
                area += nextArea;
                centroid.X += (polygonPoints[iPrev].X + polygonPoints[i].X) * nextArea;
                centroid.Y += (polygonPoints[iPrev].Y + polygonPoints[i].Y) * nextArea;
            }
            // A zero sum (collinear or degenerate input) skips the division and leaves the
            // centroid as the raw accumulated sums.
            if (Math.Abs(area) > 0)
            {
                centroid.X /= (3 * area);
                centroid.Y /= (3 * area);
            }
            // The sign must be read before Math.Abs below discards it; a positive sum yields true.
            clockwise = area > 0;
            area = Math.Abs(area) / 2;
        }

        /// <summary>
        /// Both wrappers run the full area-and-centroid pass and discard the other outputs.
        /// </summary>
        public static double GetArea(this List<Point2D> polygonPoints)
        {
            GetAreaAndCentroid(polygonPoints, out var area, out var centroid, out var clockwise);
            return area;
        }

        public static bool ArePointsInClockwiseDirection(this List<Point2D> polygonPoints)
        {
            GetAreaAndCentroid(polygonPoints, out var area1, out var centroid, out var clockwise);
            return clockwise;
        }

        /// <summary>
        /// Minimum-area enclosing rectangle with one side on a polygon edge. For each edge, every
        /// other vertex is split into a projection along the edge and a signed distance from it;
        /// the min/max of both give the rectangle extents, and the smallest area wins. Output is
        /// empty for fewer than three points, otherwise four corners with the longer side first.
        /// </summary>
        public static void GetBoundingRectangle(this List<Point2D> polygonPoints, out List<Point2D> rectanglePoints)
        {
            rectanglePoints = new List<Point2D>();
            if (polygonPoints.Count < 3)
            {
                return;
            }

            // The large start value lets the first edge win; valueMax breaks near-ties.
            var areaMin = 1.0e+16;
            double valueMax = 0;
            for (var i = 0; i < polygonPoints.Count; i++)
            {
                var iNext = i == polygonPoints.Count - 1 ? 0 : i + 1;
                var dir1 = polygonPoints[iNext] - polygonPoints[i];
                var dir1Length = dir1.Length;
                // Extents start at the edge's own endpoints (projection 0 and the edge length,
                // distance 0), so the edge is always inside the rectangle.
                double l1Min = 0;
                var l1Max = dir1Length;
                double l3Min = 0;
                double l3Max = 0;
                double distanceMax = 0;
                var dir3 = new Vector2D(0, 0);
                for (var j = 0; j < polygonPoints.Count; j++)
                {
                    if (j == i || j == iNext)
                    {
                        continue;
                    }

                    DistancePointStraightLine2dAsVector2d(dir1, polygonPoints[j] - polygonPoints[i], out var distance, out var l1);
                    l3Min = Math.Min(l3Min, distance);
                    l3Max = Math.Max(l3Max, distance);
                    l1Min = Math.Min(l1Min, l1);
                    l1Max = Math.Max(l1Max, l1);
                    // Only the vertex farthest from the edge line sets dir3.
                    if (Math.Abs(distance) <= distanceMax)
                    {
                        continue;
                    }

                    distanceMax = Math.Abs(distance);
                    // dir3 is the vertex offset minus its part along the edge, so it is
                    // perpendicular to the edge; it is flipped for negative distances so it always
                    // points to the positive-distance side, matching the signs of l3Min and l3Max.
                    dir3 = new Vector2D(polygonPoints[j].X - polygonPoints[i].X - dir1.X * l1 / dir1Length,
                        polygonPoints[j].Y - polygonPoints[i].Y - dir1.Y * l1 / dir1Length);
                    if (distance < 0)
                    {
                        dir3.Negate();
                    }
                }
                var area = (l3Max - l3Min) * (l1Max - l1Min);
                var valueMaxQuad = Math.Max(l3Max - l3Min, l1Max - l1Min);
                // && binds tighter than ||: an edge is taken when its area is smaller, or when it
                // ties within Tolerance.Snap and its longer side exceeds the current best's.
                if (!(Math.Abs(area - areaMin) <= Tolerance.Snap && valueMaxQuad > valueMax || area < areaMin))
                {
                    continue;
                }
                areaMin = area;
                valueMax = valueMaxQuad;
                dir1.Normalize();
                dir3.Normalize();
                // Corner at the smallest projection and smallest signed distance, so both extents
                // measured from it are non-negative.
                var rectP1 = new Point2D(polygonPoints[i].X + l1Min * dir1.X + l3Min * dir3.X,
                    polygonPoints[i].Y + l1Min * dir1.Y + l3Min * dir3.Y);
                var v1Var = l1Max - l1Min;
                var v3Var = l3Max - l3Min;
                // Sides are reordered so the longer extent becomes the rectangle's first side.
                var vMax = v1Var < v3Var ? v3Var : v1Var;
                var vMin = v1Var < v3Var ? v1Var : v3Var;
                var dir1U = v1Var < v3Var ? dir3 : dir1;
                var dir2U = v1Var < v3Var ? dir1 : dir3;
                rectanglePoints = CreateRectangle(rectP1, vMax, dir1U, vMin, dir2U);
            }
        }

        /// <summary>
        /// For each edge midpoint, finds the farthest vertex that is not an endpoint of that edge,
        /// and keeps the overall farthest pair. l1Point is the midpoint, and l1Vector points from
        /// it to that vertex. For a triangle this is its longest median. Outputs stay zero for
        /// fewer than three points.
        /// </summary>
        public static void FindLongestMedian(this List<Point2D> polygonPoints, out Vector2D l1Vector, out Point2D l1Point)
        {
            l1Vector = new Vector2D(0, 0);
            l1Point = new Point2D(0, 0);
            if (polygonPoints.Count < 3)
            {
                return;
            }

            double distanceMax = 0;
            for (var i = 0; i < polygonPoints.Count; i++)
            {
                var iNext = i == polygonPoints.Count - 1 ? 0 : i + 1;
                var point = (polygonPoints[iNext] + polygonPoints[i]) / 2;
                var medianPoint = new Point2D(point.X, point.Y);
                for (var j = 0; j < polygonPoints.Count; j++)
                {
                    if (j == i || j == iNext)
                    {
                        continue;
                    }

                    var distance = medianPoint.DistanceTo(polygonPoints[j]);
                    if (!(distance > distanceMax))
                    {
                        continue;
                    }

                    distanceMax = Math.Abs(distance);
                    l1Vector = polygonPoints[j] - medianPoint;
                    l1Point = medianPoint;
                }
            }
        }

        /// <summary>
        /// Tests the turn direction, not the angle size. It is true when the next vertex lies more
        /// than Tolerance.Snap on the negative side of the line from the previous vertex through
        /// this one. Neighbours wrap around the ends of the list.
        /// </summary>
        public static bool IsRightAngleAtPoint(this List<Point2D> polygonPoints, int index)
        {
            var indexNext = index == polygonPoints.Count - 1 ? 0 : index + 1;
            var indexPrev = index == 0 ? polygonPoints.Count - 1 : index - 1;
            DistancePointStraightLine2d(polygonPoints[indexPrev], polygonPoints[index], polygonPoints[indexNext], out var distance, out var l);
            return distance < -Tolerance.Snap;
        }

        /// <summary>
        /// Sums edge lengths walking forward from startIndex to endIndex, wrapping past the last
        /// vertex; equal indices give 0. Example with four points, start 3 and end 1: edges 3 to 0
        /// and 0 to 1.
        /// </summary>
        public static double GetEdgeLength(this List<Point2D> polygonPoints, int startIndex, int endIndex)
        {
            double lengthSum = 0;
            for (var i = startIndex; i != endIndex; i = i < polygonPoints.Count - 1 ? i + 1 : 0)
            {
                var i1 = i < polygonPoints.Count - 1 ? i + 1 : 0;
                lengthSum += (polygonPoints[i1] - polygonPoints[i]).Length;
            }
            return lengthSum;
        }

        /// <summary>
        /// Walks the same forward path as GetEdgeLength and returns the point at the given arc
        /// length from startIndex, interpolating within the edge where it falls. Tolerance.Snap
        /// lets a length just past an edge's end resolve on that edge by slight extrapolation. An
        /// empty or too short path returns the origin.
        /// </summary>
        public static Point2D GetPointOnEdge(this List<Point2D> polygonPoints, int startIndex, int endIndex, double length)
        {
            double lengthSum = 0;
            for (var i = startIndex; i != endIndex; i = i < polygonPoints.Count - 1 ? i + 1 : 0)
            {
                var i1 = i < polygonPoints.Count - 1 ? i + 1 : 0;
                var dir = polygonPoints[i1] - polygonPoints[i];
                var dirLength = dir.Length;
                if (length < lengthSum + dirLength + Tolerance.Snap)
                {
                    var remainingLength = length - lengthSum;
                    return new Point2D(polygonPoints[i].X + dir.X * remainingLength / dirLength,
                            polygonPoints[i].Y + dir.Y * remainingLength / dirLength);
                }
                lengthSum += dirLength;
            }

            return new Point2D(0, 0);
        }

        /// <summary>
        /// Deletes vertices within tolerance of the infinite line through their two neighbours,
        /// including collinear ones lying beyond a neighbour. Iterating backwards keeps unvisited
        /// indices valid after RemoveAt. Neighbours are recomputed from the current count, so each
        /// test sees removals already made. Nearly coincident neighbours make the distance helper
        /// return 0, so such a vertex is removed too.
        /// </summary>
        public static void RemovePointsOnEdges(this List<Point2D> polygonPoints, double tolerance = 2e-3)
        {
            for (var i = polygonPoints.Count - 1; i >= 0; i--)
            {
                var indexNext = i == polygonPoints.Count - 1 ? 0 : i + 1;
                var indexPrev = i == 0 ? polygonPoints.Count - 1 : i - 1;
                DistancePointStraightLine2d(polygonPoints[indexPrev], polygonPoints[indexNext], polygonPoints[i], out var distance, out var l);
                if (Math.Abs(distance) < tolerance)
                {
                    polygonPoints.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Shifts end and point by start, so the vector form measures against the line from start
        /// through end.
        /// </summary>
        public static void DistancePointStraightLine2d(Point2D start, Point2D end, Point2D point, out double distance, out double l)
        {
            DistancePointStraightLine2dAsVector2d(end - start, point - start, out distance, out l);
        }

        /// <summary>
        /// Decomposes dir2 as x*dir1 + z*(dir1.Y, -dir1.X) and scales both by the length of dir1. l
        /// is then the signed projection of dir2 onto dir1, and distance is the signed
        /// perpendicular distance, positive toward (dir1.Y, -dir1.X). Example: dir1 (2,0), dir2
        /// (1,-3) give z 1.5, x 0.5, l 1, distance 3.
        /// </summary>
        public static void DistancePointStraightLine2dAsVector2d(Vector2D dir1, Vector2D dir2, out double distance, out double l)
        {
            l = 0;
            distance = 0;
            var length1Squared = dir1.LengthSquared;
            // A direction whose squared length is below the tolerance yields zero for both
            // outputs.
            if (length1Squared < Tolerance.Snap)
            {
                return;
            }

            var z = (dir2.X * dir1.Y - dir2.Y * dir1.X) / length1Squared;
            var length = Math.Sqrt(length1Squared);
            // Solving with the larger component of dir1 keeps the divisor away from a zero
            // component.
            var x = Math.Abs(dir1.X) > Math.Abs(dir1.Y) ? (dir2.X - z * dir1.Y) / dir1.X : (dir2.Y + z * dir1.X) / dir1.Y;
            l = x * length;
            distance = z * length;
        }

        /// <summary>
        /// Corners in order: point, point+a*dirA, that plus b*dirB, and point+b*dirB. Directions
        /// are used as given, so the sides measure a and b only for unit vectors.
        /// </summary>
        public static List<Point2D> CreateRectangle(Point2D point, double a, Vector2D dirA, double b, Vector2D dirB)
        {
            var rectanglePoints = new List<Point2D> {point};
            rectanglePoints.Add(new Point2D(rectanglePoints[0].X + a * dirA.X, rectanglePoints[0].Y + a * dirA.Y));
            rectanglePoints.Add(new Point2D(rectanglePoints[1].X + b * dirB.X, rectanglePoints[1].Y + b * dirB.Y));
            rectanglePoints.Add(new Point2D(rectanglePoints[0].X + b * dirB.X, rectanglePoints[0].Y + b * dirB.Y));
            return rectanglePoints;
        }
        
        /// <summary>
        /// Even-odd ray casting toward +X: each edge straddling the point's Y toggles inside when
        /// its crossing lies right of the point. The strict &gt; on both endpoints counts a shared
        /// vertex once. The straddle check guarantees the two Y values differ before the division
        /// runs. Points exactly on an edge may fall either way.
        /// </summary>
        public static bool IsPointInPolygon(this IList<IPoint2D> polygon, IPoint2D start)
        {
            int numOfPoints = polygon.Count;
            double posX = start.X;
            double posY = start.Y;
            bool inside = false;
            for (int i = 0, j = numOfPoints - 1; i < numOfPoints; j = i++)
            {
                if (((polygon[i].Y > posY) != (polygon[j].Y > posY)) && (posX < (polygon[j].X - polygon[i].X) * (posY - polygon[i].Y) / (polygon[j].Y - polygon[i].Y) + polygon[i].X))
                {
                    inside = !inside;
                }
            }
            return inside;
        }
        
        /// <summary>
        /// Builds a rectangle with the given area to stand in for the polygon. A triangle uses
        /// HasEppTriangularShape. Otherwise the longest edge with every other vertex on its
        /// non-positive side becomes the base, and turning vertices on that side form the far
        /// corners. Boundary paths between the four corners choose the longer axis, and the
        /// rectangle is centred on the line between two path midpoints. Failures fall back to the
        /// bounding rectangle scaled to area.
        /// </summary>
        public static void CreateEquivalentRectangle(List<Point2D> polygonPoints, double area, out List<Point2D> rectanglePoints)
        {
            if (HasEppTriangularShape(polygonPoints, out rectanglePoints, area))
            {
                return;
            }

            var points = new List<Point2D>();
            var pointIndices = new List<int>();
            double distanceMax = 0;
            for (var i = 0; i < polygonPoints.Count; i++)
            {
                var iNext = i == polygonPoints.Count - 1 ? 0 : i + 1;
                var dir1 = (polygonPoints[iNext] - polygonPoints[i]);
                var dir1Length = dir1.Length;
                double l1Min = 0;
                var l1Max = dir1Length;
                var onEdge = true;
                for (var j = 0; j < polygonPoints.Count; j++)
                {
                    if (j == i || j == iNext)
                    {
                        continue;
                    }

                    DistancePointStraightLine2dAsVector2d(dir1, polygonPoints[j] - polygonPoints[i], out var distance, out var l1);
                    // Any vertex on the positive side rejects the edge, so only an edge with the
                    // whole polygon on one side qualifies.
                    if (distance > Tolerance.Snap)
                    {
                        onEdge = false;
                        break;
                    }
                    l1Min = Math.Min(l1Min, l1);
                    l1Max = Math.Max(l1Max, l1);
                }

                if (!onEdge || !(dir1Length > distanceMax))
                {
                    continue;
                }

                distanceMax = dir1Length;
                // The base is stretched to the projections of all vertices, so p0 and p1 span the
                // polygon's extent along the edge line.
                var p0 = l1Min < -Tolerance.Snap
                    ? new Point2D(polygonPoints[i].X + dir1.X * l1Min / dir1Length, polygonPoints[i].Y + dir1.Y * l1Min / dir1Length)
                    : new Point2D(polygonPoints[i].X, polygonPoints[i].Y);
                var p1 = l1Max > dir1Length + Tolerance.Snap
                    ? new Point2D(polygonPoints[i].X + dir1.X * l1Max / dir1Length, polygonPoints[i].Y + dir1.Y * l1Max / dir1Length)
                    : new Point2D(polygonPoints[iNext].X, polygonPoints[iNext].Y);
                // Only the longest qualifying edge is kept; points and pointIndices hold its two
                // ends.
                if (points.Count == 0)
                {
                    points.Add(p0);
                    points.Add(p1);
                    pointIndices.Add(i);
                    pointIndices.Add(iNext);
                }
                else
                {
                    points[0] = p0;
                    points[1] = p1;
                    pointIndices[0] = i;
                    pointIndices[1] = iNext;
                }
            }

            // No qualifying edge: fall back to the scaled bounding rectangle.
            if (points.Count != 2)
            {
                CreateEquivalentRectangleRectangleShape(polygonPoints, area, out rectanglePoints);
                return;
            }

            // Among turning vertices strictly on the polygon's side of the base, pointIndex1 gets
            // the smallest projection along the base and pointIndex2 the largest. The start values
            // accept only projections below the base length plus one and above -1.
            double distanceMin = -1;
            distanceMax = (points[1] - points[0]).Length + 1;
            var pointIndex1 = -1;
            var pointIndex2 = -1;
            double distance1Max = -1;
            for (var i = 0; i < polygonPoints.Count; i++)
            {
                if (pointIndices.Contains(i) || !IsRightAngleAtPoint(polygonPoints, i)) continue;
                DistancePointStraightLine2d(points[0], points[1], polygonPoints[i], out var distance, out var l);
                if (distance >= -Tolerance.Snap)
                {
                    continue;
                }
                if (l < distanceMax)
                {
                    pointIndex1 = i;
                    distanceMax = l;
                }
                if (!(l > distance1Max))
                {
                    continue;
                }
                pointIndex2 = i;
                distance1Max = l;
            }

            // A single candidate forms a triangle with the base ends, handled by the triangle rule
            // with the polygon's area. No candidate uses the fallback.
            if (pointIndex1 == pointIndex2)
            {
                if (pointIndex1 >= 0)
                {
                    points.Add(new Point2D(polygonPoints[pointIndex1].X, polygonPoints[pointIndex1].Y));
                    HasEppTriangularShape(points, out rectanglePoints, area);
                }
                else
                {
                    CreateEquivalentRectangleRectangleShape(polygonPoints, area, out rectanglePoints);
                }
                return;
            }

            // Corners are now ordered: base start, base end, the far vertex with the largest
            // projection, then the one with the smallest. points and pointIndices follow this
            // order.
            points.Add(new Point2D(polygonPoints[pointIndex2].X, polygonPoints[pointIndex2].Y));
            points.Add(new Point2D(polygonPoints[pointIndex1].X, polygonPoints[pointIndex1].Y));
            pointIndices.Add(pointIndex2);
            pointIndices.Add(pointIndex1);
            var dir1Length1 = (polygonPoints[pointIndex1] - polygonPoints[pointIndex2]).Length;
            var pointIndexA = -1;
            double distance2Max = 0;
            var pointIndexB = -1;
            double distance3Max = 0;
            // Looks for turning vertices with positive distance from the line from pointIndex2 to
            // pointIndex1. Past that side's midpoint a candidate may replace slot 3, before it
            // slot 2; points within Tolerance.Snap of the midpoint are skipped. A candidate counts
            // only if its distance exceeds how far the replaced corner lies off the line through
            // the candidate and points[0] (slot 3) or points[1] (slot 2). The largest such
            // distance wins.
            for (var i = 0; i < polygonPoints.Count; i++)
            {
                if (pointIndices.Contains(i) || !IsRightAngleAtPoint(polygonPoints, i)) continue;
                DistancePointStraightLine2d(polygonPoints[pointIndex2], polygonPoints[pointIndex1], polygonPoints[i], out var distance, out var l);
                if (distance < Tolerance.Snap)
                {
                    continue;
                }
                if (l > dir1Length1 / 2 + Tolerance.Snap)
                {
                    DistancePointStraightLine2d(polygonPoints[i], points[0], polygonPoints[pointIndex1], out var distanced, out var ld);
                    if (!(distance > Math.Abs(distanced)) || !(distance > distance2Max))
                    {
                        continue;
                    }
                    pointIndexA = i;
                    distance2Max = distance;
                }
                else
                {
                    if (l >= dir1Length1 / 2 - Tolerance.Snap)
                    {
                        continue;
                    }
                    DistancePointStraightLine2d(points[1], polygonPoints[i], polygonPoints[pointIndex2], out var distanced, out var ld);
                    if (!(distance > Math.Abs(distanced)) || !(distance > distance3Max))
                    {
                        continue;
                    }
                    pointIndexB = i;
                    distance3Max = distance;
                }
            }
            if (pointIndexA >= 0)
            {
                points[3] = new Point2D(polygonPoints[pointIndexA].X, polygonPoints[pointIndexA].Y);
                pointIndices[3] = pointIndexA;
            }
            if (pointIndexB >= 0)
            {
                points[2] = new Point2D(polygonPoints[pointIndexB].X, polygonPoints[pointIndexB].Y);
                pointIndices[2] = pointIndexB;
            }
            // Boundary path lengths between consecutive corners, walking forward through the
            // polygon's indices and wrapping from the last corner back to the first.
            var polygonLengths = new List<double>();
            for (var i = 0; i < 4; i++)
            {
                var iNext = i < 3 ? i + 1 : 0;
                polygonLengths.Add(GetEdgeLength(polygonPoints, pointIndices[i], pointIndices[iNext]));
            }
            Point2D midPoint1;
            Point2D midPoint2;
            // When sides 1 and 3 are longer in total, the mid-line joins the midpoints of sides 0
            // and 2, so it runs along the longer pair; otherwise it joins the midpoints of sides 1
            // and 3.
            if (polygonLengths[1] + polygonLengths[3] > polygonLengths[0] + 
                polygonLengths[2])
            {
                midPoint1 = GetPointOnEdge(polygonPoints, pointIndices[0], pointIndices[1], polygonLengths[0] / 2);
                midPoint2 = GetPointOnEdge(polygonPoints, pointIndices[2], pointIndices[3], polygonLengths[2] / 2);    
            }
            else
            {
                midPoint1 = GetPointOnEdge(polygonPoints, pointIndices[1], pointIndices[2], polygonLengths[1] / 2);
                midPoint2 = GetPointOnEdge(polygonPoints, pointIndices[3], pointIndices[0], polygonLengths[3] / 2);    
            }
            var dirMid = (midPoint2 - midPoint1);
            var dirMidLength = dirMid.Length;
            dirMid.Normalize();
            var dir2Length = area / dirMidLength;
            var dir2 = Vector2D.CreateOrthogonalVectorRight(dirMid, 1);
            var point = new Point2D(midPoint1.X - dir2.X * dir2Length / 2, midPoint1.Y - dir2.Y * dir2Length / 2);
            rectanglePoints = CreateRectangle(point, dirMidLength, dirMid, dir2Length, dir2);
        }

        /// <summary>
        /// Fallback: minimum bounding rectangle, shrunk or grown to the given area around its
        /// centre.
        /// </summary>
        private static void CreateEquivalentRectangleRectangleShape(List<Point2D> polygonPoints, double area, out List<Point2D> rectanglePoints)
        {
            GetBoundingRectangle(polygonPoints, out rectanglePoints);
            CreateEquivalentRectangleFromBoundingRectangle(polygonPoints, area, ref rectanglePoints);
        }

        /// <summary>
        /// Rescales the rectangle to the given area, keeping its side ratio and centre: l0*l1
        /// equals area, and l1/l0 equals the original ratio. Example: a 4 by 2 rectangle with area
        /// 2 gives l0 = sqrt(2*4/2) = 2 and l1 = 1. An empty list is left untouched; otherwise the
        /// reference is replaced by a new list.
        /// </summary>
        public static void CreateEquivalentRectangleFromBoundingRectangle(List<Point2D> polygonPoints, double area, ref List<Point2D> rectanglePoints)
        {
            if (rectanglePoints.Count <= 0)
            {
                return;
            }

            var dir0 = rectanglePoints[1] - rectanglePoints[0];
            var dir1 = rectanglePoints[3] - rectanglePoints[0];
            var dir0Length = dir0.Length;
            var dir1Length = dir1.Length;
            dir0.Normalize();
            dir1.Normalize();
            var l0 = Math.Sqrt(area * dir0Length / dir1Length);
            var l1 = dir1Length * l0 / dir0Length;
            // p is the midpoint of the diagonal from corner 0 to corner 2; stepping back half of
            // each side from it gives the new first corner.
            var p = (rectanglePoints[0] + rectanglePoints[2]) / 2;
            var centerPoint = new Point2D(p.X - l0 * dir0.X / 2 - l1 * dir1.X / 2,
                p.Y - l0 * dir0.Y / 2 - l1 * dir1.Y / 2);
            rectanglePoints = CreateRectangle(centerPoint, l0, dir0, l1, dir1);
        }
        
        /// <summary>
        /// For exactly three points, lays a rectangle along the longest median: h = area/l1, f =
        /// 0.4*h/l1 + 0.6, length b = l1*f and width t = h/f, so b*t always equals area. It starts
        /// at the edge midpoint and is centred across the median. Example: l1 10 and area 20 give h
        /// 2, f 0.68, b 6.8, t about 2.94. area is used as passed, not recomputed from the points.
        /// Otherwise it returns false with an empty list.
        /// </summary>
        private static bool HasEppTriangularShape(List<Point2D> trianglePoints, out List<Point2D> rectanglePoints, double area)
        {
            if (trianglePoints.Count == 3)
            {
                FindLongestMedian(trianglePoints, out var l1Vector, out var l1Point);
                var l1 = l1Vector.Length;
                if (l1 > Tolerance.Snap)
                {
                    var h = area / l1;
                    var f = 0.4 * h / l1 + 0.6;
                    var b = l1 * f;
                    var t = h / f;
                    var b1 = l1Vector;
                    b1.Normalize();
                    var t1 = Vector2D.CreateOrthogonalVectorRight(b1, 1);
                    var origin = new Point2D(l1Point.X - t1.X * t / 2, l1Point.Y - t1.Y * t / 2);
                    rectanglePoints = CreateRectangle(origin, b, b1, t, t1);
                    return true;
                }
            }

            rectanglePoints = new List<Point2D>();
            return false;
        }

        /// <summary>
        /// Checks each edge from polygon[j] toward the preceding vertex polygon[i], starting with
        /// the first vertex paired with the last. It returns true on the first edge where the
        /// point's perpendicular distance is within tolerance and its projection lies between
        /// -tolerance and the edge length minus tolerance. An empty list returns false.
        /// </summary>
        public static bool IsPointOnBoundary(this IList<Point2D> polygon, Point2D point, double tolerance)
        {
            var numOfPoints = polygon.Count;
            var j = 0;
            var i = numOfPoints - 1;
            while (j < numOfPoints)
            {
                var previous = polygon[j];
                var current = polygon[i];
                var dir1 = new Vector2D(current.X - previous.X, current.Y - previous.Y);
                var dir2 = new Vector2D(point.X - previous.X, point.Y - previous.Y);
                DistancePointStraightLine2dAsVector2d(dir1, dir2, out var distance, out var l);
                if (Math.Abs(distance) <= tolerance && l >= -tolerance && l <= dir1.Length - tolerance)
                {
                    return true;
                }

                // Advances j and keeps i one behind, so each consecutive pair, including the wrap,
                // is visited once.
                i = j++;
            }
            return false;
        }
    }
}
