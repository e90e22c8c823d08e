/*
 * Holds parse settings as static properties, so one set of values is shared by all code that reads
 * them. Outside code can't set them one by one; it can only apply one of the two presets below,
 * and the last preset called decides the values.
 */
namespace GALDALOR.Commons.SurfaceGeometry.Parser
{
    public class ParserOptions
    {
        public static bool IncludeRooms { get; private set; } = true;
        public static bool IncludeFacetSurface { get; private set; } = true;
        public static bool IncludeCylinderSurface { get; private set; } = true;
        public static bool IncludeConnectionSurface { get; private set; } = true;
        public static bool IncludeSurfaceObject { get; private set; } = true;

        public static string SurfaceNameFilter { get; private set; }

        /// <summary>
        /// Turns every include flag back on; SurfaceNameFilter keeps whatever value it already had.
        /// </summary>
        public static void ParseAll()
        {
            ParserOptions.IncludeRooms = true;
            ParserOptions.IncludeFacetSurface = true;
            ParserOptions.IncludeCylinderSurface = true;
            ParserOptions.IncludeConnectionSurface = true;
            ParserOptions.IncludeSurfaceObject = true;
        }

        /// <summary>
        /// Sets a fixed SurfaceNameFilter and turns every include flag off.
        /// </summary>
        public static void ParseOuterShellSurfaces()
        {
            ParserOptions.SurfaceNameFilter = "HULLA; HULLM; HULLF";
            ParserOptions.IncludeRooms = false;
            ParserOptions.IncludeFacetSurface = false;
            ParserOptions.IncludeCylinderSurface = false;
            ParserOptions.IncludeConnectionSurface = false;
            ParserOptions.IncludeSurfaceObject = false;
        }
    }
}
