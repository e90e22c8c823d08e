
/*
 * Ties a legend to one color palette, initially null.
 */
namespace GALDALOR.Commons.SurfaceGeometry.Graphics.ViewCases
{
    public class Legend
    {
        public ColorPalette Palette { get; set; }
    }
}
