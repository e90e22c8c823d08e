/*
 * Holds an LU factorization with partial pivoting in the storage inherited from MatrixDouble, plus
 * the row-exchange record in Pivot, and derives the inverse from them. Constructing from a
 * MatrixDouble factors it at once, and InverseIn then reads the factors together with Pivot, so
 * the two must stay paired. _sign tracks the parity of row exchanges, and _errval records the last
 * column where a zero pivot was met.
 */
using System;

namespace GALDALOR.Commons.SurfaceGeometry.NurbsLib
{
    [Serializable]
    public class LUMatrix : MatrixDouble
    {
        /// <summary>
        /// Pivot[k] is the row exchanged with row k at elimination step k; Pivot[k] == k means no
        /// exchange.
        /// </summary>
        public int[] Pivot;
        int _sign = 0;
        int _errval = -1;

        public LUMatrix()
        {
        }

        /// <summary>
        /// Allocates storage and Pivot but performs no factorization.
        /// </summary>
        public LUMatrix(int r, int c) : base(r, c)
        {
            Pivot = new int[r];
        }

        public LUMatrix(LUMatrix lu) : base(lu)
        {
            Pivot = new int[lu.CountRows];
            for (int i = 0; i < lu.CountRows; i++)
            {
                Pivot[i] = lu.Pivot[i];
            }
        }

        public LUMatrix(MatrixDouble a)
            : base(a.CountRows, a.CountColumns)
        {
            Pivot = new int[a.CountRows];
            Decompose(a);
        }

        /// <summary>
        /// A non-square matrix throws before any work; otherwise InverseIn fills a new matrix.
        /// </summary>
        public MatrixDouble Inverse()
        {
            if (CountRows != CountColumns)
            {
                throw new Exception("matrix inverse, not square: " +
                CountRows.ToString() + " by " + CountColumns.ToString());
            }
            MatrixDouble inv = new MatrixDouble();
            InverseIn(inv);
            return inv;
        }

        /// <summary>
        /// Overwrites inv with the inverse, working in place on a copy of the factors. The first
        /// pass turns the upper triangle into its own inverse, column by column. The second pass
        /// folds in the stored multipliers from the last column back to the first, undoing each row
        /// exchange as a column swap in reverse order. A zero diagonal entry gives infinities from
        /// the division, not an exception.
        /// </summary>
        public void InverseIn(MatrixDouble inv)
        {
            if (CountRows != CountColumns)
            {
                throw new Exception("LUMatrix::InverseIn - The a matrix is not squared!");
            }

            double alfa;
            int i, j, k, r, s, n, nm1;

            n = CountRows;
            inv.CopyFrom(this);
            nm1 = n - 1;

            for (i = 0; i < n; i++)
            {
                alfa = 1.0 / inv[i, i];
                inv[i, i] = alfa;
                alfa = -alfa;

                for (j = 0; j < i; j++)
                {
                    inv[j, i] = inv[j, i] * alfa;
                }

                r = i + 1;

                if (nm1 >= r)
                {
                    for (j = r; j < n; j++)
                    {
                        alfa = inv[i, j];
                        inv[i, j] = 0.0;
                        for (k = 0; k < r; k++)
                        {
                            inv[k, j] = inv[k, j] + alfa * inv[k, i];
                        }
                    }
                }
            }

            if (nm1 >= 1)
            {
                // Buffer for column i's multipliers, which are cleared from inv before being
                // applied.
                double[] nzero = new double[n];

                for (s = 0; s < nm1; s++)
                {
                    i = nm1 - s - 1;
                    r = i + 1;
                    for (j = r; j < n; j++)
                    {
                        nzero[j] = inv[j, i];
                        inv[j, i] = 0.0;
                    }
                    for (j = r; j < n; j++)
                    {
                        alfa = nzero[j];
                        for (k = 0; k < n; k++)
                        {
                            inv[k, i] = inv[k, i] + alfa * inv[k, j];
                        }
                    }
                    // The row exchange made at step i becomes a column swap in the inverse.
                    k = Pivot[i];
                    if (k != i)
                    {
                        for (j = 0; j < n; j++)
                        {
                            alfa = inv[j, i];
                            inv[j, i] = inv[j, k];
                            inv[j, k] = alfa;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Copies a and eliminates in place, pivoting on the largest magnitude in each column.
        /// Below the diagonal it keeps the negated multipliers, so later updates add rather than
        /// subtract. A column with a zero pivot is skipped and recorded in _errval rather than
        /// throwing.
        /// </summary>
        private LUMatrix Decompose(MatrixDouble a)
        {
            double maxa;
            double t;
            double atemp;
            int m;
            int i;
            int j;
            int k;
            int p;
            int l;

            int n = a.CountRows;
            // Resizes to n by n from the row count alone, before the square check below.
            Resize(n, n);

            if (a.CountRows != a.CountColumns)
            {
                throw new Exception("LUMatrix::decompose - The a matrix is not squared!");
            }

            for (i = 0; i < n; i++)
            {
                for (j = 0; j < n; j++)
                {
                    this[i, j] = a[i, j];
                }
            }

            _errval = 0;
            m = n - 1;


            for (i = 0; i < n; i++)
            {
                Pivot[i] = i;
            }
            _sign = 1;

            if (m >= 1)
            {
                for (k = 0; k < m; k++)
                {
                    j = k + 1;

                    double abside;
                    maxa = System.Math.Abs(this[k, k]);
                    p = k;
                    for (i = j; i < n; i++)
                    {
                        abside = System.Math.Abs(this[i, k]);
                        if (abside > maxa)
                        {
                            maxa = abside;
                            p = i;
                        }
                    }

                    Pivot[k] = p;
                    // Only columns k onward are exchanged, so earlier columns keep their stored
                    // multipliers.
                    if (this[p, k] != 0.0)
                    {
                        if (p != k)
                        {
                            for (i = k; i < n; i++)
                            {
                                t = this[p, i];
                                this[p, i] = this[k, i];
                                this[k, i] = t;
                            }
                            _sign = -_sign;
                        }
                        atemp = this[k, k];

                        for (i = j; i < n; i++)
                        {
                            t = -this[i, k] / atemp;
                            this[i, k] = t;

                            for (l = j; l < n; l++)
                            {
                                this[i, l] = this[i, l] + t * this[k, l];
                            }
                        }
                    }
                    else
                    {
                        _errval = k;
                    }
                }
            }

            // The last row has no elimination step, so its pivot entry is itself, and a zero there
            // is flagged.
            Pivot[m] = m;
            if (this[m, m] == 0.0)
            {
                _errval = m;
            }

            return this;
        }
    }


}
