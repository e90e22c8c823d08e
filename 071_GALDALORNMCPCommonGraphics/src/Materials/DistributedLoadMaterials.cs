/*
 * Draws distributed loads in dark green in every state, because the override returns
 * NormalMaterial and the other state materials are never set.
 */
using OBBEBEX.One.Graphics;

namespace GALDALOR.NMCP.Common.Graphics.Materials
{
    public class DistributedLoadMaterials : BaseMaterials
    {
        public DistributedLoadMaterials(IGraphicsFactory graphicsFactory)
        {
            NormalMaterial = new ColorMaterial(graphicsFactory, Colors.DarkGreen);
        }

        public override Material GetMaterial(bool isSelected = false, bool isMouseOver = false, bool isResult = false)
        {
            return NormalMaterial;
        }
    }
}
