namespace GALDALOR.Nauticus.CrossSection.Plugin.Helpers
{
    /// <summary>
    /// Enumeration to store existing config for Del Seg and Bulkhead TriPlatePairs for adjusting
    /// </summary>
    public enum AdjustItemEnum
    {
        /// <summary>
        /// The three cases describe how a bulkhead pair meets the segment.
        /// </summary>
        StartsOnDelSeg,
        EndsOnDelSeg,
        GoesThroughDelSeg
    }
}
