/*
 * Holds the fatigue inputs, defaults and results for one component, and keeps three message
 * dictionaries in step with the inputs as they are set. Most parameter setters record a "<symbol>
 * < 0" entry for a negative value, and most also record an override warning when the value differs
 * from its *Default counterpart at three decimals. The Frough, Ksize and Kload setters run
 * Validate instead and store its range message. Turning UseDefaultValue on pushes twelve stored
 * defaults back through those setters, which clears their warnings. MaterialType, UseDefaultValue,
 * DefineAlphaInStandardInput and FatigueValueForPushPullRod together decide which optional inputs
 * and check boxes the view shows or enables.
 */
namespace GALDALOR.NMCP.ControllablePitchMechanism.Model
{
    using System;
    using GALDALOR.NMCP.Common.MVVM;
    using GALDALOR.NMCP.Common.Unit;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows.Media.Imaging;
    using System.Windows;
    using System.Linq.Expressions;
    using System.Xml.Serialization;

    /// <summary>
    /// class FatigueModel
    /// </summary>
    public class FatigueModel : DataModelBase
    {
        /// <summary>
        /// Gives SigmaFatE7Default a zero stress so the SigmaFatE7 setter has a default to convert,
        /// and starts the three block damage lists empty; the other *Default values stay 0 until a
        /// caller sets them.
        /// </summary>
        public FatigueModel()
        {
            SigmaFatE7Default = new VibratoryStress(0);
            BlockDamageRatioList = new List<BlockDamageRatio>();
            PpNotchBlockDamageRatioList = new List<BlockDamageRatio>();
            PpWeldBlockDamageRatioList = new List<BlockDamageRatio>();
        }

        private MaterialTypeFatigueEnum _materialType;
        private bool _defineAlphaInStandardInput; // to mark define alpha in standard input, if define, unchecks  in the optional name box
        /// <summary>
        /// Starts true, but the UseDefaultValue setter does not run for this initializer, so no
        /// defaults are copied in and EnalbeOptInputFatigue stays false until UseDefaultValue is
        /// assigned.
        /// </summary>
        private bool _useDefaultValue = true;
        private VibratoryStress _sigmaFatE7 = new VibratoryStress(0.0);
        /// <summary>
        /// Kmean here and Ksize, Kvar and Kload below start at 1.0, the upper end of the [0.5, 1]
        /// range their attributes give.
        /// </summary>
        private double _influenceFactorForMeanStress = 1.0;
        private double _nq;
        private double _influenceFactorForSurfaceRoughness;
        private double _stressConcentrationFactor;
        private double _pressureConcentrationFactor;
        private double _materialNotchParameter;
        private double _asize;
        private double _aload;
        private double _influenceFactorForComponentSize = 1.0;
        private double _influenceFactorForVariableLoading = 1.0;
        private double _influenceFactorForVariableType = 1.0;
        /// <summary>
        /// Both knuckle points start at 1e6, exactly the lowest value Validate accepts for NHC and
        /// NhcIce.
        /// </summary>
        private double _knucklePointForHighCycleFatigue = 1e6;
        private double _NhcIce = 1e6;
        private double _mLC;
        private double _mHC;

        public IceClassEnum IceClassType { get; set; }
        public ComponentTypeEnum ComponentType { get; set; }
        public WeldTypeEnum WeldType { get; set; }
        public NotchLocationBladeCarrierEnum NotchLocationBladeCarrier { get; set; }


        /// <summary>
        /// Choosing OtherMaterialNotExposedToSeaWater forces UseDefaultValue off, which enables the
        /// optional inputs; choosing another material afterwards does not turn it back on. The
        /// three notifications run on every set so the check box visibilities follow the new
        /// material.
        /// </summary>
        public MaterialTypeFatigueEnum MaterialType
        {
            get
            {
                return _materialType;
            }
            set
            {
                _materialType = value;

                if (_materialType == MaterialTypeFatigueEnum.OtherMaterialNotExposedToSeaWater)
                {
                    UseDefaultValue = false; // cannot use default input when this value is selected.
                }

                OnPropertyChanged(() => UseDefaultValue);
                OnPropertyChanged(() => ShowUseDefaultValueCheckBox);
                OnPropertyChanged(() => ShowUserDefaultCheckBoxForPushPullRod);
            }
        }

        /// <summary>
        /// Lets code outside the class raise change notification for any property, for instance
        /// after changing an auto-property such as ShouldEnableAlphaInOptionalInput, which does not
        /// notify by itself.
        /// </summary>
        public void NotifyPropertyChanged(Expression<Func<object>> expression)
        {
            OnPropertyChanged(expression);
        }

        /// <summary>
        /// Property UseDefaultValue
        /// </summary>
        [ParameterDescription(DisplayName = "Use Default Value")]
        public bool UseDefaultValue
        {
            get { return _useDefaultValue; }
            set
            {
                _useDefaultValue = value;
                // EnalbeOptInputFatigue is always set to the inverse of the new value, whichever
                // branch runs below.
                EnalbeOptInputFatigue = !value;
                OnPropertyChanged(() => EnalbeOptInputFatigue);
                // Defaults are assigned through the property setters, not the fields, so each
                // setter re-runs its negative and override checks; because current equals default,
                // the override warnings for these symbols are removed. Frough, Ksize, Kload and
                // Kmean are not reset here.
                if (value)
                {
                    // Cleared before Alpha is assigned, so the Alpha setter compares the value
                    // with itself and drops any α warning.
                    ShouldEnableAlphaInOptionalInput = false;
                    OnPropertyChanged(() => ShouldEnableAlphaInOptionalInput);

                    // If the *Default properties have not been filled in yet they are all 0, with
                    // SigmaFatE7Default the zero stress from the constructor, so the current
                    // values become zeros.
                    Beta = BetaDefault;
                    Alpha = AlphaDefault;
                    SigmaFatE7 = SigmaFatE7Default;
                    mLC = mLCDefault;
                    mHC = mHCDefault;
                    SquareRootA = SquareRootADefault;
                    Nq = NqDefault;
                    Asize = AsizeDefault;
                    Aload = AloadDefault;
                    Kvar = KvarDefault;
                    NHC = NHCDefault;
                    NhcIce = NhcIceDefault;

                    OnPropertyChanged(() => Beta);
                    OnPropertyChanged(() => Alpha);
                    OnPropertyChanged(() => SigmaFatE7);
                    OnPropertyChanged(() => mLC);
                    OnPropertyChanged(() => mHC);
                    OnPropertyChanged(() => SquareRootA);
                    OnPropertyChanged(() => Nq);
                    OnPropertyChanged(() => Asize);
                    OnPropertyChanged(() => Aload);
                    OnPropertyChanged(() => Kvar);
                    OnPropertyChanged(() => NHC);
                    OnPropertyChanged(() => NhcIce);
                }
                else
                {
                    //when not use default for alpha <define alpha in standard input> true, optional value is disabled.   
                    //to enable the optional alpha value manually, set it true here.
                    if (!DefineAlphaInStandardInput)
                    {
                        ShouldEnableAlphaInOptionalInput = true;
                        OnPropertyChanged(() => ShouldEnableAlphaInOptionalInput);
                    }
                }
            }
        }

        //hide it when showfatiguevalueforpushPullRod is hide too.
        public Visibility ShowUserDefaultCheckBoxForPushPullRod
        {
            get
            {
                // Visible only when both the push-pull rod values and the default check box are
                // visible; for example FatigueValueForPushPullRod true with MaterialType
                // OtherMaterialNotExposedToSeaWater still gives Collapsed.
                if ((ShowFatigueValueForPushPullRod == Visibility.Collapsed) || (ShowUseDefaultValueCheckBox == Visibility.Collapsed))
                {
                    return Visibility.Collapsed;
                }
                else
                {
                    return Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// Property ShowUseDefaultCheckBox
        /// </summary>
        public Visibility ShowUseDefaultValueCheckBox
        {
            get
            {
                // Hidden only for OtherMaterialNotExposedToSeaWater, the material for which the
                // MaterialType setter forces UseDefaultValue off.
                if (MaterialType != MaterialTypeFatigueEnum.OtherMaterialNotExposedToSeaWater)
                {
                    return Visibility.Visible;
                }
                else
                {
                    return Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// Property DefineAlphaInStandardInput
        /// determines if the alpha value is defined in Standard input.
        /// </summary>
        public bool DefineAlphaInStandardInput
        {
            get { return _defineAlphaInStandardInput; }
            set
            {
                _defineAlphaInStandardInput = value;

                //when yes, notch value is caculated by stress concentration factor, cannot override notch value, therefore back to default value.
                if (value)
                {
                    ShouldEnableAlphaInOptionalInput = false;
                }
                else
                {
                    // While defaults are in use the optional alpha keeps whatever state it had;
                    // after UseDefaultValue was set true that state is disabled.
                    if (!UseDefaultValue)
                    {
                        ShouldEnableAlphaInOptionalInput = true;
                    }
                }

                // Raised in every branch, including the one that leaves the flag unchanged.
                OnPropertyChanged(() => ShouldEnableAlphaInOptionalInput);
            }
        }

        /// <summary>
        /// One flag per result set, matching the main, Pp notch and Pp weld damage lists and
        /// diagrams further down.
        /// </summary>
        public bool IsOutOfFatigueLimit { get; set; }
        public bool IsOutOfFatigueLimitPpNotch { get; set; }

        public bool IsOutOfFatigueLimitPpWeld { get; set; }

        /// <summary>
        /// This property controls whether the checkbox alpha in the optional input is enabled or not.
        /// </summary>
        public bool ShouldEnableAlphaInOptionalInput { get; set; }

        /// <summary>
        /// Kept as the inverse of UseDefaultValue by that property's setter, which also raises its
        /// notification.
        /// </summary>
        public bool EnalbeOptInputFatigue { get; set; }

        /// <summary>
        /// Derived from FatigueValueForPushPullRod, whose setter raises this property's change
        /// notification.
        /// </summary>
        public Visibility ShowFatigueValueForPushPullRod
        {
            get
            {
                if (FatigueValueForPushPullRod)
                {
                    return Visibility.Visible;
                }
                else
                {
                    return Visibility.Collapsed;
                }
            }
        }

        private bool fatigueValueForPushPullRod;
        /// <summary>
        /// The setter notifies both dependent visibility properties, since they are get-only and
        /// cannot notify by themselves.
        /// </summary>
        public bool FatigueValueForPushPullRod
        {
            get
            {
                return fatigueValueForPushPullRod;
            }
            set
            {
                fatigueValueForPushPullRod = value;
                OnPropertyChanged(() => FatigueValueForPushPullRod);
                OnPropertyChanged(() => ShowFatigueValueForPushPullRod);
                OnPropertyChanged(() => ShowUserDefaultCheckBoxForPushPullRod);
            }
        }

        /// <summary>
        /// Range messages from Validate for Frough, Ksize and Kload, keyed by property name; an
        /// entry exists only while the last value set for that property was out of range.
        /// </summary>
        private readonly Dictionary<string, string> _errorsForParametersRelatedWithNi = new Dictionary<string, string>();

        /// <summary>
        /// Override warnings keyed by the symbol string the setter passes, such as "α" or "√a", not
        /// by property name, so each setter must use the same symbol every time for its entry to be
        /// replaced or removed.
        /// </summary>
        private readonly Dictionary<string, string> OverrideDefaultValueCollection = new Dictionary<string, string>();

        /// <summary>
        /// Fatigue Strength for 10^7 cycles, σFatE7
        /// </summary>
        [ParameterDescription(DisplayName = "Initial fatigue strength at 10^7 cycles", Symbol = "σ<sub>FatE7</sub>")]
        public VibratoryStress SigmaFatE7
        {
            get
            {
                return _sigmaFatE7;
            }
            set
            {
                // A null value is ignored and the previous stress kept.
                if (value == null)
                {
                    return;
                }

                _sigmaFatE7 = value;


                // The negative check uses value.Amount as given, while the override check below
                // converts both sides to VibratoryStress.NewtonPerMilimeterSquared first; it
                // relies on SigmaFatE7Default being non-null, which the constructor sets up.
                VerifyIfNegativeValue("σE7", value.Amount);

                VerifyIfDefaultValue("σE7", " [-]", SigmaFatE7Default.ConvertTo(VibratoryStress.NewtonPerMilimeterSquared), value.ConvertTo(VibratoryStress.NewtonPerMilimeterSquared));
            }
        }

        public VibratoryStress SigmaFatE7Default { get; set; }

        /// <summary>
        /// Ultimate tensile strength 
        /// </summary>
        public double SigmaU { get; set; }

        /// <summary>
        /// Yield Strength
        /// </summary>
        public double SigmaY { get; set; }

        /// <summary>
        /// Surface Roughness
        /// </summary>
        public double Ra { get; set; }

        /// <summary>
        /// Stress Ratio
        /// </summary>
        public double R { get; set; }

        /// <summary>
        /// Theoretical Yield Stress Ratio
        /// </summary>
        public double T { get; set; }

        /// <summary>
        /// Mean stress
        /// </summary>
        public double SigmaMean { get; set; }

        /// <summary>
        /// Peak stress at notch
        /// </summary>
        public double SigmaLocAmp { get; set; }

        /// <summary>
        /// Nominal stress amplitude
        /// </summary>
        public double SigmaNomAmp { get; set; }

        public bool IsUseStressFromFem { get; set; }

        /// <summary>
        /// Notch sensitivity cycle limit
        /// </summary>
        [ParameterDescription(DisplayName = "Notch sensitivity cycle limit", Symbol = "Nq", Unit = "-")]
        public double Nq
        {
            get { return _nq; }
            set
            {
                _nq = value;
                VerifyIfNegativeValue("Nq", value);

                VerifyIfDefaultValue("Nq", " [-]", NqDefault, value);
            }
        }

        public double NqDefault { get; set; }

        /// <summary>
        /// Notch parameter
        /// </summary>
        public double q { get; set; }

        /// <summary>
        /// Factor to consider influence of surface roughness,Kfrough
        /// </summary>
        [QuantityRangeValue(0, 0.5, "Frough")]
        public double Frough
        {
            get { return _influenceFactorForSurfaceRoughness; }
            set
            {
                // Frough has no negative or override check; a negative value is caught by
                // Validate's [0, 0.5] range instead. Setting 0.6 stores "Frough = 0.600[-], it is
                // out of range [0, 0.5]" under "Frough", and setting 0.3 afterwards removes it.
                _influenceFactorForSurfaceRoughness = value;
                string error = Validate("Frough");
                EnsureErrorsForParametersRelatedWithNi("Frough", error);
            }
        }
        /// <summary>
        /// Structural Stress Concentration Factor,α
        /// </summary>
        [ParameterDescription(DisplayName = "Stress concentration factor, bending", Symbol = "α", Unit = "-")]
        [QuantityRangeValue(1, 7, "α")]
        public double Alpha
        {
            get { return _stressConcentrationFactor; }
            set
            {
                _stressConcentrationFactor = value;
                VerifyIfNegativeValue("α", value);

                // The default passed depends on ShouldEnableAlphaInOptionalInput: when it is false
                // the value is compared with itself, so no α warning is kept. With AlphaDefault
                // 2.0 and value 2.5 the warning "α = 2.500 [-], Default value = 2.000 [-]" appears
                // only while the flag is true; the flag is read at set time, so toggling it later
                // leaves the entry as it was.
                VerifyIfDefaultValue("α", " [-]", ShouldEnableAlphaInOptionalInput ? AlphaDefault : value, value);
            }
        }

        public double AlphaDefault { get; set; }

        /// <summary>
        /// Pressure Conc. Factor, β
        /// </summary>
        [ParameterDescription(DisplayName = "Pressure concentration factor", Symbol = "β", Unit = "-")]
        [QuantityRangeValue(1, 2.5, "β")]
        public double Beta
        {
            get { return _pressureConcentrationFactor; }
            set
            {
                _pressureConcentrationFactor = value;
                VerifyIfNegativeValue("β", value);

                VerifyIfDefaultValue("β", " [-]", BetaDefault, value);
            }
        }

        public double BetaDefault { get; set; }

        /// <summary>
        /// Material Notch Parameter, a
        /// </summary>
        [ParameterDescription(DisplayName = "Material notch parameter", Symbol = "√A", Unit = "mm^0.5")]
        [QuantityRangeValue(0, 0.8, "√A")]
        public double SquareRootA
        {
            get { return _materialNotchParameter; }
            set
            {
                _materialNotchParameter = value;
                VerifyIfNegativeValue("√a", value);

                VerifyIfDefaultValue("√a", " [-]", SquareRootADefault, value);
            }
        }

        public double SquareRootADefault { get; set; }

        /// <summary>
        /// Material size dependency factor, a_size
        /// </summary>
        [ParameterDescription(DisplayName = "Material size dependency factor", Symbol = "a_size", StringFormat = "{0:F4}", Unit = "-")]
        public double Asize
        {
            get { return _asize; }
            set
            {
                _asize = value;
                VerifyIfNegativeValue("a_size", value);
                // "F4" changes only the message text; the equality test still rounds both values
                // to three decimals, so 0.12341 against a default of 0.12349 both become 0.123 and
                // give no warning, though F4 would show 0.1234 and 0.1235.
                VerifyIfDefaultValue("a_size", " [-]", AsizeDefault, value, "F4");
            }
        }

        public double AsizeDefault { get; set; }

        /// <summary>
        /// Load type dependency factor
        /// </summary>
        [ParameterDescription(DisplayName = "Load type dependency factor", Symbol = "a_load", Unit = "-")]
        public double Aload
        {
            get { return _aload; }
            set
            {
                _aload = value;
                VerifyIfNegativeValue("a_load", value);
                VerifyIfDefaultValue("a_load", " [-]", AloadDefault, value);
            }
        }

        public double AloadDefault { get; set; }

        /// <summary>
        /// Factor to consider influence of posotive mean stress ,Kmean
        /// </summary>
        [QuantityRangeValue(0.5, 1, "Kmean")]
        public double Kmean
        {
            get { return _influenceFactorForMeanStress; }
            set
            {
                // Only the negative check runs; Validate has no Kmean case, so the [0.5, 1]
                // attribute range is not checked by this class.
                _influenceFactorForMeanStress = value;
                VerifyIfNegativeValue("Kmean", value);
            }
        }

        /// <summary>
        /// Factor to consider influence of  size of component,Ksize
        /// </summary>
        [QuantityRangeValue(0.5, 1, "Ksize")]
        public double Ksize
        {
            get { return _influenceFactorForComponentSize; }
            set
            {
                // Ksize and Kload get no negative check; Validate's [0.5, 1] range covers
                // negatives too. Setting Ksize to 0.4 stores "Ksize = 0.400[-], it is out of range
                // [0.5, 1]".
                _influenceFactorForComponentSize = value;
                string error = Validate("Ksize");
                EnsureErrorsForParametersRelatedWithNi("Ksize", error);
            }
        }

        /// <summary>
        /// Factor to consider influence of variable loading on fatigue strength of axisymmetric welded Components for variable loading and notch/fretting locations
        /// Kvar
        /// </summary>
        [ParameterDescription(DisplayName = "Influence factor for variable loading", Symbol = "Kvar", Unit = "-")]
        [QuantityRangeValue(0.5, 1, "Kvar")]
        public double Kvar
        {
            get { return _influenceFactorForVariableLoading; }
            set
            {
                // KvarDefault is copied in by UseDefaultValue, but this setter makes no override
                // check, so a changed Kvar never produces a default-value warning.
                _influenceFactorForVariableLoading = value;
                VerifyIfNegativeValue("Kvar", value);
            }
        }

        public double KvarDefault { get; set; }

        /// <summary>
        /// Influence factor kload
        /// </summary>
        [QuantityRangeValue(0.5, 1, "Kload")]
        public double Kload
        {
            get { return _influenceFactorForVariableType; }
            set
            {
                _influenceFactorForVariableType = value;
                string error = Validate("Kload");
                EnsureErrorsForParametersRelatedWithNi("Kload", error);
            }
        }

        /// <summary>
        /// Knuckle point for high cycle fatigue
        /// </summary>
        [ParameterDescription(DisplayName = "Knuckle point for high cycle fatigue(Main class)", Symbol = "N<sub>HC</sub>", StringFormat = "{0:E2}", Unit = "-")]
        public double NHC
        {
            get { return _knucklePointForHighCycleFatigue; }
            set
            {
                // The setter does not call Validate, so the 1e6 minimum there is not applied on
                // set. The override test rounds to three decimals while the message uses E2, so
                // 1000000 against a default of 1000100 is flagged although both print as
                // 1.00E+006.
                _knucklePointForHighCycleFatigue = value;
                VerifyIfNegativeValue("NHC", value);

                VerifyIfDefaultValue("NHC", " [-]", NHCDefault, value, "E2");
            }
        }

        public double NHCDefault { get; set; }

        /// <summary>
        /// Knuckle point for high cycle fatigue
        /// </summary>
        [ParameterDescription(DisplayName = "Knuckle point for high cycle fatigue(Ice class)", Symbol = "N<sub>HC</sub>", StringFormat = "{0:E2}", Unit = "-")]
        public double NhcIce
        {
            get { return _NhcIce; }
            set
            {
                _NhcIce = value;
                VerifyIfNegativeValue("NhcIce", value);

                VerifyIfDefaultValue("NhcIce", " [-]", NhcIceDefault, value, "E2");
            }
        }

        public double NhcIceDefault { get; set; }

        ///<summary>
        ///Mlc
        /// </summary>
        [ParameterDescription(DisplayName = "Slope of SN curve in low cycle region", Symbol = "m<sub>LC</sub>", Unit = "-")]
        public double mLC
        {
            get { return _mLC; }
            set
            {
                _mLC = value;
                VerifyIfNegativeValue("mLC", value);

                VerifyIfDefaultValue("mLC", " [-]", mLCDefault, value);
            }
        }

        public double mLCDefault { get; set; }

        /// <summary>
        /// Mhc
        /// </summary>
        [ParameterDescription(DisplayName = "Slope of SN curve in high cycle region", Symbol = "m<sub>HC</sub>", Unit = "-")]
        public double mHC
        {
            get { return _mHC; }
            set
            {
                _mHC = value;
                VerifyIfNegativeValue("mHC", value);
                VerifyIfDefaultValue("mHC", " [-]", mHCDefault, value);
            }
        }

        public double mHCDefault { get; set; }

        /// <summary>
        /// Ni
        /// </summary>
        public double Ni { get; set; }

        public int I { get; set; }

        public double SigmaAMax { get; set; }

        public double Nice { get; set; }

        public double Zice { get; set; }

        public double K { get; set; }


        /// <summary>
        /// XmlIgnore keeps these result lists and diagrams out of XmlSerializer output; after
        /// deserialization the lists are the constructor's empty ones and the diagrams are null.
        /// </summary>
        [XmlIgnore]
        public List<BlockDamageRatio> BlockDamageRatioList { get; set; }


        [XmlIgnore]
        public List<BlockDamageRatio> PpNotchBlockDamageRatioList { get; set; }


        [XmlIgnore]
        public List<BlockDamageRatio> PpWeldBlockDamageRatioList { get; set; }

        [XmlIgnore]
        public ChartDataItem FatigueDiagram { get; set; }
        [XmlIgnore]
        public ChartDataItem FatigueDiagramPpNotch { get; set; }
        [XmlIgnore]
        public ChartDataItem FatigueDiagramPpWeld { get; set; }

        /// <summary>
        /// Returns the dictionary itself, so callers see later updates and any change they make
        /// alters the model's own entries.
        /// </summary>
        public IDictionary<string, string> GetErrorsForParametersRelatedWithNi()
        {
            return _errorsForParametersRelatedWithNi;
        }

        /// <summary>
        /// Keeps at most one message per property: a null or empty error removes the entry, any
        /// other error adds or overwrites it.
        /// </summary>
        private void EnsureErrorsForParametersRelatedWithNi(string propertyName, string error)
        {
            if (string.IsNullOrEmpty(error))
            {
                if (_errorsForParametersRelatedWithNi.ContainsKey(propertyName))
                {
                    _errorsForParametersRelatedWithNi.Remove(propertyName);
                }
            }
            else
            {
                if (_errorsForParametersRelatedWithNi.ContainsKey(propertyName))
                {
                    _errorsForParametersRelatedWithNi[propertyName] = error;
                }
                else
                {
                    _errorsForParametersRelatedWithNi.Add(propertyName, error);
                }
            }
        }

        /// <summary>
        /// Only SigmaFatE7, Frough, Ksize, Kload, NHC and NhcIce are checked here; any other name
        /// gives an empty string, meaning no error.
        /// </summary>
        protected override string Validate(string propertyName)
        {
            switch (propertyName)
            {
                case "SigmaFatE7":
                    // For the blade carrier bearing the allowed σE7 range depends on the notch
                    // location; all other component types use 0.2 to 0.6 of SigmaU.
                    if (ComponentType == ComponentTypeEnum.BladeCarrierBearing)
                    {
                        if (NotchLocationBladeCarrier == NotchLocationBladeCarrierEnum.InsideSealing)
                        {
                            // With SigmaU 500 the allowed band is 100 to 300 N/mm²; 350 returns
                            // "σE7 = 350.000[N/mm^2], it is out of range [0.2*SigmaU,
                            // 0.6*SigmaU]".
                            if (SigmaFatE7.ConvertTo(VibratoryStress.NewtonPerMilimeterSquared) < 0.2 * SigmaU || SigmaFatE7.ConvertTo(VibratoryStress.NewtonPerMilimeterSquared) > 0.6 * SigmaU)
                            {
                                return "σE7 = " + SigmaFatE7.ConvertTo(VibratoryStress.NewtonPerMilimeterSquared).ToString("F3") + "[N/mm^2], it is out of range [0.2*SigmaU, 0.6*SigmaU]";
                            }
                        }

                        // Outside sealing allows 0.05 to 0.4 of SigmaU, 25 to 200 N/mm² for SigmaU
                        // 500. If the notch location is neither of the two values, no error is
                        // returned for the blade carrier bearing.
                        if (NotchLocationBladeCarrier == NotchLocationBladeCarrierEnum.OutsideSealing)
                        {
                            if (SigmaFatE7.ConvertTo(VibratoryStress.NewtonPerMilimeterSquared) < 0.05 * SigmaU || SigmaFatE7.ConvertTo(VibratoryStress.NewtonPerMilimeterSquared) > 0.4 * SigmaU)
                            {
                                return "σE7 = " + SigmaFatE7.ConvertTo(VibratoryStress.NewtonPerMilimeterSquared).ToString("F3") + "[N/mm^2], it is out of range [0.05*SigmaU, 0.4*SigmaU]";
                            }
                        }
                    }
                    else
                    {
                        if (SigmaFatE7.ConvertTo(VibratoryStress.NewtonPerMilimeterSquared) < 0.2 * SigmaU || SigmaFatE7.ConvertTo(VibratoryStress.NewtonPerMilimeterSquared) > 0.6 * SigmaU)
                        {
                            return "σE7 = " + SigmaFatE7.ConvertTo(VibratoryStress.NewtonPerMilimeterSquared).ToString("F3") + "[N/mm^2], it is out of range [0.2*SigmaU, 0.6*SigmaU]";
                        }
                    }

                    break;

                case "Frough":
                    // A NaN fails both comparisons, so it returns no error here or in the other
                    // range cases.
                    if (Frough < 0 || Frough > 0.5)
                    {
                        return "Frough = " + Frough.ToString("F3") + "[-], it is out of range [0, 0.5]";
                    }

                    break;

                case "Ksize":
                    if (Ksize < 0.5 || Ksize > 1)
                    {
                        return "Ksize = " + Ksize.ToString("F3") + "[-], it is out of range [0.5, 1]";
                    }

                    break;

                case "Kload":
                    if (Kload < 0.5 || Kload > 1)
                    {
                        return "Kload = " + Kload.ToString("F3") + "[-], it is out of range [0.5, 1]";
                    }

                    break;

                case "NHC":
                    // 1e6 itself passes; 999000 returns "NHC = 9.99E+005[-], it is less than
                    // 1.00E+006".
                    if (NHC < 1e6)
                    {
                        return "NHC = " + NHC.ToString("E2") + "[-], it is less than 1.00E+006";
                    }

                    break;

                case "NhcIce":
                    if (NhcIce < 1e6)
                    {
                        return "NhcIce = " + NhcIce.ToString("E2") + "[-], it is less than 1.00E+006";
                    }

                    break;
            }

            // Reached when the value is in range or the property name has no case above.
            return string.Empty;
        }

        #region Negative input
        /// <summary>
        /// dictionary to store error message for negative input.
        /// </summary>
        private readonly Dictionary<string, string> _negativeInputErrorCollection = new Dictionary<string, string>();

        /// <summary>
        /// determine if the unit is negative
        /// </summary>
        /// <param name="propertySymbol"></param>
        /// <param name="value"></param>
        public void VerifyIfNegativeValue(string propertySymbol, double value)
        {
            // Written as !(value >= 0.0), so NaN is also recorded as negative. The message is
            // fixed per symbol, so an existing entry is left as is, and a non-negative value
            // removes it.
            if (!(value >= 0.0))
            {
                if (!_negativeInputErrorCollection.ContainsKey(propertySymbol))
                {
                    _negativeInputErrorCollection.Add(propertySymbol, propertySymbol + " < 0");
                }
            }
            else
            {
                if (_negativeInputErrorCollection.ContainsKey(propertySymbol))
                {
                    _negativeInputErrorCollection.Remove(propertySymbol);
                }
            }
        }

        /// <summary>
        /// Returns the dictionary itself, keyed by symbol, each value of the form "&lt;symbol&gt;
        /// &lt; 0".
        /// </summary>
        public IDictionary<string, string> GetNegativeValueError()
        {
            return _negativeInputErrorCollection;
        }

        #endregion


        #region override default value
        /// <summary>
        /// Default Values are shown in {} in the BRIX. When the value changed, a warning is showing in result.
        /// </summary>
        /// <param name="propertySymbol"></param>
        /// <param name="propertyUnit"></param>
        /// <param name="defaultValue"></param>
        /// <param name="currentValue"></param>
        public void VerifyIfDefaultValue(string propertySymbol, string propertyUnit, double defaultValue, double currentValue, string Decimal = "F3")
        {
            // Both values are rounded to three decimals before comparing, whatever Decimal is: 1.0
            // and 1.0004 count as equal and clear the warning, while 1.0006 rounds to 1.001 and is
            // flagged.
            if (Math.Abs(Math.Round(defaultValue, 3) - Math.Round(currentValue, 3)) < 0.0000001)
            {
                if (OverrideDefaultValueCollection.ContainsKey(propertySymbol))
                {
                    OverrideDefaultValueCollection.Remove(propertySymbol);
                }
            }
            else
            {
                if (OverrideDefaultValueCollection.ContainsKey(propertySymbol))
                {
                    // The message is rebuilt on every change so it shows the latest value, for
                    // example "β = 2.000 [-], Default value = 1.500 [-]".
                    OverrideDefaultValueCollection[propertySymbol] = propertySymbol + " = " + (currentValue).ToString(Decimal) + propertyUnit + ", Default value = " + defaultValue.ToString(Decimal) + propertyUnit;
                }
                else
                {
                    OverrideDefaultValueCollection.Add(propertySymbol, propertySymbol + " = " + (currentValue).ToString(Decimal) + propertyUnit + ", Default value = " + defaultValue.ToString(Decimal) + propertyUnit);
                }
            }
        }


        /// <summary>
        /// Returns the dictionary itself, keyed by symbol; entries appear and disappear as the
        /// setters call VerifyIfDefaultValue.
        /// </summary>
        public IDictionary<string, string> GetOverrideDefaultValueWarning()
        {
            return OverrideDefaultValueCollection;
        }

        #endregion
    }

    /// <summary>
    /// One display row of a block damage table, with all four values held as already formatted
    /// strings.
    /// </summary>
    public class BlockDamageRatio
    {
        public string BlockNumber { get; set; }
        public string AllowableCycleNumber { get; set; }
        public string ActualCycleNumber { get; set; }
        public string DamageRatio { get; set; }
    }


    /// <summary>
    /// Loads an image from an absolute path or URI when constructed; a relative path makes the Uri
    /// constructor throw UriFormatException.
    /// </summary>
    public class Photo
    {
        private readonly Uri _source;

        public Photo(string path)
        {
            _source = new Uri(path, UriKind.Absolute);
            Image = BitmapFrame.Create(_source);
        }

        public override string ToString()
        {
            return _source.ToString();
        }

        public BitmapFrame Image { get; set; }
        /// <summary>
        /// Not set by the constructor; it stays null until a caller assigns it.
        /// </summary>
        public string ImageName { get; set; }
    }
}
