/*
 * Base of the drawable shapes: it keeps the implementor passed in and forwards each VertexBuffer
 * it is given, keeping its own reference for reads.
 */
namespace GALDALOR.Commons.Graphics
{
    public abstract class Geometry
    {
        private VertexBuffer vertexBuffer;

        public Geometry(IGeometryImplementor implementor)
        {
            this.Implementor = implementor;
        }

        public IGeometryImplementor Implementor { get; private set; }

        public VertexBuffer VertexBuffer
        {
            get
            {
                return vertexBuffer;
            }

            set
            {
                Implementor.VertexBuffer = vertexBuffer = value;
            }
        }
    }
}
