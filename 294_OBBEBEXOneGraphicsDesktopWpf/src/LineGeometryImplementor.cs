/*
 * Expands an index collection over a 3D vertex collection into one flat, frozen Point3DCollection
 * in index order. The setters only store references; the expansion runs on the dispatcher thread
 * when GetPoints is called.
 */
using System.Linq;
using System.Windows;
using System.Windows.Media.Media3D;
using System.Windows.Threading;

namespace OBBEBEX.One.Graphics.Desktop.Wpf
{
    public class LineGeometryImplementor : Implementor, ILineGeometryImplementor
    {
        private IIndexCollectionImplementor lineIndices;
        private VertexCollectionImplementor positions;

        public LineGeometryImplementor(Dispatcher dispatcher) : base(dispatcher)
        {
        }

        public IIndexCollectionImplementor LineIndices
        {
            get { return lineIndices; }
            set
            {
                lineIndices = value;
            }
        }

        public IVertexCollectionImplementor Vertices
        {
            set
            {
                // The value is cast on assignment, so a different IVertexCollectionImplementor
                // type throws here. The index collection is cast only when points are built.
                positions = (VertexCollectionImplementor)value;
            }
        }

        internal Point3DCollection GetPoints()
        {
            if( positions == null || lineIndices == null )
            {
                return null;
            }

            // Returns null until both inputs are set; otherwise the expansion runs through Invoke.
            return Invoke(GetPointsInternal);
        }

        private Point3DCollection GetPointsInternal()
        {
            Point3DCollection positionListPoints = positions.positions;

            // Positions P0 to P3 with indices [1,1,3] give P1, P1, P3. The result is frozen so it
            // can be used off the dispatcher thread.
            Point3DCollection result = new Point3DCollection( from i in ((IndexCollectionImplementor)lineIndices).indices
                                                              select positionListPoints[i]);
            result.Freeze();
            return result;
        }
    }
}
