namespace GALDALOR.Nauticus.CrossSection.Plugin.Commands
{
    /// <summary>
    /// enum to store different corrugation portion
    /// </summary>
    public enum EnumCorrugationStart
    {
        /// <summary>
        /// Undefined is first, so a default-initialised value reads as Undefined.
        /// </summary>
        Undefined,
        Middle,
        Left,
        Right
    }
}
