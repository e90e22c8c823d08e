/*
 * Prepares a report job for one vessel from MELVENIX results. The vessel constructor stores the
 * vessel id, result file and report name in ExecutionParameters, then asks PositionsReadyForReport
 * which positions to include. Arguments writes all of this into a uniquely named startup XML file
 * in the temp folder and returns that file's path. The position filter relies on the run times in
 * the file's summary table, comparing each calculation run's end with the latest aggregation end.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.Basis.ResultDB;

namespace GALDALOR.Nauticus.Hull.Calculations
{
    /// <summary>
    /// Same report job as the CSR-H one, but uses the MELVENIX rulebase, calculations and
    /// aggregation.
    /// </summary>
    public class ReportMELVENIXPrescriptive : CalcBaseRuleService, ITaskReport, IReport, ICalc
    {
        public const string NAME = "MELVENIX PrescriptiveReport";

        private const string RULEBASE_PATH = "Rulebase\\MELVENIX";

        private const string RUN_SERVICE = "Exported\\Report1A1_Prescriptive_Startup";

        string _startupXml = "";

        /// <summary>
        /// All four parameters are required; the dependent names below must equal the Calculation
        /// values stored in the summary table, since they are used as exact-match filters.
        /// </summary>
        public ReportMELVENIXPrescriptive()
        {
            this.Name = NAME;
            this.ExecutionParameters.Add("VesselId", true);
            this.ExecutionParameters.Add("XPosList", true, "May be several position separated by ';'");
            this.ExecutionParameters.Add("ResultFile", true);
            this.ExecutionParameters.Add("ReportFile", true, "Full path to Word document to be generated.");
            DependendentCalculations = new List<string> { "MELVENIX Prescriptive", "MELVENIX Fatigue" };
            DependendentAggregation = "MELVENIX Aggregation";
            // Starts with an empty list so the getter is not null before positions are assigned.
            XPosList = new List<String>();
        }

        /// <summary>
        /// ResultFile must hold the path before PositionsReadyForReport reads the summary from it;
        /// the bare ReportFile name is combined with the vessel's report folder later.
        /// </summary>
        public ReportMELVENIXPrescriptive(string vesselId) : this()
        {
            this.VesselId = vesselId;
            this.ResultFile = HullPath.DefaultH5ReportFile(vesselId);
            this.ReportFile = "ReportPrescriptive";
            this.XPosList = PositionsReadyForReport();
        }

        public string VesselId
        {
            get { return (string)this.ExecutionParameters["VesselId"].Value; }
            set { this.ExecutionParameters["VesselId"].Value = value; }
        }

        public List<string> XPosList
        {
            // Reads back null when the stored value is not a List<string>, for example a
            // ';'-separated string placed there through ExecutionParameters.
            get { return this.ExecutionParameters["XPosList"].Value as List<string>; }
            set { this.ExecutionParameters["XPosList"].Value = value; }
        }

        public string ResultFile
        {
            get { return (string)this.ExecutionParameters["ResultFile"].Value; }
            set { this.ExecutionParameters["ResultFile"].Value = value; }
        }

        public string ReportFile
        {
            get { return (string)this.ExecutionParameters["ReportFile"].Value; }
            set { this.ExecutionParameters["ReportFile"].Value = value; }
        }

        protected override string Arguments()

        {
            var posBuilder = new System.Text.StringBuilder();
            foreach (var xpos in this.XPosList)
            {
                posBuilder.Append(";" + xpos);
            }
            // Removes the first ';', for example ";A;B" becomes "A;B". An empty list leaves the
            // text empty.
            if (posBuilder.Length > 0)
            {
                posBuilder.Remove(0, 1);
            }

            // Both the startup object and the FrameNos context get the joined text, such as "A;B".
            var startup = this.NewStartUpXML(this.VesselId, posBuilder.ToString());
            startup.AddCommand("RulebasePath", RULEBASE_PATH);
            startup.AddCommand("RunService", RUN_SERVICE);
            startup.AddCommand("AddContext(FrameNos,string[])", posBuilder.ToString());
            startup.AddCommand("AddContext(ResultFile)", this.ResultFile);
            // Rooted paths pass through unchanged; a bare name such as ReportPrescriptive ends up
            // inside the vessel's report folder.
            var reportPath = Path.IsPathRooted(this.ReportFile) ? this.ReportFile : Path.Combine(HullPath.ReportDir(this.VesselId), this.ReportFile);
            startup.AddCommand("AddContext(ReportFile)", reportPath);
            startup.ResultValue = 0;
            startup.ResultDescription = "No status is reported.";
            // Every call writes a new temp file named with a fresh GUID and remembers its path in
            // _startupXml.
            this._startupXml = Path.Combine(Path.GetTempPath(), "StartUp" + Guid.NewGuid().ToString() + ".xml");
            startup.WriteXML(this._startupXml);
            // Wraps the path in double quotes when it has a space, so the caller gets one
            // command-line argument.
            return this._startupXml.Contains(" ") ? "\"" + this._startupXml + "\"" : this._startupXml;
        }

        public IEnumerable<string> DependendentCalculations { get; private set; }

        public string DependendentAggregation { get; private set; }


        /// <summary>
        /// Finds the latest end among aggregation rows whose times parse and whose end is not
        /// before the start. It then keeps each position from the two dependent calculations whose
        /// run parsed cleanly and ended at or before that moment. Positions are added once each, in
        /// the order met, and a missing summary table gives an empty list.
        /// </summary>
        public List<string> PositionsReadyForReport()
        {
            var posList = new List<string>();

            var summary = H5Utilities.ReadCalcSummaryDataTable(this.ResultFile);
            if (summary != null)
            {
                DateTime maxAggregated;
                // No aggregation name lifts the limit to MaxValue; a name with no usable
                // aggregation rows leaves it at MinValue, which shuts out any run with a later
                // end.
                if (string.IsNullOrWhiteSpace(DependendentAggregation))
                {
                    maxAggregated = DateTime.MaxValue;
                }
                else
                {
                    var aggregated = summary.Select("Calculation = '" + DependendentAggregation + "'");
                    maxAggregated = DateTime.MinValue;

                    foreach (var a in aggregated)
                    {
                        DateTime start;
                        DateTime end;
                        if (DateTime.TryParse((string)a["Started"], CultureInfo.InvariantCulture, DateTimeStyles.None, out start) &&
                            DateTime.TryParse((string)a["Ended"], CultureInfo.InvariantCulture, DateTimeStyles.None, out end) &&
                            end >= start && end > maxAggregated)
                        {
                            maxAggregated = end;
                        }
                    }
                }


                foreach (var calcName in DependendentCalculations)
                {
                    // The filter expression puts the name between single quotes, so it matches the
                    // Calculation column exactly.
                    var subCalcs = summary.Select("Calculation = '" + calcName + "'");
                    foreach (var sub in subCalcs)
                    {
                        DateTime start;
                        DateTime end;
                        // Example: with an aggregation that ended at 12:00, a fatigue run at
                        // position 80 ending 11:30 is kept and a prescriptive run at the same
                        // position ending 12:30 is skipped, so position 80 appears once.
                        if (DateTime.TryParse((string)sub["Started"], CultureInfo.InvariantCulture, DateTimeStyles.None, out start) &&
                            DateTime.TryParse((string)sub["Ended"], CultureInfo.InvariantCulture, DateTimeStyles.None, out end) &&
                            end >= start && maxAggregated >= end &&
                            !posList.Contains((string)sub["XPos"]))
                        {
                            posList.Add((string)sub["XPos"]);
                        }

                    }
                }
            }


            return posList;
        }
    }
}
