using System.Drawing;

namespace GALDALOR.NMCP.ShaftAlignment.Model.Properties
{
    /// <summary>
    /// The drawings of the model's dialogs, read from PNGs embedded beside this file (Properties/Images/NAME.png);
    /// a drawing that is not embedded reads as no image.
    /// </summary>
    internal class Resources
    {
        internal static Bitmap LoadDirectionDefinition
        {
            get { return Load("LoadDirectionDefinition"); }
        }

        internal static Bitmap Load(string name)
        {
            var stream = typeof(Resources).Assembly.GetManifestResourceStream("GALDALOR.NMCP.ShaftAlignment.Model.Properties.Images." + name + ".png");
            return stream == null ? null : new Bitmap(stream);
        }
    }
}
