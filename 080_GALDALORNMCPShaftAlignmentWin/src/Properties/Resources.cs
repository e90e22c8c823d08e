/*
 * Serves the window's icons and script texts straight from resources embedded in the assembly.
 * Every image property calls Load, which builds the resource name from the icon name and creates a
 * new Bitmap on each access. ResourceManager is replaced by a subclass whose GetString reads the
 * embedded script with that name, so string lookups return whole script texts.
 */
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Resources;

namespace GALDALOR.NMCP.ShaftAlignment.Win.Properties
{
    /// <summary>
    /// The window's icons and example crankshaft scripts, read from files embedded beside this file
    /// (Properties/Images/NAME.png, Properties/Scripts/NAME.js); one that is not embedded reads as
    /// no image or no text.
    /// </summary>
    internal class Resources
    {
        /// <summary>
        /// Any GetString call made through this manager goes to EmbeddedScripts and never to a
        /// resource table.
        /// </summary>
        internal static ResourceManager ResourceManager { get; } = new EmbeddedScripts();

        internal static Bitmap ArrowDown => Load("ArrowDown");
        internal static Bitmap ArrowUp => Load("ArrowUp");
        internal static Bitmap BearingDoubleSlopeIcon => Load("BearingDoubleSlopeIcon");
        internal static Bitmap Diesel_engine_256 => Load("Diesel_engine_256");
        internal static Bitmap Propeller_hide => Load("Propeller_hide");
        internal static Bitmap Run => Load("Run");
        internal static Bitmap _new => Load("new");
        internal static Bitmap btnShowToolTip => Load("btnShowToolTip");
        internal static Bitmap load => Load("load");
        internal static Bitmap save => Load("save");
        internal static Bitmap sort => Load("sort");

        internal static Bitmap Load(string name)
        {
            var stream = typeof(Resources).Assembly.GetManifestResourceStream("GALDALOR.NMCP.ShaftAlignment.Win.Properties.Images." + name + ".png");
            // A missing resource gives null instead of an exception. A call that does find the
            // resource builds a new Bitmap each time.
            return stream == null ? null : new Bitmap(stream);
        }

        private class EmbeddedScripts : ResourceManager
        {
            /// <summary>
            /// The culture argument is ignored, so every culture gets the same script text, and a
            /// missing script gives null.
            /// </summary>
            public override string GetString(string name, CultureInfo culture)
            {
                var stream = typeof(Resources).Assembly.GetManifestResourceStream("GALDALOR.NMCP.ShaftAlignment.Win.Properties.Scripts." + name + ".js");
                if (stream == null)
                    return null;
                using (var reader = new StreamReader(stream))
                    return reader.ReadToEnd();
            }
        }
    }
}
