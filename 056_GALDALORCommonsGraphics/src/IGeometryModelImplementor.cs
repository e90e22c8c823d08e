namespace GALDALOR.Commons.Graphics
{
    /// <summary>
    /// Defines an interface for the implementation
    /// </summary>
    public interface IGeometryModelImplementor : IModelImplementor
    {
        /// <summary>
        /// Backmaterial
        /// </summary>
        Material BackMaterial { set; }

        /// <summary>
        /// Geometry
        /// </summary>
        Geometry Geometry { set; }

        /// <summary>
        /// Material
        /// </summary>
        Material Material { set; }
    }
}
