/*
 * Horizontal bending moments draw red in every state, because the base GetMaterial returns only
 * NormalMaterial.
 */
using OBBEBEX.One.Graphics;

namespace GALDALOR.NMCP.Common.Graphics.Materials
{
    public class HorizontalBendingMomentMaterials : BendingMomentMaterials
    {
        public HorizontalBendingMomentMaterials(IGraphicsFactory graphicsFactory)
        {
            NormalMaterial = new ColorMaterial(graphicsFactory, Colors.Red);
        }
    }
}
