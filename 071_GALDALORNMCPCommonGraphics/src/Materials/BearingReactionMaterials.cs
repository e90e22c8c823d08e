/*
 * Keeps the bearing selected and hover materials but makes reactions red: alpha 128 normally and
 * alpha 64 for results.
 */
using OBBEBEX.One.Graphics;

namespace GALDALOR.NMCP.Common.Graphics.Materials
{
    public class BearingReactionMaterials : BearingMaterials
    {
        public BearingReactionMaterials(IGraphicsFactory graphicsFactory)
            :base(graphicsFactory)
        {
            // The base constructor runs first, so these assignments replace its normal and result
            // materials.
            NormalMaterial = new ColorMaterial(graphicsFactory, Color.FromArgb(128, Colors.Red.R, Colors.Red.G, Colors.Red.B));

            ResultMaterial = new ColorMaterial(graphicsFactory, Color.FromArgb(64, Colors.Red.R, Colors.Red.G, Colors.Red.B));
        }
    }
}
