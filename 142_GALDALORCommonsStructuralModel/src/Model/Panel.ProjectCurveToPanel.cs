using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.RefGeometry;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Helpers;
using GALDALOR.Commons.SurfaceGeometry.Interfaces;
using Edge = GALDALOR.Commons.SurfaceGeometry.Edge;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.SurfaceConcepts.Interfaces;

namespace GALDALOR.Commons.StructuralModel.Model
{
    public partial class Panel :
        CompositeConcept, IPanel
    {
        /// <summary>
        /// Project control curve on panel (surrounding is defining the panel)
        /// </summary>
        /// <param name="curve"></param>
        /// <returns></returns>
        public bool ProjectCurveToPanel(Curve curve)
        {
            // At least two points for projection, otherwise ProjectionPlane cannot be found
            if (curve.ProjectionPlane3Point == null)
                return false;

            var planeNormal = curve.ProjectionPlane3Point.GetNormal();
            var checkedCurvePointsWithFaces = new Dictionary<CurvePoint, Face>();
            var panelFacesWithPlanes = new Dictionary<Face, PlaneObject>();
            var surfaces = GetSurfacesToCheckIfPointIsOnPanel();

            // Only densify if at least one surface has more than one face or a non-planar face
            if (surfaces.Any(s =>
                s.Faces.Count > 1
                || s.Faces.Any(f => !f.IsPlane)))
            {
                DensifyLongSegmentsForProjection(curve);
            }

            foreach (var surface in surfaces)
            {
                // Stop early once every curve point has been checked against some surface.
                if (checkedCurvePointsWithFaces.Count == curve.CurvePoints.Count)
                    break;

                if (curve.BoundingBox.IsOverlappingOrTouching(surface.BoundingBox, (1)))
                {
                    // Create planes !!!first by faces order of surface.Faces (not of processing) !!!, then nulls (non-Planar faces)
                    var planeObjects = surface.CreateIntersectionPlanesFromFaces(curve.BoundingBox.Expand(1));
                    for (int i = 0; i < surface.Faces.Count; i++)
                    {
                        if (planeObjects[i] != null)
                            panelFacesWithPlanes.Add(surface.Faces[i], planeObjects[i]);
                    }

                    // Faces without a plane are added after all planar faces, so the dictionary's
                    // insertion order puts every planar face ahead of every non-planar one, each
                    // group in the order of surface.Faces. A face already present from an earlier
                    // surface makes Add throw.
                    for (int i = 0; i < surface.Faces.Count; i++)
                    {
                        if (planeObjects[i] == null)
                            panelFacesWithPlanes.Add(surface.Faces[i], planeObjects[i]);
                    }

                    // Only add uncheked curve points
                    var curvePointsToCheck = curve.CurvePoints
                        .Where(cp => !checkedCurvePointsWithFaces.ContainsKey(cp))
                        .Select(cp => new Tuple<CurvePoint, Face>(cp, null))
                        .ToList();

                    // Each iteration writes only its own slot j and the CurvePoint it holds, so
                    // the list can be updated in parallel; the dictionaries are only read here,
                    // and checkedCurvePointsWithFaces is filled after the loop.
                    Parallel.For(0, curvePointsToCheck.Count, new SurfaceGeometryParallelOptions(), j =>
                    {
                        var curvePointToCheck = curvePointsToCheck[j];

                        // Find the projection plane origin on line through curve point along normal - pOrigin
                        if (curve.ProjectionPlane3Point != null)
                        {
                            // The probe line runs one normal length on either side of the curve
                            // point; the nearest hit then decides which face wins where faces
                            // overlap along that line.
                            Point3D p1 = (curvePointToCheck.Item1.Point3D - planeNormal);
                            Point3D p2 = (curvePointToCheck.Item1.Point3D + planeNormal);

                            var interSecPointWithFaces = surface.IntersectWithLine(p1, p2, panelFacesWithPlanes);

                            if (interSecPointWithFaces?.Count > 0)
                            {
                                var nearestInersectionPointWithFace = interSecPointWithFaces
                                    .OrderBy(p => (p.Item1 - curvePointToCheck.Item1.Point3D).Length).First();
                                curvePointToCheck.Item1.Point3D = nearestInersectionPointWithFace.Item1;
                                ProjectCurvePointDirectionsToFace(curvePointToCheck.Item1, nearestInersectionPointWithFace.Item2, nearestInersectionPointWithFace.Item1);
                                // A point with no intersection keeps a null face. It is not
                                // marked as checked below, so later surfaces retry it.
                                curvePointsToCheck[j] = new Tuple<CurvePoint, Face>(curvePointToCheck.Item1, nearestInersectionPointWithFace.Item2);
                            }
                        }
                    });

                    foreach (var curvePointToCheck in curvePointsToCheck)
                    {
                        // Points that were not hit are left out, so later surfaces can still
                        // project them.
                        if (curvePointToCheck.Item2 == null)
                            continue;
                        checkedCurvePointsWithFaces.Add(curvePointToCheck.Item1, curvePointToCheck.Item2);
                    }
                }
            }

            //No further need of processing
            if (checkedCurvePointsWithFaces.Count(c => c.Value != null) >= 2)
            {
                curve.CreateCurveSegments();
                // Knuckles have to go in after CreateCurveSegments, because the boundary search
                // intersects the curve's segments with the face edges.
                InsertKnucklePointsAtFaceBoundaries(curve, checkedCurvePointsWithFaces, panelFacesWithPlanes);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Insert additional points on a segment, between two curve points, if distance between curve points
        /// is more than 'MaxSegmentLengthForCurvedProjection'
        /// </summary>
        /// <param name="curve"></param>
        private static void DensifyLongSegmentsForProjection(Curve curve)
        {
            // Walking backwards means inserting after index i never shifts the points that are
            // still to be visited.
            for (var i = curve.CurvePoints.Count - 2; i >= 0; i--)
            {
                var curvePoint = curve.CurvePoints[i];
                var nextCurvePoint = curve.CurvePoints[i + 1];
                Vector3D diff = nextCurvePoint.Point3D-curvePoint.Point3D;
                var segmentLength = diff.Length;
                if (segmentLength <= MaxSegmentLengthForCurvedProjection)
                    continue;

                // Example: a segment 2.5 times the maximum length gives 3 parts, so 2 points go in
                // at ratios 1/3 and 2/3. Inserting from the highest j down at i + 1 keeps them in
                // ascending order.
                var numberOfInserts = (int)Math.Ceiling(segmentLength / MaxSegmentLengthForCurvedProjection);
                for (var j = numberOfInserts - 1; j >= 1; j--)
                {
                    // Straight-line interpolation between the two curve points
                    var ratio = (double)j / numberOfInserts;
                    var newCurvePoint = new CurvePoint(curvePoint.Point3D + diff * ratio)
                    { AngleInCode = EnumAngleCode.Slave, AngleOutCode = EnumAngleCode.Slave };
                    curve.CurvePoints.Insert(i + 1, newCurvePoint);
                }
            }
        }

        private static void ProjectCurvePointDirectionsToFace(CurvePoint curvePoint, Face face, Point3D pointOnFace)
        {
            if (face == null)
                return;

            var normalOnFace = face.GetNormalAtPoint(pointOnFace);
            // A degenerate normal has no tangent plane to project onto, so the directions are left
            // as they are.
            if (normalOnFace.LengthSquared < Tolerance.SnapSquared)
                return;
            normalOnFace = normalOnFace.Normalized();

            // Only FREE directions are tangent-constrained; other codes keep their stored
            // direction. A zero-length direction is skipped so it cannot turn into a bogus one.
            if (curvePoint.AngleInCode == EnumAngleCode.Free && curvePoint.DirectionIn.LengthSquared > Tolerance.SnapSquared)
            {
                curvePoint.DirectionIn = ProjectVectorOntoPlane(curvePoint.DirectionIn, normalOnFace);
            }

            if (curvePoint.AngleOutCode == EnumAngleCode.Free && curvePoint.DirectionOut.LengthSquared > Tolerance.SnapSquared)
            {
                curvePoint.DirectionOut = ProjectVectorOntoPlane(curvePoint.DirectionOut, normalOnFace);
            }
        }

        /// <summary>
        /// Projects a vector onto the plane defined by the given normal, then normalizes the result.
        /// Returns zero vector if the resulting vector is too short.
        /// </summary>
        /// <param name="vector">The vector to project (e.g., a direction).</param>
        /// <param name="planeNormal">The plane normal (must be normalized).</param>
        /// <returns>The normalized projected vector onto the plane.</returns>
        private static Vector3DS ProjectVectorOntoPlane(Vector3DS vector, Vector3D planeNormal)
        {
            var dir3 = vector.ToVector3D();
            // Project: take out the component along the normal
            double dot = Vector3D.DotProduct(dir3, planeNormal);
            // Subtracting dot times the normal removes the normal component. This needs
            // planeNormal to be unit length, and the caller normalizes it first.
            var projected = dir3 - planeNormal * dot;

            // Normalize only if it's long enough (avoid NaN)
            if (projected.LengthSquared > Tolerance.SnapSquared)
                return projected.Normalized();

            // A direction parallel to the normal leaves almost nothing after projection, and a
            // default vector is returned instead of a NaN.
            return default;
        }

        /// <summary>
        /// After projection, segments whose endpoints lie on different faces need a knuckle
        /// inserted where the segment crosses the face boundary (straight line crossing a curved
        /// face boundary). Rebuilds the curve segments if any crossings were found.
        /// </summary>
        private static void InsertKnucklePointsAtFaceBoundaries(
            Curve curve,
            Dictionary<CurvePoint, Face> curvePointsWithFaces,
            Dictionary<Face, PlaneObject> facesWithPlanes)
        {
            if (curve.CurvePoints.Count < 2)
                return;

            // Distinct compares Face references, so fewer than two distinct faces means no point
            // can sit on both sides of a boundary.
            var assignedFaces = curvePointsWithFaces.Values.Where(f => f != null).Distinct().ToList();
            if (assignedFaces.Count <= 1)
                return; // all points on same face — no boundary crossing possible

            var knucklesToInsert = new List<Tuple<int, CurvePoint, Face>>();
            var curveModified = false;

            for (var i = 0; i < curve.CurvePoints.Count - 1; i++)
            {
                var pt1 = curve.CurvePoints[i];
                var pt2 = curve.CurvePoints[i + 1];
                curvePointsWithFaces.TryGetValue(pt1, out var face1);
                curvePointsWithFaces.TryGetValue(pt2, out var face2);

                // A short segment with both ends on the same face is skipped. Longer ones are
                // still checked, because the curve between them can leave the face and come back.
                if (face1 == face2 && face1 != null)
                {
                    // before, the threshold should be the tolerance, but this will collide with Tolerance.SnapSquared.
                    // Later when projecting to a surface, there may turn up snapped segments, that is a segment between two points
                    // on different faces that is snapped to very close distance and cannot be found by segment-faceBoundary intersection.
                    if ((pt2.Point3D - pt1.Point3D).Length <= MaxSegmentLengthForCurvedProjection) // instead of Tolerance.Snap
                        continue;
                }

                var crossings = FindFaceBoundaryCrossingPoints(pt1, pt2, curve, face1, face2, facesWithPlanes);
                foreach (var (point, replaceStart, crossedFace) in crossings)
                {
                    curveModified = true;
                    // A crossing at an endpoint moves that point onto the boundary instead of
                    // adding a near-duplicate point.
                    if (replaceStart)
                    {
                        // Snap whichever endpoint is closer to the crossing point
                        if (pt1.DistanceToSquared(point) < pt2.DistanceToSquared(point))
                        {
                            pt1.Point3D = point;
                            pt1.AngleInCode = EnumAngleCode.Slave;
                            pt1.AngleOutCode = EnumAngleCode.Slave;
                        }
                        else
                        {
                            pt2.Point3D = point;
                            pt2.AngleInCode = EnumAngleCode.Slave;
                            pt2.AngleOutCode = EnumAngleCode.Slave;
                        }
                    }
                    else
                    {
                        // Insert interior crossing point
                        var knuckle = new CurvePoint(point)
                        {
                            AngleInCode = EnumAngleCode.Slave,
                            AngleOutCode = EnumAngleCode.Slave
                        };
                        // If the crossing carries no face, the knuckle takes the end face, or else
                        // the start face.
                        var faceForKnuckle = crossedFace ?? face2 ?? face1;
                        // The index is i + 1 in the current list; points are not inserted yet, so
                        // every later index stays valid while the loop runs.
                        knucklesToInsert.Add(new Tuple<int, CurvePoint, Face>(i + 1, knuckle, faceForKnuckle));
                    }
                }
            }

            // Insert in reverse order so indices stay correct
            for (var i = knucklesToInsert.Count - 1; i >= 0; i--)
            {
                var (index, knuckle, face) = knucklesToInsert[i];
                curve.CurvePoints.Insert(index, knuckle);
                curvePointsWithFaces[knuckle] = face;
            }

            // Rebuild segments if any crossings found
            if (curveModified)
                curve.CreateCurveSegments();
        }

        /// <summary>
        /// Finds points where a curve segment crosses the boundary of a specific face by checking
        /// segment-edge intersection against the relevant face edges.
        /// Returns list of (point, replaceStart, face) — replaceStart=true means one endpoint is already
        /// on the boundary and should be snapped rather than inserting a new point.
        /// </summary>
        private static List<(Point3D Point, bool ReplaceStart, Face Face)> FindFaceBoundaryCrossingPoints(
            CurvePoint startPoint,
            CurvePoint endPoint,
            Curve currentCurve,
            Face fromFace,
            Face toFace,
            Dictionary<Face, PlaneObject> facesWithPlanes)
        {
            var crossingPoints = new List<(Point3D, bool, Face Face)>(); // (point, replaceStart, face)
            var segmentDir = (endPoint.Point3D - startPoint.Point3D);
            // A segment shorter than Snap has no usable direction and cannot be given a crossing
            // point.
            if (segmentDir.Length < Tolerance.Snap)
                return crossingPoints;

            var segmentBox = new BoundingBox(new[] { startPoint.Point3D, endPoint.Point3D });

            // Collect candidate faces: both endpoint faces + any face the segment bbox touches
            var candidateFaces = new HashSet<Face>();
            if (fromFace != null) candidateFaces.Add(fromFace);
            if (toFace != null) candidateFaces.Add(toFace);
            // Faces whose bounding box touches the segment's box are checked too, so a segment
            // that jumps over a narrow face between its two end faces still finds those
            // boundaries.
            foreach (var kv in facesWithPlanes)
            {
                var face = kv.Key;
                if (face != null && segmentBox.IsOverlappingOrTouching(face.BoundingBox, Tolerance.Snap))
                    candidateFaces.Add(face);
            }

            // Check segment against all edges of candidate faces
            var checkedEdges = new HashSet<Edge>();
            foreach (var face in candidateFaces)
            {
                foreach (var edge in face.Edges)
                {
                    // Edges shared by neighboring faces are intersected only once.
                    if (!checkedEdges.Add(edge))
                        continue;

                    var isOnEdge = IntersectSegmentWithEdge(startPoint, endPoint, currentCurve, edge, out var onEdge);
                    if (isOnEdge.HasValue)
                        crossingPoints.Add((isOnEdge.Value, onEdge, face));
                }
            }

            // Sort by distance along segment, deduplicate
            crossingPoints = crossingPoints
                .OrderBy(c => (c.Item1 - startPoint.Point3D).Length)
                .ToList();

            // After sorting along the segment, crossings within Snap of the previous kept one are
            // dropped; this merges the hits of a shared corner reached through several edges.
            var deduplicated = new List<(Point3D, bool, Face)>();
            foreach (var crossing in crossingPoints)
            {
                if (deduplicated.Count > 0 &&
                    (deduplicated[deduplicated.Count - 1].Item1 - crossing.Item1).LengthSquared <= Tolerance.SnapSquared)
                    continue;
                deduplicated.Add(crossing);
            }

            return deduplicated;
        }

        /// <summary>
        /// Checks if the curve part between two points intersects this edge.
        /// </summary>
        /// <param name="segmentStart">Start of curve segment</param>
        /// <param name="segmentEnd">End of curve segment</param>
        /// <param name="currentCurve">The panel boundary curve containing the segment</param>
        /// <param name="edge">Face edge to intersect with</param>
        /// <param name="onEdge">True if intersection is at one of the endpoints (segmentStart/segmentEnd)</param>
        /// <returns>Intersection point if found, otherwise null</returns>
        private static Point3D? IntersectSegmentWithEdge(CurvePoint segmentStart, CurvePoint segmentEnd, Curve currentCurve, Edge edge, out bool onEdge)
        {
            onEdge = false;
            if (edge?.Curve == null || edge.Start?.Point == null || edge.End?.Point == null)
                return null;

            if (currentCurve != null)
            {
                // Union mesh contains mesh-sourced boundary edges that sample the curve at ~fewer
                // points than projection curves (which get sub-densified at MaxSegmentLengthForCurvedProjection).
                // When a boundary edge endpoint "cuts corners" relative to a densification point, both
                // segmentStart and segmentEnd project onto the boundary edge, but the actual boundary
                // curve crosses through the projection curve between those points — missing both endpoint triggers.
                // Always search the boundary curve for proper crossings, and add interior crossing points;
                // onEdge is only asserted when the crossing lands very near a boundary endpoint.
                var intersections = currentCurve.FindNearestPointsCurveCurve(
                    edge.Curve,
                    100,
                    4,
                    (1e-6),
                    0.04,
                    Tolerance.Snap,
                    out var nearestPointsOnCurve, out var nearestPointsOnEdge, out _, true, true, false);

                foreach (var p1Point in intersections)
                {
                    // The first hit on this segment wins. onEdge is set when either endpoint
                    // already lies on the edge curve within twice Snap.
                    if (currentCurve.IsCurvePointOnCurve(p1Point, segmentStart, segmentEnd, Tolerance.Snap * 2))
                    {
                        if (edge.Curve.IsCurvePointOnCurve(segmentStart, Tolerance.Snap * 2))
                            onEdge = true;
                        else if (edge.Curve.IsCurvePointOnCurve(segmentEnd, Tolerance.Snap * 2))
                            onEdge = true;
                        return p1Point.Point3D;
                    }
                }
                // Also check nearest point pairs that lie close to each other
                for (int i = 0; i < nearestPointsOnCurve.Count; i++)
                {
                    var p1Point = nearestPointsOnCurve[i];
                    // The squared distance is compared against four times SnapSquared, so near
                    // pairs within 2·Snap count as a touch even when no exact intersection was
                    // found.
                    if (p1Point.DistanceToSquared(nearestPointsOnEdge[i]) > Tolerance.SnapSquared * 4)
                        continue;

                    if (currentCurve.IsCurvePointOnCurve(p1Point, segmentStart, segmentEnd, Tolerance.Snap))
                    {
                        // SnapSquared · 5 · 5 is a radius of 5·Snap, which is looser than the test
                        // above, so endpoints a bit away from the boundary still get snapped.
                        if (p1Point.DistanceToSquared(segmentStart) < Tolerance.SnapSquared * 5 * 5)
                            onEdge = true;
                        else if (p1Point.DistanceToSquared(segmentEnd) < Tolerance.SnapSquared * 5 * 5)
                            onEdge = true;
                        // This returns the point on the edge, not the one on the curve, so the
                        // knuckle lands exactly on the face boundary.
                        return nearestPointsOnEdge[i].Point3D;
                    }
                }
            }

            return null;
        }

        override
        public string ToString()
        {
            if (string.IsNullOrWhiteSpace(Name))
                return base.ToString();
            return "Panel: " + Name;
        }

        /// <summary>
        /// Gets surfaces for panel.
        /// </summary>
        /// <returns>Surface instances</returns>
        internal List<Surface> GetSurfacesToCheckIfPointIsOnPanel()
        {
            var surfaceConcepts = GetSurfaceConceptsOnPanel();

            // Created panels from gravity tank bulkheads
            // These panels only have plate topology as surface concept but we still need to project those too. 
            if (surfaceConcepts.Any(s => s.IsCombined()))
                return PlateTopology.GeometryPart.Surfaces.ToList();

            return surfaceConcepts.Select(sc => sc.Surface).ToList();
        }

        public List<Surface> GetSurfaces()
        {
            var surfaces = new List<Surface>();

            // get surfaces of every surface concept in this panel
            foreach (var surfaceConcept in GetSurfaceConceptsOnPanel())
            {
                // Split surfaces take priority over combined sub-surfaces, which take priority
                // over the concept's single surface.
                if (surfaceConcept.SplitSurfaces.Count > 0)
                {
                    surfaces.AddRange(surfaceConcept.SplitSurfaces);
                }
                else if(surfaceConcept.IsCombined(out List<SurfaceConceptBase> subSurfaces))
                {
                    surfaces.AddRange(subSurfaces.Select(subSur => subSur.Surface));
                }
                else
                {
                    surfaces.Add(surfaceConcept.Surface);
                }
            }

            // fallback to RefSurfaces if surfaceConcept does not yet return anything usable (like Surface)
            if (surfaces.Count == 0)
            {
                surfaces.AddRange(RefSurfaces.Select(refSurface => refSurface.Surface));
                LogService.Debug("Did not find surfaces for panel "+Name+". Fallback to RefSurfaces!");
            }

            return surfaces;
        }

        public List<Surface> GetSurfaces(EnumSurfaceFunctionType lev1, EnumSurfaceFunctionTypeLevel2 lev2)
        {
            // Both function-type levels must match.
            return GetSurfaces().Where(s => s.FunctionType == lev1 && s.FunctionTypeLevel2 == lev2).ToList();
        }

        public IEnumerable<ISortableObject> GetSources()
        {
            return GetGeneralUVPathSources(null);
        }
    }
}
