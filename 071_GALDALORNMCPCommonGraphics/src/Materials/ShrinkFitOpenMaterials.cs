/*
 * Open shrink-fit materials match the shrink-fit scheme except for a dark khaki normal color:
 * alpha 128 for the normal, selected and hover states and alpha 32 red for results.
 */
using OBBEBEX.One.Graphics;

namespace GALDALOR.NMCP.Common.Graphics.Materials
{
    public class ShrinkFitOpenMaterials : BaseMaterials
    {
        public ShrinkFitOpenMaterials(IGraphicsFactory graphicsFactory)
        {
            NormalMaterial = new ColorMaterial(graphicsFactory, Color.FromArgb(128, Colors.DarkKhaki.R, Colors.DarkKhaki.G, Colors.DarkKhaki.B));
            SelectedMaterial = new ColorMaterial(graphicsFactory, Color.FromArgb(128, Colors.Red.R, Colors.Red.G, Colors.Red.B));
            MouseOverMaterial = new ColorMaterial(graphicsFactory, Color.FromArgb(128, Colors.PapayaWhip.R, Colors.PapayaWhip.G, Colors.PapayaWhip.B));
            ResultMaterial = new ColorMaterial(graphicsFactory, Color.FromArgb(32, Colors.Red.R, Colors.Red.G, Colors.Red.B));
        }
    }
}
