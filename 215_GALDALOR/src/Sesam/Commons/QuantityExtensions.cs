using OBBEBEX.One.Geometry;
using QuantityTypes;
using System;

namespace GALDALOR.Sesam.Commons
{
    /// <summary>
    /// Static class holding extension methods to class Length
    /// </summary>
    public static class QuantityExtensions
    {
        #region Metric
        /// <summary>
        /// Converts <paramref name="length"/> to its default unit (meters)
        /// </summary>
        public static double ToStandardUnit(this Length? length)
        {
            // A null length yields 0 rather than throwing.
            return length == null ? default : length.Value.Value;
        }
        #endregion

        /// <summary>
        /// Converts <paramref name="mass"/> to its default unit (metric tonnes)
        /// </summary>
        public static double ToStandardUnit(this Mass? mass)
        {
            // A null mass yields 0 rather than throwing.
            return mass == null ? default : mass.Value.Value;
        }

        #region Angles
        /// <summary>
        /// A null angle yields 0 degrees; the stored value is read as degrees.
        /// </summary>
        public static double ToDegrees(this Angle? angle)
        {
            return angle == null ? default : angle.Value.ConvertTo(Angle.Degree);
        }

        /// <summary>
        /// A null angle yields 0 radians; for example 180 gives pi.
        /// </summary>
        public static double ToRadians(this Angle? angle)
        {
            return angle == null ? default : angle.Value.ConvertTo(Angle.Radian);
        }

        public static double ToDegrees(this Angle angle)
        {
            return angle.ConvertTo(Angle.Degree);
        }

        public static double ToRadians(this Angle angle)
        {
            return angle.ConvertTo(Angle.Radian);
        }


        /// <summary>
        /// Azimuth is measured clockwise from the positive Y axis, so 0 degrees gives (0, 1, 0) and
        /// 90 degrees gives (1, 0, 0).
        /// </summary>
        public static Vector3D ToAzimuthVector3D(this Angle azimuthAngle)
        {
            var azimuth = azimuthAngle.ToRadians();
            return new Vector3D(Math.Sin(azimuth), Math.Cos(azimuth), 0.0);
        }

        /// <summary>
        /// A null azimuth gives 0 radians, which maps to (0, 1, 0).
        /// </summary>
        public static Vector ToAzimuthVector(this Angle? azimuthAngle)
        {
            var azimuth = azimuthAngle.ToRadians();
            return new Vector(Math.Sin(azimuth), Math.Cos(azimuth));
        }

        /// <summary>
        /// Converts a direction (vector) to an azimuth angle. Note: does not support vertical vectors.
        /// </summary>
        public static Angle ToAzimuthAngle(this Vector3D vector)
        {
            // Atan2 takes X before Y to match the azimuth convention above; the result lies
            // between -180 and 180.
            double azimuth = Math.Atan2(vector.X, vector.Y) * 180.0 / Math.PI;
            // Shift negative results into the range from 0 up to 360; for example -90 becomes 270.
            if (azimuth < 0.0)
                azimuth += 360.0;
            return azimuth * Angle.Degree;
        }

        /// <summary>
        /// Converts a direction (vector) to altitude angle. Note: does not support vertical vectors.
        /// </summary>
        public static Angle ToAltitudeAngle(this Vector3D azimuthVector)
        {
            // Elevation of the vector above the XY plane, between -90 and 90 degrees.
            var normalized = azimuthVector.Normalized();
            var length = Math.Sqrt((normalized.X * normalized.X) + (normalized.Y * normalized.Y));
            var z = normalized.Z;
            return Math.Atan2(z, length) * 180.0 / Math.PI * Angle.Degree;
        }

        /// <summary>
        /// Finds azimuth in degrees
        /// </summary>
        public static double ToAzimuth(this Vector3D azimuthVector)
        {
            return ToAzimuthAngle(azimuthVector).ToDegrees();
        }
        #endregion
    }
}
