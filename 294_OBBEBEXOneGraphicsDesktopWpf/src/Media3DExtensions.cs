/*
 * Converts points, vectors and colours between the OBBEBEX.One geometry types and the WPF types by
 * copying each component unchanged. No scaling or axis swap is applied, so a round trip returns
 * the same coordinates.
 */
namespace OBBEBEX.One.Graphics.Desktop.Wpf
{
    /// <summary>
    /// Conversions between the geometry and colour types of OBBEBEX.One and those of WPF.
    /// </summary>
    public static class Media3DExtensions
    {
        public static OBBEBEX.One.Geometry.Point3D ToOne(this System.Windows.Media.Media3D.Point3D point)
        {
            return new OBBEBEX.One.Geometry.Point3D(point.X, point.Y, point.Z);
        }

        public static OBBEBEX.One.Geometry.Vector3D ToOne(this System.Windows.Media.Media3D.Vector3D vector)
        {
            return new OBBEBEX.One.Geometry.Vector3D(vector.X, vector.Y, vector.Z);
        }

        public static System.Windows.Media.Media3D.Point3D ToMedia3D(this OBBEBEX.One.Geometry.Point3D point)
        {
            return new System.Windows.Media.Media3D.Point3D(point.X, point.Y, point.Z);
        }

        public static System.Windows.Media.Media3D.Vector3D ToMedia3D(this OBBEBEX.One.Geometry.Vector3D vector)
        {
            return new System.Windows.Media.Media3D.Vector3D(vector.X, vector.Y, vector.Z);
        }

        /// <summary>
        /// Despite the name, this gives a 2D WPF point, with X and Y copied over.
        /// </summary>
        public static System.Windows.Point ToMedia3D(this OBBEBEX.One.Geometry.Point point)
        {
            return new System.Windows.Point(point.X, point.Y);
        }

        public static System.Windows.Media.Color ToMediaColor(this Color color)
        {
            // FromArgb takes alpha first, so the channels map one to one: an alpha of 128 stays
            // 128.
            return System.Windows.Media.Color.FromArgb(color.A, color.R, color.G, color.B);
        }
    }
}
