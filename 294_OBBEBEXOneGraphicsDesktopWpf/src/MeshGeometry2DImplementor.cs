/*
 * A 2D mesh implementor whose TriangleIndices setter resets oldPositions on the dispatcher thread.
 * Its SetVertices override has an empty body, so assigned vertices leave this implementor
 * unchanged.
 */
using System.Windows.Media;
using System.Windows.Threading;
using OBBEBEX.One.Geometry;

namespace OBBEBEX.One.Graphics.Desktop.Wpf
{
    public class MeshGeometry2DImplementor : Geometry2DImplementor, IMeshGeometry2DImplementor
    {
        private PointCollection oldPositions;

        public MeshGeometry2DImplementor(Dispatcher dispatcher) : base(dispatcher)
        {
        }

        public IndexCollection TriangleIndices
        {
            set
            {
                Invoke(() =>
                {
                    SetTriangleIndices(value);
                });
            }
        }

        private void SetTriangleIndices(IndexCollection value)
        {
            oldPositions = null;
        }

        protected override void SetVertices(VertexCollection2D value)
        {
        }
    }
}
