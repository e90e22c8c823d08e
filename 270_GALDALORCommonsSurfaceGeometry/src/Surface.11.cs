/*
 * Merges transformed sub-surfaces into one combined surface and answers orientation questions
 * about a surface for scantling extraction, UV mapping and 2D projection. PrepareCombined
 * regenerates each sub-surface's produced surface. It then splits one-face boundary edges wherever
 * a boundary vertex of another sub-surface lies on them, and copies curve references, vertices,
 * faces and edges into this surface, skipping curves that are already present. The same edge
 * splitting can be run against a single other surface through the public method. The remaining
 * methods classify the surface by its bounding-box extents and face normals to choose a scantling
 * axis and sort order, a UV plane, or a Projection2D normal and origin. Port, starboard and
 * centre-line checks decide which corner of the box becomes the origin and when a Y sort order is
 * reversed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.SurfaceGeometry.Helpers;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;
// ReSharper disable InconsistentNaming

namespace GALDALOR.Commons.SurfaceGeometry
{
    public partial class Surface : GALDALOR.Commons.Plugin.Interfaces.ISurface
    {
        /// <summary>
        /// Copies one sub-surface's topology into this combined surface. Curve references are
        /// recreated so that they point at this surface, but they keep the same Curve and edge
        /// objects. Vertices, faces and edges are added as the same instances, so the sub-surface
        /// and the combined surface share geometry afterwards. A null surface is ignored.
        /// </summary>
        protected void AddCurvesFacesAndEdgesToCombinedSurface(Surface sur)
        {
            if (sur == null)
                return;

            // An Outside vector whose squared length is below snap tolerance counts as unset, so
            // the first merged sub-surface supplies it while it is still unset.
            if (Outside.LengthSquared < Tolerance.Snap)
                Outside = sur.Outside;

            foreach (CurveReference cRef in sur.CurveReferences)
            {
                CurveReference equalCurveRef;
                // A curve is skipped when it, or a matching curve, is already here. When the match
                // is by name and geometry, equalCurveRef holds the existing reference and the
                // limit names are merged both ways, so both curve objects end up with the union of
                // the names.
                if (!CanAddCurveToCombinedSurface(cRef, out equalCurveRef))
                {
                    //The curve consists of multiple subsurfaces
                    //Make sure the limitNames are added to both.
                    equalCurveRef?.Curve.AddLimitNames(cRef.Curve.LimitNames);
                    if (equalCurveRef != null)
                        cRef.Curve.AddLimitNames(equalCurveRef.Curve.LimitNames);
                    continue;
                }

                // Only the reference object is new; the Curve and the edges listed in it are the
                // sub-surface's own objects.
                CurveReference newCurveRef = new CurveReference(){Curve = cRef.Curve, Surface = this};
                newCurveRef.Edges.AddRange(cRef.Edges);
                CurveReferences.Add(newCurveRef);
            }

            foreach (Vertex vertex in sur.Vertices)
            {
                Vertices.AddVertex(vertex);
            }
            foreach (Face face in sur.Faces)
            {
                Faces.Add(face);
            }
            // Edges are added even for curves skipped above, because only curve references are
            // filtered for duplicates.
            Edges.AddRange(sur.Edges);
        }

        /// <summary>
        /// Scans the existing references in order and stops at the first match. It returns false
        /// for the same reference object or for a reference to the same Curve instance, leaving
        /// equalCurveRef null in both cases. It also returns false for a reference with an equal
        /// CurveName whose curve IsEqualTo the new one, and that case sets equalCurveRef. It
        /// returns true only when no existing reference matches.
        /// </summary>
        private bool CanAddCurveToCombinedSurface(CurveReference cRef, out CurveReference equalCurveRef)
        {
            equalCurveRef = null;
            foreach (CurveReference onlyOne in CurveReferences)
            {
                if (onlyOne == cRef)
                    return false;
                if (onlyOne.Curve == cRef.Curve)
                    return false;
                if (onlyOne.CurveName == cRef.CurveName && onlyOne.Curve.IsEqualTo(cRef.Curve))
                {
                    equalCurveRef = onlyOne;
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Rebuilds the combined surface from scratch, so the step order matters: clear, regenerate
        /// the sub-surfaces, split overlapping boundary edges, merge, then set the function type.
        /// </summary>
        protected void PrepareCombined()
        {
            Vertices.Clear();
            Faces.Clear();
            Edges.Clear();

            // Each produced surface has to be regenerated first, because the splitting and merging
            // below read ProducedSurface.
            foreach (TransformedSurface transformedSur in _surfacesToCombine)
            {
                transformedSur.GenerateProducedSurface();
            }

            // Splitting runs on the produced sub-surfaces before the merge, so the combined
            // surface receives edges and faces that are already split.
            HandleOverlappingEdgesOnSubSurfaceBoundaries();

            AddCurvesFacesAndEdgesToCombinedSurface();

            SetFunctionTypeCombinedSurface();
            // The stored box is dropped after the merge so that no box computed before the rebuild
            // is kept.
            _boundingBox = null;
        }

        private void AddCurvesFacesAndEdgesToCombinedSurface()
        {
            foreach (TransformedSurface transformedSur in _surfacesToCombine)
            {
                AddCurvesFacesAndEdgesToCombinedSurface(transformedSur.ProducedSurface);
            }
        }

        /// <summary>
        /// Splits this surface's boundary edges wherever a boundary vertex of otherSurface lies on
        /// them, then passes the new pieces to HandleNewSplitEdges.
        /// </summary>
        public void HandleOverlappingEdgesOnSurfaceBoundaries(Surface otherSurface)
        {
            HashSet<Face> splittedFaces = new HashSet<Face>();
            List<Edge> allSplittedEdges = new List<Edge>();
            List<Surface> otherSurfaces = new List<Surface>(){otherSurface};
            // Boundary edges are those with exactly one face. ToArray fixes the list before any
            // splitting starts, so the loop only sees edges that existed at the start.
            foreach (Edge boundaryEdge in Edges.Where(e => e.NumberOfFaces == 1).ToArray())
            {
                if (TrySplitEdgeOnSurfaceBoundaries(boundaryEdge, otherSurfaces, out var splitEdges))
                {
                    // A boundary edge has exactly one face, so First is that face. The face swaps
                    // the original edge for its pieces and each piece is given the face, which
                    // keeps the face-to-edge links consistent in both directions.
                    Face face = boundaryEdge.Faces.First();
                    face.Edges.Remove(boundaryEdge);
                    face.Edges.AddRange(splitEdges);
                    boundaryEdge.RemoveFace(face);
                    foreach (Edge splitEdge in splitEdges)
                    {
                        splitEdge.AddFace(face);
                    }
                    allSplittedEdges.AddRange(splitEdges);
                    // Only planar faces are collected here, whereas the sub-surface variant
                    // collects every face it split.
                    if (face.IsPlane)
                        splittedFaces.Add(face);
                }
            }

            // The HashSet removes duplicate curve references, because several pieces of the same
            // curve share one reference.
            var differentCurveReferences =new HashSet<CurveReference>(allSplittedEdges.Select(e => e.CurveReference)).ToList();
            HandleNewSplitEdges(differentCurveReferences, allSplittedEdges, splittedFaces);
        }

        /// <summary>
        /// Works like the public variant, but tests each produced sub-surface against all the
        /// others. The sub-surface that owns the edge does the split, so new vertices are added to
        /// that sub-surface's Vertices.
        /// </summary>
        private void HandleOverlappingEdgesOnSubSurfaceBoundaries()
        {
            HashSet<Face> splittedFaces = new HashSet<Face>();
            List<Edge> allSplittedEdges = new List<Edge>();
            // The array includes every sub-surface; TrySplitEdgeOnSurfaceBoundaries skips the
            // caller's own surface by comparing references.
            Surface[] otherSurfaces = _surfacesToCombine.Select(a => a.ProducedSurface).ToArray();
            foreach (var subSur in otherSurfaces)
            {
                foreach (Edge boundaryEdge in subSur.Edges.Where(e => e.NumberOfFaces == 1).ToArray())
                {
                    if (subSur.TrySplitEdgeOnSurfaceBoundaries(boundaryEdge, otherSurfaces, out var splitEdges))
                    {
                        Face face = boundaryEdge.Faces.First();
                        face.Edges.Remove(boundaryEdge);
                        face.Edges.AddRange(splitEdges);
                        boundaryEdge.RemoveFace(face);
                        foreach (Edge splitEdge in splitEdges)
                        {
                            splitEdge.AddFace(face);
                        }
                        allSplittedEdges.AddRange(splitEdges);
                        splittedFaces.Add(face);
                    }
                }
            }

            var differentCurveReferences =new HashSet<CurveReference>(allSplittedEdges.Select(e => e.CurveReference)).ToList();
            HandleNewSplitEdges(differentCurveReferences, allSplittedEdges, splittedFaces);
        }

        private bool TrySplitEdgeOnSurfaceBoundaries(Edge boundaryEdge, IEnumerable<Surface> otherSurfaces, out List<Edge> splitEdges)
        {
            // The edge's bounding box, checked with a 0.2 margin, is a cheap filter that runs
            // before the exact on-edge test against Tolerance.Snap.
            BoundingBox edgeBoundingBox = boundaryEdge.GetBoundingBox(true);
            List<Edge> edges = new List<Edge>() { boundaryEdge };
            foreach (Surface otherSurface in otherSurfaces)
            {
                if (this == otherSurface)
                    continue;

                foreach (Vertex vertex in otherSurface.GetVerticesOnBoundary())
                {
                    if (edgeBoundingBox.Includes(vertex.Point.Point3D, 0.2))
                    {
                        // The loop runs backwards, so removing index i and appending the two
                        // pieces at the end leaves the unvisited lower indices where they are. The
                        // appended pieces are not retested for this vertex, but later vertices do
                        // test them, so one edge can be split several times.
                        for (int i = edges.Count - 1; i >= 0; i--)
                        {
                            Edge edge = edges[i];
                            // A vertex that coincides with an end of the piece would not split it,
                            // so it is passed over.
                            if (vertex.SamePos(edge.Start.Point) || vertex.SamePos(edge.End.Point))
                                continue;

                            if (edge.IsPointOnEdge(vertex.Point.Point3D, Tolerance.Snap))
                            {
                                // For a TVertex, the sub-vertex that best fits this edge's curve
                                // is used instead of the composite vertex.
                                Vertex bestVertex = vertex is TVertex tVertex ? GetBestSubVertexForCurve(tVertex, edge.Curve) : vertex;
                                // The vertex is first registered on the edge's curve reference;
                                // the returned reference supplies the vertex and point that are
                                // added to this surface. The point is recorded in the curve's
                                // IntersectionReferences only when it is not already there.
                                VertexReference vertexRef = edge.CurveReference.UpdateVertexReference(bestVertex.Point, bestVertex, true);
                                Vertices.AddVertex(vertexRef.Vertex, vertexRef.Point);
                                edge.Curve.IntersectionReferences.AddIfValueNotExisting(bestVertex.Point);
                                Tuple<Edge, Edge> tuple = SplitIntersectingEdge(vertexRef, edge.CurveReference, edge);
                                // A null tuple means no split took place, and the edge stays in
                                // the list unchanged.
                                if (tuple != null)
                                {
                                    edges.Add(tuple.Item1);
                                    edges.Add(tuple.Item2);
                                    edges.RemoveAt(i);
                                }
                            }
                        }
                    }
                }
            }

            splitEdges = edges;
            // Example: an edge A–B with one other-surface vertex P strictly inside yields two
            // pieces, A–P and P–B, so the count is 2 and the result is true. With no split the
            // list holds only the original edge and the result is false.
            return edges.Count > 1;
        }

        /// <summary>
        /// Prefers a sub-vertex that already has a reference on the given curve. Otherwise it keeps
        /// the real vertices that lie in the curve's location plane; with exactly one of them it
        /// returns that one, and with several it returns the one nearest to the curve.
        /// </summary>
        private static Vertex GetBestSubVertexForCurve(TVertex tVertex, Curve curve)
        {
            var curveReferenceVertex = tVertex.Vertices.FirstOrDefault(v => v.VertexReferences.Any(vr => vr.CurveReference.Curve == curve));
            if (curveReferenceVertex != null)
                return curveReferenceVertex;

            var otherVertices = tVertex.GetRealVertices().Where(v => curve.IsPointInLocationPlane(v.Point.Point3D, Tolerance.Snap)).ToArray();
            if (otherVertices.Length == 1)
                return otherVertices[0];

            return otherVertices.GetObjectWithMinValue( v => curve.GetDistanceToPoint(v.Point.Point3D));
        }

        /// <summary>
        /// Unlike PrepareCombined, this calls Prepare on the existing produced surfaces without
        /// regenerating them and without splitting edges. Sub-surfaces whose produced surface is
        /// null are skipped in both loops, and all are prepared before any merging.
        /// </summary>
        private void PrepareSurfaceMeshCombined()
        {
            Vertices.Clear();
            Faces.Clear();
            Edges.Clear();

            foreach (TransformedSurface transformedSur in SurfacesToCombine)
            {
                transformedSur.ProducedSurface?.Prepare();
            }

            foreach (TransformedSurface transformedSur in SurfacesToCombine)
            {
                if (transformedSur.ProducedSurface == null)
                    continue;

                AddCurvesFacesAndEdgesToCombinedSurface(transformedSur.ProducedSurface);
            }
        }

        /// <summary>
        /// The copy gets the same sub-surface list and display name but a new name; it is added to
        /// the part only when a part is given, and is prepared before it is returned.
        /// </summary>
        protected Surface CreateCopyCombined(GeometryPart part, string newName)
        {
            Surface sur = new Surface() { Name = newName, DisplayName = DisplayName, GeometryPart = part };
            if (part != null) part.Surfaces.Add(sur);
            foreach (TransformedSurface transformedSur in SurfacesToCombine)
            {
                sur.AddSurfaceToCombine(transformedSur);
            }
            sur.Prepare();
            return sur;
        }

        /// <summary>
        /// Compares the face's Surface with each entry's untransformed Surface, not its
        /// ProducedSurface. It returns that surface on a match, and null when there is no match or
        /// nothing has been combined.
        /// </summary>
        public Surface GetSubSurfaceFromFace(Face face)
        {
            if (_surfacesToCombine.Count > 0)
            {
                return _surfacesToCombine.Select(sc => sc.Surface).FirstOrDefault(s => s == face.Surface);
            }

            return null;
        }

        public Point3D NearestPoint(Point3D point)
        {
            return new Point3D();
        }

        /// <summary>
        ///     Get the suitable curve axis for extracting scantling measures.
        /// </summary>
        /// <param name="scantlingsDirection">Longitudinal, transverse or vertical scantlings measures</param>
        /// <param name="isEndCurve">Is the curve in the middle (false) or at any of the ends (true) off the specified scantlings direction.</param>
        /// <param name="findOrthogonalDirection">For finding the 2D-axis that is orthogonal to other 1D scantlings direction</param>
        /// <param name="axis">Curve axis to use for extracting scantlings</param>
        /// <param name="sortCriterion">The sortcriterion to use together with the axis</param>
        public virtual void GetScantlingsAxisAndSortCriterion(EnumScantlingsDirection scantlingsDirection, bool isEndCurve, bool findOrthogonalDirection, out EnumCoordinate axis, out EnumSortCriterion sortCriterion)
        {
            axis = EnumCoordinate.Undefined;
            sortCriterion = EnumSortCriterion.Undefined;

            #region Flat surface

            // The exact-flatness checks run first, in the order X, Y, Z. The ratio checks only run
            // when no extent is below 0.1, so a box that is thin in both X and Z is handled as
            // flat in X.
            if (IsAlmostFlatOnX())
            {
                GetScantlingsAxisAndSortCriterionForFlatX(scantlingsDirection, findOrthogonalDirection, out axis, out sortCriterion);
            }
            else if (IsAlmostFlatOnY())
            {
                GetScantlingsAxisAndSortCriterionForFlatY(scantlingsDirection, findOrthogonalDirection, out axis, out sortCriterion);
            }
            else if (IsAlmostFlatOnZ())
            {
                GetScantlingsAxisAndSortCriterionForFlatZ(scantlingsDirection, findOrthogonalDirection, out axis, out sortCriterion);
            }
            else if (IsFlatterInXThanYAndZ())
            {
                GetScantlingsAxisAndSortCriterionForFlatX(scantlingsDirection, findOrthogonalDirection, out axis, out sortCriterion);
            }
            else if(IsFlatterInZThanY())
            {
                GetScantlingsAxisAndSortCriterionForFlatZ(scantlingsDirection, findOrthogonalDirection, out axis, out sortCriterion);
            }

            // On the starboard side an increasing-Y order is reversed to decreasing Y; this is
            // applied before the early return, so flat results include it.
            if (IsAtStarBoardSide(false))
            {
                if (sortCriterion == EnumSortCriterion.IncreasingY)
                    sortCriterion = EnumSortCriterion.DecreasingY;
            }

            #endregion

            // The flat helpers set the axis and the criterion together or not at all, so this
            // returns whenever a flat rule covered the direction. Otherwise the general tables
            // below are used.
            if (axis != EnumCoordinate.Undefined && sortCriterion != EnumSortCriterion.Undefined)
            {
                return;
            }

            // The general tables have no Vertical case, so Vertical stays Undefined when no flat
            // rule set it.
            if (findOrthogonalDirection)
            {
                switch (scantlingsDirection)
                {
                    case EnumScantlingsDirection.Longitudinal:
                        if (isEndCurve)
                        {
                            axis = EnumCoordinate.Z;
                            sortCriterion = EnumSortCriterion.IncreasingX;
                        }
                        else
                        {
                            axis = EnumCoordinate.Y;
                            sortCriterion = EnumSortCriterion.IncreasingX;
                        }
                        break;

                    case EnumScantlingsDirection.Transverse:
                        axis = EnumCoordinate.X;
                        sortCriterion = EnumSortCriterion.IncreasingZ;
                        break;
                }
            }
            else
            {
                switch (scantlingsDirection)
                {
                    case EnumScantlingsDirection.Longitudinal:
                        axis = EnumCoordinate.X;
                        sortCriterion = EnumSortCriterion.IncreasingZ;
                        break;

                    case EnumScantlingsDirection.Transverse:
                        if (isEndCurve)
                        {
                            axis = EnumCoordinate.Z;
                            sortCriterion = EnumSortCriterion.IncreasingX;
                        }
                        else
                        {
                            axis = EnumCoordinate.Y;
                            sortCriterion = EnumSortCriterion.IncreasingX;
                        }
                        break;
                }
            }

            if (IsAtStarBoardSide(false))
            {
                if (sortCriterion == EnumSortCriterion.IncreasingY)
                    sortCriterion = EnumSortCriterion.DecreasingY;
            }

        }

        public EnumUVPlane GetSuitableAcisUVPlane()
        {
            // A surface without faces, and any non-planar face further down, makes the result
            // Undefined before normals are compared.
            if (!Faces.Any())
                return EnumUVPlane.Undefined;

            // Flatness in one axis maps directly to the plane of the other two axes, for example
            // flat in X gives YZ.
            if (IsAlmostFlatOnX())
                return EnumUVPlane.YZ;

            if (IsAlmostFlatOnY())
                return EnumUVPlane.XZ;

            if (IsAlmostFlatOnZ())
                return EnumUVPlane.XY;

            var normalDict = new List<KeyValuePair<Face, Vector3D>>();
            foreach (Face face in Faces)
            {
                if (!face.IsPlane)
                    return EnumUVPlane.Undefined;

                var normal = face.GetPlaneNormal();
                normalDict.Add(new KeyValuePair<Face, Vector3D>(face, normal));
            }

            var uvPlane = GetUVPlaneFromFaces(normalDict);
            if (!VerifyUVPlane(normalDict, uvPlane))
                return EnumUVPlane.Undefined;
            
            return uvPlane;
        }

        /// <summary>
        /// Picks the coordinate plane whose normal axis is closest to any face normal. It returns
        /// at once when a normal lies within Snap1D of an axis. Ties keep the earlier candidate,
        /// because the comparison is strict and the axes are tested in the order X, Y, Z for each
        /// face.
        /// </summary>
        private static EnumUVPlane GetUVPlaneFromFaces(List<KeyValuePair<Face, Vector3D>> facesAndNormals)
        {
            var uvPlane = EnumUVPlane.Undefined;
            double lowestValueFound = Double.MaxValue;
            foreach (var faceAndNormal in facesAndNormals)
            {
                // AngleBetween is compared with 90 and 180 here, so it is in degrees. Folding it
                // maps opposite directions onto the same angle; for example a normal at 170° to X
                // counts as 10°, which chooses YZ unless a smaller angle turns up later.
                var angle = Vector3D.AngleBetween(faceAndNormal.Value, Vector3D.UnitX);
                if(angle > 90)
                    angle = 180 - angle;

                if (Math.Abs(angle) < Tolerance.Snap1D)
                    return EnumUVPlane.YZ;

                if (angle < lowestValueFound)
                {
                    lowestValueFound = angle;
                    uvPlane = EnumUVPlane.YZ;
                }
                
                angle = Vector3D.AngleBetween(faceAndNormal.Value, Vector3D.UnitY);
                if(angle > 90)
                    angle = 180 - angle;
                
                if (Math.Abs(angle) < Tolerance.Snap1D)
                    return EnumUVPlane.XZ;
                
                if (angle < lowestValueFound)
                {
                    lowestValueFound = angle;
                    uvPlane = EnumUVPlane.XZ;
                }
                
                angle = Vector3D.AngleBetween(faceAndNormal.Value, Vector3D.UnitZ);
                if(angle > 90)
                    angle = 180 - angle;
                
                if (Math.Abs(angle) < Tolerance.Snap1D)
                    return EnumUVPlane.XY;
                
                if (angle < lowestValueFound)
                {
                    lowestValueFound = angle;
                    uvPlane = EnumUVPlane.XY;
                }
            }

            return uvPlane;
        }

        private static bool VerifyUVPlane(List<KeyValuePair<Face, Vector3D>> facesAndNormals, EnumUVPlane uvPlane)
        {
            // A plane that supplies no normal, such as Undefined, fails verification.
            if (!uvPlane.GetNormal(out var normal))
                return false;

            foreach (var faceAndNormal in facesAndNormals)
            {
                // A face whose normal is within 0.1 degrees of perpendicular to the plane normal
                // stands edge-on to that plane, so the plane is rejected.
                if (Math.Abs(Vector3D.AngleBetween(normal, faceAndNormal.Value) - 90 ) < 0.1)
                    return false;
            }
            // Rejects the plane when the bounding boxes of any two faces overlap in both in-plane
            // coordinates, meaning the faces would cover each other once projected. The bounds are
            // shrunk by Snap1D, so boxes that only touch are allowed.
            foreach (var faceAndNormal in facesAndNormals)
            {
                var bb = faceAndNormal.Key.BoundingBox;
                foreach (var faceAndNormalInner in facesAndNormals)
                {
                    if (faceAndNormal.Key == faceAndNormalInner.Key)
                        continue;

                    var bbOther = faceAndNormalInner.Key.BoundingBox;
                    if (uvPlane == EnumUVPlane.XY)
                    {
                        // Example for XY: X ranges [0,2] and [1,3] overlap because 2 > 1+tol and 0
                        // < 3−tol; the plane fails only if the Y ranges also overlap.
                        if (bb.MaxPoint.X > bbOther.MinPoint.X + Tolerance.Snap1D && 
                            bb.MinPoint.X < bbOther.MaxPoint.X - Tolerance.Snap1D)
                               if (bb.MaxPoint.Y > bbOther.MinPoint.Y + Tolerance.Snap1D && 
                                   bb.MinPoint.Y < bbOther.MaxPoint.Y - Tolerance.Snap1D )
                                return false;
                    }
                     if (uvPlane == EnumUVPlane.XZ)
                    {
                        if (bb.MaxPoint.X > bbOther.MinPoint.X + Tolerance.Snap1D && 
                            bb.MinPoint.X < bbOther.MaxPoint.X - Tolerance.Snap1D)
                               if (bb.MaxPoint.Z > bbOther.MinPoint.Z + Tolerance.Snap1D && 
                                   bb.MinPoint.Z < bbOther.MaxPoint.Z - Tolerance.Snap1D )
                                return false;
                    }
                      if (uvPlane == EnumUVPlane.YZ)
                    {
                        if (bb.MaxPoint.Y > bbOther.MinPoint.Y + Tolerance.Snap1D && 
                            bb.MinPoint.Y < bbOther.MaxPoint.Y - Tolerance.Snap1D)
                               if (bb.MaxPoint.Z > bbOther.MinPoint.Z + Tolerance.Snap1D && 
                                   bb.MinPoint.Z < bbOther.MaxPoint.Z - Tolerance.Snap1D )
                                return false;
                    }
                }
            }

            return true;
        }

        protected bool IsFlatterInXThanYAndZ()
        {
            // Example: extents 1, 4 and 6 pass because 1 < 1.33 and 1 < 2; with extents 2, 4 and 6
            // the first test fails because 2 is not less than 1.33.
            double xlength = Math.Abs(BoundingBox.MaxPoint.X - BoundingBox.MinPoint.X);
            double ylength = Math.Abs(BoundingBox.MaxPoint.Y - BoundingBox.MinPoint.Y);
            double zlength = Math.Abs(BoundingBox.MaxPoint.Z - BoundingBox.MinPoint.Z);
            if (xlength < 0.3333333333333333 * ylength && xlength < 0.3333333333333333 * zlength) return true;
            return false;
        }

        protected bool IsFlatterInZThanY()
        {
            // These differences are not wrapped in Abs, so the box's MaxPoint is taken to be at
            // least its MinPoint. Example: y=9, z=2 gives 2 < 3, so the result is true.
            double yLength = BoundingBox.MaxPoint.Y - BoundingBox.MinPoint.Y;
            double zLength = BoundingBox.MaxPoint.Z - BoundingBox.MinPoint.Z;
            if (zLength < 0.3333333333333333 * yLength) return true;
            return false;
        }
        protected bool IsAlmostFlatOnX()
        {
            // Extents below 0.1 count as flat; this absolute threshold does not depend on the size
            // of the surface.
            return Math.Abs(BoundingBox.MaxPoint.X - BoundingBox.MinPoint.X) < 0.1;
        }

        protected bool IsAlmostFlatOnY()
        {
            return Math.Abs(BoundingBox.MaxPoint.Y - BoundingBox.MinPoint.Y) < 0.1;
        }

        protected bool IsAlmostFlatOnZ()
        {
            return Math.Abs(BoundingBox.MaxPoint.Z - BoundingBox.MinPoint.Z) < 0.1;
        }

        /// <summary>
        /// Tables for a surface flat in X. Only Transverse and Vertical are mapped, so Longitudinal
        /// falls through to the general tables of the caller.
        /// </summary>
        private static void GetScantlingsAxisAndSortCriterionForFlatX(EnumScantlingsDirection scantlingsDirection, bool findOrthogonalDirection, out EnumCoordinate axis, out EnumSortCriterion sortCriterion)
        {
            axis = EnumCoordinate.Undefined;
            sortCriterion = EnumSortCriterion.Undefined;

            if (findOrthogonalDirection)
            {
                switch (scantlingsDirection)
                {
                    case EnumScantlingsDirection.Transverse:
                        axis = EnumCoordinate.Z;
                        sortCriterion = EnumSortCriterion.IncreasingY;
                        break;

                    case EnumScantlingsDirection.Vertical:
                        axis = EnumCoordinate.Y;
                        sortCriterion = EnumSortCriterion.IncreasingZ;
                        break;
                }
            }
            else
            {
                switch (scantlingsDirection)
                {
                    case EnumScantlingsDirection.Transverse:
                        axis = EnumCoordinate.Y;
                        sortCriterion = EnumSortCriterion.IncreasingZ;
                        break;

                    case EnumScantlingsDirection.Vertical:
                        axis = EnumCoordinate.Z;
                        sortCriterion = EnumSortCriterion.IncreasingY;
                        break;
                }
            }
        }

        /// <summary>
        /// Tables for a surface flat in Y. Transverse is not mapped and falls through to the
        /// caller's general tables.
        /// </summary>
        private static void GetScantlingsAxisAndSortCriterionForFlatY(EnumScantlingsDirection scantlingsDirection, bool findOrthogonalDirection, out EnumCoordinate axis, out EnumSortCriterion sortCriterion)
        {
            axis = EnumCoordinate.Undefined;
            sortCriterion = EnumSortCriterion.Undefined;

            if (findOrthogonalDirection)
            {
                switch (scantlingsDirection)
                {
                    case EnumScantlingsDirection.Longitudinal:
                        axis = EnumCoordinate.Z;
                        sortCriterion = EnumSortCriterion.IncreasingX;
                        break;

                    case EnumScantlingsDirection.Vertical:
                        axis = EnumCoordinate.X;
                        sortCriterion = EnumSortCriterion.IncreasingZ;
                        break;
                }
            }
            else
            {
                switch (scantlingsDirection)
                {
                    case EnumScantlingsDirection.Longitudinal:
                        axis = EnumCoordinate.X;
                        sortCriterion = EnumSortCriterion.IncreasingZ;
                        break;

                    case EnumScantlingsDirection.Vertical:
                        axis = EnumCoordinate.Z;
                        sortCriterion = EnumSortCriterion.IncreasingX;
                        break;
                }
            }
        }

        /// <summary>
        /// Tables for a surface flat in Z. Vertical is not mapped and stays Undefined in the
        /// caller, whose general tables have no Vertical case.
        /// </summary>
        private static void GetScantlingsAxisAndSortCriterionForFlatZ(EnumScantlingsDirection scantlingsDirection, bool findOrthogonalDirection, out EnumCoordinate axis, out EnumSortCriterion sortCriterion)
        {
            axis = EnumCoordinate.Undefined;
            sortCriterion = EnumSortCriterion.Undefined;

            if (findOrthogonalDirection)
            {
                switch (scantlingsDirection)
                {
                    case EnumScantlingsDirection.Longitudinal:
                        axis = EnumCoordinate.Y;
                        sortCriterion = EnumSortCriterion.IncreasingX;
                        break;

                    case EnumScantlingsDirection.Transverse:
                        axis = EnumCoordinate.X;
                        sortCriterion = EnumSortCriterion.IncreasingY;
                        break;
                }
            }
            else
            {
                switch (scantlingsDirection)
                {
                    case EnumScantlingsDirection.Longitudinal:
                        axis = EnumCoordinate.X;
                        sortCriterion = EnumSortCriterion.IncreasingY;
                        break;
                    case EnumScantlingsDirection.Transverse:
                        axis = EnumCoordinate.Y;
                        sortCriterion = EnumSortCriterion.IncreasingX;
                        break;
                }
            }
        }

        /// <summary>
        /// Produces a projection normal and origin for a plane. It also writes the rounded normal
        /// back onto the plane object, so the caller's plane is changed.
        /// </summary>
        private void GetNormalAdjustedFor2DViewAndProjectionOrigin(PlaneObject projectionPlane, out Vector3D planeNormal, out Point3D origin)
        {
            planeNormal = projectionPlane.GetNormal();
            origin = new Point3D();

            RoundOffAlmostZeroVectorComponents(ref planeNormal);
            
            // The rounded normal is stored on the plane before the sign flip below, so the plane
            // keeps the unflipped direction and only the out value is flipped. P2 and P3 are
            // cleared, which leaves P1 and Normal as the values the plane carries.
            projectionPlane.Normal = (Vector3DS)planeNormal;
            projectionPlane.P2 = null;
            projectionPlane.P3 = null;
            var biggestVectorNormalComponent = Vector3DHelper.GetBiggestComponent(planeNormal);
            // The dominant component is made negative for X and Z and positive for Y. For example
            // (0.9, 0.1, 0.4) has X as its biggest, positive component and becomes (−0.9, −0.1,
            // −0.4).
            if (biggestVectorNormalComponent == EnumCoordinate.X && planeNormal.X > 0 ||
                biggestVectorNormalComponent == EnumCoordinate.Y && planeNormal.Y < 0 ||
                biggestVectorNormalComponent == EnumCoordinate.Z && planeNormal.Z > 0 )
            {
                planeNormal = planeNormal * -1;
            }


            // A plane with a constant coordinate value keeps the origin at (0,0,0).
            if (projectionPlane.HasConstantCoordinateValue(out _, out _)) return;

            // A normal with almost no X component means the plane contains the X direction. The
            // sign of Y·Z, together with the side of the centre line, decides whether the opposite
            // box bound is used for the origin.
            if (Math.Abs(planeNormal.X) < 0.001)
            {
                bool atStarboardSide = IsAtStarBoardSide(false);
                bool swapYandZ = (atStarboardSide && planeNormal.Y * planeNormal.Z < 0) ||
                                 (!atStarboardSide && planeNormal.Y * planeNormal.Z > 0);

                if (biggestVectorNormalComponent == EnumCoordinate.Y)
                {
                    // This reads the _boundingBox field directly, whereas the other branches go
                    // through the BoundingBox property.
                    origin = new Point3D(0, GetProjectionOriginY(swapYandZ), _boundingBox.MinPoint.Z);
                    return;
                }

                if (biggestVectorNormalComponent == EnumCoordinate.Z)
                {
                    origin = new Point3D(0, GetProjectionOriginY(false), GetProjectionOriginZ(swapYandZ));
                    return;
                }
            }
            else if (Math.Abs(planeNormal.Y) < 0.001)
            {
                // No side check is made here; a positive X·Z alone swaps to the maximum bounds.
                bool swapZandX = (planeNormal.X * planeNormal.Z > 0);

                if (biggestVectorNormalComponent == EnumCoordinate.X)
                {
                    origin = new Point3D(GetProjectionOriginX(swapZandX), 0, GetProjectionOriginZ(false) );
                    return;
                }

                if (biggestVectorNormalComponent == EnumCoordinate.Z)
                {
                    origin = new Point3D(GetProjectionOriginX(false), 0, GetProjectionOriginZ(swapZandX));
                    return;
                }
            }
            else if (Math.Abs(planeNormal.Z) < 0.001)
            {
                bool atStarboardSide = IsAtStarBoardSide(false);
                bool swapXandY = (atStarboardSide && planeNormal.X * planeNormal.Y < 0) ||
                                 (!atStarboardSide && planeNormal.X * planeNormal.Y > 0);

                if (biggestVectorNormalComponent == EnumCoordinate.X)
                {
                    origin = new Point3D(GetProjectionOriginX(swapXandY), GetProjectionOriginY( false) , 0); 
                    return;
                }

                if (biggestVectorNormalComponent == EnumCoordinate.Y)
                {
                    origin = new Point3D(GetProjectionOriginX(false), GetProjectionOriginY(swapXandY), 0);
                    return;
                }
            }
            else
            {
                // An oblique normal with all components non-zero takes the minimum X and Z of the
                // box and the side-dependent Y.
                origin = new Point3D(BoundingBox.MinPoint.X, GetProjectionOriginY(false), BoundingBox.MinPoint.Z);
            }
        }

        /// <summary>
        /// Components below 0.0001 in magnitude are set to zero and the vector is renormalized.
        /// Example: (0.00005, 0.6, 0.8) becomes (0, 0.6, 0.8), which still has length 1. Without
        /// any small component the vector is left as it is.
        /// </summary>
        private void RoundOffAlmostZeroVectorComponents(ref Vector3D planeNormal)
        {      
            bool adjust = false;
      
            double x = planeNormal.X;
            double y = planeNormal.Y;
            double z = planeNormal.Z;
      
            if (Math.Abs(x) < 0.0001)
            {
                adjust = true;
                x = 0;
            }
      
            if (Math.Abs(y) < 0.0001)
            {
                adjust = true;
                y = 0;
            }
      
            if (Math.Abs(z) < 0.0001)
            {
                adjust = true;
                z = 0;
            }

            if (adjust)
            {
                planeNormal = new Vector3D(x, y, z);
                planeNormal = planeNormal.Normalized();
            }
        }
        private double GetProjectionOriginX(bool getOpposite)
        {
            // getOpposite chooses the maximum bound instead of the minimum.
            return getOpposite ? BoundingBox.MaxPoint.X : BoundingBox.MinPoint.X;
        }

        private double GetProjectionOriginZ(bool getOpposite)
        {
            return getOpposite ? BoundingBox.MaxPoint.Z : BoundingBox.MinPoint.Z;
        }

        /// <summary>
        /// On the port side the minimum Y is the default and getOpposite gives the maximum. A
        /// surface crossing the centre line always gets 0. In any other case the roles are
        /// reversed, with the maximum Y as the default.
        /// </summary>
        private double GetProjectionOriginY(bool getOpposite)
        {
            if (IsAtPortSide(false))
            {
                return getOpposite ? BoundingBox.MaxPoint.Y : BoundingBox.MinPoint.Y;
            }
            if (IsCrossingCentreLine())
            {
                return 0;
            }
            return getOpposite ? BoundingBox.MinPoint.Y : BoundingBox.MaxPoint.Y;
        }

        /// <summary>
        /// A planar surface uses its own plane; otherwise GetSomeProjectionPlane supplies one. The
        /// result is false, with projection2D left null, only when neither gives a plane.
        /// </summary>
        public bool TryGetProjection(out Projection2D projection2D)
        {
            projection2D = null;
            if (IsPlane(out var projectionPlane))
            {
                projection2D = new Projection2D();
                GetNormalAdjustedFor2DViewAndProjectionOrigin(projectionPlane, out var planeNormal, out var origin);
                // An axis-intersecting plane is projected by its axis and value. The normal and
                // origin worked out above are not used in that case, but computing them has still
                // updated the plane object.
                if (projectionPlane.PlaneType == EnumPlaneType.IntersectAxis)
                {
                    projection2D.SetProjection(projectionPlane.Axis.ToEnumCoordinate(), projectionPlane.Value);
                }
                else
                {
                    projection2D.SetProjection( projectionPlane.P1.Point3D, planeNormal,origin);
                }

                return true;
            }
            
            projectionPlane = GetSomeProjectionPlane();
            
            if (projectionPlane != null)
            {
                projection2D = new Projection2D();
                GetNormalAdjustedFor2DViewAndProjectionOrigin(projectionPlane, out var planeNormal, out var origin);
                projection2D.SetProjection( projectionPlane.P1.Point3D, planeNormal,origin);
            }

            return projectionPlane != null;
        }

        /// <summary>
        /// Returns false for a null projection or a projection without a plane. A planar surface
        /// accepts only its own plane; any other surface accepts the plane of any planar face that
        /// lies on a constant coordinate.
        /// </summary>
        public bool CanUseProjection(Projection2D projection)
        {
            var projectionPlane = projection?.GetPlaneObject();
            if (projectionPlane == null)
                return false;
            
            if (IsPlane(out var planeObject))
            {
                return projectionPlane.IsSamePlaneAs(planeObject);
            }
            
            var allCoordinatePlanes = GetAllCoordinatePlanesInSurface();

            foreach (var plane in allCoordinatePlanes)
            {
                if (projectionPlane.IsSamePlaneAs(plane))
                    return true;
            }

            return false;
        }

        private IEnumerable<PlaneObject> GetAllCoordinatePlanesInSurface()
        {
            // Each face plane is built from the start point of the face's first edge and its
            // normal, and only planes with a constant coordinate value are kept. The query is
            // lazy, so it runs again on each enumeration, and CanUseProjection stops at the first
            // match.
            var allPlaneObjects = Faces.Where(f => f.IsPlane).Select(f => new PlaneObject(f.Edges[0].Start.Point, f.GetPlaneNormal())).Where(p => p.HasConstantCoordinateValue());
            return allPlaneObjects;
        }
    }
}
