/*
 * Runs the RUNAV prescriptive service against the RU_NAV rulebase for one vessel and position. The
 * constructor registers the required VesselId, XPos and ResultFile parameters. Arguments reads
 * them, adds the extended-output user setting and the vessel's rule edition as context values, and
 * writes the startup XML to a GUID-named temp file whose path it returns. The static helpers share
 * the signatures of the GALRETO calculation's helpers but add no property groups.
 */
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.Calculations.CalculationsProperties;
using GALDALOR.Nauticus.Hull.CsisModel;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace GALDALOR.Nauticus.Hull.Calculations
{
    public class CalcRUNAVPrescriptive : CalcBaseRuleServiceWithCommonProperties
    {
        public const string NAME = "MELVENIX-RUNAV Prescriptive";
        private const string RULEBASE_PATH = @"Rulebase\RU_NAV";
        private const string RUN_SERVICE = "Exported\\CalculateRUNAVPrescriptive_Startup";
        private string _startupXml = "";

        public CalcRUNAVPrescriptive() : base()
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

            // The setting is passed through as text, with false.ToString() as the default
            // argument.
            string extendedOutput = UserSettings.GetSetting(USERSETTINGS_KEY, "ExtendedOutput", false.ToString());
            xml.AddCommand("AddContext(ExtendedOutput)", extendedOutput);

            var shipData = new CsisShipData();
            shipData.LoadData(VesselId);
            // The vessel record is loaded only to read its rule edition, written with the
            // invariant culture as the integer context value rev.
            xml.AddCommand("AddContext(rev, int)", shipData.RuleEdition.ToString(CultureInfo.InvariantCulture));

            xml.ResultValue = 0;
            xml.ResultDescription = "No status is reported.";
            _startupXml = Path.Combine(Path.GetTempPath(), "StartUp" + Guid.NewGuid().ToString() + ".xml");
            xml.WriteXML(_startupXml);
            // The path is quoted only when it contains a space, so it stays one argument on a
            // command line.
            if (!_startupXml.Contains(" "))
                return _startupXml;
            else
                return "\"" + _startupXml + "\"";
        }

        /// <summary>
        /// Starts from an empty array with no groups added, so the result is always an empty
        /// sequence; the properties are still turned into a dictionary first, which throws
        /// ArgumentException on duplicate keys.
        /// </summary>
        public new static IEnumerable<object> GetEntryTaskArgumentsFromProperties(IEnumerable<KeyValuePair<string, object>> properties)
        {
            var propertiesDictionary = properties.ToDictionary(e => e.Key, e => e.Value);

            return new CalcProperty[] { }
            .Select(defaultPropety => CalculationPropertiesBase.GetValueFromPropertiesOrDefault(propertiesDictionary, defaultPropety));
        }

        /// <summary>
        /// This also always returns an empty sequence, for the same reason.
        /// </summary>
        public static IEnumerable<object> GetHullGirderStrengthArgumentsFromProperties(IEnumerable<KeyValuePair<string, object>> properties)
        {
            var propertiesDictionary = properties.ToDictionary(e => e.Key, e => e.Value);

            return new CalcProperty[] { }
            .Select(defaultPropety => CalculationPropertiesBase.GetValueFromPropertiesOrDefault(propertiesDictionary, defaultPropety));
        }
    }
}
