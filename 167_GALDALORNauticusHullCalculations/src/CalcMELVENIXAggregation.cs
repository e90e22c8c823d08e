/*
 * Builds the startup file for the MELVENIX vessel-wide aggregation rule service. Arguments puts
 * the service and rulebase paths, calling context and result file into a StartUpXML with no
 * x-position, writes it to a Guid-named temp file and returns that path, quoted when it contains a
 * space.
 */
using System;
using System.IO;
using GALDALOR.Nauticus.Hull.Basis;

namespace GALDALOR.Nauticus.Hull.Calculations
{
    public class CalcMELVENIXAggregation : CalcBaseRuleService, ICalc
    {
        public const string NAME = "MELVENIX Aggregation";
        private const string RULEBASE_PATH = "Rulebase\\MELVENIX";
        private const string RUN_SERVICE = "Exported\\Aggregate1A1_Startup";

        public CalcMELVENIXAggregation()
        {
            Name = NAME;
            ExecutionParameters.Add("VesselId", true, string.Empty);
            ExecutionParameters.Add("ResultFile", true, string.Empty);
        }

        public string VesselId
        {
            get { return (string)ExecutionParameters["VesselId"].Value; }
            set { ExecutionParameters["VesselId"].Value = value; }
        }

        public string ResultFile
        {
            get { return (string)ExecutionParameters["ResultFile"].Value; }
            set { ExecutionParameters["ResultFile"].Value = value; }
        }


        private string _startupXml = string.Empty;

        protected override string Arguments()
        {
            // An empty position is used because the aggregation is not tied to one section.
            var startUpXML = NewStartUpXML(VesselId, "");
            startUpXML.AddCommand("RunService", RUN_SERVICE);
            startUpXML.AddCommand("RulebasePath", RULEBASE_PATH);
            startUpXML.AddCommand("CallingContext", CallingContext);
            // With the initial empty ResultFile, the command carries an empty value.
            startUpXML.AddCommand("ResultFile", ExecutionParameters["ResultFile"].Value.ToString());

            startUpXML.ResultValue = 0;
            startUpXML.ResultDescription = "No status is reported.";
            // Each call writes a separate temp file; _startupXml holds only the latest.
            _startupXml = Path.Combine(Path.GetTempPath(), "StartUp" + Guid.NewGuid() + ".xml");
            startUpXML.WriteXML(_startupXml);

            // C:\Temp\StartUpX.xml is returned unchanged, while a path with a space is wrapped in
            // double quotes.
            if (!_startupXml.Contains(" "))
                return _startupXml;
            return "\"" + _startupXml + "\"";
        }
    }
}
