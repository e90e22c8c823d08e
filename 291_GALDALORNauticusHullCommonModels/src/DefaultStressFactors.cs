namespace GALDALOR.Nauticus.Hull.CommonModels
{
    /// <summary>
    /// Geometric stress concentration factors of an end connection row that gives none: "not given" (-1000), as the end
    /// connection library writes for a missing factor, so that the rule calculation derives them.
    /// </summary>
    public static class DefaultStressFactors
    {
        public const double GeoStressFactorKaDefault = -1000;
        public const double GeoStressFactorKbDefault = -1000;
    }
}
