/*
 * A topological vertex that gathers the curve points where several curve references meet, exposes
 * their shared position and the edges attached to it, and derives a surface normal there. Its
 * position comes from the first VertexReference, cached in _point, or from a temporary point while
 * it has no references; DeleteVertexReference clears that cache. A vertex may belong to a tolerant
 * group (TolerantVertex), which widens reference lookups and equality. The deletion methods keep
 * the owning curve reference and surface lists in step with VertexReferences.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.SurfaceGeometry.Interfaces;

namespace GALDALOR.Commons.SurfaceGeometry
{
    [Serializable]
    public class Vertex : IVertex
    {
        /// <summary>
        /// Group this vertex belongs to after tolerant merging; it is not serialized, so after
        /// deserialization it is null and the vertex compares and looks up references as if
        /// ungrouped.
        /// </summary>
        [NonSerialized] private TVertex _tolerantVertex;
        /// <summary>
        /// Position used by Point only while there are no references, and preferred by ToString
        /// whenever set; VertexReference.SetPoint resets it to null.
        /// </summary>
        private CurvePoint _tempPoint;

        /// <summary>
        /// Cache of the first reference's point, filled lazily by Point and cleared by
        /// DeleteVertexReference.
        /// </summary>
        protected CurvePoint _point;

        public string Name
        {
            set;
            get;
        } = "NoName";
        
        public readonly List<VertexReference> VertexReferences = new List<VertexReference>();
        /// <summary>
        /// Edges meeting at this vertex; GetCurveReferences, FindCommonEdge, FindOtherEdge and
        /// SurfaceNormal all read from this list.
        /// </summary>
        public virtual List<Edge> Edges { get; } = new List<Edge>();
        public int RefId = -1;

        public TVertex TolerantVertex
        {
            get => _tolerantVertex;
            set => _tolerantVertex = value;
        }

        public virtual int VertexReferenceCount => VertexReferences.Count;

        #region GETINFO

        /// <summary>
        /// Maps the distinct curve references to their curves; two references on the same curve
        /// yield that curve twice.
        /// </summary>
        public List<Curve> GetCurves()
        {
            List<CurveReference> temp = GetCurveReferences();
            if (temp.Count > 0)
                return temp.Select(cr => cr.Curve).ToList();
            return new List<Curve>();
        }

        /// <summary>
        /// Collects each edge's curve reference once, in the order the edges are listed; duplicates
        /// are detected with List.Contains, so the cost grows quadratically with the edge count.
        /// </summary>
        public List<CurveReference> GetCurveReferences()
        {
            List<CurveReference> list = new List<CurveReference>();
            foreach (Edge edge in Edges)
            {
                if (!list.Contains(edge.CurveReference))
                {
                    list.Add(edge.CurveReference);
                }
            }

            return list;
        }

        public virtual List<VertexReference> GetVertexReferences()
        {
            return VertexReferences;
        }

        public virtual List<VertexReference> GetTolerantVertexReferences()
        {
            // This method adapts the behaviour of TVertex to make the method work in
            // other contexts than UpdateEdges, FindShortestPath etc
            if (_tolerantVertex != null)
                return _tolerantVertex.GetVertexReferences();
            return VertexReferences;
        }

        /// <summary>
        /// Scans all references on the given curve reference: the first one that CanBeSorted is
        /// returned at once, otherwise the last match is returned, or null if none matches.
        /// Example: matches A (Index -1) then B (Index 2, IndexSegment 0) give B; if A and C are
        /// both unsortable, C is returned.
        /// </summary>
        public VertexReference TryFindVertexReferenceFromCurveReference(CurveReference curveReference)
        {
            List<VertexReference> vertexReferences = GetVertexReferences();
            VertexReference foundVertexReference = null;
            foreach (VertexReference vr in vertexReferences)
            {
                if (vr.CurveReference == curveReference)
                {
                    if (vr.CanBeSorted)
                    {
                        return vr;
                    }

                    foundVertexReference = vr;
                }
            }

            return foundVertexReference;
        }

        public List<VertexReference> FindAllVertexReferenceFromCurveReference(CurveReference curveReference)
        {
            return GetVertexReferences().FindAll(vr => vr.CurveReference == curveReference);
        }

        /// <summary>
        /// Returns the temporary point while the reference list is empty; otherwise caches and
        /// returns the first reference's point, which stays cached until DeleteVertexReference
        /// clears it, even if references are added or reordered in the meantime.
        /// </summary>
        public virtual CurvePoint Point
        {
            get
            {
                if (VertexReferences == null || VertexReferences.Count <= 0) return _tempPoint;
                if (_point == null) _point = VertexReferences[0].Point;
                return _point;
            }
        }

        /// <summary>
        /// Raw cache with no fallback: null until Point has been read while references are present.
        /// </summary>
        public CurvePoint InternalPoint => _point;

        public virtual List<CurvePoint> GetPointsTolerant()
        {
            return new List<CurvePoint> { Point };
        }

        /// <summary>
        /// Returns the point of the first reference on the given curve reference, or null.
        /// </summary>
        public virtual CurvePoint GetPointOnCurve(CurveReference curveRef)
        {
            foreach (VertexReference vr in GetVertexReferences())
            {
                if (vr.CurveReference == curveRef)
                {
                    return vr.Point;
                }
            }

            return null;
        }



        /// <summary>
        /// Takes the point of the first reference whose curve is the given curve and returns false
        /// if there is none. Otherwise it returns true when that point is the curve's first or last
        /// point, or the start of an interior segment (index 1 and up) whose incoming and outgoing
        /// directions differ by more than Tolerance.AngleIncludeEdgeInEdgeList. Points are compared
        /// with ==, and the curve must have at least one point once a match is found.
        /// </summary>
        public bool IsAtStartEndOrLargeKnuckle(Curve curve)
        {
            CurvePoint p = null;
            foreach (VertexReference vr in GetVertexReferences())
            {
                if (vr.CurveReference.Curve == curve)
                {
                    p = vr.Point;
                    break;
                }
            }

            if (p == null) return false;

            if (p == curve.CurvePoints[0])
                return true;

            if (p == curve.CurvePoints[curve.CurvePoints.Count - 1])
                return true;

            for (int i = 1; i < curve.Segments.Count; i++)
            {
                CurvePoint p1 = curve.Segments[i].StartPoint;
                if (p1 == p && Math.Abs(Vector3D.AngleBetween(p1.DirectionIn, p1.DirectionOut)) > Tolerance.AngleIncludeEdgeInEdgeList)
                    return true;
            }

            return false;

        }


        #endregion GETINFO

        #region CREATION

        public void SetTempPointValue(CurvePoint point)
        {
            _tempPoint = point;
        }

        /// <summary>
        /// False when this vertex has no position.
        /// </summary>
        public bool SamePos(CurvePoint point, double tolerance)
        {
            return Point?.SamePos(point, tolerance) ?? false;
        }

        public bool SamePos(CurvePoint point)
        {
            return SamePos(point, Tolerance.Snap);
        }

        /// <summary>
        /// Compares squared distances, so no square root is needed; when Point is null, the lifted
        /// comparison on a null double? yields false. Example: tolerance 0.1 gives a limit of 0.01,
        /// so a squared distance of 0.009 matches and 0.01 does not.
        /// </summary>
        public bool SamePos(Point3D point, double tolerance)
        {
            double? d = Point?.DistanceToSquared(point);
            var tolerance2 = tolerance * tolerance;
            return d < tolerance2;
        }

        /// <summary>
        ///     Find common edge in two different vertices
        /// </summary>
        /// <param name="vertex"></param>
        /// <returns></returns>
        public Edge FindCommonEdge(Vertex vertex)
        {
            // Returns the first edge whose opposite end is the given vertex, compared by
            // reference, or null.
            foreach (Edge edge in Edges)
            {
                if (edge.GetOtherVertex(this) == vertex)
                {
                    return edge;
                }
            }

            return null;
        }

        /// <summary>
        ///     Returns true if the two vertices have the same internal tolerance vertex
        /// </summary>
        /// <param name="otherVertex"></param>
        /// <returns></returns>
        public bool IsEqualToTolerant(Vertex otherVertex)
        {
            // A vertex without a group stands for itself, so two ungrouped vertices are equal only
            // when they are the same object; grouped vertices are equal when they share a
            // TolerantVertex.
            return (TolerantVertex ?? this) == (otherVertex.TolerantVertex ?? otherVertex);
        }

        /// <summary>
        ///     Tries to find common curve reference in two different vertices
        /// </summary>
        /// <param name="vertex"></param>
        /// <returns></returns>
        public CurveReference FindCommonCurve(Vertex vertex)
        {
            List<CurveReference> curveRefList = GetCurveReferences();
            List<CurveReference> curvesOnVertex = vertex.GetCurveReferences();
            // Returns the first of this vertex's curve references, in its own order, that the
            // other vertex also has, or null.
            return curveRefList.FirstOrDefault(cThis => curvesOnVertex.Any(cVertex => cVertex == cThis));
        }

        public List<CurveReference> FindCommonCurves(Vertex vertex)
        {
            List<CurveReference> curveRefList = GetCurveReferences();
            List<CurveReference> curvesOnVertex = vertex.GetCurveReferences();
            return curveRefList.Where(cThis => curvesOnVertex.Any(cVertex => cVertex == cThis)).ToList();
        }

        #endregion CREATION

        #region TOPOLOGY

        /// <summary>
        ///     Finds edge that is most perpendicular to direction.
        ///     Angles between edge and direction should be larger than MinAngleGrad and be less deviated from 90 deg than the angles
        ///     of the two other edges.
        /// </summary>
        /// <param name="direction"></param>
        /// <param name="eVMin">edge to skip</param>
        /// <param name="eVMax">edge to skip</param>
        /// <returns></returns>
        public Edge FindOtherEdge(Vector3D direction, Edge eVMin, Edge eVMax)
        {
            // Keeps the edge whose direction leaving this vertex is closest to 90 from direction;
            // the strict < means the first edge wins a tie. Example: angles 30, 80 and 120 give
            // strays 60, 10 and 30, so the 80 edge is chosen.
            double minStray = 180.0;
            Edge foundEdge = null;
            double thisAngle = 0.0;
            foreach (Edge edge in Edges)
            {
                if (edge == eVMin || edge == eVMax) continue;
                double angle = Vector3D.AngleBetween(direction, edge.Start == this ? edge.GetStartDirection(false) : edge.GetEndDirection(false));
                double stray = Math.Abs(angle - 90.0);
                if (!(stray < minStray)) continue;
                minStray = stray;
                thisAngle = angle;
                foundEdge = edge;
            }

            // The winning edge is rejected when its angle is not above Tolerance.MinAngleGrad;
            // when every edge is skipped, foundEdge is null anyway.
            if (thisAngle > Tolerance.MinAngleGrad)
                return foundEdge;

            return null;
        }

        #endregion TOPOLOGY

        #region OTHER

        /// <summary>
        /// Prefers the temporary point's UV coordinates, then the cached 3D position, then the
        /// name; Point is read first, so the cache gets filled as a side effect.
        /// </summary>
        public override string ToString()
        {
            CurvePoint cp = Point;
            if (_tempPoint != null)
                return _tempPoint.PointUV.ToString();
            if (cp != null)
                return Name + ": (" + cp.X + "; " + cp.Y + "; " + cp.Z + ")";
            if (!String.IsNullOrWhiteSpace(Name))
                return "Vertex - " + Name;
            return base.ToString();
        }

        public virtual void DeleteVertexReference(VertexReference vertexRef)
        {
            if (vertexRef == null) return;
            // Clears the cached point before removal, so that Point re-reads the first remaining
            // reference.
            _point = null;
            VertexReferences.Remove(vertexRef);
            vertexRef.CurveReference.VertexReferences.Remove(vertexRef);
            // Once the last reference is gone, the vertex is removed from the surface of that
            // reference's curve.
            if (VertexReferences.Count == 0)
                vertexRef.CurveReference.Surface.Vertices.Remove(this);
        }

        /// <summary>
        /// Unlike DeleteVertexReference, this leaves the curve reference's list and the cached
        /// _point unchanged, and removal of the vertex from the surface can be suppressed.
        /// </summary>
        public virtual void DeleteVertexReferenceNoCurveUpdate(VertexReference vertexRef, bool deleteVertexFromSurface = true)
        {
            if (vertexRef == null) return;
            VertexReferences.Remove(vertexRef);
            if (VertexReferences.Count == 0 & deleteVertexFromSurface)
                vertexRef.CurveReference.Surface.Vertices.Remove(this);
        }

        public virtual void DeleteVertexReferences()
        {
            // Walks backwards because each DeleteVertexReference call removes the current entry
            // from VertexReferences.
            for (int i = VertexReferences.Count - 1; i >= 0; i--)
            {
                DeleteVertexReference(VertexReferences[i]);
            }
        }

        /// <summary>
        /// Line vector at vertex, based on surface normals
        /// </summary>
        /// <param name="suggestedEdgeAtVertex"></param>
        /// <param name="faceUsedToDefineOutside"></param>
        /// <param name="checkFurther"></param>
        /// <returns></returns>
        public Vector3D SurfaceNormal(Edge suggestedEdgeAtVertex, out Face faceUsedToDefineOutside, bool checkFurther = true)
        {

            // Tries, in order: a lone edge's surface normal; the normal of a face shared by
            // edgeAtVertex and another edge (its plane normal, or the outward-oriented cross
            // product of both edge directions here); the normal of edgeAtVertex's first face along
            // that edge; the same search started from each other edge; the first edge's surface
            // normal; and finally a zero vector. Point must be set for any branch that evaluates a
            // position.
            faceUsedToDefineOutside = null;
            if (Edges.Count == 1 && Edges[0].CurveReference?.Surface != null)
            {
                return Edges[0].CurveReference.Surface.GetSurfaceNormal(Point.Point3D);
            }


            if (Edges.Count <= 0) return new Vector3D();

            var edgeAtVertex = suggestedEdgeAtVertex;
            // A suggested edge that is not attached here is replaced by the first edge.
            if (!Edges.Contains(suggestedEdgeAtVertex))
                edgeAtVertex = Edges[0];


            Vector3D dir0 = edgeAtVertex.GetDirection(this);
            foreach (Edge edge in Edges)
            {
                if (edge == edgeAtVertex) continue;
                // Looks for a face bounded by both edges, the face spanning the corner at this
                // vertex; faceUsedToDefineOutside keeps the last value found even if the loop
                // falls through.
                faceUsedToDefineOutside = edge.Faces.FirstOrDefault(f => f.Edges.Contains(edgeAtVertex));
                if (faceUsedToDefineOutside != null)
                {
                    if (faceUsedToDefineOutside.IsPlane)
                    {
                        return faceUsedToDefineOutside.GetPlaneNormal();
                    }

                    Vector3D dir1 = edge.GetDirection(this);
                    // Parallel edge directions give no usable cross product and are skipped; a
                    // cross product with every component below Tolerance.Snap1D is also treated as
                    // degenerate.
                    if (Vector3D.AngleBetween(dir0, dir1) > 0.0)
                    {
                        Vector3DS cross = (Vector3DS)Vector3D.CrossProduct(dir0, dir1);
                        if (!(Math.Abs(cross.X) < Tolerance.Snap1D) || !(Math.Abs(cross.Y) < Tolerance.Snap1D) || !(Math.Abs(cross.Z) < Tolerance.Snap1D))
                        {
                            cross.Normalize();
                            return faceUsedToDefineOutside.GetOutsideNormal(cross);
                        }
                    }
                }
            }

            if (edgeAtVertex.NumberOfFaces > 0)
            {
                faceUsedToDefineOutside = edgeAtVertex.Faces.ToList()[0];
                Vector3D vector = faceUsedToDefineOutside.GetNormalOnEdge(Point.Point3D, edgeAtVertex, false);
                return vector;
            }

            // Retries with each other edge as the suggested one; checkFurther is passed as false,
            // so the recursion goes only one level deep.
            if (checkFurther)
            {
                foreach (Edge edge in Edges)
                {
                    if (edge == edgeAtVertex) continue;
                    Vector3D vector = SurfaceNormal(edge, out faceUsedToDefineOutside, false);
                    // A zero-length result means that retry failed, so the next edge is tried.
                    if (!(vector.LengthSquared > 0.0)) continue;
                    return vector;
                }
            }

            if (Edges.Count > 0)
            {
                if (Edges[0].CurveReference?.Surface != null)
                {
                    return Edges[0].CurveReference.Surface.GetSurfaceNormal(Point.Point3D);
                }
            }

            return new Vector3D();
        }
        

        public Vector3D SurfaceNormal(Edge suggestedEdgeAtVertex, bool checkFurther = true)
        {
            return SurfaceNormal(suggestedEdgeAtVertex, out _, checkFurther);
        }


        public Vector3D SurfaceNormal()
        {
            // Needs at least two edges, unlike the overload, which handles a single edge through
            // its surface.
            if (Edges.Count < 2)
                return new Vector3D();
            return SurfaceNormal(Edges[0]);
        }

        public bool AlwaysKeepVertexInTopology()
        {
            // True when any reference's point carries AlwaysKeepVertex; every reference must have
            // a point.
            return GetVertexReferences().Any(vr => vr.Point.AlwaysKeepVertex);
        }

        public virtual void RemoveEdge(Edge edge)
        {
            // Only detaches the edge from this vertex; the edge itself is not changed.
            Edges.Remove(edge);
        }


        #endregion OTHER
    }
}
