/*
 * Gives bearing groups a single half-transparent aquamarine material, used in every state.
 */
using OBBEBEX.One.Graphics;

namespace GALDALOR.NMCP.Common.Graphics.Materials
{
    public class BearingGroupMaterials : BaseMaterials
    {
        public BearingGroupMaterials(IGraphicsFactory graphicsFactory)
        {
            NormalMaterial = new ColorMaterial(graphicsFactory, Color.FromArgb(128, Colors.Aquamarine.R, Colors.Aquamarine.G, Colors.Aquamarine.B));
        }

        /// <summary>
        /// Ignores all three flags, because only NormalMaterial is set here.
        /// </summary>
        public override Material GetMaterial(bool isSelected = false, bool isMouseOver = false, bool isResult = false)
        {
            return NormalMaterial;
        }
    }
}
