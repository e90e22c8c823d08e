/*
 * Shaft materials for in-water segments; only the normal color changes, while the shaft selected,
 * hover and result materials stay.
 */
using OBBEBEX.One.Graphics;

namespace GALDALOR.NMCP.Common.Graphics.Materials
{
    internal class InWaterMaterials : ShaftMaterials
    {
        public InWaterMaterials(IGraphicsFactory graphicsFactory)
            :base(graphicsFactory)
        {
            NormalMaterial = new ColorMaterial(graphicsFactory, Color.FromRgb(161, 210, 144));
        }
    }
}
