/*
 * Holds shared presentation constants: a default layout resource name and the lower and upper
 * shell window scale limits.
 */
namespace GALDALOR.Sesam.Commons.Workbench.UI
{
	public static class PresentationConstants
	{
		#region Constants and Fields

		public const string DefaultLayout = "Layouts.DefaultLayout.Actipro.xml";

		public const double MaximumShellWindowScale = 4.0;

		public const double MinimumShellWindowScale = 0.5;

		#endregion
	}
}
