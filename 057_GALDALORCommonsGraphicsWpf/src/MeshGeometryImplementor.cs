/*
 * Adds triangle indices to the base mesh. The index collection is read on the calling thread and
 * assigned on the dispatcher thread, and a null buffer clears the indices.
 */
using System.Windows.Threading;

namespace GALDALOR.Commons.Graphics.Wpf
{
    [Implementor]
    public class MeshGeometryImplementor : GeometryImplementor, IMeshGeometryImplementor
    {
        public MeshGeometryImplementor(Dispatcher dispatcher) : base(dispatcher)
        {
        }

        public IndexBuffer TriangleIndices
        {
            set
            {
                var triangleIndices = value != null ? ((IndexBufferImplementor)value.Implementor).indices : null;
                
                Invoke(() => MeshGeometry3D.TriangleIndices = triangleIndices);
            }
        }
    }
}
