/*
 * Builds and checks the PrintResult selections used for report, chart-image and chart-data export
 * of torsional-vibration results. The Build* methods take a result category, model operating-mode
 * and load-case Index values, and optional element, order and speed lists. They turn the model
 * indexes into list positions and write each choice into three parallel forms on the PrintResult:
 * a keyed entry, a plain list and a "key#value" string. An instance also keeps a pending list of
 * results for one report session, which BeginReport must create before AddToPendingResults is
 * called. The static helpers check categories and file formats against the ResultTypes constants
 * and the current TvcDataModel, and can fill Campbell-diagram orders and speeds when the caller
 * gives none.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.TorsionalVibration.Model.DataModel;
using GALDALOR.NMCP.TorsionalVibration.Model.Result;

namespace GALDALOR.NMCP.TorsionalVibration.Controller
{
    /// <summary>
    /// Rendering settings for a report. The defaults are text size 8, Courier New, colour printing
    /// on, one chart per page, aspect ratio 1.6 and annotations off.
    /// </summary>
    public class ReportRenderContext
    {
        public List<PrintResult> PrintResults { get; set; }
        public int DocumentTextSize { get; set; } = 8;
        public string FontName { get; set; } = "Courier New";
        public bool UseColorPrinter { get; set; } = true;
        public bool TwoChartsOnPage { get; set; } = false;
        public double AspectRatio { get; set; } = 1.6;
        public bool ShowAnnotation { get; set; } = false;
        public string ExportFolder { get; set; }
        public string ResultFolder { get; set; }
        public string CustomFileName { get; set; }
        public bool OpenAfterGeneration { get; set; } = false;
        /// <summary>
        /// Supplied by the caller; each call returns a Stream for the print image.
        /// </summary>
        public Func<Stream> PrintImageProvider { get; set; }
        public Action<object> HeaderFooterApplier { get; set; }
    }

    /// <summary>
    /// Settings for one chart image export. ValidateChartExportParams requires WidthMm and HeightMm
    /// above zero and an extension from its accepted image set.
    /// </summary>
    public class ChartExportContext
    {
        public PrintResult PrintResult { get; set; }
        public string ResultCategory { get; set; }
        public string ResultFolder { get; set; }
        public double WidthMm { get; set; }
        public double HeightMm { get; set; }
        public string FilePath { get; set; }
        public string Extension { get; set; }
        public bool ShowAnnotation { get; set; } = false;
        public bool UseColorPrinter { get; set; } = true;
    }

    /// <summary>
    /// The data-export counterpart of ChartExportContext; ValidateDataExportParams accepts only
    /// .csv and .txt paths for it.
    /// </summary>
    public class ChartDataExportContext
    {
        public PrintResult PrintResult { get; set; }
        public string ResultCategory { get; set; }
        public string ResultFolder { get; set; }
        public string FilePath { get; set; }
        public string Extension { get; set; }
    }

    public class ReportExportService
    {
        /// <summary>
        /// Chooses which Selected* collections AssignElementSelection fills for a category. With
        /// None, no element is stored.
        /// </summary>
        public enum ElementSelectionType
        {
            None,
            Shaft,
            Mass,
            Generator,
            Engine,
            Motor,
            Cylinder
        }

        /// <summary>
        /// Stays null until BeginReport runs, so a null value means no report session has started.
        /// </summary>
        private List<PrintResult> _pendingResults;

        public void BeginReport()
        {
            // A second call swaps in a new empty list, so results added before it are dropped from
            // the session.
            _pendingResults = new List<PrintResult>();
        }

        public void EnsureReportStarted()
        {
            if (_pendingResults == null)
            {
                throw new NmcpException("Report session not started. Call BeginReport() first.");
            }
        }

        public List<PrintResult> GetPendingResults()
        {
            // Returns the live session list, not a copy, so changes made by the caller change the
            // session. It is null before BeginReport.
            return _pendingResults;
        }

        public int GetPendingResultCount()
        {
            // Returns 0 both before BeginReport and for a started session with no results.
            return _pendingResults?.Count ?? 0;
        }

        public void AddToPendingResults(PrintResult pr)
        {
            // Throws NmcpException unless BeginReport has run.
            EnsureReportStarted();
            ResultHelper.AddPrintResultIntoPrintResultList(_pendingResults, pr, true);
        }

        public PrintResult BuildFreeAnalysisResult(string resultCategory)
        {
            ValidateCategory(resultCategory);

            // A free analysis does not take an operating mode or load case from the caller; it
            // always uses the first enabled operating mode.
            var om = TvcDataModel.Current.Data.EnabledOperatingModes.FirstOrDefault();
            if (om == null)
            {
                throw new NmcpException("No enabled operating modes found in the model.");
            }

            bool isText = IsTextOnlyResult(resultCategory);
            // The load-case selection is fixed at position 0, stored as key 0 → 0, list entry 0
            // and the string "0#0".
            return new PrintResult
            {
                SelectedCategory = resultCategory,
                SelectedOperatingMode = om,
                IsTextResult = isText,
                IsCommonResult = true,
                IsFreeAnalysis = true,
                IsEnabled = true,
                SelectedLoadCases = { {0, 0} },
                SelectedLoadCasesList = { 0 },
                SelectedLoadCasesData = { "0#0" }
            };
        }

        /// <summary>
        /// operatingModeIndex and loadCaseIndex are model Index values, not list positions. The
        /// load case is turned into its position in the mode's enabled list before it is stored.
        /// </summary>
        public PrintResult BuildForcedAnalysisResult(
            string resultCategory,
            int operatingModeIndex,
            int loadCaseIndex,
            object[] elementIndexes)
        {
            ValidateCategory(resultCategory);

            var om = ResolveOperatingMode(operatingModeIndex);
            // Example: enabled load cases with Index 3, 5 and 8 and loadCaseIndex 5 give position
            // 1. That is stored as key 1 → 1 and the string "1#1".
            int lcArrayPos = ResolveLoadCaseIndex(om, loadCaseIndex);

            bool isText = IsTextOnlyResult(resultCategory);
            var pr = new PrintResult
            {
                SelectedCategory = resultCategory,
                SelectedOperatingMode = om,
                IsTextResult = isText,
                IsEnabled = true
            };

            pr.SelectedLoadCases.Add(lcArrayPos, lcArrayPos);
            pr.SelectedLoadCasesList.Add(lcArrayPos);
            pr.SelectedLoadCasesData.Add(lcArrayPos + "#" + lcArrayPos);

            // Returns null for a null or empty array, so without elements no element collection is
            // touched.
            int[] elemPositions = ConvertToIntArray(elementIndexes);
            if (elemPositions != null && elemPositions.Length > 0)
            {
                AssignElementSelection(pr, resultCategory, elemPositions);
            }

            return pr;
        }

        /// <summary>
        /// Same as BuildForcedAnalysisResult plus orders. IsTextResult is set to false whatever the
        /// category is.
        /// </summary>
        public PrintResult BuildForcedAnalysisResultWithOrders(
            string resultCategory,
            int operatingModeIndex,
            int loadCaseIndex,
            object[] elementIndexes,
            object[] orders)
        {
            ValidateCategory(resultCategory);

            var om = ResolveOperatingMode(operatingModeIndex);
            int lcArrayPos = ResolveLoadCaseIndex(om, loadCaseIndex);

            var pr = new PrintResult
            {
                SelectedCategory = resultCategory,
                SelectedOperatingMode = om,
                IsTextResult = false,
                IsEnabled = true
            };

            pr.SelectedLoadCases.Add(lcArrayPos, lcArrayPos);
            pr.SelectedLoadCasesList.Add(lcArrayPos);
            pr.SelectedLoadCasesData.Add(lcArrayPos + "#" + lcArrayPos);

            int[] elemPositions = ConvertToIntArray(elementIndexes);
            if (elemPositions != null && elemPositions.Length > 0)
            {
                AssignElementSelection(pr, resultCategory, elemPositions);
            }

            var orderArr = ConvertToStringArray(orders);
            if (orderArr != null && orderArr.Length > 0)
            {
                // Orders are keyed by their zero-based position and kept as strings without
                // parsing. For example, {"1", "2.5"} gives keys 0 and 1 and the strings "0#1" and
                // "1#2.5".
                for (int i = 0; i < orderArr.Length; i++)
                {
                    pr.SelectedOrders.Add(i, orderArr[i]);
                    pr.SelectedOrdersList.Add(orderArr[i]);
                    pr.SelectedOrdersData.Add(i + "#" + orderArr[i]);
                }
            }

            return pr;
        }

        /// <summary>
        /// Extends BuildForcedAnalysisResultWithOrders with speeds; everything else is built the
        /// same way.
        /// </summary>
        public PrintResult BuildChartExportResult(
            string resultCategory,
            int operatingModeIndex,
            int loadCaseIndex,
            object[] elementIndexes,
            object[] orders,
            object[] speeds)
        {
            ValidateCategory(resultCategory);

            var om = ResolveOperatingMode(operatingModeIndex);
            int lcArrayPos = ResolveLoadCaseIndex(om, loadCaseIndex);

            var pr = new PrintResult
            {
                SelectedCategory = resultCategory,
                SelectedOperatingMode = om,
                IsTextResult = false,
                IsEnabled = true
            };

            pr.SelectedLoadCases.Add(lcArrayPos, lcArrayPos);
            pr.SelectedLoadCasesList.Add(lcArrayPos);
            pr.SelectedLoadCasesData.Add(lcArrayPos + "#" + lcArrayPos);

            int[] elemPositions = ConvertToIntArray(elementIndexes);
            if (elemPositions != null && elemPositions.Length > 0)
            {
                AssignElementSelection(pr, resultCategory, elemPositions);
            }

            var orderArr = ConvertToStringArray(orders);
            if (orderArr != null && orderArr.Length > 0)
            {
                for (int i = 0; i < orderArr.Length; i++)
                {
                    pr.SelectedOrders.Add(i, orderArr[i]);
                    pr.SelectedOrdersList.Add(orderArr[i]);
                    pr.SelectedOrdersData.Add(i + "#" + orderArr[i]);
                }
            }

            var speedArr = ConvertToStringArray(speeds);
            if (speedArr != null && speedArr.Length > 0)
            {
                for (int i = 0; i < speedArr.Length; i++)
                {
                    // Speeds are parsed with the invariant culture, so "1000.5" is read with a dot
                    // decimal on any machine. An entry that fails to parse is skipped, but the
                    // next one keeps its own index, so {"1000", "abc", "1200"} gives keys 0 and 2.
                    if (double.TryParse(speedArr[i], NumberStyles.Float,
                        CultureInfo.InvariantCulture, out double speed))
                    {
                        pr.SelectedSpeed.Add(i, speed);
                        pr.SelectedSpeedList.Add(speed);
                        // String concatenation formats the double with the current culture. Under
                        // a comma-decimal culture, 1000.5 becomes "0#1000,5".
                        pr.SelectedSpeedData.Add(i + "#" + speed);
                    }
                }
            }

            return pr;
        }

        /// <summary>
        /// Lists each category found among the default print results for the folder once, in
        /// first-seen order.
        /// </summary>
        public string[] GetAvailableResultCategories(string resultFolder)
        {
            return ResultHelper.GetDefaultPrintResults(resultFolder)
                .Select(pr => pr.SelectedCategory)
                .Distinct()
                .ToArray();
        }

        public string[] GetAvailableOperatingModes()
        {
            // Returns an empty array when there is no current model, no data or no enabled mode,
            // instead of throwing.
            var modes = TvcDataModel.Current?.Data?.EnabledOperatingModes;
            if (modes == null || modes.Count == 0) return Array.Empty<string>();

            // Each entry has the form "Index - Name", so callers pass the number before the dash
            // to ResolveOperatingMode.
            return modes.Select(om => $"{om.Index} - {om.Name}").ToArray();
        }

        public string[] GetAvailableLoadCases(int operatingModeIndex)
        {
            // Throws NmcpException through ResolveOperatingMode when no enabled mode has that
            // Index.
            var om = ResolveOperatingMode(operatingModeIndex);
            return om.EnabledLoadCaseList.Select(lc => $"{lc.Index} - {lc.Name}").ToArray();
        }

        /// <summary>
        /// A category is valid only if it exactly equals, with case, the value of a public const
        /// string field of ResultTypes.
        /// </summary>
        public static void ValidateCategory(string resultCategory)
        {
            if (string.IsNullOrEmpty(resultCategory))
            {
                throw new NmcpException("Result category cannot be null or empty.");
            }

            // Reflection reads the constants again on every call. IsLiteral keeps only const
            // fields, so static readonly strings do not count as categories.
            var validCategories = typeof(ResultTypes)
                .GetFields(BindingFlags.Public | BindingFlags.Static)
                .Where(f => f.IsLiteral && f.FieldType == typeof(string))
                .Select(f => (string)f.GetRawConstantValue())
                .ToList();

            // Contains uses exact string equality, so an input that differs only in letter case is
            // rejected. It still shows up in the suggestions, which are matched ignoring case.
            if (!validCategories.Contains(resultCategory))
            {
                // Find close matches for better error message
                var closeMatches = validCategories
                    .Where(c => c.IndexOf(resultCategory, StringComparison.OrdinalIgnoreCase) >= 0
                             || resultCategory.IndexOf(c, StringComparison.OrdinalIgnoreCase) >= 0)
                    .ToList();

                string message = $"Unknown result category: '{resultCategory}'.";
                if (closeMatches.Count > 0)
                {
                    message += $" Did you mean: {string.Join(", ", closeMatches.Select(s => $"'{s}'"))}?";
                }
                message += " Type \"ResultTypes.\" to see all available ResultTypes properties.";

                throw new NmcpException(message);
            }
        }

        public static OperatingMode ResolveOperatingMode(int operatingModeIndex)
        {
            var enabledModes = TvcDataModel.Current.Data.EnabledOperatingModes;
            // Matches on the mode's Index property, not its position in the enabled list. The
            // error message lists the Index values that would have matched.
            var om = enabledModes.FirstOrDefault(o => o.Index == operatingModeIndex);
            if (om == null)
            {
                var available = string.Join(", ", enabledModes.Select(o => o.Index.ToString()));
                throw new NmcpException($"Operating mode {operatingModeIndex} not found. Available indexes: {available}");
            }
            return om;
        }

        public static int ResolveLoadCaseIndex(OperatingMode om, int loadCaseIndex)
        {
            // Linear search that returns the zero-based position of the first enabled load case
            // with that Index. The Build* methods store this position, not the Index.
            for (int i = 0; i < om.EnabledLoadCaseList.Count; i++)
            {
                if (om.EnabledLoadCaseList[i].Index == loadCaseIndex)
                    return i;
            }
            var available = string.Join(", ", om.EnabledLoadCaseList.Select(lc => lc.Index.ToString()));
            throw new NmcpException($"Load case {loadCaseIndex} not found in operating mode {om.Index}. Available indexes: {available}");
        }

        public static bool IsTextOnlyResult(string resultCategory)
        {
            // The categories listed here count as text-only. Chart-image and chart-data validation
            // reject them, and BuildForcedAnalysisResult uses this to set IsTextResult.
            switch (resultCategory)
            {
                case ResultTypes.InputDataAll:
                case ResultTypes.IceImpactingSetting:
                case ResultTypes.ShortCircuitSetting:
                case ResultTypes.InputDataMassElasticListOnly:
                case ResultTypes.NaturalFrequency:
                case ResultTypes.LoadCaseSetting:
                case ResultTypes.WorstPhaseAngles:
                case ResultTypes.Overview:
                case ResultTypes.VectorSums:
                case ResultTypes.AllowableTimePassingBSR:
                case ResultTypes.BarredSpeedRangeSummary:
                case ResultTypes.CylinderPressures:
                case ResultTypes.WorstMisfiringSummary:
                case ResultTypes.TorsionalStressMaximumAmplitudes:
                case ResultTypes.CylinderPressureMisfiring:
                case ResultTypes.TorqueStressMaximumAmplitudesWithNominal:
                case ResultTypes.IceExcitationData:
                case ResultTypes.PeakTorqueDueToGen:
                case ResultTypes.WorstFreeRunningRpms:
                case ResultTypes.PeakTorqueDueToIceImpacting:
                case ResultTypes.RelativeTorques:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Validates chart export parameters. Returns the lower-cased file extension.
        /// Throws NmcpException if any input is invalid.
        /// </summary>
        public static string ValidateChartExportParams(string resultCategory, double widthMm, double heightMm, string filePath)
        {
            // Checks run in order and the first failure throws: category, text-only, size, path,
            // then extension.
            ValidateCategory(resultCategory);

            if (IsTextOnlyResult(resultCategory))
            {
                throw new NmcpException($"'{resultCategory}' is a text-only result and cannot be exported as a chart image.");
            }

            if (widthMm <= 0 || heightMm <= 0)
            {
                throw new NmcpException("Width and height must be positive values in millimeters.");
            }

            if (string.IsNullOrEmpty(filePath))
            {
                throw new NmcpException("File path cannot be null or empty.");
            }

            // GetExtension keeps the leading dot, and lower-casing makes ".PNG" pass as ".png". A
            // path without an extension yields an empty value and fails the check.
            string ext = System.IO.Path.GetExtension(filePath)?.ToLowerInvariant();
            // Accepted: .emf, .png, .bmp, .jpg, .jpeg and .svg.
            if (ext != ".emf" && ext != ".png" && ext != ".bmp"
                && ext != ".jpg" && ext != ".jpeg" && ext != ".svg")
            {
                throw new NmcpException($"Unsupported file format '{ext}'. Supported formats: .svg, .emf, .png, .bmp, .jpg");
            }

            return ext;
        }

        /// <summary>
        /// Validates data export parameters. Returns the lower-cased file extension.
        /// Throws NmcpException if any input is invalid.
        /// </summary>
        public static string ValidateDataExportParams(string resultCategory, string filePath)
        {
            // Same checks as ValidateChartExportParams without the size check, and with a
            // different accepted extension set.
            ValidateCategory(resultCategory);

            if (IsTextOnlyResult(resultCategory))
            {
                throw new NmcpException($"'{resultCategory}' is a text-only result and cannot be exported as chart data.");
            }

            if (string.IsNullOrEmpty(filePath))
            {
                throw new NmcpException("File path cannot be null or empty.");
            }

            // Lower-cased, so "DATA.CSV" passes as ".csv".
            string ext = System.IO.Path.GetExtension(filePath)?.ToLowerInvariant();
            if (ext != ".csv" && ext != ".txt")
            {
                throw new NmcpException($"Unsupported data export format '{ext}'. Supported formats: .csv, .txt");
            }

            return ext;
        }

        public static int[] ConvertToIntArray(object[] arr)
        {
            // Null or empty input returns null, not an empty array. Callers check for null before
            // they use the result.
            if (arr == null || arr.Length == 0) return null;
            var result = new int[arr.Length];
            for (int i = 0; i < arr.Length; i++)
            {
                // Convert.ToInt32 rounds fractional numbers to the nearest even integer, so 2.5
                // gives 2 and 3.5 gives 4. It turns a null element into 0 and throws on a string
                // that is not a number.
                result[i] = Convert.ToInt32(arr[i]);
            }
            return result;
        }

        public static string[] ConvertToStringArray(object[] arr)
        {
            if (arr == null || arr.Length == 0) return null;
            var result = new string[arr.Length];
            for (int i = 0; i < arr.Length; i++)
            {
                // Each element goes through Convert.ToString, so numbers come out in
                // current-culture form.
                result[i] = Convert.ToString(arr[i]);
            }
            return result;
        }

        /// <summary>
        /// Element positions start at 1, unlike orders and speeds, which start at 0. For example, a
        /// shaft category with indexes {4, 7} gives SelectedShafts 1 → 4 and 2 → 7 and the strings
        /// "1#4" and "2#7".
        /// </summary>
        public static void AssignElementSelection(PrintResult pr, string resultCategory, int[] elementIndexes)
        {
            var elementType = DetermineElementType(resultCategory);

            for (int i = 0; i < elementIndexes.Length; i++)
            {
                int tvcIndex = elementIndexes[i];
                int pos = i + 1;

                // For ElementSelectionType.None no case matches, so the given element indexes are
                // dropped without an error.
                switch (elementType)
                {
                    case ElementSelectionType.Shaft:
                        pr.SelectedShafts.Add(pos, tvcIndex);
                        pr.SelectedShaftsList.Add(tvcIndex);
                        pr.SelectedShaftsData.Add(pos + "#" + tvcIndex);
                        break;
                    case ElementSelectionType.Mass:
                        // Mass-type results use consecutive positional indices (pos = 1, 2, 3...)
                        pr.SelectedMasses.Add(pos, tvcIndex);
                        pr.SelectedMassesList.Add(tvcIndex);
                        pr.SelectedMassesData.Add(pos + "#" + tvcIndex);
                        break;
                    // A generator selection is written to both the generator and the mass
                    // collections, under the same positions.
                    case ElementSelectionType.Generator:
                        pr.SelectedGenerators.Add(pos, tvcIndex);
                        pr.SelectedGeneratorsList.Add(tvcIndex);
                        pr.SelectedGeneratorsData.Add(pos + "#" + tvcIndex);
                        // Also populate Masses with same positional index for masses-related processing
                        pr.SelectedMasses.Add(pos, tvcIndex);
                        pr.SelectedMassesList.Add(tvcIndex);
                        pr.SelectedMassesData.Add(pos + "#" + tvcIndex);
                        break;
                    case ElementSelectionType.Engine:
                        pr.SelectedEngines.Add(pos, tvcIndex);
                        pr.SelectedEnginesList.Add(tvcIndex);
                        pr.SelectedEnginesData.Add(pos + "#" + tvcIndex);
                        break;
                    case ElementSelectionType.Motor:
                        pr.SelectedMotors.Add(pos, tvcIndex);
                        pr.SelectedMotorsList.Add(tvcIndex);
                        pr.SelectedMotorsData.Add(pos + "#" + tvcIndex);
                        break;
                    case ElementSelectionType.Cylinder:
                        pr.SelectedCylinders.Add(pos, tvcIndex);
                        pr.SelectedCylindersList.Add(tvcIndex);
                        pr.SelectedCylindersData.Add(pos + "#" + tvcIndex);
                        break;
                }
            }
        }

        /// <summary>
        /// Categories not listed here, including every text-only one, return None, so element
        /// indexes passed for them are ignored.
        /// </summary>
        public static ElementSelectionType DetermineElementType(string resultCategory)
        {
            switch (resultCategory)
            {
                case ResultTypes.TorqueAmplitudesSynthesis:
                case ResultTypes.ShaftTorqueInTimeDomain:
                case ResultTypes.TorqueSingleOrderAmplitudes:
                case ResultTypes.TorsionalStressSynthesisAmplitudes:
                case ResultTypes.VibratoryTorqueWithRelDisplacement:
                case ResultTypes.TorsionalStressSingleOrderAmplitudes:
                case ResultTypes.DampingTorqueAmplitudesSynthesis:
                case ResultTypes.ShaftTorqueAndGeneratorExcitation:
                case ResultTypes.DampingTorqueSingleOrderAmplitudes:
                case ResultTypes.HeatDissipatedInShaft:
                case ResultTypes.ElasticTorqueInTimeDomain:
                case ResultTypes.ShaftTorqueAndIceImpact:
                case ResultTypes.ShaftStressInTimeDomain:
                case ResultTypes.NominalTorqueAmplitude:
                case ResultTypes.NominalStressAmplitude:
                case ResultTypes.ResultantTorqueAmplitude:
                case ResultTypes.ApplicationFactorSteadyState:
                case ResultTypes.ApplicationFactorInTimeDomain:
                    return ElementSelectionType.Shaft;
                case ResultTypes.AngularVelocityAmplitudesSynthesis:
                case ResultTypes.AngularVelocityAmplitudes:
                case ResultTypes.VariablePropellerDamping:
                case ResultTypes.ShortCircuitTorqueInTimeDomain:
                case ResultTypes.AngularDeflectionAmplitudesSynthesis:
                case ResultTypes.AngularDeflectionAmplitudes:
                case ResultTypes.AngularAccelerationAmplitudesSynthesis:
                case ResultTypes.AngularAccelerationAmplitudes:
                case ResultTypes.AngularVelocityInTimeDomain:
                case ResultTypes.IceTorqueInTimeDomain:
                case ResultTypes.IceTorqueWithRotationalAngle:
                case ResultTypes.PropellerCurve:
                    return ElementSelectionType.Mass;
                case ResultTypes.ResultantVibrationAmplitudeAtRotors:
                case ResultTypes.VibratoryInertiaTorqueAtRotor:
                    return ElementSelectionType.Generator;
                case ResultTypes.MeanIndicatedPressureCurve:
                case ResultTypes.TorqueCapacityCurveEngine:
                case ResultTypes.AbsoluteCylinderPressureAtMcr:
                    return ElementSelectionType.Engine;
                case ResultTypes.MotorTorqueInTimeDomain:
                case ResultTypes.TorqueCapacityCurveMotor:
                    return ElementSelectionType.Motor;
                case ResultTypes.MassTorqueInTimeDomain:
                case ResultTypes.GasTorqueInTimeDomain:
                    return ElementSelectionType.Cylinder;
                default:
                    return ElementSelectionType.None;
            }
        }

        /// <summary>
        /// Fills in only what the caller left empty. Orders fall back to one entry per
        /// natural-frequency mode, and speeds fall back to CampbellDiagram.ExcitationOrderList.
        /// </summary>
        public static void AutoPopulateCampbellContext(PrintResult pr, string resultFolder)
        {
            // If the caller did not specify SelectedOrders, fall back to "All Modes".
            if (pr.SelectedOrders.Count == 0)
            {
                // This runs before speeds are added. The Result that AutoPopulateAllModes builds
                // from pr therefore sees only the speeds the caller supplied.
                AutoPopulateAllModes(pr, resultFolder);
            }

            if (pr.SelectedSpeed.Count == 0)
            {
                var excitationOrders = CampbellDiagram.ExcitationOrderList;
                if (excitationOrders != null && excitationOrders.Count > 0)
                {
                    for (int i = 0; i < excitationOrders.Count; i++)
                    {
                        // Unlike BuildChartExportResult, this uses the current culture. An entry
                        // that fails to parse is skipped, and later keys keep their original
                        // index.
                        if (double.TryParse(excitationOrders[i],
                            NumberStyles.Float, CultureInfo.CurrentCulture, out double speed))
                        {
                            pr.SelectedSpeed.Add(i, speed);
                            pr.SelectedSpeedList.Add(speed);
                            pr.SelectedSpeedData.Add(i + "#" + speed);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Populates SelectedOrders / SelectedOrdersList / SelectedOrdersData with one
        /// entry for every natural frequency mode of the active result folder. Used as
        /// the default fallback inside AutoPopulateCampbellContext when the caller
        /// did not specify SelectedOrders.
        /// </summary>
        public static void AutoPopulateAllModes(PrintResult pr, string resultFolder)
        {
            // Without a result folder no orders are added and no error is raised, so
            // SelectedOrders can still be empty afterwards.
            if (string.IsNullOrEmpty(resultFolder)) return;

            // The Result is built from the folder and the PrintResult as it stands at this point.
            var result = new Model.Result.Result(resultFolder, pr);
            var nfArr = result.GetNaturalFrequencies();
            // Returns without adding orders when the result has no natural frequencies.
            if (nfArr == null || nfArr.Length == 0) return;

            // Sort ascending by frequency.
            Array.Sort(nfArr);

            // Only the number of frequencies shapes the output. Three frequencies give keys 0, 1
            // and 2 with mode strings "1", "2" and "3", stored as "0#1", "1#2" and "2#3".
            for (int i = 0; i < nfArr.Length; i++)
            {
                string orderStr = (i + 1).ToString();
                pr.SelectedOrders.Add(i, orderStr);
                pr.SelectedOrdersList.Add(orderStr);
                pr.SelectedOrdersData.Add(i + "#" + orderStr);
            }
        }
    }
}
