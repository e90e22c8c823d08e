/*
 * Sets up and launches one fatigue rule run. The constructor adds the common vessel, position and
 * result-file parameters, followed by the relative-deflection, wave-bending, torsion and fatigue
 * groups, to ExecutionParameters. The typed properties then read and write those entries by key.
 * Arguments turns the current values, a user setting and the vessel's rule edition into a startup
 * XML command list, writes it to a uniquely named temp file and returns that path as the process
 * argument. The static GetEntryTaskArgumentsFromProperties maps a plain key/value set onto the
 * same parameter groups without needing an instance.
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
    /// Every property reads an ExecutionParameters entry by key, so it only works once the
    /// constructor has added that entry.
    /// </summary>
    public class CalcGALRETO_Fatigue : CalcBaseRuleServiceWithCommonProperties
    {
        #region Private Fields
        
        /// <summary>
        /// Path of the startup XML written by the latest Arguments call; each call replaces it with
        /// a new GUID-based name.
        /// </summary>
        private string _startupXml = string.Empty;

        #endregion

        #region Public Properties

        public const string NAME = "MELVENIX-RV5 Fatigue";

        /// <summary>
        /// Getters cast the stored object directly. A value boxed as another type, such as an int 3
        /// stored under a double key, throws on read instead of converting; for the bool, int and
        /// double properties, so does a null value.
        /// </summary>
        public string RelDispl
        {
            get { return (string)ExecutionParameters["RelDispl"].Value; }
            set { ExecutionParameters["RelDispl"].Value = value; }
        }

        public bool IsDesignWithStringers
        {
            get { return (bool)ExecutionParameters["IsDesignWithStringers"].Value; }
            set { ExecutionParameters["IsDesignWithStringers"].Value = value; }
        }

        public bool IsDoubleHullStressToBeIncluded
        {
            get { return (bool)ExecutionParameters["IsDoubleHullStressToBeIncluded"].Value; }
            set { ExecutionParameters["IsDoubleHullStressToBeIncluded"].Value = value; }
        }

        public double PlateFlangeWidthOfHorizontalStringer
        {
            get { return (double)ExecutionParameters["PlateFlangeWidthOfHorizontalStringer"].Value; }
            set { ExecutionParameters["PlateFlangeWidthOfHorizontalStringer"].Value = value; }
        }

        public double MomentOfInertiaOfLongitudinalStringer
        {
            get { return (double)ExecutionParameters["MomentOfInertiaOfLongitudinalStringer"].Value; }
            set { ExecutionParameters["MomentOfInertiaOfLongitudinalStringer"].Value = value; }
        }

        public double MomentOfInertiaOfTransverseFrame
        {
            get { return (double)ExecutionParameters["MomentOfInertiaOfTransverseFrame"].Value; }
            set { ExecutionParameters["MomentOfInertiaOfTransverseFrame"].Value = value; }
        }

        public int NumberOfCrossTies
        {
            get { return (int)ExecutionParameters["NumberOfCrossTies"].Value; }
            set { ExecutionParameters["NumberOfCrossTies"].Value = value; }
        }

        public double Distance_z_b1
        {
            get { return (double)ExecutionParameters["Distance_z_b1"].Value; }
            set { ExecutionParameters["Distance_z_b1"].Value = value; }
        }

        public double Distance_z_b2
        {
            get { return (double)ExecutionParameters["Distance_z_b2"].Value; }
            set { ExecutionParameters["Distance_z_b2"].Value = value; }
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

        public double ScalingFactor_It
        {
            get { return (double)ExecutionParameters["ScalingFactor_It"].Value; }
            set { ExecutionParameters["ScalingFactor_It"].Value = value; }
        }

        public double z_b2
        {
            get { return (double)ExecutionParameters["ScalingFactor_It"].Value; }
            set { ExecutionParameters["ScalingFactor_It"].Value = value; }
        }

        public bool CalculateKaKbFactors
        {
            get { return (bool)ExecutionParameters["Calculate_Ka_Kb_Factors"].Value; }
            set { ExecutionParameters["Calculate_Ka_Kb_Factors"].Value = value; }
        }

        public bool IncludeFreeEdgeInPlateFatigue
        {
            get { return (bool)ExecutionParameters["includeFreeEdgeInPlateFatigue"].Value; }
            set { ExecutionParameters["includeFreeEdgeInPlateFatigue"].Value = value; }
        }

        public bool IncludeOffshorePlateFatigue
        {
            get { return (bool)ExecutionParameters["Include_Offshore_Plate_Fatigue"].Value; }
            set { ExecutionParameters["Include_Offshore_Plate_Fatigue"].Value = value; }
        }

        public double PlateFatigueSCF_K
        {
            get { return (double)ExecutionParameters["PlateFatigue_SCF_K"].Value; }
            set { ExecutionParameters["PlateFatigue_SCF_K"].Value = value; }
        }

        public bool IncludeInternalStructureInPlateFatigue
        {
            get { return (bool)ExecutionParameters["Include_Internal_Structure_In_Plate_Fatigue"].Value; }
            set { ExecutionParameters["Include_Internal_Structure_In_Plate_Fatigue"].Value = value; }
        }
        #endregion

        #region Constructors

        public CalcGALRETO_Fatigue()
        {
            Name = NAME;
            // The three leading entries are built with the flag true and empty defaults. The
            // groups after them are enumerated and added in this order, so ExecutionParameters
            // holds them in this sequence.
            foreach(var property in new CalcProperty[] {
                new CalcProperty("VesselId", true, "", null),
                 new CalcProperty("XPos", true, "", null),
                new CalcProperty("ResultFile", true, "", null)}
                .Concat(new RelativeDeflectionProperties())
                .Concat(new VerticalWaveBendingMomentsScalingFactorsProperties())
                .Concat(new TorsionalMomentScalingFactorProperties())
                .Concat(new FatigueProperties()))
            {
                ExecutionParameters.Add(property);
            }
        }

        #endregion

        /// <summary>
        /// Sent unchanged as the RulebasePath command; nothing in this class resolves the relative
        /// path.
        /// </summary>
        private const string RULEBASE_PATH = @"Rulebase\GALRETO";

        /// <summary>
        /// Sent unchanged as the RunService command, naming the service the startup XML asks to
        /// run.
        /// </summary>
        private const string RUN_SERVICE = @"Exported\CalculateGALRETO_Fatigue_Startup";

        #region Public Methods

        /// <summary>
        /// Builds the command list from current parameter values, so every parameter must be set to
        /// a value of the expected type before the call. It writes the file and then returns the
        /// path, quoted when needed, for use as the process argument.
        /// </summary>
        protected override string Arguments()
        {
            var XML = NewStartUpXML(VesselId, XPos);

            XML.AddCommand("RunService", RUN_SERVICE);
            XML.AddCommand("RulebasePath", RULEBASE_PATH);
            XML.AddCommand("CallingContext", CallingContext);
            XML.AddCommand("ResultFile", ResultFile);
            // Reads the raw entry rather than the RelDispl property and calls ToString on it, so a
            // null value throws here.
            XML.AddCommand("AddContext(RelDispId,string)", ExecutionParameters["RelDispl"].Value.ToString());
            // These two bool commands carry no type suffix, and bool.ToString yields "True" or
            // "False".
            XML.AddCommand($"AddContext({nameof(IsDesignWithStringers)})", IsDesignWithStringers.ToString());
            XML.AddCommand($"AddContext({nameof(IsDoubleHullStressToBeIncluded)})", IsDoubleHullStressToBeIncluded.ToString());
            // The third argument is the fallback when the setting is absent; false.ToString()
            // makes it "False". The resulting string is passed on without parsing.
            string Translation = UserSettings.GetSetting(USERSETTINGS_KEY, "ExtendedOutput", false.ToString());
            XML.AddCommand("AddContext(ExtendedOutput)", Translation);

            // InvariantCulture keeps the decimal point fixed: 0.5 is written as "0.5" even under a
            // culture whose decimal separator is a comma.
            XML.AddCommand($"AddContext({nameof(PlateFlangeWidthOfHorizontalStringer)},double)", PlateFlangeWidthOfHorizontalStringer.ToString(System.Globalization.CultureInfo.InvariantCulture));
            XML.AddCommand($"AddContext({nameof(MomentOfInertiaOfLongitudinalStringer)},double)", MomentOfInertiaOfLongitudinalStringer.ToString(System.Globalization.CultureInfo.InvariantCulture));
            XML.AddCommand($"AddContext({nameof(MomentOfInertiaOfTransverseFrame)},double)", MomentOfInertiaOfTransverseFrame.ToString(System.Globalization.CultureInfo.InvariantCulture));
            XML.AddCommand($"AddContext({nameof(NumberOfCrossTies)},int)", NumberOfCrossTies.ToString(System.Globalization.CultureInfo.InvariantCulture));
            XML.AddCommand($"AddContext({nameof(Distance_z_b1)},double)", Distance_z_b1.ToString(System.Globalization.CultureInfo.InvariantCulture));
            XML.AddCommand($"AddContext({nameof(Distance_z_b2)},double)", Distance_z_b2.ToString(System.Globalization.CultureInfo.InvariantCulture));
            XML.AddCommand("AddContext(ScalingFactor_Sag_M_w,double)", ScalingFactor_Sag_M_w.ToString(System.Globalization.CultureInfo.InvariantCulture));
            XML.AddCommand("AddContext(ScalingFactor_Hog_M_w,double)", ScalingFactor_Hog_M_w.ToString(System.Globalization.CultureInfo.InvariantCulture));
            XML.AddCommand("AddContext(ScalingFactor_It,double)", ScalingFactor_It.ToString(System.Globalization.CultureInfo.InvariantCulture));
            XML.AddCommand("AddContext(Calculate_Ka_Kb_Factors,bool)", CalculateKaKbFactors.ToString(System.Globalization.CultureInfo.InvariantCulture));
            XML.AddCommand("AddContext(includeFreeEdgeInPlateFatigue,bool)", IncludeFreeEdgeInPlateFatigue.ToString(System.Globalization.CultureInfo.InvariantCulture));
            XML.AddCommand("AddContext(Include_Offshore_Plate_Fatigue,bool)", IncludeOffshorePlateFatigue.ToString(System.Globalization.CultureInfo.InvariantCulture));
            XML.AddCommand("AddContext(PlateFatigue_SCF_K,double)", PlateFatigueSCF_K.ToString(System.Globalization.CultureInfo.InvariantCulture));
            XML.AddCommand("AddContext(Include_Internal_Structure_In_Plate_Fatigue,bool)", IncludeInternalStructureInPlateFatigue.ToString(System.Globalization.CultureInfo.InvariantCulture));
            // Vessel data is loaded on every call, only to supply the rule edition as an int
            // context.
            var csis = new CsisShipData();
            csis.LoadData(VesselId);
            XML.AddCommand("AddContext(rev, int)", csis.RuleEdition.ToString(System.Globalization.CultureInfo.InvariantCulture));
                        
            // Sets an initial status in the XML before the file is written.
            XML.ResultValue = 0;
            XML.ResultDescription = "No status is reported.";

            // A fresh GUID per call keeps concurrent or repeated runs from overwriting each
            // other's startup file in the shared temp folder.
            _startupXml = Path.Combine(Path.GetTempPath(), "StartUp" + Guid.NewGuid().ToString() + ".xml");
            XML.WriteXML(_startupXml);
            // Quoting keeps a path with a space, such as a temp folder under a user name
            // containing a space, as one command-line argument; a path without spaces is returned
            // bare.
            if (!_startupXml.Contains(' '))
            {
                return _startupXml;
            }

            return "\"" + _startupXml + "\"";
        }

        /// <summary>
        /// Static, so it needs no instance or ExecutionParameters. The dictionary is built at once,
        /// while the Select runs lazily as the caller enumerates the result.
        /// </summary>
        public static IEnumerable<object> GetEntryTaskArgumentsFromProperties(IEnumerable<KeyValuePair<string, object>> properties)
        {
            // ToDictionary throws ArgumentException if the input repeats a key.
            var propertiesDictionary = properties.ToDictionary((e) => e.Key, (e)=>e.Value);

            // The relative-deflection group is split: its first 7 entries come first and the rest
            // follow the torsion group. The result's order therefore differs from the
            // constructor's registration order, and callers relying on positions get this
            // sequence. Each default property, with the dictionary, goes to
            // GetValueFromPropertiesOrDefault.
            var relativeDeflectionProperties = new RelativeDeflectionProperties();
            return new CalcProperty[0]
                .Concat(relativeDeflectionProperties.Take(7))
                .Concat(new VerticalWaveBendingMomentsScalingFactorsProperties())
                .Concat(new TorsionalMomentScalingFactorProperties())
                .Concat(relativeDeflectionProperties.Skip(7))               
                .Concat(new FatigueProperties())
                .Select(defaultPropety => CalculationPropertiesBase.GetValueFromPropertiesOrDefault(propertiesDictionary, defaultPropety));
        }
        #endregion
    }
}
