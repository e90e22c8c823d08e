/*
 * Exposes a point by Id, with X, Y and Z coordinates also available as one array.
 */
namespace OBBEBEX.Sesam.SifApi.Core {
    public interface IPoint {
        int Id { get; }
        double X { get; }
        double Y { get; }
        double Z { get; }
        double[] Xyz { get; }
    }
}
