/*
 * Keeps a vertex buffer and an index buffer and, on request, expands them into one frozen point
 * per index.
 */
using System.Windows.Media.Media3D;
using System.Windows.Threading;

namespace GALDALOR.Commons.Graphics.Wpf
{
    [Implementor]
    public class LineGeometryImplementor: Implementor, ILineGeometryImplementor
    {
        private IndexBuffer lineIndices;
        private VertexBuffer positions;

        public LineGeometryImplementor(Dispatcher dispatcher) : base(dispatcher)
        {
        }

        public IndexBuffer LineIndices
        {
            set { this.lineIndices = value; }
        }

        public VertexBuffer VertexBuffer
        {
            set { this.positions = value; }
        }

        internal Point3DCollection GetPoints()
        {
            // Returns null until both buffers have been set.
            if (this.positions == null || this.lineIndices == null)
                return null;

            var points = ((VertexBufferImplementor) this.positions.Implementor).positions;
            var indices = ((IndexBufferImplementor) this.lineIndices.Implementor).indices;
            var newPoints = new Point3DCollection(indices.Count);
            
            // Positions [A, B, C] with indices [0, 1, 1, 2] give [A, B, B, C]. An index past the
            // last position throws.
            foreach (var index in indices)
            {
                newPoints.Add(points[index]);
            }

            newPoints.Freeze();

            return newPoints;
        }
    }
}
