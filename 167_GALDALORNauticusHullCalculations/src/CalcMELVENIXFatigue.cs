/*
 * Builds the startup file for the MELVENIX fatigue rule service at one x-position. Besides the
 * usual service, rulebase, context and result file, Arguments passes the relative displacement id,
 * the vibration factor and the reanalysis flag as typed context values. UseRuleVibrationFactor and
 * VibrationFactor share state: switching the flag back on resets the factor. IsValidRuleEdition
 * gives callers an inclusive range check against the two edition constants.
 */
using GALDALOR.Nauticus.Hull.CsisModel;
using System;
using System.Globalization;
using System.IO;
using GALDALOR.Nauticus.Hull.Basis;


namespace GALDALOR.Nauticus.Hull.Calculations
{
    public class CalcMELVENIXFatigue : CalcBaseRuleService
    {
        public const string NAME = "MELVENIX Fatigue";
        /// <summary>
        /// Edition 2008 and higher
        /// </summary>
        public const int VALID_RULE_EDITION_MIN = 200801;
        /// <summary>
        /// Free edition
        /// </summary>
        public const int VALID_RULE_EDITION_MAX = 999912;
        private const string RULEBASE_PATH = "Rulebase\\MELVENIX";
        private const string RUN_SERVICE = "Exported\\Calculate1A1_Fatigue_Startup";

        public CalcMELVENIXFatigue()
        {
            Name = NAME;
            ExecutionParameters.Add("VesselId", true, string.Empty);
            ExecutionParameters.Add("XPos", true, string.Empty);
            ExecutionParameters.Add("RelDispl", false, "Relative displacements", string.Empty);
            ExecutionParameters.Add("ResultFile", true, string.Empty);
            ExecutionParameters.Add("UseRuleVibrationFactor", false, "Set to 'false' to override factor.", true);
            // The initial value is the double 1.0. VibrationFactor casts the stored object to
            // double, so an int stored here would make the getter throw.
            ExecutionParameters.Add("VibrationFactor", false, "Wave bending moment used in fatigue calculations will be multipled by this factor (F_d*Alfa_vib).", 1.0);
            ExecutionParameters.Add("IsReanalysisWithMeasuredThicknesses", false, "", false);
        }

        #region Property (validated ExecutionParameters)

        public string VesselId
        {
            get { return (string)ExecutionParameters["VesselId"].Value; }
            set { ExecutionParameters["VesselId"].Value = value; }
        }

        public string XPos
        {
            get { return (string)ExecutionParameters["XPos"].Value; }
            set { ExecutionParameters["XPos"].Value = value; }
        }

        public string ResultFile
        {
            get { return (string)ExecutionParameters["ResultFile"].Value; }
            set { ExecutionParameters["ResultFile"].Value = value; }
        }

        public string RelDispl
        {
            get { return (string)ExecutionParameters["RelDispl"].Value; }
            set { ExecutionParameters["RelDispl"].Value = value; }
        }

        public double VibrationFactor {
            get { return (double)ExecutionParameters["VibrationFactor"].Value; }
            set { ExecutionParameters["VibrationFactor"].Value = value; }
        }
        
        /// <summary>
        /// When set back to true, the VibrationFactor is reset to its default value 1.0.
        /// Default is true.
        /// <seealso cref="VibrationFactor"/>
        /// </summary>
        public bool UseRuleVibrationFactor
        {
            get { return (bool)ExecutionParameters["UseRuleVibrationFactor"].Value; }
            set
            {
                // Only a real change does anything, so setting true while already true does not
                // reset a factor changed in the meantime.
                if(UseRuleVibrationFactor!=value)
                {
                    ExecutionParameters["UseRuleVibrationFactor"].Value = value;
                    // Switching to false leaves the current factor untouched, and setting
                    // VibrationFactor directly never changes this flag.
                    if (value == true)
                    {
                        // set back to default value
                        ExecutionParameters["VibrationFactor"].Value = 1.0;
                    }
                }
            }
        }




        #endregion
        private string _startupXml = string.Empty;

        protected override string Arguments()
        {
            var startUpXML = NewStartUpXML(VesselId, XPos);
            startUpXML.AddCommand("RunService", RUN_SERVICE);
            startUpXML.AddCommand("RulebasePath", RULEBASE_PATH);
            startUpXML.AddCommand("CallingContext", CallingContext);
            startUpXML.AddCommand("ResultFile", ExecutionParameters["ResultFile"].Value.ToString());
            // RelDispl's initial empty string is sent as an empty id.
            startUpXML.AddCommand("AddContext(RelDispId,string)", ExecutionParameters["RelDispl"].Value.ToString());
            // The factor is always sent, whatever UseRuleVibrationFactor holds; invariant
            // formatting turns 1.15 into "1.15".
            startUpXML.AddCommand("AddContext(FatVibrationFactor,double)", VibrationFactor.ToString(CultureInfo.InvariantCulture));
            // The stored bool becomes "True" or "False".
            startUpXML.AddCommand("AddContext(IsReanalysisWithMeasuredThicknesses,bool)", ExecutionParameters["IsReanalysisWithMeasuredThicknesses"].Value.ToString());
            startUpXML.ResultValue = 0;
            startUpXML.ResultDescription = "No status is reported.";
            // A fresh Guid gives every run its own temp startup file.
            _startupXml = Path.Combine(Path.GetTempPath(), "StartUp" + Guid.NewGuid() + ".xml");
            startUpXML.WriteXML(_startupXml);

            // Only a path containing a space comes back wrapped in double quotes.
            if (!_startupXml.Contains(" "))
                return _startupXml;
            return "\"" + _startupXml + "\"";
        }

        /// <summary>
        /// Both bounds are inclusive: 200801 and 999912 return true, 200800 returns false.
        /// </summary>
        public static bool IsValidRuleEdition(int ruleEdition)
        {
            return ruleEdition >= VALID_RULE_EDITION_MIN && ruleEdition <= VALID_RULE_EDITION_MAX;
        }
    }
}
