/*
 * Provides the 3D implementors that IxrivexGraphicsFactory registers. Each one keeps what the
 * graphics layer sets on it in the form the Ixrivex toolkit uses. Point and vector lists become
 * engine arrays, colours become Color3f values, and models are backed by a MarkupPart. The
 * geometry implementors only pair up vertex and index collections. Several interface members are
 * write-only explicit implementations, whose setters convert the value and store it on a public,
 * typed getter.
 */
using System.Collections.Generic;
using Ixrivex.SelvaVan;
using Ixrivex.SelvaVan.Visualization;
using OBBEBEX.One.Geometry;

namespace OBBEBEX.One.Graphics.Shared.C3DC
{
    /// <summary>The view of a camera, which the render control shows.</summary>
    public class CameraImplementor : ICameraImplementor
    {
        public Point3D Position { get; private set; }

        public Vector3D LookDirection { get; private set; }

        public Vector3D UpDirection { get; private set; }

        /// <summary>
        /// All three vectors are stored as given, with no normalizing or check that they are at
        /// right angles.
        /// </summary>
        public void SetView(Point3D position, Vector3D lookDirection, Vector3D upDirection)
        {
            Position = position;
            LookDirection = lookDirection;
            UpDirection = upDirection;
        }
    }

    /// <summary>The child models of a composite model, drawn together.</summary>
    public class CompositeModelImplementor : ICompositeModelImplementor
    {
        /// <summary>
        /// Add appends without checking, so duplicates and null models are kept. Clear empties the
        /// list in place, so any held reference to Children sees the change.
        /// </summary>
        public IList<Model> Children { get; } = new List<Model>();

        public void Add(Model model)
        {
            Children.Add(model);
        }

        public void Clear()
        {
            Children.Clear();
        }
    }

    /// <summary>The cutting planes of a view; the view clips by the planes of its model.</summary>
    public class CutPlanesImplementor : ICutPlanesImplementor
    {
    }

    /// <summary>Vertex positions, normals and texture coordinates as engine arrays.</summary>
    public class VertexCollectionImplementor : IVertexCollectionImplementor
    {
        public Vec3dArr Positions { get; private set; }

        public Vec3dArr Normals { get; private set; }

        public Vec2fArr TextureCoordinates { get; private set; }

        IList<Point3D> IVertexCollectionImplementor.Positions
        {
            // A null list sets the engine array to null instead of throwing.
            set { Positions = value?.ToVec3dArr(); }
        }

        IList<Vector3D> IVertexCollectionImplementor.Normals
        {
            set { Normals = value?.ToVec3dArr(); }
        }

        IList<Point> IVertexCollectionImplementor.TextureCoordinates
        {
            // Texture coordinates become a two-component float array, and positions and normals
            // three-component arrays.
            set { TextureCoordinates = value?.ToVec2fArr(); }
        }
    }

    /// <summary>Vertex indices as an engine array.</summary>
    public class IndexCollectionImplementor : IIndexCollectionImplementor
    {
        public UIntArr Indices { get; private set; }

        IList<int> IIndexCollectionImplementor.Indices
        {
            // The index list becomes an unsigned array, which assumes the indices are not
            // negative.
            set { Indices = value?.ToUIntArr(); }
        }
    }

    public class MeshGeometryImplementor : IMeshGeometryImplementor
    {
        /// <summary>
        /// Vertices and indices are set as separate objects, and neither is checked against the
        /// other.
        /// </summary>
        public IVertexCollectionImplementor Vertices { get; set; }

        public IIndexCollectionImplementor TriangleIndices { get; set; }
    }

    public class LineGeometryImplementor : ILineGeometryImplementor
    {
        public IVertexCollectionImplementor Vertices { get; set; }

        public IIndexCollectionImplementor LineIndices { get; set; }
    }

    /// <summary>A 3D model drawn by an engine markup part.</summary>
    public class MeshGeometryModelImplementor : IMeshGeometryModelImplementor, IMarkupPart
    {
        /// <summary>
        /// Each implementor creates its MarkupPart once and keeps the same instance for its whole
        /// life.
        /// </summary>
        public MarkupPart Target { get; } = new MarkupPart();
    }

    /// <summary>Lines of a 3D model drawn by an engine markup part.</summary>
    public class LineModelImplementor : ILineModelImplementor, IMarkupPart
    {
        /// <summary>
        /// The line model gets its own MarkupPart in the same way.
        /// </summary>
        public MarkupPart Target { get; } = new MarkupPart();
    }

    /// <summary>A colour as the engine's colour and opacity.</summary>
    public class ColorMaterialImplementor : IColorMaterialImplementor
    {
        public Color3f Target { get; private set; }

        public float Opacity { get; private set; }

        public Color Color
        {
            set
            {
                // One Color sets both the Color3f and the opacity, so the two always come from the
                // same colour.
                Target = value.ToColor3f();
                Opacity = value.ToOpacity();
            }
        }
    }

    public class PhongMaterialImplementor : IPhongMaterialImplementor
    {
        public Color3f Ambient { get; private set; }

        public Color3f Diffuse { get; private set; }

        public Color3f Specular { get; private set; }

        public double Shininess { get; set; }

        /// <summary>
        /// Only the Color3f is kept for the Phong colours; unlike ColorMaterialImplementor, no
        /// opacity is stored.
        /// </summary>
        Color IPhongMaterialImplementor.Ambient
        {
            set { Ambient = value.ToColor3f(); }
        }

        Color IPhongMaterialImplementor.Diffuse
        {
            set { Diffuse = value.ToColor3f(); }
        }

        Color IPhongMaterialImplementor.Specular
        {
            set { Specular = value.ToColor3f(); }
        }
    }

    /// <summary>The colours of a contour scale by value.</summary>
    public class ContourMaterialImplementor : IContourMaterialImplementor
    {
        /// <summary>
        /// The colour dictionary is null until it is set, and its keys are the scale values.
        /// </summary>
        public Dictionary<double, Color> Colors { get; set; }

        public bool IsGradient { get; set; }

        public bool LightingEnabled { get; set; }
    }

    public class ImageMaterialImplementor : IImageMaterialImplementor
    {
        public System.IO.Stream Source { get; set; }

        public bool Tile { get; set; }
    }
}
