/*
 * Message carrying a colour plot option name, a summary flag and an integer array.
 */
namespace GALDALOR.Commons.Plugin.Messages
{
    public class ColorPlotOptionChanged
    {
        public string CurrentColorPlotOption { get; set; }
        public bool IsCrossSectionSummary { get; set; }
        public int[] DiscreteRangeValues { get; set; }
    }
}
