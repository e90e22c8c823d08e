/*
 * A plain data holder for a text label placed at a 3D point, with two depth offsets and two
 * alignments. No member contains logic.
 */
using OBBEBEX.One.Geometry;

namespace GALDALOR.Commons.Graphics
{
    /// <summary>
    /// A text that always faces the viewer, anchored at Position.
    /// </summary>
    public class BillboardTextItem : TextItem
    {
        public BillboardTextItem()
        {
        }

        /// <summary>
        /// Both offsets default to 0. The alignments are not set here and keep their default enum
        /// values.
        /// </summary>
        public BillboardTextItem(string text, Point3D position, double depthOffset = 0, double worldDepthOffset = 0)
        {
            Text = text;
            Position = position;
            DepthOffset = depthOffset;
            WorldDepthOffset = worldDepthOffset;
        }

        public string Text { get; set; }

        public Point3D Position { get; set; }

        public double DepthOffset { get; set; }

        public double WorldDepthOffset { get; set; }

        public HorizontalAlignment HorizontalAlignment { get; set; }

        public VerticalAlignment VerticalAlignment { get; set; }
    }
}
