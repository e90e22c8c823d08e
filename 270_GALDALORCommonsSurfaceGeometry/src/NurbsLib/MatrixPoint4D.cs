/*
 * Grid of Point4D values stored as _matrix[column, row] behind a row-first indexer, with the same
 * layout as MatrixDouble.
 */
using System;

namespace GALDALOR.Commons.SurfaceGeometry.NurbsLib
{
    [Serializable]
    public class MatrixPoint4D
    {
        private Point4D[,] _matrix;
        public int CountRows { get; set; }
        public int CountColumns { get; set; }


        public MatrixPoint4D()
        {
        }
        public MatrixPoint4D(int n, int m)
        {
            Resize(n, m);
        }

        /// <summary>
        /// Allocates new storage and fills every cell with a new Point4D, so no cell is null after
        /// Resize; earlier contents are dropped.
        /// </summary>
        public void Resize(int n, int m)
        {
            CountRows = n;
            CountColumns = m;

            _matrix = new Point4D[m, n];

            for (int i = 0; i < m; i++)
            {
                for (int j = 0; j < n; j++)
                {
                    _matrix[i, j] = new Point4D();
                }
            }
        }

        /// <summary>
        /// Replaces the cell at row i, column j; nothing is summed.
        /// </summary>
        public void Add(int i, int j, Point4D p)
        {
            this[i, j] = p;
        }


        public Point4D Get(int i, int j)
        {
            return this[i, j];
        }

        /// <summary>
        /// Largest row sum of the points' norms: rows summing to 3 and 5 give 5. With no rows it
        /// returns 0.
        /// </summary>
        private double Norm()
        {
            int i, j;

            int first = 0;
            double norm = 0.0;

            for (i = 0; i < CountRows; i++)
            {
                double sum = 0.0;
                for (j = 0; j < CountColumns; j++)
                {
                    sum = sum + this[i, j].Norm();
                }

                if (first > 0)
                {
                    norm = norm > sum ? norm : sum;
                }
                else
                {
                    norm = sum;
                    first = 1;
                }
            }
            return norm;
        }

        public Point4D this[int iRow, int iCol]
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
        /// Replaces the storage directly. The array must be indexed [column, row], and CountRows
        /// and CountColumns are not updated to match it.
        /// </summary>
        public void SetMatrix(Point4D[,] matrix)
        {
            _matrix = matrix;
        }
    }
}
