using System.Drawing;

namespace GALDALOR.Nauticus.Hull.CrossSection.Properties
{
    /// <summary>
    /// The 16x16 severity icons of the error list: a filled disc in the severity's colour.
    /// </summary>
    internal class Resources
    {
        internal static Bitmap CriticalT => Icon(Color.Red);

        internal static Bitmap WarningT => Icon(Color.Gold);

        internal static Bitmap InformationT => Icon(Color.RoyalBlue);

        private static Bitmap Icon(Color color)
        {
            Bitmap bitmap = new Bitmap(16, 16);
            using (Graphics g = Graphics.FromImage(bitmap))
            using (Brush brush = new SolidBrush(color))
            {
                g.FillEllipse(brush, 1, 1, 14, 14);
            }
            return bitmap;
        }
    }
}
