/*
 * Sets up the MELVENIX ultimate-strength report as a CalcBaseRuleService job. The vessel
 * constructor fills in the vessel, the default result file and the report name "ReportULS", then
 * collects ready positions. PositionsReadyForReport applies the same timing scan as the
 * prescriptive report. Here, though, the aggregation name is empty, so every UltimateStrengthCheck
 * row with valid, ordered times counts. Arguments writes the settings into a temp start-up XML
 * file and returns its path.
 */
using System;
using System.IO;
using GALDALOR.Nauticus.Hull.Basis;
using System.Linq;
using System.Collections.Generic;
using System.Text;
using System.Data;
using GALDALOR.Nauticus.Hull.Basis.ResultDB;
using System.Globalization;

namespace GALDALOR.Nauticus.Hull.Calculations
{
    /// <summary>
    /// Ultimate strength report job. It uses the "Rulebase\\MELVENIX" rule base instead of the RV5
    /// one.
    /// </summary>
    public class ReportMELVENIX_ULS: CalcBaseRuleService, ITaskReport, IReport, ICalc
    {
        public const string NAME = "MELVENIX ULS Report";
        private const string RULEBASE_PATH = "Rulebase\\MELVENIX";
        private const string RUN_SERVICE = "Exported\\USCReport_Startup";
        /// <summary>
        /// Holds the path of the start-up file most recently written by Arguments; each call
        /// replaces it.
        /// </summary>
        private string _startupXml = "";

        /// <summary>
        /// Registers the four parameter entries before any property is used. It then sets the
        /// single dependent calculation, an empty aggregation name and an empty position list.
        /// </summary>
        public ReportMELVENIX_ULS()
        {
            Name = NAME;
            ExecutionParameters.Add("VesselId", true, "", null);
            ExecutionParameters.Add("XPosList", true, "May be several position separated by ';'", null);
            ExecutionParameters.Add("ResultFile", true, "", null);
            ExecutionParameters.Add("ReportFile", true, "Full path to Word document to be generated.", null);
            DependendentCalculations = new List<string> { "UltimateStrengthCheck" };
            // An empty name makes PositionsReadyForReport use MaxValue as the cut-off, so no
            // aggregation run is needed.
            DependendentAggregation = string.Empty;
            XPosList = new List<string>();
        }

        /// <summary>
        /// Runs the parameterless constructor first, so the parameter entries exist before these
        /// setters.
        /// </summary>
        public ReportMELVENIX_ULS(string vesselId)
            : this()
        {
            VesselId = vesselId;
            ResultFile = HullPath.DefaultH5ReportFile(vesselId);
            ReportFile = "ReportULS";
            // ResultFile is set above this call because PositionsReadyForReport reads the summary
            // table from it.
            XPosList = PositionsReadyForReport();
        }

        #region Properties

        #region ICommonCalcProperties

        /// <summary>
        /// Each property is a typed view over one ExecutionParameters entry. A cast to string
        /// passes null through, so an unset entry reads as null.
        /// </summary>
        public string VesselId
        {
            get
            {
                return (string)ExecutionParameters["VesselId"].Value;
            }
            set
            {
                ExecutionParameters["VesselId"].Value = value;
            }
        }

        /// <summary>
        /// Uses 'as', so a value that is not a List&lt;string&gt; reads as null instead of
        /// throwing.
        /// </summary>
        public List<string> XPosList
        {
            get
            {
                return ExecutionParameters["XPosList"].Value as List<string>;
            }
            set
            {
                ExecutionParameters["XPosList"].Value = value;
            }
        }

        public string ResultFile
        {
            get
            {
                return (string)ExecutionParameters["ResultFile"].Value;
            }
            set
            {
                ExecutionParameters["ResultFile"].Value = value;
            }
        }

        #endregion ICommonCalcProperties

        /// <summary>
        /// This holds either a rooted path or a name relative to the vessel's report folder;
        /// Arguments decides which.
        /// </summary>
        public string ReportFile
        {
            get
            {
                return (string)ExecutionParameters["ReportFile"].Value;
            }
            set
            {
                ExecutionParameters["ReportFile"].Value = value;
            }
        }

        #endregion Properties

        /// <summary>
        /// Writes a new start-up XML file on every call and returns its path, wrapped in double
        /// quotes when it contains a space so it stays one argument.
        /// </summary>
        protected override string Arguments()
        {
            StringBuilder sb = new StringBuilder();
            foreach (string line in XPosList)
            {
                sb.Append(";" + line);
            }
            // Drops the first ';'. An empty XPosList leaves the text empty.
            if (sb.Length > 0)
                sb.Remove(0, 1);
            StartUpXML sxml = NewStartUpXML(VesselId, sb.ToString());
            sxml.AddCommand("RulebasePath", RULEBASE_PATH);
            sxml.AddCommand("RunService", RUN_SERVICE);
            sxml.AddCommand("AddContext(FrameNos,string[])", sb.ToString());
            sxml.AddCommand("AddContext(ResultFile)", ResultFile);
            // Example: "ReportULS" is combined with HullPath.ReportDir(VesselId), while a rooted
            // ReportFile is used unchanged.
            string reportPath = Path.IsPathRooted(ReportFile) ? ReportFile : Path.Combine(HullPath.ReportDir(VesselId), ReportFile);
            sxml.AddCommand("AddContext(ReportFile)", reportPath);
            sxml.ResultValue = 0;
            sxml.ResultDescription = "No status is reported.";
            // A GUID in the file name keeps repeated or overlapping runs from writing to the same
            // start-up file.
            _startupXml = Path.Combine(Path.GetTempPath(), "StartUp" + Guid.NewGuid().ToString() + ".xml");
            sxml.WriteXML(_startupXml);
            if (_startupXml.Contains(" "))
                return "\"" + _startupXml + "\"";
            return _startupXml;
        }

        #region IReport

        public IEnumerable<string> DependendentCalculations { get; private set; }

        public string DependendentAggregation { get; private set; }

        /// <summary>
        /// Returns each distinct XPos, in first-seen order, from UltimateStrengthCheck rows whose
        /// Started and Ended parse with the invariant culture and whose Ended is not before
        /// Started. Example: rows for "12" ending after starting and for "15" with unparseable
        /// times give ["12"].
        /// </summary>
        public List<string> PositionsReadyForReport()
        {
            List<string> positions = new List<string>();
            DataTable calcTable = H5Utilities.ReadCalcSummaryDataTable(ResultFile);
            if (calcTable != null)
            {
                DateTime currentAggregationStopTime;
                // This branch is taken here because the constructor sets an empty aggregation
                // name.
                if (string.IsNullOrWhiteSpace(DependendentAggregation))
                {
                    currentAggregationStopTime = DateTime.MaxValue;
                }
                else
                {
                    // Only used when an aggregation name is set. It finds the latest valid Ended
                    // among that aggregation's rows, starting from MinValue.
                    DataRow[] currentAggregationRows = calcTable.Select($"Calculation = '{DependendentAggregation}'");
                    currentAggregationStopTime = DateTime.MinValue;
                    foreach (var row in currentAggregationRows)
                    {
                        if (DateTime.TryParse((string)row["Started"], CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime startTime) && DateTime.TryParse((string)row["Ended"], CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime stopTime) && stopTime >= startTime && stopTime > currentAggregationStopTime)
                            currentAggregationStopTime = stopTime;
                    }
                }
                // With MaxValue as the cut-off, the aggregation comparison below always holds, and
                // only the time parsing and ordering filter rows.
                foreach (var depCalcName in DependendentCalculations)
                {
                    DataRow[] rows = calcTable.Select($"Calculation = '{depCalcName}'");
                    foreach (var row in rows)
                    {
                        // The Contains check keeps one entry per XPos even when several runs exist
                        // for the same position.
                        if (DateTime.TryParse((string)row["Started"], CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime startTime) && DateTime.TryParse((string)row["Ended"], CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime stopTime) && stopTime >= startTime && currentAggregationStopTime >= stopTime && !positions.Contains((string)row["XPos"]))
                            positions.Add((string)row["XPos"]);
                    }
                }
            }
            return positions;
        }
        #endregion IReport
    }
}
