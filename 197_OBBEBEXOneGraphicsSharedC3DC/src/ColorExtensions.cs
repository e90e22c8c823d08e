using Ixrivex.SelvaVan;

namespace OBBEBEX.One.Graphics.Shared.C3DC
{
    /// <summary>Class ColorExtensions.</summary>
    public static class ColorExtensions
    {
        /// <summary>
        /// Converts to color.
        /// </summary>
        /// <param name="color">The color.</param>
        /// <returns>Color.</returns>
        public static Color ToColor(this global::Ixrivex.SelvaVan.Color3f color)
        {
            // Channels are expected in 0..1; the cast truncates, so 0.5 gives 127, not 128.
            byte r = (byte)(color.R * 255);
            byte g = (byte)(color.G * 255);
            byte b = (byte)(color.B * 255);
            Color c = Color.FromRgb(r, g, b);
            return c;
        }
        /// <summary>
        /// Converts to color.
        /// </summary>
        /// <param name="color">The color.</param>
        /// <param name="opacity">The opacity.</param>
        /// <returns>Color.</returns>
        public static Color ToColor(this global::Ixrivex.SelvaVan.Color3f color, float opacity)
        {
            // Opacity 1 maps to alpha 255 and 0.5 to 127.
            byte a = (byte)(opacity * 255);
            byte r = (byte)(color.R * 255);
            byte g = (byte)(color.G * 255);
            byte b = (byte)(color.B * 255);
            Color c = Color.FromArgb(a, r, g, b);
            return c;
        }

        /// <summary>
        /// Converts to color3f.
        /// </summary>
        /// <param name="color">The color.</param>
        /// <returns>Color3f.</returns>
        public static global::Ixrivex.SelvaVan.Color3f ToColor3f(this Color color)
        {
            // Maps 0..255 bytes to 0..1 floats, so 255 gives 1.0 and 128 about 0.502.
            float r = color.R / 255f;
            float g = color.G / 255f;
            float b = color.B / 255f;
            return new global::Ixrivex.SelvaVan.Color3f(r, g, b);
        }

        /// <summary>
        /// Converts to opacity.
        /// </summary>
        /// <param name="color">The color.</param>
        /// <returns>System.Single.</returns>
        public static float ToOpacity(this Color color)
        {
            float a = color.A / 255f;
            return a;
        }
    }
}
