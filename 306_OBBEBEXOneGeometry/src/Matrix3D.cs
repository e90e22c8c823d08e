using System;

namespace OBBEBEX.One.Geometry
{
    /// <summary>
    /// Affine 3D transform acting on row vectors: p' = p * M, the offset being the last row.
    /// The default value is the identity (the diagonal is stored as its difference from one).
    /// </summary>
    public struct Matrix3D
    {
        private double d11, m12, m13;
        private double m21, d22, m23;
        private double m31, m32, d33;
        private double offsetX, offsetY, offsetZ;

        public static readonly Matrix3D Identity = new Matrix3D();

        /// <summary>
        /// Takes the sixteen cells in row order; the fourth column (m14, m24, m34, m44) is not
        /// held, since only affine transforms are represented.
        /// </summary>
        public Matrix3D(double m11, double m12, double m13, double m14,
                        double m21, double m22, double m23, double m24,
                        double m31, double m32, double m33, double m34,
                        double offsetX, double offsetY, double offsetZ, double m44)
        {
            d11 = m11 - 1; this.m12 = m12; this.m13 = m13;
            this.m21 = m21; d22 = m22 - 1; this.m23 = m23;
            this.m31 = m31; this.m32 = m32; d33 = m33 - 1;
            this.offsetX = offsetX; this.offsetY = offsetY; this.offsetZ = offsetZ;
        }

        public double M11 { get { return d11 + 1; } set { d11 = value - 1; } }
        public double M12 { get { return m12; } set { m12 = value; } }
        public double M13 { get { return m13; } set { m13 = value; } }
        public double M21 { get { return m21; } set { m21 = value; } }
        public double M22 { get { return d22 + 1; } set { d22 = value - 1; } }
        public double M23 { get { return m23; } set { m23 = value; } }
        public double M31 { get { return m31; } set { m31 = value; } }
        public double M32 { get { return m32; } set { m32 = value; } }
        public double M33 { get { return d33 + 1; } set { d33 = value - 1; } }
        public double OffsetX { get { return offsetX; } set { offsetX = value; } }
        public double OffsetY { get { return offsetY; } set { offsetY = value; } }
        public double OffsetZ { get { return offsetZ; } set { offsetZ = value; } }
        // The fourth column of an affine transform.
        public double M14 => 0;
        public double M24 => 0;
        public double M34 => 0;
        public double M44 => 1;

        public static Matrix3D Translation(Vector3D v)
        {
            return Translation(v.x, v.y, v.z);
        }

        public static Matrix3D Translation(double dx, double dy, double dz)
        {
            return new Matrix3D(1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, dx, dy, dz, 1);
        }

        public static Matrix3D Scaling(double sx, double sy, double sz)
        {
            return new Matrix3D(sx, 0, 0, 0, 0, sy, 0, 0, 0, 0, sz, 0, 0, 0, 0, 1);
        }

        /// <summary>
        /// Matrix whose rows are the three axis vectors, so local (1,0,0) maps to vx, and so on,
        /// then moved by the offset.
        /// </summary>
        public static Matrix3D FromVectorsAndOffset(Vector3D vx, Vector3D vy, Vector3D vz, Vector3D offset)
        {
            return new Matrix3D(vx.x, vx.y, vx.z, 0, vy.x, vy.y, vy.z, 0, vz.x, vz.y, vz.z, 0, offset.x, offset.y, offset.z, 1);
        }

        public bool IsIdentity
        {
            get
            {
                return d11 == 0 && m12 == 0 && m13 == 0 && m21 == 0 && d22 == 0 && m23 == 0 &&
                       m31 == 0 && m32 == 0 && d33 == 0 && offsetX == 0 && offsetY == 0 && offsetZ == 0;
            }
        }

        public double Determinant
        {
            get
            {
                return M11 * (M22 * M33 - m23 * m32) - m12 * (m21 * M33 - m23 * m31) + m13 * (m21 * m32 - M22 * m31);
            }
        }

        public Point3D Transform(Point3D p)
        {
            return new Point3D(
                p.x * M11 + p.y * m21 + p.z * m31 + offsetX,
                p.x * m12 + p.y * M22 + p.z * m32 + offsetY,
                p.x * m13 + p.y * m23 + p.z * M33 + offsetZ);
        }

        public Vector3D Transform(Vector3D v)
        {
            return new Vector3D(
                v.x * M11 + v.y * m21 + v.z * m31,
                v.x * m12 + v.y * M22 + v.z * m32,
                v.x * m13 + v.y * m23 + v.z * M33);
        }

        /// <summary>
        /// The transform that undoes this one; throws when the matrix is singular.
        /// </summary>
        public Matrix3D Inverse()
        {
            double det = Determinant;
            if (det == 0)
            {
                throw new InvalidOperationException("Matrix3D is not invertible.");
            }

            double i11 = (M22 * M33 - m23 * m32) / det;
            double i12 = (m13 * m32 - m12 * M33) / det;
            double i13 = (m12 * m23 - m13 * M22) / det;
            double i21 = (m23 * m31 - m21 * M33) / det;
            double i22 = (M11 * M33 - m13 * m31) / det;
            double i23 = (m13 * m21 - M11 * m23) / det;
            double i31 = (m21 * m32 - M22 * m31) / det;
            double i32 = (m12 * m31 - M11 * m32) / det;
            double i33 = (M11 * M22 - m12 * m21) / det;
            // The offset row of the inverse is minus the offset carried through the inverse 3x3.
            double ox = -(offsetX * i11 + offsetY * i21 + offsetZ * i31);
            double oy = -(offsetX * i12 + offsetY * i22 + offsetZ * i32);
            double oz = -(offsetX * i13 + offsetY * i23 + offsetZ * i33);
            return new Matrix3D(i11, i12, i13, 0, i21, i22, i23, 0, i31, i32, i33, 0, ox, oy, oz, 1);
        }

        public static Matrix3D Inverse(Matrix3D m)
        {
            return m.Inverse();
        }

        public void Invert()
        {
            this = Inverse();
        }

        /// <summary>
        /// Two matrices are equal when all their cells are.
        /// </summary>
        public static bool operator ==(Matrix3D a, Matrix3D b)
        {
            return a.Equals(b);
        }

        public static bool operator !=(Matrix3D a, Matrix3D b)
        {
            return !a.Equals(b);
        }

        /// <summary>
        /// The transform applying a first, then b.
        /// </summary>
        public static Matrix3D operator *(Matrix3D a, Matrix3D b)
        {
            Point3D o = b.Transform(new Point3D(a.offsetX, a.offsetY, a.offsetZ));
            Vector3D r1 = b.Transform(new Vector3D(a.M11, a.m12, a.m13));
            Vector3D r2 = b.Transform(new Vector3D(a.m21, a.M22, a.m23));
            Vector3D r3 = b.Transform(new Vector3D(a.m31, a.m32, a.M33));
            return new Matrix3D(r1.x, r1.y, r1.z, 0, r2.x, r2.y, r2.z, 0, r3.x, r3.y, r3.z, 0, o.x, o.y, o.z, 1);
        }

        /// <summary>
        /// The rotation the quaternion stands for (points are row vectors, as in <see cref="Transform(Point3D)"/>).
        /// </summary>
        /// <summary>
        /// Rotation by the angle (degrees) about the axis through the centre.
        /// </summary>
        public static Matrix3D Rotation(Vector3D axis, double angle, Point3D center)
        {
            return Translation(-center.X, -center.Y, -center.Z) * Algebra.MakeRotation(axis, angle * Math.PI / 180) * Translation(center.X, center.Y, center.Z);
        }

        public static Matrix3D Rotation(Quaternion q)
        {
            double x = q.X, y = q.Y, z = q.Z, w = q.W;
            return new Matrix3D(
                1 - 2 * (y * y + z * z), 2 * (x * y + w * z), 2 * (x * z - w * y), 0,
                2 * (x * y - w * z), 1 - 2 * (x * x + z * z), 2 * (y * z + w * x), 0,
                2 * (x * z + w * y), 2 * (y * z - w * x), 1 - 2 * (x * x + y * y), 0,
                0, 0, 0, 1);
        }

        /// <summary>
        /// Moves this transform by <paramref name="offset"/> after it, and returns it.
        /// </summary>
        public Matrix3D Translate(Vector3D offset)
        {
            offsetX += offset.X;
            offsetY += offset.Y;
            offsetZ += offset.Z;
            return this;
        }

        public static Matrix3D Multiply(Matrix3D a, Matrix3D b)
        {
            return a * b;
        }
    }
}
