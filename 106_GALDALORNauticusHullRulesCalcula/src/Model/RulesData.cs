/*
 * Declares the private state of RulesData, a class derived from GenericDataBaseModel. That state
 * covers vessel particulars, rule and rule-set selections, references to calculation model
 * objects, input and result tables, a large set of scalar inputs and results, and graph and list
 * outputs. The only logic is the field initializers, which run when an instance is constructed.
 * Most doubles start as NaN. Integer selectors start at -1, 0 or int.MaxValue, booleans start
 * false, and reference fields start null. Those starting values are what any reader of a field
 * sees before it is first assigned.
 */
using System;
using System.Xml.Serialization;
using System.Collections.ObjectModel;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Service.Model;
using System.Data;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Model
{
    public partial class RulesData: GALDALOR.Commons.GenericDataControl.GenericDataBaseModel.GenericDataBaseModel
    {
        #region Members

        #region Vessel data
        /// <summary>
        /// Starts as NaN, so any formula that reads it before assignment yields NaN instead of a
        /// plausible number: 1.2 * NaN is NaN, and so is NaN + 5. Checks must use double.IsNaN,
        /// because NaN == NaN is false and a test like _vMcrInc == double.NaN never succeeds.
        /// </summary>
        private double _vMcrInc = double.NaN;
        private double _vdFwdMc = double.NaN;
        private double _vdAftMc = double.NaN;
        private double _vdFwdIce = double.NaN;
        private double _vdAftIce = double.NaN;
        /// <summary>
        /// NaN also passes through Math.Max and Math.Min, so a result combining _mcr or _maxOutput
        /// with a real value is still NaN until both are assigned.
        /// </summary>
        private double _mcr = double.NaN;
        private double _maxOutput = double.NaN;

        /// <summary>
        /// These text fields have no initializer and so start null. Calling a member such as Length
        /// or Trim on one before assignment throws NullReferenceException.
        /// </summary>
        private string _vesselIdNo;
        private string _vesselIdText;
        private string _vesselComments;
        private string _vesselSign;
        /// <summary>
        /// Held as a plain string, so nothing at this level checks that the value parses as a date.
        /// </summary>
        private string _vesselDate;
        /// <summary>
        /// Length quantities are wrapped in RelationalProperty&lt;LengthParameter&gt; instead of
        /// being stored as double. With no initializer they start null, so they must be assigned
        /// before any member is read through them.
        /// </summary>
        private RelationalProperty<LengthParameter> _vesselLpp;
        private RelationalProperty<LengthParameter> _vesselLRule;
        private RelationalProperty<LengthParameter> _vesselB;
        private RelationalProperty<LengthParameter> _vesselD;
        private RelationalProperty<LengthParameter> _vesselT;
        /// <summary>
        /// With no initializer, _vesselCb and _vesselVfwd start at 0.0 rather than NaN like the
        /// doubles above. A formula that reads them early quietly gets zero: 10.0 * 0.0 is 0.0, and
        /// 10.0 / 0.0 is positive Infinity rather than NaN.
        /// </summary>
        private double _vesselCb;
        private double _vesselVfwd;
        /// <summary>
        /// Both integers default to 0, which is an ordinary number and cannot be told apart from a
        /// deliberately assigned 0.
        /// </summary>
        private int _vesselIceCode;
        private int _vesselRuleEd;	
        #endregion

        /// <summary>
        /// Starts at 0 by default, unlike the -1 used by several other type selectors further down.
        /// </summary>
        private int _rulesType;
        private double _frdFwd = double.NaN;
        private double _frdAft = double.NaN;
        private double _mtrd = double.NaN;
        private double _crMax = double.NaN;
        private double _mtrdFwd = double.NaN;
        private double _mtrdAft = double.NaN;
        /// <summary>
        /// The height and breadth lengths in this group start null, like every uninitialized
        /// reference field.
        /// </summary>
        private RelationalProperty<LengthParameter>  _rh;
        private RelationalProperty<LengthParameter>  _rh1;
        private RelationalProperty<LengthParameter>  _rh2;
        private RelationalProperty<LengthParameter>  _hMeasured;
        private RelationalProperty<LengthParameter>  _rb;
        /// <summary>
        /// Has no initializer and so starts at 0.0, while its neighbours _hornA and _rAt start as
        /// NaN. An early product such as _ra * 3.0 therefore gives 0.0, not NaN.
        /// </summary>
        private double _ra ;
        private double _hornA = double.NaN;
        private RelationalProperty<LengthParameter>  _raVcg;
        private RelationalProperty<LengthParameter>  _raHcg;
        /// <summary>
        /// _rAt and _rAtRule are separate fields of the same type, each starting as NaN. Assigning
        /// one does not change the other.
        /// </summary>
        private double _rAt = double.NaN;
        private double _rAtRule = double.NaN;
        private double _raBal = double.NaN;
        private double _raBalRec = double.NaN;
        private double _lBal = double.NaN;
        private double _lBalRec = double.NaN;
        private RelationalProperty<LengthParameter>  _lBalH;
        /// <summary>
        /// These four integers start at -1, which lies outside any zero-based index range. If one
        /// is used as an array index before assignment it throws IndexOutOfRangeException rather
        /// than silently selecting element 0.
        /// </summary>
        private int _rCoBf = -1;
        private int _rCoBa = -1;
        private int _rCoUf = -1;
        private int _rCoUa = -1;

        /// <summary>
        /// The flag starts false and the count starts at 0. Because the count is a long, it can
        /// exceed int.MaxValue (2,147,483,647) without overflow.
        /// </summary>
        private bool _bendingOk2Print = false;
        private long _bendingNoSections = 0;

        /// <summary>
        /// Two separate fields of the same list type, both null at construction. They refer to one
        /// list only if one of them is assigned the other's instance.
        /// </summary>
        private ObservableList<RulesDataElement> _propertyList = null;
        private ObservableList<RulesDataElement> _propertyListCopy = null;

        /// <summary>
        /// Once assigned, an ObservableCollection raises CollectionChanged on each Add, Remove,
        /// Clear or indexed replacement. Until then the field is null.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<Helpers.RuleSetEntry> _ruleSetEntryList;

        /// <summary>
        /// Named with a full namespace path while the neighbouring entries use
        /// Helpers.RuleSetEntry. It starts null like them.
        /// </summary>
        private GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Helpers.RuleSetEntry _oldRuleSetEntry;

        /// <summary>
        /// The explicit = null initializers match the default for reference fields, so these two
        /// behave exactly like fields with no initializer.
        /// </summary>
        private Helpers.RuleSetEntry _comboRuleSetEntry = null;
        private Helpers.RuleSetEntry _ruleSetEntry = null;

        /// <summary>
        /// The seven calculation model references in this block have no initializer and start null.
        /// Each must be created or assigned before its members can be used.
        /// </summary>
        private RulesDesignModel _rulesDesignModel;
        private RulesBendingModel _rulesBendingModel;
        private RulesS11AIyModel _rulesS11AIyModel;
        private RulesS11ASigPermModel _rulesS11ASigPermModel;
        private RulesPt5Ch2Model _rulesPt5Ch2HGUS;
        private IACSLoadCalculationFactorsModel _IACSLoadCalculationFactorsModel;
        private IACSPressuresModel _IACSPressuresModel;

        #region Name space r module class instantiations

        /// <summary>
        /// Explicitly null at construction, the same as its default.
        /// </summary>
        private RulesInfoModel _rulesInfoModel = null;

        #region Rule Naval Pt3 Ch1 module class instances
        /// <summary>
        /// Each of the thirteen model fields in this block starts null, so code reaching any of
        /// them must first assign an instance.
        /// </summary>
        private RuNavalPt3Ch1GeneralDataModel _ruNavalPt3Ch1GeneralDataModel = null;
        private RuNavalPt3Ch1StiffenerAsWelModel _ruNavalPt3Ch1StiffenerAsWelModel = null;
        private RuNavalPt3Ch1GirderAsWelModel _ruNavalPt3Ch1GirderAsWelModel = null;
        private RuNavalPt3Ch1PillarsModel _ruNavalPt3Ch1PillarsModel = null;
        private RuNavalPt3Ch1AccelerationModel _ruNavalPt3Ch1AccelerationModel = null;
        private RuNavalPt3Ch1SeaLoadsModel _ruNavalPt3Ch1SeaLoadsModel = null;
        private RuNavalPt3Ch1DeckLoadsModel _ruNavalPt3Ch1DeckLoadsModel = null;
        private RuNavalPt3Ch1TankLoadsModel _ruNavalPt3Ch1TankLoadsModel = null;
        private RuNavalPt3Ch1HullGirderLoadsModel _ruNavalPt3Ch1HullGirderLoadsModel = null;
        private RuNavalPt3Ch1UltimateLoadsModel _ruNavalPt3Ch1UltimateLoadsModel = null;
        private RuNavalPt3Ch1HGStressModel _ruNavalPt3Ch1HGStressModel = null;
        private RuNavalPt3Ch1MinThicknessModel _ruNavalPt3Ch1MinThicknessModel = null;
        private RuNavalPt3Ch1PlateThicknessModel _ruNavalPt3Ch1PlateThicknessModel = null; 
        #endregion

        #region Rule Yacht Pt3 Ch3 module class instances
        //PART 3, Chapter3  ===> SECTION 2 models
        private RuYachtPt3Ch3Sect2HullGirderLoadsModel _ruYachtPt3Ch3Sect2HullGirderLoadsModel = null;
        /// <summary>
        /// This field and the other Section 2 model references beside it each start null.
        /// </summary>
        private RuYachtPt3Ch3Sect2SeaPressuresModel _ruYachtPt3Ch3Sect2SeaPressuresModel = null;
        private RuYachtPt3Ch3Sect2DeckLoadsModel _ruYachtPt3Ch3Sect2DeckLoadsModel = null;
        private RuYachtPt3Ch3Sect2TankPressuresModel _ruYachtPt3Ch3Sect2TankPressuresModel = null;

        //PART 3, Chapter3  ===> SECTION 3 models
        private RuYachtPt3Ch3Sect3GeneralDataModel _ruYachtPt3Ch3Sect3GeneralDataModel = null;
        /// <summary>
        /// The six Section 3 model references start null and are independent fields, so assigning
        /// one leaves the others null.
        /// </summary>
        private RuYachtPt3Ch3Sect3AccelerationModel _ruYachtPt3Ch3Sect3AccelerationModel = null;
        private RuYachtPt3Ch3Sect3HullGirderLoadsModel _ruYachtPt3Ch3Sect3HullGirderLoadsModel = null;
        private RuYachtPt3Ch3Sect3SeaPressuresModel _ruYachtPt3Ch3Sect3SeaPressuresModel = null;
        private RuYachtPt3Ch3Sect3TankPressuresModel _ruYachtPt3Ch3Sect3TankPressuresModel = null;
        private RuYachtPt3Ch3Sect3DeckLoadsModel _ruYachtPt3Ch3Sect3DeckLoadsModel = null;

        //PART 3, Chapter4  
        private RuYachtPt3Ch4Sect3PlateThicknessModel _ruYachtPt3Ch4Sect3PlateThicknessModel = null;
        /// <summary>
        /// The plate thickness, stiffener, girder and pillar model references for Chapter 4 all
        /// start null.
        /// </summary>
        private RuYachtPt3Ch4Sect3StiffenerAshrWelModel _ruYachtPt3Ch4Sect3StiffenerAshrWelModel = null;
        private RuYachtPt3Ch4Sect3GirderAshrWelModel _ruYachtPt3Ch4Sect3GirderAshrWelModel = null;
        private RuYachtPt3Ch4Sect3PillarsModel _ruYachtPt3Ch4Sect3PillarsModel = null;

        //PART 3, Chapter5  
        private RuYachtPt3Ch5Sect6FibreMatrixModel _ruYachtPt3Ch5Sect6FibreMatrixModel;
        /// <summary>
        /// This group omits the = null initializer, but as reference fields these references are
        /// null all the same. The two declaration styles behave identically.
        /// </summary>
        private RuYachtPt3Ch5Sect6PlyModel _ruYachtPt3Ch5Sect6PlyModel;
        private RuYachtPt3Ch5Sect6CoreModel _ruYachtPt3Ch5Sect6CoreModel;
        private RuYachtPt3Ch5Sect6PanelBendingModel _ruYachtPt3Ch5Sect6PanelBendingModel;
        private RuYachtPt3Ch5Sect6BeamBendingModel _ruYachtPt3Ch5Sect6BeamBendingModel;
        #endregion

        #endregion

        #region Rule list and entry instantiations

        /// <summary>
        /// Every table in this block starts null, so adding rows or enumerating one requires
        /// assigning a list first. Enumerating a null reference throws.
        /// </summary>
        private RelationalList<Rule_Load> _seaPressureTable = null;
        private RelationalList<SeaPressureSurfaceCoefficients> _seaPressureSurfaceCoefficientsTable = null;
        /// <summary>
        /// The two Naval deck load tables and the Yacht deck load table share the row type
        /// Rule_Load but are three distinct fields.
        /// </summary>
        private RelationalList<Rule_Load> _ruNaval_DeckLoadTable = null;
        private RelationalList<Rule_Load> _ruNaval_DeckLoadWheelTable = null;
        private RelationalList<Rule_Load> _ruYacht_DeckLoadTable = null;
        private RelationalList<Rule_Load> _tankLoadTable = null;
        /// <summary>
        /// Holds PointDefinition rows, unlike the load tables around it.
        /// </summary>
        private RelationalList<PointDefinition> _slammingPolyLineTable = null;
        private RelationalList<StiffenerResult> _stiffenerTable = null;
        /// <summary>
        /// Four tables share the row type RuNaval_DesignStresses. The same row class therefore
        /// describes four separately held collections.
        /// </summary>
        private RelationalList<RuNaval_DesignStresses> _ruNaval_DesignStressesTable1 = null;
        private RelationalList<RuNaval_DesignStresses> _ruNaval_DesignStressesTable2 = null;
        private RelationalList<RuNaval_DesignStresses> _ruNaval_DesignStressesBucklingTable = null;
        private RelationalList<RuNaval_DesignStresses> _ruNaval_HullGirderLoadsTable = null;
        private RelationalList<RuYacht_DesignStresses> _ruYacht_DesignStressesTable = null;

        /// <summary>
        /// Fibre and matrix tables share FibreOrMatrixLine as row type, while the combined table
        /// below uses FibreAndMatrixLine.
        /// </summary>
        private RelationalList<FibreOrMatrixLine> _fibreTable = null;
        private RelationalList<FibreOrMatrixLine> _matrixTable = null;
        private RelationalList<PlyResult> _plyTable = null;
        /// <summary>
        /// _fullLayerTable and _layerTable hold the same SingleLayer row type in two independent
        /// lists.
        /// </summary>
        private RelationalList<SingleLayer> _fullLayerTable = null;
        private RelationalList<SingleLayer> _layerTable = null;

        private RelationalList<FibreAndMatrixLine> _fibreAndMatrixTable = null;
        private RelationalList<SingleCore> _CoreTable = null;

        /// <summary>
        /// The RulesData. qualifier makes name lookup resolve PlyLayer, CoreLayer and PadPlyLayer
        /// as types nested in RulesData or inherited from its base class, not as namespace-level
        /// types.
        /// </summary>
        private RelationalList<RulesData.PlyLayer> _innerLayerTable = null;
        private RelationalList<RulesData.PlyLayer> _outerLayerTable = null;
        private RelationalList<RulesData.CoreLayer> _coreLayerTable = null;
        private RelationalList<RulesData.PadPlyLayer> _padLayerTable = null;

        /// <summary>
        /// Five further tables reuse RulesData.PlyLayer rows, giving seven PlyLayer tables in this
        /// class counting the inner and outer layer tables above.
        /// </summary>
        private RelationalList<RulesData.PlyLayer> _innerSkinLayerTable = null;
        private RelationalList<RulesData.PlyLayer> _outerSkinLayerTable = null;
        private RelationalList<RulesData.PlyLayer> _websVerticalLayerTable = null;
        private RelationalList<RulesData.PlyLayer> _webBondingLayerTable = null;
        private RelationalList<RulesData.PlyLayer> _cappingLayerTable = null;


        #region IACS_LCFs table initialization
        /// <summary>
        /// Each of the four IACS tables starts null. The IACS_Fnls rows are named with and without
        /// the RulesData. qualifier.
        /// </summary>
        private RelationalList<IACS_LCFs> _IACS_LCFsTableOneLine = null;
        private RelationalList<IACS_LCFs> _IACS_LCFsTable = null;
        private RelationalList<IACS_Fnls> _IACS_FnlsTableOneLine = null;
        private RelationalList<RulesData.IACS_Fnls> _IACS_FnlsTable = null;
        #endregion

        #endregion





        /// <summary>
        /// The element type RulesMissingEntry is reached through the base class
        /// GenericDataBaseModel, not through RulesData.
        /// </summary>
        private ObservableCollection<GALDALOR.Commons.GenericDataControl.GenericDataBaseModel.GenericDataBaseModel.RulesMissingEntry> _rulesGeneralShipDataList = null;

        /// <summary>
        /// Starts null, since it has no initializer.
        /// </summary>
        private ObservableCollection<RulesEntry> _rulesEntryList;

        /// <summary>
        /// The identifier and description start null rather than empty, unlike _RSA and
        /// _ruleMessages.
        /// </summary>
        private string _rulesId;
        private string _rulesDescription;

        /// <summary>
        /// The length properties in this group are set to null explicitly, while the doubles start
        /// as NaN and _isbilgekeel starts false.
        /// </summary>
        private RelationalProperty<LengthParameter> _breadth = null;
        private double _ca = double.NaN;
        private double _CB = double.NaN;
        private double _delta = double.NaN;
        private RelationalProperty<LengthParameter> _depth = null;
        private RelationalProperty<LengthParameter> _gz = null;
        private RelationalProperty<LengthParameter> _height = null;
        private bool _isbilgekeel = false;
        /// <summary>
        /// Starts at int.MaxValue (2,147,483,647). In an unchecked context, adding 1 wraps to
        /// -2,147,483,648, so arithmetic on this start value gives a large negative number rather
        /// than an error.
        /// </summary>
        private int _n_years = int.MaxValue;
        /// <summary>
        /// Starts as an empty string rather than null, so reading Length or calling string methods
        /// on it before assignment does not throw.
        /// </summary>
        private string _RSA = String.Empty;
        private string _RSAHSLC = String.Empty;
        private RelationalProperty<LengthParameter> _scantLen = null;
        private double _slAlpha = double.NaN;
        /// <summary>
        /// Also starts at int.MaxValue, so a loop counting from 0 up to this value before
        /// assignment would run more than two billion times.
        /// </summary>
        private int _sLSteps = int.MaxValue;
        private RelationalProperty<LengthParameter> _TDammage = null;
        private RelationalProperty<LengthParameter> _TSC = null;



        /// <summary>
        /// Every double in this long block starts as NaN. Any result built from an unassigned input
        /// stays NaN through +, -, * and /, and through Math.Sqrt.
        /// </summary>
        private double _V0 = double.NaN;
        private double _aeffPillar = double.NaN;
        private double _alpha = double.NaN;
        private double _aspectRatio = double.NaN;
        private double _aspectRatioCorrected = double.NaN;
        private double _awa = double.NaN;
        private double _awb = double.NaN;
        private double _ax = double.NaN;
        private double _ay = double.NaN;
        private double _az = double.NaN;
        /// <summary>
        /// int.MaxValue start value again. In a switch over small case labels it matches only a
        /// default branch.
        /// </summary>
        private int _boundaryCondition = int.MaxValue;
        private RelationalProperty<LengthParameter>  _breadthPlateParallelSigL;
        private RelationalProperty<LengthParameter>  _breadthPlateTransverseSigL;
        private RelationalProperty<LengthParameter> _bslash;
        private RelationalProperty<LengthParameter>  _bsuperstructure;
        private RelationalProperty<LengthParameter>  _btank;

        /// <summary>
        /// Starts as NaN like the other doubles. The attributed fields around it still start as
        /// NaN.
        /// </summary>
        private double _cki = double.NaN;
        [XmlIgnore]
        private double _cF = double.NaN;  
        [XmlIgnore]
        private double _cP = double.NaN;
        private RelationalProperty<LengthParameter>  _curvature;
        [XmlIgnore]
        private double _cZ = double.NaN;
        private double _deltaPTank = double.NaN;
        private double _eModPillar = double.NaN; 
        private double _etap = double.NaN;
        private double _ey = double.NaN;
        private double _ez = double.NaN;
        private double _fa = double.NaN;
        private double _fb = double.NaN;
        private double _fEHelicopter = double.NaN;  
        private double _fEWheel = double.NaN;  
        private double _fEdynHelicopter = double.NaN;
        private double _fEdynWheel = double.NaN; 
        private double _fEstat = double.NaN;  
        private double _fEstatHelicopter = double.NaN; 
        private double _fEstatHelicopterLanding = double.NaN; 
        private double _fEstatHelicopterCrashLanding = double.NaN; 
        private double _fEstatwheel = double.NaN;
        private double _fETWheel = double.NaN;  
        private double _fL = double.NaN;
        private double _fm = double.NaN;
        private double _fmax = double.NaN;
        private double _footPrint = double.NaN;
        /// <summary>
        /// The booleans in this block start false, so a check on them before assignment takes the
        /// false branch.
        /// </summary>
        private bool _isCalcFootPrint = false;
        private double _fPillar = double.NaN;
        private double _fshear = double.NaN;
        private bool _isTransverseGlobalLoadAbsorption = false;
        private RelationalProperty<LengthParameter> _h1tank;  
        private RelationalProperty<LengthParameter>  _h2tank;  
        private RelationalProperty<LengthParameter>  _h3tank;  
        private RelationalProperty<LengthParameter>  _h1slashtank;  
        private RelationalProperty<LengthParameter>  _h2slashtank; 
        private RelationalProperty<LengthParameter>  _h3slashtank; 
        private RelationalProperty<LengthParameter>  _heightdeck; 
        private bool _isLongitudinalStiffened = false;
        private bool _isShellOrStrengthDeck = false;
        private double _iy = double.NaN;  
        private double _iz = double.NaN;  
        private double _kappaPillar = double.NaN;
        private double _iksp = double.NaN;
        private double _iksPillar = double.NaN;
        private double _lambda = double.NaN;  
        private double _lambda0 = double.NaN;
        private RelationalProperty<LengthParameter>  _length; 
        private RelationalProperty<LengthParameter>  _lsPillar; 
        private double _ma2 = double.NaN;
        private double _ma = double.NaN;  
        private double _maxtakeoffweight = double.NaN;
        private double _mb = double.NaN;
        private double _mbmax = double.NaN;  
        private double _mbPillar = double.NaN;
        private double _mmax = double.NaN;
        private double _mswfmax = double.NaN;  
        private double _mswfmin = double.NaN;  
        private double _mswmax = double.NaN; 
        private double _mswmin = double.NaN;  
        private double _mtfhog = double.NaN;  
        private double _mtfsag = double.NaN; 
        private double _mthog = double.NaN;  
        private double _mtsag = double.NaN;  
        private double _mwh = double.NaN;
        private double _mwvfhog = double.NaN;  
        private double _mwvfsag = double.NaN;
        private double _mwvhog = double.NaN;
        private double _mwvsag = double.NaN;
        [XmlIgnore]
        private double _n1 = double.NaN;
        [XmlIgnore]
        private double _n2 = double.NaN;
        [XmlIgnore]
        private double _n3 = double.NaN;
        [XmlIgnore]
        private double _n4 = double.NaN;
        /// <summary>
        /// The wheel count starts at int.MaxValue. Dividing a load by it before assignment gives a
        /// tiny number instead of NaN: 100.0 / 2147483647 is about 4.66e-8.
        /// </summary>
        private int _nwheels = int.MaxValue;
        private double _pAaw = double.NaN;  
        private double _pAfw = double.NaN; 
        private double _pAsw = double.NaN; 
        private double _pBH = double.NaN;  
        private double _pBK = double.NaN;  
        private double _pC = double.NaN;  
        private double _pD = double.NaN;
        private double _pDa = double.NaN;
        private double _pDesign = double.NaN;  
        private double _pDstat = double.NaN; 
        /// <summary>
        /// _pDstat, _pDstat_in, _pDstat_result and _pDstat_usedforcalculation are four separate
        /// fields, each starting as NaN. Writing one never updates the others.
        /// </summary>
        private double _pDstat_in = double.NaN;
        private double _pDstat_result = double.NaN;  
        private double _pDstat_usedforcalculation = double.NaN;
        private double _pDdyn = double.NaN;
        private double _phiPillar = double.NaN;  
        private double _pin = double.NaN;
        private double _pL = double.NaN;
        private double _plateField = double.NaN;  
        private double _pNT = double.NaN;
        private double _ps = double.NaN;  
        private double _psstat = double.NaN;  
        private double _psdyn = double.NaN;  
        private double _pt = double.NaN;
        private double _pt1heel = double.NaN;  
        private double _pt1heelstat = double.NaN; 
        private double _pt1heeldyn = double.NaN; 
        private double _pt1up = double.NaN; 
        private double _pt1upstat = double.NaN; 
        private double _pt1updyn = double.NaN; 
        private double _pt2stat = double.NaN; 
        private double _pt3 = double.NaN;
        private double _pt3stat = double.NaN; 
        private double _pt3dyn = double.NaN; 
        private double _ptyre = double.NaN;
        private double _pWT = double.NaN;
        private double _pWTstat = double.NaN; 
        private double _pWTdyn = double.NaN; 
        private double _q = double.NaN; 
        private double _qswfposMN = double.NaN; 
        private double _qswfnegMN = double.NaN;
        private double _qswfMN = double.NaN;
        private double _qswMN = double.NaN;
        private double _qswposMN = double.NaN; 
        private double _qswnegMN = double.NaN;
        private double _qt = double.NaN;
        private double _qtf = double.NaN;
        private double _qwh = double.NaN;
        private double _qwvfpos = double.NaN;
        private double _qwvfneg = double.NaN;
        private double _qwvpos = double.NaN;
        private double _qwvneg = double.NaN;
        private double _rhotank = double.NaN;
        private double _rm = double.NaN;
        private RelationalProperty<LengthParameter>  _rplate; 
        private double _rPlateRelative = double.NaN;  
        private double _rPlateRc = double.NaN;  
        private double _ry = double.NaN;  
        private double _sigmaki = double.NaN; 
        /// <summary>
        /// The stress doubles from here on start as NaN. Comparisons such as _sigmaL &gt; _sigmaLim
        /// are false whenever either side is NaN, and so is the reverse comparison.
        /// </summary>
        private double _sigmaL = double.NaN;
        private double _sigmaLa = double.NaN;
        private double _sigmaLaf = double.NaN;
        private double _sigmaLb = double.NaN;
        private double _sigmaLbf = double.NaN;
        private double _sigmaLim = double.NaN;
        private double _sigmaLf = double.NaN;
        private double _sigmaLmax = double.NaN;
        private double _sigmaLmin = double.NaN;
        private double _sigmaLout = double.NaN;
        private double _sigmaSWfmax = double.NaN;  
        private double _sigmaSWfmin = double.NaN;  
        private double _sigmaSWmax = double.NaN; 
        private double _sigmaSWmin = double.NaN; 
        private double _sigmafVm = double.NaN;
        private double _sigmaVm = double.NaN;
        private double _sigmaWHfmin = double.NaN;
        private double _sigmaWHfmax = double.NaN;
        private double _sigmaWHmin = double.NaN;
        private double _sigmaWHmax = double.NaN;
        private double _sigmaWVfhog = double.NaN;
        private double _sigmaWVfsag = double.NaN;
        private double _sigmaWVhog = double.NaN;
        private double _sigmaWVsag = double.NaN;
        private double _sigmaX = double.NaN;
        private double _sigmaXmax = double.NaN;
        /// <summary>
        /// Spacing lengths start null, like the other RelationalProperty&lt;LengthParameter&gt;
        /// fields in this block.
        /// </summary>
        private RelationalProperty<LengthParameter>  _spacing; 
        private RelationalProperty<LengthParameter>  _spacinga; 
        private double _sy_z = double.NaN;
        private double _sz_y = double.NaN;
        private double _tauL = double.NaN;
        private double _tauLa = double.NaN;
        private double _tauLaf = double.NaN;
        private double _tauLb = double.NaN;
        private double _tauLf = double.NaN;
        private double _tauLim = double.NaN;
        private double _tauLout = double.NaN;
        private double _tauSW = double.NaN;
        private double _tauSWf = double.NaN;
        private double _tauWH = double.NaN;
        private double _tauWHf = double.NaN;
        private double _tauWV = double.NaN;
        private double _tauWVf = double.NaN;
        private RelationalProperty<LengthParameter>  _tmin; 
        private RelationalProperty<LengthParameter>  _tnet; 
        private RelationalProperty<LengthParameter> _tnetwheel; 
        private RelationalProperty<LengthParameter>  _tsideplating; 
        private RelationalProperty<LengthParameter>  _unsuppSpan; 
        private double _wdeck = double.NaN;
        private double _wela = double.NaN;
        private double _welb = double.NaN;
        private double _wel = double.NaN;
        [XmlIgnore]
        private double _wheel_C = double.NaN; 
        private double _wspillar = double.NaN; 
        private double _xdl = double.NaN; 
        private RelationalProperty<LengthParameter>  _xpos;   
        private RelationalProperty<LengthParameter>  _xposFullSLStart; 
        private RelationalProperty<LengthParameter>  _xposSLStart; 
        private RelationalProperty<LengthParameter>  _ytank;  
        private RelationalProperty<LengthParameter>  _zT; 
        private RelationalProperty<LengthParameter>  _zneutral;  
        private RelationalProperty<LengthParameter>  _ypos;  
        private RelationalProperty<LengthParameter>  _zpos;
        private double _mMSWhog = double.NaN;
        private double _mMSWsag = double.NaN;
        private double _mQSWpos = double.NaN;
        private double _mQSWneg = double.NaN;
        private double _mwvs11ahog = double.NaN;
        private double _mwvs11asag = double.NaN;
        /// <summary>
        /// Starts with the concrete value StiffenerTypeEnum.Bulb, so it never holds an unset
        /// marker. Without the initializer it would take whichever enum member has the value 0.
        /// </summary>
        private GALDALOR.Nauticus.Hull.Model.StiffenerTypeEnum _profileType = GALDALOR.Nauticus.Hull.Model.StiffenerTypeEnum.Bulb;
        private double _qwvs11apos = double.NaN;
        private double _qwvs11aneg = double.NaN;
        /// <summary>
        /// Starts at -1, matching the other integer selectors that use -1.
        /// </summary>
        private int _surfaceType = -1;
        private double _misPillar = double.NaN;
        private double _mIyhog = double.NaN;
        private double _mIysag = double.NaN;      
        private double _mS11AN = double.NaN;
        private double _mS11AIy = double.NaN;
        private double _mLoadCenterZ = double.NaN;
        private double _mReH = double.NaN;
        private double _mS11Aqv = double.NaN;
        private double _mS11Atoff = double.NaN;
        private double _mS11ASighg = double.NaN;
        private double _mS11ASighghog = double.NaN;
        private double _mS11ASighgsag = double.NaN;
        private double _mS11ASigeqhog = double.NaN;
        private double _mS11ASigeqsag = double.NaN;
        private double _mS11ASigpermhog = double.NaN;
        private double _mS11ASigpermsag = double.NaN;
        private double _mS11ATauhg = double.NaN;
        private double _mS11ATauhgpos = double.NaN;
        private double _mS11ATauhgneg = double.NaN;
        private double _mS11ATaueqpos = double.NaN;
        private double _mS11ATaueqneg = double.NaN;
        private double _mS11ATaupermpos = double.NaN;
        private double _mS11ATaupermneg = double.NaN;
        /// <summary>
        /// The three flags start false, so any branch guarded by them is skipped until they are set
        /// true.
        /// </summary>
        private bool _mCN_WIV = false;
        private bool _mCN_HMONG = false;
        private bool _mWIV_UseGammaDU = false;
        /// <summary>
        /// The value starts as NaN while its switch _mWIV_UseGammaDU starts false. Turning the
        /// switch on without assigning the value lets NaN into any formula that reads it.
        /// </summary>
        private double _mWIV_GammaDU = double.NaN;
        private double _mWIV_V = double.NaN;
        private double _mWIV_Alpha = double.NaN;
        private bool _mWIV_UseWIVLevel2 = false;
        private double _mWIV_MD = double.NaN;
        private double _mWIV_MSW = double.NaN;
        private double _mWIV_MWV = double.NaN;
        private double _mWIV_M = double.NaN;
        private double _mWIV_MR = double.NaN;
        /// <summary>
        /// The Pt5Ch2 factors are all independent NaN-initialized doubles.
        /// </summary>
        private double _mPt5Ch2_GammaS = double.NaN;
        private double _mPt5Ch2_GammaW = double.NaN;
        private double _mPt5Ch2_GammaW2 = double.NaN;
        private double _mPt5Ch2_GammaWH = double.NaN;
        private double _mPt5Ch2_GammaWH_HMON = double.NaN;
        private double _mPt5Ch2_GammaWH_general = double.NaN;
        private double _mPt5Ch2_GammadU = double.NaN;
        /// <summary>
        /// The minimum thickness lengths and _zc0 have no initializer and start null.
        /// </summary>
        private RelationalProperty<LengthParameter> _tminFlatPlateKeel;
        private RelationalProperty<LengthParameter> _tminShellZLowerzC0;
        private RelationalProperty<LengthParameter> _tminShellZGreaterzC0;
        private RelationalProperty<LengthParameter> _tminChainLocker;
        private RelationalProperty<LengthParameter> _tminOther;
        private RelationalProperty<LengthParameter> _zc0;
        private double _ruNaval_Alpha = double.NaN;
        /// <summary>
        /// Beam, CP, deck load, deck and fQ selectors start at -1, while _ruNaval_ElementType below
        /// starts at 0.
        /// </summary>
        private int _beamType = -1;
        private int _ruNaval_CPType = -1;
        private int _ruNaval_DeckLoadType = -1;
        private int _ruNaval_DeckType = -1;
        /// <summary>
        /// Starts at 0 rather than -1, so before assignment it reads as an ordinary in-range
        /// integer.
        /// </summary>
        private int _ruNaval_ElementType = 0;
        private int _ruNaval_fQSect5 = -1;
        private double _gamma = double.NaN;
        private double _ruNaval_GammaLPillar = double.NaN;
        private double _ruNaval_GammaM = double.NaN;
        private bool _isRestrainedAtA = false;
        private bool _isRestrainedAtB = false;
        private double _nk = double.NaN;
        private double _pAtA = double.NaN;
        private double _pAtB = double.NaN;
        /// <summary>
        /// Starts at 0, whereas the Yacht pillar selector _ruYacht_PillarType starts at -1.
        /// </summary>
        private int _ruNaval_PillarType = 0;
        private int _ruNaval_ShapeType = -1;
        private int _ruNaval_StructureType = -1;
        private RelationalProperty<LengthParameter>  _ruNaval_T;

        /// <summary>
        /// Starts at -1, so it differs from _ruNaval_ElementType's start value of 0.
        /// </summary>
        private int _ruNaval_TminElementType = -1;
        private double _ruYacht_Alpha = double.NaN;
        private double _ruYacht_AngleForestay = double.NaN;
        [XmlIgnore]
        private RelationalProperty<LengthParameter> _ruYacht_APMast; 
        private double _ruYacht_Beff = double.NaN;
        private double _ruYacht_Beta = double.NaN;
        [XmlIgnore]
        private double _ruYacht_BMComb = double.NaN; 
        [XmlIgnore]
        private double _ruYacht_BMRig = double.NaN; 
        [XmlIgnore]
        private double _ruYacht_BMSlam = double.NaN; 
        private RelationalProperty<LengthParameter> _ruYacht_BW;
        [XmlIgnore]
        private double _ruYacht_C0 = double.NaN; 
        private RelationalProperty<LengthParameter> _ruYacht_CappingW;
        private double _ruYacht_CompositeAlpha = double.NaN;
        private double _ruYacht_CompositeBeta1 = double.NaN;
        private double _ruYacht_CompositeBeta2 = double.NaN; 
        private double _ruYacht_CompositeGamma1 = double.NaN;
        private double _ruYacht_CompositeGamma2 = double.NaN;
        private double _ruYacht_CompositePlateField = double.NaN; 
        private RelationalProperty<LengthParameter> _ruYacht_CompositeSx;
        private RelationalProperty<LengthParameter> _ruYacht_CompositeSy;
        private int _ruYacht_CPType = -1;
        [XmlIgnore]
        private double _ruYacht_Cc = double.NaN; 
        [XmlIgnore]
        private double _ruYacht_Cv = double.NaN; 
        private int _ruYacht_DeckLoadType = -1;
        private int _ruYacht_DeckType = -1;
        private int _ruYacht_CoreDirection = -1;
        private RelationalProperty<LengthParameter> _ruYacht_DistMasttoForestay;
        private RelationalProperty<LengthParameter> _ruYacht_DistFPtoForestay;
        /// <summary>
        /// Starts at 0, like the Naval element selector, while the other Yacht selectors around it
        /// start at -1.
        /// </summary>
        private int _ruYacht_ElementType = 0;
        private double _ruYacht_Emean = double.NaN; 
        private int _ruYacht_fQ = -1;
        private double _ruYacht_Fqmax = double.NaN;
        private double _ruYacht_Fqmax2nd = double.NaN;
        [XmlIgnore]
        private double _ruYacht_FzBackstay = double.NaN; 
        [XmlIgnore]
        private double _ruYacht_FzForestay = double.NaN; 
        private double _ruYacht_Icorr = double.NaN; 
        [XmlIgnore]
        private double _cHS = double.NaN;  
        [XmlIgnore]
        private double _cLC = double.NaN;
        private RelationalProperty<LengthParameter> _ruYacht_L1;
        private double _ruYacht_loadForestay = double.NaN;
        private RelationalProperty<LengthParameter> _ruYacht_LoadWidth;
        private double _ruYacht_Mbmax = double.NaN;
        private double _ruYacht_PHmin = double.NaN;
        private double _ruYacht_PHplate = double.NaN; 
        private double _ruYacht_PHstiff = double.NaN; 
        private int _ruYacht_PillarType = -1;
        private double _ruYacht_PslPlate = double.NaN; 
        private double _ruYacht_PslStiff = double.NaN;
        private double _ruYacht_PslGirder = double.NaN;
        private RelationalProperty<LengthParameter> _ruYacht_SkinCoreT;
        private RelationalProperty<LengthParameter> _ruYacht_StringerCoreH;
        private RelationalProperty<LengthParameter> _ruYacht_StringerCoreW;
        private double _ruYacht_s_SuppAreaPlate = double.NaN; 
        private double _ruYacht_s_SuppAreaStiff = double.NaN;
        [XmlIgnore]
        private double _ruYacht_SFComb = double.NaN; 
        [XmlIgnore]
        private double _ruYacht_SFRig = double.NaN; 
        [XmlIgnore]
        private double _ruYacht_SFSlam = double.NaN; 
        private int _ruYacht_ShapeType = -1;
        /// <summary>
        /// Starts at int.MaxValue, the same start value as _sLSteps, to which it is a separate
        /// counterpart.
        /// </summary>
        private int _ruYacht_SLSteps = int.MaxValue;
        private int _ruYacht_StructureType = -1;
        private RelationalProperty<LengthParameter> _ruYacht_T;
        private RelationalProperty<LengthParameter> _ruYacht_TH;
        private int _ruYacht_TminElementType = -1;
        private RelationalProperty<LengthParameter> _ruYacht_UnsupportedL;
        private double _ruYacht_Vsl = double.NaN;
        private RelationalProperty<LengthParameter> _ruYacht_WebBondingW;



        #region IACS related
        /// <summary>
        /// The IACS inputs start as NaN, and the length _TLC starts null.
        /// </summary>
        private RelationalProperty<LengthParameter> _TLC;   
        private double _DisplLC = double.NaN;
        private double _AwLC = double.NaN;  
        private double _KrLC = double.NaN;    
        private double _GMLC = double.NaN;  
        private double _CBLC = double.NaN; 
        private double _CwpLC = double.NaN;
        private double _fBL = double.NaN;
        private double _fTLLC = double.NaN;
        private double _Tr = double.NaN;
        private double _HSM1_LCF = double.NaN;
        private double _HSM2_LCF = double.NaN;
        /// <summary>
        /// The three IACS selectors start at -1.
        /// </summary>
        private int _IACS_EDW_ShortType = -1;
        private int _IACS_CWVetcType = -1;
        private int _IACS_LoadScenario_ShortType = -1;
        #endregion


        /// <summary>
        /// Starts as an empty string, so text can be appended with += before any other assignment
        /// without producing a leading null.
        /// </summary>
        private string _ruleMessages = "";

        #region Calculation output objects and data collections
        /// <summary>
        /// Graph and list outputs come in pairs of different row types, such as
        /// AccelerationGraphEntry and AccelerationEntry. Each member of a pair starts null and is
        /// assigned independently.
        /// </summary>
        private RelationalList<AccelerationGraphEntry> _accelerationGraph = null;
        private RelationalList<AccelerationEntry> _accelerationList = null;

        private RelationalList<RuNaval_MomentsGraphEntry> _ruNaval_MomentsGraph = null;
        private RelationalList<RuNaval_MomentsEntry> _ruNaval_MomentsList = null;

        private RelationalList<RuNaval_VerticalMomentsGraphEntry> _ruNaval_VerticalMomentsGraph = null;
        private RelationalList<RuNaval_VerticalMomentsEntry> _ruNaval_VerticalMomentsList = null;

        private RelationalList<RuNaval_MTGraphEntry> _ruNaval_MTGraph = null;
        private RelationalList<RuNaval_MTEntry> _ruNaval_MTList = null;

        /// <summary>
        /// The RSA result table starts null like the other output collections.
        /// </summary>
        private RelationalList<RSAResult> _rsaTable = null;

        /// <summary>
        /// The Yacht outputs hold four graph and list pairs: bending, shear force, moments and
        /// vertical moments.
        /// </summary>
        private RelationalList<RuYacht_BendingGraphEntry> _ruYacht_BendingGraph = null;
        private RelationalList<RuYacht_BendingEntry> _ruYacht_BendingList = null;
        private RelationalList<RuYacht_ShearForceGraphEntry> _ruYacht_ShearForceGraph = null;
        private RelationalList<RuYacht_ShearForceEntry> _ruYacht_ShearForceList = null;
        private RelationalList<RuYacht_MomentsGraphEntry> _ruYacht_MomentsGraph = null;
        private RelationalList<RuYacht_MomentsEntry> _ruYacht_MomentsList = null;
        private RelationalList<RuYacht_VerticalMomentsGraphEntry> _ruYacht_VerticalMomentsGraph = null;
        private RelationalList<RuYacht_VerticalMomentsEntry> _ruYacht_VerticalMomentsList = null;

        //Bending output
        private RelationalProperty<LengthParameter>  _hMax;
        /// <summary>
        /// _hMax, _hMin and _hMbMax have no initializer and start null.
        /// </summary>
        private RelationalProperty<LengthParameter>  _hMin;
        /// <summary>
        /// _mbMax here and _mbmax in the input block are distinct fields, since C# names are
        /// case-sensitive. Assigning one leaves the other as NaN.
        /// </summary>
        private double _mbMax = double.NaN;
        private double _mCR1 = double.NaN;
        private double _mCR2 = double.NaN;
        private RelationalProperty<LengthParameter>  _hMbMax;
        /// <summary>
        /// Starts as NaN, and its companion length _lCoGASub starts null.
        /// </summary>
        private double _aSub = double.NaN;
        private RelationalProperty<LengthParameter> _lCoGASub;

        /// <summary>
        /// The bending graph and list start null. They are separate from the Yacht bending pair
        /// above even though the names are alike.
        /// </summary>
        private RelationalList<RulesData.BendingGraphEntry> _bendingGraph = null;
        private RelationalList<RulesData.BendingEntry> _bendingList = null;
        #endregion

        #endregion

    }

}
