using System.Collections.Concurrent;
using GALDALOR.Commons.Plugin.Interfaces;

namespace GALDALOR.Commons.Plugin.Model
{
	/// <summary>
	/// Global symbol for export operation and commonly used functionality
	/// </summary>
	public class ExportOptions
	{
		/// <summary>
		/// Static state shared by all exports, so overlapping exports would mix their counters.
		/// </summary>
		public static bool IsExporting { get; set; }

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

		/// <summary>
		/// The caller sets StartTime and ProgressTotalCount first; portion is total before current,
		/// e.g. 40 total after the 3rd call gives "40/3".
		/// </summary>
		public static void UpdateProgress(string currentType, string detailedDescription)
		{
			var elapsed = DateTime.Now - StartTime;
			ProgressCurrentCount++;
			var portion = ProgressTotalCount + "/" + ProgressCurrentCount;
			// Minutes and seconds are not padded, so 1 min 5 s shows as "1:5", and whole hours are
			// dropped.
			var elapsedString = elapsed.Minutes + ":" + elapsed.Seconds;

			// The first call per type stores 0, so the stored value is one less than the number of
			// calls.
			_entries.AddOrUpdate(currentType, 0, (key, val) => val + 1);

			ProgressFunc?.Invoke(ProgressTotalCount, ProgressCurrentCount, "", currentType, detailedDescription, portion,
				elapsedString);
		}
	}
}
