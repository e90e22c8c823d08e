/*
 * Extension helpers for the surface function type enums. They cast to the model enums, decide
 * whether types count as outer shell, reduce a collection to one agreed type, and map a retired
 * value to its replacement.
 */
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;

namespace GALDALOR.Commons.SurfaceGeometry
{
    public static class EnumExtensions
    {
        /// <summary>
        /// Casts by underlying number, with no check that the result is defined.
        /// </summary>
        public static MEnumLevel1 ToMEnum(this EnumSurfaceFunctionType val)
        {
            return (MEnumLevel1) val;
        }

        public static MEnumLevel2 ToMEnum(this EnumSurfaceFunctionTypeLevel2 val)
        {
            return (MEnumLevel2) val;
        }
    }

    public static class EnumSurfaceFunctionTypeHelper
    {
        /// <summary>
        /// A type counts as outer shell only when no level-2 type is set, and only for the six
        /// types listed below.
        /// </summary>
        public static bool IsOuterShell(this EnumSurfaceFunctionType type, EnumSurfaceFunctionTypeLevel2 level2)
        {
            if (level2 != EnumSurfaceFunctionTypeLevel2.UNDEFINED)
            {
                return false;
            }
            switch (type)
            {
                case EnumSurfaceFunctionType.OUTERSHELL:
                case EnumSurfaceFunctionType.GBOTTOM:
                case EnumSurfaceFunctionType.BILGE:
                case EnumSurfaceFunctionType.SIDE:
                case EnumSurfaceFunctionType.SHEER:
                case EnumSurfaceFunctionType.WETDECK:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Uses the same six types as IsOuterShell but ignores level-2 types. An empty collection
        /// gives false.
        /// </summary>
        public static bool ContainsOuterShell(this IEnumerable<EnumSurfaceFunctionType> types)
        {
            return types.Any(t =>
            {
                switch (t)
                {
                    case EnumSurfaceFunctionType.OUTERSHELL:
                    case EnumSurfaceFunctionType.GBOTTOM:
                    case EnumSurfaceFunctionType.BILGE:
                    case EnumSurfaceFunctionType.SIDE:
                    case EnumSurfaceFunctionType.SHEER:
                    case EnumSurfaceFunctionType.WETDECK:
                        return true;
                    default:
                        return false;
                }
            });
        }


        public static bool ContainsFunctionType(this IEnumerable<EnumSurfaceFunctionType> types, EnumSurfaceFunctionType type)
        {
            return types.Any(t => t == type);
        }

        /// <summary>
        /// UNDEFINED entries are ignored, and the first other value must be repeated by every later
        /// one. Example: [UNDEFINED, SIDE, SIDE] gives true with SIDE, and [SIDE, BILGE] gives
        /// false with type SIDE. An empty collection gives true with UNDEFINED.
        /// </summary>
        public static bool GetTheOneAndOnlyType(this IEnumerable<EnumSurfaceFunctionType> types, out EnumSurfaceFunctionType type)
        {
            type = EnumSurfaceFunctionType.UNDEFINED;
            foreach (EnumSurfaceFunctionType functionType in types)
            {
                if (type == EnumSurfaceFunctionType.UNDEFINED)
                {
                    type = functionType;
                }
                else if (functionType != EnumSurfaceFunctionType.UNDEFINED && type != functionType)
                {
                    return false;
                }
            }
            return true;
        }

        public static bool GetTheOneAndOnlyType(this IEnumerable<EnumSurfaceFunctionTypeLevel2> types, out EnumSurfaceFunctionTypeLevel2 type)
        {
            type = EnumSurfaceFunctionTypeLevel2.UNDEFINED;
            foreach (EnumSurfaceFunctionTypeLevel2 functionType in types)
            {
                if (type == EnumSurfaceFunctionTypeLevel2.UNDEFINED)
                {
                    type = functionType;
                }
                else if (functionType != EnumSurfaceFunctionTypeLevel2.UNDEFINED && type != functionType)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Any level-2 type other than UNDEFINED makes the result false. STRDECK is accepted along
        /// with the outer shell types, and an empty types collection gives true.
        /// </summary>
        public static bool AreAllTypesOuterShell(this IEnumerable<EnumSurfaceFunctionType> types, IEnumerable<EnumSurfaceFunctionTypeLevel2> level2)
        {
            if (level2.Any(p => p != EnumSurfaceFunctionTypeLevel2.UNDEFINED))
            {
                return false;
            }
            foreach (EnumSurfaceFunctionType type in types)
            {
                if (!type.IsOuterShell(EnumSurfaceFunctionTypeLevel2.UNDEFINED) && type != EnumSurfaceFunctionType.STRDECK)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// TOPWING is replaced by TOPSIDE. Every other type comes back unchanged, with false.
        /// </summary>
        public static bool ShouldBeMigratedToNewValue(this EnumSurfaceFunctionType type, out EnumSurfaceFunctionType newType)
        {
            if (type == EnumSurfaceFunctionType.TOPWING)
            {
                newType = EnumSurfaceFunctionType.TOPSIDE;
                return true;
            }
            newType = type;
            return false;
        }
    }
}
