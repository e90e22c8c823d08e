using System.Drawing;

namespace GALDALOR.NMCP.TorsionalVibration.Win.Properties
{
    /// <summary>
    /// The window's button pictures, read from files embedded beside this file (Properties/Images/NAME.png);
    /// one that is not embedded reads as no image.
    /// </summary>
    internal class Resources
    {
        internal static Bitmap _new => Load("new");
        internal static Bitmap export1 => Load("export1");
        internal static Bitmap group => Load("group");
        internal static Bitmap sort => Load("sort");
        internal static Bitmap Run => Load("Run");
        internal static Bitmap btnFind => Load("btnFind");
        internal static Bitmap btnReplace => Load("btnReplace");
        internal static Bitmap GenerateScript => Load("GenerateScript");
        internal static Bitmap save => Load("save");
        internal static Bitmap Report_Template_256 => Load("Report_Template_256");
        internal static Bitmap btnPrint => Load("btnPrint");

        internal static Bitmap Load(string name)
        {
            var stream = typeof(Resources).Assembly.GetManifestResourceStream("GALDALOR.NMCP.TorsionalVibration.Win.Properties.Images." + name + ".png");
            return stream == null ? null : new Bitmap(stream);
        }
    }
}
