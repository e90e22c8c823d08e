using OBBEBEX.One.Graphics;

namespace GALDALOR.NMCP.Common.Graphics.Materials
{
    /// <summary>
    /// Shaft-with-mass materials: the base shaft materials stay, and only the normal color becomes
    /// light blue.
    /// </summary>
    public class ShaftWithMassMaterials : ShaftMaterials
    {
        public ShaftWithMassMaterials(IGraphicsFactory graphicsFactory) : base(graphicsFactory)
        {
            NormalMaterial = new ColorMaterial(graphicsFactory, Colors.LightBlue);
        }
    }
}
