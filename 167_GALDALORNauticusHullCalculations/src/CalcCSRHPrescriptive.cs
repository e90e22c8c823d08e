/*
 * Builds the startup file for the CSR-H prescriptive rule service. The constructor registers two
 * optional bool parameters, whose properties read and write the shared ExecutionParameters store.
 * Arguments adds those two flags, the ExtendedOutput user setting and the vessel's rule edition as
 * context commands, writes the file to a fresh temp path and returns that path, quoted when it
 * contains a space.
 */
using System;
using System.Globalization;
using System.IO;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.CsisModel;

namespace GALDALOR.Nauticus.Hull.Calculations
{
    public class CalcCSRHPrescriptive : CalcBaseRuleServiceWithCommonProperties
    {
        public const string NAME = "CSR-H Prescriptive";
        private const string RULEBASE_PATH = "Rulebase\\CSRH";
        private const string RUN_SERVICE = "Exported\\CalculateCSR-H_Prescriptive_Startup";

        public CalcCSRHPrescriptive()
        {
            Name = NAME;
            ExecutionParameters.Add("VesselId", true, string.Empty);
            ExecutionParameters.Add("XPos", true, string.Empty);
            ExecutionParameters.Add("ResultFile", true, string.Empty);
            // The fourth argument is the initial value, false. The bool properties cast the stored
            // object, so the entry must keep holding a bool or the getter throws.
            ExecutionParameters.Add("ShellPlateDividedByMFTB", false, "Only for single side bulk with main frames.", false);
            ExecutionParameters.Add("allowStiffenerGrouping", false, string.Empty, false);
        }

        public bool ShellPlateDividedByMFTB
        {
            get { return (bool)ExecutionParameters["ShellPlateDividedByMFTB"].Value; }
            set { ExecutionParameters["ShellPlateDividedByMFTB"].Value = value; }
        }

        /// <summary>
        /// The parameter key is spelled allowStiffenerGrouping, while the context command sent at
        /// run time is AllowStiffenerGrouping. Renaming one does not rename the other.
        /// </summary>
        public bool AllowStiffenerGrouping
        {
            get { return (bool)ExecutionParameters["allowStiffenerGrouping"].Value; }
            set { ExecutionParameters["allowStiffenerGrouping"].Value = value; }
        }

        private string _startupXml = string.Empty;

        protected override string Arguments()
        {
            var startUpXML = NewStartUpXML(VesselId, XPos);
            startUpXML.AddCommand("RunService", RUN_SERVICE);
            startUpXML.AddCommand("RulebasePath", RULEBASE_PATH);
            startUpXML.AddCommand("CallingContext", CallingContext);
            startUpXML.AddCommand("ResultFile", ExecutionParameters["ResultFile"].Value.ToString());

            string val = UserSettings.GetSetting(USERSETTINGS_KEY, "ExtendedOutput", false.ToString());
            startUpXML.AddCommand("AddContext(ExtendedOutput)", val);

            // bool.ToString produces "True" or "False" for these context values. Only these two
            // flags are forwarded; no loop passes other optional parameters.
            startUpXML.AddCommand("AddContext(ShellPlateDividedByMFTB,bool)", ShellPlateDividedByMFTB.ToString());
            startUpXML.AddCommand("AddContext(AllowStiffenerGrouping,bool)", AllowStiffenerGrouping.ToString());


            // Ship data for VesselId is loaded before its RuleEdition is formatted with invariant
            // culture.
            var data = new CsisShipData();
            data.LoadData(VesselId);
            startUpXML.AddCommand("AddContext(rev, int)", data.RuleEdition.ToString(CultureInfo.InvariantCulture));


            startUpXML.ResultValue = 0;
            startUpXML.ResultDescription = "No status is reported.";
            // A new Guid per call keeps successive startup files from overwriting one another in
            // the temp folder.
            _startupXml = Path.Combine(Path.GetTempPath(), "StartUp" + Guid.NewGuid() + ".xml");
            startUpXML.WriteXML(_startupXml);

            // For example, C:\Temp\StartUpX.xml is returned as is, while a path with a space is
            // wrapped in double quotes.
            if (!_startupXml.Contains(" "))
                return _startupXml;
            return "\"" + _startupXml + "\"";
        }
    }
}
