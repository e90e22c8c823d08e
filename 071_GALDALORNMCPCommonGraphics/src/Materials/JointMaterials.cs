/*
 * Joint materials in which results reuse the yellow normal material; because GetMaterial checks
 * the result flag first, selection and hover do not show in result mode.
 */
using OBBEBEX.One.Graphics;

namespace GALDALOR.NMCP.Common.Graphics.Materials
{
    public class JointMaterials: BaseMaterials
    {
        public JointMaterials(IGraphicsFactory graphicsFactory)
        {
            NormalMaterial = new ColorMaterial(graphicsFactory, Colors.Yellow);
            SelectedMaterial = new ColorMaterial(graphicsFactory, Colors.BlueViolet);
            MouseOverMaterial = new ColorMaterial(graphicsFactory, Colors.YellowGreen);
            ResultMaterial = NormalMaterial;
        }
    }
}
