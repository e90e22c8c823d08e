/*
 * Configures a prescriptive rule calculation run. The constructor registers its input parameters,
 * and the typed properties read and write those same ExecutionParameters entries by name.
 * Arguments then turns the current parameter values into a startup XML file, which names the
 * exported service and rulebase and passes the vessel, position, result file and context values,
 * and returns the file's path. The two static helpers turn a loose name/value list into ordered
 * argument values, using the defaults of the property groups.
 */
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.Calculations.CalculationsProperties;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using GALDALOR.Nauticus.Hull.CsisModel;

namespace GALDALOR.Nauticus.Hull.Calculations
{
    public class CalcGALRETO_Prescriptive : CalcBaseRuleServiceWithCommonProperties
    {
        public const string NAME = "MELVENIX-RV5 Prescriptive";
        private const string RULEBASE_PATH = @"Rulebase\GALRETO";
        private const string RUN_SERVICE = "Exported\\CalculateGALRETO_Prescriptive_Startup";
        /// <summary>
        /// Path of the startup file written by the most recent Arguments call; each call replaces
        /// it with a new file name.
        /// </summary>
        private string _startupXml = "";

        /// <summary>
        /// Each getter unboxes the stored value with a direct cast, so the parameter must hold a
        /// boxed bool here, or a boxed double for the factors below; a boxed int 1 stored under a
        /// double property throws InvalidCastException.
        /// </summary>
        public bool ShellPlateDividedByMFTB
        {
            get
            {
                return (bool)ExecutionParameters["ShellPlateDividedByMFTB"].Value;
            }

            set
            {
                ExecutionParameters["ShellPlateDividedByMFTB"].Value = value;
            }
        }

        public double ScalingFactor_Sag_M_w
        {
            get
            {
                return (double)ExecutionParameters["ScalingFactor_Sag_M_w"].Value;
            }

            set
            {
                ExecutionParameters["ScalingFactor_Sag_M_w"].Value = value;
            }
        }

        public double ScalingFactor_Hog_M_w
        {
            get
            {
                return (double)ExecutionParameters["ScalingFactor_Hog_M_w"].Value;
            }

            set
            {
                ExecutionParameters["ScalingFactor_Hog_M_w"].Value = value;
            }
        }

        public double ScalingFactor_It
        {
            get
            {
                return (double)ExecutionParameters["ScalingFactor_It"].Value;
            }

            set
            {
                ExecutionParameters["ScalingFactor_It"].Value = value;
            }
        }

        public double StressComb2FactorSig
        {
            get
            {
                return (double)ExecutionParameters["StressComb2FactorSig"].Value;
            }

            set
            {
                ExecutionParameters["StressComb2FactorSig"].Value = value;
            }
        }

        public double StressComb1FactorTau
        {
            get
            {
                return (double)ExecutionParameters["StressComb1FactorTau"].Value;
            }

            set
            {
                ExecutionParameters["StressComb1FactorTau"].Value = value;
            }
        }

        /// <summary>
        /// The lookup key begins with a lowercase letter, unlike the property name and the other
        /// keys in this class.
        /// </summary>
        public bool AllowStiffenerGrouping
        {
            get
            {
                return (bool)ExecutionParameters["allowStiffenerGrouping"].Value;
            }

            set
            {
                ExecutionParameters["allowStiffenerGrouping"].Value = value;
            }
        }


        public CalcGALRETO_Prescriptive() : base()
        {
            Name = NAME;
            // The three required base parameters come first, then the entries of each property
            // group in the order listed; the typed properties above depend on entries with their
            // names being present in this collection.
            foreach (var item in new CalcProperty[]
                {
                    new CalcProperty("VesselId", true, "", null),
                    new CalcProperty("XPos", true, "", null),
                    new CalcProperty("ResultFile", true, "", null)
                }
                .Concat(new MainFrameTrippingBrakcetsProperties())
                .Concat(new VerticalWaveBendingMomentsScalingFactorsProperties())
                .Concat(new TorsionalMomentScalingFactorProperties())
                .Concat(new BucklingStressCombinationFactorsProperties())
                .Concat(new StiffenerGroupingProperties()))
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

            // The setting is passed through as text without parsing, with the text of
            // false.ToString() as the default argument.
            string extendedOutput = UserSettings.GetSetting(USERSETTINGS_KEY, "ExtendedOutput", false.ToString());
            xml.AddCommand("AddContext(ExtendedOutput)", extendedOutput);
            // bool.ToString gives "True" or "False"; the doubles use the invariant culture, so a
            // factor of 1.5 is written as "1.5" even where the machine locale would give "1,5".
            xml.AddCommand("AddContext(ShellPlateDividedByMFTB,bool)", this.ShellPlateDividedByMFTB.ToString());
            xml.AddCommand("AddContext(ScalingFactor_Sag_M_w,double)", this.ScalingFactor_Sag_M_w.ToString(CultureInfo.InvariantCulture));
            xml.AddCommand("AddContext(ScalingFactor_Hog_M_w,double)", this.ScalingFactor_Hog_M_w.ToString(CultureInfo.InvariantCulture));
            xml.AddCommand("AddContext(ScalingFactor_It,double)", this.ScalingFactor_It.ToString(CultureInfo.InvariantCulture));
            xml.AddCommand("AddContext(StressComb2FactorSig,double)", this.StressComb2FactorSig.ToString(CultureInfo.InvariantCulture));
            xml.AddCommand("AddContext(StressComb1FactorTau,double)", this.StressComb1FactorTau.ToString(CultureInfo.InvariantCulture));
            xml.AddCommand("AddContext(AllowStiffenerGrouping,bool)", this.AllowStiffenerGrouping.ToString());

            // The vessel record is loaded here only to read its rule edition, which is sent as the
            // integer context value rev.
            var shipData = new CsisShipData();
            shipData.LoadData(VesselId);
            xml.AddCommand("AddContext(rev, int)", shipData.RuleEdition.ToString(CultureInfo.InvariantCulture));

            xml.ResultValue = 0;
            xml.ResultDescription = "No status is reported.";
            // A new GUID in each file name keeps repeated runs from overwriting one another's
            // startup files.
            _startupXml = Path.Combine(Path.GetTempPath(), "StartUp" + Guid.NewGuid().ToString() + ".xml");
            xml.WriteXML(_startupXml);
            // A path with a space is wrapped in double quotes so it stays one argument when a
            // command line is split on spaces; C:\Temp Files\StartUp<guid>.xml becomes "C:\Temp
            // Files\StartUp<guid>.xml".
            if (!_startupXml.Contains(" "))
                return _startupXml;
            else
                return "\"" + _startupXml + "\"";
        }


        /// <summary>
        /// Hides the base helper. Results follow the order of the five property groups, each value
        /// resolved by GetValueFromPropertiesOrDefault against the dictionary. The dictionary is
        /// built at call time, so duplicate keys throw ArgumentException at once, while the Select
        /// only runs when the result is enumerated.
        /// </summary>
        public new static IEnumerable<object> GetEntryTaskArgumentsFromProperties(IEnumerable<KeyValuePair<string, object>> properties)
        {
            var propertiesDictionary = properties.ToDictionary(e => e.Key, e => e.Value);

            return new CalcProperty[] { }
            .Concat(new MainFrameTrippingBrakcetsProperties())
            .Concat(new VerticalWaveBendingMomentsScalingFactorsProperties())
            .Concat(new TorsionalMomentScalingFactorProperties())
            .Concat(new BucklingStressCombinationFactorsProperties())
            .Concat(new StiffenerGroupingProperties())
            .Select(defaultPropety => CalculationPropertiesBase.GetValueFromPropertiesOrDefault(propertiesDictionary, defaultPropety));
        }

        /// <summary>
        /// Works like the entry-task helper but uses only the vertical wave bending moment and
        /// torsional moment scaling factor groups, in that order.
        /// </summary>
        public static IEnumerable<object> GetHullGirderStrengthArgumentsFromProperties(IEnumerable<KeyValuePair<string, object>> properties)
        {
            var propertiesDictionary = properties.ToDictionary(e => e.Key, e => e.Value);

            return new CalcProperty[] { }
            .Concat(new VerticalWaveBendingMomentsScalingFactorsProperties())
            .Concat(new TorsionalMomentScalingFactorProperties())
            .Select(defaultPropety => CalculationPropertiesBase.GetValueFromPropertiesOrDefault(propertiesDictionary, defaultPropety));
        }
    }
}
