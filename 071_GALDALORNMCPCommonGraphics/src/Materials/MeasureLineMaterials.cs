/*
 * Measure lines get a single black material; no selected, hover or result material is set here.
 */
using OBBEBEX.One.Graphics;

namespace GALDALOR.NMCP.Common.Graphics.Materials
{
    public class MeasureLineMaterials : BaseMaterials
    {
        public MeasureLineMaterials(IGraphicsFactory graphicsFactory)
        {
            NormalMaterial = new ColorMaterial(graphicsFactory, Colors.Black);
        }
    }

}
