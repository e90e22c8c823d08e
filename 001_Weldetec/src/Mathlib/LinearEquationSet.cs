using System;
using Weldetec.Framework;

namespace Weldetec.Mathlib
{
    /// <summary>
    /// Provides methods and properties associated with solving linear equation set, linear inverse problem and 
    /// matrix inversion. Based on LU decomposition.
    /// </summary>
    public class LinearEquationSet
    {
        /// <summary>
        /// Stands in for a zero pivot, so a singular matrix still decomposes and does not divide by
        /// zero.
        /// </summary>
        private const double TINY = 1.0E-20;                  // A small number.
        private int _n;                     //size of the matrix
        private double[,] _a;	             // Initial matrix
        private double[] _vv;                  // Stores the implicit scaling of each row.
        private double _d;                    // +-1 depending on whether the number of row interchanges was even or odd.
        private double[,] _inverseA;          // The inverse of _a if that has been calculated.
        /// <summary>
        /// The L and U factors share one array: L sits below the diagonal with an implied unit
        /// diagonal, and U sits on and above it. Rows are jagged, so a pivot swaps references.
        /// </summary>
        public double[][] Rows;            // The matrix A transformed in lower diagonal- upper diagonal form.
        /// <summary>
        /// Records the pivot row chosen at each step, not a full permutation; back substitution
        /// replays these swaps in order.
        /// </summary>
        public int[] RowPermutations;      // The permuted index of the rows.

        //-------------------------------------------------------------------
        //Given a matrix a[0..n-1][0..n-1], this routine replaces it by the LU decomposition of a rowwise
        //permutation of itself. a and n are input. a is output arrives as A, departs as LU; indx is an
        //output vector that records the row permutation effected by th partial pivoting; d is output as 
        //+/- 1 depending on whether the number of row interchanges was even or odd.
        /// <summary>
        /// Creates an instance of this equation solver based on the initial matrix.
        /// </summary>
        /// <param name="a">A two dimensional array.</param>
        public LinearEquationSet(double[,] a)
        {
            var size = a.GetLength(0);
            if (size != a.GetLength(1))
            {
                var message = "Input must be a square matrix";
                ErrorHandler.Error(message);
            }

            _n = size;
            // Keeps a reference to the caller's array. The factors are built in Rows, so a is not
            // changed.
            _a = a;

            //the messes that follow unwind the pointer juggling of the original source.
            //we need a vv vector and others.
            _vv = new double[size];

            // no row interchanges yet.
            _d = 1.0;
            Rows = new double[size][];
            RowPermutations = new int[size];

            for (var i = 0; i < size; i++)
            {
                RowPermutations[i] = i;
                Rows[i] = new double[size];
                for (var j = 0; j < size; j++)
                    Rows[i][j] = a[i, j];
            }

            _LUDecompose();
        }

        //-------------------------------------------------------------------
        /// <summary>
        /// Gets the dimension of the linear system.
        /// </summary>
        /// <value>The dimension.</value>
        public int N
        {
            get { return _n; }
        }

        //---------------------------------------------------------------------
        /// <summary>
        /// Gets or sets a Matrix.
        /// </summary>
        public double[,] A
        {
            get { return _a; }
            set
            {
                // A matrix of the wrong size is silently ignored; the old factorization is kept.
                if (value.GetLength(0) == _n && value.GetLength(1) == _n)
                {
                    _a = value;
                    _Reinitialize(value);
                }
            }
        }

        //---------------------------------------------------------------------
        //Solves the set of n linear equation A . x = b, where A is square matrix of dimenion n. For input, 
        //we pass A through LU decomposition and the b as a vector; x returns as the solution vector x.
        /// <summary>
        /// Solves the the linear set of n equations.
        /// </summary>
        /// <param name="b">right hand side of the set.</param>
        /// <param name="x">the solution vector.</param>
        public void Solve(double[] b, ref double[] x)
        {
            // x must already have length at least N; only b's length is checked.
            if (b.Length != _n)
            {
                ErrorHandler.Error("RHS of equation has wrong dimension");
            }

            for (int i = 0; i < _n; i++)
            {
                x[i] = b[i];
            }
            _LUBackSubstitution(ref x);
        }

        //---------------------------------------------------------------------
        /// <summary>
        /// Gets the inverse of the matrix. 
        /// </summary>
        public double[,] InverseMatrix
        {
            get
            {
                // Computed once on first use. _Reinitialize clears it when A changes.
                if (_inverseA == null)
                {
                    _inverseA = new double[_n, _n];
                    _Invert();
                }
                return _inverseA;
            }
        }

        //---------------------------------------------------------------------
        //Sets a new matrix.
        private void _Reinitialize(double[,] a)
        {
            // no row interchanges yet.
            _d = 1.0;
            _inverseA = null;
            for (int i = 0; i < _n; i++)
            {
                RowPermutations[i] = i;
                for (int j = 0; j < _n; j++)
                    Rows[i][j] = a[i, j];
            }
            _LUDecompose();
        }

        //-------------------------------------------------------------------
        //Inverts the matrix a. Uses LU decomposition.
        private void _Invert()
        {
            var b = new double[_n];

            //calculate the inverse column by column. The algorithm calculates a row of the inverse
            //U^{-1}L^{-1}P, given that this is equivalent to L inv(U).
            for (int j = 0; j < _n; j++)
            {
                // Each column of the inverse is the solution for one unit vector.
                for (int i = 0; i < _n; i++)
                {
                    b[i] = 0.0;
                }
                b[j] = 1.0;
                _LUBackSubstitution(ref b);

                for (int i = 0; i < _n; i++)
                {
                    _inverseA[i, j] = b[i];
                }
            }
        }

        //--------------------------------------------------------------------
        //Given a matrix a[0..n-1][0..n-1], this routine replaces it by the LU decomposition of a rowwise
        //permutation of itself. a and n are input. a is output arrives as A, departs as LU; indx is an
        //output vector that records the row permutation effected by th partial pivoting; d is output as 
        //+/- 1 depending on whether the number of row interchanges was even or odd.
        private void _LUDecompose()
        {
            int i, j, max = 0;
            double big, dum, sum, temp;

            // Loop over rows to get the implicit scaling information.
            for (i = 0; i < _n; i++)
            {
                big = 0.0;
                for (j = 0; j < _n; j++)
                {
                    if ((temp = Math.Abs(Rows[i][j])) > big)
                        big = temp;
                }

                // A row of all zeros is singular. The scaling 1/big would otherwise be infinite.
                if (big == 0.0)
                {
                    ErrorHandler.Error("LinearEquationSet.LUDecompose: Singular matrix");
                }
                // save the scaling
                _vv[i] = 1 / big;
            }
            
            // loop over columns of Crout's method.
            for (j = 0; j < _n; j++)
            {
                // Crout's method works column by column. It solves the upper part first, then the
                // lower part, and chooses the pivot among the lower entries.
                for (i = 0; i < j; i++)
                {
                    sum = Rows[i][j];
                    for (var k = 0; k < i; k++)
                        sum -= Rows[i][k] * Rows[k][j];

                    Rows[i][j] = sum;
                }
                big = 0.0;

                // initialize for the search for largest pivot element.
                for (i = j; i < _n; i++)
                {
                    sum = Rows[i][j];
                    for (var k = 0; k < j; k++)
                        sum -= Rows[i][k] * Rows[k][j];

                    Rows[i][j] = sum;

                    // is the figure of merit for the pivot better than the best so far?
                    if ((dum = _vv[i] * Math.Abs(sum)) >= big)
                    {
                        big = dum;
                        max = i;
                    }
                }

                // do we need to interchange rows?
                if (j != max)
                {
                    var tempRow = Rows[max]; //these swaps are the actual pivot implementation.
                    Rows[max] = Rows[j];
                    Rows[j] = tempRow;

                    // change the parity of _d
                    _d = -_d;

                    // also interchange the scale factor
                    _vv[max] = _vv[j];
                }

                RowPermutations[j] = max;
                if (Rows[j][j] == 0.0)
                    Rows[j][j] = TINY;

                // divide be the pivot element.
                if (j != _n)
                {
                    dum = 1.0 / Rows[j][j];
                    for (i = j + 1; i < _n; i++)
                    {
                        Rows[i][j] *= dum;
                    } //for i = j+1
                } //if j
            } //for j
        }

        //-------------------------------------------------------------------
        //Solves the set of n linear equation A . x = b, where A is square matrix of dimenion n. For input, 
        //we pass A through the routine luddu; b as a vector b[0..n].
        private void _LUBackSubstitution(ref double[] bx)
        {
            int i, ii = -1, ip;
            double sum;

            // Forward substitution. ii marks the first nonzero entry of b, so the leading zeros
            // cost no work.
            for (i = 0; i < _n; i++)
            {
                // Applies the pivot swaps in the order they were made during decomposition.
                ip = RowPermutations[i];
                sum = bx[ip];
                bx[ip] = bx[i];
                
                if (ii >= 0)
                {
                    for (int j = ii; j <= i - 1; j++)
                        sum -= Rows[i][j] * bx[j];
                } else if (sum != 0.0)
                    ii = i;

                bx[i] = sum;
            } //for i = 0

            //back solution
            for (i = _n - 1; i >= 0; i--)
            {
                sum = bx[i];
                for (int j = i + 1; j < _n; j++)
                    sum -= Rows[i][j] * bx[j];

                // Back substitution with U. The pivots are nonzero because TINY replaced exact
                // zeros.
                bx[i] = sum / Rows[i][i];
            } //for i = n - 1
        }
    }
}
