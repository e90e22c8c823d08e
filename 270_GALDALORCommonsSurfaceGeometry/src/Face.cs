/*
 * Models one bounded face of a surface model as a list of edges plus oriented co-edges, an
 * optional evaluated surface patch, internal boundary curves and the owning Surface. Planarity and
 * the bounding box are computed on first request and then cached, and planarity also stores an
 * oriented plane normal. Edges are expected to be added in loop order before co-edges, planarity
 * or geometry are requested, because those caches are not reset when edges change later. Normals
 * are turned to agree with the Outside vector, which copying and splitting carry over or mirror.
 * Plane intersections are done directly for planar faces and handed to FaceIntersectHelper for
 * curved ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.RefGeometry;
using GALDALOR.Commons.SurfaceGeometry.Helpers;
using GALDALOR.Commons.SurfaceGeometry.Model;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection3D;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Sesam.Commons.Geometry;
using GALDALOR.Sesam.Commons.Geometry.Evaluation;
using Edge = GALDALOR.Commons.SurfaceGeometry.Edge;
using Vertex = GALDALOR.Commons.SurfaceGeometry.Vertex;

namespace GALDALOR.Commons.SurfaceGeometry
{
    /// <summary>
    /// Only the error list and the link to the unsplit original face are marked non-serialized, so
    /// after deserialization ErrorInfoList is null and a split face behaves as if it had never been
    /// split.
    /// </summary>
    [Serializable]
    public class Face
    {
        /// <summary>
        /// ToString returns this name, and it returns "Face" when the name is null, empty or
        /// whitespace.
        /// </summary>
        public string Name = "NoName";
        public EnumFaceType Type;
        /// <summary>
        /// The order matters: CreateCoEdges, IsCollapsed and GetVerticesSorted treat neighbouring
        /// list entries as edges that share a vertex.
        /// </summary>
        public List<Edge> Edges = new List<Edge>();
        /// <summary>
        /// Filled by CreateCoEdges, which clears it first, or by CopyCoEdgesFrom, which only
        /// appends.
        /// </summary>
        public List<SCoEdge> CoEdges = new List<SCoEdge>();
        public SurfacePatch Geometry;
        /// <summary>
        /// CreateGeometry hands this list to the new patch. CopyFrom and
        /// TrySetGeometryWhenFaceIsAResultOfSplittingANurbsPatch rely on it; a null or empty list
        /// is the only case in which the latter builds geometry.
        /// </summary>
        public List<CurveReference>? InternalBoundaries = new List<CurveReference>();
        /// <summary>
        /// Backing cache for BoundingBox. Once computed it is never cleared, so edges added
        /// afterwards are not reflected.
        /// </summary>
        private BoundingBox? _boundingBox = null;
        /// <summary>
        /// Set by IsFacePlane only when Surface is not null, or by DefineAsPlane. GetPlaneNormal
        /// returns it only while IsPlane is true.
        /// </summary>
        private Vector3DS? _planeNormal;

        /// <summary>
        ///     Is true if the face is a cutout face
        ///     with the normal pointing 'inward' instead of 'outwards'
        /// </summary>
        public bool IsCutOutFace { get; set; } = false;

        /// <summary>
        ///     Topological face for the finite element analysis
        /// </summary>
        public RefFace? RefFace { get; set; }

        /// <summary>
        /// Excluded from serialization, so a deserialized face starts with a null error list.
        /// </summary>
        [NonSerialized] private List<ErrorInfo>? _ErrorInfoList;

        /// <summary>
        /// Always the root face of a split chain: SetFaceAsSubPartOfLargerFace copies the larger
        /// face's own root when it has one. Null means this face was not produced by splitting.
        /// </summary>
        [NonSerialized] private Face? _unSplitOriginalFace;

        /// <summary>
        ///     When using SESFEMCruncher, the structures HoleFaces and loadless Regions are
        ///     embedded as a 'Surface' in a host 'Surface'. As a result, Face.Surface points to
        ///     host Surface and Face.Surface points to structure Surface (HoleFaces or LoadlessRegions).
        /// </summary>
        public Surface? Surface { get; set; }

        /// <summary>
        ///     Yet to be used in the code where both the SubSurface and Surface pointers
        ///     are needed
        /// </summary>
        public Surface? SubSurface { get; set; }

        /// <summary>
        /// Reference direction that decides which of two opposite normals counts as outward. It is
        /// written by copying, flipping and splitting, and it is read by GetOutsideNormal.
        /// </summary>
        public Vector3DS Outside { get; internal set; }

        public List<ErrorInfo>? ErrorInfoList
        {
            get => _ErrorInfoList;
            set => _ErrorInfoList = value;
        }

        /// <summary>
        /// A null Geometry counts as invalid, so this never throws for a face without geometry.
        /// </summary>
        public bool IsGeometryValid() { return Geometry?.IsValid() ??false; }

        /// <summary>
        ///     Computes the min and max coordinates of a face.
        /// </summary>
        /// <returns></returns>
        public BoundingBox BoundingBox
        {
            get
            {
                // Lazy cache: the first read builds the box from the edges, and later reads return
                // the same instance.
                if (_boundingBox != null) { return _boundingBox; }

                _boundingBox = GetBoundingBox();
                return _boundingBox;
            }
        }

        /// <summary>
        ///     Returns true if all face points are in the same plane.
        ///     Conflicts:
        ///     1) Omitted point from many edges.
        ///     2) Use the first four points in face to determine if plane.
        ///     Decision: Use bounds min and max to see if they are planar.
        ///     Ramifications: Calling programs inconsistently checks plane before
        ///     any call to this function.
        /// </summary>
        /// <returns></returns>
        private bool? _isPlane = null;

        public bool IsPlane
        {
            get
            {
                // DefineAsPlane presets this cache to true, which skips the IsFacePlane test
                // entirely.
                if (_isPlane.HasValue) { return _isPlane.Value; }

                _isPlane = IsFacePlane();
                return _isPlane.Value;
            }
        }

        /// <summary>
        ///     1) Collapsed total (one edge with points overlapping each other).
        ///     2) One edge and/or two edges to form face but only in one direction
        ///     of face (needs one or two additional edges to complete face).
        ///     3) Multi-edge with no disagreements of 180 degrees each.
        /// </summary>
        public bool IsCollapsed(double tolerance, out Dictionary<Edge, Edge> equalDictionary)
        {
            // The dictionary maps each matched edge to its twin in both directions, so the caller
            // can look up either side of a coincident pair.
            equalDictionary = new Dictionary<Edge, Edge>();

            // A single open edge cannot enclose area. A single closed edge goes on to the walks
            // below and ends with false, because its backward walk stops at once on the edge
            // already in the run.
            if (Edges.Count == 1 && !Edges[0].CurveReference.Curve.IsClosedCurve()) { return true; }

            // With exactly two edges the face is collapsed only if both edges coincide within
            // tolerance; the angle walks below are not used.
            if (Edges.Count == 2)
            {
                Edge edge1 = Edges[0];
                Edge edge2 = Edges[1];
                if (edge1.Equals(edge2, tolerance, true))
                {
                    equalDictionary.Add(edge2, edge1);
                    equalDictionary.Add(edge1, edge2);
                    return true;
                }

                return false;
            }

            //find all equal lines;
            for (int i = 0; i < Edges.Count - 1; i++)
            {
                Edge edge1 = Edges[i];
                // Each edge is paired at most once, and pairs are taken greedily in list order.
                // Edges already matched are skipped on both sides.
                if (equalDictionary.ContainsKey(edge1)) { continue; }

                for (int j = i + 1; j < Edges.Count; j++)
                {
                    Edge edge2 = Edges[j];
                    if (equalDictionary.ContainsKey(edge2)) { continue; }

                    if (edge1.Equals(edge2, tolerance, true))
                    {
                        equalDictionary.Add(edge2, edge1);
                        equalDictionary.Add(edge1, edge2);
                        break;
                    }
                }
            }

            // Every edge has a coincident twin, for example four edges forming two overlapping
            // pairs (4 dictionary entries for 4 edges), so the face has no area.
            if (equalDictionary.Count == Edges.Count) { return true; }

            // Walks forward from the first edge while consecutive edges stay near-straight (angle
            // above 179, both edges measured away from their common vertex, so 180 is straight).
            // It stops at the first edge that turns back on the chain (angle below 1),
            // recorded in e1Holder. Any other angle means a real corner, so the face is not
            // collapsed. If the forward walk reaches the last edge without turning back, the face
            // is not collapsed either.
            List<Edge?> outgoingRun = new List<Edge?>();
            Edge? e1Holder = null;
            Edge? e2Holder = null;
            Edge edge = Edges[0];
            outgoingRun.Add(edge);
            for (int i = 1; i < Edges.Count; i++)
            {
                Edge edgeTwo = Edges[i];
                double angle = edge.AngleBetween(edgeTwo);
                if (angle < 1.0)
                {
                    e1Holder = edgeTwo;
                    break;
                }

                if (angle > 179.0) { outgoingRun.Add(edgeTwo); }
                else { return false; }

                edge = edgeTwo;
                // The whole loop ran straight without folding back, which cannot close a
                // degenerate sliver, so the face is treated as having real extent.
                if (i == Edges.Count - 1) { return false; }
            }

            // Walks backward from the last edge, each time comparing with the previously kept
            // edge, starting from the first edge. Straight continuations join the same outgoing
            // run. The walk stops at an edge the forward walk already took or at the first
            // fold-back, which is kept in e2Holder.
            edge = Edges[0];
            for (int i = Edges.Count - 1; i >= 0; i--)
            {
                Edge edgeTwo = Edges[i];
                if (outgoingRun.Contains(edgeTwo)) { break; }

                double angle = edge.AngleBetween(edgeTwo);
                if (angle < 1.0)
                {
                    e2Holder = edgeTwo;
                    break;
                }

                if (angle > 179.0) { outgoingRun.Add(edgeTwo); }
                else { return false; }

                edge = edgeTwo;
            }

            if (e1Holder is not null && e2Holder is not null)
            {
                // Both walks folded back onto the same edge, so the face is a spike. It is
                // collapsed only if every edge in the run lies along that single fold-back edge's
                // curve.
                if (e1Holder == e2Holder)
                {
                    foreach (Edge e in outgoingRun)
                    {
                        if (!e.IsEdgeAlongCurve(
                                e1Holder.Curve,
                                tolerance)) { return false; }
                    }

                    return true;
                }

                // Collects the return leg: from e1Holder forward, wrapping past the list end,
                // until e2Holder. Every step must stay straight (above 179) and must not reuse an
                // outgoing or already collected edge. Example: A and B run straight, C folds back
                // at B, and D folds back against A; then the return run is C, D.
                List<Edge> returnRun = new List<Edge>();
                int index1 = Edges.IndexOf(e1Holder);
                edge = e1Holder;
                returnRun.Add(edge);
                for (int j = 1; j < Edges.Count; j++)
                {
                    index1++;
                    // Wraps the index so the return walk may pass from the last edge to the first.
                    if (index1 > Edges.Count - 1) { index1 = 0; }

                    Edge edgeTwo = Edges[index1];
                    if (edgeTwo == e2Holder)
                    {
                        returnRun.Add(edgeTwo);
                        break;
                    }

                    if (returnRun.Contains(edgeTwo) || outgoingRun.Contains(edgeTwo)) { return false; }

                    double angle = edge.AngleBetween(edgeTwo);
                    if (angle > 179.0) { returnRun.Add(edgeTwo); }
                    else { return false; }

                    edge = edgeTwo;
                }

                // Every return edge must overlap some outgoing edge in one of the two directions,
                // meaning the return leg retraces the outgoing leg and the face is a doubled line.
                foreach (Edge edge1 in returnRun)
                {
                    bool found = false;
                    foreach (Edge d in outgoingRun)
                    {
                        if (d.IsEdgeAlongCurve(
                                edge1.Curve,
                                tolerance) ||
                            edge1.IsEdgeAlongCurve(
                                d.Curve,
                                tolerance))
                        {
                            found = true;
                            break;
                        }
                    }

                    if (!found) { return false; }
                }

                return true;
            }

            return false;
        }

        public void AddEdge(Edge edge)
        {
            // A null edge is ignored. Otherwise the edge also records this face, which
            // FindNeighbourFaces and SurfaceNormalApproximate later follow. CoEdges and the cached
            // box and planarity are left untouched.
            if (edge is null) { return; }

            Edges.Add(edge);
            edge.AddFace(this);
        }

        /// <summary>
        ///     Builds the corresponding co-edges using middle edges
        ///     as reference.
        /// </summary>
        public void CreateCoEdges()
        {
            // Rebuilt from scratch, so calling this again after edits replaces the earlier
            // orientation.
            CoEdges.Clear();
            if (Edges.Count <= 0) { return; }

            // A lone edge has no neighbour to orient against, so it is kept in its own direction.
            if (Edges.Count == 1)
            {
                SCoEdge coEdge = new SCoEdge()
                                 {
                                     Edge = Edges[0], Reversed
                                         = false
                                 };

                CoEdges.Add(coEdge);
                return;
            }

            Edge lastEdge = Edges[0];
            SCoEdge newCoEdge = new SCoEdge() { Edge = lastEdge };
            Vertex commonV = lastEdge.GetCommonVertex(Edges[1]);
            // The first edge is reversed when its start is the vertex shared with the second edge,
            // so the traversal leaves it at that shared vertex. Example: first edge P to Q and
            // second edge Q to R share Q, which is the end, so the first edge stays forward.
            if (commonV == lastEdge.Start) { newCoEdge.Reversed = true; }

            CoEdges.Add(newCoEdge);
            for (int i = 1; i < Edges.Count; i++)
            {
                Edge currentEdge = Edges[i];
                newCoEdge = new SCoEdge() { Edge = currentEdge };
                commonV = lastEdge.GetCommonVertex(currentEdge);
                // Each later edge is reversed when the vertex it shares with the previous edge is
                // its end, or the tolerant vertex standing for its end. Example: previous edge P
                // to Q and current edge R to Q share Q, which is the current end, so the current
                // edge is traversed Q to R.
                if ((commonV == currentEdge.End) ||
                    ((currentEdge.End.TolerantVertex is not null) &&
                     (commonV == currentEdge.End.TolerantVertex)))
                { newCoEdge.Reversed = true; }

                CoEdges.Add(newCoEdge);
                lastEdge = currentEdge;
            }
        }

        /// <summary>
        ///     Copies the coedges from another face assuming the topology is the same for both
        ///     The edges are copied too.
        /// </summary>
        /// <param name="faceOriginal"></param>
        /// <param name="copyMap"></param>
        /// <param name="checkForDuplicates"></param>
        public void CopyCoEdgesFrom(
            Face faceOriginal,
            ICopyMappings copyMap,
            bool checkForDuplicates = false)
        {
            // Edges without a mapped copy are skipped, so the new co-edge list can be shorter than
            // the original. Entries are appended, not replacing existing ones.
            foreach (SCoEdge coEdge in faceOriginal.CoEdges)
            {
                if (!copyMap.TryGetCopy(coEdge.Edge, out Edge copiedEdge)) { continue; }

                // The local named reverse is true when the original flag should be kept. Without
                // duplicate checking the flag is always kept. With checking, it is kept only when
                // the copy starts where the original starts; otherwise it is inverted, because the
                // copied edge runs the other way.
                bool reverse = !checkForDuplicates || AreEdgesInSameDirection(copiedEdge, coEdge.Edge);
                SCoEdge newCoEdge = new SCoEdge()
                                    {
                                        Edge = copiedEdge, Reversed
                                            = reverse ? coEdge.Reversed : !coEdge.Reversed
                                    };

                CoEdges.Add(newCoEdge);
            }
        }

        /// <summary>
        /// Compares only start positions through SamePos. If either edge is null the edges count as
        /// not aligned.
        /// </summary>
        private static bool AreEdgesInSameDirection(Edge? e1, Edge? e2)
        {
            if ((e1 is not null) && (e2 is not null))
            { return e1.GetStartPoint().SamePos(e2.GetStartPoint()); }

            return false;
        }

        public void CopyGeometryFrom(
            Face faceToCopy,
            TransformationInfo? transInfo,
            ICopyMappings mapping)
        {
            // Outside is updated before the geometry copy runs. A face without Geometry gets only
            // the transformed Outside.
            CopyOutsideTransformedFrom((Vector3D)faceToCopy.Outside, transInfo);
            faceToCopy.Geometry?.CreateCopy(this, transInfo, mapping);
        }

        /// <summary>
        ///     When reassigning a copy, the outside orientation is refreshed. In addition, if the original face
        ///     belongs to an outershell in a halfmodel, its orientation gets reoriented, since its normal
        ///     is the shell normal(which is the inward normal). Otherwise, the outside, which is the local
        ///     one anyway, can be copied straight over.
        /// </summary>
        private void CopyOutsideTransformedFrom(
            Vector3D originalOutside,
            TransformationInfo? transInfo)
        {
            // Translations, rotations and a missing transformation keep Outside unchanged. Only a
            // reflection mirrors it.
            if ((transInfo is null) ||
                (transInfo.Modification != EnumTransformationType.Reflection))
            {
                Outside = (Vector3DS)originalOutside;
                return;
            }

            // A mirror across the given axis negates only that component. Example: a reflection
            // with Axis Y turns outside (1, 2, 3) into (1, -2, 3).
            if (transInfo.Axis == EnumIntersectPlane.X)
            {
                Outside = (Vector3DS)new Vector3D(
                    -originalOutside.X,
                    originalOutside.Y,
                    originalOutside.Z);
                return;
            }

            if (transInfo.Axis == EnumIntersectPlane.Y)
            {
                Outside = (Vector3DS)new Vector3D(
                    originalOutside.X,
                    -originalOutside.Y,
                    originalOutside.Z);
                return;
            }

            if (transInfo.Axis == EnumIntersectPlane.Z)
            {
                Outside = (Vector3DS)new Vector3D(
                    originalOutside.X,
                    originalOutside.Y,
                    -originalOutside.Z);
                return;
            }

            // A reflection with any other axis value leaves Outside as copied.
            Outside = (Vector3DS)originalOutside;
        }

        /// <summary>
        /// Approximates the normal at v as the cross product of the vectors from v to the far ends
        /// of two face edges meeting at v. The result is not normalized, its size grows with edge
        /// length, and its sign depends on which edge is found first.
        /// </summary>
        internal Vector3D SurfaceNormalApproximate(Vertex v)
        {
            // A zero vector signals that no normal could be formed. Callers check for it against
            // default.
            if (Edges.Count < 2) { return new Vector3D(); }

            // first this.Edges in the face that have the vertex v
            Edge? firstEdge = v.Edges.FirstOrDefault((e) => e.Faces.Contains(this));
            // Taking the first and the last matching edge from the vertex's list gives two
            // different edges when the vertex has at least two edges on this face.
            Edge? secondEdge = v.Edges.LastOrDefault((e) => e.Faces.Contains(this));

            // otherwise take the this.Edges in the Faces of Surface that have the vertex v
            if ((firstEdge is null) || (secondEdge is null) || (firstEdge == secondEdge))
            {
                // Falls back to scanning this face's own edge list by vertex identity, for
                // vertices whose edge links do not point back to this face.
                firstEdge = Edges.FirstOrDefault(
                    (e) => (e.Start == v) ||
                           (e.End == v));

                secondEdge = Edges.LastOrDefault(
                    (e) => (e.Start == v) ||
                           (e.End == v));
            }

            if ((firstEdge is null) || (secondEdge is null) || (firstEdge == secondEdge))
            { return new Vector3D(); }

            Vector3D first = firstEdge.GetOtherVertex(v).Point!.Point3D - v.Point!.Point3D;
            Vector3D second = secondEdge.GetOtherVertex(v).Point!.Point3D - v.Point.Point3D;
            Vector3D result = Vector3D.CrossProduct(first, second);
            return result;
        }

        /// <summary>
        /// Averages vertex normals along the sorted loop into one local outside, then aligns it
        /// with the Surface outside. It falls back to the Surface outside when fewer than one edge
        /// or three vertices exist, or when the average is zero. It needs Surface to be set.
        /// </summary>
        private Vector3DS ComputeLocalOutside_January2018Version()
        {
            //
            // can't compute if there are no edges
            //
            if (Edges.Count < 1) { return Surface!.Outside; }

            //
            // if we do not have enough vertices, then can't compute
            //
            List<Vertex> vlist = GetVerticesSorted();
            if (vlist.Count < 3) { return Surface!.Outside; }

            int divisor = 1;
            // The first vertex seeds the sum and is counted in divisor even if its normal is zero.
            Vector3DS result = (Vector3DS)SurfaceNormalApproximate(vlist[0]);

            //determine if parallel to uparm or vparm
            for (int i = 1; i < vlist.Count - 1; i++)
            {
                Vector3DS surfaceNormal =
                    (Vector3DS)SurfaceNormalApproximate(vlist[i]);

                //use method parallel to cross product of uparm and vparm...
                if (surfaceNormal == default(Vector3DS)) { continue; }

                divisor += 1;
                // Each vertex normal is flipped before it is added when it points more than 90
                // degrees away from the running sum, so opposite windings at different corners do
                // not cancel.
                if (Vector3D.AngleBetween((Vector3D)result, (Vector3D)surfaceNormal) > 90) { result = (Vector3DS)(result - surfaceNormal); }
                else { result = (Vector3DS)(result + surfaceNormal); }
            }

            // Dividing by the positive count only scales the sum, and the direction is normalized
            // right after.
            result /= divisor;
            if (result != default(Vector3DS))
            {
                result = (Vector3DS)GetOutsideNormal((Vector3D)result, (Vector3D)Surface!.Outside);
                result.Normalize();
                return result;
            }

            return Surface!.Outside;
        }

        internal void FlipLocalOutside()
        {
            // A zero Outside cannot be negated meaningfully, so it is replaced by the Surface
            // outside, which is used as it is and not negated.
            Vector3DS outside = Outside;
            if (outside != default(Vector3DS))
            {
                outside.Negate();
                Outside = outside;
            }
            else { Outside = Surface!.Outside; }
        }

        /// <summary>
        ///     Case 1) No groups (functionType != OUTERSHELL).
        ///     Case 2) Group functionType == OUTERSHELL and a compute withothereleases was done.
        ///     Case 3) Group functionType == OUTERSHELL and no computing withotherreleases was done.
        ///     Case 4) Group functionType == INNERSHELL and a compute withotherreleases was done.
        ///     Case 5) Group functionType == INNERSHELL and no computing withotherreleases was done.
        /// </summary>
        public bool IsOutsideDifferentFromOlderReleases()
        {
            // A split face answers for its root face, so all pieces of one split report the same
            // result.
            if (_unSplitOriginalFace is null) //we are not using the original face
            {
                if (Surface!.FunctionType == EnumSurfaceFunctionType.OUTERSHELL) //current local normals pointing outwards, no split face check needed
                {
                    return false;
                }

                // Returns true when the averaged local outside and the stored Outside differ by
                // more than 45 degrees.
                return Vector3D.AngleBetween((Vector3D)ComputeLocalOutside_January2018Version(), (Vector3D)Outside) > 45.0;
            }

            return _unSplitOriginalFace.IsOutsideDifferentFromOlderReleases();
        }

        public bool Equal(Edge e1, Edge e2, Edge e3)
        {
            // Checks the count first and then that each face edge, compared with ==, is one of the
            // three arguments. Order does not matter.
            if (Edges.Count != 3) { return false; }

            foreach (Edge edge in Edges)
            {
                if ((edge != e1) && (edge != e2) && (edge != e3)) { return false; }
            }

            return true;
        }

        public bool Equal(Edge e1, Edge e2, Edge e3, Edge e4)
        {
            // Same test for four edges: the count must be exactly four and every face edge must
            // match one of the arguments.
            if (Edges.Count != 4) { return false; }

            foreach (Edge edge in Edges)
            {
                if ((edge != e1) && (edge != e2) && (edge != e3) && (edge != e4))
                { return false; }
            }

            return true;
        }

        public bool Equal(List<Edge> edgeList, Edge e2, Edge e3)
        {
            // The list plus the two extra edges must give exactly the face's edge count, and every
            // face edge must be found in one of them.
            if (Edges.Count != edgeList.Count + 2) { return false; }

            foreach (Edge edge in Edges)
            {
                if (!edgeList.Contains(edge) &&
                    (edge != e2) &&
                    (edge != e3)) { return false; }
            }

            return true;
        }

        public bool Equal(List<Edge> edgeList)
        {
            // Order-free match: same count, and every face edge is contained in the list.
            if (Edges.Count != edgeList.Count) { return false; }

            foreach (Edge edge in Edges)
            {
                if (!edgeList.Contains(edge)) { return false; }
            }

            return true;
        }

        public bool Equal(List<Edge> edgeList, Edge e2, Edge e3, Edge e4)
        {
            // As above with three extra edges: the count must be the list size plus three.
            if (Edges.Count != edgeList.Count + 3) { return false; }

            foreach (Edge edge in Edges)
            {
                if (!edgeList.Contains(edge) &&
                    (edge != e2) &&
                    (edge != e3) &&
                    (edge != e4)) { return false; }
            }

            return true;
        }

        /// <summary>
        /// 24 by 24 is the default evaluation grid passed to the chosen patch.
        /// </summary>
        public void CreateGeometry() { CreateGeometry(24, 24); }

        public void CreateGeometry(int countU, int countV)
        {
            // Planarity wins over edge count, so a planar triangle or quad gets a plane patch.
            // Non-planar faces with more than four edges are chosen by Type, and the last branch
            // covers every remaining Type. With one or two edges on a non-planar face nothing is
            // chosen: any existing Geometry is kept and rebuilt below, and a null one stays null.
            if (IsPlane) { Geometry = new SurfacePlanePatch(); }
            else if (Edges.Count == 3) { Geometry = new Surface3Edges(); }
            else if (Edges.Count == 4) { Geometry = new Surface4Edges(); }
            else if ((Edges.Count > 4) && IsPlane) { Geometry = new SurfacePlanePatch(); }
            else if ((Edges.Count > 4) && (Type == EnumFaceType.TwoEdgesAndOneCurveSegment))
            { Geometry = new Surface3Curves(); }
            else if ((Edges.Count > 4) && (Type == EnumFaceType.ThreeEdgesAndOneCurveSegment))
            { Geometry = new Surface4Curves(); }
            else if ((Edges.Count > 4) && (Type == EnumFaceType.OneEdgeAndTwoOrMoreCurveSegments))
            { Geometry = new Surface3MultiEdges(); }
            else if (Edges.Count > 4) { Geometry = new Surface4MultiEdges(); }

            if (Geometry is not null)
            {
                // The back link, grid counts and internal boundaries are assigned before Create,
                // so Create can use them.
                Geometry.Face = this;
                Geometry.CountU = countU;
                Geometry.CountV = countV;
                Geometry.InternalBoundaries = InternalBoundaries;
                Geometry.Create();
            }
        }

        public void CreatePlanePatchGeometry(bool createRefTopology = true)
        {
            // Always a plane patch, whatever IsPlane says.
            SurfacePlanePatch planePatch = new SurfacePlanePatch() { Face = this };
            Geometry = planePatch;
            planePatch.Create(createRefTopology);
            // The counts are set after Create returns, so they apply only to later use of the
            // patch and not to this creation.
            planePatch.CountU = 8;
            planePatch.CountV = 8;
        }

        /// <summary>
        ///     For NURBS models only, initializes a face's geometry through edge information.
        ///     The CAD4IGA extraction requires access to the face's geometry, but due to the way we
        ///     store the edges, the surface cannot be bounded yet, as the edges for the patch itself are collected
        ///     in the subsurface, and not connected directly to the surface.
        ///     This is acceptable in FEM & IGA applications, as the patch boundary is defined through faces,
        ///     not edges.
        ///     However for the interop to CAD4IGA, we an approximation of face geometry is required, based on the face
        ///     edges.
        ///     Requires that a valid knotvector exists. This will be the case for STP and SMART models, where
        ///     knotvectors are specified for the geometry.
        ///     <remarks>
        ///         Precondition: Model is a NURBS model, i.e., models read through the STP importer or
        ///         SMART importer.
        ///         This function silently msut do nothing if a valid knot vector cannot be computed.
        ///         It will usually go through if all the control points that the surface uses for its definition,
        ///         so all the edges comprising it, have the same parameterization, but this is not guaranteed.
        ///     </remarks>
        /// </summary>
        /// <returns>True if succesful, else</returns>
        internal bool TrySetGeometryWhenFaceIsAResultOfSplittingANurbsPatch()
        {
            // Geometry is derived from the unsplit root face only when the face has no internal
            // boundaries. Otherwise the method returns false and changes nothing.
            if ((InternalBoundaries is null) || (InternalBoundaries.Count <= 0))
            {
                SurfaceHelper.SetFaceGeometryFromMapFaceAddNewLimits(
                    this,
                    _unSplitOriginalFace,
                    null);

                // Co-edges are rebuilt, and each edge gets a reference co-edge that links back to
                // this face and has default UV end points.
                CreateCoEdges();
                foreach (Edge edge in Edges)
                {
                    RefCoEdge coEdge = new RefCoEdge() { SurfaceEdge = edge, SurfaceFace = this };
                    edge.AddCoEdge(coEdge);
                    coEdge.StartPoint = new PointUV();
                    coEdge.EndPoint = new PointUV();
                }

                return true;
            }

            return false;
        }

        private bool IsNurbsFacePlane(out Vector3D? normal)
        {
            // Only trimmed patches can be tested here. Any other geometry reports not planar with
            // a null normal.
            if (Geometry is not SurfaceTrimmedPatch nurbsGeometry)
            {
                normal = null;
                return false;
            }

            // A patch that already knows it is planar needs only one normal, at the middle
            // parameters.
            if (nurbsGeometry.IsPlane)
            {
                normal = nurbsGeometry.GetNormal(Geometry.UMid, Geometry.VMid);
                return true;
            }

            // Otherwise the normals at the middle of the trimmed UV range and at the other three
            // corners are compared with the normal at corner (u0, v0). Any angle above 0.0001
            // degrees means curved.
            nurbsGeometry.GetTrimmedUVRange(out double u0, out double u1, out double v0, out double v1);
            double uMid = (u0 + u1) / 2;
            double vMid = (v0 + v1) / 2;

            normal = nurbsGeometry.GetNormal(uMid, vMid);

            Vector3D normalAtCorner1 = nurbsGeometry.GetNormal(u0, v0);

            if (Vector3D.AngleBetween(normal.Value, normalAtCorner1) > 0.0001)
            { return false; }

            normal = nurbsGeometry.GetNormal(u0, v1);

            if (Vector3D.AngleBetween(normal.Value, normalAtCorner1) > 0.0001)
            { return false; }

            normal = nurbsGeometry.GetNormal(u1, v0);

            if (Vector3D.AngleBetween(normal.Value, normalAtCorner1) > 0.0001)
            { return false; }

            normal = nurbsGeometry.GetNormal(u1, v1);

            if (Vector3D.AngleBetween(normal.Value, normalAtCorner1) > 0.0001)
            { return false; }

            // On success the out normal is the one evaluated last, at (u1, v1). All five agree
            // within the limit, so it stands for the plane.
            return true;
        }

        public bool IsFacePlane()
        {
            Vector3D? normal;

            // The branches are tried in order: a planar Surface or a planar owner surface, then a
            // trimmed patch flagged planar, then the corner test for trimmed patches with at most
            // two edges, then a point test on the edges, then the Surface's own vertices. No edges
            // and no Surface means not planar.
            if (Surface is PlaneObject surfacePlaneSurface) { normal = surfacePlaneSurface.GetNormal(); }
            else if (Surface is SurfaceObject { OwnerSurface: PlaneObject parentPlaneSurface })
            { normal = parentPlaneSurface.GetNormal(); }
            else if (Geometry is SurfaceTrimmedPatch { IsPlane: true } patchPlane)
            { normal = patchPlane.GetNormal(Geometry.UMid, Geometry.VMid); }
            else if (Geometry is SurfaceTrimmedPatch && (Edges.Count <= 2))
            {
                // NURBS face with at most 2 edges: try evaluating normals at corners
                if (!IsNurbsFacePlane(out normal)) { return false; }
            }
            else if ((Edges.Count > 2) ||
                     ((Surface is not null) && (Edges.Count > 0) && (Surface.SurfacesToCombine.Count == 0) &&
                      (Surface.Vertices is not null) && (Surface.Vertices.Count < 3)))
            {
                // The candidate normal comes first from edge chords. If all chords are parallel, a
                // plane is fitted to sampled edge points plus the edge ends, with tolerance twice
                // Tolerance.Snap.
                normal = GetNormalFromTreePointsOnEdges();
                if (!normal.HasValue)
                {
                    List<CurvePoint> pointsForBoundingBox = new List<CurvePoint>();

                    foreach (Edge edge in Edges)
                    {
                        List<CurvePoint>
                            ePointsForBoundingBox = edge.GetPointsForBoundingBox(true);

                        ePointsForBoundingBox.Add(edge.GetStartPoint());
                        ePointsForBoundingBox.Add(edge.GetEndPoint());
                        foreach (CurvePoint ePointsForBoundingBoxCurvePoint in ePointsForBoundingBox)
                        { pointsForBoundingBox.AddIfValueNotExisting(ePointsForBoundingBoxCurvePoint); }
                    }

                    IEnumerable<CurvePoint> cpoints = pointsForBoundingBox;
                    cpoints.ArePointsInPlane(
                        out PlaneObject? planeObject,
                        Tolerance.Snap *
                        2,
                        true);

                    if (planeObject is not null) { normal = planeObject.GetNormal(); }
                    else { return false; }
                }

                // The candidate plane passes through the first edge's start point. Every vertex,
                // edge midpoint and edge end tangent is then checked against it.
                Plane plane = new Plane(Edges[0].GetStartPoint().Point3D, normal.Value);
                List<Vertex> vList = GetVertices();
                bool hasTolerantVertex = false;
                double gTolerance = Tolerance.Snap *
                                    2;

                foreach (Vertex vertex in vList)
                {
                    if (vertex is not TVertex tolerantVertex) { continue; }

                    // A tolerant vertex passes if any of the real vertices it stands for lies on
                    // the plane within the wider tolerance. Ordinary vertices must lie on the
                    // plane within that same tolerance.
                    if (tolerantVertex.GetRealVertices().Any(v => plane.IsPointInPlane(v.Point!.Point3D, gTolerance))) { hasTolerantVertex = true; }
                    else if (!plane.IsPointInPlane(vertex.Point!.Point3D, gTolerance)) { return false; }
                }

                // The tolerance stays doubled only if a tolerant vertex was seen. Otherwise
                // ordinary vertices are checked again at the tighter Tolerance.Snap.
                gTolerance =
                    hasTolerantVertex
                        ? Tolerance.Snap *
                          2
                        : Tolerance.Snap;

                foreach (Vertex vertex in vList)
                {
                    if (vertex is TVertex) continue;
                    if (!plane.IsPointInPlane(vertex.Point!.Point3D, gTolerance)) { return false; }
                }

                foreach (Edge e in Edges)
                {
                    // Endpoints alone can lie in a plane while a curved edge bows out of it. The
                    // midpoint test and the tangent test catch edges that leave the plane or meet
                    // it at an angle.
                    if (!plane.IsPointInPlane(e.GetPointAtT(0.5), gTolerance)) { return false; }

                    Vector3D vector = e.GetStartDirection();
                    Vector3D vectorEnd = e.GetEndDirection();
                    double dotP = Math.Abs(Vector3D.DotProduct(vector, normal.Value));
                    double dotPEnd = Math.Abs(Vector3D.DotProduct(vectorEnd, normal.Value));
                    if ((dotP > Tolerance.DotProductSnap) || (dotPEnd > Tolerance.DotProductSnap))
                    { return false; }
                }
            }
            else if ((Edges.Count > 0) && (Surface is not null))
            {
                // With two or fewer edges and no patch information, the Surface's vertices decide
                // planarity.
                if (Surface.AreVerticesInPlane(out PlaneObject? planeObject)) { normal = planeObject.GetNormal(); }
                else { return false; }
            }
            else { return false; }

            // The normal is kept only when Surface is set. It is first turned toward Outside and
            // normalized, so a face without a Surface can report planar while GetPlaneNormal
            // returns the zero vector.
            if ((Surface is not null) && normal.HasValue)
            {
                Vector3DS normalGl = (Vector3DS)GetOutsideNormal(normal.Value);
                normalGl.Normalize();
                _planeNormal = normalGl;
            }

            return true;
        }

        /// <summary>
        /// Builds a normal from edge chords, the straight lines from start to end. The longest
        /// chord is the base, and the other chord with the largest cross product against it gives
        /// the normal. Example: in a 4 by 1 rectangle in XY the base chord is (4,0,0), the short
        /// side (0,1,0) gives (0,0,4), and the result is (0,0,1) or its opposite.
        /// </summary>
        private Vector3D? GetNormalFromTreePointsOnEdges()
        {
            Vector3DS result = new Vector3DS();

            //find longest edge
            double maxLength = double.MinValue;
            // Edges[0] stays the base when no edge has both end points.
            Edge edge = Edges[0];
            foreach (Edge e in Edges)
            {
                CurvePoint? startPoint = e.GetStartPoint();
                CurvePoint? endPoint = e.GetEndPoint();
                if ((startPoint is not null) && (endPoint is not null))
                {
                    double dist = startPoint.DistanceToSquared(endPoint);
                    if (dist > maxLength)
                    {
                        maxLength = dist;
                        edge = e;
                    }
                }
            }

            Vector3D vGlobalNormalized = edge.GetEndPoint()!.Point3D - edge.GetStartPoint()!.Point3D;

            //find edge with point that has max vector distance from the longest edge
            maxLength = double.MinValue;
            foreach (Edge e in Edges)
            {
                if (e == edge) continue;

                CurvePoint? startPoint = e.GetStartPoint();
                CurvePoint? endPoint = e.GetEndPoint();
                if ((startPoint is not null) && (endPoint is not null))
                {
                    Vector3D normalizedV = endPoint.Point3D - startPoint.Point3D;
                    // Chords shorter than the snap tolerance, such as those of closed edges, carry
                    // no direction and are skipped.
                    if (normalizedV.LengthSquared < Tolerance.SnapSquared) continue;
                    Vector3D r = Vector3D.CrossProduct(vGlobalNormalized, normalizedV);
                    double rLengthSquared = r.LengthSquared;
                    if (rLengthSquared > maxLength)
                    {
                        maxLength = rLengthSquared;
                        result = (Vector3DS)r;
                    }
                }
            }

            // Null tells the caller that all usable chords were parallel to the base, so no plane
            // could be derived.
            if (result.LengthSquared < Tolerance.SnapSquared) { return null; }

            result.Normalize();
            return new Vector3D(result.X, result.Y, result.Z);
        }

        /// <summary>
        /// Produces a boundary polygon in co-edge traversal order. Each co-edge adds its start
        /// point plus selected interior curve points, and its end arrives as the next co-edge's
        /// start.
        /// </summary>
        public List<Point3D> GetPointListFromBoundary()
        {
            if ((CoEdges is null) || (CoEdges.Count <= 0)) { CreateCoEdges(); }

            List<Point3D> points = new List<Point3D>();
            HashSet<Vertex> coEdgeVertices = new HashSet<Vertex>();
            foreach (SCoEdge coEdge in CoEdges)
            {
                // When a vertex is met a second time, as on a slit that is traversed twice, a
                // point just inside the co-edge is used so that the polygon has no exact repeat.
                if (coEdgeVertices.Contains(coEdge.Start))
                {
                    Point3D startPntSmall = coEdge.GetPointAtT(0.0001);
                    points.Add(startPntSmall);
                }
                else
                {
                    points.Add(coEdge.GetStartPoint()!.Point3D);
                    coEdgeVertices.Add(coEdge.Start);
                }

                //handling curved edges
                List<CurvePoint> pointList = new List<CurvePoint>();
                coEdge.GetGeometry(pointList, true, true);
                Point3D startP = coEdge.GetStartPoint()!.Point3D;
                Point3D endP = coEdge.GetEndPoint()!.Point3D;
                foreach (CurvePoint cPoint in pointList)
                {
                    // Samples that coincide with the last kept point or with the co-edge end are
                    // dropped.
                    if ((cPoint.DistanceToSquared(points.Last()) < Tolerance.SnapSquared) ||
                        (cPoint.DistanceToSquared(endP) < Tolerance.SnapSquared))
                    { continue; }

                    // A sample is kept if it leaves the chord by more than the reduction
                    // tolerance, or if it is more than 0.05 from both the last kept point and the
                    // end (0.0025 is 0.05 squared). Example: on a straight edge sampled every 0.1,
                    // each sample is 0.1 from the previous one and is kept.
                    bool lineIsAlmostExact = StraightLine.DistanceFromPointToLine(cPoint.Point3D, startP, endP) <
                                             Tolerance.CurvePointReductionTolerance;
                    bool isFarEnough = (cPoint.DistanceToSquared(points.Last()) >
                                        0.0025) &&
                                       (cPoint.DistanceToSquared(endP) > 0.0025);

                    if (!lineIsAlmostExact || isFarEnough) { points.Add(cPoint.Point3D); }
                }
            }

            // Drops a closing point that repeats the first, so the polygon is implicitly closed.
            if ((points.First() - points.Last()).LengthSquared < Tolerance.SnapSquared) { points.RemoveAt(points.Count - 1); }

            return points;
        }

        /// <summary>
        /// Marks the face planar without running IsFacePlane. The normal is stored exactly as given
        /// and is not turned toward Outside.
        /// </summary>
        internal void DefineAsPlane(Vector3D planeNormal)
        {
            _planeNormal = (Vector3DS)planeNormal;
            _isPlane = true;
        }

        /// <summary>
        /// Tests a loose set of edges through a temporary face that has no Surface. Because
        /// IsFacePlane stores a normal only when a Surface is set, the out normal comes from
        /// GetPlaneNormal on that bare face.
        /// </summary>
        public static bool IsFacePlane(List<Edge> edgesInFace, out Vector3D planeNormal)
        {
            Face face = new Face();
            face.Edges.AddRange(edgesInFace);
            bool isPlane = face.IsPlane;
            planeNormal = face.GetPlaneNormal();
            return isPlane;
        }

        /// <summary>
        ///     Computes the bounding box of the face from the points of its edges.
        /// </summary>
        /// <returns></returns>
        public BoundingBox GetBoundingBox() {
            // Always rebuilds the box. Only the BoundingBox property caches it.
            return GetBoundingBoxFromEdges();
        }

        /// <summary>
        ///     Includes the bounding box points and the end points of every edge of the face
        /// </summary>
        private BoundingBox GetBoundingBoxFromEdges()
        {
            BoundingBox newBoundingBox = new BoundingBox();
            // Starts from an empty box so the first point defines it. Null sample points are
            // skipped.
            newBoundingBox.Reset();
            foreach (Edge edge in Edges)
            {
                List<CurvePoint> points = edge
                    .GetPointsForBoundingBox(true);

                points.Add(edge.GetEndPoint()!);
                points.Add(edge.GetStartPoint()!);
                foreach (CurvePoint p in points)
                { if (p != null) { newBoundingBox.Update(p.X, p.Y, p.Z); } }
            }

            return newBoundingBox;
        }

        public bool IsCrossingPlane(PlaneObject plane, double tolerance)
        {
            // First tries the plane's own test against the box corners.
            if (plane.IsCrossingPlane(BoundingBox.MinPoint, BoundingBox.MaxPoint, tolerance)) { return true; }

            // For an axis-aligned plane the box only has to straddle the constant coordinate
            // within tolerance. Example: plane x = 5 with tolerance 0.01 and box X from 4 to 6
            // gives 6 > 4.99 and 4 < 5.01, which is crossing.
            if (plane.HasConstantCoordinateValue(
                    out EnumIntersectPlane intersectPlane,
                    out double value))
            {
                EnumCoordinate coordPlane = intersectPlane.ToEnumCoordinate();
                return (BoundingBox.MaxPoint.GetCoordinate(coordPlane) > value - tolerance) &&
                       (BoundingBox.MinPoint.GetCoordinate(coordPlane) < value + tolerance);
            }

            // For other planes the decision falls to the edges themselves.
            return Edges.Any((e) => e.IsCrossingPlane(plane, tolerance));
        }

        /// <summary>
        ///     Returns the normalized outer normal vector at a point on the edge given.
        ///     This point will not be altered.
        ///     If the point given is not on the edge true normal will be returned
        /// </summary>
        public Vector3D GetNormalOnEdge(
            Point3D p,
            Edge edge,
            bool ignoreOutside = false)
        {
            // The face's own patch is preferred. Without one, a planar face uses its stored plane
            // normal.
            if (Geometry is not null) { return Geometry.GetNormal(p, edge, ignoreOutside); }

            if (IsPlane) { return GetPlaneNormal(); }

            if (Surface is null) { return default; }

            // As a last resort the normal comes from a sibling face of the same Surface that has
            // geometry and contains the edge.
            foreach (Face face in Surface.Faces)
            {
                if (face.Geometry is null) continue;
                if (face.Edges.Any((e) => e == edge)) { return face.Geometry.GetNormal(p, edge, ignoreOutside); }
            }

            return new Vector3D();
        }

        public Vector3D GetNormalAtVertex(Vertex v,
                                          bool ignoreOutside = false)
        {
            // A vertex without a point gives the zero vector. Otherwise the first edge at the
            // vertex that belongs to this face, which may be null, selects the edge for
            // GetNormalOnEdge.
            if (v?.Point is null) { return default; }

            return GetNormalOnEdge(
                v.Point.Point3D,
                v.Edges.FirstOrDefault((e) => e.Faces
                                               .Contains(this)),
                ignoreOutside);
        }

        /// <summary>
        ///     Returns the direction pointing inside the face from the edge given
        /// </summary>
        public bool GetFaceDirectionOnEdge(Point3D p, Edge edge, out Vector3DS insideFaceDirection,
                                           double offset = 0)
        {
            // Works only when the patch has a mesh. Otherwise it returns false with a zero
            // direction.
            if (Geometry?.Mesh is not null)
            {
                Geometry.GetNormalAndDirections(
                    p,
                    edge,
                    out _,
                    out insideFaceDirection,
                    offset);

                return true;
            }

            insideFaceDirection = default;
            return false;
        }

        /// <summary>
        ///     Returns the normal of the mid point of the entire surface.
        ///     If no geometry/triangulation exists we return the normals of vertices if face is flat
        /// </summary>
        public Vector3D GetSurfaceNormal(bool skipGeometry = false)
        {
            // With valid geometry the normal is taken at the middle parameters, and later steps
            // are skipped.
            if (!skipGeometry &&
                IsGeometryValid())
            {
                return Geometry.GetNormal(
                    Geometry.UMid,
                    Geometry.VMid);
            }

            if (IsPlane) { return GetPlaneNormal(); }

            // Collects the unique vertices of the face, then forms a cross product at each vertex
            // from its two incident face edges.
            List<Vertex> vertexList = new List<Vertex>();
            List<Vector3D> normalList = new List<Vector3D>();
            foreach (Edge e in Edges)
            {
                if (!vertexList.Contains(e.Start)) { vertexList.Add(e.Start); }

                if (!vertexList.Contains(e.End)) { vertexList.Add(e.End); }
            }

            foreach (Vertex vertex in vertexList)
            {
                Edge[] edges = Edges.Where((e) => e.Start.Equals(vertex) || e.End.Equals(vertex)).ToArray();
                // The vertex scan stops at the first vertex that does not have exactly two
                // incident face edges, so only vertices before it contribute.
                if (edges.Length != 2) break;
                Vector3D n1 = Vector3D.CrossProduct(edges[0].GetDirection(vertex, false),
                                                          edges[1].GetDirection(vertex, false));

                // A zero cross product, from collinear edges, is skipped. Non-zero normals are
                // turned toward Outside first, so the average does not cancel.
                if (n1 == default(Vector3D)) continue;
                n1 = GetOutsideNormal(n1);
                normalList.Add(n1);
            }

            // average normal computation
            Vector3D zeroVec = new Vector3D(0, 0, 0);
            // No usable vertex gives the zero vector. The average below is not normalized.
            if (normalList.Count == 0) return zeroVec;

            Vector3D normal = normalList.Aggregate(zeroVec,
                                                     (current, crossVector) => current + crossVector) /
                              normalList.Count;

            return normal;
        }

        public Vector3D GetNormalAtPoint(Point3D point)
        {
            if (IsPlane) { return GetPlaneNormal(); }

            // For a trimmed patch the point is projected to UV. If that fails, the middle of the
            // patch is used.
            if (Geometry is SurfaceTrimmedPatch trimmedPatch)
            {
                if (trimmedPatch.GetUVAtPoint(
                        (Point3DS)point,
                        out var uPoint,
                        out var vPoint))
                { return trimmedPatch.GetNormal(uPoint, vPoint, true); }

                return trimmedPatch.GetNormal(trimmedPatch.UMid, trimmedPatch.VMid, true);
            }

            if (Geometry is not null)
            {
                {
                    Edge? edge = Edges.FirstOrDefault();
                    // Other patch types need an edge for their normal query, and the first face
                    // edge is used.
                    if (edge is not null) { return Geometry.GetNormal(point, edge, true); }
                }
            }

            if (Surface is not null) { return Surface.GetSurfaceNormal(point); }

            return new Vector3D();
        }

        public Vector3D GetPlaneNormal()
        {
            // Reading IsPlane may first run IsFacePlane, which stores the normal. The zero vector
            // is returned when the face is not planar or no normal was stored.
            if (IsPlane && _planeNormal.HasValue)
            { return new Vector3D(_planeNormal.Value.X, _planeNormal.Value.Y, _planeNormal.Value.Z); }

            return default;
        }

        public CurvePoint? IntersectPlanePlane(
            PlaneObject plane1,
            PlaneObject plane2,
            List<Edge> edgesOnIntersection,
            bool intersectEntriesIfExisting)
        {
            // Asks for at most one solution and returns it, or null when none exists.
            return IntersectPlanePlane(
                                       plane1,
                                       plane2,
                                       edgesOnIntersection,
                                       intersectEntriesIfExisting,
                                       solMax: 1)
                   .FirstOrDefault();
        }

        /// <summary>
        ///     Intersects the two planes supplied.
        /// </summary>

        // solution max: int.max value = -1 indicates no limits.
        // 1 and above are for faces already known to be split from original face.
        internal List<CurvePoint>? IntersectPlanePlane(
            PlaneObject? plane1,
            PlaneObject? plane2,
            List<Edge> edgesOnIntersection,
            bool intersectEntriesIfExisting,
            int solMax)
        {
            // Uses the snap tolerance both for the surface-plane intersection and for the plane
            // boundary check.
            return IntersectPlanePlane(
                plane1,
                plane2,
                edgesOnIntersection,
                intersectEntriesIfExisting,
                solMax,
                Tolerance.Snap,
                Tolerance.Snap);
        }

        internal List<CurvePoint>? IntersectPlanePlane(
            PlaneObject? plane1,
            PlaneObject? plane2,
            List<Edge> edgesOnIntersection,
            bool intersectEntriesIfExisting,
            int solMax,
            double toleranceInSurfacePlaneIntersections,
            double tolerancePlaneBoundaryCheck,
            bool acceptSolutionsOnEdge = true)
        {
            // Returns points of this face that lie on both planes.
            if (plane1 is null || plane2 is null) return new List<CurvePoint>();

            List<CurvePoint> result = new List<CurvePoint>();
            // A planar face is cut by plane1 first, and the resulting segments are then cut by
            // plane2. edgesOnIntersection is used only by the curved-face branch.
            if (IsPlane)
            {
                // A face parallel to either plane cannot give an isolated point, so the result is
                // empty.
                if (IsParallelToPlane(plane1) ||
                    IsParallelToPlane(plane2)) { return result; }

                List<FaceIntersectEntry> entries = IntersectPlane(false, 0, plane1,
                                                                  intersectEntriesIfExisting, false);

                // max solutions can be 0 or 1 (intersection point then is null)
                foreach (FaceIntersectEntry entry in entries)
                {
                    // Segments lying on existing edges are cut with plane2 edge by edge. Each
                    // distinct point gets the plane normal as both its in and out normal.
                    if (entry.EdgesOnIntersection is not null && entry.EdgesOnIntersection.Count > 0)
                    {
                        List<Point3D> points = new List<Point3D>();
                        foreach (Edge edge in entry.EdgesOnIntersection)
                        { points.AddRange(edge.Intersect(plane2, intersectEntriesIfExisting)!); }

                        foreach (Point3D point in points)
                        {
                            CurvePoint cPoint = new CurvePoint(point);
                            cPoint.SurfaceNormalIn = (Vector3DS)GetPlaneNormal();
                            cPoint.SurfaceNormalOut = cPoint.SurfaceNormalIn;
                            result.AddIfValueNotExisting(cPoint);

                            // With solMax of 1 or less the loop keeps collecting. Only larger
                            // limits stop early once the limit is reached.
                            if (solMax <= 1) continue;

                            if (result.Count == solMax) { return result; }
                        }

                        // When exactly one solution was wanted and a segment gave several distinct
                        // points, the answer is ambiguous and an empty list is returned.
                        if ((solMax == 1) && (result.Count > 1)) { return new List<CurvePoint>(); }
                    }
                    else
                    {
                        // A segment that does not follow an edge is treated as the straight line
                        // between its two edge points. The first hit inside plane2's boundary is
                        // returned at once.
                        if (IntersectHelper.IntersectLinePlane(
                                entry.EdgePoints[0]
                                    .Point
                                    .Point3D,
                                entry.EdgePoints[1]
                                    .Point
                                    .Point3D,
                                plane2,
                                out List<CurvePoint> listIntersection))
                        {
                            if ((solMax == 1) && (listIntersection.Count > 1)) { return new List<CurvePoint>(); }

                            foreach (CurvePoint cPoint in listIntersection)
                            {
                                if (plane2.IsPointWithinBoundary(
                                        cPoint.Point3D,
                                        Tolerance.Snap))
                                {
                                    CurvePoint newCurvePoint = new CurvePoint(cPoint);
                                    newCurvePoint.SurfaceNormalIn = (Vector3DS)GetPlaneNormal();
                                    newCurvePoint.SurfaceNormalOut = newCurvePoint.SurfaceNormalIn;
                                    result.Add(newCurvePoint);
                                    return result;
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // Curved faces hand the work to the helper. The min and max outputs it returns are
                // not used.
                FaceIntersectHelper faceIntersectHelper = new FaceIntersectHelper(
                    this,
                    new SurfaceIntersectionOptions()
                    {
                        IntersectEntriesIfExisting
                            = intersectEntriesIfExisting
                    });

                result = faceIntersectHelper.IntersectTwoPlanes(
                                                                plane1,
                                                                plane2,
                                                                edgesOnIntersection,
                                                                toleranceInSurfacePlaneIntersections,
                                                                tolerancePlaneBoundaryCheck, out var min,
                                                                out var max, solMax,
                                                                acceptSolutionsOnEdge: acceptSolutionsOnEdge);
            }

            return result;
        }

        internal IntersectionResults IntersectPlanePlane(
            PlaneObject? plane1,
            PlaneObject? plane2,
            List<Edge> edgesOnIntersection,
            bool intersectEntriesIfExisting,
            int solMax,
            double toleranceInSurfacePlaneIntersections,
            out List<CurvePoint>? intersectionPoints,
            bool acceptSolutionsOnEdge = true)
        {
            // Variant of the method above that returns a status and gives the points through the
            // out list.
            intersectionPoints = new List<CurvePoint>();

            // NotPossible is returned only for a planar face parallel to one of the planes. Null
            // planes, no hits and ambiguous single-solution cases give NotFound.
            if (plane1 is null || plane2 is null) return IntersectionResults.IntersectionNotFound;
            if (IsPlane)
            {
                if (IsParallelToPlane(plane1) ||
                    IsParallelToPlane(plane2)) { return IntersectionResults.IntersectionNotPossible; }

                List<FaceIntersectEntry> entries = IntersectPlane(false, 0, plane1, intersectEntriesIfExisting, false);

                // max solutions can be 0 or 1 (null == intersectionPoints in this case)
                foreach (FaceIntersectEntry entry in entries)
                {
                    if (entry.EdgesOnIntersection is not null && entry.EdgesOnIntersection.Count > 0)
                    {
                        List<Point3D> points = new List<Point3D>();
                        foreach (Edge edge in entry.EdgesOnIntersection)
                        { points.AddRange(edge.Intersect(plane2, intersectEntriesIfExisting)!); }

                        foreach (Point3D point in points)
                        {
                            CurvePoint cPoint = new CurvePoint(point);
                            cPoint.SurfaceNormalIn = (Vector3DS)GetPlaneNormal();
                            cPoint.SurfaceNormalOut = cPoint.SurfaceNormalIn;
                            intersectionPoints.AddIfValueNotExisting(cPoint);

                            if (solMax <= 1) continue;

                            if (intersectionPoints.Count == solMax) return IntersectionResults.IntersectionFound;
                        }

                        // Ambiguity with solMax 1 returns NotFound, and the points collected so
                        // far stay in the out list.
                        if ((solMax == 1) && (intersectionPoints.Count > 1)) { return IntersectionResults.IntersectionNotFound; }
                    }
                    else
                    {
                        if (IntersectHelper.IntersectLinePlane(entry.EdgePoints[0]
                                                                   .Point
                                                                   .Point3D,
                                                               entry.EdgePoints[1]
                                                                   .Point
                                                                   .Point3D,
                                                               plane2,
                                                               out List<CurvePoint> listIntersection))
                        {
                            if (solMax == 1 && listIntersection.Count > 1) return IntersectionResults.IntersectionNotFound;
                            foreach (CurvePoint cPoint in listIntersection)
                            {
                                if (plane2.IsPointWithinBoundary(cPoint.Point3D, Tolerance.Snap))
                                {
                                    CurvePoint newCurvePoint = new CurvePoint(cPoint);
                                    newCurvePoint.SurfaceNormalIn = (Vector3DS)GetPlaneNormal();
                                    newCurvePoint.SurfaceNormalOut = newCurvePoint.SurfaceNormalIn;
                                    intersectionPoints.Add(newCurvePoint);
                                    return IntersectionResults.IntersectionFound;
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                FaceIntersectHelper faceIntersectHelper = new FaceIntersectHelper(
                    this,
                    new SurfaceIntersectionOptions()
                    {
                        IntersectEntriesIfExisting
                            = intersectEntriesIfExisting
                    });

                // Here the boundary check always uses Tolerance.Snap, and there is no separate
                // boundary tolerance parameter.
                intersectionPoints = faceIntersectHelper.IntersectTwoPlanes(
                                                                            plane1,
                                                                            plane2,
                                                                            edgesOnIntersection,
                                                                            toleranceInSurfacePlaneIntersections,
                                                                            Tolerance.Snap, out var _,
                                                                            out var _, solMax,
                                                                            acceptSolutionsOnEdge:
                                                                            acceptSolutionsOnEdge);
            }

            // Any point found counts as success, whichever branch produced it.
            if (intersectionPoints?.Count > 0) { return IntersectionResults.IntersectionFound; }

            return IntersectionResults.IntersectionNotFound;
        }

        public List<FaceIntersectEntry> IntersectPlane(
            bool computeSurfaceNormals,
            int nInternalPoints,
            PlaneObject planeObj)
        {
            // Existing entries are not re-intersected, and existing curves are returned when
            // possible.
            return IntersectPlane(
                computeSurfaceNormals,
                nInternalPoints,
                planeObj,
                false,
                true);
        }

        public Dictionary<Edge, List<Point3D>> EvaluateBeforeIntersectPlane(
            bool computeSurfaceNormals,
            int nInternalPoints,
            PlaneObject planeObj,
            bool intersectEntriesIfExisting,
            bool returnExistingCurvesOnIntersectionIfPossible,
            EdgePlaneIntersectionInfo? edgeIntersections = null)
        {
            try
            {
                // Planar faces parallel to the plane are answered without the helper.
                if (IsPlane && IsParallelToPlane(planeObj))
                { return new Dictionary<Edge, List<Point3D>>(); }

                SurfaceIntersectionOptions options = new SurfaceIntersectionOptions()
                                                     {
                                                         NumberOfInternalFacePoints
                                                             = nInternalPoints,
                                                         ComputeSurfaceNormals = computeSurfaceNormals,
                                                         IntersectEntriesIfExisting
                                                             = intersectEntriesIfExisting,
                                                         ReturnExistingCurvesIfPossible
                                                             = returnExistingCurvesOnIntersectionIfPossible
                                                     };

                FaceIntersectHelper faceIntersectHelper = new FaceIntersectHelper(this, options);
                return faceIntersectHelper.EvaluateBeforeIntersectPlane(planeObj, edgeIntersections);
            }
            catch (Exception ex)
            {
                // Exceptions are logged with the method name and then rethrown, so callers still
                // see the failure.
                LogService.ErrorFormat(
                    "Exception in:{0} => {1}",
                    MethodBase.GetCurrentMethod(),
                    ex);

                throw;
            }
        }

        public List<FaceIntersectEntry>? IntersectPlane(
            bool computeSurfaceNormals,
            int nInternalPoints,
            PlaneObject planeObj,
            bool intersectEntriesIfExisting,
            bool returnExistingCurvesOnIntersectionIfPossible,
            EdgePlaneIntersectionInfo? edgeIntersections = null)
        {
            try
            {
                // A planar face parallel to the cutting plane gives no entries rather than an
                // overlap.
                if (IsPlane && IsParallelToPlane(planeObj)) { return new List<FaceIntersectEntry>(); }

                SurfaceIntersectionOptions options = new SurfaceIntersectionOptions()
                                                     {
                                                         NumberOfInternalFacePoints
                                                             = nInternalPoints,
                                                         ComputeSurfaceNormals = computeSurfaceNormals,
                                                         IntersectEntriesIfExisting
                                                             = intersectEntriesIfExisting,
                                                         ReturnExistingCurvesIfPossible
                                                             = returnExistingCurvesOnIntersectionIfPossible
                                                     };

                FaceIntersectHelper faceIntersectHelper = new FaceIntersectHelper(this, options);
                // All other cases go to the helper, which is configured by the options above.
                return faceIntersectHelper.IntersectPlane(planeObj, edgeIntersections);
            }
            catch (Exception ex)
            {
                LogService.ErrorFormat(
                    "Exception in:{0} => {1}",
                    MethodBase.GetCurrentMethod(),
                    ex);

                throw;
            }
        }

        internal List<Curve> GetIntersectionCurves(PlaneObject intersectionPlane)
        {
            // Sixteen internal points per entry give the curves enough shape samples.
            List<FaceIntersectEntry> entries = IntersectPlane(false, 16, intersectionPlane);
            if (entries.Any() == false) { return new List<Curve>(); }

            ListFaceIntersectEntry entriesInList = new ListFaceIntersectEntry();
            bool haveEntryWithEdge = true;
            // Entries without a face are dropped. If any kept entry has no edge along the cut,
            // curves are built as not resting on edges.
            foreach (FaceIntersectEntry entry in entries)
            {
                if (entry.Face != null)
                {
                    entriesInList.Add(entry);
                    if (entry.EdgesOnIntersection is null || entry.EdgesOnIntersection.Count <= 0)
                    { haveEntryWithEdge = false; }
                }
            }

            ListListFaceIntersectEntry listListEntryInfo = new ListListFaceIntersectEntry(entriesInList, "curve");
            listListEntryInfo.BuildEntryLists();
            listListEntryInfo.BuildIntersectionCurves(intersectionPlane, (PlaneObject)null, null,
                                                      EnumSortCriterion.Undefined, haveEntryWithEdge, false);

            // Create curve segments for all curves to display
            // this will be allow for more efficient reviews.
            foreach (ListFaceIntersectEntry curve in listListEntryInfo)
            {
                // Segments are built for every curve before the curves are returned.
                curve.Curve.CreateCurveSegments();
            }
            
            return listListEntryInfo.Select(l => l.Curve).ToList();
        }

        private bool IsParallelToPlane(PlaneObject plane)
        {
            // Parallelism is tested on the unnormalized face normal. A zero normal, which
            // GetSurfaceNormal can return, also counts as parallel.
            Vector3D surfaceNormal = GetSurfaceNormal();
            Vector3D planeNormal = plane.GetNormal();
            Vector3D cProd = Vector3D.CrossProduct(surfaceNormal, planeNormal);
            return cProd.LengthSquared < Tolerance.SnapSquared;
        }

        /// <summary>
        /// For each pair of this face's edge and an edge of the other face whose curves overlap, it
        /// records an entry covering the overlap range on this face's edge.
        /// </summary>
        private List<FaceIntersectEntry>
            FindEdgesOverlappingPlaneBoundary(Face? intersectionPlaneFace, int nInternalPoints)
        {
            if (intersectionPlaneFace is null) { return new List<FaceIntersectEntry>(); }

            List<FaceIntersectEntry> outEntryInfos = new List<FaceIntersectEntry>();
            foreach (Edge edge1 in Edges)
            {
                foreach (Edge edge2 in intersectionPlaneFace.Edges)
                {
                    Curve curveFromEdge1 = edge1.CreateCurveFromEdge();
                    Curve curveFromEdge2 = edge2.CreateCurveFromEdge();
                    if (curveFromEdge1.IsOverlapping(
                            curveFromEdge2,
                            Tolerance.Snap,
                            Tolerance.Snap,
                            out Point3D minOverlap,
                            out Point3D maxOverlap,
                            out bool _,
                            out double _))
                    {
                        FaceIntersectEntry ei = new FaceIntersectEntry()
                                                {
                                                    Face = this,
                                                    EdgesOnIntersection
                                                        = new List<Edge>() { edge1 },
                                                };

                        // An overlap end that coincides with the edge's own vertex uses that
                        // vertex's point and the edges meeting there. Otherwise a bare point at
                        // the overlap end is used, with no neighbour information.
                        bool edge1StartIsMinOverlap =
                            edge1.GetStartPoint()!.DistanceToSquared(minOverlap) < Tolerance.SnapSquared;

                        if (edge1StartIsMinOverlap)
                        {
                            ei.EdgePoints.Add(
                                new EdgeCurvePointEntry(
                                    edge1.GetStartPoint()!,
                                    edge1.GetIntersectingEdges(edge1.Start)));
                        }
                        else { ei.EdgePoints.Add(new EdgeCurvePointEntry(new CurvePoint(minOverlap), null)); }

                        bool edge1EndIsMaxOverlap =
                            edge1.GetEndPoint()!.DistanceToSquared(maxOverlap) < Tolerance.SnapSquared;

                        if (edge1EndIsMaxOverlap)
                        {
                            ei.EdgePoints.Add(
                                new EdgeCurvePointEntry(
                                    edge1.GetEndPoint()!,
                                    edge1.GetIntersectingEdges(edge1.End)));
                        }
                        else { ei.EdgePoints.Add(new EdgeCurvePointEntry(new CurvePoint(maxOverlap), null)); }

                        if (nInternalPoints > 0)
                        {
                            // Samples nInternalPoints plus two points across the overlap and keeps
                            // only the interior ones, because the ends are already stored as edge
                            // points.
                            List<Point3D> listNew = new List<Point3D>();
                            edge1.Curve
                                 .GetPointList3D(listNew, null, null,
                                                 minOverlap, maxOverlap, nInternalPoints + 2);

                            for (int j = 1; j < listNew.Count - 1; j++)
                            { ei.InternalPoints.Add(new CurvePoint(listNew[j])); }
                        }

                        outEntryInfos.Add(ei);

                        // Once the whole edge is covered, other edges of the plane face cannot add
                        // to it, so the inner loop stops.
                        if (edge1StartIsMinOverlap && edge1EndIsMaxOverlap) { break; }
                    }
                }
            }

            return outEntryInfos;
        }

        public List<FaceIntersectEntry> SetIntersectEntriesOnBoundaryFromSplitCurve(
            Curve scurve,
            double tolerance)
        {
            List<FaceIntersectEntry> outEntryInfos = new List<FaceIntersectEntry>();
            List<Edge> edgeList = new List<Edge>();
            foreach (Edge edge in Edges)
            {
                // Only edges lying along the split curve become entries. The given tolerance
                // applies to this test, while the entry building below uses 0.01.
                if (edge.IsEdgeAlongCurve(scurve, tolerance)) { edgeList.Add(edge); }
            }

            if (edgeList.Count > 0)
            {
                // Normals are not computed here, and the default number of internal points is
                // used.
                GetEdgeGeometryOnCurve(
                    ref outEntryInfos,
                    edgeList,
                    scurve,
                    false,
                    IntersectHelper.DefaultNumberOfInternalIntersectionPoints,
                    0.01);
            }

            return outEntryInfos;
        }

        private void GetEdgeGeometryOnCurve(
            ref List<FaceIntersectEntry> entries,
            List<Edge> edgeList,
            Curve curve,
            bool computeSurfaceNormals,
            int nInternalPoints,
            double tolerance)
        {
            // An invalid curve leaves the entries list unchanged.
            if (!curve.IsValid()) { return; }

            // collect all edges that belongs to the cut curve with start and end points
            ListFaceIntersectEntry outInfo = new ListFaceIntersectEntry();
            foreach (Edge edge in edgeList)
            {
                FaceIntersectEntry entryInfo = new FaceIntersectEntry()
                                               {
                                                   Face = this,
                                                   EdgesOnIntersection
                                                       = new List<Edge>() { edge }
                                               };

                // Counts how many of the edge's own end points lie on the curve. The following
                // cases depend on that count.
                if (curve.ICurvePointOnCurve(edge.GetStartPoint(), out _, out _, out _, tolerance))
                {
                    entryInfo.EdgePoints.Add(
                        new EdgeCurvePointEntry(
                            edge.GetStartPoint()!.CreateNewWithoutRound(),
                            edge.GetIntersectingEdges(edge.Start)));
                }

                if (curve.ICurvePointOnCurve(edge.GetEndPoint(), out _, out _, out _, tolerance))
                {
                    entryInfo.EdgePoints.Add(
                        new EdgeCurvePointEntry(
                            edge.GetEndPoint()!.CreateNewWithoutRound(),
                            edge.GetIntersectingEdges(edge.End)));
                }

                // at this stage, the edges (both start and end points) overlap the cut line
                if (entryInfo.EdgePoints.Count == 2)
                {
                    // Both ends are on the curve, so the whole edge is the entry. Internal samples
                    // are added only on curved faces, since a planar face needs only the end
                    // points.
                    if (IsPlane is false && nInternalPoints > 0)
                    { edge.GetGeometry(entryInfo.InternalPoints, nInternalPoints, true); }

                    outInfo.Add(entryInfo);
                }

                // the two points on the cut line intersect only one point => the cut line goes into the edge corner
                else if (entryInfo.EdgePoints.Count == 1) // that is the case if the line go touches a edge corner or
                                                          // the line go along the edge
                {
                    // One edge end is on the curve, so an end of the curve lying inside the edge
                    // must close the range. The entry is kept only if exactly one such curve end
                    // differs from the matched edge end.
                    List<Point3D> list = new List<Point3D>();
                    List<Point3D> listCurveEnds = new List<Point3D>();
                    if (edge.CurveReference.Curve.IsCurvePointOnCurve(
                            curve.CurvePoints[0],
                            edge.GetStartPoint(),
                            edge.GetEndPoint(),
                            tolerance))
                    { listCurveEnds.Add(curve.CurvePoints[0].Point3D); }

                    if (edge.CurveReference.Curve.IsCurvePointOnCurve(
                            curve.CurvePoints.Last(),
                            edge.GetStartPoint(),
                            edge.GetEndPoint(),
                            tolerance))
                    { listCurveEnds.Add(curve.CurvePoints.Last().Point3D); }

                    // if found both edge edges
                    foreach (Point3D point3D in listCurveEnds)
                    {
                        if ((point3D - entryInfo.EdgePoints[0].Point.Point3D).LengthSquared >
                            Tolerance.SnapSquared)
                        { list.Add(point3D); }
                    }

                    // if this is the case we have a unique intersection
                    if (list.Count == 1)
                    {
                        CurvePoint secondPoint = new CurvePoint(list[0]);
                        entryInfo.EdgePoints.Add(new EdgeCurvePointEntry(secondPoint, null));
                        if (IsPlane is false && nInternalPoints > 0)
                        {
                            edge.GetGeometry(
                                entryInfo.InternalPoints,
                                entryInfo.EdgePoints[0].Point,
                                secondPoint,
                                nInternalPoints, true);
                        }

                        outInfo.Add(entryInfo);
                    }
                }

                //  if entryInfo.Points.Count == 0
                else if (entryInfo.EdgePoints.Count == 0)
                {
                    // Neither edge end is on the curve, so the curve must start and end inside
                    // this edge. Both curve ends on the edge give the entry.
                    List<Point3D> listCurveEnds = new List<Point3D>();
                    if (edge.CurveReference.Curve.IsCurvePointOnCurve(
                            curve.CurvePoints[0],
                            edge.GetStartPoint(),
                            edge.GetEndPoint(),
                            tolerance))
                    { listCurveEnds.Add(curve.CurvePoints[0].Point3D); }

                    if (edge.CurveReference.Curve.IsCurvePointOnCurve(
                            curve.CurvePoints.Last(),
                            edge.GetStartPoint(),
                            edge.GetEndPoint(),
                            tolerance))
                    { listCurveEnds.Add(curve.CurvePoints.Last().Point3D); }

                    // there is no intersections, the cut is the same line
                    if (listCurveEnds.Count == 2)
                    {
                        CurvePoint firstPoint = new CurvePoint(listCurveEnds[0]);
                        entryInfo.EdgePoints.Add(new EdgeCurvePointEntry(firstPoint, null));
                        CurvePoint secondPoint = new CurvePoint(listCurveEnds[1]);
                        entryInfo.EdgePoints.Add(new EdgeCurvePointEntry(secondPoint, null));
                        if (IsPlane is false && nInternalPoints > 0)
                        {
                            edge.GetGeometry(
                                entryInfo.InternalPoints,
                                firstPoint,
                                secondPoint,
                                nInternalPoints, true);
                        }

                        outInfo.Add(entryInfo);
                    }
                }

                // Normals are computed for every entry built here, including entries that were not
                // added to the output.
                if (computeSurfaceNormals)
                {
                    foreach (EdgeCurvePointEntry ePoint in entryInfo.EdgePoints)
                    {
                        ePoint.Point.SurfaceNormalIn =
                            (Vector3DS)GetNormalOnEdge(ePoint.Point.Point3D, edge);

                        ePoint.Point.SurfaceNormalOut = ePoint.Point.SurfaceNormalIn;
                    }

                    foreach (CurvePoint cPoint in entryInfo.InternalPoints)
                    {
                        cPoint.SurfaceNormalIn = (Vector3DS)GetNormalOnEdge(cPoint.Point3D, edge);
                        cPoint.SurfaceNormalOut = cPoint.SurfaceNormalIn;
                    }
                }
            }

            // Entries are appended only after all edges are processed.
            entries.AddRange(outInfo);
        }

        /// <summary>
        /// True when the plane is the axis-aligned plane perpendicular to the projection axis
        /// through the point: the two other coefficients are near zero and the axis term cancels D.
        /// Example: plane x = 3, stored as A = 1 and D = -3, with projection X and point x = 3
        /// gives 1·3 − 3 = 0, so true.
        /// </summary>
        internal static bool IsSamePlane(
            EnumProjection projPlane,
            CurvePoint projectionPoint,
            PlaneObject planeObj)
        {
            try
            {
                Plane plane = planeObj.GetPlane();
                if (projPlane == EnumProjection.X)
                {
                    if (Math.Abs(plane.A * projectionPoint.X + plane.D) < Tolerance.Snap &&
                        Math.Abs(plane.B) < Tolerance.Snap &&
                        Math.Abs(plane.C) < Tolerance.Snap) { return true; }
                }
                else if (projPlane == EnumProjection.Y)
                {
                    if (Math.Abs(plane.B * projectionPoint.Y + plane.D) < Tolerance.Snap &&
                        Math.Abs(plane.A) < Tolerance.Snap &&
                        Math.Abs(plane.C) < Tolerance.Snap) { return true; }
                }
                else if (projPlane == EnumProjection.Z)
                {
                    if (Math.Abs(plane.C * projectionPoint.Z + plane.D) < Tolerance.Snap &&
                        Math.Abs(plane.A) < Tolerance.Snap &&
                        Math.Abs(plane.B) < Tolerance.Snap) { return true; }
                }
            }
            catch (Exception ex)
            {
                // Any exception from reading the plane is logged and reported as not the same
                // plane.
                LogService.ErrorFormat(
                    "Exception in:{0} => {1}",
                    MethodBase.GetCurrentMethod(),
                    ex);

                return false;
            }

            return false;
        }

        /// <summary>
        /// Walks the connected edges from the first edge's start. Each step takes a face edge other
        /// than the current one that touches the current vertex and appends its far vertex. A
        /// closed square A-B, B-C, C-D, D-A gives A, B, C, D, A, with the start repeated at the
        /// end.
        /// </summary>
        public List<Vertex> GetVerticesSorted()
        {
            List<Vertex> l = new List<Vertex>();

            Edge edge = Edges[0];
            l.Add(edge.Start);
            l.Add(edge.End);
            Vertex v = edge.End;
            bool found = false;
            int i = 0;
            int edgeCount = Edges.Count;
            // The walk stops on returning to the first vertex, or after edge count plus one rounds
            // for open or broken loops.
            while (!found && (i <= edgeCount))
            {
                i++;
                foreach (Edge e in Edges)
                {
                    if ((e.Start == v) || (e.End == v))
                    {
                        if (e != edge)
                        {
                            edge = e;
                            v = e.GetOtherVertex(v);
                            l.Add(v);
                            if (v != l[0]) { break; }

                            found = true;
                            break;
                        }
                    }
                }
            }

            return l;
        }

        public List<Vertex> GetVertices()
        {
            // Unique vertices in first-seen edge order, without a walk. Contains means list
            // membership, so the cost grows quadratically with the number of edges.
            List<Vertex> l = new List<Vertex>();
            foreach (Edge edge in Edges)
            {
                if (!l.Contains(edge.Start)) { l.Add(edge.Start); }

                if (!l.Contains(edge.End)) { l.Add(edge.End); }
            }

            return l;
        }

        public List<Edge> GetEdgesSorted() { return Edges.ToConnectedLoop(); }

        public PlaneObject? CreatePlane(bool restrictPlaneByEdges = true)
        {
            // Non-planar faces give null. Surface must be set when the face is planar.
            if (!IsPlane) { return null; }

            PlaneObject? plane;
            // A plane surface with only this face is reused as it is.
            if ((Surface!.Faces.Count == 1) && Surface is PlaneObject objPlane) { plane = objPlane; }
            else if (restrictPlaneByEdges)
            {
                plane = new PlaneObject(this);
                // A plane bounded by a closed curve without a boundary curve is unusable, so null
                // is returned.
                if ((plane.PlaneType == EnumPlaneType.ClosedPlaneCurve) && (plane.BoundaryCurve == null)) return null;
            }
            else
            {
                // Without edge restriction the plane is fitted through the vertex points. If that
                // fails, it is fitted through sampled edge points.
                List<Point3D> vectors = GetVertices().Select(v => v.Point).ToArray().Select(p => p.Point3D)
                    .ToList();

                vectors.ArePointsInPlane(out plane, out var _);

                if (plane is null)
                {
                    List<CurvePoint> points = new List<CurvePoint>();

                    foreach (Edge edge in Edges) { points.AddRange(edge.GetPointsForBoundingBox(true)); }

                    points.ArePointsInPlane(out plane, null, true);

                    return plane;
                }
            }

            return plane;
        }

        /// <summary>
        /// Picks between normal and -normal by the angle to the reference. Example: 30 degrees
        /// keeps the normal and 150 degrees negates it. Near 90 degrees, within Tolerance.Snap, the
        /// face's place in the Surface bounding box decides, and if that gives no answer the wider
        /// Tolerance.Default margin decides.
        /// </summary>
        private Vector3D GetOutsideNormal(Vector3D normal, Vector3D normalForComparision)
        {
            double angle = Vector3D.AngleBetween(normal, normalForComparision);
            if (angle < 90 - Tolerance.Snap) { return normal; }

            if (angle > 90 + Tolerance.Snap) { return -normal; }

            if (TryGetOutsideNormalUsingBoundingBox(normal, out Vector3D outsideNormal)) return outsideNormal;

            return angle > 90 + Tolerance.Default ? -normal : normal;
        }

        /// <summary>
        /// Orients against Outside, the face's stored reference direction.
        /// </summary>
        public Vector3D GetOutsideNormal(Vector3D normal) { return GetOutsideNormal(normal, (Vector3D)Outside); }

        /// <summary>
        /// Used when the normal is nearly perpendicular to Outside. The orientation of the face's
        /// bounding box picks an axis. A Surface that is flat along that axis forces a positive
        /// component, and a face lying on the low or high side of the Surface box has its normal
        /// turned away from the Surface interior. Surface must be set.
        /// </summary>
        private bool TryGetOutsideNormalUsingBoundingBox(Vector3D normal, out Vector3D outsideNormal)
        {
            BoundingBox bBox = GetBoundingBox();
            double tolerance = Tolerance.Snap1D;
            EnumProjection projection = bBox.GetGeometryOrientation();

            if (projection == EnumProjection.X)
            {
                if (Math.Abs(
                        Surface.BoundingBox.MaxPoint.X -
                        Surface.BoundingBox.MinPoint.X) < tolerance)
                {
                    if (normal.X < 0) { outsideNormal = -normal; }
                    else { outsideNormal = normal; }

                    return true;
                }

                // Example: a Surface spanning X from 0 to 10 and a face at x = 0 with normal (1,
                // 0, 0) give (-1, 0, 0), which points away from the Surface.
                if (Math.Abs(
                        bBox.MaxPoint.X -
                        Surface.BoundingBox.MinPoint.X) < tolerance &&
                    normal.X > 0)
                {
                    outsideNormal = -normal;
                    return true;
                }

                // A face on the high X side with a normal pointing toward negative X is turned to
                // point outward.
                if (Math.Abs(
                        bBox.MinPoint.X -
                        Surface.BoundingBox.MaxPoint.X) < tolerance &&
                    normal.X < 0)
                {
                    outsideNormal = -normal;
                    return true;
                }
            }
            else if (projection == EnumProjection.Y)
            {
                // Same rules along Y: a flat Surface forces a non-negative Y component.
                if (Math.Abs(
                        Surface.BoundingBox.MaxPoint.Y -
                        Surface.BoundingBox.MinPoint.Y) < tolerance)
                {
                    if (normal.Y < 0)
                    {
                        outsideNormal = -normal;
                        return true;
                    }

                    outsideNormal = normal;
                    return true;
                }

                if (Math.Abs(
                        bBox.MaxPoint.Y -
                        Surface.BoundingBox.MinPoint.Y) < tolerance &&
                    normal.Y > 0)
                {
                    outsideNormal = -normal;
                    return true;
                }

                if (Math.Abs(
                        bBox.MinPoint.Y -
                        Surface.BoundingBox.MaxPoint.Y) < tolerance &&
                    normal.Y < 0)
                {
                    outsideNormal = -normal;
                    return true;
                }
            }
            else if (projection == EnumProjection.Z)
            {
                // Same rules along Z.
                if (Math.Abs(
                        Surface.BoundingBox.MaxPoint.Z -
                        Surface.BoundingBox.MinPoint.Z) < tolerance)
                {
                    if (normal.Z < 0) { outsideNormal = -normal; }
                    else { outsideNormal = normal; }

                    return true;
                }

                if (Math.Abs(
                        bBox.MaxPoint.Z -
                        Surface.BoundingBox.MinPoint.Z) < tolerance &&
                    normal.Z > 0)
                {
                    outsideNormal = -normal;
                    return true;
                }

                if (Math.Abs(
                        bBox.MinPoint.Z -
                        Surface.BoundingBox.MaxPoint.Z) < tolerance &&
                    normal.Z < 0)
                {
                    outsideNormal = -normal;
                    return true;
                }
            }

            // No rule applied. The zero vector with false lets the caller fall back to the angle
            // rule.
            outsideNormal = default(Vector3D);
            return false;
        }

        public List<Face> FindNeighbourFaces()
        {
            // A face sharing several edges with this one appears once per shared edge.
            List<Face> result = new List<Face>();
            foreach (Edge edge in Edges)
            { result.AddRange(edge.Faces.Where((f) => f != this)); }

            return result;
        }

        internal void CopyFrom(Face face, ICopyMappings copyMap, bool checkForDuplicates = false)
        {
            // Edges go through AddEdge, so each copied edge also links back to this face. Edges
            // that are not in the map are dropped.
            IsCutOutFace = face.IsCutOutFace;
            Type = face.Type;
            foreach (Edge edge in face.Edges)
            {
                if (copyMap.TryGetCopy(edge, out Edge copiedEdge)) { AddEdge(copiedEdge); }
            }

            // Co-edges are copied after the edges, with orientation corrected when duplicate
            // checking is on.
            CopyCoEdgesFrom(face, copyMap, checkForDuplicates);

            // The source face's InternalBoundaries is dereferenced without a null check.
            // Boundaries without a mapped copy are skipped.
            foreach (CurveReference cr in face.InternalBoundaries!)
            {
                if (copyMap.TryGetCopy(cr, out CurveReference outCr)) { InternalBoundaries!.Add(outCr); }
            }
        }

        /// <summary>
        ///     Set Face as a subpart of a larger Face because of splitting
        /// </summary>
        internal void SetFaceAsSubPartOfLargerFace(Face largerFace)
        { _unSplitOriginalFace = largerFace._unSplitOriginalFace ?? largerFace; Outside = largerFace.Outside; }

        /// <summary>
        ///     Used in found valid boreline etc, whether maxx and minx are almost same
        /// </summary>
        internal bool IsAlmostFlatOnX(double xVal)
        {
            // Example: a box from X 2.00 to 2.05 is thinner than 0.1, so xVal 2.03 gives true and
            // 2.06 gives false. Faces 0.1 or thicker always give false.
            if (Math.Abs(BoundingBox.MaxPoint.X - BoundingBox.MinPoint.X) < 0.1)
            { return (xVal >= BoundingBox.MinPoint.X) && (xVal <= BoundingBox.MaxPoint.X); }

            return false;
        }

        internal bool IsAlmostFlatOnY(double yVal)
        {
            // Same test along Y: thickness below 0.1 and the value inside the range.
            if (Math.Abs(BoundingBox.MaxPoint.Y - BoundingBox.MinPoint.Y) < 0.1)
            { return (yVal >= BoundingBox.MinPoint.Y) && (yVal <= BoundingBox.MaxPoint.Y); }

            return false;
        }

        internal bool IsAlmostFlatOnZ(double zVal)
        {
            // Same test along Z: thickness below 0.1 and the value inside the range.
            if (Math.Abs(BoundingBox.MaxPoint.Z - BoundingBox.MinPoint.Z) < 0.1)
            { return (zVal >= BoundingBox.MinPoint.Z) && (zVal <= BoundingBox.MaxPoint.Z); }

            return false;
        }

        /// <summary>
        /// A face without geometry reports zero area.
        /// </summary>
        public double GetArea() { return Geometry?.GetArea() ?? 0; }

        public bool TryGetMidPoint(out Point3D point)
        {
            // Uses the centre of gravity of a triangle mesh, or otherwise the patch point at
            // parameters (0.5, 0.5). Geometry must not be null.
            point = Geometry.Mesh is MeshTriangles triangles ? triangles.GetCog() : Geometry.GetPoint3D(0.5, 0.5);
            return !Point3D.IsUndefined(point);
        }

        /// <summary>
        ///     Returns a point1 that is on the face. It will be the midpoint of the first triangle of the trianglemesh
        ///     to avoid floating point error (in a perfect world the points would be identical)
        /// </summary>
        /// <param name="point"></param>
        /// <param name="useTrianglesIfPossible"></param>
        /// <returns></returns>
        public bool TryGetAnyInteriorPoint(out Point3D point, bool useTrianglesIfPossible = true)
        {
            // Tried in order: the midpoint of the first mesh triangle, then the parametric middle
            // for meshed patches that are neither plane nor trimmed patches, then a cut through
            // the face.
            if ((useTrianglesIfPossible && Geometry?.Mesh is MeshTriangles triangles) &&
                (triangles.Triangles.Any()))
            {
                SurfaceTriangle surfaceTriangle = triangles.Triangles[0];
                point = TriangleHelper.Midpoint(
                    (Point3D)triangles.VertexList[surfaceTriangle.V0],
                    (Point3D)triangles.VertexList[surfaceTriangle.V1],
                    (Point3D)triangles.VertexList[surfaceTriangle.V2]);
            }
            else if (Geometry?.Mesh is not null && (Geometry is not SurfacePlanePatch) &&
                     (Geometry is not SurfaceTrimmedPatch)) { point = Geometry.GetPoint3D(0.5, 0.5); }
            else
            {
                (Point3D l, Vector3D planeNormal) = Edges[0].GetPointAndDirectionAtT(0.5);
                // The cutting plane passes through the middle of the first edge with the edge
                // direction as its normal, so it crosses the face across that edge. The middle
                // point of the first cut curve with at least two points is used.
                PlaneObject planeTolerance = new PlaneObject(new PointObject(l), planeNormal);
                Curve? curve = GetIntersectionCurves(planeTolerance).FirstOrDefault(c => c.CurvePoints.Count > 1);

                if (curve is not null)
                {
                    point = curve.CurvePoints.Count > 2
                                ? curve.CurvePoints[curve.CurvePoints.Count / 2].Point3D
                                : curve.GetPointAtT(0.5);
                }
                else
                    point = Point3D.Undefined;
            }

            // Success means a defined point was found. The cut fallback gives Undefined when no
            // curve results.
            return !Point3D.IsUndefined(point);
        }

        public override string ToString()
        {
            if (string.IsNullOrWhiteSpace(Name)) { return "Face"; }

            return Name;
        }

        internal List<Point3D> IntersectLineWithNurbs(Point3D lineStart, Point3D lineEnd, double tolerance)
        {
            // Only trimmed patches carrying a NURBS surface are tested. Any other face yields an
            // empty list.
            if ( Geometry is not SurfaceTrimmedPatch { NurbsSurface: not null } nurbsPatch)
            {
                return new List<Point3D>();
            }

            var lineBBox = new BoundingBox(new[] { lineStart, lineEnd });

            // A quick box test avoids the surface intersection when the segment cannot reach the
            // face.
            if (!BoundingBox.IsOverlappingOrTouching(lineBBox, Tolerance.Snap))
            {
                return new List<Point3D>();
            }
            
            var intersections = nurbsPatch.NurbsSurface.IntersectLine(lineStart, lineEnd, tolerance);
            if (intersections.Count == 0)
            {
                return intersections;
            }

            var interiorIntersections = new List<Point3D>();
            foreach (var intersection in intersections)
            {
                // Hits on the untrimmed surface are kept only when they lie on the face. When the
                // helper returns a point on the face boundary, that point is kept in place of the
                // hit.
                if (SurfaceHelper.IsPointOnFace(intersection, this, out var edgePoint))
                {
                    interiorIntersections.Add(intersection);
                } else if (edgePoint is not null)
                {
                    interiorIntersections.Add(edgePoint!.Value);
                }
            }
            return interiorIntersections;
        }
    }
}
