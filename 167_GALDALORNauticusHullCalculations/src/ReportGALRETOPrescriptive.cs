/*
 * Sets up the GALRETO prescriptive report as a CalcBaseRuleService job whose settings live in
 * ExecutionParameters. The vessel constructor fills in the vessel, the default result file and a
 * report name, then asks PositionsReadyForReport which positions have finished inputs. Arguments
 * writes those settings into a new start-up XML file in the temp folder and returns its path.
 * Positions are offered only when their listed dependent calculations ended no later than the
 * latest valid run of the aggregation.
 */
using System;
using System.IO;
using GALDALOR.Nauticus.Hull.Basis;
using System.Data;
using GALDALOR.Nauticus.Hull.Basis.ResultDB;
using System.Globalization;
using System.Linq;
using System.Collections.Generic;
using System.Text;

namespace GALDALOR.Nauticus.Hull.Calculations
{
    public class ReportGALRETOPrescriptive : CalcBaseRuleService, ICalc, IReport
    {
        public const string NAME = "GALRETO Prescriptive Report";
        private const string RULEBASE_PATH = "Rulebase\\GALRETO";
        private const string RUN_SERVICE = "Exported\\ReportGALRETO_Prescriptive_Startup";
        /// <summary>
        /// Holds the path of the start-up file most recently written by Arguments; each call
        /// replaces it.
        /// </summary>
        private string _startupXml = "";

        /// <summary>
        /// Every property below indexes ExecutionParameters by these four names, so they are added
        /// here before any setter runs. The dependent calculation names and the aggregation name
        /// drive PositionsReadyForReport.
        /// </summary>
        public ReportGALRETOPrescriptive()
        {
            Name = NAME;
            ExecutionParameters.Add("VesselId", true, "", null);
            ExecutionParameters.Add("XPosList", true, "May be several position separated by ';'", null);
            ExecutionParameters.Add("ResultFile", true, "", null);
            ExecutionParameters.Add("ReportFile", true, "Full path to Word document to be generated.", null);
            DependendentCalculations = new List<string> { "MELVENIX-RV5 Prescriptive","MELVENIX-RV5 Fatigue" };
            DependendentAggregation = "MELVENIX-RV5 Aggregation";
        }

        /// <summary>
        /// Runs the parameterless constructor first, so the parameter entries exist before the
        /// setters below.
        /// </summary>
        public ReportGALRETOPrescriptive(string vesselId)
            : this()
        {
            VesselId = vesselId;
            ResultFile = HullPath.DefaultH5ReportFile(vesselId);
            ReportFile = "ReportPrescriptive";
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
            // Drops the leading ';' so that positions "12" and "15" give "12;15". An empty
            // XPosList leaves the text empty.
            if (sb.Length > 0)
                sb.Remove(0, 1);
            // The joined positions are passed to the start-up header and again below as the
            // FrameNos context.
            StartUpXML sxml = NewStartUpXML(VesselId, sb.ToString());
            sxml.AddCommand("RulebasePath", RULEBASE_PATH);
            sxml.AddCommand("RunService", RUN_SERVICE);
            sxml.AddCommand("AddContext(FrameNos,string[])", sb.ToString());
            sxml.AddCommand("AddContext(ResultFile)", ResultFile);
            // Example: "ReportPrescriptive" is combined with HullPath.ReportDir(VesselId), while a
            // rooted path such as one starting with a drive letter is used unchanged.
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
        /// Reads the calculation summary from ResultFile and returns each distinct XPos, once, in
        /// first-seen order, whose dependent calculation row has parseable Started and Ended values
        /// with Ended not before Started and not after the aggregation cut-off. Example: if the
        /// aggregation ended at 10:00, a Prescriptive row for "12" ending at 09:30 is kept and a
        /// Fatigue row for "15" ending at 10:30 is dropped.
        /// </summary>
        public List<string> PositionsReadyForReport()
        {
            List<string> positions = new List<string>();
            DataTable calcTable = H5Utilities.ReadCalcSummaryDataTable(ResultFile);
            // If no summary table is returned, the result is an empty list.
            if (calcTable != null)
            {
                DateTime currentAggregationStopTime;
                // With no aggregation name, MaxValue removes the time cut-off, so any completed
                // dependent row counts.
                if (string.IsNullOrWhiteSpace(DependendentAggregation))
                {
                    currentAggregationStopTime = DateTime.MaxValue;
                }
                else
                {
                    DataRow[] currentAggregationRows = calcTable.Select($"Calculation = '{DependendentAggregation}'");
                    // Starts at MinValue and keeps the latest Ended among aggregation rows with
                    // valid, ordered times. If no row qualifies it stays MinValue, and in practice
                    // no dependent row then passes.
                    currentAggregationStopTime = DateTime.MinValue;
                    foreach (var row in currentAggregationRows)
                    {
                        if (DateTime.TryParse((string)row["Started"], CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime startTime) && DateTime.TryParse((string)row["Ended"], CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime stopTime) && stopTime >= startTime && stopTime > currentAggregationStopTime)
                            currentAggregationStopTime = stopTime;
                    }
                }
                // Dependent calculations are scanned in list order, so positions from the first
                // listed calculation come first.
                foreach (var depCalcName in DependendentCalculations)
                {
                    DataRow[] rows = calcTable.Select($"Calculation = '{depCalcName}'");
                    foreach (var row in rows)
                    {
                        // Times are parsed with the invariant culture; rows whose text does not
                        // parse are skipped rather than failing the scan.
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
