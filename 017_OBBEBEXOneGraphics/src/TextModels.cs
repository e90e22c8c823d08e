using System.Collections.Generic;
using OBBEBEX.One.Geometry;

namespace OBBEBEX.One.Graphics
{
    /// <summary>
    /// A model that shows texts.
    /// </summary>
    public interface ITextModel
    {
        Color Foreground { get; set; }

        Color Background { get; set; }

        bool IsVisible { get; set; }
    }

    /// <summary>
    /// A text lying in the plane of its direction and up direction, read along the direction.
    /// </summary>
    public class OrientedTextItem
    {
        public OrientedTextItem(string text, Point3D position, Vector3D textDirection, Vector3D upDirection)
        {
            this.Text = text;
            this.Position = position;
            this.TextDirection = textDirection;
            this.UpDirection = upDirection;
        }

        public string Text { get; set; }

        public Point3D Position { get; set; }

        public Vector3D TextDirection { get; set; }

        public Vector3D UpDirection { get; set; }
    }

    /// <summary>
    /// Texts with a pin to the point they tell of; a flipped text is mirrored.
    /// </summary>
    public abstract class TextModel<TItem> : Model, ITextModel
    {
        private IList<TItem> items;
        private Color foreground = Colors.Black;
        private Color background = Colors.Undefined;
        private Color pinColor = Colors.Undefined;
        private bool isFlipped;

        protected TextModel(System.Type implementorType, IGraphicsFactory factory)
            : base(implementorType, factory)
        {
        }

        public IList<TItem> Items
        {
            get { return this.items; }
            set { this.SetValue(ref this.items, value, nameof(this.Items)); }
        }

        public Color Foreground
        {
            get { return this.foreground; }
            set { this.SetValue(ref this.foreground, value, nameof(this.Foreground)); }
        }

        public Color Background
        {
            get { return this.background; }
            set { this.SetValue(ref this.background, value, nameof(this.Background)); }
        }

        public Color PinColor
        {
            get { return this.pinColor; }
            set { this.SetValue(ref this.pinColor, value, nameof(this.PinColor)); }
        }

        public bool IsFlipped
        {
            get { return this.isFlipped; }
            set { this.SetValue(ref this.isFlipped, value, nameof(this.IsFlipped)); }
        }
    }

    /// <summary>
    /// Texts shown at points of the scene, always facing the viewer.
    /// </summary>
    public class BillboardTextModel : TextModel<BillboardTextItem>
    {
        private double size = 12;

        public BillboardTextModel(IGraphicsFactory factory)
            : base(typeof(IBillboardTextModelImplementor), factory)
        {
        }

        public double Size
        {
            get { return this.size; }
            set { this.SetValue(ref this.size, value, nameof(this.Size)); }
        }
    }

    /// <summary>
    /// Texts lying in the scene, of the given height.
    /// </summary>
    public class OrientedTextModel : TextModel<OrientedTextItem>
    {
        private double size = 1;

        public OrientedTextModel(IGraphicsFactory factory)
            : base(typeof(IOrientedTextModelImplementor), factory)
        {
        }

        public double Size
        {
            get { return this.size; }
            set { this.SetValue(ref this.size, value, nameof(this.Size)); }
        }
    }
}
