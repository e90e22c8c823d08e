using OBBEBEX.One.Geometry;

namespace GALDALOR.Commons.Graphics
{
    /// <summary>
    /// A text that always faces the viewer, anchored at Position.
    /// </summary>
    public class BillboardTextItem : TextItem
    {
        public string Text { get; set; }

        public Point3D Position { get; set; }

        public double DepthOffset { get; set; }

        public double WorldDepthOffset { get; set; }

        public HorizontalAlignment HorizontalAlignment { get; set; }

        public VerticalAlignment VerticalAlignment { get; set; }
    }
}
