/*
 * Dense matrix of doubles backed by a two-dimensional array. Operators and Transpose return new
 * matrices, while the indexer, CopyValues, InsertSubMatrix and ToArray work on the stored array
 * itself. The public Invert copies the matrix and sets up an identity. The private Invert then
 * reduces the copy to identity and repeats each row operation on the identity, including the swaps
 * chosen by Pivot, so that the identity ends up as the inverse.
 */
using System;
using System.Text;

namespace GALDALOR.Commons.Mathematics
{
    public class Matrix : IFormattable, IEquatable<Matrix>
    {
        private readonly double[,] v;

        /// <summary>
        /// Copies element by element, so later changes to the source array do not affect the
        /// matrix.
        /// </summary>
        public Matrix(double[,] values)
        {
            var m = values.GetLength(0);
            var n = values.GetLength(1);

            v = new double[m, n];
            for (var i = 0; i < m; ++i)
                for (var j = 0; j < n; ++j)
                    v[i, j] = values[i, j];
        }

        public Matrix(int m, int n)
        {
            v = new double[m, n];
        }

        /// <summary>
        /// Derived from the array bounds: a 2 x 3 array has upper bound 2 in dimension 1, so 3
        /// columns.
        /// </summary>
        public int Columns
        {
            get { return v.GetUpperBound(1) + 1; }
        }

        public int Rows
        {
            get { return v.GetUpperBound(0) + 1; }
        }

        public double this[int m, int n]
        {
            get { return v[m, n]; }
            set { v[m, n] = value; }
        }

        public static Matrix Identity(int n)
        {
            var ret = new Matrix(n, n);
            for (var k = 0; k < n; ++k)
                ret[k, k] = 1.0;
            return ret;
        }

        public static Matrix operator +(Matrix matrixA, Matrix matrixB)
        {
            if (matrixA.Columns != matrixB.Columns || matrixA.Rows != matrixB.Rows)
                throw new InvalidOperationException("The matrices are incompatible.");

            var ret = new Matrix(matrixA.Rows, matrixA.Columns);
            for (var i = 0; i < matrixA.Rows; ++i)
                for (var j = 0; j < matrixA.Columns; ++j)
                    ret[i, j] = matrixA[i, j] + matrixB[i, j];

            return ret;
        }

        /// <summary>
        /// Implemented as multiplication by 1/d. With d = 0, IEEE arithmetic produces infinities or
        /// NaN instead of throwing.
        /// </summary>
        public static Matrix operator /(Matrix m, double d)
        {
            return m*(1.0/d);
        }

        /// <summary>
        /// A's column count must equal B's row count, so a 2 x 3 times a 3 x 4 gives a 2 x 4. Each
        /// entry (i, j) is row i of A dotted with column j of B.
        /// </summary>
        public static Matrix operator *(Matrix matrixA, Matrix matrixB)
        {
            if (matrixA.Columns != matrixB.Rows)
                throw new InvalidOperationException("The matrices are incompatible.");

            var ret = new Matrix(matrixA.Rows, matrixB.Columns);
            for (var i = 0; i < matrixA.Rows; ++i)
            {
                for (var j = 0; j < matrixB.Columns; ++j)
                {
                    var temp = 0.0;
                    for (var k = 0; k < matrixA.Columns; ++k)
                        temp += matrixA[i, k]*matrixB[k, j];

                    ret[i, j] = temp;
                }
            }
            return ret;
        }

        /// <summary>
        /// Treats x as a column vector: entry i is row i of the matrix dotted with x.
        /// </summary>
        public static Vector operator *(Matrix matrix, Vector x)
        {
            if (matrix.Columns != x.Dimension) throw new InvalidOperationException("Matrix and vector are incompatible.");
            var res = new Vector(matrix.Rows);
            for (int i = 0; i < matrix.Rows; i++)
            {
                double val = 0;
                for (int j = 0; j < x.Dimension; j++)
                {
                    val += matrix[i, j]*x[j];
                }
                res[i] = val;
            }
            return res;
        }

        /// <summary>
        /// Treats x as a row vector: entry i is x dotted with column i, so the result has one entry
        /// per column.
        /// </summary>
        public static Vector operator *(Vector x, Matrix matrix)
        {
            if (matrix.Rows != x.Dimension) throw new InvalidOperationException("Matrix and vector are incompatible.");
            var res = new Vector(matrix.Columns);
            for (int i = 0; i < matrix.Columns; i++)
            {
                double val = 0;
                for (int j = 0; j < x.Dimension; j++)
                {
                    val += matrix[j, i]*x[j];
                }
                res[i] = val;
            }
            return res;
        }


        public static Matrix operator *(Matrix matrixA, double d)
        {
            var ret = new Matrix(matrixA.Rows, matrixA.Columns);
            for (var i = 0; i < matrixA.Rows; ++i)
                for (var j = 0; j < matrixA.Columns; ++j)
                    ret[i, j] = matrixA[i, j]*d;

            return ret;
        }

        public static Matrix operator *(double d, Matrix matrix)
        {
            return matrix*d;
        }

        public static Matrix operator -(Matrix matrixA, Matrix matrixB)
        {
            if (matrixA.Columns != matrixB.Columns || matrixA.Rows != matrixB.Rows)
                throw new InvalidOperationException("Incompatible matrices.");

            var ret = new Matrix(matrixA.Rows, matrixA.Columns);
            for (var i = 0; i < matrixA.Rows; ++i)
                for (var j = 0; j < matrixA.Columns; ++j)
                    ret[i, j] = matrixA[i, j] - matrixB[i, j];

            return ret;
        }

        /// <summary>
        /// Goes through the virtual CreateClone so that a derived class can return its own type.
        /// </summary>
        public Matrix Clone()
        {
            return CreateClone();
        }

        protected virtual Matrix CreateClone()
        {
            var ret = new Matrix(Rows, Columns);
            ret.CopyValues(this);
            return ret;
        }

        public void CopyValues(Matrix m)
        {
            if (Rows != m.Rows || Columns != m.Columns)
                throw new InvalidOperationException("The source matrix has incompatible dimensions.");
            for (var i = 0; i < m.Rows; ++i)
                for (var j = 0; j < m.Columns; ++j)
                    this[i, j] = m[i, j];
        }

        public bool Equals(Matrix matrix, double epsilon)
        {
            if (Rows != matrix.Rows || Columns != matrix.Columns)
                return false;

            for (var i = 0; i < Rows; ++i)
            {
                for (var j = 0; j < Columns; ++j)
                {
                    if (Math.Abs(this[i, j] - matrix[i, j]) > epsilon)
                        return false;
                }
            }
            return true;
        }

        public override bool Equals(object obj)
        {
            var matrix = obj as Matrix;
            return matrix != null && Equals(matrix);
        }

        /// <summary>
        /// double.Epsilon is the smallest positive double, so apart from a shared reference this
        /// amounts to exact element equality.
        /// </summary>
        public bool Equals(Matrix other)
        {
            return !ReferenceEquals(null, other) && (ReferenceEquals(this, other) || Equals(other, double.Epsilon));
        }

        /// <summary>
        /// The hash is based on the dimensions only, so matrices that compare equal hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            // For a 2 x 3 matrix: 2 * 397 = 794, and 794 ^ 3 = 793.
            return v == null ? 0 : unchecked(Rows * 397 ^ Columns);
        }

        /// <summary>
        /// Places the given matrix with its top-left corner at (row, column). A block running past
        /// the edge makes array indexing throw IndexOutOfRangeException after the earlier elements
        /// are already written.
        /// </summary>
        public void InsertSubMatrix(Matrix matrix, int row, int column)
        {
            for (var i = 0; i < matrix.Rows; ++i)
                for (var j = 0; j < matrix.Columns; ++j)
                    this[row + i, column + j] = matrix[i, j];
        }

        /// <summary>
        /// Both a non-square and a singular matrix surface from Invert as
        /// InvalidOperationException, which is turned into false with a null result.
        /// </summary>
        public bool TryInvert(out Matrix result)
        {
            try
            {
                result = Invert();
                return true;
            }
            catch (InvalidOperationException)
            {
                result = null;
                return false;
            }
        }

        public Matrix Invert()
        {
            if (Rows != Columns)
                throw new InvalidOperationException("Not square matrices cannot be inverted.");

            var matrix = new Matrix(Rows, Columns);
            var inverse = new Matrix(Rows, Columns);

            for (var m = 0; m < Rows; ++m)
            {
                for (var n = 0; n < Columns; ++n)
                {
                    matrix[m, n] = this[m, n];
                    inverse[m, n] = (m == n ? 1 : 0);
                }
            }

            if (!Invert(matrix, ref inverse))
                throw new InvalidOperationException("The matrix cannot be inverted.");
            return inverse;
        }

        /// <summary>
        /// Compares exactly with 1 and 0, so a rounding leftover such as 1e-16 makes the result
        /// false.
        /// </summary>
        public bool IsIdentity()
        {
            for (var i = 0; i < Rows; ++i)
            {
                for (var j = 0; j < Columns; ++j)
                {
                    if (i == j)
                    {
                        if (!this[i, j].Equals(1.0))
                            return false;
                    }

                    if (i != j)
                    {
                        if (!this[i, j].Equals(0.0))
                            return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Returns the backing array itself, so writes to it change the matrix.
        /// </summary>
        public double[,] ToArray()
        {
            return v;
        }

        /// <summary>
        /// The column width is the widest formatted element plus two. For example, elements
        /// formatted as "1" and "-2.5" give width 6, and every element is left-padded to it.
        /// </summary>
        public string ToString(string format, IFormatProvider formatProvider)
        {
            var width = 0;
            for (var i = 0; i < Rows; ++i)
            {
                for (var j = 0; j < Columns; ++j)
                {
                    var w = this[i, j].ToString(format, formatProvider).Length;
                    if (w > width) width = w;
                }
            }

            width += 2;
            return ToString(width, format, formatProvider);
        }

        public override string ToString()
        {
            return ToString(null, System.Globalization.CultureInfo.CurrentCulture);
        }

        public string ToString(IFormatProvider formatProvider)
        {
            return ToString(null, formatProvider);
        }

        public string ToString(int columnWidth)
        {
            return ToString(columnWidth, null, System.Globalization.CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Rows are separated by line breaks, with no break after the last row.
        /// </summary>
        public string ToString(int columnWidth, string format, IFormatProvider formatProvider)
        {
            var builder = new StringBuilder();
            for (var i = 0; i < Rows; ++i)
            {
                for (var j = 0; j < Columns; ++j)
                {
                    builder.Append(this[i,j].ToString(format, formatProvider).PadLeft(columnWidth));
                }
                if (i != Rows-1)
                    builder.AppendLine();
            }
            return builder.ToString();
        }

        public Matrix Transpose()
        {
            var trans = new Matrix(Columns, Rows);
            for (var i = 0; i < Rows; ++i)
                for (var j = 0; j < Columns; ++j)
                    trans[j, i] = this[i, j];
            return trans;
        }

        /// <summary>
        /// Gauss-Jordan elimination. For each row it picks a pivot, scales the pivot row so the
        /// diagonal becomes 1, and subtracts multiples of it from every other row to clear that
        /// column. Every step is repeated on inverse. For example, with [[0, 1], [1, 0]], row 0 has
        /// a zero pivot, so rows 0 and 1 are swapped in both matrices; no scaling or elimination is
        /// then needed, and inverse ends as [[0, 1], [1, 0]].
        /// </summary>
        private static bool Invert(Matrix matrix, ref Matrix inverse)
        {
            var di = matrix.Rows;

            for (var presentRow = 0; presentRow < di; ++presentRow)
            {
                var swapRow = matrix.Pivot(presentRow);
                if (swapRow == -1) return false;
                // Pivot has already swapped the rows of matrix, and the same swap is repeated on
                // inverse here. A swap target is always above presentRow and therefore never 0, so
                // Pivot's "no swap" result of 0 cannot be mistaken for a swap.
                if (swapRow != 0) inverse.SwapRow(swapRow, presentRow);

                var temp = matrix[presentRow, presentRow];
                matrix.MultiplyRow(presentRow, 1.0/temp);
                inverse.MultiplyRow(presentRow, 1.0/temp);

                for (var i = 0; i < di; ++i)
                {
                    if (i == presentRow) continue;
                    temp = matrix[i, presentRow];
                    for (var j = 0; j < di; ++j)
                    {
                        matrix[i, j] = matrix[i, j] - temp * matrix[presentRow, j];
                        inverse[i, j] = inverse[i, j] - temp * inverse[presentRow, j];
                    }
                }
            }
            return true;
        }

        private void MultiplyRow(int k, double mult)
        {
            for (var i = 0; i < Columns; ++i)
                this[k, i] *= mult;
        }

        /// <summary>
        /// Chooses the row at or below presentRow with the largest absolute value in column
        /// presentRow and swaps it into place. Returns -1 when that column is zero from presentRow
        /// down, the swapped row's index after a swap, and 0 when the present row already holds the
        /// pivot.
        /// </summary>
        private int Pivot(int presentRow)
        {
            var pivot = double.MinValue;
            var swapRow = presentRow;
            var n = Rows;

            for (var i = presentRow; i < n; ++i)
            {
                var value = Math.Abs(this[i, presentRow]);
                if (value > pivot && !value.Equals(0.0))
                {
                    pivot = value;
                    swapRow = i;
                }
            }
            if (this[swapRow, presentRow].Equals(0.0)) return -1;
            if (swapRow != presentRow)
            {
                SwapRow(presentRow, swapRow);
                return swapRow;
            }
            return 0;
        }

        private void SwapRow(int presentRow, int k)
        {
            for (var i = 0; i < Columns; ++i)
            {
                var temp = this[k, i];
                this[k, i] = this[presentRow, i];
                this[presentRow, i] = temp;
            }
        }
    }
}
