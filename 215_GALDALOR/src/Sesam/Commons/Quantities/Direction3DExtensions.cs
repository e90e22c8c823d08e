/*
 * Converts between the quantity type Direction3D and the geometry types Vector3D and Matrix3D.
 */
using OBBEBEX.One.Geometry;
using System;
using System.Text;
using OBBEBEX.Sigma.Quantities;
using QuantityTypes;

namespace GALDALOR.Sesam.Commons.Quantities
{
    /// <summary>
    /// Holds stateless extension methods only.
    /// </summary>
    public static class Direction3DExtensions
    {
        /// <summary>
        /// Copies the vector's coordinates without any scaling and tags them with unit.
        /// </summary>
        public static Direction3D ToDirection3D(this Vector3D vector, Length unit)
        {
            return new Direction3D( vector.X, vector.Y, vector.Z, unit);
        }
        /// <summary>
        /// Multiplies each coordinate by the factor that unit.Convert returns for meters.
        /// </summary>
        public static Vector3D ToVector3D(this Direction3D direction, Length unit)
        {
            double lengthFactor = unit.Convert(LengthUnit.meter);
            return new Vector3D(direction.X * lengthFactor, direction.Y * lengthFactor, direction.Z * lengthFactor);
        }

        /// <summary>
        /// Converts <paramref name="translation"/> to a OBBEBEX.One.Geometry.Matrix3D
        /// </summary>
        public static Matrix3D ToTranslationMatrix3D(this Direction3D? translation, Length unit)
        {
            // The factor is computed even when translation is null.
            double lengthFactor = unit.Convert(LengthUnit.meter);
            // A null translation produces a translation of zero along every axis.
            return Matrix3D.CreateTranslation(
                translation == null ? 0.0 : translation.Value.X * lengthFactor,
                translation == null ? 0.0 : translation.Value.Y * lengthFactor,
                translation == null ? 0.0 : translation.Value.Z * lengthFactor);
        }
    }
}
