/*
 * Vertical loads draw blue; LoadMaterials ignores every state flag.
 */
using OBBEBEX.One.Graphics;

namespace GALDALOR.NMCP.Common.Graphics.Materials
{
    public class VerticalLoadMaterials : LoadMaterials
    {
        public VerticalLoadMaterials(IGraphicsFactory graphicsFactory)
        {
            NormalMaterial = new ColorMaterial(graphicsFactory, Colors.Blue);
        }
    }
}
