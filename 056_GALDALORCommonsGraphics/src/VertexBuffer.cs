/*
 * Wraps a vertex-buffer implementor from the factory. Normals, Positions and TextureCoordinates
 * are write-only: each setter hands its list to the implementor and keeps nothing here, so the
 * values cannot be read back from this class.
 */
using System.Collections.Generic;
using GALDALOR.Commons.Geometry;
using OBBEBEX.One.Geometry;

namespace GALDALOR.Commons.Graphics
{
    public class VertexBuffer
    {
        public VertexBuffer(IGraphicsFactory factory)
        {
            this.Implementor = factory.Create<IVertexBufferImplementor>();
        }

        public IVertexBufferImplementor Implementor { get; private set; }

        public IList<Vector3D> Normals
        {
            set
            {
                Implementor.Normals = value;
            }
        }

        public IList<Point3D> Positions
        {
            set
            {
                Implementor.Positions = value;
            }
        }

        public IList<Point> TextureCoordinates
        {
            set
            {
                Implementor.TextureCoordinates = value;
            }
        }
    }
}
