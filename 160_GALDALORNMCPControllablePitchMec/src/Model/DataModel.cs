/*
 * Holds the inputs for a controllable pitch mechanism strength calculation as a model that
 * XmlSerializer reads and writes under the root element ControllablePitchMechanism. It mixes plain
 * numbers, flags and enums with unit-typed quantities such as Length, Force, Pressure, Angle and
 * VibratoryStress. The constructor is private, so outside code uses CreateInstance; the
 * constructor fills in default factors, enum choices and separate FatigueModel objects through
 * properties. Setting CurrentTag looks up a matching description constant on Utility by reflection
 * and raises change notifications. Snapshot models and page-switching flags are XmlIgnore, so they
 * exist only in memory.
 */
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.ControllablePitchMechanism.Model;
using GALDALOR.NMCP.Common.MVVM;
using GALDALOR.NMCP.Common.Unit;
using System.Xml.Serialization;

using System.Collections.Generic;

namespace GALDALOR.NMCP.ControllablePitchMechanism.Model
{
    [XmlRoot("ControllablePitchMechanism", Namespace = "", IsNullable = false)]
    public partial class DataModel : DataModelBase
    {
        private const double EPSILON = 1e-06;
        /// <summary>
        /// Unit symbols are held as compile-time constants, so XmlSerializer never writes them and
        /// they cannot differ between saved files.
        /// </summary>
        private const string LengthUnit = "mm";
        private const string ForceUnit = "N";
        private const string PressureUnit = "bar";
        private const string VibratoryStressUnit = "N/mm^2";
        private const string AngleUnit = "deg";
        /// <summary>
        /// Backing store for CurrentTag; its value is also the prefix of the reflection lookup name
        /// for the input description.
        /// </summary>
        private string _currentTag;
        private bool _specifyBoltThreadPitch;
        private ThreadSizeEnum _mNumBladeBolt;
        private int _numOfBoltsFwdSide;
        private int _numOfBoltsAftSide;
        private Angle _betaMax;
        private Angle _betaMean;
        private MaterialOfBladeHubCylinderEnum _hubMaterial;
        private double _chcr;
        private double _mublc;
        private NotchTypeForGeometricalStressEnum _notchTypeBladeCarrier;
        private double _alphaBlc;
        private double _surfRoughnessNotch;
        /// <summary>
        /// Each component group repeats the same pattern: use-FEM flags, then a local stress
        /// amplitude, a nominal stress amplitude and a nominal mean stress for each of the Dyn,
        /// Pitch, Ss and Ice cases, followed by FEM-based maximum pressures. The same layout recurs
        /// below with the Crp, Rw and Pp suffixes.
        /// </summary>
        private bool _useStressFromFemForDynamicBladeLoadsBblc;
        private bool _useStressFromFemForIceClassLoadBblc;
        private double _localStressAmplitudeDynBblc;
        private double _nominalStressAmplitudeDynBblc;
        private double _nominalMeanStressBblc;
        private double _localStressAmplitudePitchBblc;
        private double _nominalStressAmplitudePitchBblc;
        private double _nominalMeanStressPitchBblc;
        private double _localStressAmplitudeSsBblc;
        private double _nominalStressAmplitudeSsBblc;
        private double _nominalMeanStressSsBblc;
        private double _localStressAmplitudeIceBblc;
        private double _nominalStressAmplitudeIceBblc;
        private double _nominalMeanStressIceBblc;
        private bool _useStressFromFemForStaticStrengthBblc;
        private double _maxPressureMaxHydBblcFem;
        private double _maxPressureIceLoadBblcFem;
        private double _maxPressureBladeFailureLoadBblcFem;
        private MaterialOfRetainingWallCrankPinEnum _materialOfCrankPin;
        private TypeOfCrankPinEnum _typeOfCrankPin;
        private double _surfaceRoushnessCrp;
        private bool _useStressFromFemForDynamicBladeLoadsCrp;
        private bool _useStressFromFemForPitchAdjustmentsCrp;
        private bool _useStressFromFemForStartStopCrp;
        private bool _useStressFromFemForIceClassLoadCrp;
        private double _localStressAmplitudeDynCrp;
        private double _nominalStressAmplitudeDynCrp;
        private double _nominalMeanStressCrp;
        private double _localStressAmplitudePitchCrp;
        private double _nominalStressAmplitudePitchCrp;
        private double _nominalMeanStressPitchCrp;
        private double _localStressAmplitudeSsCrp;
        private double _nominalStressAmplitudeSsCrp;
        private double _nominalMeanStressSsCrp;
        private double _localStressAmplitudeIceCrp;
        private double _nominalStressAmplitudeIceCrp;
        private double _nominalMeanStressIceCrp;
        private bool _useStressFromFemForStaticStrengthCrp;
        private double _maxSurfacePressureCrpFem;
        private double _maxPressureIceLoadCrpFem;
        private double _maxPressureBladeFailureLoadCrpFem;


        //override warning color design
        private const string RedColor = "Red";
        private const string GreenColor = "Green";
        #region Ship and Propeller Particulars
        /// <summary>
        /// Enum fields hold the enum value 0 until they are set. PropellerApplication is the
        /// exception, because the constructor sets it to Propulsion.
        /// </summary>
        private IceClassEnum _iceClass;
        private SystemTypeEnum _systemType;
        private PropellerTypeEnum _propellerType;
        private PropellerApplicationEnum _propellerApplication;
        private bool _isPushPullRelevant;
        #endregion
        /// <summary>
        /// Unlike the other fields this one is public and has no XmlIgnore, so XmlSerializer writes
        /// and reads it directly as an element of the saved model.
        /// </summary>
        public bool _enterTool;

        //General input

        private bool _withCombinator;
        private ThrustEstMethodEnum _thrustEstimationMethod;
        private double _mt;
        /// <summary>
        /// Several inputs come in pairs: _mt and _mtEstimate, _hmcr70Facade and _hmcr70Estimate,
        /// _nice and _niceEstimate, and the force and length pairs under blade pitch control. Each
        /// pair keeps an entered value and an estimate in separate fields, so one never overwrites
        /// the other.
        /// </summary>
        private double _mtEstimate;
        private double _nhcDyn;
        private double _npitch;
        private MaterialOfBladeHubCylinderEnum _propellerBladeMaterial;
        private int _numberOfBlades;
        private double _propellerDiameterFacade;
        private double _hd70Facade;
        private double _hmcr70Facade;//facade value
        private double _hmcr70Estimate;
        private double _hdRootFacade;//root propeller blade
        private double _hd100Facade;
        private double _ear;
        private double _vs;
        private double _w;
        private double _deltaW;

        #region Retaining Wall Crank Pin
        private MaterialOfRetainingWallCrankPinEnum _materialOfRetainingWall;
        private double _surfaceRoughnessRw;

        private bool _useStressFromFemForDynamicBladeLoadsRw;
        private bool _useStressFromFemForPitchAdjustmentsRw;
        private bool _useStressFromFemForStartStopRw;
        private bool _useStressFromFemForIceClassLoadRw;
        private double _localStressAmplitudeDynRw;
        private double _nominalStressAmplitudeDynRw;
        private double _nominalMeanStressRw;
        private double _localStressAmplitudePitchRw;
        private double _nominalStressAmplitudePitchRw;
        private double _nominalMeanStressPitchRw;
        private double _localStressAmplitudeSsRw;
        private double _nominalStressAmplitudeSsRw;
        private double _nominalMeanStressSsRw;
        private double _localStressAmplitudeIceRw;
        private double _nominalStressAmplitudeIceRw;
        private double _nominalMeanStressIceRw;
        private bool _useStressFromFemForStaticStrengthRw;
        private double _maxSurfacePressureRwFem;
        private double _maxPressureIceLoadRwFem;
        private double _maxPressureBladeFailureLoadRwFem;
        #endregion

        //blade flange connection
        //optional input
        private int _stressBlockNumber;//mBlc
        private double _nice; //facade value
        private double _niceEstimate;   //estimate value
        private double _dPropHubFacade;//basic value

        //optional input for icing dynamic load
        private IceLengthEnum _iceLength;
        private double _cTE60;
        private double _cLE60;
        private double _cTE70;
        private double _cLE70;
        private double _cTE90;
        private double _cLE90;
        private double _cTE95;
        private double _cLE95;
        private double _cTE100;
        private double _cLE100;
        private PropulsionTypeEnum _propulsionType;
        private PropellerLocationEnum _propellerLocation;
        private double _h0Facade;//basic value

        #region Push-Pull Rod Connections
        private MaterialOfPushPullRodEnum _materialOfPushPullRod;        
        private int _nppFlBolt;
        private double _surfaceRoughnessPp;
        private bool _isRelevantPpNotch;
        private NotchLocationPushPullRodEnum _pprodFatLoc;
        private TypeOfNotchEnum _notchTypePushPullRod;
        private bool _isRelevantPpWeld;
        private ThreadSizeEnum _mNumFlangeBolt;
        private bool _isRelevantPpBoltedFlange;
        private bool _isRelevantPpThreadedConnection;
        private bool _isRelevantPpShrinkFitToCrosshead;
        private double _poissonRatioForCrosshead;
        private bool _useStressFromFemForPitchAdjustmentsPp;
        private bool _useStressFromFemForStartStopPp;
        private bool _useStressFromFemForIceClassLoadPp;
        private double _localStressAmplitudeDynPp;
        private double _nominalStressAmplitudeDynPp;
        private double _nominalMeanStressPp;
        private double _localStressAmplitudePitchPp;
        private double _nominalStressAmplitudePitchPp;
        private double _nominalMeanStressPitchPp;
        private double _localStressAmplitudeSsPp;
        private double _nominalStressAmplitudeSsPp;
        private double _nominalMeanStressSsPp;
        private double _localStressAmplitudeIcePp;
        private double _nominalStressAmplitudeIcePp;
        private double _nominalMeanStressIcePp;
        #endregion
        // Servo cylinder
        private bool _isReliefValveForExternalLoad;
        private bool _withInterHubPressure;
        private double _fC70; // basic
        private MaterialOfBladeHubCylinderEnum _servoCylinderMaterial;
        private double _shapeFactorCurvedPart;

        private ThreadSizeEnum _mNumClampingBolt;
        private int _numClampingBolts;
        private double _boltLoadFactorClampingBolt;
        #region Blade bolts in group 2
        /// <summary>
        /// Unit-typed quantities are created as zero instead of being left null. Reading any of
        /// them before input therefore gives a zero quantity, not a null reference.
        /// </summary>
        private Length _minShankDiaBladeBolt = new Length(0d);
        private Length _pitchCircleDiaBladeBolt = new Length(0d);
        private Length _disSpindleAxis2TiltLine = new Length(0d);
        /// <summary>
        /// The default-value switches start true, so a fresh model begins in default mode for each
        /// group that has one. The same holds for _useDefaultValueBoltLocation,
        /// _useDefaultBoltSupportFactor, _useDefaultValueCrankPin, _useGeneralDefaultValue,
        /// _useDefaultValuePropBlade, _useDefaultValueRetainingWall and
        /// _useDefaultValuePushPullRod.
        /// </summary>
        private bool _useDefaultValueBladeBolt = true;
        private ThreadTypeEnum _bladeBoltThreadType = ThreadTypeEnum.Machined;
        private VibratoryStress _fatigueStrBladeBolt = new VibratoryStress(0d);
        private Length _threadPitchBladeBolt = new Length(0d);
        /// <summary>
        /// Starts at 0.15 instead of zero, so a fresh model already carries this coefficient.
        /// </summary>
        private double _fricCoeffBladeFlaCraDisk = 0.15d;
        private VibratoryStress _yieldStrBladeBolt = new VibratoryStress(0d);
        private VibratoryStress _boltPretensionStressBladeBolt = new VibratoryStress(0d);
        private bool _useDefaultValueBoltLocation = true;
        private bool _useDefaultBoltSupportFactor = true;
        #endregion

        #region Shear pin in group 3
        private Length _shearPinDia = new Length(0d);
        private Length _dshPinI = new Length(0d);
        private Length _shearPinPitchDia = new Length(0d);
        private VibratoryStress _yieldStrShearPin = new VibratoryStress(0d);
        #endregion

        #region Bearings in group 7
        private Length _outDiaBearing = new Length(0d);
        private Length _innerDiaBearing = new Length(0d);
        private Length _breadthBearing = new Length(0d);
        private Length _thicknessBearing = new Length(0d);
        #endregion
        private Length _notchRadius = new Length(0d);
        private VibratoryStress _yieldStrBladeCarrier = new VibratoryStress(0d);
        private VibratoryStress _tensileStrBladeCarrier = new VibratoryStress(0d);

        #region Crank pin inputs
        private Length _diaCrankPin = new Length(0d);
        private Length _heightOfCrankPin = new Length(0d);
        private bool _useDefaultValueCrankPin = true;
        private Length _radiusCrankpin = new Length(0d);
        private Length _filletRadiusCrankPin = new Length(0d);
        private Angle _crankPinAngleMCR = new Angle(0d);
        private Angle _crankPinAngleMechanicalStop = new Angle(0d);
        private VibratoryStress _yieldStrCrankPin = new VibratoryStress(0d);
        private VibratoryStress _tensileStrCrankPin = new VibratoryStress(0d);
        #endregion


        /// <summary>
        /// These three string-to-string dictionaries start empty rather than null. Code can add to
        /// them or query them without first creating them.
        /// </summary>
        private Dictionary<string, string> _overrideDefaultValueCollection = new Dictionary<string, string>();
        private Dictionary<string, string> _negativeInputErrorCollection = new Dictionary<string, string>();
        private Dictionary<string, string> _zeroGeometryInputErrorCollection = new Dictionary<string, string>();
        #region General particulars

        private RateOfEnergy _enginePower = new RateOfEnergy(0d);
        private RotationalSpeed _propellerSpeed = new RotationalSpeed(0d);
        private Force _propellerThrustMcrFreeRunning = new Force(0d);
        private Force _thoEstimate = new Force(0d);
        private bool _useGeneralDefaultValue = true;

        #endregion

        #region Propeller blade flange connection

        private Length _hblFlange = new Length(0d);
        private Length _propellerDiameter = new Length(0d);
        private Length _chordLength60R = new Length(0d);
        private Length _bladeFlangeDiameter = new Length(0d);
        private Mass _weightOfPropellerBlade = new Mass(0d);
        private bool _useDefaultValuePropBlade = true;

        private Length _hd70 = new Length(0d);
        private Length _hmcr70 = new Length(0d);
        /// <summary>
        /// Starts at 0.3 instead of zero, unlike the neighbouring length quantities.
        /// </summary>
        private double _relativeRootRadius = 0.3;
        #endregion


        #region //Blade Carrier
        private Length _effectiveBreadthofGuideBlock = new Length(0d);
        private Length _effectiveHeightofGuideBlock = new Length(0d);
        private VibratoryStress _yieldStrGuideBlock = new VibratoryStress(0d);
        #endregion

        #region // Crank Pin and RetainingWall

        private bool _useDefaultValueRetainingWall = true;
        private Length _effectiveRootThickness = new Length(0d);
        private Length _heightOfRetainingWall = new Length(0d);
        private Length _filletRadiusOfRetainingWall = new Length(0d);
        private VibratoryStress _yieldStrRetainingWall = new VibratoryStress(0d);
        private VibratoryStress _tensileStrRetainingWall = new VibratoryStress(0d);

        #endregion


        #region //Blade pitch control

        private Length _c70 = new Length(0d);
        private Length _c80 = new Length(0d);
        private Length _e80 = new Length(0d);
        private Length _rSFf = new Length(0d);
        private Length _rSFfEstimate = new Length(0d);
        private Length _rSFb = new Length(0d);
        private Length _rSFbEstimate = new Length(0d);
        private Angle _betaTiltFf = new Angle(0d);
        private Angle _betaTiltFb = new Angle(0d);
        private Angle _betaTiltFex = new Angle(0d);
        private Force _ff = new Force(0d);
        private Force _ffEstimate = new Force(0d);
        private Force _fb = new Force(0d);
        private Force _fbEstimate = new Force(0d);
        private Force _fexf = new Force(0d);
        private Force _fexfEstimate = new Force(0d);
        private Force _fexb = new Force(0d);
        private Force _fexbEstimate = new Force(0d);
        /// <summary>
        /// The factors in this block start at fixed non-zero values: 1.5, 1.3 and 1.0 for the three
        /// ice factors, and 0.78, 0.78 and 0.8 for _rFf, _rFb and _rFex below. The forces, lengths,
        /// angles and pressures around them start at zero.
        /// </summary>
        private double _sfIceDyn = 1.5;
        private double _sfIceMax = 1.3;
        private double _sfIceFex = 1.0;
        private Length _rSFex = new Length(0d);
        private double _rFf = 0.78;
        private double _rFb = 0.78;
        private double _rFex = 0.8;
        private Force _thIce = new Force(0d);
        private Pressure _pice = new Pressure(0d);
        private Angle _alphaIceFf = new Angle(0d);
        private Angle _alphaIceFb = new Angle(0d);
        private Angle _alphaIceFex = new Angle(0d);
        private Length _rcylrootSection = new Length(0d);
        private Length _ccrit = new Length(0d);
        private Length _tcrit = new Length(0d);
        private VibratoryStress _sigmaMaxBladeYield = new VibratoryStress(0d);
        private VibratoryStress _sigmaMaxBladeTensile = new VibratoryStress(0d); 
        private Length _dPropHub = new Length(0d); 

        #endregion

        #region //Pitch Stop Calculation

        private Angle _phiIceMax = new Angle(0d);
        private Angle _phiIceDyn = new Angle(0d);

        #endregion

        #region // PushPullRod

        private Length _lppBuckl = new Length(0d);
        private Length _represDiameterOfRod = new Length(0d);
        private Length _represInnerDiameterOfRod = new Length(0d);
        private Length _minDiameterOfRod = new Length(0d);
        private Length _dippMin = new Length(0d);
        private VibratoryStress _yieldStrengthOfRodMaterial = new VibratoryStress(0d);
        private VibratoryStress _tensileStrengthOfRodMaterial = new VibratoryStress(0d);
        private bool _useDefaultValuePushPullRod = true;
        private Length _minDiameterInWayOfNotch = new Length(0d);
        private Length _shoulderDiameter = new Length(0d);
        private Length _dinotchPp = new Length(0d);
        private VibratoryStress _sigmauSleeveNotch = new VibratoryStress(0d);
        private Length _notchRadiusOfRod = new Length(0d);
        private Length _diamInWayOfWeld = new Length(0d);
        private Length _diweldPp = new Length(0d);
        private Length _flangeBoltDiameter = new Length(0d);
        /// <summary>
        /// This load-sharing factor starts at 0.25, and _poissonRatioForPushPullRod further down
        /// starts at 0.3. The other push-pull rod inputs start at zero.
        /// </summary>
        private double _flangeBoltLoadSharingFactor = 0.25;
        private VibratoryStress _flangeBoltYieldStrength = new VibratoryStress(0d);
        private VibratoryStress _flangeBoltPretensionStress = new VibratoryStress(0d);
        private Length _diamOfOuterMemberInWayOfThread = new Length(0d);
        private Length _threadDiameter = new Length(0d);
        private Length _dippThr = new Length(0d);
        private Length _threadLength = new Length(0d);
        private VibratoryStress _yieldStrengthOfSleeve = new VibratoryStress(0d);
        private VibratoryStress _yieldStrengthOfSleeveNotch = new VibratoryStress(0d);
        private Length _effectiveShrinkageDiameterOfCrossHead = new Length(0d);
        private Length _effectiveShrinkageThicknessOfCrossHead = new Length(0d);
        private Length _diamOfRodInWayOfCrossHead = new Length(0d);
        private Length _diPpconn = new Length(0d);
        private VibratoryStress _modulusofElasticityForCrosshead = new VibratoryStress();
        private double _poissonRatioForPushPullRod = 0.3;
        private Length _delta = new Length(0d);

        #endregion

        #region// Servo cylinder
        private Length _servoDiameter = new Length(0d);
        private Length _rodDiaPressureSidePitchFwd = new Length(0d);
        private Length _rodDiaPressureSidePitchAft = new Length(0d);
        private Pressure _designServoPressure = new Pressure(0d);
        private Pressure _maxOperatingPressure = new Pressure(0d);
        private Pressure _normalOperatingPressure = new Pressure(0d);
        private Pressure _intHubPressure = new Pressure(0d);
        private Length _crankDiskDia = new Length(0d);
        private Pressure _pdesEstimate = new Pressure(0d);
        private Pressure _pnormEstimate = new Pressure(0d);
        private Pressure _poperEstimate = new Pressure(0d);
        private Pressure _piceEstimate = new Pressure(0d);
        private Length _minThicknessCylindricalPart = new Length(0d);
        private Length _minThicknessCuvredPart = new Length(0d);
        private Length _heightCurvedPart = new Length(0d);
        private VibratoryStress _yieldStrServoCylinder = new VibratoryStress(0d);
        private Pressure _testPressure = new Pressure(0d);
        #endregion

        #region//Clamping bolt for servo cylinder
        /// <summary>
        /// Clamping bolts count as relevant by default. The push-pull rod relevance flags above
        /// start false.
        /// </summary>
        private bool _isClampingBoltsRelevant = true;
        private Length _minClampingBoltDia = new Length(0d);
        private VibratoryStress _yieldStrClampingBolt = new VibratoryStress(0d);
        private VibratoryStress _pretensionStressClampingBolt = new VibratoryStress(0d);
        #endregion
        /// <summary>
        /// Defaults are assigned through properties rather than backing fields, so any logic in
        /// those setters also runs during construction. Fields that are initialised at their
        /// declaration are already set before this body runs.
        /// </summary>
        private DataModel()
        {
            PhiSs = new Angle(0d);
            h0 = new Length(0);
            Epp = new VibratoryStress(0d);
            // Multiplying the plain number by the N/mm² unit gives a VibratoryStress of 205000
            // N/mm². This assignment follows the zero one on the previous line, so 205000 N/mm² is
            // the value left on a fresh model.
            Epp = 205000 * VibratoryStress.NewtonPerMilimeterSquared;
            Betarw = 2;
            Hrwrel = 0.35;
            Betagb = 1;
            BetaCr = 2;
            HcrpRel = 0.5;

            LocBlcNotch = NotchLocationBladeCarrierEnum.OutsideSealing;
            Mublc = 0.1;
            BetaMean = new Angle(0d);
            BetaMax = new Angle(0d);
            CFtmax = 2;
            CTHmax = 2;
            DeltaRatt = 0.200;
            Rgrav = 0.55;
            Mupp = 0.15;
            Ssf = 1.25;
            SfHCdyn = 1.5;
            SfPitch = 1.5;
            SfSs = 1.5;
            SfServo = 1.3;
            SfHyd = 2;
            SfMax = 1;
            // The initial forces and default angles start as zero quantities rather than null.
            FrbyIntial = new Force(0d);
            FrbxIntial = new Force(0d);
            FcrpIntial = new Force(0d);
            BetaMeanDefault = new Angle(0d);
            BetaMaxDefault = new Angle(0d);
            // All three print options start enabled.
            PrintStandardInput = true;
            PrintCriterionResult = true;
            PrintWarning = true;
            WeldType = WeldTypeEnum.ButtWeldGeneral;
            WeldClass = WeldClassEnum.ClassW;
            // Each component gets its own FatigueModel object, so editing or resetting one of them
            // leaves the other three unchanged.
            FatigueModelBlc = new FatigueModel();
            FatigueModelCrPin = new FatigueModel();
            FatigueModelPushPullRod = new FatigueModel();
            FatigueModelRw = new FatigueModel();
            // The name is fully qualified because the Common.Core namespace is not among the using
            // directives.
            IceCommonDataCpm = new Common.Core.IceCommonData();
            // This is evaluated once, from whatever SystemType returns at construction, before any
            // user or file input is applied. This line alone does not keep IsServoLocatedInHub in
            // step with later SystemType changes.
            IsServoLocatedInHub = SystemType == SystemTypeEnum.ServoLocatedinHub;
            PropellerApplication = PropellerApplicationEnum.Propulsion;
        }

        /// <summary>
        /// Returns a new model that carries all the constructor defaults; each call builds its own
        /// instance.
        /// </summary>
        public static DataModel CreateInstance()
        {
            var dataModel = new DataModel();
            return dataModel;
        }

        /// <summary>
        /// The property is public, settable and not XmlIgnore, so it is written with the model. The
        /// constructor gives it a new IceCommonData, so it is not null on a fresh model.
        /// </summary>
        public Common.Core.IceCommonData IceCommonDataCpm { get; set; }

        /// <summary>
        /// Returns true only for the seven polar classes PC1 to PC7 and false for any other
        /// IceClass value. For example, PC4 gives true.
        /// </summary>
        private bool IsPolarIceClass
        {
            get
            {
                if (IceClass == IceClassEnum.PC1
                    || IceClass == IceClassEnum.PC2
                    || IceClass == IceClassEnum.PC3
                    || IceClass == IceClassEnum.PC4
                    || IceClass == IceClassEnum.PC5
                    || IceClass == IceClassEnum.PC6
                    || IceClass == IceClassEnum.PC7)
                {
                    return true;
                }
                return false;
            }
        }
        /// <summary>
        /// XmlIgnore keeps the tag out of the saved file.
        /// </summary>
        [XmlIgnore]
        public string CurrentTag
        {
            get { return _currentTag; }
            set
            {
                _currentTag = value;
                // Type.GetField with only a name searches public fields. A tag such as Mt
                // therefore looks for a public field named Mt_Description on Utility. A null tag
                // concatenates as an empty string, so the lookup then searches for a field named
                // just _Description.
                if (typeof(Utility).GetField(_currentTag + "_Description") != null)
                {
                    System.Reflection.FieldInfo description = typeof(Utility).GetField(_currentTag + "_Description");
                    // GetRawConstantValue reads the literal value of a const field. The matching
                    // field must be a constant, because for a non-literal field this call throws
                    // InvalidOperationException instead of returning text.
                    InputDescription = description.GetRawConstantValue().ToString();
                }
                else
                {
                    // When no field matches, the description is cleared, so text from the previous
                    // tag does not remain.
                    InputDescription = "";
                }
                // InputDescription is an auto-property with no notification of its own, so its
                // change is raised here once the new text is in place. This setter does not
                // announce a change of CurrentTag itself.
                OnPropertyChanged(() => InputDescription);

                // These Show properties are re-announced on every tag change, so bound views read
                // their values again after each change.
                OnPropertyChanged(() => ShowKshapeFormula);
                OnPropertyChanged(() => ShowPhiMcrFormula);
                OnPropertyChanged(() => ShowPhiIceMaxFormula);
                OnPropertyChanged(() => ShowPhiIceDynFormula);
                OnPropertyChanged(() => ShowRsFexFormula);
                OnPropertyChanged(() => ShowDrodFwdDescription);
                OnPropertyChanged(() => ShowDrodAftDescription);
                OnPropertyChanged(() => ShowStressesFromFemDescription);
                OnPropertyChanged(() => ShowLocBlcNotchDescription);
                OnPropertyChanged(() => ShowCrankPinRadiusDescription);
                OnPropertyChanged(() => ShowSpindleArmFfFbDescription);
                OnPropertyChanged(() => ShowSpindleArmFexDescription);
            }
        }

        /// <summary>
        /// Zeros the stress value and the five numeric parameters of the given model, raising a
        /// notification after each assignment so bindings see every new value. The argument must
        /// not be null, because the first assignment dereferences it.
        /// </summary>
        private void ResetFatigueParameterValue(FatigueModel fatigueModel)
        {
            // Zero is written as a unit quantity, 0 times N/mm², to match the VibratoryStress type
            // of the property.
            fatigueModel.SigmaFatE7 = 0 * VibratoryStress.NewtonPerMilimeterSquared;
            fatigueModel.NotifyPropertyChanged(() => fatigueModel.SigmaFatE7);
            fatigueModel.mLC = 0.0;
            fatigueModel.NotifyPropertyChanged(() => fatigueModel.mLC);
            fatigueModel.mHC = 0.0;
            fatigueModel.NotifyPropertyChanged(() => fatigueModel.mHC);
            fatigueModel.NHC = 0.0;
            fatigueModel.NotifyPropertyChanged(() => fatigueModel.NHC);
            fatigueModel.NhcIce = 0.0;
            fatigueModel.NotifyPropertyChanged(() => fatigueModel.NhcIce);
            fatigueModel.Aload = 0.0;
            fatigueModel.NotifyPropertyChanged(() => fatigueModel.Aload);
        }

        #region Switch Output Page Logic

        /// <summary>
        /// These snapshot references to other DataModel instances are excluded from XML, so a saved
        /// file never contains nested copies of the model. They are null until some code assigns
        /// them, because the constructor leaves them unset.
        /// </summary>
        [XmlIgnore]
        public DataModel ModelSavedAfterCalculation { get; set; }

        [XmlIgnore]
        public DataModel ModelSavedBeforeSwitchToReport { get; set; }

        [XmlIgnore]
        public DataModel ModelSavedBeforeSwitchToPrint { get; set; }

        #endregion

        /// <summary>
        /// Set by the CurrentTag setter, which also raises the change notification for it. It is
        /// not saved.
        /// </summary>
        [XmlIgnore]
        public string InputDescription { get; set; }
        /// <summary>
        /// These are session flags marked XmlIgnore and left unset by the constructor, so they
        /// start false on every new or freshly loaded model.
        /// </summary>
        [XmlIgnore]
        public bool SwitchToAnyResultPage { get; set; }

        [XmlIgnore]
        public bool SwitchToOptionalInputPage { get; set; }

        [XmlIgnore]
        public bool IsDataModelChanged { get; set; }

        [XmlIgnore]
        public bool InterpolationFail { get; set; }
    }
}
