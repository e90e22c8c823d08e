/*
 * Builds torsional vibration reports and exports: an RTF report covering every enabled print
 * result, and single-chart exports as tab-separated data, SVG, EMF or raster images. The RTF path
 * groups results first by free analysis, then by operating mode and load case. Each group is
 * handed to a text renderer and a chart renderer, which load result files into a reused view
 * control and append headlines, text, images and page breaks to one shared RTFBuilder. Chart data
 * and SVG exports skip the view control: they load a ResultManager directly and read the
 * ChartResultBlock it produces. SVG output is drawn by hand from that block, with axis limits from
 * NiceAxisLimits and coordinates formatted by F.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.Core.RTF;
using GALDALOR.NMCP.TorsionalVibration.Controller;
using GALDALOR.NMCP.TorsionalVibration.Model.DataModel;
using GALDALOR.NMCP.TorsionalVibration.Model.Result;
using GALDALOR.NMCP.TorsionalVibration.Win.Controls;
using GALDALOR.NMCP.TorsionalVibration.Win.View;

namespace GALDALOR.NMCP.TorsionalVibration.Win
{
    /// <summary>
    /// Stateless apart from a read-only 16-entry palette that SVG series and legend entries index
    /// by series number modulo its length, so curve and legend colours line up. All public methods
    /// take a context object and throw NmcpException for missing data or file failures.
    /// </summary>
    public class WinFormsReportRenderer : IReportRenderer
    {
        /// <summary>SVG color palette (16 colors).</summary>
        private static readonly string[] SvgColorPalette = new string[]
        {
            "#4572A7", "#AA4643", "#89A54E", "#80699B",
            "#3D96AE", "#DB843D", "#92A8CD", "#A47D7C",
            "#B5CA92", "#404040", "#E41A1C", "#377EB8",
            "#4DAF4A", "#984EA3", "#FF7F00", "#FFFF33"
        };
        #region IReportRenderer implementation

        /// <summary>
        /// Writes results in a fixed order: enabled free-analysis text results, then free-analysis
        /// charts, then for each operating mode and load case its text results followed by its
        /// charts. The last print result in the context decides which section may omit its trailing
        /// page break. The file is then either opened or only saved.
        /// </summary>
        public void GenerateRtfReport(ReportRenderContext context)
        {
            if (context == null) throw new ArgumentNullException(nameof(context));
            // An empty list is rejected up front, so lastitem below is never taken from an empty
            // sequence.
            if (context.PrintResults == null || context.PrintResults.Count == 0)
                throw new NmcpException("No print results available to export.");

            // With no export folder given, the report goes to the temp path that FileVisitor
            // supplies.
            string actualExportFolder = context.ExportFolder;
            if (string.IsNullOrEmpty(actualExportFolder))
                actualExportFolder = FileVisitor.GetTempPath();

            if (!Directory.Exists(actualExportFolder))
            {
                try
                {
                    Directory.CreateDirectory(actualExportFolder);
                }
                catch (System.Exception ex)
                {
                    // The original exception is kept as the inner exception, so the IO cause is
                    // not lost.
                    throw new NmcpException("The export folder '" + actualExportFolder + "' does not exist and could not be created.", ex);
                }
            }

            // The context font is registered and made the main font; Calibri is also registered
            // because chart acceptance-criteria text is written in it.
            RTFBuilder rtf = new RTFBuilder();
            rtf.DocumentTextSize = context.DocumentTextSize;
            rtf.AddFont(context.FontName);
            rtf.AddFont("Calibri");
            rtf.MainFont = new RTFFont(context.FontName);

            // The optional callback sets header and footer on the main document before any content
            // is added.
            context.HeaderFooterApplier?.Invoke(rtf);

            rtf.AddHeadline("Nauticus Machinery Calculation Package", RTFAlignment.Center, true, 25);
            rtf.AddHeadline("Results exported from Torsional Vibration tool", RTFAlignment.Center, true, 25);
            // The invariant culture keeps the timestamp text independent of the user's regional
            // settings.
            rtf.AddHeadline(DateTime.Now.ToString(CultureInfo.InvariantCulture), RTFAlignment.Center, true, 25);

            // Compared by reference against each section's last item, so only the section that
            // ends the whole list skips its final page break.
            PrintResult lastitem = context.PrintResults.LastOrDefault<PrintResult>();
            // May be null when no data model is loaded; the chart control receives the null as is.
            GlobalChartSettings globalChartSettings = TvcDataModel.Current?.Data?.GlobalChartSettings;

            // Free-analysis text results come first and use level-1 outline headings at size 23.
            List<PrintResult> mass_elastic_results = context.PrintResults.Where(q => q.IsTextResult && q.IsEnabled && q.IsFreeAnalysis).ToList();
            PrintTextResultReports(rtf, mass_elastic_results, context, titleFontSize: 23, outlineLevel: OutlineLevelEnum.Level1,
                isLastPartInList: mass_elastic_results?.LastOrDefault() == lastitem);

            // True when there are no free-analysis text results. The chart renderer then starts
            // its two-per-page counter at 1, so the first chart gets a line gap rather than
            // sharing a page with a second chart.
            bool isLastMassElasticTextResult = mass_elastic_results == null || mass_elastic_results.Count <= 0;

            // Chart results are every enabled free-analysis result that is not a text result.
            List <PrintResult> mass_elastic_chart_results = context.PrintResults.Where(q => !q.IsTextResult && q.IsEnabled && q.IsFreeAnalysis).ToList();
            PrintChartResultReports(rtf, mass_elastic_chart_results, context, globalChartSettings, titleFontSize: 23, outlineLevel: OutlineLevelEnum.Level1,
                isLastPartInList: mass_elastic_chart_results?.LastOrDefault() == lastitem,
                includeTextResultsBeforeChartImage: isLastMassElasticTextResult);

            // The list includes modes taken from free-analysis results too. The filter below drops
            // every mode that has no enabled non-free result, so no empty mode headline is
            // written.
            var selectedOperatingModes = GetSelectedOperatingModes(context.PrintResults);
            if (selectedOperatingModes != null && selectedOperatingModes.Count > 0)
            {
                foreach (var selectedOperatingMode in selectedOperatingModes)
                {
                    // Only enabled, non-free results for this mode; free-analysis results were
                    // already printed above.
                    var rst_list = context.PrintResults.Where(p => p.SelectedOperatingMode == selectedOperatingMode && !p.IsFreeAnalysis && p.IsEnabled).ToList();
                    if (rst_list != null && rst_list.Count > 0)
                    {
                        // A mode heading is written only when the mode has at least one matching
                        // result.
                        rtf.AddHeadline(string.Format("Operating mode {0} - {1}", selectedOperatingMode.Index, selectedOperatingMode.Name), RTFAlignment.Left, true, 23, OutlineLevelEnum.Level1);
                        var selectedLoadCaseIndexes = GetSelectedLoadCaseIndexes(rst_list);
                        // Load cases are printed only if at least one index was found and there
                        // are no more distinct indexes than the mode has enabled load cases.
                        // Otherwise the mode heading stands without load case content.
                        if (selectedLoadCaseIndexes != null && selectedLoadCaseIndexes.Count > 0
                            && selectedLoadCaseIndexes.Count <= selectedOperatingMode.EnabledLoadCaseList.Count)
                        {
                            foreach (var loadCaseIndex in selectedLoadCaseIndexes)
                            {
                                // Indexes are matched against the load case Index, not list
                                // position, so an index with no enabled load case is skipped
                                // silently.
                                if (selectedOperatingMode.EnabledLoadCaseList.Any(q => q.Index == loadCaseIndex))
                                {
                                    var loadCase = selectedOperatingMode.EnabledLoadCaseList.FirstOrDefault(q => q.Index == loadCaseIndex);
                                    if (loadCase != null)
                                    {
                                        rtf.AddHeadline(string.Format("Load case {0} - {1}", loadCaseIndex, loadCase.Name), RTFAlignment.Left, true, 22, OutlineLevelEnum.Level2);

                                        // Text and chart results are split per load case using
                                        // LoadcaseRealIndex.
                                        var text_results = rst_list.Where(q => q.LoadcaseRealIndex == loadCaseIndex && q.IsTextResult && q.IsEnabled).ToList();
                                        // Same rule as the free-analysis part: with no text
                                        // results the chart page counter starts at 1.
                                        bool isLastTextResult = text_results == null || text_results.Count <= 0;
                                        PrintTextResultReports(rtf, text_results, context, titleFontSize: 21, outlineLevel: OutlineLevelEnum.Level3,
                                            isLastPartInList: text_results?.LastOrDefault() == lastitem);

                                        var chart_results = rst_list.Where(q => q.LoadcaseRealIndex == loadCaseIndex && !q.IsTextResult && q.IsEnabled).ToList();
                                        PrintChartResultReports(rtf, chart_results, context, globalChartSettings, titleFontSize: 21, outlineLevel: OutlineLevelEnum.Level3,
                                            isLastPartInList: chart_results?.LastOrDefault() == lastitem,
                                            includeTextResultsBeforeChartImage: isLastTextResult);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Resolves the output path, using the custom name if one is set and a timestamped
            // default name otherwise.
            string path;
            if (!string.IsNullOrEmpty(context.CustomFileName))
            {
                string text = context.CustomFileName;
                // The extension check ignores case, so "Report.RTF" is kept as is, while "Report"
                // becomes "Report.rtf".
                if (!text.EndsWith(".rtf", StringComparison.OrdinalIgnoreCase))
                {
                    text += ".rtf";
                }
                path = Path.Combine(actualExportFolder, text);
            }
            else
            {
                // Example name: Report_TorsionalVibration_03_07_2024_14_05_09.rtf, so two reports
                // started within the same second target the same file.
                path = Path.Combine(actualExportFolder, "Report_TorsionalVibration_" + DateTime.Now.ToString("MM_dd_yyyy_HH_mm_ss") + ".rtf");
            }
            // When opening is requested, rtf.Open is relied on to create the file too, and Save is
            // not called.
            if (context.OpenAfterGeneration)
            {
                if (!rtf.Open(path))
                {
                    throw new NmcpException("Failed to create or open report file: " + path);
                }
                return;
            }

            if (!rtf.Save(path))
            {
                throw new NmcpException("Failed to create report file: " + path);
            }
        }

        /// <summary>
        /// Writes one chart's data as an aligned text table. Column 0 holds X values and one column
        /// follows per Y series, each padded to the widest cell so columns line up in a plain
        /// editor. Data comes straight from the result files via a fresh ResultManager; no chart
        /// control is created.
        /// </summary>
        public void ExportChartData(ChartDataExportContext context)
        {
            if (context == null) throw new ArgumentNullException(nameof(context));

            // A fresh PrintResult receives the stored selection context and is used as the
            // result's context. The caller's PrintResult itself is only passed to UpdateResults.
            PrintResult reportResult = new PrintResult();
            ViewHelper.StoreResultContext(context.PrintResult, reportResult);

            ResultManager resultMgr = new ResultManager();
            resultMgr.UpdateResults(context.ResultFolder, context.PrintResult);

            // The category name is mapped through ResolveChartCategory before lookup; an unknown
            // category yields null and the error below.
            Result result = resultMgr.FindResult(ResultTypes.ResolveChartCategory(context.ResultCategory));
            if (result == null)
                throw new NmcpException("No result data found for '" + context.ResultCategory + "'.");

            result.Context = reportResult;
            ChartResultBlock chartResult = result.GetChartResult(reportResult);
            // Needs at least one Y series and one X series; otherwise there is nothing to
            // tabulate.
            if (chartResult == null || chartResult.YData == null || chartResult.XData == null
                || chartResult.YData.Count == 0 || chartResult.XData.Count == 0)
                throw new NmcpException("No chart data available for '" + context.ResultCategory + "'.");

            // Only the exact, case-sensitive ".csv" extension switches numbers to the invariant
            // culture. Other extensions use the current culture, so decimal separators may be
            // commas.
            bool isCsv = context.Extension == ".csv";
            string separator = isCsv ? "\t" : "\t";
            CultureInfo culture = isCsv ? CultureInfo.InvariantCulture : CultureInfo.CurrentCulture;

            // Row count comes from the first X series, so longer Y series are cut off and shorter
            // ones leave blank cells.
            int colCount = chartResult.YData.Count;
            var xValues = chartResult.XData[0];
            int rowCount = xValues.Count;

            int totalColumns = colCount + 1;
            var headerCells = new string[totalColumns];
            headerCells[0] = "X";
            // A missing or short SerieName list gives fallback headers such as "Series 3" for
            // index 2.
            for (int s = 0; s < colCount; s++)
            {
                headerCells[s + 1] = (chartResult.SerieName != null && s < chartResult.SerieName.Count)
                    ? chartResult.SerieName[s] : ("Series " + (s + 1));
            }

            var dataRows = new string[rowCount][];
            for (int r = 0; r < rowCount; r++)
            {
                var row = new string[totalColumns];
                // The first column always shows values from XData[0], even when other series have
                // their own X arrays.
                row[0] = FormatXValue(xValues[r], culture);
                for (int s = 0; s < colCount; s++)
                {
                    var yValues = chartResult.YData[s];
                    // A series has its own X array only when several X arrays exist. That array is
                    // used only to decide whether row r exists for the series.
                    var xValsForSeries = (chartResult.XData.Count > 1 && s < chartResult.XData.Count)
                        ? chartResult.XData[s] : xValues;
                    string cellValue = string.Empty;
                    // A cell stays empty when the row is past either array's end or the value is
                    // NaN or infinite.
                    if (r < yValues.Count && r < xValsForSeries.Count)
                    {
                        double y = yValues[r];
                        if (!double.IsNaN(y) && !double.IsInfinity(y))
                            cellValue = FormatYValue(y, culture);
                    }
                    row[s + 1] = cellValue;
                }
                dataRows[r] = row;
            }

            // Width per column is the longest header or cell text, so every line pads to the same
            // positions.
            var colWidths = new int[totalColumns];
            for (int c = 0; c < totalColumns; c++)
            {
                int maxLen = headerCells[c]?.Length ?? 0;
                for (int r = 0; r < rowCount; r++)
                {
                    if (dataRows[r][c] != null && dataRows[r][c].Length > maxLen)
                        maxLen = dataRows[r][c].Length;
                }
                colWidths[c] = maxLen;
            }

            // UTF-8 output; an existing file at the path is overwritten.
            using (var writer = new StreamWriter(context.FilePath, false, Encoding.UTF8))
            {
                writer.WriteLine(BuildAlignedLine(headerCells, colWidths, separator));
                for (int r = 0; r < rowCount; r++)
                {
                    writer.WriteLine(BuildAlignedLine(dataRows[r], colWidths, separator));
                }
            }
        }

        /// <summary>
        /// Joins cells with the separator after padding each to its column width. Example: cells
        /// "X","A" with widths 3,5 give "X  " + separator + "A    ". The last column is padded as
        /// well, so lines carry trailing spaces.
        /// </summary>
        private static string BuildAlignedLine(string[] cells, int[] widths, string separator)
        {
            var sb = new StringBuilder();
            for (int c = 0; c < cells.Length; c++)
            {
                if (c > 0) sb.Append(separator);
                sb.Append((cells[c] ?? string.Empty).PadRight(widths[c]));
            }

            return sb.ToString();
        }

        private static string FormatXValue(double value, CultureInfo culture)
        {
            // "G" gives the shortest round-trip-style form, e.g. 12.5 prints as "12.5".
            return value.ToString("G", culture);
        }

        private static string FormatYValue(double value, CultureInfo culture)
        {
            // Scientific notation with three decimals, e.g. 1234.5 in the invariant culture prints
            // as "1.235E+003".
            return value.ToString("E3", culture);
        }

        /// <summary>
        /// Exports one chart to context.FilePath in the format picked by the extension: SVG is
        /// drawn directly from result data, EMF and raster images are rendered through an offscreen
        /// chart control. Any non-NmcpException failure is rewrapped with a message saying the
        /// result data may be missing.
        /// </summary>
        public void ExportChartImage(ChartExportContext context)
        {
            if (context == null) throw new ArgumentNullException(nameof(context));

            // Extensions are compared exactly, so only lower-case ".svg" and ".emf" select those
            // paths; anything else goes to the raster path.
            bool isSvg = context.Extension == ".svg";
            bool isEmf = context.Extension == ".emf";

            if (isSvg)
            {
                try
                {
                    ExportChartAsSvg(context.PrintResult, context.ResultCategory, context.ResultFolder,
                        context.WidthMm, context.HeightMm, context.FilePath, context.ShowAnnotation, context.UseColorPrinter);
                }
                catch (NmcpException)
                {
                    // NmcpExceptions already carry a user-facing message and pass through
                    // unchanged.
                    throw;
                }
                catch (System.Exception inner)
                {
                    // Only the inner message text is kept here; the inner exception object is not
                    // attached.
                    throw new NmcpException("Failed to export '" + context.ResultCategory
                        + "' as SVG. The result data may not be available — please ensure the calculation has been performed."
                        + " Details: " + inner.Message);
                }
                return; // SVG export done
            }

            // EMF is sized at 96 dpi and raster at 300 dpi. Example: 160 mm wide at 300 dpi gives
            // 160 / 25.4 * 300 = 1889.76, rounded to 1890 px.
            int targetDpi = isEmf ? 96 : 300;
            int widthPx, heightPx;
            // Math.Max keeps each dimension at least 1 px, so zero or negative sizes still give a
            // valid bitmap and a finite aspect ratio.
            widthPx = Math.Max(1, (int)Math.Round(context.WidthMm / 25.4 * targetDpi));
            heightPx = Math.Max(1, (int)Math.Round(context.HeightMm / 25.4 * targetDpi));

            // The control is built with the target width-to-height ratio, so its chart layout
            // matches the export size.
            double aspectRatio = (double)widthPx / heightPx;

            TvcChartResultCtrl chartCtrl = new TvcChartResultCtrl(false, true, aspectRatio);
            chartCtrl.ShowAnnotation = context.ShowAnnotation;

            // Set Width to match target export dimensions.
            chartCtrl.chartResult.Width = widthPx;

            try
            {
                // Same order as the report path: store the selection, set printer mode, load
                // result files, then build the chart. SetChartResult reads what UpdateResults
                // loaded.
                ViewHelper.StoreResultContext(context.PrintResult, chartCtrl);
                chartCtrl.ToPrinter = true;
                chartCtrl.UseColorPrinter = context.UseColorPrinter;
                chartCtrl.ResultMgr.UpdateResults(context.ResultFolder, context.PrintResult);
                GlobalChartSettings gcs = TvcDataModel.Current?.Data?.GlobalChartSettings;
                chartCtrl.SetChartResult(gcs);

                // An empty ChartImage after SetChartResult is taken to mean the result files held
                // no chart for this selection.
                if (chartCtrl.ChartImage == null || chartCtrl.ChartImage.Length == 0)
                {
                    throw new NmcpException("Failed to render chart data for '" + context.ResultCategory
                        + "'. The result data may not be available — please ensure the calculation has been performed.");
                }

                if (isEmf)
                {
                    ExportChartAsEmf(chartCtrl, widthPx, heightPx, context.FilePath);
                }
                else
                {
                    ExportChartAsRaster(chartCtrl, widthPx, heightPx, targetDpi, context.Extension, context.FilePath);
                }
            }
            catch (NmcpException)
            {
                throw;
            }
            catch (System.Exception inner)
            {
                throw new NmcpException("Failed to export '" + context.ResultCategory
                    + "' as chart image. The result data may not be available — please ensure the calculation has been performed."
                    + " Details: " + inner.Message);
            }
            finally
            {
                // The control is disposed on every path, including after the rethrows above.
                chartCtrl.Dispose();
            }
        }
        #endregion
        #region Report Rendering.

        /// <summary>
        /// Renders text results using TvcTextResultCtrl for data table formatting.
        /// </summary>
        private static void PrintTextResultReports(RTFBuilder rtf, IList<PrintResult> printResults, ReportRenderContext context,
            int titleFontSize, OutlineLevelEnum outlineLevel, bool isLastPartInList)
        {
            // A null builder or an empty or null list adds nothing to the document.
            if (rtf == null || printResults == null || printResults.Count <= 0) return;

            // Create a controlled instance of TvcTextResultCtrl for rendering text results.
            TvcTextResultCtrl ctrl = new TvcTextResultCtrl(true);
            // One control is reused for every result. Its context and result manager are reloaded
            // per item before SetTextResult, so nothing carries over from the previous result.
            try
            {
                foreach (PrintResult printResult in printResults)
                {
                    // Items are rechecked here, so non-text or disabled results in the list are
                    // skipped.
                    if (printResult.IsTextResult && printResult.IsEnabled)
                    {
                        ViewHelper.StoreResultContext(printResult, ctrl);
                        ctrl.ResultMgr.UpdateResults(context.ResultFolder, printResult);
                        ctrl.FontName = context.FontName;
                        ctrl.FontSize = context.DocumentTextSize;
                        // SetTextResult fills the control's RTFBuilder, which is read just below.
                        ctrl.SetTextResult();

                        rtf.AddHeadline(printResult.SelectedCategory, RTFAlignment.Left, true, titleFontSize, outlineLevel);

                        // The header/footer callback runs on the segment builder as well before
                        // its text is taken. The trimmed rich text is then inserted into the main
                        // document.
                        RTFBuilder segmentRtf = ctrl.RTFBuilder;
                        context.HeaderFooterApplier?.Invoke(segmentRtf);
                        rtf.AddUniSpaceText(segmentRtf?.RichText.Trim());

                        #region Add manual page breaks.
                        // A page break follows each text result unless it is the last item of the
                        // section that ends the whole report. The all-input-data category always
                        // gets one, so the mass-elastic picture starts on a new page.
                        if (!isLastPartInList || (printResults.LastOrDefault() != printResult)
                            || (printResult.SelectedCategory == "Input data (all data)"))
                        {
                            rtf.AddPageBreak();
                        }
                        #endregion
                        #region Handle Mass-elastic system.
                        // This exact category string is the trigger for adding the mass-elastic
                        // system picture after the input data.
                        if (printResult.SelectedCategory == "Input data (all data)") // All Input Data
                        {
                            // The image comes from an optional provider; when it returns null, the
                            // heading and image are both left out.
                            Stream image = context.PrintImageProvider?.Invoke();
                            if (image != null)
                            {
                                rtf.AddHeadline("Mass-elastic system", RTFAlignment.Left, true, titleFontSize, outlineLevel);
                                rtf.AddImage(image, RTFAlignment.Center, "Mass-elastic system");

                                // This break after the picture follows the same end-of-report rule
                                // as the text, without the category exception.
                                if (!isLastPartInList || (printResults.LastOrDefault() != printResult)) // add manual page break.
                                {
                                    rtf.AddPageBreak();
                                }
                            }
                        }
                        #endregion
                    }
                }
            }
            finally
            {
                ctrl.Dispose();
            }
        }

        /// <summary>
        /// Renders chart results using TvcChartResultCtrl.
        /// </summary>
        private static void PrintChartResultReports(RTFBuilder rtf, IList<PrintResult> printResults, ReportRenderContext context,
            GlobalChartSettings globalChartSettings, int titleFontSize, OutlineLevelEnum outlineLevel, bool isLastPartInList,
            bool includeTextResultsBeforeChartImage)
        {
            // Returns early for a null builder or an empty list, so no chart control is created
            // for empty sections.
            if (rtf == null || printResults == null || printResults.Count <= 0) return;

            // The first constructor argument differs from ExportChartImage's (true here, false
            // there). The aspect ratio comes from the report context.
            TvcChartResultCtrl chartCtrl = new TvcChartResultCtrl(true, true, context.AspectRatio);
            chartCtrl.ShowAnnotation = context.ShowAnnotation;

            try
            {
                // Counts charts on the current page for two-per-page layout. Starting at 1 makes
                // the first chart behave as if it were the second on its page.
                int chartsOnPage = (includeTextResultsBeforeChartImage ? 1 : 0);
                foreach (PrintResult printResult in printResults)
                {
                    if (!printResult.IsTextResult && printResult.IsEnabled)
                    {
                        ViewHelper.StoreResultContext(printResult, chartCtrl);
                        chartCtrl.ToPrinter = true;
                        chartCtrl.UseColorPrinter = context.UseColorPrinter;
                        // Result files are loaded per item before SetChartResult, because each
                        // PrintResult can point at a different selection.
                        chartCtrl.ResultMgr.UpdateResults(context.ResultFolder, printResult);
                        chartCtrl.SetChartResult(globalChartSettings);

                        // Charts that render to an empty image are skipped entirely: no headline,
                        // no image, no count.
                        if (chartCtrl.ChartImage != null && chartCtrl.ChartImage.Length > 0)
                        {
                            chartsOnPage++;

                            rtf.AddHeadline(printResult.Title, RTFAlignment.Left, true, titleFontSize, outlineLevel);
                            if (!string.IsNullOrEmpty(printResult.AcceptanceCriteriaInfo))
                                rtf.AddText(printResult.AcceptanceCriteriaInfo, false, 20, new RTFFont("Calibri"));
                            rtf.AddImage(chartCtrl.ChartImage, RTFAlignment.Center, printResult.AltText);

                            // In one-per-page mode, each chart is followed by a page break, except
                            // the last chart of the section that ends the report.
                            if (!context.TwoChartsOnPage)
                            {
                                if (printResults.LastOrDefault() != printResult || isLastPartInList == false)
                                    rtf.AddPageBreak();
                            }
                            else
                            {
                                // Two-per-page trace starting at 0: chart A makes 1 and gets a
                                // newline; chart B makes 2, the counter resets to 0 and a break
                                // follows; chart C makes 1 again. Starting at 1 instead, the very
                                // first chart makes 2 and gets a break at once.
                                if (chartsOnPage <= 1)
                                    rtf.AddText(Environment.NewLine);
                                else if (chartsOnPage >= 2 && ((printResults.LastOrDefault() != printResult) || isLastPartInList == false))
                                {
                                    chartsOnPage = 0;
                                    rtf.AddPageBreak();
                                }
                            }
                        }
                    }
                }

                // In two-per-page mode the section always ends with a break unless it ends the
                // report. This can follow the break from the loop, giving an empty page.
                if (context.TwoChartsOnPage && isLastPartInList == false) // add manual page break.
                {
                    rtf.AddPageBreak();
                }
            }
            finally
            {
                chartCtrl.Dispose();
            }
        }
        #endregion

        #region Private Helper Methods.
        /// <summary>Gets distinct selected operating modes from print results.</summary>
        private static IList<OperatingMode> GetSelectedOperatingModes(IList<PrintResult> printResults)
        {
            // Returns null rather than an empty list for no input; callers check for both.
            if (printResults == null || printResults.Count <= 0) return null;
            // Keeps first-appearance order and drops duplicates via Equals. A null
            // SelectedOperatingMode would also be added once.
            List<OperatingMode> list = new List<OperatingMode>();
            foreach (PrintResult printResult in printResults)
            {
                if (!list.Contains(printResult.SelectedOperatingMode))
                {
                    list.Add(printResult.SelectedOperatingMode);
                }
            }
            return list;
        }

        /// <summary>Gets distinct selected load case indexes from print results.</summary>
        private static IList<int> GetSelectedLoadCaseIndexes(IList<PrintResult> printResults)
        {
            // Same pattern as the operating-mode helper: distinct LoadcaseRealIndex values in
            // first-seen order, or null for no input.
            if (printResults == null || printResults.Count <= 0) return null;
            List<int> list = new List<int>();
            foreach (PrintResult printResult in printResults)
            {
                if (!list.Contains(printResult.LoadcaseRealIndex))
                {
                    list.Add(printResult.LoadcaseRealIndex);
                }
            }
            return list;
        }

        /// <summary>
        /// Exports a chart as an EMF (Windows Metafile) image at the given pixel dimensions.
        /// </summary>
        private static void ExportChartAsEmf(TvcChartResultCtrl ctrl, int widthPx, int heightPx, string filePath)
        {
            // Resize the control so Export uses the target dimensions.
            ctrl.chartResult.Width = widthPx;
            // Height is set here because ExportChartImage set only the width before rendering.
            ctrl.chartResult.Height = heightPx;

            // The export goes to memory first, so an empty result raises an error without creating
            // or truncating the target file.
            using (MemoryStream tempStream = new MemoryStream())
            {
                ctrl.chartResult.Export(ChartFX.WinForms.FileFormat.Metafile, tempStream);

                if (tempStream.Length == 0)
                    throw new NmcpException("Failed to export chart as EMF. The result may not contain chart data.");

                // Rewinds the memory stream, which is at its end after Export, so the copy starts
                // at the first byte.
                tempStream.Position = 0;
                using (FileStream fs = new FileStream(filePath, FileMode.Create, FileAccess.Write))
                {
                    tempStream.CopyTo(fs);
                }
            }
        }

        /// <summary>
        /// Exports a chart as a raster image (PNG, JPEG or BMP) at the given pixel dimensions.
        /// </summary>
        private static void ExportChartAsRaster(TvcChartResultCtrl ctrl, int widthPx, int heightPx, int dpi,
            string extension, string filePath)
        {
            // Set ExportImageSize so the internal Export renders at the target dimensions.
            ctrl.chartResult.ExportImageSize = new Size(widthPx, heightPx);

            using (MemoryStream tempStream = new MemoryStream())
            {
                // The chart is exported as a bitmap and re-encoded below, so the DPI can be set
                // and the format picked by extension.
                ctrl.chartResult.Export(ChartFX.WinForms.FileFormat.Bitmap, tempStream);

                if (tempStream.Length == 0)
                    throw new NmcpException("Failed to export chart as image. The result may not contain chart data.");

                tempStream.Position = 0;
                // The Bitmap reads from tempStream, so the stream must stay open until after Save;
                // the nested usings keep that order.
                using (Bitmap bmp = new Bitmap(tempStream))
                {
                    // SetResolution changes only the stored DPI, so a 1890 px image at 300 dpi
                    // reports 160 mm wide.
                    bmp.SetResolution(dpi, dpi);
                    ImageFormat fmt;
                    // Case-sensitive match: ".png" and ".jpg"/".jpeg" select those encoders, and
                    // any other extension, upper-case ones included, is saved as BMP.
                    switch (extension)
                    {
                        case ".png": fmt = ImageFormat.Png; break;
                        case ".jpg":
                        case ".jpeg": fmt = ImageFormat.Jpeg; break;
                        default: fmt = ImageFormat.Bmp; break;
                    }
                    bmp.Save(filePath, fmt);
                }
            }
        }

        /// <summary>
        /// Exports a chart as an SVG image at the requested dimensions,
        /// drawing axes, grid, line paths, legend and optional annotations.
        /// </summary>
        private static void ExportChartAsSvg(PrintResult pr, string resultCategory, string resultFolder,
            double widthMm, double heightMm, string filePath, bool showAnnotation, bool useColorPrinter)
        {
            // Loads chart data the same way ExportChartData does, then draws it as SVG. The page
            // is sized in millimetres while all geometry uses a 96-per-inch pixel viewBox, so
            // shapes scale to the physical size. Drawing order is background, title, plot frame,
            // grid, axis titles, clipped curves, legend and annotations.
            PrintResult printResultCopy = new PrintResult();
            ViewHelper.StoreResultContext(pr, printResultCopy);

            ResultManager resultMgr = new ResultManager();
            resultMgr.UpdateResults(resultFolder, pr);

            Result result = resultMgr.FindResult(ResultTypes.ResolveChartCategory(resultCategory));
            if (result == null)
                throw new NmcpException("No result data found for '" + resultCategory + "'.");

            result.Context = printResultCopy;
            ChartResultBlock chartResult = result.GetChartResult(printResultCopy);
            if (chartResult == null || chartResult.YData == null || chartResult.XData == null
                || chartResult.YData.Count == 0 || chartResult.XData.Count == 0)
                throw new NmcpException("No chart data available for '" + resultCategory + "'.");

            int serieCount = chartResult.YData.Count;
            // Never reached, since a zero YData count already failed the check above.
            if (serieCount < 1)
                throw new NmcpException("No curves to plot for '" + resultCategory + "'.");

            // Millimetres to 96-per-inch user units. Example: 160 mm gives 160 / 25.4 * 96 =
            // 604.72.
            double wPx = widthMm / 25.4 * 96.0;
            double hPx = heightMm / 25.4 * 96.0;

            // Margins for axes, title, and annotation
            double marginLeft = 70;
            double marginRight = 20;
            bool hasLegend = chartResult.SerieName != null && chartResult.SerieName.Count > 0;
            // When series names exist, 140 units are kept to the right of the plot for the legend.
            double legendSpace = hasLegend ? 140 : 0;
            double marginTop = 30;
            double marginBottom = 40;

            double chartLeft = marginLeft;
            double chartTop = marginTop;
            // Continuing the 160 mm example with a legend: 604.72 - 70 - 20 - 140 = 374.72 units
            // of plot width.
            double chartWidth = wPx - marginLeft - marginRight - legendSpace;
            double chartHeight = hPx - marginTop - marginBottom;

            // The plot never drops below 50 x 50 units, even if that pushes it past the page edge
            // on tiny sizes.
            if (chartWidth < 50) chartWidth = 50;
            if (chartHeight < 50) chartHeight = 50;

            // Compute global min/max across all series
            double globalMinX = double.MaxValue, globalMaxX = double.MinValue;
            double globalMinY = double.MaxValue, globalMaxY = double.MinValue;
            // Bounds cover only points where both X and Y are finite, so NaN or infinity gaps
            // never distort the axes.
            for (int s = 0; s < serieCount; s++)
            {
                // Each series uses its own X array only when more than one exists and one is
                // present at its index; otherwise it shares XData[0].
                var xData = (chartResult.XData.Count > 1 && s < chartResult.XData.Count)
                    ? chartResult.XData[s] : chartResult.XData[0];
                var yData = chartResult.YData[s];
                int count = Math.Min(xData.Count, yData.Count);
                for (int p = 0; p < count; p++)
                {
                    if (!double.IsNaN(xData[p]) && !double.IsInfinity(xData[p]) &&
                        !double.IsNaN(yData[p]) && !double.IsInfinity(yData[p]))
                    {
                        if (xData[p] < globalMinX) globalMinX = xData[p];
                        if (xData[p] > globalMaxX) globalMaxX = xData[p];
                        if (yData[p] < globalMinY) globalMinY = yData[p];
                        if (yData[p] > globalMaxY) globalMaxY = yData[p];
                    }
                }
            }

            // With no finite points, min stays at MaxValue and max at MinValue; with a single X
            // value they are equal. Both cases fall back to a 0 to 1 range.
            if (globalMinX >= globalMaxX) { globalMinX = 0; globalMaxX = 1.0; }
            if (globalMinY >= globalMaxY) { globalMinY = 0; globalMaxY = globalMinY + 1.0; }

            // Pads Y by 5% on each side so curves do not touch the frame. Example: 10 to 30
            // becomes 9 to 31.
            double rangeY = globalMaxY - globalMinY;
            globalMinY -= rangeY * 0.05;
            globalMaxY += rangeY * 0.05;
            if (globalMinY > 0 && (globalMinY - rangeY * 0.05) < 0) globalMinY = 0;

            // Compute nice axis limits and tick intervals
            double xStep, yStep;
            int xDecimals, yDecimals;
            // Both axes are widened to whole tick steps. The plotted extent is therefore the
            // rounded limits, not the raw data range.
            NiceAxisLimits(ref globalMinX, ref globalMaxX, out xStep, out xDecimals);
            NiceAxisLimits(ref globalMinY, ref globalMaxY, out yStep, out yDecimals);
            // Respect the chart's configured Y axis decimals
            if (chartResult.AxisYDecimals > 0) yDecimals = chartResult.AxisYDecimals;

            XmlWriterSettings settings = new XmlWriterSettings
            {
                Indent = true,
                Encoding = new UTF8Encoding(false),
                OmitXmlDeclaration = false
            };
            using (XmlWriter writer = XmlWriter.Create(filePath, settings))
            {
                // Root element in the SVG namespace, so child elements written without a namespace
                // inherit it.
                writer.WriteStartElement("svg", "http://www.w3.org/2000/svg");
                writer.WriteAttributeString("width", string.Format(CultureInfo.InvariantCulture, "{0}mm", widthMm));
                writer.WriteAttributeString("height", string.Format(CultureInfo.InvariantCulture, "{0}mm", heightMm));
                // The viewBox maps the user units computed above onto the millimetre size given in
                // width and height.
                writer.WriteAttributeString("viewBox", "0 0 " + F(wPx) + " " + F(hPx));
                writer.WriteAttributeString("font-family", "Arial, Helvetica, sans-serif");
                writer.WriteAttributeString("font-size", "11");

                // White background
                writer.WriteStartElement("rect");
                writer.WriteAttributeString("width", "100%");
                writer.WriteAttributeString("height", "100%");
                writer.WriteAttributeString("fill", "white");
                writer.WriteEndElement();

                // Title (from ChartResultBlock.Title)
                if (!string.IsNullOrEmpty(chartResult.Title))
                {
                    writer.WriteStartElement("text");
                    writer.WriteAttributeString("x", F(wPx / 2.0));
                    // The title sits 10 units above the plot top, inside the 30-unit top margin.
                    writer.WriteAttributeString("y", F(marginTop - 10));
                    writer.WriteAttributeString("text-anchor", "middle");
                    writer.WriteAttributeString("font-size", "13");
                    writer.WriteAttributeString("font-weight", "bold");
                    writer.WriteString(chartResult.Title);
                    writer.WriteEndElement();
                }

                // ClipPath
                writer.WriteStartElement("defs");
                writer.WriteStartElement("clipPath");
                writer.WriteAttributeString("id", "plotArea");
                writer.WriteStartElement("rect");
                writer.WriteAttributeString("x", F(chartLeft));
                writer.WriteAttributeString("y", F(chartTop));
                writer.WriteAttributeString("width", F(chartWidth));
                writer.WriteAttributeString("height", F(chartHeight));
                writer.WriteEndElement();
                writer.WriteEndElement(); // clipPath
                writer.WriteEndElement(); // defs

                // Plot area border
                writer.WriteStartElement("rect");
                writer.WriteAttributeString("x", F(chartLeft));
                writer.WriteAttributeString("y", F(chartTop));
                writer.WriteAttributeString("width", F(chartWidth));
                writer.WriteAttributeString("height", F(chartHeight));
                writer.WriteAttributeString("fill", "none");
                writer.WriteAttributeString("stroke", "black");
                writer.WriteAttributeString("stroke-width", "1");
                writer.WriteEndElement();

                // Axis gridlines and tick marks
                WriteSvgGridAndTicks(writer, chartLeft, chartTop, chartWidth, chartHeight,
                    globalMinX, globalMaxX, xStep, xDecimals, globalMinY, globalMaxY, yStep, yDecimals);

                // X axis title
                if (chartResult.AxisXTitle != null && chartResult.AxisXTitle.Count > 0 && !string.IsNullOrEmpty(chartResult.AxisXTitle[0]))
                {
                    writer.WriteStartElement("text");
                    writer.WriteAttributeString("x", F(chartLeft + chartWidth / 2.0));
                    // The X-axis title goes 35 units below the plot, under the tick labels drawn
                    // at +18; only the first X title is used.
                    writer.WriteAttributeString("y", F(chartTop + chartHeight + 35));
                    writer.WriteAttributeString("text-anchor", "middle");
                    writer.WriteAttributeString("font-size", "11");
                    writer.WriteString(chartResult.AxisXTitle[0]);
                    writer.WriteEndElement();
                }

                // Y axis title (rotated, aligned with plot area)
                if (!string.IsNullOrEmpty(chartResult.AxisYTitle))
                {
                    // The Y title is centred on the plot height at x = 15 and rotated -90 degrees
                    // about its own anchor, so it reads bottom to top.
                    writer.WriteStartElement("text");
                    writer.WriteAttributeString("x", "15");
                    writer.WriteAttributeString("y", F(chartTop + chartHeight / 2.0));
                    writer.WriteAttributeString("text-anchor", "middle");
                    writer.WriteAttributeString("font-size", "11");
                    writer.WriteAttributeString("transform", "rotate(-90,15," + F(chartTop + chartHeight / 2.0) + ")");
                    writer.WriteString(chartResult.AxisYTitle);
                    writer.WriteEndElement();
                }

                // Clipped series group
                writer.WriteStartElement("g");
                // Every curve in this group is clipped to the plot area through the plotArea id.
                writer.WriteAttributeString("clip-path", "url(#plotArea)");

                for (int s = 0; s < serieCount; s++)
                {
                    var xData = (chartResult.XData.Count > 1 && s < chartResult.XData.Count)
                        ? chartResult.XData[s] : chartResult.XData[0];
                    var yData = chartResult.YData[s];
                    int count = Math.Min(xData.Count, yData.Count);

                    // A series needs at least two points to form a line; single-point series are
                    // not drawn.
                    if (count < 2) continue;

                    // Criteria lines are always drawn in red.
                    bool isCriteriaLine = chartResult.IsCriteriaLines != null
                        && s < chartResult.IsCriteriaLines.Count && chartResult.IsCriteriaLines[s];

                    // Build the path data
                    StringBuilder pathData = new StringBuilder();
                    bool firstPoint = true;
                    for (int p = 0; p < count; p++)
                    {
                        if (double.IsNaN(xData[p]) || double.IsInfinity(xData[p])) continue;
                        if (double.IsNaN(yData[p]) || double.IsInfinity(yData[p])) continue;

                        // Linear data-to-plot mapping. With X limits 0 to 100 and plot left 70,
                        // width 374.72, x = 50 lands at 70 + 0.5 * 374.72 = 257.36. Y is flipped
                        // because SVG y grows downward.
                        double px = chartLeft + (xData[p] - globalMinX) / (globalMaxX - globalMinX) * chartWidth;
                        double py = chartTop + chartHeight - (yData[p] - globalMinY) / (globalMaxY - globalMinY) * chartHeight;

                        // The first finite point starts the path with M and later ones use L. A
                        // skipped NaN point is bridged by a straight segment instead of leaving a
                        // gap.
                        if (firstPoint)
                        {
                            pathData.Append('M');
                            firstPoint = false;
                        }
                        else
                        {
                            pathData.Append('L');
                        }
                        pathData.Append(F(px));
                        pathData.Append(',');
                        pathData.Append(F(py));
                    }

                    if (pathData.Length > 0)
                    {
                        // Criteria lines are red; other series take palette colours by index,
                        // repeating after 16.
                        string serieColor = isCriteriaLine ? "#FF0000"
                            : SvgColorPalette[s % SvgColorPalette.Length];

                        string dashArray = "";
                        // Criteria lines are always dashed, and every other series is dashed when
                        // the chart's default style is Dash.
                        if (isCriteriaLine || chartResult.DefaultStyle == DashStyle.Dash)
                            dashArray = "8,4";

                        // Criteria lines and curves that are not single order curves get width 2, others width 1.
                        bool isOrderCurveSerie = isCriteriaLine
                            || (!isCriteriaLine && chartResult.SerieName != null
                                && s < chartResult.SerieName.Count
                                && !ResultHelper.IsSingleOrderCurve(chartResult.SerieName[s]));
                        int svgBand = isOrderCurveSerie ? 2 : 1;

                        writer.WriteStartElement("path");
                        writer.WriteAttributeString("d", pathData.ToString());
                        writer.WriteAttributeString("fill", "none");
                        writer.WriteAttributeString("stroke", serieColor);
                        writer.WriteAttributeString("stroke-width", svgBand.ToString());
                        if (!string.IsNullOrEmpty(dashArray))
                            writer.WriteAttributeString("stroke-dasharray", dashArray);
                        writer.WriteEndElement();
                    }
                }

                writer.WriteEndElement(); // clipped group

                // Legend on the right side (exclude criteria lines)
                if (hasLegend)
                {
                    // Legend entries stack downward from just right of the plot, 16 units apart.
                    double legendX = chartLeft + chartWidth + 10;
                    double legendY = chartTop + 5;
                    for (int s = 0; s < serieCount; s++)
                    {
                        // Criteria lines are left out of the legend. The colour still uses index
                        // s, so each entry matches its curve even with gaps.
                        if (chartResult.IsCriteriaLines != null && s < chartResult.IsCriteriaLines.Count
                            && chartResult.IsCriteriaLines[s])
                            continue;

                        string name = (chartResult.SerieName != null && s < chartResult.SerieName.Count)
                            ? chartResult.SerieName[s] : ("Series " + (s + 1));
                        string color = SvgColorPalette[s % SvgColorPalette.Length];

                        writer.WriteStartElement("line");
                        writer.WriteAttributeString("x1", F(legendX));
                        writer.WriteAttributeString("y1", F(legendY + 6));
                        writer.WriteAttributeString("x2", F(legendX + 20));
                        writer.WriteAttributeString("y2", F(legendY + 6));
                        writer.WriteAttributeString("stroke", color);
                        // Legend swatches are drawn 2 wide and solid, whatever the curve's actual
                        // width or dash style.
                        writer.WriteAttributeString("stroke-width", "2");
                        writer.WriteEndElement();

                        writer.WriteStartElement("text");
                        writer.WriteAttributeString("x", F(legendX + 25));
                        writer.WriteAttributeString("y", F(legendY + 10));
                        writer.WriteAttributeString("font-size", "9");
                        writer.WriteString(name);
                        writer.WriteEndElement();

                        legendY += 16;
                    }
                }

                // Data point annotations (DicAnnotation), written only when annotations are shown
                if (showAnnotation && chartResult.DicAnnotation != null && chartResult.DicAnnotation.Count > 0)
                {
                    // Each annotation value holds the X and Y data coordinates in its first two
                    // entries, and the key is the label text. Entries with fewer than two values
                    // are skipped.
                    foreach (var ann in chartResult.DicAnnotation)
                    {
                        if (ann.Value == null || ann.Value.Length < 2) continue;
                        double cx = ann.Value[0];
                        double cy = ann.Value[1];
                        double px = chartLeft + (cx - globalMinX) / (globalMaxX - globalMinX) * chartWidth;
                        double py = chartTop + chartHeight - (cy - globalMinY) / (globalMaxY - globalMinY) * chartHeight;

                        // Clamp to plot area
                        px = Math.Max(chartLeft + 2, Math.Min(chartLeft + chartWidth - 2, px));
                        py = Math.Max(chartTop + 2, Math.Min(chartTop + chartHeight - 2, py));

                        // Place the label next to the point.
                        double labelX = px + 4;
                        // The label is offset 4 units right of and 4 units above the point, so it
                        // does not cover the point.
                        double labelY = py - 4;
                        writer.WriteStartElement("text");
                        writer.WriteAttributeString("x", F(labelX));
                        writer.WriteAttributeString("y", F(labelY));
                        writer.WriteAttributeString("font-size", "8");
                        writer.WriteAttributeString("fill", "#333333");
                        writer.WriteString(ann.Key);
                        writer.WriteEndElement();
                    }
                }

                writer.WriteEndElement(); // svg
            }
        }
        /// <summary>
        /// Draws light grey gridlines, short black tick marks and labels at each multiple of the
        /// step between the limits. The limits come from NiceAxisLimits, so ticks start exactly on
        /// min and land on max.
        /// </summary>
        private static void WriteSvgGridAndTicks(XmlWriter writer,
            double plotLeft, double plotTop, double plotWidth, double plotHeight,
            double xMin, double xMax, double xStep, int xDecimals,
            double yMin, double yMax, double yStep, int yDecimals)
        {
            // X axis gridlines and tick marks
            if (xStep > 0)
            {
                // The 0.1%-of-step tolerance lets the last tick at max survive floating-point
                // drift. Example: 0 to 1 in 0.1 steps sums to about 0.9999999 at the end and would
                // otherwise be dropped.
                for (double tick = xMin; tick <= xMax + xStep * 0.001; tick += xStep)
                {
                    double px = plotLeft + (tick - xMin) / (xMax - xMin) * plotWidth;
                    // Vertical gridline
                    writer.WriteStartElement("line");
                    writer.WriteAttributeString("x1", F(px));
                    writer.WriteAttributeString("y1", F(plotTop));
                    writer.WriteAttributeString("x2", F(px));
                    writer.WriteAttributeString("y2", F(plotTop + plotHeight));
                    writer.WriteAttributeString("stroke", "#DDDDDD");
                    writer.WriteAttributeString("stroke-width", "0.5");
                    writer.WriteEndElement();
                    // Tick mark below plot area
                    writer.WriteStartElement("line");
                    writer.WriteAttributeString("x1", F(px));
                    writer.WriteAttributeString("y1", F(plotTop + plotHeight));
                    writer.WriteAttributeString("x2", F(px));
                    writer.WriteAttributeString("y2", F(plotTop + plotHeight + 5));
                    writer.WriteAttributeString("stroke", "black");
                    writer.WriteAttributeString("stroke-width", "1");
                    writer.WriteEndElement();
                    // Tick label
                    writer.WriteStartElement("text");
                    writer.WriteAttributeString("x", F(px));
                    writer.WriteAttributeString("y", F(plotTop + plotHeight + 18));
                    writer.WriteAttributeString("text-anchor", "middle");
                    writer.WriteAttributeString("font-size", "9");
                    // Labels use the invariant culture with a fixed decimal count, e.g. "F1" gives
                    // "2.5".
                    writer.WriteString(tick.ToString("F" + xDecimals, CultureInfo.InvariantCulture));
                    writer.WriteEndElement();
                }
            }

            // Y axis gridlines and tick marks
            if (yStep > 0)
            {
                for (double tick = yMin; tick <= yMax + yStep * 0.001; tick += yStep)
                {
                    // Y is mapped from the bottom edge upward, matching the curve mapping in
                    // ExportChartAsSvg.
                    double py = plotTop + plotHeight - (tick - yMin) / (yMax - yMin) * plotHeight;
                    // Horizontal gridline
                    writer.WriteStartElement("line");
                    writer.WriteAttributeString("x1", F(plotLeft));
                    writer.WriteAttributeString("y1", F(py));
                    writer.WriteAttributeString("x2", F(plotLeft + plotWidth));
                    writer.WriteAttributeString("y2", F(py));
                    writer.WriteAttributeString("stroke", "#DDDDDD");
                    writer.WriteAttributeString("stroke-width", "0.5");
                    writer.WriteEndElement();
                    // Tick mark left of plot area
                    writer.WriteStartElement("line");
                    writer.WriteAttributeString("x1", F(plotLeft - 5));
                    writer.WriteAttributeString("y1", F(py));
                    writer.WriteAttributeString("x2", F(plotLeft));
                    writer.WriteAttributeString("y2", F(py));
                    writer.WriteAttributeString("stroke", "black");
                    writer.WriteAttributeString("stroke-width", "1");
                    writer.WriteEndElement();
                    // Tick label
                    writer.WriteStartElement("text");
                    writer.WriteAttributeString("x", F(plotLeft - 8));
                    // Labels are right-aligned 8 units left of the plot and moved down 4 units, so
                    // the text sits roughly centred on the gridline.
                    writer.WriteAttributeString("y", F(py + 4));
                    writer.WriteAttributeString("text-anchor", "end");
                    writer.WriteAttributeString("font-size", "9");
                    writer.WriteString(tick.ToString("F" + yDecimals, CultureInfo.InvariantCulture));
                    writer.WriteEndElement();
                }
            }
        }

        /// <summary>Computes rounded axis limits, tick step and decimals for SVG axis ticks.</summary>
        private static void NiceAxisLimits(ref double min, ref double max, out double step, out int decimals)
        {
            // Aims at about six intervals and snaps the step to 1, 2, 5 or 10 times a power of
            // ten.
            double range = max - min;
            if (range <= 0) range = 1;
            double roughStep = range / 6;
            // Example: range 0.45 gives rough step 0.075, magnitude 0.01 and normalized 7.5, so
            // step = 0.1 with 1 decimal.
            double magnitude = Math.Pow(10, Math.Floor(Math.Log10(roughStep)));
            double normalized = roughStep / magnitude;
            if (normalized < 1.5)
                step = 1 * magnitude;
            else if (normalized < 3)
                step = 2 * magnitude;
            else if (normalized < 7)
                step = 5 * magnitude;
            else
                step = 10 * magnitude;

            // Decimals follow the step size and stop at 3, so steps below 0.01 print with three
            // decimals.
            if (step >= 1) decimals = 0;
            else if (step >= 0.1) decimals = 1;
            else if (step >= 0.01) decimals = 2;
            else decimals = 3;

            // Limits are rounded outward to step multiples. Example: 0.3 to 7.8 with step 1
            // becomes 0 to 8.
            min = Math.Floor(min / step) * step;
            max = Math.Ceiling(max / step) * step;
            // Ensures a non-zero span, so later divisions by (max - min) stay finite.
            if (max <= min) max = min + step;
        }
        #endregion

        #region SVG Format Helpers
        /// <summary>
        /// Two fixed decimals in the invariant culture keep SVG numbers dot-separated, whatever the
        /// machine's locale.
        /// </summary>
        private static string F(double value)
        {
            return value.ToString("F2", CultureInfo.InvariantCulture);
        }
        #endregion
    }
}
