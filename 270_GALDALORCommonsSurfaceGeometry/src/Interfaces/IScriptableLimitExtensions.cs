/*
 * Maps geometry restriction and coordinate enum values to quoted script tokens: LessThan gives "<"
 * and any other restriction ">", while X, Y and Z give their quoted letters.
 */
namespace GALDALOR.Commons.SurfaceGeometry.Interfaces
{
    public static class IScriptableLimitExtensions
    {
        public static string GetScriptCommand(this GeometryRestrictions restriction)
        {
            return restriction == GeometryRestrictions.LessThan ? "\"<\"" : "\">\"";
        }
        
        public static string GetScriptCommand(this EnumCoordinate plane)
        {
            if (plane == EnumCoordinate.X)
                return "\"X\"";
            if (plane == EnumCoordinate.Y)
                return "\"Y\"";
            return plane == EnumCoordinate.Z ? "\"Z\"" : "Y";
        }
    }
}
