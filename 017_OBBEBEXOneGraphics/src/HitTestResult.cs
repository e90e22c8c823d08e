using OBBEBEX.One.Geometry;

namespace OBBEBEX.One.Graphics
{
    /// <summary>
    /// Holds a result of a hittest.
    /// </summary>
    public class HitTestResult
    {
        /// <summary>
        /// Gets or sets the model.
        /// </summary>
        /// <value>The model.</value>
        public Model Model { get; set; }
    }
}
