/*
 * Holds the mesh data for a surface patch. It has an abstract base with area, centroid and copy
 * hooks, and an indexed triangle mesh with vertex, normal and contour lists. It also has grid
 * lines of MeshPoints linked to their U and V neighbours, used to relax point positions. Copies go
 * through CreateCopy, which applies an optional TransformationInfo: positions use TransformPoint
 * and directions and normals use TransformRelativeVector.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using OBBEBEX.One.Geometry;
using GALDALOR.Sesam.Commons.Geometry.Evaluation;

namespace GALDALOR.Commons.SurfaceGeometry
{
    [Serializable()]
    public abstract class MeshBase
    {
        /// <summary>
        /// Set only through the patch constructor; the parameterless constructor leaves it null.
        /// </summary>
        public SurfacePatch SurfacePatch { get; private set; }

        /// <summary>
        /// Types that can compute an area override this; the base version throws.
        /// </summary>
        public virtual double GetArea()
        {
            throw new Exception(@"SurfacePatch: GetPoint3D(u, v), method not implemented !");
        }

        public virtual Point3D GetCog()
        {
            throw new Exception(@"SurfacePatch: GetPoint3D(u, v), method not implemented !");
        }

        protected MeshBase(SurfacePatch patch)
        {
            SurfacePatch = patch;
        }
        protected MeshBase()
        {
        }

        public abstract MeshBase CreateCopy(SurfacePatch newPatch, TransformationInfo transInfo);
    }

    [Serializable()]
    public class Point3DCollection : List<Point3D>
    {
        public Point3DCollection ()
        {
        }

        public Point3DCollection  (int count) : base (count)
        {
        }
    }

    [Serializable()]
    public class MeshLine
    {
        public double T = -1.0;
        public List<MeshPoint> Points = new List<MeshPoint>();

        public Point3DCollection GetPoint3DCollection()
        {
            Point3DCollection collection = new Point3DCollection();
            collection.AddRange(Points.Select(t => t.Point));
            return collection;
        }

        /// <summary>
        /// Makes each DirU point along the polyline. When the angle between DirU and the step to
        /// the next point exceeds 90, DirU is negated. For example, DirU (1,0,0) with step (-2,0,0)
        /// gives 180, so DirU becomes (-1,0,0). With fewer than two points there is no step, so
        /// nothing changes.
        /// </summary>
        public void CheckVectorsUDirection()
        {
            if (Points.Count < 2)
                return;

            double mul = 1.0;
            for (int i = 0; i < Points.Count-1; i++)
            {
                mul = Vector3D.AngleBetween(Points[i].DirU, (Vector3DS) Points[i + 1] - (Vector3DS) Points[i]) > 90 ? -1: 1;
                Points[i].DirU *= mul;
            }

            // The last point has no successor, so it reuses the multiplier from the final segment.
            Points[Points.Count-1].DirU *= mul;
        }

        /// <summary>
        /// Same rule as CheckVectorsUDirection, applied to DirV.
        /// </summary>
        public void CheckVectorsVDirection()
        {
            if (Points.Count < 2)
                return;

            double mul = 1.0;
            for (int i = 0; i < Points.Count-1; i++)
            {
                mul = Vector3D.AngleBetween(Points[i].DirV, (Vector3DS)Points[i + 1] - (Vector3DS)Points[i]) > 90 ? -1 : 1;
                Points[i].DirV *= mul;
            }

            Points[Points.Count - 1].DirV *= mul;
        }

        /// <summary>
        /// Returns new MeshPoints with transformed DirU, DirV and Normal. NextU and NextV still
        /// reference the original line's points. PrevU, PrevV, SizeU, SizeV, T, U and V keep their
        /// defaults.
        /// </summary>
        public MeshLine CreateCopy(TransformationInfo transInfo)
        {
            var copy = new MeshLine
            {
                T = T,
                Points = new List<MeshPoint>(Points.Count),
            };
            foreach (var meshPoint in Points)
            {
                var copyMeshPoint = new MeshPoint
                {
                    DirU = transInfo.TransformRelativeVector(meshPoint.DirU),
                    DirV = transInfo.TransformRelativeVector(meshPoint.DirV),
                    Locked = meshPoint.Locked,
                    NextU = meshPoint.NextU,
                    NextV = meshPoint.NextV,
                    Normal = transInfo.TransformRelativeVector(meshPoint.Normal),
                };
                // Unset positions stay NaN in the copy, and ICurvePointSet stays false there.
                if (meshPoint.ICurvePointSet)
                {
                    copyMeshPoint.Point = transInfo.TransformPoint(meshPoint.Point);
                }
                copy.Points.Add(copyMeshPoint);
            }
            return copy;
        }
    }

    [Serializable()]
    public class MeshPoint
    {
        /// <summary>
        /// The NaN default stands for "no position yet"; only the Point setter raises
        /// _iCurvePointSet.
        /// </summary>
        private Point3DS _point = new Point3DS(Double.NaN, Double.NaN, Double.NaN);
        public bool Locked;
        private bool _iCurvePointSet;
        private Vector3DS _normal;

        public double T { get; set; }
        public double U { get; set; }
        public double V { get; set; }

        public Vector3DS DirU;
        public double SizeU;
        public Vector3DS DirV;
        public double SizeV;

        public MeshPoint PrevU;
        public MeshPoint PrevV;
        public MeshPoint NextU;
        public MeshPoint NextV;

        public bool ICurvePointSet
        {
            get { return _iCurvePointSet; }
            set { _iCurvePointSet = value; }
        }

        public Point3D Point
        {
            get { return new Point3D(_point.X, _point.Y, _point.Z); }
            set {_iCurvePointSet = true; _point = value; }
        }

        public Vector3DS Normal {
            get { return _normal; }
            set { _normal = value; }
        }

        /// <summary>
        /// Moves the point to the mean of the positions predicted by its neighbours that have a
        /// point. A previous neighbour steps forward along its own direction by its own size, and a
        /// next neighbour steps back by this point's size. For example, PrevU at (0,0,0) with DirU
        /// (1,0,0) and SizeU 2 predicts (2,0,0). NextU at (5,0,0) with this SizeU 2 predicts
        /// (3,0,0), so the result is (2.5,0,0). Locked points and points lacking any of the four
        /// links are left unchanged.
        /// </summary>
        public void UpdatePoint(bool bForwardU, bool bForwardV)
        {
            if (Locked)
                return;

            if (PrevU == null || PrevV == null || NextU == null || NextV == null)
            {
                return;
            }

            Vector3D v = new Vector3D(0, 0, 0);
            int cc = 0;
            if (PrevU.ICurvePointSet)
            {
                v += (Vector3DS)PrevU + (PrevU.DirU * PrevU.SizeU);
                cc++;
            }
            if (PrevV.ICurvePointSet)
            {
                v += (Vector3DS)PrevV + (PrevV.DirV * PrevV.SizeV);
                cc++;
            }
            if (NextU.ICurvePointSet)
            {
                v += (Vector3DS)NextU - (NextU.DirU * SizeU);
                cc++;
            }
            if (NextV.ICurvePointSet)
            {
                v += (Vector3DS)NextV - (NextV.DirV * SizeV);
                cc++;
            }
            // No neighbour has a position, so the point is left unchanged; this also avoids
            // dividing by zero.
            if (cc == 0)
                return;

            v /= cc;
            Point = new Point3D(v.X, v.Y, v.Z);
        }

        /// <summary>
        /// Reads through Point, so an unset point converts to NaN components.
        /// </summary>
        public static explicit operator Vector3DS(MeshPoint p)
        {
            return new Vector3DS(p.Point.X, p.Point.Y, p.Point.Z);
        }

        public override string ToString()
        {
            return _point.ToString("0.###", CultureInfo.InvariantCulture);
        }
    }

    [Serializable()]
    public class MeshTriangles : MeshBase
    {
        /// <summary>
        /// Triangles refer to this list by index, so its order must stay stable for V0, V1 and V2
        /// to stay valid.
        /// </summary>
        private readonly List<Point3DS> _vertexList = new List<Point3DS>();
        private readonly List<SurfaceTriangle> _triangles = new List<SurfaceTriangle>();
        private readonly List<Vector3DS> _normalList = new List<Vector3DS>();
        private readonly List<MeshContour> _contours = new List<MeshContour>();

        public List<Point3DS> VertexList
        {
            get { return _vertexList; }
        }
        public List<SurfaceTriangle> Triangles
        {
            get { return _triangles; }
        }
        public List<Vector3DS> Normals
        {
            get { return _normalList; }
        }
        public List<MeshContour> Contours
        {
            get
            {
                return _contours;
            }
        }

        public MeshTriangles(SurfacePatch patch)
            : base (patch)
        {
        }

        /// <summary>
        /// Deep-copies another mesh. The readonly lists are reassigned here with matching
        /// capacities. Vertex order is kept, so copied triangle indices still address the same
        /// vertices. Vertices and normals are transformed when transInfo is given, but contour
        /// points are copied without transformation.
        /// </summary>
        public MeshTriangles(SurfacePatch patch, MeshTriangles otherMesh, TransformationInfo transInfo)
            : base(patch)
        {
            _vertexList = new List<Point3DS>(otherMesh.VertexList.Count);
            _triangles = new List<SurfaceTriangle>(otherMesh.Triangles.Count);
            _normalList = new List<Vector3DS>(otherMesh.Normals.Count);
            _contours = new List<MeshContour>(otherMesh.Contours.Count);

            foreach (var originalContour in otherMesh.Contours)
            {
                var newContour = AddContour();
                newContour.CopyFrom(originalContour, null);
            }
            foreach (var point3DS in otherMesh.VertexList)
            {
                // Converts to Point3D so the point can be passed to TransformPoint.
                var p = (Point3D) point3DS;
                if (transInfo == null)
                    VertexList.Add(p);
                else
                    VertexList.Add(transInfo.TransformPoint(p));
            }
            foreach (var surfaceTriangle in otherMesh.Triangles)
            {
                Triangles.Add(surfaceTriangle.CreateCopy());
            }
            foreach (var normals in otherMesh.Normals)
            {
                if (transInfo == null)
                    Normals.Add(normals);
                else
                    Normals.Add(transInfo.TransformRelativeVector(normals));
            }
        }

        public MeshTriangles()
        {
        }

        public MeshContour AddContour()
        {
            MeshContour newContour = new MeshContour();
            _contours.Add(newContour);
            return newContour;
        }

        /// <summary>
        /// Sums the absolute area of each indexed triangle, so every triangle adds a non-negative
        /// amount.
        /// </summary>
        public override double GetArea()
        {
            double area = 0.0;
            foreach (var t in Triangles)
            {
                area += Math.Abs(TriangleHelper.Area(_vertexList[t.V0], _vertexList[t.V1], _vertexList[t.V2]));
            }
            return area;
        }

        /// <summary>
        /// Area-weighted mean of the triangle midpoints. Areas 1 at x=0 and 3 at x=4 give x = (0 +
        /// 12) / 4 = 3. With no triangles or zero total area, each coordinate is 0/0, which is NaN.
        /// </summary>
        public override Point3D GetCog()
        {
            double areaSum = 0;
            double cogX = 0;
            double cogY = 0;
            double cogZ = 0;
            foreach (var t in Triangles)
            {
                var area = Math.Abs(TriangleHelper.Area(_vertexList[t.V0], _vertexList[t.V1], _vertexList[t.V2]));
                var cog = TriangleHelper.Midpoint(_vertexList[t.V0], _vertexList[t.V1], _vertexList[t.V2]);
                cogX += area*cog.X;
                cogY += area*cog.Y;
                cogZ += area*cog.Z;
                areaSum += area;
            }
            return new Point3D(cogX / areaSum, cogY / areaSum, cogZ / areaSum);
        }

        public override MeshBase CreateCopy(SurfacePatch patch, TransformationInfo transInfo)
        {
            return  new MeshTriangles(patch, this, transInfo);
        }

        /// <summary>
        /// Return distance between two Meshes. Returns 0 if two Meshes intersect
        /// </summary>
        public static double DistanceTo(MeshTriangles first, MeshTriangles other)
        {
            var distance = Double.MaxValue;
            foreach (var p3DS in first.VertexList)
            {
                var dist = DistanceTo(other, p3DS);
                if (dist < distance)
                    distance = dist;
                if (distance < Tolerance.Snap)
                    return 0.0;
            }
            return distance;
        }

        /// <summary>
        /// Return distance between a point and a MeshTriangles.
        /// </summary>
        public static Double DistanceTo(MeshTriangles triangles, Point3D p)
        {
            double distance = Double.MaxValue;
            // Search for minimal distance        
            foreach (var p3DS in triangles.VertexList)
            {
                double dist = p.DistanceTo(p3DS);
                if (dist < distance)
                    distance = dist;
                if (distance < Tolerance.Snap)
                    return 0.0;
            }
            return distance;
        }
    }

    [Serializable()]
    public class MeshContour
    {
        /// <summary>
        /// Get-only and created once, so CopyFrom fills this list in place.
        /// </summary>
        public List<int> LineVertexIndexes { get; } = new List<int>();

        private List<Point3DS> _lineVertexList = new List<Point3DS>();

        public List<Point3DS> LineVertexList
        {
            get { return _lineVertexList; }
            set { _lineVertexList = value; }
        }
        /// <summary>
        /// Appends to the existing indexes and points rather than replacing them. Points are
        /// transformed only when transInfo is not null.
        /// </summary>
        public void CopyFrom(MeshContour originalContour, TransformationInfo transInfo = null)
        {
            foreach (var i in originalContour.LineVertexIndexes)
            {
                LineVertexIndexes.Add(i);
            }
            if (transInfo == null)
            {
                foreach (var point in originalContour.LineVertexList)
                {
                    LineVertexList.Add(point);
                }
            }
            else
            {
                foreach (var point in originalContour.LineVertexList)
                {
                    LineVertexList.Add(transInfo.TransformPoint(point));
                }
            }
        }
    }

    [Serializable()]
    public class SurfaceTriangle
    {
        public int V0 { get; set; }
        public int V1 { get; set; }
        public int V2 { get; set; }

        public SurfaceTriangle()
        {
        }
        public SurfaceTriangle(int v0, int v1, int v2)
        {
            V0 = v0;
            V1 = v1;
            V2 = v2;
        }

        /// <summary>
        /// Copies the three vertex indexes, which only make sense against the vertex list of the
        /// mesh that holds the copy.
        /// </summary>
        public SurfaceTriangle CreateCopy()
        {
            return new SurfaceTriangle
            {
                V0 = V0,
                V1 = V1,
                V2 = V2
            };
        }
    }
}
