namespace GALDALOR.Nauticus.Hull.Calculations
{
    using GALDALOR.Nauticus.Hull.Basis;
    using GALDALOR.Nauticus.Hull.Calculations.CalculationsProperties;
    using GALDALOR.Nauticus.Hull.Calculations.CalculationsProperties.CSRH;
    using RelativeDeflectionProperties = GALDALOR.Nauticus.Hull.Calculations.CalculationsProperties.CSRH.RelativeDeflectionProperties;
    using GALDALOR.Nauticus.Hull.CsisModel;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;

    /// <summary>
    /// Fatigue run at one position; also sends the relative deflection, the extended output setting
    /// and the rule edition.
    /// </summary>
    public class CalcCSRHFatigue : CalcBaseRuleServiceWithCommonProperties
    {
        public const string NAME = "CSR-H Fatigue";
        private const string RULEBASE_PATH = @"Rulebase\CSRH";
        private const string RUN_SERVICE = @"Exported\CalculateCSR-H_Fatigue_Startup";

        private string _startupXml = "";
        public CalcCSRHFatigue()
        {
            //
            // Definition for: "Run CSR-H Fatigue in the background"
            // 
            Name = NAME;
            ExecutionParameters.Add("VesselId", true, "", null);
            ExecutionParameters.Add("XPos", true, "", null);
            ExecutionParameters.Add("ResultFile", true, "", null);

            // Each relative deflection property becomes an execution parameter, so required ones
            // are checked in CanExecute.
            foreach(var relativeDeflection in new RelativeDeflectionProperties())
            {
                ExecutionParameters.Add(relativeDeflection);
            }
        }
        /// <summary>
        /// To ensure that this will be added as a parameter it is required to also add a set method (not empty)!
        /// </summary>
        public string RelDispl
        {
            get { return (string)ExecutionParameters["RelDispl"].Value; }
            set { ExecutionParameters["RelDispl"].Value = value; }
        }

        protected override string Arguments()
        {
            var startUp = NewStartUpXML(VesselId, XPos);

            startUp.AddCommand("RunService", RUN_SERVICE);
            startUp.AddCommand("RulebasePath", RULEBASE_PATH);
            startUp.AddCommand("CallingContext", CallingContext);

            startUp.AddCommand("ResultFile", ExecutionParameters["ResultFile"].Value.ToString());
            startUp.AddCommand("AddContext(RelDispId,string)", ExecutionParameters["RelDispl"].Value.ToString());
            // Stored as text; when unset, the default is the bool's ToString value.
            var extendedOutput = UserSettings.GetSetting(USERSETTINGS_KEY, "ExtendedOutput", false.ToString());
            startUp.AddCommand("AddContext(ExtendedOutput)", extendedOutput);
            var csis = new CsisShipData();
            // Loads the ship data on every call to get the rule edition; the edition is formatted
            // invariant so the text does not depend on the culture.
            csis.LoadData(VesselId);
            startUp.AddCommand("AddContext(rev, int)", csis.RuleEdition.ToString(CultureInfo.InvariantCulture));
            startUp.ResultValue = (int)RTEventMessageType.LOK;
            startUp.ResultDescription = "No status is reported.";

            // A GUID name keeps concurrent runs from sharing a startup file; the file is deleted
            // on exit.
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

        /// <summary>
        /// Returns enumerable of relative deflection arguments that is to be used for calculation based on input properties. Properties takes precidence, defaults otherwise.
        /// </summary>
        /// <param name="properties">All properties for which to get argument values. Key/value pairs order matters.</param>
        /// <returns>Enumerable of arguments in an order suitable for de calculation.</returns>
        /// <exception cref="ArgumentException">Property prodided exist already, key of newer one is changed to exception data with key "NewerKey"</exception>
        /// <exception cref="ArgumentNullException">One of the properties key given as parameter is null. </exception>
        /// <remarks>Properties and default can be be mixed for example `NetSetDefault=500`</remarks>
        /// <see cref="CalculationPropertiesBase.GetValueFromPropertiesOrDefault(IDictionary{string, object}, CalcProperty)"/>
        public static IEnumerable<object> GetEntryTaskArgumentsFromProperties(IEnumerable<KeyValuePair<string, object>> properties)
        {
            // TryGetValue is a Dictionary member, so the properties are turned into a dictionary first
            var propertiesDictionary = properties.ToDictionary(e => e.Key, e => e.Value);
            return new RelativeDeflectionProperties().Select(defaultPropety => CalculationPropertiesBase.GetValueFromPropertiesOrDefault(propertiesDictionary, defaultPropety));
        }
    }
}
