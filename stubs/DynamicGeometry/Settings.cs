// Stand-in for the DynamicGeometry library (interactive geometry drawing): its settings object, whose snap
// tolerance the PDF canvas (part 120) reads when snapping the pointer to drawn lines, and which snaps the
// figure draggers do.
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

        public bool EnableSnapToCenter { get; set; } = true;

        public bool EnableSnapToGrid { get; set; } = true;

        public bool EnableSnapToLine { get; set; } = true;

        public bool EnableSnapToPoint { get; set; } = true;

        public bool EnableSnapToStiff { get; set; } = true;

        /// <summary>The view model of the snap settings, for the snap buttons of a drawing's view.</summary>
        public SnapViewModel SnapVM => _snapVM ?? (_snapVM = new SnapViewModel(this));

        private SnapViewModel _snapVM;

        /// <summary>Whether the behaviours' hint texts are kept from showing.</summary>
        public bool HideHints { get; set; }

        /// <summary>Whether a selected point is drawn larger.</summary>
        public static bool ChangePointAppearanceWhenSelected { get; set; } = true;

        /// <summary>The drawing being edited.</summary>
        public static Drawing CurrentDrawing { get; set; }
    }

    /// <summary>The snap settings a drawing's view binds its snap buttons to.</summary>
    public class SnapViewModel
    {
        public SnapViewModel(Settings settings) => Settings = settings;

        public Settings Settings { get; }
    }
}
