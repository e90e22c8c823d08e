/*
 * Stores a 2D vertex collection and an index collection, then expands them on request into one
 * flat WPF PointCollection in index order. The setters only keep references, and the points are
 * read later on the dispatcher thread in GetPoints.
 */
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;

namespace OBBEBEX.One.Graphics.Desktop.Wpf
{
    public class LineGeometry2DImplementor : Implementor, ILineGeometry2DImplementor
    {
        private IndexCollection lineIndices;
        private VertexCollection2D positions;

        public LineGeometry2DImplementor(Dispatcher dispatcher) : base(dispatcher)
        {
        }

        public IndexCollection LineIndices
        {
            set { lineIndices = value; }
        }

        public VertexCollection2D Vertices
        {
            set { positions = value; }
        }

        internal PointCollection GetPoints()
        {
            // Returns null until both inputs have been set.
            if( positions == null || lineIndices == null )
            {
                return null;
            }

            return Invoke(GetPointsInternal);
        }

        private PointCollection GetPointsInternal()
        {
            PointCollection positionListPoints = ((VertexCollection2DImplementor)positions.Implementor).positions;

            // Each index selects a vertex, so positions [A,B,C] with indices [0,1,1,2] give
            // [A,B,B,C]. An index at or beyond the vertex count makes the indexer throw.
            PointCollection result = new PointCollection(from i in ((IndexCollectionImplementor)lineIndices.Implementor).indices
                                                         select positionListPoints[i]);
            result.Freeze();
            return result;
        }
    }
}
