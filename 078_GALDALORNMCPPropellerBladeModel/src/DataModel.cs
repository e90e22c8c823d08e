/*
 * Holds the input of one propeller blade check as public read/write properties that XmlSerializer
 * writes and reads under their own names. These cover general settings, loads, material strengths,
 * per-station section geometry, FEM stress input and per-section ice fatigue values. Read-only
 * properties derived from these sort the ice class and propeller type by enum position, size the
 * report tables and turn stored pitch numbers into Length values. CollectNonDefaultValueWarnings
 * compares three material strengths with the MaterialStructure table and keeps the differences in
 * a private dictionary. GetOverrideDefaultValueWarning returns that dictionary, so the collector
 * must run first for its contents to be current.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Xml.Serialization;
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.MVVM;
using GALDALOR.NMCP.Common.Unit;

namespace GALDALOR.NMCP.PropellerBlade.Model
{
    /// <summary>
    /// Input of one propeller blade calculation, stored under the element the file converters read
    /// (//PropellerBlade/...). Section values (chord C, pitch Hd/H, skew E, thicknesses T, T5, T95,
    /// T80, camber Tf at root, 60, 80, 90, 95 and 100 % R) are in mm; H* are written back in m.
    /// </summary>
    [XmlRoot("PropellerBlade", Namespace = "", IsNullable = false)]
    public class DataModel : DataModelBase
    {
        /// <summary>
        /// Keyed by the symbols "σfat", "σy" and "σu", so it holds at most three entries, each
        /// replaced or removed by the next check of that symbol. Being a private field, it is not
        /// written by XmlSerializer and starts empty after loading.
        /// </summary>
        private readonly Dictionary<string, string> _overrideDefaultValueCollection = new Dictionary<string, string>();

        /// <summary>
        /// XmlSerializer calls this parameterless constructor before it sets the elements found in
        /// the file, so these defaults survive only for elements the file lacks.
        /// </summary>
        public DataModel()
        {
            NumberOfBlades = 4;
            // Both the ice section table width (numOfColumns) and the FEM unit-column indexes are
            // computed from these section counts, so a default set here also sets the default
            // table layout.
            NumOfCritcialSection = NumOfCriticalSectionEnum.Section1;
            NumOfCritcialSectionFemHighCycleFatigue = NumOfCriticalSectionEnum.Section1;
            NumOfCritcialSectionFemLowCycleFatigue = NumOfCriticalSectionEnum.Section1;
            // Edition2025July is the upper bound of IsFemHighCycleRelevant, so a new model starts
            // with the FEM fatigue input in force.
            RuleVersion = RuleVersionEnum.Edition2025July;
        }

        /// <summary>
        /// DisplayName and Symbol are read back by the report's GetString. A Symbol written as
        /// "x&lt;sub&gt;y&lt;/sub&gt;" is printed as x with subscript y, and a missing Symbol
        /// prints as empty text.
        /// </summary>
        [ParameterDescription(DisplayName = "Input type")]
        public InputTypeEnum InputType { get; set; }

        [ParameterDescription(DisplayName = "Propeller type")]
        public PropellerTypeEnum PropellerType { get; set; }

        [ParameterDescription(DisplayName = "Thruster type")]
        public ThrusterTypeEnum ThrusterType { get; set; }

        [ParameterDescription(DisplayName = "Ice class")]
        public IceClassEnum IceClass { get; set; }

        [ParameterDescription(DisplayName = "Rule version")]
        public RuleVersionEnum RuleVersion { get; set; }

        /// <summary>
        /// GetUTS receives this flag together with RuleVersion, so it can change the default
        /// tensile strength that σu is compared against.
        /// </summary>
        public bool UseOldRuleVersion { get; set; }

        /// <summary>
        /// The property names, misspellings included, are the XML element names. Renaming one stops
        /// older files from filling it.
        /// </summary>
        [ParameterDescription(DisplayName = "Maximum continuous power", Symbol = "P")]
        public RateOfEnergy MaximumContinousPower { get; set; }

        [ParameterDescription(DisplayName = "Propeller speed at MCR", Symbol = "n")]
        public RotationalSpeed PropellerSpeed { get; set; }

        [ParameterDescription(DisplayName = "Propeller diameter", Symbol = "D")]
        public Length PropellerDiameter { get; set; }

        [ParameterDescription(DisplayName = "Number of blades", Symbol = "Z")]
        public int NumberOfBlades { get; set; }

        /// <summary>
        /// Unlike the unit-typed quantities around it, this is a bare double whose unit is fixed by
        /// the display name (knots).
        /// </summary>
        [ParameterDescription(DisplayName = "Ship speed at MCR [knots]", Symbol = "V")]
        public double ShipSpeedAtMcr { get; set; }

        /// <summary>
        /// A fraction of the radius, not a length: IsFixedPitchAndRrootLessThan25 compares it with
        /// 0.25, so 0.2 counts as inside 0.25R and 0.3 does not.
        /// </summary>
        [ParameterDescription(DisplayName = "Relative root radius", Symbol = "r/R")]
        public double RalativeRootRadius { get; set; }

        [ParameterDescription(DisplayName = "Pitch at 0.7R, designed", Symbol = "H<sub>0.7des</sub>")]
        public Length DesignedPitch { get; set; }

        [ParameterDescription(DisplayName = "Pitch at 0.7R, MCR", Symbol = "H<sub>0.7</sub>")]
        public Length PitchAtMcr { get; set; }

        [ParameterDescription(DisplayName = "Equivalent fillet radius", Symbol = "r<sub>f</sub>")]
        public Length EquivalentFilletRadius { get; set; }

        [ParameterDescription(DisplayName = "Effective wake variation", Symbol = "Δw")]
        public double EffectiveWakeVariation { get; set; }

        [ParameterDescription(DisplayName = "Mean propeller thrust at MCR", Symbol = "T")]
        public Force MeanPropellerThrustAtMcr { get; set; }

        [ParameterDescription(DisplayName = "Astern torque coefficient", Symbol = "C<sub>a</sub>")]
        public double AsternTorqueCoeff { get; set; }

        /// <summary>
        /// Shares the symbol h0 with DepthOfProCenterline, so the two rows look alike in a report
        /// and are told apart only by their display names.
        /// </summary>
        [ParameterDescription(DisplayName = "Shaft submersion", Symbol = "h<sub>0</sub>")]
        public Length ShaftSubmersion { get; set; }

        public bool isMtFactorManualInput { get; set; }

        [ParameterDescription(DisplayName = "Mt-factor", Symbol = "M<sub>t</sub>")]
        public double ManualMtFactor { get; set; }

        /// <summary>
        /// CollectNonDefaultValueWarnings turns this enum into a table index by adding one, so its
        /// member order must match the MaterialStructure table.
        /// </summary>
        [ParameterDescription(DisplayName = "Material")]
        public MaterialPropertiesTypeEnum MaterialProperty { get; set; }

        [ParameterDescription(DisplayName = "Fatigue strength amplitude", Symbol = "σ<sub>fat</sub>")]
        public ForcePerUnitArea FatigueStrengthAmplitude { get; set; }

        [ParameterDescription(DisplayName = "Fatigue strength reduction factor", Symbol = "ξ")]
        public double FatigueStrengthReductionFactor { get; set; }

        [ParameterDescription(DisplayName = "Minimum specified yield strength", Symbol = "σ<sub>y</sub>")]
        public ForcePerUnitArea MinimumSpecifiedYieldStrength { get; set; }

        [ParameterDescription(DisplayName = "Minimum specified tensile strength", Symbol = "σ<sub>u</sub>")]
        public ForcePerUnitArea MinimumSpecifiedTensileStrength { get; set; }

        [ParameterDescription(DisplayName = "Propeller shaft yield strength", Symbol = "σ<sub>y_shaft</sub>")]
        public ForcePerUnitArea PropellerShaftYieldStrength { get; set; }

        /// <summary>
        /// Carries the same symbol σu as MinimumSpecifiedTensileStrength, but only the latter is
        /// compared with the table default.
        /// </summary>
        [ParameterDescription(DisplayName = "Ultimate tensile strength", Symbol = "σ<sub>u</sub>")]
        public ForcePerUnitArea UltimateTensileStrength { get; set; }

        public bool ManualSNcurve { get; set; }

        [ParameterDescription(DisplayName = "Mean fatigue strength at 1E8 cycles", Symbol = "σ<sub>exp_E8</sub>")]
        public ForcePerUnitArea SigmaFatE8 { get; set; }

        [ParameterDescription(DisplayName = "First slope of SN curve", Symbol = "m<sub>1</sub>")]
        public double SlopeM1 { get; set; }

        [ParameterDescription(DisplayName = "Second slope of SN curve", Symbol = "m<sub>2</sub>")]
        public double SlopeM2 { get; set; }

        /// <summary>
        /// Each section quantity has six stations in the order root, 60, 80, 90, 95 and 100 % R.
        /// The name is the quantity followed by the station, so T560 is T5 at 60 % R and T95100 is
        /// T95 at 100 % R.
        /// </summary>
        public double CRoot { get; set; }

        public double C60 { get; set; }

        public double C80 { get; set; }

        public double C90 { get; set; }

        public double C95 { get; set; }

        public double C100 { get; set; }

        public double HdRoot { get; set; }

        public double Hd60 { get; set; }

        public double Hd80 { get; set; }

        public double Hd90 { get; set; }

        public double Hd95 { get; set; }

        public double Hd100 { get; set; }

        public double HRoot { get; set; }

        public double H60 { get; set; }

        public double H80 { get; set; }

        public double H90 { get; set; }

        public double H95 { get; set; }

        public double H100 { get; set; }

        public double ERoot { get; set; }

        public double E60 { get; set; }

        public double E80 { get; set; }

        public double E90 { get; set; }

        public double E95 { get; set; }

        public double E100 { get; set; }

        public double TRoot { get; set; }

        public double T60 { get; set; }

        public double T80 { get; set; }

        public double T90 { get; set; }

        public double T95 { get; set; }

        public double T100 { get; set; }

        public double T5Root { get; set; }

        public double T560 { get; set; }

        public double T580 { get; set; }

        public double T590 { get; set; }

        public double T595 { get; set; }

        public double T5100 { get; set; }

        public double T95Root { get; set; }

        public double T9560 { get; set; }

        public double T9580 { get; set; }

        public double T9590 { get; set; }

        public double T9595 { get; set; }

        public double T95100 { get; set; }

        public double T80Root { get; set; }

        public double T8060 { get; set; }

        public double T8080 { get; set; }

        public double T8090 { get; set; }

        public double T8095 { get; set; }

        public double T80100 { get; set; }

        public double TfRoot { get; set; }

        public double Tf60 { get; set; }

        public double Tf80 { get; set; }

        public double Tf90 { get; set; }

        public double Tf95 { get; set; }

        public double Tf100 { get; set; }

        /// <summary>
        /// Hd70 stands outside the six-station grid, as the only pitch value kept at 70 % R.
        /// </summary>
        public double Hd70 { get; set; }

        /// <summary>
        /// IsFEMInput is followed by one flag and a max, min and required-factor triple for each of
        /// root, 60, 80 and 90 % R.
        /// </summary>
        public bool IsFEMInput { get; set; }

        public bool IsFEMRootInput { get; set; }

        public double FEMMaxStrRoot { get; set; }

        public double FEMMinStrRoot { get; set; }

        public double FEMSreqRoot { get; set; }

        public bool IsFEM60Input { get; set; }

        public double FEMMaxStr60 { get; set; }

        public double FEMMinStr60 { get; set; }

        public double FEMSreq60 { get; set; }

        public bool IsFEM80Input { get; set; }

        public double FEMMaxStr80 { get; set; }

        public double FEMMinStr80 { get; set; }

        public double FEMSreq80 { get; set; }

        public bool IsFEM90Input { get; set; }

        public double FEMMaxStr90 { get; set; }

        public double FEMMinStr90 { get; set; }

        public double FEMSreq90 { get; set; }

        /// <summary>
        /// From here the FEM fatigue values repeat per critical section with Sec1 to Sec3 suffixes,
        /// split into a high cycle set and a low cycle set. The two sets carry separate section
        /// counts.
        /// </summary>
        public bool IsFemHighCycleInputSpecified { get; set; }

        public bool IsFemLowCycleInputSpecified { get; set; }

        public NumOfCriticalSectionEnum NumOfCritcialSectionFemHighCycleFatigue { get; set; }

        public NumOfCriticalSectionEnum NumOfCritcialSectionFemLowCycleFatigue { get; set; }

        public double MeanStressRootSection { get; set; }

        public double StressAmplitudeRootSection { get; set; }

        public double RequiredSafetyFactorFemHighCycleRootSection { get; set; }

        public double RrationSec1FemHighCycle { get; set; }

        public double T1FemHighCycle { get; set; }

        public double MeanStressSec1 { get; set; }

        public double StressAmplitudeSec1 { get; set; }

        public double RequiredSafetyFactorFemHighCycleSec1 { get; set; }

        public double RrationSec1FemLowCycle { get; set; }

        public double T1FemLowCycle { get; set; }

        public double PeakStressSec1 { get; set; }

        public double RequiredSafetyFactorFemLowCycleSec1 { get; set; }

        public double RrationSec2FemHighCycle { get; set; }

        public double T2FemHighCycle { get; set; }

        public double MeanStressSec2 { get; set; }

        public double StressAmplitudeSec2 { get; set; }

        public double RequiredSafetyFactorFemHighCycleSec2 { get; set; }

        public double RrationSec2FemLowCycle { get; set; }

        public double T2FemLowCycle { get; set; }

        public double PeakStressSec2 { get; set; }

        public double RequiredSafetyFactorFemLowCycleSec2 { get; set; }

        public double RrationSec3FemHighCycle { get; set; }

        public double T3FemHighCycle { get; set; }

        public double MeanStressSec3 { get; set; }

        public double StressAmplitudeSec3 { get; set; }

        public double RequiredSafetyFactorFemHighCycleSec3 { get; set; }

        public double RrationSec3FemLowCycle { get; set; }

        public double T3FemLowCycle { get; set; }

        public double PeakStressSec3 { get; set; }

        public double RequiredSafetyFactorFemLowCycleSec3 { get; set; }

        [ParameterDescription(DisplayName = "Torque factor", Symbol = "a<sub>T</sub>")]
        public double PolarTorqueFactor { get; set; }

        [ParameterDescription(DisplayName = "Thrust factor", Symbol = "a<sub>TH</sub>")]
        public double PolarThrustFactor { get; set; }

        [ParameterDescription(DisplayName = "Rake at blade tip", Symbol = "r<sub>tip</sub>")]
        public Angle RakeAtBladeTip { get; set; }

        [ParameterDescription(DisplayName = "Ice torque", Symbol = "Q<sub>ice</sub>")]
        public Energy IceTorque { get; set; }

        [ParameterDescription(DisplayName = "Material correction", Symbol = "f<sub>m</sub>")]
        public ForcePerUnitArea MaterialCorrection { get; set; }

        public Length ExpandedChordlength25 { get; set; }

        public Length ExpandedChordlength { get; set; }

        public Length DesignedPitchIce25 { get; set; }

        public Length DesignedPitchIce { get; set; }

        public Length MaxProfileThickness25 { get; set; }

        public Length MaxProfileThickness { get; set; }

        /// <summary>
        /// Kept as a bare number of metres. PitchMcrUI and PitchMcr25UI wrap it as a Length for
        /// display.
        /// </summary>
        public double PitchMcr { get; set; }

        public double PitchMcr25 { get; set; }

        [ParameterDescription(DisplayName = "Propeller location")]
        public PropellerLocationEnum PropellerLocation { get; set; }

        /// <summary>
        /// Same display name as PropellerLocation but a separate enum type, so both rows show the
        /// label "Propeller location".
        /// </summary>
        [ParameterDescription(DisplayName = "Propeller location")]
        public PropellerLocationBalticEnum PropellerLocationBaltic { get; set; }

        [ParameterDescription(DisplayName = "Propeller application")]
        public AzimuthingtypeEnum Azimuthingtype { get; set; }

        public bool IsIceBreaker { get; set; }

        [ParameterDescription(DisplayName = "Depth of propeller centreline at LIWL", Symbol = "h<sub>0</sub>")]
        public Length DepthOfProCenterline { get; set; }

        [ParameterDescription(DisplayName = "Hub diameter", Symbol = "d")]
        public Length HubDiameter { get; set; }

        [ParameterDescription(DisplayName = "Expanded blade area ratio", Symbol = "EAR")]
        public double Ear { get; set; }

        public bool EnableAllIceLoadCase { get; set; }

        /// <summary>
        /// The intermediate report prints FromIceLoad and FromHydrodynamicLoad by name and any
        /// other value as user specified.
        /// </summary>
        public EstimateMeanStressMethodEnum EstimateMeanStressMethod { get; set; }

        /// <summary>
        /// numOfColumns adds three to this value, so changing it changes the width of every ice
        /// fatigue section row.
        /// </summary>
        public NumOfCriticalSectionEnum NumOfCritcialSection { get; set; }

        /// <summary>
        /// The 21 properties of section 1 repeat under the same names with Sec2 and Sec3. The
        /// intermediate report reads the four Gamma factors of each section straight from the
        /// model.
        /// </summary>
        public double RrationSec1 { get; set; }

        public double CIceSec1 { get; set; }

        public double TIceSec1 { get; set; }

        public double PitchDesignSec1 { get; set; }

        public double CalMeanStressSec1 { get; set; }

        public double StressStbSec1 { get; set; }

        public double StressMinbSec1 { get; set; }

        public double StressMaxbSec1 { get; set; }

        public double StressStbtSec1 { get; set; }

        public double StressStfSec1 { get; set; }

        public double StressMaxfSec1 { get; set; }

        public double StressMinfSec1 { get; set; }

        public double StressStftSec1 { get; set; }

        public double StressStteSec1 { get; set; }

        public double StressMeanSec1 { get; set; }

        public double StressStSec1 { get; set; }

        public double StressAmaxSec1 { get; set; }

        public double GammaMSec1 { get; set; }

        public double GammaE1applSec1 { get; set; }

        public double GammaE2applSec1 { get; set; }

        public double GammaVSec1 { get; set; }

        public double RrationSec2 { get; set; }

        public double CIceSec2 { get; set; }

        public double TIceSec2 { get; set; }

        public double PitchDesignSec2 { get; set; }

        public double CalMeanStressSec2 { get; set; }

        public double StressStbSec2 { get; set; }

        public double StressMinbSec2 { get; set; }

        public double StressMaxbSec2 { get; set; }

        public double StressStbtSec2 { get; set; }

        public double StressStfSec2 { get; set; }

        public double StressMaxfSec2 { get; set; }

        public double StressMinfSec2 { get; set; }

        public double StressStftSec2 { get; set; }

        public double StressStteSec2 { get; set; }

        public double StressMeanSec2 { get; set; }

        public double StressStSec2 { get; set; }

        public double StressAmaxSec2 { get; set; }

        public double GammaMSec2 { get; set; }

        public double GammaE1applSec2 { get; set; }

        public double GammaE2applSec2 { get; set; }

        public double GammaVSec2 { get; set; }

        public double RrationSec3 { get; set; }

        public double CIceSec3 { get; set; }

        public double TIceSec3 { get; set; }

        public double PitchDesignSec3 { get; set; }

        public double CalMeanStressSec3 { get; set; }

        public double StressStbSec3 { get; set; }

        public double StressMinbSec3 { get; set; }

        public double StressMaxbSec3 { get; set; }

        public double StressStbtSec3 { get; set; }

        public double StressStfSec3 { get; set; }

        public double StressMaxfSec3 { get; set; }

        public double StressMinfSec3 { get; set; }

        public double StressStftSec3 { get; set; }

        public double StressStteSec3 { get; set; }

        public double StressMeanSec3 { get; set; }

        public double StressStSec3 { get; set; }

        public double StressAmaxSec3 { get; set; }

        public double GammaMSec3 { get; set; }

        public double GammaE1applSec3 { get; set; }

        public double GammaE2applSec3 { get; set; }

        public double GammaVSec3 { get; set; }

        /// <summary>
        /// These geometry inputs are unit-typed Length values, unlike the mm doubles of the station
        /// grid. ProifleThicknessAt06R keeps its spelling as its XML name.
        /// </summary>
        [ParameterDescription(DisplayName = "Expanded chord length at root", Symbol = "c<sub>r</sub>")]
        public Length ExpandedChordLengthAtRoot { get; set; }

        [ParameterDescription(DisplayName = "Expanded chord length at 0.6R", Symbol = "c<sub>0.6</sub>")]
        public Length ExpandedChordLengthAt06R { get; set; }

        [ParameterDescription(DisplayName = "Pitch at root", Symbol = "H<sub>r</sub>")]
        public Length PitchAtRoot { get; set; }

        [ParameterDescription(DisplayName = "Pitch at 0.7R", Symbol = "H<sub>0.7</sub>")]
        public Length PitchAt70R { get; set; }

        [ParameterDescription(DisplayName = "Pitch at 0.85R", Symbol = "H<sub>0.85</sub>")]
        public Length PitchAt85R { get; set; }

        [ParameterDescription(DisplayName = "Maximum profile thickness at root", Symbol = "t<sub>r</sub>")]
        public Length ProfileThicknessAtRoot { get; set; }

        [ParameterDescription(DisplayName = "Maximum profile thickness at 0.6R", Symbol = "t<sub>0.6</sub>")]
        public Length ProifleThicknessAt06R { get; set; }

        public bool IsConstantStressFillet { get; set; }

        /// <summary>
        /// Ice data handed to the common ice class criteria; filled by IceLoadNumber.
        /// </summary>
        [XmlIgnore]
        public IceCommonData IceCommonDataPb { get; } = new IceCommonData();

        /// <summary>
        /// Computed on every read and marked XmlIgnore, so the value is saved only once, as
        /// PitchMcr. A stored 4.2 reads back as 4.2 m.
        /// </summary>
        [XmlIgnore]
        public Length PitchMcrUI => PitchMcr * Length.Meter;

        [XmlIgnore]
        public Length PitchMcr25UI => PitchMcr25 * Length.Meter;

        /// <summary>
        /// Read-only properties have no setter, so XmlSerializer leaves all the derived flags below
        /// out of the file.
        /// </summary>
        public bool IsIceClass => IceClass != IceClassEnum.NotIceClass;

        /// <summary>
        /// Decided by enum position: PC7 to PC1 are the last members of IceClassEnum, so every one
        /// of them compares greater than or equal to PC7.
        /// </summary>
        public bool IsPolarIceClass => IceClass >= IceClassEnum.PC7;

        /// <summary>
        /// The range Ice1C to Ice1AStar leaves out NotIceClass and IceC, which come before it in
        /// the enum.
        /// </summary>
        public bool IsBalticIceClass => IceClass >= IceClassEnum.Ice1C && IceClass <= IceClassEnum.Ice1AStar;

        /// <summary>
        /// Polar and Baltic classes are checked by the common ice class rules (blade forces and
        /// fatigue); the remaining ice class (Ice C) by the ice thickness formulas.
        /// </summary>
        public bool IsCommonIceClass => IsPolarIceClass || IsBalticIceClass;

        /// <summary>
        /// With IceClassEnum as declared, only IceC makes this true, because every other ice class
        /// is polar or Baltic.
        /// </summary>
        public bool NotCommonIceClass => IsIceClass && !IsCommonIceClass;

        /// <summary>
        /// Every PropellerTypeEnum value at or below ControllablePitchDuctedReversible counts as
        /// controllable, so adding a member before it moves that member into this group.
        /// </summary>
        public bool IsControllablePropeller => PropellerType <= PropellerTypeEnum.ControllablePitchDuctedReversible;

        /// <summary>
        /// Every value after ControllablePitchDuctedReversible is treated as fixed pitch, including
        /// any member added at the end of the enum.
        /// </summary>
        public bool IsFixedPropeller => !IsControllablePropeller;

        /// <summary>
        /// Only these five members count as ducted. A new ducted type must be added here, or it
        /// falls into IsOpenPropeller.
        /// </summary>
        public bool IsDuctedPropeller => PropellerType == PropellerTypeEnum.ControllablePitchDucted || PropellerType == PropellerTypeEnum.ControllablePitchDuctedReversible
                                         || PropellerType == PropellerTypeEnum.FixedPitchDucted || PropellerType == PropellerTypeEnum.FixedPitchDuctedMotor
                                         || PropellerType == PropellerTypeEnum.KortNozzle;

        public bool IsOpenPropeller => !IsDuctedPropeller;

        /// <summary>
        /// The 0.25R ice section exists only for fixed pitch propellers whose root lies inside it.
        /// </summary>
        public bool IsFixedPitchAndRrootLessThan25 => IsFixedPropeller && RalativeRootRadius <= 0.25;

        /// <summary>
        /// The FEM high and low cycle fatigue input applies from the July 2021 edition on.
        /// </summary>
        public bool IsFemHighCycleRelevant => RuleVersion >= RuleVersionEnum.Edition2021July && RuleVersion <= RuleVersionEnum.Edition2025July;

        /// <summary>
        /// Columns of the ice section tables: label, symbol, one per critical section and the unit.
        /// </summary>
        public int numOfColumns => (int)NumOfCritcialSection + 3;

        /// <summary>
        /// Index of the unit column of the FEM fatigue tables: after label, symbol, (root,) and the
        /// critical sections.
        /// </summary>
        public int ColumnOfUnitFemHighCycle => (int)NumOfCritcialSectionFemHighCycleFatigue + 3;

        /// <summary>
        /// Uses +2 where the high cycle table uses +3, so with equal section counts the low cycle
        /// unit column sits one place further left.
        /// </summary>
        public int ColumnOfUnitFemLowCycle => (int)NumOfCritcialSectionFemLowCycleFatigue + 2;

        /// <summary>
        /// Passes the expression to the base class's OnPropertyChanged, letting code outside the
        /// class signal a change by lambda. This covers computed properties such as PitchMcrUI,
        /// whose getters raise nothing themselves.
        /// </summary>
        public void NotifyPropertyChanged(Expression<Func<object>> expression)
        {
            OnPropertyChanged(expression);
        }

        /// <summary>
        /// Notes every material value the user set apart from the material table's default.
        /// </summary>
        public void CollectNonDefaultValueWarnings()
        {
            // The enum is zero-based and the table lookups are given the value plus one, so the
            // first material is looked up as 1.
            int mat = (int)MaterialProperty + 1;
            // GetU1 provides the table default for the fatigue amplitude. Each check updates only
            // its own symbol's entry, and the three checks are independent.
            VerifyIfDefaultValue("σfat", " MPa", MaterialStructure.GetU1(mat), FatigueStrengthAmplitude);
            VerifyIfDefaultValue("σy", " MPa", MaterialStructure.GetYieldStrength(mat), MinimumSpecifiedYieldStrength);
            // The tensile default also depends on the rule version and the old-rule flag, so
            // changing either can add or clear the σu warning without any material change.
            VerifyIfDefaultValue("σu", " MPa", MaterialStructure.GetUTS(mat, RuleVersion, UseOldRuleVersion), MinimumSpecifiedTensileStrength);
        }

        /// <summary>
        /// Returns the live dictionary, not a copy. Later collector runs change what a caller
        /// already holds, and entries stay stale until the collector runs again.
        /// </summary>
        public IDictionary<string, string> GetOverrideDefaultValueWarning()
        {
            return _overrideDefaultValueCollection;
        }

        /// <summary>
        /// A material without a table value (Other material, or a value the table lacks) has no
        /// default to override.
        /// </summary>
        private void VerifyIfDefaultValue(string symbol, string unit, double defaultValue, ForcePerUnitArea value)
        {
            // Dividing by ForcePerUnitArea.Megapascal gives the amount in MPa, so 250 MPa becomes
            // 250. A null value becomes NaN, which the test below treats as having no warning.
            double current = value == null ? double.NaN : value / ForcePerUnitArea.Megapascal;
            // Both values are rounded to three decimals, with Math.Round's default
            // midpoint-to-even rule, and then compared with a tolerance of 1e-7. For a default of
            // 235, a value of 235.0004 rounds to 235.000 and matches, while 235.0006 rounds to
            // 235.001 and is reported.
            if (MaterialProperty == MaterialPropertiesTypeEnum.OtherMaterial || defaultValue <= 0 || double.IsNaN(current)
                || Math.Abs(Math.Round(defaultValue, 3) - Math.Round(current, 3)) < 10E-8)
            {
                // Remove on a key that is not present returns false without throwing, so a value
                // that was never reported is cleared without any check.
                _overrideDefaultValueCollection.Remove(symbol);
            }
            else
            {
                // The indexer adds or overwrites the entry, for example "σy = 250.000 MPa, Default
                // value = 235.000 MPa". F3 formats with the current culture's decimal separator.
                _overrideDefaultValueCollection[symbol] = symbol + " = " + current.ToString("F3") + unit + ", Default value = " + defaultValue.ToString("F3") + unit;
            }
        }
    }
}
