/*
 * Builds a legend out of 2D child models. UpdateModel measures the heading lines and the row
 * texts, sizes a box from them and places it in the chosen window corner. It then adds a frame,
 * the background, the heading text and one LegendItemModel per row. The child list is rebuilt from
 * scratch on every update, so nothing from an earlier layout survives.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using OBBEBEX.One.Geometry;

namespace OBBEBEX.One.Graphics
{
    public enum LayoutHorizontal
    {
        Left,
        Right
    }

    public enum LayoutVertical
    {
        Top,
        Bottom
    }

    /// <summary>
    /// A legend on the screen: a heading over one row (colour box and text) per item, on a background with an
    /// optional frame, placed in a corner of the window.
    /// </summary>
    public class LegendModel : CompositeModel
    {
        private Rectangle windowRectangle;

        public LegendModel(IGraphicsFactory factory)
            : base(factory)
        {
            this.Factory = factory;
        }

        protected IGraphicsFactory Factory { get; }

        public int Padding { get; set; }

        public double TextSize { get; set; } = 12;

        public Color TextColor { get; set; } = Colors.Black;

        public string Heading { get; set; }

        public double HeadingSize { get; set; } = 12;

        public Color BorderColor { get; set; } = Colors.Black;

        public int BorderThickness { get; set; }

        public int FrameThickness { get; set; }

        public Color BackgroundColor { get; set; } = Colors.Transparent;

        public LayoutHorizontal HorizontalAlignment { get; set; }

        public LayoutVertical VerticalAlignment { get; set; }

        public Collection<LegendItem> Rows { get; set; } = new Collection<LegendItem>();

        /// <summary>
        /// The window the legend is placed in; the legend is built once it is known.
        /// </summary>
        public Rectangle WindowRectangle
        {
            get { return this.windowRectangle; }
            set { this.SetValue(ref this.windowRectangle, value, nameof(this.WindowRectangle)); }
        }

        protected override void UpdateModel(IEnumerable<string> changedProperties)
        {
            this.Clear();
            // Clear runs first, so when the window's width or height truncates to zero the legend
            // ends up empty rather than keeping a stale layout.
            if ((int)this.WindowRectangle.Width == 0 || (int)this.WindowRectangle.Height == 0)
            {
                return;
            }

            // A null heading becomes a single empty line, which still counts as one line in the
            // height.
            var lines = (this.Heading ?? string.Empty).Split('\n');
            int headingWidth = 0, lineHeight = 0;
            foreach (var line in lines)
            {
                new TextModel2D(this.Factory).GetTextExtents(line, (int)this.HeadingSize, out var w, out var h);
                headingWidth = System.Math.Max(headingWidth, w);
                lineHeight = System.Math.Max(lineHeight, h);
            }

            // rowHeight starts at TextSize and is also the width reserved for each row's colour
            // box, so rowWidth uses the running maximum. With Padding 4 and texts 30 and 40 wide
            // and 12 high, the rows need 30+12+4 = 46 and 40+12+4 = 56.
            int rowWidth = 0, rowHeight = (int)this.TextSize;
            foreach (var row in this.Rows)
            {
                new TextModel2D(this.Factory).GetTextExtents(row.Text, (int)this.TextSize, out var w, out var h);
                rowWidth = System.Math.Max(rowWidth, w + rowHeight + this.Padding);
                rowHeight = System.Math.Max(rowHeight, h);
            }

            double width = System.Math.Max(headingWidth, rowWidth) + (2 * this.Padding);
            double height = (lines.Length * lineHeight) + (this.Rows.Count * (rowHeight + this.Padding)) + (2 * this.Padding);
            double x = this.HorizontalAlignment == LayoutHorizontal.Left ? this.Padding : this.WindowRectangle.Right - width - this.Padding;
            double y = this.VerticalAlignment == LayoutVertical.Top ? this.Padding : this.WindowRectangle.Bottom - height - this.Padding;

            if (this.FrameThickness > 0)
            {
                // The frame is added before the background and extends t beyond it on every side.
                double t = this.FrameThickness;
                this.Add(new Rectangle2DModel(this.Factory) { Width = width + (2 * t), Height = height + (2 * t), Position = new Point(x - t, y - t), Material = new ColorMaterial(this.Factory) { Color = this.BorderColor } });
            }

            this.Add(new Rectangle2DModel(this.Factory) { Width = width, Height = height, Position = new Point(x, y), Material = new ColorMaterial(this.Factory) { Color = this.BackgroundColor } });
            var heading = new TextModel2D(this.Factory) { Size = this.HeadingSize, Foreground = this.TextColor };
            // Each heading line is placed at the lower edge of its slot, i + 1 line heights below
            // the top padding.
            heading.Items = lines.Select((line, i) => new TextItem2D(line, new Point(x + this.Padding, y + this.Padding + ((i + 1) * lineHeight)))).ToList();
            this.Add(heading);

            // Rows start one extra Padding below the heading, and each row advances by rowHeight +
            // Padding, matching the height sum above.
            double rowY = y + this.Padding + (lines.Length * lineHeight) + this.Padding;
            foreach (var row in this.Rows)
            {
                this.Add(new LegendItemModel(this.Factory) { Row = row, Padding = this.Padding, TextSize = this.TextSize, TextColor = this.TextColor, BorderColor = this.BorderColor, BorderThickness = this.BorderThickness, Height = rowHeight, Position = new Point(x + this.Padding, rowY), WindowRectangle = this.WindowRectangle });
                rowY += rowHeight + this.Padding;
            }
        }
    }
}
