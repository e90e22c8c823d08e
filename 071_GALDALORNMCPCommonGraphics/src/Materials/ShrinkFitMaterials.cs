/*
 * Shrink-fit materials are half opaque (alpha 128) in the normal, selected and hover states, and
 * results use red at alpha 32.
 */
using OBBEBEX.One.Graphics;

namespace GALDALOR.NMCP.Common.Graphics.Materials
{
    public class ShrinkFitMaterials : BaseMaterials
    {
        public ShrinkFitMaterials(IGraphicsFactory graphicsFactory)
        {
            NormalMaterial = new ColorMaterial(graphicsFactory, Color.FromArgb(128, Colors.Yellow.R, Colors.Yellow.G, Colors.Yellow.B));
            // Selection turns the fit red at the same half opacity, so only the color changes.
            SelectedMaterial = new ColorMaterial(graphicsFactory, Color.FromArgb(128, Colors.Red.R, Colors.Red.G, Colors.Red.B));
            MouseOverMaterial = new ColorMaterial(graphicsFactory, Color.FromArgb(128, Colors.PapayaWhip.R, Colors.PapayaWhip.G, Colors.PapayaWhip.B));
            ResultMaterial = new ColorMaterial(graphicsFactory, Color.FromArgb(32, Colors.Red.R, Colors.Red.G, Colors.Red.B));
        }
    }
}
