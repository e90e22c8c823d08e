using GALDALOR.Commons.Graphics;
using OBBEBEX.One.Geometry;

namespace GALDALOR.Sesam.Commons.ElementModel.Graphics
{
    /// <summary>
    /// Appearance of element and node labels. A null Background or BorderColor leaves the text model's own colour.
    /// </summary>
    public class LabelStyle
    {
        public bool RenderAsBillboard { get; set; }

        public Color Foreground { get; set; }

        public Color? Background { get; set; }

        public Color? BorderColor { get; set; }

        public double Size { get; set; }

        public double DepthOffset { get; set; }

        public Color PinColor { get; set; }

        public Vector BillboardOffset { get; set; }

        public double WorldDepthOffset { get; set; }

        public int MaxNumberOfLabels { get; set; }

        /// <summary>
        /// Distance of a label from the point it names, along the normal there (negative: to the other side).
        /// </summary>
        public double Offset { get; set; }
    }
}
