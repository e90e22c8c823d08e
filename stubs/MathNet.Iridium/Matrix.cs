// Stand-in for the non-generic dense Matrix of Math.NET Iridium (namespace MathNet.Numerics.LinearAlgebra),
// which no registry serves: the members the torsional vibration time-domain solver (161) calls,
// computed with the served MathNet.Numerics 5 dense matrices.
using MathNet.Numerics.LinearAlgebra.Double;
using MathNet.Numerics.LinearAlgebra.Factorization;

namespace MathNet.Numerics.LinearAlgebra
{
    public class Matrix
    {
        private readonly Matrix<double> _m;

        private Matrix(Matrix<double> m)
        {
            _m = m;
        }

        /// <summary>An m-by-n matrix with every element set to s.</summary>
        public Matrix(int m, int n, double s)
        {
            _m = DenseMatrix.Create(m, n, s);
        }

        public static Matrix Identity(int m, int n)
        {
            return new Matrix(DenseMatrix.CreateIdentity(System.Math.Max(m, n)).SubMatrix(0, m, 0, n));
        }

        public int RowCount => _m.RowCount;

        public int ColumnCount => _m.ColumnCount;

        public double this[int i, int j]
        {
            get { return _m[i, j]; }
            set { _m[i, j] = value; }
        }

        /// <summary>Copies X into rows i0..i1 and columns j0..j1 (inclusive bounds).</summary>
        public void SetMatrix(int i0, int i1, int j0, int j1, Matrix X)
        {
            _m.SetSubMatrix(i0, i1 - i0 + 1, j0, j1 - j0 + 1, X._m.SubMatrix(0, i1 - i0 + 1, 0, j1 - j0 + 1));
        }

        /// <summary>Solution X of this * X = B (least squares when not square).</summary>
        public Matrix Solve(Matrix B)
        {
            return new Matrix(_m.RowCount == _m.ColumnCount ? _m.LU().Solve(B._m) : _m.QR().Solve(B._m));
        }

        public Vector GetColumnVector(int j)
        {
            return new Vector(_m.Column(j).ToArray());
        }

        public Matrix Inverse()
        {
            return new Matrix(_m.Inverse());
        }

        public EigenvalueDecomposition EigenvalueDecomposition => new EigenvalueDecomposition(_m);

        public static Matrix operator +(Matrix a, Matrix b) => new Matrix(a._m + b._m);

        public static Matrix operator -(Matrix a, Matrix b) => new Matrix(a._m - b._m);

        public static Matrix operator -(Matrix a) => new Matrix(-a._m);

        public static Matrix operator *(Matrix a, Matrix b) => new Matrix(a._m * b._m);

        public static Matrix operator *(double s, Matrix a) => new Matrix(s * a._m);

        public static Matrix operator *(Matrix a, double s) => new Matrix(a._m * s);
    }

    public class Vector
    {
        private readonly double[] _values;

        internal Vector(double[] values)
        {
            _values = values;
        }

        public double[] CopyToArray()
        {
            return (double[])_values.Clone();
        }
    }

    public class EigenvalueDecomposition
    {
        private readonly Evd<double> _evd;

        internal EigenvalueDecomposition(Matrix<double> m)
        {
            _evd = m.Evd();
        }

        /// <summary>Real parts of the eigenvalues.</summary>
        public double[] RealEigenvalues
        {
            get
            {
                var values = new double[_evd.EigenValues.Count];
                for (int i = 0; i < values.Length; i++)
                {
                    values[i] = _evd.EigenValues[i].Real;
                }
                return values;
            }
        }
    }
}
