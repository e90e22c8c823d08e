/*
 * Base shaft materials: AliceBlue normal, OrangeRed selected, pink hover and translucent grey
 * result. Subclasses call this constructor and then replace only the normal color.
 */
using OBBEBEX.One.Graphics;

namespace GALDALOR.NMCP.Common.Graphics.Materials
{
    public class ShaftMaterials : BaseMaterials
    {
        public ShaftMaterials(IGraphicsFactory graphicsFactory)
        {
            NormalMaterial = new ColorMaterial(graphicsFactory, Colors.AliceBlue);
            SelectedMaterial = new ColorMaterial(graphicsFactory, Colors.OrangeRed);
            MouseOverMaterial = new ColorMaterial(graphicsFactory, Colors.Pink);
            ResultMaterial = new ColorMaterial(graphicsFactory, Color.FromArgb(32, 130, 130, 130));
        }
    }
}
