namespace GALDALOR.Commons.Graphics
{
    /// <summary>
    /// Defines an interface for the implementation
    /// </summary>
    public interface ILineModelImplementor : IModelImplementor
    {
        /// <summary>
        /// Color
        /// </summary>
        Color Color { set; }

        /// <summary>
        /// Geometry
        /// </summary>
        LineGeometry Geometry { set; }

        /// <summary>
        /// Thickness
        /// </summary>
        double Thickness { set; }
    }
}
