/*
 * An immutable ARGB color value that round-trips through hex text. Two colors compare equal
 * exactly when all four bytes match. The hash packs those four bytes into one int, so equal colors
 * always hash alike. The three-byte constructor and FromRgb give full opacity, with A = 255.
 */
using System;
using System.Globalization;

namespace GALDALOR.Commons.Graphics
{
    /// <summary>
    /// A color of alpha, red, green and blue bytes.
    /// </summary>
    public struct Color : IEquatable<Color>
    {
        public Color(byte r, byte g, byte b)
            : this(255, r, g, b)
        {
        }

        public Color(byte a, byte r, byte g, byte b)
        {
            A = a;
            R = r;
            G = g;
            B = b;
        }

        public byte A { get; private set; }
        public byte R { get; private set; }
        public byte G { get; private set; }
        public byte B { get; private set; }

        /// <summary>
        /// Opacity from 0 (transparent) to 1 (opaque).
        /// </summary>
        public double Alpha
        {
            // For example, A = 128 gives about 0.502.
            get { return A / 255.0; }
        }

        public static Color FromArgb(byte a, byte r, byte g, byte b)
        {
            return new Color(a, r, g, b);
        }

        public static Color FromRgb(byte r, byte g, byte b)
        {
            return new Color(r, g, b);
        }

        /// <summary>
        /// Reads "#AARRGGBB" or "#RRGGBB" (opaque), the leading # optional.
        /// </summary>
        public static Color Parse(string value)
        {
            // TrimStart removes every leading #, not just one. A six-digit value is padded with
            // FF: "#102030" becomes "FF102030", which is read as A 255, R 0x10, G 0x20 and B 0x30.
            var hex = value.Trim().TrimStart('#');
            if (hex.Length == 6)
            {
                hex = "FF" + hex;
            }

            if (hex.Length != 8)
            {
                throw new FormatException("Not a color: " + value);
            }

            // Non-hex characters make uint.Parse throw a FormatException. A null value throws on
            // Trim before any check is reached.
            uint argb = uint.Parse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            return new Color((byte)(argb >> 24), (byte)(argb >> 16), (byte)(argb >> 8), (byte)argb);
        }

        /// <summary>
        /// Writes the color as "#AARRGGBB", which <see cref="Parse"/> reads back.
        /// </summary>
        public string ToHexString()
        {
            return string.Format(CultureInfo.InvariantCulture, "#{0:X2}{1:X2}{2:X2}{3:X2}", A, R, G, B);
        }

        public bool Equals(Color other)
        {
            return A == other.A && R == other.R && G == other.G && B == other.B;
        }

        public override bool Equals(object obj)
        {
            return obj is Color && Equals((Color)obj);
        }

        public override int GetHashCode()
        {
            // Each byte is shifted into its own 8-bit slot, so distinct colors give distinct
            // hashes. An A of 128 or more sets the sign bit and gives a negative value.
            return (A << 24) | (R << 16) | (G << 8) | B;
        }

        public override string ToString()
        {
            return ToHexString();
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
}
