/*
 * Line shape whose LineIndices setter stores the index buffer and passes it to the line
 * implementor, alongside the vertex buffer held by the base class.
 */
namespace GALDALOR.Commons.Graphics
{
    public class LineGeometry : Geometry<ILineGeometryImplementor>
    {
        private IndexBuffer lineIndices;

        public LineGeometry(IGraphicsFactory factory)
            : base(factory)
        {
        }

        public IndexBuffer LineIndices
        {
            get
            {
                return lineIndices;
            }

            set
            {
                Implementor.LineIndices = lineIndices = value;
            }
        }
    }
}
