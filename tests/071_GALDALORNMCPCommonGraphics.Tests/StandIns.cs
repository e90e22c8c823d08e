using System.Collections.Generic;
using OBBEBEX.One.Geometry;
using OBBEBEX.One.Graphics;

namespace GALDALORNMCPCommonGraphics.Tests
{
    // Stand-in implementors: they keep what the graphics objects hand over instead of drawing it.
    public class TestGraphicsFactory : GraphicsFactory
    {
        public TestGraphicsFactory()
        {
            Register<ICameraImplementor, CameraImplementor>();
            Register<ICompositeModelImplementor, CompositeModelImplementor>();
            Register<IColorMaterialImplementor, ColorMaterialImplementor>();
            Register<IMeshGeometryModelImplementor, ModelImplementor>();
            Register<ILineModelImplementor, ModelImplementor>();
            Register<IBillboardTextModelImplementor, ModelImplementor>();
            Register<IMeshGeometryImplementor, GeometryImplementor>();
            Register<ILineGeometryImplementor, GeometryImplementor>();
            Register<IIndexCollectionImplementor, IndexCollectionImplementor>();
            Register<IVertexCollectionImplementor, VertexCollectionImplementor>();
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
        public void Add(Model model) { }
        public void Clear() { }
    }

    public class ColorMaterialImplementor : IColorMaterialImplementor
    {
        public Color Color { get; set; }
    }

    public class ModelImplementor : IMeshGeometryModelImplementor, ILineModelImplementor, IBillboardTextModelImplementor
    {
    }

    public class GeometryImplementor : IMeshGeometryImplementor, ILineGeometryImplementor
    {
        public IVertexCollectionImplementor Vertices { get; set; }
        public IIndexCollectionImplementor TriangleIndices { get; set; }
        public IIndexCollectionImplementor LineIndices { get; set; }
    }

    public class IndexCollectionImplementor : IIndexCollectionImplementor
    {
        public IList<int> Indices { get; set; }
    }

    public class VertexCollectionImplementor : IVertexCollectionImplementor
    {
        public IList<Point3D> Positions { get; set; }
        public IList<Vector3D> Normals { get; set; }
        public IList<Point> TextureCoordinates { get; set; }
    }
}
