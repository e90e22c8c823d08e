using GALDALOR.BRIX.Basis;

namespace GALDALOR.BRIX
{
	/// <summary>
	/// Window title settings of the explorer and workflow windows, read from the app settings
	/// (both default to true).
	/// </summary>
	public static class BRIXExplorerConstants
	{
		public static bool ShowOfflineWindowTitle
		{
			get { return BxContext.GetBoolValueFromAppSettings("ShowOfflineWindowTitle", true); }
		}

		public static bool ShowBrixWindowTitle
		{
			get { return BxContext.GetBoolValueFromAppSettings("ShowBrixWindowTitle", true); }
		}
	}
}
