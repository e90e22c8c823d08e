namespace GALDALOR.Commons.Graphics
{
    /// <summary>
    /// Defines an interface for the implementation
    /// </summary>
    public interface IPointModelImplementor : IModelImplementor
    {
        /// <summary>
        /// Color
        /// </summary>
        Color Color { set; }

        /// <summary>
        /// Geometry
        /// </summary>
        PointGeometry Geometry { set; }

        /// <summary>
        /// Sets the size
        /// </summary>
        double Size { set; }
    }
}
