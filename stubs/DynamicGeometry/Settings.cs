// Stand-in for the DynamicGeometry library (interactive geometry drawing): only its settings object,
// whose snap tolerance the PDF canvas (part 120) reads when snapping the pointer to drawn lines.
namespace DynamicGeometry
{
    /// <summary>
    /// Application-wide drawing settings, one shared instance.
    /// </summary>
    public class Settings
    {
        public static Settings Instance { get; } = new Settings();

        /// <summary>
        /// How close the pointer must come to a line, in drawing units, to snap onto it.
        /// </summary>
        public double SnapTolerance { get; set; } = 8;
    }
}
