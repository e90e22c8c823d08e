using GALDALOR.Brix.Units;

namespace GALDALOR.NMCP.Common.Unit
{
    internal static class QuantityExtensions
    {
        /// <summary>
        /// The name the unit is registered under in UnitLookupCache, or null if it has none.
        /// </summary>
        public static string GetUnitName(this Quantity unit) => UnitLookupCache.GetUnitName(unit);
    }
}
