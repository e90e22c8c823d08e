namespace GALDALOR.Commons.Graphics
{
    /// <summary>
    /// Represents a colormap (e.g. in regards to coloring a bitmap)
    /// </summary>
    public interface IColorMap
    {
        /// <summary>
        /// Builds a material for the given factory so the colormap works with any graphics backend.
        /// </summary>
        Material GetMaterial(IGraphicsFactory factory);
    }
}
