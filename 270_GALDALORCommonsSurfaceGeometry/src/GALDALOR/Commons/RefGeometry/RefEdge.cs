/*
 * RefEdge groups the surface edges, end vertices, adjacent faces and co-edges of one reference
 * edge, and most of its geometric queries use the first entry of Edges. CoEdgeComparer does its
 * work in the constructor: it stores a face normal and a sort angle on each co-edge, measured
 * around the edge's tangent from the first co-edge's normal. Compare only reads SortAngle, so the
 * comparer must be built from the same list right before sorting, as SortCoEdges does. VectorMOFA
 * measures angles between vectors, and for full-turn angles it uses LocalCoordinateSystemMOFA to
 * express one vector in a frame built from another vector and an axis.
 */
using System;
using System.Collections.Generic;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Model;

using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Plugin.Interfaces.Projection2D;



namespace GALDALOR.Commons.RefGeometry
{
    [Serializable]
    public class RefEdge
    {
        /// <summary>
        /// Only the first entry is used for direction, midpoint, 2D curve creation and the name.
        /// </summary>
        private readonly List<Edge>         _edges = new List<Edge>();       
        private SurfacePatch                _surfacePatch;
        private List<RefFace>               _faces = new List<RefFace>();
        private readonly List<RefCoEdge>    _coEdges = new List<RefCoEdge>();

        /// <summary>
        /// Backing field of Segments.
        /// </summary>
        public List<ISegment2D> _segments = null;

        public Object           Found2DLeft { get; set; }
        public Object           Found2DRight { get; set; }

        /// <summary>
        /// With no edges this returns the default (zero) vector, not an error.
        /// </summary>
        public Vector3D GetVertex1Direction()
        {
            if (Edges.Count > 0)
            {
                return Edges[0].GetStartDirection(false);  
            }
            return default(Vector3D);
        }

        public Vector3D GetVertex2Direction()
        {
            if (Edges.Count > 0)
            {
                return Edges[0].GetEndDirection(false);
            }

            return default(Vector3D);
        }
        /// <summary>
        /// Returns true when the midpoint comes from the first edge's geometry. With no edges it
        /// returns false and the straight-line midpoint of the vertex points, e.g. (0,0,0) and
        /// (2,4,6) give (1,2,3). That branch needs both vertices set.
        /// </summary>
        public bool GetMidPosition(out Point3D midPosition)
        {
            if (Edges.Count > 0)
            {
                midPosition = Edges[0].GetMidPoint();
                return true;
            }

            var midX = (Vertex1.Vertex.Point.Point3D.X + Vertex2.Vertex.Point.Point3D.X) / 2;
            var midY = (Vertex1.Vertex.Point.Point3D.Y + Vertex2.Vertex.Point.Point3D.Y) / 2;
            var midZ = (Vertex1.Vertex.Point.Point3D.Z + Vertex2.Vertex.Point.Point3D.Z) / 2;

            midPosition = new Point3DS { X = midX, Y = midY, Z = midZ };
            return false;
        }
      
        public List<Edge> Edges
        {
            get { return _edges; }
        }

        public SurfacePatch SurfacePatch
        {
            get { return _surfacePatch; }
            set { _surfacePatch = value; }
        }

        public RefVertex    Vertex1     { get; set; }
        public RefVertex    Vertex2     { get; set; }
        public List<RefFace> Faces
        {
            get { return _faces; }
            set { _faces = value; }
        }
        public List<RefCoEdge> CoEdges
        {
            get { return _coEdges; }
        }
     
        public int          Id          { get; set; }

        public Curve Curve { get; set; }

        public List<ISegment2D> Segments
        {
            get { return _segments; }
            set { _segments = value; }
        }

        /// <summary>
        /// Matches by reference, not position; a vertex that is neither end gives null.
        /// </summary>
        public RefVertex GetOtherVertex(RefVertex vertex)
        {
            return ReferenceEquals(vertex, Vertex1) ? Vertex2 : ReferenceEquals(vertex, Vertex2) ? Vertex1 : null;
        }

        /// <summary>
        /// This is an overload, not an override of object.Equals. Endpoints may match in either
        /// order within the snap tolerance, using squared distances to avoid a square root. Only
        /// then is the curve compared between v1 and v2. An edge with no Edges never matches.
        /// </summary>
        public bool Equals(Vertex v1, Vertex v2, Curve cur)
        {
            // Is v1,v2 and crv the same as this RefEdge ?
            if(Edges.Count == 0)
            {
                return false;
            }

            bool retVal = false;
            if((Vertex1.Vertex.Point.DistanceToSquared(v1.Point) < Tolerance.SnapSquared
                && Vertex2.Vertex.Point.DistanceToSquared(v2.Point) < Tolerance.SnapSquared)
               || (Vertex1.Vertex.Point.DistanceToSquared(v2.Point) < Tolerance.SnapSquared
                    && Vertex2.Vertex.Point.DistanceToSquared(v1.Point) < Tolerance.SnapSquared))
            {
                retVal = Curve.IsEqualToOnInterval(cur, v1.Point, v2.Point);
            }
            return retVal;
        }

        /// <summary>
        /// With no edges this does nothing, and segmentList is left as it was.
        /// </summary>
        public void CreateCurve2D(IPanelIntersection panel, Matrix3DS pm, List<ISegment2D> segmentList)
        {
            if(Edges.Count > 0)
            {
                Edges[0].CreateCurve2D(panel, pm, segmentList);
            }
        }

        /// <summary>
        /// The comparer's constructor writes FaceNormal and SortAngle onto each co-edge before Sort
        /// reads them. An empty list throws at edges[0].
        /// </summary>
        public void SortCoEdges()
        {
            var comparer = new CoEdgeComparer(_coEdges);

            _coEdges.Sort(comparer);
        }

        public override string ToString()
        {
            if (Edges != null && Edges.Count > 0 && !string.IsNullOrWhiteSpace(Edges[0].Name))
            {
                return Edges[0].ToString();
            }

            return base.ToString();
        }
    }



    public class CoEdgeComparer : IComparer<RefCoEdge>
    {
        /// <summary>
        /// The first co-edge is the angular reference; its normal and the edge tangent define zero
        /// and the rotation axis.
        /// </summary>
        public CoEdgeComparer(IList<RefCoEdge> edges)
        {
            // compute the direction and the normal of the first edge
            var refCoEdge0 = edges[0];
            refCoEdge0.Edge.GetMidPosition(out var midPoint);
            // The tangent at the edge midpoint is the axis the normals rotate around.
            var direction = refCoEdge0.Edge.Curve.GetDirectionVector(midPoint);
            var normal = ComputeNormalOfLoopEdge(refCoEdge0);
            refCoEdge0.FaceNormal = normal;
            // Normals are normalized, so any whose squared length differs from the first by more
            // than the snap tolerance (for example a degenerate one) is rejected below.
            var lengthNormal = normal.LengthSquared;

            // for any other edge , compute the sorting angle
            for (int i = 1; i < edges.Count; i++)
            {
                var refCoEdge1 = edges[i];
                if (refCoEdge1 == null)
                {
                    throw new Exception(GetFullErrorMessage("Error sorting CoEdges around Edge: CoEdge is null", null));
                }

                var normal1 = ComputeNormalOfLoopEdge(refCoEdge1);

                // The zero-length check applies only to edges shared by more than one face.
                if (refCoEdge1.Edge.Faces.Count > 1)
                {
                    if (normal1.HasNaNComponent() || normal1.LengthSquared < Tolerance.SnapSquared)
                    {
                        throw new Exception(GetFullErrorMessage(
                            "Error sorting CoEdges around Edge: Face normal of zero length.", refCoEdge1));
                    }
                }

                if (Math.Abs(normal1.LengthSquared - lengthNormal) > Tolerance.SnapSquared)
                {
                    throw new Exception(GetFullErrorMessage(
                        "Error sorting CoEdges around Edge: Face normals not of same length.", refCoEdge1));
                }

                refCoEdge1.FaceNormal = normal1;
                // Angle from the reference normal to this normal around the tangent, in the range
                // 0 to 2π.
                refCoEdge1.SortAngle = VectorMOFA.ComputeAngle2Pi(normal, normal1, direction);
            }
        }

        private static string GetFullErrorMessage(string error, RefCoEdge coEdge)
        {
            if (coEdge != null)
            {
                return error + "\r\nRefEdge: " + coEdge.Edge + "\r\nCoEdge: " + coEdge.SurfaceFace;
            }

            return error;
        }

        /// <summary>
        /// Normal at the edge midpoint, flipped once for a reversed face and once for a reversed
        /// co-edge; when both flags are set the flips cancel.
        /// </summary>
        private static Vector3D ComputeNormalOfLoopEdge(RefCoEdge loopEdge)
        {
            loopEdge.Edge.GetMidPosition(out var midPoint);
            Vector3DS normal = loopEdge.Wire.Face.Geometry.GetNormal(midPoint, loopEdge.SurfaceEdge, false);
            normal.Normalize();
            if (loopEdge.Wire.Face.IsReversed)
            {
                normal = -1 * normal;
            }

            if (loopEdge.Reverse)
            {
                normal = -1 * normal;
            }

            return normal;
        }

        /// <summary>
        /// Orders by ascending SortAngle. A NaN angle compares equal to everything because both
        /// tests are false.
        /// </summary>
        public int Compare(RefCoEdge lhs, RefCoEdge rhs)
        {
            if (lhs == null || rhs == null)
            {
                throw new Exception("Error sorting CoEdges around Edge: CoEdge is null");
            }

            if (lhs.SortAngle < rhs.SortAngle)
            {
                return -1;
            }

            return lhs.SortAngle > rhs.SortAngle ? 1 : 0;
        }
    }



    public class VectorMOFA
    {
        /// <summary>
        /// acos is used when the vectors are far from parallel. Near parallel, asin of the
        /// cross-product length is better conditioned, and a negative dot product maps the result
        /// to the obtuse side. Example: (1,0,0) against roughly (-0.995,0.0995,0) gives asin
        /// 0.0997, so the angle is π−0.0997 ≈ 3.042.
        /// </summary>
        static private double ComputeAngleImpl(Vector3D lhs, Vector3D rhs)
        {
	        Vector3DS V1 = lhs;
	        Vector3DS V2 = rhs;
            V1.Normalize();
            V2.Normalize();
            double dotProduct = Vector3D.DotProduct(V1, V2);
	        if(Math.Abs(dotProduct) < 0.8)
	        {
		        return Math.Acos(dotProduct);
	        }

	        double angle = Math.Asin(Vector3D.CrossProduct(V1, V2).Length);
	        if(dotProduct < 0)
	        {
		        angle = Math.PI - angle;
	        }
	        return angle;
        }

        static public double ComputeAngle(Vector3D lhs, Vector3D rhs)
        {
            return ComputeAngleImpl(lhs, rhs);
        }

        /// <summary>
        /// Builds a frame with lhs as x and normal as z; the sign of rhs's local y picks the half
        /// turn. Example: lhs (1,0,0), normal (0,0,1), rhs (0,−1,0) gives local y −1, so the result
        /// is 2π − π/2 = 3π/2.
        /// </summary>
        static public double ComputeAngle2Pi(Vector3D lhs, Vector3D rhs, Vector3D normal)
        {
	        LocalCoordinateSystemMOFA lcs			= new LocalCoordinateSystemMOFA(lhs, normal); 
	        Vector3D			localV2			= lcs.TransformFromGlobalCS(rhs);
	        const double	normalTolerance	= 0.001;
            const double sinTolerance = 0.001;
            // Falls back to the plain angle when lhs and rhs are nearly parallel (relative sine
            // below 0.001) or the normal is short relative to lhs.
            if (Vector3D.CrossProduct(lhs, rhs).Length < (lhs.Length * rhs.Length) * sinTolerance || normal.Length < lhs.Length*normalTolerance)
            {
		        // Use ComputeAngle if shell is flat or normals are parallel
		        double angle = ComputeAngle(lhs, rhs);

		        if(localV2.Y >= 0)
		        {
			        return angle;
		        }
		        return 2 * Math.PI - angle;
	        }

            // The X-axis of lhs vector
	        Vector3D X = new Vector3D(1.0, 0, 0);

	        if(localV2.Y >= 0)
	        {
		        return ComputeAngle(X, localV2);
	        }
	        return 2 * Math.PI - ComputeAngle(X, localV2);
        }
    }



    public class LocalCoordinateSystemMOFA
    {
	    /// <summary>
	    /// This stays a 0×0 matrix when the constructor returns early.
	    /// </summary>
	    private Mathematics.Matrix _thisM = new Mathematics.Matrix(0, 0);

        public LocalCoordinateSystemMOFA(Vector3DS xAxis, Vector3DS zAxis)
        {
	        xAxis.Normalize();
	        zAxis.Normalize();

	        // y = z × x gives a right-handed frame. Recomputing z as x × y below makes it exactly
	        // perpendicular to x even if the given z was not.
	        Vector3DS yAxis = Vector3D.CrossProduct(zAxis, xAxis);
	        yAxis.Normalize();

	        // If x and z are parallel their cross product is near zero and no frame is built.
	        if (yAxis.LengthSquared < Tolerance.Intersect)
	        {
		        return;
	        }

	        zAxis = Vector3D.CrossProduct(xAxis, yAxis);
	        zAxis.Normalize();

            Setup(xAxis, yAxis, zAxis);
        }

        private void Setup (Vector3D xAxis, Vector3D yAxis, Vector3D zAxis)
        {
	        // The identity is used unless x·y and z·x are both within 1e-8 of zero.
	        _thisM	= new Mathematics.Matrix(new[,]{ {1.0, 0.0, 0.0}, {0.0, 1.0, 0.0 }, { 0.0, 0.0, 1.0}});

	        double projection_xa_ya			= Vector3D.DotProduct(xAxis, yAxis);
	        double projection_ya_xa			= Vector3D.DotProduct(yAxis, xAxis);
	        double projection_za_xa			= Vector3D.DotProduct(zAxis, xAxis);

	        if(Math.Abs(projection_xa_ya) < Math.Pow(0.1, 8) && Math.Abs(projection_ya_xa) < Math.Pow(0.1, 8)
		        && Math.Abs(projection_za_xa) < Math.Pow(0.1, 8))
	        {
		        _thisM[0,0]	= xAxis[0];	_thisM[0,1] = xAxis[1];	_thisM[0,2] = xAxis[2];  
		        _thisM[1,0]	= yAxis[0];	_thisM[1,1] = yAxis[1];	_thisM[1,2] = yAxis[2];  
		        _thisM[2,0]	= zAxis[0];	_thisM[2,1] = zAxis[1];	_thisM[2,2] = zAxis[2];  
	        }
        }

        /// <summary>
        /// The matrix rows are the local axes, so the product gives V's components along each local
        /// axis.
        /// </summary>
        public Vector3D TransformFromGlobalCS(Vector3D V)
        {
	        Mathematics.Matrix v	= new Mathematics.Matrix(3, 1);
	        v[0,0]				= V[0];
	        v[1,0]				= V[1];
	        v[2,0]				= V[2];
	        Mathematics.Matrix retVal	= _thisM * v;
	        return new Vector3D(retVal[0,0], retVal[1,0], retVal[2,0]);
        }
    }

}
