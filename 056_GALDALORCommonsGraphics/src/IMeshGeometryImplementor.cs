namespace GALDALOR.Commons.Graphics
{
    /// <summary>
    /// Defines an interface for the implementation
    /// </summary>
    public interface IMeshGeometryImplementor : IGeometryImplementor
    {
        /// <summary>
        /// Triangle indices
        /// </summary>
        IndexBuffer TriangleIndices { set; }
    }
}
