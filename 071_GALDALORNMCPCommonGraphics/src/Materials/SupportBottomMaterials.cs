/*
 * Support bottom materials in which results reuse the bisque normal material; because the result
 * flag is checked first, selection and hover do not show in result mode.
 */
using OBBEBEX.One.Graphics;

namespace GALDALOR.NMCP.Common.Graphics.Materials
{
    public class SupportBottomMaterials : BaseMaterials
    {
        public SupportBottomMaterials(IGraphicsFactory graphicsFactory)
        {
            NormalMaterial = new ColorMaterial(graphicsFactory, Colors.Bisque);
            MouseOverMaterial = new ColorMaterial(graphicsFactory, Colors.Aqua);
            SelectedMaterial = new ColorMaterial(graphicsFactory, Colors.DarkGoldenrod);
            ResultMaterial = NormalMaterial;
        }
    }
}
