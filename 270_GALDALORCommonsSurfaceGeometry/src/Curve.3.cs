/*
 * Builds a curve's segments from its curve points and projection points, and answers geometric
 * questions about the result. CreateCurveSegments settles points that have several possible
 * positions, may sort them, and splits them into segments. It then sets in and out tangent
 * directions in a forward pass and a backward pass, creating each segment as its directions become
 * known. Last, when projecting, it limits directions by side codes and location plane boundaries.
 * The projection path first flattens its points onto their two-axis plane, then uses the same
 * builder. The queries test straightness, closure, end matching and point lookup, comparing
 * squared distances with a squared tolerance.
 */
using System;
using System.Collections.Generic;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Interfaces.Projection2D;
using GALDALOR.Commons.SurfaceGeometry.Helpers;
using System.Linq;
using Weldetec;
using GALDALOR.Commons.SurfaceGeometry.Extensions;

namespace GALDALOR.Commons.SurfaceGeometry
{
    public partial class Curve : IEditable2D, IIntersection2D, ICurve
    {
        /// <summary>
        /// Picks the entry in _listOfProjections whose vector makes the smallest angle with the
        /// given normal. The test is strict, so on a tie the earlier entry wins. An empty list
        /// gives Undefined.
        /// </summary>
        private static EnumProjection GetProjectionBasedOnPlaneNormal(Vector3D planeNormal)
        {
            EnumProjection projectionBasedOnPlaneNormal = EnumProjection.Undefined;

            double minimumAngle = double.MaxValue;

            foreach (Tuple<Vector3D, EnumProjection> tupleValue in _listOfProjections)
            {
                double angleBetween = Vector3D.AngleBetween(tupleValue.Item1, planeNormal);

                if (angleBetween < minimumAngle)
                {
                    projectionBasedOnPlaneNormal = tupleValue.Item2;
                    minimumAngle = angleBetween;
                }
            }

            return projectionBasedOnPlaneNormal;
        }

        /// <summary>
        /// Returns the coordinate plane which is defined by this curve. 
        /// This means that the curve lies on a coordinate plane, and the location is defined by a double. 
        /// Only takes the projection plane into account.
        /// </summary>
        /// <returns>If any: Tuple(EnumIntersectPlane, double).</returns>
        public Tuple<EnumIntersectPlane, double> GetCoordinatePlaneFromLocation()
        {
            // The plane comes from the location plane if there is one, else from the curve points.
            // A result is only returned when that plane holds one coordinate constant, such as X =
            // 5; a slanted plane gives null.
            PlaneObject planeObject = TryGetPlaneObjectFromCurve();
            if(planeObject == null)
                return null;
            
            if (planeObject.HasConstantCoordinateValue(out EnumIntersectPlane intersectPlane, out double coordinate))
                return new Tuple<EnumIntersectPlane, double>(intersectPlane, coordinate);
            
            return null;
        }
        
        /// <summary>
        /// Checks the current curve for location plane. Otherwise it will use the curve points to see if it is isoparametric
        /// </summary>
        /// <returns>A PlaneObject instance if one is found, otherwise null</returns>
        public PlaneObject TryGetPlaneObjectFromCurve(List<PlaneObject> planesToAvoid = null)
        {
            // The curve-point fallback is only tried when the location plane gives no plane or
            // gives one that is in planesToAvoid.
            return TryGetPlaneObjectFromLocationPlane(planesToAvoid) ?? CurvePoints.TryGetPlaneObject(planesToAvoid);
        }
        
        /// <summary>
        /// Returns a plane object based on the projection plane of the curve
        /// </summary>
        /// <returns>A plane object if the curve has a location plane, otherwise null</returns>
        internal PlaneObject TryGetPlaneObjectFromLocationPlane(List<PlaneObject> planesToAvoid = null)
        {
            PlaneObject plane = null;
            
            // Only X, Y, Z and Plane produce a plane; the two-axis projections leave it null. The
            // axis cases read the first projection point, so ProjectionPoints must not be empty.
            // For example, X with a first point (3, 1, 2) gives the plane X = 3.
            switch (ProjectionPlane)
            {
                case EnumProjection.X:
                    plane = new PlaneObject(EnumCoordinate.X, ProjectionPoints[0].X);
                    break;
                case EnumProjection.Y:
                    plane = new PlaneObject(EnumCoordinate.Y, ProjectionPoints[0].Y);
                    break;
                case EnumProjection.Z:
                    plane = new PlaneObject(EnumCoordinate.Z, ProjectionPoints[0].Z);
                    break;
                case EnumProjection.Plane:
                    plane = new PlaneObject(ProjectionPlane3Point);
                    break;
            }
            
            // A plane equal to any plane in planesToAvoid is rejected. A null entry in that list
            // gives null from the ?. access, which is not true, so null entries never cause a
            // rejection.
            if(plane != null && (planesToAvoid == null || planesToAvoid.All(p => p?.IsSamePlaneAs(plane) != true)))
                return plane;

            return null;
        }

        /// <summary>
        /// Rebuilds Segments from CurvePoints. If segments already exist, rounds from the last
        /// build are reverted and computed directions are cleared first. This makes the new build
        /// start from the input angles and not from the last build's results.
        /// </summary>
        public void CreateCurveSegments()
        {
            if (Segments.Count > 0)
            {
                RevertRound();
                ResetDirectionInOut(CurvePoints);
            }

            CurveUV = null;
            // The knuckle check runs on the points before segment creation, which can sort, settle
            // or expand them. Its result decides whether rounds are added after the plain segments
            // are built.
            bool hasRoundKnuckle = Round.CurveHasRoundKnuckle(CurvePoints);

            CreateCurveSegments(CurvePlane, ref Segments, ref CurvePoints, DoSortCurvePoints, SortCriterion, true);
            if (hasRoundKnuckle)
            {
                Round.CreateRound(this, CurvePlane, ref Segments, ref CurvePoints, DoSortCurvePoints, SortCriterion, true);
            }

            // Closure reads the new segments, so it must come after creation. The cached bounding
            // box is cleared because points may have moved or changed order.
            SetIsClosed();
            _boundingbox = null;
        }

        /// <summary>
        /// Only computed directions are cleared. A direction whose angle code is VectorGiven was
        /// supplied as a vector and is kept.
        /// </summary>
        private static void ResetDirectionInOut(List<CurvePoint> curvePoints)
        {
            foreach (CurvePoint curvePoint in curvePoints)
            {
                if (curvePoint.AngleInCode != EnumAngleCode.VectorGiven)
                    curvePoint.DirectionIn = new Vector3DS();
                if (curvePoint.AngleOutCode != EnumAngleCode.VectorGiven)
                    curvePoint.DirectionOut = new Vector3DS();
            }
        }
        
        /// <summary>
        /// Builds ProjectionSegments from ProjectionPoints with the same builder, but with no sort
        /// criterion and no projection pass (bProject false).
        /// </summary>
        public void CreateProjectionSegments()
        {
            if (ProjectionSegments.Count > 0)
            {
                RevertRoundOnLocationSegments();
                ResetDirectionInOut(ProjectionPoints);
            }

            // Only the two-axis projections (XY, YX, YZ, ZY, XZ, ZX, XT, YT, ZT) get segments. X,
            // Y, Z, Plane and Undefined skip the build.
            if (ProjectionPlane != EnumProjection.Plane &&
                (ProjectionPlane == EnumProjection.XY || ProjectionPlane == EnumProjection.YX || ProjectionPlane == EnumProjection.YZ ||
                 ProjectionPlane == EnumProjection.ZY || ProjectionPlane == EnumProjection.XZ || ProjectionPlane == EnumProjection.ZX ||
                 ProjectionPlane == EnumProjection.XT || ProjectionPlane == EnumProjection.YT || ProjectionPlane == EnumProjection.ZT))
            {
                // The points are flattened onto the projection plane before building, so every
                // segment lies in that plane.
                SetProjectionCoordinateZero();
                CreateCurveSegments(ProjectionPlane, ref ProjectionSegments, ref ProjectionPoints, DoSortProjectionPoints, EnumSortCriterion.Undefined, false);
            }
        }

        /// <summary>
        /// Sets the coordinate that is not in the projection plane to zero, on each projection
        /// point and on its possible points. For example, under XZ the point (1, 2, 3) becomes (1,
        /// 0, 3). All three T projections zero Z.
        /// </summary>
        private void SetProjectionCoordinateZero()
        {
            if (ProjectionPoints == null)
                return;

            foreach (CurvePoint curvePoint in ProjectionPoints)
            {
                switch (ProjectionPlane)
                {
                    case EnumProjection.XY:
                        curvePoint.Z = 0;
                        break;
                    case EnumProjection.YX:
                        curvePoint.Z = 0;
                        break;
                    case EnumProjection.XZ:
                        curvePoint.Y = 0;
                        break;
                    case EnumProjection.ZX:
                        curvePoint.Y = 0;
                        break;
                    case EnumProjection.YZ:
                        curvePoint.X = 0;
                        break;
                    case EnumProjection.ZY:
                        curvePoint.X = 0;
                        break;
                    case EnumProjection.XT:
                        curvePoint.Z = 0;
                        break;
                    case EnumProjection.YT:
                        curvePoint.Z = 0;
                        break;
                    case EnumProjection.ZT:
                        curvePoint.Z = 0;
                        break;
                }

                SetProjectionCoordinateZero(curvePoint.PossiblePoints);
            }
        }

        /// <summary>
        /// The list is copied and cleared, then refilled with new flattened points in the same
        /// order. For every projection that reaches this method, the count stays the same.
        /// </summary>
        private void SetProjectionCoordinateZero(List<Point3DS> projectionPoints)
        {
            if (projectionPoints == null)
                return;

            var possPoints = projectionPoints.ToList();
            projectionPoints.Clear();

            foreach (var pos in possPoints)
            {
                switch (ProjectionPlane)
                {
                    case EnumProjection.XY:
                    case EnumProjection.YX:
                        projectionPoints.Add(new Point3DS(pos.X, pos.Y, 0));
                        break;
                    case EnumProjection.XZ:
                    case EnumProjection.ZX:
                        projectionPoints.Add(new Point3DS(pos.X, 0, pos.Z));
                        break;
                    case EnumProjection.YZ:
                    case EnumProjection.ZY:
                        projectionPoints.Add(new Point3DS(0, pos.Y, pos.Z));
                        break;
                    case EnumProjection.XT:
                    case EnumProjection.YT:
                    case EnumProjection.ZT:
                        projectionPoints.Add(new Point3DS(pos.X, pos.Y, 0));
                        break;
                }
            }
        }

        public bool IsClosedCurve()
        {
            return _isClosedCurve;
        }

        /// <summary>
        /// The first segment must be straight, and its start and end set the reference line. Every
        /// later segment must also be straight, with both its ends within Snap of that line
        /// segment, as IsPointOnLineSegment checks. A curve with no segments is not straight.
        /// </summary>
        public bool IsStraight(bool allowMoreThan2Points = false)
        {
            if (Segments.Count <= 0)
                return false;

            Tuple<Point3D, Point3D> startAndEndPointsOfTheLine = Segments[0].IsSegmentStraight(allowMoreThan2Points)
                ? new Tuple<Point3D, Point3D>(Segments[0].StartPoint.Point3D, Segments[0].EndPoint.Point3D)
                : null;
            
            if (startAndEndPointsOfTheLine == null)
                return false;
            
            for (int i = 1; i < Segments.Count; i++)
            {
                CurveSegment segment = Segments[i];
                if (!segment.IsSegmentStraight(allowMoreThan2Points) ||
                    !Poly3D.IsPointOnLineSegment(segment.StartPoint.Point3D, startAndEndPointsOfTheLine.Item1,
                        startAndEndPointsOfTheLine.Item2, Tolerance.Snap) ||
                    !Poly3D.IsPointOnLineSegment(segment.EndPoint.Point3D, startAndEndPointsOfTheLine.Item1,
                        startAndEndPointsOfTheLine.Item2, Tolerance.Snap))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Unlike IsStraight, segments need not be collinear; each one only has to be straight on
        /// its own. With no segments this returns true. The defaults are Snap for distance and
        /// 0.0001 for angle.
        /// </summary>
        public bool IsPiecewiseStraight(bool allowMoreThan2Points = false, double? tolerance = null, double? toleranceAngle = null)
        {
            if (tolerance == null)
                tolerance = Tolerance.Snap;
            if (toleranceAngle == null)
                toleranceAngle = 0.0001;
            foreach (CurveSegment segment in Segments)
            {
                if (!segment.IsSegmentStraight(allowMoreThan2Points, tolerance, toleranceAngle))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Finds the segments that hold the interval's two ends; if that fails, the answer is
        /// false. Whole segments are tested, not just the part inside the interval.
        /// </summary>
        public bool IsStraightOnInterval(Point3D intervalStart, Point3D intervalEnd)
        {
            CurvePoint intervalStartCP = new CurvePoint(intervalStart);
            CurvePoint intervalEndCP = new CurvePoint(intervalEnd);
            
            if(!GetSegmentAtStartAndEndOfInterval(intervalStartCP, intervalEndCP, out int startSegmentIndex, out int endSegmentIndex, out _, out _, out _, out _))
            {
                return false;
            }

            List<CurvePoint> potentialCurveOnSegmentsInterval = new List<CurvePoint>();
            
            // Every segment in the range must be straight, more than two points allowed. The first
            // segment's start and each segment's end are collected, so joins are not repeated. The
            // collected points must then lie on one line within Snap.
            for (int index = startSegmentIndex; index <= endSegmentIndex; index++)
            {
                if (!Segments[index].IsSegmentStraight(true))
                    return false;

                if (index == startSegmentIndex)
                    potentialCurveOnSegmentsInterval.Add(Segments[index].StartPoint);
                
                potentialCurveOnSegmentsInterval.Add(Segments[index].EndPoint);
            }

            return potentialCurveOnSegmentsInterval.ArePointsOnLine(Tolerance.Snap);
        }

        /// <summary>
        /// A curve needs at least one segment and more than two curve points to count as closed. A
        /// two-point curve whose ends meet is therefore not closed.
        /// </summary>
        internal void SetIsClosed()
        {
            if (Segments.Count < 1)
            {
                _isClosedCurve = false;
                return;
            }

            if (CurvePoints.Count <= 2)
            {
                _isClosedCurve = false;
                return;
            }

            // Closed means the first segment's start and the last segment's end are closer than
            // Snap. Squared values are compared on both sides.
            _isClosedCurve = Segments[0].StartPoint.DistanceToSquared(Segments[Segments.Count - 1].EndPoint) < Tolerance.SnapSquared;
        }

        /// <summary>
        /// False when there are no intersection entries. Otherwise true if any entry has NURBS
        /// geometry.
        /// </summary>
        public bool IsIntersectingNurbsGeometry()
        {
            if (IntersectionEntries != null)
            {
                return IntersectionEntries.Any(e => e.HasNurbsGeometry());
            }

            return false;
        }

        /// <summary>
        /// Only true for a closed curve. There the first curve point also stands for the end, so
        /// only that point needs testing.
        /// </summary>
        private bool IsCurvePointOnClosedCurveStartAndEnd(CurvePoint cp)
        {
            if (!IsClosedCurve())
                return false;

            return cp.DistanceToSquared(CurvePoints[0]) < Tolerance.SnapSquared;
        }

        private bool IsPointOnClosedCurveStartAndEnd(Point3D point)
        {
            if (!IsClosedCurve())
                return false;

            return CurvePoints[0].DistanceToSquared(point) < Tolerance.SnapSquared;
        }

        /// <summary>
        /// The test is strict: a distance equal to the tolerance does not match, and a tolerance of
        /// 0 never matches. These overloads return false when the curve has no points, but do not
        /// check for a null argument.
        /// </summary>
        public bool IsPointOnCurveStart(Point3D point, double tolerance)
        {
            if (CurvePoints.Count < 1)
                return false;

            return CurvePoints[0].DistanceToSquared(point) < tolerance * tolerance;
        }

        public bool IsPointOnCurveEnd(Point3D point, double tolerance)
        {
            if (CurvePoints.Count < 1)
                return false;

            return CurvePoints[CurvePoints.Count - 1].DistanceToSquared(point) < tolerance * tolerance;
        }

        public bool IsPointOnCurveStart(PointObject point, double tolerance)
        {
            if (CurvePoints.Count < 1)
                return false;

            return CurvePoints[0].DistanceToSquared(point) < tolerance * tolerance;
        }

        public bool IsPointOnCurveEnd(PointObject point, double tolerance)
        {
            if (CurvePoints.Count < 1)
                return false;

            return CurvePoints[CurvePoints.Count - 1].DistanceToSquared(point) < tolerance * tolerance;
        }

        /// <summary>
        /// Either end counts. With a single curve point, start and end are the same point.
        /// </summary>
        public bool IsPointOnCurveStartOrEnd(Point3D point, double tolerance)
        {
            return IsPointOnCurveStart(point, tolerance) || IsPointOnCurveEnd(point, tolerance);
        }

        public bool IsPointOnCurveStartOrEnd(CurvePoint point, double tolerance)
        {
            return IsPointOnCurveStart(point, tolerance) || IsPointOnCurveEnd(point, tolerance);
        }

        /// <summary>
        /// True when either end of the other curve lies within Snap of either end of this curve, in
        /// any of the four pairings.
        /// </summary>
        public bool IsConnectedToAtStartOrEnd(Curve otherCurve)
        {
            if (CurvePoints.Count <= 0 || otherCurve.CurvePoints.Count <= 0)
                return false;

            return IsPointOnCurveStartOrEnd(otherCurve.CurvePoints[0], Tolerance.Snap) ||
                   IsPointOnCurveStartOrEnd(otherCurve.CurvePoints[otherCurve.CurvePoints.Count - 1], Tolerance.Snap);
        }

        //Gives out wether this curve has two points that are the same as point1 and point2
        public bool ArePointsOnCurveStartAndEnd(Point3D point1, Point3D point2, double tolerance, out bool intervalsAreOpposite)
        {
            // CurvePoints must not be empty; with one point, start and end are the same point. The
            // out flag reports whether point1 matched the end and point2 the start.
            return AreCurvePointIntervalsEqual(CurvePoints[0], CurvePoints[CurvePoints.Count - 1], point1, point2, tolerance,
                out intervalsAreOpposite);
        }

        public bool ArePointsOnCurveStartAndEnd(Point3D point1, Point3D point2, double tolerance, bool bigTolerance = false)
        {
            // This caps the tolerance at a tenth of the T parameter length; it never raises it.
            // For example, length 2.0 and tolerance 0.5 give 0.2, while tolerance 0.1 stays 0.1.
            if (bigTolerance)
            {
                var intLength = GetTParameterLength();

                if (tolerance > intLength / 10)
                    tolerance = intLength / 10;
            }

            return AreCurvePointIntervalsEqual(CurvePoints[0], CurvePoints[CurvePoints.Count - 1], point1, point2, tolerance, out _);
        }

        public bool IsOnStarBoardSide()
        {
            // True only when the whole bounding box has Y below Snap1D and it reaches below
            // -Snap1D. A curve lying on Y = 0, or one that crosses into positive Y, gives false.
            var bb = BoundingBox;
            if ((bb.MaxPoint.Y < Tolerance.Snap1D))
                return bb.MinPoint.Y < -Tolerance.Snap1D;

            return false;
        }

        /// <summary>
        /// Checks the same order first, then the reversed order. For example, (0,0,0)-(1,0,0)
        /// against (1,0,0)-(0,0,0) returns true with intervalsAreOpposite true. If both orders
        /// match, as for very short intervals, the same order is reported. On no match the flag is
        /// false.
        /// </summary>
        public static bool AreCurvePointIntervalsEqual(PointObject cp1_1,
            PointObject cp1_2,
            Point3D cp2_1,
            Point3D cp2_2,
            double tolerance,
            out bool intervalsAreOpposite)
        {
            if(cp1_1.DistanceToSquared(cp2_1) < tolerance * tolerance && 
               cp1_2.DistanceToSquared(cp2_2) < tolerance * tolerance) 
            {
                intervalsAreOpposite = false;
                return true;
            }

            if(cp1_1.DistanceToSquared(cp2_2) < tolerance * tolerance && 
               cp1_2.DistanceToSquared(cp2_1) < tolerance * tolerance)
            {
                intervalsAreOpposite = true;
                return true;
            }

            intervalsAreOpposite = false;
            return false;
        }

        public void SortCurvePointsXYZ(EnumProjection sortBy, ref List<CurvePoint> curvePoints)
        {
            // The flag passed to the sorter is true only when sorting by Y on a curve that
            // IsOnStarBoardSide accepts.
            CurvePointsByCoordinateSorter.Sort(sortBy.ToEnumCoordinate(), curvePoints, sortBy == EnumProjection.Y && IsOnStarBoardSide());
        }

        /// <summary>
        /// The first axis of the plane picks the sort coordinate, so XY and XZ sort by X. Only
        /// Y-first planes pass the starboard flag. X, Y, Z, Plane, Undefined and the T projections
        /// leave the points unsorted.
        /// </summary>
        private void SortCurvePointsByCoordinate(EnumProjection curvePlane, List<CurvePoint> curvePoints)
        {
            switch (curvePlane)
            {
                case EnumProjection.XY:
                case EnumProjection.XZ:
                    CurvePointsByCoordinateSorter.Sort(EnumCoordinate.X, curvePoints);
                    break;
                case EnumProjection.YX:
                case EnumProjection.YZ:
                    CurvePointsByCoordinateSorter.Sort(EnumCoordinate.Y, curvePoints, IsOnStarBoardSide());
                    break;
                case EnumProjection.ZX:
                case EnumProjection.ZY:
                    CurvePointsByCoordinateSorter.Sort(EnumCoordinate.Z, curvePoints);
                    break;
            }
        }

        /// <summary>
        /// Best-fit sorting is used only when the list is this curve's own CurvePoints, tested by
        /// reference. Before it runs, every possible position is added as a real point. Other
        /// lists, including ProjectionPoints, are sorted by coordinate, and only when they have
        /// more than one point.
        /// </summary>
        private void SortCurvePoints(EnumSortCriterion sortCriterion, EnumProjection curvePlane, List<CurvePoint> curvePoints)
        {
            if (curvePoints == CurvePoints && (
                    sortCriterion == EnumSortCriterion.BestFit ||
                    sortCriterion == EnumSortCriterion.BestFitDecreasingY ||
                    sortCriterion == EnumSortCriterion.BestFitKeepEnds)
                )
            {
                IncludeAllPossibleCurvePoints();
                
                CurvePointsBestFitSorter.Sort(curvePlane, sortCriterion, curvePoints);
            }
            else if (curvePoints.Count > 1)
            {
                SortCurvePointsByCoordinate(curvePlane, curvePoints);
            }
        }

        /// <summary>
        /// Loops over a copy because CurvePoints is changed in the loop. Each point with possible
        /// positions is deleted. Each of its positions not already present among the settled points
        /// is then inserted at the old index as a copy of the point. Points with possible positions
        /// are skipped by the lookup, so only settled points block a new one.
        /// </summary>
        private void IncludeAllPossibleCurvePoints()
        {
            foreach (CurvePoint curvePoint in CurvePoints.ToList())
            {
                if (curvePoint.HasPossiblePoints())
                {
                    var indexOfPoint = CurvePoints.IndexOf(curvePoint);

                    DeleteCurvePoint(curvePoint);

                    foreach (Point3DS p in curvePoint.PossiblePoints)
                    {
                        var point = new Point3D(p.X, p.Y, p.Z);
                        if (!IsPointInCurvePoints(point))
                        {
                            CurvePoint cp = new CurvePoint(curvePoint)
                            {
                                Point3D = new Point3D(p.X, p.Y, p.Z)
                            };

                            InsertCurvePoint(indexOfPoint, cp);

                            _boundingbox = null;
                        }
                    }

                    // Clearing the possible points of the deleted point leaves its positions as
                    // real points only. They are not offered again.
                    curvePoint.PossiblePoints.Clear();
                }
            }
        }

        /// <summary>
        /// Find all possible points in sequence after each other to put them in order
        /// </summary>
        private static void SetUndecidedCurvePoints(IReadOnlyList<CurvePoint> curvePoints)
        {
            // startPointFound is never reset. After the first point gets a chosen position, a
            // later point with no usable position keeps its current Point3D. It does not fall back
            // to its first possible position.
            bool startPointFound = false;

            // first find possible points
            for (int cpIndex = 0; cpIndex < curvePoints.Count; cpIndex++)
            {
                var curvePoint = curvePoints[cpIndex];

                if (curvePoint.HasPossiblePoints())
                {
                    // find next known point
                    CurvePoint nextKnownPoint = null;

                    // Searches outward from the current index, checking the point before and then
                    // the point after at each distance. The nearest point with no possible
                    // positions wins; on a tie in distance, the earlier one wins.
                    for (int xx = 1; xx < curvePoints.Count; xx++)
                    {
                        int prevIndex = cpIndex - xx;
                        int nextIndex = cpIndex + xx;

                        if (prevIndex >= 0)
                        {
                            var prevPoint = curvePoints[prevIndex];
                            if (!prevPoint.PossiblePoints.Any())
                            {
                                nextKnownPoint = prevPoint;
                                break;
                            }
                        }

                        if (nextIndex < curvePoints.Count && nextIndex < curvePoints.Count)
                        {
                            var nextPoint = curvePoints[nextIndex];
                            if (!nextPoint.PossiblePoints.Any())
                            {
                                nextKnownPoint = nextPoint;
                                break;
                            }
                        }
                    }

                    if (nextKnownPoint != null)
                    {
                        // Picks the possible position nearest the known point, among those not
                        // already settled in the list. For example, with the known point at
                        // (0,0,0) and positions (5,0,0) and (2,0,0), it picks (2,0,0).
                        Point3D? nextPoint = null;
                        foreach (Point3DS p in curvePoint.PossiblePoints)
                        {
                            var point = new Point3D(p.X, p.Y, p.Z);
                            if (!nextPoint.HasValue)
                            {
                                if (!IsPointInPointList(curvePoints, point))
                                    nextPoint = point;
                            }
                            else if ((point - nextKnownPoint.Point3D).LengthSquared < (nextPoint.Value - nextKnownPoint.Point3D).LengthSquared && !IsPointInPointList(curvePoints, point))
                            {
                                nextPoint = point;
                            }
                        }

                        if (nextPoint.HasValue)
                        {
                            curvePoint.Point3D = nextPoint.Value;
                            startPointFound = true;
                        }
                    }

                    // Used before any position has been chosen, when no settled neighbour exists
                    // or every position is taken. The point then takes its first possible
                    // position.
                    if (!startPointFound)
                        curvePoint.Point3D = new Point3D(
                            curvePoint.PossiblePoints[0].X,
                            curvePoint.PossiblePoints[0].Y,
                            curvePoint.PossiblePoints[0].Z);

                    // Clearing makes this point count as settled. Later points can use it as their
                    // known neighbour, and it can block duplicate positions.
                    curvePoint.PossiblePoints.Clear();
                }
            }
        }

        /// <summary>
        /// Checks if the point is in the curve points, using the snap tolerance
        /// </summary>
        /// <param name="point">Point you want to test</param>
        public bool IsPointInCurvePoints(Point3D point)
        {
            return IsPointInCurvePoints(point, Tolerance.Snap);
        }

        /// <summary>
        /// Checks if the point is close to one of the decided curve points.
        /// </summary>
        /// <param name="point">Point you want to test</param>
        /// <param name="tolerance">Tolerance for curvepoints</param>
        public bool IsPointInCurvePoints(Point3D point, double tolerance)
        {
            return IsPointInPointList(CurvePoints, point, tolerance, out _);
        }

        /// <summary>
        /// Checks if the point is close to a knuckle point between two segments.
        /// </summary>
        /// <param name="point">Point you want to test</param>
        /// <param name="tolerance">Tolerance for knuckle points</param>
        public bool IsPointOnKnucklePoint(Point3D point, double tolerance)
        {
            // Starts at index 1, so only joins between segments are tested; curve ends are never
            // knuckles. Smooth joins, where the in and out directions differ by less than
            // AngleInsertVertex, are skipped, and so are unsettled points.
            for (int index = 1; index < Segments.Count; index++)
            {
                CurvePoint knucklePoint = Segments[index].StartPoint;

                if(Vector3D.AngleBetween(knucklePoint.DirectionIn, knucklePoint.DirectionOut) < Tolerance.AngleInsertVertex)
                    continue;

                if(knucklePoint.PossiblePoints.Any())
                    continue;
                
                if ((knucklePoint.Point3D - point).LengthSquared < tolerance * tolerance)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Checks if the point is inside the curvepoints of one of the segments.
        /// </summary>
        /// <param name="point">Point you want to test</param>
        /// <param name="tolerance">Tolerance for curvepoints</param>
        /// <param name="existingPoint">The existing point that the tested point is close to</param>
        /// <param name="t">The t parameter value in the point</param>
        /// <param name="nearestPoint">If the curvepoint you are looking for doesn't exists yet. Then this point will be the closest point to it</param>
        /// <param name="tNearestPoint">The t parameter value in the nearest point</param>
        private bool IsPointInCurvePoints(Point3D point, double tolerance, out CurvePoint existingPoint, out double t, out CurvePoint nearestPoint, out double tNearestPoint)
        {
            // t adds up the TLength of each segment before the match, then adds the local segT and
            // divides by the total T length. For example, TLengths 1 and 2 with a match at segT
            // 0.5 in the second segment give (1 + 0.5) / 3 = 0.5. tNearestPoint is kept as the
            // segment returned it, without that offset or division.
            t = 0;
            nearestPoint = null;
            tNearestPoint = 0;
            double closestDist = double.MaxValue;
            existingPoint = null;

            foreach (CurveSegment segment in Segments)
            {
                if (segment.IsPointInCurvePointsAndOnSegment(point, out existingPoint, out double segT, out double distToPoint, out CurvePoint segmentNearestPoint, out double segmentTNearestPoint, tolerance))
                {
                    t += segT;
                    t /= GetTParameterLength();

                    return true;
                }

                // Keeps the nearest point across all segments checked so far. It is only useful
                // when no segment matches.
                if (distToPoint < closestDist)
                {
                    closestDist = distToPoint;
                    nearestPoint = segmentNearestPoint;
                    tNearestPoint = segmentTNearestPoint;
                }

                t += segment.TLength;
            }

            return false;
        }

        /// <summary>
        /// Checks if the point is close to a knuckle point.
        /// </summary>
        /// <param name="point">Point you want to test</param>
        /// <param name="tolerance">Tolerance for curvepoints and knuckle points</param>
        /// <param name="existingPoint">The existing point that the tested point is close to</param>
        /// <param name="t">The t parameter value in the point</param>
        private bool IsPointOnKnucklePoint(Point3D point, double tolerance, out CurvePoint existingPoint, out double t)
        {
            // t adds up the TLength of the segments before each join, then is divided by the
            // total. For example, TLengths 2, 3 and 5 with a knuckle at the start of the third
            // segment give (2 + 3) / 10 = 0.5. On a miss, t is -1.
            existingPoint = null;
            t = 0;

            for (int index = 1; index < Segments.Count; index++)
            {
                t += Segments[index - 1].TLength;
                CurvePoint knuckle = Segments[index].StartPoint;
                if (Vector3D.AngleBetween(knuckle.DirectionIn, knuckle.DirectionOut) < Tolerance.AngleInsertVertex)
                    continue;

                if (knuckle.PossiblePoints.Any())
                    continue;

                if ((knuckle.Point3D - point).LengthSquared < tolerance * tolerance)
                {
                    existingPoint = knuckle;
                    t /= GetTParameterLength();
                    return true;
                }
            }

            t = -1;
            return false;
        }

        private static bool IsPointInPointList(IReadOnlyList<CurvePoint> points, Point3D point)
        {
            return IsPointInPointList(points, point, Tolerance.Snap, out _);
        }

        /// <summary>
        /// Points that still have possible positions are skipped. The index of the first match is
        /// returned, or -1 if none matches.
        /// </summary>
        private static bool IsPointInPointList(IReadOnlyList<CurvePoint> points, Point3D point, double tolerance, out int indexOfPoint)
        {
            indexOfPoint = -1;
            for (int cpIndex = 0; cpIndex < points.Count; cpIndex++)
            {
                CurvePoint curvePoint = points[cpIndex];
                if (!curvePoint.HasPossiblePoints() && curvePoint.DistanceToSquared(point) < tolerance * tolerance)
                {
                    indexOfPoint = cpIndex;
                    return true;
                }
            }

            return false;
        }


        public bool IsPointInCurvePoints(Point3D point, out int indexOfPoint)
        {
            return IsPointInPointList(CurvePoints, point, Tolerance.Snap, out indexOfPoint);
        }

        /// <summary>
        /// Order matters: settle undecided points, sort, split into segments, run the forward
        /// direction pass, run the backward direction pass, then run the projection pass.
        /// curveSegments is only cleared once at least two points remain.
        /// </summary>
        public void CreateCurveSegments(EnumProjection curvePlane, ref List<CurveSegment> curveSegments, ref List<CurvePoint> curvePoints, bool bSort, EnumSortCriterion sortCriterion, bool bProject)
        {
            if (curvePoints.Count <= 0)
                return;

            // Best-fit criteria are left out because SortCurvePoints expands possible positions
            // into real points instead. BestFitDecreasingY is not left out, so its undecided
            // points are settled here before the best-fit sort.
            if ((curvePoints.Count > 1) && (sortCriterion != EnumSortCriterion.BestFit && sortCriterion != EnumSortCriterion.BestFitKeepEnds))
            {
                SetUndecidedCurvePoints(curvePoints);
            }

            bool bAnglesDecided;

            if (bSort)
            {
                bool bReverse = false;

                CurvePoint firstPoint = curvePoints[0];
                CurvePoint lastPoint = curvePoints[curvePoints.Count - 1];

                // Reversal is considered only for BestFit. It applies when the first point's in
                // angle is Slave while its out angle is given, and the last point has the opposite
                // pattern, meaning the given angles point against the current order.
                if (sortCriterion == EnumSortCriterion.BestFit && firstPoint.AngleInCode == EnumAngleCode.Slave)
                {
                    if ((firstPoint.AngleOutCode == EnumAngleCode.Fixed || firstPoint.AngleOutCode == EnumAngleCode.Free) &&
                        lastPoint.AngleOutCode == EnumAngleCode.Slave)
                    {
                        if (lastPoint.AngleInCode == EnumAngleCode.Fixed || lastPoint.AngleInCode == EnumAngleCode.Free)
                            bReverse = true;
                    }
                }

                SortCurvePoints(sortCriterion, curvePlane, curvePoints);

                // The swap only happens if the sort really flipped the ends, with the old last
                // point now first and the old first now last.
                if (bReverse && (curvePoints[0] == lastPoint && curvePoints[curvePoints.Count - 1] == firstPoint))
                {
                    foreach (CurvePoint cp in curvePoints)
                    {
                        cp.ResetDirectionInOut();

                        // swap 
                        double angTemp = cp.AngleIn;
                        EnumAngleCode angCodeTemp = cp.AngleInCode;
                        Vector3DS vecInTemp = cp.DirectionIn;
                        var normalInTemp = cp.SurfaceNormalIn;

                        cp.AngleIn = cp.AngleOut;
                        cp.AngleInCode = cp.AngleOutCode;
                        // Traversal is reversed, so the old out direction becomes the new in
                        // direction with its sign flipped. For example, an out direction of
                        // (1,0,0) becomes an in direction of (-1,0,0). Angles, codes and surface
                        // normals swap without any sign change.
                        cp.DirectionIn = cp.DirectionOut * (-1.0);
                        cp.SurfaceNormalIn = cp.SurfaceNormalOut;

                        cp.AngleOut = angTemp;
                        cp.AngleOutCode = angCodeTemp;
                        cp.DirectionOut = vecInTemp * (-1.0);
                        cp.SurfaceNormalOut = normalInTemp;
                    }
                }
            }

            // Sorting or settling may leave a single point, which cannot form a segment.
            if (curvePoints.Count <= 1)
                return;

            curveSegments.Clear();

            FindCurveSegments(ref curveSegments, ref curvePoints);

            // In the forward pass, bAnglesDecided records whether the point now being handled got
            // its in direction decided earlier. It can come from a fixed in angle on the first
            // point, or from the previous segment being created. Only then does a Slave out
            // direction copy the in direction.
            bAnglesDecided = false;

            for (int index = 0; index < curveSegments.Count; index++)
            {
                CurveSegment segment = curveSegments[index];

                // These straight-line directions are passed to VectorFromAngle together with each
                // fixed angle.
                var vectorOutStraight = segment.GetVectStraightStart(curvePoints);
                var vectorInStraight = segment.GetVectStraightEnd(curvePoints);

                // The out direction at a segment's start is taken from the first rule that
                // applies: a Slave copy of the in direction, a Fixed angle, a tangent function, or
                // a side tangent axis. VectorGiven starts keep their vector.
                if (segment.StartPoint.AngleOutCode != EnumAngleCode.VectorGiven)
                {
                    if (index == 0 && segment.StartPoint.AngleInCode == EnumAngleCode.Fixed)
                    {
                        segment.StartPoint.DirectionIn = VectorFromAngle(segment.StartPoint, curvePlane,
                            segment.StartPoint.AngleIn, bProject, vectorOutStraight);
                        bAnglesDecided = true;
                    }

                    if (bAnglesDecided && segment.StartPoint.AngleOutCode == EnumAngleCode.Slave)
                    {
                        segment.StartPoint.DirectionOut = segment.StartPoint.DirectionIn;
                    }
                    else if (segment.StartPoint.AngleOutCode == EnumAngleCode.Fixed)
                    {
                        segment.StartPoint.DirectionOut = VectorFromAngle(segment.StartPoint, curvePlane,
                            segment.StartPoint.AngleOut, bProject, vectorOutStraight);
                    }
                    else if (segment.StartPoint.AngleOutCode == EnumAngleCode.TangentFunction &&
                             segment.StartPoint.TangentFunction != null)
                    {
                        segment.StartPoint.DirectionOut =
                            segment.StartPoint.TangentFunction.GetTangentVector(segment.StartPoint);
                    }
                    else if (segment.StartPoint.SideTangentAxis != EnumProjection.Undefined)
                    {
                        segment.StartPoint.DirectionOut = VectorFromAngle(
                            segment.StartPoint.SideTangentValue, segment.StartPoint.SideTangentAxis);
                    }
                }

                if (segment.EndPoint.AngleInCode != EnumAngleCode.VectorGiven)
                {
                    // A segment whose end in angle is Slave is not created in this pass, and the
                    // next segment's Slave start will not copy a direction. Such segments wait for
                    // the backward pass, which works from the following segment.
                    if (segment.EndPoint.AngleInCode != EnumAngleCode.Slave)
                    {
                        if (segment.EndPoint.AngleInCode == EnumAngleCode.Fixed)
                        {
                            segment.EndPoint.DirectionIn = VectorFromAngle(segment.EndPoint, curvePlane,
                                segment.EndPoint.AngleIn, bProject, vectorInStraight);
                        }
                        else if (segment.EndPoint.AngleInCode == EnumAngleCode.TangentFunction &&
                                 segment.EndPoint.TangentFunction != null)
                        {
                            segment.EndPoint.DirectionIn =
                                segment.EndPoint.TangentFunction.GetTangentVector(segment.EndPoint);
                        }
                        else if (segment.EndPoint.SideTangentAxis != EnumProjection.Undefined)
                        {
                            segment.EndPoint.DirectionIn = VectorFromAngle(
                                segment.EndPoint.SideTangentValue, segment.EndPoint.SideTangentAxis);
                        }

                        segment.Create(curvePoints, curvePlane);
                        bAnglesDecided = true;
                    }
                    else
                    {
                        bAnglesDecided = false;
                    }
                }
                else
                {
                    segment.Create(curvePoints, curvePlane);
                    bAnglesDecided = true;
                }
            }

            // In the backward pass, bAnglesDecided means a later segment, handled just before in
            // reverse order, has already fixed the directions at this segment's end point.
            bAnglesDecided = false;

            for (int index = curveSegments.Count - 1; index >= 0; index--)
            {
                CurveSegment segment = curveSegments[index];

                var vectorStraightInEnd = segment.GetVectStraightEnd(curvePoints);

                if (segment.EndPoint.AngleInCode != EnumAngleCode.VectorGiven)
                {
                    // Only segments the forward pass did not create are built here. A Slave end in
                    // direction is taken from the point's out direction after PreventOvershooting.
                    if (segment.Spline3D == null)
                    {
                        if (bAnglesDecided && segment.EndPoint.AngleInCode == EnumAngleCode.Slave)
                        {
                            segment.EndPoint.DirectionIn = PreventOvershooting(
                                segment.EndPoint.DirectionOut, curvePlane, curvePoints, segment);
                        }
                        else if (segment.EndPoint.AngleInCode == EnumAngleCode.Fixed)
                        {
                            segment.EndPoint.DirectionIn = VectorFromAngle(
                                segment.EndPoint, curvePlane, segment.StartPoint.AngleIn, bProject, vectorStraightInEnd);
                        }
                        else if (segment.EndPoint.AngleInCode == EnumAngleCode.TangentFunction
                                 && segment.EndPoint.TangentFunction != null)
                        {
                            segment.EndPoint.DirectionIn =
                                segment.EndPoint.TangentFunction.GetTangentVector(segment.EndPoint);
                        }
                        else if (segment.EndPoint.SideTangentAxis != EnumProjection.Undefined)
                        {
                            segment.EndPoint.DirectionIn = VectorFromAngle(
                                segment.EndPoint.SideTangentValue, segment.EndPoint.SideTangentAxis);
                        }

                        segment.Create(curvePoints, curvePlane);
                    }

                    // Once a non-VectorGiven end has been seen, a Slave end on the next segment
                    // back can use the direction that is now known.
                    bAnglesDecided = true;
                }
                else
                {
                    // A segment ending at a VectorGiven point is created again here, even if the
                    // forward pass already created it.
                    segment.Create(curvePoints, curvePlane);
                }
            }

            // Runs only when bProject is true, which holds for curve segments and not for
            // projection segments. Any direction changed here causes that segment to be created
            // again.
            if (bProject)
            {
                foreach (CurveSegment segment in curveSegments)
                {
                    bool bReCompute = false;

                    // Only a point with both angles Slave takes its direction from a side code.
                    // The flag is false at a segment's start and true at its end.
                    if (segment.StartPoint.SideCode != EnumSideCode.Undefined &&
                        segment.StartPoint.AngleInCode == EnumAngleCode.Slave &&
                        segment.StartPoint.AngleOutCode == EnumAngleCode.Slave)
                    {
                        VectorFromSideCode(segment.StartPoint, false);
                        bReCompute = true;
                    }

                    if (segment.EndPoint.SideCode != EnumSideCode.Undefined &&
                        segment.EndPoint.AngleInCode == EnumAngleCode.Slave &&
                        segment.EndPoint.AngleOutCode == EnumAngleCode.Slave)
                    {
                        VectorFromSideCode(segment.EndPoint, true);
                        bReCompute = true;
                    }

                    // At a location plane boundary, the start's out direction and the end's in
                    // direction are limited to the location plane. They are copied out, changed by
                    // ref and written back.
                    if (segment.StartPoint.LocationPlaneBoundary)
                    {
                        var startVector = segment.StartPoint.DirectionOut;
                        segment.StartPoint.RestrictDirectionVectorToLocationPlane(ref startVector, true);
                        segment.StartPoint.DirectionOut = startVector;
                        bReCompute = true;
                    }

                    if (segment.EndPoint.LocationPlaneBoundary)
                    {
                        var endVector = segment.EndPoint.DirectionIn;
                        segment.EndPoint.RestrictDirectionVectorToLocationPlane(ref endVector, false);
                        segment.EndPoint.DirectionIn = endVector;
                        bReCompute = true;
                    }

                    if (bReCompute)
                        segment.Create(curvePoints, curvePlane);
                }
            }
        }
    }
}
