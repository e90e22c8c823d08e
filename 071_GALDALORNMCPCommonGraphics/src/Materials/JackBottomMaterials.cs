/*
 * Jack bottom materials in which results reuse the normal material; because GetMaterial checks the
 * result flag first, selection and hover do not show in result mode.
 */
using OBBEBEX.One.Graphics;

namespace GALDALOR.NMCP.Common.Graphics.Materials
{
    public class JackBottomMaterials : BaseMaterials
    {
        public JackBottomMaterials(IGraphicsFactory graphicsFactory)
        {
            NormalMaterial = new ColorMaterial(graphicsFactory, Colors.Bisque);
            MouseOverMaterial = new ColorMaterial(graphicsFactory, Colors.DarkGoldenrod);
            SelectedMaterial = new ColorMaterial(graphicsFactory, Colors.Aqua);
            ResultMaterial = NormalMaterial;
        }
    }
}
