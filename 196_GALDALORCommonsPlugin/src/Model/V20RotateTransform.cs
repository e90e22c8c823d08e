using OBBEBEX.One.Geometry;

namespace GALDALOR.Commons.Plugin.Model
{
    /// <summary>
    /// User-friendly API for V20 rotate transform
    /// </summary>
    public class V20RotateTransform
    {
        /// <summary>
        /// Class that creates the actual implementation (Implementation: V20TransformFactory).
        /// </summary>
        public static IV20TransformFactory V20TransformFactory { get; set; }

        /// <summary>
        /// Created once per instance, in the constructor, by the factory.
        /// </summary>
        private IV20RotateTransform _implementation { get; set; }

        /// <param name="centerX">x coordinate for the center of rotation.</param>
        /// <param name="centerY">y coordinate for the center of rotation.</param>
        /// <param name="angle">rotation angle in degrees.</param>
        public V20RotateTransform(double centerX, double centerY, double angle)
        {
            // The static factory must be set beforehand. It is separate from the
            // V20TranslateTransform factory, so both need setting.
            _implementation = V20TransformFactory.NewRotateTransform(centerX, centerY, angle);
        }

        /// <summary>
        /// Perform rotation transform on a 2D point
        /// </summary>
        /// <param name="point">The point to transform.</param>
        /// <returns>The transformed point.</returns>
        public Point Transform(Point point)
        {
            return _implementation.Transform(point);
        }
    }
}
