/*
 * Builds the startup file that launches the CSR-H hull girder ultimate strength rule service.
 * Arguments collects the vessel and position, the service and rulebase paths, the calling context,
 * the result file, the ExtendedOutput user setting, the optional double parameters and the
 * vessel's rule edition into one StartUpXML, then writes it to a uniquely named temp file and
 * returns that path.
 */
using GALDALOR.Nauticus.Hull.CsisModel;
using System;
using System.Globalization;
using System.IO;
using GALDALOR.Nauticus.Hull.Basis;

namespace GALDALOR.Nauticus.Hull.Calculations
{
    public class CalcCSRHGlobalULS : CalcBaseRuleServiceWithCommonProperties
    {
        public const string NAME = "CSR-H Hull Girder Ultimate Strength";
        private const string RULEBASE_PATH = "Rulebase\\CSRH";
        private const string RUN_SERVICE = "Exported\\CalculateCSR-H_HGUltimateStrength_Startup";

        public CalcCSRHGlobalULS()
        {
            Name = NAME;
            ExecutionParameters.Add("VesselId", true, string.Empty);
            ExecutionParameters.Add("XPos", true, string.Empty);
            ExecutionParameters.Add("ResultFile", true, string.Empty);
        }

        /// <summary>
        /// Path of the startup file written by the latest Arguments call; each call replaces it.
        /// </summary>
        private string _startupXml = string.Empty;

        protected override string Arguments()
        {
            var startUpXML = NewStartUpXML(VesselId, XPos);
            startUpXML.AddCommand("RunService", RUN_SERVICE);
            startUpXML.AddCommand("RulebasePath", RULEBASE_PATH);
            startUpXML.AddCommand("CallingContext", CallingContext);
            startUpXML.AddCommand("ResultFile", ExecutionParameters["ResultFile"].Value.ToString());

            // When the user has no ExtendedOutput setting, the default false.ToString() sends
            // "False".
            string val = UserSettings.GetSetting(USERSETTINGS_KEY, "ExtendedOutput", false.ToString());
            startUpXML.AddCommand("AddContext(ExtendedOutput)", val);
            // Only parameters that are not required and whose current value is a boxed double are
            // passed, under their own key. Invariant culture writes 2.5 as "2.5" under any locale,
            // and a boxed int is skipped.
            foreach (var p in ExecutionParameters) // add all double properties
            {
                if (!p.Required)
                    if (p.Value is double)
                        startUpXML.AddCommand(p.Key, ((double)p.Value).ToString(CultureInfo.InvariantCulture));
            }

            var data = new CsisShipData();
            // LoadData runs before RuleEdition is read, so the edition comes from this VesselId.
            data.LoadData(VesselId);
            startUpXML.AddCommand("AddContext(rev, int)", data.RuleEdition.ToString(CultureInfo.InvariantCulture));

            startUpXML.ResultValue = 0;
            startUpXML.ResultDescription = "No status is reported.";
            _startupXml = Path.Combine(Path.GetTempPath(), "StartUp" + Guid.NewGuid() + ".xml");
            startUpXML.WriteXML(_startupXml);

            // Only a path that contains a space is quoted, so C:\My Temp\StartUpX.xml comes back
            // as "C:\My Temp\StartUpX.xml".
            if (!_startupXml.Contains(" "))
                return _startupXml;
            return "\"" + _startupXml + "\"";
        }

    }
}
