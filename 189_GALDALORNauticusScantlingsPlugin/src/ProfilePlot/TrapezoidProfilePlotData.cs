/*
 * Data for one trapezoid between two points whose ends may carry different values. Its color comes
 * from the sign of the values, or from their ratio to a reference magnitude when PercentageValue
 * is positive.
 */
using System.Windows.Media;
using GALDALOR.Commons.Plugin.Interfaces.Projection2D;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ProfilePlot
{
    public class TrapezoidProfilePlotData : IProfilePlotData
    {
        public IPoint2D StartPoint { get; set; }
        public IPoint2D EndPoint { get; set; }
        public double StartValue { get; set; }
        public double EndValue { get; set; }
        public string ToolTip { get; set; }
        public double MaxValue => System.Math.Max(StartValue, EndValue);
        public double MinValue => System.Math.Min(StartValue, EndValue);
        /// <summary>
        /// -1 by default, which selects the sign-based colors.
        /// </summary>
        public double PercentageValue = -1;

        public Color Color => PercentageValue > 0 ? GetPercentageColors() : GetStandardColors();

        /// <summary>
        /// Green when both ends are positive, red when both are negative, orange when the values
        /// change sign or touch zero.
        /// </summary>
        private Color GetStandardColors()
        {
            if (MinValue > 0)
            {
                return Colors.Green;
            }

            return MaxValue < 0 ? Colors.Red : Colors.Orange;
        }

        private Color GetPercentageColors()
        {
            if (PercentageValue < 0)
            {
                return GetStandardColors();
            }

            // Per-mille ratio of the larger end magnitude to the reference. For example, reference
            // 20 with ends 18 and -5 gives 1000 × 18 / 20 = 900, which is orange. Up to 850 is
            // green, up to 950 orange, above that red.
            var relationValue = 1000 * System.Math.Max(System.Math.Abs(MaxValue), System.Math.Abs(MinValue)) / PercentageValue;
            if (relationValue <= 850)
            {
                return Colors.Green;
            }
            if (relationValue <= 950)
            {
                return Colors.Orange;
            }

            return Colors.Red;
        }
    }
}
