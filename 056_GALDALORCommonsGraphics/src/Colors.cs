/*
 * Holds named colors as static read-only values built from alpha, red, green and blue channels in
 * that order; every named hue is opaque with alpha 255, and three values have alpha 0.
 */
namespace GALDALOR.Commons.Graphics
{
    /// <summary>
    /// Named colors, with the usual web color values.
    /// </summary>
    public static partial class Colors
    {
        public static readonly Color Black = Color.FromArgb(255, 0, 0, 0);
        public static readonly Color Blue = Color.FromArgb(255, 0, 0, 255);
        public static readonly Color Brown = Color.FromArgb(255, 165, 42, 42);
        public static readonly Color Cyan = Color.FromArgb(255, 0, 255, 255);
        public static readonly Color DarkGray = Color.FromArgb(255, 169, 169, 169);
        public static readonly Color Gray = Color.FromArgb(255, 128, 128, 128);
        public static readonly Color Green = Color.FromArgb(255, 0, 128, 0);
        public static readonly Color Indigo = Color.FromArgb(255, 75, 0, 130);
        public static readonly Color Orange = Color.FromArgb(255, 255, 165, 0);
        public static readonly Color Pink = Color.FromArgb(255, 255, 192, 203);
        public static readonly Color Red = Color.FromArgb(255, 255, 0, 0);
        public static readonly Color Violet = Color.FromArgb(255, 238, 130, 238);
        public static readonly Color White = Color.FromArgb(255, 255, 255, 255);
        public static readonly Color Yellow = Color.FromArgb(255, 255, 255, 0);
        /// <summary>
        /// Transparent is white with zero alpha, so it differs from Undefined (all channels zero)
        /// only in its red, green and blue channels.
        /// </summary>
        public static readonly Color Transparent = Color.FromArgb(0, 255, 255, 255);

        /// <summary>No color given.</summary>
        public static readonly Color Undefined = Color.FromArgb(0, 0, 0, 0);

        /// <summary>The color is chosen automatically where it is drawn.</summary>
        public static readonly Color Automatic = Color.FromArgb(0, 0, 0, 1);
    }
}
