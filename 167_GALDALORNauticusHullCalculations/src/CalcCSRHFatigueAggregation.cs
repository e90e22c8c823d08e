/*
 * Configures the rule service runner for the CSR-H fatigue aggregation service, naming a different
 * exported service but otherwise built like CalcCSRHAggregation. The Obsolete attribute has its
 * error flag set, so any code that references this class fails to compile and must use
 * CalcCSRHAggregation instead. It registers VesselId and ResultFile as required parameters.
 * Arguments writes a temp startup file, presets its result to LOK, and returns the path.
 */
using GALDALOR.Nauticus.Hull.Basis;
using System.IO;

namespace GALDALOR.Nauticus.Hull.Calculations
{
    [System.Obsolete("This aggregation replaced by 'CalcCSRHAggregation'", true)]
    public class CalcCSRHFatigueAggregation : CalcBaseRuleService, ICalc
    {
        public const string NAME = "CSR-H Fat aggreg.";
        private const string RULEBASE_PATH = @"Rulebase\CSRH";
        private const string RUN_SERVICE = @"Exported\AggregateCSR-H_Fatigue_Startup";

        private string _startupXml = "";

        public CalcCSRHFatigueAggregation()
        {
            //
            // Definition for: "Run Fatigue Aggregate CSR-H in the background"
            // 
            Name = NAME;
            ExecutionParameters.Add("VesselId", true, "", null);
            ExecutionParameters.Add("ResultFile", true, "", null);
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

        protected override string Arguments()
        {
            var startUp = NewStartUpXML(VesselId, "");

            startUp.AddCommand("RunService", RUN_SERVICE);
            startUp.AddCommand("RulebasePath", RULEBASE_PATH);
            startUp.AddCommand("CallingContext", CallingContext);

            startUp.AddCommand("ResultFile", ExecutionParameters["ResultFile"].Value.ToString());
            startUp.ResultValue = (int)RTEventMessageType.LOK;
            startUp.ResultDescription = "No status is reported.";

            // The guid makes each startup file name unique, so runs do not overwrite each other's
            // files in the shared temp folder.
            _startupXml = Path.Combine(Path.GetTempPath(), "StartUp" + System.Guid.NewGuid().ToString() + ".xml");
            startUp.WriteXML(_startupXml);

            // Quoting keeps a path with spaces as one command-line argument; process_Exited
            // removes the quotes before reading the file.
            if (!_startupXml.Contains(" "))
            {
                return _startupXml;
            }
            else
            {
                return "\"" + _startupXml + "\"";
            }
        }

    }
}
