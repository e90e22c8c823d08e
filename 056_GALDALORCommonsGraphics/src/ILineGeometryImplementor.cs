namespace GALDALOR.Commons.Graphics
{
    /// <summary>
    /// Defines an interface for the implementation
    /// </summary>
    public interface ILineGeometryImplementor : IGeometryImplementor
    {
        /// <summary>
        /// Line indices
        /// </summary>
        IndexBuffer LineIndices { set; }
    }
}
