using System;
namespace OBBEBEX.Sesam.SifApi.DataTypes.Helpers
{
    /// <summary>
    /// This file defines the SifMaterialHelpers class.
    /// </summary>
    public class SifMaterialHelpers
    {
        /// <summary>
        /// Used in ElasticityMatrix<para />
        /// The matrix computed will transform the stress components from a local system, to a system given by angle.<para />
        /// The matrix has the form:  XNEW = T * X.<para />
        /// Check redicm.f for a reference on the form of the block diagonal stress transformation matrix.
        /// </summary>
        /// <param name="angle">The angle to rotate stress components.</param>
        /// <returns>The block diagonal stress transformation matrix with dimensions 5x5 coming as a 25-array.</returns>
        public double[] ComputeTheBlockDiagonalStressTransformation(double angle)
        {
            var cos = Math.Cos(angle);
            var sin = Math.Sin(angle);

            var cos2 = cos * cos;
            var sin2 = sin * sin;
            var sincos = sin * cos;

            // Row-major 5x5: rows 0-2 rotate the in-plane components (two normals, one shear),
            // rows 3-4 rotate the two transverse shears; the zero blocks keep the two groups from
            // mixing. At angle 0 this is the identity.
            return new[]
            {

                cos2,
                sin2,
                -2 * sincos,
                0,
                0,

                sin2,
                cos2,
                2 * sincos,
                0,
                0,

                sincos,
                -sincos,
                cos2 - sin2,
                0,
                0,

                0,
                0,
                0,
                cos,
                -sin,

                0,
                0,
                0,
                sin,
                cos,
            };


        }

        /// <summary>
        /// Used in HoekFacet solver.<para />
        /// Overloaded function, to accept shear as array.
        /// </summary>
        public double[] ComputeTheBlockDiagonalStressTransformation(double[] a, double[] aShear)
        {
            // Same 5x5 row-major layout as the angle overload, but the caller supplies the blocks:
            // a must hold at least 9 values (3x3 in-plane block, row-major) and aShear at least 4
            // (2x2 transverse block). Shorter arrays throw IndexOutOfRangeException.
            return new[]
           {
                a[0],
                a[1],
                a[2],
                0,
                0,

                a[3],
                a[4],
                a[5],
                0,
                0,

                a[6],
                a[7],
                a[8],
                0,
                0,

                0,
                0,
                0,
                aShear[0],
                aShear[1],

                0,
                0,
                0,
                aShear[2],
                aShear[3],

                };
        }

        /// <summary>
        /// Used in HoekFacet solver<para />
        /// Computes the normal stress components. <para />
        /// </summary>
        public double[] ComputeNormalStressTransformation(double angle)
        {
            var cos = Math.Cos(angle);
            var sin = Math.Sin(angle);

            var cos2 = cos * cos;
            var sin2 = sin * sin;

            var sincos = sin * cos;

            // Row-major 3x3, equal to the upper-left block of the 5x5 matrix from
            // ComputeTheBlockDiagonalStressTransformation(angle), so it can be passed as the a
            // argument of the array overload.
            return new[]
            {
                cos2,
                sin2,
                -2 * sincos,

                sin2,
                cos2,
                2 * sincos,

                sincos,
                -sincos,
                cos2 - sin2,
            };
        }

        /// <summary>
        /// Used in HoekFacet solver<para />
        /// Computes the shear stress components, of the local coordinate system.
        /// </summary>
        public double[] ComputeShearStressTransformation(double angle)
        {
            var cos = Math.Cos(angle);
            var sin = Math.Sin(angle);


            // Row-major 2x2 with rows (cos, sin) and (-sin, cos), which is the transpose of the
            // lower-right block of the 5x5 matrix. For angle = pi/2 this gives 0, 1, -1, 0.
            return new[]
            {
                cos,
                sin,
                -sin,
                cos
            };
        }


        /// <summary>
        /// Used in HoekFacet solver<para />
        /// The shear transform, stored in a different order.<para />
        /// </summary>
        public double[] ComputeShearStressTransformationRearranged(double angle)
        {
            var cos = Math.Cos(angle);
            var sin = Math.Sin(angle);


            // Same values as ComputeShearStressTransformation with sin and -sin swapped, so this
            // is its transpose and matches the lower-right block of the 5x5 matrix. It can be
            // passed as aShear to the array overload.
            return new[]
            {
                cos,
                -sin,
                sin,
                cos
            };
        }

        /// <summary>
        /// Used in Elasticity Matrix.<para />
        /// Computes the angle w.r.t the local x-axis.<para />
        ///
        /// </summary>
        /// <param name="ql"> The Q vector</param>
        /// <returns>The angle in radians</returns>
        public double ComputeGamma(double[] ql)
        {
            // Only the first two components of ql are used. The result is the in-plane direction
            // of Q, so a Q with no in-plane part has no defined angle.
            var a = Math.Sqrt(Math.Pow(ql[0], 2.0) + Math.Pow(ql[1], 2.0));

            if (a == 0.0)
            {
                throw new Exception("MaterialHelpers::ComputeGamma - the Q vector is orthogonal to the element plane.");
            }

            a = 1.0 / a;

            var cosGamma = ql[0] * a;
            // Acos returns a value in [0, pi] only, so by itself it cannot tell a vector below the
            // x-axis from its mirror image above.
            var gamma = Math.Acos(cosGamma);

            // If the vector lies in the lower half-plane, take the angle from the other side
            if (ql[0] <= 0.0 && ql[1] <= 0.0 || ql[0] >= 0.0 && ql[1] < 0.0)
            {
                // 8 * atan(1) equals 2*pi. For ql = (1, -1): acos gives pi/4, and the result is
                // 7*pi/4.
                gamma = 8 * Math.Atan(1.0) - gamma;
            }

            return gamma;
        }

        /// <summary>
        /// Used in ElasticityMatrix
        /// Computes the angle w.r.t. the local x-axis.<para />
        /// </summary>
        public double ComputeGammaElas86(double[] ql)
        {
            // Unlike ComputeGamma, the length includes the third component. A vector with only a z
            // part passes this check and is rejected further down.
            var qeu = Math.Sqrt(Math.Pow(ql[0], 2.0) + Math.Pow(ql[1], 2.0) + Math.Pow(ql[2], 2));

            if (qeu == 0.0)
            {
                throw new Exception("ElasticityMatrix::ComputeGammaElas86 - length of input vector is zero");
            }

            qeu = 1.0 / qeu;

            double gamma;

            var pi = 4 * Math.Atan(1.0);

            var useVector = new[]
            {
                ql[0] * qeu, //Local
                ql[1] * qeu,
                ql[2] * qeu
            };

            if (useVector[0] != 0.0)
            {
                // Now gamma is between -pi/2 and pi/2
                var tanGamma = useVector[1] / useVector[0];

                gamma = Math.Atan(tanGamma);

                if (useVector[0] < 0.0)
                {
                    // Atan gives a value in (-pi/2, pi/2). Adding pi moves a negative-x vector
                    // into the second or third quadrant: for (-1, -1), pi/4 becomes 5*pi/4.
                    gamma += pi;
                }
                else if (useVector[1] < 0.0)
                {
                    // Lifts the fourth quadrant into (3*pi/2, 2*pi), so the result stays in [0,
                    // 2*pi), the same range as ComputeGamma. For (1, -1), -pi/4 becomes 7*pi/4.
                    gamma += 2.0 * pi;
                }
            }
            else
            {
                if (useVector[1] < 0.0)
                {
                    gamma = 1.5 * pi;
                }
                else if (useVector[1] > 0.0)
                {
                    gamma = 0.5 * pi;
                }
                else
                {
                    // This is reached only when x and y are both zero while the full length is
                    // non-zero, which means the vector has only a third component.
                    throw new Exception(
                        "MaterialHelpers::ComputeGammaElas86 - input vector is normal to the element plane");
                }
            }

            return gamma;
        }
    }
}
