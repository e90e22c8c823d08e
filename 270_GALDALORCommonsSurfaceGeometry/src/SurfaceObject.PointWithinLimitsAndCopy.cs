/*
 * Decides whether points and curve ends of a limited surface lie on the kept side of its limits,
 * and copies and compares such surfaces. The point tests go through small wrappers: when
 * `_hasClosedLimitLoop` is set and a limit has an undefined restriction, the closed limit loop
 * decides; otherwise the limit's own `IComparableLimit` test decides. `IsPointWithinLimits`
 * combines these per-limit answers, and `GetTrimStartOrEndOnCurve` uses them to choose which end
 * of a curve to keep at an intersection point. Copying creates the object, sets or transforms the
 * owner, runs `base.CopyFrom` and then `CopyLimits`, which re-links limit curves to this object's
 * curve references by name.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.SurfaceGeometry.Interfaces;
using GALDALOR.Commons.SurfaceGeometry.Model;
using GALDALOR.Commons.Plugin.Interfaces;

namespace GALDALOR.Commons.SurfaceGeometry
{
    public partial class SurfaceObject : Surface
    {
        /// <summary>
        /// Static, so one value is shared by every `SurfaceObject` in the process; setting it
        /// affects all instances at once.
        /// </summary>
        public static bool UpdateIntersectionReferencesOnOtherSurfacesImmediately = true;
        /// <summary>
        /// One lock object shared by all instances, since it is static.
        /// </summary>
        private static readonly object _updateIntersectionReferencesLock = new object();


        /// <summary>
        /// Searches the other limits for one whose intersection curve starts or ends at
        /// `connectedCurvePoint` and shares an intersection reference there with
        /// `currentLimitCurve`. It returns the first match found, with its curve and which end
        /// touches. It returns null, with the out values null and false, when the curve getter is
        /// null or nothing matches.
        /// </summary>
        private IComparableLimit TryGetOtherConnectedLimit(IEnumerable<SurfaceLimit> limits, CurvePoint connectedCurvePoint,
            Curve currentLimitCurve, IComparableLimit currentLimit, IComparableLimit limit2, 
            Func<SurfaceLimit, List<Curve>> getLimitIntersectionCurves, out Curve connectedLimitCurve, out bool connectedToStart)
        {
            connectedLimitCurve = null;
            connectedToStart = false;
            if (getLimitIntersectionCurves == null)
            {
                return null;
            }
            // Null limits, `limit2`, the current limit and limits with an undefined restriction
            // are never candidates.
            foreach (var limit in limits.Where(l => l != null && l != limit2 && l != currentLimit && !l.HasUndefinedRestriction()))
            {
                foreach (var intersectionCurve in getLimitIntersectionCurves(limit).Where(c => c != null) )
                {
                    var crefs = GetCommonIntersectionReferences(currentLimitCurve, intersectionCurve, null);
                    // Squared distances are compared with `SnapSquared`, so a reference counts
                    // when it lies within `Tolerance.Snap` of the point.
                    if (!crefs.Exists(t => t.DistanceToSquared(connectedCurvePoint) < Tolerance.SnapSquared)) continue;

                    var start = intersectionCurve.IsPointOnCurveStart(connectedCurvePoint, Tolerance.Snap);
                    var end = intersectionCurve.IsPointOnCurveEnd(connectedCurvePoint, Tolerance.Snap);
                    if (start || end)
                    {
                        connectedLimitCurve = intersectionCurve;
                        // If the point lies at both ends, as on a closed curve, `start` wins and
                        // `connectedToStart` is true.
                        connectedToStart = start;
                        return limit;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Returns true as soon as one intersection curve of the limit has the point on the
        /// non-negative side, within `-Tolerance.Snap`, of two planes. The first plane is at the
        /// curve's first point with normal `DirectionOut`; the second is at its last point with the
        /// reversed `DirectionIn`. Limits that are not `SurfaceLimit` always give false. `First()`
        /// and `Last()` need every intersection curve to have at least one point.
        /// </summary>
        private static bool CanSurfaceLimitDecideIfCurveIsOutside(IComparableLimit limit, CurvePoint cp)
        {
            var surfaceLimit = limit as SurfaceLimit;
            if (surfaceLimit == null) return false;

            foreach (var c in surfaceLimit.IntersectionCurves)
            {
                var firstPoint = c.CurvePoints.First();
                var lastPoint = c.CurvePoints.Last();

                var planeA = new Plane(firstPoint.Point3D, firstPoint.DirectionOut);
                // `DirectionIn` is negated so that both planes face toward the inside of the
                // curve's end span.
                var planeB = new Plane(lastPoint.Point3D, new Vector3D(-lastPoint.DirectionIn.X, -lastPoint.DirectionIn.Y, -lastPoint.DirectionIn.Z));

                var distA = planeA.DistanceTo(cp.Point3D);
                var distB = planeB.DistanceTo(cp.Point3D);
                if (distA >= -Tolerance.Snap && distB >= -Tolerance.Snap)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Sets exactly one of `trimStart` or `trimEnd` to the matching curve end vertex and
        /// returns true when the limit keeps only one side of the intersection point. It returns
        /// false in the other cases. Only `interiorIntersectionPoints[0]` is used, so the list must
        /// hold at least one point. On a false return the out values can still be non-null, so
        /// callers must look at the return value.
        /// </summary>
        private bool GetTrimStartOrEndOnCurve(Curve curve, IComparableLimit limit, IComparableLimit limit2, 
            List<CurvePoint> interiorIntersectionPoints, out CurvePoint trimStart, out CurvePoint trimEnd)
        {
            trimStart = null;
            trimEnd = null;
            if (curve == null) return false;
            
            
            var cpStart = curve.CurvePoints[0];
            var cpEnd = curve.CurvePoints[curve.CurvePoints.Count - 1];

            List<LimitRestriction> restrictionsToCheck;
            // A `SurfaceLimit` with additional restrictions tests the end vertices against one
            // restriction. Restrictions on the same plane as `limit2` have already been filtered
            // out.
            if (TryGetAdditionalRestrictionsToCheck(limit, limit2, out restrictionsToCheck))
            {
                if (restrictionsToCheck.Count == 1)
                {
                    var res = restrictionsToCheck[0];
                    if (IsVertexWithinOrOnLimitPoint(cpStart, limit, curve, interiorIntersectionPoints[0], res))
                    {
                        trimStart = cpStart;
                    }
                    if (IsVertexWithinOrOnLimitPoint(cpEnd, limit, curve, interiorIntersectionPoints[0], res))
                    {
                        trimEnd = cpEnd;
                    }
                }
                else
                {
                    // use restriction against the plane with the largest span of the curve
                    var curveBoundingBox = curve.BoundingBox;
                    // `maxSpan` starts at 0 and the comparison is strict, so ties keep the earlier
                    // restriction. A curve with no extent on any restricted axis leaves `res`
                    // null, and then no end is set. For example, a box spanning 5 in X and 2 in Y
                    // with restrictions on X and Y selects the X restriction.
                    LimitRestriction res = null;
                    double maxSpan = 0;
                    foreach (var LRes in restrictionsToCheck)
                    {
                        if (LRes.RestrictionPlane == EnumIntersectPlane.X)
                        {
                            if ((curveBoundingBox.MaxPoint.X - curveBoundingBox.MinPoint.X) > maxSpan)
                            {
                                maxSpan = curveBoundingBox.MaxPoint.X - curveBoundingBox.MinPoint.X;
                                res = LRes;
                            }
                        }
                        else if (LRes.RestrictionPlane == EnumIntersectPlane.Y)
                        {
                            if ((curveBoundingBox.MaxPoint.Y - curveBoundingBox.MinPoint.Y) > maxSpan)
                            {
                                maxSpan = curveBoundingBox.MaxPoint.Y - curveBoundingBox.MinPoint.Y;
                                res = LRes;
                            }
                        }
                        else if (LRes.RestrictionPlane == EnumIntersectPlane.Z)
                        {
                            if ((curveBoundingBox.MaxPoint.Z - curveBoundingBox.MinPoint.Z) > maxSpan)
                            {
                                maxSpan = curveBoundingBox.MaxPoint.Z - curveBoundingBox.MinPoint.Z;
                                res = LRes;
                            }
                        }
                    }

                    // `res` is also null when filtering left an empty list. Neither end is then
                    // set, and the midpoint test below decides.
                    if (res != null)
                    {
                        if (IsVertexWithinOrOnLimitPoint(cpStart, limit, curve, interiorIntersectionPoints[0], res))
                        {
                            trimStart = cpStart;
                        }
                        if (IsVertexWithinOrOnLimitPoint(cpEnd, limit, curve, interiorIntersectionPoints[0], res))
                        {
                            trimEnd = cpEnd;
                        }
                    }
                }
            }
            else
            {
                // Without additional restrictions, the limit's plain within-or-on test is applied
                // to both end vertices.
                if (IsVertexWithinOrOnLimitPoint(cpStart, limit, curve, interiorIntersectionPoints[0]))
                {
                    trimStart = cpStart;
                }
                if (IsVertexWithinOrOnLimitPoint(cpEnd, limit, curve, interiorIntersectionPoints[0]))
                {
                    trimEnd = cpEnd;
                }
            }

            // When both or neither end points are within the limit, decide by testing points on each side of the limit point.
            if ((trimStart != null && trimEnd != null) || (trimStart == null && trimEnd == null))
            {
                // Bounding box limits get no midpoint test, so an ambiguous result stays ambiguous
                // and the method returns false.
                if (!(limit is BoundingBoxLimit))
                {
                    double pointParam;
                    int pointSegInd;
                    
                    // Finds the segment index and the in-segment parameter of the intersection
                    // point. A point that is not on the curve within `Snap` gives false.
                    if (!curve.ICurvePointOnCurve(interiorIntersectionPoints[0], out pointParam, out _, out pointSegInd, Tolerance.Snap))
                    {
                        return false;
                    }

                    var segLength = curve.Segments[pointSegInd].Spline3D.Length;

                    double segParamOne, segParamTwo;

                    // The parameter is compared with `Spline3D.Length` below, so it is measured in
                    // length units. Straight segments step 0.01 to each side. Curved ones take 90%
                    // of the parameter and the parameter plus 10% of what remains, e.g. param 4 on
                    // length 10 gives 3.6 and 4.6.
                    if (curve.Segments[pointSegInd].IsSegmentStraight())
                    {
                        segParamOne = pointParam - 0.01;
                        segParamTwo = pointParam + 0.01;
                    }
                    else
                    {
                        segParamOne = pointParam * 0.9;
                        segParamTwo = pointParam + 0.1 * (segLength - pointParam);
                    }

                    var segIndOfSegParamOne = pointSegInd;
                    var segIndOfSegParamTwo = pointSegInd;

                    // If pointParam == 0 | segmentLength, then we need to check the previous | next segment for a better seg param.
                    // Otherwise we will end up at the same CurvePoint and then try to inverse project that point. Meaning record on limit position.
                    if (Math.Abs(pointParam) < Tolerance.Snap1D && pointSegInd > 0)
                    {
                        segIndOfSegParamOne = pointSegInd - 1;
                        segParamOne = curve.Segments[segIndOfSegParamOne].Spline3D.Length * 0.9;
                    }
                    else if (Math.Abs(pointParam - curve.Segments[pointSegInd].Spline3D.Length) < Tolerance.Snap1D && pointSegInd < curve.Segments.Count - 1)
                    {
                        segIndOfSegParamTwo = pointSegInd + 1;
                        segParamTwo = curve.Segments[segIndOfSegParamTwo].Spline3D.Length * 0.1;
                    }

                    // Sample points just before and just after the intersection point; these
                    // replace the end vertices as the test subjects.
                    var cpOne = new CurvePoint(curve.Segments[segIndOfSegParamOne].GetPointProjected(segParamOne));
                    var cpTwo = new CurvePoint(curve.Segments[segIndOfSegParamTwo].GetPointProjected(segParamTwo));

                    // Vertex results are discarded, so the samples alone decide. A passing sample
                    // before the point keeps the start vertex, and a passing sample after it keeps
                    // the end vertex.
                    trimStart = null;
                    trimEnd = null;

                    // The sample tests use the point variant, not the vertex variant. In the
                    // closed-loop branch that means points on the boundary do not count as within.
                    if (IsPointWithinLimitPoint(new CurvePoint(cpOne), limit, curve, interiorIntersectionPoints[0]))
                    {
                        trimStart = cpStart;
                    }
                    if (IsPointWithinLimitPoint(new CurvePoint(cpTwo), limit, curve, interiorIntersectionPoints[0]))
                    {
                        trimEnd = cpEnd;
                    }
                }
            }

            // True only when exactly one of the two ends was chosen; both or neither mean the side
            // could not be decided.
            return !((trimStart != null && trimEnd != null) || (trimStart == null && trimEnd == null));
        }

        /// <summary>
        /// Gives false and null when `limit` is not a `SurfaceLimit` or has no additional
        /// restrictions. Otherwise it returns true with the restrictions whose plane differs from
        /// `limit2`'s `RestrictionPlane`. When `limit2` is not a `SurfaceLimit`, nothing is
        /// filtered. The filtered list may be empty and the result is still true.
        /// </summary>
        private static bool TryGetAdditionalRestrictionsToCheck(IComparableLimit limit, IComparableLimit limit2,
            out List<LimitRestriction> restrictionsToCheck)
        {
            var surfaceLimit = limit as SurfaceLimit;
            if (surfaceLimit == null || surfaceLimit.AdditionalRestrictions == null || surfaceLimit.AdditionalRestrictions.Count <= 0)
            {
                restrictionsToCheck = null;
                return false;
            }
            var limit2SurfaceLimit = limit2 as SurfaceLimit;
            restrictionsToCheck = surfaceLimit.AdditionalRestrictions.Where(res => limit2SurfaceLimit == null || !(res.RestrictionPlane == limit2SurfaceLimit.RestrictionPlane)).ToList();
            return true;
        }

        /// <summary>
        /// The wrappers below all share one rule: with a closed limit loop, a limit with an
        /// undefined restriction is replaced by the loop test. Every other limit answers through
        /// its own `IComparableLimit` method.
        /// </summary>
        private bool IsPointWithinLimit(CurvePoint p, IComparableLimit limit)
        {
            if (_hasClosedLimitLoop && limit.HasUndefinedRestriction())
            {
                return IsPointWithinClosedLimitLoop(p);
            }
            return limit.IsPointWithinLimit(p);
        }
        
        /// <summary>
        /// The closed-loop branch uses the strict loop test, while the limit branch uses the
        /// limit's within-or-on test relative to `cpLimit`.
        /// </summary>
        private bool IsPointWithinLimitPoint(CurvePoint cpTest, IComparableLimit limit, Curve curveWithTestPoint, CurvePoint cpLimit)
        {
            if (_hasClosedLimitLoop && limit.HasUndefinedRestriction())
            {
                return IsPointWithinClosedLimitLoop(cpTest);
            }
            return limit.IsPointWithinOrOnLimitPoint(cpTest, curveWithTestPoint, cpLimit);
        }

        /// <summary>
        /// Same dispatch as above, for callers that pass an intersection curve instead of a limit
        /// point.
        /// </summary>
        private bool IsPointWithinLimitPoint(CurvePoint cpTest, IComparableLimit limit, Curve intersectionCurve)
        {
            if (_hasClosedLimitLoop && limit.HasUndefinedRestriction())
            {
                return IsPointWithinClosedLimitLoop(cpTest);
            }
            return limit.IsPointWithinOrOnLimitPoint(cpTest, intersectionCurve);
        }

        /// <summary>
        /// Vertex variant: in the closed-loop branch a point on the boundary counts as within,
        /// unlike the point variants. The limit test is applied with the given restriction.
        /// </summary>
        private bool IsVertexWithinOrOnLimitPoint(CurvePoint cpTest, IComparableLimit limit, Curve curveWithTestPoint, CurvePoint cpLimit, LimitRestriction restriction)
        {
           if (_hasClosedLimitLoop && limit.HasUndefinedRestriction())
           {
               return IsPointWithinOrOnClosedLimitLoop(cpTest);
           }
           return limit.IsPointWithinOrOnLimitPoint(cpTest, curveWithTestPoint, cpLimit, restriction);
        }

        /// <summary>
        /// Vertex variant without a restriction; the closed-loop branch also accepts points on the
        /// boundary.
        /// </summary>
        private bool IsVertexWithinOrOnLimitPoint(CurvePoint cpTest, IComparableLimit limit, Curve curveWithTestPoint,
            CurvePoint cpLimit)
        {
            if (_hasClosedLimitLoop && limit.HasUndefinedRestriction())
            {
                return IsPointWithinOrOnClosedLimitLoop(cpTest);
            }
            return limit.IsPointWithinOrOnLimitPoint(cpTest, curveWithTestPoint, cpLimit);
        }

        /// <summary>
        /// Tests one sample point taken from the referenced curve, so the whole curve is treated as
        /// lying on that point's side.
        /// </summary>
        private bool IsCurveWithinLimits(CurveReference cRef)
        {
            var curvePoint = GetSomeCurvePointFromCurve(cRef);
            return IsPointWithinLimits(curvePoint);
        }
        
        /// <summary>
        /// With a closed limit loop, the loop alone decides and `limitsToIgnore` has no effect.
        /// Otherwise, limits without a `CombinedSurface` must all accept the point. Limits sharing
        /// a `CombinedSurface` form a group in which one accepting member is enough. For example,
        /// with A uncombined and B, C sharing X, the point passes when A passes and B or C passes.
        /// </summary>
        public bool IsPointWithinLimits(CurvePoint curvePoint, HashSet<SurfaceLimit> limitsToIgnore = null)
        {
            if (_hasClosedLimitLoop)
            {
                return IsPointWithinClosedLimitLoop(curvePoint);
            }

            // `noCombLimit[i]` marks index `i` of `LimitSurfaces` as already handled.
            // `LimitSurfaces` must therefore keep the same order and count across both passes.
            var noCombLimit = new List<bool>();
            foreach (var limit in this.LimitSurfaces)
            {
                // Limits with an undefined restriction and ignored limits are marked handled and
                // are never tested in this first pass.
                if (limit.HasUndefinedRestriction() || (limitsToIgnore != null && limitsToIgnore.Contains(limit)))
                {
                    noCombLimit.Add(true);
                    continue;
                }
                noCombLimit.Add(limit.CombinedSurface == null);

                if (limit.CombinedSurface == null)
                {
                    // `All` is true for an empty list, so limits with no curves or only null
                    // curves are skipped, as well as those whose curves are all null.
                    if (!limit.IntersectionCurves.All(c => c == null))
                    {
                        if (!IsPointWithinLimit(curvePoint, limit))
                        {
                            return false;
                        }
                    }
                }
            }

            for (var i = 0; i < LimitSurfaces.Count; i++)
            {
                if (noCombLimit[i])
                {
                    continue;
                }
                var withinLimit = false;

                // Checks every limit with the same `CombinedSurface` as limit `i`, including ones
                // marked handled in the first pass. Marking them here makes each group evaluated
                // only once.
                for (var j = 0; j < LimitSurfaces.Count; j++)
                {
                    var limit2 = LimitSurfaces[j];
                    if (limit2.CombinedSurface != LimitSurfaces[i].CombinedSurface)
                    {
                        continue;
                    }
                    noCombLimit[j] = true;
                    if (!limit2.IntersectionCurves.All(c => c == null))
                    {
                        if (IsPointWithinLimit(curvePoint, limit2))
                        {
                            // only one needs to be within - not all!
                            withinLimit = true;
                        }
                    }
                }

                // A group whose members all lack non-null curves also ends here as false, because
                // nothing could set `withinLimit`.
                if (!withinLimit)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Strict form: a point on the loop boundary is not accepted.
        /// </summary>
        private bool IsPointWithinClosedLimitLoop(PointObject cp, PointObject onBoundaryEndPoint = null)
        {
            return IsPointOnKeptSideOfClosedLimitLoop(cp, false, onBoundaryEndPoint);
        }

        /// <summary>
        /// Inclusive form: a point on the loop boundary is accepted.
        /// </summary>
        private bool IsPointWithinOrOnClosedLimitLoop(PointObject cp, PointObject onBoundaryEndPoint = null)
        {
            return IsPointOnKeptSideOfClosedLimitLoop(cp, true, onBoundaryEndPoint);
        }

        /// <summary>
        /// The kept side is tied to `PointOnSurface` when that point is defined. A planar loop is
        /// decided by the plane sign test. Otherwise the owner's curve-loop test is used, and on a
        /// surface closed in U or V its answer is compared with the answer for `PointOnSurface`. So
        /// the side containing `PointOnSurface` counts as kept, whichever side the loop test calls
        /// inside.
        /// </summary>
        private bool IsPointOnKeptSideOfClosedLimitLoop(PointObject cp, bool acceptOnBoundary, PointObject onBoundaryEndPoint)
        {
            var limitCurves = GetLimitCurvesAsCurveList();
            if (!Point3D.IsUndefined(PointOnSurface) && TryGetKeptSideByLimitPlane(cp.Point3D, limitCurves, out var onKeptSide))
            {
                return onKeptSide;
            }

            var withinLimit = OwnerSurface.IsPointWithinCurveLoop(cp.Point3D, limitCurves, acceptOnBoundary, out var projectedBoundaryPosition, onBoundaryEndPoint);
            // The raw loop result stands when there is no reference point, when the test reports a
            // projected boundary position, or when the owner surface is not closed.
            if (Point3D.IsUndefined(PointOnSurface) || projectedBoundaryPosition.HasValue || !IsOwnerClosedSurface())
            {
                return withinLimit;
            }

            var withinLimitPointOnSurface = OwnerSurface.IsPointWithinCurveLoop(PointOnSurface, limitCurves, false, null);
            return withinLimit == withinLimitPointOnSurface;
        }

        /// <summary>
        /// True when any face geometry is closed in U or V. A null owner or a null face list gives
        /// false.
        /// </summary>
        private bool IsOwnerClosedSurface()
        {
            if (OwnerSurface?.Faces != null)
            {
                return OwnerSurface.Faces.Any(f => f.Geometry != null && (f.Geometry.IsClosed(EnumUVCoordinate.U) || f.Geometry.IsClosed(EnumUVCoordinate.V)));
            }

            return false;
        }

        /// <summary>
        /// Succeeds only when the limit curves lie in a plane with a usable normal and
        /// `PointOnSurface` is off that plane by at least `Snap`. The test point is then kept when
        /// its signed distance has the same sign as that of `PointOnSurface`. Both distances use
        /// the same normal, so the sign comparison does not need it normalized.
        /// </summary>
        private bool TryGetKeptSideByLimitPlane(Point3D testPoint, List<Curve> limitCurves, out bool onKeptSide)
        {
            onKeptSide = false;

            var plane = limitCurves.GetPlane();
            if (plane == null)
            {
                return false;
            }

            var normal = plane.GetNormal();
            if (normal.LengthSquared < Tolerance.SnapSquared)
            {
                return false;
            }

            var origin = plane.ProjectPoint(PointOnSurface);
            var pointOnSurfaceDistance = Vector3D.DotProduct(normal, PointOnSurface - origin);
            if (Math.Abs(pointOnSurfaceDistance) < Tolerance.Snap)
            {
                return false;
            }

            var testDistance = Vector3D.DotProduct(normal, testPoint - origin);
            // A product of at least `-SnapSquared` also accepts points lying almost on the plane.
            // Distances +2 and +0.5 give +1 and are kept; +2 and -3 give -6 and are rejected.
            onKeptSide = testDistance * pointOnSurfaceDistance >= -Tolerance.SnapSquared;
            return true;
        }

        /// <summary>
        /// Drops all derived geometry and caches but keeps the limit objects themselves, so
        /// geometry can be rebuilt from the same limits.
        /// </summary>
        private void ClearCurrentGeometry()
        {
            Vertices.Clear();
            Edges.Clear();
            Faces.Clear();
            CurveReferences.Clear();
            _originalLimitCurves.Clear();
            _removedOverlappingLimitCurvesCache.Clear();
            foreach (var limit in LimitSurfaces)
            {
                // Intersection curves are cleared only for limits that have a surface. Faces and
                // backed-up error curves are cleared for every non-null limit.
                if (limit?.Surface != null)
                {
                    limit.IntersectionCurves.Clear();
                }
                limit?.IntersectionFaces.Clear();
                limit?.backedUpErrorResultCurves.Clear();
            }
        }

        /// <summary>
        /// Combined surfaces are copied through `CreateCopyCombined`, which receives no
        /// transformation. Otherwise the new object joins `part` before copying, when `part` is not
        /// null.
        /// </summary>
        public override Surface CreateCopy(GeometryPart part, string name, TransformationInfo transInfo)
        {
            if (SurfacesToCombine.Count > 0)
            {
                return CreateCopyCombined(part, name);
            }

            var copy = new SurfaceObject {GeometryPart = part, Name = name};
            part?.Surfaces.Add(copy);
            copy.CopyFrom(this, transInfo);
            return copy;
        }

        /// <summary>
        /// Does nothing when the source or its owner is null. The owner is set before
        /// `base.CopyFrom`, and limits are copied last, after the base copy.
        /// </summary>
        public void CopyFrom(SurfaceObject surfObjToCopy, TransformationInfo transInfo)
        {
            if (surfObjToCopy?.OwnerSurface == null) return;

            Surface ownerSurface = surfObjToCopy.OwnerSurface;
            
            
            // With an undefined modification the source owner instance is shared rather than
            // copied. A null `transInfo` also makes this condition true, so the owner is then
            // copied through `CreateCopy(null)`.
            if (transInfo?.Modification != EnumTransformationType.Undefined)
            {
                ownerSurface = surfObjToCopy.OwnerSurface.CreateCopy(transInfo);
            }
            
            this.ExpectedBoundingBox = surfObjToCopy.ExpectedBoundingBox;
            this.IntersectLimitOwnerRule = surfObjToCopy.IntersectLimitOwnerRule;
            // The owner flag comes from the source's owner, even when `ownerSurface` is a new
            // copy.
            this.SetOwner(ownerSurface, surfObjToCopy.OwnerSurface.IsOwner);
            base.CopyFrom(surfObjToCopy, transInfo);
            this.CopyLimits(surfObjToCopy, transInfo);
        }

        /// <summary>
        /// Each non-null source limit is cloned, transformed, added, and then given this object's
        /// curves whose names match the source limit's intersection curves. A curve with no name
        /// match is left out, and with duplicate names the first curve reference wins.
        /// </summary>
        private void CopyLimits(SurfaceObject surfObjToCopy, TransformationInfo transInfo)
        {
            foreach (var originLimit in surfObjToCopy.LimitSurfaces.Where(l => l != null))
            {
                var limit = new SurfaceLimit(originLimit);
                // The transformed result replaces the clone, and that instance is the one added
                // and filled with curves below.
                limit = transInfo.TransformSurfaceLimit(limit);
                this.AddSurfaceLimit(limit);
                foreach (var limitCurve in originLimit.IntersectionCurves)
                {
                    var curveReference = CurveReferences.FirstOrDefault(cr => cr.Curve.Name == limitCurve.Name);
                    if (curveReference != null)
                    {
                        limit.IntersectionCurves.Add(curveReference.Curve);
                    }
                }
            }
        }

        /// <summary>
        /// Instead of intersecting, returns the stored intersection curves of every limit whose
        /// surface matches `intersectionSurface`. For another `SurfaceObject`, that object must
        /// also have an owner, and this bounding box must not be completely outside one of its
        /// limits. A `SurfaceObject` without an owner contributes nothing.
        /// </summary>
        protected override List<Curve> GetIntersectionCurvesTypeSpecific(Surface intersectionSurface)
        {
            var curvesStorage = new List<Curve>();
            var intersectSurfaceObject = intersectionSurface as SurfaceObject;
            foreach (var limit in LimitSurfaces)
            {
                if (limit.Surface == null || limit.IntersectionCurves.Count <= 0)
                {
                    continue;
                }

                if (intersectSurfaceObject != null)
                {
                    if (intersectSurfaceObject.OwnerSurface != null && IsSurfaceEqualToLimitSurface(limit, intersectSurfaceObject) && !intersectSurfaceObject.IsBoundingBoxCompletelyOutsideALimit(BoundingBox))
                    {
                        curvesStorage.AddRange(limit.IntersectionCurves);
                    }
                }
                else if (IsSurfaceEqualToLimitSurface(limit, intersectionSurface))
                {
                    curvesStorage.AddRange(limit.IntersectionCurves);
                }
            }

            return curvesStorage;
        }

        /// <summary>
        /// Passes the operands with their most specific static types; C# picks the three-argument
        /// overload at compile time from those types.
        /// </summary>
        private static bool IsSurfaceEqualToLimitSurface(SurfaceLimit limit, Surface intersectionSurface)
        {
            var limitSurfaceObject = limit.Surface as SurfaceObject;
            var surfaceToIntersectObject = intersectionSurface as SurfaceObject;
            if (limitSurfaceObject != null)
            {
                if (surfaceToIntersectObject != null)
                {
                    return IsSurfaceEqualToLimitSurface(limit, limitSurfaceObject, surfaceToIntersectObject);
                }
                return IsSurfaceEqualToLimitSurface(limit, limitSurfaceObject, intersectionSurface);
            }
            if (surfaceToIntersectObject != null)
            {
                return IsSurfaceEqualToLimitSurface(limit, limit.Surface, surfaceToIntersectObject);
            }
            return IsSurfaceEqualToLimitSurface(limit, limit.Surface, intersectionSurface);
        }

        /// <summary>
        /// A limit surface matches by reference or by equal `Name`, so two distinct surfaces with
        /// the same name also match. It also matches when either surface is an unmodified combined
        /// surface that lists the other among its parts.
        /// </summary>
        private static bool IsSurfaceEqualToLimitSurface(SurfaceLimit limit, Surface limitSurface,
            Surface intersectionSurface)
        {
            if (ReferenceEquals(limitSurface, intersectionSurface) || limitSurface.Name == intersectionSurface.Name)
            {
                return true;
            }

            if (
                intersectionSurface.IsCombinedAndUnModified() &&
                intersectionSurface.SurfacesToCombine.Any(
                    s => ReferenceEquals(s.Surface, limitSurface) || s.Surface.Name == limitSurface.Name))
            {
                return true;
            }

            /*Make sure that this inner limit
              only is used to crop the intersecting surface if the inner limit lies within the surface*/
            if (limitSurface.IsCombinedAndUnModified() && limitSurface.SurfacesToCombine.Any(
                    s => ReferenceEquals(s.Surface, intersectionSurface) || s.Surface.Name == intersectionSurface.Name))
            {
                foreach (var curve in limit.IntersectionCurves)
                {
                    var bBox = curve.BoundingBox;
                    if (!intersectionSurface.BoundingBox.IncludesGentle(bBox, 1e-5))
                    {
                        return false;
                    }
                }
                return true;
            }

            return false;
        }

        /// <summary>
        /// Two `SurfaceObject`s are equal when their owners have equal geometry or lie in the same
        /// plane, and their limits match. Any other case falls back to the base comparison.
        /// </summary>
        public override bool IsGeometryEqual(Surface otherSurface)
        {
            if (ReferenceEquals(this, otherSurface))
            {
                return true;
            }

            var otherSurfaceObject = otherSurface as SurfaceObject;
            if (otherSurfaceObject != null)
            {
                if ((OwnerSurface?.IsGeometryEqual(otherSurfaceObject.OwnerSurface) ?? false) || IsInSamePlane(otherSurfaceObject))
                {
                    if (AreLimitsEqual(otherSurfaceObject))
                    {
                        return true;
                    }
                }
            }
            return base.IsGeometryEqual(otherSurface);
        }

        /// <summary>
        /// Both owner surfaces must be planes, and the planes must be the same.
        /// </summary>
        private bool IsInSamePlane(SurfaceObject otherSurfaceObject)
        {
            PlaneObject plane;
            if (!OwnerSurface.IsPlane(out plane))
            {
                return false;
            }
            PlaneObject otherPlane;
            return otherSurfaceObject.OwnerSurface.IsPlane(out otherPlane) && plane.IsSamePlaneAs(otherPlane);
        }

        /// <summary>
        /// Counts must match, and each limit must equal some limit of the other object. The
        /// matching is not one-to-one, so several limits may match the same other limit.
        /// </summary>
        private bool AreLimitsEqual(SurfaceObject otherSurfaceObject)
        {
            if (LimitSurfaces.Count != otherSurfaceObject.LimitSurfaces.Count)
            {
                return false;
            }
            foreach (var limit in LimitSurfaces)
            {
                var isReferenced = false;
                foreach (var otherLimit in otherSurfaceObject.LimitSurfaces)
                {
                    if (limit.Equals(otherLimit))
                    {
                        isReferenced = true;
                        break;
                    }
                }
                if (!isReferenced)
                {
                    return false;
                }
            }
            return true;
        }


        /// <summary>
        /// Beyond the base reset, limits, owner and the closed-loop flag are dropped, so the object
        /// no longer has a limited shape.
        /// </summary>
        public override void Clear()
        {
            base.Clear();
            LimitSurfaces.Clear();
            OwnerSurface = null;
            _hasClosedLimitLoop = false;
        }

        /// <summary>
        /// Moves one face of the box onto the point when the point lies within `tolerance` of that
        /// face. Axes are checked in X, Y, Z order, skipping axes thinner than `SnapTolerant`, and
        /// the first match wins. For example, X range [0,10] and point X=0.0004 with tolerance
        /// 0.001 give [0.0004,10], with Y and Z unchanged. The result is null when the point is not
        /// near the box or near no face.
        /// </summary>
        private BoundingBox GetAdjustedBoundingBoxFromPointOnBoundary(BoundingBox boundingBox, CurvePoint pointOnBoundary, double tolerance)
        {
            var pointOnBoundaryBoundingBox = new BoundingBox(new List<Point3D> { pointOnBoundary.Point3D });

            // A single-point box is used so the proximity check reuses the box overlap test with
            // the same tolerance.
            if (!pointOnBoundaryBoundingBox.IsOverlappingOrTouching(boundingBox, tolerance)) return null;

            var minCorner = boundingBox.MinPoint;
            var maxCorner = boundingBox.MaxPoint;

            // Decision logic is the same for each dimension, however we need the index to create a new bounding box
            if (maxCorner.X - minCorner.X >= Tolerance.SnapTolerant)
            {
                if (Math.Abs(pointOnBoundary.X - minCorner.X) < tolerance)
                {
                    var resultBoundingBox = new BoundingBox();

                    // If the existing box is bigger than the point we project, then we need to check for that when deciding the max value.
                    var coordinateMaxValue = pointOnBoundary.X > maxCorner.X
                        ? pointOnBoundary.X
                        : maxCorner.X;

                    resultBoundingBox.MinPoint = new Point3D(pointOnBoundary.X, minCorner.Y, minCorner.Z);
                    resultBoundingBox.MaxPoint = new Point3D(coordinateMaxValue, maxCorner.Y, maxCorner.Z);
                    return resultBoundingBox;
                }
                if (Math.Abs(pointOnBoundary.X - maxCorner.X) < tolerance)
                {
                    var resultBoundingBox = new BoundingBox();

                    // If the existing box is bigger than the point we project, then we need to check for that when deciding the min value.
                    var coordinateMinValue = pointOnBoundary.X < minCorner.X
                        ? pointOnBoundary.X
                        : minCorner.X;

                    resultBoundingBox.MinPoint = new Point3D(coordinateMinValue, minCorner.Y, minCorner.Z);
                    resultBoundingBox.MaxPoint = new Point3D(pointOnBoundary.X, maxCorner.Y, maxCorner.Z);
                    return resultBoundingBox;
                }
            }

            if (maxCorner.Y - minCorner.Y >= Tolerance.SnapTolerant)
            {
                if (Math.Abs(pointOnBoundary.Y - minCorner.Y) < tolerance)
                {
                    var resultBoundingBox = new BoundingBox();

                    // If the existing box is bigger than the point we project, then we need to check for that when deciding the max value.
                    var coordinateMaxValue = pointOnBoundary.Y > maxCorner.Y
                        ? pointOnBoundary.Y
                        : maxCorner.Y;

                    resultBoundingBox.MinPoint = new Point3D(minCorner.X, pointOnBoundary.Y, minCorner.Z);
                    resultBoundingBox.MaxPoint = new Point3D(maxCorner.X, coordinateMaxValue, maxCorner.Z);
                    return resultBoundingBox;
                }
                if (Math.Abs(pointOnBoundary.Y - maxCorner.Y) < tolerance)
                {
                    var resultBoundingBox = new BoundingBox();

                    // If the existing box is bigger than the point we project, then we need to check for that when deciding the min value.
                    var coordinateMinValue = pointOnBoundary.Y < minCorner.Y
                        ? pointOnBoundary.Y
                        : minCorner.Y;

                    resultBoundingBox.MinPoint = new Point3D(minCorner.X, coordinateMinValue, minCorner.Z);
                    resultBoundingBox.MaxPoint = new Point3D(maxCorner.X, pointOnBoundary.Y, maxCorner.Z);
                    return resultBoundingBox;
                }
            }

            if (maxCorner.Z - minCorner.Z >= Tolerance.SnapTolerant)
            {
                if (Math.Abs(pointOnBoundary.Z - minCorner.Z) < tolerance)
                {
                    var resultBoundingBox = new BoundingBox();

                    // If the existing box is bigger than the point we project, then we need to check for that when deciding the max value.
                    var coordinateMaxValue = pointOnBoundary.Z > maxCorner.Z
                        ? pointOnBoundary.Z
                        : maxCorner.Z;

                    resultBoundingBox.MinPoint = new Point3D(minCorner.X, minCorner.Y, pointOnBoundary.Z);
                    resultBoundingBox.MaxPoint = new Point3D(maxCorner.X, maxCorner.Y, coordinateMaxValue);
                    return resultBoundingBox;
                }
                if (Math.Abs(pointOnBoundary.Z - maxCorner.Z) < tolerance)
                {
                    var resultBoundingBox = new BoundingBox();

                    // If the existing box is bigger than the point we project, then we need to check for that when deciding the min value.
                    var coordinateMinValue = pointOnBoundary.Z < minCorner.Z
                        ? pointOnBoundary.Z
                        : minCorner.Z;

                    resultBoundingBox.MinPoint = new Point3D(minCorner.X, minCorner.Y, coordinateMinValue);
                    resultBoundingBox.MaxPoint = new Point3D(maxCorner.X, maxCorner.Y, pointOnBoundary.Z);
                    return resultBoundingBox;
                }
            }

            return null;
        }

        /// <summary>
        /// Reads from `_originalLimitCurves`, which `ClearCurrentGeometry` empties, so results
        /// reflect the geometry built since the last clear.
        /// </summary>
        public IEnumerable<Curve> GetOriginalLimitCurves(SurfaceLimit limit)
        {
            return _originalLimitCurves.GetCurves(limit);
        }

        private partial class LimitOwnerGroup
        {
            /// <summary>
            /// One entry per limit whose surface is a `SurfaceObject`; other limits are left out.
            /// </summary>
            internal List<LimitWithLimits> Limits { get; }
            internal Surface Owner { get; }
            internal List<Curve> OwnerIntersectionCurves { get; set; }
            /// <summary>
            /// For each limit on a `SurfaceObject`, collects that surface's own limits that have a
            /// surface and records them as `LimitLimits`. The list goes through
            /// `AddLimitForEachSubSurfaceInCombinedSurfaces` before it is wrapped. So whatever that
            /// call leaves in `curKapplingFlateFlag` is what `LimitLimits` contains.
            /// </summary>
            internal LimitOwnerGroup(Surface owner, IEnumerable<SurfaceLimit> limits)
            {
                Owner = owner;
                Limits = new List<LimitWithLimits>();
                foreach (var limit in limits)
                {
                    var limitSurface = limit.Surface as SurfaceObject;
                    if (limitSurface != null)
                    {
                        var curKapplingFlateFlag = limitSurface.LimitSurfaces.Where(l =>
                                                                                    {
                                                                                        Surface limitLimitSurface;
                                                                                        return l.HasSurface(out limitLimitSurface);
                                                                                    }).ToList();
                        List<KeyValuePair<SurfaceLimit, List<SurfaceLimit>>> forwardList;
                        curKapplingFlateFlag.AddLimitForEachSubSurfaceInCombinedSurfaces(out forwardList);

                        Limits.Add(new LimitWithLimits
                        {
                            Limit = limit,
                            LimitLimits = curKapplingFlateFlag.Select(a => new LimitOfALimitSurface { Limit =a}).ToList()
                        });
                    }
                }
            }
        }
    }
}
