/*
 * Holds the inputs and results for one shaft section's fatigue check and turns them into WPF
 * FlowDocument reports. Geometry, notch, material, safety factors, per-speed criterion lists and
 * ice class results sit in properties, and CommonData supplies shared ice class data, speed cases
 * and value formatting. CreateFlowDocument and CreatIceResult only lay out values already stored
 * here; the one result they derive is ActualSaftyFactorStressRang. Their branches depend on exact
 * string matches against CalculationMethod, NotchType, MaterialType and the design-feature texts.
 * GetDesignFeatureFacotrsSimplified fills the simplified-method factors from fixed lookup tables,
 * ArrayOfSeries collects criterion lists for charting, and Clone makes an XML round-trip copy with
 * a fresh Oid.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Documents;

using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.Win;

namespace GALDALOR.NMCP.ShaftFatigue.Data
{
    /// <summary>
    /// One considered shaft section. Most members are plain settable values; the exceptions are the
    /// lazily defaulted getters (the four ice safety factors and Nc), the computed
    /// ActualSaftyFactorStressRang and IsTreatedAsOrdinarySteel, and the list-source getters that
    /// rebuild their lists on every read.
    /// </summary>
    public class LoadCase : ICloneable
    {
        /// <summary>
        /// Backing fields for the four ice safety factors. A value of zero or below counts as
        /// unset, and the matching getter replaces it with a default the first time it is read
        /// while an ice class applies.
        /// </summary>
        private double _safetyFactorIceStaticPlain = 0;
        private double __safetyFactorIceStaticNotched = 0;
        private double _safetyFactorIce_LowCycles = 0;
        private double _safetyFactorIce_HighCycles = 0;
        /// <summary>
        /// Identity of the section. Clone gives the copy a new value, so two sections never share
        /// an Oid after cloning.
        /// </summary>
        private Guid _oid;
        /// <summary>
        /// It is the length from aft bearing to the notch calculated in ICE C.
        /// </summary>
        public double Lx_lengthFromAftBearingToNotch { get; set; }
        #region icc results 
        /// <summary>
        /// Checks if the Mx is entered manually and not automatically calculated by the navigation.
        /// </summary>
        public bool IsManualInputMx { get; set; }
        /// <summary>
        /// The resulting bending moment on the notch due to ice crashing on the propeller.:Mx
        /// </summary>
        public double IceBendingMomentOnNotch { get; set; }
        /// <summary>
        /// The bending stress caused by blade failure load: σx
        /// </summary>
        public double IceBendingStressOnNotch { get; set; }
        /// <summary>
        /// The allowable bending stress.:σallow
        /// </summary>
        public double AllowableBendStressOnNotch { get; set; }
        /// <summary>
        /// The maximum peak torsion stress on the notch which is caused by the propeller ice impact peak response torsion stress
        /// </summary>
        public double StaticIcePeakTorsionStress { get; set; }
        /// <summary>
        /// The allowable peak torsion stress on the notch which is caused by the propeller ice impact peak response torsion stress
        /// </summary>
        public double AllowableIcePeakTorsionStress { get; set; }
        /// <summary>
        /// The stress range caused by the amplitude of the propeller ice response torsion: i.e.Δτ
        /// </summary>
        public double StaticIceTorsionStressRange { get; set; }
        /// <summary>
        /// The allowable stress range caused by the amplitude of the propeller ice response torsion:i.e.Δτ
        /// </summary>
        public double AllowableIceTorsionStressRange { get; set; }
        /// <summary>
        /// Bollard condition or free running propeller stress which is transfered by the clutch friction.It is ment to be considered in the cumulative fatigue damage calculation in the "Complete Analysis on Sec." sheet for propeller shaft only.
        /// </summary>
        public double Tau0_BollardCondition { get; set; }
        /// <summary>
        /// The maximum ice response torque amplitude on the shaft. This is derived from the paper. But some untis changed. 1000000 N/mm2
        /// </summary>
        public double TauAMax_ICE { get; set; }
        /// <summary>
        /// Max Tau m: mean stress in the ice range.
        /// </summary>
        public double TauMean_ICE { get; set; }
        /// <summary>
        /// The allowable low cycle fatigue amplitude: TauALC i.e.the shaft diameter should be enlarged due to the high notch stress concentration.
        /// </summary>
        public double TauVLC_ICE { get; set; }
        /// <summary>
        /// The allowable high cycle fatigue amplitude: TauAHC
        /// </summary>
        public double TauVHC_ICE { get; set; }
        /// <summary>
        /// The high cycle fatigue strength: TauADB:i,e. the black line:
        /// </summary>
        public double Tauf_ICE { get; set; }
        /// <summary>
        /// The slope parameter m1= -1/slope : see the black line and rotated plane. 
        /// </summary>
        public double SlopeParameterM1 { get; set; }
        /// <summary>
        /// The slope parameter m2= -1/slope: see the black line and rotated plane. 
        /// </summary>
        public double SlopeParameterM2 { get; set; }
        /// <summary>
        /// 1.0e17: shall be clear. see the black line and rotated plane. 
        /// </summary>
        public double SNcurveParameterA1 { get; set; }
        /// <summary>
        /// 1.0e17: shall be clear. see the black line and rotated plane. 
        /// </summary>
        public double SNcurveParameterA2 { get; set; }
        /// <summary>
        /// The fatigue damage ratio which is based on the black curve.Palmgren-Miner’s damage ratio
        /// </summary>
        public double DamageRatio { get; set; }
        /// <summary>
        /// The eqivalent vonMises stress.
        /// </summary>
        public double EquivalentStress { get; set; }
        /// <summary>
        /// The criterion message of the fatigue check: X/OK
        /// </summary>
        public string CriterionFatigue { get; set; }
        /// <summary>
        /// The criterion message on the notch related to bending.
        /// </summary>
        public string CriterionOnNotch_bend { get; set; }
        /// <summary>
        /// The required diameter on the notch calculated in ICE C that satisfies the blade ice impact load: usually it contains the manufacturing tolerance 0.5 percent.It is the diameter value to increased in "Allowanle Curve" sheet.
        /// </summary>
        public double RequiredDiameterNotch_bend { get; set; }// It is the diameter value to increased in "Allowanle Curve" sheet.
        /// <summary>
        /// Shown in the ice report only when it is greater than zero; zero or a negative value
        /// suppresses the row.
        /// </summary>
        public double MissingDiameterNotch_bend { get; set; }
        /// <summary>
        /// The criterion message of notch concerning torsion stress: the static max torsion stress is satisfied following X/OK
        /// </summary>
        public string CriterionPeakStressOnNtch_torsion { get; set; }
        /// <summary>
        /// The criterion message of notch concerning torsion stress: the static max torsion stress range is satisfied following X/OK
        /// </summary>
        public string CriterionStressRangeOnNotch_torsion { get; set; }
        /// <summary>
        /// The diameter oh shaft based on the max static torision stress.
        /// </summary>
        public double RequiredDiameterNotch_torsion { get; set; }
        /// <summary>
        /// Like MissingDiameterNotch_bend, printed only when positive, and a positive value can
        /// also bring in the plain-shaft note when the alpha_t test in CreatIceResult holds.
        /// </summary>
        public double MissingDiameterNotch_torsion { get; set; }
        /// <summary>
        /// Reads CommonData.IceClassDataShaft, so CommonData must be assigned before the getter
        /// runs; the constructor that takes an id and an Oid does not create one.
        /// </summary>
        public double SafetyFactorIceStaticPlain
        {
            get
            {
                // Defaulting needs three things at once: no positive stored value, a non-empty ice
                // class notation and IsCommonIceClass. For example, a stored 0 with a polar common
                // class becomes 1.5; a non-polar class gives 1.3. The result is written back to
                // the field, so later changes to the ice class data no longer alter it.
                if (_safetyFactorIceStaticPlain <= 0 && !string.IsNullOrEmpty(CommonData.IceClassDataShaft.IceClassNotation) && CommonData.IceClassDataShaft.IsCommonIceClass)
                {
                    // The chosen default is kept in the field, which means the getter has a side
                    // effect: after the first read it returns this value even if the polar flag
                    // changes.
                    _safetyFactorIceStaticPlain = this.CommonData.IceClassDataShaft.IsPolarIceClass ? 1.5 : 1.3;
                }
                return _safetyFactorIceStaticPlain;
            }

            set
            {
                _safetyFactorIceStaticPlain = value;
            }
        }
        /// <summary>
        /// Same lazy pattern as the plain factor, but the default is 1 whatever the ice class kind.
        /// CreatIceResult multiplies it by Alphat when deciding whether to print the plain-shaft
        /// diameter note.
        /// </summary>
        public double SafetyFactorIceStaticNotched
        {
            get
            {
                if (__safetyFactorIceStaticNotched <= 0 && !string.IsNullOrEmpty(this.CommonData.IceClassDataShaft.IceClassNotation) && this.CommonData.IceClassDataShaft.IsCommonIceClass)
                {
                    __safetyFactorIceStaticNotched = 1;
                }
                return __safetyFactorIceStaticNotched;
            }

            set
            {
                __safetyFactorIceStaticNotched = value;
            }
        }
        /// <summary>
        /// Defaults to 1.5 under the same three conditions as the other ice factors; a value set
        /// above zero is returned unchanged.
        /// </summary>
        public double SafetyFactorIce_LowCycles
        {
            get
            {
                if (_safetyFactorIce_LowCycles <= 0 && !string.IsNullOrEmpty(this.CommonData.IceClassDataShaft.IceClassNotation) && this.CommonData.IceClassDataShaft.IsCommonIceClass)
                {
                    _safetyFactorIce_LowCycles = 1.5;
                }
                return _safetyFactorIce_LowCycles;
            }

            set
            {
                _safetyFactorIce_LowCycles = value;
            }
        }
        /// <summary>
        /// Defaults to 1.5 under the same conditions as the low-cycle factor and is printed as S_HC
        /// in the ice report.
        /// </summary>
        public double SafetyFactorIce_HighCycles
        {
            get
            {
                if (_safetyFactorIce_HighCycles <= 0 && !string.IsNullOrEmpty(this.CommonData.IceClassDataShaft.IceClassNotation) && this.CommonData.IceClassDataShaft.IsCommonIceClass)
                {
                    _safetyFactorIce_HighCycles = 1.5;
                }
                return _safetyFactorIce_HighCycles;
            }

            set
            {
                _safetyFactorIce_HighCycles = value;
            }
        }
        /// <summary>
        /// Public field starting at 1. CreatIceResult prints it as the static factor, and adds the
        /// alpha_t row only when it is 1 or less.
        /// </summary>
        public double SafetyFactorIceStaticUsed = 1;
        public bool ShowIceClassWarning { get; set; }
        /// <summary>
        /// Chart point lists, exposed as public fields rather than properties; they start empty and
        /// the report methods never read them.
        /// </summary>
        public List<double> XaxesPoints = new List<double>();
        public List<double> YaxesActualIceStressAmplitude = new List<double>();
        public List<double> YaxesAllowableIceStressAmplitude = new List<double>();
        public List<string> lstIceClassWarning = new List<string>();
        #endregion
        #region out of calculation variables
        /// <summary>
        /// Public range bounds with their start values; none of the methods in this class reads
        /// them.
        /// </summary>
        public double SimplifiedMinSigmaB = 600;
        public double SimplifiedMaxSigmaB = 1600;
        /// <summary>
        /// Backing lists for the simplified-method stresses. Each list is indexed like
        /// CommonData.SpeedCaseData, one entry per speed case.
        /// </summary>
        private List<double> _listTauC_Simplified = new List<double>();

        private List<double> _listTauT_Simplified = new List<double>();
      

        /// <summary>
        /// Range bounds for the detailed method, kept as public fields with fixed start values.
        /// </summary>
        public double SigmaYUpRangeDetailedNumber = 900;
        public double SigmaBUpRangeDetailedNumber = 1200;
        public double SigmaBLowRangeDetailedNumber = 400;
        public double RyLowRangeDetailedNumber = 1;

        private List<string> _listMaterialWarning = new List<string>();

        /// <summary>
        /// Starts as true, so a stainless steel section counts as exposed to seawater unless it is
        /// set otherwise. This feeds IsTreatedAsOrdinarySteel and the ice report labels.
        /// </summary>
        private bool _isExposedSeawater = true;

        private List<string> _listNotchWarning = new List<string>();

        /// <summary>
        /// The six criterion lists hold one allowable stress per speed case, for full pitch and for
        /// zero pitch. GetAllowableStressTable prints them only when they are at least as long as
        /// the speed case list.
        /// </summary>
        private List<double> _listLowCycleCriteria = new List<double>();

        private List<double> _listHighCycleCriteria = new List<double>();

        private List<double> _listTransientVibrationCriteria = new List<double>();

        private List<double> _listLowCycleCriteriaOfZeroPitch = new List<double>();

        private List<double> _listHighCycleCriteriaOfZeroPitch = new List<double>();

        private List<double> _listTransientVibrationCriteriaOfZeroPitch = new List<double>();

        private List<double> _listSpeed = new List<double>();

        private List<double> _listSpeedRatio = new List<double>();

        private List<string> _listErrorMessage = new List<string>();

        private List<string> _listWarningMessage = new List<string>();

        /// <summary>
        /// Stress lists for the Haigh diagram, exposed through the properties in the Haigh region.
        /// </summary>
        private List<double> _listLowCycleStressHaigh = new List<double>();

        private List<double> _listHighCycleStressHaigh = new List<double>();

        private List<double> _listTransientCycleStressHaigh = new List<double>();

        /// <summary>
        /// Backing lists for the list-source getters. Each getter clears and refills its list on
        /// every read.
        /// </summary>
        private List<string> _listMaterialTypeDetialed = new List<string>();

        private List<string> _listMaterialTypeSimplified = new List<string>();

        private List<string> _listNotchType = new List<string>();

        private List<string> _listStainlessType = new List<string>();

        private List<string> _listShaftTypeSimplified = new List<string>();

        private List<string> _listDesignFeature1 = new List<string>();

        private List<string> _listDesignFeature2 = new List<string>();

        #endregion

        /// <summary>
        /// Sets the defaults that the calculation and reports expect: a new CommonData, low- and
        /// high-cycle safety factors 1.25 and 1.6, F 95 and all three application factors 1.
        /// CalculationMethod stays null, so CreateFlowDocument matches none of its method branches
        /// until a method is assigned.
        /// </summary>
        public LoadCase()
        {
            CommonData = new CommonData();
            _safetyFactorLCF = 1.25;
            _safetyFactorHCF = 1.6;
            F_Simplified = 95;
            _kaNorm = _kaPeak = _kaIce = 1;
        }

       
        /// <summary>
        /// Sets up a new section with the detailed ice class method, direct coupling, simplified
        /// criterion 1 and hot spot display. Unlike the parameterless constructor it does not
        /// create CommonData, so CommonData must be set before reports or the ice safety factor
        /// getters are used.
        /// </summary>
        public LoadCase(int id, Guid oid)
        {
            _oid = oid;
            Id = id;
            ReversiblePlant = false;
            SafeSimplificationDeltaTau = true;
            CalculationMethod = "Detailed with Ice Class";
            IsDirectCoupled = true;
            SimplifiedCriteria1 = true;

            _safetyFactorLCF = 1.25;
            _safetyFactorHCF = 1.6;

            ShowHotSpot = true;

            F_Simplified = 95;
            _kaNorm = _kaPeak = _kaIce = 1;
            // Clears the simplified design factors so that the simplified report shows 0.00 until
            // GetDesignFeatureFacotrsSimplified has filled them.
            K_Simplified = CK_Simplified = 0;
            K2_Simplified = K3_Simplified = K1_Simplified = 0;

        }

        /// <summary>
        /// Compared to exact literals throughout: two detailed variants and three simplified
        /// variants. Any other text, including a change in case or spacing, matches no branch and
        /// produces empty result sections.
        /// </summary>
        public string CalculationMethod { get; set; }
        public bool ShowHotSpot { get; set; }
        public string Description { get; set; }
        public Hotspot Hotspot { get; set; }
        /// <summary>
        /// Wraps _oid so that Clone and serialization can replace the identity.
        /// </summary>
        public Guid Oid { get { return _oid; } set { _oid = value; } }
        /// <summary>
        /// Shared settings, ice class data and speed cases. The report methods also use its
        /// GetFormattedValue, ToAddCriterionSymbol and AddCurveWarning helpers to format values and
        /// pick criterion symbols.
        /// </summary>
        public CommonData CommonData { get; set; }

        public int Id { get; set; }

        #region Simplified tab

        /// <summary>
        /// The three simplified criteria. The section data report tests them in order 1, 2, 3 and
        /// prints the first that is true. GetDesignFeatureFacotrsSimplified handles every flag that
        /// is true in turn, so a later one overwrites the factors set by an earlier one.
        /// </summary>
        public bool SimplifiedCriteria1 { get; set; }
        public bool SimplifiedCriteria2 { get; set; }
        public bool SimplifiedCriteria3 { get; set; }

        /// <summary>
        /// The minimum diameters of the simplified method. The report marks the section NOT OK when
        /// any applicable one is greater than or equal to Dout.
        /// </summary>
        public double DminLowCycle_Simplified { get; set; }

        public double DminHighCycle_Simplified { get; set; }

        public double DminDirectCoupled_Simplified { get; set; }

        public double K1_Simplified { get; set; }

        public double K2_Simplified { get; set; }

        public double K3_Simplified { get; set; }

        public double K_Simplified { get; set; }

        public double CK_Simplified { get; set; }

        public double CD_Simplified { get; set; }

        /// <summary>
        /// Factor for the type of propulsion installation. Both constructors set it to 95, and the
        /// simplified criterion 3 report prints it with one decimal.
        /// </summary>
        public double F_Simplified { get; set; }

        /// <summary>
        /// Read by the criterion 3 stress table at the same index as CommonData.SpeedCaseData; the
        /// table is skipped when this list has fewer entries than there are speed cases.
        /// </summary>
        public List<double> ListTauC_Simplified { get { return _listTauC_Simplified; } set { _listTauC_Simplified = value; } }

        /// <summary>
        /// Values here are printed only where the speed ratio of the case is 0.8 or below; other
        /// rows get the placeholder from GetFormattedValue(null, ...).
        /// </summary>
        public List<double> ListTauT_Simplified { get { return _listTauT_Simplified; } set { _listTauT_Simplified = value; } }


        public bool ChkFfactor { get; set; }

       

        public string DesignFeature1 { get; set; }
        public string DesignFeature2 { get; set; }

        public string ShaftTypeSimplified3 { get; set; }

        public string DesignFeature3 { get; set; }

        public string StainlessSteelType { get; set; }

        

        public string MaterialTypeSimple { get; set; }
        /// <summary>
        /// Written by GetDesignFeatureFacotrsSimplified for criterion 3 features and printed as the
        /// footnote text of the simplified report.
        /// </summary>
        public string sFootnote
        {
            get;
            set;
        }

        public List<string> ListMaterialWarning { get { return _listMaterialWarning; } set { _listMaterialWarning = value; } }

        #endregion

        #region New fields added for Modules (2016.6.22)

        public bool IsDirectCoupled { get; set; }
        public bool SafeSimplificationDeltaTau { get; set; }
        public bool SpecifiedReversibleTorque { get; set; }
        public bool ReversiblePlant { get; set; }
        /// <summary>
        /// Backing field starts as true; see _isExposedSeawater.
        /// </summary>
        public bool IsExposedSeawater { get { return _isExposedSeawater; } set { _isExposedSeawater = value; } }
        public string SlopeMethodForStainlessSteel { get; set; }
        /// <summary>
        /// True for any material other than exactly "Ordinary steel" that is not exposed to
        /// seawater. Example: "Stainless steel II" with IsExposedSeawater false gives true, so the
        /// transient safety factors and the vT column are shown as for ordinary steel.
        /// </summary>
        public bool IsTreatedAsOrdinarySteel
        {
            get
            {
                return (MaterialType != "Ordinary steel" && IsExposedSeawater == false);
            }
        }
        /// <summary>
        /// Chooses between the 10^8 label and the 10^9-10^10 label for stainless steel in seawater,
        /// and changes the ice S-N labels under the slope method between 10^4 and 10^8.
        /// </summary>
        public bool IsCycleOfOneHundredMillion { get; set; }
        /// <summary>
        /// Printed directly as True or False in the row for a propeller shaft in way of the stern
        /// tube.
        /// </summary>
        public bool IsNeedModifySaftyFactor { get; set; }
        public bool ShowErrorMessage { get; set; }
        public bool ShowWarningMessage { get; set; }
        public double ClassNoteYear { get; set; }
        public double RuleYear { get; set; }
        public double RuleMonth { get; set; }
        /// <summary>
        /// For Detailed method
        /// </summary>
        public double ZeroPitchTorqueRatio { get; set; }
        /// <summary>
        /// For ICE class detailed or Detailed method
        /// </summary>
        public double NominalTorsionStressLCF { get; set; }
        public double NominalTorsionStressHCF { get; set; }
        /// <summary>
        /// For Detailed method
        /// </summary>       
        public double RotatingBendingMoment { get; set; }
        public double StochasticBendingMoment { get; set; }
        /// <summary>
        /// For Detailed method
        /// </summary>
        public double RotatingBendingStress { get; set; }
        public double StochasticBendingStress { get; set; }
        /// <summary>
        /// For ICE class / Detailed
        /// </summary>
        public double Ry { get; set; }
        public double Df { get; set; }
        public double Dout { get; set; }
        public double D1 { get; set; }
        public double Dh { get; set; }
        public double Din { get; set; }
        public double T { get; set; }
        public double R { get; set; }
        public double Rec { get; set; }
        public double Kec { get; set; }
        public double E { get; set; }
        public double L { get; set; }
        public double B { get; set; }

        private double _nc;
        /// <summary>
        /// Defaults to 10^5 when not set
        /// </summary>
        public double Nc
        {
            get
            {
                if(_nc <= 0)
                {
                    _nc = 100000.0;
                }
                return _nc;
            }
            set
            {
                _nc = value;
            }
        }

        /// <summary>
        /// Both constructors start the three application factors at 1. The report shows KaNorm and
        /// KaPeak for geared plants, and KaIce only under the plain "Detailed" method.
        /// </summary>
        private double _kaNorm;
        /// <summary>
        /// Not Direct coupled and Detailed method
        /// </summary>
        public double KaNorm { get { return _kaNorm; } set { _kaNorm = value; } }
        private double _kaPeak;

        /// <summary>
        /// Not Direct coupled and Detailed method
        /// </summary>
        public double KaPeak { get { return _kaPeak; } set { _kaPeak = value; } }
        private double _kaIce;

        /// <summary>
        /// Not Direct coupled and Detailed method
        /// </summary>
        public double KaIce { get { return _kaIce; } set { _kaIce = value; } }
        /// <summary>
        /// Settable value that the methods in this class neither read nor print.
        /// </summary>
        public double DeltaKa { get; set; }
        /// <summary>
        /// Low-cycle safety factor, 1.25 by default. It scales ActualSaftyFactorStressRang and is
        /// the threshold that the actual factors must exceed in the geared low-cycle criterion.
        /// </summary>
        private double _safetyFactorLCF;
        public double SaftyFactorLCF { get { return _safetyFactorLCF; } set { _safetyFactorLCF = value; } }

        /// <summary>
        /// High-cycle safety factor, 1.6 by default. GearedActualSaftyFactorHCF must be strictly
        /// greater than it for the high-cycle conclusion to pass.
        /// </summary>
        private double _safetyFactorHCF;
        public double SaftyFactorHCF { get { return _safetyFactorHCF; } set { _safetyFactorHCF = value; } }
        /// <summary>
        /// Transient-criterion safety factors. They are printed only for ordinary or
        /// treated-as-ordinary steel in a direct-coupled plant.
        /// </summary>
        public double SaftyFactorLCF_T { get; set; }
        public double SaftyFactorHCF_T { get; set; }
        public double CyclesForHCF { get; set; }
        public string MaterialType { get; set; }
        /// <summary>
        /// Chooses which dimensions go into the notch parameter string and which extra rows appear.
        /// An empty value suppresses the main class results and leaves the ice report empty.
        /// </summary>
        public string NotchType { get; set; }
        /// <summary>
        /// Consulted for the parameter string and the "Notch design" row only when NotchType is
        /// none of the four types with their own geometry.
        /// </summary>
        public string NotchTypeInformation { get; set; }
        public string SigmaYRangeDetailed { get; set; }
        public string SigmaBRangeDetailed { get; set; }
        public string RyRangeDetailed { get; set; }
        public List<string> ListNotchWarning { get { return _listNotchWarning; } set { _listNotchWarning = value; } }

        public double TorqueRank { get; set; }

        public double StressRank { get; set; }
        /// <summary>
        /// For Detailed method
        /// </summary>
        public double Alphat { get; set; }
        public double Alphab { get; set; }
        public double Mt { get; set; }
        public double Mb { get; set; }
        public double KL { get; set; }
        public double KHtau { get; set; }
        public double KHsigma { get; set; }
        public double fHr { get; set; }
        public double fL_SCI { get; set; }
        public double fHsigma_SCI { get; set; }
        public double fHtau_SCI { get; set; }
        public double fL_NI { get; set; }
        public double fHtau_NI { get; set; }
        public double fHsigma_NI { get; set; }

        public double MaxTorqueRev { get; set; }
        public double MaxTorqueFwd { get; set; }
        /// <summary>
        /// For Detailed method
        /// </summary>
        public double PermissibleDeltaTau { get; set; }
        public double ActualDeltaTau { get; set; }
        /// <summary>
        /// Computed on each read as PermissibleDeltaTau / ActualDeltaTau * SaftyFactorLCF. Example:
        /// 300 / 200 * 1.25 = 1.875. An actual range of exactly zero returns 0 instead of dividing,
        /// and a negative actual range gives a negative factor.
        /// </summary>
        public double ActualSaftyFactorStressRang
        {
            get
            {
                if (Math.Abs(ActualDeltaTau) > 0)
                {
                    return PermissibleDeltaTau / ActualDeltaTau * SaftyFactorLCF;
                }
                else
                {
                    return 0;
                }
            }
        }
        public double PermissibleTauMax { get; set; }
        public double GearedActualTauMax { get; set; }
        public double PermissibleTauV { get; set; }
        public double GearedActualTauV { get; set; }
        public double GearedActualSaftyFactorLCF { get; set; }
        public double GearedActualSaftyFactorHCF { get; set; }
        public double Sigmaf { get; set; }
        public double Tauf { get; set; }

        public List<double> ListLowCycleCriteria { get { return _listLowCycleCriteria; } set { _listLowCycleCriteria = value; } }

        public List<double> ListHighCycleCriteria { get { return _listHighCycleCriteria; } set { _listHighCycleCriteria = value; } }

        public List<double> ListTransientVibrationCriteria { get { return _listTransientVibrationCriteria; } set { _listTransientVibrationCriteria = value; } }

        public List<double> ListLowCycleCriteriaOfZeroPitch { get { return _listLowCycleCriteriaOfZeroPitch; } set { _listLowCycleCriteriaOfZeroPitch = value; } }

        public List<double> ListHighCycleCriteriaOfZeroPitch { get { return _listHighCycleCriteriaOfZeroPitch; } set { _listHighCycleCriteriaOfZeroPitch = value; } }

        public List<double> ListTransientVibrationCriteriaOfZeroPitch { get { return _listTransientVibrationCriteriaOfZeroPitch; } set { _listTransientVibrationCriteriaOfZeroPitch = value; } }

        public List<string> ListErrorMessage { get { return _listErrorMessage; } set { _listErrorMessage = value; } }

        public List<string> ListWarningMessage { get { return _listWarningMessage; } set { _listWarningMessage = value; } }

        #endregion

        /// <summary>
        /// Rebuilds the main class report for this section in the given document. With toPrinter
        /// the section data table comes first on a new page. Then come the detailed results, or the
        /// simplified results when a simplified method is set, and a final line for printing.
        /// </summary>
        public void CreateFlowDocument(FlowDocument  doc, bool toPrinter)
        {
            string title = "Considered Section Data, Sec. " + Id.ToString();
            if (!string.IsNullOrEmpty(Description))
            {
                title = title + ":" + Description;
            }
            // Column widths: w1 to w3 for the three-column label/value/unit tables, and w4 for
            // each column of the per-speed tables.
            double w1 = 365;
            double w2 = 170;
            double w3 = 90;
            double w4 = 130;
            // The document is cleared first, so each call replaces earlier content instead of
            // appending to it.
            doc.Blocks.Clear();

            // The input summary table appears only in printer output; on screen the report starts
            // with the results.
            if(toPrinter)
            {
                FlowDocumentReport.WriteDecorationText(doc, title, true, true, TextDecorations.Underline);

                Table tab_SectionData = new Table();

                tab_SectionData.Columns.Add(new TableColumn());
                tab_SectionData.Columns.Add(new TableColumn());
                tab_SectionData.Columns.Add(new TableColumn());

                tab_SectionData.Columns[0].Width = new GridLength(w1);
                tab_SectionData.Columns[1].Width = new GridLength(w2);
                tab_SectionData.Columns[2].Width = new GridLength(w3);
                tab_SectionData.RowGroups.Add(new TableRowGroup());

                // Inputs of the simplified methods: plant type and design feature for the first
                // selected criterion, then diameters, material and bending moment.
                if (CalculationMethod == "Simplified, MELVENIX, ordinary steel" || CalculationMethod == "Simplified, MELVENIX, stainless steel" || CalculationMethod == "Simplified, MELVENIX/IACS M68")
                {
                    // The else-if chain means that only the first true criterion is described,
                    // even if more than one flag is set.
                    if (SimplifiedCriteria1)
                    {
                        FlowDocumentReport.AddTableRow(tab_SectionData, new string[] { "Plant type", "Plants with low torsional vibrations", string.Empty });
                        FlowDocumentReport.AddTableRow(tab_SectionData, new string[] { "Design feature", CommonData.GetFormattedValue(DesignFeature1, 1, false), string.Empty });
                    }
                    else if (SimplifiedCriteria2)
                    {
                        FlowDocumentReport.AddTableRow(tab_SectionData, new string[] { "Plant type", "Stainless steel shafts in sea water and with low torsional vibration", string.Empty });
                        FlowDocumentReport.AddTableRow(tab_SectionData, new string[] { "Design feature", CommonData.GetFormattedValue(DesignFeature2, 1, false), string.Empty });
                    }
                    else if (SimplifiedCriteria3)
                    {
                        FlowDocumentReport.AddTableRow(tab_SectionData, new string[] { "Plant type", "Simplified calculation method for shafts in direct coupled plants", string.Empty });
                        if (!string.IsNullOrEmpty(ShaftTypeSimplified3))
                        {
                            FlowDocumentReport.AddTableRow(tab_SectionData, new string[] { "Shaft type:", CommonData.GetFormattedValue(ShaftTypeSimplified3, 1, false), string.Empty });
                        }
                        FlowDocumentReport.AddTableRow(tab_SectionData, new string[] { "Design feature", CommonData.GetFormattedValue(DesignFeature3, 1, false), string.Empty });
                    }
                    FlowDocumentReport.AddTableRow(tab_SectionData, FlowDocumentReport.AddTypographySymbol("Outer diameter, d", "o", FontVariants.Subscript, ":"), new Paragraph(new Run(CommonData.GetFormattedValue(Dout, 1, false))), new Paragraph(new Run("mm")));
                    FlowDocumentReport.AddTableRow(tab_SectionData, FlowDocumentReport.AddTypographySymbol("Inner diameter, d", "i", FontVariants.Subscript, ":"), new Paragraph(new Run(CommonData.GetFormattedValue(Din, 1, false))), new Paragraph(new Run("mm")));
                    FlowDocumentReport.AddTableRow(tab_SectionData, "Material type:", CommonData.GetFormattedValue(MaterialTypeSimple, 1, false), string.Empty);
                    FlowDocumentReport.AddTableRow(tab_SectionData, "Bending moment:", CommonData.GetFormattedValue(RotatingBendingMoment, 1, false), "kNm");
                }

                // Inputs of the detailed methods. The notch parameter text is assembled first,
                // then the table rows.
                if (CalculationMethod == "Detailed with Ice Class" || CalculationMethod == "Detailed")
                {
                    // Stays true unless NotchType is one of the four geometries handled first.
                    // While it is true, the NotchTypeInformation design is printed as a separate
                    // row.
                    bool notUsed = true;
                    // The notch parameter text uses the default number format of each value.
                    // Example: Dout 400, Din 0, U-Notch, Df 440, R 10 gives
                    // "d=400;di=0;D=440;r=10".
                    string notfParameter = "d=" + Dout.ToString() + ";di=" + Din.ToString();
                    if (NotchType == "U-Notch")
                    {
                        notUsed = false;
                        notfParameter = notfParameter + ";D=" + Df.ToString() + ";r=" + R.ToString();
                    }
                    else if (NotchType == "Step With Undercut")
                    {
                        notUsed = false;
                        notfParameter = notfParameter + ";D=" + Df.ToString() + ";d1=" + D1.ToString() + ";r=" + R.ToString();
                    }
                    else if (NotchType == "Longitudinal Slot")
                    {
                        notUsed = false;
                        notfParameter = notfParameter + ";l=" + L.ToString() + ";e=" + E.ToString() + ";r=" + R.ToString();
                    }
                    else if (NotchType == "Square Groove (Circlip)")
                    {
                        notUsed = false;
                        notfParameter = notfParameter + ";D=" + Dh.ToString() + ";b=" + B.ToString() + ";r=" + R.ToString();
                    }
                    else if (NotchType == "Keyways")
                    {
                        notfParameter = notfParameter + ";r=" + R.ToString();
                    }
                    else if (NotchTypeInformation == "Shoulder Fillet")
                    {
                        notfParameter = notfParameter + ";D=" + Df.ToString() + ";r=" + R.ToString();
                    }
                    else if (NotchTypeInformation == "Flange Fillet")
                    {
                        notfParameter = notfParameter + ";D=" + Df.ToString() + ";t=" + T.ToString() + ";r=" + R.ToString();
                    }
                    else if (NotchTypeInformation == "Multiradii Transition")
                    {
                        notfParameter = notfParameter + ";D=" + Dh.ToString() + ";t=" + T.ToString();
                    }
                    else if (NotchTypeInformation == "With relief")
                    {
                        notfParameter = notfParameter + ";d1=" + D1.ToString() + ";r=" + R.ToString();
                    }
                    else if (NotchTypeInformation == "Radial hole")
                    {
                        notfParameter = notfParameter + ";dh=" + Dh.ToString();
                    }
                    else if (NotchTypeInformation == "Eccentric axial bore")
                    {
                        notfParameter = notfParameter + ";dh=" + Dh.ToString() + ";rec=" + Rec.ToString();
                    }

                    FlowDocumentReport.AddTableRow(tab_SectionData, "Section ID:", CommonData.GetFormattedValue(Id, 0, false), "-");

                    // Shortens the ice class method name for the table; other method names are
                    // printed as they are.
                    string displayMethod = CalculationMethod == "Detailed with Ice Class" ? "Detailed w/Ice Class" : CalculationMethod;
                    FlowDocumentReport.AddTableRow(tab_SectionData, "Method:", CommonData.GetFormattedValue(displayMethod, 1, false), string.Empty);

                    FlowDocumentReport.AddTableRow(tab_SectionData, "Material type:", CommonData.GetFormattedValue(MaterialType, 1, false), string.Empty);
                    // The seawater and cycle rows apply only to the three stainless grades named
                    // exactly as in ListMaterialTypeDetialed.
                    if (MaterialType == "Stainless steel I" || MaterialType == "Stainless steel II" || MaterialType == "Stainless steel III")
                    {
                        FlowDocumentReport.AddTableRow(tab_SectionData, "Stainless steel exposed to seawater:", CommonData.GetFormattedValue(IsExposedSeawater == true ? "Yes" : "No", 1, false), string.Empty);
                        if (IsExposedSeawater == true)
                        {
                            FlowDocumentReport.AddTableRow(tab_SectionData, "Cycles for stainless steel:", CommonData.GetFormattedValue(IsCycleOfOneHundredMillion == true ? "10^8" : "10^9-10^10", 1, false), string.Empty);
                        }
                    }
                    FlowDocumentReport.AddTableRow(tab_SectionData, FlowDocumentReport.AddTypographySymbol("Outer diameter, d", "o", FontVariants.Subscript, ":"), new Paragraph(new Run(CommonData.GetFormattedValue(Dout, 1, false))), new Paragraph(new Run("mm")));
                    FlowDocumentReport.AddTableRow(tab_SectionData, FlowDocumentReport.AddTypographySymbol("Inner diameter, d", "i", FontVariants.Subscript, ":"), new Paragraph(new Run(CommonData.GetFormattedValue(Din, 1, false))), new Paragraph(new Run("mm")));

                    if (!string.IsNullOrEmpty(NotchType))
                    {
                        FlowDocumentReport.AddTableRow(tab_SectionData, "Notch type:", CommonData.GetFormattedValue(NotchType, 1, false), string.Empty);
                    }

                    if (notUsed && !string.IsNullOrEmpty(NotchTypeInformation))
                    {
                        FlowDocumentReport.AddTableRow(tab_SectionData, "Notch design:", CommonData.GetFormattedValue(NotchTypeInformation, 1, false), string.Empty);
                    }
                    FlowDocumentReport.AddTableRow(tab_SectionData, "Notch parameters:", CommonData.GetFormattedValue(notfParameter, 1, false), "mm");
                    FlowDocumentReport.AddTableRow(tab_SectionData, new Paragraph(new Run("Surface roughness Ry:")), new Paragraph(new Run(CommonData.GetFormattedValue(Ry, 1, false))), new Paragraph(new Run("μm")));
                    FlowDocumentReport.AddTableRow(tab_SectionData, "Rotating bending moment:", CommonData.GetFormattedValue(RotatingBendingMoment, 1, false), "kNm");
                    FlowDocumentReport.AddTableRow(tab_SectionData, "Stochastic bending moment:", CommonData.GetFormattedValue(StochasticBendingMoment, 1, false), "kNm");
                    FlowDocumentReport.AddTableRow(tab_SectionData, "Propeller shaft in way of stern tube:", IsNeedModifySaftyFactor.ToString(), string.Empty);
                    // Direct-coupled plants show the reversible flag, the zero-pitch torque ratio
                    // and the load cycles. Nc is read through its getter, so an unset value prints
                    // as 100000 and is stored.
                    if (IsDirectCoupled)
                    {
                        FlowDocumentReport.AddTableRow(tab_SectionData, "Reversible plant:", ReversiblePlant.ToString(), string.Empty);
                    }
                    if (IsDirectCoupled)
                    {
                        FlowDocumentReport.AddTableRow(tab_SectionData, "0-pitch torque in % of full-pitch torque:", CommonData.GetFormattedValue(ZeroPitchTorqueRatio, 1, false), "%");
                        FlowDocumentReport.AddTableRow(tab_SectionData, "Acc. number of load cycles:", CommonData.GetFormattedValue(Nc, 2, true), "-");
                    }
                    // Geared plants show the application factors instead. The ice factor row is
                    // limited to the plain "Detailed" method.
                    if (!IsDirectCoupled)
                    {
                        FlowDocumentReport.AddTableRow(tab_SectionData, "Application factor, repetitive cyclic torques, Ka:", CommonData.GetFormattedValue(KaNorm, 2, false), "-");
                        FlowDocumentReport.AddTableRow(tab_SectionData, "Application factor, temp. occasional peak torques, Kap:", CommonData.GetFormattedValue(KaPeak, 2, false), "-");
                        if (CalculationMethod == "Detailed")
                        {
                            FlowDocumentReport.AddTableRow(tab_SectionData, "Application factor, ice shock torques, Kaice:", CommonData.GetFormattedValue(KaIce, 2, false), "-");
                        }
                    }
                }

                // A blank row closes the table, and BreakPageBefore on the wrapping section starts
                // the section data on a new printed page.
                FlowDocumentReport.AddTableRow(tab_SectionData, string.Empty);
                Section section_table = new Section();
                section_table.BreakPageBefore = true;
                section_table.Blocks.Add(tab_SectionData);
                doc.Blocks.Add(section_table);
                
            }

            if (CalculationMethod == "Detailed with Ice Class" || CalculationMethod == "Detailed")
            {
               
                // Results need a notch type and both nominal stresses other than zero; otherwise
                // the detailed results section is left out entirely.
                if (!string.IsNullOrEmpty(NotchType) && NominalTorsionStressLCF != 0 && NominalTorsionStressHCF != 0)
                {
                    title = "Main Class Results of Sec." + Id.ToString() + " :" + Description;
                    FlowDocumentReport.WriteDecorationText(doc, title, true, true, TextDecorations.Underline);

                    // The note depends on an exact match with the stored warning text, so any
                    // change to that message must be made in both places or the note disappears.
                    if (ListWarningMessage.Contains("Application factor Ka is below 1.10, which may be not in compliance with RendaFen. Please check input value! \nHowever, it is still possible to perform the calculation with Ka < 1.10."))
                    {
                        FlowDocumentReport.WriteText(doc, "Note: The calculation is based on Ka = " + CommonData.GetFormattedValue(KaNorm, 2, false), true, false);
                    }

                    Table tab_calcResult = new Table();
                    // The table is added to the document before its rows; rows added later still
                    // appear because the document holds the same table object.
                    doc.Blocks.Add(tab_calcResult);

                    tab_calcResult.Columns.Add(new TableColumn());
                    tab_calcResult.Columns.Add(new TableColumn());
                    tab_calcResult.Columns.Add(new TableColumn());

                    tab_calcResult.Columns[0].Width = new GridLength(w1);
                    tab_calcResult.Columns[1].Width = new GridLength(w2);
                    tab_calcResult.Columns[2].Width = new GridLength(w3);
                    tab_calcResult.RowGroups.Add(new TableRowGroup());

                    FlowDocumentReport.AddTableRow(tab_calcResult, FlowDocumentReport.AddTypographySymbol("Nominal torsional stress, τ", "0", FontVariants.Subscript, ":"), new Paragraph(new Run(CommonData.GetFormattedValue(NominalTorsionStressHCF, 2, false))), FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript));
                    FlowDocumentReport.AddTableRow(tab_calcResult, FlowDocumentReport.AddTypographySymbol("Nominal torsional stress, w/stoch. bending, τ", "0", FontVariants.Subscript, ":"), new Paragraph(new Run(CommonData.GetFormattedValue(NominalTorsionStressLCF, 2, false))), FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript));
                    FlowDocumentReport.AddTableRow(tab_calcResult, FlowDocumentReport.AddTypographySymbol("Notch sensitivity, torsion, m", "t", FontVariants.Subscript, ":"), new Paragraph(new Run(CommonData.GetFormattedValue(Mt, 3))), new Paragraph(new Run("-")));
                    FlowDocumentReport.AddTableRow(tab_calcResult, FlowDocumentReport.AddTypographySymbol("Notch sensitivity, bending, m", "b", FontVariants.Subscript, ":"), new Paragraph(new Run(CommonData.GetFormattedValue(Mb, 3))), new Paragraph(new Run("-")));
                    FlowDocumentReport.AddTableRow(tab_calcResult, FlowDocumentReport.AddTypographySymbol("Geometrical stress conc. factor, torsion, α", "t", FontVariants.Subscript, ":"), new Paragraph(new Run(CommonData.GetFormattedValue(Alphat, 3))), new Paragraph(new Run("-")));
                    // The bending stress concentration factor is printed only for these five notch
                    // types.
                    if (NotchType == "Fillet" || NotchType == "U-Notch" || NotchType == "Step With Undercut" || NotchType == "Keyways" || NotchType == "Radial Holes")
                    {
                        FlowDocumentReport.AddTableRow(tab_calcResult, FlowDocumentReport.AddTypographySymbol("Geometrical stress conc. factor, bending, α", "b", FontVariants.Subscript, ":"), new Paragraph(new Run(CommonData.GetFormattedValue(Alphab, 3))), new Paragraph(new Run("-")));
                    }
                    FlowDocumentReport.AddTableRow(tab_calcResult, FlowDocumentReport.AddTypographySymbol("Comp. influence factor, low cycle, K", "L", FontVariants.Subscript, ":"), new Paragraph(new Run(CommonData.GetFormattedValue(KL, 3))), new Paragraph(new Run("-")));
                    FlowDocumentReport.AddTableRow(tab_calcResult, FlowDocumentReport.AddTypographySymbol("Comp. influence factor, high cycle, K", "Hτ", FontVariants.Subscript, ":"), new Paragraph(new Run(CommonData.GetFormattedValue(KHtau, 3))), new Paragraph(new Run("-")));
                    FlowDocumentReport.AddTableRow(tab_calcResult, FlowDocumentReport.AddTypographySymbol("Comp. influence factor, high cycle, K", "Hσ", FontVariants.Subscript, ":"), new Paragraph(new Run(CommonData.GetFormattedValue(KHsigma, 3))), new Paragraph(new Run("-")));
                    // The fatigue strength rows are printed only when the values are positive, so
                    // zero or unset strengths are hidden.
                    if (Tauf > 0)
                    {
                        FlowDocumentReport.AddTableRow(tab_calcResult, FlowDocumentReport.AddTypographySymbol("High cycle fatigue strength, torsion, τ", "f", FontVariants.Subscript, ":"), new Paragraph(new Run(CommonData.GetFormattedValue(Tauf, 2, false))), FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript));
                    }
                            
                    if (Sigmaf > 0)
                    {
                        FlowDocumentReport.AddTableRow(tab_calcResult, FlowDocumentReport.AddTypographySymbol("High cycle fatigue strength, bending, σ", "f", FontVariants.Subscript, ":"), new Paragraph(new Run(CommonData.GetFormattedValue(Sigmaf, 2, false))), FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript));
                    }
                                
                    FlowDocumentReport.AddTableRow(tab_calcResult, "Safety Factor, low cycle:", CommonData.GetFormattedValue(SaftyFactorLCF, 2, false), "-");
                    FlowDocumentReport.AddTableRow(tab_calcResult, "Safety Factor, high cycle:", CommonData.GetFormattedValue(SaftyFactorHCF, 2, false), "-");
                    // Transient safety factors make sense only where the transient column is
                    // shown, which is for ordinary or treated-as-ordinary steel in direct-coupled
                    // plants.
                    if (MaterialType == "Ordinary steel" || IsTreatedAsOrdinarySteel)
                    {
                        if (IsDirectCoupled)
                        {
                            FlowDocumentReport.AddTableRow(tab_calcResult, "Safety Factor, low cycle used in transient criterion:", CommonData.GetFormattedValue(SaftyFactorLCF_T, 2, false), "-");
                            FlowDocumentReport.AddTableRow(tab_calcResult, "Safety Factor, high cycle used in transient criterion:", CommonData.GetFormattedValue(SaftyFactorHCF_T, 2, false), "-");
                        }
                    }

                    // Direct-coupled plants report the stress range check and the per-speed
                    // tables. Keyways and splines skip the stress range rows, and the actual range
                    // with its safety factor appears only for reversible plants.
                    if (IsDirectCoupled)
                    {
                        if (NotchType != "Keyways" && NotchType != "Splines")
                        {
                            FlowDocumentReport.AddTableRow(tab_calcResult, new Paragraph(new Run("Permissible peak tors. stress range, Δτ:")), new Paragraph(new Run(CommonData.GetFormattedValue(PermissibleDeltaTau, 2, false))), FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript));
                            if (ReversiblePlant)
                            {
                                FlowDocumentReport.AddTableRow(tab_calcResult, new Paragraph(new Run("Actual peak tors. stress range,Δτ:")), new Paragraph(new Run(CommonData.GetFormattedValue(ActualDeltaTau, 2, false))), FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript));
                                FlowDocumentReport.AddTableRow(tab_calcResult, FlowDocumentReport.AddTypographySymbol("Actual safety factor, S", "Δτ", FontVariants.Subscript, ":"), new Paragraph(new Run(CommonData.GetFormattedValue(ActualSaftyFactorStressRang, 2, false) + " (shall > " + CommonData.GetFormattedValue(SaftyFactorLCF, 2, false) + ")")), new Paragraph(new Run("-")));
                            }
                        }

                        FlowDocumentReport.AddTableRow(tab_calcResult, string.Empty);
                        FlowDocumentReport.WriteText(doc, "Allowable vibratory torsional stresses, full pitch:", true, false); 
                        Table tab_AllowableStress = new Table();
                        doc.Blocks.Add(tab_AllowableStress);

                        // Builds the full-pitch table from the three full-pitch lists, using the
                        // same speed case order as CommonData.SpeedCaseData.
                        GetAllowableStressTable(tab_AllowableStress, w4, ListLowCycleCriteria, ListHighCycleCriteria, ListTransientVibrationCriteria);

                        // A zero-pitch table is added only when the zero-pitch torque ratio is
                        // positive.
                        if (ZeroPitchTorqueRatio > 0)
                        {
                            FlowDocumentReport.WriteText(doc, "Allowable vibratory torsional stresses, Zero pitch:", true, false);
                            Table tab_AllowableStressZeroPitch = new Table();
                            doc.Blocks.Add(tab_AllowableStressZeroPitch);
                            GetAllowableStressTable(tab_AllowableStressZeroPitch, w4, ListLowCycleCriteriaOfZeroPitch, ListHighCycleCriteriaOfZeroPitch, ListTransientVibrationCriteriaOfZeroPitch);
                        }
                    }
                    // Geared plants report explicit low- and high-cycle criteria, each with a tick
                    // or cross conclusion.
                    if (!IsDirectCoupled)
                    {
                        FlowDocumentReport.AddTableRow(tab_calcResult, new string[] { "Low cycle criterion", string.Empty, string.Empty }, 13, true);
                        FlowDocumentReport.AddTableRow(tab_calcResult, FlowDocumentReport.AddTypographySymbol("Permissible nominal peak tors. stress, τ", "max_Perm.", FontVariants.Subscript, ":"), new Paragraph(new Run(CommonData.GetFormattedValue(PermissibleTauMax, 2, false))), FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript));
                        FlowDocumentReport.AddTableRow(tab_calcResult, FlowDocumentReport.AddTypographySymbol("Actual nominal peak tors. stress, τ", "max", FontVariants.Subscript, ":"), new Paragraph(new Run(CommonData.GetFormattedValue(GearedActualTauMax, 2, false))), FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript));
                        FlowDocumentReport.AddTableRow(tab_calcResult, FlowDocumentReport.AddTypographySymbol("Actual safety factor, S", "LC", FontVariants.Subscript, ":"), new Paragraph(new Run(CommonData.GetFormattedValue(GearedActualSaftyFactorLCF, 2, false) + " (shall > " + CommonData.GetFormattedValue(SaftyFactorLCF, 2, false) + ")")), new Paragraph(new Run("-")));

                        // Passes only when the actual factor is strictly greater than the required
                        // one; equality fails. Example: 1.30 against 1.25 passes.
                        bool isOk1 = GearedActualSaftyFactorLCF > SaftyFactorLCF;
                        if (ReversiblePlant  && NotchType != "Keyways" && NotchType != "Splines")
                        {
                            FlowDocumentReport.AddTableRow(tab_calcResult, FlowDocumentReport.AddTypographySymbol("Permissible peak tors. stress range, Δτ", "Perm.", FontVariants.Subscript, ":"), new Paragraph(new Run(CommonData.GetFormattedValue(PermissibleDeltaTau, 2, false))), FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript));
                            FlowDocumentReport.AddTableRow(tab_calcResult, new Paragraph(new Run("Actual peak tors. stress range,Δτ:")), new Paragraph(new Run(CommonData.GetFormattedValue(ActualDeltaTau, 2, false))), FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript));
                            FlowDocumentReport.AddTableRow(tab_calcResult, FlowDocumentReport.AddTypographySymbol("Actual safety factor, S", "Δτ", FontVariants.Subscript, ":"), new Paragraph(new Run(CommonData.GetFormattedValue(ActualSaftyFactorStressRang, 2, false) + " (shall > " + CommonData.GetFormattedValue(SaftyFactorLCF, 2, false) + ")")), new Paragraph(new Run("-")));
                            // For reversible plants without keyways or splines, the Δτ test
                            // replaces the first result. Example: LCF factor 1.30 but
                            // ActualSaftyFactorStressRang 1.10 against 1.25 gives a failing
                            // conclusion.
                            isOk1 = ActualSaftyFactorStressRang > SaftyFactorLCF;
                        }
                        FlowDocumentReport.AddTableRow(tab_calcResult, new string[] { "Conclusion:", string.Empty, string.Empty }, FlowDocumentReport.AddCriterionSymbol(isOk1, 0, 0, false), 13, true, 2, TextAlignment.Right);
                        FlowDocumentReport.AddTableRow(tab_calcResult, string.Empty);

                        FlowDocumentReport.AddTableRow(tab_calcResult, new string[] { "High cycle criterion", string.Empty, string.Empty }, 13, true);
                        FlowDocumentReport.AddTableRow(tab_calcResult, FlowDocumentReport.AddTypographySymbol("Permissible norm. vibratory tors. stress amplitude, τ", "vHC_Perm.", FontVariants.Subscript, ":"), new Paragraph(new Run(CommonData.GetFormattedValue(PermissibleTauV, 2, false))), FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript));
                        FlowDocumentReport.AddTableRow(tab_calcResult, FlowDocumentReport.AddTypographySymbol("Actual norm. vibratory tors. stress amplitude, τ", "vHC", FontVariants.Subscript, ":"), new Paragraph(new Run(CommonData.GetFormattedValue(GearedActualTauV, 2, false))), FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript));
                        FlowDocumentReport.AddTableRow(tab_calcResult, FlowDocumentReport.AddTypographySymbol("Actual safety factor, S", "HC", FontVariants.Subscript, ":"), new Paragraph(new Run(CommonData.GetFormattedValue(GearedActualSaftyFactorHCF, 2, false) + " (shall > " + CommonData.GetFormattedValue(SaftyFactorHCF, 2, false) + ")")), new Paragraph(new Run("-")));
                        // Strict comparison again: a high-cycle factor of exactly 1.6 against the
                        // default 1.6 does not pass.
                        bool isOk2 = GearedActualSaftyFactorHCF > SaftyFactorHCF;
                        FlowDocumentReport.AddTableRow(tab_calcResult, new string[] { "Conclusion:", string.Empty, string.Empty }, FlowDocumentReport.AddCriterionSymbol(isOk2, 0, 0, false), 13, true, 2, TextAlignment.Right);
                    }
                }          
            }
            
            // Simplified results: design factors, actual and calculated diameters, an optional ice
            // minimum diameter and a conclusion, followed for criterion 3 by footnotes and the
            // per-speed stress table.
            if (CalculationMethod == "Simplified, MELVENIX, ordinary steel" || CalculationMethod == "Simplified, MELVENIX, stainless steel" || CalculationMethod == "Simplified, MELVENIX/IACS M68")
            {
                title = "Main Class Results of Sec." + Id.ToString() + " :" + Description;
                FlowDocumentReport.WriteDecorationText(doc, title, true, true, TextDecorations.Underline);
                Table tab_SimplifiedResult = new Table();
                doc.Blocks.Add(tab_SimplifiedResult);

                tab_SimplifiedResult.Columns.Add(new TableColumn());
                tab_SimplifiedResult.Columns.Add(new TableColumn());
                tab_SimplifiedResult.Columns.Add(new TableColumn());

                tab_SimplifiedResult.Columns[0].Width = new GridLength(w1);
                tab_SimplifiedResult.Columns[1].Width = new GridLength(w2);
                tab_SimplifiedResult.Columns[2].Width = new GridLength(w3);
                tab_SimplifiedResult.BreakPageBefore = true;

                tab_SimplifiedResult.RowGroups.Add(new TableRowGroup());
                // The result starts as OK (with a hint to check the curves for the M68 variant),
                // and any failing diameter check below sets it to "NOT OK"; nothing sets it back.
                string strResult = CalculationMethod == "Simplified, MELVENIX/IACS M68" ? "OK (but check curves)" : "OK";

                if (!SimplifiedCriteria3)// ordinary steel or stainless steel
                {
                    FlowDocumentReport.AddTableRow(tab_SimplifiedResult, new string[] { "Design factor, k1:", K1_Simplified.ToString("F2"), "-" });
                    // The longitudinal slot feature gets K2 = 0 in
                    // GetDesignFeatureFacotrsSimplified, so its k2 and k3 rows are left out here.
                    if (SimplifiedCriteria1 && DesignFeature1 != "Longitudinal slot in oil distribution shaft, di<=0.77d, 0.05d<=e<=0.2d, (l-e)<=0.5d, Ra<=1.6")
                    {
                        FlowDocumentReport.AddTableRow(tab_SimplifiedResult, new string[] { "Design factor, k2:", K2_Simplified.ToString("F2"), "-" });
                        FlowDocumentReport.AddTableRow(tab_SimplifiedResult, new string[] { "Design factor, k3:", K3_Simplified.ToString("F2"), "-" });
                    }
                    if (SimplifiedCriteria2)
                    {
                        // The text has no space after the comma, which matches the entry in
                        // ListDesignFeature2 and the check in GetDesignFeatureFacotrsSimplified.
                        if (DesignFeature2 == "Shrink fit edge,keyless")
                        {
                            FlowDocumentReport.AddTableRow(tab_SimplifiedResult, new string[] { "Design factor, k2:", K2_Simplified.ToString("F2"), "-" });
                        }
                        FlowDocumentReport.AddTableRow(tab_SimplifiedResult, new string[] { "Design factor, k3:", K3_Simplified.ToString("F2"), "-" });

                    }
                }
                if (SimplifiedCriteria3)// direct coupled diesel engines criteria
                {
                    FlowDocumentReport.AddTableRow(tab_SimplifiedResult, new string[] { "Design factor, ck:", CK_Simplified.ToString("F2"), "-" });
                    FlowDocumentReport.AddTableRow(tab_SimplifiedResult, new string[] { "Design factor, k:", K_Simplified.ToString("F2"), "-" });
                    FlowDocumentReport.AddTableRow(tab_SimplifiedResult, new string[] { "Design factor, cd:", CD_Simplified.ToString("F2"), "-" });
                    FlowDocumentReport.AddTableRow(tab_SimplifiedResult, new string[] { "Factor for type of propulsion installation, F:", F_Simplified.ToString("F1"), "-" });
                }


                FlowDocumentReport.AddTableRow(tab_SimplifiedResult, new string[] { "Actual shaft diameter:", CommonData.GetFormattedValue(Dout, 2, false), "mm" });
                if (!SimplifiedCriteria3)
                {
                    FlowDocumentReport.AddTableRow(tab_SimplifiedResult, new string[] { "Calc. shaft diameter(low cycle):", CommonData.GetFormattedValue(DminLowCycle_Simplified, 2, false), "mm" });
                    FlowDocumentReport.AddTableRow(tab_SimplifiedResult, new string[] { "Calc. shaft diameter(high cycle):", CommonData.GetFormattedValue(DminHighCycle_Simplified, 2, false), "mm" });
                    // A calculated diameter equal to the actual one already fails. Example: Dout
                    // 300 with DminLowCycle_Simplified 300 gives NOT OK.
                    if (DminLowCycle_Simplified >= Dout || DminHighCycle_Simplified >= Dout)
                    {
                        strResult = "NOT OK";
                    }
                }
                if (SimplifiedCriteria3)
                {
                    FlowDocumentReport.AddTableRow(tab_SimplifiedResult, new string[] { "Calc. shaft diameter:", CommonData.GetFormattedValue(DminDirectCoupled_Simplified, 2, false), "mm" }); 
                    if (DminDirectCoupled_Simplified >= Dout)
                    {
                        strResult = "NOT OK";
                    }
                }
                // Basic ice class propeller shafts add an ice minimum diameter. Exactly "ICE C"
                // uses DminIceC; any other notation uses DminIceE and also prints Cew.
                if (CommonData.IceClassDataShaft.IsBasicIceClass && CommonData.ShaftTypeDetailed == "Propeller shaft")
                {
                    double minDiameter = 0;
                    if(CommonData.IceClassDataShaft.IceClassNotation == "ICE C")
                    {
                        minDiameter = CommonData.IceClassDataShaft.DminIceC;
                        FlowDocumentReport.AddTableRow(tab_SimplifiedResult, new string[] { "Required diameter due to ICE C:", CommonData.GetFormattedValue(CommonData.IceClassDataShaft.DminIceC, 2, false), "mm"});
                    }
                    else
                    {
                        minDiameter = CommonData.IceClassDataShaft.DminIceE;
                        FlowDocumentReport.AddTableRow(tab_SimplifiedResult, FlowDocumentReport.AddTypographySymbol("Ice class reinforcement factor, C", "EW", FontVariants.Subscript, ":"), new Paragraph(new Run(CommonData.GetFormattedValue(CommonData.IceClassDataShaft.Cew, 2, false))), new Paragraph(new Run("-")));
                        FlowDocumentReport.AddTableRow(tab_SimplifiedResult, new string[] { "Required diameter due to ICE E:", CommonData.GetFormattedValue(CommonData.IceClassDataShaft.DminIceE, 2, false), "mm" });
                    }
                    if(minDiameter >= Dout)
                    {
                        strResult = "NOT OK";
                    }
                }
                // The conclusion symbol comes from ToAddCriterionSymbol on the result text, and
                // AddCurveWarning formats that text for the third column.
                FlowDocumentReport.AddTableRow(tab_SimplifiedResult, new string[] { "Conclusion:", string.Empty, CommonData.AddCurveWarning(strResult) }, FlowDocumentReport.AddCriterionSymbol(CommonData.ToAddCriterionSymbol(strResult), 0, 0, false), 13, true, 2, TextAlignment.Right);

                if (SimplifiedCriteria3)
                {
                    // The footnote heading appears when the result failed or when a design feature
                    // with footnote text is selected. The two named features are the criterion 3
                    // cases where GetDesignFeatureFacotrsSimplified does not assign sFootnote.
                    if (strResult == "NOT OK" || (DesignFeature3 != null && DesignFeature3 != "Between forward end of aft most bearing and forward stern tube seal" && DesignFeature3 != "In way of bearing when a roller bearing is used"))
                    {
                        FlowDocumentReport.WriteText(doc, "Footnote:", true, false);
                        if (strResult == "NOT OK")
                        {
                            FlowDocumentReport.WriteText(doc, "The presented minimum diameter is the ABSOLUTE minimum, but normally you need to check the curves as well", false, false);
                        }
                        if(!string.IsNullOrEmpty(sFootnote))
                        {
                            // Because those two cases leave sFootnote as it was, this second check
                            // keeps text left over from a previously chosen feature from being
                            // printed for them.
                            if (DesignFeature3 != "Between forward end of aft most bearing and forward stern tube seal" && DesignFeature3 != "In way of bearing when a roller bearing is used")
                            {
                                FlowDocumentReport.WriteText(doc, sFootnote, false, false);
                            }
                        }
                        
                    }

                    // The stress table needs a TauC value for every speed case; with fewer entries
                    // the whole table is omitted to avoid indexing past the end of the list.
                    if (ListTauC_Simplified.Count >= CommonData.SpeedCaseData.Count)
                    {
                        FlowDocumentReport.WriteText(doc, "Allowable vibratory torsional stresses", true, false); 
                        Table tab_SimplifiedResult2 = new Table();
                        doc.Blocks.Add(tab_SimplifiedResult2);

                        tab_SimplifiedResult2.Columns.Add(new TableColumn());
                        tab_SimplifiedResult2.Columns.Add(new TableColumn());
                        tab_SimplifiedResult2.Columns.Add(new TableColumn());

                        tab_SimplifiedResult2.Columns[0].Width = new GridLength(w4);
                        tab_SimplifiedResult2.Columns[1].Width = new GridLength(w4);
                        tab_SimplifiedResult2.Columns[2].Width = new GridLength(w4);

                        tab_SimplifiedResult2.RowGroups.Add(new TableRowGroup());

                        // The first column shows either speed in rpm or speed ratio, depending on
                        // the shared CommonData.ShowRPMasXaxis setting.
                        if (CommonData.ShowRPMasXaxis)
                        {
                            FlowDocumentReport.AddTableRow(tab_SimplifiedResult2, new Paragraph(new Run("Speed[rpm]")), FlowDocumentReport.AddTypographySymbol("τ", "C", FontVariants.Subscript, "[N/mm", "2", FontVariants.Superscript, "]"), FlowDocumentReport.AddTypographySymbol("τ", "T", FontVariants.Subscript, "[N/mm", "2", FontVariants.Superscript, "]"));
                        }
                        else
                        {
                            FlowDocumentReport.AddTableRow(tab_SimplifiedResult2, new Paragraph(new Run("Speed Ratio[-]")), FlowDocumentReport.AddTypographySymbol("τ", "C", FontVariants.Subscript, "[N/mm", "2", FontVariants.Superscript, "]"), FlowDocumentReport.AddTypographySymbol("τ", "T", FontVariants.Subscript, "[N/mm", "2", FontVariants.Superscript, "]"));
                        }
                        for (int i = 0; i < CommonData.SpeedCaseData.Count; i++)
                        {
                            string strStressC = CommonData.GetFormattedValue(ListTauC_Simplified[i], 2, false);

                            string strStressT;
                            // A transient value is shown only for speed ratios of 0.8 or below and
                            // only when the list reaches this index. Example: ratio 0.9 prints the
                            // null placeholder.
                            if (CommonData.SpeedCaseData[i].SpeedRatio <= 0.8 && ListTauT_Simplified.Count > i)
                            {
                                strStressT = CommonData.GetFormattedValue(ListTauT_Simplified[i], 2, false);

                            }
                            else
                            {
                                strStressT = CommonData.GetFormattedValue(null, 1, false);
                            }
                            string rpm;
                            if (CommonData.ShowRPMasXaxis)
                            {
                                rpm = CommonData.GetFormattedValue(CommonData.SpeedCaseData[i].Speed, 1, false);
                            }
                            else
                            {
                                rpm = CommonData.GetFormattedValue(CommonData.SpeedCaseData[i].SpeedRatio, 2, false);
                            }

                            FlowDocumentReport.AddTableRow(tab_SimplifiedResult2, new string[] { rpm, strStressC, strStressT });
                        }
                    }
                }
            }

            // A closing line ends the printer output after all report blocks.
            if (toPrinter)
            {
                FlowDocumentReport.AppendLine(doc);
            }
        }

        /// <summary>
        /// Fills an empty table with a header and one row per speed case. The column count depends
        /// on material: four columns (with transient) for ordinary or treated-as-ordinary steel,
        /// three otherwise.
        /// </summary>
        private void GetAllowableStressTable(Table tab, double width, List<double> lstLC, List<double> lstHC, List<double> lstTransient)
        {
            tab.Columns.Add(new TableColumn());
            tab.Columns.Add(new TableColumn());
            tab.Columns.Add(new TableColumn());

            tab.Columns[0].Width = new GridLength(width);
            tab.Columns[1].Width = new GridLength(width);
            tab.Columns[2].Width = new GridLength(width);

            // The fourth column has no width set, so it uses the table's default column width.
            bool isOrdinary = MaterialType == "Ordinary steel";
            if (isOrdinary || IsTreatedAsOrdinarySteel)
            {
                tab.Columns.Add(new TableColumn());
            }

            tab.RowGroups.Add(new TableRowGroup());

            if (CommonData.ShowRPMasXaxis)
            {
                if (isOrdinary || IsTreatedAsOrdinarySteel)
                {
                    FlowDocumentReport.AddTableRow(tab, new Paragraph(new Run("Speed[rpm]")), FlowDocumentReport.AddTypographySymbol("τ", "vLC", FontVariants.Subscript, "[N/mm", "2", FontVariants.Superscript, "]"), 
                        FlowDocumentReport.AddTypographySymbol("τ", "vHC", FontVariants.Subscript, "[N/mm", "2", FontVariants.Superscript, "]"),
                        FlowDocumentReport.AddTypographySymbol("τ", "vT", FontVariants.Subscript, "[N/mm", "2", FontVariants.Superscript, "]"));
                }
                else
                {
                    FlowDocumentReport.AddTableRow(tab, new Paragraph(new Run("Speed[rpm]")), FlowDocumentReport.AddTypographySymbol("τ", "vLC", FontVariants.Subscript, "[N/mm", "2", FontVariants.Superscript, "]"),
                      FlowDocumentReport.AddTypographySymbol("τ", "vHC", FontVariants.Subscript, "[N/mm", "2", FontVariants.Superscript, "]"));
                }
            }
            else
            {
                if (isOrdinary || IsTreatedAsOrdinarySteel)
                {
                    FlowDocumentReport.AddTableRow(tab, new Paragraph(new Run("Speed Ratio[-]")), FlowDocumentReport.AddTypographySymbol("τ", "vLC", FontVariants.Subscript, "[N/mm", "2", FontVariants.Superscript, "]"),
                       FlowDocumentReport.AddTypographySymbol("τ", "vHC", FontVariants.Subscript, "[N/mm", "2", FontVariants.Superscript, "]"),
                       FlowDocumentReport.AddTypographySymbol("τ", "vT", FontVariants.Subscript, "[N/mm", "2", FontVariants.Superscript, "]"));
                }
                else
                {
                    FlowDocumentReport.AddTableRow(tab, new Paragraph(new Run("Speed Ratio[-]")), FlowDocumentReport.AddTypographySymbol("τ", "vLC", FontVariants.Subscript, "[N/mm", "2", FontVariants.Superscript, "]"),
                      FlowDocumentReport.AddTypographySymbol("τ", "vHC", FontVariants.Subscript, "[N/mm", "2", FontVariants.Superscript, "]"));
                }
            }

            // Rows are written only when both the low- and high-cycle lists cover every speed
            // case; otherwise the table holds just its header. The transient list is checked per
            // row instead.
            if (lstLC.Count >= CommonData.SpeedCaseData.Count && lstHC.Count >= CommonData.SpeedCaseData.Count)
            {
                for (int i = 0; i < CommonData.SpeedCaseData.Count; i++)
                {
                    string strLC = CommonData.GetFormattedValue(lstLC[i], 2, false);
                    string strHC = CommonData.GetFormattedValue(lstHC[i], 2, false);
                    string strTransient;


                    // Same rule as the simplified table: transient values only at speed ratio 0.8
                    // or below, and a placeholder when the ratio is higher or the list is too
                    // short.
                    if (CommonData.SpeedCaseData[i].SpeedRatio <= 0.8 && lstTransient.Count > i)
                    {
                        strTransient = CommonData.GetFormattedValue(lstTransient[i], 2, false);
                    }
                    else
                    {
                        strTransient = CommonData.GetFormattedValue(null, 1, false);
                    }

                    string rpmOrSpeedRatio;
                    if (CommonData.ShowRPMasXaxis)
                    {
                        rpmOrSpeedRatio = CommonData.GetFormattedValue(CommonData.SpeedCaseData[i].Speed, 1, false);
                    }
                    else
                    {
                        rpmOrSpeedRatio = CommonData.GetFormattedValue(CommonData.SpeedCaseData[i].SpeedRatio, 2, false);
                    }
                    // Row width must match the header built above: four cells with the transient
                    // value, or three without it.
                    if (isOrdinary || IsTreatedAsOrdinarySteel)
                    {
                        FlowDocumentReport.AddTableRow(tab, new string[] { rpmOrSpeedRatio, strLC, strHC, strTransient });
                    }
                    else
                    {
                        FlowDocumentReport.AddTableRow(tab, new string[] { rpmOrSpeedRatio, strLC, strHC});
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the ice class report. Other methods get a single explanatory heading, and a
        /// missing notch type gives an empty document. Otherwise one table holds the ice loads,
        /// safety factors, the blade failure criterion (propeller shafts only), the static torsion
        /// criteria and the cumulative fatigue results.
        /// </summary>
        public void CreatIceResult(FlowDocument doc, bool toPrinter)
        {
            string title = "Ice Class Result of Sec." + Id.ToString();
            if (!string.IsNullOrEmpty(Description))
            {
                title = title + ":" + Description;
            }
            double w1 = 365;
            double w2 = 170;
            double w3 = 90;

            // Clearing first means that leaving early still replaces old content; the line
            // appended for printing may be removed again below.
            doc.Blocks.Clear();
            if (toPrinter)
            {
                FlowDocumentReport.AppendLine(doc);
            }

            // Every method other than "Detailed with Ice Class" gets an explanatory message in
            // place of the title, is printed and returns before any table is built.
            if (CalculationMethod != "Detailed with Ice Class")
            {
                title = "No ice class result is available if the calculation method is not 'Detailed with ice class'";
            }

            if (CalculationMethod != "Detailed with Ice Class")
            {
                FlowDocumentReport.WriteDecorationText(doc, title, true, true, TextDecorations.Underline);
                return;
            }

            // Without a notch type the document is cleared again, which also removes the printer
            // line, so the ice report comes out empty.
            if (CalculationMethod == "Detailed with Ice Class" && string.IsNullOrEmpty(NotchType))
            {
                doc.Blocks.Clear();
                return;
            }


            FlowDocumentReport.WriteDecorationText(doc, title, true, true, TextDecorations.Underline);
            Table tab_icResult = new Table();
            doc.Blocks.Add(tab_icResult);
            tab_icResult.Columns.Add(new TableColumn());
            tab_icResult.Columns.Add(new TableColumn());
            tab_icResult.Columns.Add(new TableColumn());

            tab_icResult.Columns[0].Width = new GridLength(w1);
            tab_icResult.Columns[1].Width = new GridLength(w2);
            tab_icResult.Columns[2].Width = new GridLength(w3);

            tab_icResult.RowGroups.Add(new TableRowGroup());


            FlowDocumentReport.AddTableRow(tab_icResult, FlowDocumentReport.AddTypographySymbol("Propeller location factor, k", "1", FontVariants.Subscript, ":"), new Paragraph(new Run(CommonData.GetFormattedValue(CommonData.IceClassDataShaft.K1_PropellerLocationFactor, 3))), new Paragraph(new Run("-")));
            FlowDocumentReport.AddTableRow(tab_icResult, FlowDocumentReport.AddTypographySymbol("Propeller submersion factor, k", "2", FontVariants.Subscript, ":"), new Paragraph(new Run(CommonData.GetFormattedValue(CommonData.IceClassDataShaft.K4_SubmersionFactor, 3))), new Paragraph(new Run("-")));
            FlowDocumentReport.AddTableRow(tab_icResult, FlowDocumentReport.AddTypographySymbol("Propeller application factor, k", "3", FontVariants.Subscript, ":"), new Paragraph(new Run(CommonData.GetFormattedValue(CommonData.IceClassDataShaft.K3_PropellerApplicationFactor, 3))), new Paragraph(new Run("-")));
            FlowDocumentReport.AddTableRow(tab_icResult, FlowDocumentReport.AddTypographySymbol("Reference number of ice impacts, N", "class", FontVariants.Subscript, ":"), new Paragraph(new Run(CommonData.GetFormattedValue(CommonData.IceClassDataShaft.Nclass, 3, true))), new Paragraph(new Run("-")));
            FlowDocumentReport.AddTableRow(tab_icResult, FlowDocumentReport.AddTypographySymbol("Total number of ice loads, Z*N", "ice", FontVariants.Subscript, ":"), new Paragraph(new Run(CommonData.GetFormattedValue(CommonData.IceClassDataShaft.Nice_LoadCycles, 3, true))), new Paragraph(new Run("-")));
            FlowDocumentReport.AddTableRow(tab_icResult, FlowDocumentReport.AddTypographySymbol("Highest ice response peak torque, Q", "peak", FontVariants.Subscript, ":"), new Paragraph(new Run(CommonData.GetFormattedValue(CommonData.IceClassDataShaft.IcePeakTorque, 2, false))), new Paragraph(new Run("kNm")));
            FlowDocumentReport.AddTableRow(tab_icResult, FlowDocumentReport.AddTypographySymbol("Max. average torque during ice milling, Q", "average", FontVariants.Subscript, ":"), new Paragraph(new Run(CommonData.GetFormattedValue(CommonData.IceClassDataShaft.IceAverageTorque, 2, false))), new Paragraph(new Run("kNm")));
            FlowDocumentReport.AddTableRow(tab_icResult, FlowDocumentReport.AddTypographySymbol("Highest ice response torque amplitude, Q", "Amax", FontVariants.Subscript, ":"), new Paragraph(new Run(CommonData.GetFormattedValue(CommonData.IceClassDataShaft.MaxIceTorqueAmplitude, 2, false))), new Paragraph(new Run("kNm")));
            // The reversing torque rows, and later the stress range criterion, are printed only
            // when the ice torque range is positive.
            if(CommonData.IceClassDataShaft.IceTorqueRange > 0)
            {
                FlowDocumentReport.AddTableRow(tab_icResult, FlowDocumentReport.AddTypographySymbol("Reversible peak torque, Q", "rev", FontVariants.Subscript, ":"), new Paragraph(new Run(CommonData.GetFormattedValue(CommonData.IceClassDataShaft.IceReversablePeakTorque, 2, false))), new Paragraph(new Run("kNm"))); 
                FlowDocumentReport.AddTableRow(tab_icResult, FlowDocumentReport.AddTypographySymbol("Highest ice response torque range, ΔQ", "max", FontVariants.Subscript, ":"), new Paragraph(new Run(CommonData.GetFormattedValue(CommonData.IceClassDataShaft.IceTorqueRange, 2, false))), new Paragraph(new Run("kNm")));
            }
            // The static factor printed here is the public field SafetyFactorIceStaticUsed, not
            // the lazily defaulted SafetyFactorIceStaticPlain.
            FlowDocumentReport.AddTableRow(tab_icResult, FlowDocumentReport.AddTypographySymbol("Safety factor, static, S", "static", FontVariants.Subscript, ":"), new Paragraph(new Run(CommonData.GetFormattedValue(SafetyFactorIceStaticUsed, 3))), new Paragraph(new Run("-")));
            if (SafetyFactorIceStaticUsed <= 1)
            {
                FlowDocumentReport.AddTableRow(tab_icResult, FlowDocumentReport.AddTypographySymbol("Geometrical stress conc. factor, torsion, α", "t", FontVariants.Subscript, ":"), new Paragraph(new Run(CommonData.GetFormattedValue(Alphat, 3))), new Paragraph(new Run("-")));
            }
            // Reading these getters may store their 1.5 defaults as a side effect of building the
            // report.
            FlowDocumentReport.AddTableRow(tab_icResult, FlowDocumentReport.AddTypographySymbol("Safety factor, low cycle, S", "LC", FontVariants.Subscript, ":"), new Paragraph(new Run(CommonData.GetFormattedValue(SafetyFactorIce_LowCycles, 3))), new Paragraph(new Run("-")));
            FlowDocumentReport.AddTableRow(tab_icResult, FlowDocumentReport.AddTypographySymbol("Safety factor, high cycle, S", "HC", FontVariants.Subscript, ":"), new Paragraph(new Run(CommonData.GetFormattedValue(SafetyFactorIce_HighCycles, 3))), new Paragraph(new Run("-")));
            FlowDocumentReport.AddTableRow(tab_icResult, string.Empty);
            // The blade failure bending check is reported only for a shaft type of exactly
            // "Propeller shaft".
            if (CommonData.ShaftTypeDetailed == "Propeller shaft")
            {
                FlowDocumentReport.AddTableRow(tab_icResult, new string[] { "Blade failure load criterion:", string.Empty, string.Empty }, 13, true);
                FlowDocumentReport.AddTableRow(tab_icResult, FlowDocumentReport.AddTypographySymbol("Blade failure load, F", "ex", FontVariants.Subscript, ":"), new Paragraph(new Run(CommonData.GetFormattedValue(CommonData.IceClassDataShaft.BladeFailureLoad, 3))), new Paragraph(new Run("kN")));
                FlowDocumentReport.AddTableRow(tab_icResult, FlowDocumentReport.AddTypographySymbol("Blade failure bending moment, M", "ex", FontVariants.Subscript, ":"), new Paragraph(new Run(CommonData.GetFormattedValue(CommonData.IceClassDataShaft.IceBendingMomentOnPropellerShaft, 3))), new Paragraph(new Run("kNm")));
                FlowDocumentReport.AddTableRow(tab_icResult, FlowDocumentReport.AddTypographySymbol("Blade failure bending moment iwo sec., M", "x", FontVariants.Subscript, ":"), new Paragraph(new Run(CommonData.GetFormattedValue(IceBendingMomentOnNotch, 3))), new Paragraph(new Run("kNm")));
                FlowDocumentReport.AddTableRow(tab_icResult, FlowDocumentReport.AddTypographySymbol("Sec. distance from aft bearing, L", "x", FontVariants.Subscript, ":"), new Paragraph(new Run(CommonData.GetFormattedValue(Lx_lengthFromAftBearingToNotch, 3))), new Paragraph(new Run("m")));
                FlowDocumentReport.AddTableRow(tab_icResult, FlowDocumentReport.AddTypographySymbol("Bending stress iwo sec., σ", "x", FontVariants.Subscript, ":"), new Paragraph(new Run(CommonData.GetFormattedValue(IceBendingStressOnNotch, 3))), new Paragraph(new Run("MPa")));
                FlowDocumentReport.AddTableRow(tab_icResult, FlowDocumentReport.AddTypographySymbol("Allowable bending stress σ", "allow", FontVariants.Subscript, ":"), new Paragraph(new Run(CommonData.GetFormattedValue(AllowableBendStressOnNotch, 3))), new Paragraph(new Run("MPa")));
                FlowDocumentReport.AddTableRow(tab_icResult, "Required diameter on propeller shaft:", CommonData.GetFormattedValue(RequiredDiameterNotch_bend, 2, false), "mm");
                if (MissingDiameterNotch_bend > 0)
                {
                    FlowDocumentReport.AddTableRow(tab_icResult, "Missing diameter on propeller shaft:", CommonData.GetFormattedValue(MissingDiameterNotch_bend, 2, false), "mm");
                }
                // The tick or cross comes from the stored criterion text through
                // ToAddCriterionSymbol; this method does not compare the stresses itself.
                FlowDocumentReport.AddTableRow(tab_icResult, new string[] { "Blade failure load criterion:", string.Empty, "-" }, FlowDocumentReport.AddCriterionSymbol(CommonData.ToAddCriterionSymbol(CriterionOnNotch_bend), 0, 0, false), 13, true, 2, TextAlignment.Right);
                FlowDocumentReport.AddTableRow(tab_icResult, string.Empty);
            }
            FlowDocumentReport.AddTableRow(tab_icResult, new string[] { "Max. static torsional stress criteria:", string.Empty, string.Empty }, 13, true);
            FlowDocumentReport.AddTableRow(tab_icResult, FlowDocumentReport.AddTypographySymbol("Max. static torsional stress iwo sec., τ", "x", FontVariants.Subscript, ":"), new Paragraph(new Run(CommonData.GetFormattedValue(StaticIcePeakTorsionStress, 2, false))), new Paragraph(new Run("MPa")));
            FlowDocumentReport.AddTableRow(tab_icResult, FlowDocumentReport.AddTypographySymbol("Allowable torsional stress, τ", "allow", FontVariants.Subscript, ":"), new Paragraph(new Run(CommonData.GetFormattedValue(AllowableIcePeakTorsionStress, 2, false))), new Paragraph(new Run("MPa")));
            FlowDocumentReport.AddTableRow(tab_icResult, "Required diameter on notch:", CommonData.GetFormattedValue(RequiredDiameterNotch_torsion, 2, false), "mm");
            if (MissingDiameterNotch_torsion > 0)
            {
                FlowDocumentReport.AddTableRow(tab_icResult, "Missing diameter on Notch:", CommonData.GetFormattedValue(MissingDiameterNotch_torsion, 2, false), "mm");
                // The plain-shaft note appears when a notch raises the stress but alpha_t times
                // the notched factor stays below the plain factor. Example: Alphat 1.2, notched 1,
                // plain 1.3 gives 1.2 < 1.3, so the note is printed.
                if(Alphat > 1 && Alphat * SafetyFactorIceStaticNotched < SafetyFactorIceStaticPlain)
                {
                    FlowDocumentReport.AddTableRow(tab_icResult, new Paragraph[] { new Paragraph(new Run("Note: Notched shaft diameter shall in any case not be less than the required plain shaft diameter.")), new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)) }, 10, true, true);
                }
            }
            FlowDocumentReport.AddTableRow(tab_icResult, new string[] { "Max. Static torsional stress criterion:", string.Empty, "-" }, FlowDocumentReport.AddCriterionSymbol(CommonData.ToAddCriterionSymbol(CriterionPeakStressOnNtch_torsion), 0, 0, false), 13, true, 2, TextAlignment.Right);
            
            if (CommonData.IceClassDataShaft.IceTorqueRange > 0)
            {
                FlowDocumentReport.AddTableRow(tab_icResult, string.Empty);
                FlowDocumentReport.AddTableRow(tab_icResult, FlowDocumentReport.AddTypographySymbol("Max. static torsion stress range iwo sec., Δτ", "x", FontVariants.Subscript, ":"), new Paragraph(new Run(CommonData.GetFormattedValue(StaticIceTorsionStressRange, 2, false))), new Paragraph(new Run("MPa")));
                FlowDocumentReport.AddTableRow(tab_icResult, FlowDocumentReport.AddTypographySymbol("Allowable torsion stress range, Δτ", "allow", FontVariants.Subscript, ":"), new Paragraph(new Run(CommonData.GetFormattedValue(AllowableIceTorsionStressRange, 2, false))), new Paragraph(new Run("MPa")));
                FlowDocumentReport.AddTableRow(tab_icResult, new string[] { "Max. static torsional stress range criterion:", string.Empty, "-" }, FlowDocumentReport.AddCriterionSymbol(CommonData.ToAddCriterionSymbol(CriterionStressRangeOnNotch_torsion), 0, 0, false), 13, true, 2, TextAlignment.Right);
            }
            FlowDocumentReport.AddTableRow(tab_icResult, string.Empty);
            FlowDocumentReport.AddTableRow(tab_icResult, new string[] { "Cumulative Fatigue Results:", string.Empty, string.Empty }, 13, true);
            FlowDocumentReport.AddTableRow(tab_icResult, FlowDocumentReport.AddTypographySymbol("Max. average tors. stress, τ", "average", FontVariants.Subscript, ":"), new Paragraph(new Run(CommonData.GetFormattedValue(TauMean_ICE, 3))), new Paragraph(new Run("MPa")));
            FlowDocumentReport.AddTableRow(tab_icResult, FlowDocumentReport.AddTypographySymbol("Max. ice tors. stress amplitude, τ", "Amax", FontVariants.Subscript, ":"), new Paragraph(new Run(CommonData.GetFormattedValue(TauAMax_ICE, 3))), new Paragraph(new Run("MPa")));
            // Default S-N labels for the cycle counts. They change only for non-ordinary steel in
            // seawater, according to the chosen slope method.
            string lcString = "Allowable tors. stress amplitude (10^4), τ";
            string hcString = "Allowable tors. stress amplitude (3*10^6), τ";
            string tfString = "Fatigue tors. stress amplitude (10^9), τ";
            if(MaterialType != "Ordinary steel" && IsExposedSeawater)
            {
                // Example: this slope with IsCycleOfOneHundredMillion false ends with both the
                // high-cycle and fatigue labels at 10^9; with it true they stay at 10^8.
                if(SlopeMethodForStainlessSteel == "Slope between 10^4 and 10^8")
                {
                    hcString = "Allowable tors. stress amplitude (10^8), τ";
                    tfString = "Fatigue tors. stress amplitude (10^8), τ";
                    if (!IsCycleOfOneHundredMillion)
                    {
                        hcString = "Allowable tors. stress amplitude (10^9), τ";
                        // Inside this block IsCycleOfOneHundredMillion is false, so the 10^9 label
                        // is the one assigned.
                        tfString = IsCycleOfOneHundredMillion ? "Fatigue tors. stress amplitude (10^8), τ" : "Fatigue tors. stress amplitude (10^9), τ";
                    }                    
                }
                else if (SlopeMethodForStainlessSteel == "Slope between 10^8 and 10^9")
                {
                    lcString = "Allowable tors. stress amplitude (10^8), τ";
                    hcString = "Allowable tors. stress amplitude (10^9), τ";
                    tfString = "Fatigue tors. stress amplitude (10^9), τ";
                }
                else if (SlopeMethodForStainlessSteel == "Slope between 10^8 and 10^10")
                {
                    lcString = "Allowable tors. stress amplitude (10^8), τ";
                    hcString = "Allowable tors. stress amplitude (10^10), τ";
                    tfString = "Fatigue tors. stress amplitude (10^10), τ";
                }
            }
            // The low-cycle label passes an empty suffix, so it has no trailing colon, unlike the
            // other rows.
            FlowDocumentReport.AddTableRow(tab_icResult, FlowDocumentReport.AddTypographySymbol(lcString, "vLC", FontVariants.Subscript, ""), new Paragraph(new Run(CommonData.GetFormattedValue(TauVLC_ICE, 2, false))), new Paragraph(new Run("MPa")));
            FlowDocumentReport.AddTableRow(tab_icResult, FlowDocumentReport.AddTypographySymbol(hcString, "vHC", FontVariants.Subscript, ":"), new Paragraph(new Run(CommonData.GetFormattedValue(TauVHC_ICE, 2, false))), new Paragraph(new Run("MPa")));
            FlowDocumentReport.AddTableRow(tab_icResult, FlowDocumentReport.AddTypographySymbol(tfString, "f", FontVariants.Subscript, ":"), new Paragraph(new Run(CommonData.GetFormattedValue(Tauf_ICE, 2, false))), new Paragraph(new Run("MPa")));           
            FlowDocumentReport.AddTableRow(tab_icResult, FlowDocumentReport.AddTypographySymbol("Slope parameter m", "1", FontVariants.Subscript, ":"), new Paragraph(new Run(CommonData.GetFormattedValue(SlopeParameterM1, 3))), new Paragraph(new Run("-")));
            FlowDocumentReport.AddTableRow(tab_icResult, FlowDocumentReport.AddTypographySymbol("Slope parameter m", "2", FontVariants.Subscript, ":"), new Paragraph(new Run(CommonData.GetFormattedValue(SlopeParameterM2, 3))), new Paragraph(new Run("-")));


            string damageRatioLabel = "Palmgren-Miner’s damage ratio:";
            // The damage ratio carries special values: 1000 prints the exceeded static stress
            // message, and -1000 or -500 print "Not available!"; any other value is printed as a
            // number.
            if (DamageRatio == 1000)
            {
                FlowDocumentReport.AddTableRow(tab_icResult, new string[] { damageRatioLabel, CommonData.GetFormattedValue("Damage ratio >1.0, since allowable static torsion stress is exceeded!", 1, false), "-" });
            }
            else if (DamageRatio == -1000 || DamageRatio == -500)
            {
                FlowDocumentReport.AddTableRow(tab_icResult, new string[] { damageRatioLabel, CommonData.GetFormattedValue("Not available!", 1, false), "-" });
            }
            else
            {
                FlowDocumentReport.AddTableRow(tab_icResult, new string[] { damageRatioLabel, CommonData.GetFormattedValue(DamageRatio, 3, true), "-" });
            }
            FlowDocumentReport.AddTableRow(tab_icResult, new string[] { "Fatigue damage criterion:", string.Empty, "-" }, FlowDocumentReport.AddCriterionSymbol(CommonData.ToAddCriterionSymbol(CriterionFatigue), 0, 0, false), 13, true, 2, TextAlignment.Right);
        }
        /// <summary>
        /// Built anew on every read, so the result reflects the current method and lists. It is not
        /// cached, and changes to the returned list are not kept.
        /// </summary>
        public List<object> ArrayOfSeries { get { return setArrayOfSeries(); } }
        private List<object> setArrayOfSeries()
        {
            List<object> lstSeries = new List<object>();
            // Detailed methods always add the three full-pitch lists, even when empty. Each
            // zero-pitch list is added only if it has entries, so the result holds three to six
            // series.
            if (CalculationMethod == "Detailed with Ice Class" || CalculationMethod == "Detailed")
            {
                lstSeries.Add(ListLowCycleCriteria);

                lstSeries.Add(ListHighCycleCriteria);

                lstSeries.Add(ListTransientVibrationCriteria);

                if (ListLowCycleCriteriaOfZeroPitch.Count != 0)
                {
                    lstSeries.Add(ListLowCycleCriteriaOfZeroPitch);
                }

                if (ListHighCycleCriteriaOfZeroPitch.Count != 0)
                {
                    lstSeries.Add(ListHighCycleCriteriaOfZeroPitch);
                }

                if (ListTransientVibrationCriteriaOfZeroPitch.Count != 0)
                {
                    lstSeries.Add(ListTransientVibrationCriteriaOfZeroPitch);
                }
            }

            // Simplified methods contribute series only under criterion 3: TauC and then TauT.
            // Other simplified criteria give an empty list.
            if (CalculationMethod == "Simplified, MELVENIX, ordinary steel" || CalculationMethod == "Simplified, MELVENIX, stainless steel" || CalculationMethod == "Simplified, MELVENIX/IACS M68")
            {
                if (SimplifiedCriteria3)
                {
                    lstSeries.Add(ListTauC_Simplified);
                    lstSeries.Add(ListTauT_Simplified);
                }
            }

            return lstSeries;
        }

        #region Gerbers Haigh
        public List<double> ListLowCycleStressHaigh { get { return _listLowCycleStressHaigh; } set { _listLowCycleStressHaigh = value; } }

        public List<double> ListHighCycleStressHaigh { get { return _listHighCycleStressHaigh; } set { _listHighCycleStressHaigh = value; } }

        public List<double> ListTransientCycleStressHaigh { get { return _listTransientCycleStressHaigh; } set { _listTransientCycleStressHaigh = value; } }

        /// <summary>
        /// Integer limit kept with the Haigh stress lists and exposed through MaxMeanStressHaigh.
        /// </summary>
        private int _maxMeanStressHaigh;

        public int MaxMeanStressHaigh { get { return _maxMeanStressHaigh; } set { _maxMeanStressHaigh = value; } }

        #endregion

        #region "List item source"
        /// <summary>
        /// Each read clears and refills the same list instance with the fixed entries. Callers
        /// holding an earlier reference see it rebuilt, and any changes they made are lost on the
        /// next read.
        /// </summary>
        public List<string> ListMaterialTypeDetialed
        {
            get
            {
                _listMaterialTypeDetialed.Clear();
                _listMaterialTypeDetialed.Add("Ordinary steel");
                _listMaterialTypeDetialed.Add("Stainless steel I");
                _listMaterialTypeDetialed.Add("Stainless steel II");
                _listMaterialTypeDetialed.Add("Stainless steel III");
                return _listMaterialTypeDetialed;
            }
        }
        public List<string> ListMaterialTypeSimplified
        {
            get
            {
                _listMaterialTypeSimplified.Clear();
                _listMaterialTypeSimplified.Add("Alloy steels");
                _listMaterialTypeSimplified.Add("C or C-Mn steels");
                return _listMaterialTypeSimplified;
            }
        }
        /// <summary>
        /// The notch type choices. Several of them match the literals tested in CreateFlowDocument,
        /// such as "U-Notch", "Keyways" and "Step With Undercut".
        /// </summary>
        public List<string> ListNotchType
        {
            get
            {
                _listNotchType.Clear();
                _listNotchType.Add("User specified");
                _listNotchType.Add("Plain shaft");
                _listNotchType.Add("Fillet");
                _listNotchType.Add("Keyways");
                _listNotchType.Add("Longitudinal Slot");
                _listNotchType.Add("Radial Holes");
                _listNotchType.Add("Shrink Fits");
                _listNotchType.Add("Splines");
                _listNotchType.Add("Step With Undercut");
                _listNotchType.Add("U-Notch");
                _listNotchType.Add("Square Groove (Circlip)");
                return _listNotchType;
            }
        }
        public List<string> ListStainlessTypeSimplified
        {
            get
            {
                _listStainlessType.Clear();
                _listStainlessType.Add("Stainless steel I");
                _listStainlessType.Add("Stainless steel II");
                _listStainlessType.Add("Stainless steel III");
                return _listStainlessType;
            }
        }
        public List<string> ListShaftTypeSimplified
        {
            get
            {
                _listShaftTypeSimplified.Clear();
                _listShaftTypeSimplified.Add("Intermediate shafts");
                _listShaftTypeSimplified.Add("Propeller shafts (aft of inboard seal)");
                _listShaftTypeSimplified.Add("Propeller shafts (fwd of inboard seal)");
                _listShaftTypeSimplified.Add("Thrust shafts external to engines");
                return _listShaftTypeSimplified;
            }
        }
        /// <summary>
        /// Entries must match the case labels in GetDesignFeatureFacotrsSimplified character for
        /// character, or the K factors are not updated.
        /// </summary>
        public List<string> ListDesignFeature1
        {
            get
            {
                _listDesignFeature1.Clear();
                _listDesignFeature1.Add("Plain shaft or flange fillet with multi-radii design, see B208, Ra<=6.4");
                _listDesignFeature1.Add("Groove (for circlip), D-d <= 2b, D-d <= 7.5r, Ra <= 1.6");
                _listDesignFeature1.Add("Flange fillet r/d >= 0.05, t/d >= 0.20, Ra <= 3.2");
                _listDesignFeature1.Add("Flange fillet r/d >= 0.08, t/d >= 0.20, Ra <= 3.2");
                _listDesignFeature1.Add("Flange fillet r/d >= 0.16, t/d >= 0.20, Ra <= 3.2");
                _listDesignFeature1.Add("Flange fillet r/d >= 0.24, t/d >= 0.20, Ra <= 3.2");
                _listDesignFeature1.Add("Flange for propeller r/d >= 0.10, t/d >= 0.25, Ra <= 3.2");
                _listDesignFeature1.Add("Keyway (semicircular), bottom radius r>=0.015d, Ra<=1.6");
                _listDesignFeature1.Add("Keyway (semicircular), bottom radius r>=0.005d, Ra<=1.6");
                _listDesignFeature1.Add("Longitudinal slot in oil distribution shaft, di<=0.77d, 0.05d<=e<=0.2d, (l-e)<=0.5d, Ra<=1.6");
                _listDesignFeature1.Add("Radial hole dh <= 0.2 x d, Ra <= 0.8");
                _listDesignFeature1.Add("Relief groove, D/d = 1.1, D-d <= 2r, Ra <= 1.6");
                _listDesignFeature1.Add("Shoulder fillet r/d >= 0.02, D/d <= 1.1, Ra <= 3.2");
                _listDesignFeature1.Add("Shoulder fillet r/d >= 0.1, D/d <= 1.1, Ra <= 3.2");
                _listDesignFeature1.Add("Shoulder fillet r/d >= 0.2, D/d <= 1.1, Ra <= 3.2");
                _listDesignFeature1.Add("Shrink fit edge, with one keyway");
                _listDesignFeature1.Add("Shrink fit edge, keyless");
                _listDesignFeature1.Add("Splines (involute type)");
                return _listDesignFeature1;
            }
        }
        /// <summary>
        /// Note that "Shrink fit edge,keyless" has no space after the comma, unlike the criterion 1
        /// entry; the factor method and the report both use this exact spelling.
        /// </summary>
        public List<string> ListDesignFeature2
        {
            get
            {
                _listDesignFeature2.Clear();
                _listDesignFeature2.Add("Plain shaft");
                _listDesignFeature2.Add("Propeller flange r/d>=0.10 t/d>=0.25");
                _listDesignFeature2.Add("Shrink fit edge,keyless");
                return _listDesignFeature2;
            }
        }
        /// <summary>
        /// Sets the simplified design factors from fixed tables keyed by the selected design
        /// feature strings: K1, K2 and K3 for criteria 1 and 2, and K, CK and the footnote for
        /// criterion 3. A feature that matches no case leaves the earlier values untouched, so
        /// earlier factors remain.
        /// </summary>
        public void GetDesignFeatureFacotrsSimplified()
        {
            
            if (SimplifiedCriteria1 == true)
            {
                // The tensile strength splits the tables at 600: up to and including 600 uses the
                // first table, above it the second. Example: the keyway with r>=0.015d gives
                // 1.16/1.43/8 at SigmaB 600 and 1.27/1.46/8 at 650.
                if (CommonData.SigmaB <= 600)
                {
                    switch (DesignFeature1)
                    {
                        case "Plain shaft or flange fillet with multi-radii design, see B208, Ra<=6.4":
                            K1_Simplified = 1.0;
                            K2_Simplified = 1.09;
                            K3_Simplified = 13;
                            break;
                        case "Keyway (semicircular), bottom radius r>=0.015d, Ra<=1.6":
                            K1_Simplified = 1.16;
                            K2_Simplified = 1.43;
                            K3_Simplified = 8;
                            break;
                        case "Keyway (semicircular), bottom radius r>=0.005d, Ra<=1.6":
                            K1_Simplified = 1.28;
                            K2_Simplified = 1.63;
                            K3_Simplified = 11;
                            break;
                        case "Flange fillet r/d >= 0.05, t/d >= 0.20, Ra <= 3.2":
                            K1_Simplified = 1.05;
                            K2_Simplified = 1.23;
                            K3_Simplified = 19;
                            break;
                        case "Flange fillet r/d >= 0.08, t/d >= 0.20, Ra <= 3.2":
                            K1_Simplified = 1.04;
                            K2_Simplified = 1.21;
                            K3_Simplified = 18;
                            break;
                        case "Flange fillet r/d >= 0.16, t/d >= 0.20, Ra <= 3.2":
                            K1_Simplified = 1.00;
                            K2_Simplified = 1.16;
                            K3_Simplified = 16;
                            break;
                        case "Flange fillet r/d >= 0.24, t/d >= 0.20, Ra <= 3.2":
                            K1_Simplified = 1.00;
                            K2_Simplified = 1.14;
                            K3_Simplified = 15;
                            break;
                        case "Flange for propeller r/d >= 0.10, t/d >= 0.25, Ra <= 3.2":
                            K1_Simplified = 1.02;
                            K2_Simplified = 1.17;
                            K3_Simplified = 17;
                            break;
                        case "Radial hole dh <= 0.2 x d, Ra <= 0.8":
                            K1_Simplified = 1.1;
                            K2_Simplified = 1.36;
                            K3_Simplified = 18;
                            break;
                        case "Shrink fit edge, with one keyway":
                            K1_Simplified = 1.0;
                            K2_Simplified = 1.15;
                            K3_Simplified = 34;
                            break;
                        case "Shrink fit edge, keyless":
                            K1_Simplified = 1.0;
                            K2_Simplified = 1.13;
                            K3_Simplified = 28;
                            break;
                        case "Splines (involute type)":
                            K1_Simplified = 1.0;
                            K2_Simplified = 1.05;
                            K3_Simplified = 15;
                            break;
                        case "Shoulder fillet r/d >= 0.02, D/d <= 1.1, Ra <= 3.2":
                            K1_Simplified = 1.05;
                            K2_Simplified = 1.21;
                            K3_Simplified = 22;
                            break;
                        case "Shoulder fillet r/d >= 0.1, D/d <= 1.1, Ra <= 3.2":
                            K1_Simplified = 1.00;
                            K2_Simplified = 1.14;
                            K3_Simplified = 16;
                            break;
                        case "Shoulder fillet r/d >= 0.2, D/d <= 1.1, Ra <= 3.2":
                            K1_Simplified = 1.00;
                            K2_Simplified = 1.12;
                            K3_Simplified = 13;
                            break;
                        case "Relief groove, D/d = 1.1, D-d <= 2r, Ra <= 1.6":
                            K1_Simplified = 1.0;
                            K2_Simplified = 1.15;
                            K3_Simplified = 16;
                            break;
                        case "Groove (for circlip), D-d <= 2b, D-d <= 7.5r, Ra <= 1.6":
                            K1_Simplified = 1.17;
                            K2_Simplified = 1.38;
                            K3_Simplified = 27;
                            break;
                        // K2 is set to zero for the slot, and CreateFlowDocument hides the k2 and
                        // k3 rows for this feature.
                        case "Longitudinal slot in oil distribution shaft, di<=0.77d, 0.05d<=e<=0.2d, (l-e)<=0.5d, Ra<=1.6":
                            K1_Simplified = 1.49;
                            K2_Simplified = 0;
                            K3_Simplified = 1.0;
                            break;
                        default:
                            break;
                    }
                }

                if (CommonData.SigmaB > 600)
                {
                    switch (DesignFeature1)
                    {
                        case "Plain shaft or flange fillet with multi-radii design, see B208, Ra<=6.4":
                            K1_Simplified = 1;
                            K2_Simplified = 1.13;
                            K3_Simplified = 13; break;
                        case "Keyway (semicircular), bottom radius r>=0.015d, Ra<=1.6":
                            K1_Simplified = 1.27;
                            K2_Simplified = 1.46;
                            K3_Simplified = 8; break;
                        case "Keyway (semicircular), bottom radius r>=0.005d, Ra<=1.6":
                            K1_Simplified = 1.44;
                            K2_Simplified = 1.66;
                            K3_Simplified = 11; break;
                        case "Flange fillet r/d >= 0.05, t/d >= 0.20, Ra <= 3.2":
                            K1_Simplified = 1.1;
                            K2_Simplified = 1.26;
                            K3_Simplified = 19; break;
                        case "Flange fillet r/d >= 0.08, t/d >= 0.20, Ra <= 3.2":
                            K1_Simplified = 1.09;
                            K2_Simplified = 1.24;
                            K3_Simplified = 18; break;
                        case "Flange fillet r/d >= 0.16, t/d >= 0.20, Ra <= 3.2":
                            K1_Simplified = 1.04;
                            K2_Simplified = 1.18;
                            K3_Simplified = 16; break;
                        case "Flange fillet r/d >= 0.24, t/d >= 0.20, Ra <= 3.2":
                            K1_Simplified = 1.03;
                            K2_Simplified = 1.17;
                            K3_Simplified = 15; break;
                        case "Flange for propeller r/d >= 0.10, t/d >= 0.25, Ra <= 3.2":
                            K1_Simplified = 1.06;
                            K2_Simplified = 1.20;
                            K3_Simplified = 17; break;
                        case "Radial hole dh <= 0.2 x d, Ra <= 0.8":
                            K1_Simplified = 1.19;
                            K2_Simplified = 1.38;
                            K3_Simplified = 18; break;
                        case "Shrink fit edge, with one keyway":
                            K1_Simplified = 1.05;
                            K2_Simplified = 1.22;
                            K3_Simplified = 34; break;
                        case "Shrink fit edge, keyless":
                            K1_Simplified = 1.05;
                            K2_Simplified = 1.22;
                            K3_Simplified = 28; break;
                        case "Splines (involute type)":
                            K1_Simplified = 1.0;
                            K2_Simplified = 1.10;
                            K3_Simplified = 15; break;
                        case "Shoulder fillet r/d >= 0.02, D/d <= 1.1, Ra <= 3.2":
                            K1_Simplified = 1.10;
                            K2_Simplified = 1.25;
                            K3_Simplified = 22; break;
                        case "Shoulder fillet r/d >= 0.1, D/d <= 1.1, Ra <= 3.2":
                            K1_Simplified = 1.03;
                            K2_Simplified = 1.17;
                            K3_Simplified = 16; break;
                        case "Shoulder fillet r/d >= 0.2, D/d <= 1.1, Ra <= 3.2":
                            K1_Simplified = 1.01;
                            K2_Simplified = 1.15;
                            K3_Simplified = 13; break;
                        case "Relief groove, D/d = 1.1, D-d <= 2r, Ra <= 1.6":
                            K1_Simplified = 1.04;
                            K2_Simplified = 1.17;
                            K3_Simplified = 16; break;
                        case "Groove (for circlip), D-d <= 2b, D-d <= 7.5r, Ra <= 1.6":
                            K1_Simplified = 1.28;
                            K2_Simplified = 1.40;
                            K3_Simplified = 27; break;
                        case "Longitudinal slot in oil distribution shaft, di<=0.77d, 0.05d<=e<=0.2d, (l-e)<=0.5d, Ra<=1.6":
                            K1_Simplified = 1.69;
                            K2_Simplified = 0;
                            K3_Simplified = 1.0;
                            break;
                        default: break;
                    }
                }
            }

            if (SimplifiedCriteria2 == true)
            {
                if (StainlessSteelType == "Stainless steel I")
                {
                    switch (DesignFeature2)
                    {
                        case "Plain shaft":
                            K1_Simplified = 1.0;
                            K3_Simplified = 14;
                            break;
                        case "Propeller flange r/d>=0.10 t/d>=0.25":
                            K1_Simplified = 1.04;
                            K3_Simplified = 19;
                            break;
                        default: break;
                    }
                }
                if (StainlessSteelType == "Stainless steel II" || StainlessSteelType == "Stainless steel III")
                {
                    switch (DesignFeature2)
                    {
                        case "Plain shaft":
                            K1_Simplified = 1.0;
                            K3_Simplified = 14;
                            break;
                        case "Propeller flange r/d>=0.10 t/d>=0.25":
                            K1_Simplified = 1.08;
                            K3_Simplified = 19;
                            break;
                        default: break;
                    }
                }
                // The keyless shrink fit uses the tensile strength split of criterion 1 instead of
                // the stainless grade and also sets K2.
                if (DesignFeature2 == "Shrink fit edge,keyless")
                {
                    if (CommonData.SigmaB <= 600) { K1_Simplified = 1.0; K2_Simplified = 1.13; K3_Simplified = 28; }
                    else { K1_Simplified = 1.05; K2_Simplified = 1.22; K3_Simplified = 28; }
                }
            }
            // Criterion 3 looks up K and CK by shaft type and then design feature. Thrust shafts
            // are handled in a second switch. Cases without footnote text leave sFootnote as it
            // was, which the report allows for.
            if (SimplifiedCriteria3 == true)
            {

                switch (ShaftTypeSimplified3)
                {
                    case "Intermediate shafts":
                    case "Propeller shafts (fwd of inboard seal)":
                        switch (DesignFeature3)
                        {
                            case "Integral coupling flange and straight sections":
                                K_Simplified = 1.0;
                                CK_Simplified = 1.0;
                                sFootnote = "Fillet radius is not to be less than 0.08 d.";
                                break;
                            case "Shrink fit coupling":
                                K_Simplified = 1.0;
                                CK_Simplified = 1.0;
                                sFootnote = "k and ck refer to the plain shaft section only.Where shafts may experience vibratory stresses close to the permissible stresses for continuous operation, an increase in diameter to the shrink fit diameter is to be provided, e.g. a diameter increase of 1 to 2% and a blending radius as described in the table note.";
                                break;
                            case "Keyway, tapered connection":
                                K_Simplified = 1.1;
                                CK_Simplified = 0.6;
                                sFootnote = "At a distance of not less than 0.2 do from the end of the keyway the shaft diameter may be reduced to the diameter calculated with k = 1.0.\n Keyways are in general not to be used in installations with a barred speed range.";
                                break;
                            case "Keyway, cylindrical connection":
                                K_Simplified = 1.1;
                                CK_Simplified = 0.45;
                                sFootnote = "At a distance of not less than 0.2 do from the end of the keyway the shaft diameter may be reduced to the diameter calculated with k = 1.0.\n Keyways are in general not to be used in installations with a barred speed range.";
                                break;
                            case "Radial hole":
                                K_Simplified = 1.1;
                                CK_Simplified = 0.5;
                                sFootnote = "Diameter of radial bore not to exceed 0.3 do. \n The intersection between a radial and an eccentric axial bore (see Fig.1) is not covered by this method.";
                                break;
                            case "Longitudinal slot":
                                K_Simplified = 1.2;
                                CK_Simplified = 0.3;
                                sFootnote = "Subject to limitations as slot length (l)/outside diameter < 0.8, and inner diameter (di)/outside diameter < 0.8 and slot width (e)/outside diameter > 0.10. The end rounding of the slot is not to be less than e/2. An edge rounding should preferably be avoided as this increases the stress concentration slightly. \nThe k and cK values are valid for 1, 2 and 3 slots, i.e. with slots at 360°, respectively 180° and 120° apart.";
                                break;
                            default: break;
                        }
                        break;
                    case "Propeller shafts (aft of inboard seal)":
                        switch (DesignFeature3)
                        {
                            case "Flange mounted or keyless taper fitted propellers":
                                K_Simplified = 1.22;
                                CK_Simplified = 0.55;
                                sFootnote = "Applicable to the portion of the propeller shaft between the forward edge of the aftermost shaft bearing and the forward face of the propeller hub (or shaft flange), but not less than 2.5 times the required diameter.";
                                break;
                            case "Key fitted propellers":
                                K_Simplified = 1.26;
                                CK_Simplified = 0.55;
                                sFootnote = "Applicable to the portion of the propeller shaft between the forward edge of the aftermost shaft bearing and the forward face of the propeller hub (or shaft flange), but not less than 2.5 times the required diameter.";
                                break;
                            // No footnote is assigned here; the report excludes this feature when
                            // printing footnote text.
                            case "Between forward end of aft most bearing and forward stern tube seal":
                                K_Simplified = 1.15;
                                CK_Simplified = 0.8;
                                break;
                            default: break;
                        }
                        break;
                    default: break;
                }

                switch (ShaftTypeSimplified3)
                {
                    case "Thrust shafts external to engines":
                        switch (DesignFeature3)
                        {
                            case "On both sides of thrust collar":
                                K_Simplified = 1.1;
                                CK_Simplified = 0.85;
                                sFootnote = "Fillet radius is not to be less than 0.08 d.";
                                break;
                            case "In way of bearing when a roller bearing is used":
                                K_Simplified = 1.1;
                                CK_Simplified = 0.85;
                                break;
                            default: break;
                        }
                        break;
                    default: break;
                }

            }
        }
        #endregion

        #region ICloneable Members

        /// <summary>
        /// The explicit interface method forwards to the typed Clone, so ICloneable callers get the
        /// same copy.
        /// </summary>
        object ICloneable.Clone()
        {
            return Clone();
        }

        /// <summary>
        /// Makes a copy by saving this object to an XML stream, rewinding the stream to its start
        /// and loading a new instance from it. Only what the serializer writes and reads carries
        /// over. The copy then gets a new Oid, so it is a separate section.
        /// </summary>
        public LoadCase Clone()
        {
            using (System.IO.Stream stm = ObjectXMLSerializer<LoadCase>.Save(this))
            {
                stm.Flush();
                stm.Seek(0, System.IO.SeekOrigin.Begin);
                LoadCase copy = ObjectXMLSerializer<LoadCase>.Load(stm);
                copy.Oid = Guid.NewGuid();
                return copy;
            }
        }

        #endregion
    }

}
