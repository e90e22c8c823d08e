using System.Collections.Generic;
using System.Linq;
using OBBEBEX.One.Geometry;
using OBBEBEX.One.Graphics;

namespace OBBEBEXOneGraphics.Tests
{
    // Stand-in implementors and view: they keep what the graphics objects hand over instead of drawing it.
    public class TestGraphicsFactory : GraphicsFactory
    {
        public TestGraphicsFactory()
        {
            Register<ICameraImplementor, CameraImplementor>();
            Register<ICompositeModelImplementor, CompositeModelImplementor>();
            Register<IColorMaterialImplementor, ColorMaterialImplementor>();
            Register<IMeshGeometryModel2DImplementor, MeshGeometryModel2DImplementor>();
            Register<ILineModel2DImplementor, LineModel2DImplementor>();
            Register<ITextModel2DImplementor, TextModel2DImplementor>();
            Register<IMeshGeometry2DImplementor, Geometry2DImplementor>();
            Register<ILineGeometry2DImplementor, Geometry2DImplementor>();
            Register<IIndexCollectionImplementor, IndexCollectionImplementor>();
            Register<IVertexCollection2DImplementor, VertexCollection2DImplementor>();
        }
    }

    public class CameraImplementor : ICameraImplementor
    {
        public Point3D Position { get; private set; }
        public Vector3D LookDirection { get; private set; }
        public Vector3D UpDirection { get; private set; }

        public void SetView(Point3D position, Vector3D lookDirection, Vector3D upDirection)
        {
            Position = position;
            LookDirection = lookDirection;
            UpDirection = upDirection;
        }
    }

    public class CompositeModelImplementor : ICompositeModelImplementor
    {
        public readonly List<Model> Children = new List<Model>();
        public void Add(Model model) { Children.Add(model); }
        public void Clear() { Children.Clear(); }
    }

    public class ColorMaterialImplementor : IColorMaterialImplementor
    {
        public Color Color { get; set; }
    }

    public class MeshGeometryModel2DImplementor : IMeshGeometryModel2DImplementor
    {
        public MeshGeometry2D Geometry { get; set; }
        public Material Material { get; set; }
    }

    public class LineModel2DImplementor : ILineModel2DImplementor
    {
        public Color Color { get; set; }
        public double Thickness { get; set; }
        public LineGeometry2D Geometry { get; set; }
    }

    public class TextModel2DImplementor : ITextModel2DImplementor
    {
        public double Size { get; set; }
        public Color Foreground { get; set; }
        public IEnumerable<TextItem2D> Items { get; set; }

        // Measures as a fixed-pitch font: each character half the size wide.
        public void GetTextExtents(string text, int size, out int width, out int height)
        {
            width = text.Length * size / 2;
            height = size;
        }
    }

    public class Geometry2DImplementor : IMeshGeometry2DImplementor, ILineGeometry2DImplementor
    {
        public VertexCollection2D Vertices { get; set; }
        public IndexCollection TriangleIndices { get; set; }
        public IndexCollection LineIndices { get; set; }
    }

    public class IndexCollectionImplementor : IIndexCollectionImplementor
    {
        public IList<int> Indices { get; set; }
    }

    public class VertexCollection2DImplementor : IVertexCollection2DImplementor
    {
        public int WindowHeight { get; set; }
        public IList<Point> Positions { get; set; }
    }

    public class TestView : IVisualizationView, ISelectionManager
    {
        public TestView()
        {
            Camera = new Camera(new TestGraphicsFactory());
            Camera.SetView(new Point3D(10, 0, 0), new Vector3D(-10, 0, 0), new Vector3D(0, 0, 1));
        }

        public Camera Camera { get; }
        public ISelectionManager SelectionManager => this;
        public double Width => 200;
        public double Height => 100;

        public List<PointHitTestResult> PointHits { get; } = new List<PointHitTestResult>();
        public List<HitTestResult> RectangleHits { get; } = new List<HitTestResult>();
        public HitTestOptions LastOptions { get; private set; }
        public Rectangle? ShownRectangle { get; private set; }
        public List<Model> Selected { get; private set; }
        public SelectionModifier LastModifier { get; private set; }

        public IEnumerable<PointHitTestResult> HitTest(Point position) => PointHits;

        public IEnumerable<HitTestResult> HitTest(Rectangle rectangle, HitTestOptions options)
        {
            LastOptions = options;
            return RectangleHits;
        }

        public void ShowRectangle(Rectangle rectangle) { ShownRectangle = rectangle; }
        public void HideRectangle() { ShownRectangle = null; }

        public void Select(IEnumerable<Model> models, SelectionModifier modifier)
        {
            Selected = models.ToList();
            LastModifier = modifier;
        }
    }
}
