namespace GALDALOR.Nauticus.CrossSection.Plugin.ViewModels
{
    /// <summary>
    /// Enumeration includes relevant default value types:
    ///     zero, mid, min, max
    /// </summary>
    public enum EnumSetValueViewModelDefaultValues
    {
        /// <summary>
        /// Zero is first, so a default-initialised value selects Zero.
        /// </summary>
        Zero,
        Mid,
        Min,
        Max
    };

    /// <summary>
    /// Enum to differentiate split values by segment or plate
    /// </summary>
    public enum SplitValueTypes
    {
        /// <summary>
        /// Segment is the default value, so unset split types split by segment.
        /// </summary>
        Segment,
        Plate
    };
}
