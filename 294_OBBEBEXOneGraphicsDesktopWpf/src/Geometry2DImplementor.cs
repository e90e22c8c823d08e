/*
 * Base for 2D geometry implementors. Assigning Vertices moves onto the dispatcher thread and
 * passes the value to the virtual SetVertices hook, which does nothing in this base class.
 */
using System.Windows.Threading;
using OBBEBEX.One.Geometry;

namespace OBBEBEX.One.Graphics.Desktop.Wpf
{
    public abstract class Geometry2DImplementor : Implementor, IGeometry2DImplementor
    {
        protected Geometry2DImplementor(Dispatcher dispatcher) : base(dispatcher)
        {
        }

        internal MeshGeometry2D MeshGeometry2D { get; private set; }

        public VertexCollection2D Vertices
        {
            set
            {
                Invoke(() =>
                {
                    SetVertices(value);
                });
            }
        }

        protected virtual void SetVertices(VertexCollection2D value)
        {
        }
    }
}
