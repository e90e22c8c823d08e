using System;
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.Sesam.Commons.Geometry.Evaluation
{
    using OBBEBEX.One.Geometry;
    /// <summary>
    /// 3D-triangular mesh.
    /// </summary>
    public class TriangularMesh3D
    {
        /// <summary>
        /// Vertex coordinates; every value in triangleIndices must be a valid index into this
        /// array.
        /// </summary>
        private Point3D[] positions;

        /// <summary>
        /// Flat list of vertex indices, three per triangle; a length that is not a multiple of
        /// three leaves trailing indices that TriangleCount ignores.
        /// </summary>
        private int[] triangleIndices;

        /// <summary>
        /// May be null. Builder methods fill it per index for index-based triangles and quads but
        /// per vertex for fans and strips, so its length is not tied to one of the two arrays.
        /// </summary>
        private double[] nodeThickness;

        /// <summary>
        /// Positions of mesh
        /// </summary>
        public Point3D[] Positions
        {
            get
            {
                return this.positions;
            }

            set
            {
                this.positions = value;
            }
        }

        /// <summary>
        /// Node-indexes of triangles
        /// </summary>
        public int[] TriangleIndices
        {
            get
            {
                return this.triangleIndices;
            }

            set
            {
                this.triangleIndices = value;
            }
        }

        /// <summary>
        /// Thickness of each node (optional)
        /// </summary>
        public double[] NodeThickness
        {
            get
            {
                return this.nodeThickness;
            }

            set
            {
                this.nodeThickness = value;
            }
        }

        /// <summary>
        /// Constructor of TriangularMesh3D
        /// </summary>
        public TriangularMesh3D()
        {
        }

        /// <summary>
        /// Constructor of TriangularMesh3D
        /// </summary>
        /// <param name="positions">Positions of points in mesh</param>
        /// <param name="triangleIndices">Node-indexes of triangles</param>
        /// <param name="nodeThickness">Thickness of each node (optional)</param>
        public TriangularMesh3D(IEnumerable<Point3D> positions, IEnumerable<int> triangleIndices, IEnumerable<double> nodeThickness = null)
        {
            // ToArray copies the sequences, so later edits to the caller's collections do not
            // reach this mesh.
            this.positions = positions.ToArray();
            this.triangleIndices = triangleIndices.ToArray();
            // A null thickness stays null rather than becoming an empty array; callers test for
            // null.
            this.nodeThickness = nodeThickness != null ? nodeThickness.ToArray() : null;
        }

        /// <summary>
        ///  Constructor of TriangularMesh3D
        /// </summary>
        /// <param name="numberOfPoints">Number of points</param>
        /// <param name="numberOfTriangleIndices">Number of TriangleIndices</param>
        public TriangularMesh3D(int numberOfPoints, int numberOfTriangleIndices)
        {
            // Allocates zero-filled arrays to be written by index; NodeThickness stays null here.
            this.Positions = new Point3D[numberOfPoints];
            this.TriangleIndices = new int[numberOfTriangleIndices];
        }

        /// <summary>
        /// Clone a TriangularMesh3D
        /// </summary>
        /// <returns>Copy of TriangularMesh3D</returns>
        public TriangularMesh3D Clone()
        {
            // Passes the arrays through the enumerable constructor, which copies them with
            // ToArray, so the clone's arrays are separate from this mesh's arrays.
            return new TriangularMesh3D(this.Positions, this.TriangleIndices, this.nodeThickness);
        }

        /// <summary>
        /// reverses the normal directions by reversing the order of the triangles of a <see cref="TriangularMesh3D"/>
        /// </summary>
        public void Reverse()
        {
            // Reversing the whole flat index list reverses both the triangle order and the vertex
            // order inside each triangle. For example, [0,1,2, 3,4,5] becomes [5,4,3, 2,1,0],
            // which flips every normal.
            this.TriangleIndices = this.TriangleIndices.Reverse().ToArray();
            if (this.NodeThickness != null && this.NodeThickness.Length == this.TriangleIndices.Length)
            {
                // Reversed together with the indices so that thickness entries stored per index
                // keep matching their triangle corners; entries stored per vertex stay in place.
                this.NodeThickness = this.NodeThickness.Reverse().ToArray();
            }
        }

        /// <summary>
        /// Get triangle in mesh on specified index
        /// </summary>
        /// <param name="i">Index of triangle in mesh at which to retrieve.</param>
        /// <param name="p0">First position of a traigle.</param>
        /// <param name="p1">Second position of a triangle.</param>
        /// <param name="p2">Third position of a triangle.</param>
        public void GetTriangle(int i, out Point3D p0, out Point3D p1, out Point3D p2)
        {
            // Triangle i uses the flat indices 3i, 3i+1 and 3i+2; for example, i = 2 reads entries
            // 6, 7 and 8.
            int a = 3 * i;
            p0 = this.Positions[this.TriangleIndices[a++]];
            p1 = this.Positions[this.TriangleIndices[a++]];
            p2 = this.Positions[this.TriangleIndices[a]];
        }

        /// <summary>
        /// Get number of triangles in mesh
        /// </summary>
        /// <returns>Get number of triangles in mesh</returns>
        public int TriangleCount()
        {
            // Integer division drops any incomplete trailing triple.
            return this.triangleIndices.Length / 3;
        }

        /// <summary>
        /// Get bounding box of triangles
        /// </summary>
        /// <returns>Bounding box</returns>
        public Rect3D GetBounds()
        {
            // Only vertices referenced by triangles count, so unused positions do not enlarge the
            // box.
            return Rect3D.Union(this.triangleIndices, this.positions);
        }

        /// <summary>
        /// Get bounding box of triangles after transforming
        /// </summary>
        /// <param name="transform">Transform to use</param>
        /// <returns>Bounding box</returns>
        public Rect3D GetBounds(Matrix3D transform)
        {
            // Each referenced vertex is transformed before the union. This gives the exact box of
            // the transformed mesh, which can be smaller than the box around a transformed box.
            return Rect3D.Union(this.triangleIndices.Select(ti => transform.Transform(this.positions[ti])));
        }

        /// <summary>
        /// Get volume of the closed mesh (only for closed meshes) from origin (0,0,0)
        /// </summary>
        /// <returns>Volume</returns>
        public double GetVolume()
        {
            return GetVolumeResult().Volume;
        }

        /// <summary>
        /// Get volume and center of volume of a closed mesh (only for closed meshes) from origin (0,0,0)
        /// </summary>
        /// <returns>Volume and center of volume</returns>
        public VolumeResult GetVolumeResult()
        {
            // The result is only meaningful for a closed mesh with consistent winding. Flipping
            // the mesh with Reverse changes the orientation the volume depends on.
            return TriangularMesh3DHelper.GetVolumeResult(this, new Point3D(0, 0, 0), false, false);
        }

        /// <summary>
        /// Get volume and center of volume of a closed mesh (only for closed meshes)
        /// </summary>
        /// <returns>Volume and center of volume</returns>
        public VolumeResult GetVolumeResult(Point3D origin)
        {
            return TriangularMesh3DHelper.GetVolumeResult(this, origin, false, false);
        }

        /// <summary>
        /// Get center of volume of a closed mesh (only for closed meshes) from origin (0,0,0)
        /// </summary>
        /// <returns>Center of volume</returns>
        public Point3D GetCenterOfVolume()
        {
            return TriangularMesh3DHelper.GetVolumeResult(this, new Point3D(0, 0, 0), false, false).CenterOfVolume;
        }

        /// <summary>
        /// Get volume of a part of a closed mesh
        /// </summary>
        /// <param name="plane">Plane the cut mesh with</param>
        /// <param name="origin">Origin (used for calculation of volume)</param>
        /// <param name="center">Center of volume</param>
        /// <returns>Volume of the part of closed mesh</returns>
        public double GetPartVolume(Plane plane, Point3D origin, out Point3D center)
        {
            return TriangularMesh3DHelper.GetPartVolume(this, plane, origin, out center, false);
        }

        /// <summary>
        /// Get volume and area of a part of a closed mesh
        /// </summary>
        /// <param name="plane">Plane the cut mesh with</param>
        /// <param name="center">Center of volume</param>
        /// <param name="area">Area the cut mesh leaves on the plane</param>
        /// <param name="centerOfArea">Center of Area</param>
        /// <returns>Volume of the part of closed mesh</returns>
        public double GetPartVolumeAndArea(Plane plane, out Point3D center, out double area, out Point3D centerOfArea)
        {
            // Converts to an oriented plane so the plane normal decides which side of the cut is
            // measured.
            var oPlane = new OrientedPlane(plane.Position, plane.Normal);
            return TriangularMesh3DHelper.GetPartVolumeAndArea(this, oPlane, true, out center, out area, out centerOfArea, false);
        }

        /// <summary>
        /// Get area by triangles
        /// </summary>
        /// <returns>Area of meshed surface</returns>
        public double GetSurfaceArea()
        {
            return TriangularMesh3DHelper.GetSurfaceArea(this);
        }
    }
}
