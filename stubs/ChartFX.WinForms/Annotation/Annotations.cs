// Stand-in for the ChartFX for WinForms annotation extension (namespace ChartFX.WinForms.Annotation): the
// annotation list and the text, polygon and arrow objects that the chart helpers (074) place on charts.
// The objects hold what is set on them; the chart stand-in draws none of them.
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace ChartFX.WinForms.Annotation
{
    public partial class Annotations
    {
        public List<AnnotationObject> List { get; } = new List<AnnotationObject>();
    }

    public class BorderAttributes
    {
        public Color Color { get; set; }

        public int Width { get; set; } = 1;

        public DashStyle Style { get; set; }
    }

    public abstract partial class AnnotationObject
    {
        public BorderAttributes Border { get; } = new BorderAttributes();

        public bool AllowMove { get; set; }

        public bool AllowModify { get; set; }

        public Color Color { get; set; }

        public bool PaintBefore { get; set; }

        public bool PlotAreaOnly { get; set; }

        public bool Visible { get; set; }

        public int Width { get; set; }

        /// <summary>Where the object is attached: data coordinates (X, Y and, for two points, X2, Y2).</summary>
        public double X { get; private set; }

        public double Y { get; private set; }

        public double X2 { get; private set; }

        public double Y2 { get; private set; }

        public StringAlignment HorizontalAlignment { get; private set; } = StringAlignment.Near;

        public StringAlignment VerticalAlignment { get; private set; } = StringAlignment.Near;

        public void Attach(double x, double y)
        {
            X = x;
            Y = y;
        }

        public void Attach(double x1, double y1, double x2, double y2)
        {
            Attach(x1, y1);
            X2 = x2;
            Y2 = y2;
        }

        public void Attach(StringAlignment horizontalAlignment, double x, StringAlignment verticalAlignment, double y)
        {
            Attach(x, y);
            HorizontalAlignment = horizontalAlignment;
            VerticalAlignment = verticalAlignment;
        }

        public void Refresh()
        {
        }
    }

    public partial class AnnotationText : AnnotationObject
    {
        public AnnotationText(string text)
        {
            Text = text;
        }

        public string Text { get; set; }

        public Font Font { get; set; }

        public int Orientation { get; set; }

        public Color TextColor { get; set; }

        public StringAlignment Align { get; set; }
    }

    public class AnnotationPolygon : AnnotationObject
    {
        public Point[] Vertices { get; set; }

        public bool Closed { get; set; }
    }

    public class AnnotationArrow : AnnotationObject
    {
        public CustomLineCap StartCap { get; set; }

        public CustomLineCap EndCap { get; set; }
    }
}
