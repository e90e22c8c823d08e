using System.Collections.Concurrent;
using System.Text;
using GALDALOR.Commons.Plugin.Interfaces;

namespace GALDALOR.Commons.Plugin.Model
{
	/// <summary>
	/// Global symbol for import operation where model is getting opened and invovlves commonly use functionality
	/// </summary>
	public class ImportOptions
	{
		/// <summary>
		/// Global flag the indicate whereas the model is getting impoted from external source into current active model
		/// </summary>
		public static bool IsImporting { get; set; }
		/// <summary>
		/// All import settings are static and process-wide, so they must be reset before each
		/// import.
		/// </summary>
		public static bool IsResourceImporting { get; set; }
		public static bool MergeWithExistingModel { get; set; }
		/// <summary>
		/// General ship data, like draughts, might be of little importance
		/// </summary>
		public static bool IncludeGeneralShipData { get; set; } = false;
		public static bool IncludeFrameTable { get; set; } = false;
		public static bool IncludeYZGrid { get; set; } = false;
		public static bool IncludeMainStructuralArrangement { get; set; } = false;
		public static bool IncludeStructuralModel { get; set; } = true;
		public static bool IncludeCompartmentModel { get; set; } = false;
		/// <summary>
		/// Including all the plates of the structures
		/// </summary>
		public static bool IncludePlates { get; set; } = true;
		/// <summary>
		/// Including all the stiffeners of the structures
		/// </summary>
		public static bool IncludeStiffeners { get; set; } = true;
		public static bool IncludeCutouts { get; set; } = true;
		public static bool IncludeBrackets { get; set; } = true;
		public static bool IncludeLugsSmallPlatesEtc { get; set; } = true;
		public static bool IncludeRegionOnly { get; set; } = false;
		/// <summary>
		/// The defaults cover every position, so the region limits have no effect until they are
		/// set.
		/// </summary>
		public static double RegionStartInM { get; set; } = double.MinValue;
		public static double RegionEndInM { get; set; } = double.MaxValue;
		public static bool IncludeSB { get; set; } = true;
		public static bool IncludePort { get; set; } = true;
		public static bool IncludeEndConsSlotsAndGenData { get; set; } = true;
		public static bool UseStiffenerLimit { get; set; } = false;
		public static bool UseOuterContourForSmallPanels { get; set; } = false;
		public static bool UseOuterContourForSmallPlating { get; set; } = true;

		public static bool ExcludeShell { get; set; }
		public static bool ExcludeDeckStructures { get; set; }
		public static bool ExcludeTransStructures { get; set; }
		public static bool ExcludeLongStructures { get; set; }
		public static bool ExcludeUndefinedStructures { get; set; }
		public static double ValidationTolerance { get; set; }

		/// <summary>
		/// These lists are shared and never cleared here, so entries persist across imports.
		/// </summary>
		public static List<IExternalReference> IncludedPanels { get; set; } = new List<IExternalReference>();
		public static List<IExternalReference> ReferencedPanels { get; set; } = new List<IExternalReference>();
		public static bool DisplayOuterContours { get; set; } = false;
		public static bool DisplayLimits { get; set; } = false;
		public static bool DisplaySeams { get; set; } = false;
		public static bool DisplayFaceBoundaryCurves { get; set; } = false;
		public static bool DisplayFaceEdges { get; set; } = false;
		
		/// <summary>
		/// Import shaping file data only
		/// </summary>
		public static bool SkipGeometryData { get; set; } = false;
		/// <summary>
		/// Read using new importer that uses xml reader when reading from file, no faster, but can read much bigger models
		/// </summary>
		public static bool UseXmlReader { get; set; } = false;

		// Used to control if imported surface objects profile will be offseted by thickness
		// Will set to true by default for legacy features (e.g. molded->outer contour)
		public static bool OffsetProfileByMaterialThickness { get; set; } = true;
		// However if the model is loaded from crosssection level only, this setting should 
		// be set to false, since there is no profile information is available so the extra SK_BEND line won't be generated

		/// <summary>
		/// Hook for showing progress of the import operation in rough sense
		/// </summary>
		public static WorkspaceOpenProgressUpdate ProgressFunc { get; set; }
		public static DateTime StartTime { get; set; }
		private static readonly ConcurrentDictionary<string, int> _entries = new ConcurrentDictionary<string, int>();
		/// <summary>
		/// Total counts before the operation starts 
		/// </summary>
		public static int ProgressTotalCount { get; set; }
		/// <summary>
		/// The accumulated count
		/// </summary>
		public static int ProgressCurrentCount { get; set; }

		public static int PreCountPanel { get; set; }
		public static int PreCountPlate { get; set; }
		public static int PreCountBracket { get; set; }
		public static int PreCountStiffener { get; set; }
		public static int PreCountFlange { get; set; }
		public static int PreCountSurface { get; set; }
		public static int PreCountSurfacePatch { get; set; }
		public static int PreCountCutOut { get; set; }
		public static int PreCountCompartment { get; set; }

		public static int PostCountPanel { get; set; }
		public static int PostCountPlate { get; set; }
		public static int PostCountBracket { get; set; }
		public static int PostCountStiffener { get; set; }
		public static int PostCountFlange { get; set; }
		public static int PostCountSurface { get; set; }
		public static int PostCountSurfacePatch { get; set; }
		public static int PostCountCutOut { get; set; }
		public static int PostCountCompartment { get; set; }
        public static double PanelAreaThreshold { get; set; }

		/// <summary>
		/// Works like the export version: the text is total/current and the timing is unpadded
		/// minutes:seconds.
		/// </summary>
		public static void UpdateProgress(string currentType, string detailedDescription)
		{
			var elapsed = DateTime.Now - StartTime;
			ProgressCurrentCount++;
			var portion = ProgressTotalCount + "/" + ProgressCurrentCount;
			var elapsedString = elapsed.Minutes + ":" + elapsed.Seconds;

			// Each type counts from 0 on its first call, so the dump shows one less than the
			// number of updates.
			_entries.AddOrUpdate(currentType, 0, (key, val) => val + 1);

			ProgressFunc?.Invoke(ProgressTotalCount, ProgressCurrentCount, "", currentType, detailedDescription, portion,
				elapsedString);
		}
        
		/// <summary>
		/// Items are listed in dictionary order, each followed by ", ", the last one included.
		/// </summary>
		public static string DumpEntriesString()
		{
			var sb = new StringBuilder();
			foreach (var pair in _entries)
			{
				sb.Append(pair.Key + ": " + pair.Value + ", ");
			}

			return sb.ToString();
		}

        public static bool GenerateSiInput { get; set; }

        public static string SiInputFilePath { get; set; }
    }
}
