/*
 * Display settings for one item in one view case: visibility (true by default), label, front and
 * back materials, and line color.
 */
using OBBEBEX.One.Graphics;

namespace GALDALOR.Commons.SurfaceGeometry.Graphics.ViewCases
{
    public class ViewCaseValue
    {
        public ViewCaseValue()
        {
            Visible = true;
        }

        public bool Visible { get; set; }
        public string Label { get; set; }
        public bool LabelVisible { get; set; }

        public Material Material { get; set; }
        public Material BackMaterial { get; set; }

        public Color LineColor { get; set; }
    }
}
