/*
 * Holds every input and many derived values for one gear-pair strength rating in a single mutable
 * object: geometry, tooling, materials, hardness, lubrication, safety factors and a list of
 * per-load-case records. Most properties simply wrap a field, but several setters cascade.
 * Changing the calculation type or safety-factor type rewrites the safety factors and the first
 * load case's cycle counts. Changing a material choice clears that gear's endurance limits and
 * life factors, and tooth-count changes keep Ratio current. These cascades are skipped while
 * ObjectXMLSerializerHelper.IsSerializing is true, so values assigned during serialization are set
 * as given instead of triggering resets. Some read-only values are computed on every read by a
 * fresh ClassNote_41_2 built over this instance, and files and streams are read and written
 * through DataFormatter.
 */
using System;
using GALDALOR.NMCP.Common.Core;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace GALDALOR.NMCP.GearRating.Model
{
    /// <summary>
    /// Marked serializable and mapped to an XML root element named Data with an empty namespace.
    /// Instances are mutable and passed by reference; Clone gives only a shallow copy.
    /// </summary>
    [Serializable]
    [XmlRoot("Data", Namespace = "", IsNullable = false)]
    public class Data : ICloneable
    {
        /// <summary>
        /// Raised by the GearType setter only when the stored value actually changes.
        /// </summary>
        public event GearTypeChangedHandler GearTypeChanged;

        public delegate void GearTypeChangedHandler(object sender, EventArgs e);

        /// <summary>
        /// Virtual, so a derived class can change how the event is raised. It sends this instance
        /// and a fresh EventArgs, and does nothing when there are no subscribers.
        /// </summary>
        public virtual void OnGearTypeChanged()
        {
            GearTypeChanged?.Invoke(this, new EventArgs());
        }


        /// <summary>
        /// Raised only from the Module setter, and only under the narrow conditions checked there.
        /// </summary>
        public event MnChangedHandler MnChanged;

        public delegate void MnChangedHandler(object sender, EventArgs e);

        /// <summary>
        /// Same pattern as OnGearTypeChanged: a null-conditional invoke with a new EventArgs.
        /// </summary>
        public virtual void OnMnChanged()
        {
            MnChanged?.Invoke(this, new EventArgs());
        }


        /// <summary>
        /// Raised as the last step of the CalculationType setter, after the first load case's cycle
        /// counts have been adjusted, so subscribers see the updated counts.
        /// </summary>
        public event CalculationTypeChangedHandler CalculationTypeChanged;

        public delegate void CalculationTypeChangedHandler(object sender, EventArgs e);

        /// <summary>
        /// Same pattern as the other On* methods; overriding it changes notification for every
        /// calculation-type change.
        /// </summary>
        public virtual void OnCalculationTypeChanged()
        {
            CalculationTypeChanged?.Invoke(this, new EventArgs());
        }


        /// <summary>
        /// Raised when LoadCases changes. Nothing here resizes LoadcaseData, which keeps its ten
        /// entries.
        /// </summary>
        public event LoadCaseCountChangedHandler LoadCaseCountChanged;

        public delegate void LoadCaseCountChangedHandler(object sender, EventArgs e);

        /// <summary>
        /// Same null-conditional raise with a new EventArgs as the other change events.
        /// </summary>
        public virtual void OnLoadCaseCountChanged()
        {
            LoadCaseCountChanged?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Always creates ten LoadData entries, whatever LoadCases holds (1 by default). The
        /// setters that read LoadcaseData[0] therefore find an element, and GetLoadData accepts 1
        /// through 10.
        /// </summary>
        public Data()
        {
            // Counts from 1 to 10 inclusive, so exactly ten entries are appended to the list
            // created by the field initializer.
            for (int i = 1; i <= 10; i++)
            {
                _loadcaseData.Add(new LoadData());
            }

            // _iceClassData has no initializer, so this branch runs on every construction and
            // IceClassData starts non-null.
            if (_iceClassData == null)
            {
                _iceClassData = new IceClassDataGear();
            }
        }

        /// <summary>
        /// Attaches the same empty handler to all four change events. Each call adds another
        /// subscription, so after two calls every raise invokes it twice. Because the handler has
        /// no body, the only effect is that the events have a subscriber.
        /// </summary>
        public void OnSerialize()
        {
            CalculationTypeChanged += DataCalculationTypeChanged;
            GearTypeChanged += DataCalculationTypeChanged;
            LoadCaseCountChanged += DataCalculationTypeChanged;
            MnChanged += DataCalculationTypeChanged;
        }

        /// <summary>
        /// Has an empty body, so firing any of the four events through it changes no state.
        /// </summary>
        private void DataCalculationTypeChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Public field filled from VersionService.GetVersion() whenever an instance is
        /// constructed, before the constructor body runs.
        /// </summary>
        public string Version = VersionService.GetVersion();
        private IceClassDataGear _iceClassData;

        /// <summary>
        /// Plain wrapper. The constructor gives it a value, but the setter accepts null.
        /// </summary>
        public IceClassDataGear IceClassData
        {
            get { return _iceClassData; }
            set { _iceClassData = value; }
        }
        #region members

        // - Calculation check
        [NonSerialized]
        private bool _calcok = false;

        // - Data members
        private GearType _geartype;
        /// <summary>
        /// Calculation type and standard have no initializer, so both start at their enum's zero
        /// value until a setter or the serializer assigns them.
        /// </summary>
        private CalculationType _calctype;
        private CalculationStandard _calcStandard;
        /// <summary>
        /// Rule-version settings start at not using the old rule version and at Edition2019. Their
        /// properties are plain wrappers with no cascade.
        /// </summary>
        private bool _useOldRuleVersion = false;
        private ISO6336RuleVersion _iso6336RuleVersion = ISO6336RuleVersion.Edition2019;

        // - 100.1
        private int _loadcases = 1;
        /// <summary>
        /// The safety-factor type is matched by exact, case-sensitive string comparison in several
        /// setters. The initial factors below equal those the "Main propulsion / dynamic
        /// positioning" branch assigns.
        /// </summary>
        private string _safetyfactortype = "Main propulsion / dynamic positioning";
        /// <summary>
        /// Starts at "Module mn &gt; 16", but the field is assigned directly, so that branch's
        /// module formula has not run. _finp stays 1.55 until BoundaryConditionType is set.
        /// </summary>
        private string _boundaryconditiontype = "Module mn > 16";
        /// <summary>
        /// Backing field of IsIsoAndObbebexClass; starts true.
        /// </summary>
        private bool _isIsoAndDnvglclass = true;
        /// <summary>
        /// The three non-ice safety factors. SafetyFactorType, BoundaryConditionType, HelixAngle
        /// and the azimuth update rewrite them; Finp, Hinp and Sinp overwrite them directly.
        /// </summary>
        private double _finp = 1.55;
        private double _hinp = 1.2;
        private double _sinp = 1.5;

        /// <summary>
        /// Ice class safety factor for strength
        /// </summary>
        private double _finp_IceExtension = 1.5;
        /// <summary>
        /// Ice class safety factor for pitting
        /// </summary>
        private double _hinp_IceExtension = 1.2;

        /// <summary>
        /// Ice class safety factor for scuffing
        /// </summary>
        private double _sinp_IceExtension = 1.2;

        /// <summary>
        /// Auto-property starting false; no member of this class reads it.
        /// </summary>
        public bool IsIceClassExtension { get; set; } = false;

        // - 100.2
        private double _pressureangle = 20;
        /// <summary>
        /// Tooth counts of pinion and wheel. Both start at 0, and the PTeeth and WTeeth setters
        /// derive Ratio from them.
        /// </summary>
        private int _z1;
        private int _z2;
        private int _ptdainput;
        private int _wtdainput;
        private double _m_n;
        private double _helixangle;
        private double _d_a1;
        private double _d_a2;
        private double _h_a1;
        private double _h_a2;
        private double _h_ae1;
        private double _h_ae2;
        private double _a;
        /// <summary>
        /// Basic-rack factors exposed as AddendumFactor (default 1) and DedendumFactor (default
        /// 1.25).
        /// </summary>
        private double _khap = 1;
        private double _khfp = 1.25;
        private double _b;
        private double _b_width1;
        private double _b_width2;
        private double _x1;
        private double _x2;
        private double _xEmin1;
        private double _xEmin2;
        private double _db1;
        private double _db2;
        private double _df1;
        private double _df2;
        private double _di1;
        private double _di2;
        // - 100.3
        private FactorFzCaOptions _factorFzCa;
        private int _qualityclass1;
        private int _qualityclass2;
        private string _profileCrowning = "High (e.g. industrial gears)";

        // - 100.4

        private double _Rz_fla1;
        private double _Rz_fla2;
        private double _Ry_fil1;
        private double _Ry_fil2;
        private double _Ra_fla1;
        private double _Ra_fla2;
        private bool _adequatelyRunIn = false;

        // - 100.5
        private double _C_f1;
        private double _C_f2;
        private double _C_a1;
        private double _C_a2;
        private double _C_aeq1;
        private double _C_aeq2;
        private double _C_acalc1;
        private double _C_acalc2;
        private double _C_amean1;
        private double _C_amean2;
        private double _SigPreStress1;
        private double _SigPreStress2;
        private GearWeb _DefaultGearWithWeb1;
        private GearWeb _DefaultGearWithWeb2;
        private double _DefaultInsideDia1;
        private double _DefaultInsideDia2;
        private double _DefaultRimDia1;
        private double _DefaultRimDia2;
        private double _DefaultWebThick1;
        private double _DefaultWebThick2;

        private double _RimThick1;
        private double _RimThick2;

        private bool _withRimThicknessFactor1;

        private bool _withRimThicknessFactor2;


        // - 100.5 TOOLS AND CUTTER DATA
        private double _h_a01;
        private double _h_a02;
        private double _pro1;
        private double _pro2;
        private double _ro_a01;
        private double _ro_a02;
        /// <summary>
        /// Cutter tooth counts and the other tool values below start at 0 and are stored only
        /// through plain wrappers.
        /// </summary>
        private int _PCutterTeeth = 0; //Reference Profile Pinion
        private int _WCutterTeeth = 0; //Reference Profile Wheel
        private double _CutterRadius = 0;
        private double _ToolCrowning1 = 0;
        private double _ToolCrowning2 = 0;
        private double _ToolModule = 0;
        private double _PCutterAddendum = 0;
        private double _WCutterAddendum = 0;
        private ToolStandard _ToolStandard1;
        private ToolStandard _ToolStandard2;
        /// <summary>
        /// Backing field of IsNonGeneratedGear; starts false.
        /// </summary>
        private bool _isNonGenearatedGear = false;
        private ToolGeneratedMethod _PGeneratedMethod;
        private ToolGeneratedMethod _WGeneratedMethod;

        // - 100.6

        private string _MaterialName1 = "";
        private string _MaterialName2 = "";
        /// <summary>
        /// Default material choices for both gears. The setters that wrap these fields reset
        /// material data only when the value changes after construction.
        /// </summary>
        private MaterialType _MaterialType1 = MaterialType.CaseHardenedCrNiGenerally;
        private MaterialType _MaterialType2 = MaterialType.CaseHardenedCrNiGenerally;
        private ManufacturingMethod _MaterialMethod1 = ManufacturingMethod.SeparateForging;
        private ManufacturingMethod _MaterialMethod2 = ManufacturingMethod.SeparateForging;
        private MaterialTypeIso _pMaterialTypeIso = MaterialTypeIso.ThroughHardendedCastSteel;
        private MaterialTypeIso _wMaterialTypeIso = MaterialTypeIso.ThroughHardendedCastSteel;
        private MaterialQualityIso _pQualityIso = MaterialQualityIso.ME;
        private MaterialQualityIso _wQualityIso = MaterialQualityIso.ME;
        private TreatmentIso _pTreatmentIso = TreatmentIso.CarbonSteels;
        private TreatmentIso _wTreatmentIso = TreatmentIso.CarbonSteels;
        private MaterialTypeIsoObbebex _pMaterialTypeIsoObbebex = MaterialTypeIsoObbebex.CasehardeningCaseHarden;
        private MaterialTypeIsoObbebex _wMaterialTypeIsoObbebex = MaterialTypeIsoObbebex.CasehardeningCaseHarden;
        private AlternatingTooth _pAlternatingTooth = AlternatingTooth.OneDirRotIsUsual;
        private AlternatingTooth _wAlternatingTooth = AlternatingTooth.OneDirRotIsUsual;
        /// <summary>
        /// Static eight-entry table shared by all instances. WeldingFactorTag indexes it, and any
        /// tag outside 0..7 yields 0.
        /// </summary>
        [NonSerialized] private static double[] _weldingfactors = new Double[] { 1.15, 1.0, 0.85, 1.0, 1.25, 1.5, 1.5, 0.45 };
        /// <summary>
        /// Static six-entry table indexed by LubricantFactorTag; a tag outside 0..5 yields 0.
        /// </summary>
        [NonSerialized] private static double[] _lubricantfactors = new Double[] { 1.0, 0.8, 0.7, 0.6, 1.5, 1.3 };
        /// <summary>
        /// Value 1.3. It is the start and reset value of Zn1E7Pinion and Zn1E7Wheel, and some
        /// safety-factor branches also assign it to _hinp or _finp.
        /// </summary>
        public const double DefaultZn1E7 = 1.3;
        private double _Zn1E7Pinion = DefaultZn1E7; //pinion
        private double _Zn1E7Wheel = DefaultZn1E7;//wheel rating

        /// <summary>
        /// Life factors and static factors start at 0. ResetMatDataPinion and ResetMatDataWheel
        /// return them to 0.
        /// </summary>
        private double _Y_N101 = 0;
        private double _Y_N102 = 0;
        private double _YnStaticPinion = 0;
        private double _YnStaticWheel = 0;
        private double _Z_N101 = 0;
        private double _Z_N102 = 0;
        private double _ZnStaticPinion = 0;
        private double _ZnStaticWheel = 0;

        /// <summary>
        /// Both elastic moduli start at 206000, the same value ResetElasticityDataIso assigns for
        /// ISO with IsIsoAndObbebexClass set.
        /// </summary>
        private double _pElasticModule = 206000;
        private double _wElasticModule = 206000;
        private double _sigma_B1 = 0;
        private double _sigma_B2 = 0;
        private double _sigma_y1 = 0;
        private double _sigma_y2 = 0;
        private double _t_4001 = 0;
        private double _t_4002 = 0;
        private double _t_3001 = 0;
        private double _t_3002 = 0;

        private double _t_550min1 = 0;
        private double _t_550min2 = 0;
        private double _t_400min1 = 0;
        private double _t_400min2 = 0;
        private double _t_300min1 = 0;
        private double _t_300min2 = 0;

        private double _t_550max1 = 0;
        private double _t_550max2 = 0;
        private double _t_400max1 = 0;
        private double _t_400max2 = 0;
        private double _t_300max1 = 0;
        private double _t_300max2 = 0;
        private double _HD_FlankActual1 = 0;// Pin_HD_FlankActual
        private double _HD_FlankActual2 = 0;// Whl_HD_FlankActual
        private double _HD_FilletActual1 = 0;// Pin_HD_FilletActual
        private double _HD_FilletActual2 = 0;// Whl_HD_FilletActual
        private double _HD_NitridingActual1 = 0;// Pin_HD_NitridingActual
        private double _HD_NitridingActual2 = 0;// Whl_HD_NitridingActual
        private double _HV_core1 = 0;
        private double _HV_core2 = 0;
        private double _HV_fil1 = 0;
        private double _HV_fil2 = 0;
        private double _HV_flank1 = 0;
        private double _HV_flank2 = 0;
        private double _HV_surf1 = 0;
        private double _HV_surf2 = 0;
        private double _HV_min1 = 0;
        private double _HV_min2 = 0;
        private double _t_HVminFlank1 = 0;
        private double _t_HVminFlank2 = 0;
        private double _t_HVminRoot1 = 0;
        private double _t_HVminRoot2 = 0;
        private bool _ShotPeened1 = false;
        private bool _ShotPeened2 = false;
        private bool _allowLimitedPittingPinion = false;
        private bool _allowLimitedPittingWheel = false;

        /// <summary>
        /// Endurance limits. They have no initializer, so they start at 0, and the material reset
        /// methods zero them again.
        /// </summary>
        private double _sigma_FE1;
        private double _sigma_FE2;

        private double _sigma_Flim1;
        private double _sigma_Flim2;
        private double _sigma_Hlim1;
        private double _sigma_Hlim2;

        // - COMMON
        public const int PointsOfLineAction = 100;

        // - 100.10
        private LubricationType _LubricationType;
        private DrivingMember _DrivingMember;
        /// <summary>
        /// Assigned directly, not through WeldingFactorTag, so _X_wrelT is not derived from it at
        /// construction.
        /// </summary>
        private int _WeldingFactorTag = 2;
        private int _LubricantFactorTag = 0;
        private double _Theta_oil = -1;
        private double _Theta_oil_ice = 0;
        private double _Theta_MB = -1;
        private double _OilDensity15 = 900;
        private double _Visc40 = 0;
        private double _Visc100 = 0;
        private double _FZGLoadStageInput = 0;
        private double _FZGLoadStage = 0;
        /// <summary>
        /// Written only by the tag setters and read back through the get-only RelativeWeldingFactor
        /// and LubricantFactor.
        /// </summary>
        private double _X_wrelT; // internal member
        private double _X_L; // internal member
        private double _X_mp = 1;
        private double _X_m = 50;
        private double _heatConductivity;
        private double _density;
        private double _heatPerUnitMass;

        // - 100.11
        private double _minProfileModification = 0.6;
        private double _maxProfileModification = 1.4;
        private double _AngleMod = 0.0;
        /// <summary>
        /// Created at declaration so the constructor can append the ten default load cases to it.
        /// </summary>
        private List<LoadData> _loadcaseData = new List<LoadData>();

        // - internal members
        private double _intersectangle = 90;
        /// <summary>
        /// Stored wheel/pinion ratio, also written by the PTeeth and WTeeth setters.
        /// </summary>
        private double _u;//35 wheel/pinion ratio
        /// <summary>
        /// Stored profile and pitch deviations. They are returned directly only when the quality
        /// class is 0 or less, or as a fallback when the ClassNote_41_2 computation throws.
        /// </summary>
        private double _F_alfa1; //44 Total Profile Deviation
        private double _F_alfa2;
        private double _f_pt1; //45 Single Pitch Deviation  
        private double _f_pt2;

        private bool _GrindNotch1 = false;
        private bool _GrindNotch2 = false;

        private bool _SingleTooth = false;

        private double _t_g1;
        private double _t_g2;

        private double _ro_g1;
        private double _ro_g2;

        private double _Z_X1;
        private double _Z_X2;

        // - Gear Geometry
        private double _tOuterEnd;

        private double _TipConeAngle1;
        private double _TipConeAngle2;
        private double _PitchConeAngle1;
        private double _PitchConeAngle2;
        private double _OuterConeAngle1;
        private double _OuterConeAngle2;
        private double _MeanConeDistance1;
        private double _MeanConeDistance2;
        private double _ToothThicknessModFactor1;
        private double _ToothThicknessModFactor2;
        private double _PToothDepth;
        private double _WToothDepth;
        #endregion

        #region properties
        // - Calculation check
        public bool CalcOK
        {
            // The backing field carries [NonSerialized] and starts false; this property only reads
            // and writes it.
            get { return _calcok; }
            set { _calcok = value; }
        }

        // - 100.1
        public GearType GearType
        {
            get { return _geartype; }
            // Compares the old and new values so GearTypeChanged fires only on a real change.
            // Unlike most cascading setters, this one is not suppressed while IsSerializing is
            // set.
            set
            {
                var b = _geartype;
                _geartype = value;
                if (b != value)
                    OnGearTypeChanged();
            }
        }

        public CalculationType CalculationType
        {
            // The setter stores the value before doing any adjustment, so the branches below test
            // the new calculation type.
            get { return _calctype; }
            set
            {
                var b = _calctype;
                _calctype = value;
                // The whole cascade, including the event, is skipped during serialization and when
                // the value did not change.
                if (!ObjectXMLSerializerHelper.IsSerializing && b != value)
                {
                    // For General and GeneralWithIceClass, the first load case's cycle counts are
                    // snapped to a preset for the current safety-factor type. Any count other than
                    // 0 or another preset counts as user input and is kept. Example: main
                    // propulsion with PLoadCycles 5E7 becomes 5E8, while 2E8 stays 2E8.
                    if (_calctype == Model.CalculationType.General || _calctype == CalculationType.GeneralWithIceClass)
                    {
                        // Exact string match. Other safety-factor types, including "Custom", leave
                        // the counts unchanged under the General types.
                        if (SafetyFactorType == "Main propulsion / dynamic positioning")
                        {
                            // Pinion and wheel counts are tested separately, so only the one still
                            // holding 0, 5E7 or 1E10 is moved to 5E8.
                            if ((LoadcaseData[0].PLoadCycles == 0) || (LoadcaseData[0].PLoadCycles == 5E7) ||
                                (LoadcaseData[0].PLoadCycles == 1E10))
                                LoadcaseData[0].PLoadCycles = 5E8;
                            if ((LoadcaseData[0].WLoadCycles == 0) || (LoadcaseData[0].WLoadCycles == 5E7) ||
                                (LoadcaseData[0].WLoadCycles == 1E10))
                                LoadcaseData[0].WLoadCycles = 5E8;
                        }
                        else if (SafetyFactorType == "Auxiliary purpose")
                        {
                            // Mirror of the main-propulsion rule: 0, the 5E8 preset and 1E10
                            // become 5E7, and other values are kept.
                            if ((LoadcaseData[0].PLoadCycles == 0) || (LoadcaseData[0].PLoadCycles == 5E8) ||
                                (LoadcaseData[0].PLoadCycles == 1E10))
                                LoadcaseData[0].PLoadCycles = 5E7;
                            if ((LoadcaseData[0].WLoadCycles == 0) || (LoadcaseData[0].WLoadCycles == 5E8) ||
                                (LoadcaseData[0].WLoadCycles == 1E10))
                                LoadcaseData[0].WLoadCycles = 5E7;
                        }
                    }
                    else if (SafetyFactorType != "Custom")
                    {
                        // The chained assignment writes 1E10 to WLoadCycles and then the same
                        // value to PLoadCycles.
                        LoadcaseData[0].PLoadCycles = LoadcaseData[0].WLoadCycles = 1E10;
                    }

                    if (value == Model.CalculationType.General)
                    {
                        SafetyFactorType = SafetyFactorType;
                    }

                    // Fires only after the load-case adjustments, and only on a real,
                    // non-serialization change.
                    OnCalculationTypeChanged();
                }
            }
        }

        public CalculationStandard CalculationStandard
        {
            // Plain getter; the setter below clears the material data whenever the standard
            // changes.
            get { return _calcStandard; }
            set
            {
                var b = _calcStandard;
                _calcStandard = value;
                // On a real change outside serialization, both gears' endurance limits and life
                // factors are cleared and Zn1E7 returns to 1.3. Elasticity is left as it is.
                if (!ObjectXMLSerializerHelper.IsSerializing && b != value)
                {                    
                    // Reset required data when calc standard changes
                    ResetMatDataPinion();
                    ResetMatDataWheel();                    
                }
            }
        }

        public ISO6336RuleVersion ISO6336RuleVersion
        {
            // Plain wrapper with no change test and no cascade.
            get { return _iso6336RuleVersion; }
            set
            {
                _iso6336RuleVersion = value;
            }
        }

        public bool UseOldRuleVersion
        {
            get { return _useOldRuleVersion; }
            set { _useOldRuleVersion = value; }
        }

        public int LoadCases
        {
            // Plain getter. The setter does not limit the count to the size of LoadcaseData.
            get { return _loadcases; }
            set
            {
                var b = _loadcases;
                _loadcases = value;
                // Fires LoadCaseCountChanged on any real change, including during serialization.
                if (b != value)
                    OnLoadCaseCountChanged();
            }
        }

        /// <summary>
        /// Indicates whether the gear class is Iso and Obbebex or not.
        /// </summary>
        public bool IsIsoAndObbebexClass
        {
            // Reads the backing field that starts true.
            get { return _isIsoAndDnvglclass; }
            set
            {
                bool b = _isIsoAndDnvglclass;
                _isIsoAndDnvglclass = value;
                // The field is assigned before the resets, so ResetElasticityDataIso sees the new
                // flag. Example: switching to true under the ISO standard puts both moduli to
                // 206000; switching to false recomputes each from its ISO material type and
                // treatment.
                if (!ObjectXMLSerializerHelper.IsSerializing && b != value)
                {                    
                    // Reset required data when calc standard changes
                    ResetMatDataPinion();
                    ResetMatDataWheel();

                    ResetElasticityDataIso(DrivingMember.Pinion);
                    ResetElasticityDataIso(DrivingMember.Wheel);
                }
            }
        }

        /// <summary>
        /// Safety Factor Type name to be shown in Safety factor type option on GUI
        /// </summary>
        public string SafetyFactorType
        {
            // Plain getter of the string set through the UI options.
            get { return _safetyfactortype; }
            set
            {
                var b = _safetyfactortype;
                _safetyfactortype = value;

                // Nothing below runs during serialization or when the same string is assigned
                // again, so the current factors and cycle counts stay as they are.
                if (!ObjectXMLSerializerHelper.IsSerializing && b != value)
                {
                    // Under General with a non-Custom type, both cycle counts are first forced to
                    // 1E10. The main propulsion, main propulsion ice and auxiliary branches below
                    // then treat 1E10 as a preset and replace it, so they always end at 5E8 or
                    // 5E7; other types keep 1E10.
                    if (_safetyfactortype != "Custom")
                    {
                        if (_calctype == Model.CalculationType.General)
                            LoadcaseData[0].PLoadCycles = LoadcaseData[0].WLoadCycles = 1E10;
                    }

                    // Under GeneralWithIceClass, any real change, even to "Custom", puts the three
                    // ice-extension factors back to 1.5, 1.2 and 1.2.
                    if(this.CalculationType == Model.CalculationType.GeneralWithIceClass)
                    {
                        _finp_IceExtension = 1.5;
                        _hinp_IceExtension = 1.2;
                        _sinp_IceExtension = 1.2;
                    }

                    // Main propulsion sets 1.55, 1.2 and 1.5. Under General, the 1E10 written just
                    // above becomes 5E8 for both gears.
                    if (_safetyfactortype == "Main propulsion / dynamic positioning")
                    {
                        _finp = 1.55;
                        _hinp = 1.2;
                        _sinp = 1.5;

                        if (_calctype == Model.CalculationType.General)
                        {
                            // Same snapping rule as in CalculationType: only 0, the other preset
                            // 5E7, or 1E10 is moved to 5E8.
                            if ((LoadcaseData[0].PLoadCycles == 0) || (LoadcaseData[0].PLoadCycles == 5E7) ||
                                (LoadcaseData[0].PLoadCycles == 1E10))
                                LoadcaseData[0].PLoadCycles = 5E8;
                            if ((LoadcaseData[0].WLoadCycles == 0) || (LoadcaseData[0].WLoadCycles == 5E7) ||
                                (LoadcaseData[0].WLoadCycles == 1E10))
                                LoadcaseData[0].WLoadCycles = 5E8;
                        }
                    }
                    else if (_safetyfactortype == "Auxiliary purpose")
                    {
                        _finp = 1.4;
                        _hinp = 1.15;
                        _sinp = 1.4;

                        if (_calctype == Model.CalculationType.General)
                        {
                            if ((LoadcaseData[0].PLoadCycles == 0) || (LoadcaseData[0].PLoadCycles == 5E8) ||
                                (LoadcaseData[0].PLoadCycles == 1E10))
                                LoadcaseData[0].PLoadCycles = 5E7;
                            if ((LoadcaseData[0].WLoadCycles == 0) || (LoadcaseData[0].WLoadCycles == 5E8) ||
                                (LoadcaseData[0].WLoadCycles == 1E10))
                                LoadcaseData[0].WLoadCycles = 5E7;
                        }
                    }
                    else if (_safetyfactortype == "Main propulsion ice")
                    {
                        _finp = 1.55;
                        _hinp = 1.2;
                        _sinp = 1.5;

                        if (_calctype == Model.CalculationType.General)
                        {
                            if ((LoadcaseData[0].PLoadCycles == 0) || (LoadcaseData[0].PLoadCycles == 5E7) ||
                                (LoadcaseData[0].PLoadCycles == 1E10))
                                LoadcaseData[0].PLoadCycles = 5E8;
                            if ((LoadcaseData[0].WLoadCycles == 0) || (LoadcaseData[0].WLoadCycles == 5E7) ||
                                (LoadcaseData[0].WLoadCycles == 1E10))
                                LoadcaseData[0].WLoadCycles = 5E8;
                        }
                    }
                    else if (_safetyfactortype == "Azimuth steering gear")
                    {
                        UpdateAzimuthSteeringGearSafetyFactors();
                    }
                    else if (_safetyfactortype == "Ship propulsion / generator drive / DP")
                    {
                        _boundaryconditiontype = "Module mn < 16";
                        _finp = 1.8;
                        _hinp = DefaultZn1E7;
                        _sinp = 1.5;
                    }
                    else if (_safetyfactortype == "Auxiliary drive subjected to dynamic loads")
                    {
                        _finp = 1.4;
                        _hinp = 1.2;
                        _sinp = 1.4;
                    }
                    else if (_safetyfactortype == "Auxiliary drive for DYNPOS")
                    {
                        _finp = 1.8;
                        _hinp = DefaultZn1E7;
                        _sinp = 1.4;
                    }
                    else if (_safetyfactortype == "Auxiliary drive subjected to static loads")
                    {
                        _finp = 1;
                        _hinp = 1;
                        _sinp = 1.4;
                    }
                    else if (_safetyfactortype == "ISO10300")
                    {
                        // Uses the helix angle at the moment of this call, and the test is
                        // strictly greater than 5. Example: helix 10 gives 1.3 (DefaultZn1E7),
                        // helix 5 gives 1.5. HelixAngle repeats this only in the case it checks.
                        _finp = HelixAngle > 5
                            ? DefaultZn1E7
                            : 1.5;
                        _hinp = 1;
                        _sinp = 1.5;
                    }
                }
            }
        }

        public string BoundaryConditionType
        {
            // Plain getter. The setter always reassigns _finp and _hinp but never _sinp.
            get { return _boundaryconditiontype; }
            set
            {
                // Runs on every assignment, including an unchanged value and values set during
                // serialization.
                _boundaryconditiontype = value;
                if (_boundaryconditiontype == "Module mn < 16")
                {
                    _finp = 1.8;
                    _hinp = DefaultZn1E7;
                }
                else if (_boundaryconditiontype == "Module mn > 16")
                {
                    // Linear in the current Module. Example: module 20 gives _finp = 1.48 + 0.4 =
                    // 1.88 and _hinp = 0.916 + 0.48 = 1.396. A later Module change does not redo
                    // this; it can only raise MnChanged.
                    _finp = 1.48 + 0.02 * Module;
                    _hinp = 0.916 + 0.024 * Module;
                }
                else
                {
                    // Any other string, including an empty one, falls back to 1.55 and 1.2.
                    _finp = 1.55;
                    _hinp = 1.2;
                }
            }
        }

        public double Finp
        {
            // Direct access that overrides whatever the safety-factor or boundary cascades last
            // assigned.
            get { return _finp; }
            set { _finp = value; }
        }

        public double Hinp
        {
            get { return _hinp; }
            set { _hinp = value; }
        }

        public double Sinp
        {
            get { return _sinp; }
            set { _sinp = value; }
        }

        /// <summary>
        /// Ice class safety factor for strength
        /// </summary>
        public double Finp_IceExtension
        {
            // Plain wrapper. SafetyFactorType resets this and the other two ice factors only under
            // GeneralWithIceClass.
            get { return _finp_IceExtension; }
            set { _finp_IceExtension = value; }
        }

        /// <summary>
        /// Ice class safety factor for pitting
        /// </summary>
        public double Hinp_IceExtension
        {
            get { return _hinp_IceExtension; }
            set { _hinp_IceExtension = value; }
        }

        /// <summary>
        /// Ice class safety factor for scuffing
        /// </summary>
        public double Sinp_IceExtension
        {
            get { return _sinp_IceExtension; }
            set { _sinp_IceExtension = value; }
        }
        
#endregion

#region ' Tooth Profile of Basic Rack (Addendum and Dedendum factors) '
        
        /// <summary>
        /// Tip Height Factor (h_aP =khap)
        /// </summary>
        public double AddendumFactor
        {
            // Plain wrapper, default 1.
            get { return _khap; }
            set { _khap = value; }
        }
        
        /// <summary>
        /// Root Clearance Factor (Dedendum factor)
        /// </summary>
        public double DedendumFactor
        {
            // Plain wrapper, default 1.25.
            get { return _khfp; }
            set { _khfp = value; }
        }
        
#endregion
        
        public int PTeeth
        {
            // Plain getter; the setter derives Ratio from both tooth counts.
            get { return _z1; }
            set
            {
                double b = _z1;
                _z1 = value;
                // Ratio is recomputed only on a real change outside serialization, and only with a
                // positive wheel count. The double cast prevents integer division: 47 wheel and 20
                // pinion teeth give 2.35, not 2.
                if (!ObjectXMLSerializerHelper.IsSerializing && Math.Abs(b - value) > 1e-9 && _z1 >= 0 && _z2 > 0)
                    Ratio = (double)_z2 / _z1;
            }
        }

        public int WTeeth
        {
            // Plain getter of the wheel tooth count.
            get { return _z2; }
            set
            {
                _z2 = value;
                // Unlike PTeeth, this runs on every assignment, with no change test and no
                // serialization check. Example: 60 wheel and 20 pinion teeth give Ratio 3.
                if (_z1 >= 0 && _z2 > 0)
                    Ratio = (double)_z2 / _z1;
            }
        }


        /// <summary>
        /// Normal Module
        /// </summary>
        public double Module
        {
            // Plain getter. The setter never changes safety factors itself.
            get { return _m_n; }
            set
            {
                double b = _m_n;
                _m_n = value;
                // MnChanged fires only when all of these hold: a real change outside
                // serialization, the ISO standard, the "Ship propulsion / generator drive / DP"
                // type, and one of the two module-based boundary conditions.
                if (!ObjectXMLSerializerHelper.IsSerializing && Math.Abs(b - value) > 1e-9)
                    if (_calcStandard == CalculationStandard.Iso && _safetyfactortype == "Ship propulsion / generator drive / DP")
                        if (_boundaryconditiontype == "Module mn > 16" || _boundaryconditiontype == "Module mn < 16")
                            OnMnChanged();
            }
        }

        /// <summary>
        /// Normal Pressure Angle (Pressure angle of basic rack)
        /// </summary>
        public double PressureAngle
        {
            // Plain getter of the stored angle.
            get { return _pressureangle; }
            set
            {
                // Clamped to 0..45: 50 is stored as 45 and -5 as 0.
                _pressureangle = Math.Min(Math.Max(value, 0), 45);
            }
        }

        /// <summary>
        /// Helix Angle (Beta)
        /// </summary>
        public double HelixAngle
        {
            // Plain getter of the clamped angle.
            get { return _helixangle; }
            set
            {
                // Clamped to 0..45 before the safety-factor check, so the check sees the clamped
                // value.
                _helixangle = Math.Min(Math.Max(value, 0.0), 45.0);
                // Re-derives _finp for ISO10300 only under the ISO standard with
                // IsIsoAndObbebexClass false. It follows the same rule as in SafetyFactorType.
                if (!ObjectXMLSerializerHelper.IsSerializing && CalculationStandard == CalculationStandard.Iso && !IsIsoAndObbebexClass)
                    if (SafetyFactorType == "ISO10300")
                        _finp = _helixangle > 5
                            ? DefaultZn1E7
                            : 1.5;
            }
        }

        #region ' * Tooth addendum and Diameter '

        /// <summary>
        /// Tip Diameter of Pinion
        /// </summary>
        public double PTipDiameter
        {
            // Plain wrapper; nothing here keeps it consistent with the addendum, module or profile
            // shift.
            get { return _d_a1; }
            set { _d_a1 = value; }
        }

        /// <summary>
        /// Tip Diameter of Wheel
        /// </summary>
        public double WTipDiameter
        {
            get { return _d_a2; }
            set { _d_a2 = value; }
        }

        /// <summary>
        /// Root Diameter of Pinion
        /// </summary>
        public double PRootDiameter
        {
            get { return _df1; }
            set { _df1 = value; }
        }

        /// <summary>
        /// Root Diameter of Wheel
        /// </summary>
        public double WRootDiameter
        {
            get { return _df2; }
            set { _df2 = value; }
        }

        /// <summary>
        /// Base Diameter of Pinion
        /// </summary>
        public double PBaseDiameter
        {
            get { return _db1; }
            set { _db1 = value; }
        }
        
        /// <summary>
        /// Base Diameter of Wheel
        /// </summary>
        public double WBaseDiameter
        {
            get { return _db2; }
            set { _db2 = value; }
        }

        /// <summary>
        /// Inside Diameter of Pinion (For Mred rating)
        /// </summary>
        public double PInsideDiameterForMred
        {
            // Plain wrapper; no relation to the default inside diameters below is kept.
            get { return _di1; }
            set { _di1 = value; }
        }

        /// <summary>
        /// Inside Diameter of Wheel (For Mred rating)
        /// </summary>
        public double WInsideDiameterForMred
        {
            get { return _di2; }
            set { _di2 = value; }
        }

        /// <summary>
        /// Addendum of Pinion
        /// </summary>
        public double PAddendum
        {
            get { return _h_a1; }
            set { _h_a1 = value; }
        }

        /// <summary>
        /// Addendum of Wheel
        /// </summary>
        public double WAddendum
        {
            get { return _h_a2; }
            set { _h_a2 = value; }
        }

        /// <summary>
        /// Addendum of Outer end of Pinion
        /// </summary>
        public double PAddendumOuterEnd
        {
            get { return _h_ae1; }
            set { _h_ae1 = value; }
        }

        /// <summary>
        /// Addendum of Outer end of Wheel
        /// </summary>
        public double WAddendumouterEnd
        {
            get { return _h_ae2; }
            set { _h_ae2 = value; }
        }

        /// <summary>
        /// Addendum input 
        /// </summary>
        public int PTipDiameterAddendumInput
        {
            // Stored as an int with no range check; only its own wrapper touches it here.
            get { return _ptdainput; }
            set { _ptdainput = value; }
        }

        public int WTipDiameterAddendumInput
        {
            get { return _wtdainput; }
            set { _wtdainput = value; }
        }

        #endregion

        /// <summary>
        /// Center Distance
        /// </summary>
        public double CentreDistance
        {
            // Plain wrapper; nothing here derives it from tooth counts or module.
            get { return _a; }
            set { _a = value; }
        }

        /// <summary>
        /// Pitch Diameter at outer end of Pinion
        /// </summary>
        public double PPitchDiameterOuterEnd
        {
            // Not cached and read-only. Each read builds a new ClassNote_41_2 over this instance,
            // so the result follows the current state, and exceptions from it reach the caller.
            get
            {
                ClassNote_41_2 cn = new ClassNote_41_2(this);
                return cn.PitchDiaOuter(DrivingMember.Pinion);
            }
        }

        /// <summary>
        /// Pitch Diameter at outer end of Wheel
        /// </summary>
        public double WPitchDiameterOuterEnd
        {
            // Same per-read computation for the wheel.
            get
            {
                ClassNote_41_2 cn = new ClassNote_41_2(this);
                return cn.PitchDiaOuter(DrivingMember.Wheel);
            }
        }

        /// <summary>
        /// Face Width (Common)
        /// </summary>
        public double CommonFacewidth
        {
            // Plain getter of the common face width.
            get { return _b; }
            set
            {
                double b = _b;
                _b = value;
                // On a real change outside serialization, both root face widths are overwritten.
                // Example: setting 120 makes both 120, and either one can be edited afterwards
                // without affecting the other.
                if (!ObjectXMLSerializerHelper.IsSerializing && Math.Abs(b - value) > 1e-9)
                {
                    PRootFacewidth = _b;
                    WRootFacewidth = _b;
                }
            }
        }

        /// <summary>
        /// Face Width at Root Diameter of Pinion
        /// </summary>
        public double PRootFacewidth
        {
            // Plain wrapper; CommonFacewidth overwrites it on each real change.
            get { return _b_width1; }
            set { _b_width1 = value; }
        }

        /// <summary>
        /// Face Width at Root Diameter of Wheel
        /// </summary>
        public double WRootFacewidth
        {
            get { return _b_width2; }
            set { _b_width2 = value; }
        }

        /// <summary>
        /// Profile shift factor of Pinion (Addendum Modification Coefficient)
        /// </summary>
        public double PAddendumModificationCoefficient
        {
            // Plain getter of the clamped pinion profile shift.
            get { return _x1; }
            set
            {
                // Clamped to -2..2, so 2.5 is stored as 2.
                _x1 = Math.Min(Math.Max(value, -2), 2);

                // For gear types that DataUtility.IsCylGear rejects, a pinion value is copied to
                // the wheel while the wheel is still exactly 0. Example: x1 = 0.3 with x2 = 0
                // gives x2 = 0.3; after that x2 is nonzero and no longer follows.
                if (!DataUtility.IsCylGear(GearType))
                {
                    if (_x2 == 0.0)
                        _x2 = _x1;
                }
            }
        }

        /// <summary>
        /// Profile shift factor of Wheel (Addendum Modification Coefficient)
        /// </summary>
        public double WAddendumModificationCoefficient
        {
            // Plain getter of the clamped wheel profile shift.
            get { return _x2; }
            // Clamped to -2..2 and never copied back to the pinion.
            set { _x2 = Math.Min(Math.Max(value, -2), 2); }
        }

        /// <summary>
        /// Smallest Generating Profile Shift of Pinion
        /// </summary>
        public double PSmallestGeneratingProfileShift
        {
            // Plain getter of the clamped pinion value.
            get { return _xEmin1; }
            set
            {
                // Same clamp and copy rule as the profile shift, but the wheel counts as unset
                // when within 1e-6 of zero, not only at exactly zero.
                _xEmin1 = Math.Min(Math.Max(value, -2), 2);
                if (!DataUtility.IsCylGear(this.GearType))
                {
                    if (Math.Abs(_xEmin2) < 1e-6)
                        _xEmin2 = _xEmin1;
                }
            }
        }

        /// <summary>
        /// Smallest Generating Profile Shift of Wheel
        /// </summary>
        public double WSmallestGeneratingProfileShift
        {
            // Plain getter of the clamped wheel value.
            get { return _xEmin2; }
            // Clamped to -2..2 with no copying.
            set { _xEmin2 = Math.Min(Math.Max(value, -2), 2); }
        }


        public FactorFzCaOptions FactorFzCa
        {
            get { return _factorFzCa; }
            set { _factorFzCa = value; }
        }

        /// <summary>
        /// Profile Crowning
        /// </summary>
        public string ProfileCrowning
        {
            // Free text, default "High (e.g. industrial gears)"; this class does not check it
            // against a list of options.
            get { return _profileCrowning; }
            set { _profileCrowning = value; }
        }

        public int PQualityClass
        {
            // Plain wrapper. A value of 0 or less makes PProfileDeviation and
            // PSinglePitchDeviation return their stored fields.
            get { return _qualityclass1; }
            set { _qualityclass1 = value; }
        }

        public int WQualityClass
        {
            // Plain wrapper; the same threshold applies to the wheel deviation getters.
            get { return _qualityclass2; }
            set { _qualityclass2 = value; }
        }

        /// <summary>
        /// Mean Peak to Valley Roughness of flank of Pinion (Rz,fla)
        /// </summary>
        public double PMeanPeak
        {
            // Plain getter of the stored flank roughness.
            get { return _Rz_fla1; }
            set
            {
                // The field is assigned before Ra1 is derived, so Ra1 follows the new value.
                _Rz_fla1 = value;
                // Ra1 is filled only while it is 0 or negative. Example: Rz 3.0 with Ra1 = 0 gives
                // Ra1 = 0.5; a later Rz change leaves that 0.5 as it is.
                if (!ObjectXMLSerializerHelper.IsSerializing && Ra1 <= 0)
                    Ra1 = _Rz_fla1 / 6.0;
            }
        }

        /// <summary>
        /// Mean Peak to Valley Roughness of flank of Wheel (Rz,fla)
        /// </summary>
        public double WMeanPeak
        {
            // Plain getter of the stored wheel flank roughness.
            get { return _Rz_fla2; }
            set
            {
                _Rz_fla2 = value;
                // Same one-time derivation for the wheel: Ra2 = Rz / 6 while Ra2 is not positive.
                if (!ObjectXMLSerializerHelper.IsSerializing && Ra2 <= 0)
                    Ra2 = _Rz_fla2 / 6.0;
            }
        }

        /// <summary>
        /// Peak to Valley Roughness at fillet of Pinion (Ry,fil)
        /// </summary>
        public double PPeak
        {
            get { return _Ry_fil1; }
            set { _Ry_fil1 = value; }
        }

        /// <summary>
        /// Peak to Valley Roughness at fillet of Wheel (Ry,fil)
        /// </summary>
        public double WPeak
        {
            get { return _Ry_fil2; }
            set { _Ry_fil2 = value; }
        }

        /// <summary>
        /// Roughness of tooth flanks of Pinion (Ra,fla)
        /// </summary>
        public double Ra1
        {
            // Plain wrapper; PMeanPeak may write it once while it is still 0 or negative.
            get { return _Ra_fla1; }
            set { _Ra_fla1 = value; }
        }

        /// <summary>
        /// Roughness of tooth flanks of Wheel (Ra,fla)
        /// </summary>
        public double Ra2
        {
            // Plain wrapper; WMeanPeak may write it once while it is still 0 or negative.
            get { return _Ra_fla2; }
            set { _Ra_fla2 = value; }
        }

        /// <summary>
        /// Adequately run-in
        /// </summary>
        public bool AdequatelyRunIn
        {
            get { return _adequatelyRunIn; }
            set { _adequatelyRunIn = value; }
        }

        /// <summary>
        /// Root relief of Pinion
        /// </summary>
        public double PRootRelief
        {
            get { return _C_f1; }
            set { _C_f1 = value; }
        }
        /// <summary>
        /// Root relief of Wheel
        /// </summary>
        public double WRootRelief
        {
            get { return _C_f2; }
            set { _C_f2 = value; }
        }

        /// <summary>
        /// Tip relief of Pinion
        /// </summary>
        public double PTipRelief
        {
            get { return _C_a1; }
            set { _C_a1 = value; }
        }

        /// <summary>
        /// Tip relief of Wheel
        /// </summary>
        public double WTipRelief
        {
            get { return _C_a2; }
            set { _C_a2 = value; }
        }

        /// <summary>
        /// Eq Tip relief of Pinion (Ca* for >0 relief,0 for <0 relief )
        /// </summary>
        public double PEqTipRelief
        {
            // Plain wrapper; this class does not enforce the sign rule its summary describes.
            get { return _C_aeq1; }
            set { _C_aeq1 = value; }
        }
        /// <summary>
        /// Eq Tip relief of Wheel (Ca* for >0 relief,0 for <0 relief )
        /// </summary>
        public double WEqTipRelief
        {
            get { return _C_aeq2; }
            set { _C_aeq2 = value; }
        }

        /// <summary>
        /// Ca of Pinion (Only for input Data)
        /// </summary>
        public double PCaCalc
        {
            get { return _C_acalc1; }
            set { _C_acalc1 = value; }
        }

        /// <summary>
        /// Ca of Wheel (Only for input Data)
        /// </summary>
        public double WCaCalc
        {
            get { return _C_acalc2; }
            set { _C_acalc2 = value; }
        }

        /// <summary>
        /// Mean amount of Pinion  (Only for input Data)
        /// </summary>
        public double PCaMean
        {
            get { return _C_amean1; }
            set { _C_amean1 = value; }
        }

        /// <summary>
        /// Mean amount of Wheel  (Only for input Data)
        /// </summary>
        public double WCaMean
        {
            get { return _C_amean2; }
            set { _C_amean2 = value; }
        }

        public double PSigPreStress
        {
            get { return _SigPreStress1; }
            set { _SigPreStress1 = value; }
        }

        public double WSigPreStress
        {
            get { return _SigPreStress2; }
            set { _SigPreStress2 = value; }
        }

        /// <summary>
        /// What is Default gear with web of Pinion
        /// </summary>
        public GearWeb PDefaultGearWithWeb
        {
            get { return _DefaultGearWithWeb1; }
            set { _DefaultGearWithWeb1 = value; }
        }

        /// <summary>
        /// What is Default gear with web of Wheel
        /// </summary>
        public GearWeb WDefaultGearWithWeb
        {
            get { return _DefaultGearWithWeb2; }
            set { _DefaultGearWithWeb2 = value; }
        }

        /// <summary>
        /// default  Inside diameter of Pinion
        /// </summary>
        public double PDefaultInsideDiameter
        {
            get { return _DefaultInsideDia1; }
            set { _DefaultInsideDia1 = value; }
        }

        /// <summary>
        /// Default Inside diameter of Wheel
        /// </summary>
        public double WDefaultInsideDiameter
        {
            get { return _DefaultInsideDia2; }
            set { _DefaultInsideDia2 = value; }
        }
        /// <summary>
        /// default  Rim diameter of Pinion
        /// </summary>
        public double PDefaultRimDiameter
        {
            get { return _DefaultRimDia1; }
            set { _DefaultRimDia1 = value; }
        }

        /// <summary>
        /// Default Rim diameter of Wheel
        /// </summary>
        public double WDefaultRimDiameter
        {
            get { return _DefaultRimDia2; }
            set { _DefaultRimDia2 = value; }
        }

        /// <summary>
        /// default Thinckness of Pinion
        /// </summary>
        public double PDefaultWebThickness
        {
            get { return _DefaultWebThick1; }
            set { _DefaultWebThick1 = value; }
        }

        /// <summary>
        /// Default Thickness of Wheel
        /// </summary>
        public double WDefaultWebThickness
        {
            get { return _DefaultWebThick2; }
            set { _DefaultWebThick2 = value; }
        }
        /// <summary>
        /// RimThickness of Pinion
        /// </summary>
        public double PRimThickness
        {
            get { return _RimThick1; }
            set { _RimThick1 = value; }
        }

        /// <summary>
        /// RimThickness of Wheel
        /// </summary>
        public double WRimThickness
        {
            get { return _RimThick2; }
            set { _RimThick2 = value; }
        }

        /// <summary>
        /// Use RimThickness Input or Use Default (Used in NONE STANDARD)
        /// </summary>
        public bool withPinionRimThicknessFacotr
        {
            // Plain wrapper of a flag; its property name is kept as spelled.
            get { return _withRimThicknessFactor1; }
            set { _withRimThicknessFactor1 = value; }
        }

        /// <summary>
        /// Use RimThickness Input or Use Default (Used in NONE STANDARD)
        /// </summary>
        public bool withWheelRimThicknessFacotr
        {
            get { return _withRimThicknessFactor2; }
            set { _withRimThicknessFactor2 = value; }
        }

        /// <summary>
        /// Gear wheel is a non-generated gear
        /// </summary>
        public bool IsNonGeneratedGear
        {
            get { return _isNonGenearatedGear; }
            set { _isNonGenearatedGear = value; }
        }

        /// <summary>
        /// Generated method or tool generation method of Pinion (used in non-generated gear rating)
        /// </summary>
        public ToolGeneratedMethod PGeneratedMethod
        {
            get { return _PGeneratedMethod; }
            set { _PGeneratedMethod = value; }
        }

        /// <summary>
        /// Generated method or tool generation method of Wheel (used in non-generated gear rating)
        /// </summary>
        public ToolGeneratedMethod WGeneratedMethod
        {
            get { return _WGeneratedMethod; }
            set { _WGeneratedMethod = value; }
        }

        /// <summary>
        /// Tool tooth addendum of Pinion
        /// </summary>
        public double PToolAddendum
        {
            get { return _h_a01; }
            set { _h_a01 = value; }
        }


        /// <summary>
        /// Tool tooth addendum of Wheel
        /// </summary>
        public double WToolAddendum
        {
            get { return _h_a02; }
            set { _h_a02 = value; }
        }

        /// <summary>
        /// Tool protuberance of Pinion
        /// </summary>
        public double PToolProtuberance
        {
            get { return _pro1; }
            set { _pro1 = value; }
        }


        /// <summary>
        /// Tool protuberance of Wheel
        /// </summary>
        public double WToolProtuberance
        {
            get { return _pro2; }
            set { _pro2 = value; }
        }

        /// <summary>
        /// Tip radius of tool of Pinion
        /// </summary>
        public double PToolTipRadius
        {
            get { return _ro_a01; }
            set { _ro_a01 = value; }
        }


        /// <summary>
        /// Tip radius of tool of Wheel
        /// </summary>
        public double WToolTipRadius
        {
            get { return _ro_a02; }
            set { _ro_a02 = value; }
        }

        

        /// <summary>
        /// Plain wrappers for the cutter data; all default to 0.
        /// </summary>
        public int PCutterTeeth
        {
            get { return _PCutterTeeth; }
            set { _PCutterTeeth = value; }
        }

        public int WCutterTeeth
        {
            get { return _WCutterTeeth; }
            set { _WCutterTeeth = value; }
        }

        public double CutterRadius
        {
            get { return _CutterRadius; }
            set { _CutterRadius = value; }
        }

        public double PToolCrowning
        {
            get { return _ToolCrowning1; }
            set { _ToolCrowning1 = value; }
        }


        public double WToolCrowning
        {
            get { return _ToolCrowning2; }
            set { _ToolCrowning2 = value; }
        }
        public double ToolModule
        {
            get { return _ToolModule; }
            set { _ToolModule = value; }
        }

        public double PCutterAddendum
        {
            get { return _PCutterAddendum; }
            set { _PCutterAddendum = value; }
        }

        public double WCutterAddendum
        {
            get { return _WCutterAddendum; }
            set { _WCutterAddendum = value; }
        }
        
        public ToolStandard PToolStandard
        {
            get { return _ToolStandard1; }
            set { _ToolStandard1 = value; }
        }

        public ToolStandard WToolStandard
        {
            get { return _ToolStandard2; }
            set { _ToolStandard2 = value; }
        }
        #region ' *********CODE SPECIFIC FOR AUTO PARAMETERS^*******************'

        /// <summary>
        /// Checks the type again because the MaterialType setters call it for every safety-factor
        /// type; for any other type it does nothing. _finp is always 1.5 here.
        /// </summary>
        private void UpdateAzimuthSteeringGearSafetyFactors()
        {
            if (_safetyfactortype == "Azimuth steering gear")
            {
                _finp = 1.5;
                // Compares enum ordinals. Only when both gears' material types are at 9 or above
                // does the first factor pair apply; otherwise the second does.
                if (((int)_MaterialType1 >= 9) && ((int)_MaterialType2 >= 9))
                {
                    _hinp = 1;
                    _sinp = 1.2;
                }
                else
                {
                    _hinp = 1.15;
                    _sinp = 1.4;
                }
            }
        }

        /// <summary>
        /// Clears the pinion's endurance limits and life factors through their plain setters and
        /// puts Zn1E7Pinion back to 1.3. Hardness, strengths and elastic modulus are left as they
        /// are.
        /// </summary>
        private void ResetMatDataPinion()
        {
            PToothRootFatigueEnduranceLimit = 0;
            PContactStressEnduranceLimit = 0;
            PToothRootFatigueEnduranceLimitIsoAndObbebex = 0;
            PToothRootStressesLifeFactor = 0;
            PContactStressesLifeFactor = 0;
            ZnStaticPinion = 0;
            // Reset to the 1.3 default, not to 0 like the other life and static factors.
            Zn1E7Pinion = DefaultZn1E7;
            YnStaticPinion = 0;
        }

        /// <summary>
        /// Wheel counterpart of ResetMatDataPinion, with the same fields zeroed and Zn1E7Wheel set
        /// to 1.3.
        /// </summary>
        private void ResetMatDataWheel()
        {
            WToothRootFatigueEnduranceLimit = 0;
            WContactStressEnduranceLimit = 0;
            WToothRootFatigueEnduranceLimitIsoAndObbebex = 0;
            WToothRootStressesLifeFactor = 0;
            WContactStressesLifeFactor = 0;
            ZnStaticWheel = 0;
            Zn1E7Wheel = DefaultZn1E7;
            YnStaticWheel = 0;
        }

        /// <summary>
        /// Reads the current standard and class flag, so callers must store the new flag before
        /// calling it, as IsIsoAndObbebexClass does. The value goes through the modulus setter,
        /// which also handles non-positive results.
        /// </summary>
        private void ResetElasticityDataIso(DrivingMember unit)
        {
            if (unit == DrivingMember.Pinion)
            {
                // ISO with IsIsoAndObbebexClass set gives the fixed 206000. Otherwise the modulus
                // comes from the ISO material type and treatment.
                if (CalculationStandard == CalculationStandard.Iso && IsIsoAndObbebexClass)
                    PElasticModule = 206000;
                else
                    PElasticModule = Utilities.DefaultElasticityModulus(PMaterialTypeIso, PTreatmentIso);
            }
            else
            {
                // Same choice for the wheel.
                if (CalculationStandard == CalculationStandard.Iso && IsIsoAndObbebexClass)
                    WElasticModule = 206000;
                else
                    WElasticModule = Utilities.DefaultElasticityModulus(WMaterialTypeIso, WTreatmentIso);
            }
        }

        /// <summary>
        /// Plain wrapper of the pinion nameplate text; it triggers no reset.
        /// </summary>
        public string PMaterialName
        {
            //Nameplate (Pinion)
            get { return _MaterialName1; }
            set { _MaterialName1 = value; }
        }

        public string WMaterialName
        {
            //Nameplate (Wheel)
            get { return _MaterialName2; }
            set { _MaterialName2 = value; }
        }

        /// <summary>
        /// Plain getter; the setter also triggers the azimuth safety-factor update.
        /// </summary>
        public MaterialType PMaterialType
        {
            //Statutory Class (Generally)    (Pinion)
            //Table 1
            get { return _MaterialType1; }
            set
            {
                MaterialType b = _MaterialType1;
                _MaterialType1 = value;
                // On a real change outside serialization, clears pinion material data and
                // recomputes the azimuth factors, which depend on both gears' material types.
                if (!ObjectXMLSerializerHelper.IsSerializing)
                    if (b != _MaterialType1)
                    {
                        ResetMatDataPinion();
                        UpdateAzimuthSteeringGearSafetyFactors();
                    }
            }
        }

        public MaterialType WMaterialType
        {
            // Plain getter of the wheel's class material type.
            get { return _MaterialType2; }
            set
            {
                MaterialType b = _MaterialType2;
                _MaterialType2 = value;
                // Wheel counterpart: clears wheel data and re-runs the azimuth update.
                if (!ObjectXMLSerializerHelper.IsSerializing)
                    if (b != _MaterialType2)
                    {
                        ResetMatDataWheel();
                        UpdateAzimuthSteeringGearSafetyFactors();
                    }
            }
        }

        /// <summary>
        /// Plain getter; the setter also recomputes the pinion modulus.
        /// </summary>
        public MaterialTypeIso PMaterialTypeIso
        {
            //General /RULES) Pinion     
            get { return _pMaterialTypeIso; }
            set
            {
                MaterialTypeIso b = _pMaterialTypeIso;
                _pMaterialTypeIso = value;
                // Outside serialization the modulus is recomputed on every assignment, even an
                // unchanged one, so an entered modulus is replaced. Set the material type and
                // treatment before any custom modulus.
                if (!ObjectXMLSerializerHelper.IsSerializing)
                {
                    // Reads the already stored new type together with the current treatment.
                    _pElasticModule = Utilities.DefaultElasticityModulus(PMaterialTypeIso, PTreatmentIso);
                    if (b != _pMaterialTypeIso)
                    {
                        ResetMatDataPinion();
                    }
                }
            }
        }

        public MaterialTypeIso WMaterialTypeIso
        {
            // Plain getter of the wheel ISO material type.
            get { return _wMaterialTypeIso; }
            set
            {
                MaterialTypeIso b = _wMaterialTypeIso;
                _wMaterialTypeIso = value;
                // Wheel counterpart: modulus recomputed on every non-serializing assignment, data
                // cleared only on a real change.
                if (!ObjectXMLSerializerHelper.IsSerializing)
                {
                    _wElasticModule = Utilities.DefaultElasticityModulus(WMaterialTypeIso, WTreatmentIso);
                    if (b != _wMaterialTypeIso)
                    {
                        ResetMatDataWheel();
                    }
                }
            }
        }

        public MaterialQualityIso PMaterialQualityIso
        {
            get { return _pQualityIso; }
            set
            {
                MaterialQualityIso b = _pQualityIso;
                _pQualityIso = value;
                // A quality change clears pinion material data but leaves the modulus untouched.
                if (!ObjectXMLSerializerHelper.IsSerializing)
                    if (b != _pQualityIso)
                    {
                        ResetMatDataPinion();
                    }
            }
        }

        public MaterialQualityIso WMaterialQualityIso
        {
            get { return _wQualityIso; }
            set
            {
                MaterialQualityIso b = _wQualityIso;
                _wQualityIso = value;
                // A quality change clears wheel material data only.
                if (!ObjectXMLSerializerHelper.IsSerializing)
                    if (b != _wQualityIso)
                    {
                        ResetMatDataWheel();
                    }
            }
        }

        public TreatmentIso PTreatmentIso
        {
            // Plain getter; the setter recomputes the pinion modulus.
            get { return _pTreatmentIso; }
            set
            {
                TreatmentIso b = _pTreatmentIso;
                _pTreatmentIso = value;
                // Same behaviour as PMaterialTypeIso: the modulus is recomputed on every
                // non-serializing assignment, and data is cleared only on a real change.
                if (!ObjectXMLSerializerHelper.IsSerializing)
                {
                    _pElasticModule = Utilities.DefaultElasticityModulus(PMaterialTypeIso, PTreatmentIso);
                    if (b != _pTreatmentIso)
                    {
                        ResetMatDataPinion();
                    }
                }
            }
        }

        public TreatmentIso WTreatmentIso
        {
            // Plain getter of the wheel treatment.
            get { return _wTreatmentIso; }
            set
            {
                TreatmentIso b = _wTreatmentIso;
                _wTreatmentIso = value;
                // Wheel counterpart of PTreatmentIso.
                if (!ObjectXMLSerializerHelper.IsSerializing)
                {
                    _wElasticModule = Utilities.DefaultElasticityModulus(WMaterialTypeIso, WTreatmentIso);
                    if (b != _wTreatmentIso)
                    {
                        ResetMatDataWheel();
                    }
                }
            }
        }

        public MaterialTypeIsoObbebex PMaterialTypeIsoObbebex
        {
            //(OBBEBEX-RU-OU-0503) Pinion
            //Table 2
            get { return _pMaterialTypeIsoObbebex; }
            set
            {
                MaterialTypeIsoObbebex b = _pMaterialTypeIsoObbebex;
                _pMaterialTypeIsoObbebex = value;
                // On a real change, the elasticity is reset before the material data. Under ISO
                // with IsIsoAndObbebexClass set that gives 206000; otherwise the modulus comes
                // from the ISO type and treatment.
                if (!ObjectXMLSerializerHelper.IsSerializing)
                    if (b != _pMaterialTypeIsoObbebex)
                    {
                        ResetElasticityDataIso(DrivingMember.Pinion);
                        ResetMatDataPinion();
                    }
            }
        }

        public MaterialTypeIsoObbebex WMaterialTypeIsoObbebex
        {
            get { return _wMaterialTypeIsoObbebex; }
            set
            {
                MaterialTypeIsoObbebex b = _wMaterialTypeIsoObbebex;
                _wMaterialTypeIsoObbebex = value;
                // Wheel counterpart: elasticity reset, then wheel material data cleared.
                if (!ObjectXMLSerializerHelper.IsSerializing)
                    if (b != _wMaterialTypeIsoObbebex)
                    {
                        ResetElasticityDataIso(DrivingMember.Wheel);
                        ResetMatDataWheel();
                    }
            }
        }

        public AlternatingTooth PAlternatingTooth
        {
            get { return _pAlternatingTooth; }
            set
            {
                AlternatingTooth b = _pAlternatingTooth;
                _pAlternatingTooth = value;
                // A change of the alternating-tooth option clears pinion material data.
                if (!ObjectXMLSerializerHelper.IsSerializing)
                    if (b != _pAlternatingTooth)
                    {
                        ResetMatDataPinion();
                    }
            }
        }

        public AlternatingTooth WAlternatingTooth
        {
            get { return _wAlternatingTooth; }
            set
            {
                AlternatingTooth b = _wAlternatingTooth;
                _wAlternatingTooth = value;
                // A change of the wheel's alternating-tooth option clears wheel material data.
                if (!ObjectXMLSerializerHelper.IsSerializing)
                    if (b != _wAlternatingTooth)
                    {
                        ResetMatDataWheel();
                    }
            }
        }

        public ManufacturingMethod PMaterialMethod
        {
            //Introduction 401.7
            //Used for ice classification rules if exists
            get { return _MaterialMethod1; }
            set
            {
                ManufacturingMethod b = _MaterialMethod1;
                _MaterialMethod1 = value;
                // A manufacturing-method change clears pinion material data.
                if (!ObjectXMLSerializerHelper.IsSerializing)
                    if (b != _MaterialMethod1)
                    {
                        ResetMatDataPinion();
                    }
            }
        }

        public ManufacturingMethod WMaterialMethod
        {
            get { return _MaterialMethod2; }
            set
            {
                ManufacturingMethod b = _MaterialMethod2;
                _MaterialMethod2 = value;
                // A manufacturing-method change clears wheel material data.
                if (!ObjectXMLSerializerHelper.IsSerializing)
                    if (b != _MaterialMethod2)
                    {
                        ResetMatDataWheel();
                    }
            }
        }

        public double YnStaticPinion
        {
            // Plain wrapper; ResetMatDataPinion returns it to 0.
            get { return _YnStaticPinion; }
            set
            {
                _YnStaticPinion = value;
            }
        }

        public double YnStaticWheel
        {
            get { return _YnStaticWheel; }
            set { _YnStaticWheel = value; }
        }

        public double PToothRootStressesLifeFactor
        {
            // Pinion tooth-root and contact life factors; ResetMatDataPinion zeroes both.
            get { return _Y_N101; }
            set { _Y_N101 = value; }
        }
        public double WToothRootStressesLifeFactor
        {
            get { return _Y_N102; }
            set { _Y_N102 = value; }
        }
        public double PContactStressesLifeFactor
        {
            get { return _Z_N101; }
            set { _Z_N101 = value; }
        }
        public double WContactStressesLifeFactor
        {
            get { return _Z_N102; }
            set { _Z_N102 = value; }
        }

        public double ZnStaticPinion
        {
            get { return _ZnStaticPinion; }
            set { _ZnStaticPinion = value; }
        }

        public double ZnStaticWheel
        {
            get { return _ZnStaticWheel; }
            set { _ZnStaticWheel = value; }
        }

        public double Zn1E7Pinion
        {
            // Plain wrapper; the reset methods return it to DefaultZn1E7, 1.3.
            get { return _Zn1E7Pinion; }
            set
            {
                _Zn1E7Pinion = value;
            }
        }

        public double Zn1E7Wheel
        {
            get { return _Zn1E7Wheel; }
            set { _Zn1E7Wheel = value; }
        }

        public double PElasticModule
        {
            // Plain getter of the pinion modulus.
            get { return _pElasticModule; }
            set
            {
                _pElasticModule = value;
                // A value of 0 or less is replaced by the default modulus only when both the ISO
                // material type and treatment have nonzero ordinals; otherwise the non-positive
                // value stays. This check runs during serialization too.
                if (_pElasticModule <= 0)
                    if ((int)PMaterialTypeIso != 0 && (int)PTreatmentIso != 0)
                        _pElasticModule = Utilities.DefaultElasticityModulus(PMaterialTypeIso, PTreatmentIso);
            }
        }

        public double WElasticModule
        {
            // Plain getter of the wheel modulus.
            get { return _wElasticModule; }
            set
            {
                _wElasticModule = value;
                // Same fallback rule for the wheel modulus.
                if (_wElasticModule <= 0)
                    if ((int)WMaterialTypeIso != 0 && (int)WTreatmentIso != 0)
                        _wElasticModule = Utilities.DefaultElasticityModulus(WMaterialTypeIso, WTreatmentIso);
            }
        }

        public double PBaseMaterialTensileStrength
        {
            // Plain wrappers for base-material strengths, starting at 0 and untouched by the reset
            // methods.
            get { return _sigma_B1; }
            set { _sigma_B1 = value; }
        }
        public double WBaseMaterialTensileStrength
        {
            get { return _sigma_B2; }
            set { _sigma_B2 = value; }
        }

        public double PBaseMaterialYieldStrength
        {
            get { return _sigma_y1; }
            set { _sigma_y1 = value; }
        }
        public double WBaseMaterialYieldStrength
        {
            get { return _sigma_y2; }
            set { _sigma_y2 = value; }
        }

        public double PDepthTo400HV
        {
            // Plain depth and hardness wrappers follow, all defaulting to 0; no ordering between
            // min and max values is enforced.
            get { return _t_4001; }
            set { _t_4001 = value; }
        }

        public double WDepthTo400HV
        {
            get { return _t_4002; }
            set { _t_4002 = value; }
        }
        public double PDepthTo300HV
        {
            get { return _t_3001; }
            set { _t_3001 = value; }
        }

        public double WDepthTo300HV
        {
            get { return _t_3002; }
            set { _t_3002 = value; }
        }


        public double PDepthTo550HVmin
        {
            get { return _t_550min1; }
            set { _t_550min1 = value; }
        }

        public double WDepthTo550HVmin
        {
            get { return _t_550min2; }
            set { _t_550min2 = value; }
        }

        public double PDepthTo400HVmin
        {
            get { return _t_400min1; }
            set { _t_400min1 = value; }
        }

        public double WDepthTo400HVmin
        {
            get { return _t_400min2; }
            set { _t_400min2 = value; }
        }

        public double PDepthTo300HVmin
        {
            get { return _t_300min1; }
            set { _t_300min1 = value; }
        }

        public double WDepthTo300HVmin
        {
            get { return _t_300min2; }
            set { _t_300min2 = value; }
        }

        public double PDepthTo550HVmax
        {
            get { return _t_550max1; }
            set { _t_550max1 = value; }
        }

        public double WDepthTo550HVmax
        {
            get { return _t_550max2; }
            set { _t_550max2 = value; }
        }

        public double PDepthTo400HVmax
        {
            get { return _t_400max1; }
            set { _t_400max1 = value; }
        }

        public double WDepthTo400HVmax
        {
            get { return _t_400max2; }
            set { _t_400max2 = value; }
        }

        public double PDepthTo300HVmax
        {
            get { return _t_300max1; }
            set { _t_300max1 = value; }
        }

        public double WDepthTo300HVmax
        {
            get { return _t_300max2; }
            set { _t_300max2 = value; }
        }
        public double PFlankHardeningDepth //Old parameter name: Pin_HD_FlankActual
        {
            get { return _HD_FlankActual1; }
            set { _HD_FlankActual1 = value; }
        }

        public double WFlankHardeningDepth
        {
            get { return _HD_FlankActual2; }
            set { _HD_FlankActual2 = value; }
        }

        public double PFilletHardeningDepth //Old parameter name: Pin_HD_FilletActual
        {
            get { return _HD_FilletActual1; }
            set { _HD_FilletActual1 = value; }
        }

        public double WFilletHardeningDepth
        {
            get { return _HD_FilletActual2; }
            set { _HD_FilletActual2 = value; }
        }

        public double PNitridingHardeningDepth //Old parameter name: Pin_HD_NitridingActual
        {
            get { return _HD_NitridingActual1; }
            set { _HD_NitridingActual1 = value; }
        }

        public double WNitridingHardeningDepth
        {
            get { return _HD_NitridingActual2; }
            set { _HD_NitridingActual2 = value; }
        }

        public double PCoreHardness
        {
            get { return _HV_core1; }
            set { _HV_core1 = value; }
        }

        public double WCoreHardness
        {
            get { return _HV_core2; }
            set { _HV_core2 = value; }
        }

        public double PFilletSurfaceHardness
        {
            get { return _HV_fil1; }
            set { _HV_fil1 = value; }
        }

        public double WFilletSurfaceHardness
        {
            get { return _HV_fil2; }
            set { _HV_fil2 = value; }
        }

        public double PMinFlankSurfaceHardness
        {
            get { return _HV_flank1; }
            set { _HV_flank1 = value; }
        }

        public double WMinFlankSurfaceHardness
        {
            get { return _HV_flank2; }
            set { _HV_flank2 = value; }
        }

        public double PSurfaceHardness
        {
            get { return _HV_surf1; }
            set { _HV_surf1 = value; }
        }

        public double WSurfaceHardness
        {
            get { return _HV_surf2; }
            set { _HV_surf2 = value; }
        }

        public double PMinTZHardness
        {
            get { return _HV_min1; }
            set { _HV_min1 = value; }
        }

        public double WMinTZHardness
        {
            get { return _HV_min2; }
            set { _HV_min2 = value; }
        }



        public double PDepthToHVminFlank
        {
            get { return _t_HVminFlank1; }
            set { _t_HVminFlank1 = value; }
        }

        public double WDepthToHVminFlank
        {
            get { return _t_HVminFlank2; }
            set { _t_HVminFlank2 = value; }
        }

        public double PDepthToHVminRoot
        {
            get { return _t_HVminRoot1; }
            set { _t_HVminRoot1 = value; }
        }
        public double WDepthToHVminRoot
        {
            get { return _t_HVminRoot2; }
            set { _t_HVminRoot2 = value; }
        }

        public bool PShotPeened
        {
            // Plain flag wrapper; no other member reads it here.
            get { return _ShotPeened1; }
            set { _ShotPeened1 = value; }
        }

        public bool WShotPeened
        {
            get { return _ShotPeened2; }
            set { _ShotPeened2 = value; }
        }


        public bool LimitedPittingPinion
        {
            // Plain flags for limited pitting, default false.
            get { return _allowLimitedPittingPinion; }
            set { _allowLimitedPittingPinion = value; }
        }

        public bool LimitedPittingWheel
        {
            get { return _allowLimitedPittingWheel; }
            set { _allowLimitedPittingWheel = value; }
        }

        #endregion

        #region 'UICode Specific Extra Parameters'

        /// <summary>
        /// Lubrication Type (Flag/configuration)
        /// </summary>
        public LubricationType LubricationType
        {
            get { return _LubricationType; }
            set
            {
                // Plain assignment with no cascade.
                _LubricationType = value;
            }
        }
        public DrivingMember DrivingMember
        {
            // Stores which gear drives. Methods that take a DrivingMember argument here pass an
            // explicit value instead of reading this property.
            get { return _DrivingMember; }
            set { _DrivingMember = value; }
        }


        /// <summary>
        /// Welding Factor Tag
        /// </summary>
        public int WeldingFactorTag
        {
            // Plain getter of the stored tag. The derived factor is read through
            // RelativeWeldingFactor.
            get { return _WeldingFactorTag; }
            set
            {
                _WeldingFactorTag = value;
                // Indexes the static table: tag 2 gives 0.85 and tag 8 gives 0. The tag itself is
                // stored even when out of range.
                _X_wrelT = (_WeldingFactorTag >= 0 && _WeldingFactorTag < 8)
                    ? _weldingfactors[_WeldingFactorTag]
                    : 0.0;

            } //X_wrelT
        }

        /// <summary>
        /// Lubricant Factor Tag
        /// </summary>
        public int LubricantFactorTag
        {
            // Plain getter of the stored tag. The derived factor is read through LubricantFactor.
            get { return _LubricantFactorTag; }
            set
            {
                _LubricantFactorTag = value;
                // Indexes the six-entry table: tag 0 gives 1.0, tag 3 gives 0.6, and tag 6 gives
                // 0.
                _X_L = (_LubricantFactorTag >= 0 && _LubricantFactorTag < 6)
                    ? _lubricantfactors[_LubricantFactorTag]
                    : 0.0;
            }
        }

        /// <summary>
        /// Oil Temperature (old variable def.TempOil)
        /// </summary>
        public double Theta_oil
        {
            // Plain wrapper; starts at -1.
            get { return _Theta_oil; }
            set { _Theta_oil = value; }
        }

        /// <summary>
        /// Oil Temperature for Ice classification (old variable def.TempOil_ice)
        /// </summary>
        public double Theta_oil_ice
        {
            get { return _Theta_oil_ice; }
            set { _Theta_oil_ice = value; }
        }


        public double Viscosity40
        {
            get { return _Visc40; }
            set { _Visc40 = value; }
        }

        public double Viscosity100
        {
            get { return _Visc100; }
            set { _Visc100 = value; }
        }

        public double BulkTemperature
        {
            // Plain wrapper of the bulk temperature field, which also starts at -1.
            get { return _Theta_MB; }
            set { _Theta_MB = value; }
        }

        public double OilDensity15
        {
            get { return _OilDensity15; }
            set { _OilDensity15 = value; }
        }

        public double FZGLoadStageInput
        {
            // Plain getter of the entered load stage.
            get { return _FZGLoadStageInput; }
            set
            {
                _FZGLoadStageInput = value;
                // The stored stage is one below the entered one: input 12 gives 11. A later direct
                // FZGLoadStage assignment overrides it.
                _FZGLoadStage = _FZGLoadStageInput - 1;
            }
        }

        public double FZGLoadStage
        {
            // Plain getter of the derived or directly set stage.
            get { return _FZGLoadStage; }
            set { _FZGLoadStage = value; }
        }

        public double RelativeWeldingFactor // read only
        {
            // Has no setter; the value changes only through WeldingFactorTag.
            get { return _X_wrelT; }
        }

        public double LubricantFactor // read only
        {
            // Has no setter; the value changes only through LubricantFactorTag.
            get { return _X_L; }
        }


        public double ContactFactor
        {
            // Plain wrappers with defaults 1 and 50.
            get { return _X_mp; }
            set { _X_mp = value; }
        }

        public double ThermoElasticFactor
        {
            get { return _X_m; }
            set { _X_m = value; }
        }


        public double HeatConductivity
        {
            get { return _heatConductivity; }
            set { _heatConductivity = value; }
        }

        public double Density
        {
            get { return _density; }
            set { _density = value; }
        }
        public double HeatPerUnitMass
        {
            get { return _heatPerUnitMass; }
            set { _heatPerUnitMass = value; }
        }

        public double MinProfileModification
        {
            // Plain wrappers with defaults 0.6 and 1.4; nothing enforces min below max.
            get { return _minProfileModification; }
            set { _minProfileModification = value; }
        }


        public double MaxProfileModification
        {
            get { return _maxProfileModification; }
            set { _maxProfileModification = value; }
        }

        /// <summary>
        /// Load cases (10 load cases)
        /// </summary>
        public List<LoadData> LoadcaseData
        {
            // Returns the live list, so callers edit the stored load cases directly.
            get { return _loadcaseData; }
            // Replacing the list is allowed, but the CalculationType and SafetyFactorType setters
            // index element 0, so a replacement must hold at least one entry.
            set { _loadcaseData = value; }
        }

        /// <summary>
        /// Returns the load data for a given load case input
        /// </summary>
        /// <param name="idx">Load case index</param>
        /// <returns></returns>
        public LoadData GetLoadData(int idx)
        {
            // The index is 1-based: idx 1 returns element 0. An idx of 0 or above the list count
            // throws ArgumentOutOfRangeException from the list indexer.
            return _loadcaseData[idx - 1];
        }

        #endregion

        #region 'Internal Parameters'

        public double IntersectAngle
        {
            // Plain wrapper; starts at 90.
            get { return _intersectangle; }
            set { _intersectangle = value; }
        }

        /// <summary>
        /// (Face_Angle or Root_Angle)-(Addendum/ Dedendum)
        /// </summary>
        public double AngleMod
        {
            // Read by the tip-cone getters, which subtract it for the pinion and add it for the
            // wheel.
            get { return _AngleMod; }
            set { _AngleMod = value; }
        }

        /// <summary>
        /// 35 wheel/pinion ratio
        /// </summary>
        public double Ratio
        {
            // Plain wrapper; the tooth-count setters overwrite it.
            get { return _u; }
            set { _u = value; }
        }

        /// <summary>
        /// Total profile deviation of the pinion
        /// </summary>
        public double PProfileDeviation
        {
            get
            {
                // With no positive quality class, the stored value is returned as entered.
                if (PQualityClass <= 0)
                    return _F_alfa1;

                double F_alfa;
                ClassNote_41_2 cn = new ClassNote_41_2(this);
                try
                {
                    // Otherwise the deviation is computed from the current state. If that throws,
                    // the exception is swallowed and the stored value is returned instead.
                    F_alfa = cn.F_alfa_TotProfDev(DrivingMember.Pinion);
                }
                catch { F_alfa = _F_alfa1; }
                return F_alfa;
            }
            // The stored value is used only by the two fallback paths above.
            set { _F_alfa1 = value; }

        }

        /// <summary>
        /// Total profile deviation of the wheel
        /// </summary>
        public double WProfileDeviation
        {
            get
            {
                // Same scheme for the wheel: stored value when the class is 0 or less, computed
                // value otherwise, stored value if the computation throws.
                if (WQualityClass <= 0) return _F_alfa2;
                double F_alfa;
                ClassNote_41_2 cn = new ClassNote_41_2(this);
                try
                {
                    F_alfa = cn.F_alfa_TotProfDev(DrivingMember.Wheel);
                }
                catch { F_alfa = _F_alfa2; }
                return F_alfa;
            }
            set { _F_alfa2 = value; }
        }

        /// <summary>
        /// Single pitch deviation of the pinion
        /// </summary>
        public double PSinglePitchDeviation
        {
            get
            {
                // Same scheme for the pinion single pitch deviation, using GetSinglePitchDev_f_pt.
                if (PQualityClass <= 0) return _f_pt1;
                double f_pt;
                ClassNote_41_2 cn = new ClassNote_41_2(this);
                try
                {
                    f_pt = cn.GetSinglePitchDev_f_pt(DrivingMember.Pinion);
                }
                catch { f_pt = _f_pt1; }

                return f_pt;
            }
            set { _f_pt1 = value; }
        }
        /// <summary>
        /// Single pitch deviation of the wheel
        /// </summary>
        public double WSinglePitchDeviation
        {
            get
            {
                // Wheel counterpart: stored value, computed value, or fallback on exception.
                if (WQualityClass <= 0)
                    return _f_pt2;

                double f_pt;
                ClassNote_41_2 cn = new ClassNote_41_2(this);
                try
                {
                    f_pt = cn.GetSinglePitchDev_f_pt(DrivingMember.Wheel);
                }
                catch { f_pt = _f_pt2; }

                return f_pt;
            }
            set { _f_pt2 = value; }
        }

        /// <summary>
        /// Grind notch exists
        /// </summary>
        public bool PGrindNotch
        {
            // Plain flags and notch dimensions follow; no dependency between the flag and the
            // depth or radius is enforced.
            get { return _GrindNotch1; }
            set { _GrindNotch1 = value; }
        }

        /// <summary>
        /// Grind notch exists
        /// </summary>
        public bool WGrindNotch
        {
            get { return _GrindNotch2; }
            set { _GrindNotch2 = value; }
        }

        /// <summary>
        /// Single tooh cutter
        /// </summary>
        public bool SingleToothCutter
        {
            get { return _SingleTooth; }
            set { _SingleTooth = value; }
        }
        public double PGrindingNotchDepth
        {
            get { return _t_g1; }
            set { _t_g1 = value; }
        }
        public double WGrindingNotchDepth
        {
            get { return _t_g2; }
            set { _t_g2 = value; }
        }
        public double PGrindingNotchRadius
        {
            get { return _ro_g1; }
            set { _ro_g1 = value; }
        }
        public double WGrindingNotchRadius
        {
            get { return _ro_g2; }
            set { _ro_g2 = value; }
        }



        /// <summary>
        /// Endurance limits and life factors below are zeroed by the material reset methods
        /// whenever a material choice changes.
        /// </summary>
        public double PToothRootFatigueEnduranceLimit
        {
            get { return _sigma_FE1; }
            set { _sigma_FE1 = value; }
        }
        public double WToothRootFatigueEnduranceLimit
        {
            get { return _sigma_FE2; }
            set { _sigma_FE2 = value; }
        }

        public double PToothRootFatigueEnduranceLimitIsoAndObbebex
        {
            get { return _sigma_Flim1; }
            set { _sigma_Flim1 = value; }

        }
        public double WToothRootFatigueEnduranceLimitIsoAndObbebex
        {
            get { return _sigma_Flim2; }
            set { _sigma_Flim2 = value; }
        }

        public double PContactStressEnduranceLimit
        {
            get { return _sigma_Hlim1; }
            set { _sigma_Hlim1 = value; }
        }
        public double WContactStressEnduranceLimit
        {
            get { return _sigma_Hlim2; }
            set { _sigma_Hlim2 = value; }
        }

        public double PSizeFactor
        {
            // Plain wrappers of the size factors.
            get { return _Z_X1; }
            set { _Z_X1 = value; }
        }

        public double WSizeFactor
        {
            get { return _Z_X2; }
            set { _Z_X2 = value; }
        }

        public double TransverseModule
        {
            // Plain wrapper of the _tOuterEnd field.
            get { return _tOuterEnd; }
            set { _tOuterEnd = value; }
        }

        public double PTipConeAngle
        {
            // The getter ignores any assigned value: it recomputes the field as pitch cone angle
            // minus AngleMod on every read. Example: pitch 30 and AngleMod 2 give 28.
            get
            {
                _TipConeAngle1 = PPitchConeAngle - AngleMod;
                return _TipConeAngle1;
            }
            // The assigned value lasts only until the next read.
            set { _TipConeAngle1 = value; }
        }
        public double WTipConeAngle
        {
            get
            {
                // The wheel adds AngleMod instead: pitch 60 and AngleMod 2 give 62.
                _TipConeAngle2 = WPitchConeAngle + AngleMod;
                return _TipConeAngle2;
            }
            set { _TipConeAngle2 = value; }
        }

        public double PPitchConeAngle
        {
            // Plain wrappers read by the tip-cone getters.
            get { return _PitchConeAngle1; }
            set { _PitchConeAngle1 = value; }
        }
        public double WPitchConeAngle
        {
            get { return _PitchConeAngle2; }
            set { _PitchConeAngle2 = value; }
        }

        public double POuterConeAngle
        {
            get { return _OuterConeAngle1; }
            set { _OuterConeAngle1 = value; }
        }

        public double WOuterConeAngle
        {
            get { return _OuterConeAngle2; }
            set { _OuterConeAngle2 = value; }
        }


        public double PMeanConeDistance
        {
            get { return _MeanConeDistance1; }
            set { _MeanConeDistance1 = value; }
        }

        public double WMeanConeDistance
        {
            get { return _MeanConeDistance2; }
            set { _MeanConeDistance2 = value; }
        }


        public double PToothDepth
        {
            get { return _PToothDepth; }
            set { _PToothDepth = value; }
        }

        public double WToothDepth
        {
            get { return _WToothDepth; }
            set { _WToothDepth = value; }
        }

        public double PToothThicknessModFactor
        {
            get { return _ToothThicknessModFactor1; }
            // Plain getter of the pinion factor is above; the setter copies it to the wheel.
            set
            {
                _ToothThicknessModFactor1 = value;
                // Copied to the wheel while the wheel factor is exactly 0. Once the wheel holds a
                // value, it no longer follows the pinion.
                if (_ToothThicknessModFactor2 == 0.0)
                    _ToothThicknessModFactor2 = _ToothThicknessModFactor1;
            }
        }

        public double WToothThicknessModFactor
        {
            get { return _ToothThicknessModFactor2; }
            set { _ToothThicknessModFactor2 = value; }
        }

        public double PCaseDepthFactor
        {
            // Computed on every read through a new ClassNote_41_2, with 1E8 as the second
            // argument; exceptions reach the caller.
            get
            {
                ClassNote_41_2 cn = new ClassNote_41_2(this);
                return cn.Y_C_factor(DrivingMember.Pinion, 1E8);
            }
        }

        public double WCaseDepthFactor
        {
            // Wheel counterpart with the same 1E8 argument.
            get
            {
                ClassNote_41_2 cn = new ClassNote_41_2(this);
                return cn.Y_C_factor(DrivingMember.Wheel, 1E8);
            }
        }

        public double PY_C_Static
        {
            // Same call with 10 as the second argument instead of 1E8.
            get
            {                
                ClassNote_41_2 cn = new ClassNote_41_2(this);
                return cn.Y_C_factor(DrivingMember.Pinion, 10);
            }
        }

        public double WY_C_Static
        {
            // Wheel counterpart with 10 as the second argument.
            get
            {
                ClassNote_41_2 cn = new ClassNote_41_2(this);
                return cn.Y_C_factor(DrivingMember.Wheel, 10);
            }
        }

        #endregion
        #region 'functions'
        /// <summary>
        /// Has an empty body. Load calls it after a failure, so values already written by a partial
        /// read stay in place.
        /// </summary>
        public void Reset()
        { }

        /// <summary> Load cylinder gear geometry general data from file </summary>
        public bool Load(string file)
        {
            // Any exception is caught, including a missing file, which FileMode.Open reports as
            // FileNotFoundException. The method then calls Reset and returns false.
            try
            {
                var sr = System.IO.File.Open(file, FileMode.Open);
                // LoadFromStream closes the stream itself; the following Close is a second close,
                // which a FileStream accepts.
                LoadFromStream(sr);
                sr.Close();
                return true;
            }
            catch
            {
                Reset();
            }
            return false;
        }

        public bool LoadFromStream(Stream stream)
        {
            // A null stream returns false. Otherwise the data is read into this same instance, not
            // a new object, and the stream is closed, so callers cannot reuse it.
            if (stream != null)
            {
                var accessors = new DataFormatter();
                accessors.Deserialize(stream, this);
                // Reached only if deserialization did not throw; an exception leaves the stream
                // open and goes to the caller.
                stream.Close();
                return true;
            }

            return false;
        }

        /// <summary> Save cylinder gear geometry general data to file </summary>
        public bool Save(string file)
        {
            // The StreamWriter constructor creates or overwrites the file. Serialization writes to
            // its BaseStream and never through the writer.
            var accessors = new DataFormatter();
            var stw = new StreamWriter(file);
            // ModelType is set to "Data" before serializing, matching what SaveToStream does.
            accessors.ModelType = "Data";
            accessors.Serialize(stw.BaseStream, this);
            stw.Close();
            return false;
        }

        /// <summary> Save cylinder gear geometry general data to file </summary>
        public Stream SaveToStream()
        {
            // Writes into a new MemoryStream that is neither rewound nor closed here; the caller
            // owns it and must dispose it.
            var accessors = new DataFormatter();

            var ms = new MemoryStream();
            accessors.ModelType = "Data";
            accessors.Serialize(ms, this);
            return ms;
        }

        public object Clone()
        {
            // MemberwiseClone copies fields one level deep. The copy shares the LoadData list, the
            // IceClassData object and the event subscribers, so editing a load case through either
            // object affects both.
            return (Data)this.MemberwiseClone();
        }
        #endregion



    }
}
