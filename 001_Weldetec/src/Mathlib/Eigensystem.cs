using System;
using System.Collections.Generic;
using Weldetec.Framework;

namespace Weldetec.Mathlib
{
    /// <summary>
    /// Computes the eigen values and vectors of a symmetric n by n matrix. Based on the
    /// Jacobi method described in Numerical Recipes. Other faster algorithms should
    /// be used if the matrix is larger than 50x50, especially if performance is critical.
    /// </summary>
    public class Eigensystem
    {
        delegate void Rotation(double[,] a, int i, int j, int k, int l);

        /// <summary>
        /// Holds the information from the eigen value analysis.
        /// </summary>
        public class Eigenresult
        {
            /// <summary>
            /// Gets or sets the eigen value.
            /// </summary>
            /// <value>The eigenvalue.</value>
            public double Eigenvalue { get; set; }

            /// <summary>
            /// Gets or sets the eigen vector.
            /// </summary>
            /// <value>The eigenvector.</value>
            public double[] Eigenvector { get; set; }
        }

        /// <summary>
        /// Returns the eigenvalues and eigenvectors of a 2D array. The input must be a square,
        /// symmetric array. One result is returned for each row of the array.
        /// </summary>
        /// <param name="a">the array on which to calculate eigenvalues.</param>
        /// <returns>The eigenvalues with their eigenvectors.</returns>
        public static IEnumerable<Eigenresult> ComputeEigenValues(double[,] a)
        {
            // Jacobi rotations repeatedly zero off-diagonal entries. The input matrix a is changed
            // in place, and its upper triangle is destroyed.
            int i, ip, iq;
            double c, s, t, tau, theta, tresh;
            double h, g;
            Rotation rotation = null;

            // Variable to hold the result
            Eigenresult result;
            int iterations = 0;

            // get the size of the matrix.
            int n = a.GetLength(0);
            // Shape and symmetry faults go to ErrorHandler; whether work then stops depends on
            // what that handler does.
            if (a.GetLength(1) != n)
            {
                var errorMessage = "Input matrix is not a square matrix ";
                ErrorHandler.Error(errorMessage);
            }

            // Test if the matrix is symmetric.
            for (i = 0; i < n; i++)
            {
                for (int j = i + 1; j < n; j++)
                {
                    // Exact comparison, so a matrix that is symmetric only to within roundoff is
                    // rejected.
                    if (a[i, j] != a[j, i])
                    {
                        var errorMessage = "Input matrix is not symmetric";
                        ErrorHandler.Error(errorMessage);
                    }
                }
            }

            var b = new double[n];
            var z = new double[n];
            var d = new double[n];
            // v starts as the identity and gathers all rotations; its columns become the
            // eigenvectors.
            var v = new double[n, n];

            // Start the diagonalization of the symmetric matrix.
            for (ip = 0; ip < n; ip++)
            {
                for (iq = 0; iq < n; iq++)
                    v[ip,iq] = 0.0;

                v[ip,ip] = 1.0;
            }

            // definitions: b - vector containing diagonal entries of a.
            //              d - eigenvalues.
            //              z - sum of the elements in the upper triangle.
            for (ip = 0; ip < n; ip++)
            {
                // b holds the diagonal as of the last sweep, d the running eigenvalue estimates,
                // and z the updates gathered during the current sweep.
                d[ip] = b[ip] = a[ip, ip];
                z[ip] = 0.0;
            }

            // Define a function to do a Jacobi Rotation.
            void JacobiRotation(double[,] aa, int ii, int jj, int kk, int ll)
            {
                // Rotates one pair of elements. It reads s and tau from the enclosing method, so
                // these must be set before each call.
                g = aa[ii, jj];
                h = aa[kk, ll];
                aa[ii, jj] = g - s * (h + g * tau);
                aa[kk, ll] = h + s * (g - h * tau);
            }

            // At most 50 sweeps. Convergence is normally quadratic, so running out means the input
            // was bad.
            for (i = 0; i < 50; i++)
            {
                // sum all off diagonal terms
                var totalSum = 0.0;
                // Only the upper triangle is summed, because only that triangle is kept up to
                // date.
                for (ip = 0; ip < n - 1; ip++)
                {
                    for (iq = ip + 1; iq < n; iq++)
                        totalSum += Math.Abs(a[ip, iq]);
                }

                // Done if the sum is zero.
                if (totalSum == 0.0)
                    break;

                // During the first four sweeps, only elements above a fifth of the mean
                // off-diagonal size are rotated.
                if (i < 4)
                    tresh = 0.2 * totalSum / (n * n);
                else
                    tresh = 0.0;

                for (ip = 0; ip < n - 1; ip++)
                {
                    for (iq = ip + 1; iq < n; iq++)
                    {
                        // If adding g to both diagonal entries changes nothing in floating point,
                        // the element is below roundoff and is set to zero.
                        g = 100.0 * Math.Abs(a[ip, iq]);
                        
                        // Threshold of convergence or after the 4th sweep with incorrect diagnals, 
                        // the rotation is neglected. Otherwise, convert the matrix to diagonal form 
                        // and accumulate the rotations in v.
                        if (i > 4 && Math.Abs(d[ip]) + g == Math.Abs(d[ip]) && Math.Abs(d[iq]) + g == Math.Abs(d[iq]))
                        {
                            a[ip, iq] = 0.0;
                        }
                        else if (Math.Abs(a[ip, iq]) > tresh)
                        {
                            h = d[iq] - d[ip];
                            // When h dwarfs the element, theta would overflow, so t is taken as
                            // about a/h.
                            if (Math.Abs(h) + g == Math.Abs(h))
                            {
                                t = (a[ip, iq]) / h;
                            }
                            else
                            {
                                theta = 0.5 * h / a[ip, iq];
                                // Takes the smaller root of t^2 + 2*theta*t - 1 = 0, so the
                                // rotation angle is at most pi/4, which keeps it stable.
                                t = 1.0 / (Math.Abs(theta) + Math.Sqrt(1.0 + theta * theta));
                                if (theta < 0.0) 
                                    t = -t;
                            }
                            c = 1.0 / Math.Sqrt(1 + t * t);
                            s = t * c;
                            // tau = s/(1+c) lets the rotation be written as small corrections,
                            // which reduces roundoff.
                            tau = s / (1.0 + c);
                            h = t * a[ip, iq];
                            z[ip] = z[ip] - h;
                            z[iq] = z[iq] + h;
                            d[ip] = d[ip] - h;
                            d[iq] = d[iq] + h;
                            a[ip, iq] = 0.0;

                            // perform rotations.
                            if (rotation == null)
                                rotation = JacobiRotation;

                            // The three ranges cover j before ip, between ip and iq, and after iq.
                            // This keeps every access inside the stored upper triangle.
                            for (int j = 0; j <= ip - 1; j++)
                            {
                                rotation(a,j, ip,j, iq);
                            }

                            for (int j = ip + 1; j <= iq - 1; j++)
                            {
                                rotation(a, ip, j, j, iq);
                            }

                            for (int j = iq + 1; j < n; j++)
                            {
                                rotation(a, ip, j, iq, j);
                            }

                            for (int j = 0; j < n; j++)
                            {
                                rotation(v, j, ip, j, iq);
                            }

                            ++iterations;
                        }
                    }
                }

                // Moves the sweep's gathered corrections into b and resets d, which limits drift
                // from roundoff.
                for (ip = 0; ip < n; ip++)
                {
                    b[ip] = b[ip] + z[ip];
                    d[ip] = b[ip];
                    z[ip] = 0.0;
                }
            }

            if (i >= 50) 
                throw new WeldetecException("Too many iterations in Eigensystem.ComputeEigenValues");

            // Results are unsorted and come out in the original diagonal order. They are produced
            // lazily, so the work above only runs on first enumeration.
            for (i = 0; i < n; i++)
            {
                result = new Eigenresult();
                result.Eigenvalue = d[i];

                var eigenvector = new double[n];
                for (int j = 0; j < n; j++)
                {
                    eigenvector[j] = v[j,i];
                }
                result.Eigenvector = eigenvector;

                yield return result;
            }
        }
    }
}
