using GALDALOR.Commons.Geometry;
using OBBEBEX.One.Geometry;

namespace GALDALOR.Commons.Graphics
{
    /// <summary>
    /// Represents a picking result
    /// </summary>
    public class PickingResult
    {
        /// <summary>
        /// The 3D point that was picked
        /// </summary>
        public Point3D Point { get; set; }

        /// <summary>
        /// Distance between the mouse position and the point in 3D space
        /// </summary>
        public double WorldDistance { get; set; }

        /// <summary>
        /// Distance between the mouse position and the point on screen in pixels
        /// </summary>
        public double ScreenDistance { get; set; }

        /// <summary>
        /// The object upon which the result is identified
        /// </summary>
        public object Object1 { get; set; }

        /// <summary>
        /// Object intersecting Object1
        /// </summary>
        public object Object2 { get; set; }

        /// <summary>
        /// The snap or pick point type
        /// </summary>
        public PickingResultType ResultType { get; set; }
    }
}
