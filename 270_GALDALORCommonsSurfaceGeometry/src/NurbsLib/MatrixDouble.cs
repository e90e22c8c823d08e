/*
 * Dense matrix of doubles stored as _matrix[column, row] behind a row-first indexer, with
 * resizing, copying, transpose, product and debug logging. Resize always allocates a new
 * zero-filled array, so prior contents are lost; CopyFrom and the sizing constructor both go
 * through it. The parameterless constructor leaves storage unallocated, so indexing throws until
 * Resize or CopyFrom runs.
 */
using System;
using System.Text;
using GALDALOR.Commons.Plugin.Service;

namespace GALDALOR.Commons.SurfaceGeometry.NurbsLib
{
    [Serializable]
    public class MatrixDouble
    {
        private double[,] _matrix;
        /// <summary>
        /// Public fields; assigning them directly does not resize the array.
        /// </summary>
        public int CountRows, CountColumns;


        public MatrixDouble()
        {
        }
        public MatrixDouble(int n, int m)
        {
            Resize(n, m);
        }


        public MatrixDouble(MatrixDouble md)
        {
            CopyFrom(md);
        }

        public void CopyFrom(MatrixDouble md)
        {
            CountRows = md.CountRows;
            CountColumns = md.CountColumns;
            Resize(CountRows, CountColumns);

            for (int i = 0; i < CountRows; i++)
            {
                for (int j = 0; j < CountColumns; j++)
                {
                    this[i, j] = md[i, j];
                }
            }
        }

        /// <summary>
        /// n rows and m columns, allocated as [m, n] to match the indexer.
        /// </summary>
        public void Resize(int n, int m)
        {
            CountRows = n;
            CountColumns = m;

            _matrix = new double[m, n];
        }

        /// <summary>
        /// Writes p on the main diagonal up to the smaller dimension and leaves all other entries
        /// unchanged.
        /// </summary>
        public void Diag(double p)
        {
            int mn = CountRows;
            if (mn > CountColumns)
                mn = CountColumns;

            for (int i = mn - 1; i >= 0; i--)
                this[i, i] = p;
        }

        public void Reset(double v)
        {
            for (int i = 0; i < CountRows; i++)
            {
                for (int j = 0; j < CountColumns; j++)
                {
                    this[i, j] = v;
                }
            }
        }


        public MatrixDouble Transpose()
        {
            int nr = CountColumns;
            int nc = CountRows;
            MatrixDouble res = new MatrixDouble(nr, nc);

            for (int i = nr - 1; i >= 0; i--)
            {
                for (int j = nc - 1; j >= 0; j--)
                {
                    res[i, j] = this[j, i];
                }
            }
            return res;
        }

        /// <summary>
        /// res starts at zero from Resize, so products are summed into it directly. A 2×3 times a
        /// 3×4 gives a 2×4; mismatched inner sizes throw.
        /// </summary>
        public static MatrixDouble operator *(MatrixDouble a, MatrixDouble b)
        {
            if (a.CountColumns != b.CountRows)
            {
                throw new Exception(
                "NurbsLib Error: MatrixDouble operator* - CountColumns != CountRows");
            }

            MatrixDouble res = new MatrixDouble(a.CountRows, b.CountColumns);

            for (int i = 0; i < a.CountRows; i++)
            {
                for (int j = 0; j < b.CountColumns; j++)
                {
                    for (int k = 0; k < a.CountColumns; k++)
                    {
                        res[i, j] = res[i, j] + a[i, k] * b[k, j];
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// Swaps the indices into the column-major storage; out-of-range indices throw from the
        /// array.
        /// </summary>
        public double this[int iRow, int iCol]
        {
            get
            {
                return _matrix[iCol, iRow];
            }
            set
            {
                _matrix[iCol, iRow] = value;
            }
        }

        /// <summary>
        /// Writes the name, one comma-separated line per row, and an end marker through
        /// LogService.Debug.
        /// </summary>
        public void Log(string name)
        {
            LogService.Debug("DoubleMatrix: " + name);
            for (int i = 0; i < CountRows; i++)
            {
                StringBuilder stringBuilder = new StringBuilder();
                stringBuilder.Append("Row[" + i.ToString() + "] : ");

                for (int j = 0; j < CountColumns; j++)
                {
                    stringBuilder.Append(this[i, j].ToString());

                    if (j < CountColumns - 1)
                        stringBuilder.Append(", ");
                }
                LogService.Debug(stringBuilder.ToString());
            }
            LogService.Debug("End: " + name);
        }
    }
}
