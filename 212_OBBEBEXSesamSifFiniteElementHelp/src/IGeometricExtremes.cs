/*
 * Declares read-only minimum, maximum and difference values for each of the X, Y and Z axes.
 */
namespace OBBEBEX.Sesam.Sif.FiniteElement.Helper
{
    public interface IGeometricExtremes
    {
        double DiffX { get; }
        double DiffY { get; }
        double DiffZ { get; }
        double MaxX { get; }
        double MaxY { get; }
        double MaxZ { get; }
        double MinX { get; }
        double MinY { get; }
        double MinZ { get; }
    }
}
