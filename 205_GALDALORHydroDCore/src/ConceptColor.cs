using System;
using System.Globalization;
using CommonsColor = GALDALOR.Commons.Graphics.Color;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    /// <summary>
    /// The colour a concept stores (a property value, serialized as "#AARRGGBB"); it converts to and from the colours
    /// of the graphics libraries. It stands here and not in the concept core assembly, whose own files name the
    /// graphics colour as <c>Color</c> inside this namespace.
    /// </summary>
    [Serializable]
    public struct Color : IEquatable<Color>
    {
        public Color(byte a, byte r, byte g, byte b)
        {
            this.A = a;
            this.R = r;
            this.G = g;
            this.B = b;
        }

        public byte A { get; set; }

        public byte R { get; set; }

        public byte G { get; set; }

        public byte B { get; set; }

        public static Color FromArgb(byte a, byte r, byte g, byte b) => new Color(a, r, g, b);

        public static Color Parse(string value) => CommonsColor.Parse(value);

        public string ToHexString() => string.Format(CultureInfo.InvariantCulture, "#{0:X2}{1:X2}{2:X2}{3:X2}", this.A, this.R, this.G, this.B);

        public override string ToString() => this.ToHexString();

        public bool Equals(Color other) => this.A == other.A && this.R == other.R && this.G == other.G && this.B == other.B;

        public override bool Equals(object obj) => obj is Color other && this.Equals(other);

        public override int GetHashCode() => (this.A << 24) | (this.R << 16) | (this.G << 8) | this.B;

        public static bool operator ==(Color a, Color b) => a.Equals(b);

        public static bool operator !=(Color a, Color b) => !a.Equals(b);

        public static implicit operator CommonsColor(Color c) => CommonsColor.FromArgb(c.A, c.R, c.G, c.B);

        public static implicit operator Color(CommonsColor c) => new Color(c.A, c.R, c.G, c.B);
    }
}
