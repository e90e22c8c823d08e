/*
 * Provides the model-side 3D objects: vertex collections, mesh, line and point geometries, a line
 * builder and models that draw a geometry. VertexCollection stores each list and passes the same
 * reference to its implementor. The geometries store their child objects but hand the implementor
 * the child's own Implementor, so setting null clears that side too. LineGeometryBuilder
 * accumulates positions and index pairs and snapshots them into a LineGeometry. GeometryModel
 * keeps its geometry and materials through SetValue, reports bounds from the geometry's positions,
 * and calls UpdateGeometry only when some other property has changed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OBBEBEX.One.Geometry;

namespace OBBEBEX.One.Graphics
{
    /// <summary>
    /// Renderer side of a model.
    /// </summary>
    public interface IModelImplementor : IImplementor
    {
    }

    /// <summary>
    /// A model whose renderer side is a <typeparamref name="T"/>.
    /// </summary>
    public abstract class Model<T> : Model where T : IModelImplementor
    {
        protected Model(IGraphicsFactory factory)
            : base(typeof(T), factory)
        {
        }

        /// <summary>
        /// Hides the untyped base property with a cast to T; if the base implementor isn't a T,
        /// reading this throws InvalidCastException.
        /// </summary>
        public new T Implementor => (T)base.Implementor;
    }

    public class VertexCollection : AbstractObject
    {
        private IList<Point3D> positions;
        private IList<Vector3D> normals;
        private IList<Point> textureCoordinates;

        public VertexCollection(IGraphicsFactory factory)
            : base(typeof(IVertexCollectionImplementor), factory)
        {
        }

        public IList<Point3D> Positions
        {
            get { return this.positions; }
            // The chained assignment stores the list in the field first, so the getter returns
            // exactly what was last set, and the same reference goes to the implementor.
            set { ((IVertexCollectionImplementor)this.Implementor).Positions = this.positions = value; }
        }

        public IList<Vector3D> Normals
        {
            get { return this.normals; }
            set { ((IVertexCollectionImplementor)this.Implementor).Normals = this.normals = value; }
        }

        public IList<Point> TextureCoordinates
        {
            get { return this.textureCoordinates; }
            set { ((IVertexCollectionImplementor)this.Implementor).TextureCoordinates = this.textureCoordinates = value; }
        }
    }

    public abstract class Geometry : AbstractObject
    {
        private VertexCollection vertices;

        protected Geometry(Type implementorType, IGraphicsFactory factory)
            : base(implementorType, factory)
        {
        }

        public VertexCollection Vertices
        {
            get { return this.vertices; }
            // The field is assigned inside the expression and its Implementor is taken afterwards;
            // a null value passes null to the implementor instead of throwing.
            set { ((IGeometryImplementor)this.Implementor).Vertices = (IVertexCollectionImplementor)(this.vertices = value)?.Implementor; }
        }
    }

    public class MeshGeometry : Geometry
    {
        private IndexCollection triangleIndices;

        public MeshGeometry(IGraphicsFactory factory)
            : base(typeof(IMeshGeometryImplementor), factory)
        {
        }

        public IndexCollection TriangleIndices
        {
            get { return this.triangleIndices; }
            // Same pattern as Vertices: store the wrapper, then pass its implementor or null.
            set { ((IMeshGeometryImplementor)this.Implementor).TriangleIndices = (IIndexCollectionImplementor)(this.triangleIndices = value)?.Implementor; }
        }
    }

    public class LineGeometry : Geometry
    {
        private IndexCollection lineIndices;

        public LineGeometry(IGraphicsFactory factory)
            : base(typeof(ILineGeometryImplementor), factory)
        {
        }

        public IndexCollection LineIndices
        {
            get { return this.lineIndices; }
            set { ((ILineGeometryImplementor)this.Implementor).LineIndices = (IIndexCollectionImplementor)(this.lineIndices = value)?.Implementor; }
        }
    }

    /// <summary>
    /// Collects line segments (pairs of indices into the positions) and builds a <see cref="LineGeometry"/>.
    /// </summary>
    public class LineGeometryBuilder
    {
        /// <summary>
        /// Every two consecutive entries in indices form one segment, and each entry points into
        /// positions.
        /// </summary>
        private readonly List<Point3D> positions = new List<Point3D>();
        private readonly List<int> indices = new List<int>();

        public void AddSegment(Point3D start, Point3D end)
        {
            // Each index is the position count just before that point is added. On an empty
            // builder the first segment gives positions [start, end] and indices [0, 1], and a
            // second gives [2, 3]; points are never shared between segments.
            this.indices.Add(this.positions.Count);
            this.positions.Add(start);
            this.indices.Add(this.positions.Count);
            this.positions.Add(end);
        }

        /// <summary>
        /// Adds the polyline through the points and the segment from the last point back to the first.
        /// </summary>
        public void AddClosedPolyline(IList<Point3D> points)
        {
            // The offset makes indices point past the points already stored. With 3 points and
            // first = 4, the pairs are (4,5), (5,6) and (6,4), the modulo closing the loop. An
            // empty list adds nothing, and a single point gives the pair (first, first).
            var first = this.positions.Count;
            this.positions.AddRange(points);
            for (var i = 0; i < points.Count; i++)
            {
                this.indices.Add(first + i);
                this.indices.Add(first + ((i + 1) % points.Count));
            }
        }

        /// <summary>
        /// Adds the segments joining each point to the next (open polyline).
        /// </summary>
        public void AddPolyline(IList<Point3D> points)
        {
            var first = this.positions.Count;
            this.positions.AddRange(points);
            // The loop stops one point early, so n points give n − 1 segments; with 0 or 1 points,
            // positions are added but no indices.
            for (var i = 0; i + 1 < points.Count; i++)
            {
                this.indices.Add(first + i);
                this.indices.Add(first + i + 1);
            }
        }

        /// <summary>
        /// ToArray copies both lists, so later Add calls on this builder don't change geometries
        /// already built.
        /// </summary>
        public LineGeometry ToLineGeometry(IGraphicsFactory factory)
        {
            return new LineGeometry(factory)
            {
                Vertices = new VertexCollection(factory) { Positions = this.positions.ToArray() },
                LineIndices = new IndexCollection(factory) { Indices = this.indices.ToArray() }
            };
        }
    }

    /// <summary>
    /// A model drawing a geometry with a material; derived models build the geometry in <see cref="UpdateGeometry"/>.
    /// </summary>
    public abstract class GeometryModel : Model
    {
        private Geometry geometry;
        private Material material;
        private Material backMaterial;

        protected GeometryModel(Type implementorType, IGraphicsFactory factory)
            : base(implementorType, factory)
        {
            this.Factory = factory;
        }

        protected IGraphicsFactory Factory { get; }

        public Geometry Geometry
        {
            get { return this.geometry; }
            set { this.SetValue(ref this.geometry, value, nameof(this.Geometry)); }
        }

        public Material Material
        {
            get { return this.material; }
            set { this.SetValue(ref this.material, value, nameof(this.Material)); }
        }

        public Material BackMaterial
        {
            get { return this.backMaterial; }
            set { this.SetValue(ref this.backMaterial, value, nameof(this.BackMaterial)); }
        }

        /// <summary>
        /// Starts from Rect3D.Empty and unions each position. A missing geometry, vertex collection
        /// or position list falls back to an empty array, so Empty is returned.
        /// </summary>
        public override Rect3D GetBounds()
        {
            var bounds = Rect3D.Empty;
            foreach (var point in this.geometry?.Vertices?.Positions ?? new Point3D[0])
            {
                Rect3D.Union(ref bounds, point);
            }

            return bounds;
        }

        /// <summary>
        /// Builds the geometry again when a property other than the geometry and materials changed.
        /// </summary>
        protected override void UpdateModel(IEnumerable<string> changedProperties)
        {
            // Only names outside Geometry, Material, BackMaterial and Transform trigger a rebuild.
            // Changing Thickness on a LineModel calls UpdateGeometry, while changing only Material
            // does not; an empty sequence triggers nothing.
            if (changedProperties.Any(p => p != nameof(this.Geometry) && p != nameof(this.Material) && p != nameof(this.BackMaterial) && p != nameof(this.Transform)))
            {
                this.UpdateGeometry();
            }
        }

        /// <summary>
        /// The default does nothing, so models without an override draw only the Geometry assigned
        /// to them.
        /// </summary>
        protected virtual void UpdateGeometry()
        {
        }
    }

    public class MeshGeometryModel : GeometryModel
    {
        public MeshGeometryModel(IGraphicsFactory factory)
            : base(typeof(IMeshGeometryModelImplementor), factory)
        {
        }
    }

    public class LineModel : GeometryModel
    {
        /// <summary>
        /// Defaults give a line one unit thick in black until the properties are set.
        /// </summary>
        private double thickness = 1;
        private Color color = Colors.Black;

        public LineModel(IGraphicsFactory factory)
            : base(typeof(ILineModelImplementor), factory)
        {
        }

        public double Thickness
        {
            get { return this.thickness; }
            set { this.SetValue(ref this.thickness, value, nameof(this.Thickness)); }
        }

        public Color Color
        {
            get { return this.color; }
            set { this.SetValue(ref this.color, value, nameof(this.Color)); }
        }
    }
}
