// Stand-in for Northwoods GoDiagram (Northwoods.Go, WinForms diagrams): nodes, written from their callers. A
// node keeps its own bounds and lays its parts (background, label, text items) out inside them.
using System.Collections.Generic;
using System.Drawing;

namespace Northwoods.Go
{
    public class GoNode : GoGroup
    {
        public string ToolTipText { get; set; }

        public override RectangleF Bounds
        {
            get { return bounds; }
            set { bounds = value; LayoutChildren(); }
        }

        protected virtual void LayoutChildren()
        {
        }
    }

    /// <summary>A label over a background shape; the label sits inside the margins.</summary>
    public class GoTextNode : GoNode
    {
        private GoObject background;
        private readonly GoText label = new GoText();

        /// <summary>
        /// Only a background rectangle and a label are created here, and no ports; GoDiagram's
        /// GoTextNode also makes four ports, one on each side.
        /// </summary>
        public GoTextNode()
        {
            bounds = new RectangleF(0, 0, 100, 30);
            Background = new GoRectangle();
            Add(label);
        }

        public string Text
        {
            get { return label.Text; }
            set { label.Text = value; }
        }

        public GoObject Background
        {
            get { return background; }
            set
            {
                Brush brush = Brush;
                if (background != null) Remove(background);
                background = value;
                Add(background);
                Remove(label);
                Add(label);
                Brush = brush;
                LayoutChildren();
            }
        }

        public SizeF TopLeftMargin { get; set; }
        public SizeF BottomRightMargin { get; set; }

        public Brush Brush
        {
            get { return (background as GoShape)?.Brush; }
            set { if (background is GoShape shape) shape.Brush = value; }
        }

        protected override void LayoutChildren()
        {
            if (background != null) background.Bounds = bounds;
            label.Bounds = RectangleF.FromLTRB(bounds.Left + TopLeftMargin.Width, bounds.Top + TopLeftMargin.Height,
                bounds.Right - BottomRightMargin.Width, bounds.Bottom - BottomRightMargin.Height);
        }
    }

    /// <summary>A rectangle holding text items stacked from the top, each ItemWidth wide.</summary>
    public class GoMultiTextNode : GoNode
    {
        private const float ItemHeight = 15;
        private readonly List<GoText> texts = new List<GoText>();
        private float itemWidth = 100;

        public GoMultiTextNode()
        {
            bounds = new RectangleF(0, 0, itemWidth, 0);
        }

        public Brush Brush { get; set; }

        public float ItemWidth
        {
            get { return itemWidth; }
            set { itemWidth = value; Width = value; }
        }

        /// <summary>
        /// Items get no ports here; in GoDiagram each item of a GoMultiTextNode has a port on its
        /// left and on its right.
        /// </summary>
        public GoText AddString(string s)
        {
            GoText text = new GoText { Text = s };
            texts.Add(text);
            Add(text);
            if (bounds.Height < texts.Count * ItemHeight) bounds.Height = texts.Count * ItemHeight;
            LayoutChildren();
            return text;
        }

        protected override void LayoutChildren()
        {
            for (int i = 0; i < texts.Count; i++)
            {
                texts[i].Bounds = new RectangleF(bounds.X, bounds.Y + i * ItemHeight, itemWidth, ItemHeight);
            }
        }

        public override void Paint(Graphics g, GoView view)
        {
            if (Brush != null) g.FillRectangle(Brush, bounds);
            g.DrawRectangle(Pens.Black, bounds.X, bounds.Y, bounds.Width, bounds.Height);
            base.Paint(g, view);
        }
    }
}
