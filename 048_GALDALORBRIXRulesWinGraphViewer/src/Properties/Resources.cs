using System.Drawing;

namespace GALDALOR.BRIX.Rules.Win.GraphViewer.Properties
{
    /// <summary>
    /// The context-menu images, embedded beside this file as PNGs and read from the assembly.
    /// </summary>
    internal class Resources
    {
        internal static Bitmap search
        {
            get { return Load("search"); }
        }

        internal static Bitmap search4doc
        {
            get { return Load("search4doc"); }
        }

        internal static Bitmap printer
        {
            get { return Load("printer"); }
        }

        private static Bitmap Load(string name)
        {
            using (var stream = typeof(Resources).Assembly.GetManifestResourceStream("GALDALOR.BRIX.Rules.Win.GraphViewer.Properties." + name + ".png"))
            {
                return new Bitmap(stream);
            }
        }
    }
}
