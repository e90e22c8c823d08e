/*
 * Models a surface built from location-plane curves and generated curves, on top of the base
 * surface's curve references. Intersection queries walk the vertices of the first two curve
 * references and collect curves in one of three ways: generated curves ending at points that
 * record the queried surface, a curve obtained from a master node's surface, or rebuilt copies of
 * the curves with a same-concept surface swapped in. Scantlings queries pick an axis and sort
 * order from the location plane, flatness, and the run of the first location-plane or generated
 * curve. Copy and outside-vector helpers keep both curve lists and the outward vector consistent
 * with the base data. Most queries need at least four curve references and otherwise yield null or
 * Undefined.
 */
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.Commons.SurfaceGeometry
{
    /// <summary>
    /// The two curve lists below are separate from the base CurveReferences. Clear, CopyFrom, the
    /// intersection code and the scantlings code all read or rebuild them together, so changing
    /// what one list holds affects all of those paths.
    /// </summary>
    [Serializable]
    public class ConnectionNodeSurface : Surface
    {
        /// <summary>
        /// Curves lying in the location plane. Their points are copied to rebuild intersection
        /// curves, and their first and last entries decide the sort criterion in most scantlings
        /// branches.
        /// </summary>
        public List<CurveReference> LocationPlaneCurves = new List<CurveReference>();
        /// <summary>
        /// Curves generated from the node. Intersection lookups return entries whose first or last
        /// point lies within snap distance of a curve point, and the first and last entries decide
        /// the sort criterion in some scantlings branches.
        /// </summary>
        public List<CurveReference> GeneratedCurves = new List<CurveReference>();

        /// <summary>
        /// Empties the base data and both extra lists, so no curve reference survives from a
        /// previous build.
        /// </summary>
        public override void Clear()
        {
            base.Clear();
            LocationPlaneCurves.Clear();
            GeneratedCurves.Clear();
        }

        /// <summary>
        /// Read from the projection plane of the first curve reference's curve. With fewer than
        /// four curve references the plane is Undefined, and SetOutsideFromShapeOld then falls
        /// through to DefaultHullOutside.
        /// </summary>
        public EnumCoordinate LocationPlane
        {
            get
            {
                if (CurveReferences.Count < 4)
                {
                    return EnumCoordinate.Undefined;
                }
                return EnumProjectionExtensions.ToEnumCoordinate(CurveReferences[0].Curve.ProjectionPlane);
            }
        }

        /// <summary>
        /// Collects curves where intersectionSurface meets this surface, using only the curve
        /// points stored on the vertices of the first two curve references. Vertices of the first
        /// reference are checked both for a direct match and for a same-concept substitute; those
        /// of the second reference only for a direct match. With fewer than four curve references
        /// it returns null rather than an empty list.
        /// </summary>
        protected override List<Curve> GetIntersectionCurvesTypeSpecific(Surface intersectionSurface)
        {
            List<Curve> intersectionCurves = new List<Curve>();

            if (CurveReferences.Count < 4)
            {
                return null;
            }

            foreach (VertexReference vRef in CurveReferences[0].VertexReferences)
            {
                CurvePoint curvePoint;
                // A vertex is skipped when its point belongs to another curve or carries no
                // connection-node info, because both lookups read that info.
                if (!IsOnCurvePoint(vRef, out curvePoint) || curvePoint.ConnectionNodeSurfaceInfo == null)
                {
                    continue;
                }

                LookForIntersectionCurveAtPoint(intersectionSurface, curvePoint, intersectionCurves);

                // This is the only call that can build new curves, so rebuilt copies come only
                // from points on the first curve reference.
                LookForIntersectionCurveWithDifferentSurfaceOnSameConceptAtPoint(intersectionSurface, curvePoint, intersectionCurves);
            }

            foreach (VertexReference vRef in CurveReferences[1].VertexReferences)
            {
                CurvePoint curvePoint;
                if (!IsOnCurvePoint(vRef, out curvePoint) || curvePoint.ConnectionNodeSurfaceInfo == null)
                {
                    continue;
                }
                
                LookForIntersectionCurveAtPoint(intersectionSurface, curvePoint, intersectionCurves);
            }

            return intersectionCurves;
        }

        /// <summary>
        /// Accepts the vertex only when its stored point belongs to the same Curve object the
        /// vertex reference points to, compared by reference; otherwise cp is null.
        /// </summary>
        private bool IsOnCurvePoint(VertexReference vRef, out CurvePoint cp)
        {
            if (vRef.Point.Curve == vRef.CurveReference.Curve)
            {
                cp = vRef.Point;
                return true;
            }
            cp = null;
            return false;
        }

        /// <summary>
        /// Adds curves to intersectionCurves in one of two ways. If the point lists a surface equal
        /// to intersectionSurface, every generated curve with an end within snap distance of the
        /// point is added. Otherwise, if the point has a master node whose surface equals
        /// intersectionSurface, that surface is asked for the curve ending at the master node.
        /// Contains checks keep each Curve only once, since several points can lead to the same
        /// curve.
        /// </summary>
        private void LookForIntersectionCurveAtPoint(Surface intersectionSurface, CurvePoint curvePoint, ICollection<Curve> intersectionCurves)
        {
            if (curvePoint.ConnectionNodeSurfaceInfo.IntersectingSurfaces.Any(s => AreSurfacesEqual(s, intersectionSurface)))
            {
                // Find generated curves whose first or last point is curvePoint, and add these   
                foreach (CurveReference c in GeneratedCurves)
                {
                    // Squared distances are compared with SnapSquared to avoid square roots. A
                    // curve is skipped only when both its first and last point are at or beyond
                    // snap distance. For example, with a snap squared of 1.0, an end 0.5 away
                    // gives 0.25 < 1.0, so the curve is kept.
                    if (((c.Curve.CurvePoints[0].Point3D - curvePoint.Point3D).LengthSquared >= Tolerance.SnapSquared) &&
                        ((c.Curve.CurvePoints[c.Curve.CurvePoints.Count - 1].Point3D - curvePoint.Point3D).LengthSquared >= Tolerance.SnapSquared))
                    {
                        continue;
                    }

                    if (!intersectionCurves.Contains(c.Curve))
                    {
                        intersectionCurves.Add(c.Curve);                    
                    }
                }
            }
            else if (curvePoint.ConnectionNodeSurfaceInfo.MasterNode != null && 
                curvePoint.ConnectionNodeSurfaceInfo.MasterNodeSurface != null &&
                AreSurfacesEqual(curvePoint.ConnectionNodeSurfaceInfo.MasterNodeSurface, intersectionSurface))
            {
                // Delegates to the master node's surface, which searches its own generated curves
                // for one whose first or last point snaps to the master node. A null result means
                // nothing matched, and nothing is added.
                Curve c = curvePoint.ConnectionNodeSurfaceInfo.MasterNodeSurface.GetCurveAtStartLocationPoint(curvePoint.ConnectionNodeSurfaceInfo.MasterNode);
                if (c != null && !intersectionCurves.Contains(c))
                {
                    intersectionCurves.Add(c);
                }
            }
        }

        /// <summary>
        /// If curvePoint has an intersection surface that is not equal to intersectionSurface, but is on the same concept,
        /// then this method will create a copy of the generated curves, where the surface at the curvePoint has been replaced 
        /// by intersectionSurface. These generated curves will be added to intersectionCurves.
        /// </summary>
        private void LookForIntersectionCurveWithDifferentSurfaceOnSameConceptAtPoint(Surface intersectionSurface,
            CurvePoint curvePoint, List<Curve> intersectionCurves)
        {
            Surface surfOnSameConcept;
            // Only the first intersecting surface that differs from intersectionSurface but shares
            // its concept is substituted.
            if (ContainsDifferentIntersectionSurfaceButConnectedToSameConcept(curvePoint, intersectionSurface, out surfOnSameConcept))
            {
                // The position of curvePoint within its own curve. It is passed to BuildCurves and
                // reused below to look up the matching copied vertex in the first copied list.
                int index = curvePoint.Curve.CurvePoints.IndexOf(curvePoint);

                // Create deep copy of vertex list that represent all generated curves.
                List<List<Vertex>> vertexCopies = CreateVerticesFromCurvePoints();

                // The vertice copies contains references to the same curve points as the curves they were copied from,
                // including intersection surfaces. Replace surfOnSameConcept with intersectionSurface in these. 
                ReplaceIntersectionSurfaceWithAnotherOnSameConcept(vertexCopies, surfOnSameConcept, intersectionSurface);

                // Build these copied curves again. This time, the curve copies get the additional curve point at the intersection surface.
                List<Curve> newIntersectingCurves = ConnectionNodeSurfaceBuilder.BuildCurves(
                    "Intersection_" + Name + "_" + intersectionSurface.Name,
                    index, vertexCopies, false, new List<Curve>());

                // The built curves are discarded when building returns null or when the copied
                // vertex at index in the first list does not report a successful snap. A missing
                // info object counts as not snapped, because the null-conditional yields null,
                // which is not true.
                if (newIntersectingCurves == null || vertexCopies[0][index].Point.ConnectionNodeSurfaceInfo?.IsSnapSuccessful != true)
                {
                    return;
                }

                // Segments are created only for accepted curves, which are then appended without a
                // duplicate check.
                newIntersectingCurves.CreateCurveSegments();
                intersectionCurves.AddRange(newIntersectingCurves);
            }
        }

        /// <summary>
        /// Two surfaces count as equal when they are the same object or share a Name, so distinct
        /// objects with equal names match. A null on either side, or on both, gives false.
        /// </summary>
        private static bool AreSurfacesEqual(Surface surface1, Surface surface2)
        {
            if (surface1 == null || surface2 == null)
            {
                return false;
            }

            return surface1 == surface2 || surface1.Name == surface2.Name;
        }

        /// <summary>
        /// Replaces surfOnSameConcept with intersectionSurface in all intersection surface lists of the supplied vertex copies.
        /// </summary>
        private void ReplaceIntersectionSurfaceWithAnotherOnSameConcept(List<List<Vertex>> vertexCopies,
            Surface surfOnSameConcept, Surface intersectionSurface)
        {
            // Flattens every copied vertex list and visits the point of each vertex.
            foreach (CurvePoint cp in vertexCopies.SelectMany(vList => vList).Select(v => v.Point))
            {
                // Points without connection-node info, or whose list does not contain
                // surfOnSameConcept, are left unchanged; Remove both tests for the surface and
                // removes it.
                if (cp.ConnectionNodeSurfaceInfo == null || 
                    !cp.ConnectionNodeSurfaceInfo.IntersectingSurfaces.Remove(surfOnSameConcept))
                {
                    continue;
                }
                
                // The replacement is appended, so its position in the list can differ from the
                // position of the removed surface.
                cp.ConnectionNodeSurfaceInfo.IntersectingSurfaces.Add(intersectionSurface);
            }
        }

        /// <summary>
        /// Finds the first intersecting surface at curvePoint that
        /// AreSurfacesDifferentButConnectedToSameConcept accepts. A null point, null info or null
        /// intersectionSurface gives false with a null out value.
        /// </summary>
        private static bool ContainsDifferentIntersectionSurfaceButConnectedToSameConcept(
            CurvePoint curvePoint, Surface intersectionSurface, out Surface surface)
        {
            if (curvePoint?.ConnectionNodeSurfaceInfo == null || intersectionSurface == null)
            {
                surface = null;
                return false;
            }
            surface = curvePoint.ConnectionNodeSurfaceInfo.IntersectingSurfaces.FirstOrDefault(
                s => AreSurfacesDifferentButConnectedToSameConcept(s, intersectionSurface));
            return  surface != null;
        }

        /// <summary>
        /// Builds one vertex list per location-plane curve, in list order, with one vertex per
        /// curve point. Each vertex holds a single VertexReference whose point is a new CurvePoint
        /// constructed from the original, so the source curves' point objects are not used as the
        /// vertices' points.
        /// </summary>
        private List<List<Vertex>> CreateVerticesFromCurvePoints()
        {
            List<List<Vertex>> vertexLists = new List<List<Vertex>>();

            foreach (CurveReference cRef in LocationPlaneCurves)
            {
                List<Vertex> vertices = new List<Vertex>();
                vertexLists.Add(vertices);

                foreach (CurvePoint cPoint in cRef.Curve.CurvePoints)
                {
                    Vertex v = new Vertex();
                    v.VertexReferences.Add(new VertexReference { Point = new CurvePoint(cPoint) });
                    vertices.Add(v);
                }
            }

            return vertexLists;
        }

        /// <summary>
        /// Requires both surfaces to be present and not equal by reference or name, then compares
        /// ParentConceptScriptableName with string equality. Two null concept names therefore also
        /// count as the same concept.
        /// </summary>
        private static bool AreSurfacesDifferentButConnectedToSameConcept(Surface surface1, Surface surface2)
        {
            if (surface1 == null || surface2 == null || AreSurfacesEqual(surface1, surface2))
            {
                return false;
            }

            return surface1.ParentConceptScriptableName == surface2.ParentConceptScriptableName;
        }

        /// <summary>
        /// Scantlings direction and these parameters have a straight forward relationship for a flat surface. 
        /// This method does mostly follows this logic.
        /// </summary>
        /// <param name="scantlingsDirection">Input</param>
        /// <param name="isEndCurve">Input if Scantlings direction is or should be along the location plane</param>
        /// <param name="findOrthogonalDirection">Input if Scantlings direction should be given for orthogonal surface direction</param>
        /// <param name="axis">Output</param>
        /// <param name="sortCriterion">Output</param>
        public override void GetScantlingsAxisAndSortCriterion(
            EnumScantlingsDirection scantlingsDirection, bool isEndCurve, bool findOrthogonalDirection, out EnumCoordinate axis,
            out EnumSortCriterion sortCriterion)
        {
            // Both outputs start as Undefined. They stay Undefined when there are fewer than four
            // curve references, when the plane is Undefined, or when scantlingsDirection is
            // Undefined.
            axis = EnumCoordinate.Undefined;
            sortCriterion = EnumSortCriterion.Undefined;

            if (CurveReferences.Count < 4)
            {
                return;
            }

            // Planes are tested in a fixed order: an X plane that is almost flat on X first, then
            // any other X plane, then Y and then Z. In this flat-X branch the chosen axis, not
            // LocationPlane, is passed as the location to GetScantlingsSortCriterionFromCurves.
            // For example, orthogonal Transverse sets axis Z, so the X and Y run of the first
            // location-plane curve decides the sort criterion.
            if (LocationPlane == EnumCoordinate.X && IsAlmostFlatOnX())
            {
                if (findOrthogonalDirection)
                {
                    switch (scantlingsDirection)
                    {
                        case EnumScantlingsDirection.Undefined:
                            break; // Nothing to do here
                        case EnumScantlingsDirection.Transverse:
                            axis = EnumCoordinate.Z;
                            GetScantlingsSortCriterionFromCurves(
                                axis, new List<CurveReference> { LocationPlaneCurves[0], LocationPlaneCurves.Last() }, out sortCriterion);
                            break;
                        case EnumScantlingsDirection.Longitudinal:
                        case EnumScantlingsDirection.Vertical:
                            axis = EnumCoordinate.Y;
                            GetScantlingsSortCriterionFromCurves(
                                 axis, new List<CurveReference> { GeneratedCurves[0], GeneratedCurves.Last() }, out sortCriterion);
                            break;
                        default:
                            throw new ArgumentOutOfRangeException(nameof(scantlingsDirection), scantlingsDirection, null);
                    }

                    return;
                }

                // find non-orthogonal direction
                switch (scantlingsDirection)
                {
                    case EnumScantlingsDirection.Undefined:
                        break; // Nothing to do here
                    case EnumScantlingsDirection.Longitudinal:
                    case EnumScantlingsDirection.Vertical:
                        axis = EnumCoordinate.Z;
                        GetScantlingsSortCriterionFromCurves(
                            axis, new List<CurveReference> { LocationPlaneCurves[0], LocationPlaneCurves.Last() }, out sortCriterion);
                        break;
                    case EnumScantlingsDirection.Transverse:
                        axis = EnumCoordinate.Y;
                        GetScantlingsSortCriterionFromCurves(
                             axis, new List<CurveReference> { GeneratedCurves[0], GeneratedCurves.Last() }, out sortCriterion);
                        break;
                    default:
                        throw new ArgumentOutOfRangeException(nameof(scantlingsDirection), scantlingsDirection, null);
                }

                return;
            }

            // For a non-flat X plane the curves are measured with location X, so their Y and Z run
            // decides the sort criterion.
            if (LocationPlane == EnumCoordinate.X)
            {
                if (findOrthogonalDirection)
                {
                    switch (scantlingsDirection)
                    {
                        case EnumScantlingsDirection.Undefined:
                            break; // Nothing to do here
                        case EnumScantlingsDirection.Longitudinal:
                            // Longitudinal here picks between Y and Z. For an end curve, the
                            // dominant run of the first location-plane curve decides; otherwise
                            // flatness on Y gives Z, and anything else gives Y. Example:
                            // isEndCurve with a run from (0,0,0) to (0,1,4) gives IncreasingZ, so
                            // the axis is Z. The sort criterion itself is then IncreasingX, taken
                            // from the plane rather than from the run.
                            GetScantlingsSortCriterionFromCurves(
                                LocationPlane, new List<CurveReference> { LocationPlaneCurves[0], LocationPlaneCurves.Last() }, out EnumSortCriterion sortCriterionOr);

                            if (isEndCurve && (sortCriterionOr == EnumSortCriterion.DecreasingY || sortCriterionOr == EnumSortCriterion.IncreasingY))
                            {
                                axis = EnumCoordinate.Y;
                            }
                            else if (isEndCurve && (sortCriterionOr == EnumSortCriterion.DecreasingZ || sortCriterionOr == EnumSortCriterion.IncreasingZ))
                            {
                                axis = EnumCoordinate.Z;
                            }
                            else if (IsAlmostFlatOnY())
                            {
                                axis = EnumCoordinate.Z;
                            }
                            else
                            {
                                axis = EnumCoordinate.Y;
                            }

                            sortCriterion = GetSortCriterionFromLocationPlane();
                            break;
                        case EnumScantlingsDirection.Transverse:
                        case EnumScantlingsDirection.Vertical:
                            // Transverse and Vertical both use axis X, with the sort criterion
                            // taken from the run of the generated curves.
                            axis = EnumCoordinate.X;
                            GetScantlingsSortCriterionFromCurves(
                                 LocationPlane, new List<CurveReference> { GeneratedCurves[0], GeneratedCurves.Last() }, out sortCriterion);
                            break;
                        default:
                            throw new ArgumentOutOfRangeException(nameof(scantlingsDirection), scantlingsDirection, null);
                    }

                    return;
                }

                // find non-orthogonal direction
                switch (scantlingsDirection)
                {
                    case EnumScantlingsDirection.Undefined:
                        break; // Nothing to do here
                    case EnumScantlingsDirection.Longitudinal:
                        axis = EnumCoordinate.X;
                        GetScantlingsSortCriterionFromCurves(
                            LocationPlane, new List<CurveReference> { LocationPlaneCurves[0], LocationPlaneCurves.Last() }, out sortCriterion);
                        break;
                    // Uses the same axis choice as the orthogonal Longitudinal case above, applied
                    // here to Transverse.
                    case EnumScantlingsDirection.Transverse:
                        GetScantlingsSortCriterionFromCurves(
                            LocationPlane, new List<CurveReference> { LocationPlaneCurves[0], LocationPlaneCurves.Last() }, out EnumSortCriterion sortCriterionOr);

                        if (isEndCurve && (sortCriterionOr == EnumSortCriterion.DecreasingY || sortCriterionOr == EnumSortCriterion.IncreasingY))
                        {
                            axis = EnumCoordinate.Y;
                        }
                        else if (isEndCurve && (sortCriterionOr == EnumSortCriterion.DecreasingZ || sortCriterionOr == EnumSortCriterion.IncreasingZ))
                        {
                            axis = EnumCoordinate.Z;
                        }
                        else if (IsAlmostFlatOnY())
                        {
                            axis = EnumCoordinate.Z;
                        }
                        else
                        {
                            axis = EnumCoordinate.Y;
                        }

                        sortCriterion = GetSortCriterionFromLocationPlane();
                        break;
                    // Vertical takes axis Z and the plane's increasing order without inspecting
                    // any curve.
                    case EnumScantlingsDirection.Vertical:
                        axis = EnumCoordinate.Z;
                        sortCriterion = GetSortCriterionFromLocationPlane();
                        break;
                    default:
                        throw new ArgumentOutOfRangeException(nameof(scantlingsDirection), scantlingsDirection, null);
                }

                return;
            }

            // For Y and Z planes only Undefined and Longitudinal are handled. Transverse or
            // Vertical throws ArgumentOutOfRangeException in both the orthogonal and the
            // non-orthogonal branch.
            if (LocationPlane == EnumCoordinate.Y)
            {
                if (findOrthogonalDirection)
                {
                    switch (scantlingsDirection)
                    {
                        case EnumScantlingsDirection.Undefined:
                            break; // Nothing to do here
                        // An end-curve run along X or Z picks that axis; otherwise flatness on X
                        // gives Z, and anything else gives X.
                        case EnumScantlingsDirection.Longitudinal:
                            GetScantlingsSortCriterionFromCurves(
                                LocationPlane, new List<CurveReference> { LocationPlaneCurves[0], LocationPlaneCurves.Last() }, out EnumSortCriterion sortCriterionOr);

                            if (isEndCurve && (sortCriterionOr == EnumSortCriterion.DecreasingX || sortCriterionOr == EnumSortCriterion.IncreasingX))
                            {
                                axis = EnumCoordinate.X;
                            }
                            else if (isEndCurve && (sortCriterionOr == EnumSortCriterion.DecreasingZ || sortCriterionOr == EnumSortCriterion.IncreasingZ))
                            {
                                axis = EnumCoordinate.Z;
                            }
                            else if (IsAlmostFlatOnX())
                            {
                                axis = EnumCoordinate.Z;
                            }
                            else
                            {
                                axis = EnumCoordinate.X;
                            }

                            sortCriterion = GetSortCriterionFromLocationPlane();
                            break;
                        default:
                            throw new ArgumentOutOfRangeException(nameof(scantlingsDirection), scantlingsDirection, null);
                    }

                    return;
                }

                switch (scantlingsDirection)
                {
                    case EnumScantlingsDirection.Undefined:
                        break; // Nothing to do here
                    // Non-orthogonal Longitudinal on a Y plane uses the plane's own axis.
                    case EnumScantlingsDirection.Longitudinal:
                        axis = EnumCoordinate.Y;
                        GetScantlingsSortCriterionFromCurves(
                            LocationPlane, new List<CurveReference> { LocationPlaneCurves[0], LocationPlaneCurves.Last() }, out sortCriterion);
                        break;
                    default:
                        throw new ArgumentOutOfRangeException(nameof(scantlingsDirection), scantlingsDirection, null);
                }
                return;
            }

            if (LocationPlane == EnumCoordinate.Z)
            {
                if (findOrthogonalDirection)
                {
                    switch (scantlingsDirection)
                    {
                        case EnumScantlingsDirection.Undefined:
                            break; // Nothing to do here
                        case EnumScantlingsDirection.Longitudinal:
                            // An end-curve run along X or Y picks that axis; otherwise flatness on
                            // X gives Y, and anything else gives X.
                            GetScantlingsSortCriterionFromCurves(
                                LocationPlane, new List<CurveReference> { LocationPlaneCurves[0], LocationPlaneCurves.Last() }, out EnumSortCriterion sortCriterionOr);

                            if (isEndCurve && (sortCriterionOr == EnumSortCriterion.DecreasingX || sortCriterionOr == EnumSortCriterion.IncreasingX))
                            {
                                axis = EnumCoordinate.X;
                            }
                            else if (isEndCurve && (sortCriterionOr == EnumSortCriterion.DecreasingY || sortCriterionOr == EnumSortCriterion.IncreasingY))
                            {
                                axis = EnumCoordinate.Y;
                            }
                            else if (IsAlmostFlatOnX())
                            {
                                axis = EnumCoordinate.Y;
                            }
                            else
                            {
                                axis = EnumCoordinate.X;
                            }

                            sortCriterion = GetSortCriterionFromLocationPlane();
                            break;
                        default:
                            throw new ArgumentOutOfRangeException(nameof(scantlingsDirection), scantlingsDirection, null);
                    }

                    return;
                }

                switch (scantlingsDirection)
                {
                    case EnumScantlingsDirection.Undefined:
                        break; // Nothing to do here
                    // Non-orthogonal Longitudinal on a Z plane uses the plane's own axis.
                    case EnumScantlingsDirection.Longitudinal:
                        axis = EnumCoordinate.Z;
                        GetScantlingsSortCriterionFromCurves(
                            LocationPlane, new List<CurveReference> { LocationPlaneCurves[0], LocationPlaneCurves.Last() }, out sortCriterion);
                        break;
                    default:
                        throw new ArgumentOutOfRangeException(nameof(scantlingsDirection), scantlingsDirection, null);
                }
                return;
            }
        }

        /// <summary>
        /// Returns the start point of the first edge that has at least one face. It falls back to
        /// the curve's first point when there are no edges or no edge has faces, and returns null
        /// for a missing or empty curve.
        /// </summary>
        private static CurvePoint GetFirstRelevantPointOnCurveRef(CurveReference cRef)
        {
            if (cRef.Curve == null || cRef.Curve.CurvePoints.Count == 0)
            {
                return null;
            }

            if (cRef.Edges.Count == 0)
            {
                return cRef.Curve.CurvePoints.First();
            }

            // Try find a start point for Curve connected to a face
            Edge edge = cRef.Edges.FirstOrDefault(e => e.NumberOfFaces > 0);
            return edge == null ? cRef.Curve.CurvePoints.First() : edge.GetStartPoint();
        }

        /// <summary>
        /// Mirrors GetFirstRelevantPointOnCurveRef: it returns the end point of the last edge with
        /// a face, or else the curve's last point.
        /// </summary>
        private static CurvePoint GetLastRelevantPointOnCurveRef(CurveReference cRef)
        {
            if (cRef.Curve == null || cRef.Curve.CurvePoints.Count == 0)
            {
                return null;
            }

            if (cRef.Edges.Count == 0)
            {
                return cRef.Curve.CurvePoints.Last();
            }

            // Try find an end point for Curve connected to a face
            Edge edge = cRef.Edges.LastOrDefault(e => e.NumberOfFaces > 0);
            return edge == null ? cRef.Curve.CurvePoints.Last() : edge.GetEndPoint();
        }

        /// <summary>
        /// Classifies the run of the first curve within the plane named by location. Whichever of
        /// the other two coordinates changes more wins, and its sign picks Increasing or
        /// Decreasing. The last curve must have edges and resolvable end points, but its
        /// coordinates are not compared. Fewer than two curves, a curve without edges, or a missing
        /// end point leaves Undefined.
        /// </summary>
        private static void GetScantlingsSortCriterionFromCurves(EnumCoordinate location, List<CurveReference> curves, out EnumSortCriterion sortCriterion)
        {
            sortCriterion = EnumSortCriterion.Undefined;

            if (curves.Count < 2)
            {
                return;
            }

            CurveReference curve1 = curves.First();
            CurveReference curve2 = curves.Last();
            if (curve1.Edges.Count == 0 || curve2.Edges.Count == 0)
            {
                return;
            }

            // The first and last point for the curve reference. This may be different from the first and last point on its edges
            CurvePoint cp1Start = GetFirstRelevantPointOnCurveRef(curve1);
            CurvePoint cp1End = GetLastRelevantPointOnCurveRef(curve1);
            CurvePoint cp2Start = GetFirstRelevantPointOnCurveRef(curve2);
            CurvePoint cp2End = GetLastRelevantPointOnCurveRef(curve2);
            if (cp1Start == null || cp1End == null || cp2Start == null || cp2End == null)
            {
                return;
            }

            if (location == EnumCoordinate.X)
            {
                double deltaY = cp1End.Y - cp1Start.Y;
                double deltaZ = cp1End.Z - cp1Start.Z;
                // Ties go to the second coordinate. With deltaY 3 and deltaZ -3, the first two
                // tests fail and DecreasingZ results. No change in either coordinate leaves
                // Undefined.
                if (Math.Abs(deltaY) > Math.Abs(deltaZ) && deltaY > 0.0) { sortCriterion = EnumSortCriterion.IncreasingY; }
                else if (Math.Abs(deltaY) > Math.Abs(deltaZ) && deltaY < 0.0) { sortCriterion = EnumSortCriterion.DecreasingY; }
                else if (deltaZ > 0.0) { sortCriterion = EnumSortCriterion.IncreasingZ; }
                else if (deltaZ < 0.0) { sortCriterion = EnumSortCriterion.DecreasingZ; }
            }
            else if (location == EnumCoordinate.Y)
            {
                double deltaX = cp1End.X - cp1Start.X;
                double deltaZ = cp1End.Z - cp1Start.Z;
                if (Math.Abs(deltaX) > Math.Abs(deltaZ) && deltaX > 0.0) { sortCriterion = EnumSortCriterion.IncreasingX; }
                else if (Math.Abs(deltaX) > Math.Abs(deltaZ) && deltaX < 0.0) { sortCriterion = EnumSortCriterion.DecreasingX; }
                else if (deltaZ > 0.0) { sortCriterion = EnumSortCriterion.IncreasingZ; }
                else if (deltaZ < 0.0) { sortCriterion = EnumSortCriterion.DecreasingZ; }
            }
            else if (location == EnumCoordinate.Z)
            {
                double deltaX = cp1End.X - cp1Start.X;
                double deltaY = cp1End.Y - cp1Start.Y;
                if (Math.Abs(deltaX) > Math.Abs(deltaY) && deltaX > 0.0) { sortCriterion = EnumSortCriterion.IncreasingX; }
                else if (Math.Abs(deltaX) > Math.Abs(deltaY) && deltaX < 0.0) { sortCriterion = EnumSortCriterion.DecreasingX; }
                else if (deltaY > 0.0) { sortCriterion = EnumSortCriterion.IncreasingY; }
                else if (deltaY < 0.0) { sortCriterion = EnumSortCriterion.DecreasingY; }
            }
        }

        /// <summary>
        /// Maps the plane to increasing order along its own axis. Undefined passes through, and any
        /// other enum value throws.
        /// </summary>
        private EnumSortCriterion GetSortCriterionFromLocationPlane()
        {
            switch (LocationPlane)
            {
                case EnumCoordinate.X: return EnumSortCriterion.IncreasingX;
                case EnumCoordinate.Y: return EnumSortCriterion.IncreasingY;
                case EnumCoordinate.Z: return EnumSortCriterion.IncreasingZ;
                case EnumCoordinate.Undefined: return EnumSortCriterion.Undefined;
                default:
                    throw new ArgumentOutOfRangeException(nameof(LocationPlane), LocationPlane, null);
            }
        }

        /// <summary>
        /// Finds the generated curve that starts at the locationPoint.
        /// </summary>
        public Curve GetCurveAtStartLocationPoint(CurvePoint locationPoint)
        {
            // Either end counts as a match. The first generated curve, in list order, whose first
            // or last point is strictly within snap distance is returned. Curves without points
            // are skipped, and null means no curve matched.
            foreach (Curve curve in GeneratedCurves.Select(cRef => cRef.Curve))
            {
                if (curve.CurvePoints.Any())
                {
                    if (curve.CurvePoints.First().DistanceToSquared(locationPoint) < Tolerance.SnapSquared ||
                        curve.CurvePoints.Last().DistanceToSquared(locationPoint) < Tolerance.SnapSquared)
                    {
                        return curve;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Makes this object into a copy of surfToCopy, except for the name, that is left unchanged. 
        /// The given transformation is applied to all coordinate-points.
        /// </summary>
        public void CopyFrom(ConnectionNodeSurface surfToCopy, TransformationInfo transInfo)
        {
            // A null source leaves this surface unchanged.
            if (surfToCopy == null)
            {
                return;
            }

            // The same map passed to the base copy is queried below. A source reference with no
            // entry is left out of the copied list, and entries are appended in source order
            // without clearing what the lists already hold.
            CopyMapping map = new CopyMapping();
            CopyFrom(surfToCopy, transInfo, null, map);

            foreach (CurveReference cRef in surfToCopy.LocationPlaneCurves)
            {
                CurveReference cCopy;
                if (map.TryGetCopy(cRef, out cCopy))
                {
                    LocationPlaneCurves.Add(cCopy);
                }
            }

            foreach (CurveReference cRef in surfToCopy.GeneratedCurves)
            {
                CurveReference cCopy;
                if (map.TryGetCopy(cRef, out cCopy))
                {
                    GeneratedCurves.Add(cCopy);
                }
            }
        }

        /// <summary>
        /// The copy is named newName and takes this surface's DisplayName. It is added to part's
        /// surfaces before its curves are copied, and a null part leaves it unattached.
        /// </summary>
        public override Surface CreateCopy(GeometryPart part, string newName, TransformationInfo transInfo)
        {
            ConnectionNodeSurface response = new ConnectionNodeSurface
            {
                Name = newName,
                DisplayName = DisplayName,
                GeometryPart = part
            };
            if (part != null)
                part.Surfaces.Add(response);

            response.CopyFrom(this, transInfo);

            return response;
        }

        /// <summary>
        /// A non-zero Outside is kept as it is. Otherwise one is derived from the shape, and for a
        /// surface on the starboard side its Y is negated. Example: a derived (0,1,0) becomes
        /// (0,-1,0).
        /// </summary>
        public override void SetOutsideAutomatically()
        {
            if (Outside.LengthSquared > Tolerance.Snap)
            {
                return;                             // do not set Outside if it has already been assigned by user
            }

            SetOutsideFromShapeOld();

            if (IsAtStarBoardSide(false))
            {
                Outside = new OBBEBEX.One.Geometry.Vector3D(Outside.X, -Outside.Y, Outside.Z);
            }
        }

        /// <summary>
        /// Tries the function-type vector first and keeps it if it is longer than snap distance.
        /// Otherwise it picks a unit axis vector from the location plane and flatness, testing the
        /// pairs in the order shown, so an X plane that is flat on both Y and Z gets (0,1,0).
        /// Anything unmatched, including an Undefined plane, gets DefaultHullOutside.
        /// </summary>
        private void SetOutsideFromShapeOld()
        {
            Outside = OutsideVectorFromFunctionType();
            if (Outside.LengthSquared > Tolerance.SnapSquared)
            {
                return;
            }
            if ((LocationPlane == EnumCoordinate.X) && IsAlmostFlatOnY())
            {
                Outside = new OBBEBEX.One.Geometry.Vector3D(0.0, 1.0, 0.0);
            }
            else if ((LocationPlane == EnumCoordinate.X) && IsAlmostFlatOnZ())
            {
                Outside = new OBBEBEX.One.Geometry.Vector3D(0.0, 0.0, 1.0);
            }
            else if ((LocationPlane == EnumCoordinate.Y) && IsAlmostFlatOnX())
            {
                Outside = new OBBEBEX.One.Geometry.Vector3D(1.0, 0.0, 0.0);
            }
            else if ((LocationPlane == EnumCoordinate.Y) && IsAlmostFlatOnZ())
            {
                Outside = new OBBEBEX.One.Geometry.Vector3D(0.0, 0.0, 1.0);
            }
            else if ((LocationPlane == EnumCoordinate.Z) && IsAlmostFlatOnX())
            {
                Outside = new OBBEBEX.One.Geometry.Vector3D(1.0, 0.0, 0.0);
            }
            else if ((LocationPlane == EnumCoordinate.Z) && IsAlmostFlatOnY())
            {
                Outside = new OBBEBEX.One.Geometry.Vector3D(0.0, 1.0, 0.0);
            }
            else
            {
                Outside = DefaultHullOutside;
            }
        }
    }
}
