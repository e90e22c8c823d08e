using GALDALOR.Commons.SurfaceGeometry;

namespace GALDALOR.Nauticus.RuleCalculations
{
    public static class SurfaceFunctionTypeExtensions
    {
        /// <summary>
        /// A position code a transverse bulkhead's surfaces may carry: one listed in the transverse group (undefined
        /// stands in both groups).
        /// </summary>
        public static bool IsValidTransverseBulkheadPositionCode(this EnumSurfaceFunctionType functionType)
        {
            return EnumAttributeHelper<EnumSurfaceFunctionType>.GetGroup(functionType).Contains("Transverse");
        }
    }
}
