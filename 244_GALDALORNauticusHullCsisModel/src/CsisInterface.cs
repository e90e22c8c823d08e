namespace GALDALOR.Nauticus.Hull.CsisModel
{
    /// <summary>
    /// Unit factors between the CSIS data sets, which hold lengths in millimetres, and their callers.
    /// </summary>
    public static class CsisInterface
    {
        /// <summary>Millimetres in one metre.</summary>
        public const double mmInMeter = 1000.0;
    }
}
