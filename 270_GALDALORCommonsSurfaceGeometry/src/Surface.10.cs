using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceGeometry.Helpers;

namespace GALDALOR.Commons.SurfaceGeometry
{
    /// <summary>
    /// Surface consist of CurveReferences, their associated Vertexes referenced by VertexReference, comprising Faces.
    /// CurveReferences expand into Curves and their associated Edges referenced by CurveReference. Face. 
    /// When loading a surface overlapping curves and vertices is removed. 
    /// Overlapping curves are removed only when using the 2014 plugin Nurbs input.
    /// 
    /// Updated to follow Sigma naming. That is Surfaces have face pointing to  co-edges pointing to CurveReference.
    /// The same CurveReference can be pointed out by different faces and its edges. 
    /// 
    /// The features added or modified in the 2014 version via refactoring. 
    /// This implies that the old file format will no longer work cdsw and new sesam geometry name table separates new features from orignal 
    /// 
    /// Orginal features
    /// 1) CurveVertexDictionaryId is replaced with CurveId and VertexId.
    /// Thus in the Surface file the unique id for Curves and Vertexes dominate.
    /// 
    /// Updated from 2010 version via refactoring.
    /// 
    /// A) Models are loaded via KeywordsBags. Implicit objects like points are replaced with explicit. 
    /// B) Surface files may contain overlapping edges. When adding a unique edge to a surface, any matching edge is delete from the surface.
    /// C) Surfaces tracks Faces that have a set of Edges. 
    /// </summary>
    public partial class Surface : ISurface
    {
        #region cleanup
        /// <summary>
        /// Removes the boundary face using topology.
        /// </summary>
        /// <param name="aggressiveRemoval">if set to <c>true</c> [aggressive removal].</param>
        /// <param name="successfullyRemovedFace">if set to <c>true</c> [successfully removed face].</param>
        /// <param name="fallback">if set to <c>true</c> [fallback].</param>
        private void RemoveBoundaryFaceUsingTopology(ref bool aggressiveRemoval, out bool successfullyRemovedFace, bool fallback = false)
        {
            successfullyRemovedFace = false;
            if (Faces.Count <= 1)
            {
                return;
            }

            // Edges belonging to no face are left out, so the bounding box below covers only edges
            // that take part in faces.
            var edgesAtBorder = Edges.Where(e => e.NumberOfFaces > 0);
            var facesOnBorder = new List<Face>();

            // The all-edges-on-boundary test is only used when boundary flags can tell faces
            // apart; see CanCheckForAllEdgesOnBoundary.
            if (CanCheckForAllEdgesOnBoundary())
            {
                facesOnBorder = Faces.Where(f => AreAllEdgesOnBoundary(f.Edges)).ToList();
                //Check if a face is collapsed. In this case, it will be removed from facesOnBorder list but removed from the surface later.
                foreach (var face in facesOnBorder.ToList())
                {
                    Dictionary<Edge, Edge> remapPairsResult;
                    if (face.IsCollapsed(Tolerance.SnapSoldemex, out remapPairsResult))
                    {
                        CleanupEdgesOnOldFace(face);
                        facesOnBorder.Remove(face);
                    }
                }

                // Faces that MustKeepFace protects are never candidates for removal in any branch
                // of this method.
                facesOnBorder.RemoveAll(MustKeepFace);

                // Removal happens only when exactly one candidate remains; zero or several
                // candidates fall through to the bounding box test.
                if (facesOnBorder.Count == 1)
                {
                    CleanupEdgesOnOldFace(facesOnBorder[0]);
                    successfullyRemovedFace = true;
                    return;
                }
            }

            var bbTolerance = 0.005;
            var edgesBoundingBox = edgesAtBorder.GetBoundingBox();
            // The tolerance 0.005 is absolute in model units; a face whose edge box matches the
            // box of all face-bearing edges within it is taken as spanning the whole surface, so a
            // single such candidate is removed as the outer boundary face.
            var facesOnSameBorders = Faces.Where(f => f.Edges.GetBoundingBox().IsEqualTo(edgesBoundingBox, bbTolerance)).ToList(); //Edges relevant for border can be removed. Cannot rely on facesOnBorder. Face borders may be bigger continuous than the border of the surface.

            facesOnSameBorders.RemoveAll(MustKeepFace);

            if (facesOnSameBorders.Count == 1)
            {
                CleanupEdgesOnOldFace(facesOnSameBorders[0]);
                successfullyRemovedFace = true;
                return;
            }

            // Face on bouding box have more than one sharp edge. Check if this could have hit the border of the outer shell.
            if (facesOnBorder.Count > 1 && facesOnBorder.Count < Faces.Count)
            {
                var owner = this as SurfaceObject;
                if (owner != null)
                {
                    //Surface using trims
                    if (owner.OwnerSurface.Faces.Count > 0)
                    {
                        if (owner.OwnerSurface.Faces.All(f => f.Geometry != null && f.Geometry is SurfaceTrimmedPatch))
                        {
                            foreach (var face in facesOnBorder)
                            {
                                CleanupEdgesOnOldFace(face);
                            }
                            successfullyRemovedFace = true;
                            return;
                        }
                    }
                }
            }

            if (!aggressiveRemoval)
            {
                return;
            }

            // Edges on exactly one face whose curve is flagged as boundary form the real border of
            // the surface.
            var edgesAtRealBorder = Edges.Where(e => e.NumberOfFaces == 1 && e.CurveReference.OnBoundary).ToList();
            if (edgesAtRealBorder.Any())
            {
                // Surface border is on the sides of the bouding box and matching all edges is not possible.
                if (edgesAtRealBorder.GetBoundingBox().IsEqualTo(edgesBoundingBox))
                {
                    return; // Cannot safetly cleanup collection of faces.
                }
            }

            Face faceToRemove = null;
            var numberOfIntersectedEdges = 0;
            var otherFacesSameNumber = new List<Face>();
            foreach (var faceOnBorder in facesOnSameBorders)
            {
                // NumberOfIntersectedEdges never returns zero, so the first face always beats the
                // starting value of zero and becomes the candidate; ties with the current best are
                // collected so that ambiguity can be detected below.
                var faceScore = NumberOfIntersectedEdges(faceOnBorder);
                if (faceScore > numberOfIntersectedEdges)
                {
                    faceToRemove = faceOnBorder;
                    numberOfIntersectedEdges = faceScore;
                    // A strictly better face discards the earlier ties, so otherFacesSameNumber
                    // only ever holds faces tied with the current best.
                    otherFacesSameNumber.Clear();
                }
                else if (faceScore == numberOfIntersectedEdges)
                {
                    otherFacesSameNumber.Add(faceOnBorder);
                }
            }

            // When several boundary-box faces share the highest count and more than two faces
            // exist, removal is refused and aggressiveRemoval is cleared through the ref
            // parameter, so the caller sees that the aggressive pass was abandoned rather than
            // forced. With fallback set the first best face is removed anyway.
            if (!fallback && faceToRemove != null && otherFacesSameNumber.Count > 0 && Faces.Count > 2)
            {
                // Prevent removing good faces if there is more than one face to remove. Face must have no intersection with border.  
                aggressiveRemoval = false;
                return;
            }

            if (faceToRemove != null)
            {
                CleanupEdgesOnOldFace(faceToRemove);
                successfullyRemovedFace = true;
                return;
            }

            // Last resort when no face scored on intersections: pick the largest face by extent
            // among the remaining eligible faces.
            var indexOfFaceMostLikelyOnOuterBoundary = -1;
            var highestFaceDimension = 0d;
            for (var i = 0; i < Faces.Count; i++)
            {
                var face = Faces[i];
                if (MustKeepFace(face))
                {
                    continue;
                }

                // Only faces with no edge shared by exactly one face qualify here, that is every
                // edge is either unattached or shared by two or more faces.
                if (!face.Edges.All(e => e.Faces.Count() != 1))
                {
                    continue;
                }

                var fbb = face.BoundingBox;
                // The face size measure is the sum of bounding box extents, for example a box of
                // 10 by 4 by 2 gives 16; the largest such face is taken as the one most likely on
                // the outer boundary.
                var hfd = (fbb.MaxPoint.X - fbb.MinPoint.X) + (fbb.MaxPoint.Y - fbb.MinPoint.Y) + (fbb.MaxPoint.Z - fbb.MinPoint.Z);
                if (hfd > highestFaceDimension)
                {
                    indexOfFaceMostLikelyOnOuterBoundary = i;
                    highestFaceDimension = hfd;
                }
            }

            if (indexOfFaceMostLikelyOnOuterBoundary > -1)
            {
                faceToRemove = Faces[indexOfFaceMostLikelyOnOuterBoundary];
                if (faceToRemove != null)
                {
                    successfullyRemovedFace = true;
                    CleanupEdgesOnOldFace(faceToRemove);
                }
            }
        }

        /// <summary>
        /// Numbers the of intersected edges.
        /// </summary>
        /// <param name="face">The face.</param>
        /// <returns></returns>
        private static int NumberOfIntersectedEdges(Face face)
        {
            var vertices = face.GetVerticesSorted();
            var junctionCount = 0;
            // The loop starts at index one, so the first sorted vertex is never counted.
            for (var i = 1; i < vertices.Count; i++)
            {
                var vertex = vertices[i];
                // A vertex with more than two edges is a junction where another curve meets the
                // face loop.
                if (vertex.Edges.Count > 2)
                {
                    junctionCount++;
                }
            }

            // Zero is lifted to one so every face scores at least one and can still be picked as a
            // removal candidate.
            if (junctionCount == 0)
            {
                return 1;
            }
            else
            {
                return junctionCount;
            }
        }
        #endregion cleanup

        /// <summary>
        /// Prepares the surface mesh.
        /// </summary>
        /// <param name="prepOptions">The prep options.</param>
        public void PrepareSurfaceMesh(SurfacePrepareOptions prepOptions)
        {
            _prepareOptions = prepOptions;
            PrepareSurfaceMesh();
        }

        /// <summary>
        /// Prepares the surface mesh.
        /// </summary>
        /// <param name="countU">The count u.</param>
        /// <param name="countV">The count v.</param>
        public void PrepareSurfaceMesh(int countU, int countV)
        {
            // This overload changes only the mesh sizes and keeps the other options from the
            // previous preparation.
            _prepareOptions.MeshSizeU = countU;
            _prepareOptions.MeshSizeV = countV;

            PrepareSurfaceMesh();
        }

        /// <summary>
        /// Gets the nurbs boundary curves.
        /// </summary>
        /// <returns></returns>
        public List<CurveReference> GetNurbsBoundaryCurves()
        {
            var boundaryCurves = new List<CurveReference>();
            foreach (var curveRef in CurveReferences)
            {
                foreach (var edge in curveRef.Edges)
                {
                    // A curve is listed once, as soon as any of its edges touches a face whose
                    // geometry is a trimmed patch.
                    if (edge.Faces.Any(f => f.Geometry is SurfaceTrimmedPatch))
                    {
                        boundaryCurves.Add(curveRef);
                        break;
                    }
                }
            }

            return boundaryCurves;
        }

        /// <summary>
        /// Creates the co edges from trimmed nurbs patches.
        /// </summary>
        /// <param name="facesAndCurves">The faces and curves.</param>
        public void CreateCoEdgesFromTrimmedNurbsPatches(Dictionary<Face, List<CurveReference>> facesAndCurves)
        {
            var sufHelper = new NurbsSurfaceHelper(this, facesAndCurves);
            // Edges with no faces are removed before sorting so they cannot enter a face loop.
            EdgeCleanup();

            foreach (var face in Faces)
            {
                var edgesSorted = face.GetEdgesSorted();
                // A count mismatch means the sorted loop could not reach every edge; the face is
                // still rebuilt from the partial sorted list and the error is recorded on the
                // face.
                if (edgesSorted.Count != face.Edges.Count)
                {
                    var errorName = string.IsNullOrWhiteSpace(DisplayName) ? Name : DisplayName;
                    LogService.Warning(Constants.LogServiceModellingCategory, "Surface " + Name + ", " + face.Name + ": Not able to find a closed loop of edges.");
                    var errorInfo = new ErrorInfo(errorName, "Not able to find a closed loop of edges") { ErrorType = ErrorInfoType.EdgeLoop };
                    errorInfo.RelatedObjects = new List<object>();
                    errorInfo.RelatedObjects.AddRange(face.Edges);
                    if (face.ErrorInfoList == null)
                    {
                        face.ErrorInfoList = new List<ErrorInfo>();
                    }

                    face.ErrorInfoList.Add(errorInfo);
                }

                // Face edges are replaced by the sorted order so the co-edges are created in loop
                // order.
                face.Edges.Clear();
                face.Edges.AddRange(edgesSorted);

                face.CreateCoEdges();
            }

            sufHelper.CreateCoEdgesEdges();
            SetLocalOutsideVectors();
        }

        /// <summary>
        /// Removes the unnecessary vertex references from curve reference.
        /// </summary>
        /// <param name="addKnucklePoints">if set to <c>true</c> [add knuckle points].</param>
        /// <param name="angleInsertVertex">The angle insert vertex.</param>
        private void RemoveUnnecessaryVertexReferences(bool addKnucklePoints, double? angleInsertVertex)
        {
            foreach (var curveRef in CurveReferences)
            {
                curveRef.RemoveUnnecessaryVertexReferences(addKnucklePoints, angleInsertVertex);
            }

            // Vertices are removed only after all curves have dropped their references, so shared
            // vertices stay while any curve still uses them.
            this.Vertices.RemoveUnreferencedVertices();
        }

        /// <summary>
        /// Prepares the surface mesh.
        /// </summary>
        /// <param name="countU">The count u.</param>
        /// <param name="countV">The count v.</param>
        /// <param name="setBoundary">if set to <c>true</c> [set boundary].</param>
        /// <param name="nurbsMapping">if set to <c>true</c> [nurbs mapping].</param>
        public void PrepareSurfaceMesh(int countU, int countV, bool setBoundary, bool nurbsMapping = false)
        {
            _prepareOptions.MeshSizeU = countU;
            _prepareOptions.MeshSizeV = countV;
            _prepareOptions.SetBoundary = setBoundary;
            _prepareOptions.MapNurbsSurfaces = nurbsMapping;

            PrepareSurfaceMesh();
        }

        /// <summary>
        /// Finds the faces.
        /// </summary>
        private void FindFaces()
        {
            // The bounding box is taken before faces exist because the face finder works from the
            // edge network alone.
            _boundingBox = GetBoundingBoxWhenNoFacesAreCreated();
            var ff = new Model.FaceFinder.FaceFinder() { Surface = this };
            ff.FindFaces();
        }

        ///<summary>
        /// this is a workaround as the original solution is 
        /// to relabel all curves - assigning new keys for those that miss the parent. Step read  
        /// could do this by labeling indexes in names. However  the dictionary may be poulated via the cleanup when reading and writing the surface file. 
        /// Thus create a written model is broken and needs cleanup the next time its read. 
        /// </summary>
        internal void EdgeCleanup()
        {
            var dirtyEdges = new HashSet<Edge>();
            foreach (var edge in Edges)
            {
                // An edge with no faces is dirty and is removed unless its curve is an internal
                // boundary of some face.
                if (edge.NumberOfFaces <= 0)
                {
                    dirtyEdges.Add(edge);
                }
            }

            var dirtyCurveReferences = new HashSet<CurveReference>();
            foreach (var dirtyCurveCandidate in CurveReferences)
            {
                // A curve is dirty when it has no edges or none of its edges belongs to a face.
                if (dirtyCurveCandidate.Edges.Count == 0 || dirtyCurveCandidate.Edges.All(e => e.NumberOfFaces <= 0))
                {
                    dirtyCurveReferences.Add(dirtyCurveCandidate);
                }
            }

            if (dirtyCurveReferences.Count == 0 && dirtyEdges.Count == 0)
            {
                _boundingBox = GetBoundingBox();
                return;
            }

            foreach (var dirtyCurve in dirtyCurveReferences)
            {
                if (dirtyCurve.Curve != null)
                {
                    foreach (VertexReference vRef in dirtyCurve.VertexReferences)
                    {
                        if (vRef.Vertex.TolerantVertex != null)
                        {
                            foreach (Vertex v in vRef.Vertex.TolerantVertex.Vertices)
                            {
                                foreach (VertexReference v1Ref in v.VertexReferences)
                                {
                                    // Before dirty curves are dropped, their intersection tolerant
                                    // points near a vertex of another surviving curve are handed
                                    // over to that curve, so the intersection information is kept.
                                    if (v1Ref.CurveReference != dirtyCurve && !dirtyCurveReferences.Contains(v1Ref.CurveReference) && v1Ref.Point != null)
                                    {
                                        foreach (var cRef in dirtyCurve.Curve.IntersectionReferences)
                                        {
                                            foreach (var crefTp in cRef.TolerantPoints)
                                            {
                                                if (cRef.DistanceToSquared(v1Ref.Point) < Tolerance.SnapSquared)
                                                {
                                                    v1Ref.CurveReference.UpdateIntersectionReferenceUpdateTolerantPoints(Tuple.Create(crefTp, cRef));
                                                }
                                                else if (crefTp.DistanceToSquared(v1Ref.Point) < Tolerance.SnapSquared)
                                                {
                                                    v1Ref.CurveReference.UpdateIntersectionReferenceUpdateTolerantPoints(Tuple.Create(cRef, crefTp));
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            var curvesMissingParents = new HashSet<CurveReference>();
            // Internal boundaries of faces are kept even when their curves or edges look dirty,
            // since they belong to a face without being on its loop.
            foreach (var vertex in Faces.SelectMany(f => f.InternalBoundaries))
            {
                curvesMissingParents.Add(vertex);
            }

            var allCurveReferences = CurveReferences.ToList();
            CurveReferences.Clear();
            foreach (var curv in allCurveReferences)
            {
                if (!dirtyCurveReferences.Contains(curv) || curvesMissingParents.Contains(curv))
                {
                    CurveReferences.Add(curv);
                }
            }

            var allEdges = Edges.ToList();
            // Edges is cleared before removal so RemoveEdgeFromCurveAndSurface acts on the copy;
            // the kept edges are added back afterwards in their original order.
            Edges.Clear();
            foreach (var edge in allEdges)
            {
                if (dirtyEdges.Contains(edge) && !curvesMissingParents.Contains(edge.CurveReference))
                {
                    RemoveEdgeFromCurveAndSurface(edge);
                }
            }

            foreach (var edgeToAdd in allEdges)
            {
                if (curvesMissingParents.Contains(edgeToAdd.CurveReference) || !dirtyEdges.Contains(edgeToAdd))
                {
                    Edges.Add(edgeToAdd);
                }
            }

            _boundingBox = GetBoundingBox();
        }

        /// <summary>
        /// Finds the implicit intersections.
        /// </summary>
        private void FindImplicitIntersections()
        {
            for (var i = 0; i < CurveReferences.Count; i++)
            {
                for (var i1 = i + 1; i1 < CurveReferences.Count; i1++)
                {
                    var cRef0 = CurveReferences[i];
                    var cRef1 = CurveReferences[i1];
                    var existingVertices = new List<Vertex>();
                    foreach (var vRef in cRef0.VertexReferences)
                    {
                        if (cRef1.VertexReferences.Exists(v => v.Vertex == vRef.Vertex))
                        {
                            existingVertices.Add(vRef.Vertex);
                        }
                    }

                    // If a curve was crossing itself the vertix already exists. If this was the case we have found and used this from IntersectBoundingBox3Vertexes.
                    if (existingVertices.Count <= 1)
                    {
                        var intersectPoints = cRef0.Curve.IntersectCurveCurve(cRef1.Curve, false);
                        // If the intersection count equals the shared vertex count, the shared
                        // vertices are taken to cover all intersections.
                        if (intersectPoints.Count != existingVertices.Count && intersectPoints.Count > 0)
                        {
                            // remove point or points that are the same as existing vertices
                            if (existingVertices.Count > 0)
                            {
                                for (var i2 = intersectPoints.Count - 1; i2 >= 0; i2--)
                                {
                                    if (intersectPoints[i2].DistanceToSquared(existingVertices[0].Point) < 1e-3)
                                    {
                                        intersectPoints.RemoveAt(i2);
                                    }
                                }
                            }

                            if (intersectPoints.Count > 0)
                            {
                                cRef0.UpdateVertexReferences(intersectPoints);
                                cRef1.UpdateVertexReferences(intersectPoints);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Creates the edges.
        /// </summary>
        private void CreateEdges()
        {
            // Order matters: vertex references are updated and implicit intersections added before
            // unneeded vertices are pruned, then vertices are sorted along each curve before edges
            // are cut from them, and duplicates are removed last.
            UpdateVertexReferences();

            if (_prepareOptions.FindImplicitIntersections)
            {
                FindImplicitIntersections();
            }

            var angleInsertVertex = PrepareOptions.InsertVertexAngleTolerance ?? Tolerance.AngleInsertVertex;

            RemoveUnnecessaryVertexReferences(true, angleInsertVertex);

            Parallel.ForEach(CurveReferences, new SurfaceGeometryParallelOptions(),
                cRef =>
                {
                    cRef.SortVertexes(true);
                });

            foreach (var curveRef in CurveReferences)
            {
                curveRef.CreateEdges();
            }

            RemoveDuplicatedEdges();
        }

        /// <summary>
        /// Removes the duplicated edges.
        /// </summary>
        private void RemoveDuplicatedEdges()
        {
            var deletedDuplicateEdges = new HashSet<Edge>();
            foreach (var edge in Edges)
            {
                // Edges already marked for deletion are skipped, so each duplicate group is
                // resolved once from its first surviving edge.
                if (deletedDuplicateEdges.Contains(edge))
                {
                    continue;
                }

                if (HasDuplicatedEdges(edge, deletedDuplicateEdges, out var duplicates))
                {
                    var toDelete = DuplicatesToDelete(edge, duplicates);
                    deletedDuplicateEdges.UnionWith(toDelete);
                }
            }

            // Removal is deferred until the loop ends because removing edges changes the
            // collection being iterated.
            foreach (var edge in deletedDuplicateEdges)
            {
                RemoveEdgeFromCurveAndSurface(edge);
            }
        }

        /// <summary>
        /// Returns the collection of 'duplicated' edges to delete
        /// </summary>
        /// <param name="edge">Currently checked edge.</param>
        /// <param name="duplicates">Edges which are geometrically equal to the given one.</param>
        private static IEnumerable<Edge> DuplicatesToDelete(Edge edge, IEnumerable<Edge> duplicates)
        {
            var toDelete = new List<Edge>();
            var preservationFlag = false;
            foreach (var duplicate in duplicates)
            {
                // At most one duplicate carrying seam or limit names is preserved, by deleting the
                // current unnamed edge instead of it; every other duplicate is deleted.
                if (!preservationFlag && CurveHasSeamOrLimitName(duplicate.Curve) && !CurveHasSeamOrLimitName(edge.Curve))
                {
                    // in case the duplicated edges have labels on their curves
                    // we will try to preserve at most one of them when they will be deleted
                    toDelete.Add(edge);
                    preservationFlag = true;
                }
                else
                {
                    toDelete.Add(duplicate);
                }
            }

            return toDelete;
        }

        /// <summary>
        /// Check if exists edges duplicates of given edge
        /// </summary>
        /// <param name="edge">Edge, for which duplicates will be checked for.</param>
        /// <param name="alreadyDeletedDuplicates">Edges set, which were already marked for deletion as duplicates.
        /// They will not be returned for the newly specified duplicates.</param>
        /// <param name="duplicates">Computed duplicates</param>
        /// <returns></returns>
        internal bool HasDuplicatedEdges(Edge edge, HashSet<Edge> alreadyDeletedDuplicates, out IEnumerable<Edge> duplicates)
        {
            // Duplicates are sought only among edges sharing the start or end vertex, which avoids
            // comparing every pair of edges.
            IEnumerable<Edge> distinctEdges =
                edge.Start.Edges.Where(it => it != edge)
                    .Concat(edge.End.Edges.Where(it => it != edge))
                    .Distinct();

            // The sequence is lazy and is evaluated again on each enumeration, so it reflects the
            // deleted set at the time it is read.
            duplicates = distinctEdges.Where(
                it =>
                    it != edge && (alreadyDeletedDuplicates == null || !alreadyDeletedDuplicates.Contains(it)) &&
                    it.Equals(edge));
            return duplicates.Any();
        }

        /// <summary>
        /// Check if the curve is possessing any name for indicating a special purpose like being
        /// a limit line or having seams on it. It can be used to preserve groundwork/helper lines
        /// from being deleted later.
        /// </summary>
        /// <param name="curve">Curve.</param>
        /// <returns></returns>
        private static bool CurveHasSeamOrLimitName(Curve curve)
        {
            return curve?.SeamNames?.Count > 0 || curve?.LimitNames?.Count > 0;
        }

        /// <summary>
        /// Pres the compute edge mesh.
        /// </summary>
        /// <param name="countU">The count u.</param>
        /// <param name="countV">The count v.</param>
        private void PreComputeEdgeMesh(int countU, int countV)
        {
            PreComputeEdgeMesh(countU, countV, CurveReferences, Edges);
        }

        /// <summary>
        /// Pres the compute edge mesh.
        /// </summary>
        /// <param name="countU">The count u.</param>
        /// <param name="countV">The count v.</param>
        /// <param name="subSetCurves">The sub set curves.</param>
        /// <param name="subSetEdges">The sub set edges.</param>
        public void PreComputeEdgeMesh(int countU, int countV, IEnumerable<CurveReference> subSetCurves, List<Edge> subSetEdges)
        {
            if (subSetCurves != null)
            {
                Parallel.ForEach(subSetCurves, new SurfaceGeometryParallelOptions(),
                    cRef =>
                    {
                        if (cRef.CanSetSurfaceNormalCurve())
                        {
                            cRef.SetSurfaceNormalCurveFromEdgesAndFaces();
                        }
                    });
            }

            if (subSetEdges == null)
            {
                return;
            }

            // Edge mesh points are computed only when both counts are equal; otherwise only
            // surface normal curves are set.
            if (countU == countV)
            {
                Parallel.ForEach(subSetEdges, new SurfaceGeometryParallelOptions(), edge => edge.ComputeMeshPoints(countU));
            }
        }

        /// <summary>
        /// Sets the boundary.
        /// </summary>
        private void SetBoundary()
        {
            if (CurveReferences.Count <= 0)
            {
                return;
            }

            // A single curve is by definition the whole boundary.
            if (CurveReferences.Count == 1)
            {
                CurveReferences[0].OnBoundary = true;
                return;
            }

            //b.c. we bring curves on the central line closer to the center (in the actual fix), the surface bounding box
            //would change after this preparation step is done (one side shrinks), that causes missing of boundaries
            //That's why we use there a separate versionof setting boundaries (before creating faces from found edges)
            BoundingBox bboxSurface = GetBoundingBoxWhenNoFacesAreCreated();
            foreach (var curveReference in CurveReferences)
            {
                var curve = curveReference.Curve;
                if (!curveReference.OnBoundary && IsCurveOnBoundary_HullSpecificCheck(curve, bboxSurface))
                {
                    curveReference.OnBoundary = true;
                }
            }
        }
        private void SetAllBoundary()
        {
            if (CurveReferences.Count <= 0)
            {
                return;
            }

            foreach (var curveReference in CurveReferences)
            {
                curveReference.OnBoundary = true;
            }
        }

        /// <summary>
        /// Determines whether [is curve on boundary_ hull specific check] [the specified curve].
        /// </summary>
        /// <param name="curve">The curve.</param>
        /// <returns></returns>
        public bool IsCurveOnBoundary_HullSpecificCheck(Curve curve)
        {
            if (!FunctionType.IsOuterShell(FunctionTypeLevel2))
            {
                return false;
            }

            var bboxSurface = GetBoundingBoxWhenNoFacesAreCreated();
            return IsCurveOnBoundary_HullSpecificCheck(curve, bboxSurface);
        }

        /// <summary>
        /// Determines whether [is curve on boundary_ hull specific check] [the specified curve].
        /// </summary>
        /// <param name="curve">The curve.</param>
        /// <param name="bbSurface">The surface bounding box.</param>
        /// <returns></returns>
        private bool IsCurveOnBoundary_HullSpecificCheck(Curve curve, BoundingBox bbSurface)
        {
            if (!FunctionType.IsOuterShell(FunctionTypeLevel2))
            {
                return false;
            }

            if (curve.IsAtCentreLine())
            {
                // A centre line curve is a boundary only when the surface lies on one side of Y
                // zero, that is exactly one of the box Y limits is within Snap1D of zero.
                if (Math.Abs(bbSurface.MinPoint.Y) < Tolerance.Snap1D && Math.Abs(bbSurface.MaxPoint.Y) > Tolerance.Snap1D ||
                    Math.Abs(bbSurface.MinPoint.Y) > Tolerance.Snap1D && Math.Abs(bbSurface.MaxPoint.Y) < Tolerance.Snap1D)
                {
                    return true;
                }
            }

            if (curve.SideCode == EnumSideCode.MainFrame ||
                curve.Name.StartsWith("frf", StringComparison.OrdinalIgnoreCase) ||
                curve.Name.StartsWith("fra", StringComparison.OrdinalIgnoreCase) ||
                curve.Name.StartsWith("frm", StringComparison.OrdinalIgnoreCase))
            {
                // Frame curves projected in X count as boundary when their first projection point
                // lies at the minimum or maximum X of the surface box.
                if (curve.ProjectionPlane == EnumProjection.X)
                {
                    if (Math.Abs(curve.ProjectionPoints[0].X - this.BoundingBox.MinPoint.X) < Tolerance.Snap1D ||
                        Math.Abs(curve.ProjectionPoints[0].X - this.BoundingBox.MaxPoint.X) < Tolerance.Snap1D)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Edges the are along one line.
        /// </summary>
        /// <param name="edges">The edges.</param>
        /// <returns></returns>
        private static bool EdgesAreAlongOneLine(List<Edge> edges)
        {
            var points = new List<Point3D>();
            foreach (var edge in edges)
            {
                points.Add(edge.Start.Point.Point3D);
                points.Add(edge.End.Point.Point3D);
            }


            if (!IntersectHelper.ArePointsOnLine(points))
            {
                return false;
            }

            var dir = edges[0].GetStartDirection();
            foreach (var edge in edges)
            {
                var test = edge.GetStartDirection();
                // Start and end directions of consecutive edges must be parallel; a cross product
                // length squared at or above SnapSquared means a bend.
                if (Vector3D.CrossProduct(dir, test).LengthSquared >= Tolerance.SnapSquared)
                {
                    return false;
                }

                dir = test;

                test = edge.GetEndDirection();
                if (Vector3D.CrossProduct(dir, test).LengthSquared >= Tolerance.SnapSquared)
                {
                    return false;
                }

                dir = test;
            }

            return true;
        }

        /// <summary>
        /// All edges on closed isolated curve.
        /// </summary>
        /// <param name="edges">The edges.</param>
        /// <returns></returns>
        private bool AllEdgesOnClosedIsolatedCurve(List<Edge> edges)
        {
            // Fewer than two edges never count as a closed isolated curve.
            if (edges.Count < 2)
            {
                return false;
            }

            var curveReference = edges[0].CurveReference;
            for (var i = 1; i < edges.Count; i++)
            {
                if (edges[i].CurveReference.Curve != curveReference.Curve)
                {
                    return false;
                }
            }

            if (!curveReference.OnBoundary && !IsCurveIntersectingOtherSurfaceCurves(curveReference))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Checks if all edges are on boudnary of the surface.
        /// </summary>
        /// <param name="edges">The collection of edges.</param>
        internal bool AreAllEdgesOnBoundary(List<Edge> edges)
        {
            return edges.All(e => e.CurveReference.OnBoundary);
        }

        internal bool CanCheckForAllEdgesOnBoundary()
        {
            var countIntersect = 0;
            var countEdges = 0;
            var countBoundaryEdges = 0;
            foreach (var curveRef in CurveReferences)
            {
                if (!IsCurveIntersectingOtherSurfaceCurves(curveRef) && !curveRef.OnBoundary)
                {
                    countIntersect++;
                }
                else
                {
                    countEdges += curveRef.Edges.Count;
                }

                if (curveRef.OnBoundary)
                {
                    countBoundaryEdges += curveRef.Edges.Count;
                }
            }
            // If every curve is either on the boundary or an isolated curve, boundary flags cannot
            // separate faces and the check is refused.
            if (CurveReferences.Count(cRef => cRef.OnBoundary) == CurveReferences.Count - countIntersect)
            {
                return false;   
            }

            // The check is also useless when all edges of intersecting or boundary curves are
            // boundary edges.
            return countEdges != countBoundaryEdges;
        }

        /// <summary>
        /// Finds the closed curve inside overlapping face.
        /// </summary>
        /// <param name="edgesOnFace">The edges on face.</param>
        /// <returns></returns>
        public List<CurveReference> FindClosedCurveInsideFace(List<Edge> edgesOnFace)
        {
            var curveReferences = new List<CurveReference>();
            // A single curve cannot lie inside a face made from other curves, so an empty list is
            // returned.
            if (this.CurveReferences.Count == 1)
            {
                return curveReferences;
            }

            var newFace = new Face();
            newFace.Edges.AddRange(edgesOnFace);
            var bbFace = newFace.BoundingBox;
            foreach (var curveRef in CurveReferences)
            {
                if (curveRef.Curve.IsClosedCurve() && !curveRef.OnBoundary)
                {
                    var bbCurve = curveRef.Curve.BoundingBoxGet();
                    if (bbFace.Includes(bbCurve))
                    {
                        curveReferences.Add(curveRef);
                    }
                }
            }

            return curveReferences;
        }

        /// <summary>
        /// Finds the closed curve inside overlapping face.
        /// </summary>
        /// <param name="curve">The Closed curve to check for.</param>
        /// <returns></returns>
        internal Face FindFaceSurroundingCurve(CurveReference curve)
        {
            if (Faces.Count == 0)
            {
                return null;
            }

            if (curve.Curve.IsClosedCurve() && !curve.OnBoundary)
            {
                var bbCurve = curve.Curve.BoundingBoxGet();
                var listOfPossibleFaces = Faces.Where(f => f.BoundingBox.Includes(bbCurve)).ToList();
                // A single face whose box holds the curve is taken without a point test; otherwise
                // the first curve point decides.
                if (listOfPossibleFaces.Count == 1)
                {
                    return listOfPossibleFaces[0];
                }

                var firstPointOnCurve = curve.Curve.CurvePoints[0].Point3D;
                foreach (var surroundingFace in listOfPossibleFaces)
                {
                    if (SurfaceHelper.IsPointOnFace(firstPointOnCurve, surroundingFace))
                    {
                        return surroundingFace;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Creates the face.
        /// </summary>
        internal bool CreateFace(List<Edge> edges)
        {
            foreach (var face in Faces)
            {
                // An existing face with the same edges stops creation, so no face is added twice.
                var faceEqual = face.Equal(edges);
                if (faceEqual)
                {
                    return false;
                }
            }

            Vector3D faceNormal;
            var isFacePlane = Face.IsFacePlane(edges, out faceNormal);

            List<CurveReference> allCurves;
            if (!FaceCandidateValidatedNew(edges, isFacePlane, out allCurves))
            {
                return false;
            }

            var threeEdgesOneCurveSegment = !isFacePlane && IsFaceNCurvesFace(edges, 3);
            var isSliverTriangle = false;
            if (!threeEdgesOneCurveSegment && !isFacePlane)
            {
                List<List<Edge>> results;
                isSliverTriangle = AreEdgesFormingSliverTriangle(edges, out results);
            }
            var faceDeterminedByFourCurves = false;
            if (!threeEdgesOneCurveSegment && !isSliverTriangle && !isFacePlane)
            {
                faceDeterminedByFourCurves = IsFaceNCurvesFace(edges, 4);
            }

            var newFace = CreateFaceAndSetProperties(edges, allCurves, null);

            // The type checks are exclusive by construction, so at most one of these assignments
            // applies.
            if (isSliverTriangle)
            {
                newFace.Type = EnumFaceType.OneEdgeAndTwoOrMoreCurveSegments;
            }
            if (threeEdgesOneCurveSegment)
            {
                newFace.Type = EnumFaceType.TwoEdgesAndOneCurveSegment;
            }
            if (faceDeterminedByFourCurves)
            {
                newFace.Type = EnumFaceType.ThreeEdgesAndOneCurveSegment;
            }
            if (_isDebugLogEnabled)
            {
                LogService.Debug("Face created: " + newFace.Name);
            }

            return true;
        }
    }
}
