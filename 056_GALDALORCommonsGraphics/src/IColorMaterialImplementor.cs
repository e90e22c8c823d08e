namespace GALDALOR.Commons.Graphics
{
    /// <summary>
    /// Defines an interface for the implementation
    /// </summary>
    public interface IColorMaterialImplementor : IMaterialImplementor, IImplementor
    {
        /// <summary>
        /// Color
        /// </summary>
        Color Color { set; }
    }
}
