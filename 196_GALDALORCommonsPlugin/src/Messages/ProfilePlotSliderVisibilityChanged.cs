namespace GALDALOR.Commons.Plugin.Messages
{
    /// <summary>
    /// Message carrying whether the profile plot slider should be visible.
    /// </summary>
    public class ProfilePlotSliderVisibilityChanged
    {
        public bool Visibility { get; set; }
    }
}
