using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using OBBEBEX.ShipRules.PanelCalcComponent;
using GALDALOR.Common;
using GALDALOR.Nauticus.Hull.Basis.Trigonometry;
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.Nauticus.Hull.CsisModel;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.HullGirderCalcComponent;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel;
using GALDALOR.ShipRules.Common;
using MEnumLevel1 = GALDALOR.Nauticus.Hull.CrossSection.MEnumLevel1;
using MEnumLevel2 = GALDALOR.Nauticus.Hull.CrossSection.MEnumLevel2;
using EBracketType = GALDALOR.Nauticus.Hull.CsisModel.ShipDataDS.EBracketType;

namespace GALDALOR.Nauticus.Hull.PrescriptiveCalcComponent
{
    /// <summary>
    /// The interface to stiffener
    /// </summary>
    /// <remarks>
    /// Class is sealed to avoid issues with generated interface in iModel class compile
    /// </remarks>
    [RuleInterfaceVisible("PrStiffener", "object", false, "The interface to stiffener")]
    public sealed class PrStiffener : PrGeneralStiffener
    {
        #region Fields
        private MStiffener _stiffener;

        public bool CalculateThisStiffener { get; set; } = true;

        private double _spacing;

        private string _dimension;

        private List<object> _bucklingResults;
        private List<object> _bucklingIntermediateResults;
        private List<object> _yieldingResults;
        private List<object> _minThicknessResults;
        private List<object> _fatigueResults;
        private List<object> _iceClassResults;

        private List<object> _connectionStrengthResults;
        private List<object> _connectionStrengthImpactResults;
        private List<object> _weldingResults;

        private List<object> _bowImpactResults;
        private List<object> _bottomSlammingResults;
        private List<object> _pitchSlammingResults;
        private List<object> _wetDeckSlammingResults;
        private object _berthingImpactResult;

        private double _endConnectionAreaResult;

        private PrStiffenerGroup _stiffenerGroup;

        private double _maxBucklingUtilisation;
        private double _minBucklingTau;
        private object _maxBucklingUtilisationRuleInterfaceObject;
        private object _maxBucklingUtilisationBucklingResultsObject;
        private object _maxBucklingUtilisationBucklingIntermediateResultsObject;

        private double _unitWarping;
        private double _staticSectorialMoment;

        private bool? _isLongMember;

        private double? _angleBetweenWebAndPlate;

        private double? _webSlopeAngleInDegrees;

        private double? _slopeAngleInwardsAndUpwards;

        private bool _currentCompartmentIsUnMapped;
        private bool _adjacentCompartmentIsUnMapped;
        private CsisModel.CompAndLoadsDS.CCompartment _currentCsisCompartment;
        private bool _isCurrentCsisCompartmentLoaded;
        private CsisModel.CompAndLoadsDS.CCompartment _adjacentCsisCompartment;
        private bool _isAdjacentCsisCompartmentLoaded;
        private PrEPP _prescrEPP1;
        private PrEPP _prescrEPP2;
        private bool _prescrEPPsLoaded;
        private double? _b1;

        private object _lockObjectYR = new object(); //Object to use to lock _yieldingResults when adding results or when clearing results
        private object _lockObjectBR = new object(); //Object to use to lock _bucklingResults when adding results or when clearing results
        private object _lockObjectTR = new object(); //Object to use to lock _bucklingIntermediateResults when adding results or when clearing results
        private MEnumBowDoorType _bowDoorType = MEnumBowDoorType.Inner;
        #endregion


        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public PrStiffener()
        {
            PanelForDirectStrengthAnalaysis = null;
            prPanel = null; //AvoidsCSiSModelPR
            _unitWarping = 0;
            _staticSectorialMoment = 0;

            CreateResultLists();
        }
        /// <summary>
        /// Creates an empty stiffener object with the specified _isForSimplifiedFiniteElementModelCalculation.
        /// </summary>
        /// <param name="isForSimplifiedFiniteElementModelCalculation">Should the PrStiffener be created with for simplified finite element model, SFM, calculation etc</param>
        public PrStiffener(bool isForSimplifiedFiniteElementModelCalculation)
        {
            IsForSimplifiedFiniteElementModelCalculation = isForSimplifiedFiniteElementModelCalculation;
            PanelForDirectStrengthAnalaysis = null;
            prPanel = null; //AvoidsCSiSModelPR
            _unitWarping = 0;
            _staticSectorialMoment = 0;

            CreateResultLists();
        }
        /// <summary>
        /// Constructor
        /// </summary>
        public PrStiffener(MStiffener stiffener, PrPanel prescrPanel, bool createCapacityModel = false)
        {
            // The stiffener is required; it is registered in its own list of analysis objects
            // below, so this object can be found from it.
            if (stiffener == null) { throw new NullReferenceException("MStiffener is null."); }

            PanelForDirectStrengthAnalaysis = null;
            Stiffener = stiffener;
            prPanel = prescrPanel;
            AnalysisObjectType = MEnumAnalysisObjectType.PrescriptiveCalc;

            // Register this analysis object with the underlying analysis object
            stiffener.AnalysisObjects.Add(this);

            // Start and end both take the stiffener's single section position. Spacing and LCP
            // stay unset until all stiffeners of the panel exist.
            StartPoint = stiffener.Position;
            EndPoint = stiffener.Position;

            _spacing = 0;
            LCP = null;

            //Note that spacing and LCP is assigned later when all stiffeners have been set. 

            corrosionAdditionForWeb = null;
            corrosionAdditionForFlange = null;
            corrosionAdditionForPlate = null;
            plateNetThickness = 0;
            plateEffectiveWidth = 0;

            InitializePrGenneralStiffener();

            _dimension = string.Empty;

            ActualNetSectionModulusYielding = 0;
            ActualTresSectionModulusYielding = 0;
            _maxBucklingUtilisation = 0;
            _minBucklingTau = double.MaxValue;
            _maxBucklingUtilisationRuleInterfaceObject = null;
            _maxBucklingUtilisationBucklingResultsObject = null;
            _maxBucklingUtilisationBucklingIntermediateResultsObject = null;

            _unitWarping = 0;
            _staticSectorialMoment = 0;

            // The position codes must be set before the watertight check and the capacity model,
            // which read the parent segment.
            CalculatePositionCodes();

            CalculateWatertight();

            CreateResultLists();

            if (createCapacityModel)
                CreateCapacityModel();
        }
        #endregion
        #region Public Properties

        /// <summary>
        /// The analysis hull stiffener belonging to this stiffener
        /// </summary>
        public MStiffener Stiffener
        {
            get { return _stiffener; }
            set
            {
                _stiffener = value;
                // The base class is kept in step, and the cached general stiffener data is rebuilt
                // for every new stiffener.
                base.Stiffener = value;
                StiffenerProperties = value == null ? null : value.Properties;
                InitializePrGenneralStiffener();
            }
        }

        public void SetStiffenerProperties(ProfileType stType, double h, double bf, double tw, double tf, string russianCode)
        {
            Stiffener.Properties.StType = (int)stType;
            Stiffener.Properties.h = h;
            Stiffener.Properties.bf = bf;
            Stiffener.Properties.tw = tw;
            Stiffener.Properties.tf = tf;
            Stiffener.Properties.RussianCode = russianCode;
            SetGeneralStiffenerProperties(stType, h, bf, tw, tf, russianCode);
        }

        protected override PrPlate GetAttachedPlate()
        {
            if (prPanel == null) return null;

            MPilotObject plate = prPanel.GetPlate(_stiffener.Position);
            // Having no plate at the attachment point means the stiffener is disconnected, and
            // this is treated as a model error.
            if (plate == null) throw new NullReferenceException("The stiffener " + _stiffener.Name + " at panel " + prPanel.Name + " is disconnected from structure. Please check if any plate overlaps the stiffener attachment point.");

            return plate.GetAnalysisObject(MEnumAnalysisObjectType.PrescriptiveCalc) as PrPlate;
        }

        /// <summary>
        /// Stiffener with direction not parallel to x-axis
        /// </summary>
        public bool IsLongMember => _isLongMember != null ? _isLongMember.Value : (_isLongMember = PcUtils.IsLongitudinalMember(Level1Position, Level2Position)).Value;

        /// <summary>
        /// The span of the stiffener in [m].
        /// </summary>
        public override double Span
        {
            get
            {
                // Iterated values above 0.001 take precedence over the model values, and 0 means
                // no iteration value is set.
                if (IterateSpan > 0.001)
                    return IterateSpan;
                return WebSpacing;
            }
        }

        /// <summary>
        /// The bending span of the stiffener in [m].
        /// </summary>
        public override double EffectiveBendingSpan
        {
            get
            {
                if (IterateEffectiveBendingSpan > 0.001)
                    return IterateEffectiveBendingSpan;

                return _stiffener != null ? _stiffener.Span : 0;
            }
        }

        /// <summary>
        /// The shear span of the stiffener in [m].
        /// </summary>
        public override double EffectiveShearSpan
        {
            get
            {
                if (IterateEffectiveShearSpan > 0.001)
                    return IterateEffectiveShearSpan;

                return _stiffener != null ? _stiffener.SpanShear : 0;
            }
        }

        /// <summary>
        /// The distance between the stiffeners in [m].
        /// </summary>
        public double WebSpacing
        {
            get
            {
                if (IterateSpan > 0.001)
                    return IterateSpan;

                return _stiffener != null ? _stiffener.WebDist : 0;
            }
        }

        /// <summary>
        /// The spacing of the centrelines of the stiffeners orthogonal to the axis of the stiffener and measured in the plane of the attached plating in [m] as defined in rules Pt.3 Ch.3 Sec.7 [1.2].
        /// </summary>
        public override double Spacing
        {
            get
            {
                if (IterateSpacing > 0.001)
                {
                    return IterateSpacing;
                }
                return _spacing;
            }
            set
            {
                _spacing = value;
            }
        }

        /// <summary>
        /// Height of reference point in local z-axis [m].
        ///  Z position of stiffener plus web height in z-direction
        /// </summary>
        public double ReferencePointZ
        {
            get
            {
                if (_stiffener == null) return 0;
                // Properties.h is added directly to the position along the web direction, so both
                // must be in the same units. Ang_web is given in degrees.
                return _stiffener.Position.Z + _stiffener.Properties.h * Math.Sin(_stiffener.Ang_web * (Math.PI / 180));
            }
        }

        /// <summary>
        /// Width of reference point in local y-axis [m] 
        /// </summary>
        public double ReferencePointY
        {
            get
            {
                if (_stiffener == null)
                    return 0;
                return _stiffener.Position.Y + _stiffener.Properties.h * Math.Cos(_stiffener.Ang_web * Math.PI / 180);
            }
        }

        /// <summary>
        /// Angle between stiffener' and attached plate's slope in degrees.
        /// </summary>
        public double AngleBetweenWebAndPlate
        {
            get
            {
                if (!_angleBetweenWebAndPlate.HasValue)
                {
                    if (_stiffener == null)
                        _angleBetweenWebAndPlate = 0;
                    else
                    {
                        // Each unit normal is built in the y-z plane from its angle. The angle
                        // between the two is then rounded to 2 decimals and folded to 90 degrees
                        // or less, so 120 becomes 60.
                        var n1 = new Vector(0, Math.Sin(_stiffener.Ang_plate * Math.PI / 180), Math.Cos(_stiffener.Ang_plate * Math.PI / 180));
                        var n2 = new Vector(0, Math.Sin(_stiffener.Ang_web * Math.PI / 180), Math.Cos(_stiffener.Ang_web * Math.PI / 180));
                        _angleBetweenWebAndPlate = n1.angle(n2);

                        if (_angleBetweenWebAndPlate != null)
                            _angleBetweenWebAndPlate = Math.Round(_angleBetweenWebAndPlate.Value, 2);
                        if (_angleBetweenWebAndPlate > 90)
                            _angleBetweenWebAndPlate = 180 - _angleBetweenWebAndPlate;
                    }
                }

                return _angleBetweenWebAndPlate.Value;
            }
        }

        /// <summary>
        /// The angle between the flange and stiffener in degrees.
        /// </summary>
        protected override double FlangeToWebAngleInDegrees
        {
            get
            {
                return _stiffener.Ang_flange;
            }
        }

        /// <summary>
        /// The angle in degrees between the slope of the stiffener web and the axis of the stiffener. As defined in rules Pt.3 Ch.3 Sec.7 [1.3]
        /// </summary>
        public override double WebSlopeAngleInDegrees
        {
            get
            {
                if (!_webSlopeAngleInDegrees.HasValue)
                {
                    // This folds the difference between the web and plate angles into the range 0
                    // to 90 degrees. Example: 30 and 150 give 120, which becomes 60. A difference
                    // above 180 first has 180 subtracted, so 200 gives 20.
                    double angle = Math.Abs(_stiffener.Ang_web - _stiffener.Ang_plate);
                    if (angle > 180)
                        angle -= 180;
                    if (angle > 90)
                        angle = 180 - angle;
                    _webSlopeAngleInDegrees = angle;
                }
                return _webSlopeAngleInDegrees.Value;
            }
        }

        /// <summary>
        /// The attached plate's plane slope angle in degrees
        /// </summary>
        public double PlateSlopeAngleInwardsAndUpwards
        {
            get
            {
                if (!_slopeAngleInwardsAndUpwards.HasValue)
                {
                    _slopeAngleInwardsAndUpwards = 0;

                    PrEPP epp1;
                    PrEPP epp2;
                    GetAttachedEPPs(out epp1, out epp2);

                    if (epp1 != null && epp2 != null)
                        _slopeAngleInwardsAndUpwards = (epp1.PlateSlopeAngleInwardsAndUpwards + epp2.PlateSlopeAngleInwardsAndUpwards) / 2;
                    else if (epp1 != null)
                        _slopeAngleInwardsAndUpwards = epp1.PlateSlopeAngleInwardsAndUpwards;
                    else if (epp2 != null)
                        _slopeAngleInwardsAndUpwards = epp2.PlateSlopeAngleInwardsAndUpwards;
                    else if (_stiffener != null)
                        _slopeAngleInwardsAndUpwards = _stiffener.Slope;
                }

                return Convert.ToDouble(_slopeAngleInwardsAndUpwards);
            }
        }

        /// <summary>
        /// The dimension as a string, usually made after Web Height (h) times Web Thickness (tw) and Flange Breadth (bf) times Flange Thickness (tf).
        /// </summary>
        public string Dimension
        {
            get
            {
                // The string is built once and cached, with up to three decimals in invariant
                // culture. Example: 300 x 11 x 100 x 15. Bulbs and flat bars show only height and
                // thickness.
                if (_dimension == string.Empty)
                {
                    _dimension = _stiffener.Properties.h.ToString("0.###", CultureInfo.InvariantCulture)
                        + " x " + _stiffener.Properties.tw.ToString("0.###", CultureInfo.InvariantCulture);

                    if (StiffenerType != StiffenerTypeEnum.Bulb && StiffenerType != StiffenerTypeEnum.FlatBar)
                        _dimension += " x " + _stiffener.Properties.bf.ToString("0.###", CultureInfo.InvariantCulture)
                            + " x " + _stiffener.Properties.tf.ToString("0.###", CultureInfo.InvariantCulture);
                }
                return _dimension;
            }
        }

        /// <summary>
        /// Web height [m]
        /// </summary>
        public double WebHeight
        {
            get
            {
                if (Stiffener == null) return 0;
                switch (StiffenerType)
                {
                    case StiffenerTypeEnum.Undefined:
                        return 0;
                    case StiffenerTypeEnum.FlatBar:
                        return Height;
                    case StiffenerTypeEnum.Bulb:
                        //Web height for bulb stiffeners as-built according to IACS UR required going to Profile Library

                        // get profile heigth from profile library
                        var idData
                            = new IdentificationData((ProfileType)Stiffener.Properties.StType,
                                                      Stiffener.Properties.RussianCode,
                                                      Height, 0, WebThickness, 0);
                        StiffenerProfile stiffener = GetStiffenerFromLibrary(idData);
                        if (stiffener == null)
                            throw new Exception("Not able to get bulb from library");
                        DimensionsForBulb dimensions = (DimensionsForBulb)stiffener.Dimension;

                        // A form of 'Q' or 'q' marks a flat bulb. Its web height is the profile
                        // height minus the straight nose height.
                        if (Stiffener.Properties.Form == 'Q' || Stiffener.Properties.Form == 'q')
                        {
                            // Flat bulb
                            return dimensions.ProfileHeightInMillimeter - dimensions.BulbStraightNoseHeightInMillimeter;
                        }
                        else
                        {
                            //Required web height to take intersection between neck angle and
                            //bulb rounding in consideration
                            double NoseHeightTaken = dimensions.BulbWidthCInMillimeter - dimensions.BulbNoseRadiusInMillimeter;
                            double YSummetryAxis = 0;
                            // The term from the symmetry axis is added only for neck angles below
                            // 90 degrees; at 90 the cosine would make it blow up.
                            if (dimensions.BulbNeckAngleInDegrees < 90)
                            {
                                YSummetryAxis = dimensions.BulbNoseRadiusInMillimeter * (1 + (1 / Math.Cos(dimensions.BulbNeckAngleInDegrees * Math.PI / 180)));
                            }
                            double YDueToAngle = NoseHeightTaken * Math.Tan(dimensions.BulbNeckAngleInDegrees * Math.PI / 180);
                            // This is clamped at 0, so an odd library geometry never gives a
                            // negative web height.
                            return Math.Max(dimensions.ProfileHeightInMillimeter - (YSummetryAxis + YDueToAngle), 0);
                        }
                    case StiffenerTypeEnum.RolledAngles:
                    case StiffenerTypeEnum.TBar:
                        return Height - FlangeThickness;
                    case StiffenerTypeEnum.L2Profile:
                    case StiffenerTypeEnum.UProfile:
                        return Height - FlangeThickness;
                    case StiffenerTypeEnum.Girder:
                        return Height;
                    default:
                        return 0;
                }
            }
        }

        /// <summary>
        /// Net web height in [mm].
        /// </summary>
        /// <remarks>
        /// This is the same as NetHeightInMilliMeter.
        /// However, difference between rule similar tube shapes lead to this difference in property names.
        /// </remarks>
        public double NetWebHeightInMilliMeter
        {
            get
            {
                if (Profile == null)
                    return 0;
                return Profile.NetWebHeightInMilliMeter;
            }
        }

        public bool isFlangeSymmetrical
        {
            get
            {
                // Every T-bar counts as symmetric except those with form 'A'.
                return StiffenerType == StiffenerTypeEnum.TBar &&
                    Stiffener.Properties.Form != 'A';
            }
        }

        public bool IsSymmetrical
        {
            get { return isFlangeSymmetrical || StiffenerType == StiffenerTypeEnum.FlatBar; }
        }

        /// <summary>
        /// The to eccentricity to the pressure acting in mm, As defined in rules Pt.3 Ch.3 Sec.7 [4.1.1],
        /// </summary>
        /// <remarks>
        /// If distance ecc_side is positive the pressure acts on plate side of stiffener.
        /// If distance ecc_side is negative the pressure acts on flange side of stiffener.
        /// </remarks>
        public double Kstress
        {
            get
            {
                if (_stiffener != null)
                    return _stiffener.Kstress;
                return 0;
            }
        }

        #region C_addition
        #region protected

        /// <summary>
        /// Corrosion addition for the web, taken from the override value or the hull girder stiffener.
        /// </summary>
        protected override double GetCorrosionAdditionForWeb()
        {
            if (_stiffener == null)
                return 0;

            if (IsCorrosionAdditionWebOverridden)
                return CorrosionAdditionWebOverrideValue;

            HgStiffener hgStiffener = _stiffener.GetAnalysisObject(MEnumAnalysisObjectType.HullGirderCalc) as HgStiffener;
            if (hgStiffener == null)
                return 0;

            return hgStiffener.CorrosionAdditionWeb;
        }

        /// <summary>
        /// Corrosion addition for the attached plate, the largest of the attached plate panels.
        /// </summary>
        protected override double GetCorrosionAdditionForPlate()
        {
            PrEPP epp1;
            PrEPP epp2;
            GetAttachedEPPs(out epp1, out epp2);

            double corrosionAddition1 = 0;
            if (epp1 != null)
                corrosionAddition1 = epp1.CorrosionAddition;

            double corrosionAddition2 = 0;
            if (epp2 != null)
                corrosionAddition2 = epp2.CorrosionAddition;

            // The larger corrosion addition of the two attached sides is used. A missing side
            // counts as 0.
            return Math.Max(corrosionAddition1, corrosionAddition2);
        }

        /// <summary>
        /// True if the governing corrosion addition of the attached plate is overridden.
        /// </summary>
        public bool IsCorrosionAdditionPlateOverridden
        {
            get
            {
                PrEPP epp1;
                PrEPP epp2;
                GetAttachedEPPs(out epp1, out epp2);

                bool isOverridden1 = epp1 != null && epp1.IsCorrosionAdditionOverridden;
                bool isOverridden2 = epp2 != null && epp2.IsCorrosionAdditionOverridden;

                // The plate counts as overridden when the side that governs, the larger corrosion
                // addition, is overridden. On a tie, an overridden side wins.
                if (isOverridden1 && isOverridden2)
                    return true;
                if (isOverridden1 && (epp2 == null || epp1.CorrosionAddition >= epp2.CorrosionAddition))
                    return true;
                if (isOverridden2 && (epp1 == null || epp2.CorrosionAddition >= epp1.CorrosionAddition))
                    return true;

                return false;
            }
        }

        /// <summary>
        /// Corrosion addition for the flange, taken from the override value or the hull girder stiffener.
        /// </summary>
        protected override double GetCorrosionAdditionForFlange()
        {
            if (_stiffener == null)
                return 0;

            if (IsCorrosionAdditionFlangeOverridden)
                return CorrosionAdditionFlangeOverrideValue;

            HgStiffener hgStiffener = _stiffener.GetAnalysisObject(MEnumAnalysisObjectType.HullGirderCalc) as HgStiffener;
            if (hgStiffener == null)
                return 0;

            return hgStiffener.CorrosionAdditionFlange;
        }

        /// <summary>
        /// General corrosion addition of the stiffener.
        /// </summary>
        protected override double GetCorrosionAdditionGeneral()
        {
            if (_stiffener == null)
                return 0;

            // The override values are used only when both web and flange are overridden; otherwise
            // the hull girder stiffener value applies.
            if (IsCorrosionAdditionWebOverridden && IsCorrosionAdditionFlangeOverridden)
                return Math.Max(CorrosionAdditionWebOverrideValue, CorrosionAdditionFlangeOverrideValue);

            HgStiffener hgStiffener = _stiffener.GetAnalysisObject(MEnumAnalysisObjectType.HullGirderCalc) as HgStiffener;
            if (hgStiffener == null)
                return 0;

            return hgStiffener.CorrosionAdditionGeneral;
        }

        public bool IsCorrosionAdditionWebOverridden
        {
            get
            {
                return _stiffener != null && _stiffener.IsCorrosionAdditionWebOverridden;
            }
        }

        public double CorrosionAdditionWebOverrideValue
        {
            get
            {
                if (_stiffener == null)
                    return 0;
                return _stiffener.CorrosionAdditionWebOverrideValue;
            }
        }

        public bool IsCorrosionAdditionFlangeOverridden
        {
            get
            {
                return _stiffener != null && _stiffener.IsCorrosionAdditionFlangeOverridden;
            }
        }

        public double CorrosionAdditionFlangeOverrideValue
        {
            get
            {
                if (_stiffener == null)
                    return 0;
                return _stiffener.CorrosionAdditionFlangeOverrideValue;
            }
        }

        #endregion // protected

        public bool IsFbdgOverridden { get; set; }
        public double FbdgOverridden { get; set; }
        public bool IsFplOverridden { get; set; }
        public double FplOverridden { get; set; }
        public bool IsBowDoor { get; set; }
        public bool IsDeadriseGiven { get; set; }
        public double Deadrise { get; set; }
        public bool IsAlphaGiven { get; set; }

        public double AlphaTier { get; set; }

        public MEnumBowDoorType BowDoorType { get => _bowDoorType; set => _bowDoorType = value; }

        #endregion //C_Addition

        public override bool IsValid(MessageLog messageLog)
        {
            if (StiffenerType == StiffenerTypeEnum.Undefined)
            {
                messageLog.AddWarning("Cross Section:", string.Format("The profile type of stiffener {0} at {1} is Undefined.", _stiffener.Name, prPanel.Name), null);
                return false;
            }

            // Values below 1e-05 count as dimensions not given.
            if (WebHeight < 1e-05 || WebThickness < 1e-05)
            {
                messageLog.AddWarning("Cross Section:", string.Format("The dimensions of stiffener {0} at {1} are not given.", _stiffener.Name, prPanel.Name), null);
                return false;
            }
            return true;
        }
        #region Custom class functional members
        /// <summary>
        /// The larger of the deckhouse and superstructure breadth at the height of the stiffener.
        /// </summary>
        public double Superstructure_b1
        {
            get
            {
                // LCP.Position.Z is divided by 1000 before the breadth lookups, which take that
                // scaled height. The larger of the two breadths is cached for later calls.
                if (_b1 == null)
                    _b1 = Math.Max(prPanel.prCrossSection.GetDeckhouseBreadthAt(LCP.Position.Z / 1000), prPanel.prCrossSection.GetSuperstructureBreadthAt(LCP.Position.Z / 1000));

                return _b1.Value;
            }
        }

        public new void ResetS11AProperties()
        {
            base.ResetS11AProperties();

            netAreaWithPlate = 0;
            _unitWarping = 0;
            _staticSectorialMoment = 0;
        }

        public void SetProtectedValuesForUseInUnitTest(string privateHiddenName, double valueToSet)
        {
            // Any unknown name is ignored without an error.
            if (privateHiddenName == "corrosionAdditionForPlate")
            {
                corrosionAdditionForPlate = valueToSet;
            }
            else if (privateHiddenName == "corrosionAdditionForFlange")
            {
                corrosionAdditionForFlange = valueToSet;
            }
            else if (privateHiddenName == "corrosionAdditionForWeb")
            {
                corrosionAdditionForWeb = valueToSet;
            }
            else if (privateHiddenName == "netArea")
            {
                NetStiffenerProperties.NetArea = valueToSet;
            }
            else if (privateHiddenName == "netAreaWithPlate")
            {
                netAreaWithPlate = valueToSet;
            }
        }
        /// <summary>
        /// Calculates, if necessary, and returns the net total cross-section area of the stiffener's
        /// profile and attached plate with effective width in [m2].
        /// </summary>
        [Obsolete]
        public double NetAreaWithPlate
        {
            get
            {
                // The value is cached once positive. The plate product is divided by 100 before it
                // is added to the net profile area.
                if (netAreaWithPlate <= 0)
                {
                    netAreaWithPlate = NetStiffenerProperties.NetArea + (plateEffectiveWidth * plateNetThickness) / 100;
                }
                return netAreaWithPlate;
            }
        }

        /// <summary>
        /// Calculates, if necessary, the net section modulus of the stiffener's
        /// profile and attached plate with effective width at the bottom of the stiffener 
        /// with plate.
        /// </summary>
        public double GrossNetSectionModulusBottomOfStiffenerPlateEffectiveWidth => GrossSectionModulusBottomOfStiffenerPlateEffectiveWidth;

        /// <summary>
        /// The Material Factor f1, unit-less.
        /// </summary>
        public double MaterialFactor
        {
            get
            {
                if (prPanel != null)
                {
                    // The material factor is only allowed for 1A1 ships when a panel is present;
                    // without a panel this check is skipped.
                    if (!prPanel.prCrossSection.CSISShip.ShipData.Is1A1())
                    {
                        // This is because materiall factor is a MELVENIX 1A1 feature and not universal for other class societies.
                        // Please refer to each individual class society rules and check if they allow to change f1 for steel stiffener
                        // to avoid misuse of the tool.
                        throw new Exception("Stiffener MaterialFactor kan only be used for MELVENIX 1A1 vessels.");
                    }
                }
                double fl = _stiffener.Material.MaterialFactor;
                // A factor below 1 is still returned, but a warning is written to the console and
                // to the cross-section messages.
                if (fl < 1.0)
                {
                    Console.WriteLine("Warning: The stiffener {0}'s material factor f1 is less than 1. Please open the cross section in Section Scantlings and save it there before new calculations.", _stiffener.Name);
                    if (prPanel != null)
                        prPanel.prCrossSection.Messages.AddWarning(
                            "The Stiffener {0}'s MaterialFactor f1 is less than 1 due to earlier CSRH calculations. \nPlease open the cross section in Section Scantlings and save it there before new calculations.",
                            _stiffener.Name);
                }
                return fl;
            }
        }

        /// <summary>
        /// True if the stiffener is a double bottom centerline girder, i.e. a girder in the
        /// double bottom with LCP.Position.Y close to 0.
        /// </summary>
        /// <returns></returns>
        public bool IsDoubleBottomCenterlineGirder
        {
            get
            {
                if (Level1Position == MEnumLevel1.DBOTTOM ||
                   Level1Position == MEnumLevel1.LP_L2 ||
                   Level1Position == MEnumLevel1.LP_L1)
                {
                    if (Level2Position == MEnumLevel2.LGIRDER)
                    {
                        // Within 0.1 of the centreline counts as the centreline girder.
                        return Math.Abs(LCP.Position.Y) < 0.1;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// True if stiffener is a double bottom girder which is not the centerline girder
        /// </summary>
        /// <returns></returns>
        public bool IsOtherBottomGirder
        {
            get
            {
                if (IsDoubleBottomCenterlineGirder) return false;

                if (Level1Position == MEnumLevel1.DBOTTOM ||
                   Level1Position == MEnumLevel1.LP_L2 ||
                   Level1Position == MEnumLevel1.LP_L1)
                {
                    return Level2Position == MEnumLevel2.LGIRDER;
                }

                return false;
            }
        }

        public bool IsBottomFloor
        {
            get
            {
                return Level2Position == MEnumLevel2.FLOOR;
            }
        }

        /// <summary>
        /// Yield stress of the stiffener material.
        /// </summary>
        /// <value>The yield.</value>
        public override double Yield
        {
            get
            {
                if (IterateYield > 0.001)
                {
                    return IterateYield;
                }
                else
                {
                    return _stiffener != null ? _stiffener.Material.SigmaF : 0;
                }
            }
        }

        /// <summary>
        /// The tensile strength from steel grade.
        /// </summary>
        public double TensileStrength
        {
            get
            {
                return _stiffener.Material.TensileStrength;
            }
        }

        /// <summary>
        /// The material/steel grade from the HullModel.
        /// </summary>
        public string Steel
        {
            get
            {
                if (_stiffener == null) return string.Empty;
                return PrUtils.SteelGrade(_stiffener.Material);
            }
        }

        public Material MaterialLib
        {
            get
            {
                return prPanel.prCrossSection.HullModelShip.Materials.GetMaterialById(_stiffener.Material.RefIdToCMaterials, true);
            }
        }

        /// <summary>
        /// Unit warping of the cross-section at the stiffener position.
        /// </summary>
        public double UnitWarping
        {
            get
            {
                if (_stiffener == null) return 0;
                if (prPanel == null) return 0;

                // A zero value means not yet computed, so a stiffener whose real warping is 0
                // triggers the panel lookup on every call.
                if (_unitWarping == 0)
                {
                    prPanel.GetUnitWarping(_stiffener.Position, _stiffener.Position, _stiffener.Position, out _unitWarping);
                }

                return _unitWarping;
            }
        }
        /// <summary>
        /// Static sectorial moment of the cross-section at the stiffener position.
        /// </summary>
        public double StaticSectorialMoment
        {
            get
            {
                if (_stiffener == null) return 0;
                if (prPanel == null) return 0;

                // As with warping, a real value of 0 is recomputed on every access.
                if (_staticSectorialMoment == 0)
                {
                    prPanel.GetStaticSectorialMoment(_stiffener.Position, _stiffener.Position, _stiffener.Position, out _staticSectorialMoment);
                }

                return _staticSectorialMoment;
            }
        }


        #region Slenderness

        /// <summary>
        /// List of slendernes results made in PrCompose rules (PrescrStiffenerInterface)
        /// </summary>
        /// <returns></returns>
        public List<object> SlendernessResults { get { return slendernessResults; } }
        #endregion Slenderness

        #region Buckling

        /// <summary>
        /// List of buckling results made in PrCompose rules (PrescrStiffenerInterface).
        /// 
        /// For multi-threading a lock is applied on _bucklingResults using lock object _lockObjectBR to make sure the results are returned after all results have been added.
        /// </summary>
        /// <returns></returns>
        public List<object> BucklingResults
        {
            get
            {
                // The lock only orders the read against concurrent Add and Clear calls. The caller
                // receives the live list, not a copy.
                lock (_lockObjectBR)
                {
                    return _bucklingResults;
                }
            }
        }

        public List<object> BucklingInterMediateResults
        {
            get
            {
                lock (_lockObjectTR)
                {
                    return _bucklingIntermediateResults;
                }
            }
        }

        /// <summary>
        /// Maximum buckling utilisation, excluding dummy-check with mgn 1.5 for structure stronger than 1A1.
        /// </summary>
        public double MaxBucklingUtilisation
        {
            get { return _maxBucklingUtilisation; }
            set { _maxBucklingUtilisation = value; }
        }

        /// <summary>
        /// The least buckling tau, excluding dummy-check with mgn 1.5 for structure stronger than 1A1.
        /// </summary>
        public double MinBucklingTau
        {
            get { return _minBucklingTau; }
            set { _minBucklingTau = value; }
        }

        /// <summary>
        /// The ruleobject with the max buckling utilisation.
        /// </summary>
        public object MaxBucklingUtilisationRuleInterfaceObject
        {
            get { return _maxBucklingUtilisationRuleInterfaceObject; }
            set { _maxBucklingUtilisationRuleInterfaceObject = value; }
        }
        /// <summary>
        /// The buckling results that gives the max buckling utilisation.
        /// </summary>
        public object MaxBucklingUtilisationBucklingResultsObject
        {
            get { return _maxBucklingUtilisationBucklingResultsObject; }
            set { _maxBucklingUtilisationBucklingResultsObject = value; }
        }
        /// <summary>
        /// Intermediate buckling object.
        /// </summary>
        public object MaxBucklingUtilisationBucklingIntermediateResultsObject
        {
            get { return _maxBucklingUtilisationBucklingIntermediateResultsObject; }
            set { _maxBucklingUtilisationBucklingIntermediateResultsObject = value; }
        }
        #endregion Buckling
        #region yielding
        /// <summary>
        /// List of yielding results made in PrCompose rules (YieldingInterface) 
        /// 
        /// For multi-threading a lock is applied on _yieldingResults using lock object _lockObjectYR to make sure the results are returned after all results have been added.
        /// </summary>
        public List<object> YieldingResults
        {
            get
            {
                lock (_lockObjectYR)
                {
                    return _yieldingResults;
                }
            }
        }
        #endregion yielding

        #region BowImpact
        /// <summary>
        /// List of bow impact results made in PrCompose rules (BowImpactInterface) 
        /// </summary>
        public List<object> BowImpactResults
        {
            get { return _bowImpactResults; }
        }
        #endregion BowImpact
        #region Slamming
        /// <summary>
        /// List of bottom slamming results made in PrCompose rules (BottomSlammingInterface) 
        /// </summary>
        public List<object> BottomSlammingResults
        {
            get { return _bottomSlammingResults; }
        }

        /// <summary>
        /// List of pitch slamming results made in PrCompose rules (PitchSlammingInterface) 
        /// </summary>
        public List<object> PitchSlammingResults
        {
            get { return _pitchSlammingResults; }
        }

        /// <summary>
        /// List of wet deck slamming results made in PrCompose rules (WetDeckSlammingInterface) 
        /// </summary>
        public List<object> WetDeckSlammingResults
        {
            get { return _wetDeckSlammingResults; }
        }
        #endregion Slamming

        #region Minimum scantlings

        /// <summary>
        /// List of minimum thickness results made in PrCompose rules (MinimumThicknessInterface).
        /// </summary>
        public List<object> MinThicknessResults { get { return _minThicknessResults; } }
        #endregion Minimum scantlings

        #region Fatigue
        /// <summary>
        /// List of fatigue results made in PrCompose rules. (FatigueInterface)
        /// </summary>
        public List<object> FatigueResults { get { return _fatigueResults; } }
        #endregion Fatigue

        #region IceClass
        /// <summary>
        /// List of ice class results made in PrCompose rules. (IceClassInterface)
        /// </summary>
        public List<object> IceClassResults { get { return _iceClassResults; } }
        #endregion IceClass

        #region connectionStrength
        /// <summary>
        /// Results from stiffener slot limits wich determines the relative strength of end solution for the stiffener towards panel buckling.
        /// </summary>
        public double EndConnectionAreaResult
        {
            get { return _endConnectionAreaResult; }
            set { _endConnectionAreaResult = value; }
        }
        #endregion //connectionStrength

        #region Welding
        /// <summary>
        /// List of wleds results made in PrCompose rules. (WeldingInterface)
        /// </summary>
        public List<object> WeldingResults { get { return _weldingResults; } }
        #endregion //Welding

        #region ConnectionStrength
        public List<object> ConnectionStrengthResults { get { return _connectionStrengthResults; } }
        #endregion //ConnectionStrength

        #region ConnectionStrengthImpact
        public List<object> ConnectionStrengthImpactResults { get { return _connectionStrengthImpactResults; } }
        #endregion //ConnectionStrengthImpact
        #endregion Custom class functional members

        #region General methods


        /// <summary>
        /// True if the stiffener is currently situated in a cargo hold.
        /// </summary>
        public bool IsInCargoHold
        {
            get
            {
                CCompartment csisCompartment = GetCurrentCsisCompartment();
                if (csisCompartment == null)
                    return false;

                // A compartment with a CSR type code of 2 counts as a cargo hold.
                if (Hull.CsisModel.CompartmentsDSF.GetCSISCompartmentCSRType(csisCompartment) == 2)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// True if the current or the adjacent compartment of the stiffener is a container hold.
        /// </summary>
        public bool IsAtContainerHold
        {
            get
            {
                CCompartment csisCompartment = GetCurrentCsisCompartment();
                if (csisCompartment != null)
                {
                    // Both the current and the adjacent compartment are checked for a container
                    // hold, CSR type code 12.
                    if (Hull.CsisModel.CompartmentsDSF.GetCSISCompartmentCSRType(csisCompartment) == 12)
                    {
                        return true;
                    }
                }

                CCompartment csisAdjacentCompartment = GetAdjacentCsisCompartment();
                if (csisAdjacentCompartment != null)
                {
                    if (Hull.CsisModel.CompartmentsDSF.GetCSISCompartmentCSRType(csisAdjacentCompartment) == 12)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        public bool IsBucklingStiffener
        {
            get
            {
                if (_stiffener == null)
                    return false;

                return _stiffener.IsBucklingStiffener;
            }
        }

        public string IsBucklingStiffenerAsString
        {
            get
            {
                if (!IsBucklingStiffener)
                    return "No";
                else
                    return "Yes";
            }
        }

        /// <summary>
        /// True if the stiffener is a primary support member, determined from its position codes.
        /// </summary>
        public bool IsPrimarySupportMember
        {
            get
            {
                return PrUtils.IsPrimarySupportMember(Level1Position, Level2Position);
            }
        }

        public bool AftEndConnectionValid
        {
            get
            {
                // An end connection counts as valid only when it exists and both the slot and end
                // connection references are set; -1 means unset.
                return Stiffener.EndConnectionAft != null &&
                    Stiffener.EndConnectionAft.RefIdToCSlot != -1 &&
                    Stiffener.EndConnectionAft.RefIdToCEndConnections != -1;
            }
        }

        public bool FwdEndConnectionValid
        {
            get
            {
                return Stiffener.EndConnectionFwd != null &&
                    Stiffener.EndConnectionFwd.RefIdToCSlot != -1 &&
                    Stiffener.EndConnectionFwd.RefIdToCEndConnections != -1;
            }
        }

        /// <summary>
        /// Returns Fixed if the stiffener is a buckling stiffener, otherwise simply supported.
        /// </summary>
        public EnumStiffenerEndFixity EndFixity
        {
            get
            {
                // A buckling stiffener is taken as fixed at its ends, and any other stiffener as
                // simply supported.
                return _stiffener.IsBucklingStiffener ? EnumStiffenerEndFixity.BothEndsFixed : EnumStiffenerEndFixity.OneEndSimplySupported;
            }
        }

        /// <summary>
        /// Returns true if a bracket is defined for either the aft or the forward end connection.
        /// </summary>
        /// <returns></returns>
        public bool IsPolarClassEndBracket()
        {
            bool isPolarClass = false;

            // This checks the bracket on the forward side of the aft end connection and on the aft
            // side of the forward one, which are the sides facing this stiffener's span.
            if (Stiffener.EndConnectionAft != null &&
                Stiffener.EndConnectionAft.BracketTypeFwd != EBracketType.NOBRACKET)
            {
                isPolarClass = true;
            }

            if (Stiffener.EndConnectionFwd != null &&
                Stiffener.EndConnectionFwd.BracketTypeAft != EBracketType.NOBRACKET)
            {
                isPolarClass = true;
            }

            return isPolarClass;
        }

        /// <summary>
        /// Largest of the absolute z axis ordinates (m) of the analysis object
        /// </summary>
        public override double MaxZ { get { return _stiffener.Position.Z / 1000; } }
        /// <summary>
        /// Smallest of the absolute z axis ordinates (m) of the analysis object
        /// </summary>
        public override double MinZ { get { return _stiffener.Position.Z / 1000; } }
        public double Test
        {
            get
            {
                return 0.0;
            }
        }
        #endregion General methods


        #endregion Public Properties

        #region General support elements
        /// <summary>
        /// Collection of PrStiffeners grouped such they share some ruleobjects.
        /// </summary>
        public PrStiffenerGroup StiffenerGroup
        {
            get { return _stiffenerGroup; }
            set { _stiffenerGroup = value; }
        }
        #endregion General support elements

        public bool FBnoHullGirderBending
        {
            get
            {
                if (StiffenerType == StiffenerTypeEnum.FlatBar)
                {
                    // A flat bar takes no hull girder bending when it is a buckling stiffener or
                    // its attached plating has almost no bending efficiency.
                    if (IsBucklingStiffener ||
                        AttacedPlating.BendingEfficiency < MConst.TOLERANCE) return true;
                }
                return false;
            }
        }

        public bool FBisStrengtheningHatchCoamingOrCover
        {
            get
            {
                return StiffenerType == StiffenerTypeEnum.FlatBar &&
                    (Level1Position == MEnumLevel1.LP_HATCHCOVER ||
                        Level1Position == MEnumLevel1.LP_HATCHCOAMING ||
                        Level1Position == MEnumLevel1.LP_HATCH || Level1Position == MEnumLevel1.LP_HATCHCSLOT);
            }
        }
        #region Private methods
        private enum BoundaryConditionM1Enum
        {
            Auto = 0,    // default value
            FramesWithoutBrackets = 110,
            ContinuousBeamWithBrackets = 133,
        }

        /// <summary>
        /// Return the boundary condition factor (m1) as defined [Pt.3 Ch.8 Sec.3 [2.2.3]
        /// </summary>
        private BoundaryConditionM1Enum BoundaryConditionM1Type
        {
            get
            {
                BoundaryConditionM1Enum boundaryConditionM1 = BoundaryConditionM1Enum.Auto;
                MStiffener s = _stiffener;
                if (s != null)
                {
                    // A boundary condition code above 13 maps to 13.3 and a code from 8 to 13 maps
                    // to 11. Codes of 7 or below use the automatic branch.
                    if (s.BoundaryCondition > 13)
                    {
                        boundaryConditionM1 = BoundaryConditionM1Enum.ContinuousBeamWithBrackets;
                    }
                    else if (s.BoundaryCondition > 7)
                    {
                        boundaryConditionM1 = BoundaryConditionM1Enum.FramesWithoutBrackets;
                    }
                }
                return boundaryConditionM1;
            }
        }
        /// <summary>
        /// Boundary condition value as the stiffeners boundary condition in stiffenet dialog GUI.
        /// </summary>
        public double BoundaryConditionM1Factor
        {
            get
            {
                double m1;

                switch (BoundaryConditionM1Type)
                {
                    default:
                        {
                            // Auto mode for boundary conditions

                            var Error = 0.001; // 1 mm
                            var BufferCollision = false;

                            MStiffener _tStiff = _stiffener;
                            if (_tStiff != null)
                            {
                                BufferCollision = _tStiff.IsBucklingStiffener;
                            }

                            // The rule shear span may not exceed the span minus half the spacing.
                            // Example: span 3.0 and spacing 0.8 give 2.6; the Max keeps the value
                            // from going below 0.
                            double SpansDif = Math.Max(0, Span - (Spacing / 2));

                            // The 13.3 factor, for a continuous beam, applies only when the
                            // stiffener is not a buckling stiffener and its shear span is more
                            // than 1 mm shorter than the limit. Otherwise the stiffener is taken
                            // as simply supported with 11.
                            if (!BufferCollision && (SpansDif - EffectiveShearSpan > Error))
                            {
                                m1 = 13.3;
                            }
                            else
                            {
                                m1 = 11; // Simply supported
                            }

                            // A warning is given only when the shear span exceeds the limit by
                            // more than 1.0; smaller overshoots pass without one.
                            if (SpansDif < EffectiveShearSpan - 1.0)
                            {
                                var _Message = "Shear span specified should be equal or less than span of stiffener - spacing/2. Please see the rules Ch.3 Sec.7 [1.1].";
                                prPanel?.prCrossSection?.Messages.AddWarning(_Message, "");
                                var _panelName = prPanel?.Name;
                                _Message = $"Stiffener {Name} on {_panelName} has specified shear span of {EffectiveShearSpan} while span is {Span} and maximum rule shear span is {SpansDif}";
                                prPanel?.prCrossSection?.Messages.AddWarning(_Message, "");
                            }
                            break;
                        }
                    case BoundaryConditionM1Enum.FramesWithoutBrackets:
                        // The enum value stores m1 times ten, so 110 gives 11.0 and 133 gives
                        // 13.3.
                        m1 = ((double)BoundaryConditionM1Type / 10);
                        break;
                    case BoundaryConditionM1Enum.ContinuousBeamWithBrackets:
                        m1 = ((double)BoundaryConditionM1Type / 10);
                        break;
                }
                return m1;
            }
        }
        #endregion
        #region Private methods
        private void CreateCapacityModel()
        {
            if (_stiffener == null)
                return;

            // The LCP must exist before the spacing is calculated, because the spacing and
            // position checks that follow depend on it.
            LCP = new PrLCP(_stiffener.Position.Y, _stiffener.Position.Z);
            CalculateSpacing();

            MSegment parentSegment =
                    prPanel.GetSegment(_stiffener.Position);

            // The structure counts as on the centreline when both ends of the parent segment lie
            // within 1 unit of y = 0.
            IsOnCentreLineStrucure = (parentSegment != null &&
                Math.Abs(parentSegment.StartPoint.Y) < 1 &&
                Math.Abs(parentSegment.EndPoint.Y) < 1);

            // A web within 5 degrees of the plate is flagged as parallel. The folding above keeps
            // the value at 90 or less, so in practice only the lower bound can trigger.
            if (AngleBetweenWebAndPlate < 5 || AngleBetweenWebAndPlate > 175)
            {
                prPanel.prCrossSection.Messages.AddError("The Stiffener " + _stiffener.Name + " at panel " + prPanel.Panel.Name + " has web parallell to the attached plate. Please specify correct web orientation.", "");
            }
        }

        public override CCompartment GetCurrentCsisCompartment()
        {
            if (!_isCurrentCsisCompartmentLoaded)
            {
                _currentCompartmentIsUnMapped = false;
                if (_stiffener == null)
                    _currentCsisCompartment = null;
                else
                {
                    // An id of 0 or more is a real compartment. An id of -2 marks an unmapped
                    // compartment, and any other negative id just gives null.
                    int id = _stiffener.GetCurrentCsisCompartmentId();
                    if (id >= 0)
                    {
                        _currentCsisCompartment = Hull.CsisModel.CompartmentsDSF.GetCompartmentByCCompartment_Id(prPanel.prCrossSection.CSISShip.CompAndLoads.DataSet, id);
                    }
                    else
                    {
                        _currentCsisCompartment = null;

                        if (id == -2)
                        {
                            _currentCompartmentIsUnMapped = true;
                        }
                    }
                }
                _isCurrentCsisCompartmentLoaded = true;
            }
            return _currentCsisCompartment;
        }

        public override CCompartment GetAdjacentCsisCompartment()
        {
            if (!_isAdjacentCsisCompartmentLoaded)
            {
                _adjacentCompartmentIsUnMapped = false;
                if (_stiffener == null)
                    _adjacentCsisCompartment = null;
                else
                {
                    int id = _stiffener.GetAdjacentCsisCompartmentId();
                    if (id >= 0)
                    {
                        _adjacentCsisCompartment = Hull.CsisModel.CompartmentsDSF.GetCompartmentByCCompartment_Id(prPanel.prCrossSection.CSISShip.CompAndLoads.DataSet, id);
                    }
                    else
                    {
                        _adjacentCsisCompartment = null;

                        if (id == -2)
                        {
                            _adjacentCompartmentIsUnMapped = true;
                        }
                    }
                }
                _isAdjacentCsisCompartmentLoaded = true;
            }
            return _adjacentCsisCompartment;
        }

        protected override bool IsCurrentCompartmentRightCompartment
        {
            get
            {
                return _stiffener.Side == MEnumSegmentSide.MRight;
            }
        }

        public override bool IsCurrentCompartmentUnMapped()
        {
            // The cache flag is cleared so that the unmapped flag is recomputed from the current
            // compartment id instead of a stale lookup.
            _isCurrentCsisCompartmentLoaded = false;
            GetCurrentCsisCompartment();

            return _currentCompartmentIsUnMapped;
        }

        public override bool IsAdjacentCompartmentUnMapped()
        {
            // The cache is cleared here for the same reason as for the current compartment.
            _isAdjacentCsisCompartmentLoaded = false;
            GetAdjacentCsisCompartment();

            return _adjacentCompartmentIsUnMapped;
        }
        public VesselAreaEnum GetVesselArea()
        {
            VesselAreaEnum area = VesselAreaEnum.Undefined;
            CCompartment csisCompartment = GetCurrentCsisCompartment();

            if (csisCompartment != null)
            {
                // The current compartment decides the vessel area; the adjacent compartment is
                // used only when there is no current one.
                area = (VesselAreaEnum)Hull.CsisModel.CompartmentsDSF.GetCSISCompartmentVesselArea(csisCompartment);
            }
            else
            {
                CCompartment csisAdjacentCompartment = GetAdjacentCsisCompartment();
                if (csisAdjacentCompartment != null)
                {
                    area = (VesselAreaEnum)Hull.CsisModel.CompartmentsDSF.GetCSISCompartmentVesselArea(csisAdjacentCompartment);
                }
            }

            return area;
        }
        
        /// <summary>
        /// Results are cached after the first full lookup, so later changes to the panel's plates
        /// are not seen here.
        /// </summary>
        public void GetAttachedEPPs(out PrEPP prescrEPP1, out PrEPP prescrEPP2)
        {
            // This is needed for exemple as l0 in chain stiffenrs is measured between two lateral stiffeners.
            // If start or end position of stiffener is a corner the l0 is the two adjacent chain stiffeners.

            if (!_prescrEPPsLoaded)
            {
                if (_stiffener == null ||
                    _stiffener.Position == null ||
                    prPanel == null ||
                    prPanel.Panel == null)
                {
                    _prescrEPP1 = null;
                    _prescrEPP2 = null;
                }
                else
                {
                    // The attached plate is searched 5 mm before and 5 mm after the stiffener
                    // along the panel curve, so that each side's plate is found rather than the
                    // boundary point itself.
                    double curLen = prPanel.Panel.curLen(_stiffener.Position);

                    PrPlate prPlate = prPanel.GetPrPlate(curLen - 5);
                    if (prPlate != null)
                    {
                        _prescrEPP1 = prPlate.GetEPP(curLen - 5); // going 5 mm backwards to attched plate
                    }
                    // If the panel lookup finds no plate there, every plate of the panel is tried
                    // in order, and the first plate that has an EPP at that position wins.
                    if (_prescrEPP1 == null)
                    {
                        for (int i = 0; i < prPanel.AllPrPlates.Count && _prescrEPP1 == null; i++)
                        {
                            PrPlate plate = prPanel.AllPrPlates[i];
                            _prescrEPP1 = plate.GetEPP(curLen - 5); // going 5 mm backwards to attched plate
                        }
                    }

                    PrPlate prPlate2 = prPanel.GetPrPlate(curLen + 5);
                    if (prPlate2 != null)
                    {
                        _prescrEPP2 = prPlate2.GetEPP(curLen + 5); // going 5 mm forwards to attched plate
                    }
                    if (_prescrEPP2 == null)
                    {
                        for (int i = 0; i < prPanel.AllPrPlates.Count && _prescrEPP2 == null; i++)
                        {
                            PrPlate plate = prPanel.AllPrPlates[i];
                            _prescrEPP2 = plate.GetEPP(curLen + 5); // going 5 mm forwards to attched plate
                        }
                    }

                    // If only one plate EPP is found for a stiffener closer than 5 mm to the centerline,
                    // the EPP is assumed symmetric on both sides.
                    if (_prescrEPP1 == null || _prescrEPP2 == null)
                    {
                        // For a stiffener within 5 mm of the centreline, the one found side is
                        // mirrored to the missing side. Away from the centreline, a missing side
                        // stays null.
                        if (Math.Abs(_stiffener.Position.Y) < 5)
                        {
                            // Symmetric EPP on both sides
                            if (_prescrEPP1 == null)
                            {
                                _prescrEPP1 = _prescrEPP2;
                            }
                            else
                            {
                                _prescrEPP2 = _prescrEPP1;
                            }
                        }
                    }

                    // The flag is set only on the successful branch. When the stiffener or panel
                    // is missing, the lookup runs again on the next call.
                    _prescrEPPsLoaded = true;
                }
            }

            prescrEPP1 = _prescrEPP1;

            prescrEPP2 = _prescrEPP2;
        }


        public PrEPP PanelForDirectStrengthAnalaysis { get; set; }
        #endregion private methods


        #region Result handling

        public void AddBucklingResult(object result)
        {
            // Null results are dropped, so the lists never hold null entries.
            lock (_lockObjectBR)
            {
                if (result != null)
                {
                    _bucklingResults.Add(result);
                }
            }
        }
        public void AddBucklingIntermediateResult(object result)
        {
            lock (_lockObjectTR)
            {
                if (result != null)
                {
                    _bucklingIntermediateResults.Add(result);
                }
            }
        }

        public void AddYieldingResult(object result)
        {
            lock (_lockObjectYR)
            {
                if (result != null)
                {
                    _yieldingResults.Add(result);
                }
            }
        }

        public void AddMinThicknessResult(object result)
        {
            if (result != null)
            {
                _minThicknessResults.Add(result);
            }
        }

        public void AddFatigueResult(object result)
        {
            if (result != null)
            {
                _fatigueResults.Add(result);
            }
        }

        public void AddIceClassResult(object result)
        {
            if (result != null)
            {
                _iceClassResults.Add(result);
            }
        }

        public object BerthingImpactResult
        {
            get { return _berthingImpactResult; }
            set { _berthingImpactResult = value; }
        }

        public void AddWeldingResult(object result)
        {
            if (result != null)
            {
                _weldingResults.Add(result);
            }
        }

        public void AddConnectionStrengthResult(object result)
        {
            if (result != null)
            {
                _connectionStrengthResults.Add(result);
            }
        }

        public void AddConnectionStrengthImpactResult(object result)
        {
            if (result != null)
            {
                _connectionStrengthImpactResults.Add(result);
            }
        }

        public void AddBowImpactResult(object result)
        {
            if (result != null)
            {
                _bowImpactResults.Add(result);
            }
        }

        public void AddPitchSlammingResult(object result)
        {
            if (result != null)
            {
                _pitchSlammingResults.Add(result);
            }
        }

        public void AddWetDeckSlammingResult(object result)
        {
            if (result != null)
            {
                _wetDeckSlammingResults.Add(result);
            }
        }

        public void AddBottomSlammingResult(object result)
        {
            if (result != null)
            {
                _bottomSlammingResults.Add(result);
            }
        }

        /// <summary>
        /// Clears all results.
        /// </summary>
        public override void ClearResults()
        {
            base.ClearResults();

            // During iteration, only stiffeners marked for calculation lose their results; the
            // others keep theirs. Outside iteration, every stiffener is cleared.
            bool clearRes = true;
            if (prPanel.prCrossSection.IsIteration)
            {
                clearRes = CalculateThisStiffener; // All stiffener should be calculated at least once - The CalculateThisStiffener check is used to find which stiffeners has been updated.
            }
            else
            {
                clearRes = true;
            }

            if (clearRes)
            {
                slendernessResults.Clear();

                // Buckling, buckling intermediate and yielding results may be added from several
                // threads. Each list is cleared under the same lock its Add method uses.
                lock (_lockObjectBR)
                {
                    _bucklingResults.Clear();
                }

                lock (_lockObjectTR)
                {
                    _bucklingIntermediateResults.Clear();
                }

                lock (_lockObjectYR)
                {
                    _yieldingResults.Clear();
                }

                _minThicknessResults.Clear();
                _fatigueResults.Clear();
                _iceClassResults.Clear();
                _weldingResults.Clear();

                _connectionStrengthResults.Clear();

                _connectionStrengthImpactResults.Clear();

                _bowImpactResults.Clear();
                _pitchSlammingResults.Clear();
                _bottomSlammingResults.Clear();
                _wetDeckSlammingResults.Clear();

                _berthingImpactResult = null;

                // The minimum buckling tau is reset together with the maximum utilisation.
                _minBucklingTau = double.MaxValue;
                _maxBucklingUtilisation = 0;
                _maxBucklingUtilisationRuleInterfaceObject = null;
                _maxBucklingUtilisationBucklingResultsObject = null;
                _maxBucklingUtilisationBucklingIntermediateResultsObject = null;
            }
        }

        #endregion Result handling

        #region Internal dimension and position calculations

        private void CalculatePositionCodes()
        {
            Level1Position = MEnumLevel1.Undefined;
            Level2Position = MEnumLevel2.Undefined;

            if (_stiffener == null)
                return;

            if (prPanel == null)
                return;

            MSegment parentSegment = prPanel.GetSegment(_stiffener.Position);
            if (parentSegment == null)
                return;

            Level1Position = parentSegment.Level1Position;
            Level2Position = parentSegment.Level2Position;

            // Stiffeners on bottom plating with undefined level 2 position below the inner bottom height
            // are treated as double bottom girders.
            if ((Level1Position == MEnumLevel1.GBOTTOM || Level1Position == MEnumLevel1.INNERBOTT) && Level2Position == MEnumLevel2.Undefined)
            {
                // A bottom stiffener below the inner bottom height, with no level 2 code, is
                // reclassified as a double bottom girder.
                double innerBottomHeight = prPanel.prCrossSection.GetInnerBottomHeight(_stiffener.Position.Y);

                if (_stiffener.Position.Z < innerBottomHeight)
                {
                    Level1Position = MEnumLevel1.DBOTTOM;
                    Level2Position = MEnumLevel2.LGIRDER;
                }
            }
            if (Level1Position == MEnumLevel1.LP_MAST && Level2Position == MEnumLevel2.Undefined)
            {
                // A stiffener on a mast segment takes its codes from the neighbouring segment 1
                // unit before it, or failing that 1 unit after it, if that segment is a different
                // one.
                double curLen = prPanel.Panel.curLen(_stiffener.Position);

                MSegment beforeSegment = prPanel.GetSegment(curLen - 1);
                MSegment afterSegment = prPanel.GetSegment(curLen + 1);

                if (beforeSegment != null && beforeSegment != parentSegment)
                {
                    Level1Position = beforeSegment.Level1Position;
                    Level2Position = beforeSegment.Level2Position;
                }
                else if (afterSegment != null && afterSegment != parentSegment)
                {
                    Level1Position = afterSegment.Level1Position;
                    Level2Position = afterSegment.Level2Position;
                }
            }
        }

        public bool IsLongitudinalMemberInInnerDoubleBottom
        {
            get
            {
                return Level1Position == MEnumLevel1.MEnumLevel1_DOUBLE_BOTTOM_INNER_BOARD &&
                    Level2Position == MEnumLevel2.Undefined;
            }
        }

        public bool IsLongitudinalMemberInOuterDoubleBottom
        {
            get
            {
                if (Level1Position == MEnumLevel1.DBOTTOM && Level2Position == MEnumLevel2.Undefined)
                {
                    double innerBottomBreadth = prPanel.prCrossSection.GetInnerBottomBreadth();

                    // The stiffener counts as lying between the inner and outer bottom only when
                    // it sits within half the inner bottom breadth of the centreline.
                    if (Math.Abs(Position.Y) < innerBottomBreadth/2) // is the stiffener between inner and outer bottom structure
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public double zGlobalCG
        {
            get
            {
                if (_stiffener == null)
                {
                    return 0;
                }
                else
                {
                    StiffenerProfile stiffenerProfile = GetStiffenerProfile(false);
                    stiffenerProfile.PlateSlopeAngleInDegrees = _stiffener.Ang_plate;
                    stiffenerProfile.WebSlopeAngleInDegrees = _stiffener.Ang_web - _stiffener.Ang_plate;
                    double yGlobalCG = Math.Abs(stiffenerProfile.ResultsFromCalculation.GravityCentreGlobalAxisYInMillimeter);
                    // A flange angle within 0.5 degrees of 270 points the other way, so the
                    // lateral offset of the centre of gravity changes sign.
                    if (Math.Abs(Stiffener.Ang_flange - 270) <= 0.5)
                    {
                        yGlobalCG *= -1;
                    }
                    double zGlobalCG = Math.Abs(stiffenerProfile.ResultsFromCalculation.GravityCentreGlobalAxisZInMillimeter);
                    double theta = _stiffener.Ang_web * (Math.PI / 180);
                    
                    // The profile's local centre of gravity is rotated by the web angle and added
                    // to the start point.
                    return _stiffener.StartPoint.Z + zGlobalCG * Math.Sin(theta) - yGlobalCG * Math.Cos(theta);
                }
            }
        }

        public double yGlobalCG
        {
            get
            {
                if (_stiffener == null)
                {
                    return 0;
                }
                else
                {
                    StiffenerProfile stiffenerProfile = GetStiffenerProfile(false);
                    stiffenerProfile.PlateSlopeAngleInDegrees = _stiffener.Ang_plate;
                    stiffenerProfile.WebSlopeAngleInDegrees = _stiffener.Ang_web - _stiffener.Ang_plate;
                    double yGlobalCG = Math.Abs(stiffenerProfile.ResultsFromCalculation.GravityCentreGlobalAxisYInMillimeter);
                    if (Math.Abs(Stiffener.Ang_flange - 270) <= 0.5)
                    {
                        yGlobalCG *= -1;
                    }
                    double zGlobalCG = Math.Abs(stiffenerProfile.ResultsFromCalculation.GravityCentreGlobalAxisZInMillimeter);
                    double theta = _stiffener.Ang_web * (Math.PI / 180);

                    // This uses the same rotation as zGlobalCG, with its y component projected
                    // onto the global y axis.
                    return _stiffener.StartPoint.Y + zGlobalCG * Math.Cos(theta) + yGlobalCG * Math.Sin(theta);
                }
            }
        }

        #endregion Internal dimension and position calculations

        #region Spacing calculations


        /// <summary>
        /// Calculates the stiffener spacing from the end positions of the plate panels.
        ///
        /// s (Spacing) = (a + c) / 2
        ///  a --- distance from the preceding end position to the considered stiffener
        ///  c --- distance from the considered stiffener to the succeeding end position
        ///  N.B.:
        ///   1)At the panel ends a and c are set equal, and doubled where the panel end is symmetric.
        ///   2)If only one side is a chain of radius segments, the spacing of the other side is used for both.
        /// </summary>
        private void CalculateSpacing()
        {
            if (prPanel == null)
            {
                _spacing = 0;
                return;
            }

            if (_stiffener == null)
            {
                _spacing = 0;
                return;
            }

            double stiffenerPosition = _stiffener.CurveDistance;

            List<double> listOfEndPositions = prPanel.EPPEndPositions;

            // Only segments with a radius of at least 1e-05 count as curved; the radius-chain
            // checks below use this list.
            List<MSegment> list = prPanel.Panel.Segments.Where(segment => CrossSectionUtils.GetCrossSectionSegmentRadius(segment) >= 1e-05).ToList();

            if (listOfEndPositions.Count < 2)
            {
                _spacing = 0;
                return;
            }

            // The stiffener must sit within 1 mm of an end position; if no end position matches,
            // the spacing stays 0 instead of being guessed.
            int currentPositionInList = listOfEndPositions.FindIndex(delegate(double pos)
            {
                return Math.Abs(pos - stiffenerPosition) <= 1;
            });

            if (currentPositionInList == -1)
            {
                _spacing = 0;
                return;
            }
            bool isNeighbourRadiusChainBefore = HasRadiusChain(listOfEndPositions, currentPositionInList, -1, list, 0.5);
            bool isNeighbourRadiusChainAfter = HasRadiusChain(listOfEndPositions, currentPositionInList, 1, list, 0.5);

            double a;
            double c;

            // First end position: there is nothing before it, so both halves take the gap to the
            // next end position. Example: positions 0, 600, 1200 with the stiffener at 0 give a =
            // c = 600 and a spacing of 600.
            if (currentPositionInList == 0) // there is no end position before stiffener position
            {
                a = c = Math.Abs(listOfEndPositions[1] - listOfEndPositions[0]);
            }
            else if (currentPositionInList == listOfEndPositions.Count - 1)
            {
                a = c = Math.Abs(listOfEndPositions[currentPositionInList] - listOfEndPositions[currentPositionInList - 1]);
            }
            else
            {
                // We have one stiffener before and one after
                a = Math.Abs(listOfEndPositions[currentPositionInList] - listOfEndPositions[currentPositionInList - 1]);

                // The neighbour before is the panel's first end position. If that end is
                // symmetric, the plating continues mirrored beyond it, so the half-gap counts
                // twice. Example: a gap of 300 becomes a = 600.
                if (currentPositionInList == 1)
                {
                    bool isPanelEndSymmetric = prPanel.IsEPPAtPanelEndSymmetric(listOfEndPositions[currentPositionInList - 1] + .5);

                    if (isPanelEndSymmetric)
                    {
                        a *= 2;
                    }
                }

                c = Math.Abs(listOfEndPositions[currentPositionInList + 1] - listOfEndPositions[currentPositionInList]);

                // The same mirror rule applies at the last end position, checked 0.5 inward from
                // it so that the lookup lands inside the panel.
                if (currentPositionInList == listOfEndPositions.Count - 2)
                {
                    bool isPanelEndSymmetric = prPanel.IsEPPAtPanelEndSymmetric(listOfEndPositions[currentPositionInList + 1] - .5);

                    if (isPanelEndSymmetric)
                    {
                        c *= 2;
                    }
                }
            }

            // When only one side runs along a curved chain of radius segments, the straight side's
            // distance is used for both halves. Example: a = 700 on the curve and c = 600 give a
            // spacing of 600.
            if (isNeighbourRadiusChainBefore && !isNeighbourRadiusChainAfter) a = c;
            if (isNeighbourRadiusChainAfter && !isNeighbourRadiusChainBefore) c = a;
            // The result is in the same units as the curve distances. Example: a = 600 and c = 800
            // give a spacing of 700.
            _spacing = (a + c) / 2;
        }

        /// <summary>
        /// This returns false when the neighbour index falls outside the list or the offset is 0,
        /// so end positions never read past the list bounds.
        /// </summary>
        private bool HasRadiusChain(List<double> endPositions, int idx, int offset, List<MSegment> radiusSegments, double posTol)
        {
            if (offset == 0 || idx + offset < 0 || idx + offset >= endPositions.Count)
                return false;

            double pl1 = endPositions[idx];
            double pl2 = endPositions[idx + offset];

            return HasRadiusSegmentChainBetween(pl1, pl2, radiusSegments, posTol);
        }

        /// <summary>
        /// This returns true only when curved segments of nearly equal radius cover the range from
        /// pl1 to pl2 without a gap larger than posTol.
        /// </summary>
        private bool HasRadiusSegmentChainBetween(double pl1, double pl2, List<MSegment> radiusSegments, double posTol)
        {
            double minPl = Math.Min(pl1, pl2);
            double maxPl = Math.Max(pl1, pl2);
            double lastCoveredEnd = double.NaN;

            var orderedSegments = radiusSegments
                .Select(segment =>
                {
                    double start = prPanel.Panel.CurveDistanceForNode(segment.StartNode);
                    double end = prPanel.Panel.CurveDistanceForNode(segment.EndNode);
                    return (Min: Math.Min(start, end), Max: Math.Max(start, end), Radius: segment.Radius);
                })
                .Where(seg => seg.Max >= minPl - posTol && seg.Min <= maxPl + posTol)
                .OrderBy(seg => seg.Min)
                .ToList();

            if (orderedSegments.Count == 0)
            {
                return false;
            }

            // The radius should be relatively similar - within the position tolerance
            if (orderedSegments.Max(segment => segment.Radius) - orderedSegments.Min(segment => segment.Radius) >= posTol)
            {
                return false;
            }

            // First segment must at least start touching the EPP segment.
            if (orderedSegments[0].Min < minPl - posTol || orderedSegments[0].Min > minPl + posTol)
            {
                return false;
            }

            lastCoveredEnd = orderedSegments[0].Max;

            for (int i = 1; i < orderedSegments.Count; i++)
            {
                var current = orderedSegments[i];

                // Segments are sorted by start. A start beyond the furthest end covered so far by
                // more than posTol leaves part of the range uncovered.
                if (current.Min - lastCoveredEnd > posTol)
                {
                    return false; // gap
                }

                lastCoveredEnd = Math.Max(lastCoveredEnd, current.Max);
            }

            if (lastCoveredEnd > maxPl + posTol || lastCoveredEnd < maxPl - posTol)
            {
                return false;
            }

            return true;
        }


        #endregion Spacing calculations

        #region Internal private methods

        /// <summary>
        /// Creates the lists containing all results.
        /// </summary>
        private void CreateResultLists()
        {
            slendernessResults = new List<object>();
            _bucklingResults = new List<object>();
            _bucklingIntermediateResults = new List<object>();
            _yieldingResults = new List<object>();

            _minThicknessResults = new List<object>();

            _fatigueResults = new List<object>();

            _iceClassResults = new List<object>();

            _weldingResults = new List<object>();

            _connectionStrengthResults = new List<object>();

            _connectionStrengthImpactResults = new List<object>();

            _bowImpactResults = new List<object>();

            _pitchSlammingResults = new List<object>();

            _bottomSlammingResults = new List<object>();

            _wetDeckSlammingResults = new List<object>();

            // The end connection area result is reset together with the lists, so a new object
            // starts with no results.
            _endConnectionAreaResult = 0;
        }

        private void CalculateWatertight()
        {
            IsWatertight = false;

            if (_stiffener == null)
                return;

            if (prPanel == null)
                return;

            IsWatertight = PrUtils.IsSegmentWatertight(prPanel.GetSegment(_stiffener.Position));
        }
        #endregion Internal private methods
    }
}
