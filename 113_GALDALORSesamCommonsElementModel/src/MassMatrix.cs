using OBBEBEX.One.Geometry;

namespace GALDALOR.Sesam.Commons.ElementModel
{
    /// <summary>
    /// A rigid-body mass: the mass, its centre and the inertia tensor (Ix, Iy, Iz on the diagonal,
    /// Ixy, Ixz, Iyz off it).
    /// </summary>
    public class MassMatrix
    {
        public MassMatrix(double mass, Point3D center, double ix, double iy, double iz, double ixy, double ixz, double iyz)
        {
            Mass = mass;
            Center = center;
            Ix = ix;
            Iy = iy;
            Iz = iz;
            Ixy = ixy;
            Ixz = ixz;
            Iyz = iyz;
        }

        public double Mass { get; set; }

        public Point3D Center { get; set; }

        public double Ix { get; set; }

        public double Iy { get; set; }

        public double Iz { get; set; }

        public double Ixy { get; set; }

        public double Ixz { get; set; }

        public double Iyz { get; set; }

        /// <summary>
        /// Reads a node mass matrix in the degrees of freedom x, y, z, rx, ry, rz: the mass from the
        /// first diagonal term, the centre from the translation-rotation coupling terms and the
        /// inertia from the rotational block. A matrix of fewer than six degrees of freedom gives the
        /// terms it holds.
        /// </summary>
        public static MassMatrix FromMatrix(double[,] m)
        {
            var n = m.GetLength(0);
            var mass = n > 0 ? m[0, 0] : 0d;
            var center = Point3D.Origin;
            if (n >= 6 && mass != 0)
            {
                center = new Point3D(m[1, 5] / mass, m[2, 3] / mass, m[0, 4] / mass);
            }
            return new MassMatrix(mass, center,
                n > 3 ? m[3, 3] : 0, n > 4 ? m[4, 4] : 0, n > 5 ? m[5, 5] : 0,
                n > 4 ? m[3, 4] : 0, n > 5 ? m[3, 5] : 0, n > 5 ? m[4, 5] : 0);
        }

        /// <summary>
        /// Moves the mass with the transform: the centre is transformed and the inertia tensor
        /// rotated, I' = R^T I R with R the linear part acting on row vectors.
        /// </summary>
        public MassMatrix Transform(Matrix3D transform)
        {
            var r = new[,]
            {
                { transform.M11, transform.M12, transform.M13 },
                { transform.M21, transform.M22, transform.M23 },
                { transform.M31, transform.M32, transform.M33 }
            };
            var inertia = new[,] { { Ix, Ixy, Ixz }, { Ixy, Iy, Iyz }, { Ixz, Iyz, Iz } };
            var result = new double[3, 3];
            for (int i = 0; i < 3; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    var sum = 0d;
                    for (int k = 0; k < 3; k++)
                    {
                        for (int l = 0; l < 3; l++)
                        {
                            sum += r[k, i] * inertia[k, l] * r[l, j];
                        }
                    }
                    result[i, j] = sum;
                }
            }
            return new MassMatrix(Mass, transform.Transform(Center), result[0, 0], result[1, 1], result[2, 2], result[0, 1], result[0, 2], result[1, 2]);
        }
    }
}
