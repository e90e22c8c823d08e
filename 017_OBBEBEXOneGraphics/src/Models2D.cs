/*
 * Defines the renderer-side contracts for 2D meshes, lines and texts, along with the models that
 * feed them. Rectangle2DModel keeps its size, position and material through SetValue. On each
 * UpdateModel it builds a new two-triangle mesh from the four corners and hands it, then the
 * material, to its implementor. LineModel2D and TextModel2D keep no state: every setter casts the
 * base Implementor to their interface and writes the value straight through. TextItem2D pairs a
 * fixed text and position with a settable vertical alignment.
 */
using System.Collections.Generic;
using OBBEBEX.One.Geometry;

namespace OBBEBEX.One.Graphics
{
    /// <summary>
    /// Write-only contract: Rectangle2DModel assigns Geometry and then Material on every update and
    /// never reads them back.
    /// </summary>
    public interface IMeshGeometryModel2DImplementor : IImplementor
    {
        MeshGeometry2D Geometry { set; }

        Material Material { set; }
    }

    /// <summary>
    /// Receives each LineModel2D setter call at once, with no buffering on the model side.
    /// </summary>
    public interface ILineModel2DImplementor : IImplementor
    {
        Color Color { set; }

        double Thickness { set; }

        LineGeometry2D Geometry { set; }
    }

    public interface ITextModel2DImplementor : IImplementor
    {
        double Size { set; }

        Color Foreground { set; }

        /// <summary>
        /// Receives whatever sequence TextModel2D.Items is given, with no copy made on the model
        /// side.
        /// </summary>
        IEnumerable<TextItem2D> Items { set; }

        /// <summary>
        /// Measures a text drawn at the given size, in pixels.
        /// </summary>
        void GetTextExtents(string text, int size, out int width, out int height);
    }

    /// <summary>
    /// A filled rectangle on the screen, <see cref="Position"/> being its top left corner.
    /// </summary>
    public class Rectangle2DModel : Model
    {
        /// <summary>
        /// Backing fields for the SetValue-based properties; UpdateModel reads all four directly.
        /// </summary>
        private double width;
        private double height;
        private Point position;
        private Material material;

        public Rectangle2DModel(IGraphicsFactory factory)
            : base(typeof(IMeshGeometryModel2DImplementor), factory)
        {
            // Kept because UpdateModel needs the factory to create the mesh, vertex and index
            // objects each time.
            this.Factory = factory;
        }

        public double Width
        {
            get { return this.width; }
            set { this.SetValue(ref this.width, value, nameof(this.Width)); }
        }

        public double Height
        {
            get { return this.height; }
            set { this.SetValue(ref this.height, value, nameof(this.Height)); }
        }

        public Point Position
        {
            get { return this.position; }
            set { this.SetValue(ref this.position, value, nameof(this.Position)); }
        }

        public Material Material
        {
            get { return this.material; }
            set { this.SetValue(ref this.material, value, nameof(this.Material)); }
        }

        protected IGraphicsFactory Factory { get; }

        /// <summary>
        /// changedProperties is ignored: any update rebuilds the whole mesh from the current
        /// fields.
        /// </summary>
        protected override void UpdateModel(IEnumerable<string> changedProperties)
        {
            double x = this.position.X;
            double y = this.position.Y;
            // Corners run down the left edge, across the bottom and up the right. For example,
            // Position (10, 20), Width 30 and Height 5 give (10,20), (10,25), (40,25), (40,20).
            var corners = new[] { new Point(x, y), new Point(x, y + this.height), new Point(x + this.width, y + this.height), new Point(x + this.width, y) };
            var implementor = (IMeshGeometryModel2DImplementor)this.Implementor;
            // The indices 0,1,2 and 0,2,3 split the quad along the diagonal from corner 0 to
            // corner 2, so both triangles share that edge and turn the same way.
            implementor.Geometry = new MeshGeometry2D(this.Factory)
            {
                Vertices = new VertexCollection2D(this.Factory) { Positions = corners },
                TriangleIndices = new IndexCollection(this.Factory) { Indices = new List<int> { 0, 1, 2, 0, 2, 3 } }
            };
            implementor.Material = this.material;
        }
    }

    /// <summary>
    /// Lines on the screen.
    /// </summary>
    public class LineModel2D : Model
    {
        public LineModel2D(IGraphicsFactory factory)
            : base(typeof(ILineModel2DImplementor), factory)
        {
        }

        /// <summary>
        /// Write-only: the value goes to the implementor and is not stored here, so there is
        /// nothing to read back.
        /// </summary>
        public Color Color
        {
            set { ((ILineModel2DImplementor)this.Implementor).Color = value; }
        }

        public double Thickness
        {
            set { ((ILineModel2DImplementor)this.Implementor).Thickness = value; }
        }

        public LineGeometry2D Geometry
        {
            set { ((ILineModel2DImplementor)this.Implementor).Geometry = value; }
        }
    }

    /// <summary>
    /// Texts on the screen.
    /// </summary>
    public class TextModel2D : Model
    {
        public TextModel2D(IGraphicsFactory factory)
            : base(typeof(ITextModel2DImplementor), factory)
        {
        }

        public double Size
        {
            set { ((ITextModel2DImplementor)this.Implementor).Size = value; }
        }

        /// <summary>
        /// The colour behind the texts.
        /// </summary>
        public Color Background { get; set; }

        public Color Foreground
        {
            set { ((ITextModel2DImplementor)this.Implementor).Foreground = value; }
        }

        public IEnumerable<TextItem2D> Items
        {
            set { ((ITextModel2DImplementor)this.Implementor).Items = value; }
        }

        /// <summary>
        /// Measurement is done entirely by the implementor; this only forwards the arguments and
        /// its out values.
        /// </summary>
        public void GetTextExtents(string text, int size, out int width, out int height)
        {
            ((ITextModel2DImplementor)this.Implementor).GetTextExtents(text, size, out width, out height);
        }
    }

    /// <summary>
    /// One text of a <see cref="TextModel2D"/>, placed at a screen position.
    /// </summary>
    public class TextItem2D
    {
        /// <summary>
        /// Text and Position are fixed once built; only VerticalAlignment can change, and it starts
        /// at the enum's default value.
        /// </summary>
        public TextItem2D(string text, Point position)
        {
            this.Text = text;
            this.Position = position;
        }

        public string Text { get; }

        public Point Position { get; }

        public VerticalAlignment VerticalAlignment { get; set; }
    }
}
