namespace GALDALOR.Nauticus.Hull.CrossSection
{
    /// <summary>
    /// Limits of the buckling ratio calculation.
    /// </summary>
    public static class MInvert
    {
        /// <summary>
        /// Ratio that stands for "no buckling context": the largest ratio the calculation reports.
        /// </summary>
        public const double MAXRATIO = 999.0;
    }
}
