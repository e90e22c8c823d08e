using System;
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.Commons.Graphics
{
    public static class ColorExtensions
    {
        /// <summary>
        /// The color of the opposite hue, lightness and saturation kept (each channel mirrored between the smallest and largest).
        /// </summary>
        public static Color Complementary(this Color color)
        {
            int sum = Math.Max(color.R, Math.Max(color.G, color.B)) + Math.Min(color.R, Math.Min(color.G, color.B));
            return Color.FromArgb(color.A, (byte)(sum - color.R), (byte)(sum - color.G), (byte)(sum - color.B));
        }

        public static Color ChangeAlpha(this Color color, byte alpha)
        {
            return Color.FromArgb(alpha, color.R, color.G, color.B);
        }

        /// <summary>
        /// Each channel raised to the power 1 / gamma (gamma below 1 darkens, above 1 lightens).
        /// </summary>
        public static Color ChangeGamma(this Color color, double gamma)
        {
            byte Channel(byte c) => (byte)Math.Round(255 * Math.Pow(c / 255.0, 1 / gamma));
            return Color.FromArgb(color.A, Channel(color.R), Channel(color.G), Channel(color.B));
        }

        /// <summary>
        /// The color with its saturation (0 grey to 1 pure) scaled by the factor, hue and value kept.
        /// </summary>
        public static Color ChangeSaturation(this Color color, double factor)
        {
            var max = Math.Max(color.R, Math.Max(color.G, color.B));
            byte Channel(byte c) => (byte)Math.Round(max - ((max - c) * factor));
            return Color.FromArgb(color.A, Channel(color.R), Channel(color.G), Channel(color.B));
        }

        /// <summary>
        /// The given number of colors evenly spread along the palette, interpolating between its neighbours.
        /// </summary>
        public static IEnumerable<Color> Interpolate(this IEnumerable<Color> palette, int count)
        {
            var colors = palette.ToList();
            for (var i = 0; i < count; i++)
            {
                var t = count == 1 || colors.Count == 1 ? 0 : (double)i / (count - 1) * (colors.Count - 1);
                var k = Math.Min((int)t, colors.Count - 1);
                var f = t - k;
                var a = colors[k];
                var b = colors[Math.Min(k + 1, colors.Count - 1)];
                byte Mix(byte x, byte y) => (byte)Math.Round(x + ((y - x) * f));
                yield return Color.FromArgb(Mix(a.A, b.A), Mix(a.R, b.R), Mix(a.G, b.G), Mix(a.B, b.B));
            }
        }
    }
}
