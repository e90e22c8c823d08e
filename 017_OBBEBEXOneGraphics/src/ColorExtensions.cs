using System.Globalization;

namespace OBBEBEX.One.Graphics
{
    public static class ColorExtensions
    {
        /// <summary>
        /// Writes the color as "#AARRGGBB".
        /// </summary>
        public static string ToHexString(this Color color)
        {
            return string.Format(CultureInfo.InvariantCulture, "#{0:X2}{1:X2}{2:X2}{3:X2}", color.A, color.R, color.G, color.B);
        }
    }
}
