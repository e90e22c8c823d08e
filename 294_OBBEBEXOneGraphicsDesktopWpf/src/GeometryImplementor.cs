/*
 * Base for 3D geometry implementors that owns a WPF MeshGeometry3D. It fills the mesh's positions,
 * normals and texture coordinates from a VertexCollectionImplementor. Vertices assignments are
 * marshalled to the dispatcher thread before the virtual SetVertices runs, so overrides can touch
 * the mesh directly.
 */
using System.Windows.Media.Media3D;
using System.Windows.Threading;
using OBBEBEX.One.Geometry;

namespace OBBEBEX.One.Graphics.Desktop.Wpf
{
    public abstract class GeometryImplementor : Implementor, IGeometryImplementor
    {
        protected GeometryImplementor(Dispatcher dispatcher) : base(dispatcher)
        {
            // The mesh is created through Invoke because MeshGeometry3D is tied to the thread that
            // creates it.
            Invoke(() => MeshGeometry3D = new MeshGeometry3D());
        }

        internal MeshGeometry3D MeshGeometry3D { get; private set; }

        public IVertexCollectionImplementor Vertices
        {
            set
            {
                Invoke(() =>
                {
                    SetVertices(value);
                });
            }
        }

        protected virtual void SetVertices(IVertexCollectionImplementor value)
        {
            if (value == null)
            {
                MeshGeometry3D.Positions = null;
                MeshGeometry3D.Normals = null;
                MeshGeometry3D.TextureCoordinates = null;
            }
            else
            {
                // Any other IVertexCollectionImplementor type throws InvalidCastException here.
                // The mesh shares the vertex collection's collections instead of copying them. A
                // property never set on that collection is still null and clears the matching mesh
                // data.
                VertexCollectionImplementor vertexCollection = (VertexCollectionImplementor)value;
                MeshGeometry3D.Positions = vertexCollection.positions;
                MeshGeometry3D.Normals = vertexCollection.normals;
                MeshGeometry3D.TextureCoordinates = vertexCollection.textureCoordinates;
            }
        }
    }
}
