/*
 * Script commands for result reports: BeginReport starts a pending result list in the service,
 * each Add call builds one free or forced analysis result and appends it, and GenerateReport packs
 * that list with the export and result folders into a context for the RTF renderer. Single chart
 * exports skip the pending list: they validate their arguments, build one result and pass it to
 * the renderer with its size, path and extension. Every render call goes through OnOwnerThread,
 * and the result folder is read anew at each call.
 */
using System;
using System.Windows.Forms;
using GALDALOR.NMCP.TorsionalVibration.Controller;

namespace GALDALOR.NMCP.TorsionalVibration.Model.Result.ReportExporter
{
    /// <summary>
    /// The report export commands that scripts reach under the name ReportExporter: collect results,
    /// then write the RTF report, or export one chart as an image or as data, through the window's
    /// report renderer on the window's thread.
    /// </summary>
    public class ReportExporter
    {
        /// <summary>
        /// May be null; then OnOwnerThread runs every action on the calling thread.
        /// </summary>
        private readonly Control _owner;
        /// <summary>
        /// A delegate rather than a string, so each export uses the result folder as it is at that
        /// call, not as it was at construction.
        /// </summary>
        private readonly Func<string> _resultFolder;
        /// <summary>
        /// Holds the pending results between BeginReport and GenerateReport, one list per exporter
        /// instance.
        /// </summary>
        private readonly ReportExportService _service = new ReportExportService();
        private readonly IReportRenderer _renderer = new GALDALOR.NMCP.TorsionalVibration.Win.WinFormsReportRenderer();

        public ReportExporter(Control owner, Func<string> resultFolder)
        {
            _owner = owner;
            _resultFolder = resultFolder;
        }

        public void BeginReport()
        {
            _service.BeginReport();
        }

        public void AddFreeAnalysisResult(string resultCategory)
        {
            _service.AddToPendingResults(_service.BuildFreeAnalysisResult(resultCategory));
        }

        public void AddForcedAnalysisResult(string resultCategory, int operatingModeIndex, int loadCaseIndex, object[] elementIndexes)
        {
            _service.AddToPendingResults(_service.BuildForcedAnalysisResult(resultCategory, operatingModeIndex, loadCaseIndex, elementIndexes));
        }

        public void GenerateReport(string exportFolder, string fileName)
        {
            _service.EnsureReportStarted();
            var context = new ReportRenderContext
            {
                PrintResults = _service.GetPendingResults(),
                ExportFolder = exportFolder,
                CustomFileName = fileName,
                ResultFolder = _resultFolder()
            };
            // The context is filled on the calling thread; only the rendering itself is moved to
            // the window's thread.
            OnOwnerThread(() => _renderer.GenerateRtfReport(context));
        }

        public void ExportChartImage(string resultCategory, int operatingModeIndex, int loadCaseIndex, object[] elementIndexes,
            object[] orders, object[] speeds, double widthMm, double heightMm, string filePath)
        {
            // Validation runs before the result is built, and the extension it returns goes to the
            // renderer in the context.
            string extension = ReportExportService.ValidateChartExportParams(resultCategory, widthMm, heightMm, filePath);
            var context = new ChartExportContext
            {
                PrintResult = _service.BuildChartExportResult(resultCategory, operatingModeIndex, loadCaseIndex, elementIndexes, orders, speeds),
                ResultCategory = resultCategory,
                ResultFolder = _resultFolder(),
                WidthMm = widthMm,
                HeightMm = heightMm,
                FilePath = filePath,
                Extension = extension
            };
            OnOwnerThread(() => _renderer.ExportChartImage(context));
        }

        public void ExportChartData(string resultCategory, int operatingModeIndex, int loadCaseIndex, object[] elementIndexes,
            object[] orders, object[] speeds, string filePath)
        {
            // Same order as ExportChartImage, without the size checks.
            string extension = ReportExportService.ValidateDataExportParams(resultCategory, filePath);
            var context = new ChartDataExportContext
            {
                PrintResult = _service.BuildChartExportResult(resultCategory, operatingModeIndex, loadCaseIndex, elementIndexes, orders, speeds),
                ResultCategory = resultCategory,
                ResultFolder = _resultFolder(),
                FilePath = filePath,
                Extension = extension
            };
            OnOwnerThread(() => _renderer.ExportChartData(context));
        }

        /// <summary>A sample script using every command.</summary>
        public string Help()
        {
            // Each \\\\ in these literals becomes \\ in the returned text, so the sample script
            // itself holds doubled backslashes.
            return "// ReportExporter sample: results are addressed by category, operating mode index, load case index\r\n" +
                   "// and element indexes (orders and speeds are optional filters for single charts).\r\n" +
                   "ReportExporter.BeginReport();\r\n" +
                   "ReportExporter.AddFreeAnalysisResult(\"Natural frequencies and mode shapes\");\r\n" +
                   "ReportExporter.AddForcedAnalysisResult(\"Torsional stress amplitudes (synthesis)\", 1, 1, [1]);\r\n" +
                   "ReportExporter.GenerateReport(\"C:\\\\Temp\", \"Report\");\r\n" +
                   "ReportExporter.ExportChartImage(\"Torsional stress amplitudes (synthesis)\", 1, 1, [1], [], [], 160, 100, \"C:\\\\Temp\\\\stress.png\");\r\n" +
                   "ReportExporter.ExportChartData(\"Torsional stress amplitudes (synthesis)\", 1, 1, [1], [], [], \"C:\\\\Temp\\\\stress.csv\");\r\n";
        }

        /// <summary>
        /// Control.Invoke waits for the action on the window's thread and rethrows its exceptions
        /// to the caller, so each command finishes before the next one starts.
        /// </summary>
        private void OnOwnerThread(Action action)
        {
            if (_owner != null && _owner.InvokeRequired)
                _owner.Invoke(action);
            else
                action();
        }
    }
}
