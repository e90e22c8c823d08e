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
    }
}
