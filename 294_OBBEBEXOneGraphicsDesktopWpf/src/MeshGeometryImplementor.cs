/*
 * Keeps the WPF mesh's Positions empty whenever it has no triangle indices. It parks the positions
 * in oldPositions and restores them once indices arrive, so vertices and indices can be assigned
 * in either order.
 */
using System.Windows.Media.Media3D;
using System.Windows.Threading;
using OBBEBEX.One.Geometry;

namespace OBBEBEX.One.Graphics.Desktop.Wpf
{
    public class MeshGeometryImplementor : GeometryImplementor, IMeshGeometryImplementor
    {
        private Point3DCollection oldPositions;
        private IndexCollectionImplementor triangleIndices;

        public MeshGeometryImplementor(Dispatcher dispatcher) : base(dispatcher)
        {
        }

        public IIndexCollectionImplementor TriangleIndices
        {
            get { return triangleIndices; }
            set
            {
                // The field is stored before marshalling. The cast throws for any other index
                // implementor type before the mesh changes, while null passes through.
                triangleIndices = (IndexCollectionImplementor)value;
                Invoke(() =>
                {
                    SetTriangleIndices(value);
                });

            }
        }

        private void SetTriangleIndices(IIndexCollectionImplementor value)
        {
            var indexCollectionImplementor = (IndexCollectionImplementor)value;
            var indexvalues = indexCollectionImplementor == null ? null : indexCollectionImplementor.indices;
            // With null or empty indices, the current positions are parked in oldPositions before
            // both mesh properties are cleared.
            if( indexvalues == null || indexvalues.Count == 0 )
            {
                if( MeshGeometry3D.Positions != null )
                {
                    oldPositions = MeshGeometry3D.Positions;
                }

                MeshGeometry3D.TriangleIndices = null;
                MeshGeometry3D.Positions = null;
            }
            else
            {
                MeshGeometry3D.TriangleIndices = indexvalues;
                // Restores the parked positions. If vertices P are set first, Positions stays null
                // with P parked; assigning indices [0,1,2] then puts P back.
                MeshGeometry3D.Positions = oldPositions;
            }
        }

        protected override void SetVertices(IVertexCollectionImplementor value)
        {
            base.SetVertices(value);
            // Remembers the new positions, or null after a null assignment, then hides them again
            // if indices are still missing.
            oldPositions = MeshGeometry3D.Positions;
            if (MeshGeometry3D.TriangleIndices == null || MeshGeometry3D.TriangleIndices.Count == 0)
            {
                MeshGeometry3D.Positions = null;
            }
        }
    }
}
