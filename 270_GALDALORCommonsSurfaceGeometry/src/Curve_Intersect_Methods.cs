/*
 * Finds where a curve made of CurveSegment pieces meets planes: coordinate planes such as X =
 * value, general PlaneObject planes, and the planes or curves that define another curve's
 * projection. Most public methods walk Segments, or a given segment list, in order and ask each
 * segment for its hits. Each hit is wrapped in a CurvePoint built by CreateIntersectionPoint. A
 * method then returns the first hit, the hit nearest a target, or all hits with their segment
 * index and parameter. IntersectProjection picks one of these routes from the two curves'
 * ProjectionPlane and CurvePlane values. Hits are matched against each other with Tolerance.Snap
 * or SnapSquared, and some are passed through ProjectPoint.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.SurfaceGeometry.Helpers;
using GALDALOR.Commons.SurfaceGeometry.Model;
using GALDALOR.Commons.Plugin.Interfaces.Projection2D;

namespace GALDALOR.Commons.SurfaceGeometry
{
    using CurvePointTuple = Tuple<int, double, Point3D>;

    public partial class Curve
    {
        /// <summary>
        /// Collects every hit of the coordinate plane intersectPlane = value on the part of the
        /// curve running from (startSegmentIndex, tStart) to (endSegmentIndex, tEnd). Each hit is a
        /// tuple of segment index, segment parameter and point. Each point is mapped through
        /// ProjectPoint with projectTo before it is stored. Both indices must be valid for
        /// curveSegments and start must not exceed end: the start index is used before any range
        /// check, and start &gt; end yields an empty list.
        /// </summary>
        private List<Tuple<int, double, Point3D>> GetIntersectionPoints(List<CurveSegment> curveSegments,
                                        EnumIntersectPlane intersectPlane, double value, double tStart, double tEnd,
                                        int startSegmentIndex, int endSegmentIndex, EnumProjectToPlane projectTo)
        {
            // A null or empty segment list yields an empty list rather than an exception, so
            // callers can always enumerate the result.
            if (curveSegments == null || curveSegments.Count <= 0)
                return new List<Tuple<int, double, Point3D>>();

            var segment = curveSegments[startSegmentIndex];

            var results = new List<Tuple<int, double, Point3D>>();

            // When the range lies inside one segment, both tStart and tEnd apply to that segment.
            // No duplicate or closed-curve trimming is needed then.
            if (startSegmentIndex == endSegmentIndex)
            {
                if (segment.Intersect(intersectPlane, value, tStart, tEnd,
                                    p => ProjectPoint(p, projectTo),
                                    out var points))
                {
                    results.AddRange(points.Select(p => new CurvePointTuple(startSegmentIndex, p.Item1, p.Item2)));
                }
            }
            else
            {
                for (var intersectingCurveSegmentIndex = startSegmentIndex;
                     intersectingCurveSegmentIndex <= endSegmentIndex; intersectingCurveSegmentIndex++)
                {
                    var curveSegment = curveSegments[intersectingCurveSegmentIndex];

                    // Only the first segment is cut at tStart and only the last at tEnd; inner
                    // segments use their full range 0..TLength. Example: start 1 with tStart 0.4
                    // and end 3 with tEnd 0.2 gives segment 1 over [0.4, TLength], segment 2 over
                    // [0, TLength] and segment 3 over [0, 0.2].
                    var tStart2 = intersectingCurveSegmentIndex == startSegmentIndex ? tStart : 0;
                    var tEnd2 = intersectingCurveSegmentIndex == endSegmentIndex ? tEnd : curveSegment.TLength;

                    if (curveSegment.Intersect(intersectPlane, value, tStart2, tEnd2,
                                        p => ProjectPoint(p, projectTo),
                                        out var points) && points.Count > 0)
                    {
                        // A plane passing through the joint between two segments is reported by
                        // both, as the end of one and the start of the next. The new segment's
                        // first point is dropped when it lies within snap distance of the last
                        // stored point. Only that first point is compared, so later
                        // near-duplicates inside one segment remain.
                        if (results.Count > 0 &&
                            results[results.Count - 1].Item3.DistanceToSquared(points[0].Item2) <
                            Tolerance.SnapSquared)
                        {
                            points.RemoveAt(0); // avoid equal points at segment intersections
                        }

                        results.AddRange(points.Select(p => new Tuple<int, double, Point3D>(intersectingCurveSegmentIndex, p.Item1, p.Item2)));
                    }
                }

                // On a closed curve the last segment ends where the first begins. A hit at that
                // seam appears as both the first and last result, so the last copy is removed.
                // This only happens when the range spans more than one segment.
                if (results.Count > 1 && IsClosedCurve()) // END- START
                {
                    var firstPoint = results[0];
                    var lastPoint = results[results.Count - 1];

                    if (firstPoint.Item3.DistanceToSquared(lastPoint.Item3) < Tolerance.SnapSquared)
                        results.RemoveAt(results.Count - 1); // remove last one
                }
            }

            return results;
        }

        /// <summary>
        /// Gathers every point where the curve crosses planeObj, as CurvePoints carrying direction
        /// and normal vectors. Both Intersect overloads that take a plane choose their answer from
        /// this list. Candidates are skipped when AddIfValueNotExisting finds an equal one already
        /// in the list. The order is end points first, then segments in list order.
        /// </summary>
        private List<CurvePoint> IntersectFindSolutionCandidates(List<CurveSegment> curveSegments, PlaneObject planeObj, bool checkEndPointsExplicitly = false, double? toleranceSurfaceBoundaryOverride = null)
        {
            List<CurvePoint> solutionCandidates = new List<CurvePoint>();

            // Do special treatment for StartPoint and EndPoint. They might be the only solutions for intersect. 
            if (checkEndPointsExplicitly && CurvePoints.Any())
            {
                // End points are checked against the plane's boundary with a tenth of the snap
                // tolerance. toleranceSurfaceBoundaryOverride does not change this value; it is
                // only passed on to the per-segment search below.
                double toleranceSurfaceBoundary = Tolerance.Snap / 10;

                if (planeObj.IsPointInPlane(StartPoint, Tolerance.Snap))
                {
                    if (planeObj.IsPointWithinBoundary(StartPoint.Point3D, toleranceSurfaceBoundary))
                    {
                        solutionCandidates.Add(new CurvePoint(StartPoint));
                    }
                }

                // Start and end are tested separately, so a closed curve can offer both as
                // candidates. Whether the second is kept depends on how CurvePoint equality treats
                // the two points.
                if (planeObj.IsPointInPlane(EndPoint, Tolerance.Snap))
                {
                    if (planeObj.IsPointWithinBoundary(EndPoint.Point3D, toleranceSurfaceBoundary))
                    {
                        solutionCandidates.Add(new CurvePoint(EndPoint));
                    }
                }
            }
            
            // Solution candidates from Curve segments.
            foreach (CurveSegment p in curveSegments)
            {
                p.IntersectGeneralPlane(planeObj, Tolerance.Snap, out var points, out var tFound, toleranceSurfaceBoundaryOverride);
                // Points and parameters are paired by index, so a segment whose two lists differ
                // in length contributes no candidates at all. The boolean result of
                // IntersectGeneralPlane is not checked here; the count test is the only guard.
                if (points.Count == tFound.Count)
                {
                    for (var i = 0; i < points.Count; i++)
                    {
                        // With a null curve, CreateIntersectionPoint returns a bare CurvePoint
                        // with no name or intersect fields. Only the point and the vectors
                        // assigned below describe the candidate.
                        var candidate = CreateIntersectionPoint(null, EnumIntersectPlane.Undefined,
                                                                     EnumIntersectAsign.Eqal, 0, true);
                        candidate.Point3D = points[i];
                        candidate.SurfaceDirectionVector = (Vector3DS) p.GetDirectionVector(tFound[i],
                                                                            candidate.Point3D, true);
                        candidate.SurfaceNormalIn = (Vector3DS) p.Spline3D.GetN(tFound[i]);
                        // A plane crossing has no separate inward and outward side, so both
                        // normals take the segment spline's N vector at the hit parameter.
                        candidate.SurfaceNormalOut = candidate.SurfaceNormalIn;
                        solutionCandidates.AddIfValueNotExisting(candidate);
                    }
                }
            }

            return solutionCandidates;
        }

        /// <summary>
        /// Chooses, among all plane hits, the one that GetPointNearestCoordinatePlane ranks nearest
        /// to the coordinate plane nearestAxis = nearestValue. The end points are not checked
        /// explicitly here; they take part only if a segment reports them.
        /// </summary>
        public CurvePoint Intersect(PlaneObject planeObj, EnumIntersectPlane nearestAxis, double nearestValue)
        {
            List<CurvePoint> solutionCandidates = IntersectFindSolutionCandidates(Segments, planeObj);

            return solutionCandidates.GetPointNearestCoordinatePlane(nearestAxis, nearestValue);
        }

        /// <summary>
        /// Chooses the plane hit with the smallest squared distance to nearestPoint. Squared
        /// distance ranks points the same way as distance without a square root.
        /// </summary>
        public CurvePoint Intersect(PlaneObject planeObj, Point3D nearestPoint)
        {
            List<CurvePoint> solutionCandidates = IntersectFindSolutionCandidates(Segments, planeObj);

            return ListExtension.GetObjectWithMinValue(solutionCandidates, cp => cp.DistanceToSquared(nearestPoint));
        }

        /// <summary>
        /// Returns every distinct crossing of planeObj as (segment index, segment parameter,
        /// CurvePoint), in segment order. The index is found with Segments.IndexOf, which takes the
        /// first segment equal to p.
        /// </summary>
        public List<Tuple<int, double, CurvePoint>> IntersectAndReturnIndices(PlaneObject planeObj)
        {
            List<Tuple<int, double, CurvePoint>> results = new List<Tuple<int, double, CurvePoint>>();

            List<CurvePoint> uniqueIntersections = new List<CurvePoint>();

            foreach (CurveSegment p in Segments)
            {
                if (p.IntersectGeneralPlane(planeObj, Tolerance.Snap, out List<Point3D> points, out List<double> tFound))
                {
                    if (points.Count == tFound.Count)
                    {
                        for (var i = 0; i < points.Count; i++)
                        {
                            
                            // Uniqueness is tested before the vectors are filled in. A point found
                            // again at a segment joint is therefore dropped, and the earlier
                            // segment's index and parameter are kept.
                            var intersectPoint = CreateIntersectionPoint(null, EnumIntersectPlane.Undefined,
                                                        EnumIntersectAsign.Eqal, 0, true);

                            intersectPoint.Point3D = points[i];
                            
                            if (!uniqueIntersections.AddIfValueNotExisting(intersectPoint)) 
                                continue; // already found

                            intersectPoint.SurfaceDirectionVector = (Vector3DS)p.GetDirectionVector(tFound[i], intersectPoint.Point3D, true);
                            intersectPoint.SurfaceNormalIn = (Vector3DS)p.Spline3D.GetN(tFound[i]);
                            intersectPoint.SurfaceNormalOut = intersectPoint.SurfaceNormalIn;

                            var result = new Tuple<int, double, CurvePoint>(Segments.IndexOf(p),
                                tFound[i], intersectPoint);
                            results.Add(result);
                        }
                    }
                }
            }

            return results;
        }

        /// <summary>
        /// Returns the distinct crossings of the coordinate plane intersectPlane = valueParam as
        /// (segment index, parameter, CurvePoint). Each point is evaluated from the spline stored
        /// in the entry at entry t, then projected with ProjectPoint before the uniqueness test.
        /// </summary>
        public List<Tuple<int, double, CurvePoint>> IntersectAndReturnIndices(EnumIntersectPlane intersectPlane, double valueParam)
        {
            List<Tuple<int, double, CurvePoint>> results = new List<Tuple<int, double, CurvePoint>>();

            List<CurvePoint> uniqueIntersections = new List<CurvePoint>();

            // The one entry list is passed by ref to every segment's IntersectPlane, and the inner
            // loop walks whatever the list holds after each call. The uniqueness check below drops
            // points already taken.
            List<IntersectEntry> intersecEntries = new List<IntersectEntry>();

            foreach (var curveSegmentParam in Segments)
            {
                if (curveSegmentParam.Spline3D.IntersectPlane(intersectPlane, valueParam, ref intersecEntries))
                {
                    foreach (var ie in intersecEntries)
                    {
                        var cp = CreateIntersectionPoint(null, intersectPlane, EnumIntersectAsign.Eqal, valueParam, true);
                        cp.X = ie.Spline3D.GetX(ie.t);
                        cp.Y = ie.Spline3D.GetY(ie.t);
                        cp.Z = ie.Spline3D.GetZ(ie.t);

                        // Projecting before the uniqueness test makes two raw hits that project to
                        // the same point count as one result.
                        ProjectPoint(ref cp, false);
                        if (!uniqueIntersections.AddIfValueNotExisting(cp))
                            continue; // already found

                        var result = new Tuple<int, double, CurvePoint>(Segments.IndexOf(curveSegmentParam),
                                                            ie.t, cp);
                        results.Add(result);
                    }                        
                }
            }

            return results;
        }
        /// <summary>
        /// Returns the first crossing of planeObj found while walking curveSegments in order, or
        /// null if no segment reports one. Later crossings are not searched, so the result depends
        /// on segment order, not on distance.
        /// </summary>
        public CurvePoint Intersect(List<CurveSegment> curveSegments, PlaneObject planeObj)
        {
            foreach (var curveSegment in curveSegments)
            {
                if (curveSegment.IntersectGeneralPlane(planeObj, Tolerance.Snap, out Point3D point3d, out var tFound))
                {
                    var resPoint = CreateIntersectionPoint(null, EnumIntersectPlane.Undefined,
                                                    EnumIntersectAsign.Eqal, 0, true);

                    resPoint.Point3D = point3d;
                    resPoint.SurfaceDirectionVector = (Vector3DS)curveSegment.GetDirectionVector(tFound, resPoint.Point3D, true);
                    resPoint.SurfaceNormalIn = (Vector3DS)curveSegment.Spline3D.GetN(tFound);
                    resPoint.SurfaceNormalOut = resPoint.SurfaceNormalIn;

                    return resPoint;
                }
            }

            return null;

        }

        /// <summary>
        /// Returns the first crossing of planeObj on the part of the curve from (iSegStart, tStart)
        /// to (iSegEnd, tEnd), or null. Inner segments are searched over their full 0..TLength
        /// range. When iSegStart equals iSegEnd, both limits apply to the same segment. Unlike the
        /// other plane overloads, only the point and direction vector are set, not the normals.
        /// </summary>
        public CurvePoint Intersect(PlaneObject planeObj, int iSegStart, int iSegEnd, double tStart, double tEnd)
        {
            for (var i = iSegStart; i <= iSegEnd; i++)
            {
                CurveSegment s = Segments[i];
                double tMin = i == iSegStart ? tStart : 0;
                double tMax = s.TLength;
                if (i == iSegEnd)
                { tMax = tEnd; }

                if (s.IntersectGeneralPlane(planeObj, tMin, tMax, Tolerance.Snap, out Point3D point, out var tFound))
                {
                    var resPoint = CreateIntersectionPoint(null, EnumIntersectPlane.Undefined,
                                                    EnumIntersectAsign.Eqal, 0, true);

                    resPoint.Point3D = point;
                    resPoint.SurfaceDirectionVector = (Vector3DS)s.GetDirectionVector(tFound, resPoint.Point3D, true);

                    return resPoint;
                }
            }

            return null;
        }

        /// <summary>
        /// Intersects the segments with a general plane, but only for the Eqal sign; any other sign
        /// returns null at once. The hit is named through curve (a curve point or a projection
        /// point, chosen by bIsCurvePoint) and takes this curve's side and tangent data. When curve
        /// is given, the hit is projected onto it and accepted only if projection moves it less
        /// than Tolerance.Snap. Otherwise the next segment is tried, and the failure is logged if
        /// no segment passes.
        /// </summary>
        public CurvePoint IntersectGeneralPlane(List<CurveSegment> curveSegments, EnumIntersectAsign asign, PlaneObject planeObject, Curve curve, bool bIsCurvePoint)
        {
            CurvePoint intersectionPoint = CreateIntersectionPoint(curve, EnumIntersectPlane.Undefined, asign, 0, bIsCurvePoint);

            // Becomes true once any segment gave a hit that then failed the projection distance
            // test. After the loop it decides whether a failure is logged before null is returned.
            bool solutionIsStable = false;

            if (asign == EnumIntersectAsign.Eqal)
            {
                foreach (CurveSegment s in curveSegments)
                {
                    if (s.IntersectGeneralPlane(planeObject, Tolerance.Snap, out Point3D p, out double t))
                    {
                        intersectionPoint.Point3D = p;
                        intersectionPoint.TFound = t;
                        
                        // Set tangent side normal value
                        intersectionPoint.SideCode = this.SideCode;
                        intersectionPoint.SideNormal = (Vector3DS)GetSideNormal();
                        intersectionPoint.SideTangentValue = this.SideTangentValue;
                        intersectionPoint.SideTangentAxis = this.SideTangentAxis;
                        
                        intersectionPoint.TangentFunction = TangentFunction;

                        if (curve != null)
                        {
                            // The copy keeps the unprojected position, so the distance moved by
                            // ProjectPoint can be measured.
                            CurvePoint projectPoint = new CurvePoint(intersectionPoint);
                            curve.ProjectPoint(ref intersectionPoint, false);

                            // After a projection, we require that the corresponding point on the curve is the closest point
                            //   i.e. there is no other, more correct, intersection solution possibly outside the tolerance area
                            if ((projectPoint.Point3D - intersectionPoint.Point3D).Length < Tolerance.Snap)
                                return intersectionPoint;

                            // The search carries on with the next segment. intersectionPoint keeps
                            // its projected values until a later hit overwrites them, so the
                            // logged point is the last one that failed.
                            solutionIsStable = true;
                        }
                        else
                        {
                            return intersectionPoint;
                        }
                    }
                }

                // A solution was found, but it was not within tolerance after projection. Log it and return no point.
                if (solutionIsStable)
                {
                    LogIntersectionPointNotInLocationPlaneError(intersectionPoint, curve, Name + "/" + planeObject.Name, MethodBase.GetCurrentMethod());
                    return null;
                }
            }
            return null;
        }

        /// <summary>
        /// Writes a multi-line error naming the method, the intersection, the curve, its projection
        /// plane and the rejected point. Nothing is logged when either the curve or the point is
        /// null.
        /// </summary>
        private static void LogIntersectionPointNotInLocationPlaneError(CurvePoint intersectionPoint, Curve curve, string intersectionDescription, MethodBase currentMethod)
        {
            if (curve == null || intersectionPoint == null)
                return;
            StringBuilder _errorStr = new StringBuilder();
            _errorStr.Append("Intersection failed in ");
            _errorStr.Append(currentMethod + " => ");
            _errorStr.Append(intersectionDescription);
            _errorStr.Append("\r\nIntersection point not in location plane of curve ");
            _errorStr.Append(curve.Name);
            _errorStr.Append("\r\nLocation plane: ");
            _errorStr.Append(curve.ProjectionPlane.ToString());
            _errorStr.Append("\r\nPoint: ");
            _errorStr.Append(intersectionPoint.Point3D.ToString());
            LogService.ErrorFormat(_errorStr.ToString());
        }
        /// <summary>
        /// Builds a similar error message saying the curve has no projection plane points, and logs
        /// it through LogService.
        /// </summary>
        private static void LogProjectionPlaneInvalidError(Curve curve, string intersectionDescription, MethodBase currentMethod)
        {
            StringBuilder _errorStr = new StringBuilder();
            _errorStr.Append("Intersection failed in ");
            _errorStr.Append(currentMethod + " => ");
            _errorStr.Append(intersectionDescription);
            _errorStr.Append("\r\n\r\nLocation definition invalid on");
            _errorStr.Append(curve.Name);
            _errorStr.Append("\r\nNo projection plane points");
            LogService.ErrorFormat(_errorStr.ToString());
        }

        /// <summary>
        /// Makes the CurvePoint that receives an intersection result. With a null curve it returns
        /// a default CurvePoint: the plane, sign and value arguments are not stored and no name is
        /// assigned. With a curve, the point gets the intersect fields and a name from
        /// NextCurvePointName or NextProjectionPointName, chosen by bIsCurvePoint.
        /// </summary>
        private static CurvePoint CreateIntersectionPoint(Curve curve, EnumIntersectPlane intersectPlane, EnumIntersectAsign asign, double value, bool bIsCurvePoint)
        {
            if (curve == null)
                return new CurvePoint();
            CurvePoint prNode = new CurvePoint();
            prNode.IntersectPlane = intersectPlane;
            prNode.IntersectAsign = asign;
            prNode.IntersectValue = value;
            if (bIsCurvePoint)
                prNode.Name = curve.NextCurvePointName();
            else
                prNode.Name = curve.NextProjectionPointName();

            return prNode;
        }

        /// <summary>
        /// Decides whether testValue should replace lastValue as the solution for the condition
        /// (asign, value). Any sign other than LessThan, GreaterThan or Nearest returns false.
        /// </summary>
        private static bool TestIntersectExpression(EnumIntersectAsign asign, double value, double testValue, double lastValue)
        {
            switch (asign)
            {
                // Make sure we don't allow infinitely small solutions at points being coincedent with endpoints of curveSegment
                case EnumIntersectAsign.LessThan:
                    // A LessThan candidate is accepted when it is below value and the previous one
                    // was above, meaning value was crossed. It is also accepted when it is below
                    // value and at most Snap1D below the previous one. Example with value 10: last
                    // 12, test 9 passes the first rule; last 9.5, test 8 fails both rules, since 8
                    // is more than Snap1D below 9.5.
                    if (testValue < value && lastValue > value)
                        return true;
                    if (testValue < value && testValue > lastValue - Tolerance.Snap1D)
                        return true;
                    break;
                case EnumIntersectAsign.GreaterThan:
                    // Mirror of LessThan: a candidate above value wins if the previous one was
                    // below, or if it is at most Snap1D above the previous one.
                    if (testValue > value && lastValue < value)
                        return true;
                    if (testValue > value && testValue < lastValue + Tolerance.Snap1D)
                        return true;
                    break;
                // Then we allow infinitely small solutions at points being coincedent with endpoints of curveSegment
                case EnumIntersectAsign.Nearest:
                    // For Nearest only the distance to value counts. The strict comparison means a
                    // tie keeps the earlier solution: with value 10, last 8 and test 12 both
                    // differ by 2, so false is returned.
                    var diffPrevious = Math.Abs(lastValue - value);
                    var diffNew = Math.Abs(testValue - value);

                    // Have to prefer first solution if two solutions are equal distance from objective value
                    if (diffNew < diffPrevious)
                        return true;
                    break;
            }
            return false;
        }

        /// <summary>
        /// Picks the coordinate that matches a coordinate plane. Undefined or any other value gives
        /// 0, so callers get a number even without an axis.
        /// </summary>
        private static double GetCoord(EnumIntersectPlane intersectPlane, double xVal, double yVal, double zVal)
        {
            switch (intersectPlane)
            {
                case EnumIntersectPlane.X:
                    return xVal;
                case EnumIntersectPlane.Y:
                    return yVal;
                case EnumIntersectPlane.Z:
                    return zVal;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Returns a unit normal for this curve's side. For an axis projection it is that axis.
        /// Otherwise it is the cross product of the first segment's outgoing start direction and
        /// the last segment's incoming end direction. Example: (1,0,0) and (0,1,0) give (0,0,1). A
        /// curve with no segments returns the zero vector.
        /// </summary>
        public Vector3D GetSideNormal()
        {
            Vector3DS normal = new Vector3DS();
            if (this.Segments.Count <= 0)
                return (Vector3D)normal;

            if (ProjectionPlane == EnumProjection.X)
                normal.X = 1;
            else if (ProjectionPlane == EnumProjection.Y)
                normal.Y = 1;
            else if (ProjectionPlane == EnumProjection.Z)
                normal.Z = 1;
            else
            {
                var s1 = Segments[0];
                var s2 = Segments[Segments.Count - 1];

                var v1 = (Vector3D)s1.StartPoint.DirectionOut;
                var v2 = (Vector3D)s2.EndPoint.DirectionIn;

                normal = (Vector3DS)Vector3D.CrossProduct(v1, v2);
            }

            // If the two direction vectors are linear dependent, we won't be able to
            // cross product them. The result will then be a null vector
            // Then just return a null vector
            if (normal.LengthSquared > Tolerance.Default * Tolerance.Default)
                normal.Normalize();

            return (Vector3D)normal;
        }

        /// <summary>
        /// Finds where this curve meets the projection defined by projectionCurve, choosing the
        /// method from the two curves' projection planes. If projectionCurve projects along X, Y or
        /// Z and this curve uses another axis, this curve is cut by the coordinate plane through
        /// projectionCurve's first projection point. If this curve lies in a general plane, that
        /// axis plane is built as a PlaneObject and intersected. If projectionCurve uses a
        /// three-point plane, that plane is intersected. Every other combination goes to
        /// IntersectProjectionCurve.
        /// </summary>
        public CurvePoint IntersectProjection(Curve projectionCurve)
        {
            if (projectionCurve.ProjectionPlane == EnumProjection.X &&
                this.ProjectionPlane != EnumProjection.X &&
                this.ProjectionPlane != EnumProjection.Plane &&
                projectionCurve.ProjectionPoints.Any())
            {
                CurvePoint nProj;
                // When the curve plane is YZ or ZY, the X plane is intersected with
                // ProjectionSegments and the result is projected to the curve plane. Otherwise the
                // X plane is intersected with the full Segments and projected to the projection
                // plane.
                if (CurvePlane == EnumProjection.YZ || CurvePlane == EnumProjection.ZY)
                {
                    // Path curve is XY or XZ. Use PR along X on projection curve
                    // and use  straight line ( with given XZ or XY ) on this curve.
                    nProj = this.Intersect(ProjectionSegments, EnumIntersectPlane.X,
                        EnumIntersectAsign.Eqal, projectionCurve.ProjectionPoints[0].X, null,
                        true, EnumProjectToPlane.CurvePlane);
                }
                else
                {
                    nProj = this.Intersect(Segments, EnumIntersectPlane.X, EnumIntersectAsign.Eqal,
                        projectionCurve.ProjectionPoints[0].X, null, true, EnumProjectToPlane.ProjectionPlane);
                }
                return nProj;
            }
            if (projectionCurve.ProjectionPlane == EnumProjection.Y &&
                this.ProjectionPlane != EnumProjection.Y &&
                this.ProjectionPlane != EnumProjection.Plane &&
                projectionCurve.ProjectionPoints.Any())
            {
                CurvePoint nProj;
                // Same choice as the X branch, for the Y axis with an XZ or ZX curve plane.
                if(CurvePlane == EnumProjection.XZ || CurvePlane == EnumProjection.ZX)
                {
                    nProj = this.Intersect(ProjectionSegments, EnumIntersectPlane.Y,
                        EnumIntersectAsign.Eqal, projectionCurve.ProjectionPoints[0].Y, null,
                        true, EnumProjectToPlane.CurvePlane);
                }
                else
                {
                    nProj = Intersect(Segments, EnumIntersectPlane.Y, EnumIntersectAsign.Eqal,
                        projectionCurve.ProjectionPoints[0].Y, null, true, EnumProjectToPlane.ProjectionPlane);
                }
                return nProj;
            }
            if (projectionCurve.ProjectionPlane == EnumProjection.Z &&
                this.ProjectionPlane != EnumProjection.Z &&
                this.ProjectionPlane != EnumProjection.Plane &&
                projectionCurve.ProjectionPoints.Any())
            {
                CurvePoint nProj;
                // Same choice as the X branch, for the Z axis with an XY or YX curve plane.
                if (CurvePlane == EnumProjection.XY || CurvePlane == EnumProjection.YX)
                {
                    nProj = Intersect(ProjectionSegments, EnumIntersectPlane.Z, EnumIntersectAsign.Eqal,
                        projectionCurve.ProjectionPoints[0].Z, null, true, EnumProjectToPlane.CurvePlane);
                }
                else
                {
                    nProj = Intersect(Segments, EnumIntersectPlane.Z, EnumIntersectAsign.Eqal,
                    projectionCurve.ProjectionPoints[0].Z, null, true, EnumProjectToPlane.ProjectionPlane);
                }

                return nProj;
            }
            // Reached only when this curve has a general projection plane, so the axis-plane
            // branches above were skipped. The axis plane through projectionCurve's first
            // projection point is built as a PlaneObject, because a general-plane curve cannot be
            // cut by a plain coordinate value.
            if ((projectionCurve.ProjectionPlane == EnumProjection.X ||
                 projectionCurve.ProjectionPlane == EnumProjection.Y ||
                 projectionCurve.ProjectionPlane == EnumProjection.Z) &&
                this.ProjectionPlane == EnumProjection.Plane &&
                projectionCurve.ProjectionPoints.Any())
            {
                // Project onto projection plane
                var bulkullPlaneObject = PlaneIntersectHelper.GetPlaneObject(projectionCurve.ProjectionPlane, projectionCurve.ProjectionPoints[0].Point3D);

                // A null curve means the hit is neither projected nor checked for distance, so the
                // first segment crossing is returned as it is.
                return IntersectGeneralPlane(Segments, EnumIntersectAsign.Eqal,
                    bulkullPlaneObject, null, true);
            }

            if (projectionCurve.ProjectionPlane == EnumProjection.Plane)
            {
                // Project to plane defined by 3 points
                return IntersectGeneralPlane(Segments, EnumIntersectAsign.Eqal, projectionCurve.ProjectionPlane3Point, null, true);
            }

            // Neither curve is a single-axis or three-point projection that the branches above
            // handle, so the search falls back to the curve-against-curve search below.
            return IntersectProjectionCurve(projectionCurve);
        }

        /// <summary>
        /// Intersects this curve with projectionCurve when the latter is a planar projection such
        /// as XY. The first step is the normal of projectionCurve's projection plane; a normal
        /// shorter than Tolerance.Default means no usable plane, and null is returned. Six axis
        /// pairings are handed to the coordinate-by-coordinate overload. Any other pairing tests
        /// every segment of this curve against every projection segment of projectionCurve and
        /// returns the first hit, after side data is copied and ProjectPoint is applied.
        /// </summary>
        public CurvePoint IntersectProjectionCurve(Curve projectionCurve)
        {
            var projectionPlaneNormal = SProjectionHelper.GetNormal(projectionCurve.ProjectionPlane);
            if (projectionPlaneNormal.Length < Tolerance.Default)
                return null;

            if ((projectionCurve.ProjectionPlane == EnumProjection.XY ||
                 projectionCurve.ProjectionPlane == EnumProjection.YX) &&
                 ProjectionPoints.Any())
            {
                if (this.ProjectionPlane == EnumProjection.X)
                {
                    // The three axes passed are: the axis fixed by this curve, the axis read back
                    // from projectionCurve's hit, and the remaining axis taken from this curve.
                    // For an XY projection curve and an X projection on this curve, these are X, Y
                    // and Z.
                    return IntersectProjectionCurve(projectionCurve, EnumCoordinate.X, EnumCoordinate.Y, EnumCoordinate.Z);
                }

                if (this.ProjectionPlane == EnumProjection.Y)
                {
                    return IntersectProjectionCurve(projectionCurve, EnumCoordinate.Y, EnumCoordinate.X, EnumCoordinate.Z);
                }
            }

            if ((projectionCurve.ProjectionPlane == EnumProjection.XZ ||
                 projectionCurve.ProjectionPlane == EnumProjection.ZX) &&
                 ProjectionPoints.Any())
            {
                if (this.ProjectionPlane == EnumProjection.X)
                {
                    return IntersectProjectionCurve(projectionCurve, EnumCoordinate.X, EnumCoordinate.Z, EnumCoordinate.Y);
                }

                if (this.ProjectionPlane == EnumProjection.Z)
                {
                    return IntersectProjectionCurve(projectionCurve, EnumCoordinate.Z, EnumCoordinate.X, EnumCoordinate.Y);
                }
            }

            if ((projectionCurve.ProjectionPlane == EnumProjection.YZ ||
                 projectionCurve.ProjectionPlane == EnumProjection.ZY)
                && ProjectionPoints.Any())
            {
                if (this.ProjectionPlane == EnumProjection.Y)
                {
                    return IntersectProjectionCurve(projectionCurve, EnumCoordinate.Y, EnumCoordinate.Z, EnumCoordinate.X);
                }

                if (this.ProjectionPlane == EnumProjection.Z)
                {
                    return IntersectProjectionCurve(projectionCurve, EnumCoordinate.Z, EnumCoordinate.Y, EnumCoordinate.X);
                }
            }

            // This pairwise search is quadratic in segment count and stops at the first non-null
            // result, so the answer depends on segment order.
            foreach (var curveSegmentStart in Segments)
                foreach (var curveSegmentEnd in projectionCurve.ProjectionSegments)
                {
                    var cn = curveSegmentStart.IntersectProjectionCurve(curveSegmentEnd, projectionPlaneNormal);

                    if (cn != null)
                    {
                        cn.SideCode = SideCode;
                        cn.SideNormal = (Vector3DS)GetSideNormal();
                        cn.SideTangentAxis = SideTangentAxis;
                        cn.SideTangentValue = SideTangentValue;
                        cn.TangentFunction = TangentFunction;

                        ProjectPoint(ref cn, false);
                        return cn;
                    }
                }

            return null;
        }

        /// <summary>
        /// Builds one 3D point from two 2D intersections. Axis A is fixed from this curve's first
        /// projection point. projectionCurve is cut at A = value and gives axis B. This curve is
        /// then cut at B and gives the third axis. Example for A = X, B = Y, C = Z: X = 5 finds (5,
        /// 2, ?) on projectionCurve, Y = 2 finds Z = 7 on this curve, and the result is (5, 2, 7).
        /// Null is returned if either cut fails.
        /// </summary>
        private CurvePoint IntersectProjectionCurve(Curve projectionCurve, EnumCoordinate projectionCurveIntersectionAxis,
            EnumCoordinate thisCurveIntersectionAxis, EnumCoordinate thisCurveSecondAxis)
        {
            double projectionCurveIntersectionValue = ProjectionPoints[0].GetCoordinate(projectionCurveIntersectionAxis);

            var intersectionPoint =
                Intersect(projectionCurve.ProjectionSegments, projectionCurveIntersectionAxis.ToEnumIntersectPlane(),
                    EnumIntersectAsign.Eqal, projectionCurveIntersectionValue, null, true, EnumProjectToPlane.None);

            // The found point's A coordinate is overwritten with the exact input value, removing
            // any drift from the solver before B is read.
            intersectionPoint?.SetCoordinate(projectionCurveIntersectionAxis, projectionCurveIntersectionValue);

            CurvePoint cp;

            if (intersectionPoint != null)
            {
                cp = intersectionPoint;

                // The variable is reused: from here on it holds the B coordinate used to cut this
                // curve, not the A value.
                projectionCurveIntersectionValue = intersectionPoint.GetCoordinate(thisCurveIntersectionAxis);

                intersectionPoint = Intersect(Segments, thisCurveIntersectionAxis.ToEnumIntersectPlane(),
                    EnumIntersectAsign.Eqal, projectionCurveIntersectionValue, null, true, EnumProjectToPlane.None);

                if (intersectionPoint != null)
                {
                    // Only the remaining axis is taken from this curve's hit. The A and B
                    // coordinates stay as found on projectionCurve.
                    cp.SetCoordinate(thisCurveSecondAxis, intersectionPoint.GetCoordinate(thisCurveSecondAxis));

                    if (intersectionPoint.HasPossiblePoints())
                    {
                        // Each alternative solution from the second cut is turned into a full 3D
                        // point. It keeps its own value on the remaining axis, and its A and B
                        // coordinates are copied from cp, so all alternatives share the same A and
                        // B.
                        foreach (var p in intersectionPoint.PossiblePoints)
                        {
                            PointObject pObj = new PointObject((Point3D)p);
                            PointObject pObj2 = new PointObject();

                            pObj2.SetCoordinate(thisCurveSecondAxis, pObj.GetCoordinate(thisCurveSecondAxis));
                            pObj2.SetCoordinate(projectionCurveIntersectionAxis, cp.GetCoordinate(projectionCurveIntersectionAxis));
                            pObj2.SetCoordinate(thisCurveIntersectionAxis, cp.GetCoordinate(thisCurveIntersectionAxis));

                            cp.AddPossiblePoint((Point3DS)pObj2.Point3D);
                        }
                    }
                }
                else
                {
                    return null;
                }
            }
            else
            {
                return null;
            }
            return cp;
        }
    }
}
