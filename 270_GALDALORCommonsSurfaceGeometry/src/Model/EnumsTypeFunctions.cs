using System;

namespace GALDALOR.Commons.SurfaceGeometry.Model;

/// <summary>
/// In this case our compare functions will take information from the IS when one of its main three properties are met.
/// </summary>
public class EnumsTypeFunctions
{
    /// <summary>
    /// True for exactly five codes: TRANSVBHD, SUPER_FRONT, SUPER_AFT, HOUSE_FRONT and HOUSE_AFT.
    /// Any other value, including one added to the enum later, gives false.
    /// </summary>
    public static Boolean IsValidTransverseBulkheadPositionCode(EnumSurfaceFunctionType functionType)
    {
        if (functionType == EnumSurfaceFunctionType.TRANSVBHD)
        {
            return true;
        }

        if (functionType == EnumSurfaceFunctionType.SUPER_FRONT)
        {
            return true;
        }

        if (functionType == EnumSurfaceFunctionType.SUPER_AFT)
        {
            return true;
        }

        if (functionType == EnumSurfaceFunctionType.HOUSE_FRONT)
        {
            return true;
        }

        if (functionType == EnumSurfaceFunctionType.HOUSE_AFT)
        {
            return true;
        }

        return false;
    }
}
