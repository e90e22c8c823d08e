using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;

using log4net;

using GALDALOR.Nauticus.Hull.ProfileLibrary.Calculations;
using GALDALOR.Nauticus.Hull.ProfileLibrary.ProfileFastUnits;
using GALDALOR.Brix.Units;

namespace GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel
{
    public class StiffenerProfile : INotifyPropertyChanged
    {
        [XmlIgnore]
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public const string DefaultMmFormat = "0.###";
        internal readonly PropertiesForInternalUse CalcProp;
        [XmlIgnore]
        private bool _inputDimensionsChanged;
        [XmlIgnore]
        public bool IsUpdatingProperties;
        private IDimensionInterface _dimension;
        private StiffenerMaterial _mMaterial;
        public bool isNeo;

        
        [XmlIgnore]
        private ProfileType _profileType;
        private bool flippedAboutY;
        private bool _isTapered;
        private StiffenerProfile _taperedEndProfile;
        private bool _selection;


        internal readonly PfLengthValue PlateTotalWidthLengthValue = new PfLengthValue(0.0);
        internal readonly PfLengthValue PlateEffectiveWidthLengthValue = new PfLengthValue(0.0);
        internal readonly PfLengthValue PlateBruttoThicknessLengthValue = new PfLengthValue(0.0);
        internal readonly PfAngleValue PlateSlopeAngleValue = new PfAngleValue(0);
        /// <summary>
        /// The web starts perpendicular to the plate, and the flange perpendicular to the web.
        /// </summary>
        internal readonly PfAngleValue WebSlopeAngleValue = new PfAngleValue(Math.PI / 2);
        internal readonly PfAngleValue FlangeToWebAngleValue = new PfAngleValue(Math.PI / 2);
        internal readonly PfLengthValue CorrosionAdditionPlateLengthValue = new PfLengthValue(0.0);
        internal readonly PfLengthValue CorrosionAdditionFlangeLengthValue = new PfLengthValue(0.0);
        internal readonly PfLengthValue CorrosionAdditionWebLengthValue = new PfLengthValue(0.0);
        internal readonly PfLengthValue StiffenerRootPointGlobalYLengthValue = new PfLengthValue(0.0);
        internal readonly PfLengthValue StiffenerRootPointGlobalZLengthValue = new PfLengthValue(0.0);

        private CalculationOptions _calcOpt = CalculationOptions.UseNewVbCode;
        private string userDefinedProfileName = String.Empty;
        private double _effectiveFlangeWidthFraction = 1.0;
        private double _effectivePlateWidthFraction = 1.0;
        private double _effectiveWebHeightFraction = 1.0;


        public StiffenerProfile()
        {
            // Every constructor creates CalcProp first. InitializeNewStiffener then sets the
            // defaults.
            CalcProp = new PropertiesForInternalUse(this);
            InitializeNewStiffener();
            Selection = false;
            isNeo = false;
        }

        public StiffenerProfile(ProfileType profType)
        {
            CalcProp = new PropertiesForInternalUse(this);
            InitializeNewStiffener();
            ProfileType = profType;
            Selection = false;
            isNeo = false;
        }

        public StiffenerProfile(IdentificationData profileId)
        {
            CalcProp = new PropertiesForInternalUse(this);
            InitializeNewStiffener();

            // When the type is undefined, a flange with width times thickness above 1e-6 mm² makes
            // it a welded angle; otherwise it is a flat bar. A 100 x 12 flange therefore gives
            // WeldedAngle.
            if (profileId.ProfileType != ProfileType.AllProfiles)
            {
                ProfileType = profileId.ProfileType;
            }
            else if ((profileId.FlangeWidthInMillimeter * profileId.FlangeThicknessInMillimeter) > 0.000001)
            {
                ProfileType = ProfileType.WeldedAngle;
            }
            else
            {
                ProfileType = ProfileType.FlatBar;
            }

            // The type is settled first, so clearing the dimension lets the getter create one that
            // matches the category.
            _dimension = null;
            Dimension.ProfileHeightInMillimeter = profileId.ProfileHeightInMillimeter;
            Dimension.FlangeWidthInMillimeter = profileId.FlangeWidthInMillimeter;
            Dimension.WebThicknessInMillimeter = profileId.WebThicknessInMillimeter;
            Dimension.FlangeThicknessInMillimeter = profileId.FlangeThicknessInMillimeter;
            Dimension.RussianCode = profileId.RussianCode;
            Selection = false;
            isNeo = false;
        }

        public StiffenerProfile(ProfileType profType, IDimensionInterface dimension, string russianCode)
        {
            CalcProp = new PropertiesForInternalUse(this);
            InitializeNewStiffener();
            ProfileType = profType;
            // ProfileType is set first so that the lazily created dimension has the right class
            // for CopyFrom.
            Dimension.CopyFrom(dimension);

            // Applies to HpBulb without a Russian code. A bulb dimension whose width C, nose
            // radius and square height A are all zero, or a dimension of another class, is
            // replaced by a bulb dimension built from profile height and web thickness only.
            if (profType == ProfileType.HpBulb && russianCode == String.Empty)
            {
                if (dimension is DimensionsForBulb)
                {
                    DimensionsForBulb dimBulb2Tmp = dimension as DimensionsForBulb;
                    if (Math.Abs(dimBulb2Tmp.BulbWidthCLengthValue - 0.0) < 0.000001
                        && Math.Abs(dimBulb2Tmp.BulbNoseRadiusLengthValue - 0.0) < 0.000001
                        && Math.Abs(dimBulb2Tmp.BulbSquareHeightALengthValue - 0.0) < 0.000001)
                    {
                        _dimension = new DimensionsForBulb(dimension.ProfileHeightInMillimeter, dimension.WebThicknessInMillimeter);
                    }
                }
                else
                {
                    _dimension = new DimensionsForBulb(dimension.ProfileHeightInMillimeter, dimension.WebThicknessInMillimeter);
                }
            }
            Selection = false;
            isNeo = false;
        }

        public string ProfileName
        {
            get
            {
                // A user-defined name wins. Otherwise the name is the type, the optional Russian
                // code and ToString(). Setting an empty name brings back the generated one.
                if (!String.IsNullOrEmpty(userDefinedProfileName))
                {
                    return userDefinedProfileName;
                }
                string russianCodeTmp = String.Empty;
                if (!String.IsNullOrEmpty(Dimension.RussianCode))
                {
                    russianCodeTmp = " " + Dimension.RussianCode;
                }

                return ProfileType + russianCodeTmp + " " + this;
            }
            set { userDefinedProfileName = value; }
        }

        public string ProfileName2
        {
            get
            {
                // Differs from ToString in three ways: only BuiltUpTbar subtracts the flange
                // thickness, two-sided and Russian double bulbs list height x thickness, and the
                // user-defined name is not used. "Undefined" is returned only when Dimension is
                // null.
                if (Dimension != null)
                {
                    if (ProfileType == ProfileType.SpecifiedProperties)
                    {
                        return ProfileType + " " + this;
                    }
                    else
                    {
                        String dimensionsText;
                        double profileHeight = Dimension.ProfileHeightInMillimeter;
                        if (ProfileType == ProfileType.BuiltUpTbar)
                        {
                            profileHeight -= Dimension.FlangeThicknessInMillimeter;
                        }
                        else if (ProfileType == ProfileType.Ibeam ||
                            ProfileType == ProfileType.IbeamBetwPlates ||
                            ProfileType == ProfileType.DoubleSkin ||
                            ProfileType == ProfileType.DoubleEffSkin)
                        {
                            profileHeight = GrossWebHeightInMillimeter;
                        }

                        if ((Dimension.FlangeWidth.Amount + Dimension.FlangeThickness.Amount) < 1.0e-7 ||
                            ProfileType == ProfileType.Dp2SidedBulb ||
                            ProfileType == ProfileType.RussianDoubleBulb ||
                            ProfileType == ProfileType.FlatBar ||
                            Category == ProfileCategory.BulbsCategory)
                        {
                            // Example: height 300, flange 100, web 10, flange thickness 15 gives
                            // "300 x 100 x 10 x 15". "0.###" keeps at most three decimals and
                            // drops trailing zeros, and the invariant culture always writes a
                            // decimal point.
                            dimensionsText = profileHeight.ToString(DefaultMmFormat, CultureInfo.InvariantCulture) + " x " +
                                   Dimension.WebThicknessInMillimeter.ToString(DefaultMmFormat, CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            dimensionsText = profileHeight.ToString(DefaultMmFormat, CultureInfo.InvariantCulture) + " x " +
                                   Dimension.FlangeWidthInMillimeter.ToString(DefaultMmFormat, CultureInfo.InvariantCulture) + " x " +
                                   Dimension.WebThicknessInMillimeter.ToString(DefaultMmFormat, CultureInfo.InvariantCulture) + " x " +
                                   Dimension.FlangeThicknessInMillimeter.ToString(DefaultMmFormat, CultureInfo.InvariantCulture);
                        }

                        if (!String.IsNullOrEmpty(Dimension.RussianCode))
                        {                           
                            return ProfileType + " " + Dimension.RussianCode + " " + dimensionsText;
                        }
                        else
                        {
                            return ProfileType + " " + dimensionsText;
                        }
                        
                    }
                }
                return "Undefined";
            }
        }

        public string ProfileNameV20
        {
            get
            {
                if (Dimension == null)
                {
                    return "<unknown>";
                }

                // Uses the descriptive type text and the Neo format whatever isNeo holds.
                return ProfileTypeDescription.ProfileTypeToString(ProfileType) + " " + ToStringNeo();
            }
        }

        public ProfileType ProfileType
        {
            get
            {
                return _profileType;
            }
            set
            {
                // Setting the same type returns early. Changing the type neither replaces an
                // existing Dimension object nor flags a recalculation.
                if (value == _profileType)
                {
                    return;
                }

                _profileType = value;
                // Specific sizes of the two listed families map to one general type in
                // ProfileTypeGeneral. Every other type maps to itself.
                if (value == ProfileType.FundiaAtb125X40 || value == ProfileType.FundiaAtb125X45)
                {
                    ProfileTypeGeneral = ProfileType.FundiaAtb;
                }
                else if (value == ProfileType.FundiaTb160X40 || value == ProfileType.FundiaTb160X45 ||
                    value == ProfileType.FundiaTb200X45 || value == ProfileType.FundiaTb200X50)
                {
                    ProfileTypeGeneral = ProfileType.FundiaTb;
                }
                else
                {
                    ProfileTypeGeneral = value;
                }
            }
        }

        [XmlIgnore]
        public ProfileType ProfileTypeGeneral { get; set; }

        [XmlIgnore]
        public ProfileCategory Category { get { return ProfileTypeEnums.GetCategoryFromType(ProfileType); } }


        [XmlIgnore]
        public IDimensionInterface Dimension
        {
            get
            {
                // Built on first access, from Category. AllProfilesCategory falls back to
                // L-profile dimensions.
                if (_dimension == null)
                {
                    switch (Category)
                    {
                        case ProfileCategory.AllProfilesCategory:
                            _dimension = new DimensionsForLprofile();
                            break;
                        case ProfileCategory.FlatBarsCategory:
                            _dimension = new DimensionsForFlatBar();
                            break;
                        case ProfileCategory.BulbsCategory:
                            _dimension = new DimensionsForBulb();
                            break;
                        case ProfileCategory.LprofilesCategory:
                            _dimension = new DimensionsForLprofile();
                            break;
                        case ProfileCategory.IprofilesCategory:
                            _dimension = new DimensionsForIprofile();
                            break;
                        case ProfileCategory.TprofilesCategory:
                            _dimension = new DimensionsForTprofile();
                            break;
                        case ProfileCategory.CprofilesCategory:
                            _dimension = new DimensionsForCprofile();
                            break;
                        case ProfileCategory.CircularTubeCategory:
                            _dimension = new DimensionsForCircularTube();
                            break;
                        case ProfileCategory.CorrugatedBentCategory:
                            _dimension = new DimensionsForBentCorrugated();
                            break;
                        case ProfileCategory.CorrugatedWeldedCategory:
                            _dimension = new DimensionsForWeldCorrugated();
                            break;
                        case ProfileCategory.HollowBoxCategory:
                            _dimension = new DimensionsForHollowBox();
                            break;
                        case ProfileCategory.SpecifiedPropCategory:
                            _dimension = new DimensionsForSpecifiedProperties();
                            break;
                        case ProfileCategory.UProfileCategory:
                            _dimension = new DimensionsForUProfile();
                            break;
                        case ProfileCategory.GeneralProfileCategory:
                            _dimension = new DimensionsForGeneralProfile();
                            break;
                        default:
                            // This branch assigns through the setter, so it also flags a
                            // recalculation.
                            Dimension = new BasicDimensions();
                            break;
                    }
                }
                return _dimension;
            }
            set
            {
                // Any assigned dimension flags a recalculation.
                _dimension = value;
                _inputDimensionsChanged = true;
            }
        }

        /// <summary>
        /// XmlSerializer cannot serialize an interface-typed member, so the dimension is stored
        /// through this concrete base type. A dimension of any other class reads as null.
        /// </summary>
        public DimensionBaseImplementation DimensionForXmlStorage
        {
            get
            {
                return Dimension as DimensionBaseImplementation;
            }
            set
            {
                Dimension = value;
            }
        }

        [XmlIgnore]
        public IdentificationData IdKey
        {
            get
            {
                return
                    new IdentificationData(ProfileType, Dimension.RussianCode, Dimension.ProfileHeightInMillimeter,
                                           Dimension.FlangeWidthInMillimeter, Dimension.WebThicknessInMillimeter,
                                           Dimension.FlangeThicknessInMillimeter);
            }
        }

        public bool UseSimplifiedSectionModulusCalculation
        {
            get
            {
                return CalcProp.UseSimplifiedSectionModulusCalculation;
            }
            set
            {
                // The option lives in CalcProp, and changing it flags a recalculation.
                CalcProp.UseSimplifiedSectionModulusCalculation = value;
                _inputDimensionsChanged = true;
            }
        }

        /// <summary>
        /// The effective plate width never exceeds the total width. A larger effective value pulls
        /// the total up to match and sets the fraction to 1. Otherwise the fraction is effective
        /// over total, clamped to 0..1, so 600 of 800 mm gives 0.75. With a total of 0.01 mm or
        /// less, the fraction keeps its previous value and no division by zero occurs.
        /// </summary>
        [XmlIgnore]
        public Length PlateEffectiveWidth
        {
            get
            {
                return new Length(PlateEffectiveWidthLengthValue.ValueInMeter);
            }
            set
            {
                // The amount is in metres, while the 0.01 threshold below is checked in
                // millimetres.
                PlateEffectiveWidthLengthValue.ValueInMeter = value.Amount;
                if (PlateTotalWidthLengthValue.ValueInMeter < value.Amount)
                {
                    PlateTotalWidthLengthValue.ValueInMeter = value.Amount;
                    _effectivePlateWidthFraction = 1.0;
                }
                else if (PlateTotalWidthLengthValue.ValueInMillimeter > 0.01)
                {
                    _effectivePlateWidthFraction = checkFractionValue(value.Amount / PlateTotalWidthLengthValue.ValueInMeter);
                }
                _inputDimensionsChanged = true;
            }
        }

        public double PlateEffectiveWidthInMilliMeter
        {
            get
            {
                return PlateEffectiveWidthLengthValue.ValueInMillimeter;
            }
            set
            {
                // Negative widths are stored as zero.
                if (value < 0)
                {
                    value = 0;
                }
                PlateEffectiveWidthLengthValue.ValueInMillimeter = value;
                if (PlateTotalWidthLengthValue.ValueInMillimeter < value)
                {
                    PlateTotalWidthLengthValue.ValueInMillimeter = value;
                    _effectivePlateWidthFraction = 1.0;
                }
                else if (PlateTotalWidthLengthValue.ValueInMillimeter > 0.01)
                {
                    _effectivePlateWidthFraction = checkFractionValue(value / PlateTotalWidthLengthValue.ValueInMillimeter);
                }
                _inputDimensionsChanged = true;
            }
        }

        /// <summary>
        /// The getter raises a total that is smaller than the effective width, so reading this
        /// property can change state and reset the fraction to 1.
        /// </summary>
        public double PlateTotalWidthInMillimeter
        {
            get
            {
                if (PlateTotalWidthLengthValue.ValueInMillimeter < PlateEffectiveWidthLengthValue.ValueInMillimeter)
                {
                    PlateTotalWidthLengthValue.ValueInMillimeter = PlateEffectiveWidthLengthValue.ValueInMillimeter;
                    _effectivePlateWidthFraction = 1.0;
                }
                return PlateTotalWidthLengthValue.ValueInMillimeter;
            }
            set
            {
                if (value < 0)
                {
                    value = 0;
                }
                PlateTotalWidthLengthValue.ValueInMillimeter = value;
                // There are three cases. If the effective width is clearly below the new total,
                // the fraction is the ratio. If it is above the total, it is cut down to the total
                // with fraction 1, so effective 500 with a new total of 400 becomes 400. Within
                // 0.01 mm below or equal, the ratio is taken only when the total exceeds 0.01 mm.
                if ((PlateEffectiveWidthLengthValue.ValueInMillimeter < value - 0.01))
                {
                    _effectivePlateWidthFraction = checkFractionValue(PlateEffectiveWidthLengthValue.ValueInMillimeter / value);
                }
                else if (PlateEffectiveWidthLengthValue.ValueInMillimeter > value)
                {
                    PlateEffectiveWidthLengthValue.ValueInMillimeter = value;
                    _effectivePlateWidthFraction = 1.0;
                }
                else if (value > 0.01)
                {
                    _effectivePlateWidthFraction = checkFractionValue(PlateEffectiveWidthLengthValue.ValueInMillimeter / value);
                }
                _inputDimensionsChanged = true;
            }
        }

        [XmlIgnore]
        public Length PlateBruttoThickness
        {
            get
            {
                return new Length(PlateBruttoThicknessLengthValue.ValueInMeter);
            }
            set
            {
                PlateBruttoThicknessLengthValue.ValueInMeter = value.Amount;
                _inputDimensionsChanged = true;
            }
        }

        public double PlateBruttoThicknessInMilliMeter
        {
            get
            {
                return PlateBruttoThicknessLengthValue.ValueInMillimeter;
            }
            set
            {
                PlateBruttoThicknessLengthValue.ValueInMillimeter = value;
                _inputDimensionsChanged = true;
            }
        }

        [XmlIgnore]
        public Angle PlateSlopeAngle
        {
            get
            {
                return new Angle(PlateSlopeAngleValue.ValueInRadians);
            }
            set
            {
                PlateSlopeAngleValue.ValueInRadians = value.Amount;
                _inputDimensionsChanged = true;
            }
        }

        public double PlateSlopeAngleInDegrees
        {
            get
            {
                return PlateSlopeAngleValue.ValueInDegrees;
            }
            set
            {
                PlateSlopeAngleValue.ValueInDegrees = value;
                _inputDimensionsChanged = true;
            }
        }

        [XmlIgnore]
        public double PlateSlopeAngleInRadians
        {
            get
            {
                return PlateSlopeAngleValue.ValueInRadians;
            }
            set
            {
                PlateSlopeAngleValue.ValueInRadians = value;
                _inputDimensionsChanged = true;
            }
        }

        [XmlIgnore]
        public Angle WebSlopeAngle
        {
            get
            {
                return new Angle((double)WebSlopeAngleValue);
            }
            set
            {
                WebSlopeAngleValue.ValueInRadians = value.Amount;
                _inputDimensionsChanged = true;
            }
        }

        public double WebSlopeAngleInDegrees
        {
            get
            {
                // When the web and plate slopes are both exactly zero, the web slope is treated as
                // unset and reset to 90° before it is returned. The stored value is written, but
                // no recalculation is flagged.
                if (!(Math.Abs(WebSlopeAngleValue.ValueInDegrees) > 0.0) && !(Math.Abs(PlateSlopeAngleInDegrees) > 0.0))
                {
                    WebSlopeAngleValue.ValueInDegrees = 90.0;
                }
                return WebSlopeAngleValue.ValueInDegrees;
            }
            set
            {
                // Writes within 1e-6 degrees of the stored value are ignored and flag nothing.
                if (Math.Abs(WebSlopeAngleValue.ValueInDegrees - value) > 0.000001)
                {
                    WebSlopeAngleValue.ValueInDegrees = value;
                    _inputDimensionsChanged = true;
                }
            }
        }

        [XmlIgnore]
        public double WebSlopeAngleInRadians
        {
            get
            {
                // Same zero-angle default as the degree getter, written as π/2 radians.
                if (!(Math.Abs(WebSlopeAngleValue.ValueInDegrees) > 0.0) && !(Math.Abs(PlateSlopeAngleInDegrees) > 0.0))
                {
                    WebSlopeAngleValue.ValueInRadians = Math.PI / 2;
                }
                return WebSlopeAngleValue.ValueInRadians;
            }
            set
            {
                // The same tolerance, here in radians.
                if (Math.Abs(WebSlopeAngleValue.ValueInRadians - value) > 0.000001)
                {
                    WebSlopeAngleValue.ValueInRadians = value;
                    _inputDimensionsChanged = true;
                }
            }
        }

        [XmlIgnore]
        public Angle FlangeToWebAngle
        {
            get
            {
                return new Angle(FlangeToWebAngleValue.ValueInRadians);
            }
            set
            {
                FlangeToWebAngleValue.ValueInRadians = value.Amount;
                _inputDimensionsChanged = true;
            }
        }

        public double FlangeToWebAngleInDegrees
        {
            get
            {
                return FlangeToWebAngleValue.ValueInDegrees;
            }
            set
            {
                FlangeToWebAngleValue.ValueInDegrees = value;
                _inputDimensionsChanged = true;
            }
        }

        [XmlIgnore]
        public double FlangeToWebAngleInRadians
        {
            get
            {
                return FlangeToWebAngleValue.ValueInRadians;
            }
            set
            {
                FlangeToWebAngleValue.ValueInRadians = value;
                _inputDimensionsChanged = true;
            }
        }

        /// <summary>
        /// Encoded in the flange-to-web angle. True writes 270° and false writes 90°, replacing any
        /// other angle set before. Any angle above 180° reads back as flipped.
        /// </summary>
        [XmlIgnore]
        public bool FlipGeometryAboutVerticalAxis
        {
            set
            {
                FlangeToWebAngleValue.ValueInDegrees = value ? 270 : 90;
                _inputDimensionsChanged = true;
            }
            get
            {
                return FlangeToWebAngleValue.ValueInDegrees > 180;
            }
        }

        /// <summary>
        /// Kept in its own field, independent of the flange-to-web angle.
        /// </summary>
        public bool FlipGeometryAboutHorizontalAxis
        {
            get
            {
                return flippedAboutY;
            }
            set
            {
                flippedAboutY = value;
                _inputDimensionsChanged = true;
            }
        }

        [XmlIgnore]
        public Length CorrosionAdditionPlate
        {
            get
            {
                return new Length(CorrosionAdditionPlateLengthValue.ValueInMeter);
            }
            set
            {
                CorrosionAdditionPlateLengthValue.ValueInMeter = value.Amount;
                _inputDimensionsChanged = true;
            }
        }

        public double CorrosionAdditionPlateInMilliMeter
        {
            get
            {
                return CorrosionAdditionPlateLengthValue.ValueInMillimeter;
            }
            set
            {
                CorrosionAdditionPlateLengthValue.ValueInMillimeter = value;
                _inputDimensionsChanged = true;
            }
        }

        [XmlIgnore]
        public Length CorrosionAdditionFlange
        {
            get
            {
                return new Length(CorrosionAdditionFlangeLengthValue.ValueInMeter);
            }
            set
            {
                CorrosionAdditionFlangeLengthValue.ValueInMeter = value.Amount;
                _inputDimensionsChanged = true;
            }
        }

        public double CorrosionAdditionFlangeInMilliMeter
        {
            get
            {
                return CorrosionAdditionFlangeLengthValue.ValueInMillimeter;
            }
            set
            {
                CorrosionAdditionFlangeLengthValue.ValueInMillimeter = value;
                _inputDimensionsChanged = true;
            }
        }

        [XmlIgnore]
        public Length CorrosionAdditionWeb
        {
            get
            {
                return new Length(CorrosionAdditionWebLengthValue.ValueInMeter);
            }
            set
            {
                CorrosionAdditionWebLengthValue.ValueInMeter = value.Amount;
                _inputDimensionsChanged = true;
            }
        }

        public double CorrosionAdditionWebInMilliMeter
        {
            get
            {
                return CorrosionAdditionWebLengthValue.ValueInMillimeter;
            }
            set
            {
                CorrosionAdditionWebLengthValue.ValueInMillimeter = value;
                _inputDimensionsChanged = true;
            }
        }

        [XmlIgnore]
        public Length PlateNettoThickness
        {
            get
            {
                // Brutto thickness minus the plate corrosion addition, never below zero: 12 mm
                // with 2.5 mm gives 9.5 mm.
                return new Length(Math.Max((PlateBruttoThickness - CorrosionAdditionPlate).Amount, 0));
            }
        }

        /// <summary>
        /// Clamps to 0..1. NaN fails both comparisons and passes through unchanged.
        /// </summary>
        private double checkFractionValue(double value)
        {
            if (value < 0)
            {
                value = 0;
            }
            if (value > 1)
            {
                value = 1;
            }
            return value;
        }

        public double EffectiveFlangeWidthFraction
        {
            get
            {
                return _effectiveFlangeWidthFraction;
            }
            // Clamps the value but, unlike the plate width setters, does not flag a recalculation.
            set
            {
                _effectiveFlangeWidthFraction = checkFractionValue(value);
            }
        }

        /// <summary>
        /// Read-only. It follows from the plate widths and is updated only by their setters.
        /// </summary>
        [XmlIgnore]
        public double EffectivePlateWidthFraction
        {
            get
            {
                return _effectivePlateWidthFraction;
            }
        }

        public double EffectiveWebHeightFraction
        {
            get
            {
                return _effectiveWebHeightFraction;
            }
            set
            {
                _effectiveWebHeightFraction = checkFractionValue(value);
            }
        }

        /// <summary>
        /// The three offsets are plain stored values, with no clamping and no recalculation flag.
        /// </summary>
        public double EffectiveFlangeWidthOffsetInMillimeter { get; set; }

        public double EffectivePlateWidthOffsetInMillimeter { get; set; }

        public double EffectiveWebHeightOffsetInMillimeter { get; set; }

        [XmlIgnore]
        public Length StiffenerRootPointGlobalY
        {
            get
            {
                return new Length(StiffenerRootPointGlobalYLengthValue.ValueInMeter);
            }
            set
            {
                // The root point setters do not flag a recalculation.
                StiffenerRootPointGlobalYLengthValue.ValueInMeter = value.Amount;
            }
        }
        public double StiffenerRootPointGlobalYInMeter
        {
            get
            {
                return StiffenerRootPointGlobalYLengthValue.ValueInMeter;
            }
            set
            {
                StiffenerRootPointGlobalYLengthValue.ValueInMeter = value;
            }
        }

        [XmlIgnore]
        public Length StiffenerRootPointGlobalZ
        {
            get
            {
                return new Length(StiffenerRootPointGlobalZLengthValue.ValueInMeter);
            }
            set
            {
                StiffenerRootPointGlobalZLengthValue.ValueInMeter = value.Amount;
            }
        }
        public double StiffenerRootPointGlobalZInMeter
        {
            get
            {
                return StiffenerRootPointGlobalZLengthValue.ValueInMeter;
            }
            set
            {
                StiffenerRootPointGlobalZLengthValue.ValueInMeter = value;
            }
        }

        public StiffenerMaterial Material
        {
            get
            {
                return _mMaterial;
            }
            set
            {
                // Assigning a material does not flag a recalculation.
                _mMaterial = value;
            }
        }

        [XmlIgnore]
        public CalculationOptions CalculationOption
        {
            get
            {
                return _calcOpt;
            }
            set
            {
                _calcOpt = value;
                _inputDimensionsChanged = true;
            }
        }

        /// <summary>
        /// All three result getters normalise the angles first and recalculate only when inputs
        /// changed. Only ResultsFromCalculation and RecalcIfRequired also react to
        /// Dimension.DimensionIsUpdated. Edits made directly on the Dimension object therefore
        /// appear here only after one of those runs or another setter flags a change. Each call
        /// wraps CalcProp in a new object.
        /// </summary>
        [XmlIgnore]
        public CalculatedProperties Property
        {
            get
            {
                ReviewPlateAndWebAngles();
                if (_inputDimensionsChanged)
                {
                    RecalculateProperties();
                }
                return new CalculatedProperties(CalcProp);
            }
        }

        [XmlIgnore]
        public GeometryForPlot Geometry
        {
            get;
            set;
        }

        public bool IsInActiveFilter
        {
            get;
            set;
        }

        [XmlIgnore]
        public PropertiesForHeavyCalculations ResultsFromCalculation
        {
            get
            {
                ReviewPlateAndWebAngles();
                if (_inputDimensionsChanged || Dimension.DimensionIsUpdated)
                {
                    RecalculateProperties();
                }
                return new PropertiesForHeavyCalculations(CalcProp);
            }
        }

        [XmlIgnore]
        public PropertiesForDisplayInControls ResultsForDisplay
        {
            get
            {
                ReviewPlateAndWebAngles();
                if (_inputDimensionsChanged)
                {
                    RecalculateProperties();
                }
                return new PropertiesForDisplayInControls(CalcProp);
            }
        }

        [XmlIgnore]
        internal PfLengthValue PlateNettoThicknessLengthValue
        {
            get
            {
                return new PfLengthValue(Math.Max(PlateBruttoThicknessLengthValue - CorrosionAdditionPlateLengthValue, 0));
            }
        }

        /// <summary>
        /// Starts from the gross web height and adds half the plate corrosion addition when there
        /// is a plate. It then adds half the flange addition while the flange is thicker than that
        /// addition; otherwise half the addition is subtracted and the whole flange thickness
        /// added. Example: web 300, plate addition 2, flange 15 with addition 3 gives 300 + 1 + 1.5
        /// = 302.5 mm. The result is zero when the dimension object is not a
        /// DimensionBaseImplementation.
        /// </summary>
        [XmlIgnore]
        internal PfLengthValue NetWebHeightLengthValue
        {
            get
            {
                DimensionBaseImplementation dimTmp = _dimension as DimensionBaseImplementation;
                PfLengthValue retValue = new PfLengthValue(0.0);
                if (dimTmp == null)
                {
                    return retValue;
                }
                PfLengthValue webHeightLengthValue = dimTmp.WebHeightLengthValue;
                // The netto thickness is floored at zero, so the second test always holds. Only a
                // positive brutto plate thickness decides this step.
                if ((double)PlateBruttoThicknessLengthValue > 0.0 && (double)PlateNettoThicknessLengthValue >= 0.0)
                {
                    webHeightLengthValue += 0.5 * CorrosionAdditionPlateLengthValue;
                }

                if ((double)dimTmp.FlangeThicknessLengthValue > (double)CorrosionAdditionFlangeLengthValue)
                {
                    retValue = webHeightLengthValue + 0.5 * CorrosionAdditionFlangeLengthValue;
                }
                else
                {
                    retValue = webHeightLengthValue - 0.5 * CorrosionAdditionFlangeLengthValue + dimTmp.FlangeThicknessLengthValue;
                }
                if (Category == ProfileCategory.CprofilesCategory || Category == ProfileCategory.IprofilesCategory)
                {
                    if ((double)dimTmp.FlangeThicknessLengthValue > (double)CorrosionAdditionFlangeLengthValue)
                    {
                        retValue += 0.5 * CorrosionAdditionFlangeLengthValue;
                    }
                    else
                    {
                        retValue = retValue - 0.5 * CorrosionAdditionFlangeLengthValue + dimTmp.FlangeThicknessLengthValue;
                    }
                }
                else if (Category == ProfileCategory.HollowBoxCategory)
                {
                    // Hollow boxes drop the flange terms and keep only the web height with the
                    // plate term.
                    retValue = webHeightLengthValue;
                }

                // With a thin flange and a large addition the subtraction above can go negative,
                // so the result is floored at zero.
                if ((double)retValue < 0.0)
                {
                    retValue = 0.0;
                }

                return retValue;
            }
        }

        [XmlIgnore]
        internal PfLengthValue NetWebThicknessLengthValue
        {
            get
            {
                DimensionBaseImplementation dimTmp = _dimension as DimensionBaseImplementation;
                if (dimTmp != null)
                {
                    if (Category == ProfileCategory.HollowBoxCategory)
                    {
                        // Hollow-box walls lose only half the web addition: a 10 mm wall with a 2
                        // mm addition nets 9 mm, against 8 mm for the other categories.
                        return new PfLengthValue(Math.Max(dimTmp.WebThicknessLengthValue - CorrosionAdditionWebLengthValue / 2, 0));
                    }
                    else
                    {
                        return new PfLengthValue(Math.Max(dimTmp.WebThicknessLengthValue - CorrosionAdditionWebLengthValue, 0));
                    }
                }
                return 0.0;
            }
        }

        [XmlIgnore]
        internal PfLengthValue NetFlangeWidthLengthValue
        {
            get
            {
                DimensionBaseImplementation dimTmp = _dimension as DimensionBaseImplementation;
                if (dimTmp != null)
                {
                    return new PfLengthValue(Math.Max(dimTmp.FlangeWidthLengthValue - CorrosionAdditionWebLengthValue, 0));
                }
                else
                {
                    return 0.0;
                }
            }
        }

        [XmlIgnore]
        internal PfLengthValue NetFlangeThicknessLengthValue
        {
            get
            {
                DimensionBaseImplementation dimTmp = _dimension as DimensionBaseImplementation;
                if (dimTmp != null)
                {
                    return new PfLengthValue(Math.Max(dimTmp.FlangeThicknessLengthValue - CorrosionAdditionFlangeLengthValue, 0));
                }
                else
                {
                    return 0.0;
                }
            }
        }

        [XmlIgnore]
        public double NetPlateThicknessInMilliMeter
        {
            get
            {
                return PlateNettoThicknessLengthValue.ValueInMillimeter;
            }
        }

        [XmlIgnore]
        public double NetWebHeightInMilliMeter
        {
            get
            {
                return NetWebHeightLengthValue.ValueInMillimeter;
            }
        }

        [XmlIgnore]
        public double NetWebThicknessInMilliMeter
        {
            get
            {
                return NetWebThicknessLengthValue.ValueInMillimeter;
            }
        }

        [XmlIgnore]
        public double NetFlangeWidthInMilliMeter
        {
            get
            {
                return NetFlangeWidthLengthValue.ValueInMillimeter;
            }
        }

        [XmlIgnore]
        public double NetFlangeThicknessInMilliMeter
        {
            get
            {
                return NetFlangeThicknessLengthValue.ValueInMillimeter;
            }
        }

        [XmlIgnore]
        public double GrossWebHeightInMillimeter
        {
            get
            {
                DimensionBaseImplementation dimTmp = _dimension as DimensionBaseImplementation;
                if (dimTmp != null)
                {
                    return dimTmp.WebHeightLengthValue.ValueInMillimeter;
                }
                return 0.0;
            }
        }

        [XmlIgnore]
        public double GrossFlangeOutstandInMillimeter
        {
            get
            {
                DimensionBaseImplementation dimTmp = _dimension as DimensionBaseImplementation;
                if (dimTmp != null)
                {
                    return dimTmp.FlangeOutstandLengthValue.ValueInMillimeter;
                }
                return 0.0;
            }
        }

        [XmlIgnore]
        public string WarningComment { get; set; }

        public bool IsTapered
        {
            get
            {
                return _isTapered;
            }
            set
            {
                if (_isTapered != value)
                {
                    // Only a real change flags a recalculation.
                    _isTapered = value;
                    _inputDimensionsChanged = true;
                }
            }
        }

        public StiffenerProfile TaperedEndProfile
        {
            get { return _taperedEndProfile; }
            set
            {
                // Accepts only an end profile of the same type. Anything else, including null,
                // clears it and turns tapering off. No recalculation is flagged.
                _taperedEndProfile = ProfileType == value?.ProfileType ? value : null;
                _isTapered = _taperedEndProfile != null;
            }
        }



        // Methods

        public void RecalculateProperties()
        {
            // Recomputes the section properties into CalcProp. While IsUpdatingProperties is set
            // it returns at once, and nothing is cleared or recalculated.
            if (Dimension == null || IsUpdatingProperties)
            {
                return;
            }

            ReviewPlateAndWebAngles();
            // The flags are cleared before the calculation runs. A setter fired during it
            // therefore marks the profile changed again, and a calculation that throws still
            // counts as done until the next input change.
            _inputDimensionsChanged = false;
            Dimension.DimensionIsUpdated = false;
            // Plastic moduli are reset so that values from an earlier run do not survive a
            // calculation that does not set them.
            CalcProp.WyPlastic = null;
            CalcProp.WzPlastic = null;

            try
            {
                Calculations.MainCalculations.CalcPropertiesForProfile(this, CalculationOption);
            }
            catch (Exception)
            { }

            try
            {
                // Coordinates are taken from the geometry even when the main calculation threw.
                CalcProp.GetCoordinatesFromGeometry();
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Builds a new profile at relative position taperPos, where 0 is this end and 1 is
        /// TaperedEndProfile. It returns null outside 0..1, when not tapered, without an end
        /// profile, or while updating. Before building, it recalculates this profile if its inputs
        /// changed.
        /// </summary>
        public StiffenerProfile GetTaperedProfileAt(double taperPos = 0)
        {
            if (taperPos < 0 || taperPos > 1 || !IsTapered || TaperedEndProfile == null)
            {
                return null;
            }

            if (Dimension == null || IsUpdatingProperties)
            {
                return null;
            }

            ReviewPlateAndWebAngles();
            RecalcIfRequired();

            // The dimension object interpolates the cross-section. The values below interpolate
            // linearly: a total plate width of 600 here and 800 at the other end gives 650 at
            // taperPos 0.25.
            IDimensionInterface dimension = _dimension.GetAverageBetweenThisAnd(TaperedEndProfile?._dimension, taperPos);
            // The constructor applies its HpBulb rule, so a bulb dimension without Russian code
            // may be rebuilt from height and web thickness.
            StiffenerProfile profile = new StiffenerProfile(ProfileType, dimension, _dimension.RussianCode);
            if (TaperedEndProfile != null)
            {
                profile.PlateTotalWidthInMillimeter = PlateTotalWidthInMillimeter + taperPos * (TaperedEndProfile.PlateTotalWidthInMillimeter - PlateTotalWidthInMillimeter);
                profile.PlateEffectiveWidthInMilliMeter = PlateEffectiveWidthInMilliMeter + taperPos * (TaperedEndProfile.PlateEffectiveWidthInMilliMeter - PlateEffectiveWidthInMilliMeter);
                profile.PlateBruttoThicknessInMilliMeter = PlateBruttoThicknessInMilliMeter + taperPos * (TaperedEndProfile.PlateBruttoThicknessInMilliMeter - PlateBruttoThicknessInMilliMeter);
                profile.CorrosionAdditionFlangeInMilliMeter = CorrosionAdditionFlangeInMilliMeter + taperPos * (TaperedEndProfile.CorrosionAdditionFlangeInMilliMeter - CorrosionAdditionFlangeInMilliMeter);
                profile.CorrosionAdditionWebInMilliMeter = CorrosionAdditionWebInMilliMeter + taperPos * (TaperedEndProfile.CorrosionAdditionWebInMilliMeter - CorrosionAdditionWebInMilliMeter);
                profile.CorrosionAdditionPlateInMilliMeter = CorrosionAdditionPlateInMilliMeter + taperPos * (TaperedEndProfile.CorrosionAdditionPlateInMilliMeter - CorrosionAdditionPlateInMilliMeter);
                // Both ends are read through the web slope getter, so an end whose web and plate
                // slopes are both zero enters as 90°.
                profile.WebSlopeAngleInDegrees = WebSlopeAngleInDegrees + taperPos * (TaperedEndProfile.WebSlopeAngleInDegrees - WebSlopeAngleInDegrees);
                // EffectivePlateWidthFraction is not set here; it follows from the interpolated
                // widths.
                profile.EffectiveFlangeWidthFraction = EffectiveFlangeWidthFraction + taperPos * (TaperedEndProfile.EffectiveFlangeWidthFraction - EffectiveFlangeWidthFraction);
                profile.EffectiveWebHeightFraction = EffectiveWebHeightFraction + taperPos * (TaperedEndProfile.EffectiveWebHeightFraction - EffectiveWebHeightFraction);
                profile.EffectiveFlangeWidthOffsetInMillimeter = EffectiveFlangeWidthOffsetInMillimeter + taperPos * (TaperedEndProfile.EffectiveFlangeWidthOffsetInMillimeter - EffectiveFlangeWidthOffsetInMillimeter);
                profile.EffectivePlateWidthOffsetInMillimeter = EffectivePlateWidthOffsetInMillimeter + taperPos * (TaperedEndProfile.EffectivePlateWidthOffsetInMillimeter - EffectivePlateWidthOffsetInMillimeter);
                profile.EffectiveWebHeightOffsetInMillimeter = EffectiveWebHeightOffsetInMillimeter + taperPos * (TaperedEndProfile.EffectiveWebHeightOffsetInMillimeter - EffectiveWebHeightOffsetInMillimeter);
            }

            // Flip state, flange-to-web angle, plate slope, root point and material come from this
            // end only and are not interpolated.
            profile.FlipGeometryAboutHorizontalAxis = flippedAboutY;
            profile.FlangeToWebAngleInDegrees = FlangeToWebAngleInDegrees;
            profile.PlateSlopeAngleInDegrees = PlateSlopeAngleInDegrees;
            profile.UseSimplifiedSectionModulusCalculation = UseSimplifiedSectionModulusCalculation;
            profile.StiffenerRootPointGlobalYLengthValue.ValueInMeter = StiffenerRootPointGlobalYLengthValue.ValueInMeter;
            profile.StiffenerRootPointGlobalZLengthValue.ValueInMeter = StiffenerRootPointGlobalZLengthValue.ValueInMeter;
            profile.Material = _mMaterial;
            profile.RecalculateProperties();

            return profile;
        }


        public void CopyFrom(StiffenerProfile otherProf)
        {
            // Copies every input from otherProf. A null argument leaves this profile unchanged.
            if (otherProf == null)
            {
                return;
            }
            // Copies the raw user-defined name. Reading otherProf.ProfileName instead would store
            // a generated name and fix it as user-defined.
            ProfileName = otherProf.userDefinedProfileName;
            ProfileType = otherProf.ProfileType;
            // Dropping the dimension makes the getter build one of the class that fits the new
            // type before values are copied into it.
            _dimension = null;
            Dimension.CopyFrom(otherProf.Dimension);
            // The material is copied through CopyThis. A null source material leaves this
            // profile's material in place.
            if (otherProf.Material != null)
            {
                _mMaterial = otherProf.Material.CopyThis();
            }
            // Plate widths go straight into the length values, bypassing the setters, so the
            // effective plate width fraction keeps its current value.
            PlateTotalWidthLengthValue.ValueInMeter = otherProf.PlateTotalWidthLengthValue.ValueInMeter;
            PlateEffectiveWidthLengthValue.ValueInMeter = otherProf.PlateEffectiveWidthLengthValue.ValueInMeter;
            PlateBruttoThicknessLengthValue.ValueInMeter = otherProf.PlateBruttoThicknessLengthValue.ValueInMeter;
            CorrosionAdditionFlangeLengthValue.ValueInMeter = otherProf.CorrosionAdditionFlangeLengthValue.ValueInMeter;
            CorrosionAdditionWebLengthValue.ValueInMeter = otherProf.CorrosionAdditionWebLengthValue.ValueInMeter;
            CorrosionAdditionPlateLengthValue.ValueInMeter = otherProf.CorrosionAdditionPlateLengthValue.ValueInMeter;
            PlateSlopeAngleValue.ValueInRadians = otherProf.PlateSlopeAngleValue.ValueInRadians;
            WebSlopeAngleValue.ValueInRadians = otherProf.WebSlopeAngleValue.ValueInRadians;
            FlangeToWebAngleValue.ValueInRadians = otherProf.FlangeToWebAngleValue.ValueInRadians;
            flippedAboutY = otherProf.FlipGeometryAboutHorizontalAxis;
            UseSimplifiedSectionModulusCalculation = otherProf.UseSimplifiedSectionModulusCalculation;
            StiffenerRootPointGlobalYLengthValue.ValueInMeter = otherProf.StiffenerRootPointGlobalYLengthValue.ValueInMeter;
            StiffenerRootPointGlobalZLengthValue.ValueInMeter = otherProf.StiffenerRootPointGlobalZLengthValue.ValueInMeter;
            EffectiveFlangeWidthFraction = otherProf.EffectiveFlangeWidthFraction;
            EffectiveWebHeightFraction = otherProf.EffectiveWebHeightFraction;
            EffectiveFlangeWidthOffsetInMillimeter = otherProf.EffectiveFlangeWidthOffsetInMillimeter;
            EffectivePlateWidthOffsetInMillimeter = otherProf.EffectivePlateWidthOffsetInMillimeter;
            EffectiveWebHeightOffsetInMillimeter = otherProf.EffectiveWebHeightOffsetInMillimeter;
            // The end profile is shared, not copied. This line must come after ProfileType,
            // because the setter drops an end profile of a different type.
            TaperedEndProfile = otherProf.TaperedEndProfile;
            // Forces a recalculation on the next result read.
            _inputDimensionsChanged = true;
            CalculationOption = otherProf.CalculationOption;
        }

        public override string ToString()
        {
            // With isNeo set, the Neo format is used and the user-defined name is ignored.
            if (!isNeo)
            {
                if (ProfileType == ProfileType.SpecifiedProperties)
                {
                    DimensionsForSpecifiedProperties dimTmp2 = _dimension as DimensionsForSpecifiedProperties;

                    if (dimTmp2 != null)
                    {
                        // Specified-property profiles show area, Iyy and Izz instead of
                        // dimensions.
                        return dimTmp2.CrossSectionAreaInSquareMillimeter.ToString(DefaultMmFormat, CultureInfo.InvariantCulture) +
                               " x " +
                               dimTmp2.InertiaIyyInQuadroCentimeter.ToString(DefaultMmFormat, CultureInfo.InvariantCulture) +
                               " x " +
                               dimTmp2.InertiaIzzInQuadroCentimeter.ToString(DefaultMmFormat, CultureInfo.InvariantCulture);
                    }
                }

                // This sets a static display unit, so it affects how every Length is displayed,
                // not only this profile.
                Quantity<Length>.DisplayUnit = Length.Millimeter;
                if (!String.IsNullOrEmpty( userDefinedProfileName))
                {
                    return userDefinedProfileName;
                }

                if (Dimension == null)
                {
                    return base.ToString();
                }

                double profileHeight = Dimension.ProfileHeightInMillimeter;
                // Built-up bars show the height without the flange thickness, and I-beam types
                // show the gross web height.
                if (ProfileType == ProfileType.BuiltUpLbar || ProfileType == ProfileType.BuiltUpTbar)
                {
                    profileHeight -= Dimension.FlangeThicknessInMillimeter;
                }
                else if (ProfileType == ProfileType.Ibeam ||
                    ProfileType == ProfileType.IbeamBetwPlates ||
                    ProfileType == ProfileType.DoubleSkin ||
                    ProfileType == ProfileType.DoubleEffSkin)
                {
                    profileHeight = GrossWebHeightInMillimeter;
                }

                string dimensionsText;
                // Profiles without a flange, flat bars and bulbs show only height and thickness.
                if (Dimension.FlangeWidthInMillimeter + Dimension.FlangeThicknessInMillimeter < 1.0e-7 ||
                    ProfileType == ProfileType.FlatBar ||  Category == ProfileCategory.BulbsCategory)
                {
                    dimensionsText = profileHeight.ToString(DefaultMmFormat, CultureInfo.InvariantCulture) + " x " +
                           Dimension.WebThicknessInMillimeter.ToString(DefaultMmFormat, CultureInfo.InvariantCulture);
                }
                else
                {
                    dimensionsText = profileHeight.ToString(DefaultMmFormat, CultureInfo.InvariantCulture) + " x " +
                           Dimension.FlangeWidthInMillimeter.ToString(DefaultMmFormat, CultureInfo.InvariantCulture) + " x " +
                           Dimension.WebThicknessInMillimeter.ToString(DefaultMmFormat, CultureInfo.InvariantCulture) + " x " +
                           Dimension.FlangeThicknessInMillimeter.ToString(DefaultMmFormat, CultureInfo.InvariantCulture);
                }
                return dimensionsText;
            }
            else
            {
                return ToStringNeo();
            }
        }

        private string ToStringNeo()
        {
            // Thicknesses always show one decimal ("0.0"), while heights and widths use "0.###".
            // Built-up bars, channels, welded boxes and I-beams read as web x thickness + flange x
            // thickness. Example: a built-up height of 315 with web 10 and flange 100 x 15 gives
            // "300 x 10.0 + 100 x 15.0". Types not listed give "<unknown>".
            double profileHeight = Dimension.ProfileHeightInMillimeter;

            double webHeight = profileHeight - Dimension.FlangeThicknessInMillimeter;
            switch (ProfileType)
            {
                case ProfileType.FlatBar:
                case ProfileType.HpBulb:
                case ProfileType.Dp2SidedBulb:
                case ProfileType.ColvilleBulb:
                case ProfileType.PeinerBulb:
                case ProfileType.PolishBulb:
                case ProfileType.JapaneseBulb:
                case ProfileType.BsraBulb:
                case ProfileType.InexaJumboBulb:
                case ProfileType.ExtrudedHollowBulb:
                    return profileHeight.ToString(DefaultMmFormat, CultureInfo.InvariantCulture) + " x " +
                    Dimension.WebThicknessInMillimeter.ToString("0.0", CultureInfo.InvariantCulture);

                case ProfileType.RussianSingleBulb:
                case ProfileType.RussianDoubleBulb:
                    return Dimension.RussianCode + " " + profileHeight.ToString(DefaultMmFormat, CultureInfo.InvariantCulture) + " x " +
                       Dimension.WebThicknessInMillimeter.ToString("0.0", CultureInfo.InvariantCulture);

                case ProfileType.RolledAngles:
                case ProfileType.LheadOnSlab:
                case ProfileType.JapaneseAngle:
                case ProfileType.TheadOnSlab:
                case ProfileType.InexaNjaAngle:
                case ProfileType.InexaLargeAngle:
                case ProfileType.InexaTbar:
                case ProfileType.FundiaRolledAngle:
                case ProfileType.FundiaAtb125X40:
                case ProfileType.FundiaAtb125X45:
                case ProfileType.FundiaTb160X40:
                case ProfileType.FundiaTb160X45:
                case ProfileType.FundiaTb200X45:
                case ProfileType.FundiaTb200X50:
                case ProfileType.FundiaAtb:
                case ProfileType.FundiaTb:
                    return profileHeight.ToString(DefaultMmFormat, CultureInfo.InvariantCulture) + " x " +
                       Dimension.FlangeWidthInMillimeter.ToString(DefaultMmFormat, CultureInfo.InvariantCulture) + " x " +
                       Dimension.WebThicknessInMillimeter.ToString("0.0", CultureInfo.InvariantCulture) + " / " +
                       Dimension.FlangeThicknessInMillimeter.ToString("0.0", CultureInfo.InvariantCulture);

                case ProfileType.WeldedAngle:
                case ProfileType.AngleFlangeOnTop:
                case ProfileType.AngleFlangeOnWeb:
                case ProfileType.WeldedTbar:
                    // Welded angles round the flange width to two decimals before formatting.
                    return profileHeight.ToString(DefaultMmFormat, CultureInfo.InvariantCulture) + " x " +
                        Math.Round(Dimension.FlangeWidthInMillimeter, 2).ToString(DefaultMmFormat, CultureInfo.InvariantCulture) + " x " +
                        Dimension.WebThicknessInMillimeter.ToString("0.0", CultureInfo.InvariantCulture) + " / " +
                        Dimension.FlangeThicknessInMillimeter.ToString("0.0", CultureInfo.InvariantCulture);

                case ProfileType.BuiltUpLbar:
                case ProfileType.BuiltUpTbar:
                    return webHeight.ToString(DefaultMmFormat, CultureInfo.InvariantCulture) + " x " +
                       Dimension.WebThicknessInMillimeter.ToString("0.0", CultureInfo.InvariantCulture) + " + " +
                       Dimension.FlangeWidthInMillimeter.ToString(DefaultMmFormat, CultureInfo.InvariantCulture) + " x " +
                       Dimension.FlangeThicknessInMillimeter.ToString("0.0", CultureInfo.InvariantCulture);

                case ProfileType.CircularTube:
                    return profileHeight.ToString(DefaultMmFormat, CultureInfo.InvariantCulture) + " x " +
                        Dimension.WebThicknessInMillimeter.ToString("0.0", CultureInfo.InvariantCulture);

                case ProfileType.Channel:
                    return profileHeight.ToString(DefaultMmFormat, CultureInfo.InvariantCulture) + " x " +
                        Dimension.WebThicknessInMillimeter.ToString("0.0", CultureInfo.InvariantCulture) + " + " +
                        Dimension.FlangeWidthInMillimeter.ToString(DefaultMmFormat, CultureInfo.InvariantCulture) + " x " +
                        Dimension.FlangeThicknessInMillimeter.ToString("0.0", CultureInfo.InvariantCulture);

                case ProfileType.SquareChannel:
                case ProfileType.SquareChannelUnderPlate:
                case ProfileType.SquareChannelBetwPlates:
                    return profileHeight.ToString(DefaultMmFormat, CultureInfo.InvariantCulture) + " x " +
                        Dimension.WebThicknessInMillimeter.ToString("0.0", CultureInfo.InvariantCulture);

                case ProfileType.HollowBoxConstT:
                case ProfileType.HollowBoxConstTBetwPlates:
                    return profileHeight.ToString(DefaultMmFormat, CultureInfo.InvariantCulture) + " x " +
                        Dimension.FlangeWidthInMillimeter.ToString(DefaultMmFormat, CultureInfo.InvariantCulture) + " x " +
                        Dimension.WebThicknessInMillimeter.ToString("0.0", CultureInfo.InvariantCulture);

                case ProfileType.HollowBoxWelded:
                case ProfileType.HollowBoxDiffTandRBetwPlates:
                    return profileHeight.ToString(DefaultMmFormat, CultureInfo.InvariantCulture) + " x " +
                        Dimension.WebThicknessInMillimeter.ToString("0.0", CultureInfo.InvariantCulture) + " + " +
                        Dimension.FlangeWidthInMillimeter.ToString(DefaultMmFormat, CultureInfo.InvariantCulture) + " x " +
                        Dimension.FlangeThicknessInMillimeter.ToString("0.0", CultureInfo.InvariantCulture);

                case ProfileType.Ibeam:
                case ProfileType.IbeamBetwPlates:
                case ProfileType.IbeamSlopedFlange:
                case ProfileType.IbeamSlopedBetwPlates:
                case ProfileType.IbeamRolledWithoutPlt:
                case ProfileType.IbeamRolledBetwPlates:
                    return profileHeight.ToString(DefaultMmFormat, CultureInfo.InvariantCulture) + " x " +
                       Dimension.WebThicknessInMillimeter.ToString("0.0", CultureInfo.InvariantCulture) + " + " +
                       Dimension.FlangeWidthInMillimeter.ToString(DefaultMmFormat, CultureInfo.InvariantCulture) + " x " +
                       Dimension.FlangeThicknessInMillimeter.ToString("0.0", CultureInfo.InvariantCulture);
                default:
                    return "<unknown>";
            }
        }

        /// <summary>
        /// Returns true when a recalculation was requested because the dimension object or an input
        /// changed.
        /// </summary>
        internal bool RecalcIfRequired()
        {
            if (Dimension == null)
            {
                return false;
            }
            if (Dimension != null && (Dimension.DimensionIsUpdated || _inputDimensionsChanged))
            {
                RecalculateProperties();
                return true;
            }
            return false;
        }
        
        private void InitializeNewStiffener()
        {
            // Going through the property flags a recalculation, so the first result read computes.
            CalculationOption = CalculationOptions.UseNewVbCode;
            Geometry = null;
            try
            {
                _mMaterial = new StiffenerMaterial(230, 209000, 7.8);
            }
            catch (Exception)
            {
                // If the default material cannot be built, Material stays null, so readers must
                // allow for a null material.
                _mMaterial = null;
            }
            WarningComment = String.Empty;
        }

        /// <summary>
        /// Brings both slope angles into the range 0 to 2π. It then requires the web angle,
        /// measured from the plate, to lie between 0 and π. If it does not, the plate direction is
        /// turned by π and the web is left alone. Example: plate 0°, web 270° gives a difference of
        /// 270°, so the plate becomes 180° and the difference 90°. The method does nothing while
        /// IsUpdatingProperties is set.
        /// </summary>
        void ReviewPlateAndWebAngles()
        {
            if (IsUpdatingProperties)
            {
                return;
            }

            // The loops remove any number of full turns. An angle of exactly 2π stays as it is and
            // is not folded to zero.
            while (PlateSlopeAngleValue.ValueInRadians < 0)
            {
                PlateSlopeAngleValue.ValueInRadians += 2 * Math.PI;
            }

            while (PlateSlopeAngleValue.ValueInRadians > 2 * Math.PI)
            {
                PlateSlopeAngleValue.ValueInRadians -= 2 * Math.PI;
            }

            while (WebSlopeAngleValue.ValueInRadians < 0)
            {
                WebSlopeAngleValue.ValueInRadians += 2 * Math.PI;
            }

            while (WebSlopeAngleValue.ValueInRadians > 2 * Math.PI)
            {
                WebSlopeAngleValue.ValueInRadians -= 2 * Math.PI;
            }

            // After normalisation the difference lies between -2π and 2π. Adding a full turn below
            // -π brings it back into 0..π where possible. Example: plate 350°, web 10° gives
            // -340°, corrected to 20°, which is accepted unchanged.
            double ang2Correct = WebSlopeAngleValue - PlateSlopeAngleValue;
            if (ang2Correct < -Math.PI)
            {
                ang2Correct += 2 * Math.PI;
            }

            if (ang2Correct < 0 || ang2Correct > Math.PI)
            {
                // Subtracting π from angles of π or more, and adding it otherwise, keeps the plate
                // angle inside 0..2π.
                if (PlateSlopeAngleValue.ValueInRadians >= Math.PI)
                {
                    PlateSlopeAngleValue.ValueInRadians -= Math.PI;
                }
                else
                {
                    PlateSlopeAngleValue.ValueInRadians += Math.PI;
                }
            }
        }

        public bool Selection
        {
            get { return _selection; }
            set
            {
                // PropertyChanged fires only on a real change.
                if (_selection == value)
                {
                    return;
                }
                _selection = value;
                OnPropertyChanged("Selection");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // The local copy ensures a handler removed on another thread between the check and the
            // call cannot leave a null delegate to invoke.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

    }
}
