/*
 * Groups several Vertex objects that sit at nearly the same place into one shared vertex and
 * exposes their averaged position as its own Point. AddVertices builds the group: it moves members
 * over from other groups, points each member's TolerantVertex back here, and takes emptied or
 * absorbed groups off their Surface. The cached _point is only refreshed by UpdateInternalPoint.
 * AddVertices and DeleteVertexReference call it themselves, but any other change to the member
 * list needs an explicit call afterwards. The remaining members hand reference, edge and deletion
 * queries on to the members, or pick one member by curve or by distance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OBBEBEX.One.Geometry;

namespace GALDALOR.Commons.SurfaceGeometry
{
    public class TVertex : Vertex
    {
        public List<Vertex> Vertices
        {
            get { return _vertices; }
        }

        /// <summary>
        /// Member vertices owned by this group. AddVertices keeps each member's TolerantVertex
        /// pointing back here, and the list is handed out directly through Vertices.
        /// </summary>
        private readonly List<Vertex> _vertices = new List<Vertex>();
        /// <summary>
        /// Only members whose Point is not null count as real here, so the result can be shorter
        /// than Vertices or empty.
        /// </summary>
        public List<Vertex> GetRealVertices()
        {
            return Vertices.Where(p => p.Point != null).ToList();
        }
        /// <summary>
        /// Returns the cached average written by UpdateInternalPoint or SetPointOpenedFronFile. It
        /// is not recomputed on read, so it can be stale after Vertices is edited directly.
        /// </summary>
        public override CurvePoint Point
        {
            get { return _point; }
        }

        /// <summary>
        /// Same filter as GetRealVertices but returns the points themselves; members without a
        /// point are left out.
        /// </summary>
        public override List<CurvePoint> GetPointsTolerant()
        {
            return Vertices.Select(v => v.Point).Where(p => p != null).ToList();
        }


        /// <summary>
        /// Sets the point outside of the private or protected scope. 
        /// This works because TVertex is not opened from a file.
        /// Still it should not be set like this most of the time.
        /// </summary>
        /// <param name="p">The CurvePoint to use.</param>
        public void SetPointOpenedFronFile(CurvePoint p)
        {
            _point = p;

        }
        /// <summary>
        /// Recomputes _point from the members. No members gives null, and exactly one member takes
        /// that member's Point as it is, even when it is null. Otherwise the non-null points are
        /// averaged. For example, (0,0,0), (2,0,0) and a null point give divisor 2 and (1,0,0). If
        /// every point is null, the result is null.
        /// </summary>
        public void UpdateInternalPoint()
        {
            if (_vertices.Count > 0)
            {
                if (_vertices.Count == 1)
                {
                    _point = _vertices[0].Point;
                    return;
                }

                double xSum = 0.0;
                double ySum = 0.0;
                double zSum = 0.0;
                int divisor = 0;

                for (int i = 0; i < _vertices.Count; i++)
                {

                    Vertex v = _vertices[i];

                    if (v.Point != null)
                    {
                        divisor++;

                        // The first counted point seeds the sums instead of adding to 0.0; the
                        // total comes out the same either way.
                        if (divisor == 1)
                        {
                            xSum = v.Point.X;
                            ySum = v.Point.Y;
                            zSum = v.Point.Z;
                        }
                        else
                        {
                            xSum += v.Point.X;
                            ySum += v.Point.Y;
                            zSum += v.Point.Z;
                        }
                    }
                }

                if (divisor == 0)
                {
                    // So all the tolerantvertices were null-points..
                    _point = null;
                    return;
                }

                _point = new CurvePoint(new Point3D(xSum / divisor, ySum / divisor, zSum / divisor));
            }
            else
            {
                // So the connection does not have any connected CurveVertexes..
                _point = null;
            }
        }

        /// <summary>
        /// Linear search using squared distances. If no member has a point, internalVertex is null
        /// and double.MaxValue is returned, so callers must check for that.
        /// </summary>
        public double DistanceSquaredToInternalVertexFromPoint(PointObject point, out Vertex internalVertex)
        {
            double minimumDistance = double.MaxValue;
            Vertex closestVertex = null;

            foreach (var temp in _vertices)
            {
                if (temp.Point != null)
                {
                    double distance = temp.Point.DistanceToSquared(point);
                    if (distance < minimumDistance)
                    {
                        minimumDistance = distance;
                        closestVertex = temp;
                    }
                }
            }

            internalVertex = closestVertex;
            return minimumDistance;
        }

        /// <summary>
        /// Merges vertices into this group and calls UpdateInternalPoint once at the end. A TVertex
        /// argument is absorbed: its members are appended and repointed here, and it is removed
        /// from the Surface found through the last of its members that has references. Passing this
        /// group itself is skipped.
        /// </summary>
        public void AddVertices(List<Vertex> vertices)
        {
            foreach (Vertex vertex in vertices)
            {
                if (vertex is TVertex)
                {
                    //Two conncetions are being merged
                    TVertex tVertex = (TVertex)vertex;
                    if (tVertex != this)
                    {
                        _vertices.AddRange(tVertex._vertices);
                        Surface surface = null;
                        foreach (Vertex tVertex_vertex in tVertex._vertices)
                        {
                            tVertex_vertex.TolerantVertex = this;
                            if (tVertex_vertex.VertexReferences.Count > 0)
                            {
                                surface = tVertex_vertex.VertexReferences[0].CurveReference.Surface;
                            }
                        }
                        if (surface != null)
                        {
                            //Remove the old tVertex from the surface
                            surface.Vertices.Remove(vertex);
                        }
                    }
                }
                else
                {
                    // A plain vertex that belongs to another group is moved. It is added here and
                    // removed from the old group, whose point is then recomputed. The old group is
                    // taken off the surface once it is empty.
                    if (vertex.TolerantVertex!=null)
                    {
                        // Check to see if this vertex has already been added
                        if (vertex.TolerantVertex != this)
                        {
                            _vertices.Add(vertex);
                            Surface surface=null;
                            if (vertex.VertexReferences.Count>0)
                            {
                                 surface = vertex.VertexReferences[0].CurveReference.Surface;
                            }
                            // Remove the vertex from the current tVertex TolerantVertex list.  
                            vertex.TolerantVertex._vertices.Remove(vertex);
                            vertex.TolerantVertex.UpdateInternalPoint();

                            // If there are no entries left in the tolerantVertex then it needs to be removed from the surface object.
                            if (vertex.TolerantVertex._vertices.Count == 0 && surface != null)
                            {
                                surface.Vertices.Remove(vertex.TolerantVertex);
                            }
                        }
                        else if (!_vertices.Contains(vertex))
                        {
                            _vertices.Add(vertex);
                        }
                    }
                    else
                    {
                        _vertices.Add(vertex);
                    }
                    // Every plain vertex ends up owned by this group, whichever branch it took.
                    vertex.TolerantVertex = this;
                }

            }

            UpdateInternalPoint();
        }

        public override List<VertexReference> GetVertexReferences()
        {
            // Flattens the references of all members into a new list; a TVertex holds no
            // references of its own.
            return _vertices.SelectMany(v => v.GetVertexReferences()).ToList();
        }

        public override List<VertexReference> GetTolerantVertexReferences()
        {
            return GetVertexReferences();
        }

        public override List<Edge> Edges
        {
            // Builds a new list on each read, so adding to or removing from the result does not
            // change the members; use RemoveEdge to change them.
            get { return _vertices.SelectMany(v =>v.Edges).ToList(); }
        }

        public override int VertexReferenceCount
        {
            get
            {
                int count = 0;
                foreach (var vertex in _vertices)
                {
                    count += vertex.VertexReferences.Count;
                }
                return count;
            }
        }

        /// <summary>
        /// Passes the deletion to each member, then drops members left with no references. Those
        /// are collected first so the list is not changed while it is being enumerated. The point
        /// is recomputed only if a member was dropped. Finally the group removes itself from the
        /// reference's surface once no references remain.
        /// </summary>
        public override void DeleteVertexReference(VertexReference vertexRef)
        {
            if (vertexRef == null)
            {
                return;
            }

            List<Vertex> verticesToRemove = new List<Vertex>();
            foreach (var vertex in _vertices)
            {
                vertex.DeleteVertexReference(vertexRef);
                if (vertex.VertexReferences.Count == 0)
                {
                    verticesToRemove.Add(vertex);
                }
            }
            foreach (var vertex in verticesToRemove)
            {
                _vertices.Remove(vertex);
            }
            if (verticesToRemove.Count > 0)
            {
                UpdateInternalPoint();
            }
            vertexRef.CurveReference.VertexReferences.Remove(vertexRef);

            if (VertexReferenceCount==0)
            {
                vertexRef.CurveReference.Surface.Vertices.Remove(this);
            }
        }

        public override void DeleteVertexReferenceNoCurveUpdate(VertexReference vertexRef, bool deleteVertexFromSurface = true)
        {
            if (vertexRef == null)
            {
                return;
            }
            // Unlike DeleteVertexReference, this keeps members that are left without references
            // and does not recompute the point.
            foreach (var vertex in _vertices)
            {
                vertex.DeleteVertexReferenceNoCurveUpdate(vertexRef,deleteVertexFromSurface);
            }

            if (VertexReferenceCount == 0 & deleteVertexFromSurface)
            {
                vertexRef.CurveReference.Surface.Vertices.Remove(this);
            }
        }

        public override void DeleteVertexReferences()
        {
            // The surface is read before the members are cleared, because afterwards
            // GetVertexReferences would be empty and the surface could not be found.
            Surface surface = GetVertexReferences().Count > 0 ? GetVertexReferences()[0].CurveReference.Surface : null;
            foreach (Vertex vertex in _vertices)
            {

                vertex.DeleteVertexReferences();
            }
            _vertices.Clear();
            // this vertex can be removed now because it is connected since it had a surface to check for VertexReferences
            if (surface != null)
            {
                surface.Vertices.Remove(this);
            }
        }

        public override void RemoveEdge(Edge edge)
        {
            foreach (Vertex v in _vertices)
            {
                v.Edges.Remove(edge);
            }
        }

        /// <summary>
        /// Picks the member that belongs to curveRef. An edge on that curve wins first, then a
        /// vertex reference to it. If neither matches, it falls back to the only member, then to
        /// the first member with any reference. The result is null when the group is empty or
        /// nothing qualifies.
        /// </summary>
        public Vertex GetRealVertex(CurveReference curveRef)
        {
            if (_vertices.Count > 0)
            {
                foreach (Vertex vert in _vertices)
                {
                    foreach (var edge in vert.Edges)
                    {
                        if (edge.CurveReference == curveRef)
                        {
                            return vert;
                        }
                    }
                }
                foreach (var vertex in _vertices)
                {
                    foreach (VertexReference vertexRef in vertex.VertexReferences)
                    {
                        if (vertexRef.CurveReference == curveRef)
                        {
                            return vertex;
                        }
                    }
                    
                }

                if (_vertices.Count == 1)
                {
                    return _vertices[0];
                }
                return _vertices.FirstOrDefault(v=>v.VertexReferences.Count>0);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Finds the member nearest to another member of this group, using squared distance and
        /// skipping members without points. It returns null if the group has at most one member,
        /// the given vertex has no point, or the vertex belongs to another group.
        /// </summary>
        public Vertex GetNearestRealVertex(Vertex vertex)
        {
            if (_vertices.Count <= 1)//only one vertex
            {
                return null;
            }
            if (vertex.Point == null)
            {
                return null;
            }
            if (vertex.TolerantVertex != this)
            {
                return null;
            }
            Vertex closestVertex = null;
            double closestDist = double.MaxValue;
            foreach (Vertex v in _vertices)
            {
                if (v != vertex)//differe checking as this was not a speed bottleneck.
                {
                    if (v.Point != null)//should not get real vertex of null point.
                    {
                        double dist = vertex.Point.DistanceToSquared(v.Point);
                        if (dist < closestDist)
                        {
                            closestDist = dist;
                            closestVertex = v;
                        }
                    }
                }
            }
            return closestVertex;
        }
        /// <summary>
        /// Returns the member nearest to point. A group of one member always yields null here, even
        /// if that member has a point.
        /// </summary>
        public Vertex GetNearestRealVertex(Point3D point)
        {
            if (_vertices.Count <= 1)//only one vertex
            {
                return null;
            }
            Vertex closestRealVertex = null;
            double closestDist = double.MaxValue;
            foreach (Vertex v in _vertices)
            {
                if (v.Point != null)//should not get real vertex of null point.
                {
                    double dist = v.Point.DistanceToSquared(point);
                    if (dist < closestDist)
                    {
                        closestDist = dist;
                        closestRealVertex = v;
                    }
                }
            }
            return closestRealVertex;
        }

        /// <summary>
        /// Determines whether the surface is oriented in the specified plane or not
        /// </summary>
        /// <param name="planeObject">The plane</param>
        /// <returns></returns>
         public bool IsOnGeneralPlane(PlaneObject planeObject)
                {
                    int plusCount = 0;
                    int minusCount = 0;

                    foreach (Vertex vertex in Vertices)
                    {
                        if (vertex.Point != null)
                        {
                            double distance = planeObject.DistanceSquaredFromPlaneSigned(vertex.Point.Point3D);
                            if (distance >= 0.0)
                            {
                                plusCount++; ;
                            }
                            else
                            {
                                minusCount++;
                            }
                        }
                    }
                    return plusCount > 0 && minusCount > 0;
                }
            
    }
}
