using OBBEBEX.One.Geometry;

namespace GALDALOR.Sesam.Commons.ElementModel
{
    /// <summary>
    /// A rigid-body mass: the mass, its centre and the inertia tensor (Ix, Iy, Iz on the diagonal,
    /// Ixy, Ixz, Iyz off it).
    /// </summary>
    public class MassMatrix
    {
        /// <summary>
        /// No mass (and nothing to add).
        /// </summary>
        public MassMatrix()
        {
        }

        /// <summary>
        /// A mass at its centre of gravity, with its radii of gyration about the axes through the origin and its
        /// specific products of inertia (per unit mass, negated: -xy for a point mass at (x, y, z)).
        /// </summary>
        public MassMatrix(double mass, Point3D center, double rx, double ry, double rz, double rxy, double rxz, double ryz)
        {
            Mass = mass;
            Center = center;
            Ix = mass * rx * rx;
            Iy = mass * ry * ry;
            Iz = mass * rz * rz;
            Ixy = mass * rxy;
            Ixz = mass * rxz;
            Iyz = mass * ryz;
        }

        public double Mass { get; set; }

        public Point3D Center { get; set; }

        /// <summary>
        /// The centre of gravity (<see cref="Center"/>).
        /// </summary>
        public Point3D CenterOfGravity
        {
            get { return Center; }
            set { Center = value; }
        }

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
            return new MassMatrix
            {
                Mass = mass, Center = center,
                Ix = n > 3 ? m[3, 3] : 0, Iy = n > 4 ? m[4, 4] : 0, Iz = n > 5 ? m[5, 5] : 0,
                Ixy = n > 4 ? m[3, 4] : 0, Ixz = n > 5 ? m[3, 5] : 0, Iyz = n > 5 ? m[4, 5] : 0
            };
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
            return new MassMatrix { Mass = Mass, Center = transform.Transform(Center), Ix = result[0, 0], Iy = result[1, 1], Iz = result[2, 2], Ixy = result[0, 1], Ixz = result[0, 2], Iyz = result[1, 2] };
        }

        /// <summary>
        /// Adds another mass: the masses add, the centre of gravity is their weighted mean, and the inertias (about the
        /// origin) add.
        /// </summary>
        public void Add(MassMatrix other)
        {
            var total = Mass + other.Mass;
            if (total != 0)
            {
                Center = new Point3D(
                    ((Mass * Center.X) + (other.Mass * other.Center.X)) / total,
                    ((Mass * Center.Y) + (other.Mass * other.Center.Y)) / total,
                    ((Mass * Center.Z) + (other.Mass * other.Center.Z)) / total);
            }

            Mass = total;
            Ix += other.Ix;
            Iy += other.Iy;
            Iz += other.Iz;
            Ixy += other.Ixy;
            Ixz += other.Ixz;
            Iyz += other.Iyz;
        }

        /// <summary>
        /// The 6 x 6 rigid body mass matrix about the origin (surge, sway, heave, roll, pitch, yaw); the first moments
        /// stand where <see cref="FromMatrix"/> reads them.
        /// </summary>
        public GALDALOR.Commons.Mathematics.Matrix ToMatrix()
        {
            double mx = Mass * Center.X, my = Mass * Center.Y, mz = Mass * Center.Z;
            return new GALDALOR.Commons.Mathematics.Matrix(new[,]
            {
                { Mass, 0, 0, 0, mz, -my },
                { 0, Mass, 0, -mz, 0, mx },
                { 0, 0, Mass, my, -mx, 0 },
                { 0, -mz, my, Ix, Ixy, Ixz },
                { mz, 0, -mx, Ixy, Iy, Iyz },
                { -my, mx, 0, Ixz, Iyz, Iz }
            });
        }
    }
}
