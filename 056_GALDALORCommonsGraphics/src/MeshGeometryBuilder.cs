/*
 * Collects vertex positions, optional per-vertex normals and texture coordinates, and triangle
 * indices in parallel lists, then wraps them in a MeshGeometry. Each Add method takes the current
 * position count as the base index for the vertices it appends, so indices stay correct when
 * several shapes go into one mesh. Grid-shaped input (spheres, ellipsoids, regular meshes) goes
 * through AddGrid, which writes vertices row by row and two triangles per cell. Polygons and
 * appended meshes go through AddVertices, which gives all of their vertices one flat normal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OBBEBEX.One.Geometry;

namespace GALDALOR.Commons.Graphics
{
    /// <summary>
    /// Collects triangles, with normals and texture coordinates when asked for, and hands them
    /// to a <see cref="MeshGeometry"/>.
    /// </summary>
    public class MeshGeometryBuilder
    {
        private readonly List<Point3D> positions = new List<Point3D>();
        /// <summary>
        /// Null unless normals are requested; every adder checks for null before writing, and
        /// ToMeshGeometry passes the null on.
        /// </summary>
        private readonly List<Vector3D> normals;
        /// <summary>
        /// Null unless texture coordinates are requested; each adder checks for null before
        /// writing, and the null reaches ToMeshGeometry just as for normals.
        /// </summary>
        private readonly List<Point> textureCoordinates;
        private readonly List<int> triangleIndices = new List<int>();

        public MeshGeometryBuilder(bool hasNormals = true, bool hasTextureCoordinates = false)
        {
            if (hasNormals)
            {
                normals = new List<Vector3D>();
            }

            if (hasTextureCoordinates)
            {
                textureCoordinates = new List<Point>();
            }
        }

        /// <summary>
        /// Adds a sphere: <paramref name="divisions"/> steps around the axis and half as many
        /// from pole to pole. Normals point outwards; u runs around, v from the top pole down.
        /// </summary>
        public void AddSphere(Point3D center, double diameter, int divisions)
        {
            double radius = diameter / 2;
            int around = divisions;
            // At least one step pole to pole; with 20 divisions there are 10 steps down and 11
            // rows of 21 points.
            int down = Math.Max(divisions / 2, 1);
            var points = new Point3D[down + 1, around + 1];
            var pointNormals = new Vector3D[down + 1, around + 1];
            var uvs = new Point[down + 1, around + 1];
            for (int i = 0; i <= down; i++)
            {
                // phi runs from 0 at the +Z pole to pi at the -Z pole.
                double phi = Math.PI * i / down;
                for (int j = 0; j <= around; j++)
                {
                    // The last column at theta = 2 pi repeats the first column's positions, so u
                    // can reach 1 and the sphere closes without joining the grid.
                    double theta = 2 * Math.PI * j / around;
                    // n is a unit vector, so it serves directly as the outward normal and, scaled,
                    // as the offset from the center.
                    var n = new Vector3D(Math.Sin(phi) * Math.Cos(theta), Math.Sin(phi) * Math.Sin(theta), Math.Cos(phi));
                    points[i, j] = center + n * radius;
                    pointNormals[i, j] = n;
                    uvs[i, j] = new Point((double)j / around, (double)i / down);
                }
            }

            AddGrid(points, pointNormals, uvs, false, false);
        }

        /// <summary>
        /// Adds an ellipsoid with the radii along x, y and z, as the sphere is built.
        /// </summary>
        public void AddEllipsoid(Point3D center, double radiusX, double radiusY, double radiusZ, int divisions)
        {
            int around = divisions;
            int down = Math.Max(divisions / 2, 1);
            var points = new Point3D[down + 1, around + 1];
            var pointNormals = new Vector3D[down + 1, around + 1];
            var uvs = new Point[down + 1, around + 1];
            for (int i = 0; i <= down; i++)
            {
                double phi = Math.PI * i / down;
                for (int j = 0; j <= around; j++)
                {
                    double theta = 2 * Math.PI * j / around;
                    var n = new Vector3D(Math.Sin(phi) * Math.Cos(theta), Math.Sin(phi) * Math.Sin(theta), Math.Cos(phi));
                    points[i, j] = new Point3D(center.X + n.X * radiusX, center.Y + n.Y * radiusY, center.Z + n.Z * radiusZ);
                    // Dividing by each radius gives the surface normal of the stretched shape;
                    // with radii 2, 1, 1 and n = (1, 0, 0), the point is (2, 0, 0) and the normal
                    // is (0.5, 0, 0), which normalizes to (1, 0, 0). The 1e-12 floor keeps a zero
                    // radius from dividing by zero.
                    pointNormals[i, j] = new Vector3D(n.X / Math.Max(radiusX, 1e-12), n.Y / Math.Max(radiusY, 1e-12), n.Z / Math.Max(radiusZ, 1e-12)).Normalized();
                    uvs[i, j] = new Point((double)j / around, (double)i / down);
                }
            }

            AddGrid(points, pointNormals, uvs, false, false);
        }

        /// <summary>
        /// Adds a grid of points as two triangles per cell; a closed direction also joins its
        /// last row (or column) to the first. Texture coordinates are added only when given.
        /// </summary>
        public void AddRegularMesh(Point3D[,] points, Point[,] texCoords, bool closed0, bool closed1)
        {
            // Normals are computed from the grid only when the builder keeps them.
            Vector3D[,] gridNormals = normals != null ? GridNormals(points) : null;
            AddGrid(points, gridNormals, texCoords, closed0, closed1);
        }

        /// <summary>
        /// Adds the quadrilaterals between neighbouring rows and columns of the points.
        /// </summary>
        public void AddRegularMesh(Point3D[,] points)
        {
            AddRegularMesh(points, null, false, false);
        }

        /// <summary>
        /// Adds a flat convex polygon through its corner points, as a triangle fan.
        /// </summary>
        public void AddPolygon(params Point3D[] points)
        {
            AddPolygon(points, null, TriangulationMethod.TriangleFan);
        }

        /// <summary>
        /// Adds a flat polygon split into triangles by the method; the normal is that of its first three points.
        /// </summary>
        public void AddPolygon(IList<Point3D> points, IList<Point> texCoords, TriangulationMethod method)
        {
            // The base index: vertex k of this polygon will be at first + k.
            int first = positions.Count;
            // Every vertex of the polygon gets the same normal, taken from its first three points.
            AddVertices(points, texCoords);
            int n = points.Count;
            switch (method)
            {
                case TriangulationMethod.None:
                    // Each separate triple is one triangle; when the count is not a multiple of
                    // three, the last one or two points are added as vertices but get no triangle.
                    for (int i = 0; i + 2 < n; i += 3)
                    {
                        triangleIndices.AddRange(new[] { first + i, first + i + 1, first + i + 2 });
                    }

                    break;
                case TriangulationMethod.TriangleStrip:
                    for (int i = 0; i + 2 < n; i++)
                    {
                        // Odd steps swap the first two indices so every triangle keeps the same
                        // winding; points 0 to 3 give (0, 1, 2) and (2, 1, 3).
                        triangleIndices.AddRange(i % 2 == 0 ? new[] { first + i, first + i + 1, first + i + 2 } : new[] { first + i + 1, first + i, first + i + 2 });
                    }

                    break;
                case TriangulationMethod.CenteredTriangleFan:
                    var center = new Point3D(points.Average(p => p.X), points.Average(p => p.Y), points.Average(p => p.Z));
                    // The average point is added as an extra vertex after the polygon's own, so
                    // its index is first + n; when texture coordinates are given, it gets their
                    // average too.
                    int centerIndex = positions.Count;
                    AddVertices(new[] { center }, texCoords == null ? null : new[] { new Point(texCoords.Average(p => p.X), texCoords.Average(p => p.Y)) });
                    for (int i = 0; i < n; i++)
                    {
                        // The modulo joins the last corner back to the first, so a square gives
                        // four triangles around its center.
                        triangleIndices.AddRange(new[] { centerIndex, first + i, first + ((i + 1) % n) });
                    }

                    break;
                default:
                    // Used for TriangleFan and any other value: n - 2 triangles from the first
                    // corner, so a pentagon gives (0, 1, 2), (0, 2, 3) and (0, 3, 4).
                    for (int i = 1; i + 1 < n; i++)
                    {
                        triangleIndices.AddRange(new[] { first, first + i, first + i + 1 });
                    }

                    break;
            }
        }

        /// <summary>
        /// Adds the triangles of a mesh (positions and three indices per triangle).
        /// </summary>
        public void Append(IList<Point3D> meshPositions, IList<int> meshTriangleIndices)
        {
            int first = positions.Count;
            AddVertices(meshPositions, null);
            // Incoming indices are shifted by the base; if the builder already holds 8 positions,
            // the mesh's index 0 becomes 8.
            triangleIndices.AddRange(meshTriangleIndices.Select(i => first + i));
        }

        private void AddVertices(IList<Point3D> points, IList<Point> uvs)
        {
            positions.AddRange(points);
            if (normals != null)
            {
                // With fewer than three points there is no cross product, so +Z is used.
                var normal = points.Count >= 3 ? Vector3D.CrossProduct(points[1] - points[0], points[2] - points[0]) : new Vector3D(0, 0, 1);
                normal.Normalize();
                normals.AddRange(points.Select(p => normal));
            }

            if (textureCoordinates != null)
            {
                // Missing coordinates are filled with (0, 0), one per point, so the texture list
                // keeps pace with the positions.
                textureCoordinates.AddRange(uvs ?? points.Select(p => new Point(0, 0)).ToList());
            }
        }

        public MeshGeometry ToMeshGeometry(IGraphicsFactory factory)
        {
            var mesh = new MeshGeometry(factory);
            // Can be called after any number of adds; lists that were not requested reach the
            // vertex buffer as null.
            mesh.VertexBuffer = new VertexBuffer(factory) { Positions = positions, Normals = normals, TextureCoordinates = textureCoordinates };
            mesh.TriangleIndices = new IndexBuffer(factory) { Indices = triangleIndices };
            return mesh;
        }

        private void AddGrid(Point3D[,] points, Vector3D[,] pointNormals, Point[,] uvs, bool closed0, bool closed1)
        {
            int rows = points.GetLength(0);
            int columns = points.GetLength(1);
            // Point (i, j) is stored at first + i * columns + j.
            int first = positions.Count;
            for (int i = 0; i < rows; i++)
            {
                for (int j = 0; j < columns; j++)
                {
                    positions.Add(points[i, j]);
                    if (normals != null)
                    {
                        normals.Add(pointNormals[i, j]);
                    }

                    if (textureCoordinates != null && uvs != null)
                    {
                        textureCoordinates.Add(uvs[i, j]);
                    }
                }
            }

            // Triangles (i, j), (i + 1, j), (i, j + 1) face along (next row - row) x (next column - column).
            int cellRows = closed0 ? rows : rows - 1;
            // A closed direction adds one more cell, and the modulo below makes it wrap to index
            // 0; an open 2-by-5 grid has 1 by 4 cells, or 8 triangles.
            int cellColumns = closed1 ? columns : columns - 1;
            for (int i = 0; i < cellRows; i++)
            {
                int i1 = (i + 1) % rows;
                for (int j = 0; j < cellColumns; j++)
                {
                    int j1 = (j + 1) % columns;
                    int p00 = first + i * columns + j;
                    int p01 = first + i * columns + j1;
                    int p10 = first + i1 * columns + j;
                    int p11 = first + i1 * columns + j1;
                    // Both triangles of a cell share the diagonal p10 to p01 and have the same
                    // winding.
                    triangleIndices.AddRange(new[] { p00, p10, p01, p10, p11, p01 });
                }
            }
        }

        private static Vector3D[,] GridNormals(Point3D[,] points)
        {
            int rows = points.GetLength(0);
            int columns = points.GetLength(1);
            var result = new Vector3D[rows, columns];
            for (int i = 0; i < rows; i++)
            {
                for (int j = 0; j < columns; j++)
                {
                    // Central differences inside the grid, one-sided at the edges through
                    // clamping; in a 2-by-2 grid every point uses the same two edges, so the whole
                    // quad gets one flat normal.
                    var alongRows = points[Math.Min(i + 1, rows - 1), j] - points[Math.Max(i - 1, 0), j];
                    var alongColumns = points[i, Math.Min(j + 1, columns - 1)] - points[i, Math.Max(j - 1, 0)];
                    // Rows crossed with columns matches the facing of the triangles AddGrid
                    // builds.
                    var n = Vector3D.CrossProduct(alongRows, alongColumns);
                    n.Normalize();
                    result[i, j] = n;
                }
            }

            return result;
        }
    }
}
