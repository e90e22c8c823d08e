/*
 * Runs the RUNAV aggregation service from the RU_NAV rulebase for one vessel. It declares its own
 * required VesselId and ResultFile parameters. Arguments writes a startup XML naming the service,
 * rulebase, calling context and result file to a GUID-named temp file, and returns the path,
 * quoted when it holds a space.
 */
using GALDALOR.Nauticus.Hull.Basis;
using System;
using System.IO;

namespace GALDALOR.Nauticus.Hull.Calculations
{
    public class CalcRUNAVAggregation : CalcBaseRuleService, ICalc
    {
        public const string NAME = "RUNAV Aggregation";
        private const string RULEBASE_PATH = @"Rulebase\RU_NAV";
        private const string RUN_SERVICE = "Exported\\AggregateRUNAV_Startup";
        private string _startupXml = "";

        /// <summary>
        /// The getter casts straight to string, so a stored value of another type throws
        /// InvalidCastException.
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

        public CalcRUNAVAggregation() : base()
        {
            Name = NAME;
            ExecutionParameters.Add("VesselId", true, "", null);
            ExecutionParameters.Add("ResultFile", true, "", null);
        }

        protected override string Arguments()
        {
            // An empty string takes the place of a position; no ship data is loaded, so unlike the
            // prescriptive calculations no rule edition is sent.
            StartUpXML xml = NewStartUpXML(VesselId, "");
            xml.AddCommand("RunService", RUN_SERVICE);
            xml.AddCommand("RulebasePath", RULEBASE_PATH);
            xml.AddCommand("CallingContext", CallingContext);
            xml.AddCommand("ResultFile", ExecutionParameters["ResultFile"].Value.ToString());
            xml.ResultValue = 0;
            xml.ResultDescription = "No status is reported.";
            _startupXml = Path.Combine(Path.GetTempPath(), "StartUp" + Guid.NewGuid().ToString() + ".xml");
            xml.WriteXML(_startupXml);
            if (!_startupXml.Contains(" "))
                return _startupXml;
            else
                return "\"" + _startupXml + "\"";
        }
    }
}
