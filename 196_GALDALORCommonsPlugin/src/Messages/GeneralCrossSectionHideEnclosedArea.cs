namespace GALDALOR.Commons.Plugin.Messages
{
    /// <summary>
    /// The GeneralCrossSection SetupPresenter will hide the enclosed area
    /// when receiving this message.
    /// </summary>
    public class GeneralCrossSectionHideEnclosedArea
    {
        /// <summary>
        /// Create new GeneralCrossSectionHideEnclosedArea.
        /// </summary>
        public GeneralCrossSectionHideEnclosedArea()
        {
        }
    }
}
