/*
 * Extends IMatrix with the transposed values as a flat double array.
 */
namespace OBBEBEX.Sesam.SifApi.Core {
    public interface ITransformationMatrix:IMatrix {
        double[] Transpose { get; }
    }
}
