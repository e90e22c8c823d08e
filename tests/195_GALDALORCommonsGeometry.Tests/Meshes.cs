/*
 * Builds closed triangle meshes with outward normals as inputs for the geometry tests: an
 * axis-aligned box from two corners, and a latitude-longitude unit sphere from a grid of points.
 */
using System;
using GALDALOR.Sesam.Commons.Geometry.Evaluation;
using OBBEBEX.One.Geometry;

namespace GALDALOR.Commons.Geometry.Tests
{
    /// <summary>
    /// Closed meshes with outward normals for the tests.
    /// </summary>
    internal static class Meshes
    {
        public static TriangularMesh3D Box(Point3D min, Point3D max)
        {
            // c maps corner flags to coordinates: 0 picks the min coordinate and 1 the max, so
            // c(1, 0, 1) is (max.X, min.Y, max.Z).
            Func<int, int, int, Point3D> c = (i, j, k) => new Point3D(i == 0 ? min.X : max.X, j == 0 ? min.Y : max.Y, k == 0 ? min.Z : max.Z);
            var builder = new TriangularMesh3DBuilder();
            // Faces in order: z min, z max, y min, y max, x min, x max; each quad's corner order
            // is set so that its normal points out of the box.
            builder.AddQuad(c(0, 0, 0), c(0, 1, 0), c(1, 1, 0), c(1, 0, 0));
            builder.AddQuad(c(0, 0, 1), c(1, 0, 1), c(1, 1, 1), c(0, 1, 1));
            builder.AddQuad(c(0, 0, 0), c(1, 0, 0), c(1, 0, 1), c(0, 0, 1));
            builder.AddQuad(c(0, 1, 0), c(0, 1, 1), c(1, 1, 1), c(1, 1, 0));
            builder.AddQuad(c(0, 0, 0), c(0, 0, 1), c(0, 1, 1), c(0, 1, 0));
            builder.AddQuad(c(1, 0, 0), c(1, 1, 0), c(1, 1, 1), c(1, 0, 1));
            return builder.ToMesh();
        }

        /// <summary>
        /// Unit sphere at the origin: rows of latitude from the south pole up, closed in longitude.
        /// </summary>
        public static TriangularMesh3D Sphere(int rows, int columns)
        {
            var points = new Point3D[rows, columns];
            for (int i = 0; i < rows; i++)
            {
                // theta runs from pi at the south pole (i = 0) to 0 at the north pole; rows must
                // be at least 2 so the divisor is not zero, and 181 rows give one-degree steps.
                double theta = Math.PI - Math.PI * i / (rows - 1);
                for (int j = 0; j < columns; j++)
                {
                    // phi stops one step short of 2 pi, so no column is repeated at the seam where
                    // the mesh is closed in longitude.
                    double phi = 2 * Math.PI * j / columns;
                    points[i, j] = new Point3D(Math.Sin(theta) * Math.Cos(phi), Math.Sin(theta) * Math.Sin(phi), Math.Cos(theta));
                }
            }

            var builder = new TriangularMesh3DBuilder();
            builder.AppendRegularMesh(points, false, true);
            return builder.ToMesh();
        }
    }
}
