/*
 * Exposes a matrix by Id as a flat double array, with a flag for column-major storage.
 */
namespace OBBEBEX.Sesam.SifApi.Core {
    public interface IMatrix {
        int Id { get; }
        bool ColumnMajorOrder { get; }
        double[] T { get; }
    }
}
