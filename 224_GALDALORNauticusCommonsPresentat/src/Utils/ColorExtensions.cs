/*
 * Static helpers that work on WPF colors in the floating-point scRGB space. They can invert the
 * color channels, apply gamma correction and blend two colors linearly, and there is a darkness
 * test that reads the 0..255 byte channels.
 */
using System;
using System.Windows.Media;
using GALDALOR.Commons.SurfaceGeometry;

namespace GALDALOR.Nauticus.Commons.PresentationCore.Utils
{
    public static class ColorExtensions
    {
        public static Color InvertColor(Color color)
        {
            // Alpha is kept, and each of red, green and blue is mirrored within the 0..1 range, so
            // ScR 0.2 becomes 0.8.
            return Color.FromScRgb(color.ScA, 1.0f - color.ScR, 1.0f - color.ScG, 1.0f - color.ScB);
        }

        public static SolidColorBrush InvertColor(SolidColorBrush solidBrush)
        {
            return new SolidColorBrush(InvertColor(solidBrush.Color));
        }

        public static Color GammaCorrection(this Color color, double gamma)
        {
            // A gamma within Tolerance.Default of 1 would leave every channel unchanged, so the
            // input color is returned as is.
            if (Math.Abs(gamma - 1.0) < Tolerance.Default)
            {
                return color;
            }
            return Color.FromScRgb(color.ScA,
                                   (float)Math.Pow(color.ScR, gamma),
                                   (float)Math.Pow(color.ScG, gamma),
                                   (float)Math.Pow(color.ScB, gamma));
        }

        public static Color Interpolate(Color c1, Color c2, float s)
        {
            // s is the weight of c2: s = 0 gives c1, s = 1 gives c2, and s = 0.25 gives 75% c1
            // plus 25% c2 on every channel, alpha included; s is not clamped.
            float s1 = 1.0f - s;
            return Color.FromScRgb(s1 * c1.ScA + s * c2.ScA,
                                   s1 * c1.ScR + s * c2.ScR,
                                   s1 * c1.ScG + s * c2.ScG,
                                   s1 * c1.ScB + s * c2.ScB);
        }

        /// <summary>
        /// Compares the byte channels, not scRGB: a color is dark only when red, green and blue are
        /// all at most 63, and alpha is ignored.
        /// </summary>
        public static bool IsDark(this Color color) => color.R <= 63 && color.G <= 63 && color.B <= 63;
    }
}
