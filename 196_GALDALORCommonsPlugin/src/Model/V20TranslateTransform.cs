using OBBEBEX.One.Geometry;

namespace GALDALOR.Commons.Plugin.Model
{
    /// <summary>
    /// User-friendly API for V20 translate transform
    /// </summary>
    public class V20TranslateTransform
    {
        /// <summary>
        /// Class that creates the actual implementation
        /// </summary>
        public static IV20TransformFactory V20TransformFactory { get; set; }

        private readonly IV20TranslateTransform _implementation;

        /// <summary>
        /// Construct a transform that will translate points an offset of (x, y).
        /// </summary>
        /// <param name="x">x offset</param>
        /// <param name="y">y offset</param>
        public V20TranslateTransform(double x, double y)
        {
            // The static factory must be set beforehand. It is separate from the
            // V20RotateTransform factory.
            _implementation = V20TransformFactory.NewTranslateTransform(x, y);
        }

        /// <summary>
        /// Transform a 2D point
        /// </summary>
        /// <param name="point">The point to transform</param>
        /// <returns>The transformed point</returns>
        public Point Transform(Point point)
        {
            return _implementation.Transform(point);
        }
    }
}
