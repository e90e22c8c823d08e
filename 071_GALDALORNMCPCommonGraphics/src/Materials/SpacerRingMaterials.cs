/*
 * Spacer ring materials use a distinct opaque color for each state, including a honeydew result
 * material, so result mode differs from normal.
 */
using OBBEBEX.One.Graphics;

namespace GALDALOR.NMCP.Common.Graphics.Materials
{
    public class SpacerRingMaterials : BaseMaterials
    {
        public SpacerRingMaterials(IGraphicsFactory graphicsFactory)
        {
            NormalMaterial = new ColorMaterial(graphicsFactory, Colors.Green);
            SelectedMaterial = new ColorMaterial(graphicsFactory, Colors.HotPink);
            MouseOverMaterial = new ColorMaterial(graphicsFactory, Colors.GreenYellow);
            ResultMaterial = new ColorMaterial(graphicsFactory, Colors.Honeydew);
        }
    }
}
