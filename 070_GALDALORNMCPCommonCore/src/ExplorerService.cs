using System.Threading.Tasks;

namespace GALDALOR.NMCP.Common.Core
{
    /// <summary>
    /// Lets tools reach the explorer: the calculation tag the explorer view sets, activation through
    /// the registered IExplorerController, and status texts through the registered IMainWindow.
    /// Without a registered controller or window the calls do nothing.
    /// </summary>
    public static class ExplorerService
    {
        private static object _calculationTag;

        private static IExplorerController Controller => ServiceContainer.Current?.GetObject<IExplorerController>();

        private static IMainWindow MainWindow => ServiceContainer.Current?.GetObject<IMainWindow>();

        public static object GetCalculationTag() => _calculationTag;

        public static void SetCalculationTag(object tag) => _calculationTag = tag;

        public static void ActivateCalculation(string calcOID) => Controller?.ActivateCalculation(calcOID);

        public static Task ActivateCalculationAsync(string calcOID) => Controller?.ActivateCalculationAsync(calcOID) ?? Task.FromResult(0);

        public static void SetStatusBarText(string text) => MainWindow?.SetStatusBarText(text);

        public static void SetWarningText(string text) => MainWindow?.SetWarningText(text);

        public static void SwitchToSettings_LicenseSetting() => MainWindow?.SwitchToSettings_LicenseSetting();
    }
}
