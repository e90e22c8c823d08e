/*
 * Stores a 2D vertex collection wrapper and, when asked, returns a frozen copy of its points built
 * on the dispatcher thread.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using System.Windows.Threading;

namespace OBBEBEX.One.Graphics.Desktop.Wpf
{
    public class PointGeometry2DImplementor : Implementor, IPointGeometry2DImplementor
    {
        private VertexCollection2D vertices;

        public PointGeometry2DImplementor(Dispatcher dispatcher) : base(dispatcher)
        {
        }

        public VertexCollection2D Vertices
        {
            set { vertices = value; }
        }

        internal PointCollection GetPoints()
        {
            // Returns null until Vertices has been set.
            if( vertices == null )
            {
                return null;
            }

            return Invoke(GetPointsInternal);
        }

        private PointCollection GetPointsInternal()
        {
            // Reads the implementor behind the wrapper and copies its positions. Freezing lets the
            // copy be used off the dispatcher thread.
            var result = new PointCollection(((VertexCollection2DImplementor)vertices.Implementor).positions);
            result.Freeze();
            return result;
        }
    }
}
