using System;
using OBBEBEX.One.Geometry;

namespace GALDALOR.Sesam.Commons
{
    /// <summary>
    /// Builds the transform from the input (body) system to the global system of a floating position.
    /// </summary>
    public static class TransformationHelper
    {
        /// <summary>
        /// Heel about X, then trim about Y, then yaw about Z (degrees), then the waterline (input Z)
        /// brought down to global Z = 0.
        /// </summary>
        public static Matrix3D CreateInputToGlobalTransform(double heel, double trim, double yaw, double waterlineZ)
        {
            var toRadians = Math.PI / 180;
            return Algebra.MakeRotation(Vector3D.UnitX, heel * toRadians)
                   * Algebra.MakeRotation(Vector3D.UnitY, trim * toRadians)
                   * Algebra.MakeRotation(Vector3D.UnitZ, yaw * toRadians)
                   * Matrix3D.Translation(0, 0, -waterlineZ);
        }

        /// <summary>
        /// Rotation by the angle (degrees) about the rotation axis through the input origin, then the waterline (input Z)
        /// brought down to global Z = 0.
        /// </summary>
        public static Matrix3D CreateInputToGlobalTransform(Vector3D rotationAxis, double rotationAngle, double waterlineZ)
        {
            return Algebra.MakeRotation(rotationAxis, rotationAngle * Math.PI / 180) * Matrix3D.Translation(0, 0, -waterlineZ);
        }

        /// <summary>
        /// The waterplane of the floating position (global Z = 0) in the input system.
        /// </summary>
        public static OrientedPlane CreatePlane(double heel, double trim, double yaw, double waterlineZ)
        {
            var globalToInput = CreateInputToGlobalTransform(heel, trim, yaw, waterlineZ).Inverse();
            return new OrientedPlane(new Point3D(0, 0, 0), Vector3D.UnitZ).Transform(globalToInput);
        }

        /// <summary>
        /// Rotation about X, then Y, then Z by the components (radians).
        /// </summary>
        public static Matrix3D CreateRotationMatrix(Vector3D rotation)
        {
            return Algebra.MakeRotation(Vector3D.UnitX, rotation.X)
                   * Algebra.MakeRotation(Vector3D.UnitY, rotation.Y)
                   * Algebra.MakeRotation(Vector3D.UnitZ, rotation.Z);
        }

        /// <summary>
        /// Rotation (see CreateRotationMatrix) about the origin point, then the translation.
        /// </summary>
        public static Matrix3D CreateMatrix(Vector3D rotation, Point3D rotationOrigin, Vector3D translation)
        {
            return Matrix3D.Translation(-rotationOrigin.X, -rotationOrigin.Y, -rotationOrigin.Z)
                   * CreateRotationMatrix(rotation)
                   * Matrix3D.Translation(rotationOrigin.X + translation.X, rotationOrigin.Y + translation.Y, rotationOrigin.Z + translation.Z);
        }

        /// <summary>
        /// Reflection in the plane through the point with the normal.
        /// </summary>
        public static Matrix3D CreateMirrorMatrix(Vector3D normal, Point3D point)
        {
            var n = normal.Normalized();
            var d = 2 * (point.X * n.X + point.Y * n.Y + point.Z * n.Z);
            return Matrix3D.FromVectorsAndOffset(
                new Vector3D(1 - 2 * n.X * n.X, -2 * n.X * n.Y, -2 * n.X * n.Z),
                new Vector3D(-2 * n.Y * n.X, 1 - 2 * n.Y * n.Y, -2 * n.Y * n.Z),
                new Vector3D(-2 * n.Z * n.X, -2 * n.Z * n.Y, 1 - 2 * n.Z * n.Z),
                new Vector3D(d * n.X, d * n.Y, d * n.Z));
        }

        /// <summary>
        /// Scaling by the factors about the origin point.
        /// </summary>
        public static Matrix3D CreateScaleMatrix(double scaleX, double scaleY, double scaleZ, Point3D origin)
        {
            return Matrix3D.Translation(-origin.X, -origin.Y, -origin.Z)
                   * Matrix3D.Scaling(scaleX, scaleY, scaleZ)
                   * Matrix3D.Translation(origin.X, origin.Y, origin.Z);
        }
    }
}
