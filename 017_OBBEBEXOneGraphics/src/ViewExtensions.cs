using System;
using System.Collections.Generic;
using OBBEBEX.One.Geometry;

namespace OBBEBEX.One.Graphics
{
    public static class CameraExtensions
    {
        /// <summary>
        /// The ray from the camera through a screen point (pixels from the top left corner of the view).
        /// </summary>
        public static Ray3D GetRay(this Camera camera, IVisualizationView view, Point position)
        {
            var look = camera.LookDirection;
            look.Normalize();
            var right = Vector3D.CrossProduct(look, camera.UpDirection);
            right.Normalize();
            var up = Vector3D.CrossProduct(right, look);
            double dx = position.X - (view.Width / 2);
            double dy = (view.Height / 2) - position.Y;
            if (camera.Orthographic)
            {
                double perPixel = view.Width > 0 ? camera.Width / view.Width : 0;
                return new Ray3D(camera.Position + (right * (dx * perPixel)) + (up * (dy * perPixel)), look);
            }

            // The field of view spans the width of the view.
            double focal = view.Width / 2 / Math.Tan(camera.FieldOfView * Math.PI / 360);
            return new Ray3D(camera.Position, (look * focal) + (right * dx) + (up * dy));
        }
    }

    public static class VisualizationViewExtensions
    {
        /// <summary>
        /// Hits under a screen point, nearest first; the options are for rectangle hit tests and do not change a point hit test.
        /// </summary>
        public static IEnumerable<PointHitTestResult> HitTest(this IVisualizationView view, Point position, HitTestOptions options)
        {
            return view.HitTest(position);
        }
    }

    public static class VectorExtensions
    {
        /// <summary>
        /// A vector at right angles to <paramref name="v"/>: its cross product with Z, or with Y when v lies within 45 degrees of Z.
        /// </summary>
        public static Vector3D Perpendicular(Vector3D v)
        {
            var cross = Vector3D.CrossProduct(v, Vector3D.UnitZ);
            if (cross.LengthSquared < 0.5 * v.LengthSquared)
            {
                cross = Vector3D.CrossProduct(v, Vector3D.UnitY);
            }

            return cross;
        }

        /// <summary>
        /// The vector turned a quarter turn clockwise, keeping its length: (3, 4) gives (4, -3).
        /// </summary>
        public static Vector Perpendicular(this Vector v)
        {
            return new Vector(v.Y, -v.X);
        }

        /// <summary>
        /// The vector of length one in the same direction.
        /// </summary>
        public static Vector Normalized(this Vector v)
        {
            return new Vector(v.X / v.Length, v.Y / v.Length);
        }
    }
}
