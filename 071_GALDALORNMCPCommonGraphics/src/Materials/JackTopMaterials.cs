/*
 * Jack top materials in which results reuse the normal material; because GetMaterial checks the
 * result flag first, selection and hover do not show in result mode.
 */
using OBBEBEX.One.Graphics;

namespace GALDALOR.NMCP.Common.Graphics.Materials
{
    public class JackTopMaterials : BaseMaterials
    {
        public JackTopMaterials(IGraphicsFactory graphicsFactory)
        {
            NormalMaterial = new ColorMaterial(graphicsFactory, Colors.AliceBlue);
            SelectedMaterial = new ColorMaterial(graphicsFactory, Colors.Aquamarine);
            MouseOverMaterial = new ColorMaterial(graphicsFactory, Colors.DarkKhaki);

            ResultMaterial = NormalMaterial;
        }
    }
}
