using System;
using System.Linq;

namespace OBBEBEX.Sesam.SuperElementResultLib
{
    /// <summary>
    /// This is a tool for re-orthogonalize a rotation matrix, handling co-ordinates system that is mirrored
    /// </summary>
    public class TransformationFixer
    {
        /// <summary>
        /// Re-orthogonolize a matrix
        /// </summary>
        /// <param name="ga">modifies</param>
        /// <param name="iftwo">1, 2 or 3, reflect the part of the matrix to be orthogonolized</param>
        /// <param name="n">rank of the (square) matrix</param>
        private static void Reversedmgs(double[] ga, int iftwo, int n = 3)
        {
            // Matrices are stored column-major in flat arrays: element (row, column) is at row +
            // column * n.
            double[] qq = new double[n * n];
            double[] rr = new double[n * n];

            // A fixed 16 sweeps, with no convergence test.
            for (int k = 0; k < 16; k++)
            {
                // Works from the last column towards the first, so higher columns keep their
                // direction and lower ones are corrected.
                for (int i = n - 1; i >= 0; i--)
                {
                    double[] col = getcolumn(i, ga, n);
                    rr[idx(i, i, n)] = Length(col);
                    for (int j = 0; j < n; j++)
                    {
                        // A zero-length column gives division by zero and fills the matrix with
                        // NaN or infinity.
                        qq[idx(j, i, n)] = ga[idx(j, i, n)] / rr[idx(i, i, n)];
                    }

                    for (int j = i - 1; j >= 0; j--)
                    {
                        double[] q_col = getcolumn(i, qq, n);
                        double[] v_col = getcolumn(j, ga, n);
                        rr[idx(i, j, n)] = Dot(q_col, v_col);
                        // iftwo chooses which leading rows of a column are left unchanged, so an
                        // entry just flipped by the caller is kept.
                        int startAt = 0;
                        if (iftwo == 1)
                        {
                            if (j == 1)
                            {
                                startAt = 1;
                            }
                        }
                        else if (iftwo == 2)
                        {
                            if (j == 0 || j == 1)
                            {
                                startAt = 1;
                            }
                        }
                        else if (iftwo == 3)
                        {
                            if (j == 0)
                            {
                                startAt = 1;
                            }
                            else if (j == 1)
                            {
                                startAt = 2;
                            }
                        }

                        for (int r = startAt; r < n; r++)
                        {
                            ga[idx(r, j, n)] = ga[idx(r, j, n)] - rr[idx(i, j, n)] * qq[idx(r, i, n)];
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Ensure the 1.x and 2.x direction egals are pointing in the positive direction
        /// </summary>
        /// <param name="ga">modifies</param>
        /// <param name="n">rank of the matrix</param>
        private static void Rotatetofirstquadrant(double[] ga, int n = 3)
        {
            // Flipping a diagonal sign and then re-orthogonalising keeps the first two diagonal
            // entries non-negative.
            if (ga[idx(0, 0, n)] < 0)
            {
                ga[idx(0, 0, n)] = -ga[idx(0, 0, n)];
                Reversedmgs(ga, 2);
            }

            if (ga[idx(1, 1, n)] < 0)
            {
                ga[idx(1, 1, n)] = -ga[idx(1, 1, n)];
                Reversedmgs(ga, 3);
            }
        }

        /// <summary>
        /// Orthogonalize matrix, call Gram-Schmidt ortogonalization routine (M G S) and normalize the matrix
        /// </summary>
        /// <param name="a">input matrix of the option n rank</param>
        /// <param name="n">rank of (square) matrix</param>
        /// <returns>the orthogonalized matrix</returns>
        public static double[] Orthogonalize(double[] a, int n = 3)
        {
            // Works on a copy, so the input matrix is not changed.
            double[] v = new double[n * n];
            double[] q = new double[n * n];
            double[] r = new double[n * n];
            for (int i = 0; i < n; i++)
            {
                for (int j = 0; j < n; j++)
                {
                    v[idx(j, i, n)] = a[idx(j, i, n)];
                }
            }

            // Modified Gram-Schmidt leaves v orthogonal but not unit length; Normalize scales it
            // afterwards.
            mgsloop(n, v, q, r);

            return Normalize(n, v);
        }

        /// <summary>
        /// Orthogonalizaton used for mirrored matrices/ co-ordinate systems
        /// </summary>
        /// <param name="a">input matrix of the option n rank</param>
        /// <param name="n">rank of (square) matrix</param>
        /// <returns>corrected orthogonalized matrix</returns>
        public static double[] OrthogonalizeOpposite(double[] a, int n = 3)
        {
            // Columns are reversed, orthogonalised and reversed back, so the last column keeps its
            // direction in place of the first.
            double[] v = new double[n * n];
            double[] q = new double[n * n];
            double[] r = new double[n * n];
            // Example for n = 3: output column 0 takes input column 2, column 1 takes column 1,
            // and column 2 takes column 0.
            int countdownJ = n;
            for (int i = 0; i < n; i++)
            {
                countdownJ--;
                for (int j = 0; j < n; j++)
                {
                    v[idx(j, i, n)] = a[idx(j, countdownJ, n)];
                }
            }

            mgsloop(n, v, q, r);

            countdownJ = n;
            for (int i = 0; i < n; i++)
            {
                countdownJ--;
                for (int j = 0; j < n; j++)
                {
                    r[idx(j, i, n)] = v[idx(j, countdownJ, n)];
                }
            }

            return Normalize(n, r);
        }

        /// <summary>
        /// Normalize 
        /// </summary>
        /// <param name="n">rank of (square) matrix</param>
        /// <param name="v">matrix that shall be normalized</param>
        /// <returns>normalized matrix</returns>
        public static double[] Normalize(int n, double[] v)
        {
            // Each column is divided by its own length; a zero column gives NaN.
            double[] result = new double[n * n];
            for (int i = 0; i < n; i++)
            {
                double l = Length(getcolumn(i, v, n));
                for (int j = 0; j < n; j++)
                {
                    result[idx(j, i, n)] = v[idx(j, i, n)] / l;
                }
            }

            return result;
        }


        /// <summary>
        /// Returns the matrix of column dot products; for an orthonormal input it is the identity.
        /// </summary>
        public static double[] CheckOrthogonality(int n, double[] v)
        {
            double[] r = new double[n * n];
            for (int i = 0; i < n; i++)
            {
                var icol = getcolumn(i, v, n);
                for (int j = 0; j < n; j++)
                {
                    var jcol = getcolumn(j, v, n);
                    r[idx(j, i, n)] = Dot(jcol, icol);
                }
            }
            return r;
        }
        private static int idx(int i, int j, int N)
        {
            return i + j * N;
        }

        /// <summary>
        /// core in MGS
        /// </summary>
        /// <param name="n">rank of (square) matrix</param>
        /// <param name="v">input matrix</param>
        /// <param name="q">result matrix</param>
        /// <param name="r">temporary internal matrix</param>
        private static void mgsloop(int n, double[] v, double[] q, double[] r)
        {
            for (int i = 0; i < n; i++)
            {
                double[] v_col = getcolumn(i, v, n);
                // A zero column here gives division by zero in the next loop.
                r[idx(i, i, n)] = Length(v_col);
                for (int j = 0; j < n; j++)
                {
                    q[idx(j, i, n)] = v[idx(j, i, n)] / r[idx(i, i, n)];
                }

                // Each later column loses its projection on the current unit column, updated in
                // place in v.
                for (int j = i + 1; j < n; j++)
                {
                    double[] q_col = getcolumn(i, q, n);
                    double[] v_col_j = getcolumn(j, v, n);
                    r[idx(i, j, n)] = Dot(q_col, v_col_j);
                    for (int s = 0; s < n; s++)
                    {
                        v[idx(s, j, n)] = v[idx(s, j, n)] - r[idx(i, j, n)] * q[idx(s, i, n)];
                    }
                }
            }
        }

        /// <summary>
        /// Helper for getting a single column of a matrix
        /// </summary>
        /// <param name="i">Wanted column</param>
        /// <param name="v">full matrix</param>
        /// <param name="n">rank of the matrix</param>
        /// <returns>the column</returns>
        private static double[] getcolumn(int i, double[] v, int n)
        {
            double[] res = new double[n];
            for (int k = 0; k < n; k++)
            {
                res[k] = v[idx(k, i, n)];
            }

            return res;
        }

        /// <summary>
        /// Helper for getting a single row of a matrix
        /// </summary>
        /// <param name="i">Wanted row</param>
        /// <param name="v">full matrix</param>
        /// <param name="n">rank of the matrix</param>
        /// <returns>the row</returns>
        private static double[] Getrow(int i, double[] v, int n)
        {
            double[] res = new double[n];
            for (int k = 0; k < n; k++)
            {
                res[k] = v[idx(i, k, n)];
            }

            return res;
        }

        /// <summary>
        /// The standard 2 norm
        /// </summary>
        /// <param name="v">Input vector (list of doubles)</param>
        private static double Length(double[] v)
        {
            return Math.Sqrt(v.Sum(t => t * t));
        }

        /// <summary>
        /// The standard vector dot product
        /// </summary>
        /// <param name="q">old calculated basis vector</param>
        /// <param name="v">new full z</param>
        private static double Dot(double[] q, double[] v)
        {
            // The loop runs over the length of v, so q must be at least as long.
            double dot = 0;
            for (int i = 0; i < v.Length; i++)
            {
                dot += (q[i] * v[i]);
            }

            return dot;
        }
    }
}
