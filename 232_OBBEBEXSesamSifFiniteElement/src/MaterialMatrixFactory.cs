/*
 * Creates MaterialMatrix instances behind IMaterialMatrix, assuming column-major order unless the
 * caller passes false.
 */
using OBBEBEX.Sesam.SifApi.Core;

namespace OBBEBEX.Sesam.Sif.FiniteElement
{
    public static class MaterialMatrixFactory
    {
        public static IMaterialMatrix Create(int id, double[] t, bool columnMajorOrder= true)
        {
            return new MaterialMatrix(id, t, columnMajorOrder);
        }
    }
}
