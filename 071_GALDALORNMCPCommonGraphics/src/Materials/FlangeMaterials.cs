/*
 * Flange materials plus open and with-mass variants, which keep the base selected, hover and
 * result materials and replace only the normal color.
 */
using OBBEBEX.One.Graphics;

namespace GALDALOR.NMCP.Common.Graphics.Materials
{
    public class FlangeMaterials : BaseMaterials
    {
        public FlangeMaterials(IGraphicsFactory graphicsFactory)
        {
            NormalMaterial = new ColorMaterial(graphicsFactory, Colors.Ivory);
            SelectedMaterial = new ColorMaterial(graphicsFactory, Colors.OrangeRed);
            MouseOverMaterial = new ColorMaterial(graphicsFactory, Colors.Pink);
            // Results draw as translucent grey at alpha 32.
            ResultMaterial = new ColorMaterial(graphicsFactory, Color.FromArgb(32, 130, 130, 130));
        }
    }

    public class FlangeOpenMaterials : FlangeMaterials
    {
        /// <summary>
        /// The base constructor runs first and sets ivory; this replaces only the normal material
        /// with dark khaki.
        /// </summary>
        public FlangeOpenMaterials(IGraphicsFactory graphicsFactory) : base(graphicsFactory)
        {
            NormalMaterial = new ColorMaterial(graphicsFactory, Colors.DarkKhaki);
        }
    }

    public class FlangeWithMassMaterials : FlangeMaterials
    {
        /// <summary>
        /// Same pattern: the base materials stay and the normal color becomes light blue.
        /// </summary>
        public FlangeWithMassMaterials(IGraphicsFactory graphicsFactory) : base(graphicsFactory)
        {
            NormalMaterial = new ColorMaterial(graphicsFactory, Colors.LightBlue);
        }
    }
}
