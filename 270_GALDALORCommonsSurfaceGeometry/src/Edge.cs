namespace GALDALOR.Commons.SurfaceGeometry
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using OBBEBEX.One.Geometry;
    using GALDALOR.Commons.Plugin;
    using GALDALOR.Commons.Plugin.Interfaces.Projection2D;
    using GALDALOR.Commons.Plugin.Model;
    using GALDALOR.Commons.Plugin.Service;
    using GALDALOR.Commons.RefGeometry;
    using GALDALOR.Commons.SurfaceGeometry.Helpers;
    using GALDALOR.Commons.SurfaceGeometry.Model;

    using GALDALOR.Commons.SurfaceGeometryJson;

    /// <summary>
    /// An edge covers part of one curve between two vertices. The segment range and T values are
    /// derived from them, and the faces, coedges and mesh points are owned here.
    /// </summary>
    [Serializable]
    public class Edge
    {
        public int EID { get; set; }
        
        [NonSerialized]
        private static int _sEid;

        /// <summary>
        /// Ids come from a counter shared by every Edge, so each new edge gets a higher id than the
        /// ones before it in the same process.
        /// </summary>
        private void InitId()
        {
            EID = _sEid;
            _sEid++;
        }
        
        public Vertex Start { get; private set; }

        public Vertex End { get; private set; }

        public RefEdge RefEdgeCellTopology { get; set; }
        
        /// <summary>
        /// Cached direction vector starting at Start.
        /// </summary>

        [NonSerialized]
        private Vector3D? startDirection;

        /// <summary>
        /// Cached direction vector ending at End.
        /// </summary>
        [NonSerialized]
        private Vector3D? endDirection;

        [NonSerialized] private List<ErrorInfo> _ErrorInfoList;


        public List<ErrorInfo> ErrorInfoList
        {
            get => _ErrorInfoList;
            set => _ErrorInfoList = value;
        }

        public string Name = "NoName";

        public int RefId = -1;
        
        /// <summary>
        /// CurveReference references the underlying Curve (the discretized geometry) with CurveSegments and CurvePoints.
        /// The CurveReference also includes a VertexReference for *both* the Start and End point of this Edge. However, these VertexReferences may
        /// be using different Vertex object than the Start and End vertex of the Edge. Therefore, when manipulating a Points
        /// position, you always need to do both, manipulating the VertexReference.Vertex AND the Edge.Start/End.Vertex if you want
        /// to avoid a mess
        /// </summary>
        private CurveReference _curveReference;

        [NonSerialized]
        private readonly List<Face> _faces;

        private List<CurveSegment> segmentsOnEdge;
        
        private double tStart;
        private double tEnd;
        private int iSegStart;
        private int iSegEnd;

        private readonly List<CurvePoint> _meshPoints;
        
        public bool IsDegenerated;

        [NonSerialized]
        private readonly object _coEdgesLock = new object();

        [NonSerialized]
        private Vector3D _degeneratedDirection;

        public bool IsLastEdgeInLoop;

        [NonSerialized]
        private readonly List<RefCoEdge> _coEdges;
        
        /// <summary>
        /// Empty constructor for serialization
        /// </summary>
        public Edge()
        {
            InitId();
            _faces = new List<Face>();
            lock (_coEdgesLock)
            {
                _coEdges = new List<RefCoEdge>();
            }

            _meshPoints = new List<CurvePoint>();
        }
        
        /// <summary>
        /// this() already takes an id, and InitId runs again here, so this constructor uses two
        /// consecutive counter values and keeps the second.
        /// </summary>
        public Edge(Vertex start, Vertex end, CurveReference curveRef) : this()
        {
            InitId();
            Start = start;
            End = end;
            // This setter resolves the segments, and it needs Start and End, which is why they are
            // assigned first.
            CurveReference = curveRef;

            CurveReference.Edges.Add(this);
        }
        
        /// <summary>
        /// Initializes Start, End and CurveReference in one operation, sorting out internal refrences
        /// </summary>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <param name="curveRef"></param>
        public void Initialize(Vertex start, Vertex end, CurveReference curveRef)
        {
            // Vertices are set before the curve reference. SetStart and SetEnd skip segment
            // resolution until the setter below runs it.
            Initialize(start, end);
            CurveReference = curveRef;
            CurveReference.Edges.Add(this);
        }

        public void Initialize(Vertex start, Vertex end)
        {
            SetStart(start);
            SetEnd(end);
        }

        public void AddCoEdge(RefCoEdge coEdge)
        {
            lock (_coEdgesLock)
            {
                _coEdges.Add(coEdge);
            }
        }

        public void RemoveCoEdge(RefCoEdge coEdge)
        {
            lock (_coEdgesLock)
            {
                _coEdges.Remove(coEdge);
            }
        }

        public void ClearCoEdges()
        {
            lock (_coEdgesLock)
            {
                _coEdges.Clear();
            }
        }

        public void SetStart(Vertex start, CurveReference curveRef = null)
        {
            if (start != null && curveRef == null)
            {
                if (start is TVertex)
                {
                    throw new Exception("SetStart() - TVertex as input not allowed ");
                }
            }

            if (start != null)
            {
                if (start is TVertex)
                {
                    // A TVertex is accepted only together with a curve reference, which is used to
                    // resolve it to the vertex it stands for on that curve. Without one the
                    // earlier check throws.
                    start = ((TVertex)start).GetRealVertex(curveRef);
                    if (start == null) throw new Exception("SetStart() - Not able to verify TVertex ");
                }
            }

            // The edge is unregistered from its old start vertex before the new one is set, so a
            // vertex never keeps edges that no longer start or end there.
            Start?.RemoveEdge(this);

            // The stored Start is the tolerant vertex when there is one. The edge is still
            // registered on the vertex that was passed in.
            Start = start?.TolerantVertex ?? start;
            if (start != null)
                start.Edges.Add(this);

            // The segments are resolved only on the first call where both ends and a curve
            // reference exist. Later vertex changes keep the old segment range unless the
            // CurveReference is set again.
            if (Start != null && End != null && CurveReference != null && segmentsOnEdge == null)
                SetCurveSegmentsOnEdge();
        }

        public void SetEnd(Vertex end, CurveReference curveRef = null)
        {
            if (end != null && curveRef == null)
            {
                if (end is TVertex)
                {
                    throw new Exception("SetStart() - TVertex as input not allowed ");
                }
            }

            if (end is TVertex)
            {
                end = ((TVertex)end).GetRealVertex(curveRef);
                if (end == null) throw new Exception("SetStart() - Not able to verify TVertex ");
            }

            End?.RemoveEdge(this);

            End = end?.TolerantVertex ?? end;
            if (end != null)
                end.Edges.Add(this);

            // The same rule as SetStart: segments are resolved once, as soon as both ends and a
            // curve reference exist.
            if (Start != null && End != null && CurveReference != null && segmentsOnEdge == null)
                SetCurveSegmentsOnEdge();
        }

        public CurveReference CurveReference
        {
            get { return _curveReference; }
            // Setting the curve reference always recomputes the segment range and T values, even
            // when the value is unchanged.
            set
            {
                _curveReference = value;
                SetCurveSegmentsOnEdge();
            }
        }

        public Curve Curve => CurveReference?.Curve;

        public IEnumerable<Face> Faces => _faces;

        public int NumberOfFaces => _faces?.Count ?? 0;

        
        /// <summary>
        /// Returns the mesh points of this edge
        /// </summary>
        /// <returns></returns>
        public List<CurvePoint> GetMeshPoints()
        {
            return _meshPoints;
        }
        
        public void SetMeshPoints(List<CurvePoint> meshPoints)
        {
            _meshPoints.Clear();
            _meshPoints.AddRange(meshPoints);
        }
        
        public int GetNumberOfMeshPoints()
        {
            return _meshPoints?.Count ?? 0;
        }

        public IEnumerable<RefCoEdge> CoEdges => _coEdges;

        /// <summary>
        /// Add a face to the edge. Edges are immutable. As such, this function MUST only
        /// be called from within the SurfaceFace constructor for the underlying face
        /// </summary>
        /// <param name="face"></param>
        public void AddFace(Face face)
        {
            _faces.Add(face);
        }

        /// <summary>
        /// Remove a face from the edge (and its coedge). 
        /// Edges are immutable. As such, this function MUST only be called from within the SurfaceFace
        /// constructor for the underlying face
        /// </summary>
        /// <param name="face"></param>
        public void RemoveFace(Face face)
        {
            _faces.Remove(face);
            lock (_coEdgesLock)
            {
                // RemoveCoEdge takes the same lock again. The lock statement allows one thread to
                // enter the same lock twice, so nesting here is allowed.
                RefCoEdge coEdge = _coEdges.FirstOrDefault(ce => ce.SurfaceFace == face);
                if (coEdge != null)
                {
                    RemoveCoEdge(coEdge);
                }
            }
        }

        public void SwapDirection()
        {
            Vertex oldStart = End;
            Vertex oldEnd = Start;

            Start = oldStart;
            End = oldEnd;

            // SwapDirection turns over the orientation of every coedge as well. FlipDirection
            // further down swaps only the vertices.
            foreach (RefCoEdge coEdge in CoEdges)
            {
                coEdge.Reverse = !coEdge.Reverse;
            }
        }

        public void FlipDirection()
        {
            var oldStart = End;
            var oldEnd = Start;

            Start = oldStart;
            End = oldEnd;
            
            // segmentsOnEdge is normally already set, so this recomputes only for an edge that was
            // never resolved. tStart and tEnd keep their values after the swap.
            if (Start != null && End != null && CurveReference != null && segmentsOnEdge == null)
                SetCurveSegmentsOnEdge();
        }
        
        /// <summary>
        /// Creates a degenerated edge with only one vertex
        /// </summary>
        /// <param name="v"></param>
        /// <returns></returns>
        public static Edge CreateDegeneratedEdge(Vertex v)
        {
            // A degenerated edge has the same vertex at both ends, and no curve reference or
            // segments. Its direction comes only from SetDegeneratedDirectionVector.
            Edge e = new Edge
            {
                IsDegenerated = true,
                Start = v,
                End = v
            };
            return e;
        }

        public bool Equals(Edge e)
        {
            return Equals(e, Tolerance.Snap);
        }

        public bool Equals(Edge e, double tolerance, bool requireVertexObjectEquality = true)
        {
            if (this == e)
                return true;

            bool areVerticesEqual = AreEdgeVerticesEqual(e, tolerance, out var rev, requireVertexObjectEquality);
            // Same orientation: the start directions are compared with each other, and so are the
            // end directions.
            if (areVerticesEqual && rev == false)
            {
                // Two edges with the same end vertices and the same name are taken as equal
                // without any geometry check.
                if (Name == e.Name) 
                    return true;
                
                // The direction vectors are compared as differences of unnormalised vectors. With
                // the squared tolerance scaled by 10, a tolerance of 0.001 allows a squared
                // difference below 0.00001.
                var toleranceSquared = tolerance * tolerance * 10;

                var otherStartDirection = e.GetStartDirection();
                var thisStartDirection = GetStartDirection();
                var otherEndDirection = e.GetEndDirection();
                var thisEndDirection = GetEndDirection();

                var temp1 = otherStartDirection - thisStartDirection;
                if (temp1.LengthSquared < toleranceSquared)
                {
                    var temp2 = otherEndDirection - thisEndDirection;
                    if (temp2.LengthSquared < toleranceSquared)
                    {
                        // When both curves exist, the direction test alone is not enough. The
                        // curves must also match over an interval between tolerant points at this
                        // edge's Start and End. Without curves, matching directions decide.
                        if (Curve != null && e.Curve != null)
                        {
                            var thisCurvePoints = Start.GetPointsTolerant();
                            var otherCurvePoints = End.GetPointsTolerant();
                            foreach (var cp1 in thisCurvePoints)
                            {
                                foreach (var cp2 in otherCurvePoints)
                                {
                                    if (Curve.IsEqualToOnInterval(e.Curve, cp1, cp2, out _, tolerance))
                                        return true;
                                }
                            }
                            return false;
                        }
                        return true;
                    }
                }
            }
            else if (areVerticesEqual)
            {
                if (Name == e.Name)
                    return true;
                
                var toleranceSquared = tolerance * tolerance * 10;

                // Opposite orientation: the other edge's end direction, negated, stands in for its
                // start direction, and the same is done for the other end.
                var otherStartDirection = -e.GetEndDirection();
                var thisStartDirection = GetStartDirection();

                var otherEndDirection = -e.GetStartDirection();
                var thisEndDirection = GetEndDirection();

                var temp1 = otherStartDirection - thisStartDirection;
                if (temp1.LengthSquared < toleranceSquared)
                {
                    var temp2 = otherEndDirection - thisEndDirection;
                    if (temp2.LengthSquared < toleranceSquared)
                    {
                        if (Curve != null && e.Curve != null)
                        {
                            var thisCurvePoints = Start.GetPointsTolerant();
                            var otherCurvePoints = End.GetPointsTolerant();
                            foreach (var cp1 in thisCurvePoints)
                            {
                                foreach (var cp2 in otherCurvePoints)
                                {
                                    if (Curve.IsEqualToOnInterval(e.Curve, cp1, cp2, out _, tolerance))
                                        return true;
                                }
                            }
                            return false;
                        }
                        return true;
                    }
                }
            }

            return false;
        }

        public bool AreEdgeVerticesEqual(Edge otherEdge, double tolerance, out bool oppositeDirection, bool requireVertexObjectEquality)
        {
            // Start = Start, End = End or Start = Start, End = End?
            if (AreVerticesEqual(Start, otherEdge.Start, tolerance, requireVertexObjectEquality))
            {
                oppositeDirection = false;
                return AreVerticesEqual(End, otherEdge.End, tolerance, requireVertexObjectEquality);
            }

            // Start = End, End = Start or Start = End, End = Start
            if (AreVerticesEqual(Start, otherEdge.End, tolerance, requireVertexObjectEquality))
            {
                oppositeDirection = true;
                return AreVerticesEqual(End, otherEdge.Start, tolerance, requireVertexObjectEquality);
            }

            // oppositeDirection is only meaningful when the method returns true. It is false
            // whenever no start vertex matches.
            oppositeDirection = false;
            return false;
        }

        private static bool AreVerticesEqual(Vertex v1, Vertex v2, double tolerance, bool requireVertexObjectEquality)
        {
            if (!requireVertexObjectEquality)
                return v1.SamePos(v2.Point, tolerance);
            return v1 == v2;
        }

        /// <summary>
        /// Test if the specified vertex is at start or end of this edge
        /// </summary>
        /// <param name="v"></param>
        /// <returns></returns>
        public bool IsVertexAtStartOrEnd(Vertex v)
        {
            return (v != null) && (v.IsEqualToTolerant(Start) || v.IsEqualToTolerant(End));
        }

        public bool IsEdgeStraight(double? tolerance = null, double? toleranceAngle = null)
        {
            if (tolerance == null)
                tolerance = Tolerance.Snap;
            if (toleranceAngle == null)
                toleranceAngle = 0.0001;

            // A single segment is judged by its own straightness. Several segments must have all
            // points on one line and all direction vectors along it.
            if (segmentsOnEdge?.Count == 1)
                return segmentsOnEdge.All(s => s.IsSegmentStraight(allowMoreThan2Points: true, tolerance, toleranceAngle));

            if (segmentsOnEdge?.Count > 1)
                return CurvePointListExtensions.ArePointsOnLine(GetCurvePointsOnEdge(), tolerance.Value) &&
                       segmentsOnEdge.All(s => s.AreSegmentDirectionVectorsAlongStraightLine(toleranceAngle.Value));

            // This code should no longer be needed after the major re-write concerning VertexReference etc (after R18.4)
            // segmentOnEdge count should always be > 0 for the Edge after R18.4
            List<CurvePoint> cpMiddle = new List<CurvePoint>
            {
                GetStartPoint(),
                GetEndPoint(),
            };
            if (CurveReference.Curve.AreCurvePointsOnSameSegment(cpMiddle, out _, out _, out var iSeg, tolerance.Value))
            {
                return CurveReference.Curve.Segments[iSeg].IsSegmentStraight();
            }
            return false;
        }
        
        /// <summary>
        /// Are points close enough to being in the plane so that we can compute the intersection points of the rest of the edge segments?
        /// </summary>
        /// <param name="plane"></param>
        /// <param name="computedIntersectionPoint"></param>
        /// <param name="acceptInPlaneOnOneSideOfIntPoint"></param>
        /// <param name="tolerance"></param>
        /// <returns></returns>
        public bool IsInPlaneAroundPoint(PlaneObject plane,
            Point3D computedIntersectionPoint,
            bool acceptInPlaneOnOneSideOfIntPoint = false,
            double? tolerance = null)
        {
            CurvePoint cp0 = GetStartPoint();
            CurvePoint cp1 = GetEndPoint();

            if (plane == null || cp0 == null || cp1 == null)
                return false;

            tolerance ??= Tolerance.Snap; 
            Point3D? inA = null;
            Point3D? inB = null;
            double? t = null;
            int? seg = null;
            var dist2V1 = cp0.DistanceToSquared(computedIntersectionPoint);
            var dist2V2 = cp1.DistanceToSquared(computedIntersectionPoint);

            // A vertex within tolerance of the intersection point is taken to coincide with it.
            // The curve parameter is then read at that vertex instead of being searched for.
            var vertexASubsequentToIntPoint = dist2V1 < tolerance * tolerance;
            var vertexBSubsequentToIntPoint = dist2V2 < tolerance * tolerance;

            // Create a point on the edge, an "arbitrary tolerance" (we could have have a separate tolerance constant that would be more appropriate) 
            // away from at least one vertex that is the same distance 
            if (dist2V1 < 0.0025 * 0.0025 &&
                ! vertexASubsequentToIntPoint)
            {
                inA = cp0.Point3D;
            }

            if (dist2V2 < 0.0025 * 0.0025 &&
                ! vertexBSubsequentToIntPoint)
            {
                inB = cp1.Point3D;
            }


            //Continue with the point(s) out on the edge.
            if (vertexASubsequentToIntPoint)
            {
                GetTAtVertex(Start, out var tt, out var segseg);
                t = tt;
                seg = segseg;
            }
            else if (vertexBSubsequentToIntPoint)
            {
                GetTAtVertex(End, out var tt, out var segseg);
                t = tt;
                seg = segseg;
            }
            
            if (inA == null || inB == null)
            {
                // Without a coinciding vertex, the intersection point must lie on this curve
                // within the snap tolerance. If it doesn't, the edge is not taken as being in the
                // plane.
                if (t == null)
                {
                    if (!Curve.ICurvePointOnCurve(new CurvePoint(computedIntersectionPoint), out var tt, out var _, out var segseg, Tolerance.Snap))
                    {
                        return false;
                    }
                    t = tt;
                    seg = segseg;
                }
            }

            if (inA == null && dist2V1 > 0.0025 * 0.0025)
            {
                // The test point on the A side is found 0.0025 before the intersection along the
                // curve, and the B side point 0.0025 after it. A vertex closer than that takes the
                // place of the test point on its side.
                if (Curve.GetPointInTDistanceFrom(computedIntersectionPoint, seg.Value, t.Value, -0.0025, out var pt))
                {
                    inA = pt;
                }
            }

            if (inB == null && dist2V2 > 0.0025 * 0.0025)
            {
                if (Curve.GetPointInTDistanceFrom(computedIntersectionPoint, seg.Value, t.Value, 0.0025, out var pt))
                {
                    inB = pt;
                }
            }


            var projectionPlane = plane.Plane;

            var acceptedPoints = 0;
            var numberOfPoints = 0;
            if (inA != null)
            {
                numberOfPoints++;
                if (new PointObject(inA.Value).IsInPlane(projectionPlane, tolerance.Value))
                    acceptedPoints++;
            }
            if (inB != null)
            {
                numberOfPoints++;
                if (new PointObject(inB.Value).IsInPlane(projectionPlane, tolerance.Value))
                    acceptedPoints++;
            }

            if (acceptInPlaneOnOneSideOfIntPoint)
            {
                return acceptedPoints > 0;
            }

            // Both sides must lie in the plane unless one side is enough. If neither test point
            // can be built, the result is false.
            return numberOfPoints > 0 && numberOfPoints == acceptedPoints;
        }

        /// <summary>
        /// Indicates if this edge is in the supplied plane with supplied tolerance
        /// </summary>
        /// <param name="plane"></param>
        /// <param name="tolerance"></param>
        /// <returns></returns>
        public EnumGeometryObjectComparisonResults IsInPlane(PlaneObject plane, double? tolerance = null)
        {
            tolerance ??= Tolerance.Snap;
            
            // Stored mesh points are used only when there are more than two. Otherwise a new list
            // of curve points is built, so the Clear below never empties the mesh point list.
            var points = _meshPoints.Count > 2 ? _meshPoints : GetCurvePointsOnEdge();
            if (points.Count < 2)
            {
                if (Start?.Point != null && End?.Point != null)
                {
                    points.Clear();
                    points.Add(GetStartPoint());
                    points.Add(GetEndPoint());
                }
            }

            // Two points alone cannot show a bend. For an edge with a curved segment, the midpoint
            // is added as a third sample.
            if (points.Count == 2)
            {
                if (segmentsOnEdge != null && segmentsOnEdge
                    .Any(s => ! s.IsSegmentStraight()))
                {
                    points.Add(new CurvePoint(GetMidPoint()));
                }
            }

            var isInPlane = new bool[points.Count];
            var checkForPartial = false;
            var projectionPlane = plane.Plane;
            for (var i = 0; i < points.Count; i++)
            {
                var isInPlane1 = points[i].IsInPlane(projectionPlane, (double)tolerance);
                isInPlane[i] = isInPlane1;

                // If some points are in plane and some are not, it should be handled as partial
                if (i > 0 && isInPlane[i] && isInPlane[i - 1])
                {
                    checkForPartial = true;
                }
            }

            // If all points are in plane, it is considered an equal
            if (isInPlane.Length > 1)
                if (isInPlane.All(r => r))
                {
                    return EnumGeometryObjectComparisonResults.Equal;
                }

            // We have detected situations where we have two adjacent points in plane and the rest are not in plane. At this point  
            // we should consider this as a partial edge
            if (checkForPartial)
            {
                return EnumGeometryObjectComparisonResults.PartiallyEqual;
            }

            // It has to be pretty far away for this plane
            return EnumGeometryObjectComparisonResults.NotEqual;
        }

        public bool IsCompletelyInPlane(PlaneObject plane, double? tolerance = null)
        {
            tolerance ??= Tolerance.Snap;
            
            var points = _meshPoints.Count > 2 ? _meshPoints : GetCurvePointsOnEdge();
            if (points.Count < 2)
            {
                if (Start?.Point != null && End?.Point != null)
                {
                    points.Clear();
                    points.Add(GetStartPoint());
                    points.Add(GetEndPoint());
                }
            }

            if (points.Count == 2)
            {
                if (segmentsOnEdge != null && segmentsOnEdge.Any(s => ! s.IsSegmentStraight()))
                {
                    points.Add(new CurvePoint(GetMidPoint()));
                }
            }


            var projectionPlane = plane.Plane;
            foreach (var checkPoint in points)
            {
                if (!checkPoint.IsInPlane(projectionPlane, (double)tolerance))
                {
                    return false;
                }
            }

            // With fewer than two samples the edge is never reported as being in the plane.
            return points.Count > 1;
        }

        public bool IsCrossingPlane(PlaneObject plane, double tolerance)
        {
            var start = GetStartPoint();
            if (start == null)
                return false;
            var end = GetEndPoint();
            if (end == null)
                return false;

            Point3D p1 = start.Point3D;
            Point3D p2 = end.Point3D;
            return plane.IsCrossingPlane(p1, p2, tolerance);
        }

        public List<CurvePoint> GetCurvePointsInPlane(PlaneObject plane, double? tolerance = null)
        {
            List<CurvePoint> points = new List<CurvePoint>();
            if (tolerance == null)
                tolerance = Tolerance.Snap;

            List<CurvePoint> cp = GetCurvePointsOnEdge(true);
            var projectionPlane = plane.Plane;
            foreach (var checkPoint in cp)
            {
                if (checkPoint.IsInPlane(projectionPlane, (double)tolerance))
                    points.Add(checkPoint);
            }
            
            return points;
        }

        public bool IsEdgeAlongCurve(Curve curve, double tolerance)
        {
            // startAlongCurve and endAlongCurve test the other curve's end points against this
            // edge. foundStart and foundEnd test this edge's end points against the other curve.
            // The branches below pick the overlapping interval from those results.
            bool startAlongCurve = CurveReference.Curve.IsCurvePointOnCurve(
                curve.CurvePoints.First(),
                GetStartPoint(), GetEndPoint(),
                tolerance);
            bool endAlongCurve = CurveReference.Curve.IsCurvePointOnCurve(
                curve.CurvePoints.Last(),
                GetStartPoint(), GetEndPoint(),
                tolerance);

            bool foundStart = curve.ICurvePointOnCurve(GetStartPoint(), out var _, out var _, out var _, tolerance);
            bool foundEnd = curve.ICurvePointOnCurve(GetEndPoint(), out var _, out var _, out var _, tolerance);
            if (foundStart && foundEnd)
            {
                if (CurveReference.Curve.IsEqualToOnInterval(curve, GetStartPoint(), GetEndPoint(), out var _, tolerance))
                {
                    return true;
                }
            }
            else if (startAlongCurve && endAlongCurve)
            {
                if (curve.IsEqualToOnInterval(CurveReference.Curve, curve.CurvePoints.First(), curve.CurvePoints.Last(),
                    out var _, tolerance))
                {
                    return true;
                }
            }
            else if (foundStart)
            {
                if (startAlongCurve)
                {
                    if (curve.IsEqualToOnInterval(CurveReference.Curve, GetStartPoint(), curve.CurvePoints.First(),
                        out var _, tolerance))
                    {
                        return true;
                    }
                }
                else if (endAlongCurve)
                {
                    if (curve.IsEqualToOnInterval(CurveReference.Curve, GetStartPoint(), curve.CurvePoints.Last(),
                        out var _, tolerance))
                    {
                        return true;
                    }
                }
            }
            else if (foundEnd)
            {
                if (startAlongCurve)
                {
                    if (curve.IsEqualToOnInterval(CurveReference.Curve, GetEndPoint(), curve.CurvePoints.First(),
                        out var _, tolerance))
                    {
                        return true;
                    }
                }
                else if (endAlongCurve)
                {
                    if (curve.IsEqualToOnInterval(CurveReference.Curve, GetEndPoint(), curve.CurvePoints.Last(),
                        out var _, tolerance))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        public bool IsIntersectionPlanePointOnEdge(CurvePoint point, PlaneObject intersectionPlane)
        {
            return CurveReference.IsIntersectionPlanePointBetweenVertices(point, intersectionPlane, Start, End);
        }

        public bool ShouldVertexReferenceSplitEdge(VertexReference newVRef)
        {
            #region Null checks

            // 1. Both vRefs is not null
            VertexReference temp1 = GetStartVertexReference();
            if (temp1 == null)
                return false;
            VertexReference temp2 = GetEndVertexReference();
            if (temp2 == null)
                return false;
            #endregion

            // Handle the specific of beeing the last Edge
            if (this.IsLastEdgeInLoop)
            {
                // For the last edge in a loop, an end reference at segment 0 with T about zero
                // means the closing point of a closed curve. A temporary reference at the end of
                // the last segment is built so the comparisons below see the end after the start.
                if (temp2.IndexSegment == 0 && System.Math.Abs(temp2.T) < Tolerance.Default)
                {
                    // Change the end vertex reference used for computing
                    int nSeg = CurveReference.Curve.Segments.Count;
                    temp2 = new VertexReference
                    {
                        CurveReference = CurveReference,
                        Index = CurveReference.Curve.Segments[nSeg - 1].StartIndex,
                        IndexSegment = nSeg - 1,
                        T = CurveReference.Curve.Segments[nSeg - 1].Spline3D.Length
                    };
                }
            }

            var result = true;
            // The new reference splits the edge only when it lies strictly between the start and
            // end references. A reference equal to either end compares as 0 and is rejected.
            if (VertexReference.CompareVertexReference(temp1, newVRef) >= 0)
                result = false;
            else if (VertexReference.CompareVertexReference(newVRef, temp2) >= 0)
                result = false;

            return result;
        }

        public void SetDegeneratedDirectionVector(Vector3D direction)
        {
            _degeneratedDirection = direction;
        }
        
        /// <summary>
        /// Get the Start point of this edge
        /// </summary>
        /// <returns>Returns the Start point of this edge or null if no VertexReference is defined</returns>
        public CurvePoint GetStartPoint()
        {
            // The point stored with this curve's vertex reference is preferred. The vertex's own
            // point is used only when no such reference exists.
            return Start.TryFindVertexReferenceFromCurveReference(CurveReference)?.Point ?? Start.Point;
        }

        /// <summary>
        /// Get the End point of this edge
        /// </summary>
        /// <returns>Returns the End point of this edge or null if no VertexReference is defined</returns>
        public CurvePoint GetEndPoint()
        {
            return End.TryFindVertexReferenceFromCurveReference(CurveReference)?.Point ?? End.Point;
        }

        private VertexReference _startReference;
        private VertexReference _endReference;

        /// <summary>
        /// Returns the VertexReference for the start vertex. 
        /// </summary>
        /// <returns></returns>
        public VertexReference GetStartVertexReference()
        {
            // A reference is cached after the first non-null lookup. Changing Start afterwards
            // does not reset this cache.
            if (_startReference != null)
                return _startReference;

            // Get the VertexReference or null if the Curve has no VertexReference
            VertexReference found = Start.TryFindVertexReferenceFromCurveReference(CurveReference);
            if (found != null)
                _startReference = found;

            return found;
        }

        /// <summary>
        /// Returns the VertexReference for the end vertex. 
        /// </summary>
        /// <returns></returns>
        public VertexReference GetEndVertexReference()
        {
            if (_endReference != null)
                return _endReference;

            // Get the VertexReference or null if the Curve has no VertexReference
            VertexReference found = End.TryFindVertexReferenceFromCurveReference(CurveReference);
            if (found != null)
                _endReference = found;

            return found;
        }
        
        /// <summary>
        /// returns all edges connected to specific vertex that use a different curve than this edge
        /// </summary>
        /// <param name="vertex"></param>
        /// <returns></returns>
        public List<Edge> GetIntersectingEdges(Vertex vertex)
        {
            return vertex.Edges.Where(e => (e.CurveReference != null) && (e.CurveReference != CurveReference)).ToList();
        }
        
        /// <summary>
        /// Gets the point in the middle of this edge (at 'T'- parameter 0.5) if it exists, otherwise
        /// the point which equals the lineair combination of the start and end point of the Edge
        /// </summary>
        /// <returns></returns>
        public Point3D GetMidPoint()
        {
            // Falls back to the straight midpoint of the end points when the curve parameters
            // cannot be found. If either end point is missing, the default point is returned.
            if (!GetPointAtT(0.5, out var p))
            {
                var start = GetStartPoint();
                var end = GetEndPoint();
                if (start == null || end == null)
                    return p;
                return new Point3D((start.X + end.X) / 2, (start.Y + end.Y) / 2, (start.Z + end.Z) / 2);
            }

            return p;
        }

        public Point3D GetPointAtT(double t)
        {
            GetPointAtT(t, out Point3D p);
            return p;
        }

        public bool GetPointAtT(double t, out Point3D p)
        {
            if (!GetTAtVertex(Start, out var t1, out int iSeg1))
            {
                p = new Point3D();
                return false;
            }

            if (!GetTAtVertex(End, out var t2, out int iSeg2))
            {
                p = new Point3D();
                return false;
            }

            // t runs across the edge's own range, from the start vertex to the end vertex, not
            // across the whole curve.
            p = CurveReference.Curve.GetPointAtT(t: t, iSegStart: iSeg1, iSegEnd: iSeg2, tStart: t1, tEnd: t2);
            return true;
        }

        private bool GetTAtVertex(Vertex v, out double t, out int iSeg)
        {
            // A reference that cannot be sorted carries no usable T value, so the vertex position
            // is projected onto the curve instead.
            VertexReference vr = v.GetVertexReferences().FirstOrDefault(x => x.CurveReference == CurveReference);

            if (vr == null || !vr.CanBeSorted)
            {
                return CurveReference.Curve.ICurvePointOnCurve(PointFromVertex(v), out t, out int _, out iSeg, Tolerance.Snap);
            }

            t = vr.T;
            iSeg = vr.IndexSegment;
            return true;
        }

        public Tuple<Point3D, Vector3D> GetPointAndDirectionAtT(double t)
        {
            CurveReference.Curve.ICurvePointOnCurve(GetStartPoint(), out double t1, out int _, out int iSeg1, Tolerance.Snap);
            CurveReference.Curve.ICurvePointOnCurveFromEnd(GetEndPoint(), out double t2, out int _, out int iSeg2, Tolerance.Snap);
            return CurveReference.Curve.GetPointAndDirectionAtT(t: t, iSegStart: iSeg1, iSegEnd: iSeg2, tStart: t1, tEnd: t2);
        }

        /// <summary>
        /// Gets the direction vector pointing from start to end of the Edge
        /// </summary>
        /// <returns>Returns the direction vector pointing from start to end of this Edge or zero vector if this Edge is degenerated</returns>
        public Vector3D GetStartDirection(bool normalize = false)
        {
            if (startDirection.HasValue && normalize)
                return startDirection.Value.Normalized();
            if (startDirection.HasValue && !normalize)
                return startDirection.Value;

            return GetDirection(Start, normalize);
        }

        /// <summary>
        /// Gets the direction vector pointing from end to start of the Edge 
        /// </summary>
        /// <returns>Returns the direction vector pointing from start to end of this Edge or zero vector if this Edge is degenerated</returns>
        public Vector3D GetEndDirection(bool normalize = false)
        {
            if (endDirection.HasValue && normalize)
                return endDirection.Value.Normalized();
            if (endDirection.HasValue && !normalize)
                return endDirection.Value;

            return GetDirection(End, normalize);
        }

        /// <summary>
        /// Returns the Edge direction vector as from a specific vertex
        /// </summary>
        /// <param name="v"></param>
        /// <param name="normalize"></param>
        /// <returns></returns>
        public Vector3D GetEdgeDirectionFromVertex(Vertex v, bool normalize = false)
        {
            if (Start == v)
                return GetStartDirection(normalize);

            // Any vertex other than Start is treated as the End, and its direction is negated so
            // it points away from that vertex.
            return -GetEndDirection(normalize);
        }

        /// <summary>
        /// Returns the Edge direction vector as into a specific vertex
        /// </summary>
        /// <param name="v"></param>
        /// <param name="normalize"></param>
        /// <returns></returns>
        public Vector3D GetEdgeDirectionIntoVertex(Vertex v, bool normalize = false)
        {
            if (End == v)
                return GetEndDirection(normalize);

            return -GetStartDirection(normalize);
        }

        /// <summary>
        /// Returns the Edge direction vector at a point slightly "inside" the Vertex
        /// </summary>
        /// <param name="v"></param>
        /// <param name="normalize"></param>
        /// <returns></returns>
        public Vector3D GetEdgeDirectionSlightlyAwayFromVertex(Vertex v, bool normalize = false)
        {
            // The direction is read at 30 or 70 percent of the edge instead of at the vertex
            // itself, away from a corner where the tangent may not be defined.
            Vector3D tVector = (Start == v) ? GetDirection(0.30) : GetDirection(0.70);
            if (Start != v)
            {
                tVector *= -1;
            }

            return normalize ? tVector.Normalized() : tVector;
        }


        public bool IsPointOnEdge(Point3D point, double tolerance)
        {
            return Curve.IsCurvePointOnCurve(new CurvePoint(point), GetStartPoint(), GetEndPoint(), tolerance );
        }

        public bool IsPointOnEdge(Point3D point, out double distFromStart, double tolerance)
        {
            return Curve.IsCurvePointOnCurve(new CurvePoint(point), GetStartPoint(), GetEndPoint(), out distFromStart, tolerance);
        }

        public Point3D NearestPointOnEdge(Point3D point, double snapTolerance, out double distanceFromPoint)
        {
            var ret = new List<Point3D>();
            if (segmentsOnEdge != null)
            {
                for (var i = 0; i < segmentsOnEdge.Count; i++)
                {
                    var segment = segmentsOnEdge[i];

                    // Only the first and last segments are cut at tStart and tEnd. The segments in
                    // between are searched over their full length.
                    var tStartOnSegment = i == 0 ? tStart : 0.0;
                    var tEndOnSegment = i == segmentsOnEdge.Count - 1 ? tEnd : segment.Spline3D.Length;

                    var p = segment.NearestPointOnSegment(point, tStartOnSegment, tEndOnSegment, snapTolerance,
                        out _);
                    ret.Add(p);
                }
            }

            // The closest of the per-segment candidates is returned, with its distance.
            Point3D retP = ret.GetObjectWithMinValue(p => p.DistanceToSquared(point), out distanceFromPoint);
            return retP;
        }


        private CurveSegment GetSegmentAtPoint(CurvePoint p, out double t)
        {
            return CurveReference.Curve.GetSegmentAtPointOnIntervalStartEnd(p, GetStartPoint(), GetEndPoint(), out t);
        }

        public CurvePoint PointFromVertex(Vertex v)
        {
            // Cannot construct CurvePoint from null Vertex
            var p = v?.Point;
            if (p == null)
                return null;
            // Same goes for CurvePoints as vertices...
            if (CurveReference == null)
                return p;

            // If the vertex is a TVertex, it is - with FEA libraries - possible that the point returned is not valid on the
            // curve, OR another curve. To fix this, we have to use the TVertex.GetRealVertex helper function.
            // However, this function is not defined for regular Vertices, so we must handle both cases here
            CurvePoint cp;

            if (v is TVertex v1)
            {
                Vertex realVertex = v1.GetRealVertex(CurveReference);
                if (realVertex == null)
                    return null;
                cp = realVertex.Point;
            }
            else
            {
                cp = v.GetPointOnCurve(CurveReference);
                if (cp == null)
                    return p;
            }

            return cp;
        }

        private CurveSegment GetSegmentAtVertex(Vertex v, out double t)
        {
            t = -1;

            CurvePoint p = PointFromVertex(v);
            if (p == null)
                return null;

            // Without vertex references, or when both the point and the curve have UV coordinates,
            // the segment is found by the point's position on the edge interval.
            if ((CurveReference.VertexReferences == null) ||
                (CurveReference.VertexReferences.Count == 0) ||
                (p.PointUV != null && CurveReference.Curve.CurveUV != null))
            {
                return GetSegmentAtPoint(p, out t);
            }

            List<Tuple<CurveSegment, double>> ret = CurveReference.GetSegmentsAtVertex(v);

            if (ret == null || ret.Count <= 0)
            {
                return GetSegmentAtPoint(p, out t);
            }
            else if (CurveReference.Curve.IsClosedCurve() && p.DistanceToSquared(CurveReference.Curve.CurvePoints[0]) < Tolerance.SnapSquared)
            {
                //Curve is closed, strange one, and the cp is at start equals end point of closed curve
                // - If the edge is the last one in this loop, make sure we return the last segment and set T to the end of the curve, otherwise return T to the beginning of the first curve
                if (IsLastEdgeInLoop) 
                {
                    var segment = CurveReference.Curve.Segments[CurveReference.Curve.Segments.Count - 1];
                    t = segment.Spline3D.Length;
                    return segment;
                }
                else
                {
                    var segment = CurveReference.Curve.Segments[0];
                    t = 0;
                    return segment;
                }
            }
            else
            {
                // The list ret should be sorted so that start segment refers to the first item,
                // and that end segment refers to the last item
                if (v == Start && ret.Count > 0)
                {
                    // Following the ordering noted above, the start vertex takes the last entry
                    // and any other vertex the first.
                    t = ret[ret.Count - 1].Item2;
                    return ret[ret.Count - 1].Item1;
                }
                if (ret.Count > 0)
                {
                    t = ret[0].Item2;
                    return ret[0].Item1;
                }
                return null;
            }
        }


        public Vector3D GetDirection(double t)
        {
            if (IsDegenerated)
                return _degeneratedDirection;

            return GetPointAndDirectionAtT(t).Item2;
        }

        public Vector3D GetDirection(Vertex v, bool normalize = false)
        {
            if (IsDegenerated)
                return _degeneratedDirection;


            var direction = new Vector3D();

            var iSeg = GetSegmentAtVertex(v, out var t);
            var cp = PointFromVertex(v);
            if (iSeg != null)
                direction = iSeg.GetDirectionVector(t, cp.Point3D, normalize);

            return direction;
        }

        public Vector3D GetDirection(CurvePoint p, bool normalize = false)
        {
            if (IsDegenerated)
                return _degeneratedDirection;

            var direction = new Vector3D();

            CurveSegment iSeg = GetSegmentAtPoint(p, out double t);
            
            if (iSeg != null)
                direction = iSeg.GetDirectionVector(t, p.Point3D, normalize);

            return direction;
        }

        public double GetArcLength()
        {
            if (Curve == null || Start == null || End == null)
                return .0;

            CurvePoint p0 = GetStartPoint();
            CurvePoint p1 = GetEndPoint();
            if (p0 == null || p1 == null) return .0;
            return Curve.GetArcLengthBetweenPoints(p0.Point3D, p1.Point3D);
        }

        public double GetArcLengthAtPoint(Point3D point)
        {
            if (Curve == null || Start == null)
                return .0;

            CurvePoint p0 = GetStartPoint();
            if (p0 == null) return .0;
            return Curve.GetArcLengthBetweenPoints(p0.Point3D, point);
        }

        public bool TryGetPointAtArcLength(double length, out Point3D point)
        {
            if (Curve == null || Start == null)
            {
                point = default;
                return false;
            }

            CurvePoint start = GetStartPoint();
            if (start == null)
            {
                point = default;
                return false;
            }
            // length is measured from the edge start, so the curve length up to that start is
            // added before looking up the point.
            double lengthAtStart = Curve.GetArcLengthAtPoint(start.Point3D);
            point = Curve.GetPointAtArcLength(lengthAtStart + length);
            return true;
        }
        
        /// <summary>
        /// Method to compute the true length of an edge from the underlying curves' t-parameter alone
        /// </summary>
        /// <returns></returns>
        public double GetTParameterLength()
        {
            CurvePoint p0 = PointFromVertex(Start);
            CurvePoint p1 = PointFromVertex(End);

            CurveReference.Curve.ICurvePointOnCurve(p0, out double t1, out _, out int iSeg1, Tolerance.Snap);
            CurveReference.Curve.ICurvePointOnCurve(p1, out double t2, out _, out int iSeg2, Tolerance.Snap);

            // Find the distance from the start to the last point assuming a curve is traversed in the 
            // backwards direction
            if (IsLastEdgeInLoop)
            {
                int dummy1 = 0, dummy2 = 0;
                // Dummy ref parameters ([ref int indexV1, ref int indexV2]) are fed into the function to please the compiler.
                // These parameters are used elsewhere to assign index values to the VertexReference object used by initially to locate the vertices,
                // but they are ignored the second time the function is called.

                ShiftTAndIndexToEndPoint(ref iSeg1, ref t1, ref dummy1, ref iSeg2, ref t2, ref dummy2);
            }


            return CurveReference.Curve.GetLengthBetweenVertices(iSeg1, t1, iSeg2, t2);
        }

        internal CurveInterval GetCurveInterval()
        {
            var start = GetStartVertexReference();
            var end = GetEndVertexReference();
            // An interval is built only when both references carry sortable T values. Otherwise
            // the result is null.
            if (start?.CanBeSorted == true && end?.CanBeSorted == true)
            {
                return new CurveInterval(start.IndexSegment, end.IndexSegment, start.T, end.T, Curve);
            }

            return null;
        }

        public bool Validate()
        {
            if (IsDegenerated) return true;
            var startPoint = GetStartPoint().Point3D;
            var endPoint = GetEndPoint().Point3D;
            // Ends that coincide are only valid on a closed curve whose first and last points both
            // lie at that position, that is, an edge running around the whole loop.
            if ((endPoint -startPoint).LengthSquared < Tolerance.SnapSquared)
                if (!Curve.IsClosedCurve() || !((Curve.CurvePoints[0].Point3D - startPoint).LengthSquared < Tolerance.SnapSquared && (Curve.CurvePoints[Curve.CurvePoints.Count-1].Point3D - startPoint).LengthSquared < Tolerance.SnapSquared))
                    return false;
            
            return true;
        }

        /// <summary>
        /// Get the other vertex connected to this Edge. Will return null if the vertex is not an edge vertex.
        /// </summary>
        /// <param name="vertex"></param>
        /// <returns></returns>
        public Vertex GetOtherVertex(Vertex vertex)
        {
            // Comparisons use tolerant vertices, so separate vertex objects at one snapped
            // position count as the same vertex.
            Vertex thisStart = Start.TolerantVertex ?? Start;
            Vertex thisEnd = End.TolerantVertex ?? End;
            Vertex v = vertex.TolerantVertex ?? vertex;
            if (v == thisStart)
                return thisEnd;

            return v == thisEnd ? thisStart : null;
        }

        /// <summary>
        /// Get the common vertex of two edges. Returns null if none are adjacent
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        public Vertex GetCommonVertex(Edge e)
        {
            Vertex thisStart = Start.TolerantVertex ?? Start;
            Vertex thisEnd = End.TolerantVertex ?? End;
            Vertex eStart = e.Start.TolerantVertex ?? e.Start;
            Vertex eEnd = e.End.TolerantVertex ?? e.End;
            
            // The first match wins, in this order: start with start, start with end, end with
            // start, end with end.
            if (thisStart == eStart)
                return thisStart;
            if (thisStart == eEnd)
                return thisStart;
            if (thisEnd == eStart)
                return thisEnd;
            if (thisEnd == eEnd)
                return thisEnd;
            return null;
        }

        /// <summary>
        /// Find the smallest angle between two edges
        /// </summary>
        /// <param name="edge"></param>
        /// <returns></returns>
        public double SmallestAngleBetween(Edge edge)
        {
            var cv = GetCommonVertex(edge);

            var v0 = GetDirection(cv);
            var v1 = edge.GetDirection(cv);
            var a0 = Vector3D.AngleBetween(v0, v1);
            v1 *= -1;
            // Taking the smaller angle against either orientation of the other edge makes the
            // result independent of how either edge is oriented.
            var a1 = Vector3D.AngleBetween(v0, v1);

            return Math.Min(a0, a1);
        }
        
        /// <summary>
        /// Find the angle between two edges
        /// </summary>
        /// <param name="edge"></param>
        /// <returns></returns>
        public double AngleBetween(Edge edge)
        {
            var cv = GetCommonVertex(edge);
            // -1 is returned when the edges share no vertex.
            if (cv == null)
                return -1;
            var v0 = GetDirection(cv);
            // Each vector is negated when the common vertex is that edge's End, so both are taken
            // the same way relative to the common vertex before the angle is measured.
            if (cv == End)
                v0 *= -1;
            var v1 = edge.GetDirection(cv);
            if (cv == edge.End)
                v1 *= -1;
            return Vector3D.AngleBetween(v0, v1);
        }
        
        /// <summary>
        /// Find the angle and normal vector between two edges
        /// </summary>
        /// <param name="edge"></param>
        /// <param name="normalVector"></param>
        /// <returns></returns>
        public double AngleAndNormalBetween(Edge edge, out Vector3D normalVector)
        {
            normalVector = Vector3D.Undefined;
            var cv = GetCommonVertex(edge);
            if (cv == null)
                return -1;
            var v0 = GetDirection(cv);
            if (cv == End)
                v0 *= -1;
            var v1 = edge.GetDirection(cv);
            if (cv == edge.End)
                v1 *= -1;
            // The normal is the cross product of the two adjusted vectors, so it flips sign when
            // their order is swapped.
            normalVector = Vector3D.CrossProduct(v0, v1);

            return Vector3D.AngleBetween(v0, v1);
        }
        
        public void GetGeometry(List<CurvePoint> curvePoints,
            int count, bool skipEndPoints,
            bool allowUseOfMeshPoints = true,
            bool useCurvePointsIfMany = false)
        {
            GetGeometry(curvePoints, GetStartPoint(), GetEndPoint(), count, skipEndPoints, allowUseOfMeshPoints,
                useCurvePointsIfMany);
        }

        /// <summary>
        /// Sets the supplied list of CurvePoints (supplied as output) leading from the supplied start CurvePoint to the 
        /// supplied end CurvePoint. The points will be computed (and possibly sorted) between the two supplied points 
        /// </summary>
        /// <param name="curvePoints"></param>
        /// <param name="cpMin"></param>
        /// <param name="cpMax"></param>
        /// <param name="count"></param>
        /// <param name="skipEndPoints"></param>
        /// <param name="allowUseOfMeshPoints"></param>
        /// <param name="useCurvePointsIfMany"></param>
        public void GetGeometry(
            List<CurvePoint> curvePoints,
            CurvePoint cpMin, CurvePoint cpMax,
            int count, bool skipEndPoints,
            bool allowUseOfMeshPoints = true,
            bool useCurvePointsIfMany = false)
        {
            GetGeometry(curvePoints, null, null, cpMin, cpMax, count, skipEndPoints, allowUseOfMeshPoints,
                useCurvePointsIfMany, true);
        }
        
        private void GetGeometryFromMeshPoints(
            List<CurvePoint> curvePoints,
            List<Vector3D> directionVectors,
            List<Vector3D> normalVectors,
            bool reversed)
        {
            if (IsDegenerated)
                return;

            // Add all points
            curvePoints.AddRange(_meshPoints.Select(mp => new CurvePoint(mp.Point3D)));
            if (reversed)
            {
                curvePoints.Reverse();

                // When reversed, each direction is the negated incoming direction, taken in
                // reverse order. The vectors then still point along the output sequence.
                directionVectors?.AddRange(_meshPoints.Select(cp => -(Vector3D)cp.DirectionIn).Reverse());
            }
            else
            {
                directionVectors?.AddRange(_meshPoints.Select(cp => (Vector3D)cp.DirectionOut));
            }

            if (normalVectors != null)
            {
                CurveReference.GetApproximateSurfaceNormals(normalVectors, this, curvePoints.Count, reversed);
            }
        }

        public void GetGeometry(
            List<CurvePoint> curvePoints,
            List<Vector3D> directionVectors,
            List<Vector3D> normalVectors,
            CurvePoint cpMin, CurvePoint cpMax,
            int count, bool skipEndPoints,
            bool allowUseOfMeshPoints = true,
            bool useCurvePointsIfMany = false,
            bool tryKeepKnucklePoints = false)
        {
            if (IsDegenerated)
                return;

            if (cpMin == null || cpMax == null)
                return;

            bool keepKnucklePointsWithoutComputedMeshPointsOnEdgeWithNonMeshCompatibleFaces = 
                segmentsOnEdge.Count > 1 & tryKeepKnucklePoints;

            if (useCurvePointsIfMany)
            {
                if (GetPointsFromCurvePointsIsTheBestChoice(
                    count, skipEndPoints, cpMin, cpMax,
                    out var pointsOnEdge,
                    out var reverseDirection)
                    && pointsOnEdge != null)
                {
                    GetGeometryFromCurvePoints(pointsOnEdge, curvePoints, directionVectors, normalVectors, reverseDirection);
                    return;
                }
            }

            // Stored mesh points are reused only when they match the requested range and count
            // exactly (see CanGetPointsFromMeshPoints). Otherwise points are sampled uniformly.
            if (allowUseOfMeshPoints && !keepKnucklePointsWithoutComputedMeshPointsOnEdgeWithNonMeshCompatibleFaces && CanGetPointsFromMeshPoints(count,
                skipEndPoints, cpMin, cpMax, out bool reversed))
            {
                GetGeometryFromMeshPoints(curvePoints, directionVectors, normalVectors, reversed);
                // Mesh points always include both end points, so skipping the ends means trimming
                // the first and last entry of every output list.
                if (skipEndPoints)
                {
                    curvePoints.RemoveAt(0);
                    curvePoints.RemoveAt(curvePoints.Count - 1);
                    directionVectors?.RemoveAt(0);
                    directionVectors?.RemoveAt(directionVectors.Count - 1);
                    normalVectors?.RemoveAt(0);
                    if (normalVectors != null)
                        normalVectors.RemoveAt(normalVectors.Count - 1);
                }
            }
            else
            {
                GetGeometryFromUniformlyDistributedPointsOnCurve(curvePoints, directionVectors, normalVectors, cpMin, cpMax, count,
                    skipEndPoints, tryKeepKnucklePoints);
            }
        }

        private bool GetPointsFromCurvePointsIsTheBestChoice(
            int expectedNumberOfPoints,
            bool skipEndPoints,
            CurvePoint cpStart, CurvePoint cpEnd,
            out List<CurvePoint> pointsOnEdge,
            out bool reverseDirection)
        {
            // Get Start Segment;
            if (!GetStartAndEndSegmentAndTValues(
                    cpStart, cpEnd,
                    out var iSegStart, out var iPStart, out var tStartParam,
                    out var iSegEnd, out var iPEnd, out var tEndParam))
            {
                reverseDirection = false;
                pointsOnEdge = new List<CurvePoint>();
                return false;
            }

            // The flag is true when going from the start parameters to the end parameters runs
            // against the curve direction. Direction vectors are then negated by
            // GetGeometryFromCurvePoints.
            reverseDirection = !Curve.IsTIntervalInCurveDirection(iSegStart, tStartParam, iSegEnd, tEndParam);

            if (reverseDirection)
            {
                // Sort edgePoints
                var allPointsOnEdge = GetInternalCurvePointsOnEdge(iSegEnd, iSegStart, tEndParam, tStartParam);

                pointsOnEdge = new List<CurvePoint>();
                for (var i = 0; i < allPointsOnEdge.Count; i++)
                {
                    var pOrg = allPointsOnEdge[i];
                    var pLast = i == 0 ? cpEnd : allPointsOnEdge[i - 1];
                    var pNext = i == allPointsOnEdge.Count - 1 ? cpStart : allPointsOnEdge[i + 1];

                    var pointIsKnuckle = false;
                    // Only points with a free in or out angle code can be knuckles. Other points
                    // are copied as plain positions and lose their angle codes.
                    if (pOrg.AngleInCode == EnumAngleCode.Free || pOrg.AngleOutCode == EnumAngleCode.Free)
                    {
                        var distLast = pOrg.DistanceToSquared(pLast);
                        var distNext = pOrg.DistanceToSquared(pNext);
                        // The distances are squared, so a factor of 100 means one neighbour is
                        // more than 10 times farther than the other. For example, a squared
                        // distance of 0.02 to the previous point against 0.0001 to the next (about
                        // 0.141 against 0.01) marks the point as a knuckle.
                        if (distLast > 100 * distNext || distNext > 100 * distLast || PointIsKnuckle(pOrg))
                        {
                            pointIsKnuckle = true;
                        }
                    }

                    // A knuckle is stored with both angle codes set to Free. This keeps the corner
                    // from being smoothed when the points are reused as curve input.
                    if (pointIsKnuckle)
                    {
                        pointsOnEdge.Add(new CurvePoint(pOrg.Point3D)
                        {
                            AngleInCode = EnumAngleCode.Free,
                            AngleOutCode = EnumAngleCode.Free
                        });
                    }
                    else
                        pointsOnEdge.Add(new CurvePoint(pOrg.Point3D));

                }

                if (!skipEndPoints)
                {
                    pointsOnEdge.Insert(0, new CurvePoint(cpEnd.Point3D));
                    pointsOnEdge.Add(new CurvePoint(cpStart.Point3D));
                }

                // In the reversed case the points were collected in curve direction, with cpEnd
                // inserted first and cpStart last. This reversal puts them in order from cpStart
                // to cpEnd.
                pointsOnEdge.Reverse();
            }
            else
            {
                // Sort edgePoints
                var allPointsOnEdge = GetInternalCurvePointsOnEdge(iSegStart, iSegEnd, tStartParam, tEndParam);

                pointsOnEdge = new List<CurvePoint>();

                for (var i = 0; i < allPointsOnEdge.Count; i++)
                {
                    var pOrg = allPointsOnEdge[i];
                    var pLast = i == 0 ? cpStart : allPointsOnEdge[i - 1];
                    var pNext = i == allPointsOnEdge.Count - 1 ? cpEnd : allPointsOnEdge[i + 1];

                    var pointIsKnuckle = false;
                    if (pOrg.AngleInCode == EnumAngleCode.Free || pOrg.AngleOutCode == EnumAngleCode.Free)
                    {
                        var distLast = pOrg.DistanceToSquared(pLast);
                        var distNext = pOrg.DistanceToSquared(pNext);
                        if (distLast > 100 * distNext || distNext > 100 * distLast || PointIsKnuckle(pOrg))
                        {
                            pointIsKnuckle = true;
                        }
                    }

                    if (pointIsKnuckle)
                    {
                        pointsOnEdge.Add(new CurvePoint(pOrg.Point3D)
                        {
                            AngleInCode = EnumAngleCode.Free,
                            AngleOutCode = EnumAngleCode.Free
                        });
                    }
                    else
                        pointsOnEdge.Add(new CurvePoint(pOrg.Point3D));

                }

                if (!skipEndPoints)
                {
                    pointsOnEdge.Insert(0, new CurvePoint(cpStart.Point3D));
                    pointsOnEdge.Add(new CurvePoint(cpEnd.Point3D));
                }
            }

            // Curve points are preferred only when they outnumber the requested count. Otherwise
            // the caller falls back to mesh points or to uniformly spaced points.
            return pointsOnEdge.Count > expectedNumberOfPoints;
        }

        /// <summary>
        /// Tests if a point is a knuckle based on an (arbitrary) criteria both angles exists and are free
        /// and the direction vectors are at least 10 degrees apart.
        /// </summary>
        /// <param name="cp"></param>
        /// <returns></returns>
        private static bool PointIsKnuckle(CurvePoint cp)
        {
            // The method returns false only when both codes are non-free. A single free code is
            // enough to go on to the angle test.
            if (cp.AngleInCode != EnumAngleCode.Free && cp.AngleOutCode != EnumAngleCode.Free)
                return false;
            // The summary states the 10 degree limit. A point whose incoming and outgoing
            // directions differ by 10 or less is treated as smooth.
            return Vector3D.AngleBetween(cp.DirectionIn, cp.DirectionOut) > 10.0;
        }

        private void GetGeometryFromCurvePoints(IEnumerable<CurvePoint> curvePointsOnEdge, List<CurvePoint> curvePointsOutput,
            ICollection<Vector3D> directionVectors, ICollection<Vector3D> normalVectors, bool reverseDirection)
        {
            curvePointsOutput.AddRange(curvePointsOnEdge);

            if (directionVectors != null) // Add vectorVectors
            {
                foreach (var curvePoint in curvePointsOutput)
                {
                    Vector3D dirVector = Curve.GetDirectionVector(curvePoint.Point3D);

                    if (reverseDirection)
                    {
                        directionVectors.Add(-dirVector);
                    }
                    else
                    {
                        directionVectors.Add(dirVector);
                    }
                }
            }

            if (normalVectors != null) // Add normalVectors
            {
                foreach (var curvePoint in curvePointsOutput)
                {
                    var normalOut = CurveReference.GetApproximateSurfaceNormal(this, curvePoint.Point3D);
                    normalVectors.Add(normalOut);
                }
            }
        }

        private bool CanGetPointsFromMeshPoints(int expectedNumberOfPoints, bool skipEndPoints, PointObject cpMin,
            PointObject cpMax, out bool reversed)
        {
            if (_meshPoints == null || _meshPoints.Count < 1)
            {
                reversed = false;
                return false;
            }

            bool pointsEqual;
            // The range may be given in either direction. The reversed match makes the mesh points
            // be read backwards.
            if (cpMin.DistanceToSquared(GetStartPoint()) < Tolerance.SnapSquared &&
                cpMax.DistanceToSquared(GetEndPoint()) < Tolerance.SnapSquared)
            {
                pointsEqual = true;
                reversed = false;
            }
            else if (cpMax.DistanceToSquared(GetStartPoint()) < Tolerance.SnapSquared &&
                     cpMin.DistanceToSquared(GetEndPoint()) < Tolerance.SnapSquared)
            {
                pointsEqual = true;
                reversed = true;
            }
            else
            {
                pointsEqual = false;
                reversed = false;
            }

            var ret = false;
            // Exact counts are required: all mesh points when the ends are kept, or two fewer when
            // they are skipped. For example, 10 mesh points serve a request for 10, or for 8 with
            // skipEndPoints.
            if (pointsEqual && expectedNumberOfPoints == _meshPoints.Count && !skipEndPoints)
                ret = true;
            if (pointsEqual && expectedNumberOfPoints == _meshPoints.Count - 2 && skipEndPoints)
                ret = true;

            return ret;
        }

        private bool GetStartAndEndSegmentAndTValues(CurvePoint cpMin, CurvePoint cpMax,
            out int iSegV1, out int iP1, out double tV1,
            out int iSegV2, out int iP2, out double tV2)
        {
            // Segment lookup is limited to the edge's own segments when they are known. This
            // avoids matching a point where the curve passes the same spot again elsewhere.
            var segments = segmentsOnEdge ?? Curve.Segments;

            if (Curve.ICurvePointsOnCurve(cpMin, cpMax, segments, out tV1, out tV2, out iP1, out iSegV1, Tolerance.Snap))
            {
                // Both points lie on one segment, so the end takes the start's segment and point
                // index.
                iSegV2 = iSegV1;
                iP2 = iP1;
            }
            else
            {
                if (!Curve.ICurvePointOnCurve(cpMin, segments, out tV1, out iP1, out iSegV1, Tolerance.Snap))
                {
                    iSegV2 = -1;
                    iP2 = -1;
                    return false;
                }
                if (!Curve.ICurvePointOnCurve(cpMax, segments, out tV2, out iP2, out iSegV2, Tolerance.Snap))
                {
                    iSegV2 = -1;
                    iP2 = -1;
                    return false;
                }
            }

            // Hande the specific of beeing the last Edge
            if (IsLastEdgeInLoop)
            {
                ShiftTAndIndexToEndPoint(ref iSegV1, ref tV1, ref iP1, ref iSegV2, ref tV2, ref iP2);
            }

            return true;
        }

        /// <summary>
        /// Returns a list of CurvePoints with calculated number of points and -type based on count between the supplied start and end CurvePoint. 
        /// Also returns a list of points (Vector3D) uniformly distributed between the supplied start and end points.
        /// </summary>
        /// <param name="curvePoints"></param>
        /// <param name="directionVectors"></param>
        /// <param name="normalVectors"></param>
        /// <param name="cpMin"></param>
        /// <param name="cpMax"></param>
        /// <param name="count"></param>
        /// <param name="skipEndPoints"></param>
        private void GetGeometryFromUniformlyDistributedPointsOnCurve(
            ICollection<CurvePoint> curvePoints,
            List<Vector3D> directionVectors,
            List<Vector3D> normalVectors,
            CurvePoint cpMin,
            CurvePoint cpMax,
            int count,
            bool skipEndPoints,
            bool tryKeepKnucklePoints = false)
        {
            var pointOnSegment = new List<Point3D>();
            var numOfPoints = count;

            // The uniform sampler counts the end points. Two are added here when they are to be
            // skipped, and they are removed from the result below. For example, count 6 with
            // skipEndPoints asks for 8 points and returns the 6 inner ones.
            if (skipEndPoints) numOfPoints += 2;

            // Get Start Segment;
            if (!GetStartAndEndSegmentAndTValues(
                    cpMin, cpMax,
                    out var iSegV1, out var iP1, out var tV1, out var iSegV2, out var iP2, out var tV2))
                return;

            // Sort edgePoints
            int firstDirection = directionVectors?.Count ?? 0;
            if (tryKeepKnucklePoints && iSegV1 != iSegV2 && numOfPoints > Math.Abs(iSegV2 - iSegV1) + 1)
            {
                CurveReference.Curve.GetPointList3DKnucklePreserving(pointOnSegment, directionVectors, iP1, tV1, iP2, tV2, numOfPoints);
            }
            else
            {
                CurveReference.Curve.GetPointList3D(pointOnSegment, directionVectors, iP1, tV1, iP2, tV2, numOfPoints);
            }

            // The curve gives its own tangents; against the curve direction they are turned, so that
            // they point along the points, as from the curve points and mesh points.
            if (directionVectors != null && !Curve.IsTIntervalInCurveDirection(iSegV1, tV1, iSegV2, tV2))
            {
                for (var i = firstDirection; i < directionVectors.Count; i++)
                {
                    directionVectors[i] = -directionVectors[i];
                }
            }

            // Compute normal at all points along edge
            if (normalVectors != null)
            {
                // The normals are computed in reversed order when cpMin and cpMax are not this
                // edge's Start and End in that order.
                if ((cpMin.Point3D - GetStartPoint().Point3D).LengthSquared < Tolerance.SnapSquared &&
                    (cpMax.Point3D - GetEndPoint().Point3D).LengthSquared < Tolerance.SnapSquared)
                {
                    CurveReference.GetApproximateSurfaceNormals(normalVectors, this, numOfPoints, false);
                }
                else
                {
                    CurveReference.GetApproximateSurfaceNormals(normalVectors, this, numOfPoints, true);
                }
            }

            // With one point or none there is no usable line. Normals already added are cleared so
            // the lists stay the same length.
            if (pointOnSegment.Count <= 1)
            {
                normalVectors?.Clear();

                return;
            }
            else
            {
                // The result is cut to the smaller of what the curve returned and what was asked
                // for. maxCount is the index of the last point kept.
                int maxCount = Math.Min(pointOnSegment.Count, numOfPoints) - 1;
                var curvePointsCompute = tryKeepKnucklePoints ? segmentsOnEdge.Select(s => s.EndPoint).ToArray() : null;

                // Convert the points to curve points
                if (!skipEndPoints)
                    curvePoints.Add(new CurvePoint(pointOnSegment[0]));

                for (var i = 1; i < maxCount; i++)
                {
                    var cp = new CurvePoint(pointOnSegment[i]);
                    // On the knuckle preserving path, a sampled point that falls on a segment end
                    // point takes over that point's angle codes and directions. This keeps the
                    // corner information.
                    var cp1 = curvePointsCompute?.FirstOrDefault(p => p.DistanceToSquared(cp) < Tolerance.SnapSquared);
                    if (cp1 != null)
                    {
                        cp.AngleInCode = cp1.AngleInCode;
                        cp.AngleOutCode = cp1.AngleOutCode;
                        cp.DirectionIn = cp1.DirectionIn;
                        cp.DirectionOut = cp1.DirectionOut;
                        cp.AngleIn = cp1.AngleIn;
                        cp.AngleOut = cp1.AngleOut;
                    }

                    curvePoints.Add(cp);
                }
                if (!skipEndPoints)
                    curvePoints.Add(new CurvePoint(pointOnSegment[maxCount]));

                // The normals were computed for numOfPoints including the ends. Removing both ends
                // matches them to the inner points returned.
                if (skipEndPoints && normalVectors != null)
                {
                    normalVectors.RemoveAt(0);
                    normalVectors.RemoveAt(normalVectors.Count - 1);
                }
            }
        }

        public int GetSuggestedNumberOfMeshPoints()
        {
            // An edge with no faces gets a fixed 8 points and a straight edge gets 2. Straightness
            // is tested with the looser tolerance and a 0.1 angle limit.
            if (NumberOfFaces <= 0)
                return 8;
            if (IsEdgeStraight(Tolerance.SnapSoldemex, 0.1))
                return 2;
            // This is the straight-line distance between the vertices, not the arc length, so a
            // strongly curved edge can get fewer points than its length along the curve would
            // suggest.
            double len = End.Point.DistanceTo(Start.Point);
            if (len < 1)
                return 8;
            if (len > 10)
                return 100;

            // The cast applies before the multiplication, so the length is truncated to whole
            // units first. A length of 3.7 gives 30 points, and lengths from 1 to 10 give 10 to
            // 100.
            return (int)len * 10;
        }

        public void ComputeMeshPoints(int pointCount)
        {
            ComputeMeshPoints(_meshPoints, pointCount);
        }

        public void ComputeMeshPoints()
        {
            int pointCount = GetSuggestedNumberOfMeshPoints();
            ComputeMeshPoints(_meshPoints, pointCount);
        }

        private void CopyMeshPointsFrom(Edge edge, TransformationInfo transInfo)
        {
            foreach (var mp in edge._meshPoints)
            {
                _meshPoints.Add(new CurvePoint(mp, transInfo));
            }
        }

        private void ComputeMeshPoints(List<CurvePoint> meshPoints, int pointCount)
        {
            meshPoints.Clear();

            // The list is filled with blank points first. A degenerated edge can then overwrite
            // all of them with the single vertex position.
            for (var i = 0; i < pointCount; i++)
                meshPoints.Add(new CurvePoint());

            if (IsDegenerated)
            {
                GetMeshLineGeometryDegenerated(meshPoints);
                return;
            }

            var cpOnEdge = new List<CurvePoint>();
            var dirVectors = new List<Vector3D>();

            // Asks for pointCount - 2 inner points with the end points skipped, and with mesh
            // points and curve points both disallowed. Uniform spacing is then the only source,
            // and the exact Start and End points are added afterwards.
            GetGeometry(cpOnEdge, dirVectors, null, GetStartPoint(), GetEndPoint(), pointCount - 2, true, false, false, false);

            // Add start and end point
            cpOnEdge.Insert(0, GetStartPoint());
            dirVectors.Insert(0, GetStartDirection());
            cpOnEdge.Add(GetEndPoint());
            dirVectors.Add(GetEndDirection());


            // When fewer points than requested come back, the mesh point list is left empty rather
            // than partly filled. Callers then see a count of zero.
            if (cpOnEdge.Count < pointCount || cpOnEdge.Count <= 0)
            {
                meshPoints.Clear();
                return;
            }

            for (var i = 0; i < meshPoints.Count; i++)
            {
                // DirectionIn and DirectionOut are set to the same vector, so computed mesh points
                // never carry a knuckle.
                meshPoints[i].Point3D = cpOnEdge[i].Point3D;
                meshPoints[i].DirectionIn = dirVectors[i];
                meshPoints[i].DirectionOut = dirVectors[i];
            }
        }

        public MeshLine GetMeshLineGeometry()
        {
            var meshLine = new MeshLine();
            if (_meshPoints.Count == 0)
            {
                var msg = System.Reflection.MethodBase.GetCurrentMethod() + " => No mesh points on " + Name;
                LogService.Error(msg, false, false);
                return meshLine;
            }

            for (var i = 0; i < _meshPoints.Count; i++)
                meshLine.Points.Add(new MeshPoint());

            GetMeshLineGeometry(meshLine, Start, End, false);
            return meshLine;
        }

        /// <summary>
        /// This is a test-function that allows the Edge to be reset to pick up any changes to the input curve after the computation of the underlying
        /// mesh points has begun
        /// </summary>
        public void MeshPointsFromCurvePoints()
        {
            foreach (CurvePoint cp in Curve.CurvePoints)
            {
                _meshPoints.Add(new CurvePoint(cp));
            }
        }

        public void GetMeshLineGeometry(MeshLine meshLine, Vertex v1, Vertex v2, bool bDirU = false)
        {
            if ((v1 == null) || (v2 == null))
                return;

            var cp1 = PointFromVertex(v1);
            var cp2 = PointFromVertex(v2);

            var points = new List<CurvePoint>();

            if (RecomputeMeshPoints(v1, v2, meshLine.Points.Count))
            {
                ComputeMeshPoints(points, meshLine.Points.Count);
            }
            else
            {
                points.AddRange(_meshPoints);
            }

            if (points.Count < meshLine.Points.Count || points.Count <= 0)
                return;

            // The stored points are copied forward when they run from v1 to v2 and backward when
            // they run from v2 to v1. If neither end matches, the mesh line is left unchanged.
            if ((cp1.Point3D - points[0].Point3D).LengthSquared < Tolerance.SnapSquared)
            {
                if ((cp2.Point3D - points[points.Count - 1].Point3D).LengthSquared < Tolerance.SnapSquared)
                {
                    for (var i = 0; i < meshLine.Points.Count; i++)
                    {
                        meshLine.Points[i].T = points[i].T;
                        meshLine.Points[i].Point = points[i].Point3D;
                        meshLine.Points[i].Locked = true;
                        // The mesh point at the edge's Start vertex takes the outgoing surface
                        // normal and all others take the incoming one.
                        if ((meshLine.Points[i].Point - Start.Point.Point3D).LengthSquared < Tolerance.SnapSquared)
                            meshLine.Points[i].Normal = points[i].SurfaceNormalOut;
                        else
                            meshLine.Points[i].Normal = points[i].SurfaceNormalIn;
                        if (bDirU)
                            meshLine.Points[i].DirU = points[i].DirectionIn;
                        else
                            meshLine.Points[i].DirV = points[i].DirectionIn;
                    }
                    return;
                }
            }
            if ((cp2.Point3D - points[0].Point3D).LengthSquared < Tolerance.SnapSquared)
                if ((cp1.Point3D - points[points.Count - 1].Point3D).LengthSquared < Tolerance.SnapSquared)
                {
                    for (var i = 0; i < meshLine.Points.Count; i++)
                    {
                        // Reverse copy: mesh line index i reads stored point Count-1-i, so index 0
                        // gets the point at v1.
                        var iPoints = points.Count - 1 - i;
                        meshLine.Points[i].T = points[iPoints].T;
                        meshLine.Points[i].Point = points[iPoints].Point3D;
                        meshLine.Points[i].Locked = true;
                        if ((meshLine.Points[i].Point - Start.Point.Point3D).LengthSquared < Tolerance.SnapSquared)
                            meshLine.Points[i].Normal = points[iPoints].SurfaceNormalOut;
                        else
                            meshLine.Points[i].Normal = points[iPoints].SurfaceNormalIn;
                        if (bDirU)
                            meshLine.Points[i].DirU = points[iPoints].DirectionIn;
                        else
                            meshLine.Points[i].DirV = points[iPoints].DirectionIn;
                    }
                }
        }

        internal bool RecomputeMeshPoints(Vertex v1, Vertex v2, int numOfPoints)
        {
            var cp1 = PointFromVertex(v1);
            var cp2 = PointFromVertex(v2);

            if (_meshPoints.Count <= 0)
                return true;
            if (_meshPoints.Count != numOfPoints)
                return true;
            // A recomputation is needed when the count differs, or when a vertex matches neither
            // end of the stored points. Either vertex may sit at either end, so reversed storage
            // is still reused.
            if (((cp1.Point3D - _meshPoints[0].Point3D).LengthSquared > Tolerance.SnapSquared) &&
                 ((cp1.Point3D - _meshPoints[_meshPoints.Count - 1].Point3D).LengthSquared > Tolerance.SnapSquared))
                return true;
            if (((cp2.Point3D - _meshPoints[_meshPoints.Count - 1].Point3D).LengthSquared > Tolerance.SnapSquared) &&
                ((cp2.Point3D - _meshPoints[0].Point3D).LengthSquared > Tolerance.SnapSquared))
                return true;

            return false;
        }

        public void GetMeshLineGeometryFromTo(MeshLine meshLine,
            int iMeshLineIndexFrom, Vertex v1, Vertex v2,
            double tStep, bool bDirU, bool forcePointAtEnds,
            out double tRest, out int indexTo)
        {
            indexTo = iMeshLineIndexFrom;
            tRest = 0;

            if (IsDegenerated)
            {
                GetMeshLineGeometryDegenerated(meshLine, bDirU);
                return;
            }

            if ((v1 == null) || (v2 == null))
                return;

            CurveReference.Curve.ICurvePointOnCurve(PointFromVertex(v1), out double tV1, out int _, out int iSeg1, Tolerance.Snap);
            CurveReference.Curve.ICurvePointOnCurve(PointFromVertex(v2), out double tV2, out int _, out int iSeg2, Tolerance.Snap);

            GetMeshLineGeometryFromTo(meshLine, iMeshLineIndexFrom, iSeg1, tV1, iSeg2, tV2, tStep, bDirU,
                forcePointAtEnds, out tRest, out indexTo);
        }

        /// <summary>
        /// Supplied index 'iMeshLineIndex' should represent a valid point between 2 adjacent supplied vertices 
        /// </summary>
        /// <param name="meshLine"></param>
        /// <param name="iMeshLineIndex"></param>
        /// <param name="iSeg"></param>
        /// <param name="t"></param>
        /// <param name="bDirU"></param>
        public void GetMeshLineGeometryAtPoint(MeshLine meshLine,
            int iMeshLineIndex, int iSeg, double t, bool bDirU)
        {
            if (IsDegenerated)
            {
                this.GetMeshLineGeometryDegenerated(meshLine, bDirU);
                return;
            }

            if (Curve == null || iSeg >= Curve.Segments.Count)
                return;

            var pOnSegment = Curve.Segments[iSeg].GetPointProjected(t);

            var vDir = Curve.Segments[iSeg].GetDirectionVector(t, pOnSegment, true);

            InsertPointInMeshLine(meshLine, iMeshLineIndex, pOnSegment, vDir, bDirU);
        }

        public void GetMeshLineGeometryFromTo(MeshLine meshLine,
            int iMeshLineIndexFrom, int iSeg1, double t1, int iSeg2, double t2,
            double tStep, bool bDirU, bool forcePointAtEnds, out double tRest, out int indexTo)
        {
            indexTo = iMeshLineIndexFrom;
            tRest = 0;

            if (IsDegenerated)
            {
                GetMeshLineGeometryDegenerated(meshLine, bDirU);
                return;
            }

            // Handle the specific of beeing the last Edge
            if (IsLastEdgeInLoop)
            {
                int dummy1 = 0;
                int dummy2 = 0;
                // Dummy ref parameters ([ref int indexV1, ref int indexV2]) are fed into the function to please the compiler.
                // These parameters are used elsewhere to assign index values to the VertexReference object used by initially to locate the vertices,
                // but they are ignored the second time the function is called.

                ShiftTAndIndexToEndPoint(ref iSeg1, ref t1, ref dummy1, ref iSeg2, ref t2, ref dummy2);
            }

            List<Point3D> pointOnSegment = new List<Point3D>();
            List<Vector3D> vecDirs = new List<Vector3D>();

            tRest = CurveReference.Curve.GetPointList3D(
                pointOnSegment, vecDirs, new List<Vector3D>(), iSeg1, t1, iSeg2, t2, tStep, forcePointAtEnds);
            // indexTo is the last mesh line index written, so the next edge can start from it.
            // When 6 points are produced from index 10, indexTo is 15.
            indexTo = iMeshLineIndexFrom + pointOnSegment.Count - 1;

            int iOut = 0;
            for (int i = iMeshLineIndexFrom; i <= indexTo; i++)
            {
                InsertPointInMeshLine(meshLine, i, pointOnSegment[iOut], vecDirs[iOut], bDirU);
                iOut++;
            }
        }

        private static void InsertPointInMeshLine(MeshLine meshLine, int i, Point3D point, Vector3D directionAtPoint, bool bDirU)
        {
            // Indices past the end of the mesh line are dropped, not added.
            if (i >= meshLine.Points.Count)
                return;

            meshLine.Points[i].Point = point;
            meshLine.Points[i].Locked = true;

            if (bDirU)
                meshLine.Points[i].DirU = directionAtPoint;
            else
                meshLine.Points[i].DirV = directionAtPoint;
        }

        public int GetMeshLineGeometryFromTo(MeshLine meshLine,
            int iIndexFrom, int iIndexToOverride,
            Vertex v1, Vertex v2, double edgeListLength,
            bool bDirU)
        {
            if (IsDegenerated)
            {
                GetMeshLineGeometryDegenerated(meshLine, bDirU);
                return 0;
            }

            if ((v1 == null) || (v2 == null))
                return 0;

            CurveReference.Curve.ICurvePointOnCurve(PointFromVertex(v1), out double tV1, out int iP1, out int iSeg1, Tolerance.Snap);
            CurveReference.Curve.ICurvePointOnCurve(PointFromVertex(v2), out double tV2, out int iP2, out int iSeg2, Tolerance.Snap);

            // Handle the specific of beeing the last Edge
            if (IsLastEdgeInLoop)
            {
                ShiftTAndIndexToEndPoint(ref iSeg1, ref tV1, ref iP1, ref iSeg2, ref tV2, ref iP2);
            }

            int iIndexTo;
            int numOfPoints;

            if (iIndexToOverride == 0)
            {
                double len = CurveReference.Curve.GetLengthBetweenVertices(iSeg1, tV1, iSeg2, tV2);
                var num = meshLine.Points.Count;
                // The number of points is proportional to this edge's share of the total length
                // along the mesh line, and never less than 2. For example, an edge of length 2 in
                // a list of total length 10, with 51 mesh line points, gets floor(10.2)+1 = 11
                // points.
                numOfPoints = (int)Math.Floor(len / edgeListLength * num) + 1;
                if (numOfPoints < 2)
                    numOfPoints = 2;
                iIndexTo = iIndexFrom + numOfPoints - 1;
            }
            else
            {
                iIndexTo = iIndexToOverride;
                // With an override, the count follows directly from the index range. From 5 to 9
                // gives 5 points, both ends included.
                numOfPoints = iIndexToOverride - iIndexFrom + 1;
            }

            var pointOnSegment = new List<Point3D>();
            var vecDirs = new List<Vector3D>();

            CurveReference.Curve.GetPointList3D(pointOnSegment, vecDirs, iP1, tV1, iP2, tV2, numOfPoints);

            // When the curve returns a different number of points than the index range needs,
            // nothing is written. The caller still gets iIndexTo back.
            if (pointOnSegment.Count != (iIndexTo - iIndexFrom + 1))
                return iIndexTo;

            var iOut = 0;
            for (var i = iIndexFrom; i <= iIndexTo; i++)
            {
                meshLine.Points[i].Point = pointOnSegment[iOut];
                meshLine.Points[i].Locked = true;

                if (bDirU)
                    meshLine.Points[i].DirU = vecDirs[iOut];
                else
                    meshLine.Points[i].DirV = vecDirs[iOut];

                iOut++;
            }

            return iIndexTo;
        }

        ///<summary>
        /// Method that looks for a single case of reaching the end of an edge (T values within representing the
        /// start of the only remaining curve segment).  In this case returns the T value passed to the method (tV[1/2])
        /// and sets the index value (iSegV[1/2]) to the index of the start of the last remaining curve segment (i.e.
        /// rolls from within the first segment of a curve to the last remaining segment at the start of the curve.).
        ///
        /// Method the service the following use case: An edge within a closed curve may contain an initial
        /// segment (as it traverses the curve in frames of reference starting in the curve's original coordinate set ){where T=0}
        /// as well as a final segment (as indices are later adjusted to point to corresponding values in the last, end point index). {where T = the T value at the end of the curve}
        /// </summary>
        /// <param name="iSegV1"></param>
        /// <param name="tV1"></param>
        /// <param name="iSegV2"></param>
        /// <param name="tV2"></param>  

        internal void ShiftTAndIndexToEndPoint(ref int iSegV1, ref double tV1, ref int indexV1, ref int iSegV2, ref double tV2, ref int indexV2)
        {
            // Only one end is moved, thanks to the else. A vertex at segment 0 with T near zero is
            // taken as the end of the last segment instead. On a closed curve this lets the edge
            // that ends the loop run up to the curve end rather than wrap back to its start. For
            // example, with 4 segments, (iSeg 0, T 0) becomes (iSeg 3, T = length of segment 3).
            if (iSegV1 == 0 && Math.Abs(tV1) < Tolerance.Default)
            {
                iSegV1 = CurveReference.Curve.Segments.Count - 1;
                tV1 = CurveReference.Curve.Segments[iSegV1].Spline3D.Length;
                // The index is that of the last segment's start point in CurvePoints, so index and
                // segment stay consistent for the point list calls that follow.
                indexV1 = CurveReference.Curve.CurvePoints.IndexOf(CurveReference.Curve.Segments[iSegV1].StartPoint);


            }
            else if (iSegV2 == 0 && Math.Abs(tV2) < Tolerance.Default)
            {
                iSegV2 = CurveReference.Curve.Segments.Count - 1;
                tV2 = CurveReference.Curve.Segments[iSegV2].Spline3D.Length;
                indexV2 = CurveReference.Curve.CurvePoints.IndexOf(CurveReference.Curve.Segments[iSegV2].StartPoint);

            }
        }

        public void GetMeshLineGeometryDegenerated(MeshLine meshLine, bool bDirU)
        {
            foreach (MeshPoint p in meshLine.Points)
            {
                p.Point = (Point3D)GetStartPoint();
                p.Locked = true;
                if (bDirU)
                    p.DirU = GetStartDirection();
                else
                    p.DirV = GetStartDirection();
            }
        }

        public void GetMeshLineGeometryDegenerated(List<CurvePoint> meshPoints)
        {
            foreach (CurvePoint p in meshPoints)
            {
                p.Point3D = (Point3D)GetStartPoint();
                var v = GetStartDirection();
                p.DirectionIn = v;
                p.DirectionOut = v;
            }
        }

        public void GetMeshLineGeometryDegeneratedTolerantPoints(List<CurvePoint> meshPoints, CurvePoint tolerantP1, CurvePoint tolerantP2)
        {
            var diff = tolerantP2.Point3D - tolerantP1.Point3D;
            // The points are spread evenly between the two given points, with both included. Five
            // points from (0,0,0) to (4,0,0) are spaced by 1.
            var increment = diff / (meshPoints.Count - 1);
            var i = 0;
            foreach (CurvePoint p in meshPoints)
            {
                p.Point3D = tolerantP1.Point3D + i * increment;
                var v = GetStartDirection();
                p.DirectionIn = v;
                p.DirectionOut = v;
                i++;
            }
        }

        /// <summary>
        /// Intersects the edge with the incoming curve, and returns zero, one or several intersections
        ///
        /// Likely improvements:
        /// *) Move to Curve, to be able to maintain IntersectionEntries properly
        /// *) Curve Splitting -> used in the Edge.Intersect() could be made speedier (look at one possibility...)
        /// *) set neighbour tolerance = tolerance, and secondly pass the bounding box as input parameter into
        /// the method
        /// </summary>
        /// <param name="curve"></param>
        /// <param name="intersectEntriesIfExisting"></param>
        /// <param name="maxNumberOfSolutions"></param>
        /// <returns></returns>
        public List<Point3D> Intersect(Curve curve, bool intersectEntriesIfExisting, int maxNumberOfSolutions = 20)
        {
            if (intersectEntriesIfExisting)
            {
                // Stored intersection entries are used only when they exist and the bounding boxes
                // overlap or touch with a margin of 1.0. Any other case falls back to a direct
                // curve-curve intersection within this edge's range.
                if (CurveReference.Curve.IntersectionEntries is { Count: > 0 } &&
                    GetBoundingBox().IsOverlappingOrTouching(curve.BoundingBox, 1.0))
                {
                    var intersectionResult = CurveReference.Curve.IntersectionEntries.IntersectEntriesCurve(curve,
                        3, false, this, out var cps, null);
                    if (intersectionResult != IntersectionResults.IntersectionNotPossible)
                    {
                        return cps.Select(cp => cp.Point3D).ToList();
                    }
                }
            }

            var ccps = CurveReference.Curve.IntersectCurveCurve(curve, GetStartPoint(), GetEndPoint(), null, null, maxNumberOfSolutions, maxNumberOfSolutions, Tolerance.Snap);
            var result = new List<Point3D>();
            foreach (CurvePoint cp in ccps)
            {
                // Points already in the list are added only once, so the result holds each
                // intersection once.
                result.AddIfValueNotExisting(cp.Point3D);
            }

            return result;
        }
        
        /// <summary>
        /// Returns points on edge which intersect other edge
        /// </summary>
        /// <param name="edge"></param>
        /// <param name="tolerance"></param>
        /// <param name="maxNumberOfSolutions"></param>
        /// <returns></returns>
        public List<Point3D> Intersect(Edge edge, double tolerance, int maxNumberOfSolutions = 20)
        {
            List<Point3D> resultToReturn = new List<Point3D>();
            // Edges whose boxes, widened by 1.0, do not touch are reported as having no
            // intersection without further work.
            if (!GetBoundingBox().IsOverlappingOrTouching(edge.GetBoundingBox(), 1.0))
                return resultToReturn;
            var ccps = Curve.IntersectCurveCurve(edge.Curve, GetStartPoint(), GetEndPoint(), edge.GetStartPoint(), edge.GetEndPoint(), maxNumberOfSolutions, maxNumberOfSolutions, tolerance);
            
            foreach (CurvePoint cp in ccps)
            {
                resultToReturn.AddIfValueNotExisting(cp.Point3D);
            }

            return resultToReturn;
        }

        /// <summary>
        /// This method can be used to correct a bug in the ACIS THWBlend library that causes relative distances between CurveSegments
        /// to be miscalculated following brep creation. Invoke this method whenever new geometry has been created by running AcisBuilder.CreateFaceObjectsFromHullSurface().
        /// </summary>
        internal void PostProcessEdgeAfterAcisComputation()
        {
            this.SetCurveSegmentsOnEdge();
        }

        private void LogNoSegmentsOnEdge()
        {
            var msg = $"No segments on Edge. Edge.Name = {Name}";
            var ff = Faces.FirstOrDefault();
            if (ff?.Surface != null)
                msg += $" On surface {Faces.First().Surface.Name}";

            LogService.Debug(msg);
        }

        /// <summary>
        /// Call this method when reopening a project from a file
        /// </summary>
        public void SetCurveSegmentsOnEdgeOpenedFromFile()
        {
            SetCurveSegmentsOnEdge();
        }
        
        /// <summary>
        /// Works out which curve segments this edge covers and the T range on the first and last of
        /// them. It leaves segmentsOnEdge unchanged and only logs when the curve has no segments, a
        /// vertex is missing, or neither vertex can be placed on a segment. Callers that test
        /// segmentsOnEdge for null then treat the edge as not yet resolved.
        /// </summary>
        private void SetCurveSegmentsOnEdge()
        {
            startDirection = null;
            endDirection = null;

            if (CurveReference.Curve.Segments.Count <= 0 || Start == null || End == null)
            {
                LogNoSegmentsOnEdge();
                return;
            }

            tStart = tEnd = 0.0;

            var segmentStart = GetSegmentAtVertex(Start, out var segStart);
            var segmentEnd = GetSegmentAtVertex(End, out var segEnd);
            
            if (segmentStart == null || segmentEnd == null )
            {
                LogNoSegmentsOnEdge();
                return;
            }

            var iSegStart1 = CurveReference.Curve.Segments.IndexOf(segmentStart);
            var iSegEnd1 = CurveReference.Curve.Segments.IndexOf(segmentEnd);
            
            segmentsOnEdge = new List<CurveSegment>();

            // These are T values local to each segment. tStart is measured on the first segment of
            // the edge and tEnd on the last one, not along the whole curve.
            tStart = segStart;
            tEnd = segEnd;

            //Some measures to ensure correct segment listing on edge, irrespective of arbitrarily determined start and end vertices for an edge
            if (iSegStart1 == iSegEnd1)
            {
                segmentsOnEdge.Add(CurveReference.Curve.Segments[iSegStart1]);
                // Both vertices are on one segment here, so tStart must stay the smaller value.
                // For example, if Start is at T 3.2 and End at T 1.1, the edge becomes tStart 1.1
                // and tEnd 3.2 on that segment.
                if (segEnd < segStart) //600792: If start and end vertex segment index are equal, then ensure that the higher t-value is assigned to tEnd.
                {
                    tEnd = segStart;
                    tStart = segEnd;
                }
                
                iSegStart = iSegEnd = iSegStart1;
                return;
            }
            else
            {
                var StartI = iSegStart1;
                var EndI = iSegEnd1;
                // Start and End are not required to follow the curve direction. When the start
                // vertex lies on a higher segment index, the indices and the T values are swapped
                // together. Afterwards iSegStart is at most iSegEnd and tStart belongs to
                // iSegStart, which the segment loops in this class rely on.
                if (iSegStart1 > iSegEnd1) //600792: Case where edge is defined from higher to lower segment index
                {
                    StartI = iSegEnd1;
                    EndI = iSegStart1;
                    tStart = segEnd;
                    tEnd = segStart;
                }

                for (var i = StartI; i <= EndI; i++)
                {
                    segmentsOnEdge.Add(CurveReference.Curve.Segments[i]);

                }
                iSegStart = StartI;
                iSegEnd = EndI;
            }


            if (segmentsOnEdge.Count <= 0)
                LogNoSegmentsOnEdge();

            // The direction caches are filled only after a successful segment lookup. Until then
            // GetStartDirection and GetEndDirection recompute on every call.
            if (segmentsOnEdge.Count > 0)
            {
                // startDirection is still null while this line runs, so GetStartDirection falls
                // through to GetDirection(Start). Once stored, the cached value is returned until
                // the next recomputation.
                startDirection = GetStartDirection();
                endDirection = GetEndDirection();
            }
        }
        
        public List<CurveSegment> GetCurveSegmentsOnEdge(out double tMin, out double tMax)
        {
            tMin = tStart;
            tMax = tEnd;
            return segmentsOnEdge;
        }

        private BoundingBox GetBoundingBoxFromSegments()
        {
            var bb = new BoundingBox();
            bb.Reset();

            // Invalid splines are skipped. Only the first and last segments are clipped to tStart
            // and tEnd.
            for (int i = iSegStart; i <= iSegEnd; i++)
            {
                var segment = _curveReference.Curve.Segments[i];
                if (!segment.Spline3D.BValid)
                    continue;

                var b = i == iSegStart;
                var e = i == iSegEnd;

                var t1 = b ? tStart : 0.0;
                var t2 = e ? tEnd : segment.Spline3D.Length;

                bb.Update(segment.GetBoundingBox(t1, t2));
            }

            return bb;
        }

        private List<CurvePoint> GetCurvePointsOnEdge(int iSegMin, int iSegMax, double tMin, double tMax,
            bool includeStartAndEndPoint = true)
        {
            var ret = new List<CurvePoint>();

            for (var i = iSegMin; i <= iSegMax; i++)
            {
                var segment = this.Curve.Segments[i];

                var b = i == iSegMin;
                var e = i == iSegMax;

                var t1 = b ? tMin : 0.0;
                var t2 = e ? tMax : segment.Spline3D.Length;

                var ret1 = segment.GetCurvePointsOnSegment(t1, t2, b, true);
                // Ends are dropped only when they sit at the interval limits within the default
                // tolerance, so an inner point just inside a limit is kept.
                if (ret1.Count > 0 && e && !includeStartAndEndPoint && Math.Abs(ret1[ret1.Count - 1].Item1 - tMax) < Tolerance.Default)
                {
                    ret1.RemoveAt(ret1.Count - 1);
                }
                if (ret1.Count > 0 && b && !includeStartAndEndPoint && Math.Abs(ret1[0].Item1 - tMin) < Tolerance.Default)
                {
                    ret1.RemoveAt(0);
                }

                ret.AddRange(ret1.Select(cp => cp.Item2));
            }

            return ret;
        }
        
        /// <summary>
        /// Return all internal points on the edge.
        /// </summary>
        /// <returns></returns>
        private List<CurvePoint> GetCurvePointsOnEdge(bool includeStartAndEndPoint = true)
        {
            return GetCurvePointsOnEdge(iSegStart, iSegEnd, tStart, tEnd, includeStartAndEndPoint);
        }
        
        /// <summary>
        /// Return all internal points on the edge. By default excludes the start and end points.
        /// </summary>
        /// <returns></returns>
        private List<CurvePoint> GetInternalCurvePointsOnEdge(int iSegMin, int iSegMax, double tMin, double tMax)
        {
            return GetCurvePointsOnEdge(iSegMin, iSegMax, tMin, tMax, includeStartAndEndPoint: false);
        }

        public List<Point3D> Intersect(PlaneObject planeObj, bool intersectEntriesIfExisting)
        {
            var result = new List<Point3D>();

            if (segmentsOnEdge == null)
                return result;

            List <Point3D> tolerantPoint = new List<Point3D>();
            
            if(Start is TVertex start && start.IsOnGeneralPlane(planeObj))
                tolerantPoint.Add(new Point3D(start.Point.X, start.Point.Y, start.Point.Z));

            int numSegments = segmentsOnEdge.Count;
            if (numSegments <= 0)
            {
                return result;
            }

            // First segment is a special case
            var tEndOnSegment = segmentsOnEdge[0].Spline3D.Length;
            // With a single segment, both edge limits apply to it. The first segment always starts
            // at tStart, and only the last segment ends at tEnd.
            if (numSegments == 1)
                tEndOnSegment = tEnd;

            if (segmentsOnEdge[0].IntersectGeneralPlane(planeObj, tStart, tEndOnSegment, Tolerance.Snap, out var intersectionResult))
            {
                result.AddRange(intersectionResult);
            }

            if (numSegments > 1)
            {
                List<Point3D> intersection;
                // Loop through the remaining segments if any.
                for (int i = 1; i < numSegments; i++)
                {
                    tEndOnSegment = segmentsOnEdge[i].Spline3D.Length;
                    if (i == numSegments - 1)
                        tEndOnSegment = tEnd;   // Edge is limited in the middle which means we cannot take full monty

                    if (segmentsOnEdge[i].IntersectGeneralPlane(planeObj, 0.0, tEndOnSegment, Tolerance.Snap, out intersection))
                    {
                        foreach(var p in intersection)
                            result.AddIfValueNotExisting(p);                        
                    }
                }
            }
            
            foreach (var tp in tolerantPoint)
            {
                // The TVertex start is added only when no intersection found on the segments lies
                // within the plate seam snap distance of it, and then at its resolved real
                // position.
                if (result.All(p => p.DistanceToSquared(tp) > Tolerance.SnapPlateSeam * Tolerance.SnapPlateSeam))
                {
                    if (Start is TVertex svertex)
                    {
                        Vertex realV = svertex.GetRealVertex(this.CurveReference);
                        if (realV != null && realV.Point != null) 
                        result.AddIfValueNotExisting(new Point3D(realV.Point.X, realV.Point.Y, realV.Point.Z));
                    }
                }
            }
            return result;
        }

        public CurvePoint Intersect(PlaneObject planeObj)
        {
            if ((segmentsOnEdge == null) || (!segmentsOnEdge.Any()))
                return null;

            // Only the first intersection in the edge range is returned. Its in and out surface
            // normals are set to the same approximate value.
            var cp = CurveReference.Curve.Intersect(planeObj, iSegStart, iSegEnd, tStart, tEnd);
            if (cp != null)
            {
                cp.SurfaceNormalIn = CurveReference.GetApproximateSurfaceNormal(this, cp.Point3D);
                cp.SurfaceNormalOut = cp.SurfaceNormalIn;
            }

            return cp;
        }

        public CurvePoint Intersect(Surface surface)
        {
            {
                // Planes are handled by the plane intersection above. Other surfaces use the
                // surface's own curve intersection and keep only the first hit.
                var plane = surface as PlaneObject;
                if (plane != null)
                    return this.Intersect(plane);
            }

            if ((segmentsOnEdge == null) || (!segmentsOnEdge.Any()))
                return null;

            var cps = surface.IntersectCurve(Curve, iSegStart, iSegEnd, tStart, tEnd);
            if (cps?.Count > 0)
            {
                var cp = new CurvePoint(cps[0]);
                cp.SurfaceNormalIn = CurveReference.GetApproximateSurfaceNormal(this, cp.Point3D);
                cp.SurfaceNormalOut = cp.SurfaceNormalIn;
                return cp;
            }

            return null;
        }

        public Curve CreateCurveFromEdge()
        {
            var rc = new Curve
            {
                DoSortCurvePoints = false,
                ProjectionPlane = CurveReference.Curve.ProjectionPlane,
                Name = Name + "_RefCurve"
            };

            foreach (var cp in CurveReference.Curve.ProjectionPoints)
            {
                rc.ProjectionPoints.Add(cp);
            }

            rc.ProjectionPlane3Point = CurveReference.Curve.ProjectionPlane3Point;
            rc.DoSortCurvePoints = CurveReference.Curve.DoSortCurvePoints;

            rc.CreateProjectionSegments();

            rc.CurvePlane = EnumProjection.XYZ;

            // Add Start vertex
            var v1 = GetStartPoint();
            var v2 = GetEndPoint();

            // The start point keeps its outgoing direction when that is not near zero. Otherwise
            // the edge start direction is used, and a free angle code becomes VectorGiven so that
            // direction is honoured.
            var cpStart = rc.CreateCurvePoint(new List<double>() { v1.X, v1.Y, v1.Z });
            if (v1.DirectionOut.LengthSquared > Tolerance.SnapSquared)
                cpStart.DirectionOut = v1.DirectionOut;
            else
                cpStart.DirectionOut = GetStartDirection();

            if (v1.AngleOutCode != EnumAngleCode.Free)
                cpStart.AngleOutCode = v1.AngleOutCode;
            else
                cpStart.AngleOutCode = EnumAngleCode.VectorGiven;

            //Add intermediate CurvePoints.
            var intermediateCurvePoints = new List<CurvePoint>();
            // The inner point count follows the mesh points minus their two ends. Curve points are
            // used when they are more plentiful.
            GetGeometry(intermediateCurvePoints, null, null, v1, v2, _meshPoints.Count - 2, true, true, true);
            foreach (var cp in intermediateCurvePoints)
            {
                rc.CreateCurvePoint(new List<double>() { cp.X, cp.Y, cp.Z });
            }

            // Add End vertex
            var cpEnd = rc.CreateCurvePoint(new List<double>() { v2.X, v2.Y, v2.Z });
            if (v2.DirectionIn.LengthSquared > Tolerance.SnapSquared)
                cpEnd.DirectionIn = v2.DirectionIn;
            else
                cpEnd.DirectionIn = GetEndDirection();

            if (v2.AngleInCode != EnumAngleCode.Free)
                cpEnd.AngleInCode = v2.AngleInCode;
            else
                cpEnd.AngleInCode = EnumAngleCode.VectorGiven;

            // Done with the CurvePoints
            rc.CreateCurveSegments();

            return rc;

        }

        public void CopyFrom(Edge edgeOriginal,
            Vertex newStart, Vertex newEnd, CurveReference newCurveRef,
            TransformationInfo transInfo)
        {
            Name = edgeOriginal.Name;
            IsLastEdgeInLoop = edgeOriginal.IsLastEdgeInLoop;
            Initialize(newStart, newEnd, newCurveRef);
            // The copied edge is checked only when the original had faces. One whose ends coincide
            // on an open curve makes the copy fail.
            if (edgeOriginal.NumberOfFaces > 0 && !Validate())
                throw new Exception("CreateEdges() - Small Edge created ");

            CopyMeshPointsFrom(edgeOriginal, transInfo);
        }

        public Edge CopyDegeneratedEdge(Surface newSurface, TransformationInfo transInfo)
        {
            var realP1 = new CurvePoint(GetStartPoint(), transInfo);
            var realP2 = new CurvePoint(GetEndPoint(), transInfo);

            var newEdge = new Edge
            {
                IsDegenerated = true,
                Start = newSurface.Vertices.FindVertex(realP1),
                End = newSurface.Vertices.FindVertex(realP2),
                _degeneratedDirection = _degeneratedDirection
            };
            newEdge._degeneratedDirection = new Vector3D(
                transInfo.TransformRelativeCoordinate(_degeneratedDirection.X, EnumIntersectPlane.X),
                transInfo.TransformRelativeCoordinate(_degeneratedDirection.Y, EnumIntersectPlane.Y),
                transInfo.TransformRelativeCoordinate(_degeneratedDirection.Z, EnumIntersectPlane.Z));

            newEdge.CopyMeshPointsFrom(this, transInfo);

            return newEdge;
        }

        #region BoundingBox

        public BoundingBox GetBoundingBox(bool forceUseInternalPoints = false)
        {
            var bb = new BoundingBox();
            bb.Reset();
            
            // while we want to use the method TryFindVertexReferenceFromCurveReference which will return the vertex reference instead of just the point
            // Getting mesh points from the returned vertex current cause errors so we have to use the orginal start and end points.
            List<CurvePoint> points = GetPointsForBoundingBox(forceUseInternalPoints);
            points.Add(GetStartPoint());
            points.Add(GetEndPoint());

            foreach (CurvePoint p in points)
            {
                if (p == null)
                    continue;
                bb.Update(p.X, p.Y, p.Z);
            }
            return bb;
        }
        
        internal List<CurvePoint> GetPointsForBoundingBox(bool forceUseInternalPoints = false)
        {
            if (forceUseInternalPoints && _meshPoints.Count > 2)
                return _meshPoints.ToList();
            if (forceUseInternalPoints)
                return GetCurvePointsOnEdge(includeStartAndEndPoint: true);
            // Without forced inner points only the end points are used: the first and last mesh
            // points when there are at least two, and otherwise the start and end points. The
            // caller adds the start and end points again, so the ends are always included.
            return _meshPoints.Count < 2 ? new List<CurvePoint>() { GetStartPoint(), GetEndPoint() } : new List<CurvePoint>() { _meshPoints[0], _meshPoints[_meshPoints.Count - 1] };
        }

        #endregion

        /// <summary>
        /// Create all subsegments of Edge into the supplied CurvePanel, get back the result in segmentList.
        /// </summary>
        /// <param name="panel">CurvePanel(2D) into where segments should be inserted</param>
        /// <param name="pm">3D-transformation matrix to undo the transformation made</param>
        /// <param name="segmentList">2D CurveSegments created</param>
        public void CreateCurve2D(IPanelIntersection panel, Matrix3DS pm, List<ISegment2D> segmentList)
        {
            if (IsDegenerated)
                return;

            var startPoint = GetStartPoint();
            var endPoint = GetEndPoint();


            CurveReference.Curve.ICurvePointOnCurve(startPoint, out double tV1, out int _, out int iSeg1, Tolerance.Snap);
            CurveReference.Curve.ICurvePointOnCurve(endPoint, out double tV2, out int _, out int iSeg2, Tolerance.Snap);

            // Handle the specific of being the last Edge
            if (IsLastEdgeInLoop)
            {
                // The index value returnd should point to the first segment that was created from the original edge
                if (iSeg1 == 0 && Math.Abs(tV1) < Tolerance.Default)
                {
                    iSeg1 = CurveReference.Curve.Segments.Count - 1;
                    tV1 = CurveReference.Curve.Segments[iSeg1].Spline3D.Length;
                }
                else if (iSeg2 == 0 && Math.Abs(tV2) < Tolerance.Default)
                {
                    iSeg2 = CurveReference.Curve.Segments.Count - 1;
                    tV2 = CurveReference.Curve.Segments[iSeg2].Spline3D.Length;
                }
            }

            CurveReference.Curve.CreateCurve2DFromTo(panel,
                startPoint, endPoint,
                iSeg1, tV1, iSeg2, tV2,
                pm, segmentList);
        }

        // Structure used to createt the sort order of all Edges on the surface according to 
        // the VertexReference.CompareVertexReference result

        #region VertexReferenceInfo

        public static int CompareEdgesByTheirVertexReferences(Edge e1, Edge e2)
        {
            // Only compare edges referencing to the same curve, never to different curves
            if (e1.CurveReference != e2.CurveReference)
                return 0;

            var vr1 = e1.Start.GetVertexReferences().FirstOrDefault(vr => vr.CurveReference == e1.CurveReference);
            var vr2 = e2.Start.GetVertexReferences().FirstOrDefault(vr => vr.CurveReference == e2.CurveReference);

            return VertexReference.CompareVertexReference(vr1, vr2);
        }

        #endregion


        /// <summary>
        /// Returns a point list sorted according to how an edge is 'drawn' on a curve
        /// </summary>
        /// <param name="points">List of points that should be sorted from Start point to End point according to how the curve is drawn</param>
        /// <returns></returns>
        public IEnumerable<Point3D> PointsToSortedList(List<Point3D> points)
        {
            // A single point is returned as is. Otherwise sorting is limited to the segments the
            // edge spans.
            if (points.Count == 1)
                return points;

            List<int> iSegsInvolved;
            if (iSegStart == iSegEnd)
            {
                iSegsInvolved = new List<int>();
                iSegsInvolved.Add(iSegStart);
            }
            else
            {
                iSegsInvolved = Enumerable.Range(iSegStart, iSegEnd - iSegStart + 1).ToList();
            }

            return Curve.PointsToSortedList(points, iSegsInvolved);
        }

        public override string ToString()
        {
            // The name and the end positions are shown when available, falling back to whichever
            // of them exists.
            if (!string.IsNullOrWhiteSpace(Name) && Start?.Point != null && End?.Point != null)
            {
                return
                    "Edge: " + Start.Point.Point3D + " -> " + End.Point.Point3D + " - " + Name;
            }
            if (!string.IsNullOrWhiteSpace(Name))
            {
                return
                    "Edge: " + Name;
            }
            if (Start?.Point != null && End?.Point != null)
            {
                return
                    "Edge: " + Start.Point.Point3D + " -> " + End.Point.Point3D;
            }

            return base.ToString();
        }
    }
}
