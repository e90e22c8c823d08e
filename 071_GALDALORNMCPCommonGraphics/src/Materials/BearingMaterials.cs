/*
 * Supplies bearing materials for all four states, all at alpha 128 except the result material at
 * alpha 32.
 */
using OBBEBEX.One.Graphics;

namespace GALDALOR.NMCP.Common.Graphics.Materials
{
    public class BearingMaterials : BaseMaterials
    {
        public BearingMaterials(IGraphicsFactory graphicsFactory)
        {
            // Alpha 128 of 255 is half opacity.
            NormalMaterial = new ColorMaterial(graphicsFactory, Color.FromArgb(128, 130, 217, 255));
            SelectedMaterial = new ColorMaterial(graphicsFactory, Color.FromArgb(128, Colors.Cyan.R, Colors.Cyan.G, Colors.Cyan.B));
            MouseOverMaterial = new ColorMaterial(graphicsFactory, Color.FromArgb(128, Colors.PapayaWhip.R, Colors.PapayaWhip.G, Colors.PapayaWhip.B));
            // Alpha 32 makes results about one eighth opaque, much fainter than other states.
            ResultMaterial = new ColorMaterial(graphicsFactory, Color.FromArgb(32, Colors.Red.R, Colors.Red.G, Colors.Red.B));
        }
    }
}
