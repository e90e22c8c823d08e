using GALDALOR.Nauticus.Commons.PresentationCore.Utils;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ViewModel
{
    /// <summary>
    /// Published when a 2D legend's settings changed (the percent legend, or the verify-model legend's number of
    /// entries); the drawing manager fits the legend to the drawing and plots the colour plot again.
    /// </summary>
    public class UpdateResult2DLegend
    {
        public ElementColorCase CurrentElementColorCase { get; set; }
    }
}
