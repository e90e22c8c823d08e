/*
 * Material matrix type that adds no behaviour and passes the id, values and storage-order flag to
 * Matrix.
 */
using OBBEBEX.Sesam.SifApi.Core;

namespace OBBEBEX.Sesam.Sif.FiniteElement
{
    /// <summary>
    /// A Material Matrix
    /// </summary>
    public class MaterialMatrix : Matrix, IMaterialMatrix
    {
        public MaterialMatrix(int id, double[] t, bool columnMajorOrder) 
            : base(id, t, columnMajorOrder)
        { }
        
    }
}
