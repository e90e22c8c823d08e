/*
 * Holds process-wide viewer display settings as static properties, plus the string keys under
 * which they are named in preferences. The static constructor assigns defaults before any member
 * is first used; properties it does not set start at their type defaults, e.g. ShowShrunkObjects
 * false, UserBackgroundColor null and LegendNumberOFEntries 0. Each colour has a companion Text
 * property holding its hex string, computed once from the default colour. Setting a colour later
 * does not update its text, so callers must keep the pair in step.
 */
using OBBEBEX.One.Geometry;
using OBBEBEX.One.Graphics;


namespace GALDALOR.Commons.Plugin.Model
{
	public class DisplayOptions
	{
		/// <summary>
		/// Keys are the literal strings, which can differ from the property names, e.g.
		/// ShowTopologyPreferencesKey is "ShowTopology3DModel"; renaming a constant does not change
		/// the stored key.
		/// </summary>
		public const string ShowCompartments3DModelPreferencesKey = "ShowCompartments3DModel";
		public const string ShowTopologyPreferencesKey = "ShowTopology3DModel";
		public const string ShowOwnerSurfacesPreferencesKey = "ShowOwnerSurfaces";
		public const string ShowGraphicsMeshLinesPreferencesKey = "ShowGraphicsMeshLines";

		public const string ShowGradientBackgroundPreferencesKey = "GradientBackground";
		public const string ViewerTopColorPreferencesKey = "ViewerTopColor";
		public const string ViewerBottomColorPreferencesKey = "ViewerBottomColor";
		public const string ViewerBottomColorTextPreferencesKey = "ViewerBottomColorText";
		public const string ViewerTopColorTextPreferencesKey = "ViewerTopColorText";
		public const string SurfaceColorPreferencesKey = "SurfaceColor";
		public const string LineColorPreferencesKey = "LineColor";
		public const string SurfaceColorTextPreferencesKey = "SurfaceColorText";
		public const string LineColorTextPreferencesKey = "LineColorText";
		public const string BoundaryCurveLineColorPreferencesKey = "BoundaryCurveLineColor";
		public const string BoundaryCurveLineColorTextPreferencesKey = "BoundaryCurveLineColorText";
		public const string BoundaryCurveLineThicknessPreferencesKey = "BoundaryCurveLineThickness";

		public const string PlateColorPreferencesKey = "PlateColor";
		public const string PlateColorTextPreferencesKey = "PlateColorText";
		public const string StiffenerColorPreferencesKey = "StiffenerColor";
		public const string StiffenerColorTextPreferencesKey = "StiffenerColorText";

		public const string TessellatorTypePreferencesKey = "TessellatorType";
		public const string TessellationOverallAccuracyPreferencesKey = "TessellationOverallAccuracy";
		public const string TessellationCurvatureAccuracyPreferencesKey = "TessellationCurvatureAccuracy";

		static DisplayOptions()
		{
			ShowGraphicsMeshLines = false;
			ShowTopology = false;
			ShowOwnerSurfaces = false;
			ShowDetailedGraphics = false;

			GradientBackground = false;
			ViewerBottomColor = Colors.AliceBlue;
			// Top equals bottom, so the background looks uniform even when GradientBackground is
			// turned on, until one of the colours is changed.
			ViewerTopColor = ViewerBottomColor;

			// The text values are derived after the colours are assigned; moving these lines above
			// the assignments would read default Color values.
			ViewerTopColorText = ViewerTopColor.ToHexString();
			ViewerBottomColorText = ViewerBottomColor.ToHexString();

			//It's the color of the panel's color
			SurfaceColor = Colors.SteelBlue;
			//It's the color of the surface lines of the entire area
			LineColor = Colors.DarkCyan;

			LineColorText = LineColor.ToHexString();
			SurfaceColorText = SurfaceColor.ToHexString();

			BoundaryCurveLineColor = Colors.Black;
			BoundaryCurveLineColorText = BoundaryCurveLineColor.ToHexString();
			BoundaryCurveLineThickness = 0;

			PlateColor = Color.FromRgb(200, 230, 240);
			PlateColorText = PlateColor.ToHexString();
			StiffenerColor = Colors.Wheat;
			StiffenerColorText = StiffenerColor.ToHexString();

			// The tessellator is stored as the enum's description string, not as the enum value
			// itself.
			TessellatorType = TessellatorTypeEnum.Triangle.GetDescription();
			TessellationOverallAccuracy = 0.5;
			TessellationCurvatureAccuracy = 0.5;
		}

		/// <summary>
		/// These are plain auto-properties with no change notification, so readers only see a new
		/// value the next time they read it.
		/// </summary>
		public static bool ShowGraphicsMeshLines { get; set; }
		public static bool ShowTopology { get; set; }
		public static bool ShowOwnerSurfaces { get; set; }
		public static bool ShowShrunkObjects { get; set; }
		public static bool ShowDetailedGraphics { get; set; }
		public static Point3D CenterDetailedView { get; set; }
		public static double SizeOfDetailedViewInM { get; set; }
		public static bool GradientBackground { get; set; }
		public static Color ViewerTopColor { get; set; }
		public static Color ViewerBottomColor { get; set; }
		public static string ViewerTopColorText { get; set; }
		public static string ViewerBottomColorText { get; set; }
		public static Color SurfaceColor { get; set; }
		public static Color LineColor { get; set; }
		public static string LineColorText { get; set; }
		public static string SurfaceColorText { get; set; }
		public static bool ShowDepotInTree { get; set; }
		/// <summary>
		/// Nullable, and null until assigned, since the static constructor leaves it unset.
		/// </summary>
		public static Color? UserBackgroundColor { get; set; }
		public static double MinScantlingsDistanceMm { get; set; }

		public static Color BoundaryCurveLineColor { get; set; }
		public static string BoundaryCurveLineColorText { get; set; }
		public static double BoundaryCurveLineThickness { get; set; }

		public static Color PlateColor { get; set; }
		public static string PlateColorText { get; set; }
		public static Color StiffenerColor { get; set; }
		public static string StiffenerColorText { get; set; }

		public static string TessellatorType { get; set; }
		public static double TessellationOverallAccuracy { get; set; }
		public static double TessellationCurvatureAccuracy { get; set; }

		// Analysis legend option
		public static string LegendLocation { get; set; }
		public static bool LegendFrame { get; set; }
		public static string LegendBackgroundColour { get; set; }
		public static double FontSizeText { get; set; }
		public static int LegendNumberOFEntries { get; set; }
		public static string LegendPercentSteps { get; set; }

		/// <summary>
		/// Sets both accuracies to one value, e.g. 0.25 makes TessellationOverallAccuracy and
		/// TessellationCurvatureAccuracy both 0.25.
		/// </summary>
		public static void SetTessellationAccuracies(double accuracy)
		{
			TessellationOverallAccuracy = accuracy;
			TessellationCurvatureAccuracy = accuracy;
		}
	}
}
