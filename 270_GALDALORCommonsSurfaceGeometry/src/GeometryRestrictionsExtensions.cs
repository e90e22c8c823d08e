/*
 * Gives the opposite of a restriction, as when its operands swap sides. LessThan and GreaterThan,
 * Inside and Outside, and RightSide and LeftSide swap, while Undefined and Equal stay the same.
 * Any other value throws ArgumentOutOfRangeException.
 */
using System;

namespace GALDALOR.Commons.SurfaceGeometry
{
    public static class GeometryRestrictionsExtensions
    {
        public static GeometryRestrictions GetFlipped(this GeometryRestrictions restriction)
        {
            switch (restriction)
            {
                case GeometryRestrictions.Undefined:
                case GeometryRestrictions.Equal:
                    return restriction;
                case GeometryRestrictions.LessThan:
                    return GeometryRestrictions.GreaterThan;
                case GeometryRestrictions.GreaterThan:
                    return GeometryRestrictions.LessThan;
                case GeometryRestrictions.Inside:
                    return GeometryRestrictions.Outside;
                case GeometryRestrictions.Outside:
                    return GeometryRestrictions.Inside;
                case GeometryRestrictions.RightSide:
                    return GeometryRestrictions.LeftSide;
                case GeometryRestrictions.LeftSide:
                    return GeometryRestrictions.RightSide;
                default:
                    throw new ArgumentOutOfRangeException(nameof(restriction), restriction, null);
            }
        }
    }
}
