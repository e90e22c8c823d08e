// Stand-in for Northwoods GoDiagram (Northwoods.Go, WinForms diagrams): shapes, text, ports and links, written
// from their callers. Each holds what is set on it and paints itself plainly with GDI+.
using System;
using System.Drawing;

namespace Northwoods.Go
{
    public enum GoPortStyle
    {
        Ellipse,
        Diamond
    }

    public enum GoStrokeStyle
    {
        Line,
        LineWithJumpOvers
    }

    public class GoShape : GoObject
    {
        public Brush Brush { get; set; }
    }

    public class GoEllipse : GoShape
    {
        public override void Paint(Graphics g, GoView view)
        {
            if (Brush != null) g.FillEllipse(Brush, Bounds);
            g.DrawEllipse(Pens.Black, Bounds.X, Bounds.Y, Bounds.Width, Bounds.Height);
        }
    }

    public class GoRectangle : GoShape
    {
        public override void Paint(Graphics g, GoView view)
        {
            if (Brush != null) g.FillRectangle(Brush, Bounds);
            g.DrawRectangle(Pens.Black, Bounds.X, Bounds.Y, Bounds.Width, Bounds.Height);
        }
    }

    public class GoText : GoObject
    {
        public string Text { get; set; } = string.Empty;
        /// <summary>
        /// Held only: text is never edited in place here, while GoDiagram lets the user edit an
        /// Editable GoText in place.
        /// </summary>
        public bool Editable { get; set; } = true;

        public override void Paint(Graphics g, GoView view)
        {
            using (StringFormat format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
            {
                g.DrawString(Text, view.Font, Brushes.Black, Bounds, format);
            }
        }
    }

    public class GoPort : GoShape
    {
        public GoPort()
        {
            bounds = new RectangleF(0, 0, 7, 7);
            Brush = Brushes.Black;
        }

        public GoPortStyle Style { get; set; } = GoPortStyle.Ellipse;

        public override void Paint(Graphics g, GoView view)
        {
            RectangleF b = Bounds;
            switch (Style)
            {
                case GoPortStyle.Diamond:
                    PointF c = Center;
                    g.FillPolygon(Brush, new[] { new PointF(c.X, b.Top), new PointF(b.Right, c.Y), new PointF(c.X, b.Bottom), new PointF(b.Left, c.Y) });
                    break;
                case GoPortStyle.Ellipse:
                    g.FillEllipse(Brush, b);
                    break;
            }
        }
    }

    /// <summary>A link from one port to another; its bounds span the two port centres.</summary>
    public class GoLink : GoObject
    {
        public GoPort FromPort { get; set; }
        public GoPort ToPort { get; set; }
        /// <summary>
        /// Orthogonal, Curviness and Style are held only: Paint always draws one straight line,
        /// where GoDiagram draws orthogonal segments, curves and jump-overs from these settings.
        /// </summary>
        public bool Orthogonal { get; set; }
        public bool ToArrow { get; set; }
        public float Curviness { get; set; }
        public GoStrokeStyle Style { get; set; }

        public override RectangleF Bounds
        {
            get
            {
                if (FromPort == null || ToPort == null) return bounds;
                PointF a = FromPort.Center, b = ToPort.Center;
                return RectangleF.FromLTRB(Math.Min(a.X, b.X), Math.Min(a.Y, b.Y), Math.Max(a.X, b.X), Math.Max(a.Y, b.Y));
            }
            set { bounds = value; }
        }

        /// <summary>A link is hit within 3 units of its line.</summary>
        internal override bool ContainsPoint(PointF p)
        {
            if (FromPort == null || ToPort == null) return false;
            PointF a = FromPort.Center, b = ToPort.Center;
            float dx = b.X - a.X, dy = b.Y - a.Y, lengthSquared = dx * dx + dy * dy;
            float t = lengthSquared == 0 ? 0 : Math.Max(0, Math.Min(1, ((p.X - a.X) * dx + (p.Y - a.Y) * dy) / lengthSquared));
            float ex = a.X + t * dx - p.X, ey = a.Y + t * dy - p.Y;
            return ex * ex + ey * ey <= 9;
        }

        public override void Paint(Graphics g, GoView view)
        {
            if (FromPort == null || ToPort == null) return;
            PointF a = FromPort.Center, b = ToPort.Center;
            g.DrawLine(Pens.Black, a, b);
            FromPort.Paint(g, view);
            ToPort.Paint(g, view);
            double length = Math.Sqrt((b.X - a.X) * (b.X - a.X) + (b.Y - a.Y) * (b.Y - a.Y));
            if (!ToArrow || length == 0) return;
            float ux = (float)((b.X - a.X) / length), uy = (float)((b.Y - a.Y) / length);
            PointF back = new PointF(b.X - 8 * ux, b.Y - 8 * uy);
            g.FillPolygon(Brushes.Black, new[] { b, new PointF(back.X - 4 * uy, back.Y + 4 * ux), new PointF(back.X + 4 * uy, back.Y - 4 * ux) });
        }
    }
}
