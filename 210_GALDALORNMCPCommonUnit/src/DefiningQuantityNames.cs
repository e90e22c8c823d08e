namespace GALDALOR.NMCP.Common.Unit
{
    /// <summary>
    /// First DerivedQuantity argument of the NMCP quantities that are not given by their mass,
    /// length and time exponents. Each value is one that no Brix quantity uses, so such a type
    /// keeps its own dimension group in UnitLookupCache.
    /// </summary>
    internal static class DefiningQuantityNames
    {
        public const int Length = 10;

        public const int Distance = 11;
    }
}
