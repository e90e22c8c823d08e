using System;

namespace OBBEBEX.Sesam.SifApi.DataTypes
{
    /// <summary>
    /// Extrapolation matrices from result points to nodes. Both point matrices are n x n and
    /// row-major with one polynomial term per row evaluated at each point (as built by
    /// Rdielcor.GetMatrixFromList). The polynomial fitted through the values at the result points
    /// is evaluated at the nodes: v = Tex * s, Tex = (R^-1 * N)^T, returned column-major (entry
    /// (i, j) at [i + j*n]) like MatVecOps.
    /// </summary>
    internal static class Extrapolation
    {
        internal static double[] Tex(int n, double[] resultPoints, double[] nodalPoints)
        {
            // Solve R * X = N column by column; then Tex(i, j) = X(j, i).
            var x = Solve(n, resultPoints, nodalPoints);
            var tex = new double[n * n];
            for (var i = 0; i < n; i++)
                for (var j = 0; j < n; j++)
                    tex[i + j * n] = x[j * n + i];
            return tex;
        }

        internal static double[] TexIdentity(int n)
        {
            var tex = new double[n * n];
            for (var i = 0; i < n; i++)
                tex[i + i * n] = 1.0;
            return tex;
        }

        /// <summary>
        /// Gaussian elimination with partial pivoting on row-major a (n x n) and b (n x n);
        /// returns X row-major with a * X = b.
        /// </summary>
        private static double[] Solve(int n, double[] a, double[] b)
        {
            var m = (double[])a.Clone();
            var x = (double[])b.Clone();
            for (var col = 0; col < n; col++)
            {
                var pivot = col;
                for (var r = col + 1; r < n; r++)
                    if (Math.Abs(m[r * n + col]) > Math.Abs(m[pivot * n + col]))
                        pivot = r;
                if (Math.Abs(m[pivot * n + col]) < 1.0e-14)
                    throw new ApplicationException("Extrapolation.Tex -- singular result point matrix.");
                if (pivot != col)
                    for (var k = 0; k < n; k++)
                    {
                        var t = m[col * n + k]; m[col * n + k] = m[pivot * n + k]; m[pivot * n + k] = t;
                        t = x[col * n + k]; x[col * n + k] = x[pivot * n + k]; x[pivot * n + k] = t;
                    }
                for (var r = 0; r < n; r++)
                {
                    if (r == col) continue;
                    var f = m[r * n + col] / m[col * n + col];
                    if (f == 0.0) continue;
                    for (var k = 0; k < n; k++)
                    {
                        m[r * n + k] -= f * m[col * n + k];
                        x[r * n + k] -= f * x[col * n + k];
                    }
                }
            }
            for (var r = 0; r < n; r++)
            {
                var d = m[r * n + r];
                for (var k = 0; k < n; k++)
                    x[r * n + k] /= d;
            }
            return x;
        }
    }
}
