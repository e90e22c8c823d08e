using System;
using System.Collections.Generic;
using OBBEBEX.One.Geometry;

namespace OBBEBEX.One.Graphics
{
    public interface IIndexCollectionImplementor : IImplementor
    {
        IList<int> Indices { set; }
    }

    public interface IVertexCollection2DImplementor : IImplementor
    {
        int WindowHeight { set; }

        IList<Point> Positions { set; }
    }

    /// <summary>
    /// Vertex indices of a geometry, held by the implementor.
    /// </summary>
    public class IndexCollection : AbstractObject
    {
        public IndexCollection(IGraphicsFactory factory)
            : base(typeof(IIndexCollectionImplementor), factory)
        {
        }

        public IList<int> Indices
        {
            set { ((IIndexCollectionImplementor)this.Implementor).Indices = value; }
        }
    }

    /// <summary>
    /// Screen positions of a 2D geometry, in pixels from the top left of a window
    /// <see cref="WindowHeight"/> high.
    /// </summary>
    public class VertexCollection2D : AbstractObject
    {
        public VertexCollection2D(IGraphicsFactory factory)
            : base(typeof(IVertexCollection2DImplementor), factory)
        {
        }

        public int WindowHeight
        {
            set { ((IVertexCollection2DImplementor)this.Implementor).WindowHeight = value; }
        }

        public IList<Point> Positions
        {
            set { ((IVertexCollection2DImplementor)this.Implementor).Positions = value; }
        }
    }

    public interface IGeometry2DImplementor : IImplementor
    {
        VertexCollection2D Vertices { set; }
    }

    public interface ILineGeometry2DImplementor : IGeometry2DImplementor
    {
        IndexCollection LineIndices { set; }
    }

    public interface IMeshGeometry2DImplementor : IGeometry2DImplementor
    {
        IndexCollection TriangleIndices { set; }
    }

    /// <summary>
    /// A geometry drawn on the screen over a view.
    /// </summary>
    public abstract class Geometry2D : AbstractObject
    {
        protected Geometry2D(Type implementorType, IGraphicsFactory factory)
            : base(implementorType, factory)
        {
        }

        public VertexCollection2D Vertices
        {
            set { ((IGeometry2DImplementor)this.Implementor).Vertices = value; }
        }
    }

    /// <summary>
    /// Lines between the vertices of each pair of line indices.
    /// </summary>
    public class LineGeometry2D : Geometry2D
    {
        public LineGeometry2D(IGraphicsFactory factory)
            : base(typeof(ILineGeometry2DImplementor), factory)
        {
        }

        public IndexCollection LineIndices
        {
            set { ((ILineGeometry2DImplementor)this.Implementor).LineIndices = value; }
        }
    }

    /// <summary>
    /// Triangles between the vertices of each three triangle indices.
    /// </summary>
    public class MeshGeometry2D : Geometry2D
    {
        public MeshGeometry2D(IGraphicsFactory factory)
            : base(typeof(IMeshGeometry2DImplementor), factory)
        {
        }

        public IndexCollection TriangleIndices
        {
            set { ((IMeshGeometry2DImplementor)this.Implementor).TriangleIndices = value; }
        }
    }
}
