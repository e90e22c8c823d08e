/*
 * A view case that colors items by a number within a range. GetMaterial uses the RedMin ramp with
 * end factor 0.1, so MinValue shows red, MaxValue blue and the middle green. Example: min 0, max
 * 100, value 50 gives r 0.1, g 1, b 0.1.
 */
using OBBEBEX.One.Graphics;
using GALDALOR.Commons.Plugin.Interfaces;

namespace GALDALOR.Commons.SurfaceGeometry.Graphics.ViewCases
{
    public class ViewCaseMinMax : IViewCase
    {
        public string Name { get; set; }
        public string DisplayName { get; set; }
        public string Category { get; set; }
        public int Index { get; set; }
        public bool IsDefault { get; set; }

        public double MinValue { get; set; }
        public double MaxValue { get; set; }

        public bool CategoryEquals(string category)
        {
            // Delegates so that the shared category aliases apply.
            return ViewCaseHelper.CategoryEquals(this, category);
        }

        public Material GetMaterial(double value, IGraphicsFactory factory)
        {
            return new ColorMaterial(
                factory,
                ColorFunctionRainbow.CalculateRGBValueRedMin(
                    value,
                    MinValue,
                    MaxValue,
                    0.1));
        }
    }
}
