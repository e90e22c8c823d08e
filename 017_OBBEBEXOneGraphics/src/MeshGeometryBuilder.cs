/*
 * Accumulates an indexed triangle mesh in parallel lists and turns it into a MeshGeometry. Every
 * add appends vertices through AddVertices or AddGrid, then appends index triples offset by the
 * vertex count before the call, so earlier geometry is never renumbered. Normals and texture
 * coordinates exist only if enabled in the constructor, and then each gets one entry per position.
 * ToMeshGeometry copies the lists, so later additions leave geometry that was already built
 * unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OBBEBEX.One.Geometry;

namespace OBBEBEX.One.Graphics
{
    /// <summary>
    /// How <see cref="MeshGeometryBuilder.AddPolygon"/> splits a polygon into triangles.
    /// </summary>
    public enum TriangulationMethod
    {
        /// <summary>Fan from the first point.</summary>
        TriangleFan,

        /// <summary>Strip through the points in order.</summary>
        TriangleStrip,

        /// <summary>Fan from the centre of the points.</summary>
        CenteredTriangleFan,

        /// <summary>The points are taken three by three as triangles.</summary>
        None
    }

    /// <summary>
    /// Collects triangles (positions, optional normals and texture coordinates) and builds a <see cref="MeshGeometry"/>.
    /// </summary>
    public class MeshGeometryBuilder
    {
        private readonly List<Point3D> positions = new List<Point3D>();
        private readonly List<Vector3D> normals;
        private readonly List<Point> textureCoordinates;
        private readonly List<int> triangleIndices = new List<int>();

        public MeshGeometryBuilder(bool hasNormals = true, bool hasTextureCoordinates = false)
        {
            if (hasNormals)
            {
                this.normals = new List<Vector3D>();
            }

            if (hasTextureCoordinates)
            {
                this.textureCoordinates = new List<Point>();
            }
        }

        public void AddSphere(Point3D center, double diameter, int divisions)
        {
            var radius = diameter / 2;
            // There are half as many latitude rows as columns, with at least one row. Divisions 8
            // gives phi in four steps over 0..π and a 5 × 9 grid whose last column, at theta 2π,
            // repeats the first.
            var down = Math.Max(divisions / 2, 1);
            var points = new Point3D[down + 1, divisions + 1];
            var pointNormals = new Vector3D[down + 1, divisions + 1];
            for (var i = 0; i <= down; i++)
            {
                var phi = Math.PI * i / down;
                for (var j = 0; j <= divisions; j++)
                {
                    var theta = 2 * Math.PI * j / divisions;
                    // n is the unit direction from the centre, so it is the exact normal. The
                    // first and last rows collapse onto the poles.
                    var n = new Vector3D(Math.Sin(phi) * Math.Cos(theta), Math.Sin(phi) * Math.Sin(theta), Math.Cos(phi));
                    points[i, j] = center + (n * radius);
                    pointNormals[i, j] = n;
                }
            }

            this.AddGrid(points, pointNormals);
        }

        /// <summary>
        /// Adds the quadrilaterals between neighbouring rows and columns of the points.
        /// </summary>
        public void AddRegularMesh(Point3D[,] points)
        {
            this.AddGrid(points, null);
        }

        public void AddPolygon(IList<Point3D> points, IList<Point> textureCoordinates, TriangulationMethod method)
        {
            var first = this.positions.Count;
            this.AddVertices(points, textureCoordinates);
            var n = points.Count;
            switch (method)
            {
                case TriangulationMethod.None:
                    // Points left over after the last full triple are added as vertices but used
                    // by no triangle.
                    for (var i = 0; i + 2 < n; i += 3)
                    {
                        this.triangleIndices.AddRange(new[] { first + i, first + i + 1, first + i + 2 });
                    }

                    break;
                case TriangulationMethod.TriangleStrip:
                    for (var i = 0; i + 2 < n; i++)
                    {
                        // Odd steps swap the first two indices so every strip triangle keeps the
                        // same winding; five points give (0,1,2), (2,1,3), (2,3,4).
                        this.triangleIndices.AddRange(i % 2 == 0 ? new[] { first + i, first + i + 1, first + i + 2 } : new[] { first + i + 1, first + i, first + i + 2 });
                    }

                    break;
                case TriangulationMethod.CenteredTriangleFan:
                    // Average throws on an empty list. The centre is appended after the points, so
                    // four points give centre c = first + 4 and triangles (c,0,1), (c,1,2),
                    // (c,2,3), (c,3,0).
                    var center = new Point3D(points.Average(p => p.X), points.Average(p => p.Y), points.Average(p => p.Z));
                    var centerIndex = this.positions.Count;
                    // The centre goes through AddVertices on its own, so it gets the (0,0,1)
                    // normal used for fewer than three points.
                    this.AddVertices(new[] { center }, textureCoordinates == null ? null : new[] { new Point(textureCoordinates.Average(p => p.X), textureCoordinates.Average(p => p.Y)) });
                    for (var i = 0; i < n; i++)
                    {
                        this.triangleIndices.AddRange(new[] { centerIndex, first + i, first + ((i + 1) % n) });
                    }

                    break;
                // TriangleFan and any other value end up here; five points give (0,1,2), (0,2,3),
                // (0,3,4) counted from first.
                default:
                    for (var i = 1; i + 1 < n; i++)
                    {
                        this.triangleIndices.AddRange(new[] { first, first + i, first + i + 1 });
                    }

                    break;
            }
        }

        /// <summary>
        /// Adds the triangles of a mesh (positions and three indices per triangle).
        /// </summary>
        public void Append(IList<Point3D> meshPositions, IList<int> meshTriangleIndices)
        {
            var first = this.positions.Count;
            this.AddVertices(meshPositions, null);
            // Indices are shifted by the vertices already present: with 10 positions, triangle
            // (0,1,2) becomes (10,11,12). Normals come from the mesh's first three points, and
            // texture coordinates are zero.
            this.triangleIndices.AddRange(meshTriangleIndices.Select(i => first + i));
        }

        public MeshGeometry ToMeshGeometry(IGraphicsFactory factory)
        {
            return new MeshGeometry(factory)
            {
                Vertices = new VertexCollection(factory) { Positions = this.positions.ToArray(), Normals = this.normals?.ToArray(), TextureCoordinates = this.textureCoordinates?.ToArray() },
                TriangleIndices = new IndexCollection(factory) { Indices = this.triangleIndices.ToArray() }
            };
        }

        /// <summary>
        /// Both properties expose the live lists. Changing them bypasses the normal and texture
        /// lists, which must stay the same length as positions.
        /// </summary>
        public IList<Point3D> Positions => this.positions;

        public IList<int> TriangleIndices => this.triangleIndices;

        /// <summary>
        /// Adds a polygon as a fan from its first point.
        /// </summary>
        public void AddPolygon(IList<Point3D> points)
        {
            this.AddPolygon(points, null, TriangulationMethod.TriangleFan);
        }

        /// <summary>
        /// Adds a round tube from point1 to point2 whose diameter changes from the first to the
        /// second end; an inner diameter above zero adds the inner wall of a hollow pipe.
        /// </summary>
        public void AddPipe(Point3D point1, Point3D point2, double innerDiameter1, double innerDiameter2, double diameter1, double diameter2, int thetaDiv)
        {
            this.AddTube(point1, point2, diameter1, diameter1, diameter2, diameter2, 0, thetaDiv);
            // The inner wall runs from point2 back to point1. If only one inner diameter is above
            // zero, it narrows to a point at the other end.
            if (innerDiameter1 > 0 || innerDiameter2 > 0)
            {
                this.AddTube(point2, point1, innerDiameter2, innerDiameter2, innerDiameter1, innerDiameter1, 0, thetaDiv);
            }
        }

        /// <summary>
        /// Adds one elliptic tube for each pair of points (start, end), with the width and height
        /// of each point's section and the section turned by its angle (radians) about the axis.
        /// </summary>
        public void AddPipes(IList<Point3D> points, IList<double> angles, IList<double> widths, IList<double> heights, int thetaDiv)
        {
            // Points are read in pairs (0,1), (2,3) and so on; an odd last point is ignored, and
            // only the start point's angle is used.
            for (var i = 0; i + 1 < points.Count; i += 2)
            {
                this.AddTube(points[i], points[i + 1], widths[i], heights[i], widths[i + 1], heights[i + 1], angles[i], thetaDiv);
            }
        }

        private void AddTube(Point3D point1, Point3D point2, double width1, double height1, double width2, double height2, double angle, int thetaDiv)
        {
            var axis = point2 - point1;
            // A zero-length axis adds nothing, which also avoids normalizing a zero vector.
            if (axis.LengthSquared <= 0)
            {
                return;
            }

            axis.Normalize();
            // The helper is the X axis unless the axis lies close to X, which keeps the cross
            // product well away from zero. u and v are then unit vectors perpendicular to the axis
            // and to each other.
            var helper = Math.Abs(axis.X) < 0.9 ? new Vector3D(1, 0, 0) : new Vector3D(0, 1, 0);
            var u = Vector3D.CrossProduct(axis, helper).Normalized();
            var v = Vector3D.CrossProduct(axis, u).Normalized();
            var points = new Point3D[2, thetaDiv + 1];
            var pointNormals = new Vector3D[2, thetaDiv + 1];
            for (var j = 0; j <= thetaDiv; j++)
            {
                // angle shifts where the columns start around the section. Half-widths stay along
                // u and half-heights along v, and column thetaDiv lands on column 0, closing the
                // seam.
                var theta = angle + (2 * Math.PI * j / thetaDiv);
                var direction = (Math.Cos(theta) * u) + (Math.Sin(theta) * v);
                points[0, j] = point1 + (Math.Cos(theta) * width1 / 2 * u) + (Math.Sin(theta) * height1 / 2 * v);
                points[1, j] = point2 + (Math.Cos(theta) * width2 / 2 * u) + (Math.Sin(theta) * height2 / 2 * v);
                pointNormals[0, j] = direction;
                pointNormals[1, j] = direction;
            }

            this.AddGrid(points, pointNormals);
        }

        private void AddVertices(IList<Point3D> points, IList<Point> uvs)
        {
            var first = this.positions.Count;
            this.positions.AddRange(points);
            if (this.normals != null)
            {
                // flat normal of the first three points
                var normal = points.Count >= 3 ? Vector3D.CrossProduct(points[1] - points[0], points[2] - points[0]) : new Vector3D(0, 0, 1);
                // Example: points (0,0,0), (1,0,0), (0,1,0) give (1,0,0) × (0,1,0) = (0,0,1), and
                // every point added in this call gets that same normal.
                normal.Normalize();
                this.normals.AddRange(points.Select(p => normal));
            }

            if (this.textureCoordinates != null)
            {
                // Missing uvs become (0,0) for each point. Supplied uvs must have one entry per
                // point, or the lists fall out of step.
                this.textureCoordinates.AddRange(uvs ?? points.Select(p => new Point(0, 0)).ToList());
            }
        }

        private void AddGrid(Point3D[,] points, Vector3D[,] pointNormals)
        {
            var rows = points.GetLength(0);
            var columns = points.GetLength(1);
            var first = this.positions.Count;
            for (var i = 0; i < rows; i++)
            {
                for (var j = 0; j < columns; j++)
                {
                    this.positions.Add(points[i, j]);
                    // Given normals are copied. Otherwise the normal is the cross product of the
                    // differences to the neighbours down the rows and across the columns, clamped
                    // at the grid borders.
                    this.normals?.Add(pointNormals != null ? pointNormals[i, j] : Vector3D.CrossProduct(points[Math.Min(i + 1, rows - 1), j] - points[Math.Max(i - 1, 0), j], points[i, Math.Min(j + 1, columns - 1)] - points[i, Math.Max(j - 1, 0)]));
                    // Coordinates run from 0 to 1 across columns and rows, and Max(…,1) avoids
                    // dividing by zero for a single row or column; three columns give u 0, 0.5, 1.
                    this.textureCoordinates?.Add(new Point((double)j / Math.Max(columns - 1, 1), (double)i / Math.Max(rows - 1, 1)));
                }
            }

            for (var i = 0; i + 1 < rows; i++)
            {
                for (var j = 0; j + 1 < columns; j++)
                {
                    var p00 = first + (i * columns) + j;
                    var p10 = p00 + columns;
                    // Positions are stored row by row, so each cell makes two triangles from its
                    // four corners. With 4 columns and first 0, cell (0,0) gives (0,4,1) and
                    // (4,5,1).
                    this.triangleIndices.AddRange(new[] { p00, p10, p00 + 1, p10, p10 + 1, p00 + 1 });
                }
            }
        }
    }
}
