/*
 * Shared presentation constants: the default layout resource name and the shell window scale
 * bounds, 0.5 to 4.
 */
namespace GALDALOR.Belvara.Commons.Workbench.UI
{
    public static class PresentationConstants
    {
        public const string DefaultLayout = "Layouts.DefaultLayout.Actipro.xml";
        public const double MaximumShellWindowScale = 4d;
        public const double MinimumShellWindowScale = 0.5;
    }
}
