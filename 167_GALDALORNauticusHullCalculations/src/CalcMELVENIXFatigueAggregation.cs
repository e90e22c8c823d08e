/*
 * Builds the startup file for a vessel-wide MELVENIX fatigue aggregation rule service. Arguments
 * fills a StartUpXML with the service and rulebase paths, calling context and result file and no
 * x-position, writes it to a Guid-named temp file and returns that path, quoted when it contains a
 * space.
 */
using System;
using System.IO;
using GALDALOR.Nauticus.Hull.Basis;

namespace GALDALOR.Nauticus.Hull.Calculations
{
    /// <summary>
    /// Without a message or error flag, using this type only raises a compiler warning.
    /// </summary>
    [Obsolete]
    public class CalcMELVENIXFatigueAggregation : CalcBaseRuleService, ICalc
    {
        public const string NAME = "MELVENIX Fat aggregation";
        private const string RULEBASE_PATH = "Rulebase\\MELVENIX";
        private const string RUN_SERVICE = "Exported\\Aggregate1A1_Fatigue_Startup";

        public CalcMELVENIXFatigueAggregation()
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
            // The empty position marks an aggregation over the whole vessel rather than one
            // section.
            var startUpXML = NewStartUpXML(VesselId, "");
            startUpXML.AddCommand("RunService", RUN_SERVICE);
            startUpXML.AddCommand("RulebasePath", RULEBASE_PATH);
            startUpXML.AddCommand("CallingContext", CallingContext);
            // The ResultFile value is converted with ToString, so its initial empty string gives
            // an empty command value.
            startUpXML.AddCommand("ResultFile", ExecutionParameters["ResultFile"].Value.ToString());

            startUpXML.ResultValue = 0;
            startUpXML.ResultDescription = "No status is reported.";
            // Each call writes a new uniquely named file in the temp folder.
            _startupXml = Path.Combine(Path.GetTempPath(), "StartUp" + Guid.NewGuid() + ".xml");
            startUpXML.WriteXML(_startupXml);

            // For example, C:\Temp\StartUpX.xml is returned unquoted, and a path with a space is
            // wrapped in double quotes.
            if (!_startupXml.Contains(" "))
                return _startupXml;
            return "\"" + _startupXml + "\"";
        }
    }
}
