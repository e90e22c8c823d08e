/*
 * Builds the startup file for a vessel-wide CSR-H prescriptive aggregation service from just a
 * vessel id and a result file. Arguments fills the StartUpXML with the service, rulebase, calling
 * context and result file, writes it to a Guid-named temp file and returns the path, quoted when
 * it contains a space.
 */
using System;
using GALDALOR.Nauticus.Hull.Basis;
using System.IO;

namespace GALDALOR.Nauticus.Hull.Calculations
{
    /// <summary>
    /// With the second argument true, any reference to this type is a compile error rather than a
    /// warning.
    /// </summary>
    [Obsolete("This aggregation replaced by 'CalcCSRHAggregation'",true)]
    public class CalcCSRHPrescriptiveAggregation : CalcBaseRuleService, ICalc
    {
        public const string NAME = "CSR-H Prescr. aggr.";
        private const string RULEBASE_PATH = "Rulebase\\CSRH";
        private const string RUN_SERVICE = "Exported\\AggregateCSR-H_Prescriptive_Startup";

        public CalcCSRHPrescriptiveAggregation()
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
            // An empty position is passed because aggregation covers the whole vessel rather than
            // one x-position.
            var startUpXML = NewStartUpXML(VesselId, "");
            startUpXML.AddCommand("RunService", RUN_SERVICE);
            startUpXML.AddCommand("RulebasePath", RULEBASE_PATH);
            startUpXML.AddCommand("CallingContext", CallingContext);
            // With ResultFile left at its initial empty string, the command value is empty.
            startUpXML.AddCommand("ResultFile", ExecutionParameters["ResultFile"].Value.ToString());

            startUpXML.ResultValue = 0;
            startUpXML.ResultDescription = "No status is reported.";
            // Each call writes a new temp file named with a fresh Guid.
            _startupXml = Path.Combine(Path.GetTempPath(), "StartUp" + Guid.NewGuid() + ".xml");
            startUpXML.WriteXML(_startupXml);

            // Only paths containing a space come back wrapped in double quotes.
            if (!_startupXml.Contains(" "))
                return _startupXml;
            return "\"" + _startupXml + "\"";
        }
    }
}
