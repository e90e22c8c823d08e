/*
 * Point shape that uses only the base vertex buffer.
 */
namespace GALDALOR.Commons.Graphics
{
    public class PointGeometry : Geometry<IPointGeometryImplementor>
    {
        public PointGeometry(IGraphicsFactory factory)
            : base(factory)
        {
        }
    }
}
