using System;
using System.Collections.Generic;
using System.Linq;
using Ixrivex.SelvaVan;
using Ixrivex.SelvaVan.Visualization;
using OBBEBEX.One.Geometry;

namespace OBBEBEX.One.Graphics.Shared.C3DC
{
    /// <summary>
    /// Screen positions over a view; the engine takes them from the bottom of the window up.
    /// </summary>
    public class VertexCollection2DImplementor : IVertexCollection2DImplementor
    {
        public int WindowHeight { get; set; }

        public IList<Point> Positions { get; set; }

        /// <summary>The positions as the engine's window coordinates.</summary>
        public Vec3dArr Target => Positions?.ToPoint3Ds().ToList().ToVec3dArr(WindowHeight);
    }

    public class LineGeometry2DImplementor : ILineGeometry2DImplementor
    {
        public VertexCollection2D Vertices { get; set; }

        public IndexCollection LineIndices { get; set; }
    }

    public class MeshGeometry2DImplementor : IMeshGeometry2DImplementor
    {
        public VertexCollection2D Vertices { get; set; }

        public IndexCollection TriangleIndices { get; set; }
    }

    /// <summary>Lines over a view, drawn by an engine markup part.</summary>
    public class LineModel2DImplementor : ILineModel2DImplementor, IMarkupPart
    {
        public MarkupPart Target { get; } = new MarkupPart();

        public Color Color { get; set; }

        public double Thickness { get; set; }

        public LineGeometry2D Geometry { get; set; }
    }

    /// <summary>Filled triangles over a view, drawn by an engine markup part.</summary>
    public class MeshGeometryModel2DImplementor : IMeshGeometryModel2DImplementor, IMarkupPart
    {
        public MarkupPart Target { get; } = new MarkupPart();

        public MeshGeometry2D Geometry { get; set; }

        public Material Material { get; set; }
    }

    /// <summary>Texts over a view at window positions.</summary>
    public class TextModel2DImplementor : ITextModel2DImplementor
    {
        public double Size { get; set; }

        public Color Foreground { get; set; }

        public IEnumerable<TextItem2D> Items { get; set; }

        /// <summary>
        /// Measures the text in the sans-serif font at the given pixel size, as the engine draws it.
        /// </summary>
        public void GetTextExtents(string text, int size, out int width, out int height)
        {
            using (var bitmap = new System.Drawing.Bitmap(1, 1))
            using (var graphics = System.Drawing.Graphics.FromImage(bitmap))
            using (var font = new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif, Math.Max(size, 1), System.Drawing.GraphicsUnit.Pixel))
            {
                System.Drawing.SizeF extent = graphics.MeasureString(text, font, System.Drawing.PointF.Empty, System.Drawing.StringFormat.GenericTypographic);
                width = (int)Math.Ceiling(extent.Width);
                height = (int)Math.Ceiling(extent.Height);
            }
        }
    }
}
