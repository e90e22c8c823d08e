/*
 * Stores a 3D vertex collection implementor and returns a frozen copy of its positions, built on
 * the dispatcher thread.
 */
using System.Windows.Media.Media3D;
using System.Windows.Threading;

namespace OBBEBEX.One.Graphics.Desktop.Wpf
{
    public class PointGeometryImplementor : Implementor, IPointGeometryImplementor
    {
        private VertexCollectionImplementor vertices;

        public PointGeometryImplementor(Dispatcher dispatcher) : base(dispatcher)
        {
        }

        public IVertexCollectionImplementor Vertices
        {
            // The cast makes any other IVertexCollectionImplementor type throw on assignment.
            set { vertices = (VertexCollectionImplementor)value; }
        }

        internal Point3DCollection GetPoints()
        {
            if( vertices == null )
            {
                return null;
            }
            return Invoke(GetPointsInternal);
        }

        private Point3DCollection GetPointsInternal()
        {
            // A new collection is copied each call, so callers never share the source's positions.
            var result = new Point3DCollection(vertices.positions);
            result.Freeze();
            return result;
        }
    }
}
