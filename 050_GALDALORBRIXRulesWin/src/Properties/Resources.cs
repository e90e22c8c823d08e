/*
 * Each property reads a PNG embedded in the assembly, whose resource name is the namespace prefix,
 * then the property name, then ".png". Nothing is cached, so every read decodes the resource again
 * and returns a new Bitmap that belongs to the caller. Property names must match the embedded
 * names exactly, letter case included.
 */
using System.Drawing;

namespace GALDALOR.BRIX.Rules.Win.Properties
{
    /// <summary>
    /// The toolbar and tab images, embedded beside this file as PNGs and read from the assembly.
    /// </summary>
    internal class Resources
    {
        internal static Bitmap ActualSizeHS
        {
            get { return Load("ActualSizeHS"); }
        }

        internal static Bitmap ButtonClose_Hover
        {
            get { return Load("ButtonClose_Hover"); }
        }

        internal static Bitmap ButtonClose_Normal
        {
            get { return Load("ButtonClose_Normal"); }
        }

        internal static Bitmap ButtonClose_Pressed
        {
            get { return Load("ButtonClose_Pressed"); }
        }

        internal static Bitmap DeleteHS
        {
            get { return Load("DeleteHS"); }
        }

        internal static Bitmap PageUpHS
        {
            get { return Load("PageUpHS"); }
        }

        internal static Bitmap PrintHS
        {
            get { return Load("PrintHS"); }
        }

        internal static Bitmap PrintPreviewHS
        {
            get { return Load("PrintPreviewHS"); }
        }

        internal static Bitmap saveHS
        {
            get { return Load("saveHS"); }
        }

        internal static Bitmap arrow_in
        {
            get { return Load("arrow_in"); }
        }

        internal static Bitmap arrow_join
        {
            get { return Load("arrow_join"); }
        }

        internal static Bitmap navigate_back
        {
            get { return Load("navigate_back"); }
        }

        internal static Bitmap navigate_forward
        {
            get { return Load("navigate_forward"); }
        }

        internal static Bitmap page_white_edit
        {
            get { return Load("page_white_edit"); }
        }

        internal static Bitmap zoom_in
        {
            get { return Load("zoom_in"); }
        }

        internal static Bitmap zoom_out
        {
            get { return Load("zoom_out"); }
        }

        private static Bitmap Load(string name)
        {
            // For example, zoom_in reads "GALDALOR.BRIX.Rules.Win.Properties.zoom_in.png". An
            // unknown name gives a null stream, and the Bitmap constructor then throws.
            using (var stream = typeof(Resources).Assembly.GetManifestResourceStream("GALDALOR.BRIX.Rules.Win.Properties." + name + ".png"))
            {
                return new Bitmap(stream);
            }
        }
    }
}
