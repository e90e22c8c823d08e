using System.Collections.Generic;
using OBBEBEX.One.Geometry;

namespace OBBEBEX.One.Graphics
{
    /// <summary>
    /// Represents a legend item model.
    /// </summary>
    public class LegendItemModel : CompositeModel
    {
        /// <summary>
        /// The padding.
        /// </summary>
        private int padding;

        /// <summary>
        /// The item text size.
        /// </summary>
        private double textSize;

        /// <summary>
        /// The color of the text.
        /// </summary>
        private Color textColor;

        /// <summary>
        /// The thickness of the border.
        /// </summary>
        private int borderThickness;

        /// <summary>
        /// The color of the border.
        /// </summary>
        private Color borderColor;

        /// <summary>
        /// Position of the upper left corner.
        /// </summary>
        private Point position;

        /// <summary>
        /// The height.
        /// </summary>
        private double height;

        /// <summary>
        /// The window rectangle.
        /// </summary>
        private OBBEBEX.One.Geometry.Rectangle windowRectangle;

        /// <summary>
        /// The row of text.
        /// </summary>
        private LegendItem row;

        /// <summary>
        /// Initializes a new instance of the <see cref="LegendItemModel"/> class.
        /// </summary>
        /// <param name="factory">The factory used to create models.</param>
        public LegendItemModel(IGraphicsFactory factory) : base(factory)
        {
            this.Factory = factory;
            // The defaults are set inside BeginInit and EndInit, so property changes are batched
            // rather than rebuilding the model once per setter.
            this.BeginInit();
            this.Padding = 5;
            this.TextSize = 12;
            this.TextColor = Colors.Black;
            this.BorderColor = Colors.Black;
            this.BorderThickness = 0;
            this.EndInit();
        }

        /// <summary>
        /// Gets the factory for this instance.
        /// </summary>
        /// <value>The factory.</value>
        protected IGraphicsFactory Factory { get; }

        /// <summary>
        /// Gets or sets the padding.
        /// </summary>
        /// <value>The padding.</value>
        public int Padding
        {
            get
            {
                return this.padding;
            }

            set
            {
                this.SetValue(ref this.padding, value, nameof(this.Padding));
            }
        }

        /// <summary>
        /// Gets or sets the text size.
        /// </summary>
        /// <value>The size.</value>
        public double TextSize
        {
            get
            {
                return this.textSize;
            }

            set
            {
                this.SetValue(ref this.textSize, value, nameof(this.TextSize));
            }
        }

        /// <summary>
        /// Gets or sets the text color.
        /// </summary>
        /// <value>The text color.</value>
        public Color TextColor
        {
            get
            {
                return this.textColor;
            }

            set
            {
                this.SetValue(ref this.textColor, value, nameof(this.TextColor));
            }
        }

        /// <summary>
        /// Gets or sets the border thickness.
        /// </summary>
        /// <value>The thickness.</value>
        public int BorderThickness
        {
            get
            {
                return this.borderThickness;
            }

            set
            {
                this.SetValue(ref this.borderThickness, value, nameof(this.BorderThickness));
            }
        }

        /// <summary>
        /// Gets or sets the border color.
        /// </summary>
        /// <value>The border color.</value>
        public Color BorderColor
        {
            get
            {
                return this.borderColor;
            }

            set
            {
                this.SetValue(ref this.borderColor, value, nameof(this.BorderColor));
            }
        }

        /// <summary>
        /// Gets or sets the position of the upper left corner.
        /// </summary>
        /// <value>The position.</value>
        public Point Position
        {
            get
            {
                return this.position;
            }

            set
            {
                this.SetValue(ref this.position, value, nameof(this.Position));
            }
        }

        /// <summary>
        /// Gets or sets the height.
        /// </summary>
        /// <value>The height.</value>
        public double Height
        {
            get
            {
                return this.height;
            }

            set
            {
                this.SetValue(ref this.height, value, nameof(this.Height));
            }
        }

        /// <summary>
        /// Gets or sets the window rectangle.
        /// </summary>
        /// <value>The window rectangle.</value>
        public Rectangle WindowRectangle
        {
            get
            {
                return this.windowRectangle;
            }

            set
            {
                this.SetValue(ref this.windowRectangle, value, nameof(this.WindowRectangle));
            }
        }

        /// <summary>
        /// Gets or sets the row of text.
        /// </summary>
        /// <value>The row.</value>
        public LegendItem Row
        {
            get
            {
                return this.row;
            }

            set
            {
                this.SetValue(ref this.row, value, nameof(this.Row));
            }
        }

        /// <summary>
        /// Updates the model.
        /// </summary>
        /// <param name="changedProperties">A collection of the changed properties for this model.</param>
        protected override void UpdateModel(IEnumerable<string> changedProperties)
        {
            // The model is rebuilt from scratch on every change; the old children are removed
            // first.
            this.Clear();

            // Until a window size is known, the item stays empty; the cast means any size under 1
            // counts as zero.
            if ((int)this.WindowRectangle.Height == 0 || (int)this.WindowRectangle.Width == 0)
            {
                return;
            }

            // The color box is square, with a side equal to Height.
            var lineHeigth = this.Height;
            // Row must be set before a rebuild with a nonzero window, or this line throws.
            var legendModel = new Rectangle2DModel(this.Factory) { Width = lineHeigth, Height = this.Height, Position = this.Position, Material = new ColorMaterial(this.Factory) { Color = this.Row.Color } };
            this.Add(legendModel);
            double textPosY = this.Position.Y;
            // Despite its name, boxPosY is the bottom edge of the box; text is centered vertically
            // on it. For example Position.Y 10 and Height 20 gives 30.
            double boxPosY = textPosY + this.Height;
            // The text starts one padding to the right of the box; with X 10, Height 20 and
            // Padding 5 it starts at 35.
            double textPosX = this.Position.X + lineHeigth + this.Padding;

            // Border
            if (this.BorderThickness > 0)
            {
                var frameXLeft = this.Position.X;
                var frameXRight = frameXLeft + lineHeigth;
                var artist = new LineModel2D(this.Factory) { Color = this.BorderColor, Thickness = this.BorderThickness };
                // The frame lies one pixel outside the box on each side, and the index pairs close
                // the four corners into a loop.
                artist.Geometry = new LineGeometry2D(this.Factory) { LineIndices = new IndexCollection(this.Factory) { Indices = new List<int> { 0, 1, 1, 2, 2, 3, 3, 0 } }, Vertices = new VertexCollection2D(this.Factory) { WindowHeight = (int)this.WindowRectangle.Height, Positions = new[] { new Point(frameXLeft - 1, textPosY - 1), new Point(frameXLeft - 1, boxPosY + 1), new Point(frameXRight + 1, boxPosY + 1), new Point(frameXRight + 1, textPosY - 1) } } };
                artist.IsSelectable = false;
                this.Add(artist);
            }

            // text
            var textmodel = new TextModel2D(this.Factory) { Size = this.TextSize, Foreground = this.TextColor, Items = new List<TextItem2D> { new TextItem2D(this.Row.Text, new Point(textPosX, boxPosY)) { VerticalAlignment = VerticalAlignment.Center } }, IsSelectable = false };
            textmodel.GetTextExtents(this.Row.Text, (int)this.TextSize, out int textWidth, out int textHeight);

            // A transparent rectangle covering the measured extents of the text.
            var textPositionRectangle = new Rectangle2DModel(this.Factory) { Width = textWidth, Height = textHeight, Position = new Point(textPosX, this.Position.Y), Material = new ColorMaterial(this.Factory) { Color = Colors.Transparent } };
            this.Add(textPositionRectangle);

            // The text is added last, after its transparent backing rectangle.
            this.Add(textmodel);
        }
    }
}
