/*
 * Maps the distance-reference, panel-boundary, end-reference and stiffener-type enums onto axes,
 * intersection planes and scantlings directions through extension methods. Most mappings fold
 * pairs that share an axis into one result, such as a start and an end boundary, or a local and a
 * global distance. The methods differ on unknown input: the panel-boundary mapping and the
 * global-coordinate check throw, while the end-reference, distance-reference and stiffener-type
 * mappings return an Undefined value.
 */
using System;
using GALDALOR.Commons.SurfaceGeometry;

namespace GALDALOR.Commons.StructuralModel.Model
{
    public static class EnumDistRefExtensions
    {
        /// <summary>
        /// True only when distRef is the global variant for the same axis. GLOBALY with Y gives
        /// true, while LOCALY with Y or GLOBALX with Y give false. Undefined always gives false.
        /// </summary>
        public static bool IsGlobalCoordinate(this EnumDistRef distRef, EnumCoordinate coordinate)
        {
            switch (coordinate)
            {
                case EnumCoordinate.Undefined:
                    return false;
                case EnumCoordinate.X:
                    return distRef == EnumDistRef.GLOBALX;
                case EnumCoordinate.Y:
                    return distRef == EnumDistRef.GLOBALY;
                case EnumCoordinate.Z:
                    return distRef == EnumDistRef.GLOBALZ;
                default:
                    throw new ArgumentOutOfRangeException(nameof(coordinate), coordinate, null);
            }
        }
    }

    public static class PanelBoundariesExtensions
    {
        /// <summary>
        /// StartX and EndX both give X, and likewise for Y and Z; any other boundary value throws.
        /// </summary>
        public static EnumCoordinate ToCoordinate(this PanelBoundaries panelBoundary)
        {
            switch (panelBoundary)
            {
                case PanelBoundaries.StartX:
                case PanelBoundaries.EndX:
                    return EnumCoordinate.X;
                case PanelBoundaries.StartY:
                case PanelBoundaries.EndY:
                    return EnumCoordinate.Y;
                case PanelBoundaries.StartZ:
                case PanelBoundaries.EndZ:
                    return EnumCoordinate.Z;
                default:
                    throw new ArgumentOutOfRangeException(nameof(panelBoundary), panelBoundary, null);
            }
        }
    }

    public static class EndReferenceExtensions
    {
        /// <summary>
        /// Plain Object counts as an object reference here even though it names no axis.
        /// </summary>
        public static bool IsObjectRef(this EndReference endRef)
        {
            return endRef == EndReference.ObjectX
                || endRef == EndReference.ObjectY
                || endRef == EndReference.ObjectZ
                || endRef == EndReference.Object;
        }

        public static bool IsCoordinateRef(this EndReference endRef)
        {
            return endRef == EndReference.X
                   || endRef == EndReference.Y
                   || endRef == EndReference.Z;
        }

        public static bool IsCoordinateXRef(this EndReference endRef)
        {
            return endRef == EndReference.X;
        }

        /// <summary>
        /// An object reference and a coordinate reference on the same axis give the same
        /// coordinate. Plain Object and any other value give Undefined rather than throwing.
        /// </summary>
        public static EnumCoordinate ToCoordinate(this EndReference endRef)
        {
            switch (endRef)
            {

                case EndReference.ObjectX:
                case EndReference.X:
                    return EnumCoordinate.X;
                case EndReference.ObjectY:
                case EndReference.Y:
                    return EnumCoordinate.Y;
                case EndReference.ObjectZ:
                case EndReference.Z:
                    return EnumCoordinate.Z;
                default:
                    return EnumCoordinate.Undefined;
            }
        }
    }

    public static class EnumHelper
    {
        #region Public
        /// <summary>
        /// LOCALX and GLOBALX both map to plane X, and likewise for Y and Z. DISTCURVE and any
        /// unlisted value give Undefined.
        /// </summary>
        public static EnumIntersectPlane ToEnumIntersectionPlane(this EnumDistRef distRef)
        {
            switch(distRef)
            {
                case EnumDistRef.LOCALX:
                case EnumDistRef.GLOBALX:
                    return EnumIntersectPlane.X;
                case EnumDistRef.LOCALY:
                case EnumDistRef.GLOBALY:
                    return EnumIntersectPlane.Y;
                case EnumDistRef.LOCALZ:
                case EnumDistRef.GLOBALZ:
                    return EnumIntersectPlane.Z;
                case EnumDistRef.DISTCURVE:
                    return EnumIntersectPlane.Undefined;
                default:
                    return EnumIntersectPlane.Undefined;
            }
        }

        /// <summary>
        /// Goes through the plane mapping above, so the local and global variants of an axis reach
        /// the same plane before it is turned into a coordinate.
        /// </summary>
        public static EnumCoordinate ToEnumCoordinate(this EnumDistRef distRef)
        {
            return distRef.ToEnumIntersectionPlane().ToEnumCoordinate();
        }

        /// <summary>
        /// Each named stiffener type maps to the direction of the same name; unlisted values give
        /// Undefined rather than throwing.
        /// </summary>
        public static EnumScantlingsDirection ToEnumScantlingsDirection(this StiffenerType stiffType)
        {
            switch (stiffType)
            {
                case StiffenerType.Undefined:
                    return EnumScantlingsDirection.Undefined;
                case StiffenerType.Vertical:
                    return EnumScantlingsDirection.Vertical;
                case StiffenerType.Longitudinal:
                    return EnumScantlingsDirection.Longitudinal;
                case StiffenerType.Transverse:
                    return EnumScantlingsDirection.Transverse;
                default:
                    return EnumScantlingsDirection.Undefined;
            }
        }
        #endregion
    }
}
