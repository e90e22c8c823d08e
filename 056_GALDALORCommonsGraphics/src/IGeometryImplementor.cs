namespace GALDALOR.Commons.Graphics
{
    /// <summary>
    /// Defines an interface for the implementation
    /// </summary>
    public interface IGeometryImplementor : IImplementor
    {
        /// <summary>
        /// Buffer for vertices
        /// </summary>
        VertexBuffer VertexBuffer { set; }
    }
}
