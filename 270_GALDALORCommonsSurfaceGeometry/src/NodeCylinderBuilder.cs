/*
 * Builds a cylinder-like surface over a chain of connection-node segments. The segment points are
 * first adjusted: they are snapped onto intersecting surfaces, then moved along with their
 * reference points. They are then turned into a base curve in the plane across the given axis,
 * which is copied into two parallel curves, one on each side. One straight curve joins each
 * matching pair of points on those copies. Runs of segments with the same function type and
 * watertightness become separate sub-surfaces, which share the straight curve where they meet. The
 * owner surface and the input points are changed in place, and Prepare later meshes owners and
 * surface objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using OBBEBEX.One.Geometry;

namespace GALDALOR.Commons.SurfaceGeometry
{
    public class NodeCylinderBuilder
    {
        /// <summary>
        /// Runs in parallel over all surfaces and skips those without an owner; for each other
        /// surface, its owner's mesh is prepared before the surface itself within that one
        /// iteration.
        /// </summary>
        public static void Prepare(List<SurfaceObject> surfaces)
        {
            Parallel.For(0, surfaces.Count, i =>
            {
                if (surfaces[i].OwnerSurface != null)
                {
                    surfaces[i].OwnerSurface.PrepareSurfaceMesh();
                    surfaces[i].Prepare();
                }
            });
        }

        /// <summary>
        /// Turns contiguous segments into their joint points: the start of each segment, then the
        /// end of the last, so three segments give four points. The ends of earlier segments are
        /// never read.
        /// </summary>
        private static List<CurvePoint> GetPointListFromSegments(List<ConnectionNodeSurfaceSegment> segments)
        {
            if (segments.Count == 0)
                return new List<CurvePoint>();
            List<CurvePoint> points = segments.Select(seg => seg.Start).ToList();
            points.Add(segments[segments.Count - 1].End);
            return points;
        }

        public static List<SurfaceObject> GenerateSurfaceCurvesAndLimits(SurfaceObject surface,
            List<ConnectionNodeSurfaceSegment> segments, EnumProjection location)
        {
            if (segments.Count == 0)
                return new List<SurfaceObject>();
            List<CurvePoint> points = GetPointListFromSegments(segments);

            Surface ownerSurface = new Surface
            {
                Name = surface.Name + "Owner",
                FunctionType = surface.FunctionType,
                FunctionTypeLevel2 = surface.FunctionTypeLevel2
            };
            // The new owner is attached and the surface takes its function types; these changes
            // stay even when an empty list is returned further down.
            surface.SetOwner(ownerSurface, true);
            surface.FunctionType = ownerSurface.FunctionType;
            surface.FunctionTypeLevel2 = ownerSurface.FunctionTypeLevel2;

            List<SurfaceObject> addSurfList = new List<SurfaceObject>();
            string surfName = surface.Name;
            // Must run before the base curve is built, since it moves the shared segment points
            // that the curve is made from.
            ComputePointCoordinates(points, location);

            InitializeBaseCurve(points, location, out Curve baseCurve);
            baseCurve.Name = surfName + "Base";

            // create parallel curve to baseCurve to extend surface over nodes - added on both sides of surface
            InitializeStartAndEndCurves(baseCurve, out Curve startCurve, out Curve endCurve);
            if (startCurve == null || endCurve == null)
                return new List<SurfaceObject>();
            startCurve.Name = surfName + "Start";
            endCurve.Name = surfName + "End";

            // The owner surface gets both parallel curves as boundaries; its straight curves are
            // added in the loop below.
            AddBoundaryCurve(ownerSurface, startCurve);
            AddBoundaryCurve(ownerSurface, endCurve);
            int numOfStraightLines = startCurve.CurvePoints.Count;

            // The first sub-surface takes its types and watertightness from segment 0; later ones
            // are created at each split.
            Surface addSurf = new Surface
            {
                Name = surfName + "0_" + points[0].FunctionTypeOut + "Owner",
                FunctionType = segments[0].FunctionType,
                FunctionTypeLevel2 = segments[0].FunctionTypeLevel2,
                IsWaterTight = segments[0].IsWaterTight
            };

            SurfaceObject addSurfObj = new SurfaceObject(addSurf, surfName + "0_" + points[0].FunctionTypeOut, true)
            {
                Name = surfName + "0_" + segments[0].FunctionType,
                DisplayName = ConnectionNodeSurfaceBuilder.GetSplitSurfaceDisplayName(surfName, addSurfList.Count, segments[0].FunctionType, segments[0].FunctionTypeLevel2),
                FunctionType = segments[0].FunctionType,
                FunctionTypeLevel2 = segments[0].FunctionTypeLevel2,
                IsWaterTight = segments[0].IsWaterTight
            };

            // Each sub-surface gets its own SurfaceLimit built from every limit of the original
            // surface.
            foreach (SurfaceLimit surfLimit in surface.LimitSurfaces)
            {
                addSurfObj.AddSurfaceLimit(new SurfaceLimit(surfLimit));
            }

            // The first sub-surface is only kept when the segments are not all alike. With uniform
            // segments no split can happen below, the list stays empty and an empty list is
            // returned.
            if (
                !segments.TrueForAll(seg => seg.FunctionTypeEqual(segments[0])) ||
                !segments.TrueForAll(seg => seg.IsWaterTight == segments[0].IsWaterTight)
            )
            {
                addSurfList.Add(addSurfObj);
                AddBoundaryCurve(addSurf, startCurve);
                AddBoundaryCurve(addSurf, endCurve);
            }

            // Each straight curve is added to the owner and to the current sub-surface; the
            // outermost two are boundaries of both.
            for (int i = 0; i < numOfStraightLines; i++)
            {
                Curve cStraight = InitializeCurve(surface, "_genCurve" + i);
                CurveReference reference = ownerSurface.AddCurve(cStraight);
                CurveReference addReference = addSurf.AddCurve(cStraight);
                if (i == 0 || i == numOfStraightLines - 1)
                {
                    reference.OnBoundary = true;
                    addReference.OnBoundary = true;
                }

                CreateStraightLine(startCurve.CurvePoints[i], endCurve.CurvePoints[i], cStraight,
                    IsAtKnuckleLine(i, numOfStraightLines, segments));

                // A split happens only at interior lines whose neighbouring segments differ in
                // function type or watertightness. The line then closes the current sub-surface,
                // and the AddBoundaryCurve call below also makes it a boundary of the new one.
                if (i > 0 && i < numOfStraightLines - 1 && !segments[i - 1].FunctionTypeEqual(segments[i]) || i > 0 && i < numOfStraightLines - 1 && segments[i - 1].IsWaterTight != segments[i].IsWaterTight)
                {
                    addReference.OnBoundary = true;
                    addSurf = new Surface
                    {
                        Name = surfName + addSurfList.Count + "_" + points[i].FunctionTypeOut + "Owner",
                        FunctionType = segments[i].FunctionType,
                        FunctionTypeLevel2 = segments[i].FunctionTypeLevel2,
                        IsWaterTight = segments[i].IsWaterTight
                    };

                    addSurfObj = new SurfaceObject(addSurf, surfName + addSurfList.Count + "_" + points[i].FunctionTypeOut, true)
                    {
                        Name = surfName + addSurfList.Count + "_" + segments[i].FunctionType,
                        DisplayName = ConnectionNodeSurfaceBuilder.GetSplitSurfaceDisplayName(surfName, addSurfList.Count, segments[i].FunctionType, segments[i].FunctionTypeLevel2),
                        FunctionType = addSurf.FunctionType,
                        FunctionTypeLevel2 = addSurf.FunctionTypeLevel2,
                        IsWaterTight = addSurf.IsWaterTight,
                    };

                    foreach (SurfaceLimit surfLimit in surface.LimitSurfaces)
                    {
                        addSurfObj.AddSurfaceLimit(new SurfaceLimit(surfLimit));
                    }

                    addSurfList.Add(addSurfObj);
                    AddBoundaryCurve(addSurf, startCurve);
                    AddBoundaryCurve(addSurf, endCurve);
                    AddBoundaryCurve(addSurf, cStraight);
                }

                // Segment i lies between line i and line i+1, so a non-watertight segment marks
                // the sub-surface it falls in; the last line has no segment after it.
                if (i < numOfStraightLines - 1 && !segments[i].IsWaterTight)
                {
                    addSurfObj.IsWaterTight = false;
                }
            }

            if (addSurfList.Count < 2)
            {
                return new List<SurfaceObject>();
            }

            // The original surface receives the function type of each sub-surface in list order,
            // one entry per sub-surface, repeats included.
            surface.UpdateSubFunctionTypes(addSurfList.Select(s => s.FunctionType).ToList());

            return addSurfList;
        }

        /// <summary>
        /// Makes three passes over neighbour pairs. A point whose reference is its predecessor is
        /// set from a point already updated in the same pass, so such forward chains settle in one
        /// pass. A chain where each point references its successor moves only one step per pass, so
        /// at most three such steps are carried through.
        /// </summary>
        private static void UpdateReferencingPointsOnBaseCurve(List<CurvePoint> pointList)
        {
            for (int i = 0; i < 3; i++)
            {
                for (int j = 0; j < pointList.Count; j++)
                {
                    if (j > 0)
                    {
                        UpdateReferencingPoints(pointList[j], pointList[j - 1]);
                    }

                    if (j < pointList.Count - 1)
                    {
                        UpdateReferencingPoints(pointList[j], pointList[j + 1]);
                    }
                }
            }
        }

        /// <summary>
        /// Moves point only if possibleRefPoint is the very object it references, it has no
        /// intersecting surfaces (those points are snapped in ComputePointCoordinates instead), and
        /// it is not its own reference.
        /// </summary>
        private static void UpdateReferencingPoints(CurvePoint point, CurvePoint possibleRefPoint)
        {
            if (point.ConnectionNodeSurfaceInfo is { IntersectingSurfaces.Count: 0 } 
                && ReferenceEquals(point.ConnectionNodeSurfaceInfo.RefPoint, possibleRefPoint) 
                && !ReferenceEquals(possibleRefPoint, point))
            {
                SetPointCoordinatesFromReferencePoint(point, possibleRefPoint);
            }
        }

        /// <summary>
        /// Line i lies between segments i-1 and i. An interior line is a knuckle line only if both
        /// neighbouring segments are straight; the first line looks only at segment 0 and the last
        /// only at segment n-2.
        /// </summary>
        private static bool IsAtKnuckleLine(int i, int n, List<ConnectionNodeSurfaceSegment> segmentListList)
        {
            if (i > 0 && i < n - 1)
            {
                return (segmentListList[i - 1].IsStraight && segmentListList[i].IsStraight);
            }

            if (i == 0)
            {
                return segmentListList[i].IsStraight;
            }

            return i == n - 1 && segmentListList[i - 1].IsStraight;
        }

        /// <summary>
        /// Follows the reference chain from point and returns true when it ends within depth links.
        /// With depth 1, a point whose reference has no reference gives true, while a chain of two
        /// references gives false. A null point or a negative depth gives false.
        /// </summary>
        private static bool IsWithinDepth(CurvePoint point, int depth)
        {
            CurvePoint w = point;
            if (w == null)
                return false;

            for (int i = 0; i <= depth; i++)
            {
                // Only treat as "outside depth" when we've reached an additional level past the max depth
                // and that extra level itself has a reference.
                if (i == depth && w.ConnectionNodeSurfaceInfo?.RefPoint != null)
                    return false;

                if (w.ConnectionNodeSurfaceInfo == null)
                    return true;

                w = w.ConnectionNodeSurfaceInfo.RefPoint;
                if (w == null)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Re-checks the conditions of UpdateReferencingPoints, so it does nothing for a point that
        /// does not reference refPoint. Each coordinate with an offset becomes the reference
        /// coordinate plus that offset: reference X 5 and offset 2 give X 7. Coordinates whose
        /// offset is null keep their value.
        /// </summary>
        private static void SetPointCoordinatesFromReferencePoint(CurvePoint point, CurvePoint refPoint)
        {
            if (point.ConnectionNodeSurfaceInfo == null || point.ConnectionNodeSurfaceInfo.IntersectingSurfaces.Count > 0 || !ReferenceEquals(point.ConnectionNodeSurfaceInfo.RefPoint, refPoint) || ReferenceEquals(point, refPoint))
                return;

            if (point.ConnectionNodeSurfaceInfo.XRelativeToRefPoint != null)
                point.X = refPoint.X + (double)point.ConnectionNodeSurfaceInfo.XRelativeToRefPoint;
            if (point.ConnectionNodeSurfaceInfo.YRelativeToRefPoint != null)
                point.Y = refPoint.Y + (double)point.ConnectionNodeSurfaceInfo.YRelativeToRefPoint;
            if (point.ConnectionNodeSurfaceInfo.ZRelativeToRefPoint != null)
                point.Z = refPoint.Z + (double)point.ConnectionNodeSurfaceInfo.ZRelativeToRefPoint;
        }

        /// <summary>
        /// Adds the curve to the surface and marks that reference as a boundary of it.
        /// </summary>
        private static void AddBoundaryCurve(Surface surf, Curve cStart)
        {
            CurveReference reference = surf.AddCurve(cStart);
            reference.OnBoundary = true;
        }

        /// <summary>
        /// The curve lies in the plane across location (X gives YZ, Y gives XZ, Z gives XY); any
        /// other value throws. An empty list yields a curve with no points and no segments. At
        /// least two points are needed whenever an end point has intersecting surfaces, because the
        /// neighbouring point is read.
        /// </summary>
        internal static void InitializeBaseCurve(List<CurvePoint> pointsStart, EnumProjection location,
            out Curve baseCurve)
        {
            EnumProjection curvePlane;
            if (location == EnumProjection.X)
                curvePlane = EnumProjection.YZ;
            else if (location == EnumProjection.Y)
                curvePlane = EnumProjection.XZ;
            else if (location == EnumProjection.Z)
                curvePlane = EnumProjection.XY;
            else
                throw new Exception("Location plane  + '" + location.ToString() + "' not supported for cylinders");

            baseCurve = new Curve
            {
                ProjectionPlane = location,
                CurvePlane = curvePlane,
                DoSortCurvePoints = false
            };

            if (pointsStart.Count == 0)
                return;

            // A CurvePoint built from the first point serves as the projection point.
            baseCurve.AddProjectionPoint(new CurvePoint(pointsStart[0]));
            foreach (CurvePoint pStart in pointsStart)
            {
                // Clears intersection curves on the caller's points, which are the same objects
                // the segments hold.
                pStart.IntersectionCurves.Clear();
                baseCurve.AddCurvePoint(pStart);
            }

            // extend curve at start point if it lies on intersecting surfaces
            if (baseCurve.CurvePoints[0].ConnectionNodeSurfaceInfo is { IntersectingSurfaces.Count: > 0 } && pointsStart[0].AngleOutCode == EnumAngleCode.Free && pointsStart[1].AngleInCode == EnumAngleCode.Free)
            {
                // The replacement start point mirrors points[1] through points[0], so the curve
                // reaches one first-segment length past its start. For example, points[1] at
                // (1,0,0) and points[0] at (0,0,0) give (-1,0,0). It keeps the outgoing angle code
                // of the old start.
                CurvePoint firstPoint = new CurvePoint
                {
                    Point3D = SetCoordinateFromTwoPoints(pointsStart[1].Point3D, pointsStart[0].Point3D),
                    AngleOutCode = pointsStart[0].AngleOutCode
                };

                baseCurve.InsertCurvePoint(0, firstPoint);
                baseCurve.DeleteCurvePoint(pointsStart[0]);
            }

            // extend curve at end point if it lies on intersecting surfaces
            if (baseCurve.CurvePoints[baseCurve.CurvePoints.Count - 1].ConnectionNodeSurfaceInfo is { IntersectingSurfaces.Count: > 0 } &&
                pointsStart[pointsStart.Count - 2].AngleOutCode == EnumAngleCode.Free &&
                pointsStart[pointsStart.Count - 1].AngleInCode == EnumAngleCode.Free)
            {
                // Mirrors the second-to-last point through the last one, so the curve reaches one
                // last-segment length past its end; the new point keeps the old end's incoming
                // angle code.
                CurvePoint lastPoint = new CurvePoint
                {
                    Point3D = SetCoordinateFromTwoPoints(
                        pointsStart[pointsStart.Count - 2].Point3D,
                        pointsStart[pointsStart.Count - 1].Point3D),
                    AngleInCode = pointsStart[pointsStart.Count - 1].AngleInCode
                };

                baseCurve.AddCurvePoint(lastPoint);
                baseCurve.DeleteCurvePoint(pointsStart[pointsStart.Count - 1]);
            }

            // Segments are built only after both ends are final, so they follow any replaced end
            // point.
            baseCurve.CreateCurveSegments();
        }

        /// <summary>
        /// Returns 2·p2 − p1, the mirror of p1 through p2.
        /// </summary>
        private static Point3D SetCoordinateFromTwoPoints(Point3D p1, Point3D p2) =>
            p1 + 2 * (p2 - p1);

        /// <summary>
        /// Both curves are offset copies of the base curve, 1000 to either side. Either may come
        /// back null, and the caller then gives up with an empty list.
        /// </summary>
        private static void InitializeStartAndEndCurves(Curve baseCurve, out Curve startCurve, out Curve endCurve)
        {
            startCurve = baseCurve.CreateParallelCurve(-1000);
            endCurve = baseCurve.CreateParallelCurve(1000);
        }

        private static Curve InitializeCurve(Surface surface, string name)
        {
            return new Curve
            {
                Name = surface.Name + name,
                IsAutoGenerated = true,
                ProjectionPlane = EnumProjection.XYZ,
                CurvePlane = EnumProjection.XYZ,
                DoSortCurvePoints = false
            };
        }

        /// <summary>
        /// Returns null unless intPoint is the first or last of points and lies on intersecting
        /// surfaces. Past that check it builds a bounding box over all points before visiting the
        /// intersecting surfaces.
        /// </summary>
        private static List<SurfaceLimit> GetLimitFromIntersectingSurface(CurvePoint intPoint,
            List<CurvePoint> points)
        {
            if (!points.Contains(intPoint) ||
                (points.IndexOf(intPoint) != 0 && points.IndexOf(intPoint) != points.Count - 1)
                || intPoint.ConnectionNodeSurfaceInfo is not { IntersectingSurfaces.Count: > 0 })
                return null;
            int pointNo = points.IndexOf(intPoint);

            Curve pointCurve = new Curve();
            pointCurve.AddCurvePoints(points);
            BoundingBox bb = pointCurve.BoundingBoxGet();

            List<SurfaceLimit> surfaceLimitList = new List<SurfaceLimit>();

            foreach (Surface intSurf in intPoint.ConnectionNodeSurfaceInfo.IntersectingSurfaces)
            {
                if (intPoint.ConnectionNodeSurfaceInfo.IntersectionAxis == EnumSnapPlane.X)
                {
                    double intValue = intPoint.X;
                    double maxValue = bb.MaxPoint.X;
                }
            }

            return null;
        }

        /// <summary>
        /// Handles each point that lies on intersecting surfaces and has a defined intersection
        /// axis. A plane at its IntersectionValue is cut with those surfaces, and the resulting
        /// curve is cut again along the start/end axis at IntersectionStartEndValue. The hit, if
        /// any, becomes the point's position; without a plane or a hit the point keeps its
        /// coordinates.
        /// </summary>
        private static void ComputePointCoordinates(List<CurvePoint> points, EnumProjection location)
        {
            List<CurvePoint> pointColl = points.Where(p => p.ConnectionNodeSurfaceInfo is
            {
                IntersectingSurfaces.Count: 0,
                RefPoint: not null
            }).ToList();
            foreach (CurvePoint point in points)
            {
                if (point.ConnectionNodeSurfaceInfo != null &&
                    point.ConnectionNodeSurfaceInfo.IntersectionAxis != EnumSnapPlane.Undefined &&
                    point.ConnectionNodeSurfaceInfo.IntersectingSurfaces.Count > 0)
                {
                    List<Surface> intersectingSurface = new List<Surface>();
                    // Start and end values are both IntersectionValue, so the plane comes back as
                    // the axis-aligned kind, unless the snap axis equals the start/end axis, in
                    // which case null is returned. The trailing 0 and 10 are not read on that
                    // path.
                    PlaneObject intPlane = BuildIntersectionPlane(point.ConnectionNodeSurfaceInfo.IntersectionAxis,
                        point.ConnectionNodeSurfaceInfo.IntersectionValue,
                        point.ConnectionNodeSurfaceInfo.IntersectionValue,
                        point.ConnectionNodeSurfaceInfo.IntersectionStartEndAxis, 0, 10);
                    if (intPlane == null)
                        continue;
                    intersectingSurface.AddRange(point.ConnectionNodeSurfaceInfo.IntersectingSurfaces);
                    Curve startingBaseCurve = new Curve
                    {
                        ProjectionPlane = EnumProjection.XYZ,
                        CurvePlane = EnumProjection.XYZ,
                        DoSortCurvePoints = false
                    };

                    startingBaseCurve.DefineCurveByIntersection(intersectingSurface, intPlane, null, null,
                        point.ConnectionNodeSurfaceInfo.NearestAxis, point.ConnectionNodeSurfaceInfo.NearestValue,
                        point.ConnectionNodeSurfaceInfo.NearestAxis2, point.ConnectionNodeSurfaceInfo.NearestValue2);
                    startingBaseCurve.CreateCurveSegments();
                    EnumIntersectPlane startEndAxis = point.ConnectionNodeSurfaceInfo.IntersectionStartEndAxis;
                    if (startEndAxis == EnumIntersectPlane.Undefined)
                    {
                        // Without a start/end axis of its own, the point uses the axis of
                        // location.
                        startEndAxis = location.ToEnumIntersection();
                    }

                    CurvePoint p = startingBaseCurve.Intersect(startEndAxis,
                        point.ConnectionNodeSurfaceInfo.IntersectionStartEndValue,
                        point.ConnectionNodeSurfaceInfo.NearestAxis, point.ConnectionNodeSurfaceInfo.NearestValue);

                    if (p != null)
                        point.Point3D = p.Point3D;
                }

                // Runs inside the loop, after each point, so points that follow a reference are
                // moved again after every snap.
                UpdateReferencingPointsOnBaseCurve(points);
            }
        }

        /// <summary>
        /// Collects the limits derived from each end point of points and adds them to surfObj, each
        /// checked with Equals against the limits the surface already holds.
        /// </summary>
        public static void AddLimitsFromNodes(SurfaceObject surfObj, List<CurvePoint> points)
        {
            foreach (CurvePoint intPoint in points)
            {
                List<SurfaceLimit> surfaceLimitList = GetLimitFromIntersectingSurface(intPoint, points);
                if (surfaceLimitList == null)
                    continue;
                bool exists = false;
                foreach (SurfaceLimit limit in surfaceLimitList)
                {
                    foreach (SurfaceLimit limitChk in surfObj.LimitSurfaces)
                    {
                        if (limitChk.Equals(limit))
                        {
                            exists = true;
                            break;
                        }
                    }

                    if (limit != null && !exists)
                        surfObj.AddSurfaceLimit(limit);
                }
            }
        }

        /// <summary>
        /// The straight curve is made from two new points built from the endpoints, both with free
        /// angle codes, and is marked as a knuckle line when asked.
        /// </summary>
        private static void CreateStraightLine(CurvePoint point1, CurvePoint point2, Curve scurve, bool isKnuckleLine)
        {
            scurve.AddCurvePoint(new CurvePoint(point1) { AngleInCode = EnumAngleCode.Free, AngleOutCode = EnumAngleCode.Free });
            scurve.AddCurvePoint(new CurvePoint(point2) { AngleInCode = EnumAngleCode.Free, AngleOutCode = EnumAngleCode.Free });
            if (isKnuckleLine)
                scurve.SideCode = EnumSideCode.KnuckleLine;

            scurve.CreateCurveSegments();
        }
        /// <summary>
        /// Returns null in two cases: the snap axis matches the start/end axis, or the start and
        /// end values differ but there is no start/end axis or its two values coincide. Equal start
        /// and end values (within Tolerance.Snap1D) give a plane at that value across the snap
        /// axis. Otherwise it builds a three-point plane through (intValueStart, startValue) and
        /// (intValueEnd, endValue) in the two named axes. The third point is the first one moved 10
        /// along the remaining axis, so the plane contains that direction.
        /// </summary>
        private static PlaneObject BuildIntersectionPlane(EnumSnapPlane intPlane, double intValueStart,
            double intValueEnd, EnumIntersectPlane startEndPlane, double startValue, double endValue)
        {
            if (intPlane.ToEnumIntersectPlane() == startEndPlane)
                return null;
            if (Math.Abs(intValueStart - intValueEnd) > Tolerance.Snap1D)
            {
                if (startEndPlane == EnumIntersectPlane.Undefined ||
                    Math.Abs(startValue - endValue) < Tolerance.Snap1D)
                    return null;
            }

            PlaneObject intersectignPlane = new PlaneObject();
            if (Math.Abs(intValueStart - intValueEnd) < Tolerance.Snap1D)
            {
                intersectignPlane.PlaneType = EnumPlaneType.IntersectAxis;
                intersectignPlane.Axis = intPlane.ToEnumIntersectPlane();
                intersectignPlane.Value = intValueStart;
                return intersectignPlane;
            }

            // Snap and start/end axis pairs not matched in the switch leave P1, P2 and P3 unset.
            intersectignPlane.PlaneType = EnumPlaneType.ThreePoint;
            switch (intPlane)
            {
                case EnumSnapPlane.X:
                    if (startEndPlane == EnumIntersectPlane.Y)
                    {
                        intersectignPlane.P1 = new PointObject(intValueStart, startValue, 0);
                        intersectignPlane.P2 = new PointObject(intValueEnd, endValue, 0);
                        intersectignPlane.P3 = new PointObject(intValueStart, startValue, 10);
                    }
                    else if (startEndPlane == EnumIntersectPlane.Z)
                    {
                        intersectignPlane.P1 = new PointObject(intValueStart, 0, startValue);
                        intersectignPlane.P2 = new PointObject(intValueEnd, 0, endValue);
                        intersectignPlane.P3 = new PointObject(intValueStart, 10, startValue);
                    }

                    break;
                case EnumSnapPlane.Y:
                    if (startEndPlane == EnumIntersectPlane.X)
                    {
                        intersectignPlane.P1 = new PointObject(startValue, intValueStart, 0);
                        intersectignPlane.P2 = new PointObject(endValue, intValueEnd, 0);
                        intersectignPlane.P3 = new PointObject(startValue, intValueStart, 10);
                    }
                    else if (startEndPlane == EnumIntersectPlane.Z)
                    {
                        intersectignPlane.P1 = new PointObject(0, intValueStart, startValue);
                        intersectignPlane.P2 = new PointObject(0, intValueEnd, endValue);
                        intersectignPlane.P3 = new PointObject(10, intValueStart, startValue);
                    }

                    break;
                case EnumSnapPlane.Z:
                    if (startEndPlane == EnumIntersectPlane.X)
                    {
                        intersectignPlane.P1 = new PointObject(startValue, 0, intValueStart);
                        intersectignPlane.P2 = new PointObject(endValue, 0, intValueEnd);
                        intersectignPlane.P3 = new PointObject(startValue, 10, intValueStart);
                    }
                    else if (startEndPlane == EnumIntersectPlane.Y)
                    {
                        intersectignPlane.P1 = new PointObject(0, startValue, intValueStart);
                        intersectignPlane.P2 = new PointObject(0, endValue, intValueEnd);
                        intersectignPlane.P3 = new PointObject(10, startValue, intValueStart);
                    }

                    break;
            }

            return intersectignPlane;
        }
    }
}
