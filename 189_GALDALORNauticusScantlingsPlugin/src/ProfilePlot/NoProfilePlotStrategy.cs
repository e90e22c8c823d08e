/*
 * Empty strategy: Draw adds nothing, so Figures stays empty and the handler shows no plot.
 */
using DynamicGeometry;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ProfilePlot
{
    public class NoProfilePlotStrategy : RectangleProfilePlotStrategy
    {
        public NoProfilePlotStrategy(double unitLengthInMeters = 1) : base(unitLengthInMeters)
        {
        }

        public override void Draw()
        {
        }
    }
}
