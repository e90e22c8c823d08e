/*
 * Base for meshes. It creates the MeshGeometry3D on the dispatcher thread, and when a vertex
 * buffer is assigned it points the mesh's positions, normals and texture coordinates at that
 * buffer implementor's collections.
 */
using System.Windows.Media.Media3D;
using System.Windows.Threading;

namespace GALDALOR.Commons.Graphics.Wpf
{
    public abstract class GeometryImplementor : Implementor, IGeometryImplementor
    {
        protected GeometryImplementor(Dispatcher dispatcher)
            : base(dispatcher)
        {
            Invoke(() => MeshGeometry3D = new MeshGeometry3D());
        }

        public VertexBuffer VertexBuffer
        {
            set
            {
                Invoke(() => SetVertexBuffer(value));
            }
        }

        internal MeshGeometry3D MeshGeometry3D { get; private set; }

        private void SetVertexBuffer(VertexBuffer value)
        {
            // A null buffer clears all three mesh collections.
            if (value == null)
            {
                MeshGeometry3D.Positions = null;
                MeshGeometry3D.Normals = null;
                MeshGeometry3D.TextureCoordinates = null;
            }
            else
            {
                // Throws if the buffer's implementor is not a VertexBufferImplementor. The
                // buffer's current collections are handed over as they are, so later sets on the
                // buffer reach the mesh only when VertexBuffer is set again.
                var implementor = (VertexBufferImplementor)value.Implementor;

                MeshGeometry3D.Positions = implementor.positions;
                MeshGeometry3D.Normals = implementor.normals;
                MeshGeometry3D.TextureCoordinates = implementor.textureCoordinates;
            }
        }
    }
}
