/*
 * Vertical bending moments draw blue in every state, because the base GetMaterial returns only
 * NormalMaterial.
 */
using OBBEBEX.One.Graphics;

namespace GALDALOR.NMCP.Common.Graphics.Materials
{
    public class VerticalBendingMomentMaterials : BendingMomentMaterials
    {
        public VerticalBendingMomentMaterials(IGraphicsFactory graphicsFactory)
        {
            NormalMaterial = new ColorMaterial(graphicsFactory, Colors.Blue);
        }
    }
}
