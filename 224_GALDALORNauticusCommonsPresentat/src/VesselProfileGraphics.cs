/*
 * Holds vessel side-profile outlines as WPF path-markup strings, plus a settable CurrentProfile
 * that starts as the tanker outline.
 */
using System.Windows;

namespace GALDALOR.Nauticus.Commons.PresentationCore
{
    public static class VesselProfileGraphics
    {
        /// <summary>
        /// Path mini-language: M moves, V and H draw vertical and horizontal lines, C draws cubic
        /// Béziers, L draws lines and Z closes; coordinates span about 725 by 75 units.
        /// </summary>
        public const string Profile_Tanker = @"M -20,75 V 52 C 19,45 32,28 12,18 V 12 C 25,0 35,0 55,0 H 690 C 725,0 725,10 725,20 " +
                                            " C 725,29 719,34 708,35  C 700,37 698,44 705,52 L 725,75  Z";

        public const string Profile_HSLC = @"M 0,75 V 0  H 675 L 725,75 Z";

        public const string Profile_RUNAV = @"M 0,75 V 0  H 675 L 725,75 Z";

        public const string Profile_RUYACHT = @"M 0,75 V 0  H 675 L 725,75 Z";

        public static string CurrentProfile { get; set; } = Profile_Tanker;

    }
}
