/*
 * Converts between the hull model's code enums and the surface function type enums by casting the
 * underlying number, so matching members must share their numeric values. Enum.IsDefined then
 * checks that the number names a member of the target enum. The Try methods set the out value to
 * the cast result even when they return false, and the To methods throw
 * ArgumentOutOfRangeException instead.
 */
using System;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;

namespace GALDALOR.Commons.SurfaceGeometry
{
    public static class FunctionTypeConverters
    {
        /// <summary>
        /// Returns false when the code's number has no member in EnumSurfaceFunctionType.
        /// functionType still holds the cast value in that case.
        /// </summary>
        public static bool TryGetEnumSurfaceFunctionType(this PositionCodes posCode, out EnumSurfaceFunctionType functionType)
        {
            functionType = (EnumSurfaceFunctionType) posCode;
            return Enum.IsDefined(typeof(EnumSurfaceFunctionType), functionType);
        }

        public static bool TryGetEnumSurfaceFunctionTypeLevel2(this GirderCodes girderCode, out EnumSurfaceFunctionTypeLevel2 functionType)
        {
            functionType = (EnumSurfaceFunctionTypeLevel2) girderCode;
            return Enum.IsDefined(typeof(EnumSurfaceFunctionTypeLevel2), functionType);
        }

        /// <summary>
        /// Throws when the number is undefined in the target enum, so only codes with a counterpart
        /// get through.
        /// </summary>
        public static EnumSurfaceFunctionType ToEnumSurfaceFunctionType(this PositionCodes posCode)
        {
            var functionType = (EnumSurfaceFunctionType)posCode;
            if (!Enum.IsDefined(typeof(EnumSurfaceFunctionType), functionType))
            {
                throw new ArgumentOutOfRangeException($"Failed to convert from {nameof(PositionCodes)} to {nameof(EnumSurfaceFunctionType)}.", (Exception)null);
            }
            return functionType;
        }

        public static EnumSurfaceFunctionTypeLevel2 ToEnumSurfaceFunctionTypeLevel2(this GirderCodes girderCode)
        {
            var functionType = (EnumSurfaceFunctionTypeLevel2)girderCode;
            if (!Enum.IsDefined(typeof(EnumSurfaceFunctionTypeLevel2), functionType))
            {
                throw new ArgumentOutOfRangeException($"Failed to convert from {nameof(GirderCodes)} to {nameof(EnumSurfaceFunctionTypeLevel2)}.", (Exception)null);
            }
            return functionType;
        }
        
        /// <summary>
        /// This is the reverse cast. It succeeds only where PositionCodes defines the same number.
        /// </summary>
        public static bool TryGetPositionCode(this EnumSurfaceFunctionType functionType, out PositionCodes posCode)
        {
            posCode = (PositionCodes) functionType;
            return Enum.IsDefined(typeof(PositionCodes), posCode);
        }

        public static bool TryGetGirderCode(this EnumSurfaceFunctionTypeLevel2 functionType, out GirderCodes posCode)
        {
            posCode = (GirderCodes)functionType;
            return Enum.IsDefined(typeof(GirderCodes), posCode);
        }
    }
}
