using OBBEBEX.One.Geometry;
using System;

namespace GALDALOR.NMCP.Common.Graphics.Utilities
{
    public static class Utility
    {
        /// <summary>
        /// Throws on a null tag; text that is not a valid GUID gives Guid.Empty.
        /// </summary>
        public static Guid ParseGuid(this object tag)
        {
            return Guid.TryParse(tag.ToString(), out Guid Id) ? Id : Guid.Empty;
        }

        public static Point3D MovePoint(this Point3D basePoint, Vector3D vector)
        {
            return new Point3D(basePoint.X + vector.X, basePoint.Y + vector.Y, basePoint.Z + vector.Z);
        }

        public static bool IsShaftLikeModel(this ShaftObjectType type)
        {
            return type == ShaftObjectType.Flange || type == ShaftObjectType.Shaft || type == ShaftObjectType.ShrinkFit || type == ShaftObjectType.Spacerring;
        }

        /// <summary>
        /// Tries to figure out the position on a plane using the ray.
        /// </summary>
        /// <param name="ray">The ray.</param>
        /// <param name="axis">The plane to get the position on.</param>
        /// <returns>The position assuming the axis is on axis.</returns>
        public static double GetPositionFromPixel(this Ray3D ray, Axis axis = Axis.X)
        {
            if (axis == Axis.X)
            {
                // Intersects the ray with the plane Y = 0; a ray parallel to that plane divides by
                // zero.
                return ray.Origin.X + Math.Abs(ray.Origin.Y / ray.Direction.Y) * ray.Direction.X;
            }
            else if (axis == Axis.Z)
            {
                return ray.Origin.Z + Math.Abs(ray.Origin.Y / ray.Direction.Y) * ray.Direction.Z;
            }
            // Axes other than X and Z return 0.
            return 0D;
        }
    }
}
