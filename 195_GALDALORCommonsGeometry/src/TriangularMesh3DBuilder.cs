using System;
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.Sesam.Commons.Geometry.Evaluation
{
    using OBBEBEX.One.Geometry;
    /// <summary>
    /// Class to build a TriangularMesh3D
    /// </summary>
    public class TriangularMesh3DBuilder
    {       
        /// <summary>
        /// Internal and replaceable through the setters; all Add methods append to whatever list is
        /// currently assigned.
        /// </summary>
        internal IList<Point3D> positions;

        internal IList<int> triangleIndices;

        internal IList<double> nodeThickness;

        /// <summary>
        /// Constructor of TriangularMesh3DBuilder
        /// </summary>
        /// <param name="addNodeThickness">Add NodeThickness</param>
        public TriangularMesh3DBuilder(bool addNodeThickness=false)
        {
            this.positions = new List<Point3D>();
            this.triangleIndices = new List<int>();
            // Without this flag the thickness list stays null and every Add method skips it,
            // unless Append later meets a mesh that has thickness.
            if (addNodeThickness)
                this.nodeThickness = new List<double>();
        }

        /// <summary>
        /// Positions of mesh
        /// </summary>
        public IList<Point3D> Positions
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
        public IList<int> TriangleIndices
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
        public IList<double> NodeThickness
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
        /// Method that convert TriangularMesh3DBuilder to TriangularMesh3D
        /// </summary>
        /// <returns>TriangularMesh3D</returns>
        public TriangularMesh3D ToMesh()
        {
            // A null list gives a mesh with a null NodeThickness. The constructor copies positions
            // and indices, so further builder edits do not change the returned mesh.
            double[] th = this.nodeThickness  != null ? this.nodeThickness.ToArray() : null;
            TriangularMesh3D mesh = new TriangularMesh3D(this.positions, this.triangleIndices, th);
            return mesh;
        }

        /// <summary>
        /// Add Mesh to builder
        /// </summary>
        /// <param name="mesh">Mesh to add</param>
        public void Append(TriangularMesh3D mesh)
        {
            // The appended mesh's indices are relative to its own positions, so each one is
            // shifted by the current vertex count. For example, with 10 existing points, index 2
            // becomes 12.
            int i0 = this.positions.Count;
            foreach (Point3D pt in mesh.Positions)
            {
                this.positions.Add(pt);
            }
            foreach (int j in mesh.TriangleIndices)
            {
                this.triangleIndices.Add(j + i0);
            }
            if (mesh.NodeThickness != null)
            {
                // Created on demand. Thickness added before this point was not recorded, so the
                // list can end up shorter than the indices.
                if (this.nodeThickness == null)
                    this.nodeThickness = new List<double>();
                foreach (double d in mesh.NodeThickness)
                {
                    double e = d ;
                    this.nodeThickness.Add(e);
                }
            }
        }

        /// <summary>
        /// Method that appends a Mesh with a transform of that Mesh
        /// </summary>
        /// <param name="mesh">Mesh to append</param>
        /// <param name="transform">Transform</param>
        /// <param name="reverse">Bool true to reverse</param>
        public void Append(TriangularMesh3D mesh, Matrix3D transform, bool reverse = false)
        {
            // Same offset rule as the plain Append. Positions are transformed, but the index shift
            // is unaffected.
            int i0 = this.positions.Count;
            foreach (Point3D pt in mesh.Positions)
            {
                this.positions.Add(transform.Transform(pt));
            }

            if (mesh.NodeThickness != null)
            {
                if (this.nodeThickness == null)
                    this.nodeThickness = new List<double>();
                // Thickness is reversed together with the indices so per-index entries stay
                // aligned with the flipped triangles; entries stored per vertex stay in place.
                if (reverse && mesh.NodeThickness.Length == mesh.TriangleIndices.Length)
                {
                    foreach (double d in  mesh.NodeThickness.Reverse())
                    {
                        double e =  d;
                        this.nodeThickness.Add(e);
                    }
                }
                else
                {
                    foreach (double d in mesh.NodeThickness)
                    {
                        double e = d;
                        this.nodeThickness.Add(e);
                    }
                }
            }

            if (reverse)
            {
                // Reversing the whole index list flips the winding of each appended triangle,
                // which is used to keep normals outward when the transform mirrors the geometry.
                foreach (int j in mesh.TriangleIndices.Reverse())
                {
                    this.triangleIndices.Add(j + i0);
                }
            }
            else
            {
                foreach (int j in mesh.TriangleIndices)
                {
                    this.triangleIndices.Add(j + i0);
                }
            }
        }

        /// <summary>
        /// Mehtod that adds triangle fan.
        /// The points forms a polygonyal area the is triangulated from the first point
        /// </summary>
        /// <param name="points">Points to add</param>
        public void AddTriangleFan(Point3D[] points)
        {
            int i0 = this.positions.Count;
            foreach (Point3D p in points)
            {
                this.positions.Add(p);
                // One thickness entry per vertex here, unlike the per-index entries added by the
                // index-based methods.
                if (this.nodeThickness != null)
                    this.nodeThickness.Add(0);
            }

            // The loop stops before i = Length, so each triangle is (0, i-1, i). With 4 points
            // the triangles are (0,1,2) and (0,2,3).
            for (int i = 2; i < points.Length; i++)
            {
                this.triangleIndices.Add(i0);
                this.triangleIndices.Add(i - 1 + i0);
                this.triangleIndices.Add(i % points.Length + i0);
            }
        }

        /// <summary>
        /// method that adds triangle strip.
        /// The sequence of points forms a strip of triangles
        /// </summary>
        /// <param name="pts">Points to add</param>
        public void AddTriangleStrip(Point3D[] pts)
        {
            int first = this.positions.Count;
            for (int i = 0; i < pts.Length; i++)
            {
                this.positions.Add(pts[i]);
                if (this.nodeThickness != null)
                    this.nodeThickness.Add(0);
            }

            int last = this.positions.Count;
            // Steps two points at a time and emits two triangles per step, taking points in pairs
            // across the strip. With 5 points this gives (0,1,2), (1,3,2) and (2,3,4); the second
            // triangle of each pair is wound to match the first.
            for (int i = first; i + 2 < last; i += 2)
            {
                this.triangleIndices.Add(i);
                this.triangleIndices.Add(i + 1);
                this.triangleIndices.Add(i + 2);
                // Guards the second triangle when an odd point count leaves no fourth point.
                if (i + 3 < last)
                {
                    this.triangleIndices.Add(i + 1);
                    this.triangleIndices.Add(i + 3);
                    this.triangleIndices.Add(i + 2);
                }
            }
        }

        /// <summary>
        /// Add a regular mesh
        /// </summary>
        /// <param name="pts">Points to add</param>
        /// <param name="closed0">Flag meshed area is closed in direction 1.</param>
        /// <param name="closed1">Flag meshed area is closed in direction 2.</param>
        public void AppendRegularMesh(Point3D[,] pts, bool closed0, bool closed1)
        {
            // n0 is the number of rows (first dimension) and m0 the number of columns; points are
            // stored row by row, so grid cell (i0, i1) is at index0 + i0*m0 + i1.
            int n0 = pts.GetUpperBound(0) + 1;
            int m0 = pts.GetUpperBound(1) + 1;
            int index0 = this.positions.Count;
            for (int i0 = 0; i0 < n0; i0++)
            {
                for (int i1 = 0; i1 < m0; i1++)
                {
                    this.positions.Add(pts[i0, i1]);
                }
            }

            int n = n0 - 1;
            int m = m0 - 1;
            // A closed direction adds one more band of cells, whose far edge wraps back to row or
            // column 0 through the modulo below.
            if (closed0) n++;
            if (closed1) m++;

            for (int i0 = 0; i0 < n; i0++)
            {
                for (int i1 = 0; i1 < m; i1++)
                {
                    int p00 = index0 + i0 * m0 + i1;
                    // The modulo is only reached at the last column when closed1 is set. For an
                    // open grid, i1+1 is always less than m0.
                    int p10 = index0 + i0 * m0 + (i1 + 1) % m0;
                    int p01 = index0 + (i0 + 1) % n0 * m0 + i1;
                    int p11 = index0 + (i0 + 1) % n0 * m0 + (i1 + 1) % m0;

                    // Each cell is split along the p00–p11 diagonal into two triangles with the
                    // same winding.
                    this.triangleIndices.Add(p00);
                    this.triangleIndices.Add(p10);
                    this.triangleIndices.Add(p11);

                    this.triangleIndices.Add(p11);
                    this.triangleIndices.Add(p01);
                    this.triangleIndices.Add(p00);

                    if (this.nodeThickness != null)
                    {
                        // Six entries per cell, one per index just added, keeping thickness
                        // aligned with the triangle indices.
                        for (int j = 0; j < 6; j++)
                        {
                            this.nodeThickness.Add(0);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Method that adds a triangle by specific indices to the mesh
        /// </summary>
        /// <param name="index0">Index 0</param>
        /// <param name="index1">Index 1</param>
        /// <param name="index2">Index 2</param>
        public void Add(int index0, int index1, int index2)
        {
            // The indices are stored unchecked, so they must refer to positions that already exist
            // or are added before ToMesh.
            this.triangleIndices.Add(index0);
            this.triangleIndices.Add(index1);
            this.triangleIndices.Add(index2);
            if (this.nodeThickness != null)
            {
                for (int i = 0; i < 3; i++)
                {
                    this.nodeThickness.Add(0);
                }
            }
        }

        /// <summary>
        /// Method that adds a quad by specific indices to the mesh
        /// </summary>
        /// <param name="index0">Index 0</param>
        /// <param name="index1">Index 1</param>
        /// <param name="index2">Index 2</param>
        /// <param name="index3">Index 3</param>
        public void AddQuad(int index0, int index1, int index2, int index3)
        {
            // Splits the quad along the index0–index2 diagonal; the corners should be given in
            // order around the quad.
            this.triangleIndices.Add(index0);
            this.triangleIndices.Add(index1);
            this.triangleIndices.Add(index2);
            this.triangleIndices.Add(index2);
            this.triangleIndices.Add(index3);
            this.triangleIndices.Add(index0);
            if (this.nodeThickness != null)
            {
                for (int i = 0; i < 6; i++)
                {
                    this.nodeThickness.Add(0);
                }
            }
        }

        /// <summary>
        /// Method that adds a triangle by specific points to the mesh
        /// </summary>
        /// <param name="p1">Point 1</param>
        /// <param name="p2">Point 2</param>
        /// <param name="p3">Point 3</param>
        /// <param name="th1">Thickness 1</param>
        /// <param name="th2">Thickness 2</param>
        /// <param name="th3">Thickness 3</param>
        public void Add(Point3D p1, Point3D p2, Point3D p3, double th1 = 0, double th2 = 0, double th3 = 0)
        {
            // New points are always appended, so a shared corner between calls is duplicated
            // rather than reused.
            int firstPoint = this.Positions.Count;
            this.positions.Add(p1);
            this.positions.Add(p2);
            this.positions.Add(p3);
            this.triangleIndices.Add(firstPoint);
            this.triangleIndices.Add(firstPoint + 1);
            this.triangleIndices.Add(firstPoint + 2);
            if (this.nodeThickness != null)
            {
                this.nodeThickness.Add(th1);
                this.nodeThickness.Add(th2);
                this.nodeThickness.Add(th3);
            }
        }

        /// <summary>
        /// Method that adds a quad by specific points to the mesh
        /// </summary>
        /// <param name="p1">Point 1</param>
        /// <param name="p2">Point 2</param>
        /// <param name="p3">Point 3</param>
        /// <param name="p4">Point 4</param>
        /// <param name="th1">Thickness 1</param>
        /// <param name="th2">Thickness 2</param>
        /// <param name="th3">Thickness 3</param>
        /// <param name="th4">Thickness 4</param>
        public void AddQuad(Point3D p1, Point3D p2, Point3D p3, Point3D p4, double th1 = 0, double th2 = 0,
                            double th3 = 0, double th4 = 0)
        {
            int firstPoint = this.Positions.Count;
            this.positions.Add(p1);
            this.positions.Add(p2);
            this.positions.Add(p3);
            this.positions.Add(p4);
            this.triangleIndices.Add(firstPoint);
            this.triangleIndices.Add(firstPoint + 1);
            this.triangleIndices.Add(firstPoint + 2);
            this.triangleIndices.Add(firstPoint + 2);
            this.triangleIndices.Add(firstPoint + 3);
            this.triangleIndices.Add(firstPoint);
            // Thickness is stored per triangle index, so th3 and th1 repeat at the shared diagonal
            // corners, matching the index order 0,1,2,2,3,0.
            if (this.NodeThickness != null)
            {
                this.NodeThickness.Add(th1);
                this.NodeThickness.Add(th2);
                this.NodeThickness.Add(th3);
                this.NodeThickness.Add(th3);
                this.NodeThickness.Add(th4);
                this.NodeThickness.Add(th1);
            }
        }
    }
}
