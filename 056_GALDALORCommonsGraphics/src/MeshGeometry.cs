/*
 * Triangle mesh shape; TriangleIndices goes straight to the mesh implementor, while vertices
 * arrive through the base VertexBuffer.
 */
namespace GALDALOR.Commons.Graphics
{
    public class MeshGeometry : Geometry<IMeshGeometryImplementor>
    {
        public MeshGeometry(IGraphicsFactory factory)
            : base(factory)
        {
        }

        /// <summary>
        /// Sets the indices of the triangles.
        /// </summary>
        public IndexBuffer TriangleIndices
        {
            set
            {
                Implementor.TriangleIndices = value;
            }
        }
    }
}
