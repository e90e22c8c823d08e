/*
 * Converts between the axis and plane enums used for projections, snapping and intersections, and
 * reports which coordinate axes a projection uses. Every method is a pure switch over its input,
 * with no shared state. The coordinate and projection conversions fall back to Undefined for
 * values they do not list, while the snap-plane conversions throw ArgumentOutOfRangeException
 * instead. A two-axis projection is reduced to the axis normal to its plane when a single
 * coordinate is wanted, but is expanded to its two in-plane axes when coordinates are listed.
 */
namespace GALDALOR.Commons.SurfaceGeometry
{
    using OBBEBEX.One.Geometry;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Enum Projection Extensions.
    /// </summary>
    public static class EnumProjectionExtensions
    {
        #region Convert methods
        /// <summary>
        /// Maps a single coordinate axis to the matching intersect plane; any other coordinate
        /// value gives Undefined rather than an exception.
        /// </summary>
        public static EnumIntersectPlane ToEnumIntersectPlane(this EnumCoordinate coord)
        {
            switch (coord)
            {
                case EnumCoordinate.X: return EnumIntersectPlane.X;
                case EnumCoordinate.Y: return EnumIntersectPlane.Y;
                case EnumCoordinate.Z: return EnumIntersectPlane.Z;
                default: return EnumIntersectPlane.Undefined;
            }
        }

        /// <summary>
        /// Same mapping as ToEnumIntersectPlane, but into the single-axis EnumProjection values,
        /// with Undefined for anything else.
        /// </summary>
        public static EnumProjection ToCurveLocationPlane(this EnumCoordinate coord)
        {
            switch (coord)
            {
                case EnumCoordinate.X: return EnumProjection.X;
                case EnumCoordinate.Y: return EnumProjection.Y;
                case EnumCoordinate.Z: return EnumProjection.Z;
                default: return EnumProjection.Undefined;
            }
        }

        public static bool GetNormal(this EnumUVPlane uvPlane, out Vector3D normal)
        {
            // The out parameter is set before the switch so that it holds Vector3D.Undefined on
            // every path that returns false.
            normal = Vector3D.Undefined;

            switch (uvPlane)
            {
                case EnumUVPlane.Undefined:
                return false;
                // Each axis-aligned plane returns the unit vector of the third axis, e.g. XY gives
                // UnitZ and YZ gives UnitX.
                case EnumUVPlane.XY:
                normal = Vector3D.UnitZ;
                return true;
                case EnumUVPlane.XZ:
                normal = Vector3D.UnitY;
                return true;
                case EnumUVPlane.YZ:
                normal = Vector3D.UnitX;
                return true;
                // Girth planes get no normal from this method, so they report false just like
                // Undefined.
                case EnumUVPlane.XGirth:
                case EnumUVPlane.YGirth:
                case EnumUVPlane.ZGirth:
                default:
                return false;
            }
        }


        public static EnumIntersectPlane ToEnumIntersectPlane(this EnumSnapPlane snapPlane)
        {
            switch (snapPlane)
            {
                case EnumSnapPlane.Undefined:
                    return EnumIntersectPlane.Undefined;
                case EnumSnapPlane.X:
                    return EnumIntersectPlane.X;
                case EnumSnapPlane.Y:
                    return EnumIntersectPlane.Y;
                case EnumSnapPlane.Z:
                    return EnumIntersectPlane.Z;
                // Plane and Surface snaps have no single-axis counterpart and map to Undefined;
                // only values outside the listed cases throw.
                case EnumSnapPlane.Plane:
                    return EnumIntersectPlane.Undefined;
                case EnumSnapPlane.Surface:
                    return EnumIntersectPlane.Undefined;
                default:
                    throw new ArgumentOutOfRangeException(nameof(snapPlane), snapPlane, null);
            }
        }

        /// <summary>
        /// Reverses the snap-plane conversion for the four listed values; any other intersect-plane
        /// value throws.
        /// </summary>
        public static EnumSnapPlane ToEnumSnapPlane(this EnumIntersectPlane intersectPlane)
        {
            switch (intersectPlane)
            {
                case EnumIntersectPlane.Undefined:
                    return EnumSnapPlane.Undefined;
                case EnumIntersectPlane.X:
                    return EnumSnapPlane.X;
                case EnumIntersectPlane.Y:
                    return EnumSnapPlane.Y;
                case EnumIntersectPlane.Z:
                    return EnumSnapPlane.Z;
                default:
                    throw new ArgumentOutOfRangeException(nameof(intersectPlane), intersectPlane, null);
            }
        }

        public static EnumCoordinate ToEnumCoordinate(this EnumProjection proj)
        {
            var type = EnumCoordinate.Undefined;

            // A two-axis projection reduces to the axis normal to its plane, so YZ and ZY give X,
            // just as the single-axis X does; unlisted values such as XYZ or P3D stay Undefined.
            switch (proj)
            {
                case EnumProjection.X:
                case EnumProjection.YZ:
                case EnumProjection.ZY:
                    type = EnumCoordinate.X;
                    break;
                case EnumProjection.Y:
                case EnumProjection.XZ:
                case EnumProjection.ZX:
                    type = EnumCoordinate.Y;
                    break;
                case EnumProjection.Z:
                case EnumProjection.XY:
                case EnumProjection.YX:
                    type = EnumCoordinate.Z;
                    break;
            }
            return type;
        }


        /// <summary>
        /// Only Undefined and the three single axes convert; a plane projection such as XY falls to
        /// the default branch and throws.
        /// </summary>
        public static EnumSnapPlane ToEnumSnapPlane(this EnumProjection intersectPlane)
        {
            switch (intersectPlane)
            {
                case EnumProjection.Undefined:
                    return EnumSnapPlane.Undefined;
                case EnumProjection.X:
                    return EnumSnapPlane.X;
                case EnumProjection.Y:
                    return EnumSnapPlane.Y;
                case EnumProjection.Z:
                    return EnumSnapPlane.Z;
                default:
                    throw new ArgumentOutOfRangeException(nameof(intersectPlane), intersectPlane, null);
            }
        }

        /// <summary>
        /// Determines whether [is active coordinate] [the specified coordinate].
        /// </summary>
        /// <param name="proj">The proj.</param>
        /// <param name="coordinate">The coordinate.</param>
        /// <returns>Boolean</returns>
        public static bool IsActiveCoordinate(this EnumProjection proj, EnumCoordinate coordinate)
        {
            switch (proj)
            {
                case EnumProjection.Undefined:
                    return false;
                // A single-axis projection counts no coordinate as active, not even its own axis,
                // whereas GetCoordinates lists that axis.
                case EnumProjection.X:
                case EnumProjection.Y:
                case EnumProjection.Z:
                    return false;
                // Letter order does not matter for two-axis planes: XY and YX both accept X and Y
                // and reject Z.
                case EnumProjection.XY:
                case EnumProjection.YX:
                    return coordinate == EnumCoordinate.X || coordinate == EnumCoordinate.Y;
                case EnumProjection.XZ:
                case EnumProjection.ZX:
                    return coordinate == EnumCoordinate.X || coordinate == EnumCoordinate.Z;
                case EnumProjection.YZ:
                case EnumProjection.ZY:
                    return coordinate == EnumCoordinate.Y || coordinate == EnumCoordinate.Z;
                case EnumProjection.P3D:
                    return false;
                case EnumProjection.Plane:
                    return false;
                case EnumProjection.XT:
                    return false;
                case EnumProjection.YT:
                    return false;
                case EnumProjection.ZT:
                    return false;
                // XYZ returns true without looking at the coordinate argument.
                case EnumProjection.XYZ:
                    return true;
                default:
                    throw new ArgumentOutOfRangeException(nameof(proj), proj, null);
            }
        }

        public static List<EnumCoordinate> GetCoordinates(this EnumProjection proj)
        {
            // Builds a new list on each call, always in X, Y, Z order whatever the letter order of
            // the projection, e.g. ZX gives [X, Z]; unlisted values give an empty list.
            switch (proj)
            {
                case EnumProjection.X :
                    return new List<EnumCoordinate>() {EnumCoordinate.X};
                case EnumProjection.Y :
                    return new List<EnumCoordinate>() {EnumCoordinate.Y};
                case EnumProjection.Z :
                    return new List<EnumCoordinate>() {EnumCoordinate.Z};
                case EnumProjection.XY :
                case EnumProjection.YX :
                    return new List<EnumCoordinate>() { EnumCoordinate.X, EnumCoordinate.Y };
                case EnumProjection.XZ :
                case EnumProjection.ZX :
                    return new List<EnumCoordinate>() { EnumCoordinate.X, EnumCoordinate.Z };
                case EnumProjection.YZ :
                case EnumProjection.ZY :
                    return new List<EnumCoordinate>() { EnumCoordinate.Y, EnumCoordinate.Z };
                case EnumProjection.XYZ :
                    return new List<EnumCoordinate>() { EnumCoordinate.X, EnumCoordinate.Y, EnumCoordinate.Z };
                default :
                    return new List<EnumCoordinate>();
            }
        }

        public static List<EnumCoordinate> GetCommonCoordinates(this EnumProjection proj1, EnumProjection proj2)
        {
            var coords1 = proj1.GetCoordinates();
            var coords2 = proj2.GetCoordinates();
            // Keeps proj1's order and filters by membership in proj2's list, e.g. XY with ZY gives
            // [Y] and XYZ with ZX gives [X, Z]; an Undefined input on either side gives an empty
            // list.
            return coords1.Where(c => coords2.Contains(c)).ToList();
        }
        #endregion

        /// <summary>
        /// Unlike the EnumProjection overload, only the three single axes map here; every other
        /// value yields Undefined.
        /// </summary>
        public static EnumCoordinate ToEnumCoordinate(this EnumIntersectPlane axis)
        {
            var cp = EnumCoordinate.Undefined;

            switch (axis)
            {
                case EnumIntersectPlane.X:
                    cp = EnumCoordinate.X;
                    break;
                case EnumIntersectPlane.Y:
                    cp = EnumCoordinate.Y;
                    break;
                case EnumIntersectPlane.Z:
                    cp = EnumCoordinate.Z;
                    break;
                default:
                    cp = EnumCoordinate.Undefined;
                    break;
            }

            return cp;
        }

        /// <summary>
        /// Goes through ToEnumCoordinate, so IsX is true for X and also for the YZ and ZY planes;
        /// IsY and IsZ follow the same pattern.
        /// </summary>
        public static bool IsX(this EnumProjection proj)
        {
            var ecoord = proj.ToEnumCoordinate();
            return ecoord == EnumCoordinate.X;
        }

        public static bool IsY(this EnumProjection proj)
        {
            var ecoord = proj.ToEnumCoordinate();
            return ecoord == EnumCoordinate.Y;
        }

        public static bool IsZ(this EnumProjection proj)
        {
            var ecoord = proj.ToEnumCoordinate();
            return ecoord == EnumCoordinate.Z;
        }
    }
}
