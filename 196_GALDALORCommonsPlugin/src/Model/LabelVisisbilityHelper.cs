namespace GALDALOR.Commons.Plugin.Model
{
    /// <summary>
    /// Label visiblity helper methods
    /// </summary>
    public static class LabelVisisbilityHelper
    {
        /// <summary>
        /// Checks if a label is to be visible
        /// </summary>
        /// <param name="labelVisisbilityMode">mode</param>
        /// <returns>visible</returns>
        public static bool IsVisible(this LabelVisisbilityMode labelVisisbilityMode)
        {
            // Every mode other than Invisible counts as visible.
            return labelVisisbilityMode != LabelVisisbilityMode.Invisible;
        }

        /// <summary>
        /// Sets the visiblity
        /// </summary>
        /// <param name="isVisible">visibility setting</param>
        /// <returns>enum value</returns>
        public static LabelVisisbilityMode SetVisible(bool isVisible)
        {
            // True maps to Default, so other visible modes are lost in a round trip through bool.
            return isVisible ? LabelVisisbilityMode.Default : LabelVisisbilityMode.Invisible;
        }
    }
}
