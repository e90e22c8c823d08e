namespace GALDALOR.Commons.Graphics
{
    /// <summary>
    /// Defines a triangulation method
    /// </summary>
    public enum TriangulationMethod
    {
        /// <summary>
        /// Use triangle fan
        /// </summary>
        TriangleFan,

        /// <summary>
        /// Use triangle strip
        /// </summary>
        TriangleStrip,

        /// <summary>
        /// Use centered triangle fan
        /// </summary>
        CenteredTriangleFan,

        /// <summary>
        /// The points are taken three by three as triangles
        /// </summary>
        None
    }
}
