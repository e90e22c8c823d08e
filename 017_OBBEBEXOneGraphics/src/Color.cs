/*
 * Defines an immutable ARGB colour value with hex parsing and byte-wise equality, plus a few named
 * constants. Two colours are equal exactly when all four bytes match, and the hash packs the same
 * bytes, so equal colours always hash alike.
 */
using System;

namespace OBBEBEX.One.Graphics
{
    /// <summary>
    /// A color of alpha, red, green and blue bytes.
    /// </summary>
    public struct Color : IEquatable<Color>
    {
        public Color(byte a, byte r, byte g, byte b)
        {
            this.A = a;
            this.R = r;
            this.G = g;
            this.B = b;
        }

        public byte A { get; }

        public byte R { get; }

        public byte G { get; }

        public byte B { get; }

        /// <summary>
        /// FromRgb fixes alpha at 255, fully opaque.
        /// </summary>
        public static Color FromRgb(byte r, byte g, byte b)
        {
            return new Color(255, r, g, b);
        }

        public static Color FromArgb(byte a, byte r, byte g, byte b)
        {
            return new Color(a, r, g, b);
        }

        /// <summary>
        /// Reads "#AARRGGBB" or "#RRGGBB" (opaque), the leading # optional.
        /// </summary>
        public static Color Parse(string value)
        {
            // Trimming first and then stripping every leading # also accepts " ##FF0000 "; a null
            // value throws at Trim.
            var hex = value.Trim().TrimStart('#');
            if (hex.Length == 6)
            {
                // Six digits become opaque: "FF0000" becomes "FFFF0000".
                hex = "FF" + hex;
            }

            if (hex.Length != 8)
            {
                throw new FormatException("Not a color: " + value);
            }

            var argb = uint.Parse(hex, System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture);
            // Example: "80FF0000" parses to 0x80FF0000, and shifting by 24, 16, 8 and 0 and
            // keeping the low byte gives A 128, R 255, G 0, B 0. A non-hex digit makes uint.Parse
            // throw FormatException.
            return new Color((byte)(argb >> 24), (byte)(argb >> 16), (byte)(argb >> 8), (byte)argb);
        }

        public bool Equals(Color other)
        {
            return this.A == other.A && this.R == other.R && this.G == other.G && this.B == other.B;
        }

        public override bool Equals(object obj)
        {
            return obj is Color other && this.Equals(other);
        }

        public override int GetHashCode()
        {
            // With alpha in the top byte, the hash is negative whenever A is 128 or more.
            return (this.A << 24) | (this.R << 16) | (this.G << 8) | this.B;
        }

        public static bool operator ==(Color a, Color b)
        {
            return a.Equals(b);
        }

        public static bool operator !=(Color a, Color b)
        {
            return !a.Equals(b);
        }
    }

    /// <summary>
    /// Named colors, with the usual web color values.
    /// </summary>
    public static partial class Colors
    {
        public static readonly Color Black = Color.FromArgb(255, 0, 0, 0);
        /// <summary>
        /// Transparent keeps white RGB with zero alpha, so Equals tells it apart from other
        /// zero-alpha colours.
        /// </summary>
        public static readonly Color Transparent = Color.FromArgb(0, 255, 255, 255);
        public static readonly Color AliceBlue = Color.FromArgb(255, 240, 248, 255);
        public static readonly Color SteelBlue = Color.FromArgb(255, 70, 130, 180);
        public static readonly Color DarkCyan = Color.FromArgb(255, 0, 139, 139);
        public static readonly Color Wheat = Color.FromArgb(255, 245, 222, 179);
    }
}
