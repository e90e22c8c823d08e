/*
 * Extension helpers on MathNet matrices and vectors that gather a submatrix or a column by index
 * lists, scatter a column back by a row list, and take a 3D cross product. When an index is bad,
 * the three index methods catch the resulting ArgumentOutOfRangeException and rethrow it with one
 * shared message, keeping the original as the inner exception.
 */
using System;
using MathNet.Numerics.LinearAlgebra.Double;
using DenseMatrix = MathNet.Numerics.LinearAlgebra.Double.DenseMatrix;
using Vector = MathNet.Numerics.LinearAlgebra.Double.Vector;

namespace GALDALOR.NMCP.ShaftAlignment.BeamFEMSolver
{
    public static class MathNetHelp
    {
        private const string _outOfRangeMessage = "Matrix index is out of range.";

        /// <summary>
        /// Copies the rows x columns submatrix, e.g. to take the free-DOF part of a stiffness
        /// matrix.
        /// </summary>
        public static DenseMatrix GetMatrixWithDefinedRowsAndColumns(
            this Matrix m, int[] rows, int[] columns)
        {
            try
            {
                // Entry (i, j) comes from m[rows[i], columns[j]], so rows {0, 2} with columns {1}
                // give a 2x1 copy of m[0,1] and m[2,1]. A repeated index repeats its entries.
                var result = new DenseMatrix(rows.Length, columns.Length);
                for (int i = 0; i < rows.Length; i++)
                    for (int j = 0; j < columns.Length; j++)
                        result[i, j] = m[rows[i], columns[j]];
                return result;
            }
            catch (ArgumentOutOfRangeException ex)
            {
                throw new ArgumentOutOfRangeException(_outOfRangeMessage, ex);
            }
        }

        public static DenseMatrix GetMatrixWithDefinedRows(
            this Matrix m, int[] rows, int columnNumber)
        {
            try
            {
                // Always returns a single column, taken from column columnNumber at the listed
                // rows in their given order.
                var result = new DenseMatrix(rows.Length, 1);
                for (int i = 0; i < rows.Length; i++)
                    result[i, 0] = m[rows[i], columnNumber];
                return result;
            }
            catch (ArgumentOutOfRangeException ex)
            {
                throw new ArgumentOutOfRangeException(_outOfRangeMessage, ex);
            }
        }

        /// <summary>
        /// Writes into m in place and returns the same instance; x must have at least rows.Length
        /// rows.
        /// </summary>
        public static Matrix SetMatrixWithDefinedRows(
            this Matrix m, int[] rows, int columnNumber, Matrix x)
        {
            try
            {
                // Row i of x lands in row rows[i] of m, and if a row index repeats, the later
                // value wins. Only the first column of x is read.
                for (int i = 0; i < rows.Length; i++)
                    m[rows[i], columnNumber] = x[i, 0];
                return m;
            }
            catch (ArgumentOutOfRangeException ex)
            {
                throw new ArgumentOutOfRangeException(_outOfRangeMessage, ex);
            }
        }

        public static Vector CrossProduct(this Vector u, Vector v)
        {
            // Only 3-vectors are accepted; a null vector throws the same exception.
            if ((u == null) || (v == null) || (u.Count != 3) || (v.Count != 3))
                throw new ArgumentOutOfRangeException("Vector", "Vector is null or dimension is not three");
            // Right-handed cross product: for (1,0,0) x (0,1,0) the third term is 1*1 - 0*0, so
            // the result is (0, 0, 1).
            double[] result = {u[1] * v[2] - u[2] * v[1], u[2] * v[0] - u[0] * v[2], u[0] * v[1] - u[1] * v[0]};
            return new DenseVector(result);
        }
    }
}
