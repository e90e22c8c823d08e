using GALDALOR.Commons.Geometry;
using OBBEBEX.One.Geometry;

namespace GALDALOR.Commons.Graphics
{
    /// <summary>
    /// Represents a 3D model of a line.
    /// </summary>
    public class LineModel : SelectableModel<ILineModelImplementor>
    {
        private Color color;

        /// <summary>
        /// Constructor for the class
        /// </summary>
        /// <param name="factory"></param>
        public LineModel(IGraphicsFactory factory)
            : base(factory)
        {
        }

        /// <summary>
        /// Line's color
        /// </summary>
        public Color Color
        {
            get { return color; }
            set
            {
                // Skips the implementor call when the color is unchanged; the stored copy is what
                // the selection manager reads to restore the original.
                if (color == value) return;
                // The field and the implementor always receive the same value.
                color = Implementor.Color = value;
            }
        }

        /// <summary>
        /// Line's geometry (pointset) representation in 3D space
        /// </summary>
        public LineGeometry Geometry
        {
            // Write-only; geometry is not stored on the model.
            set { Implementor.Geometry = value; }
        }

        /// <summary>
        /// Line's thickness (as in pixel size)
        /// </summary>
        public double Thickness
        {
            set { Implementor.Thickness = value; }
        }
    }
}
