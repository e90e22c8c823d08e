using GALDALOR.Commons.Geometry;
using OBBEBEX.One.Geometry;

namespace GALDALOR.Commons.Graphics
{
    /// <summary>
    /// Represents a 3D model of a point.
    /// </summary>
    public class PointModel : Model<IPointModelImplementor>
    {
        /// <summary>
        /// Constructor for the class
        /// </summary>
        /// <param name="factory"></param>
        public PointModel(IGraphicsFactory factory)
            : base(factory)
        {
        }

        /// <summary>
        /// Point color
        /// </summary>
        public Color Color
        {
            // Write-only properties forwarded to the implementor, so nothing can be read back from
            // this model.
            set { Implementor.Color = value; }
        }

        /// <summary>
        /// Point geometry
        /// </summary>
        public PointGeometry Geometry
        {
            set { Implementor.Geometry = value; }
        }

        /// <summary>
        /// Point size
        /// </summary>
        public double Size
        {
            // Size is passed on without range checks.
            set { Implementor.Size = value; }
        }
    }
}
