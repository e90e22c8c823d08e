namespace GALDALOR.Commons.SurfaceGeometry.NurbsLib;

using System;
using System.Linq;
using System.Numerics;

/// <summary>
/// Encapsulates a singular value decomposition
/// </summary>
[Serializable]
public class SVDMatrix
{
    /// <summary>
    /// Row and column counts of the matrix being decomposed. Decompose sets them, and every later
    /// step reads them, so they must be assigned before any reflection runs.
    /// </summary>
    private int M;

    private int N;

    /// <summary>
    /// After Decompose this is M by M. It starts as the identity and gathers every left reflection
    /// and rotation.
    /// </summary>
    public MatrixDouble U = new MatrixDouble();

    /// <summary>
    /// After Decompose this is N by N. It starts as the identity and gathers every right reflection
    /// and rotation.
    /// </summary>
    public MatrixDouble V = new MatrixDouble();

    /// <summary>
    /// Holds N singular values; once Diagonalize has run, each one is non-negative.
    /// </summary>
    public VectorDouble Sig = new VectorDouble();

    public SVDMatrix(MatrixDouble A)
    {
        /*
         * This functions computes the singular value decomposition
         * of the matrix.  From the matrix expression below shows
         * the relationship between the parameters.
         * 
         * A = U W V^t
        */
        Decompose(A);
    }

    /// <summary>
    /// Returns the new diagonal value for column i. If column i is all zero at and below the
    /// diagonal, it returns 0 and leaves both A and U untouched.
    /// </summary>
    private double LeftHouseholder(MatrixDouble A, int i)
    {
        /*
         *	This procedure performs the "left-hand" Householder reflection.
         *	It zeros out entries below the i-th diagonal in the i-th column
         *	of a matrix 'A'.  The algorithm for the Householder reflection 
         *	is given in Golub and Van Loan's book "Matrix Computations",
         *	first edition, on page 202.  
         *	
         *	The 'A' matrix is an rectangular matrix where the top part of 
         *	the matrix is an upper triangular matrix.  The 'U' matrix will
         *	eventually become the bottom part of the 'A' matrix zeroing 
         *	the values below the diagonal.
         */

        double scale = 0.0;

        // Scaling by the sum of absolute values keeps the squared sum from overflowing or
        // underflowing. For example, entries 3 and 4 give scale 7 and scaled values 3/7 and 4/7.
        for (int row = i; row < M; row++)
        {
            scale += Math.Abs(A[row, i]);
        }

        if (scale == 0.0)
        {
            return 0.0;
        }

        double sum = 0.0;

        for (int row = i; row < M; row++)
        {
            A[row, i] /= scale;
            sum += A[row, i] * A[row, i];
        }

        double norm = Math.Sqrt(sum);

        // Taking the sign opposite to A[i,i] avoids cancellation in A[i,i] - norm below.
        if (A[i, i] > 0)
        {
            norm = -norm;
        }

        // beta is half the squared length of the reflection vector: (sum - 2*A[i,i]*norm +
        // norm²)/2. The sign rule makes it positive whenever scale is non-zero.
        var beta = -1 * A[i, i] * norm + sum;

        // From here on, column i at and below the diagonal holds the reflection vector that both
        // loops use. The diagonal value itself is returned, not stored.
        A[i, i] = A[i, i] - norm;

        /*
         *	There are now two loops over the submatrix.  One for
         *	multiplication A' = P_t A.  The other for
         *	accumulating the products U' = P_t U_k .. P_1.
         */

        for (int column = i + 1; column < N; column++)
        {
            double c = 0.0;

            for (int row = i; row < M; row++)
            {
                c += A[row, i] * A[row, column];
            }

            c /= beta;

            for (int row = i; row < M; row++)
            {
                A[row, column] = A[row, column] - A[row, i] * c;
            }
        }

        for (int column = 0; column < M; column++)
        {
            double c = 0.0;

            for (int row = i; row < M; row++)
            {
                c += A[row, i] * U[column, row];
            }

            c /= beta;

            for (int row = i; row < M; row++)
            {
                U[column, row] = U[column, row] - A[row, i] * c;
            }
        }

        // Undoes the scaling, so the value is -sign(A[i,i]) times the column norm in the original
        // units.
        return norm * scale;
    }

    /// <summary>
    /// Mirror of LeftHouseholder for row i, working right of the diagonal. Returns the new
    /// superdiagonal value for column i+1, or 0 when that part of the row is all zero.
    /// </summary>
    private double RightHouseholder(MatrixDouble A, int i)
    {
        /*
         *	This procedure performs the "right-hand" Householder reflection.
         *	It zeros out entries above the i-th superdiagonal in the ith row
         *	of a matrix 'A'.  The algorithm for the Householder reflection 
         *	is given in Golub and Van Loan's book "Matrix Computations",
         *	first edition, on page 202.  
         *	
         *	The 'A' matrix is an rectangular matrix where the top part of 
         *	the matrix is an upper triangular matrix.  The 'V' matrix will 
         *	eventually become the bottom part of the 'A' matrix zeroing 
         *	the values below the diagonal.
         */

        double scale = 0.0;

        for (int j = i + 1; j < N; j++)
        {
            scale += Math.Abs(A[i, j]);
        }

        if (scale == 0.0)
        {
            return 0.0;
        }

        double sum = 0.0;

        for (int j = i + 1; j < N; j++)
        {
            A[i, j] /= scale;
            sum += A[i, j] * A[i, j];
        }

        // compute the norm of the ith row (diagonal and above)
        double norm = Math.Sqrt(sum);

        // Same sign rule as the left reflection, here applied to the first entry right of the
        // diagonal.
        if (A[i, i + 1] > 0)
        {
            norm = -norm;
        }

        var beta = -A[i, i + 1] * norm + sum;

        A[i, i + 1] = A[i, i + 1] - norm;

        /*
         *	There are now two loops over the submatrix.  One for
         *	multiplication A' = P_t A.  The other for
         *	accumulating the products V' = P_t V_k .. P_1.
         */

        for (int row = i + 1; row < M; row++)
        {
            double c = 0.0;

            for (int j = i + 1; j < N; j++)
            {
                c += A[i, j] * A[row, j];
            }

            c /= beta;

            for (int j = i + 1; j < N; j++)
            {
                A[row, j] = A[row, j] - A[i, j] * c;
            }
        }

	    for (int column = 0; column < N; ++column)
	    {
		    double c = 0.0;

            for (int j = i + 1; j < N; j++)
            {
                c += A[i, j] * V[column, j];
            }

		    c /= beta;

            for (int j = i + 1; j < N; j++)
            {
                V[column, j] = V[column, j] - A[i, j] * c;
            }
        }

        return norm * scale;
    }

    /// <summary>
    /// Works on a copy, so the caller's matrix is not modified. Superdiagonal values are stored
    /// shifted by one: super_diag[i] couples Sig[i-1] and Sig[i], so super_diag[0] is always 0.
    /// </summary>
    private double Bidiagonalize(VectorDouble super_diag, MatrixDouble AParam)
    {
        double anorm = 0;

        /*
         *	Assume A is an m*n matrix.  Bidiagonalize will perform the 
         *	the decomposition A = UBV** where B is a m*n lower bidiagonal
         *  matrix.  U is also an m*n matrix that contains householder 
         *	orthogonal vectors and V is an n*n matrix that also contains
         *	householder orthogonal vectors.
         */
        super_diag.Vector[0] = 0;

        MatrixDouble A = new MatrixDouble();
        A.CopyFrom(AParam);

        for (int i = 0; i < N; i++)
        {
            // left reflection
            double c = Sig.Vector[i] = LeftHouseholder(A, i);

            // right reflection
            if (i < N - 1)
            {
                // The last column has no entry right of the diagonal, so it gets no right
                // reflection.
                super_diag.Vector[i + 1] = RightHouseholder(A, i);
            }

            // compute the norm
            var temp = Math.Abs(c) + Math.Abs(super_diag.Vector[i]);
            // The largest |diagonal| + |superdiagonal| sets the scale of the convergence
            // tolerance.
            anorm = Math.Max(anorm, temp);
        }

        return anorm;
    }


    /// <summary>
    /// Computes sqrt(x² + y²) without overflow by factoring out the larger magnitude. For (3, 4): x
    /// = 4, r = 0.75, and 4 * sqrt(1.5625) = 5.
    /// </summary>
    double Hypot(double x, double y)
    {
        x = Math.Abs(x);
        y = Math.Abs(y);

        var r = Math.Min(x, y);
        x = Math.Max(x, y);

        // Both inputs are zero; returning here avoids 0/0.
        if (x == 0.0)
        {
            return 0.0;
        }

        r /= x;

        return x * Math.Sqrt(1 + r * r);
    }

    /// <summary>
    /// Works from the last singular value down, running shifted QR sweeps on block [l, k] until
    /// super_diag[k] is within eps.
    /// </summary>
    private void Diagonalize(VectorDouble super_diag, double eps)
    {
        for (int k = N - 1; k >= 0; k--)
        {
            int l;

            // super_diag[0] stays 0, so k = 0 never enters this loop, and the k-1 reads below stay
            // in range.
            while (Math.Abs(super_diag.Vector[k]) > eps)
            {
                l = Get_submatrix_to_work_on(super_diag, k, eps);

                double cos_phi, sin_phi, prev_w, cur_w;

                /*
                 * Perform the SVD algorithm on the [l,k] submatrix.
                 */
                double f;

                double x = super_diag.Vector[k - 1];
                double y = super_diag.Vector[k];
                double w_km = Sig.Vector[k - 1];
                double w_k = Sig.Vector[k];
                var w_l = Sig.Vector[l];

                // The shift comes from the trailing 2x2 block. The sign added in the next steps
                // keeps f away from zero.
                f = (w_km - w_k) * (w_km + w_k) + (x - y) * (x + y);
                f /= 2 * y * w_km;
                f += (f < 0 ? -1 : 1) * Math.Sqrt(f * f + 1);
                f = ((w_l - w_k) * (w_l + w_k) + y * (w_km / f - y)) / w_l;

                // With both at 1, the first pass uses super_diag[l+1] and temp_x unchanged.
                cos_phi = 1;
                sin_phi = 1;

                prev_w = Sig.Vector[l];

                // vertical rotation
                for (int i = l + 1; i <= k; i++)
                {
                    double temp_x = super_diag.Vector[i];
                    double temp_y = Sig.Vector[i];

                    sin_phi *= temp_x;
                    temp_x *= cos_phi;

                    cos_phi = f;
                    super_diag.Vector[i - 1] = Hypot(cos_phi, sin_phi);

                    cos_phi /= super_diag.Vector[i - 1];
                    sin_phi /= super_diag.Vector[i - 1];

                    f = cos_phi * prev_w + sin_phi * temp_x;
                    temp_x = -sin_phi * prev_w + cos_phi * temp_x;

                    var y_sin_phi = temp_y * sin_phi;
                    temp_y = temp_y * cos_phi;

                    // Right rotation, applied to columns i and i-1 of V.
                    Rotate(V, i, i - 1, cos_phi, sin_phi);

                    double x0 = f;
                    double y0 = y_sin_phi;

                    Sig.Vector[i - 1] = cur_w = Hypot(x0, y0);

                    // If the result is zero, the previous rotation is reused instead of dividing
                    // by zero.
                    if (cur_w == 0)
                    {
                        x0 = cos_phi;
                        y0 = sin_phi;
                    }
                    else
                    {
                        x0 /= cur_w;
                        y0 /= cur_w;
                    }

                    f = x0 * temp_x + y0 * temp_y;
                    prev_w = -y0 * temp_x + x0 * temp_y;

                    // Left rotation, applied to columns i and i-1 of U.
                    Rotate(U, i, i - 1, x0, y0);

                    cos_phi = x0;
                    sin_phi = y0;
                }

                // Puts the zero back at the start of the block; f is the new coupling at k.
                super_diag.Vector[l] = 0;
                super_diag.Vector[k] = f;
                Sig.Vector[k] = prev_w;
            }

            // convert matrix to positive definite
            if (Sig.Vector[k] < 0)
            {
                Sig.Vector[k] = -Sig.Vector[k];

                for (int i = 0; i < V.CountRows; ++i)
                {
                    V[i, k] = -V[i, k];
                }
            }
        }
    }

    /// <summary>
    /// Scans down from k for a negligible superdiagonal entry, where the block splits. If a
    /// negligible diagonal entry above it is found first, Rip_through clears that row. Returns 0
    /// when neither is found.
    /// </summary>
    private int Get_submatrix_to_work_on(VectorDouble super_diag, int k, double eps)
    {
        for (int l = k; l > 0; l--)
        {
            if (Math.Abs(super_diag.Vector[l]) <= eps)
                return l;

            if (Math.Abs(Sig.Vector[l - 1]) <= eps)
            {
                Rip_through(super_diag, k, l, eps);
                return l;
            }
        }

        return 0;
    }

    /// <summary>
    /// Sig[l-1] is negligible here, so rotations against row l-1 chase super_diag[l..k] to zero. It
    /// stops early once the carried value falls below eps.
    /// </summary>
    private void Rip_through(VectorDouble super_diag, int k, int l, double eps)
    {
        // Starting with cos 0 and sin 1 makes the first step take all of super_diag[l] and zero
        // it.
        var cos_phi = 0.0;
        var sin_phi = 1.0;

        for (int i = l; i <= k; ++i)
        {
            double f = sin_phi * super_diag.Vector[i];

            super_diag.Vector[i] = cos_phi * super_diag.Vector[i];

            if (Math.Abs(f) <= eps) { return; }

            var temp = Sig.Vector[i];

            cos_phi = temp;

            sin_phi = -f;

            var g = Hypot(temp, -f);

            Sig.Vector[i] = g;

            // normalization
            cos_phi /= g;
            sin_phi /= g;

            Rotate(U, i, l - 1, cos_phi, sin_phi);
        }
    }

    /// <summary>
    /// Applies a Givens rotation to columns i and j of every row of Mu.
    /// </summary>
    private void Rotate(MatrixDouble Mu, int i, int j, double cos_ph, double sin_ph)
    {
        for (int k = 0; k < Mu.CountRows; ++k)
        {
            double temp_x = Mu[k, i];
            double temp_y = Mu[k, j];

            Mu[k, i] = -sin_ph * temp_y + cos_ph * temp_x;
            Mu[k, j] = cos_ph * temp_y + sin_ph * temp_x;
        }
    }

    /// <summary>
    /// Requires at least as many rows as columns, otherwise it throws. It always returns 1.
    /// </summary>
    private int Decompose(MatrixDouble A)
    {
        M = A.CountRows;
        N = A.CountColumns;

        if (M < N)
        {
            throw new Exception("NurbsLib Error: SVDMatrix.Decompose - Matrix A should have at least as many rows() as it has columns");
        }

        U.Resize(M, M);
        V.Resize(N, N);
        Sig.Resize(N);

        // initizlize
        U.Diag(1);
        V.Diag(1);

        // bidiagonaliztion algorithm
        VectorDouble super_diag = new VectorDouble(N);

        var error = Bidiagonalize(super_diag, A);

        // The tolerance is relative: anorm 100 gives eps = 100 * FLT_EPSILON.
        var machine_double = NurbsConstants.FLT_EPSILON * error;

        // diagonalization algorithm
        Diagonalize(super_diag, machine_double);

        return 1;
    }

    /// <summary>
    /// Sig must hold at least one value, because Sig[0] is read first.
    /// </summary>
    public void MinMax(out double min_sig, out double max_sig)
    {
        max_sig = min_sig = Sig.Vector[0];

        for (int i = 0; i < Sig.Vector.Length; i++)
        {
            if (Sig.Vector[i] > max_sig)
            {
                max_sig = Sig.Vector[i];
            }
            else if (Sig.Vector[i] < min_sig)
            {
                min_sig = Sig.Vector[i];
            }
        }
    }

    /// <summary>
    /// Solves column by column as X = V·Sig⁺·Uᵀ·B. Singular values at or below tau contribute 0,
    /// and any such value makes the status 0; otherwise it is 1. A tau of 0 selects N * max_sig *
    /// FLT_EPSILON.
    /// </summary>
    public int Solve(MatrixDouble B, out MatrixDouble X, double tau)
    {
        X = null;

        MinMax(out var min_sig, out var max_sig);

        // error, the size of the matrix is wrong
        if (B.CountRows != U.CountRows)
        {
            throw new Exception("NurbsLib Error: SVDMatrix.Solve - The matrix B doesn't have a proper size for this SVD matrix.");
        }

        X = new MatrixDouble();
        X.Resize(V.CountRows, B.CountColumns);

        if (tau == 0.0)
        {
            tau = V.CountRows * max_sig * NurbsConstants.FLT_EPSILON;
        }

        int status = 1;

        VectorDouble @out = new VectorDouble(Sig.Vector.Length);

        for (int j = 0; j < B.CountColumns; j++)
        {
            int i;

            for (i = 0; i < V.CountColumns; i++)
            {
                double sum = 0.0;

                if (Sig.Vector[i] > tau)
                {
                    for (int k = 0; k < U.CountColumns; ++k)
                    {
                        sum += U[k, i] * B[k, j];
                    }

                    sum /= Sig.Vector[i];
                }
                else
                {
                    status = 0;
                }

                @out.Vector[i] = sum;
            }

            // compute the result
            for (i = 0; i < V.CountRows; i++)
            {
                X[i, j] = 0.0;

                for (int k = 0; k < V.CountRows; k++)
                {
                    X[i, j] += V[i, k] * @out.Vector[k];
                }
            }
        }

        return status;
    }

    /// <summary>
    /// Throws if the smallest singular value is below tau; otherwise forms V·Sig⁻¹·Uᵀ. A tau of 0
    /// uses the same default as Solve.
    /// </summary>
    public void InverseIn(MatrixDouble A, double tau)
    {
        MatrixDouble inv = new MatrixDouble();

        MinMax(out var min_sig, out var max_sig);

        if (tau == 0.0)
        {
            tau = V.CountRows * max_sig * NurbsConstants.FLT_EPSILON;
        }

        if (min_sig < tau)
        {
            throw new Exception("NurbsLib Error SVDMatrix::InverseIn - SVD found some singular value null coefficients.");
        }

        // inv is N by M, so V (N×N) · inv · Uᵀ (M×M) conform.
        inv.Resize(V.CountColumns, U.CountRows);
        inv.Reset(0.0);

        for (int i = 0; i < Sig.Vector.Length; i++)
        {
            inv[i, i] = 1 / Sig.Vector[i];
        }

        // determine the inverse
        A.CopyFrom(V * (inv * U.Transpose()));
    }
}


/*--------------------------------------------------------------------------
Vector

Vector with double parameter
--------------------------------------------------------------------------*/

[Serializable]
public class VectorDouble
{
    /// <summary>
    /// Null until Resize is called.
    /// </summary>
    public double[] Vector = null;

    public VectorDouble() { }

    public VectorDouble(int size)
    {
        Resize(size);
    }

    public void Resize(int size)
    {
        Vector = new double[size];
    }

    /// <summary>
    /// Sets every entry to the given whole number.
    /// </summary>
    public void Reset(int value)
    {
        for (int index = 0; index < Vector.Length; ++index)
        {
            Vector[index] = value;
        }
    }
}
/*--------------------------------------------------------------------------
VectorPoint4D

Vector with Point4D parameter
--------------------------------------------------------------------------*/

/// <summary>
/// Implessment of a ragidimensional vector.
/// </summary>
[Serializable]
public class VectorPoint4D
{
    private Point4D[] _vector = null;

    public Point4D[] Vector
    {
        get { return _vector;}
        set { _vector = value; }
    }

    public VectorPoint4D() { }

    public VectorPoint4D(int size)
    {
        Resize(size);
    }

    /// <summary>
    /// Discards the previous contents. Each slot gets its own Point4D, so entries are never shared.
    /// </summary>
    public void Resize(int size)
    {
        _vector = new Point4D[size];
        for (int i = 0; i < _vector.Length; ++i)
        {
            _vector[i] = new Point4D();
        }
    }
}
