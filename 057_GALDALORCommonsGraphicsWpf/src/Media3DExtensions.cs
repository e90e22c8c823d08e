/*
 * Converts between the library's geometry types and their WPF counterparts field by field. ToBrix
 * goes from WPF to the library, and ToMedia3D goes back to WPF. Rectangles keep a corner plus
 * three sizes on both sides, and matrices carry only the linear part and the offset.
 */
using GALDALOR.Commons.Geometry;
using OBBEBEX.One.Geometry;

namespace GALDALOR.Commons.Graphics.Wpf
{
    public static class Media3DExtensions
    {
        /// <summary>
        /// The WPF rect's X, Y, Z corner becomes the first three arguments. A rect at (1, 2, 3)
        /// with size (4, 5, 6) keeps the same six numbers.
        /// </summary>
        public static Rect3D ToBrix(this System.Windows.Media.Media3D.Rect3D rect)
        {
            return new Rect3D(rect.X, rect.Y, rect.Z, rect.SizeX, rect.SizeY, rect.SizeZ);
        }

        public static Point3D ToBrix(this System.Windows.Media.Media3D.Point3D point)
        {
            return new Point3D(point.X, point.Y, point.Z);
        }

        public static Point ToBrix(this System.Windows.Point point)
        {
            return new Point(point.X, point.Y);
        }

        public static Vector3D ToBrix(this System.Windows.Media.Media3D.Vector3D vector)
        {
            return new Vector3D(vector.X, vector.Y, vector.Z);
        }

        public static System.Windows.Media.Media3D.Rect3D ToMedia3D(this Rect3D rect)
        {
            // P1 supplies the WPF corner, and the three sizes are copied unchanged.
            return new System.Windows.Media.Media3D.Rect3D(rect.P1.X, rect.P1.Y, rect.P1.Z, rect.SizeX, rect.SizeY, rect.SizeZ);
        }

        public static System.Windows.Media.Media3D.Point3D ToMedia3D(this Point3D point)
        {
            return new System.Windows.Media.Media3D.Point3D(x: point.X, y: point.Y, z: point.Z);
        }

        public static System.Windows.Point ToMedia3D(this Point point)
        {
            return new System.Windows.Point(x: point.X, y: point.Y);
        }

        public static System.Windows.Media.Media3D.Vector3D ToMedia3D(this Vector3D vector)
        {
            return new System.Windows.Media.Media3D.Vector3D(x: vector.X, y: vector.Y, z: vector.Z);
        }

        /// <summary>
        /// Both matrices act on row vectors with the offset in the last row, so the cells map one to one.
        /// </summary>
        public static System.Windows.Media.Media3D.Matrix3D ToMediaMatrix3D(this Matrix3D m)
        {
            // The last column is always 0, 0, 0, 1, so the result is affine. A translation by (5,
            // 0, 0) lands in OffsetX and moves the point (1, 1, 1) to (6, 1, 1).
            return new System.Windows.Media.Media3D.Matrix3D(m.M11, m.M12, m.M13, 0, m.M21, m.M22, m.M23, 0, m.M31, m.M32, m.M33, 0, m.OffsetX, m.OffsetY, m.OffsetZ, 1);
        }
    }
}
