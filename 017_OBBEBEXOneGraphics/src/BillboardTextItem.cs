using OBBEBEX.One.Geometry;

namespace OBBEBEX.One.Graphics
{
    /// <summary>
    /// A text shown at a point of the scene, always facing the viewer.
    /// </summary>
    public class BillboardTextItem
    {
        public BillboardTextItem(string text, Point3D position, double depthOffset = 0, double worldDepthOffset = 0)
        {
            this.Text = text;
            this.Position = position;
            this.DepthOffset = depthOffset;
            this.WorldDepthOffset = worldDepthOffset;
        }

        public string Text { get; set; }

        public Point3D Position { get; set; }

        public double DepthOffset { get; set; }

        public double WorldDepthOffset { get; set; }
    }
}
