/*
 * Builds a TransformationMatrix, which precomputes its transpose; columnMajorOrder defaults to
 * true.
 */
namespace OBBEBEX.Sesam.SifApi.Core
{
    public static class TransformationMatrixFactory
    {
        public static ITransformationMatrix Create(int id, double[] t, bool columnMajorOrder = true)
        {
            return new TransformationMatrix(id, t, columnMajorOrder);
        }
    }
}
