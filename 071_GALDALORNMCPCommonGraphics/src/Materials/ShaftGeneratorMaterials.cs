/*
 * Shaft materials for shaft-generator segments; only the normal color changes, while the shaft
 * selected, hover and result materials stay.
 */
using OBBEBEX.One.Graphics;

namespace GALDALOR.NMCP.Common.Graphics.Materials
{
    internal class ShaftGeneratorMaterials : ShaftMaterials
    {
        public ShaftGeneratorMaterials(IGraphicsFactory graphicsFactory)
            :base(graphicsFactory)
        {
            NormalMaterial = new ColorMaterial(graphicsFactory, Color.FromRgb(76, 115, 255));
        }
    }
}
