/*
 * Holds an axis-aligned bounding box as six fixed values and computes each axis's extent when it
 * is read; the factory returns the box through IGeometricExtremes.
 */
namespace OBBEBEX.Sesam.Sif.FiniteElement.Helper
{
    /// <summary>
    /// Minimum and maximum per axis; the differences are max - min.
    /// </summary>
    public class GeometricExtremes : IGeometricExtremes
    {
        /// <summary>
        /// Values are kept as given and their order is not checked, so a minimum above its maximum
        /// gives a negative difference; for example, minX 5 and maxX 2 give DiffX -3.
        /// </summary>
        public GeometricExtremes(double minX, double minY, double minZ, double maxX, double maxY, double maxZ)
        {
            MinX = minX; MinY = minY; MinZ = minZ;
            MaxX = maxX; MaxY = maxY; MaxZ = maxZ;
        }

        public double DiffX => MaxX - MinX;
        public double DiffY => MaxY - MinY;
        public double DiffZ => MaxZ - MinZ;
        public double MaxX { get; }
        public double MaxY { get; }
        public double MaxZ { get; }
        public double MinX { get; }
        public double MinY { get; }
        public double MinZ { get; }
    }

    public static class GeometricExtremesFactory
    {
        public static IGeometricExtremes Create(double minX, double minY, double minZ, double maxX, double maxY, double maxZ)
        {
            return new GeometricExtremes(minX, minY, minZ, maxX, maxY, maxZ);
        }
    }
}
