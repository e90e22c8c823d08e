/*
 * Support top materials in which results reuse the pale green normal material; because the result
 * flag is checked first, selection and hover do not show in result mode.
 */
using OBBEBEX.One.Graphics;

namespace GALDALOR.NMCP.Common.Graphics.Materials
{
    public class SupportTopMaterials : BaseMaterials
    {
        public SupportTopMaterials(IGraphicsFactory graphicsFactory)
        {
            NormalMaterial = new ColorMaterial(graphicsFactory, Colors.PaleGreen);
            SelectedMaterial = new ColorMaterial(graphicsFactory, Colors.Aquamarine);
            MouseOverMaterial = new ColorMaterial(graphicsFactory, Colors.DarkKhaki);

            ResultMaterial = NormalMaterial;
        }
    }
}
