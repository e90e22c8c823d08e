/*
 * Runs the same exported GALRETO prescriptive service and rulebase as the general prescriptive
 * calculation. Its startup XML carries only the vessel, position, calling context, result file and
 * rule edition, with no extended output or scaling factor context values. Arguments writes that
 * XML to a new GUID-named file in the temp folder and returns its path, quoted when it contains a
 * space.
 */
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.CsisModel;
using System;
using System.Globalization;
using System.IO;
using System.Linq;

namespace GALDALOR.Nauticus.Hull.Calculations
{
    public class CalcGALRETO_TrvBhd_Prescriptive : CalcBaseRuleServiceWithCommonProperties
    {
        public const string NAME = "MELVENIX-RV5 TrvBhd Prescriptive";
        private const string RULEBASE_PATH = @"Rulebase\GALRETO";
        private const string RUN_SERVICE = "Exported\\CalculateGALRETO_Prescriptive_Startup";
        private string _startupXml = "";

        public CalcGALRETO_TrvBhd_Prescriptive() : base()
        {
            Name = NAME;
            foreach (var item in new CalcProperty[]
                {
                    new CalcProperty("VesselId", true, "", null),
                    new CalcProperty("XPos", true, "", null),
                    new CalcProperty("ResultFile", true, "", null)
                })
            {
                ExecutionParameters.Add(item);
            }
        }

        protected override string Arguments()
        {
            StartUpXML xml = NewStartUpXML(VesselId, XPos);
            xml.AddCommand("RunService", RUN_SERVICE);
            xml.AddCommand("RulebasePath", RULEBASE_PATH);
            xml.AddCommand("CallingContext", CallingContext);
            xml.AddCommand("ResultFile", ExecutionParameters["ResultFile"].Value.ToString());

            var shipData = new CsisShipData();
            shipData.LoadData(VesselId);
            // The edition is read from the vessel's loaded ship data and written with the
            // invariant culture as the integer context value rev.
            xml.AddCommand("AddContext(rev, int)", shipData.RuleEdition.ToString(CultureInfo.InvariantCulture));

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
