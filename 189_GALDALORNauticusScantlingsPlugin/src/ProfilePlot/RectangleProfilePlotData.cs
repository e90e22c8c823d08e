/*
 * Describes one plate band: its end points, its interior outline points and the single value that
 * sets both its offset and its color.
 */
using System.Collections.Generic;
using System.Windows.Media;
using GALDALOR.Commons.Plugin.Interfaces.Projection2D;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ProfilePlot
{
    public class RectangleProfilePlotData : IProfilePlotData
    {
        public List<IPoint2D> Points { get; set; } = new List<IPoint2D>();
        public IList<IPoint2D> MiddlePoints { get; set; } = new List<IPoint2D>();
        public double Value { get; set; }
        public string ToolTip { get; set; }
        public double MaxValue => Value;
        public double MinValue => Value;
        /// <summary>
        /// Green for positive values; zero and negative values are red.
        /// </summary>
        public Color Color => Value > 0 ? Colors.Green : Colors.Red;
    }
}
