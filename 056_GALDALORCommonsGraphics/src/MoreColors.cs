/*
 * Adds more named colors to the same static class, each opaque with alpha 255 and built from its
 * red, green and blue channels. None of these fields reads another, so the order in which the
 * partial declarations are initialized does not matter.
 */
namespace GALDALOR.Commons.Graphics
{
    public static partial class Colors
    {
        public static readonly Color AliceBlue = Color.FromArgb(255, 240, 248, 255);
        /// <summary>
        /// Aqua holds exactly the same channels as Cyan; the two are separate fields with equal
        /// values.
        /// </summary>
        public static readonly Color Aqua = Color.FromArgb(255, 0, 255, 255);
        public static readonly Color Bisque = Color.FromArgb(255, 255, 228, 196);
        public static readonly Color BurlyWood = Color.FromArgb(255, 222, 184, 135);
        public static readonly Color CadetBlue = Color.FromArgb(255, 95, 158, 160);
        public static readonly Color Coral = Color.FromArgb(255, 255, 127, 80);
        public static readonly Color DarkOliveGreen = Color.FromArgb(255, 85, 107, 47);
        public static readonly Color DarkOrange = Color.FromArgb(255, 255, 140, 0);
        public static readonly Color Honeydew = Color.FromArgb(255, 240, 255, 240);
        public static readonly Color HotPink = Color.FromArgb(255, 255, 105, 180);
        public static readonly Color IndianRed = Color.FromArgb(255, 205, 92, 92);
        public static readonly Color LawnGreen = Color.FromArgb(255, 124, 252, 0);
        public static readonly Color LightBlue = Color.FromArgb(255, 173, 216, 230);
        public static readonly Color Navy = Color.FromArgb(255, 0, 0, 128);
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
        public static readonly Color Turquoise = Color.FromArgb(255, 64, 224, 208);
        /// <summary>
        /// With these values LightGray (211) is lighter than DarkGray (169), and DarkGray is
        /// lighter than Gray (128), so the names do not rank brightness.
        /// </summary>
        public static readonly Color LightGray = Color.FromArgb(255, 211, 211, 211);
    }
}
