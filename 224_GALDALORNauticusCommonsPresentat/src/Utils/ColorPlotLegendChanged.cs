/*
 * Carries a legend change of one of two kinds: a highlight color with an enabled flag, or a
 * reversal flag.
 */
using System.Windows.Media;

namespace GALDALOR.Nauticus.Commons.PresentationCore.Utils
{
    public class ColorPlotLegendChanged
    {
        public Color HighlightColor { get; set; }
        public bool IsEnabled { get; set; }
        public bool? IsReversed { get; set; }

        public ColorPlotLegendChanged(Color highlightColor, bool isEnabled)
        {
            HighlightColor = highlightColor;
            IsEnabled = isEnabled;
            IsReversed = null;
        }

        public ColorPlotLegendChanged(bool isReversed)
        {
            this.IsReversed = isReversed;
        }

        /// <summary>
        /// Only the reversal constructor gives IsReversed a value, so a non-null value tells the
        /// two kinds of change apart.
        /// </summary>
        public bool IsReversedChanged()
        {
            return IsReversed != null;
        }
    }
}
