/*
 * Configures the rule service runner for the CSR-H aggregation service. The constructor registers
 * VesselId and ResultFile as required parameters, so CanExecute refuses to start until both are
 * set. Arguments writes a startup file naming the service, rulebase, calling context and result
 * file, presets the result to LOK with a default description, and returns the file's path.
 */
namespace GALDALOR.Nauticus.Hull.Calculations
{
    using GALDALOR.Nauticus.Hull.Basis;
    using System.IO;

    public class CalcCSRHAggregation : CalcBaseRuleService, ICalc
    {
        public const string NAME = "CSR-H Aggregation";
        private const string RULEBASE_PATH = @"Rulebase\CSRH";
        private const string RUN_SERVICE = @"Exported\AggregateCSR-H_Startup";

        private string _startupXml = "";

        public CalcCSRHAggregation()
        {
            //
            // Definition for: "Run Aggregate CSR-H in the background"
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

        /// <summary>
        /// Each call writes a new StartUp&lt;guid&gt;.xml in the temp folder. The path is wrapped
        /// in double quotes when it contains a space, and process_Exited strips them again.
        /// </summary>
        protected override string Arguments()
        {
            var startUp = NewStartUpXML(VesselId, "");

            startUp.AddCommand("RunService", RUN_SERVICE);
            startUp.AddCommand("RulebasePath", RULEBASE_PATH);
            startUp.AddCommand("CallingContext", CallingContext);

            // Needs ResultFile to be set: a null value would throw here, which CanExecute rules
            // out by rejecting null required parameters.
            startUp.AddCommand("ResultFile", ExecutionParameters["ResultFile"].Value.ToString());
            startUp.ResultValue = (int)RTEventMessageType.LOK;
            startUp.ResultDescription = "No status is reported.";

            _startupXml = Path.Combine(Path.GetTempPath(), "StartUp" + System.Guid.NewGuid().ToString() + ".xml");
            startUp.WriteXML(_startupXml);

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
