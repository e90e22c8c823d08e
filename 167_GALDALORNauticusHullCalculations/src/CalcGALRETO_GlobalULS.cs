/*
 * Sets up and launches one hull girder ultimate strength rule run. The constructor adds the common
 * vessel, position and result-file parameters plus safety-factor, wave-bending scaling and WIV2
 * groups to ExecutionParameters, and the typed properties access them by key. Arguments writes
 * those values, a user setting and the vessel's rule edition into a startup XML in the temp folder
 * and returns its path. GetEntryTaskArgumentsFromProperties maps a key/value set onto the same
 * groups.
 */
using GALDALOR.Nauticus.Hull.Calculations.CalculationsProperties;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.CsisModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace GALDALOR.Nauticus.Hull.Calculations
{
    /// <summary>
    /// Properties read ExecutionParameters entries by key and cast them directly, so each entry
    /// must exist and hold the matching type before it is read.
    /// </summary>
    public class CalcGALRETO_GlobalULS : CalcBaseRuleServiceWithCommonProperties
    {
        #region Private Fields

        /// <summary>
        /// Startup XML path from the latest Arguments call, replaced with a new GUID-based name on
        /// each call.
        /// </summary>
        private string _startupXml = string.Empty;

        #endregion

        #region Public Properties

        public const string NAME = "MELVENIX-RV5 Hull Girder Ultimate Strength";

        /// <summary>
        /// To control if to use rule values or overrided user values in calculation
        /// </summary>
        public bool UseGALRETO_GlobalULS_RuleValues
        {
            get { return (bool)ExecutionParameters["UseGALRETO_GlobalULS_RuleValues"].Value; }
            set { ExecutionParameters["UseGALRETO_GlobalULS_RuleValues"].Value = value; }
        }

        public double Gamma_Sag_M_w
        {
            get { return (double)ExecutionParameters["Gamma_Sag_M_w"].Value; }
            set { ExecutionParameters["Gamma_Sag_M_w"].Value = value; }
        }

        public double Gamma_Hog_M_w
        {
            get { return (double)ExecutionParameters["Gamma_Hog_M_w"].Value; }
            set { ExecutionParameters["Gamma_Hog_M_w"].Value = value; }
        }

        public double ScalingFactor_Sag_M_w
        {
            get { return (double)ExecutionParameters["ScalingFactor_Sag_M_w"].Value; }
            set { ExecutionParameters["ScalingFactor_Sag_M_w"].Value = value; }
        }

        public double ScalingFactor_Hog_M_w
        {
            get { return (double)ExecutionParameters["ScalingFactor_Hog_M_w"].Value; }
            set { ExecutionParameters["ScalingFactor_Hog_M_w"].Value = value; }
        }

        public bool UseGALRETO_GlobalULS_WIVLevel2Values
        {
            get { return (bool)ExecutionParameters["UseGALRETO_GlobalULS_WIVLevel2Values"].Value; }
            set { ExecutionParameters["UseGALRETO_GlobalULS_WIVLevel2Values"].Value = value; }
        }

        public double MDMin
        {
            get { return (double)ExecutionParameters["MDMin"].Value; }
            set { ExecutionParameters["MDMin"].Value = value; }
        }

        public double MDMax
        {
            get { return (double)ExecutionParameters["MDMax"].Value; }
            set { ExecutionParameters["MDMax"].Value = value; }
        }
        #endregion

        #region Constructors

        public CalcGALRETO_GlobalULS()
        {
            Name = NAME;
            // The three leading entries get the flag true; the groups follow in this order, which
            // is also the order the loop in Arguments visits them.
            foreach (var property in new CalcProperty[] {
                new CalcProperty("VesselId", true, "", null),
                 new CalcProperty("XPos", true, "", null),
                new CalcProperty("ResultFile", true, "", null)}
                .Concat(new UltimateStrengthSafetyFactorsProperties())
                .Concat(new VerticalWaveBendingMomentsScalingFactorsProperties())
                .Concat(new UltimateStrengthWIV2FactorsProperties()))
            {
                ExecutionParameters.Add(property);
            }
        }

        #endregion

        private const string RULEBASE_PATH = @"Rulebase\GALRETO";

        private const string RUN_SERVICE = @"Exported\CalculateGALRETO_HGUltimateStrength_Startup";


        #region Public Methods

        /// <summary>
        /// Emits commands in a fixed sequence: base commands, then a raw-key command for each
        /// qualifying double, then named AddContext commands, then the rule edition. It writes the
        /// file last and returns the path, quoted if it contains a space.
        /// </summary>
        protected override string Arguments()
        {
            var XML = NewStartUpXML(VesselId, XPos);

            XML.AddCommand("RunService", RUN_SERVICE);
            XML.AddCommand("RulebasePath", RULEBASE_PATH);
            XML.AddCommand("CallingContext", CallingContext);
            // Read straight from ExecutionParameters and passed through ToString, so a null value
            // throws here.
            XML.AddCommand("ResultFile", ExecutionParameters["ResultFile"].Value.ToString());
            string Translation = UserSettings.GetSetting(USERSETTINGS_KEY, "ExtendedOutput", false.ToString());
            XML.AddCommand("AddContext(ExtendedOutput)", Translation);

            // Checks each entry, skipping those flagged Required and those whose value is not a
            // boxed double, including null. A matching entry is sent with its bare key, so a
            // double also listed below appears twice: once under its key and once as AddContext.
            foreach (CalcProperty property in ExecutionParameters)
            {
                if (!property.Required && property.Value is double)
                {
                        XML.AddCommand("" + property.Key, ((double)property.Value).ToString(System.Globalization.CultureInfo.InvariantCulture));
                }
            }

            // bool.ToString yields "True" or "False"; doubles use InvariantCulture so the decimal
            // point stays fixed regardless of culture.
            XML.AddCommand($"AddContext({nameof(UseGALRETO_GlobalULS_RuleValues)},bool)", UseGALRETO_GlobalULS_RuleValues.ToString());
            XML.AddCommand($"AddContext({nameof(Gamma_Sag_M_w)},double)", Gamma_Sag_M_w.ToString(System.Globalization.CultureInfo.InvariantCulture));
            XML.AddCommand($"AddContext({nameof(Gamma_Hog_M_w)},double)", Gamma_Hog_M_w.ToString(System.Globalization.CultureInfo.InvariantCulture));
            XML.AddCommand($"AddContext({nameof(ScalingFactor_Sag_M_w)},double)", ScalingFactor_Sag_M_w.ToString(System.Globalization.CultureInfo.InvariantCulture));
            XML.AddCommand($"AddContext({nameof(ScalingFactor_Hog_M_w)},double)", ScalingFactor_Hog_M_w.ToString(System.Globalization.CultureInfo.InvariantCulture));
            XML.AddCommand($"AddContext({nameof(UseGALRETO_GlobalULS_WIVLevel2Values)},bool)", UseGALRETO_GlobalULS_WIVLevel2Values.ToString());
            XML.AddCommand($"AddContext({nameof(MDMin)},double)", MDMin.ToString(System.Globalization.CultureInfo.InvariantCulture));
            XML.AddCommand($"AddContext({nameof(MDMax)},double)", MDMax.ToString(System.Globalization.CultureInfo.InvariantCulture));
            // Vessel data is loaded on each call only to supply the rule edition as an int
            // context.
            var csis = new CsisShipData();
            csis.LoadData(VesselId);
            XML.AddCommand("AddContext(rev, int)", csis.RuleEdition.ToString(System.Globalization.CultureInfo.InvariantCulture));

            XML.ResultValue = 0;
            XML.ResultDescription = "No status is reported.";

            // A GUID per call keeps repeated runs from sharing a file; quoting below keeps a
            // spaced path as one argument.
            _startupXml = Path.Combine(Path.GetTempPath(), "StartUp" + Guid.NewGuid().ToString() + ".xml");
            XML.WriteXML(_startupXml);
            if (!_startupXml.Contains(' '))
            {
                return _startupXml;
            }

            return "\"" + _startupXml + "\"";
        }

        /// <summary>
        /// Builds the dictionary at once; the Select runs lazily when the caller enumerates it,
        /// visiting the groups in constructor order.
        /// </summary>
        public static IEnumerable<object> GetEntryTaskArgumentsFromProperties(IEnumerable<KeyValuePair<string, object>> properties)
        {
            // ToDictionary throws ArgumentException if the input repeats a key.
            var propertiesDictionary = properties.ToDictionary((e) => e.Key, (e) => e.Value);

            return new CalcProperty[0]
                .Concat(new UltimateStrengthSafetyFactorsProperties())
                .Concat(new VerticalWaveBendingMomentsScalingFactorsProperties())
                .Concat(new UltimateStrengthWIV2FactorsProperties())
                .Select(defaultPropety => CalculationPropertiesBase.GetValueFromPropertiesOrDefault(propertiesDictionary, defaultPropety));
        }

        #endregion
    }
}
