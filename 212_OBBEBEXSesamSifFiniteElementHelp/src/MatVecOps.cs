/*
 * Multiplies square matrices and vectors held in flat double arrays stored column by column, so
 * element (row i, column j) of an N-by-N matrix sits at index i + j*N. The general methods unroll
 * sizes 1 to 3, plus 5 in MatrixMultiply and MatrixMultiplyTransA, and fall back to nested loops
 * for other sizes. Every call returns a newly allocated array and only reads its inputs. The
 * two-sided products chain one transposed product with one plain product through an intermediate
 * array. The _N5 and Special variants read a 5-by-5 operand only in its 3-by-3 block for indices
 * 0–2 and its 2-by-2 block for indices 3–4, and the BSym variants read B as a packed lower
 * triangle of 15 values.
 */
namespace OBBEBEX.Sesam.Sif.FiniteElement.Helper
{
    /// <summary>
    /// Class with implementation of simple matrix times vector, matrix times matrix.
    /// Attention, the arrays assumed are column based.
    /// They are only defined dependent on N where N=3 and N=5 are specialized.
    /// Class not intended for general use. 
    /// </summary>
    public static class MatVecOps
    {

        /// <summary>
        /// Calculate the vector: A x b \n
        /// </summary>
        /// <param name="N">Matrix dimensions.</param>
        /// <param name="A">Matrix.</param>
        /// <param name="b">Vector.</param>
        /// <returns>Vector.</returns>
        public static double[] MatrixVectorMultiply(int N, double[] A, double[] b)
        {
            // A must supply at least N*N entries and b at least N, or the indexing throws; extra
            // entries are ignored. Entry i is row i of A, read with stride N, dotted with b.
            // Example for N=2: A=[1,2,3,4] is the matrix [[1,3],[2,4]], and with b=[1,1] the
            // result is [4,6]. N=0 yields an empty array, and a negative N throws
            // OverflowException at this allocation.
            var a = new double[N];
            // Sizes 1 to 3 are unrolled; 5 and every other size take the loop in the default
            // branch.
            switch (N)
            {
                case 1:
                    a[0] = A[0] * b[0];
                    break;
                case 2:
                    a[0] = A[0] * b[0] + A[2] * b[1];
                    a[1] = A[1] * b[0] + A[3] * b[1];
                    break;
                case 3:
                    a[0] = A[0] * b[0] + A[3] * b[1] + A[6] * b[2];
                    a[1] = A[1] * b[0] + A[4] * b[1] + A[7] * b[2];
                    a[2] = A[2] * b[0] + A[5] * b[1] + A[8] * b[2];
                    break;
                default:
                    // The loop below accumulates with +=, so each entry must hold 0.0 before the
                    // sums start.
                    for (var i = 0; i < a.Length; i++)
                        a[i] = 0.0;
                    // A[ii + jj * N] is row ii, column jj, so the inner loop walks along row ii.
                    for (var ii = 0; ii < N; ii++)
                        for (var jj = 0; jj < N; jj++)
                            a[ii] += A[ii + jj * N] * b[jj];
                    break;
            }
            return a;
        }
        /// <summary>
        /// Calculate the vector: A^T x b \n
        /// </summary>
        /// <param name="N">Matrix dimensions.</param>
        /// <param name="A">Matrix.</param>
        /// <param name="b">Vector.</param>
        /// <returns>Vector.</returns>
        public static double[] MatrixVectorMultiplyTransA(int N, double[] A, double[] b)
        {
            // Computes A transposed times b without building the transpose: entry i is column i of
            // A, the contiguous run A[i*N] to A[i*N + N - 1], dotted with b. With the same
            // example, A=[1,2,3,4] and b=[1,1], the result is [3,7]. TransformPoint in
            // PointAlgorithms calls this with N=3 to apply T^T to a point.
            var a = new double[N];
            switch (N)
            {
                case 1:
                    a[0] = A[0] * b[0];
                    break;
                case 2:
                    a[0] = A[0] * b[0] + A[1] * b[1];
                    a[1] = A[2] * b[0] + A[3] * b[1];
                    break;
                case 3:
                    a[0] = A[0] * b[0] + A[1] * b[1] + A[2] * b[2];
                    a[1] = A[3] * b[0] + A[4] * b[1] + A[5] * b[2];
                    a[2] = A[6] * b[0] + A[7] * b[1] + A[8] * b[2];
                    break;
                default:
                    for (var i = 0; i < a.Length; i++)
                        a[i] = 0.0;
                    // The index roles are swapped relative to MatrixVectorMultiply: A[jj + ii * N]
                    // is row jj, column ii, so the inner loop walks down column ii.
                    for (var ii = 0; ii < N; ii++)
                        for (var jj = 0; jj < N; jj++)
                            a[ii] += A[jj + ii * N] * b[jj];
                    break;
            }
            return a;
        }
        /// <summary>
        /// Calculate the matrix: A^T x b x A \n
        /// </summary>
        /// <param name="N">Matrix dimensions.</param>
        /// <param name="A">Matrix.</param>
        /// <param name="B">Matrix.</param>
        /// <returns>Matrix</returns>
        public static double[] MatrixMultiplyPreTransPost(int N, double[] A, double[] B)
        {
            // A^T*B is formed first and then multiplied by A on the right, so the intermediate
            // holds A^T*B in column-major form. Both steps take the size-specific branches, so N=5
            // runs unrolled in each.
            var aTb = MatrixMultiplyTransA(N, A, B);
            return MatrixMultiply(N, aTb, A);
        }
        /// <summary>
        /// Calculate the matrix: A x b x A^T \n
        /// </summary>
        /// <param name="N">Matrix dimensions.</param>
        /// <param name="A">Matrix.</param>
        /// <param name="B">Matrix.</param>
        /// <returns>Matrix.</returns>
        public static double[] MatrixMultiplyPrePostTrans(int N, double[] A, double[] B)
        {
            // A*B is formed first and then multiplied by A^T through MatrixMultiplyTransB, which
            // has no N=5 branch, so for N=5 the second step runs the triple loop.
            var ab = MatrixMultiply(N, A, B);
            return MatrixMultiplyTransB(N, ab, A);
        }
        /// <summary>
        /// Calculate the matrix: A^T x b x A for N=5 \n
        /// </summary>
        /// <param name="A">Matrix.</param>
        /// <param name="B">Matrix.</param>
        /// <returns>Matrix.</returns>
        public static double[] MatrixMultiplyPrePostSpecial(double[] A, double[] B)
        {
            // Unlike MatrixMultiplyPreTransPost, both steps read A only in its diagonal blocks
            // (indices 0–2 and 3–4). Entries of A that couple those two index groups are never
            // read, so the result equals A^T*B*A only when they are zero. B is read in full.
            var aTb = MatrixMultiplyTransA_N5(A, B);
            return MatrixMultiply_N5(aTb, A);
        }

        /// <summary>
        /// Calculate the matrix: A^T x b x A for N=5 
        /// assuming B will always be symmetric.
        /// </summary>
        /// <param name="A">Matrix.</param>
        /// <param name="B">Matrix.</param>
        /// <returns>Matrix.</returns>
        public static double[] MatrixMultiplyPrePostSpecial_BSym(double[] A, double[] B)
        {
            // Same two steps and the same block restriction on A. Here, however, B is the 15-value
            // packed lower triangle described at MatrixMultiplyTransA_N5_BSym rather than a
            // 25-entry matrix. The intermediate and the result are full 25-entry column-major
            // arrays.
            var aTb = MatrixMultiplyTransA_N5_BSym(A, B);
            return MatrixMultiply_N5(aTb, A);
        }
        /// <summary>
        /// Calculate the matrix: A * B \n
        /// </summary>
        /// <param name="N">Matrix size.</param>
        /// <param name="A">Matrix.</param>
        /// <param name="B">Matrix.</param>
        /// <returns>Matrix.</returns>
        public static double[] MatrixMultiply(int N, double[] A, double[] B)
        {
            // Entry (i, j) of the result, stored at i + j*N, is row i of A dotted with column j of
            // B. Both inputs need at least N*N entries.
            var a_x_b = new double[N * N];
            switch (N)
            {
                case 1:
                    {
                        a_x_b[0] = A[0] * B[0];
                        break;
                    }
                case 2:
                    {
                        // Example: A=[1,2,3,4] ([[1,3],[2,4]]) times the swap matrix B=[0,1,1,0]
                        // gives [3,4,1,2], which is A with its two columns exchanged.
                        a_x_b[0] = A[0] * B[0] + A[2] * B[1];
                        a_x_b[1] = A[1] * B[0] + A[3] * B[1];
                        a_x_b[2] = A[0] * B[2] + A[2] * B[3];
                        a_x_b[3] = A[1] * B[2] + A[3] * B[3];
                        break;
                    }
                case 3:
                    {
                        a_x_b[0] = A[0] * B[0] + A[3] * B[1] + A[6] * B[2];
                        a_x_b[1] = A[1] * B[0] + A[4] * B[1] + A[7] * B[2];
                        a_x_b[2] = A[2] * B[0] + A[5] * B[1] + A[8] * B[2];
                        a_x_b[3] = A[0] * B[3] + A[3] * B[4] + A[6] * B[5];
                        a_x_b[4] = A[1] * B[3] + A[4] * B[4] + A[7] * B[5];
                        a_x_b[5] = A[2] * B[3] + A[5] * B[4] + A[8] * B[5];
                        a_x_b[6] = A[0] * B[6] + A[3] * B[7] + A[6] * B[8];
                        a_x_b[7] = A[1] * B[6] + A[4] * B[7] + A[7] * B[8];
                        a_x_b[8] = A[2] * B[6] + A[5] * B[7] + A[8] * B[8];
                        break;
                    }
                case 5:
                    {
                        // Column j of the result (entries 5j to 5j+4) uses only column j of B,
                        // B[5j] to B[5j+4], weighted against the five columns of A.
                        a_x_b[0] = A[0] * B[0] + A[5] * B[1] + A[10] * B[2] + A[15] * B[3] + A[20] * B[4];
                        a_x_b[1] = A[1] * B[0] + A[6] * B[1] + A[11] * B[2] + A[16] * B[3] + A[21] * B[4];
                        a_x_b[2] = A[2] * B[0] + A[7] * B[1] + A[12] * B[2] + A[17] * B[3] + A[22] * B[4];
                        a_x_b[3] = A[3] * B[0] + A[8] * B[1] + A[13] * B[2] + A[18] * B[3] + A[23] * B[4];
                        a_x_b[4] = A[4] * B[0] + A[9] * B[1] + A[14] * B[2] + A[19] * B[3] + A[24] * B[4];
                        a_x_b[5] = A[0] * B[5] + A[5] * B[6] + A[10] * B[7] + A[15] * B[8] + A[20] * B[9];
                        a_x_b[6] = A[1] * B[5] + A[6] * B[6] + A[11] * B[7] + A[16] * B[8] + A[21] * B[9];
                        a_x_b[7] = A[2] * B[5] + A[7] * B[6] + A[12] * B[7] + A[17] * B[8] + A[22] * B[9];
                        a_x_b[8] = A[3] * B[5] + A[8] * B[6] + A[13] * B[7] + A[18] * B[8] + A[23] * B[9];
                        a_x_b[9] = A[4] * B[5] + A[9] * B[6] + A[14] * B[7] + A[19] * B[8] + A[24] * B[9];
                        a_x_b[10] = A[0] * B[10] + A[5] * B[11] + A[10] * B[12] + A[15] * B[13] + A[20] * B[14];
                        a_x_b[11] = A[1] * B[10] + A[6] * B[11] + A[11] * B[12] + A[16] * B[13] + A[21] * B[14];
                        a_x_b[12] = A[2] * B[10] + A[7] * B[11] + A[12] * B[12] + A[17] * B[13] + A[22] * B[14];
                        a_x_b[13] = A[3] * B[10] + A[8] * B[11] + A[13] * B[12] + A[18] * B[13] + A[23] * B[14];
                        a_x_b[14] = A[4] * B[10] + A[9] * B[11] + A[14] * B[12] + A[19] * B[13] + A[24] * B[14];
                        a_x_b[15] = A[0] * B[15] + A[5] * B[16] + A[10] * B[17] + A[15] * B[18] + A[20] * B[19];
                        a_x_b[16] = A[1] * B[15] + A[6] * B[16] + A[11] * B[17] + A[16] * B[18] + A[21] * B[19];
                        a_x_b[17] = A[2] * B[15] + A[7] * B[16] + A[12] * B[17] + A[17] * B[18] + A[22] * B[19];
                        a_x_b[18] = A[3] * B[15] + A[8] * B[16] + A[13] * B[17] + A[18] * B[18] + A[23] * B[19];
                        a_x_b[19] = A[4] * B[15] + A[9] * B[16] + A[14] * B[17] + A[19] * B[18] + A[24] * B[19];
                        a_x_b[20] = A[0] * B[20] + A[5] * B[21] + A[10] * B[22] + A[15] * B[23] + A[20] * B[24];
                        a_x_b[21] = A[1] * B[20] + A[6] * B[21] + A[11] * B[22] + A[16] * B[23] + A[21] * B[24];
                        a_x_b[22] = A[2] * B[20] + A[7] * B[21] + A[12] * B[22] + A[17] * B[23] + A[22] * B[24];
                        a_x_b[23] = A[3] * B[20] + A[8] * B[21] + A[13] * B[22] + A[18] * B[23] + A[23] * B[24];
                        a_x_b[24] = A[4] * B[20] + A[9] * B[21] + A[14] * B[22] + A[19] * B[23] + A[24] * B[24];
                        break;
                    }
                default:
                    {
                        // The triple loop accumulates with +=, so the result must hold zeros
                        // before it starts.
                        for (var i = 0; i < a_x_b.Length; i++)
                            a_x_b[i] = 0.0;
                        // A[ii + kk*N] is A(ii, kk) and B[kk + jj*N] is B(kk, jj), giving the
                        // usual sum over kk; the cost grows as N cubed.
                        for (var ii = 0; ii < N; ii++)
                            for (var jj = 0; jj < N; jj++)
                                for (var kk = 0; kk < N; kk++)
                                    a_x_b[ii + jj * N] += A[ii + kk * N] * B[kk + jj * N];
                        break;
                    }
            }
            return a_x_b;
        }

        /// <summary>
        /// Calculate the matrix: A * B \n
        /// N=5 specialized.
        /// </summary>
        /// <param name="A">Matrix.</param>
        /// <param name="B">Matrix.</param>
        /// <returns>Matrix.</returns>
        public static double[] MatrixMultiply_N5(double[] A, double[] B)
        {
            // Returns a 25-entry column-major product using only part of B: its 3-by-3 block at
            // indices 0,1,2,5,6,7,10,11,12 and its 2-by-2 block at 18,19,23,24. Result columns 0–2
            // therefore combine only A's columns 0–2, and result columns 3–4 only A's columns 3–4.
            // B's entries that couple indices 0–2 with 3–4 are never read, so the result equals
            // A*B only when those entries are zero. A is read in full.
            return new[]
            {
                A[0] * B[0] + A[5] * B[1] + A[10] * B[2],
                A[1] * B[0] + A[6] * B[1] + A[11] * B[2],
                A[2] * B[0] + A[7] * B[1] + A[12] * B[2],
                A[3] * B[0] + A[8] * B[1] + A[13] * B[2],
                A[4] * B[0] + A[9] * B[1] + A[14] * B[2],
                A[0] * B[5] + A[5] * B[6] + A[10] * B[7],
                A[1] * B[5] + A[6] * B[6] + A[11] * B[7],
                A[2] * B[5] + A[7] * B[6] + A[12] * B[7],
                A[3] * B[5] + A[8] * B[6] + A[13] * B[7],
                A[4] * B[5] + A[9] * B[6] + A[14] * B[7],
                A[0] * B[10] + A[5] * B[11] + A[10] * B[12],
                A[1] * B[10] + A[6] * B[11] + A[11] * B[12],
                A[2] * B[10] + A[7] * B[11] + A[12] * B[12],
                A[3] * B[10] + A[8] * B[11] + A[13] * B[12],
                A[4] * B[10] + A[9] * B[11] + A[14] * B[12],
                A[15] * B[18] + A[20] * B[19],
                A[16] * B[18] + A[21] * B[19],
                A[17] * B[18] + A[22] * B[19],
                A[18] * B[18] + A[23] * B[19],
                A[19] * B[18] + A[24] * B[19],
                A[15] * B[23] + A[20] * B[24],
                A[16] * B[23] + A[21] * B[24],
                A[17] * B[23] + A[22] * B[24],
                A[18] * B[23] + A[23] * B[24],
                A[19] * B[23] + A[24] * B[24]
            };

        }

        /// <summary>
        /// Calculate the matrix: A^T * B \n
        /// </summary>
        /// <param name="N">Matrix size.</param>
        /// <param name="A">Matrix.</param>
        /// <param name="B">Matrix.</param>
        /// <returns>Matrix.</returns>
        public static double[] MatrixMultiplyTransA(int N, double[] A, double[] B)
        {
            // Forms A^T*B without a transposed copy: entry (i, j) is column i of A dotted with
            // column j of B, both contiguous runs of N values.
            var aT_x_b = new double[N * N];
            switch (N)
            {
                case 1:
                    {
                        aT_x_b[0] = A[0] * B[0];
                        break;
                    }
                case 2:
                    {
                        // Example: A=[1,2,3,4] with the identity B=[1,0,0,1] gives [1,3,2,4], the
                        // transpose of A.
                        aT_x_b[0] = A[0] * B[0] + A[1] * B[1];
                        aT_x_b[1] = A[2] * B[0] + A[3] * B[1];
                        aT_x_b[2] = A[0] * B[2] + A[1] * B[3];
                        aT_x_b[3] = A[2] * B[2] + A[3] * B[3];
                        break;
                    }
                case 3:
                    {
                        aT_x_b[0] = A[0] * B[0] + A[1] * B[1] + A[2] * B[2];
                        aT_x_b[1] = A[3] * B[0] + A[4] * B[1] + A[5] * B[2];
                        aT_x_b[2] = A[6] * B[0] + A[7] * B[1] + A[8] * B[2];
                        aT_x_b[3] = A[0] * B[3] + A[1] * B[4] + A[2] * B[5];
                        aT_x_b[4] = A[3] * B[3] + A[4] * B[4] + A[5] * B[5];
                        aT_x_b[5] = A[6] * B[3] + A[7] * B[4] + A[8] * B[5];
                        aT_x_b[6] = A[0] * B[6] + A[1] * B[7] + A[2] * B[8];
                        aT_x_b[7] = A[3] * B[6] + A[4] * B[7] + A[5] * B[8];
                        aT_x_b[8] = A[6] * B[6] + A[7] * B[7] + A[8] * B[8];
                        break;
                    }
                case 5:
                    {
                        // Entry 5j + i pairs A[5i..5i+4] with B[5j..5j+4].
                        aT_x_b[0] = A[0] * B[0] + A[1] * B[1] + A[2] * B[2] + A[3] * B[3] + A[4] * B[4];
                        aT_x_b[1] = A[5] * B[0] + A[6] * B[1] + A[7] * B[2] + A[8] * B[3] + A[9] * B[4];
                        aT_x_b[2] = A[10] * B[0] + A[11] * B[1] + A[12] * B[2] + A[13] * B[3] + A[14] * B[4];
                        aT_x_b[3] = A[15] * B[0] + A[16] * B[1] + A[17] * B[2] + A[18] * B[3] + A[19] * B[4];
                        aT_x_b[4] = A[20] * B[0] + A[21] * B[1] + A[22] * B[2] + A[23] * B[3] + A[24] * B[4];
                        aT_x_b[5] = A[0] * B[5] + A[1] * B[6] + A[2] * B[7] + A[3] * B[8] + A[4] * B[9];
                        aT_x_b[6] = A[5] * B[5] + A[6] * B[6] + A[7] * B[7] + A[8] * B[8] + A[9] * B[9];
                        aT_x_b[7] = A[10] * B[5] + A[11] * B[6] + A[12] * B[7] + A[13] * B[8] + A[14] * B[9];
                        aT_x_b[8] = A[15] * B[5] + A[16] * B[6] + A[17] * B[7] + A[18] * B[8] + A[19] * B[9];
                        aT_x_b[9] = A[20] * B[5] + A[21] * B[6] + A[22] * B[7] + A[23] * B[8] + A[24] * B[9];
                        aT_x_b[10] = A[0] * B[10] + A[1] * B[11] + A[2] * B[12] + A[3] * B[13] + A[4] * B[14];
                        aT_x_b[11] = A[5] * B[10] + A[6] * B[11] + A[7] * B[12] + A[8] * B[13] + A[9] * B[14];
                        aT_x_b[12] = A[10] * B[10] + A[11] * B[11] + A[12] * B[12] + A[13] * B[13] + A[14] * B[14];
                        aT_x_b[13] = A[15] * B[10] + A[16] * B[11] + A[17] * B[12] + A[18] * B[13] + A[19] * B[14];
                        aT_x_b[14] = A[20] * B[10] + A[21] * B[11] + A[22] * B[12] + A[23] * B[13] + A[24] * B[14];
                        aT_x_b[15] = A[0] * B[15] + A[1] * B[16] + A[2] * B[17] + A[3] * B[18] + A[4] * B[19];
                        aT_x_b[16] = A[5] * B[15] + A[6] * B[16] + A[7] * B[17] + A[8] * B[18] + A[9] * B[19];
                        aT_x_b[17] = A[10] * B[15] + A[11] * B[16] + A[12] * B[17] + A[13] * B[18] + A[14] * B[19];
                        aT_x_b[18] = A[15] * B[15] + A[16] * B[16] + A[17] * B[17] + A[18] * B[18] + A[19] * B[19];
                        aT_x_b[19] = A[20] * B[15] + A[21] * B[16] + A[22] * B[17] + A[23] * B[18] + A[24] * B[19];
                        aT_x_b[20] = A[0] * B[20] + A[1] * B[21] + A[2] * B[22] + A[3] * B[23] + A[4] * B[24];
                        aT_x_b[21] = A[5] * B[20] + A[6] * B[21] + A[7] * B[22] + A[8] * B[23] + A[9] * B[24];
                        aT_x_b[22] = A[10] * B[20] + A[11] * B[21] + A[12] * B[22] + A[13] * B[23] + A[14] * B[24];
                        aT_x_b[23] = A[15] * B[20] + A[16] * B[21] + A[17] * B[22] + A[18] * B[23] + A[19] * B[24];
                        aT_x_b[24] = A[20] * B[20] + A[21] * B[21] + A[22] * B[22] + A[23] * B[23] + A[24] * B[24];
                        break;
                    }
                default:
                    {
                        for (var i = 0; i < aT_x_b.Length; i++)
                            aT_x_b[i] = 0.0;
                        // A[kk + ii*N] is A(kk, ii), so the kk loop walks down column ii of A and
                        // column jj of B together.
                        for (var ii = 0; ii < N; ii++)
                            for (var jj = 0; jj < N; jj++)
                                for (var kk = 0; kk < N; kk++)
                                    aT_x_b[ii + jj * N] += A[kk + ii * N] * B[kk + jj * N];
                        break;
                    }
            }
            return aT_x_b;
        }
        /// <summary>
        /// Calculate the matrix: A^T * B \n
        /// N=5 specialized.
        /// </summary>
        /// <param name="A">Matrix.</param>
        /// <param name="B">Matrix.</param>
        /// <returns>Matrix.</returns>
        public static double[] MatrixMultiplyTransA_N5(double[] A, double[] B)
        {
            // Reads A only in its 3-by-3 block (indices 0,1,2,5,6,7,10,11,12) and its 2-by-2 block
            // (18,19,23,24), while every entry of B is read. Rows 0–2 of the result take three
            // terms and rows 3–4 take two. The result therefore equals A^T*B only when A's entries
            // coupling indices 0–2 with 3–4 are zero.
            return new[]
                {
                    A[0] * B[0] + A[1] * B[1] + A[2] * B[2],
                    A[5] * B[0] + A[6] * B[1] + A[7] * B[2],
                    A[10] * B[0] + A[11] * B[1] + A[12] * B[2],
                    A[18] * B[3] + A[19] * B[4],
                    A[23] * B[3] + A[24] * B[4],
                    A[0] * B[5] + A[1] * B[6] + A[2] * B[7],
                    A[5] * B[5] + A[6] * B[6] + A[7] * B[7],
                    A[10] * B[5] + A[11] * B[6] + A[12] * B[7],
                    A[18] * B[8] + A[19] * B[9],
                    A[23] * B[8] + A[24] * B[9],
                    A[0] * B[10] + A[1] * B[11] + A[2] * B[12],
                    A[5] * B[10] + A[6] * B[11] + A[7] * B[12],
                    A[10] * B[10] + A[11] * B[11] + A[12] * B[12],
                    A[18] * B[13] + A[19] * B[14],
                    A[23] * B[13] + A[24] * B[14],
                    A[0] * B[15] + A[1] * B[16] + A[2] * B[17],
                    A[5] * B[15] + A[6] * B[16] + A[7] * B[17],
                    A[10] * B[15] + A[11] * B[16] + A[12] * B[17],
                    A[18] * B[18] + A[19] * B[19],
                    A[23] * B[18] + A[24] * B[19],
                    A[0] * B[20] + A[1] * B[21] + A[2] * B[22],
                    A[5] * B[20] + A[6] * B[21] + A[7] * B[22],
                    A[10] * B[20] + A[11] * B[21] + A[12] * B[22],
                    A[18] * B[23] + A[19] * B[24],
                    A[23] * B[23] + A[24] * B[24]
                };
        }
        /// <summary>
        /// Calculate the matrix: A^T * B \n
        /// Will make sure a symmetric matrix B gives a symmetric result.
        /// N=5 specialized.
        /// </summary>
        /// <param name="A">Matrix.</param>
        /// <param name="B">Matrix.</param>
        /// <returns>Matrix.</returns>
        public static double[] MatrixMultiplyTransA_N5_BSym(double[] A, double[] B)
        {
            // B is read not as a 25-entry matrix but as its lower triangle packed column by
            // column: B[0..4] hold rows 0–4 of column 0, B[5..8] rows 1–4 of column 1, B[9..11]
            // rows 2–4 of column 2, B[12..13] rows 3–4 of column 3, and B[14] entry (4,4). An
            // entry above the diagonal is read from its mirror; for example, B(1,3) comes from
            // B[7], which is B(3,1). Only B[0] to B[14] are read. A has the same block restriction
            // as in MatrixMultiplyTransA_N5, and the result is a full 25-entry column-major array.
            return new[]
                {
                    A[0] * B[0] + A[1] * B[1] + A[2] * B[2],
                    A[5] * B[0] + A[6] * B[1] + A[7] * B[2],
                    A[10] * B[0] + A[11] * B[1] + A[12] * B[2],
                    A[18] * B[3] + A[19] * B[4],
                    A[23] * B[3] + A[24] * B[4],
                    A[0] * B[1] + A[1] * B[5] + A[2] * B[6],
                    A[5] * B[1] + A[6] * B[5] + A[7] * B[6],
                    A[10] * B[1] + A[11] * B[5] + A[12] * B[6],
                    A[18] * B[7] + A[19] * B[8],
                    A[23] * B[7] + A[24] * B[8],
                    A[0] * B[2] + A[1] * B[6] + A[2] * B[9],
                    A[5] * B[2] + A[6] * B[6] + A[7] * B[9],
                    A[10] * B[2] + A[11] * B[6] + A[12] * B[9],
                    A[18] * B[10] + A[19] * B[11],
                    A[23] * B[10] + A[24] * B[11],
                    A[0] * B[3] + A[1] * B[7] + A[2] * B[10],
                    A[5] * B[3] + A[6] * B[7] + A[7] * B[10],
                    A[10] * B[3] + A[11] * B[7] + A[12] * B[10],
                    A[18] * B[12] + A[19] * B[13],
                    A[23] * B[12] + A[24] * B[13],
                    A[0] * B[4] + A[1] * B[8] + A[2] * B[11],
                    A[5] * B[4] + A[6] * B[8] + A[7] * B[11],
                    A[10] * B[4] + A[11] * B[8] + A[12] * B[11],
                    A[18] * B[13] + A[19] * B[14],
                    A[23] * B[13] + A[24] * B[14]
                };
        }
        /// <summary>
        /// Calculate the matrix: A * B^T \n
        /// </summary>
        /// <param name="N">Matrix size.</param>
        /// <param name="A">Matrix.</param>
        /// <param name="B">Matrix.</param>
        /// <returns>Matrix.</returns>
        /// <remarks>No special N=5 handling as not really used.</remarks>
        public static double[] MatrixMultiplyTransB(int N, double[] A, double[] B)
        {
            // Entry (i, j) is row i of A dotted with row j of B, both read with stride N, which
            // equals A*B^T. Example: A=[1,2,3,4] with B=A gives [10,14,14,20], the symmetric
            // product A*A^T.
            var a_x_bT = new double[N * N];
            // There is no N=5 branch here, so 5, like every size above 3, takes the triple loop.
            switch (N)
            {
                case 1:
                    {
                        a_x_bT[0] = A[0] * B[0];
                        break;
                    }
                case 2:
                    {
                        a_x_bT[0] = A[0] * B[0] + A[2] * B[2];
                        a_x_bT[1] = A[1] * B[0] + A[3] * B[2];
                        a_x_bT[2] = A[0] * B[1] + A[2] * B[3];
                        a_x_bT[3] = A[1] * B[1] + A[3] * B[3];
                        break;
                    }
                case 3:
                    {
                        a_x_bT[0] = A[0] * B[0] + A[3] * B[3] + A[6] * B[6];
                        a_x_bT[1] = A[1] * B[0] + A[4] * B[3] + A[7] * B[6];
                        a_x_bT[2] = A[2] * B[0] + A[5] * B[3] + A[8] * B[6];
                        a_x_bT[3] = A[0] * B[1] + A[3] * B[4] + A[6] * B[7];
                        a_x_bT[4] = A[1] * B[1] + A[4] * B[4] + A[7] * B[7];
                        a_x_bT[5] = A[2] * B[1] + A[5] * B[4] + A[8] * B[7];
                        a_x_bT[6] = A[0] * B[2] + A[3] * B[5] + A[6] * B[8];
                        a_x_bT[7] = A[1] * B[2] + A[4] * B[5] + A[7] * B[8];
                        a_x_bT[8] = A[2] * B[2] + A[5] * B[5] + A[8] * B[8];
                        break;
                    }
                default:
                    {
                        for (var i = 0; i < a_x_bT.Length; i++)
                            a_x_bT[i] = 0.0;
                        // B[jj + kk*N] is B(jj, kk), that is B^T(kk, jj), so the kk loop walks
                        // along row jj of B.
                        for (var ii = 0; ii < N; ii++)
                            for (var jj = 0; jj < N; jj++)
                                for (var kk = 0; kk < N; kk++)
                                    a_x_bT[ii + jj * N] += A[ii + kk * N] * B[jj + kk * N];
                        break;
                    }
            }
            return a_x_bT;
        }
    }
}
