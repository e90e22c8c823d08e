/*
 * Static lookups that turn projection, intersect-plane and command-type enums into unit normals,
 * ellipse types, single-axis planes, coordinate values and points on axis-aligned planes, and that
 * convert between a plane projection and its normal axis. Each method is an independent switch
 * with no shared state. Unmatched inputs never throw: they fall back to Undefined, to a
 * default-constructed vector or point, or to the value -999.99.
 */
namespace GALDALOR.Commons.SurfaceGeometry
{
    using OBBEBEX.One.Geometry;

    /// <summary>
    /// S Projection Helper
    /// </summary>
    public static class SProjectionHelper
    {
        #region Methods

        public static Vector3D GetNormal(EnumProjection proj)
        {
            // The normal is built as a Vector3DS and converted to Vector3D by the cast on return.
            Vector3DS p;
            switch (proj)
            {
                // A single-axis projection and the two-axis plane normal to that axis share a
                // normal, so X, YZ and ZY all give (1, 0, 0).
                case EnumProjection.X:
                    p = new Vector3DS { X = 1, Y = 0, Z = 0 };
                    break;
                case EnumProjection.YZ:
                    p = new Vector3DS { X = 1, Y = 0, Z = 0 };
                    break;
                case EnumProjection.ZY:
                    p = new Vector3DS { X = 1, Y = 0, Z = 0 };
                    break;

                case EnumProjection.Y:
                    p = new Vector3DS { X = 0, Y = 1, Z = 0 };
                    break;
                case EnumProjection.XZ:
                    p = new Vector3DS { X = 0, Y = 1, Z = 0 };
                    break;
                case EnumProjection.ZX:
                    p = new Vector3DS { X = 0, Y = 1, Z = 0 };
                    break;
                case EnumProjection.Z:
                    p = new Vector3DS { X = 0, Y = 0, Z = 1 };
                    break;
                case EnumProjection.XY:
                    p = new Vector3DS { X = 0, Y = 0, Z = 1 };
                    break;
                case EnumProjection.YX:
                    p = new Vector3DS { X = 0, Y = 0, Z = 1 };
                    break;
                // Undefined, XYZ and other unlisted projections get a default-constructed vector
                // rather than an axis.
                default:
                    p = new Vector3DS();
                    break;
            }
            return (Vector3D)p;
        }

        /// <summary>
        /// Gets the normal.
        /// </summary>
        /// <param name="proj">The projection.</param>
        /// <returns>
        /// Vector3D
        /// </returns>
        public static Vector3D GetNormal(EnumIntersectPlane proj)
        {
            Vector3DS p;
            switch (proj)
            {
                // Only the three single-axis planes have a normal here; any other value falls to
                // the default-constructed vector.
                case EnumIntersectPlane.X:
                    p = new Vector3DS { X = 1, Y = 0, Z = 0 };
                    break;
                case EnumIntersectPlane.Y:
                    p = new Vector3DS { X = 0, Y = 1, Z = 0 };
                    break;
                case EnumIntersectPlane.Z:
                    p = new Vector3DS { X = 0, Y = 0, Z = 1 };
                    break;
                default:
                    p = new Vector3DS();
                    break;
            }
            return (Vector3D)p;
        }

        /// <summary>
        /// Converts to enum ellipse type.
        /// </summary>
        /// <param name="proj">The projection.</param>
        /// <returns>
        /// EnumEllipseType
        /// </returns>
        public static EnumEllipseType ToEnumEllipseType(this EnumProjection proj)
        {
            // Letter order is ignored, so XY and YX both give CircleArcXY; single-axis and other
            // projections give Undefined.
            switch (proj)
            {
                case EnumProjection.XY:
                    return EnumEllipseType.CircleArcXY;
                case EnumProjection.XZ:
                    return EnumEllipseType.CircleArcXZ;
                case EnumProjection.YX:
                    return EnumEllipseType.CircleArcXY;
                case EnumProjection.YZ:
                    return EnumEllipseType.CircleArcYZ;
                case EnumProjection.ZX:
                    return EnumEllipseType.CircleArcXZ;
                case EnumProjection.ZY:
                    return EnumEllipseType.CircleArcYZ;
                default:
                    return EnumEllipseType.Undefined;
            }
        }

        /// <summary>
        /// EnumIntersection
        /// </summary>
        /// <param name="proj">The proj.</param>
        /// <returns>
        /// EnumIntersection
        /// </returns>
        public static EnumIntersectPlane ToEnumIntersection(this EnumProjection proj)
        {
            // Only single-axis projections convert; a plane such as YZ yields Undefined here,
            // whereas ToEnumCoordinate maps it to X.
            var enumIntr = EnumIntersectPlane.Undefined;
            switch (proj)
            {
                case EnumProjection.X:
                    enumIntr = EnumIntersectPlane.X;
                    break;
                case EnumProjection.Y:
                    enumIntr = EnumIntersectPlane.Y;
                    break;
                case EnumProjection.Z:
                    enumIntr = EnumIntersectPlane.Z;
                    break;
            }

            return enumIntr;
        }


        /// <summary>
        /// Converts to enum axis.
        /// </summary>
        /// <param name="proj">The command type.</param>
        /// <returns></returns>
        public static EnumIntersectPlane ToEnumIntersection(EnumCommandType proj)
        {
            // Not an extension method; command types other than X, Y and Z yield Undefined.
            var enumIntr = EnumIntersectPlane.Undefined;
            switch (proj)
            {
                case EnumCommandType.X:
                    enumIntr = EnumIntersectPlane.X;
                    break;
                case EnumCommandType.Y:
                    enumIntr = EnumIntersectPlane.Y;
                    break;
                case EnumCommandType.Z:
                    enumIntr = EnumIntersectPlane.Z;
                    break;
            }
            return enumIntr;
        }

        /// <summary>
        /// Gets the projection value.
        /// </summary>
        /// <param name="proj">The proj.</param>
        /// <param name="projPoint">The proj point.</param>
        /// <returns></returns>
        public static double GetProjectionValue(EnumIntersectPlane proj, CurvePoint projPoint)
        {
            // -999.99 is returned when the plane is not X, Y or Z; this overload reads the
            // coordinate through the point's Point3D property.
            double value = -999.99;
            switch (proj)
            {
                case EnumIntersectPlane.X:
                    value = projPoint.Point3D.X;
                    break;
                case EnumIntersectPlane.Y:
                    value = projPoint.Point3D.Y;
                    break;
                case EnumIntersectPlane.Z:
                    value = projPoint.Point3D.Z;
                    break;
            }
            return value;
        }

        /// <summary>
        /// Converts to enum projection.
        /// </summary>
        /// <param name="proj">The proj.</param>
        /// <returns></returns>
        public static EnumProjection ToEnumProjection(this EnumIntersectPlane proj)
        {
            // Reverses ToEnumIntersection for the three single axes; any other value gives
            // Undefined.
            var e = EnumProjection.Undefined;
            switch (proj)
            {
                case EnumIntersectPlane.X:
                    e = EnumProjection.X;
                    break;
                case EnumIntersectPlane.Y:
                    e = EnumProjection.Y;
                    break;
                case EnumIntersectPlane.Z:
                    e = EnumProjection.Z;
                    break;
            }
            return e;
        }

        /// <summary>
        /// Gets the projection value.
        /// </summary>
        /// <param name="proj">The proj.</param>
        /// <param name="projPoint">The proj point.</param>
        /// <returns></returns>
        public static double GetProjectionValue(EnumIntersectPlane proj, Point3D projPoint)
        {
            // Makes the same selection for a plain Point3D, e.g. Y with (1, 2, 3) gives 2.
            double value = -999.99;
            switch (proj)
            {
                case EnumIntersectPlane.X:
                    value = projPoint.X;
                    break;
                case EnumIntersectPlane.Y:
                    value = projPoint.Y;
                    break;
                case EnumIntersectPlane.Z:
                    value = projPoint.Z;
                    break;
            }
            return value;
        }

        /// <summary>
        /// Gets the projection value.
        /// </summary>
        /// <param name="proj">The proj.</param>
        /// <param name="projPoint">The proj point.</param>
        /// <returns></returns>
        public static double GetProjectionValue(EnumProjection proj, CurvePoint projPoint)
        {
            // Keyed on EnumProjection and reading X, Y or Z directly from the CurvePoint; two-axis
            // projections such as XY also return -999.99.
            double value = -999.99;
            switch (proj)
            {
                case EnumProjection.X:
                    value = projPoint.X;
                    break;
                case EnumProjection.Y:
                    value = projPoint.Y;
                    break;
                case EnumProjection.Z:
                    value = projPoint.Z;
                    break;
            }
            return value;
        }

        /// <summary>
        /// Gets the point on plane.
        /// </summary>
        /// <param name="proj">The proj.</param>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        public static Point3D GetPointOnPlane(EnumIntersectPlane proj, double value)
        {
            // Sets only the chosen coordinate and leaves the others at 0, e.g. Y with 5 gives (0,
            // 5, 0), a point on the plane y = 5.
            Point3DS p;
            switch (proj)
            {
                case EnumIntersectPlane.X:
                    p = new Point3DS { X = value, Y = 0, Z = 0 };
                    break;
                case EnumIntersectPlane.Y:
                    p = new Point3DS { X = 0, Y = value, Z = 0 };
                    break;
                case EnumIntersectPlane.Z:
                    p = new Point3DS { X = 0, Y = 0, Z = value };
                    break;
                // Undefined and any other value give a default-constructed point.
                default:
                    p = new Point3DS();
                    break;
            }
            return (Point3D)p;
        }

        /// <summary>
        /// Gets the location from curve plane.
        /// </summary>
        /// <param name="projection">The projection.</param>
        /// <returns></returns>
        public static EnumProjection GetLocationFromCurvePlane(EnumProjection projection)
        {
            // Returns the axis normal to a plane projection, e.g. YZ and ZY both give X; XYZ
            // passes through and single-axis inputs give Undefined. Unlike
            // GetCurvePlaneFromLocation, this is not an extension method.
            switch (projection)
            {
                case EnumProjection.XY:
                    return EnumProjection.Z;
                case EnumProjection.XZ:
                    return EnumProjection.Y;
                case EnumProjection.YX:
                    return EnumProjection.Z;
                case EnumProjection.YZ:
                    return EnumProjection.X;
                case EnumProjection.ZX:
                    return EnumProjection.Y;
                case EnumProjection.ZY:
                    return EnumProjection.X;
                case EnumProjection.XYZ:
                    return projection;
                default:
                    return EnumProjection.Undefined;
            }
        }

        /// <summary>
        /// Gets the curve plane from location.
        /// </summary>
        /// <param name="projection">The projection.</param>
        /// <returns></returns>
        public static EnumProjection GetCurvePlaneFromLocation(this EnumProjection projection)
        {
            // Always returns the plane with its letters in alphabetical order, so X gives YZ; a
            // round trip from ZY through GetLocationFromCurvePlane and back ends at YZ, not ZY.
            // XYZ passes through, and other values give Undefined.
            switch (projection)
            {
                case EnumProjection.X:
                    return EnumProjection.YZ;
                case EnumProjection.Y:
                    return EnumProjection.XZ;
                case EnumProjection.Z:
                    return EnumProjection.XY;
                case EnumProjection.XYZ:
                    return projection;
                default:
                    return EnumProjection.Undefined;
            }
        }
        #endregion
    }
}
