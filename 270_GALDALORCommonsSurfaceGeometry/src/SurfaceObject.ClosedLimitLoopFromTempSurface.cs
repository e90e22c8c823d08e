namespace GALDALOR.Commons.SurfaceGeometry
{
    using GALDALOR.Commons.Plugin.Interfaces;
    using GALDALOR.Commons.Plugin.Model;
    using GALDALOR.Commons.SurfaceGeometry.Helpers;
    using GALDALOR.Commons.SurfaceGeometry.Model.ErrorHandling;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public partial class SurfaceObject : Surface
    {
        /// <summary>
        /// Clears the tolerant points of intersection references that lie close to intersection references on other limit curves,
        /// together with those of the intersection references close to these.
        /// </summary>
        private void CleanupIntRefTolerantPoints()
        {
            // Clears tolerant points in two passes. First it collects intersection references that
            // have tolerant points and a close counterpart on another curve. Then it widens that
            // set to every reference near a collected one, and only then clears everything.
            List<Tuple<Curve, SurfaceLimit>> limitCurves = GetLimitCurves();

            // We need to clean up similar intRef-points that have different positions, this due to no transform functionality at present
            var insignificantlyCloseIntRefsToClearAfter = new HashSet<CurvePoint>();
            // Null entries in the limit curve list are skipped here and in the second pass below.
            for (int i = 0; i < limitCurves.Count; i++)
            {
                Tuple<Curve, SurfaceLimit> curveSurface_i = limitCurves[i];
                if (curveSurface_i != null)
                {
                    foreach (CurvePoint intersectionReference_k in curveSurface_i.Item1.IntersectionReferences)
                    {
                        if (intersectionReference_k.TolerantPoints.Count > 0)
                        {
                            // For each other curve, only the first intersection reference within
                            // snap distance of this one is taken. Curves with no such reference
                            // are filtered out by the null check.
                            var otherCurvesWithCloseIntRef = limitCurves.Where(c => c.Item1 != curveSurface_i.Item1)
                                .Select(d => new Tuple<Curve, CurvePoint>(d.Item1, d.Item1.IntersectionReferences.FirstOrDefault(a => a.DistanceToSquared(intersectionReference_k) < Tolerance.SnapSquared)))
                                .Where(a => a.Item2 != null)
                                .ToList();

                            if (otherCurvesWithCloseIntRef.Count > 0)
                            {
                                foreach (var curveMatch in otherCurvesWithCloseIntRef)
                                {
                                    // check the other side
                                    CurvePoint checkCloseness = curveSurface_i.Item1.IntersectionReferences.FirstOrDefault(ir =>
                                        curveMatch.Item2.TolerantPoints.Any(p => ir.DistanceToSquared(p) < Tolerance.SnapSquared));
                                    // A reference without tolerant points of its own is not
                                    // collected, since clearing it would change nothing.
                                    if (checkCloseness != null && checkCloseness.TolerantPoints.Count > 0)
                                    {
                                        insignificantlyCloseIntRefsToClearAfter.Add(intersectionReference_k);
                                        insignificantlyCloseIntRefsToClearAfter.Add(checkCloseness);
                                    }

                                    // check the other side
                                    CurvePoint checkCloseness2 = curveMatch.Item1.IntersectionReferences.FirstOrDefault(ir =>
                                        intersectionReference_k.TolerantPoints.Any(p => ir.DistanceToSquared(p) < Tolerance.SnapSquared));
                                    if (checkCloseness2 != null && checkCloseness2.TolerantPoints.Count > 0)
                                    {
                                        insignificantlyCloseIntRefsToClearAfter.Add(intersectionReference_k);
                                        insignificantlyCloseIntRefsToClearAfter.Add(checkCloseness2);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Clearing is deferred until all curves have been scanned. Clearing during the scan
            // would empty TolerantPoints for references not yet compared, and their own matches
            // would then be missed.
            if (insignificantlyCloseIntRefsToClearAfter.Count > 0)
            {
                // Iterates over a snapshot because the loop adds to the set it started from.
                // References added in this pass are cleared by the final loop, not revisited here.
                foreach (CurvePoint tp in insignificantlyCloseIntRefsToClearAfter.ToList())
                {
                    tp.TolerantPoints.Clear();

                    for (int i = 0; i < limitCurves.Count; i++)
                    {
                        Tuple<Curve, SurfaceLimit> curveSurface_i = limitCurves[i];
                        if (curveSurface_i != null)
                        {
                            foreach (CurvePoint intersectionReference_k in curveSurface_i.Item1.IntersectionReferences)
                            {
                                // The test runs against the collected reference's position, not
                                // its tolerant points, which were already cleared on the line
                                // above.
                                if (intersectionReference_k.TolerantPoints.Count > 0)
                                {
                                    if (tp.DistanceToSquared(intersectionReference_k) < Tolerance.SnapSquared)
                                    {
                                        insignificantlyCloseIntRefsToClearAfter.Add(intersectionReference_k);
                                    }
                                }
                            }
                        }
                    }
                }

                // Clearing again is harmless for references already handled. This loop is what
                // clears the neighbours found in the widening pass.
                foreach (CurvePoint tp in insignificantlyCloseIntRefsToClearAfter)
                {
                    tp.TolerantPoints.Clear();
                }
            }
        }

        /// <summary>
        /// Intersects the limit curves using each limit curve's implicit curve. If the limit curve lies in an arbitrary plane but do not have an implicit plane, then the
        /// plane it lies on could be retrieved from the curve's intersection entries (after having restored any missing curve intersections).
        /// </summary>
        /// <param name="curvePairsToIntersect"></param>
        private void IntersectLimitCurves_UsingRegularCurveIntersection(List<Tuple<Curve, Curve>> curvePairsToIntersect)
        {
            // Pairs with a null member are skipped. Each remaining pair is intersected
            // independently, so the order of the pairs does not matter.
            foreach (var curvePairItem in curvePairsToIntersect)
            {
                if (curvePairItem.Item1 != null && curvePairItem.Item2 != null)
                {
                    IntersectTwoCurves_UsingRegularCurveIntersection(curvePairItem.Item1, curvePairItem.Item2);
                }
            }
        }

        /// <summary>
        /// Trying to retrieve intersections when the curves does not have implicit planes, but planes can be derived from their intersection entries.
        /// </summary>
        /// <param name="curve1"></param>
        /// <param name="curve2"></param>
        private void IntersectTwoCurves_UsingRegularCurveIntersection(Curve curve1, Curve curve2)
        {
            List<CurvePoint> intersectionPoints;
            List<CurvePoint> intersectionPoints_onClosedCurves;
            // The list of all curve reference curves is passed along with the pair.
            SurfaceHelper.PostProcessImplicitCurveIntersectionsAddPoints(curve1, curve2, CurveReferences.Select(cr => cr.Curve).ToList(), out intersectionPoints, out intersectionPoints_onClosedCurves);

            // With no intersection points of either kind there is nothing to register, and no
            // references are added to either curve.
            if (intersectionPoints.Count + intersectionPoints_onClosedCurves.Count == 0)
            {
                return;
            }

            // Add intref for all non-closed curves also.
            AddReferenceToCommonIntersectionPoints(intersectionPoints, curve1, curve2);

            // This appends to a local list that is not used afterwards, so it affects neither
            // curve.
            intersectionPoints.AddRange(intersectionPoints_onClosedCurves);
        }

        /// <summary>
        /// Adds the intref on both side, this is needed for planar surfaces with hole on it (Rhino)
        /// </summary>
        /// <param name="intersectionPoints"></param>
        /// <param name="curve1"></param>
        /// <param name="curve2"></param>
        private static void AddReferenceToCommonIntersectionPoints(IEnumerable<CurvePoint> intersectionPoints, Curve curve1, Curve curve2)
        {
            // Add intref for all non-closed curves also.
            foreach (var intPoint in intersectionPoints)
            {
                // Each point is registered on both curves, and each side refers to the opposite
                // curve. AddIfValueNotExisting keeps repeated calls for the same pair from adding
                // duplicates.
                curve1.IntersectionReferences.AddIfValueNotExisting(new CurvePoint(intPoint.Point3D) { Curve = curve2 });
                curve2.IntersectionReferences.AddIfValueNotExisting(new CurvePoint(intPoint.Point3D) { Curve = curve1 });
            }
        }

        /// <summary>
        /// A null IntersectionEntries list counts as having no entries, because the
        /// null-conditional comparison is false.
        /// </summary>
        private static bool CurveHasIntersectionEntries(Curve curve)
        {
            return curve.IntersectionEntries?.Count > 0;
        }

        /// <summary>
        /// Given the curve entering the function, try to find a plane combining the curve and the planes of the curve with intersection entries.
        /// </summary>
        /// <param name="curve"></param>
        /// <param name="curveWithIntersectionEntries"></param>
        /// <returns></returns>
        private bool CanIntersectIntersectionEntriesAndCurvePlane(Curve curve, Curve curveWithIntersectionEntries, out PlaneObject curvePlane)
        {
            // If the curve with intersection entries is straight, a plane can not be found.
            if (curveWithIntersectionEntries.IsPiecewiseStraight())
            {
                // The out value is null whenever false is returned.
                curvePlane = null;
                return false;
            }

            var planesToFindPlaneItBelongsToList = new List<PlaneObject>();

            // The owner plane is tried first, as a copy, so the candidate planes never share the
            // owner's instance.
            if (OwnerSurface is PlaneObject plane)
            {
                planesToFindPlaneItBelongsToList.Add(new PlaneObject(plane));
            }

            // IsInPlane can report up to two planes. Either may be null, so each is added only
            // when present.
            if (curveWithIntersectionEntries.IsInPlane(out PlaneObject intEntryPlane_1, out PlaneObject intEntryPlane_2))
            {
                if (intEntryPlane_1 != null)
                {
                    planesToFindPlaneItBelongsToList.Add(intEntryPlane_1);
                }

                if (intEntryPlane_2 != null)
                {
                    planesToFindPlaneItBelongsToList.Add(intEntryPlane_2);
                }
            }

            // The result is null when the curve matches none of the candidates, including the case
            // where the candidate list is empty.
            curvePlane = curve.TryGetPlaneObjectFromCurve(planesToFindPlaneItBelongsToList);

            return curvePlane != null;
        }

        /// <summary>
        /// Might not return a plane if none is found.
        /// </summary>
        /// <param name="limitCurve_i"></param>
        /// <param name="limitCurve_j"></param>
        /// <param name="intersectionPlaneCombinations"></param>
        /// <returns></returns>
        private bool CanIntersectSurfaceWithCurvePlanes(Curve limitCurve_i, Curve limitCurve_j, out List<Tuple<PlaneObject, PlaneObject>> intersectionPlaneCombinations)
        {
            // The out list is always non-null, even on a false return.
            intersectionPlaneCombinations = new List<Tuple<PlaneObject, PlaneObject>>();

            // Can only intersect if one curve is not having intersection entries, but the other has (that is the only condition).
            if ((CurveHasIntersectionEntries(limitCurve_i) && CurveHasIntersectionEntries(limitCurve_j)) || (!CurveHasIntersectionEntries(limitCurve_i) && !CurveHasIntersectionEntries(limitCurve_j)))
            {
                return false;
            }

            // Surfaces intersected by their curve planes rarely fare well. It seldom gives correct results. When the owner surface is a number of planes, the probability of getting an
            // incorrect intersection done is larger. 
            if (OwnerSurface.IsPiecewisePlane())
            {
                return false;
            }

            // Overlap check is done because we could have a curve with just two points that is the same as the curve without. E.g. wing profile sheet.
            if (!limitCurve_i.BoundingBox.IsOverlappingOrTouching(limitCurve_j.BoundingBox, 0.1))
            {
                return false;
            }

            // Plane pairs are only produced from here. The true result depends solely on at least
            // one differing plane pair being found.
            return CurvesAreNonStraightAndInDifferentPlanes(limitCurve_i, limitCurve_j, out intersectionPlaneCombinations);
        }

        private static bool CurvesAreNonStraightAndInDifferentPlanes(Curve curve1, Curve curve2, out List<Tuple<PlaneObject, PlaneObject>> intersectionPlaneCombinations)
        {
            intersectionPlaneCombinations = new List<Tuple<PlaneObject, PlaneObject>>();

            // Curves with only two points will not generate a plane, so they must be handled separately.
            bool curve1_isStraight = curve1.IsPiecewiseStraight(false);
            bool curve2_isStraight = curve2.IsPiecewiseStraight(false);

            // At least one curve must be non-straight. If both are straight, IsInPlane is never
            // queried and the result is false.
            if (!curve1_isStraight || !curve2_isStraight)
            {
                // Both curves must report being in a plane. With up to two planes each, at most
                // four cross combinations are produced, and identical planes are skipped.
                if (curve1.IsInPlane(out PlaneObject c1plane_1, out PlaneObject c1plane_2) && curve2.IsInPlane(out PlaneObject c2plane_1, out PlaneObject c2plane_2))
                {
                    if (c1plane_1 != null && c2plane_1 != null)
                    {
                        if (!c1plane_1.IsSamePlaneAs(c2plane_1))
                        {
                            intersectionPlaneCombinations.Add(new Tuple<PlaneObject, PlaneObject>(c1plane_1, c2plane_1));
                        }
                    }

                    if (c1plane_1 != null && c2plane_2 != null)
                    {
                        if (!c1plane_1.IsSamePlaneAs(c2plane_2))
                        {
                            intersectionPlaneCombinations.Add(new Tuple<PlaneObject, PlaneObject>(c1plane_1, c2plane_2));
                        }
                    }

                    if (c1plane_2 != null && c2plane_1 != null)
                    {
                        if (!c1plane_2.IsSamePlaneAs(c2plane_1))
                        {
                            intersectionPlaneCombinations.Add(new Tuple<PlaneObject, PlaneObject>(c1plane_2, c2plane_1));
                        }
                    }

                    if (c1plane_2 != null && c2plane_2 != null)
                    {
                        if (!c1plane_2.IsSamePlaneAs(c2plane_2))
                        {
                            intersectionPlaneCombinations.Add(new Tuple<PlaneObject, PlaneObject>(c1plane_2, c2plane_2));
                        }
                    }
                }
            }

            return intersectionPlaneCombinations.Count > 0;
        }

        /// <summary>
        /// We have got all limit curves but not found a closed limit loop. A temporary surface is generated from the limit curves, and the limit curves are trimmed
        /// with respect to the face of it that is found to be the correct one.
        /// </summary>
        private void TryFindClosedLimitLoopBasedOnTempSurface_AndTrimLimitCurves()
        {
            // Even when some limits have undefined restrictions, processing continues after the
            // optional trim below. That trim only runs when at least one limit with a known
            // restriction has intersection curves.
            var anyRestrictionUndefinedSurfaceLimit = LimitSurfaces.Any(l => l.HasUndefinedRestriction());

            // Finding and trimming function below relies on all curves having restrictions set (for the purpose of finding best match). If some or all limit curves have undefined restriction set,
            // this function is not reached.
            if (anyRestrictionUndefinedSurfaceLimit)
            {
                bool knownRestrictionsExists = LimitSurfaces.Any(l => l.IntersectionCurves.Count > 0 && !l.HasUndefinedRestriction());

                if (knownRestrictionsExists)
                {
                    TrimLimitCurves_WhenNotClosedLimitLoop();
                }
            }

            // The limit curves are read after the possible trim, so the temporary surface is built
            // from the trimmed set.
            var limitCurves = GetLimitCurves();
            List<Curve> curves = limitCurves.Select(a => a.Item1).ToList();

            // The temporary surface is used only to find faces. It is never added to this object.
            var tempSurface = new Surface();
            tempSurface.AddCurves(curves);
            // Do not set closed loop, because it is used to heal surface. This would result in including points that were not disregarded in the above section.
            // Only default options here.
            tempSurface.PrepareOptions = new SurfacePrepareOptions(0, 0, false, true, false, false);
            tempSurface.PrepareOptions.supressOutsideNormalWarning = true;
            tempSurface.Prepare();

            #region CURVE

            // With no faces, the first closed limit curve alone becomes the loop. Every other
            // limit is dropped. If no such curve exists, the method returns with
            // _hasClosedLimitLoop unchanged.
            if (tempSurface.Faces.Count <= 0) // If surface does not have faces, check for a closed limit curve.
            {
                Tuple<Curve, SurfaceLimit> closedCurve = GetLimitCurves().FirstOrDefault(c => c.Item1.IsClosedCurve());
                if (closedCurve != null)
                {
                    closedCurve.Item2.IntersectionCurves = new List<Curve>() { closedCurve.Item1 };
                    LimitSurfaces.Clear();
                    LimitSurfaces.Add(closedCurve.Item2);
                    _hasClosedLimitLoop = true;

                    return;
                }

                return;
            }

            #endregion

            #region SURFACE


            if (tempSurface.Faces.Count == 1)
            {
                // Overlap is given as a percentage of the expected box. Below 80 the single face
                // is rejected. Without an expected box the check is skipped and the face is
                // accepted.
                if (ExpectedBoundingBox != null && GetSingleFaceRelativeExpectedBBoxOverlap(tempSurface) < 80.0d) // Do not trim surface with respect to false face.
                {
                    return;
                }

                _hasClosedLimitLoop = true;
                TrimLimitCurvesBasedOnTempSurfaceFace(tempSurface.Faces[0]);
                return;
            }

            // This is null when there is no expected bounding box.
            Face faceWithMostOverlap = GetFaceFittingTheExpectedBoundingBox(tempSurface);

            // A face containing all curves will based on the curves should be the face overlapping the boundingbox most, hence considered first
            for (int i = curves.Count - 1; i >= 0; i--)
            {
                // This pruning only changes the local list `curves`. The face fitting below uses
                // limitCurves, not this list.
                if (!tempSurface.ContainsCurve(curves[i], out CurveReference curveReference) || !(curveReference.Edges.Count > 0))
                {
                    curves.RemoveAt(i);
                }
            }

            // Regenerated surface face containing all curves found.
            Face faceFittingTheLimitCurves = GetFaceFittingTheLimitCurves(tempSurface, limitCurves);

            // The fitting face is accepted only if it agrees with the best-overlap face, or if no
            // overlap face could be chosen.
            if (faceFittingTheLimitCurves != null && (faceWithMostOverlap == null || faceFittingTheLimitCurves == faceWithMostOverlap))
            {
                if (ExpectedBoundingBox != null && GetSingleFaceRelativeExpectedBBoxOverlap(faceFittingTheLimitCurves) < 80.0d)
                {
                    return; // Surface generated from limit curves does not fit with expected boundingbox. Do not trim limit curves with respect to this surface.
                }

                _hasClosedLimitLoop = true;
                TrimLimitCurvesBasedOnTempSurfaceFace(faceFittingTheLimitCurves);
                return;
            }

            // Current limit curves earlier found to be members of closed surfaces do not fit those surfaces. Try select another face that might be the correct.
            if (TrimLimitCurvesBasedOnTempSurfaceAndExpectedBoundingBox(faceWithMostOverlap))
            {
                return;
            }

            // Try to select a face based on the explicit limit restrictions.
            TrimLimitCurvesBasedOnTempSurfaceAndExplicitLimitRestrictions(tempSurface);
            #endregion
        }


        /// <summary>
        /// Surface faces need to enclose curves around the entire boundary, a suitable face should contain a member of each limit curve group's edge member count. When
        /// e.g. the boundaries is closed by two surface edges, then every limit curve needs to be part of two edges. The surface edges could refer to several limit curves though each needs 
        /// to be combined in at least two (e.g. two halves of a split curve) limit curve groups.
        /// </summary>
        /// <param name="tempSurface"></param>
        /// <param name="limitCurves"></param>
        /// <returns></returns>
        private Face GetFaceFittingTheLimitCurves(Surface tempSurface, IReadOnlyCollection<Tuple<Curve, SurfaceLimit>> limitCurves)
        {
            // Falls back through progressively weaker criteria. A result is returned only when a
            // criterion picks out exactly one face; otherwise the method returns null.
            if (tempSurface.Faces.Count <= 0)
            {
                return null;
            }

            // A single face is returned without any criteria being checked.
            if (tempSurface.Faces.Count == 1)
            {
                return tempSurface.Faces[0];
            }

            List<Curve> curves = limitCurves.Select(a => a.Item1).ToList();

            List<Face> facesContainingAllOriginalOwnerCurves = new List<Face>();

            // Faces where all edges are shared by two faces.
            List<Face> facesContainingCompleteRegions = new List<Face>();

            List<Face> facesContainingAllOriginalOwnerCurvesButAllAreOverlappingBy2Faces = new List<Face>();

            List<Face> facesContainingAllOriginalOwnerCurvesAndContainingAllEdgesTheOriginalCurveGroupHad = new List<Face>();
            
            // Look for faces containing all original owners curves and all overlapping curves whose other curve exists, in any order (logical or or).
            int removedOverlapCount = _removedOverlappingLimitCurvesCache.RemovedCurvesCount();

            List<Face> faces = tempSurface.Faces.ToList();

            // Drops faces whose edges all belong to the limit group of their first edge. Such a
            // face is bounded by a single limit. Iterating backwards keeps the indices valid while
            // removing.
            for (int i = faces.Count - 1; i >= 0; i--)
            {
                Face face_i = faces[i];
                // This assumes every face has at least one edge.
                var limitGroup0 = limitCurves.FirstOrDefault(lc => face_i.Edges[0].Curve == lc.Item1)
                    ?.Item2;

                if (limitGroup0 != null)
                {
                    // Edges whose curve is not a limit curve map to null, which does not equal
                    // limitGroup0. Such a face is kept.
                    bool firstCurveIsOnlyInLimitGroup0 = face_i.Edges.All(e => limitCurves.FirstOrDefault(lc => lc.Item1 == e.Curve)?.Item2 == limitGroup0);

                    if (firstCurveIsOnlyInLimitGroup0)
                    {
                        faces.RemoveAt(i);
                    }
                }
            }

            // If exactly one face survives the pruning, it is returned directly.
            if (faces.Count == 1)
            {
                return faces[0];
            }

            
            foreach (Face face in faces)
            {
                HashSet<Curve> setOfCurvesOnFace = new HashSet<Curve>(face.Edges.GetCurves());

                if (curves.All(c => setOfCurvesOnFace.Contains(c)))
                {
                    facesContainingAllOriginalOwnerCurves.Add(face);
                }

                if (face.Edges.All(e => e.NumberOfFaces == 2))
                {
                    facesContainingCompleteRegions.Add(face);
                }

                HashSet<Curve> removedCurvesInFace = new HashSet<Curve>();
                HashSet<Curve> originalOwnerCurvesInFace = new HashSet<Curve>();

                foreach (Edge edge_i in face.Edges)
                {
                    if (_originalLimitCurves.Contains(edge_i.Curve))
                    {
                        originalOwnerCurvesInFace.Add(edge_i.Curve);
                    }

                    // Check for split curves
                    if (_removedOverlappingLimitCurvesCache.TryGetValue(edge_i.Curve, out List<RemovedOverlappingLimitCurve> removedCurves))
                    {
                        foreach (RemovedOverlappingLimitCurve removedCurve_j in removedCurves)
                        {
                            // A removed overlapping curve counts as present in this face only
                            // where its interval on the kept curve overlaps this edge's interval.
                            if (removedCurve_j.IntervalOnKeptCurve.IsOverlapping(edge_i.GetCurveInterval()))
                            {
                                removedCurvesInFace.Add(removedCurve_j.RemovedCurve);

                                if (_originalLimitCurves.Contains(removedCurve_j.RemovedCurve))
                                {
                                    originalOwnerCurvesInFace.Add(removedCurve_j.RemovedCurve);
                                }
                            }
                        }
                    }
                }

                // These two lists are populated only when overlapping curves were removed earlier.
                // Otherwise they stay empty.
                if (removedOverlapCount > 0)
                {
                    // The face must cover every removed overlap, which is an exact count match.
                    // The deeper check also needs every original limit curve. For example, with 2
                    // removed overlaps and 3 original curves, both counts must match exactly.
                    if (removedCurvesInFace.Count == removedOverlapCount)
                    {
                        facesContainingAllOriginalOwnerCurvesButAllAreOverlappingBy2Faces.Add(face);

                        if (_originalLimitCurves.Count == originalOwnerCurvesInFace.Count)
                        {
                            facesContainingAllOriginalOwnerCurvesAndContainingAllEdgesTheOriginalCurveGroupHad.Add(face);
                        }
                    }
                }
            }

            // Need all limit curves from the input file to findthe correct surface.
            if (facesContainingAllOriginalOwnerCurves.Count == 1)
                return facesContainingAllOriginalOwnerCurves[0];

            // Need all limit curves from the input file to findthe correct surface.
            if (facesContainingAllOriginalOwnerCurves.Count > 1 && facesContainingAllOriginalOwnerCurvesButAllAreOverlappingBy2Faces.Count == 1)
                return facesContainingAllOriginalOwnerCurvesButAllAreOverlappingBy2Faces[0];

            // The checks below run even when several faces contain all original curves. The first
            // criterion with a unique result wins.
            if (facesContainingCompleteRegions.Count == 1)
                return facesContainingCompleteRegions[0];

            if (facesContainingAllOriginalOwnerCurvesAndContainingAllEdgesTheOriginalCurveGroupHad.Count == 1)
                return facesContainingAllOriginalOwnerCurvesAndContainingAllEdgesTheOriginalCurveGroupHad[0];

            if (facesContainingAllOriginalOwnerCurvesButAllAreOverlappingBy2Faces.Count == 1)
                return facesContainingAllOriginalOwnerCurvesButAllAreOverlappingBy2Faces[0];
            
            return null;
        }

        /// <summary>
        /// Returns distinct limits in the order their curves are given. Curves that are not limit
        /// curves are ignored.
        /// </summary>
        private IEnumerable<SurfaceLimit> GetLimitsFromCurves(IEnumerable<Curve> limitCurves)
        {
            List<Tuple<Curve, SurfaceLimit>> limitCurves1 = GetLimitCurves();
            var limits = new List<SurfaceLimit>();

            foreach (Curve limitCurve in limitCurves)
            {
                Tuple<Curve, SurfaceLimit> a = limitCurves1.FirstOrDefault(a => a.Item1 == limitCurve);
                if (a != null && !limits.Contains(a.Item2))
                {
                    limits.Add(a.Item2);
                }
            }

            return limits;
        }

        /// <summary>
        /// Generated surface did not contain all curves or did not contain all original-/split, empty curves.
        /// Trim limit curves based on surface containing the maximum overlap with expected bounding box
        /// and fitting with dimension. 
        /// </summary>
        /// <param name="faceOverlappingTheMost"></param>
        /// <returns></returns>
        private bool TrimLimitCurvesBasedOnTempSurfaceAndExpectedBoundingBox(Face faceOverlappingTheMost)
        {
            // No face to test, return
            if (faceOverlappingTheMost == null)
            {
                return false;
            }

            // The same 80 percent threshold is used as elsewhere. The check is skipped when no
            // expected box exists.
            if (ExpectedBoundingBox != null && GetSingleFaceRelativeExpectedBBoxOverlap(faceOverlappingTheMost) < 80.0d)
            {
                return false; // Surface generated from limit curves does not fit with expected boundingbox. Do not trim limit curves with respect to this surface.
            }

            _hasClosedLimitLoop = true;
            TrimLimitCurvesBasedOnTempSurfaceFace(faceOverlappingTheMost);
            return true;
        }

        /// <summary>
        /// In most cases, this should be redundant. Only the most controlled surface are based on these limits, where other method such as normal hint direction or 
        /// bounding box is seldom relevant - since we have a guarantee the surface makes up its expected bounding box.
        /// Before considering using this method, consider turning on boundaryregion hints.
        /// </summary>
        /// <param name="tempSurface"></param>
        private void TrimLimitCurvesBasedOnTempSurfaceAndExplicitLimitRestrictions(Surface tempSurface)
        {
            // Select the only face based on limit restriction
            Face face = SurfaceHelper.GetFaceWithinLimits(LimitSurfaces.Where(l => !l.HasUndefinedRestriction()), tempSurface.Faces);

            if (face != null)
            {
                if (ExpectedBoundingBox != null && GetSingleFaceRelativeExpectedBBoxOverlap(face) < 80.0d)
                {
                    return; // Surface generated from limit curves does not fit with expected boundingbox. Do not trim limit curves with respect to this surface.
                }

                _hasClosedLimitLoop = true;
                TrimLimitCurvesBasedOnTempSurfaceFace(face);
            }
        }

        private Face GetFaceFittingTheExpectedBoundingBox(Surface tempSurface)
        {
            if (ExpectedBoundingBox == null)
            {
                return null;
            }

            // With no faces, the result depends on what GetObjectWithMaxValue returns for an empty
            // set.
            return tempSurface.Faces.GetObjectWithMaxValue(f => f.BoundingBox.GetRelativeBoxOverlap(ExpectedBoundingBox, EnumCoordinate.Undefined));
        }

        /// <summary>
        /// Returns 0 unless there is exactly one face and an expected box. A 0 result always fails
        /// the 80 threshold.
        /// </summary>
        private double GetSingleFaceRelativeExpectedBBoxOverlap(Surface tempSurface)
        {
            if (ExpectedBoundingBox == null)
            {
                return 0.0d;
            }

            if (tempSurface.Faces.Count > 1 || tempSurface.Faces.Count == 0)
            {
                return 0.0d;
            }

            return tempSurface.Faces[0].BoundingBox.GetRelativeBoxOverlap(ExpectedBoundingBox, EnumCoordinate.Undefined);
        }

        /// <summary>
        /// Returns 0 when the face or the expected box is missing.
        /// </summary>
        private double GetSingleFaceRelativeExpectedBBoxOverlap(Face face)
        {
            if (ExpectedBoundingBox == null)
            {
                return 0.0d;
            }

            if (face == null)
            {
                return 0.0d;
            }

            return face.BoundingBox.GetRelativeBoxOverlap(ExpectedBoundingBox, EnumCoordinate.Undefined);
        }

        /// <summary>
        /// Walks limits and curves backwards so removals keep the indices valid. A limit left with
        /// no curves is removed.
        /// </summary>
        private void TrimLimitCurvesBasedOnTempSurfaceFace(Face face)
        {
            if (face == null) return;

            for (int i = LimitSurfaces.Count - 1; i >= 0; i--)
            {
                SurfaceLimit limitSurface_i = LimitSurfaces[i];
                for (int j = limitSurface_i.IntersectionCurves.Count - 1; j >= 0; j--)
                {
                    Curve limitCurve = limitSurface_i.IntersectionCurves[j];

                    // A curve with no edge on this face is removed from both the limit and the
                    // surface.
                    CurveReference matchCurve = face.Edges.FirstOrDefault(e => e.Curve == limitCurve)?.CurveReference;

                    if (matchCurve == null)
                    {
                        limitSurface_i.IntersectionCurves.RemoveAt(j);
                        RemoveCurve(limitCurve); // this curve do not belong on the face. Remove it
                        continue;
                    }

                    List<List<Edge>> edgeIntervalOnFace = SurfaceHelper.GetEdgeIntervalsOnFace(matchCurve, face);

                    if (edgeIntervalOnFace.Count <= 0)
                    {
                        limitSurface_i.IntersectionCurves.RemoveAt(j);
                        RemoveCurve(limitCurve); // this curve do not belong on the face. Remove it
                        continue;
                    }

                    // A single contiguous edge run is trimmed in place, from the start vertex of
                    // its first edge to the end vertex of its last edge.
                    if (edgeIntervalOnFace.Count == 1 && edgeIntervalOnFace[0].Count > 0)
                    {
                        limitCurve.Trim(edgeIntervalOnFace[0][0].PointFromVertex(edgeIntervalOnFace[0][0].Start), edgeIntervalOnFace[0].Last().PointFromVertex(edgeIntervalOnFace[0].Last().End), false, true);
                    }
                    else // cut away the no-face interval. Call split
                    {
                        // With several runs, the original curve is removed and one split piece is
                        // added per run. Each piece is recorded as an overlap of the original
                        // curve, so face selection can still link it to that curve.
                        limitSurface_i.IntersectionCurves.RemoveAt(j);
                        RemoveCurve(limitCurve);

                        foreach (var a in edgeIntervalOnFace)
                        {
                            // An empty run yields null endpoints, which leads to the warning below
                            // instead of a split.
                            CurvePoint s = a.FirstOrDefault()?.PointFromVertex(a.FirstOrDefault()?.Start);
                            CurvePoint e = a.LastOrDefault()?.PointFromVertex(a.LastOrDefault()?.End);

                            if (s != null && e != null)
                            {
                                // Only firstCurve is kept. The remaining segments are discarded.
                                limitCurve.Split(s.Point3D, e.Point3D, out Curve firstCurve, out List<Curve> secondCurveSegment, true);

                                limitSurface_i.IntersectionCurves.Add(firstCurve);
                                AddCurve(firstCurve);
                                _removedOverlappingLimitCurvesCache.AddOverlap(firstCurve, limitCurve, s.Point3D, e.Point3D, Tolerance.Snap);
                            }
                            else
                            {
                                Messages.Add(GeometryError.CreateWarning("Possible error on surface", "Unable to trim limit curves.", DisplayName));
                            }
                        }
                    }
                }

                if (limitSurface_i.IntersectionCurves.Count <= 0)
                {
                    LimitSurfaces.RemoveAt(i);
                }
            }
        }

        private EnumCoordinate TryGetOwnerCoordinatePlane()
        {
            PlaneObject plane;

            // The result is a coordinate only when the owner is a plane with a constant coordinate
            // value. In every other case it is Undefined.
            if (OwnerSurface.IsPlane(out plane))
            {
                if (plane.HasConstantCoordinateValue(out EnumIntersectPlane intersectPlane))
                {
                    return intersectPlane.ToEnumCoordinate();
                }
            }

            return EnumCoordinate.Undefined;
        }

        private void LogClosedLimitLoopError()
        {
            Messages.Add(GeometryError.CreateWarning("Surface warning", "Failed to find a closed limit loop. Geometry not created.", DisplayName));
        }

        /// <summary>
        /// A curve counts as too long when any bounding box coordinate lies beyond ±900 on any
        /// axis. The check stops at the first such curve.
        /// </summary>
        private bool ContainsUnNaturalLongCurves()
        {
            foreach (var curveReference_i in CurveReferences)
            {
                // The limits are strict: exactly -900 or 900 does not count.
                if (curveReference_i.BoundingBox.MinPoint.X < -900.0d 
                    || curveReference_i.BoundingBox.MinPoint.Y < -900.0d
                    || curveReference_i.BoundingBox.MinPoint.Z < -900.0d)
                {
                    return true;
                }

                if (curveReference_i.BoundingBox.MaxPoint.X > 900.0d
                    || curveReference_i.BoundingBox.MaxPoint.Y > 900.0d
                    || curveReference_i.BoundingBox.MaxPoint.Z > 900.0d)
                {
                    return true;
                }
            }

            return false;
        }

        private void LogClosedLimitLoopPossibleError()
        {
            Messages.Add(GeometryError.CreateWarning("Possible error on surface", "Experienced problems finding a closed limit loop. An attempt will be made to heal the surface, but the geometry may not be correct.", DisplayName));
        }

        private void LogCurvedSurfacesIntersectionError()
        {
            Messages.Add(GeometryError.CreateWarning("Possible error on surface", "Both owner surface and a limit surface are curved surfaces. Surface geometry may not be correct.", DisplayName));
        }

        private void LogGenericGeometryFailedError()
        {
            Messages.Add(GeometryError.CreateWarning("Error on surface", "Failed to create geometry.", DisplayName));
        }

        private void LogAmbiguousRegionSelectionWarning()
        {
            Messages.Add(GeometryError.CreateWarning("Possible error on surface", "A limit forms a closed loop in the interior of the surface, splitting it into several regions, but no valid point (ocx:PointOnSurface) is available to select which region to keep. The surface may include unwanted areas.", DisplayName));
        }
    }
}
