namespace GALDALOR.Commons.Plugin.Messages
{
    /// <summary>
    /// Message carrying a new scale value for the profile plot.
    /// </summary>
    public class ProfilePlotScaleChanged
    {
        public double ScaleValue { get; set; }
    }
}
