/*
 * Prepares a report job for one vessel. The vessel constructor fills the execution parameters and
 * picks the positions whose dependent calculation runs ended no later than the latest aggregation
 * run in the result file. Arguments later turns those parameters into a startup XML file in the
 * temp folder and returns its path as the command-line argument. Each property reads and writes
 * its value through ExecutionParameters, so the properties and the parameter list hold the same
 * data.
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
    public class ReportCSRHPrescriptive : CalcBaseRuleService, ICalc, IReport
    {
        public const string NAME = "CSR-H Prescriptive Report";

        private const string RULEBASE_PATH = "Rulebase\\CSRH";

        private const string RUN_SERVICE = "Exported\\ReportCSR-H_Prescriptive_Startup";

        string _startupXml = "";

        /// <summary>
        /// Registers the four parameters as required, with no values; XPosList stays null here, so
        /// it must be assigned before Arguments is called.
        /// </summary>
        public ReportCSRHPrescriptive()
        {
            this.Name = NAME;
            this.ExecutionParameters.Add("VesselId", true);
            this.ExecutionParameters.Add("XPosList", true, "May be several position separated by ';'");
            this.ExecutionParameters.Add("ResultFile", true);
            this.ExecutionParameters.Add("ReportFile", true, "Full path to Word document to be generated.");
            DependendentCalculations = new List<string> { "CSR-H Prescriptive", "CSR-H Fatigue" };
            DependendentAggregation = "CSR-H Aggregation";
        }

        /// <summary>
        /// ResultFile is set before PositionsReadyForReport runs because that method reads the
        /// summary from it; ReportFile is a bare name that Arguments resolves against the vessel's
        /// report folder.
        /// </summary>
        public ReportCSRHPrescriptive(string vesselId)
            : this()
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
            // Uses as rather than a cast, so a stored value of any other type reads as null; the
            // string properties cast instead and throw on a wrong type.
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
            // Drops the leading separator; for example "A" and "B" give ";A;B", which becomes
            // "A;B". An empty list leaves the text empty.
            if (posBuilder.Length > 0)
            {
                posBuilder.Remove(0, 1);
            }

            // The same joined position text goes both to the startup object and to the FrameNos
            // context entry.
            var startup = this.NewStartUpXML(this.VesselId, posBuilder.ToString());
            startup.AddCommand("RulebasePath", RULEBASE_PATH);
            startup.AddCommand("RunService", RUN_SERVICE);
            startup.AddCommand("AddContext(FrameNos,string[])", posBuilder.ToString());
            startup.AddCommand("AddContext(ResultFile)", this.ResultFile);
            // A rooted ReportFile is used as it is; otherwise it is placed in the vessel's report
            // folder.
            var reportPath = Path.IsPathRooted(this.ReportFile) ? this.ReportFile : Path.Combine(HullPath.ReportDir(this.VesselId), this.ReportFile);
            startup.AddCommand("AddContext(ReportFile)", reportPath);
            startup.ResultValue = 0;
            startup.ResultDescription = "No status is reported.";
            // A fresh GUID on each call gives each run its own temp file, and the path is kept in
            // _startupXml.
            this._startupXml = Path.Combine(Path.GetTempPath(), "StartUp" + Guid.NewGuid().ToString() + ".xml");
            startup.WriteXML(this._startupXml);
            // Quotes the path only when it contains a space, so it stays a single argument on a
            // command line.
            return this._startupXml.Contains(" ") ? "\"" + this._startupXml + "\"" : this._startupXml;
        }

        public IEnumerable<string> DependendentCalculations { get; private set; }

        public string DependendentAggregation { get; private set; }

        /// <summary>
        /// Returns each position once, in first-seen order, that has a dependent calculation run
        /// with readable times, an end not before its start, and an end no later than the latest
        /// valid aggregation end. For example, with an aggregation that ended at 12:00, a
        /// prescriptive run at position 100 ending 11:00 is included and a fatigue run at position
        /// 120 ending 13:00 is not. An unreadable summary gives an empty list.
        /// </summary>
        public List<string> PositionsReadyForReport()
        {
            var posList = new List<string>();

            var summary = H5Utilities.ReadCalcSummaryDataTable(this.ResultFile);
            if (summary != null)
            {
                DateTime maxAggregated;
                // Without an aggregation name every finished run qualifies; with a name but no
                // valid aggregation row the limit stays MinValue, so only a run ending at MinValue
                // itself could pass.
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
                    var subCalcs = summary.Select("Calculation = '" + calcName + "'");
                    foreach (var sub in subCalcs)
                    {
                        DateTime start;
                        DateTime end;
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
