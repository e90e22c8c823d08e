/*
 * Draws 2D overlays for the 3D view. Each implementor owns one DrawingGroup made at construction,
 * and whenever a setting changes it clears that group and refills it with the current lines or
 * text through Invoke. The same DrawingGroup lives for the implementor's whole life, so whatever
 * shows it sees every rebuild without being handed a new drawing. The mesh kind only stores the
 * geometry and material it is given.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;

namespace OBBEBEX.One.Graphics.Desktop.Wpf
{
    /// <summary>
    /// A model drawn over the 3D view in window coordinates, as a WPF drawing.
    /// </summary>
    public abstract class Model2DImplementor : Implementor
    {
        protected Model2DImplementor(Dispatcher dispatcher) : base(dispatcher)
        {
            // Invoke returns the group it created, so Drawing exists before any setter runs
            // Update.
            Drawing = Invoke(() => new DrawingGroup());
        }

        internal DrawingGroup Drawing { get; private set; }
    }

    public class MeshGeometryModel2DImplementor : Model2DImplementor, IMeshGeometryModel2DImplementor
    {
        public MeshGeometryModel2DImplementor(Dispatcher dispatcher) : base(dispatcher)
        {
        }

        internal MeshGeometry2D Geometry { get; private set; }

        internal Material Material { get; private set; }

        MeshGeometry2D IMeshGeometryModel2DImplementor.Geometry
        {
            set { Geometry = value; }
        }

        Material IMeshGeometryModel2DImplementor.Material
        {
            set { Material = value; }
        }
    }

    public class LineModel2DImplementor : Model2DImplementor, ILineModel2DImplementor
    {
        private Color color;
        private double thickness = 1;
        private LineGeometry2D geometry;

        public LineModel2DImplementor(Dispatcher dispatcher) : base(dispatcher)
        {
        }

        public Color Color
        {
            set
            {
                color = value;
                Update();
            }
        }

        public double Thickness
        {
            set
            {
                thickness = value;
                Update();
            }
        }

        public LineGeometry2D Geometry
        {
            set
            {
                geometry = value;
                Update();
            }
        }

        /// <summary>
        /// Draws each pair of line points as one segment.
        /// </summary>
        private void Update()
        {
            // The points are fetched before Invoke. The geometry's implementor must be a
            // LineGeometry2DImplementor, or the cast throws.
            var points = geometry != null ? ((LineGeometry2DImplementor)geometry.Implementor).GetPoints() : null;
            Invoke(() =>
            {
                // Clearing first means a null geometry leaves the overlay empty instead of showing
                // the old lines.
                Drawing.Children.Clear();
                if (points == null)
                {
                    return;
                }
                var pen = new Pen(new SolidColorBrush(color.ToMediaColor()), thickness);
                var lines = new GeometryGroup();
                // Points pair up as segment ends. Five points give segments 0–1 and 2–3, and the
                // fifth point is dropped.
                for (int i = 0; i + 1 < points.Count; i += 2)
                {
                    lines.Children.Add(new System.Windows.Media.LineGeometry(points[i], points[i + 1]));
                }
                // All segments share one pen and have no fill.
                Drawing.Children.Add(new GeometryDrawing(null, pen, lines));
            });
        }
    }

    public class TextModel2DImplementor : Model2DImplementor, ITextModel2DImplementor
    {
        /// <summary>
        /// One typeface is shared by all instances, so measuring and drawing use the same metrics.
        /// </summary>
        private static readonly Typeface Typeface = new Typeface("Segoe UI");
        private double size = 12;
        private Color foreground;
        private List<TextItem2D> items = new List<TextItem2D>();

        public TextModel2DImplementor(Dispatcher dispatcher) : base(dispatcher)
        {
        }

        public double Size
        {
            set
            {
                size = value;
                Update();
            }
        }

        public Color Foreground
        {
            set
            {
                foreground = value;
                Update();
            }
        }

        public IEnumerable<TextItem2D> Items
        {
            set
            {
                // The sequence is copied, so later changes to it are not drawn until Items is set
                // again. Null gives no text.
                items = value != null ? value.ToList() : new List<TextItem2D>();
                Update();
            }
        }

        /// <summary>
        /// Measures with the size passed in, not the Size property, and rounds up: a width of 40.2
        /// gives 41.
        /// </summary>
        public void GetTextExtents(string text, int size, out int width, out int height)
        {
            var formatted = Invoke(() => Format(text, size, Brushes.Black));
            width = (int)System.Math.Ceiling(formatted.Width);
            height = (int)System.Math.Ceiling(formatted.Height);
        }

        private static FormattedText Format(string text, double size, Brush brush)
        {
            // A pixels-per-dip of 1.0 fixes the scale, so measured extents are in the same units
            // as the drawing.
            return new FormattedText(text, CultureInfo.CurrentCulture, FlowDirection.LeftToRight, Typeface, size, brush, 1.0);
        }

        /// <summary>
        /// Places each text at its position, moved up by its height for Bottom and by half of it for Center.
        /// </summary>
        private void Update()
        {
            Invoke(() =>
            {
                Drawing.Children.Clear();
                var brush = new SolidColorBrush(foreground.ToMediaColor());
                // Append adds to the group, and since the group was just cleared, only the texts
                // drawn below remain.
                using (var context = Drawing.Append())
                {
                    foreach (var item in items)
                    {
                        var formatted = Format(item.Text, size, brush);
                        // For a text 16 high at y 100, Bottom draws it from y 84, Center from y
                        // 92, and any other alignment from y 100.
                        var dy = item.VerticalAlignment == VerticalAlignment.Bottom ? formatted.Height
                               : item.VerticalAlignment == VerticalAlignment.Center ? formatted.Height / 2 : 0;
                        context.DrawText(formatted, new System.Windows.Point(item.Position.X, item.Position.Y - dy));
                    }
                }
            });
        }
    }

    public class PointModel2DImplementor : Model2DImplementor, IPointModel2DImplementor
    {
        public PointModel2DImplementor(Dispatcher dispatcher) : base(dispatcher)
        {
        }
    }
}
