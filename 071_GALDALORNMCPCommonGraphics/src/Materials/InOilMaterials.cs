/*
 * Shaft materials for in-oil segments; only the normal color changes, while the shaft selected,
 * hover and result materials stay.
 */
using OBBEBEX.One.Graphics;

namespace GALDALOR.NMCP.Common.Graphics.Materials
{
    internal class InOilMaterials : ShaftMaterials
    {
        public InOilMaterials(IGraphicsFactory graphicsFactory)
            :base(graphicsFactory)
        {
            NormalMaterial = new ColorMaterial(graphicsFactory, Color.FromRgb(109, 137, 196));
        }
    }
}
