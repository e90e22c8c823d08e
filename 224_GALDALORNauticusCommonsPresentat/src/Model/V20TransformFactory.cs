/*
 * Builds the model's rotate and translate transforms on top of WPF transforms. One private wrapper
 * serves both interfaces: it converts a point to a WPF point, transforms it, and converts it back.
 */
using System.Windows.Media;
using GALDALOR.Commons.Plugin.Model;
using Point = OBBEBEX.One.Geometry.Point;

namespace GALDALOR.Nauticus.Commons.PresentationCore.Model
{
    /// <summary>
    /// Makes the model's 2D transforms from WPF's rotate (angle in degrees) and translate transforms.
    /// </summary>
    public class V20TransformFactory : IV20TransformFactory
    {
        public IV20RotateTransform NewRotateTransform(double centerX, double centerY, double angle)
        {
            // WPF takes the angle in degrees about (centerX, centerY); for example, 90 about (0,
            // 0) maps (1, 0) to about (0, 1), up to rounding.
            return new Transform2D(new RotateTransform(angle, centerX, centerY));
        }

        public IV20TranslateTransform NewTranslateTransform(double x, double y)
        {
            return new Transform2D(new TranslateTransform(x, y));
        }

        private class Transform2D : IV20RotateTransform, IV20TranslateTransform
        {
            private readonly Transform _transform;

            public Transform2D(Transform transform)
            {
                _transform = transform;
            }

            public Point Transform(Point point)
            {
                // Only X and Y are carried through the conversion.
                System.Windows.Point result = _transform.Transform(new System.Windows.Point(point.X, point.Y));
                return new Point(result.X, result.Y);
            }
        }
    }
}
