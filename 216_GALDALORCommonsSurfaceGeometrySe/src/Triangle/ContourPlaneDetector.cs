/*
 * Fits a plane to a 3D contour and builds a rigid 4x4 transform that moves the contour into the XY
 * plane, so it can be handled in 2D and points can be mapped back afterwards. The constructor
 * computes the normal with Newell's method, builds an orthonormal frame from the first edge and
 * the normal, centres it on the centroid, and stores the matrix. ApplyProjectionMatrix and
 * ApplyInverseProjection then use that matrix. When the contour has fewer than three points or no
 * usable normal, the matrix is null and both methods return their input unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OBBEBEX.One.Geometry;

namespace GALDALOR.Commons.SurfaceGeometry.Services.Triangle
{
    public class ContourPlaneDetector
    {
        /// <summary>
        /// This is the squared length below which the first edge, once its normal part is removed,
        /// counts as parallel to the normal and is replaced by a fallback axis.
        /// </summary>
        private const double MinimumLengthSquare = 1e-20;

        /// <summary>
        /// This is the length below which the Newell sum counts as zero, as it does for collinear
        /// points, so that no plane is returned.
        /// </summary>
        private const double MinimumNormalLength = 1e-10;

        public double[,] ProjectionMatrixToXy { get; }
        public Vector3DS Normal { get; private set; } 

        public ContourPlaneDetector(List<Point3D> contourPoints)
        {
            // When no plane is found, the matrix is null and Normal keeps its default value.
            this.ProjectionMatrixToXy = this.GetProjectionMatrixToXY(contourPoints, out var normal);
            this.Normal = normal;
        }

        public Point3DS ApplyProjectionMatrix(Point3DS point)
        {
            var matrix = this.ProjectionMatrixToXy;
            if (matrix == null || matrix.GetLength(0) != 4 || matrix.GetLength(1) != 4)
            {
                return point;
            }

            // The rows are the X axis, the Y axis and the normal, each with a translation that
            // moves the centroid to the origin. The resulting Z is therefore the signed distance
            // from the plane, which is near zero for points on the contour.
            double x = matrix[0, 0] * point.X + matrix[0, 1] * point.Y + matrix[0, 2] * point.Z + matrix[0, 3];
            double y = matrix[1, 0] * point.X + matrix[1, 1] * point.Y + matrix[1, 2] * point.Z + matrix[1, 3];
            double z = matrix[2, 0] * point.X + matrix[2, 1] * point.Y + matrix[2, 2] * point.Z + matrix[2, 3];

            return new Point3DS(x, y, z);
        }

        public Point3DS ApplyInverseProjection(Point3DS point)
        {
            var matrix = this.ProjectionMatrixToXy;
            if (matrix == null || matrix.GetLength(0) != 4 || matrix.GetLength(1) != 4)
            {
                return point;
            }

            // Get the 3x3 rotation part of the matrix (upper-left corner)
            double r11 = matrix[0, 0], r12 = matrix[0, 1], r13 = matrix[0, 2];
            double r21 = matrix[1, 0], r22 = matrix[1, 1], r23 = matrix[1, 2];
            double r31 = matrix[2, 0], r32 = matrix[2, 1], r33 = matrix[2, 2];

            // Get the translation part
            double tx = matrix[0, 3];
            double ty = matrix[1, 3];
            double tz = matrix[2, 3];

            // Subtract translation
            double x = point.X - tx;
            // The forward map rotates and then translates, so the inverse removes the translation
            // first and rotates back last. Because the rows are orthonormal, the transpose gives
            // back the original point.
            double y = point.Y - ty;
            double z = point.Z - tz;

            // Apply inverse rotation using the transpose of the rotation matrix
            double xInverse = r11 * x + r21 * y + r31 * z;
            double yInverse = r12 * x + r22 * y + r32 * z;
            double zInverse = r13 * x + r23 * y + r33 * z;

            return new Point3DS(xInverse, yInverse, zInverse);
        }

        private double[,] GetProjectionMatrixToXY(List<Point3D> contourPoints, out Vector3DS normal)
        {
            normal = default;
            // A null result makes both Apply methods pass points through unchanged.
            if (contourPoints == null || contourPoints.Count < 3)
            {
                return null;
            }

            var planeNormal = CalculatePlaneNormal(contourPoints);
            if (!planeNormal.HasValue)
            {
                return null;
            }

            normal = planeNormal.Value;
            // The normal is made unit length so that the dot products below are true projections
            // and the matrix rows are unit vectors.
            normal.Normalize();
            //the centroid
            var origin = new Point3D(contourPoints.Average(p => p.X), contourPoints.Average(p => p.Y), contourPoints.Average(p => p.Z));

            //axis X
            Vector3DS xAxisCandidate = new Vector3DS(
                contourPoints[1].X - contourPoints[0].X,
                contourPoints[1].Y - contourPoints[0].Y,
                contourPoints[1].Z - contourPoints[0].Z);
            xAxisCandidate.Normalize();

            // This Gram-Schmidt step removes the part of the edge that lies along the normal, so
            // the X axis stays in the plane. Example: with normal (0,0,1) and edge
            // (0.707,0,0.707), dot is 0.707, the result is (0.707,0,0), and it becomes (1,0,0)
            // after normalizing.
            double dot = xAxisCandidate.X * normal.X + xAxisCandidate.Y * normal.Y + xAxisCandidate.Z * normal.Z;
            xAxisCandidate = new Vector3DS(
                xAxisCandidate.X - dot * normal.X,
                xAxisCandidate.Y - dot * normal.Y,
                xAxisCandidate.Z - dot * normal.Z
            );

            // Nearly nothing is left when the first edge runs along the normal.
            if (xAxisCandidate.LengthSquared < MinimumLengthSquare)
            {
                // A world axis is projected onto the plane: X is used, or Y when |nx| >= 0.9, so
                // the chosen axis is never close to the normal. Example: with normal (1,0,0) the Y
                // branch gives (0,1,0).
                xAxisCandidate = Math.Abs(normal.X) < 0.9
                    ? new Vector3DS(1 - normal.X * normal.X, -normal.X * normal.Y, -normal.X * normal.Z)
                    : new Vector3DS(-normal.Y * normal.X, 1 - normal.Y * normal.Y, -normal.Y * normal.Z);
            }
            xAxisCandidate.Normalize();

            //axis Y
            var yAxis = new Vector3DS(
                normal.Y * xAxisCandidate.Z - normal.Z * xAxisCandidate.Y,
                normal.Z * xAxisCandidate.X - normal.X * xAxisCandidate.Z,
                normal.X * xAxisCandidate.Y - normal.Y * xAxisCandidate.X
            );
            // The cross product normal × X gives a right-handed frame in which the normal becomes
            // Z.
            yAxis.Normalize();

            //basis matrix
            var basisMatrix = new double[,]
            {
                { xAxisCandidate.X, xAxisCandidate.Y, xAxisCandidate.Z, -(
                    xAxisCandidate.X * origin.X +
                    xAxisCandidate.Y * origin.Y +
                    xAxisCandidate.Z * origin.Z) },
                { yAxis.X, yAxis.Y, yAxis.Z, -(
                    yAxis.X * origin.X +
                    yAxis.Y * origin.Y +
                    yAxis.Z * origin.Z) },
                { normal.X, normal.Y, normal.Z, -(
                    normal.X * origin.X +
                    normal.Y * origin.Y +
                    normal.Z * origin.Z) },
                { 0, 0, 0, 1 }
            };

            return basisMatrix;

        }

        /// <summary>
        /// Newell's method sums over every edge, including the closing edge. The vector's length is
        /// twice the polygon's area and its sign follows the winding. Example: the square
        /// (0,0,0),(1,0,0),(1,1,0),(0,1,0) gives nz = 0+0+2+0 = 2.
        /// </summary>
        private static Vector3DS? CalculatePlaneNormal(List<Point3D> contourPoints)
        {
            if (contourPoints.Count < 3)
            {
                return null;
            }

            double nx = 0, ny = 0, nz = 0;
            for (int i = 0; i < contourPoints.Count; i++)
            {
                var start = contourPoints[i];
                // The modulo wraps the last point back to the first, which closes the loop.
                var end = contourPoints[(i + 1) % contourPoints.Count];
                nx += (start.Y - end.Y) * (start.Z + end.Z);
                ny += (start.Z - end.Z) * (start.X + end.X);
                nz += (start.X - end.X) * (start.Y + end.Y);
            }

            var normalLength = Math.Sqrt(nx * nx + ny * ny + nz * nz);
            // Collinear or coincident points produce a near-zero sum, so null is returned.
            if (normalLength < MinimumNormalLength)
            {
                return null;
            }

            return new Vector3DS(nx, ny, nz);
        }
    }
}
