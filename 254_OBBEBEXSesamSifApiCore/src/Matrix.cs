/*
 * Wraps a matrix id and its values as one flat array, with a flag for whether the values run
 * column by column; MatrixFactory returns it through IMatrix and defaults that flag to
 * column-major.
 */
namespace OBBEBEX.Sesam.SifApi.Core
{
    public static class MatrixFactory
    {
        public static IMatrix Create(int id, double[] t, bool columnMajorOrder=true)
        {
            return new Matrix(id, t, columnMajorOrder);
        }
    }

    public class Matrix : IMatrix
    {
        public Matrix(int id, double[] t, bool columnMajorOrder)
        {
            Id = id;
            T = t;
            ColumnMajorOrder = columnMajorOrder;
        }

        public int Id { get; }
        public bool ColumnMajorOrder { get; }
        public double[] T { get; }
    }
}
