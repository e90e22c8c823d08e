/*
 * Builds the startup file for the CSR-Tank hull girder ultimate strength rule service. The class
 * keeps VesselId, XPos and ResultFile in ExecutionParameters through its own properties. Arguments
 * combines them with the service and rulebase paths, the ExtendedOutput user setting and any
 * optional double parameters, writes a Guid-named temp file and returns its path, quoted when it
 * contains a space. Unlike the CSR-H version, no rule edition is added.
 */
using GALDALOR.Nauticus.Hull.CsisModel;
using System;
using System.Globalization;
using System.IO;
using GALDALOR.Nauticus.Hull.Basis;

namespace GALDALOR.Nauticus.Hull.Calculations
{
    /// <summary>
    /// Implements ICommonCalcProperties directly, so VesselId and XPos are declared here on top of
    /// CalcBaseRuleService.
    /// </summary>
    public class CalcCSRTankGlobalULS : CalcBaseRuleService, ICalc, ICommonCalcProperties
    {
        public const string NAME = "CSR-Tank Hull Girder Ultimate Strength";
        private const string RULEBASE_PATH = "Rulebase\\CSRTank";
        private const string RUN_SERVICE = "Exported\\CalculateCSRTank_HGUltimateStrength_Startup";

        public CalcCSRTankGlobalULS()
        {
            Name = NAME;
            ExecutionParameters.Add("VesselId", true, string.Empty);
            ExecutionParameters.Add("XPos", true, string.Empty);
            ExecutionParameters.Add("ResultFile", true, string.Empty);
        }
        public string VesselId
        {
            get { return (string)ExecutionParameters["VesselId"].Value; }
            set { ExecutionParameters["VesselId"].Value = value; }
        }

        public string XPos
        {
            get { return (string)ExecutionParameters["XPos"].Value; }
            set
            {
                // The value is written only when it differs. A stored value that is not a string
                // reads as null through as, so the assignment then always runs unless value is
                // also null.
                if ((ExecutionParameters["XPos"].Value as string) != value)
                    ExecutionParameters["XPos"].Value = value;
            }
        }

        public string ResultFile
        {
            get { return (string)ExecutionParameters["ResultFile"].Value; }
            set { ExecutionParameters["ResultFile"].Value = value; }

        }

        private string _startupXml = string.Empty;
        protected override string Arguments()
        {
            var startUpXML = NewStartUpXML(VesselId, XPos);
            startUpXML.AddCommand("RunService", RUN_SERVICE);
            startUpXML.AddCommand("RulebasePath", RULEBASE_PATH);
            startUpXML.AddCommand("CallingContext", CallingContext);
            startUpXML.AddCommand("ResultFile", ExecutionParameters["ResultFile"].Value.ToString());

            // A missing ExtendedOutput setting falls back to "False".
            string val = UserSettings.GetSetting(USERSETTINGS_KEY, "ExtendedOutput", false.ToString());
            startUpXML.AddCommand("AddContext(ExtendedOutput)", val);

            // The constructor registers only required parameters, so this loop forwards optional
            // doubles added elsewhere. A boxed 0.75 becomes the command value "0.75" through
            // invariant formatting.
            foreach (var p in ExecutionParameters) // add all double properties
            {
                if (!p.Required)
                    if (p.Value is double)
                        startUpXML.AddCommand(p.Key, ((double)p.Value).ToString(CultureInfo.InvariantCulture));
            }
            startUpXML.ResultValue = 0;
            startUpXML.ResultDescription = "No status is reported.";
            // The file goes to the temp folder under a name unique to this call; _startupXml keeps
            // only the latest path.
            _startupXml = Path.Combine(Path.GetTempPath(), "StartUp" + Guid.NewGuid() + ".xml");
            startUpXML.WriteXML(_startupXml);

            // For instance, C:\Temp\StartUpX.xml is returned unquoted.
            if (!_startupXml.Contains(" "))
                return _startupXml;
            return "\"" + _startupXml + "\"";
        }

    }
}
