/*
 * Joins loose curves end to end and supports the limit handling that prepares this surface's mesh
 * against its owner surface. TryJoinCurves measures the four endpoint gaps of two curves, rejects
 * the join through a chain of checks, orients both point lists so they run in one direction and
 * writes the merged points and intersection entries back into the first curve. The rest finds the
 * owner behind a limit, meshes the surface with or without mapped trimmed-patch geometry, and
 * tests how owner curves relate to limit curves. It also evaluates how limit curves split an owner
 * copy, chains connected free-edge limit curves into combined curves and moves curves between the
 * surface and its limits after a split.
 */
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.SurfaceGeometry.Helpers;
using GALDALOR.Commons.SurfaceGeometry.Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.Commons.SurfaceGeometry
{
    public partial class SurfaceObject : Surface
    {
        #region --- Loose-Curve Joining ---

        /// <summary>Joins two loose curves end-to-end when their closest endpoints are within
        /// a gap tolerance (<see cref="Tolerance.Snap"/> or twice the larger average segment
        /// length of the two curves, whichever is larger). Endpoint pair is selected by
        /// minimum gap, not declared direction.
        ///
        /// Joins are rejected when:
        /// - the join point coincides with a genuine model vertex (third curve endpoint
        ///   within the max joinable gap of the join point); this prevents collapsing
        ///   distinct vertices that happen to be close,
        /// - the join point lies on a marker surface; joining across it would invert the
        ///   panel topology,
        /// - either curve carries a face-intersection entry that records an exact edge
        ///   overlap (`HasEdgesOnIntersection`); the join would split or merge one of
        ///   the overlap edges out from under the builder, and
        /// - the gap is larger than Tolerance.Snap and the bridge between the curves is
        ///   not tangent continuous.
        ///
        /// When the gap is within Tolerance.Snap the first point of the appended curve
        /// is dropped.</summary>
        private static bool TryJoinCurves(Curve a, Curve b, List<Curve> allCurves = null, List<Surface> vertexMarkerSurfaces = null)
        {
            // With a curve whose segments average 0.4 and one whose segments average 0.6,
            // refInterval is 0.6 and the gap threshold is 1.2, unless Tolerance.Snap is larger.
            // The limit is compared squared against squared distances, so no square roots are
            // taken for the four gaps.
            var aMaxSegment = AverageSegmentLength(a);
            var bMaxSegment = AverageSegmentLength(b);
            var refInterval = Math.Max(aMaxSegment, bMaxSegment);
            var thresholdTolerance = Math.Max(Tolerance.Snap, 2.0 * refInterval);
            var thresholdSquaredTolerance = thresholdTolerance * thresholdTolerance;

            var a_start = a.CurvePoints[0].Point3D;
            var a_end = a.CurvePoints[a.CurvePoints.Count - 1].Point3D;
            var b_start = b.CurvePoints[0].Point3D;
            var b_end = b.CurvePoints[b.CurvePoints.Count - 1].Point3D;

            double dEndStart = (a_end - b_start).LengthSquared;
            double dEndEnd = (a_end - b_end).LengthSquared;
            double dStartEnd = (a_start - b_end).LengthSquared;
            double dStartStart = (a_start - b_start).LengthSquared;
            // Ties are resolved in the fixed order EndStart, EndEnd, StartEnd, StartStart, by
            // every later equality test here and in GapBridgeIsTangentContinuous, so all blocks
            // agree on one endpoint pair.
            var minGap = Math.Min(Math.Min(dEndStart, dEndEnd), Math.Min(dStartEnd, dStartStart));
            if (minGap > thresholdSquaredTolerance)
                return false;

            Point3D joinPoint;
            if (minGap == dEndStart)
                joinPoint = MidPoint(a_end, b_start);
            else if (minGap == dEndEnd)
                joinPoint = MidPoint(a_end, b_end);
            else if (minGap == dStartEnd)
                joinPoint = MidPoint(a_start, b_end);
            else
                joinPoint = MidPoint(a_start, b_start);

            // The third-curve test uses the same squared threshold as the join itself, so any
            // other curve end that could have been joined here counts as a real vertex.
            if (JoinPointIsGenuineModelVertex(joinPoint, thresholdSquaredTolerance, a, b, allCurves))
                return false;

            if (JoinPointIsOnMarkerSurface(joinPoint, vertexMarkerSurfaces))
                return false;

            if (JoinPointIsOverlapEdgeEndpoint(joinPoint, a, b))
                return false;

            // Gaps within Tolerance.Snap skip the tangent test because they are merged as one
            // point; only wider gaps get a bridging segment whose direction matters.
            if (minGap > Tolerance.SnapSquared)
            {
                if (!GapBridgeIsTangentContinuous(a, b, minGap, dEndStart, dEndEnd, dStartEnd))
                    return false;
            }

            bool snapped = minGap <= Tolerance.SnapSquared;

            // oriented_a is the leading list and oriented_b the trailing one, arranged so the last
            // point of oriented_a sits at the join. For example, when b's end is nearest a's
            // start, b's points come first and a's follow, with neither list reversed.
            List<CurvePoint> oriented_a, oriented_b;
            if (minGap == dEndStart)
            {
                oriented_a = new List<CurvePoint>(a.CurvePoints);
                oriented_b = new List<CurvePoint>(b.CurvePoints);
            }
            else if (minGap == dEndEnd)
            {
                oriented_a = new List<CurvePoint>(a.CurvePoints);
                oriented_b = new List<CurvePoint>(b.CurvePoints);
                oriented_b.Reverse();
            }
            else if (minGap == dStartEnd)
            {
                oriented_a = new List<CurvePoint>(b.CurvePoints);
                oriented_b = new List<CurvePoint>(a.CurvePoints);
            }
            else // dStartStart
            {
                oriented_a = new List<CurvePoint>(b.CurvePoints);
                oriented_a.Reverse();
                oriented_b = new List<CurvePoint>(a.CurvePoints);
            }

            // After a snap the first trailing point duplicates the join, so it is skipped.
            // Otherwise both endpoints are kept and become consecutive points on either side of
            // the gap.
            var merged = new List<CurvePoint>(oriented_a);
            if (snapped)
                merged.AddRange(oriented_b.Skip(1));
            else
                merged.AddRange(oriented_b);

            ListFaceIntersectEntry mergedIntersectionEntries = null;
            // Entries are ordered in the same way as the points: a reversed trailing or leading
            // curve also has its entries reversed. A curve without entries adds nothing, and the
            // merged list stays null only when neither curve has entries.
            if (a.IntersectionEntries != null || b.IntersectionEntries != null)
            {
                IEnumerable<FaceIntersectEntry> entriesA;
                IEnumerable<FaceIntersectEntry> entriesB;
                var srcA = a.IntersectionEntries ?? Enumerable.Empty<FaceIntersectEntry>();
                var srcB = b.IntersectionEntries ?? Enumerable.Empty<FaceIntersectEntry>();
                
                if (minGap == dEndStart)
                {
                    entriesA = srcA;
                    entriesB = srcB;
                }
                else if (minGap == dEndEnd)
                {
                    entriesA = srcA;
                    entriesB = srcB.Reverse();
                }
                else if (minGap == dStartEnd)
                {
                    entriesA = srcB;
                    entriesB = srcA;
                }
                else
                {
                    entriesA = srcB.Reverse();
                    entriesB = srcA;
                }

                mergedIntersectionEntries = new ListFaceIntersectEntry(a);
                mergedIntersectionEntries.AddRange(entriesA);
                mergedIntersectionEntries.AddRange(entriesB);
            }

            // The result is written into a in place: its points are replaced, segments are rebuilt
            // from the merged points and its entries swapped. b's points are only copied and b is
            // left as it was.
            a.CurvePoints.Clear();
            a.AddCurvePoints(merged);
            a.CreateCurveSegments();
            a.IntersectionEntries = mergedIntersectionEntries;
            return true;
        }

        /// <summary>
        /// The mean distance between consecutive points: for points at 0, 1 and 3 along a line it
        /// is (1 + 2) / 2 = 1.5. A curve with fewer than two points gives 0, which leaves
        /// Tolerance.Snap as the join threshold.
        /// </summary>
        private static double AverageSegmentLength(Curve curve)
        {
            var n = curve.CurvePoints.Count;
            if (n < 2)
                return 0.0;
            double sum = 0.0;
            for (int i = 1; i < n; i++)
                sum += Math.Sqrt((curve.CurvePoints[i].Point3D - curve.CurvePoints[i - 1].Point3D).LengthSquared);
            return sum / (n - 1);
        }

        private static Point3D MidPoint(Point3D p, Point3D q)
        {
            return new Point3D(0.5 * (p.X + q.X), 0.5 * (p.Y + q.Y), 0.5 * (p.Z + q.Z));
        }

        /// <summary>True when the join point coincides within <paramref name="toleranceSquared"/>
        /// of an endpoint of some third curve (not the joining pair). Such a third endpoint
        /// marks a genuine model vertex; collapsing the join would silently merge two
        /// distinct vertices that are merely close together.</summary>
        private static bool JoinPointIsGenuineModelVertex(Point3D joinPoint, double toleranceSquared, Curve a, Curve b, List<Curve> allCurves)
        {
            // Without a curve list there are no third curves to consult, so no join is rejected by
            // this test.
            if (allCurves == null)
                return false;

            foreach (var candidate in allCurves)
            {
                // Identity, not geometry, excludes the joining pair, so a distinct curve that
                // duplicates a or b still counts as a third curve.
                if (ReferenceEquals(candidate, a) || ReferenceEquals(candidate, b))
                    continue;
                // Curves with no points have no endpoints to compare and are skipped rather than
                // indexed.
                if (candidate.CurvePoints == null || candidate.CurvePoints.Count < 1)
                    continue;

                Point3D candidateStart = candidate.CurvePoints[0].Point3D;
                Point3D candidateEnd = candidate.CurvePoints[candidate.CurvePoints.Count - 1].Point3D;
                if ((candidateStart - joinPoint).LengthSquared <= toleranceSquared ||
                    (candidateEnd - joinPoint).LengthSquared <= toleranceSquared)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>Reject a join whose mid-point sits on a face of a marker surface.
        /// Joining across a marker would re-introduce the dependent-boundary pinch the
        /// marker keeps apart, so we keep the pinch boundary intact. A face counts as hit
        /// when the point-on-face check succeeds or yields a point on the face.</summary>
        private static bool JoinPointIsOnMarkerSurface(Point3D joinPoint, List<Surface> markerSurfaces)
        {
            // A null list means no marker surfaces are in play; null surfaces or surfaces without
            // faces inside the list are skipped.
            if (markerSurfaces == null)
                return false;

            foreach (var surface in markerSurfaces)
            {
                if (surface?.Faces == null)
                    continue;
                foreach (var face in surface.Faces)
                {
                    if (SurfaceHelper.IsPointOnFace(joinPoint, face, out Point3D? pointOnFace) || pointOnFace.HasValue)
                        return true;
                }
            }
            return false;
        }

        /// <summary>True when the curve carries a face-intersection entry that records an
        /// exact edge overlap (<see cref="FaceIntersectEntry.HasEdgesOnIntersection"/>).
        /// During surface-evaluate-split the overlap edges are the boundary contract
        /// between two plates; joining the curve end-to-end with another member would
        /// either split apart the overlap edge or stitch the overlap edge into an open
        /// loose-end.</summary>
        private static bool JoinPointIsOverlapEdgeEndpoint(Point3D joinPoint, Curve a, Curve b)
        {
            // Only the entries' overlap flag decides the result; the join point passed in is not
            // consulted.
            bool aHasOverlap = a.IntersectionEntries != null &&
                               a.IntersectionEntries.Any(e => e.HasEdgesOnIntersection);
            bool bHasOverlap = b.IntersectionEntries != null &&
                               b.IntersectionEntries.Any(e => e.HasEdgesOnIntersection);
            return aHasOverlap || bHasOverlap;
        }

        /// <summary>Validate that the gap-bridge between
        /// <paramref name="a"/> and <paramref name="b"/> follows the surrounding tangents
        /// on both sides: the chord between the closest endpoints must turn by less than
        /// about 45° (cosine above 0.7) from the end segment of each curve.
        /// </summary>
        private static bool GapBridgeIsTangentContinuous(Curve a, Curve b, double minGap, double dEndStart, double dEndEnd, double dStartEnd)
        {
            Point3D aRefEnd, joinEnd, bRefStart, joinStart;
            // Each side needs a second point to define its end tangent, so a curve with a single
            // point fails the bridge test and the join is refused.
            if (a.CurvePoints.Count < 2 || b.CurvePoints.Count < 2)
                return false;
            // The four branches name the same four roles for whichever endpoint pair was nearest.
            // aRefEnd and joinEnd are the last two points of the leading curve, and joinStart and
            // bRefStart are the first two points of the trailing curve, matching the orientation
            // TryJoinCurves uses afterwards.
            if (minGap == dEndStart)
            {
                aRefEnd = a.CurvePoints[a.CurvePoints.Count - 2].Point3D;
                joinEnd = a.CurvePoints[a.CurvePoints.Count - 1].Point3D;
                joinStart = b.CurvePoints[0].Point3D;
                bRefStart = b.CurvePoints[1].Point3D;
            }
            else if (minGap == dEndEnd)
            {
                aRefEnd = a.CurvePoints[a.CurvePoints.Count - 2].Point3D;
                joinEnd = a.CurvePoints[a.CurvePoints.Count - 1].Point3D;
                joinStart = b.CurvePoints[b.CurvePoints.Count - 1].Point3D;
                bRefStart = b.CurvePoints[b.CurvePoints.Count - 2].Point3D;
            }
            else if (minGap == dStartEnd)
            {
                aRefEnd = b.CurvePoints[b.CurvePoints.Count - 2].Point3D;
                joinEnd = b.CurvePoints[b.CurvePoints.Count - 1].Point3D;
                joinStart = a.CurvePoints[0].Point3D;
                bRefStart = a.CurvePoints[1].Point3D;
            }
            else
            {
                // In the start-to-start case reversed b leads, so its second point comes before
                // its first point in travel direction.
                aRefEnd = b.CurvePoints[1].Point3D;
                joinEnd = b.CurvePoints[0].Point3D;
                joinStart = a.CurvePoints[0].Point3D;
                bRefStart = a.CurvePoints[1].Point3D;
            }

            var bridgeChord = joinStart - joinEnd;
            var aTangent = joinEnd - aRefEnd;
            var bTangent = bRefStart - joinStart;

            // Both turns must pass. With a tangent of (1,0,0), a chord of (1,0.5,0) gives cos ≈
            // 0.894 and passes, (1,1,0) gives ≈ 0.707 and just passes, and (1,1.1,0) gives ≈ 0.673
            // and fails.
            return CosAngle(aTangent, bridgeChord) > 0.7 &&
                   CosAngle(bridgeChord, bTangent) > 0.7;
        }

        private static double CosAngle(Vector3D v1, Vector3D v2)
        {
            double denom = System.Math.Sqrt(v1.LengthSquared * v2.LengthSquared);
            // A zero-length vector has no direction, so it is treated as fully aligned (cosine 1)
            // rather than dividing by zero.
            if (denom <= 0.0)
                return 1.0;
            return Vector3D.DotProduct(v1, v2) / denom;
        }
        #endregion

        /// <summary>
        /// Finds the owner surface of a limit, either directly from a SurfaceObject or through a
        /// combined surface that wraps exactly one unmodified SurfaceObject. owner is null whenever
        /// false is returned.
        /// </summary>
        private static bool TryGetLimitOwner(SurfaceLimit limit, out Surface owner)
        {
            var surface = limit.Surface;
            if (surface == null)
            {
                owner = null;
                return false;
            }

            // Direct SurfaceObject limit (single-passthrough path).
            if (surface is SurfaceObject directSurfaceObject && directSurfaceObject.OwnerSurface != null)
            {
                owner = null;
                owner = directSurfaceObject.OwnerSurface;
                return true;
            }

            // A combined, unmodified surface wrapping a single SurfaceObject isn't itself a
            // SurfaceObject, so the direct cast above misses it. Follow the single-member
            // chain back to the underlying SurfaceObject.
            if (surface.SurfacesToCombine.Count == 1
                && surface.IsCombinedAndUnModified()
                && surface.SurfacesToCombine[0].ProducedSurface is SurfaceObject combinedSurfaceObject
                && combinedSurfaceObject.OwnerSurface != null)
            {
                owner = combinedSurfaceObject.OwnerSurface;
                return true;
            }

            owner = null;
            return false;
        }

        /// <summary>
        /// The edges and faces are rebuilt from scratch on each call, and limit curves are included
        /// before meshing so the mesh can use them. When the owner carries trimmed-patch geometry,
        /// that geometry is mapped onto the faces just built and co-edges are created only
        /// afterwards. Without such geometry the mesh is built with the last flag false and no
        /// mapping or co-edges follow.
        /// </summary>
        private void PrepareSurfaceObjectMesh()
        {
            Edges.Clear();
            Faces.Clear();

            IncludeCurvesWithinLimit();

            var hasNurbsGeometry = OwnerHasNurbsGeometry();
            if (hasNurbsGeometry)
            {
                PrepareSurfaceMesh(8, 8, ShouldBoundaryBeSet(), true);
                MapGeometryFromOwnerSurface();
                CreateFaceCoEdgesOnNurbsPatches();
            }
            else
            {
                PrepareSurfaceMesh(8, 8, ShouldBoundaryBeSet(), false);
            }
        }

        /// <summary>
        /// Creates the co-edges of faces without geometry or with trimmed-patch geometry.
        /// Called after PrepareSurfaceMesh and MapGeometryFromOwnerSurface, when the final
        /// Geometry is settled.
        /// </summary>
        private void CreateFaceCoEdgesOnNurbsPatches()
        {
            foreach (var face in Faces.Where(f => f.Geometry == null || f.Geometry is SurfaceTrimmedPatch))
            {
                face.CreateCoEdges();
            }
        }

        private bool OwnerHasNurbsGeometry()
        {
            // A single trimmed-patch face on the owner is enough to take the mapped-geometry path.
            return OwnerSurface.Faces.Any(f => f.Geometry is SurfaceTrimmedPatch);
        }

        private void MapGeometryFromOwnerSurface()
        {
            SurfaceHelper.MapFacesGeometry(this, OwnerSurface);
        }

        private bool ShouldBoundaryBeSet()
        {
            // The boundary flag passed to PrepareSurfaceMesh is false for cylinder, plane, facet
            // and connection owners and true for every other owner type.
            return !(OwnerSurface is CylinderSurface ||
                     OwnerSurface is PlaneObject ||
                     OwnerSurface is FacetSurface ||
                     OwnerSurface is ConnectionSurface);
        }

        /// <summary>
        /// Matching is by object identity against every intersection curve of every limit, so an
        /// equal but separate curve object does not count.
        /// </summary>
        private bool IsOwnerSurfaceCurveALimitCurve(CurveReference surfaceCurve)
        {
            foreach (var limit in LimitSurfaces)
            {
                foreach (var curve in limit.IntersectionCurves)
                {
                    if (ReferenceEquals(curve, surfaceCurve.Curve))
                        return true;
                }
            }
            return false;
        }

        private bool IsOwnerSurfaceCurveALimitCurveOrIntersectingLimitCurve(CurveReference surfaceCurve)
        {
            foreach (var limit in LimitSurfaces)
            {
                foreach (var limitCurve in limit.IntersectionCurves)
                {
                    if (ReferenceEquals(limitCurve, surfaceCurve.Curve))
                        return true;
                    // Besides identity, any connection found by IsCurveConnectedToOtherCurve also
                    // makes the owner curve count.
                    if (IsCurveConnectedToOtherCurve(surfaceCurve.Curve, limitCurve))
                        return true;
                }
            }

            return false;
        }

        /// <summary>Check if two curves are connected to each other via the intersection
        /// curves of their curve points and via curve.IntersectionReferences.</summary>
        private bool IsCurveConnectedToOtherCurve(Curve curve, Curve otherCurve)
        {
            // Connection is tested in several ways, and any one succeeding is enough: either
            // curve's points list the other as an intersection curve, or one of curve's
            // intersection references points directly at otherCurve. It also holds if one of that
            // reference's tolerant points belongs to otherCurve or lies within Tolerance.Snap of
            // one of otherCurve's references, or if the reference itself lies that close to one of
            // otherCurve's references.
            if (curve.CurvePoints.Any(p => p.IntersectionCurves.Any(c => c == otherCurve)))
                return true;
            if (otherCurve.CurvePoints.Any(p => p.IntersectionCurves.Any(c => c == curve)))
                return true;
            foreach (var intersectionRef1 in curve.IntersectionReferences)
            {
                if (intersectionRef1.Curve == otherCurve)
                    return true;
                if (intersectionRef1.TolerantPoints.Any(tp => tp.Curve == otherCurve ||
                                                              otherCurve.IntersectionReferences.Any(iRef2 => iRef2.DistanceToSquared(tp) < Tolerance.SnapSquared)) ||
                    otherCurve.IntersectionReferences.Any(iRef2 => iRef2.DistanceToSquared(intersectionRef1) < Tolerance.SnapSquared))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Unlike the checks above, this one matches by curve name through the edges recorded on
        /// limit-curve intersection entries. It returns false outright whenever
        /// ShouldAddOwnerCurves is false.
        /// </summary>
        private bool IsOwnerSurfaceCurveOverlappingLimitCurve(CurveReference surfaceCurve)
        {
            if (!ShouldAddOwnerCurves())
                return false;

            foreach (var limit in LimitSurfaces)
            {
                foreach (var curve in limit.IntersectionCurves)
                {
                    if (curve.IntersectionEntries != null)
                    {
                        foreach (var intersectEntry in curve.IntersectionEntries)
                        {
                            if (intersectEntry.EdgesOnIntersection == null)
                                continue;
                            foreach (var edge in intersectEntry.EdgesOnIntersection)
                            {
                                if (edge.CurveReference != null && edge.CurveReference.CurveName == surfaceCurve.CurveName)
                                    return true;
                            }
                        }
                    }
                }
            }
            return false;
        }

        private void EvaluateLimitCurvesSplittingTheOwner(out HashSet<Curve> ownerCurvesToTrim)
        {
            // The out set is always created before any early return, so callers get an empty set
            // rather than null when no evaluation happens.
            ownerCurvesToTrim = [];
            if (!ShouldAddOwnerCurves())
                return;

            // A single-face owner enclosed by a closed limit loop is left unsplit.
            if (OwnerSurface.Faces.Count == 1 && _hasClosedLimitLoop)
                return;

            var evaluateSplitOptions = new EvaluateSurfaceSplitOptions
            {
                TolerantFreeEdgeCurvesAlongBorderHandling = true,
                ToleranceOverlappingCurves = Tolerance.SnapTolerant,
                ToleranceSplittingOverlappingCurves = Tolerance.SnapTolerant,
                AllowSplittingOfNewCurve = true,
                FindExistingCurvesUsingIntersectionEntriesOnly = false
            };
            // Each limit curve goes to the split with a flag telling whether its limit is a curve
            // limit.
            var splitCurvesIsLimitCurves = GetLimitCurves().Select(c => new Tuple<Curve, bool>(c.Item1, c.Item2.IsCurveLimit())).ToList();
            // The split runs on _ownerCopy, not on the owner itself. Its results then update the
            // limit curves before the remaining owner-copy curves are chosen.
            var curvesOnLimits = _ownerCopy.EvaluateSplit(splitCurvesIsLimitCurves, out var curvesAddedAndRemoved, evaluateSplitOptions);
            UpdateLimitCurvesFromEvaluatedSplitsAndCopyLimitNames(curvesOnLimits, curvesAddedAndRemoved);
            // The owner-copy curves not lying on a limit are collected for intersection updates.
            // The list is null when the copy has no curve references, and all of them are kept
            // when the split returns no curves on limits.
            var ownerCurvesToIntersect = _ownerCopy.CurveReferences?.Where(c => curvesOnLimits == null || !curvesOnLimits.Contains(c.Curve)).ToList();
            if (HasFreeEdgeLimitAndCurvedNurbsOwner())
                UpdateIntersectionReferencesOnLimitCurves_WhenFreeEdgeLimitAndCurvedNurbs(ownerCurvesToIntersect, ownerCurvesToTrim);
            else
                UpdateIntersectionReferencesOnLimitCurves(ownerCurvesToIntersect, ownerCurvesToTrim);
        }

        private void UpdateIntersectionReferencesOnLimitCurves(List<CurveReference> ownerCurvesToIntersect, HashSet<Curve> ownerCurvesToTrim)
        {
            foreach (var limit in LimitSurfaces)
            {
                UpdateIntersectionReferencesOnLimitCurve(limit, ownerCurvesToIntersect, ownerCurvesToTrim);
            }
        }

        private void UpdateIntersectionReferencesOnLimitCurves_WhenFreeEdgeLimitAndCurvedNurbs(List<CurveReference> ownerCurvesToIntersect, HashSet<Curve> ownerCurvesToTrim)
        {
            // Curve-limit curves are chained into combined curves first, and each chain is updated
            // as one group. Limits with none of their curves in a chain are then updated one at a
            // time.
            var groupedLimits = GroupConnectedFreeEdgeCurvesLimits(LimitSurfaces.Where(l => l.IsCurveLimit()).ToList());
            foreach (var groupedCurves in groupedLimits)
            {
                UpdateIntersectionReferencesOnGroupedLimitCurve(groupedCurves, ownerCurvesToIntersect, ownerCurvesToTrim);
            }

            var allGroupedCurves = groupedLimits.SelectMany(g => g.Value.Select(t => t.Item2)).ToList();
            var otherLimits = LimitSurfaces.Where(l => !l.IntersectionCurves.Exists(c => allGroupedCurves.Contains(c))).ToList();
            foreach (var otherLimit in otherLimits)
            {
                UpdateIntersectionReferencesOnLimitCurve(otherLimit, ownerCurvesToIntersect, ownerCurvesToTrim);
            }

            // Finally boundary curves, and curves whose first edge borders exactly one face,
            // re-snap their endpoint vertex references within Tolerance.SnapTolerant.
            var ownerDepCurves = CurveReferences.Where(c => c.OnBoundary || (c.Edges.Count > 0 && c.Edges[0].Faces.Count() == 1)).ToArray();
            foreach (var depCurve in ownerDepCurves)
            {
                if (depCurve.OnBoundary || (depCurve.Edges.Count > 0 && depCurve.Edges[0].Faces.Count() == 1))
                {
                    depCurve.UpdateEndPointsVertexReferences(Tolerance.SnapTolerant);
                }
            }
        }

        private bool HasFreeEdgeLimitAndCurvedNurbsOwner()
        {
            // Needs at least one curve limit and a trimmed-patch owner face, and is still false
            // when the owner is piecewise planar.
            if (LimitSurfaces.Exists(l => l.IsCurveLimit()) && OwnerSurface.Faces.Any(f => f.Geometry is SurfaceTrimmedPatch))            
                return !OwnerSurface.IsPiecewisePlane();
            return false;
        }

        private static Dictionary<Curve, List<Tuple<int, Curve>>> GroupConnectedFreeEdgeCurvesLimits(List<SurfaceLimit> freeEdgeLimits)
        {
            // No limits, or one limit with a single curve, leaves nothing to chain, so an empty
            // map is returned.
            if (freeEdgeLimits == null || freeEdgeLimits.Count <= 0)
                return new Dictionary<Curve, List<Tuple<int, Curve>>>();
            if (freeEdgeLimits.Count == 1 && freeEdgeLimits[0].IntersectionCurves.Count == 1)
                return new Dictionary<Curve, List<Tuple<int, Curve>>>();
            Dictionary<Curve, List<Tuple<int, Curve>>> freeEdgeLimitCurvesMap = new Dictionary<Curve, List<Tuple<int, Curve>>>();
            var freeEdgeCurvesToGroup = freeEdgeLimits.SelectMany(e => e.IntersectionCurves).ToList();
            int i = 0;
            int startCount = freeEdgeCurvesToGroup.Count;
            // Each call removes at least the first remaining curve from the list, and i caps the
            // rounds at one more than the starting count. A round that yields no chain adds
            // nothing to the map.
            while (i <= startCount && freeEdgeCurvesToGroup.Count > 0)
            {
                i++;
                var combinedCurve = GroupConnectedFreeEdgeCurvesToLimit(freeEdgeCurvesToGroup);
                if (combinedCurve.Key != null)
                {
                    freeEdgeLimitCurvesMap.Add(combinedCurve.Key, combinedCurve.Value);
                }
            }
            return freeEdgeLimitCurvesMap;
        }

        /// <summary>
        /// Consumes the first curve of the list and chains onto it every curve that connects end to
        /// end. It builds a combined curve and records, for each member, the index in the combined
        /// points where that member begins. Curves that join the chain are removed from the list,
        /// and any others are left for the next call.
        /// </summary>
        public static KeyValuePair<Curve, List<Tuple<int, Curve>>> GroupConnectedFreeEdgeCurvesToLimit(List<Curve> unsortedCurves)
        {
            if (unsortedCurves == null || unsortedCurves.Count <= 0)
                return default(KeyValuePair<Curve, List<Tuple<int, Curve>>>);
            var curve = unsortedCurves[0];
            var numberOfCurves = unsortedCurves.Count;
            unsortedCurves.RemoveAt(0);
            // A curve with no other curves left cannot form a chain; it stays removed and no group
            // is returned.
            if (unsortedCurves.Count == 0)
                return default(KeyValuePair<Curve, List<Tuple<int, Curve>>>);
            var combinedCurve = new Curve { ProjectionPlane = EnumProjection.XYZ, CurvePlane = EnumProjection.XYZ };
            var curveSplitIndexes = new List<Tuple<int, Curve>> { new(0, curve) };
            var groupedFreeEdgeCurves = new KeyValuePair<Curve, List<Tuple<int, Curve>>>(combinedCurve, curveSplitIndexes);

            bool reverseNextCurve = false;
            foreach (var freeEdgeCurve in unsortedCurves)
            {
                if (freeEdgeCurve.IsConnectedToAtStartOrEnd(curve))
                {
                    // If a neighbour touches the first curve's start, the first curve is added
                    // reversed so that the chain runs away from that shared point.
                    reverseNextCurve = curve.IsPointOnCurveStart(freeEdgeCurve.CurvePoints[0], Tolerance.Snap) ||
                                       curve.IsPointOnCurveStart(freeEdgeCurve.CurvePoints[freeEdgeCurve.CurvePoints.Count - 1], Tolerance.Snap);
                    break;
                }
            }
            combinedCurve.AddCurvePointsFromCurve(curve, reverseNextCurve);
            CurvePoint lastCurvePoint = null;
            if (combinedCurve.CurvePoints.Count > 0)
                lastCurvePoint = combinedCurve.CurvePoints[combinedCurve.CurvePoints.Count - 1];
            for (int i = 1; i < numberOfCurves && curve != null; i++)
            {
                Curve nextCurve = null;
                foreach (var curveOnFreeEdges in unsortedCurves)
                {
                    if (curveOnFreeEdges.IsConnectedToAtStartOrEnd(curve))
                    {
                        // A member is added reversed when its end meets the current chain end, so
                        // its points continue from that point. Its recorded index is the chain's
                        // last point before it is added, which is the shared joint.
                        reverseNextCurve = curveOnFreeEdges.IsPointOnCurveEnd(lastCurvePoint, Tolerance.Snap);
                        curveSplitIndexes.Add(new Tuple<int, Curve>(combinedCurve.CurvePoints.Count - 1, curveOnFreeEdges));
                        combinedCurve.AddCurvePointsFromCurve(curveOnFreeEdges, reverseNextCurve);
                        // Once every original curve is in the chain, the segments are built and
                        // the group returned at once.
                        if (curveSplitIndexes.Count == numberOfCurves)
                        {
                            combinedCurve.CreateCurveSegments();
                            unsortedCurves.Remove(curveOnFreeEdges);
                            return groupedFreeEdgeCurves;
                        }

                        nextCurve = curveOnFreeEdges;
                        unsortedCurves.Remove(curveOnFreeEdges);
                        lastCurvePoint = combinedCurve.CurvePoints[combinedCurve.CurvePoints.Count - 1];
                        break;
                    }
                }
                // When no remaining curve connects, nextCurve stays null and the loop ends with a
                // partial chain.
                curve = nextCurve;
            }
            // A chain holding only its first curve is not a group; default is returned and the
            // curve is not put back into the list.
            if (groupedFreeEdgeCurves.Value.Count <= 1)
                return default(KeyValuePair<Curve, List<Tuple<int, Curve>>>);
            combinedCurve.CreateCurveSegments();
            return groupedFreeEdgeCurves;
        }

        private void UpdateLimitCurvesFromEvaluatedSplitsAndCopyLimitNames(List<Curve> curvesOnLimits,
            List<SurfaceEvaluateSplit_CurvesAddedAndRemoved> curvesAddedAndRemoved)
        {
            // Each split record is turned into a pair of curve lists by the overload, and all
            // pairs are collected before any change is applied.
            var addedAndRemoved = new List<Tuple<List<Curve>, List<Curve>>>();
            foreach (var curves in curvesAddedAndRemoved)
            {
                UpdateLimitCurvesFromEvaluatedSplitsAndCopyLimitNames(curvesOnLimits, curves, out var curvesAdded, out var curvesRemoved);
                addedAndRemoved.Add(new Tuple<List<Curve>, List<Curve>>(curvesAdded, curvesRemoved));
            }

            var curvesAddedToLimits = new List<Curve>();
            var curvesRemovedFromLimits = new HashSet<Curve>();
            var curvesRemovedFromOwner = new List<Curve>();
            foreach (Tuple<List<Curve>, List<Curve>> addedAndRemovedCurves in addedAndRemoved)
            {
                // Curves in each pair's first list are removed from this surface and from every
                // limit. Curves in the second list are added to this surface and marked as
                // boundary curves.
                foreach (var curveRemoved in addedAndRemovedCurves.Item1)
                {
                    RemoveCurve(curveRemoved);
                    curvesRemovedFromLimits.Add(curveRemoved);
                }
                foreach (var curveAdded in addedAndRemovedCurves.Item2)
                {
                    AddCurve(curveAdded).OnBoundary = true;
                    if (!curvesRemovedFromOwner.Contains(curveAdded))
                        curvesRemovedFromOwner.Add(curveAdded);
                }

                // The curves of the second list are attached only to the first limit that lost a
                // curve in this pair. Across all pairs each such curve goes to at most one limit,
                // because curvesAddedToLimits is checked before each add.
                bool addedToLimitCurves = false;
                var limitToRemove = new List<SurfaceLimit>();
                foreach (var limit in LimitSurfaces)
                {
                    var removed = false;
                    foreach (var curveRemoved in addedAndRemovedCurves.Item1)
                    {
                        if (limit.IntersectionCurves.Remove(curveRemoved))
                            removed = true;
                    }
                    if (!addedToLimitCurves && removed)
                    {
                        foreach (var curveAdded in addedAndRemovedCurves.Item2)
                        {
                            if (!curvesAddedToLimits.Contains(curveAdded))
                            {
                                limit.IntersectionCurves.Add(curveAdded);
                                curvesAddedToLimits.Add(curveAdded);
                                addedToLimitCurves = true;
                            }
                        }
                    }
                    // Emptied limits are removed only after the loop over LimitSurfaces, since
                    // removing them while it is being enumerated would throw.
                    if (limit.IntersectionCurves.Count == 0)
                        limitToRemove.Add(limit);
                }
                foreach (var limit in limitToRemove)
                {
                    LimitSurfaces.Remove(limit);
                }
            }
            // All current curves of this surface are passed, together with every curve removed
            // from a limit in any pair.
            UpdateIntersectionReferencesOnLimitCurvesOverlappingOwnerCurves(CurveReferences.Select(cr => cr.Curve).ToList(), curvesRemovedFromLimits);
        }
    }
}
