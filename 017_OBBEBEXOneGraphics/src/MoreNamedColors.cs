/*
 * Adds further named colours to the partial Colors class; each is a static readonly field built
 * once with Color.FromArgb, with first argument 255 like the other opaque named colours.
 */
namespace OBBEBEX.One.Graphics
{
    public static partial class Colors
    {
        public static readonly Color DarkRed = Color.FromArgb(255, 139, 0, 0);
        public static readonly Color LightGray = Color.FromArgb(255, 211, 211, 211);
        public static readonly Color LightSteelBlue = Color.FromArgb(255, 176, 196, 222);
        public static readonly Color LightYellow = Color.FromArgb(255, 255, 255, 224);
        public static readonly Color OliveDrab = Color.FromArgb(255, 107, 142, 35);
        public static readonly Color Tan = Color.FromArgb(255, 210, 180, 140);
        public static readonly Color WhiteSmoke = Color.FromArgb(255, 245, 245, 245);
        public static readonly Color DarkMagenta = Color.FromArgb(255, 139, 0, 139);
    }
}
