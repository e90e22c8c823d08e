using System.Collections.Generic;
using OBBEBEX.One.Geometry;
using OBBEBEX.One.Graphics;

namespace GALDALOR.NMCP.Common.Graphics.View
{
    /// <summary>
    /// A text shown at a point of the scene, always facing the viewer.
    /// </summary>
    public class BillboardTextItem
    {
        public BillboardTextItem(string text, Point3D position, double depthOffset, double worldDepthOffset)
        {
            this.Text = text;
            this.Position = position;
            this.DepthOffset = depthOffset;
            this.WorldDepthOffset = worldDepthOffset;
        }

        public string Text { get; }

        public Point3D Position { get; }

        public double DepthOffset { get; }

        public double WorldDepthOffset { get; }
    }

    public class BillboardTextModel : Model
    {
        private IList<BillboardTextItem> items;
        private Color foreground = Colors.Black;
        private double size = 12;

        public BillboardTextModel(IGraphicsFactory factory)
            : base(typeof(IBillboardTextModelImplementor), factory)
        {
        }

        public IList<BillboardTextItem> Items
        {
            get { return this.items; }
            set { this.SetValue(ref this.items, value, nameof(this.Items)); }
        }

        public Color Foreground
        {
            get { return this.foreground; }
            set { this.SetValue(ref this.foreground, value, nameof(this.Foreground)); }
        }

        public double Size
        {
            get { return this.size; }
            set { this.SetValue(ref this.size, value, nameof(this.Size)); }
        }
    }
}
