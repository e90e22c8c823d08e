using OBBEBEX.One.Geometry;
using System;
using System.Text;
using OBBEBEX.Sigma.Quantities;
using QuantityTypes;

namespace GALDALOR.Sesam.Commons.Quantities
{
    /// <summary>
    /// Converts between Position3D and Point3D; the point coordinates are in meters.
    /// </summary>
    public static class Position3DExtensions
    {
        public static Point3D ToPoint3D(this Position3D position, Length unit)
        {
            // Scales each coordinate by the factor from the given unit to meters.
            double lengthFactor = unit.Convert(LengthUnit.meter);
            return new Point3D(position.X * lengthFactor, position.Y * lengthFactor, position.Z * lengthFactor);
        }
        public static Position3D ToPosition3D(this Point3D point, Length unit)
        {
            // Divides each coordinate by the factor from the given unit to meters and tags it with the given unit.
            double lengthFactor = unit.Convert(LengthUnit.meter);
            return new Position3D(point.X / lengthFactor, point.Y / lengthFactor, point.Z / lengthFactor, unit);
        }
    }
}
