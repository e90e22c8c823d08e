/*
 * Horizontal loads draw red; LoadMaterials returns NormalMaterial whatever the selection, hover or
 * result flags.
 */
using OBBEBEX.One.Graphics;

namespace GALDALOR.NMCP.Common.Graphics.Materials
{
    public class HorizontalLoadMaterials : LoadMaterials
    {
        public HorizontalLoadMaterials(IGraphicsFactory graphicsFactory)
        {
            NormalMaterial = new ColorMaterial(graphicsFactory, Colors.Red);
        }
    }
}
