/*
 * Holds the main set of named colours as static readonly fields of the partial Colors class, each
 * created once through Color.FromArgb and shared by every caller. All pass 255 as the first
 * argument except Undefined, which is default(Color), and Automatic, which the view resolves
 * itself.
 */
namespace OBBEBEX.One.Graphics
{
    public static partial class Colors
    {
        /// <summary>
        /// These are readonly fields, not constants, so they cannot serve as optional-parameter
        /// defaults or switch case labels.
        /// </summary>
        public static readonly Color Red = Color.FromArgb(255, 255, 0, 0);
        public static readonly Color Yellow = Color.FromArgb(255, 255, 255, 0);
        public static readonly Color PapayaWhip = Color.FromArgb(255, 255, 239, 213);
        public static readonly Color DarkKhaki = Color.FromArgb(255, 189, 183, 107);
        public static readonly Color Aquamarine = Color.FromArgb(255, 127, 255, 212);
        public static readonly Color Blue = Color.FromArgb(255, 0, 0, 255);
        public static readonly Color Cyan = Color.FromArgb(255, 0, 255, 255);
        public static readonly Color Pink = Color.FromArgb(255, 255, 192, 203);
        public static readonly Color OrangeRed = Color.FromArgb(255, 255, 69, 0);
        public static readonly Color LightBlue = Color.FromArgb(255, 173, 216, 230);
        public static readonly Color DarkGoldenrod = Color.FromArgb(255, 184, 134, 11);
        public static readonly Color Bisque = Color.FromArgb(255, 255, 228, 196);
        /// <summary>
        /// Aqua and Cyan are built from the same arguments, so they are two names for one colour
        /// value.
        /// </summary>
        public static readonly Color Aqua = Color.FromArgb(255, 0, 255, 255);
        public static readonly Color YellowGreen = Color.FromArgb(255, 154, 205, 50);
        public static readonly Color Violet = Color.FromArgb(255, 238, 130, 238);
        public static readonly Color Turquoise = Color.FromArgb(255, 64, 224, 208);
        public static readonly Color PaleGreen = Color.FromArgb(255, 152, 251, 152);
        public static readonly Color Ivory = Color.FromArgb(255, 255, 255, 240);
        public static readonly Color HotPink = Color.FromArgb(255, 255, 105, 180);
        public static readonly Color Honeydew = Color.FromArgb(255, 240, 255, 240);
        public static readonly Color GreenYellow = Color.FromArgb(255, 173, 255, 47);
        public static readonly Color Green = Color.FromArgb(255, 0, 128, 0);
        public static readonly Color GhostWhite = Color.FromArgb(255, 248, 248, 255);
        public static readonly Color Gainsboro = Color.FromArgb(255, 220, 220, 220);
        public static readonly Color DarkGreen = Color.FromArgb(255, 0, 100, 0);
        public static readonly Color DarkBlue = Color.FromArgb(255, 0, 0, 139);
        /// <summary>
        /// C# leaves unspecified the order between field initializers in different partial files,
        /// so these initializers refer to no other field.
        /// </summary>
        public static readonly Color BlueViolet = Color.FromArgb(255, 138, 43, 226);

        /// <summary>
        /// No color: all channels zero, the value of an unset <see cref="Color"/>.
        /// </summary>
        public static readonly Color Undefined = default(Color);

        /// <summary>
        /// Undefined and Automatic are the only entries not built with first argument 255; they
        /// differ from each other in their arguments, not just in name.
        /// </summary>
        public static readonly Color White = Color.FromArgb(255, 255, 255, 255);

        /// <summary>
        /// Chosen by the view: stands for a colour the renderer picks (for example one contrasting with the background).
        /// </summary>
        public static readonly Color Automatic = Color.FromArgb(0, 0, 0, 1);

        public static readonly Color BurlyWood = Color.FromArgb(255, 222, 184, 135);
        public static readonly Color CadetBlue = Color.FromArgb(255, 95, 158, 160);
        public static readonly Color Coral = Color.FromArgb(255, 255, 127, 80);
        public static readonly Color DarkGray = Color.FromArgb(255, 169, 169, 169);
        public static readonly Color DarkOliveGreen = Color.FromArgb(255, 85, 107, 47);
        public static readonly Color DarkOrange = Color.FromArgb(255, 255, 140, 0);
        public static readonly Color Gray = Color.FromArgb(255, 128, 128, 128);
        public static readonly Color IndianRed = Color.FromArgb(255, 205, 92, 92);
        public static readonly Color LawnGreen = Color.FromArgb(255, 124, 252, 0);
        public static readonly Color Navy = Color.FromArgb(255, 0, 0, 128);
        public static readonly Color Orange = Color.FromArgb(255, 255, 165, 0);
        public static readonly Color Orchid = Color.FromArgb(255, 218, 112, 214);
        public static readonly Color PaleTurquoise = Color.FromArgb(255, 175, 238, 238);
        public static readonly Color Purple = Color.FromArgb(255, 128, 0, 128);
        public static readonly Color SandyBrown = Color.FromArgb(255, 244, 164, 96);
        public static readonly Color SeaGreen = Color.FromArgb(255, 46, 139, 87);
        public static readonly Color SkyBlue = Color.FromArgb(255, 135, 206, 235);
        public static readonly Color SpringGreen = Color.FromArgb(255, 0, 255, 127);
        public static readonly Color Teal = Color.FromArgb(255, 0, 128, 128);
        public static readonly Color Thistle = Color.FromArgb(255, 216, 191, 216);
        public static readonly Color Tomato = Color.FromArgb(255, 255, 99, 71);
        public static readonly Color Indigo = Color.FromArgb(255, 75, 0, 130);
        public static readonly Color Brown = Color.FromArgb(255, 165, 42, 42);
    }
}
