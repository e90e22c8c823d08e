/*
 * Computes the curves where this surface object's owner surface meets its limit surfaces, then
 * trims, names and tags those curves. IntersectOwnerWithLimits groups limits by a shared owner
 * surface, but only when owner trimming applies. For each group it intersects the owner with the
 * limits' own limits, then trims a per-limit copy of the owner curves against them; every
 * ungrouped limit goes through PrepareLimitCurve instead. IntersectLimitSurface chooses an
 * intersection strategy from the plane and piecewise-plane shape of both surfaces, flags and names
 * the resulting curves, and joins contiguous pieces. LimitSurfaces, OwnerSurface and Messages are
 * the shared state throughout.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using GALDALOR.Commons.Mathematics;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.SurfaceGeometry.Helpers;
using GALDALOR.Commons.SurfaceGeometry.Model.ErrorHandling;
using Point3D = OBBEBEX.One.Geometry.Point3D;

namespace GALDALOR.Commons.SurfaceGeometry
{
    /// <summary>
    /// Initial version of <see cref="SurfaceObject"/>.
    /// </summary>
    public partial class SurfaceObject: Surface
    {
        /// <summary>
        /// Walks LimitSurfaces backwards so RemoveAt(i) never shifts an index still to be visited.
        /// Only unbounded limits that have a surface are considered, and the last occurrence wins.
        /// For example, [A, B (SurfaceObject over A), A] becomes [A]: at i=2 A is recorded, at i=1
        /// B's owner A is already recorded, and at i=0 A is already recorded. A SurfaceObject seen
        /// before its owner survives, so [A, B] keeps both.
        /// </summary>
        private void MergeLimitsReferencingTheSameSurface()
        {
            var surfacesAlreadyHandled = new HashSet<Surface>();
            for (var i = LimitSurfaces.Count - 1; i >= 0; i--)
            {
                var limit = LimitSurfaces[i];
                if (limit.BoundingPoints != null || limit.BoundingBox != null)
                    continue;

                if (!limit.HasSurface(out var surface))
                    continue;

                if (surfacesAlreadyHandled.Contains(surface))
                {
                    LimitSurfaces.RemoveAt(i);
                    continue;
                }

                if (surface is SurfaceObject surfaceObject && surfacesAlreadyHandled.Contains(surfaceObject.OwnerSurface))
                {
                    LimitSurfaces.RemoveAt(i);
                    continue;
                }

                surfacesAlreadyHandled.Add(surface);
            }
        }

        private void SetUniqueIntersectionCurveNames()
        {
            // Grouping is by Surface reference. The first limit in each group is the naming
            // reference, and its curves are never renamed.
            var groupedLimits = LimitSurfaces.GroupBy(l => l.Surface);
            foreach (var limits in groupedLimits)
            {
                if (limits.Key == null)
                    continue;

                // A group of one limit has no clashes, so it is skipped without materialising the
                // group.
                if (!limits.Skip(1).Any())
                    continue;

                var limitsList = limits.ToList();
                var intersectionCurves = limitsList[0].IntersectionCurves;
                foreach (var intersectionCurve in intersectionCurves)
                {
                    for (var i = 1; i < limitsList.Count; i++)
                    {
                        var limitIntersectionCurves = limitsList[i].IntersectionCurves;
                        for (var j = 0; j < limitIntersectionCurves.Count; j++)
                        {
                            var limitIntersectionCurve = limitIntersectionCurves[j];
                            // Each curve of a later limit is compared against the reference
                            // curve's name. The index suffixes keep the new names distinct: a
                            // second limit (i=1) with curves ["c","c"] matching reference "c" gets
                            // "c_1" and "c_1_1".
                            if (limitIntersectionCurve.Name == intersectionCurve.Name)
                            {
                                if (j == 0)
                                    limitIntersectionCurve.Name = intersectionCurve.Name + "_" + i;
                                else
                                    limitIntersectionCurve.Name = intersectionCurve.Name + "_" + i + "_" + j;
                            }
                        }
                    }
                }
            }
        }

        private void IntersectOwnerWithLimits()
        {
            // A working copy holds the limits not covered by any owner group; only these go
            // through PrepareLimitCurve at the end.
            var allSurfaceLimits = LimitSurfaces.ToList();
            var ownerGroups = GetLimitsGroupedByCommonOwner();
            allSurfaceLimits.RemoveAll(l =>
                ownerGroups.SelectMany(g => g.Limits).Select(gl => gl.Limit).Contains(l));
            if (ownerGroups.Count > 0)
            {
                // First pass, per group: the owner is intersected with the distinct non-null
                // surfaces of the group's limit-limits, each limit-limit gets its own curves, and
                // the owner curves are then intersected with those curves. The nested
                // Parallel.ForEach blocks until every group is done, so the second pass sees
                // complete OwnerIntersectionCurves.
                Parallel.ForEach(ownerGroups, new SurfaceGeometryParallelOptions(), group =>
                {
                    var limitLimitSurfaces = group.GetLimitLimits()
                        .Select(ll => ll.Limit?.Surface)
                        .Where(s => s != null)
                        .Distinct()
                        .ToList();
                    group.OwnerIntersectionCurves = IntersectLimitSurface(group.Owner, group.Owner.Name, limitLimitSurfaces);
                    Parallel.ForEach(group.GetLimitLimits(), new SurfaceGeometryParallelOptions(), l =>
                    {
                        // IntersectLimit may return copies from an equal limit of the owner
                        // surface object instead of computing new curves.
                        l.IntersectionCurves = IntersectLimit(l.Limit);
                    });

                    foreach (var limitWithLimits in group.Limits)
                    {
                        group.AddCurveLimitLimits(limitWithLimits.Limit);
                    }

                    foreach (var intersectionCurve in group.OwnerIntersectionCurves)
                    {
                        IntersectLimitIntersectionCurveWithLimitLimits(intersectionCurve, group.Limits);
                    }
                });

                // Second pass: every limit in a group gets its own trimmed copies of all of the
                // group's owner curves.
                Parallel.ForEach(ownerGroups, new SurfaceGeometryParallelOptions(), group =>
                {
                    Parallel.ForEach(group.Limits, new SurfaceGeometryParallelOptions(), limit =>
                    {
                        foreach (var intersectionCurve in group.OwnerIntersectionCurves)
                        {
                            // Trimming works on a copy so the shared owner curve stays intact for
                            // the other limits of the same group.
                            var intersectionCurveCopy = intersectionCurve.CreateCopy();

                            var trimmedCurves =
                                TrimLimitIntersectionCurveAgainstLimitLimits(intersectionCurveCopy, limit);

                            foreach (var trimmedCurve in trimmedCurves)
                            {
                                trimmedCurve.LimitNames.Clear();
                                trimmedCurve.LimitNames.Add(limit.Limit.Name);
                            }

                            limit.Limit.IntersectionCurves.AddRange(trimmedCurves);
                        }
                    });
                });
            }

            // Limits with no owner group, including duplicates that GetLimitsGroupedByCommonOwner
            // skipped, are intersected or prepared one by one.
            Parallel.ForEach(allSurfaceLimits, new SurfaceGeometryParallelOptions(), PrepareLimitCurve);
        }

        /// <summary>
        /// Returns an empty list when owner trimming does not apply, which makes
        /// IntersectOwnerWithLimits skip both group passes.
        /// </summary>
        private List<LimitOwnerGroup> GetLimitsGroupedByCommonOwner()
        {
            var limitOwnerPairs = new Dictionary<Surface,List<SurfaceLimit>>();
            var ownerGroups = new List<LimitOwnerGroup>();
            
            if (!ShouldTrimLimitOwnerIntersectionCurve())
                return ownerGroups;

            foreach (var limit in LimitSurfaces)
            {
                if (limit.Surface == null)
                    continue;
                if (!ShouldIntersectLimitOwner(limit,out var owner))
                    continue;

                // Within an owner, only the first limit per surface is kept. For example, L1(S1),
                // L2(S1) and L3(S2), all with owner O, give group O = [L1, L3]. L2 is in no group
                // and is handled by PrepareLimitCurve.
                if (limitOwnerPairs.TryGetValue(owner, out var item))
                {
                    if (item.All(l => l != limit && (l.Surface == null || l.Surface != limit.Surface)))
                        item.Add(limit);
                }
                else
                {
                    limitOwnerPairs.Add(owner, new List<SurfaceLimit>{limit});
                }
            }

            return limitOwnerPairs.Select(a => new LimitOwnerGroup(a.Key, a.Value)).ToList(); 
        }

        /// <summary>
        /// Prepares or recomputes one limit's curves; any exception is turned into a warning in
        /// Messages instead of propagating.
        /// </summary>
        private void PrepareLimitCurve(SurfaceLimit limit)
        {
            if (limit == null)
                return;
            
            try
            {
                // A limit without a surface has no geometry to intersect, so only its first
                // existing curve is flagged and tagged with the limit name.
                if (limit.Surface == null)
                {
                    if (limit.IntersectionCurves.Count > 0)
                    {
                        var curve = limit.IntersectionCurves[0];
                        curve.IsAutoGenerated = true;
                        curve.IncludeInGraphics = true;
                        curve.DoInsertVertexAtEachSegmentChange = false;
                        curve.LimitNames.Add(limit.Name);

                        // On a planar owner, the curve points are projected onto the plane and the
                        // segments are rebuilt from them. On any other owner, existing segments
                        // are kept and segments are built only when there are none.
                        if (OwnerSurface.IsPlane(out var p))
                        {
                            foreach (var cp in curve.CurvePoints)
                            {
                                Point3D projectedPoint = p.ProjectPoint(cp.Point3D);
                                cp.Point3D = projectedPoint;
                            }
                            curve.CreateCurveSegments();
                        }
                        else
                        {
                            if (curve.Segments.Count <= 0)
                                curve.CreateCurveSegments();
                        }
                    }

                    return;
                }

                // The new curves are computed before Clear, so if IntersectLimit throws, the limit
                // keeps its previous curves.
                var curves = IntersectLimit(limit);
                limit.IntersectionCurves.Clear();
                limit.IntersectionCurves.AddRange(curves);
            }
            catch (Exception)
            {
                Messages.Add(GeometryError.CreateWarning("Surface warning",
                    "Failed to intersect limit. Geometry not created.", DisplayName));
            }
        }
        
        /// <summary>
        /// In every branch this returns the negation of ShouldIntersectOwnerIfPossible. The force
        /// flag gives false, Never gives true, Always gives false, and the closed-loop rule returns
        /// IsClosedLimitLoopNeeded. An unknown enum value throws.
        /// </summary>
        private bool ShouldTrimLimitOwnerIntersectionCurve()
        {
            if(_forceIntersectLimitOwners)
                return false;

            switch (IntersectLimitOwnerRule)
            {
                case IntersectLimitOwnerRules.Never:
                    return true;
                case IntersectLimitOwnerRules.WhenClosedLimitLoopIsNotRequired:
                    return IsClosedLimitLoopNeeded();
                case IntersectLimitOwnerRules.Always:
                    return false;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// In every branch this is the mirror of ShouldTrimLimitOwnerIntersectionCurve: it allows
        /// intersecting the owner exactly when owner trimming is off.
        /// </summary>
        private bool ShouldIntersectOwnerIfPossible()
        {
            if (_forceIntersectLimitOwners)
                return true;

            switch (IntersectLimitOwnerRule)
            {
                case IntersectLimitOwnerRules.Never:
                    return false;
                case IntersectLimitOwnerRules.WhenClosedLimitLoopIsNotRequired:
                    return !IsClosedLimitLoopNeeded();
                case IntersectLimitOwnerRules.Always:
                    return true;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        private void IntersectLimitIntersectionCurveWithLimitLimits(Curve intersectionCurve, List<LimitWithLimits> limitLimits)
        {
            // Covers every curve of every limit-limit of every limit in the group. The regular
            // curve intersection runs only when the entry-and-plane method returns false.
            foreach (var c in limitLimits.SelectMany(l => l.LimitLimits).SelectMany(ll=>ll.IntersectionCurves))
            {
                if(IntersectTwoCurves_UsingIntersectionEntriesAndPlanes(c, intersectionCurve))
                    continue;
                IntersectTwoCurves_UsingRegularCurveIntersection(c, intersectionCurve);
            }
        }

        /// <summary>
        /// Returns one of three results: the original curve alone (not removed and split into at
        /// most one piece), nothing (removed), or the split pieces filtered by bounding box. When
        /// surfaceObject is null, the limit's own SurfaceObject is used.
        /// </summary>
        private List<Curve> TrimLimitIntersectionCurveAgainstLimitLimits(Curve limitOwnerIntersectionCurve, LimitWithLimits limitWithLimits, SurfaceObject surfaceObject = null)
        {
            var curves = new List<Curve>{limitOwnerIntersectionCurve};

            if (surfaceObject == null)
            {
                surfaceObject = limitWithLimits.SurfaceObject;
            }
                
            // The lookup maps a limit to the curves of the first matching limit-limit, or to null
            // when none matches.
            TrimCurveCrossingLimits(limitOwnerIntersectionCurve, surfaceObject,
                limitWithLimits.LimitLimits.Select(l => l.Limit), l=> limitWithLimits.LimitLimits.FirstOrDefault(ll=>ll.Limit == l)?.IntersectionCurves, out var shouldBeRemoved, out var splittedCurves);
                
            if (shouldBeRemoved)
            {
                curves.Remove(limitOwnerIntersectionCurve);
            }
            else if (splittedCurves.Count > 1)
            {
                // Keeps only the pieces whose bounding box is not completely outside a limit. For
                // example, three pieces with one lying wholly outside give two curves; if all lie
                // outside, the result is empty.
                var curvesStuckInABoundingBoxInTheCorner = splittedCurves.Where(s => !IsBoundingBoxCompletelyOutsideALimit(s.BoundingBox)).ToList();
                curves.AddRange(curvesStuckInABoundingBoxInTheCorner);
                curves.Remove(limitOwnerIntersectionCurve);
            }

            return curves;
        }

        /// <summary>
        /// Trim face edges at the limits segments.
        /// </summary>
        /// <returns>True if success</returns>
        internal bool AddAndTrimLimitCurves(bool requireClosedLimitLoop = false)
        {
            RemoveLimitIntersectionCurvesOutsideLimitBoundingBox();
            
            ResolveOverlappingLimitCurves();

            AddLimitCurves();

            var success = TrimLimitCurves(requireClosedLimitLoop);

            // A failed trim is reported only when a closed loop was required; otherwise the result
            // is true either way.
            if (requireClosedLimitLoop && !success)
                return false;

            return true;
        }

        /// <summary>
        /// Marks faceboundarysegments of owner based on limit curves and sets vertexkeep flags
        /// </summary>
        internal void AddAndTrimOwnerSurfaceCurves()
        {
            // Owner curves are evaluated and trimmed only when ShouldAddOwnerCurves allows it.
            // SetVerticesToKeep runs in both paths, and after the trim when trimming happens.
            if (ShouldAddOwnerCurves())
            {
                EvaluateLimitCurvesSplittingTheOwner(out var limitIntersectCurves);
                
                TrimSurfaceCurves(limitIntersectCurves);

                SetVerticesToKeep();

                return;
            }

            SetVerticesToKeep();
        }

        private bool ShouldAddOwnerCurves()
        {
            // For example, a restricted single-face owner that already has a closed limit loop
            // gives false.
            return OwnerRestricted && (OwnerSurface.Faces.Count > 1 || !_hasClosedLimitLoop);
        }

        /// <summary>
        /// The intersection target is the limit's owner when ShouldIntersectLimitOwner says so,
        /// otherwise the limit's own surface. Curves are copied from an equal limit of the owner
        /// surface object when one exists.
        /// </summary>
        private List<Curve> IntersectLimit(SurfaceLimit limit)
        {
            var intersectionSurface = limit.Surface;
            if (ShouldIntersectLimitOwner(limit,out var owner))
                intersectionSurface = owner;

            if (OwnerSurface is SurfaceObject thisSurfaceObject)
            {
                // The lookup uses the owner surface object's LimitSurfaces, not this object's.
                if (thisSurfaceObject.CreateIntersectionCurvesFromEqualLimitIfFound(limit, out var ownerIntersectionCurves))
                    return ownerIntersectionCurves;
            }
            
            var vertexMarkerSurfaces = GetOtherLimitSurfacesAsVertexMarkers(limit);
            return IntersectLimitSurface(intersectionSurface, limit.Name, vertexMarkerSurfaces);
        }

        /// <summary>
        /// Returns all limit surfaces except the limit that is currently being intersected (as VertexMarker surfaces so that their vertices will be in the curve).
        /// The reason for this is so that the limit curves are better aligned and potentially look better as a result.
        /// </summary>
        private List<Surface> GetOtherLimitSurfacesAsVertexMarkers(SurfaceLimit excludedLimit)
        {
            // If excludedLimit is null, excludedSurface is null and every non-null limit surface
            // is returned. Any other limit on the excluded surface is skipped too, and each
            // surface appears once.
            Surface excludedSurface = excludedLimit?.Surface;
            var vertexMarkerSurfaces = new List<Surface>();
            foreach (var otherLimit in LimitSurfaces)
            {
                if (otherLimit == null || otherLimit == excludedLimit)
                    continue;

                var otherSurface = otherLimit.Surface;
                if (otherSurface == null || otherSurface == excludedSurface)
                    continue;

                if (vertexMarkerSurfaces.Contains(otherSurface))
                    continue;

                vertexMarkerSurfaces.Add(otherSurface);
            }
            return vertexMarkerSurfaces;
        }

        private bool CreateIntersectionCurvesFromEqualLimitIfFound(SurfaceLimit limit,out List<Curve> ownerIntersectionCurves)
        {
            ownerIntersectionCurves = new List<Curve>();
            // Equality uses SurfaceLimit.Equals. An equal limit with no curves still returns true,
            // with an empty list, so no intersection is computed.
            var existingLimit = LimitSurfaces.FirstOrDefault(l => l.Equals(limit));
            if (existingLimit != null)
            {
                foreach (var intersectionCurve in existingLimit.IntersectionCurves)
                {
                    var newIntersectionCurve = intersectionCurve.CreateCopy();
                    // Copies keep their existing limit names and gain the requesting limit's name.
                    newIntersectionCurve.LimitNames.Add(limit.Name);
                    ownerIntersectionCurves.Add(newIntersectionCurve);
                }

                return true;
            }

            return false;
        }

        private bool ShouldIntersectLimitOwner(SurfaceLimit limit, out Surface owner)
        {
            // Without an owner, false is returned with whatever owner TryGetLimitOwner produced.
            if (!TryGetLimitOwner(limit, out owner))
                return false;

            if (ShouldIntersectOwnerIfPossible())
                return true;

            // A copy is needed because an out parameter cannot be used inside a lambda.
            var ownerLocal = owner;
            // When the rule forbids owner intersection, the owner is still used if it is not
            // piecewise planar and more than one limit is a SurfaceObject over it. For example,
            // two SurfaceObject limits over the same curved owner give true, so they form one
            // owner group.
            if (owner.IsPiecewisePlane() ||
                LimitSurfaces.Count(l => l.Surface is SurfaceObject s && s.OwnerSurface == ownerLocal) == 1)
            {
                owner = null;
                return false;
            }

            return true;
        }

        private List<Curve> IntersectLimitSurface(Surface surface, string limitName,
            List<Surface> vertexMarkerSurfaces = null)
        {
            var name = "intersection_" + OwnerSurface.Name + "_" + surface.Name;
            
            // The overlap test applies only when both surfaces have faces. Bounding boxes that
            // neither overlap nor touch within Tolerance.Snap give an empty result without
            // intersecting.
            if (surface.Faces.Count > 0 && OwnerSurface.Faces.Count > 0 && 
                !OwnerSurface.BoundingBox.IsOverlappingOrTouching(surface.BoundingBox, Tolerance.Snap))
                return new List<Curve>();

            ListListFaceIntersectEntry listCurve;
            
            // When the target is a plane with no geometry, the owner is cut by that plane, and
            // overlaps are split.
            if (IsIntersectionPlaneWithNoGeometry(surface, out var p))
            {
                var options = new Model.Intersection3D.SurfaceIntersectionOptions()
                {
                    NumberOfInternalFacePoints = IntersectHelper.DefaultNumberOfInternalIntersectionPoints,
                    SplitOnOverlap = true                    
                };                        
                listCurve = OwnerSurface.IntersectPlane((name), p, options);
            }
            else if (IsClosedLimitLoopNeeded() && OwnerSurface.IsPlane(out var ownerPlaneObject))
            {
                // A limit plane that is the same plane as the planar owner contributes its own
                // boundary curves and edges, copied, instead of an intersection.
                if (surface.IsPlane(out var planeObject) && ownerPlaneObject.IsSamePlaneAs(planeObject))
                {
                    surface.GetBoundary(out var curves, out var edges);
                    
                    listCurve = new ListListFaceIntersectEntry(null);
                    curves.AddRange(edges.Select(e=>e.CreateCurveFromEdge()));
                    listCurve.AddRange(curves.Select(curve=>new ListFaceIntersectEntry(curve.CreateCopy())));
                }
                else
                {
                    // The owner plane's BoundaryCurve is cleared before the limit surface is
                    // intersected with it.
                    ownerPlaneObject.BoundaryCurve = null;
                    var options = new Model.Intersection3D.SurfaceIntersectionOptions()
                    {
                        NumberOfInternalFacePoints = IntersectHelper.DefaultNumberOfInternalIntersectionPoints                  
                    };
                    listCurve = surface.IntersectPlane((name), ownerPlaneObject, options);
                }
            }
            else if (OwnerSurface.IsGeneralSurfacePiecewisePlane())
            {
                listCurve = OwnerSurface.IntersectFacetSurfaceSurface(name, surface, EnumSortCriterion.Undefined, true, IntersectHelper.DefaultNumberOfInternalIntersectionPoints, true);
            }
            else if (surface.IsGeneralSurfacePiecewisePlane())
            {
                listCurve = surface.IntersectFacetSurfaceSurface(name, OwnerSurface, EnumSortCriterion.Undefined, true, IntersectHelper.DefaultNumberOfInternalIntersectionPoints, true);
            }
            else if (OwnerSurface.IsPiecewisePlaneSpecialSurface())
            {
                listCurve = OwnerSurface.IntersectFacetSurfaceSurface(name, surface, EnumSortCriterion.Undefined, true, IntersectHelper.DefaultNumberOfInternalIntersectionPoints, true);
            }                
            else 
            {              
                
                var surfaceOwnerSurface = surface;
                if (surface is SurfaceObject surfaceObject)
                    surfaceOwnerSurface = surfaceObject.OwnerSurface;
                
                // Symmetric owners are cut by a Y=0 axis plane instead. The result is returned
                // straight from the recursive call, which does its own flagging and joining.
                if (OwnerSurface.IsSymmetricWithOtherSurfaceAroundCentreLine(surfaceOwnerSurface))
                {
                    var intersectionPlane = GeometryPart.CreatePlane("p1");
                    intersectionPlane.PlaneType = EnumPlaneType.IntersectAxis;
                    intersectionPlane.Axis = EnumIntersectPlane.Y;
                    intersectionPlane.Value = 0.0;
                    intersectionPlane.Prepare();

                    return IntersectLimitSurface(intersectionPlane, limitName, vertexMarkerSurfaces);
                }
                

                LogCurvedSurfacesIntersectionError();

                var intersectionPlanesFromFaces1 = OwnerSurface.CreateIntersectionPlanesFromFaces(null);
                var intersectionPlanesFromFaces2 = surface.CreateIntersectionPlanesFromFaces(null);
                // Each ratio is the fraction of a surface's faces that yield a non-null
                // intersection plane, and the higher ratio drives the intersection. For example, 8
                // of 10 (0.8) against 3 of 4 (0.75) picks OwnerSurface; a tie picks the limit
                // surface.
                var count1 = (double) intersectionPlanesFromFaces1.Count(p => p != null) / intersectionPlanesFromFaces1.Length;
                var count2 = (double) intersectionPlanesFromFaces2.Count(p => p != null) / intersectionPlanesFromFaces2.Length;

                if (count1 > count2)
                    listCurve = OwnerSurface.IntersectFacetSurfaceSurface(name, surface, EnumSortCriterion.Undefined, true, IntersectHelper.DefaultNumberOfInternalIntersectionPoints, true);
                else
                    listCurve = surface.IntersectFacetSurfaceSurface(name, OwnerSurface, EnumSortCriterion.Undefined, true, IntersectHelper.DefaultNumberOfInternalIntersectionPoints, true);

                var overlappingCurves = surface.FindOverlappingCurves(OwnerSurface);
                if (overlappingCurves?.Count > 0)
                {
                    if (listCurve == null)
                        listCurve = new ListListFaceIntersectEntry(null);
                    foreach (var curve in overlappingCurves)
                    {
                        // Each overlapping curve gets one empty entry so that the Count check
                        // below flags it like an intersected curve.
                        var f1 = new ListFaceIntersectEntry(curve) { new FaceIntersectEntry() };
                        curve.IntersectionEntries = null;
                        listCurve.Add(f1);
                    }
                }

            }

            // Entries with no face entries get no flags, names or segments, but they are still
            // passed on to the join.
            foreach (var line in listCurve)
            {
                if (line.Count > 0)
                {
                    var curve = line.Curve;
                    curve.IsAutoGenerated = true;
                    curve.IncludeInGraphics = true;
                    curve.DoInsertVertexAtEachSegmentChange = true;
                    curve.IntersectionReferences.Clear();
                    curve.LimitNames.Clear();
                    curve.LimitNames.Add(limitName);
                    curve.CreateCurveSegments();
                }
            }

            return JoinContiguousLimitCurves(listCurve.Select(e => e.Curve).ToList(), vertexMarkerSurfaces);
        }

        /// <summary>
        /// A null list or a list of fewer than two curves is returned as is. Otherwise a copied
        /// list is worked on, so the caller's list is not changed.
        /// </summary>
        private static List<Curve> JoinContiguousLimitCurves(List<Curve> curves,
            List<Surface> vertexMarkerSurfaces = null)
        {
            if (curves == null || curves.Count < 2)
                return curves;
        
            var workingCurves = new List<Curve>(curves);
            var joined = true;
        
            // Every successful join removes one curve and restarts the scan from the start, so the
            // loop ends after at most n-1 joins. Curves with fewer than two points are never
            // joined but stay in the result.
            while (joined)
            {
                joined = false;
        
                for (var i = 0; i < workingCurves.Count && !joined; i++)
                {
                    // Only consider actual curves (at least 2 points)
                    if (workingCurves[i].CurvePoints.Count < 2)
                        continue;
                    
                    for (var j = i + 1; j < workingCurves.Count; j++)
                    {
                         if (workingCurves[j].CurvePoints.Count < 2)
                            continue;
                         
                        if (TryJoinCurves(workingCurves[i], workingCurves[j], workingCurves, vertexMarkerSurfaces))
                        {
                            // workingCurves[j] has been joined into workingCurves[i]; remove it and restart
                            workingCurves.RemoveAt(j);
                            joined = true;
                            break;
                        }
                    }
                }
            }
        
            return workingCurves;
        }
    }
}
