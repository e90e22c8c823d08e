/*
 * Wraps one transverse stiffener from the cross-section model as a prescriptive-calculation
 * object. The constructor links it to its panel, builds a span wrapper for each model span, and
 * derives position codes, slope angles and a yield-based material factor; on request it also
 * builds load calculation points. Geometric and material values come through properties in which
 * an iteration value above 0.001 takes precedence over the model value. Several derived values are
 * computed on first read and kept in fields: efficiencies, warping, sectorial moments, end fixity,
 * cargo region, the dimension string and the bracket corrosion additions. Rule checks append their
 * outputs through the Add methods and ClearResults empties them, while the compartment queries map
 * the main load calculation point onto the panel and read the compartment on this side or on the
 * opposite side.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Common;
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.Nauticus.Hull.ProfileLibrary;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.Basis.Trigonometry;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel;
using GALDALOR.Nauticus.Hull.HullGirderCalcComponent;
using GALDALOR.Nauticus.Hull.PrescriptiveCalcComponent;
using GALDALOR.ShipRules.Common;
using MEnumLevel1 = GALDALOR.Nauticus.Hull.CrossSection.MEnumLevel1;
using MEnumLevel2 = GALDALOR.Nauticus.Hull.CrossSection.MEnumLevel2;
using MEnumSteelType = GALDALOR.Nauticus.Hull.CrossSection.MEnumSteelType;

namespace GALDALOR.Nauticus.Hull.PrescriptiveCalcComponent
{
    [RuleInterfaceVisible("PrTransverseStiffener", "object", false, "The interface to transverse stiffener")]
    public sealed class PrTransverseStiffener : PrGeneralStiffener, OBBEBEX.ShipRules.PanelCalcComponent.IPcStiffenerSpan, OBBEBEX.ShipRules.PanelCalcComponent.IPcLocalScantlings, OBBEBEX.ShipRules.PanelCalcComponent.IPcStiffener
    {
        /// <summary>
        /// Typed model element. It is assigned only through the Stiffener property, which keeps
        /// base.Stiffener and StiffenerProperties in step with it.
        /// </summary>
        private MTransverseStiffener _stiffener = null;

        /// <summary>
        /// Filled only by CreateCapacityModel and null otherwise. ResetLCPPressures checks it for
        /// null, but PcLCPList and LoadCalculationPoints enumerate it directly, so they need the
        /// capacity model to have been built.
        /// </summary>
        private ListPrLCP _LCPList = null;
        /// <summary>
        /// Bracket corrosion additions cached by the bracket properties. A value of zero or below
        /// means the value has not yet been read from the hull girder object.
        /// </summary>
        private double _corrosionAdditionUpperBracket = 0.0;
        private double _corrosionAdditionLowerBracket = 0.0;
        /// <summary>
        /// Cache for Dimension. The empty string means the text has not been built yet.
        /// </summary>
        private String _dimension = "";
        /// <summary>
        /// Set by CalculateSlope. _slope is folded into the range 0 to 90 against the transverse
        /// axis, and the second angle is measured from +Y, or from -Y when the midpoint lies at
        /// negative Y.
        /// </summary>
        private double _slope = 0.0;
        private double _slopeAngleInwardsAndUpwards = 0.0;
        /// <summary>
        /// Set once in the constructor by SetMaterialFactor and takes one of 1.0, 1.08, 1.28, 1.39
        /// or 1.47.
        /// </summary>
        private double _materialFactor = 0.0;
        /// <summary>
        /// Lazy warping and sectorial-moment caches. Zero means the value is not computed;
        /// ResetS11AProperties sets them back to zero.
        /// </summary>
        private double _unitWarpingStart = 0.0;
        private double _unitWarpingEnd = 0.0;
        private double _unitWarpingMiddle = 0.0;
        private double _unitWarpingLCP = 0.0;
        private double _staticSectorialMomentStart = 0.0;
        private double _staticSectorialMomentEnd = 0.0;
        /// <summary>
        /// Result lists created empty in the constructor, appended to by the matching Add methods
        /// (null items are skipped) and emptied by ClearResults.
        /// </summary>
        private List<object> _bucklingResults = null;
        private List<object> _bucklingIntermediateResults = null;
        private List<object> _yieldingResults = null;
        private List<object> _minThicknessResults = null;
        private List<object> _mainFrameYieldingResults = null;
        private List<object> _mainFrameBracketYieldingResults = null;
        private List<object> _mainFrameBucklingResults = null;
        private List<object> _mainFrameBucklingIntermediateResults = null;
        private List<object> _mainFrameMinimumRequirementResults = null;
        private List<object> _prescriptiveFatigueResults = null;
        private List<object> _mainFramePrescriptiveFatigueResults = null;
        private List<object> _iceClassResults = null;
        private List<object> _weldingResults = null;
        private List<object> _bowImpactResults = null;
        private List<object> _bottomSlammingResults = null;
        private List<object> _pitchSlammingResults = null;
        private List<object> _wetDeckSlammingResults = null;
        /// <summary>
        /// Only grows, because the setter keeps the larger of the stored value and the new value.
        /// </summary>
        private double _requiredSectionModulusMainFrame = 0.0;
        /// <summary>
        /// Largest buckling utilisation and the objects behind it, set by callers and reset by
        /// ClearResults.
        /// </summary>
        private double _maxBucklingUtilisation = 0.0;
        private object _maxBucklingUtilisationRuleInterfaceObject = null;
        private object _maxBucklingUtilisationBucklingResultsObject = null;
        /// <summary>
        /// Cargo region cached by IsInForemostHold for members that are not main frames. While it
        /// stays Undefined, the lookup is repeated on the next read.
        /// </summary>
        private CargoRegionEnum _cargoRegion = CargoRegionEnum.Undefined;
        /// <summary>
        /// Flags set as a side effect of the compartment lookups when the panel reports id -2 for
        /// the side in question.
        /// </summary>
        private bool _currentCompartmentIsUnMapped = false;
        private bool _adjacentCompartmentIsUnMapped = false;
        /// <summary>
        /// Caches for GetBendingEfficiency and GetShearEfficiency. Null means not yet computed.
        /// </summary>
        private double? _bendingEfficiency = null;
        private double? _shearEfficiency = null;
        /// <summary>
        /// Caches for IsFixedInStartPoint and IsFixedInEndPoint. Null means not yet computed.
        /// </summary>
        private bool? _isFixedInStartPoint = null;
        private bool? _isFixedInEndPoint = null;

        #region public inTerface to calculation from other components and C#

        /// <summary>
        /// One span wrapper per model span, filled in the constructor and cleared together with
        /// this object in ClearResults.
        /// </summary>
        public List<OBBEBEX.ShipRules.PanelCalcComponent.IPcStiffenerSpan> StiffenerSpans { get; }
        /// <summary>
        /// During an iteration of the cross section, ClearResults clears this stiffener's results
        /// only when this is true. Outside iteration the results are always cleared.
        /// </summary>
        public bool CalculateThisStiffener { get; set; } = true;
        public MEnumBowDoorType BowDoorType { get; set; } = MEnumBowDoorType.NO;
        /// <summary>
        /// Wires the object to its model element and panel and creates the span wrappers. It then
        /// resets all derived state, computes geometry and material data, and optionally builds the
        /// load calculation points.
        /// </summary>
        public PrTransverseStiffener(MTransverseStiffener stiffener, PrPanel prPanel, bool createCapacityModel = false)
        {
            // Must come first, because the setter fills _stiffener and the base stiffener that the
            // position-code, slope and material-factor steps below read.
            Stiffener = stiffener;
            // The panel is needed by the span wrappers created below and by the geometry steps
            // that follow.
            this.prPanel = prPanel;
            AnalysisObjectType = MEnumAnalysisObjectType.PrescriptiveCalc;
            // Registers this object in the model element's analysis objects, so that lookups by
            // analysis type on the element can reach it.
            stiffener.AnalysisObjects.Add(this);
            StiffenerSpans = new List<OBBEBEX.ShipRules.PanelCalcComponent.IPcStiffenerSpan>();
            // Each span gets this object as its owner and the same capacity-model flag, so the
            // spans build their own load points whenever this object does.
            foreach (MTransverseStiffenerSpan st in stiffener.GetStiffenerSpans(true))
            {
                StiffenerSpans.Add(new PrStiffenerSpan(st, prPanel, this, createCapacityModel));
            }
            // Starts every cached or derived value from a known empty state. LCP and the LCP list
            // stay null unless CreateCapacityModel runs at the end.
            LCP = null;
            _LCPList = null;
            corrosionAdditionForWeb = null;
            corrosionAdditionForFlange = null;
            corrosionAdditionForPlate = null;
            _corrosionAdditionUpperBracket = 0.0;
            _corrosionAdditionLowerBracket = 0.0;
            plateNetThickness = 0.0;
            plateEffectiveWidth = 0.0;
            _dimension = "";
            _requiredSectionModulusMainFrame = 0;
            _cargoRegion = CargoRegionEnum.Undefined;
            _unitWarpingStart = 0.0;
            _unitWarpingEnd = 0.0;
            _unitWarpingMiddle = 0.0;
            _unitWarpingLCP = 0.0;
            _staticSectorialMomentStart = 0.0;
            _staticSectorialMomentEnd = 0.0;

            // Order matters: base initialisation first, then position codes and slope from the
            // panel geometry, then the material factor, which reads Yield.
            InitializePrGenneralStiffener();
            CalculatePositionCodes();
            CalculateSlope();
            SetMaterialFactor();

            // Every result list starts empty and non-null, so the Add methods and ClearResults can
            // use them without checks.
            slendernessResults = new List<object>();
            _bucklingResults = new List<object>();
            _bucklingIntermediateResults = new List<object>();
            _yieldingResults = new List<object>();
            _minThicknessResults = new List<object>();
            _mainFrameYieldingResults = new List<object>();
            _mainFrameBracketYieldingResults = new List<object>();
            _mainFrameBucklingResults = new List<object>();
            _mainFrameBucklingIntermediateResults = new List<object>();
            _mainFrameMinimumRequirementResults = new List<object>();
            _prescriptiveFatigueResults = new List<object>();
            _mainFramePrescriptiveFatigueResults = new List<object>();
            _iceClassResults = new List<object>();
            _weldingResults = new List<object>();
            _bowImpactResults = new List<object>();
            _pitchSlammingResults = new List<object>();
            _bottomSlammingResults = new List<object>();
            _wetDeckSlammingResults = new List<object>();
            _maxBucklingUtilisation = 0.0;
            _maxBucklingUtilisationRuleInterfaceObject = null;
            _maxBucklingUtilisationBucklingResultsObject = null;

            // Runs last because it branches on Slope, which CalculateSlope has just set.
            if (createCapacityModel)
            {
                CreateCapacityModel();
            }
        }

        /// <summary>
        /// Builds the main load calculation point at the stiffener midpoint, using half the curve
        /// length between the end points as its third argument. It also builds a list holding
        /// either that single point (slope under 10) or nine points spread along the length, and
        /// sets the centre-line flag. Example: end points at curve distances 2000 and 10000 give a
        /// half-length of 4000.
        /// </summary>
        private void CreateCapacityModel()
        {
            if (_stiffener == null) return;

            double startCurveDist = prPanel.Panel.curLen(_stiffener.StartPoint);
            double endCurveDist = prPanel.Panel.curLen(_stiffener.EndPoint);
            MPoint pointAtMiddleLength = GetPointAtMiddleLength();
            LCP = new PrLCP(pointAtMiddleLength.Y, pointAtMiddleLength.Z, Math.Abs(endCurveDist - startCurveDist) / 2.0);
            _LCPList = new ListPrLCP();
            // A nearly horizontal member, with a slope below 10 against the transverse axis, gets
            // a single point in the list.
            if (Slope < 10.0)
            {
                _LCPList.Add(new PrLCP(pointAtMiddleLength.Y, pointAtMiddleLength.Z, Math.Abs(endCurveDist - startCurveDist) / 2.0));
            }
            else
            {
                // A steeper member gets nine points at eighths of the curve length. Example: a
                // length of 8000 gives steps of 1000 and recorded distances 0, 1000, …, 8000,
                // because newCurveDist adds the absolute step each time.
                double diffCurveDist = Math.Abs(endCurveDist - startCurveDist);
                double startCurveDist_ = startCurveDist;
                double stepLength = diffCurveDist / 8.0;
                // When the end lies lower in Z than the start, the walk starts from the end curve
                // distance and uses a negated step instead.
                if (_stiffener.EndPoint.Z < _stiffener.StartPoint.Z)
                {
                    startCurveDist_ = endCurveDist;
                    stepLength *= -1.0;
                }
                double newCurveDist = 0.0;
                for (int i = 0; i < 9; i++)
                {
                    MPoint pomPoint = new MPoint();
                    // Converts the current curve distance to a Y/Z point on the panel. The
                    // recorded distance is counted from the first point, not from the panel start.
                    _stiffener.Panel.curNewPoint(startCurveDist_, ref pomPoint);
                    _LCPList.Add(new PrLCP(pomPoint.Y, pomPoint.Z, newCurveDist));
                    newCurveDist += Math.Abs(stepLength);
                    startCurveDist_ += stepLength;
                }
            }

            // Treated as centre-line structure when both stored end points are within 1.0 of Y =
            // 0.
            IsOnCentreLineStrucure = Math.Abs(_stiffener.StartPoint.Y) < 1.0 && Math.Abs(_stiffener.EndPoint.Y) < 1.0;
        }

        /// <summary>
        /// Hides the base property with the typed element. The setter keeps the base reference and
        /// StiffenerProperties in step, and a null value clears StiffenerProperties.
        /// </summary>
        public new MTransverseStiffener Stiffener
        {
            get
            {
                return this._stiffener;
            }
            set
            {
                this._stiffener = value;
                base.Stiffener = value;
                StiffenerProperties = _stiffener == null ? null : _stiffener.Properties;
            }
        }

        /// <summary>
        /// Writes the new profile into the model element's properties and then into the base's
        /// general properties, so both views agree. The Dimension text is built on its first read
        /// and is not rebuilt here.
        /// </summary>
        public void SetStiffenerProperties(ProfileType stType, double h, double bf, double tw, double tf, String russianCode)
        {
            Stiffener.Properties.StType = (int)stType;
            Stiffener.Properties.h = h;
            Stiffener.Properties.bf = bf;
            Stiffener.Properties.tw = tw;
            Stiffener.Properties.tf = tf;
            Stiffener.Properties.RussianCode = russianCode;
            SetGeneralStiffenerProperties(stType, h, bf, tw, tf, russianCode);
        }

        public ListPrLCP LCPList
        {
            get
            {
                return _LCPList;
            }
        }

        /// <summary>
        /// Builds a new interface-typed list on every read by copying the LCP references. It needs
        /// the capacity model, since _LCPList is enumerated without a null check.
        /// </summary>
        public OBBEBEX.ShipRules.PanelCalcComponent.ListIPcLoadCalculationPoint PcLCPList
        {
            get
            {
                OBBEBEX.ShipRules.PanelCalcComponent.ListIPcLoadCalculationPoint redyList = new OBBEBEX.ShipRules.PanelCalcComponent.ListIPcLoadCalculationPoint();
                foreach (PrLCP lCP in _LCPList)
                {
                    redyList.Add(lCP);
                }
                return redyList;
            }
        }

        /// <summary>
        /// A new point copied from the element's Position, so callers can change it without
        /// touching the model.
        /// </summary>
        public override MPoint StartPoint
        {
            get
            {
                return new MPoint(_stiffener.Position);
            }
        }

        /// <summary>
        /// Converts the element's end curve distance into a point on the panel curve, so the end is
        /// taken from the panel geometry rather than from a stored point.
        /// </summary>
        public override MPoint EndPoint
        {
            get
            {
                MPoint aPoint = new MPoint();
                prPanel.Panel.curNewPoint((double)_stiffener.getEndCurveDistance(), ref aPoint);
                return aPoint;
            }
        }

        /// <summary>
        /// Finds the plate under the stiffener midpoint and returns its prescriptive analysis
        /// object. Returns null when no plate is found there or when the plate carries no PrPlate
        /// object.
        /// </summary>
        protected override PrPlate GetAttachedPlate()
        {
            MPlate attachedPlate = prPanel.GetPlate(GetPointAtMiddleLength());

            if (attachedPlate == null) return null;

            return attachedPlate.GetAnalysisObject(MEnumAnalysisObjectType.PrescriptiveCalc) as PrPlate;
        }

        /// <summary>
        /// An iteration value above 0.001 wins; otherwise the model span is used, or 0 when there
        /// is no element. The bending and shear spans below follow the same pattern.
        /// </summary>
        public override double Span
        {
            get
            {
                if (IterateSpan > 0.001)
                {
                    return IterateSpan;
                }
                else
                {
                    if (_stiffener != null)
                    {
                        return _stiffener.Span;
                    }
                    return 0.0;
                }
            }
        }

        public override double EffectiveBendingSpan
        {
            get
            {
                if (IterateEffectiveBendingSpan > 0.001)
                {
                    return IterateEffectiveBendingSpan;
                }
                else
                {
                    if (_stiffener != null)
                    {
                        return _stiffener.SpanBending;
                    }
                    return 0.0;
                }
            }
        }

        public override double EffectiveShearSpan
        {
            get
            {
                if (IterateEffectiveShearSpan > 0.001)
                {
                    return IterateEffectiveShearSpan;
                }
                else
                {
                    if (_stiffener != null)
                    {
                        return _stiffener.SpanShear;
                    }
                    return 0.0;
                }
            }
        }

        /// <summary>
        /// Computes both slope angles from the panel's direction vector at the stiffener midpoint.
        /// When the panel, midpoint or direction is missing it returns early, leaving _slope at 0
        /// and the second angle unchanged. The comparisons with 90 and 180 treat the angles as
        /// degrees.
        /// </summary>
        private void CalculateSlope()
        {
            _slope = 0.0;

            if (prPanel == null) return;

            MPoint middlePoint = GetPointAtMiddleLength();

            if (middlePoint == null) return;

            Vector directionVector = prPanel.GetDirectionVector(middlePoint);

            if (directionVector == null) return;

            //The angle along ships axis
            Vector xAxisVector = new Vector(0.0, 1.0, 0.0);

            // Folded into the range 0 to 90 so the sense of the direction doesn't matter. Example:
            // 120 measured from +Y becomes 60.
            _slope = xAxisVector.angle(directionVector);

            if (_slope > 90.0)
                _slope = 180.0 - _slope;

            // For a midpoint at negative Y the reference axis is flipped to -Y, so stiffeners on
            // either side are measured against a mirrored axis.
            if (middlePoint.Y < 0.0)
                xAxisVector = new Vector(0.0, -1.0, 0.0);

            _slopeAngleInwardsAndUpwards = xAxisVector.angle(directionVector);

            // Reflects values over 180, so 200 becomes 160.
            if (_slopeAngleInwardsAndUpwards > 180.0)
                _slopeAngleInwardsAndUpwards = 360.0 - _slopeAngleInwardsAndUpwards;
        }

        /// <summary>
        /// Maps the yield stress to a factor in bands: below 265 gives 1.0, below 315 gives 1.08,
        /// below 355 gives 1.28, below 390 gives 1.39, and anything higher gives 1.47. Each upper
        /// bound is exclusive, so a yield of exactly 315 gives 1.28. Yield is read only once, in
        /// the constructor, so later iteration yields don't change the factor.
        /// </summary>
        private void SetMaterialFactor()
        {
            _materialFactor = 0.0;
            if (Yield < 265.0)
            {
                _materialFactor = 1.0;
            }
            else if (Yield < 315.0)
            {
                _materialFactor = 1.08;
            }
            else if (Yield < 355.0)
            {
                _materialFactor = 1.28;
            }
            else if (Yield < 390.0)
            {
                _materialFactor = 1.39;
            }
            else
            {
                _materialFactor = 1.47;
            }
        }

        /// <summary>
        /// Returns 0 without a model element. Otherwise it returns an iteration value above 0.001,
        /// or else the mean of the upper and lower spacings, each of which falls back to the
        /// general spacing when not set. Example: upper 800 set, lower unset and general 700 give
        /// (800 + 700) / 2 = 750.
        /// </summary>
        public override double Spacing
        {
            get
            {
                if (Stiffener == null) return 0.0;
                if (IterateSpacing > 0.001)
                {
                    return IterateSpacing;
                }
                else
                {
                    double spUpper = _stiffener.Spacing;
                    if (_stiffener.HasSpacingUpper)
                    {
                        spUpper = _stiffener.SpacingUpper;
                    }
                    double spLower = _stiffener.Spacing;
                    if (_stiffener.HasSpacingLower)
                    {
                        spLower = _stiffener.SpacingLower;
                    }
                    return (spUpper + spLower) / 2.0;
                }
            }
        }

        /// <summary>
        /// Computed as 90 minus the element's WebPP, and 90 when there is no element. Example: a
        /// WebPP of 10 gives 80. It also serves as WebSlopeAngleInDegrees and as the web angle of
        /// the bracket profiles.
        /// </summary>
        public double AngleBetweenWebAndPlate
        {
            get
            {
                if (_stiffener != null)
                {
                    return 90.0 - _stiffener.WebPP;
                }
                else
                {
                    return 90.0;
                }
            }
        }

        /// <summary>
        /// The flange is taken at a right angle to the web for every transverse stiffener,
        /// including the bracket profiles built below.
        /// </summary>
        protected override double FlangeToWebAngleInDegrees
        {
            get
            {
                return 90.0;
            }
        }

        public override double WebSlopeAngleInDegrees
        {
            get
            {
                return AngleBetweenWebAndPlate;
            }
        }

        /// <summary>
        /// Built on the first read as "h x tw", with " x bf x tf" appended for types other than
        /// flat bar and bulb. Each value is formatted with up to three decimals in invariant
        /// culture. Example: h 300 and tw 11.5 on a flat bar give "300 x 11.5".
        /// </summary>
        public String Dimension
        {
            get
            {
                if (_dimension == "")
                {
                    _dimension = _stiffener.Properties.h.ToString("0.###", System.Globalization.CultureInfo.InvariantCulture)
                        + " x " + _stiffener.Properties.tw.ToString("0.###", System.Globalization.CultureInfo.InvariantCulture);
                    if ((StiffenerType != StiffenerTypeEnum.FlatBar) && (StiffenerType != StiffenerTypeEnum.Bulb))
                    {
                        _dimension += " x " + _stiffener.Properties.bf.ToString("0.###", System.Globalization.CultureInfo.InvariantCulture)
                           + " x " + _stiffener.Properties.tf.ToString("0.###", System.Globalization.CultureInfo.InvariantCulture); ;
                    }
                }
                return _dimension;
            }
        }

        /// <summary>
        /// Clear web height by profile type. Flat bars and user-defined profiles use the full
        /// height, the flanged types subtract the flange thickness, bulbs are measured from the
        /// library profile, and Undefined or unknown types give 0. IsValid rejects a result below
        /// 0.00001.
        /// </summary>
        public double WebHeight
        {
            get
            {
                if (Stiffener == null) return 0.0;
                switch (this.StiffenerType)
                {
                    case StiffenerTypeEnum.Undefined:
                        {
                            return 0.0;
                        }
                    case StiffenerTypeEnum.FlatBar:
                        {
                            return Height;
                        }
                    case StiffenerTypeEnum.Bulb:
                        {
                            // Bulbs need the library geometry, found by profile type, code, height
                            // and web thickness. Both failures below throw instead of returning a
                            // height.
                            IdentificationData tistasArg = new IdentificationData((ProfileType)(Stiffener.Properties.StType), Stiffener.Properties.RussianCode, Height, 0.0, WebThickness, 0.0);

                            if (tistasArg.FlangeWidth == null) throw new Exception("Not properly initializing in BasicDimension");

                            StiffenerProfile theStiffener = GetStiffenerFromLibrary(tistasArg);
                            if (theStiffener == null) throw new Exception("Not able to get bulb from library");

                            DimensionsForBulb d = (DimensionsForBulb)theStiffener.Dimension;
                            // Bulbs with form 'Q' or 'q' use the profile height minus the straight
                            // nose height.
                            if (Stiffener.Properties.Form == 'Q' || Stiffener.Properties.Form == 'q')
                            {
                                return d.ProfileHeightInMillimeter - d.BulbStraightNoseHeightInMillimeter;
                            }
                            else
                            {
                                // Other bulbs subtract the nose and neck parts. dimB = r(1 + 1/cos
                                // a) applies only when the neck angle a is below 90, and dimC = (C
                                // − r)·tan a. Example: height 200, C 30, r 5 and a 0 give dimB 10,
                                // dimC 0 and a web height of 190, floored at 0.
                                double dimA = d.BulbWidthCInMillimeter - d.BulbNoseRadiusInMillimeter;
                                double dimB = 0.0;
                                if (d.BulbNeckAngleInDegrees < 90.0)
                                {
                                    dimB = d.BulbNoseRadiusInMillimeter * (1.0 + 1.0 / Math.Cos(d.BulbNeckAngleInDegrees * Math.PI / 180.0));
                                }
                                double dimC = dimA * Math.Tan(d.BulbNeckAngleInDegrees * Math.PI / 180.0);
                                return Math.Max(d.ProfileHeightInMillimeter - (dimB + dimC), 0.0);
                            }
                        }
                    case StiffenerTypeEnum.Tslot:
                        {
                            return Height - FlangeThickness;
                        }
                    case StiffenerTypeEnum.LBulb:
                        {
                            return Height - FlangeThickness;
                        }
                    case StiffenerTypeEnum.LFlatBulb:
                        {
                            return Height - FlangeThickness;
                        }
                    case StiffenerTypeEnum.RolledAngles:
                        {
                            return Height - FlangeThickness;
                        }
                    case StiffenerTypeEnum.UserDefined:
                        {
                            return Height;
                        }
                    default:
                        {
                            return 0.0;
                        }
                }
            }
        }

        /// <summary>
        /// Plate corrosion comes from the attached plate object, and is 0 when the stiffener has
        /// none.
        /// </summary>
        protected override double GetCorrosionAdditionForPlate()
        {
            if (AttacedPlating != null)
            {
                return AttacedPlating.CorrosionAddition;
            }
            return 0.0;
        }

        /// <summary>
        /// Uses the element's override value when set. Otherwise it takes the web addition of the
        /// hull girder analysis object on the same element, and 0 when the element or that object
        /// is missing; the flange version below works the same way.
        /// </summary>
        protected override double GetCorrosionAdditionForWeb()
        {
            if (_stiffener == null) return 0.0;
            if (IsCorrosionAdditionWebOverridden)
            {
                return CorrosionAdditionWebOverrideValue;
            }
            else
            {
                HgTransverseStiffener hgTransStiff = _stiffener.GetAnalysisObject(GALDALOR.Nauticus.Hull.CrossSection.MEnumAnalysisObjectType.HullGirderCalc) as HgTransverseStiffener;
                if (hgTransStiff != null)
                {
                    return hgTransStiff.CorrosionAdditionWeb;
                }
                else
                {
                    return 0.0;
                }
            }
        }

        protected override double GetCorrosionAdditionForFlange()
        {
            if (_stiffener == null) return 0.0;
            if (IsCorrosionAdditionFlangeOverridden)
            {
                return CorrosionAdditionFlangeOverrideValue;
            }
            else
            {
                HgTransverseStiffener hgTransStiff = _stiffener.GetAnalysisObject(GALDALOR.Nauticus.Hull.CrossSection.MEnumAnalysisObjectType.HullGirderCalc) as HgTransverseStiffener;
                if (hgTransStiff != null)
                {
                    return hgTransStiff.CorrosionAdditionFlange;
                }
                else
                {
                    return 0.0;
                }
            }
        }

        /// <summary>
        /// If either override is set, returns the larger of the two override values, so an override
        /// that is not set still contributes its stored value. Otherwise it takes the hull girder
        /// object's general addition.
        /// </summary>
        protected override double GetCorrosionAdditionGeneral()
        {
            if (_stiffener == null) return 0.0;
            if (IsCorrosionAdditionWebOverridden || IsCorrosionAdditionFlangeOverridden)
            {
                return Math.Max(CorrosionAdditionWebOverrideValue,CorrosionAdditionFlangeOverrideValue);
            }
            else
            {
                HgTransverseStiffener hgTransStiff = _stiffener.GetAnalysisObject(GALDALOR.Nauticus.Hull.CrossSection.MEnumAnalysisObjectType.HullGirderCalc) as HgTransverseStiffener;
                if (hgTransStiff != null)
                {
                    return hgTransStiff.CorrosionAdditionGeneral;
                }
                else
                {
                    return 0.0;
                }
            }
        }

        public bool IsCorrosionAdditionWebOverridden
        {
            get
            {
                if (_stiffener == null) return false;
                return _stiffener.IsCorrosionAdditionWebOverridden;
            }
        }

        public double CorrosionAdditionWebOverrideValue
        {
            get
            {
                if (_stiffener == null) return 0.0;
                return _stiffener.CorrosionAdditionWebOverrideValue;
            }
        }


        public bool IsCorrosionAdditionFlangeOverridden
        {
            get
            {
                if (_stiffener == null) return false;
                return _stiffener.IsCorrosionAdditionFlangeOverridden;
            }
        }

        public double CorrosionAdditionFlangeOverrideValue
        {
            get
            {
                if (_stiffener == null) return 0.0;
                return _stiffener.CorrosionAdditionFlangeOverrideValue;
            }
        }

        /// <summary>
        /// Bracket overrides live in MainFrameData. Elements without it report false or 0.
        /// </summary>
        public bool IsCorrosionAdditionUpperBracketOverridden
        {
            get
            {
                if (_stiffener == null || _stiffener.MainFrameData == null) return false;
                return _stiffener.MainFrameData.IsCorrosionAdditionUpperBracketOverridden;
            }
        }

        public double CorrosionAdditionUpperBracketOverrideValue
        {
            get
            {
                if (_stiffener == null || _stiffener.MainFrameData == null) return 0.0;
                return _stiffener.MainFrameData.CorrosionAdditionUpperBracketOverrideValue;
            }
        }

        public bool IsCorrosionAdditionLowerBracketOverridden
        {
            get
            {
                if (_stiffener == null || _stiffener.MainFrameData == null) return false;
                return _stiffener.MainFrameData.IsCorrosionAdditionLowerBracketOverridden;
            }
        }

        public double CorrosionAdditionLowerBracketOverrideValue
        {
            get
            {
                if (_stiffener == null || _stiffener.MainFrameData == null) return 0.0;
                return _stiffener.MainFrameData.CorrosionAdditionLowerBracketOverrideValue;
            }
        }

        /// <summary>
        /// Derived as the total net area minus the net web area. Example: a net area of 40 and a
        /// net web area of 25 give 15.
        /// </summary>
        public double NetFlangeArea
        {
            get
            {
                return NetStiffenerProperties.NetArea - NetStiffenerProperties.NetWebArea;
            }
        }

        public double NetWebArea
        {
            get
            {
                return NetStiffenerProperties.NetWebArea;
            }
        }

        /// <summary>
        /// An iteration yield above 0.001 takes precedence over the material's SigmaF, and the
        /// result is 0 without an element.
        /// </summary>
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
                    if (_stiffener != null)
                    {
                        return _stiffener.Material.SigmaF;
                    }
                    return 0.0;
                }
            }
        }

        /// <summary>
        /// Needs a model element, since there is no null check.
        /// </summary>
        public double TensileStrength
        {
            get
            {
                return _stiffener.Material.TensileStrength;
            }
        }

        /// <summary>
        /// Empty string without an element; otherwise the grade text is derived from the element's
        /// material.
        /// </summary>
        public String Steel
        {
            get
            {
                if (_stiffener == null) return "";
                return PrUtils.SteelGrade(_stiffener.Material);
            }
        }

        /// <summary>
        /// Looks up the ship's full material record by the element's material reference id.
        /// </summary>
        public GALDALOR.Nauticus.Hull.Model.Material MaterialLib
        {
            get
            {
                return prPanel.prCrossSection.HullModelShip.Materials.GetMaterialById(_stiffener.Material.RefIdToCMaterials, true);
            }
        }

        public MEnumSteelType MaterialTypeId
        {
            get
            {
                return Stiffener.Material.MaterialTypeId;
            }
        }

        public String MaterialName
        {
            get
            {
                return Stiffener.Material.Name;
            }
        }

        /// <summary>
        /// Returns the largest bending efficiency among the panel plates between StartPoint and
        /// EndPoint, cached after the first call. At least one plate must be found; with none, the
        /// nullable stays null and the final cast throws. Example: plates with 0.8 and 1.0 give
        /// 1.0.
        /// </summary>
        public double GetBendingEfficiency()
        {
            if (_bendingEfficiency != null)
            {
                return (double)_bendingEfficiency;
            }

            List<MPlate> plates = new List<MPlate>();
            prPanel.GetPlates(StartPoint, EndPoint, plates);
            foreach (MPlate pl in plates)
            {
                if (_bendingEfficiency == null || pl.BendingEfficiency > _bendingEfficiency)
                {
                    _bendingEfficiency = pl.BendingEfficiency;
                }
            }

            return (double)_bendingEfficiency;
        }

        /// <summary>
        /// Uses the same plate scan and caching as GetBendingEfficiency, for shear efficiency.
        /// </summary>
        public double GetShearEfficiency()
        {
            if (_shearEfficiency != null)
            {
                return (double)_shearEfficiency;
            }

            List<MPlate> plates = new List<MPlate>();
            prPanel.GetPlates(StartPoint, EndPoint, plates);
            foreach (MPlate pl in plates)
            {
                if (_shearEfficiency == null || pl.ShearEfficiency > _shearEfficiency)
                {
                    _shearEfficiency = pl.ShearEfficiency;
                }
            }
            return (double)_shearEfficiency;
        }

        public bool IsBucklingStiffener
        {
            get
            {
                return Stiffener.IsBucklingStiffener;
            }
        }

        /// <summary>
        /// Lazy value from the panel at the element's start point. Zero also serves as the "not
        /// computed" marker, so a real result of zero is requested again on every read.
        /// </summary>
        public double UnitWarpingStart
        {
            get
            {
                if (_unitWarpingStart == 0.0)
                {
                    _unitWarpingStart = GetUnitWarping(_stiffener.StartPoint);
                }
                return _unitWarpingStart;
            }
        }

        public double UnitWarpingEnd
        {
            get
            {
                if (_unitWarpingEnd == 0.0)
                {
                    _unitWarpingEnd = GetUnitWarping(_stiffener.EndPoint);
                }
                return _unitWarpingEnd;
            }
        }

        /// <summary>
        /// The midpoint can be null when the panel is missing, which leaves the value at 0.
        /// </summary>
        public double UnitWarpingMid
        {
            get
            {
                if (_unitWarpingMiddle == 0.0)
                {
                    MPoint middlePoint = GetPointAtMiddleLength();
                    if (middlePoint != null)
                    {
                        _unitWarpingMiddle = GetUnitWarping(middlePoint);
                    }
                }
                return _unitWarpingMiddle;
            }
        }

        /// <summary>
        /// Uses the main LCP position, so the capacity model must have been built.
        /// </summary>
        public double UnitWarpingLCP
        {
            get
            {
                if (_unitWarpingLCP == 0.0)
                {
                    MPoint middlePoint = GetPointAtMiddleLength();
                    if (LCP.Position != null)
                    {
                        _unitWarpingLCP = GetUnitWarping(LCP.Position);
                    }
                }
                return _unitWarpingLCP;
            }
        }

        /// <summary>
        /// Lazy sectorial moments at the two stored end points, with the same zero-as-unset rule as
        /// the warping values.
        /// </summary>
        public double StaticSectorialMomentStart
        {
            get
            {
                if (_staticSectorialMomentStart == 0.0)
                {
                    _staticSectorialMomentStart = GetStaticSectorialMoment(_stiffener.StartPoint);
                }
                return _staticSectorialMomentStart;
            }
        }

        public double StaticSectorialMomentEnd
        {
            get
            {
                if (_staticSectorialMomentEnd == 0.0)
                {
                    _staticSectorialMomentEnd = GetStaticSectorialMoment(_stiffener.EndPoint);
                }
                return _staticSectorialMomentEnd;
            }
        }

        public List<object> SlendernessResults
        {
            get
            {
                return slendernessResults;
            }
        }

        public List<object> BucklingResults
        {
            get
            {
                return _bucklingResults;
            }
        }

        public List<object> BucklingInterMediateResults
        {
            get
            {
                return _bucklingIntermediateResults;
            }
        }

        public List<object> MainFrameBucklingResults
        {
            get
            {
                return _mainFrameBucklingResults;
            }
        }

        public List<object> MainFrameBucklingIntermediateResults
        {
            get
            {
                return _mainFrameBucklingIntermediateResults;
            }
        }

        /// <summary>
        /// Set by callers as they evaluate buckling results, and reset to 0 together with its two
        /// companion objects by ClearResults.
        /// </summary>
        public double MaxBucklingUtilisation
        {
            get {
                return _maxBucklingUtilisation;
            }
            set
            {
                _maxBucklingUtilisation = value;
            }
        }

        public object MaxBucklingUtilisationRuleInterfaceObject
        {
            get
            {
                return _maxBucklingUtilisationRuleInterfaceObject;
            }

            set
            {
                _maxBucklingUtilisationRuleInterfaceObject = value;
            }
        }

        public double Test
        {
            get
            {
                String panelName = _stiffener.Panel.Name;
                String scriptId = _stiffener.ScriptId;
                return 0;
            }
        }

        public object MaxBucklingUtilisationBucklingResultsObject
        {
            get
            {
                return _maxBucklingUtilisationBucklingResultsObject;
            }

            set
            {
                _maxBucklingUtilisationBucklingResultsObject = value;
            }
        }

        public List<object> YieldingResults
        {
            get
            {
                return _yieldingResults;
            }
        }

        public List<object> MainFrameYieldingResults
        {
            get
            {
                return _mainFrameYieldingResults;
            }
        }

        public List<object> MainFrameBracketYieldingResults
        {
            get
            {
                return _mainFrameBracketYieldingResults;
            }
        }

        public List<object> BowImpactResults
        {
            get
            {
                return _bowImpactResults;
            }
        }

        public List<object> BottomSlammingResults
        {
            get
            {
                return _bottomSlammingResults;
            }
        }

        public List<object> PitchSlammingResults
        {
            get
            {
                return _pitchSlammingResults;
            }
        }

        public List<object> WetDeckSlammingResults
        {
            get
            {
                return _wetDeckSlammingResults;
            }
        }

        public List<object> CorrosionAdditionResults
        {
            get
            {
                return null;
            }
        }

        public List<object> MinThicknessResults
        {
            get
            {
                return _minThicknessResults;
            }
        }

        public List<object> MainFrameMinimumRequiremntResults
        {
            get
            {
                return _mainFrameMinimumRequirementResults;
            }
        }

        public List<object> PrescriptiveFatigueResults
        {
            get
            {
                return _prescriptiveFatigueResults;
            }
        }

        public List<object> MainFramePrescriptiveFatigueResults
        {
            get
            {
                return _mainFramePrescriptiveFatigueResults;
            }
        }

        public List<object> IceClassResults
        {
            get
            {
                return _iceClassResults;
            }
        }

        public List<object> WeldingResults
        {
            get
            {
                return _weldingResults;
            }
        }

        /// <summary>
        /// True only when the current compartment's CSR type equals the cargo-hold value of
        /// CSRCompartmentTypeEnum. Returns false when no compartment is mapped.
        /// </summary>
        public bool IsInCargoHold
        {
            get
            {
                bool isInCargoHold = false;
                CCompartment curComp = GetCurrentCsisCompartment();
                if (curComp == null) return false;
                if (GALDALOR.Nauticus.Hull.CsisModel.CompartmentsDSF.GetCSISCompartmentCSRType(curComp) == (int)GALDALOR.Nauticus.Hull.Basis.CSRCompartmentTypeEnum.CargoHold)
                {
                    isInCargoHold = true;
                }
                return isInCargoHold;
            }
        }

        /// <summary>
        /// True when either the current or the adjacent compartment has CSR type code 12. The
        /// current compartment is checked first.
        /// </summary>
        public bool IsAtContainerHold
        {
            get
            {
                CCompartment curComp = GetCurrentCsisCompartment();
                if (curComp != null)
                {
                    if (GALDALOR.Nauticus.Hull.CsisModel.CompartmentsDSF.GetCSISCompartmentCSRType(curComp) == 12)
                    {
                        return true;
                    }
                }

                CCompartment adjComp = GetAdjacentCsisCompartment();
                if (adjComp != null)
                {
                    if (GALDALOR.Nauticus.Hull.CsisModel.CompartmentsDSF.GetCSISCompartmentCSRType(adjComp) == 12)
                    {
                        return true;
                    }
                }
               
                return false;
            }
        }

        /// <summary>
        /// For a main frame, reads the InHold1 flag from MainFrameData, or false without it. Any
        /// other member looks up the cargo region of its current compartment's hold number and
        /// caches it, and counts as foremost only when the region is ForemostCargoHold.
        /// </summary>
        public bool IsInForemostHold
        {
            get
            {
                bool inForemostHold = false;
                if (IsMainFrame)
                {
                    if (_stiffener.MainFrameData != null)
                    {
                        inForemostHold = _stiffener.MainFrameData.InHold1;
                    }
                }
                else
                {
                    if (_cargoRegion == CargoRegionEnum.Undefined)
                    {
                        CCompartment curComp = GetCurrentCsisCompartment();
                        if (curComp != null)
                        {
                            int csisHoldNo = GALDALOR.Nauticus.Hull.CsisModel.CompartmentsDSF.GetCSISCompartmentHoldNo(curComp);
                            GALDALOR.ShipRules.HSR.HSRFEMCommands_Compartments compartments = new GALDALOR.ShipRules.HSR.HSRFEMCommands_Compartments(prPanel.prCrossSection.CSISShip);
                            _cargoRegion = compartments.GetCargoRegion(csisHoldNo);
                        }
                    }
                    inForemostHold = (_cargoRegion == CargoRegionEnum.ForemostCargoHold);
                }
                return inForemostHold;
            }
        }

        /// <summary>
        /// Looks up the panel segment at the main LCP position, so it needs the capacity model.
        /// Returns false when there is no panel, panel geometry or segment.
        /// </summary>
        public override bool IsWatertight
        {
            get
            {
                if (prPanel == null) return false;
                if (prPanel.Panel == null) return false;
                MSegment segment = prPanel.GetSegment(LCP.Position);
                if (segment == null) return false;
                return PrUtils.IsSegmentWatertight(segment);
            }
        }

        public double Slope
        {
            get
            {
                return _slope;
            }
        }

        public double PlateSlopeAngleInwardsAndUpwards
        {
            get
            {
                return _slopeAngleInwardsAndUpwards;
            }
        }

        /// <summary>
        /// Main frames are recognised by element type code 307. Tween deck frames and deep girders
        /// use 308 and 202 below, and many main-frame properties return 0 or false when this test
        /// fails.
        /// </summary>
        public bool IsMainFrame
        {
            get
            {
                if (_stiffener == null) return false;
                return (int)_stiffener.ElementType == 307;
            }
        }

        /// <summary>
        /// Example: assigning 500 and then 400 leaves 500. Nothing in this class lowers the value
        /// after construction.
        /// </summary>
        public double RequiredSectionModulusMainFrame
        {
            get
            {
                return _requiredSectionModulusMainFrame;
            }
            set
            {
                _requiredSectionModulusMainFrame = Math.Max(_requiredSectionModulusMainFrame, value);
            }
        }
        
        /// <summary>
        /// Reads MainFrameData without a null check, so the element must carry main frame data.
        /// </summary>
        public int MainFrameTrippingBrackets
        {
            get
            {
                if (Stiffener == null) return 0;
                return Stiffener.MainFrameData.TrippingBrackets;
            }
        }

        public bool IsTweenDeckFrame
        {
            get
            {
                if (_stiffener == null) return false;
                return (int)_stiffener.ElementType == 308;
            }
        }

        public bool IsDeepGirder
        {
            get
            {
                if (_stiffener == null) return false;
                return (int)_stiffener.ElementType == 202;
            }
        }

        public String IsDeepGirderAsString
        {
            get
            {
                return IsDeepGirder ? "Yes" : "No";
            }
        }

        /// <summary>
        /// False for any member that is not a main frame with main frame data.
        /// </summary>
        public bool IsImmediatelyAbaftCollisionBulkhead
        {
            get
            {
                if (!IsMainFrame) return false;
                if (_stiffener == null || _stiffener.MainFrameData == null) return false;
                return _stiffener.MainFrameData.IsImmediatelyAbaftCollisionBulkhead;
            }
        }

        /// <summary>
        /// Defaults to 1 for members that are not main frames or that lack main frame data.
        /// </summary>
        public int FrameDistFromCollBhd_n
        {
            get
            {
                if (!IsMainFrame) return 1;
                if (_stiffener == null || _stiffener.MainFrameData == null) return 1;
                return _stiffener.MainFrameData.FrameDistFromCollBhd;

            }
        }

        /// <summary>
        /// On first read, fetched from the main frame part of the hull girder object and cached
        /// while positive. Returns 0 for members that are not main frames or when that data is
        /// missing, in which case it is looked up again on the next read.
        /// </summary>
        public double CorrosionAdditionUpperBracket
        {
            get
            {
                if (!IsMainFrame) return 0;
                if (_corrosionAdditionUpperBracket <= 0.0)
                {
                    if (_stiffener == null) return 0.0;
                    HgTransverseStiffener hgTranssStiff = _stiffener.GetAnalysisObject(GALDALOR.Nauticus.Hull.CrossSection.MEnumAnalysisObjectType.HullGirderCalc) as HgTransverseStiffener;
                    if (hgTranssStiff == null || hgTranssStiff.HgMainFrame == null) return 0.0;
                    _corrosionAdditionUpperBracket = hgTranssStiff.HgMainFrame.CorrosionAdditionUpperBracket;
                }
                return _corrosionAdditionUpperBracket;
            }
        }

        public double CorrosionAdditionLowerBracket
        {
            get
            {
                if (!IsMainFrame) return 0;
                if (_corrosionAdditionLowerBracket <= 0.0)
                {
                    if (_stiffener == null) return 0.0;
                    HgTransverseStiffener hgTranssStiff = _stiffener.GetAnalysisObject(GALDALOR.Nauticus.Hull.CrossSection.MEnumAnalysisObjectType.HullGirderCalc) as HgTransverseStiffener;
                    if (hgTranssStiff == null || hgTranssStiff.HgMainFrame == null) return 0.0;
                    _corrosionAdditionLowerBracket = hgTranssStiff.HgMainFrame.CorrosionAdditionLowerBracket;
                }
                return _corrosionAdditionLowerBracket;
            }
        }

        public double WebThicknessUpperBracket
        {
            get
            {
                if (!IsMainFrame) return 0;
                if (_stiffener == null || _stiffener.MainFrameData == null) return 0;
                return _stiffener.MainFrameData.Twb1;
            }
        }

        /// <summary>
        /// Gross upper bracket web thickness minus its corrosion addition, floored at 0. Example:
        /// 12 with an addition of 2 gives 10. The flange thickness and flange breadth properties
        /// below use the same subtraction with the matching bracket addition.
        /// </summary>
        public double WebThicknessUpperBracketNet
        {
            get
            {
                if (!IsMainFrame) return 0;
                if (_stiffener == null || _stiffener.MainFrameData == null) return 0;
                return Math.Max(_stiffener.MainFrameData.Twb1 - CorrosionAdditionUpperBracket, 0.0);
            }
        }

        public double WebThicknessLowerBracket
        {
            get
            {
                if (!IsMainFrame) return 0;
                if (_stiffener == null || _stiffener.MainFrameData == null) return 0;
                return _stiffener.MainFrameData.Twb2;
            }
        }

        public double WebThicknessLowerBracketNet
        {
            get
            {
                if (!IsMainFrame) return 0;
                if (_stiffener == null || _stiffener.MainFrameData == null) return 0;
                return Math.Max(_stiffener.MainFrameData.Twb2 - CorrosionAdditionLowerBracket,0.0);
            }
        }

        public double FlangeThicknessUpperBracket
        {
            get
            {
                if (!IsMainFrame) return 0;
                if (_stiffener == null || _stiffener.MainFrameData == null) return 0;
                return _stiffener.MainFrameData.Tfb1;
            }
        }

        public double FlangeThicknessUpperBracketNet
        {
            get
            {
                if (!IsMainFrame) return 0;
                if (_stiffener == null || _stiffener.MainFrameData == null) return 0;
                return Math.Max(_stiffener.MainFrameData.Tfb1 - CorrosionAdditionUpperBracket,0.0);
            }
        }

        public double FlangeThicknessLowerBracket
        {
            get
            {
                if (!IsMainFrame) return 0;
                if (_stiffener == null || _stiffener.MainFrameData == null) return 0;
                return _stiffener.MainFrameData.Tfb2;
            }
        }

        public double FlangeThicknessLowerBracketNet
        {
            get
            {
                if (!IsMainFrame) return 0;
                if (_stiffener == null || _stiffener.MainFrameData == null) return 0;
                return Math.Max(_stiffener.MainFrameData.Tfb2 - CorrosionAdditionLowerBracket, 0.0);
            }
        }

        public double FlangeBreadthUpperBracket
        {
            get
            {
                if (!IsMainFrame) return 0;
                if (_stiffener == null || _stiffener.MainFrameData == null) return 0;
                return _stiffener.MainFrameData.Hfb1;
            }
        }

        public double FlangeBreadthUpperBracketNet
        {
            get
            {
                if (!IsMainFrame) return 0;
                if (_stiffener == null || _stiffener.MainFrameData == null) return 0;
                return Math.Max(_stiffener.MainFrameData.Hfb1 - CorrosionAdditionUpperBracket, 0.0);
            }
        }

        public double FlangeBreadthLowerBracket
        {
            get
            {
                if (!IsMainFrame) return 0;
                if (_stiffener == null || _stiffener.MainFrameData == null) return 0;
                return _stiffener.MainFrameData.Hfb2;
            }
        }

        public double FlangeBreadthLowerBracketNet
        {
            get
            {
                if (!IsMainFrame) return 0;
                if (_stiffener == null || _stiffener.MainFrameData == null) return 0;
                return Math.Max(_stiffener.MainFrameData.Hfb2 - CorrosionAdditionLowerBracket, 0.0);
            }
        }

        /// <summary>
        /// Only the element is null-checked in these arm and length properties, so a main frame
        /// must carry MainFrameData.
        /// </summary>
        public double ArmLengthShorterUpperBracket
        {
            get
            {
                if (!IsMainFrame) return 0;
                if (_stiffener == null) return 0;
                return _stiffener.MainFrameData.lbWithoutSoftToe1;
            }
        }

        public double ArmLengthLongerUpperBracket
        {
            get
            {
                if (!IsMainFrame) return 0;
                if (_stiffener == null) return 0;
                return _stiffener.MainFrameData.Lb1;

            }
        }

        public double ArmLengthShorterLowerBracket
        {
            get
            {
                if (!IsMainFrame) return 0;
                if (_stiffener == null) return 0;
                return _stiffener.MainFrameData.lbWithoutSoftToe2;

            }
        }

        public double ArmLengthLongerLowerBracket
        {
            get
            {
                if (!IsMainFrame) return 0;
                if (_stiffener == null) return 0;
                return _stiffener.MainFrameData.Lb2;

            }
        }

        public double LengthUpperBracket
        {
            get
            {
                if (!IsMainFrame) return 0;
                if (_stiffener == null) return 0;
                return _stiffener.MainFrameData.tb1;

            }
        }

        public double LengthLowerBracket
        {
            get
            {
                if (!IsMainFrame) return 0;
                if (_stiffener == null) return 0;
                return _stiffener.MainFrameData.tb2;

            }
        }

        /// <summary>
        /// Flat bars are the only type for which this flag is true.
        /// </summary>
        public bool FBnoHullGirderBending
        {
            get
            {
                return StiffenerType == StiffenerTypeEnum.FlatBar;
            }
        }

        /// <summary>
        /// True for flat bars at any of the four hatch-coaming Level1 positions.
        /// </summary>
        public bool FBisStrengtheningHatchCoamingOrCover
        {
            get {
                return StiffenerType == StiffenerTypeEnum.FlatBar && 
                    (Level1Position == MEnumLevel1.CoamingForHatchCover_1narr || Level1Position == MEnumLevel1.CoamingForHatchCover_2narr || Level1Position == MEnumLevel1.CoamingForHatchCover_1 || Level1Position == MEnumLevel1.CoamingForHatchCover_2);
            }
        }

        public bool FBbottomGirderSpecialSlendernessReq
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// The upper bracket uses the element's KstressEnd2 and the lower bracket uses Kstress, and
        /// both are 0 for members that are not main frames.
        /// </summary>
        public double MaterialFactorUpperBracket
        {
            get
            {
                if (!IsMainFrame) return 0;
                if (_stiffener == null) return 0;
                return _stiffener.KstressEnd2;
            }
        }

        public double MaterialFactorLowerBracket
        {
            get
            {
                if (!IsMainFrame) return 0;
                if (_stiffener == null) return 0;
                return _stiffener.Kstress;
            }
        }

        /// <summary>
        /// Unlike most bracket values these don't test IsMainFrame, and return whatever
        /// MainFrameData holds. CalculateActualSectionModulusLB and CalculateActualSectionModulusUB
        /// may overwrite them with a depth derived from geometry.
        /// </summary>
        public double WebDepthUpperBracket
        {
            get
            {
                if (_stiffener == null) return 0;
                if (_stiffener.MainFrameData == null) return 0;
                return _stiffener.MainFrameData.Hwb1;
            }
        }

        public double WebDepthLowerBracket
        {
            get
            {
                if (_stiffener == null) return 0;
                if (_stiffener.MainFrameData == null) return 0;
                return _stiffener.MainFrameData.Hwb2;
            }
        }

        public bool IsNextToBhd
        {
            get
            {
                if (_stiffener == null) return false;
                if (_stiffener.MainFrameData == null) return false;
                return _stiffener.MainFrameData.NextToBhd;

            }
        }

        public double WebHeightOfAdjacentFrame
        {
            get
            {
                if (_stiffener == null) return 0;
                if (_stiffener.MainFrameData == null) return 0;
                return _stiffener.MainFrameData.HWebAdjFrame;

            }
        }

        /// <summary>
        /// Tee, rolled-angle and user-defined profiles count as unsymmetrical. Bulbs count as
        /// symmetrical only for StType 21 or 28, and every other type counts as symmetrical.
        /// </summary>
        public bool SymmetricalFlange
        {
            get
            {
                if (_stiffener == null) return true;
                bool isSymmetric = true;

                if (StiffenerType == StiffenerTypeEnum.Tslot ||
                    StiffenerType == StiffenerTypeEnum.RolledAngles ||
                    StiffenerType == StiffenerTypeEnum.UserDefined)
                {
                    isSymmetric = false;
                }
                else if (StiffenerType == StiffenerTypeEnum.Bulb)
                {
                    isSymmetric = Stiffener.Properties.StType == 21 ||
                        Stiffener.Properties.StType == 28;
                }
                return isSymmetric;
            }
        }

        /// <summary>
        /// Computed once and cached. The start point counts as fixed when the start or end point of
        /// any other transverse stiffener in the cross section lies within 1.0 of it, and the scan
        /// stops at the first match. It is false without an element, panel or cross section.
        /// </summary>
        public bool IsFixedInStartPoint
        {
            get
            {
                if (_isFixedInStartPoint == null)
                {
                    if (_stiffener == null || prPanel == null || prPanel.prCrossSection == null)
                    {
                        _isFixedInStartPoint = false;
                    }
                    else
                    {
                        bool isFixed = false;
                        for (int i = 0; i < prPanel.prCrossSection.prTransverseStiffeners.Count && !isFixed; i++)
                        {
                            PrTransverseStiffener aTransverseStiffener = prPanel.prCrossSection.prTransverseStiffeners[i];
                            if (aTransverseStiffener != this)
                            {
                                if ((StartPoint.Distance(aTransverseStiffener.StartPoint) < 1.0) ||
                                    (StartPoint.Distance(aTransverseStiffener.EndPoint) < 1.0))
                                {
                                    isFixed = true;
                                }
                            }
                        }
                        _isFixedInStartPoint = isFixed;
                    }

                }

                return (bool)_isFixedInStartPoint;
            }
        }

        /// <summary>
        /// Uses the same search as IsFixedInStartPoint, applied to this stiffener's panel-derived
        /// EndPoint.
        /// </summary>
        public bool IsFixedInEndPoint
        {
            get
            {
                if (_isFixedInEndPoint == null)
                {
                    if (_stiffener == null || prPanel == null || prPanel.prCrossSection == null)
                    {
                        _isFixedInEndPoint = false;
                    }
                    else
                    {
                        bool isFixed = false;
                        for (int i = 0; i < prPanel.prCrossSection.prTransverseStiffeners.Count && !isFixed; i++)
                        {
                            PrTransverseStiffener aTransverseStiffener = prPanel.prCrossSection.prTransverseStiffeners[i];
                            if (aTransverseStiffener != this)
                            {
                                if ((EndPoint.Distance(aTransverseStiffener.StartPoint) < 1.0) ||
                                    (EndPoint.Distance(aTransverseStiffener.EndPoint) < 1.0))
                                {
                                    isFixed = true;
                                }
                            }
                        }
                        _isFixedInEndPoint = isFixed;
                    }
                }

                return (bool)_isFixedInEndPoint;
            }
        }

        public bool IsPrimarySupportMember
        {
            get
            {
                return PrUtils.IsPrimarySupportMember(Level1Position, Level2Position);
            }
        }

        /// <summary>
        /// These extents use the element's stored end points, not the panel-derived EndPoint.
        /// </summary>
        public override double MaxY
        {
            get
            {
                return Math.Max(Stiffener.StartPoint.Y, Stiffener.EndPoint.Y);
            }
        }

        public override double MinY
        {
            get
            {
                return Math.Min(Stiffener.StartPoint.Y, Stiffener.EndPoint.Y);
            }
        }

        public override double MaxZ
        {
            get
            {
                return Math.Max(Stiffener.StartPoint.Z, Stiffener.EndPoint.Z);
            }
        }

        public override double MinZ
        {
            get
            {
                return Math.Min(Stiffener.StartPoint.Z, Stiffener.EndPoint.Z);
            }
        }

        public double StartY
        {
            get
            {
                return Stiffener.StartPoint.Y;
            }
        }

        public double EndY
        {
            get
            {
                return Stiffener.EndPoint.Y;
            }
        }

        public double StartZ
        {
            get
            {
                return Stiffener.StartPoint.Z;
            }
        }

        public double EndZ
        {
            get
            {
                return Stiffener.EndPoint.Z;
            }
        }

        /// <summary>
        /// Only permitted for ships whose ship data passes the Is1A1 check; for any other ship it
        /// throws.
        /// </summary>
        public double MaterialFactor
        {
            get
            {
                if (!prPanel.prCrossSection.CSISShip.ShipData.Is1A1())
                {
                    throw new Exception("Trv.Stiffener MaterialFactor kan only be used for MELVENIX 1A1 vessels.");
                }
                if (_materialFactor < 1)
                {
                    Console.WriteLine("Warning: The Trv stiffener {0}'s material factor f1 is less than 1 due to earlier CSRH calculations. \nPlease open the cross section in Section Scantlings and save it there before new calculations.", Stiffener.Name);
                    prPanel.prCrossSection.Messages.AddWarning(
                        "The Trv.Stiffener MaterialFactor f1 is less than 1 due to earlier CSRH calculations. \nPlease open the cross section in Section Scantlings and save it there before new calculations."
                        , "", null);
                }
                return _materialFactor;
            }
        }

        /// <summary>
        /// Finds the compartment on the element's own panel side at the main LCP, and sets the
        /// unmapped flag as a side effect. It needs the capacity model for LCP.Position.
        /// </summary>
        public override CCompartment GetCurrentCsisCompartment()
        {
            _currentCompartmentIsUnMapped = false;
            if (_stiffener == null) return null;
            if (_stiffener.Panel == null) return null;

            double startCurveDist = _stiffener.CurveDistance;
            double endCurveDist = _stiffener.CurveDistance + _stiffener.Breadth;

            // Keeps the LCP curve position at least 1.0 inside the element's curve range. Example:
            // start 1000, breadth 2000 and an LCP at 3500 give 2999.
            double panelPosition = _stiffener.Panel.curLen(LCP.Position);
            panelPosition = Math.Max(panelPosition, startCurveDist + 1.0);
            panelPosition = Math.Min(panelPosition, endCurveDist - 1.0);

            int csisId = -1;

            // When neither side is set, the id stays at -1 and the method returns null without
            // marking the compartment as unmapped.
            if (_stiffener.PanelSide == MEnumSegmentSide.MRight)
            {
                csisId = _stiffener.Panel.GetRightCsisCompartmentId(panelPosition);
            }
            else if (_stiffener.PanelSide == MEnumSegmentSide.MLeft)
            {
                csisId = _stiffener.Panel.GetLeftCsisCompartmentId(panelPosition);
            }

            CCompartment curComp = null;
            if (csisId >= 0)
            {
                curComp = GALDALOR.Nauticus.Hull.CsisModel.CompartmentsDSF.GetCompartmentByCCompartment_Id(prPanel.prCrossSection.CSISShip.CompAndLoads.DataSet, csisId);
            }
            else if (csisId == -2)
            {
                _currentCompartmentIsUnMapped = true;
            }
            return curComp;
        }

        /// <summary>
        /// Mirrors GetCurrentCsisCompartment but reads the opposite panel side.
        /// </summary>
        public override CCompartment GetAdjacentCsisCompartment()
        {
            _adjacentCompartmentIsUnMapped = false;
            if (_stiffener == null) return null;
            if (_stiffener.Panel == null) return null;

            double startCurveDist = _stiffener.CurveDistance;
            double endCurveDist = _stiffener.CurveDistance + _stiffener.Breadth;

            double panelPosition = _stiffener.Panel.curLen(LCP.Position);
            panelPosition = Math.Max(panelPosition, startCurveDist + 1.0);
            panelPosition = Math.Min(panelPosition, endCurveDist - 1.0);

            int csisId = -1;

            if (_stiffener.PanelSide == MEnumSegmentSide.MLeft)
            {
                csisId = _stiffener.Panel.GetRightCsisCompartmentId(panelPosition);
            }
            else if (_stiffener.PanelSide == MEnumSegmentSide.MRight)
            {
                csisId = _stiffener.Panel.GetLeftCsisCompartmentId(panelPosition);
            }

            CCompartment adjComp = null;
            if (csisId >= 0)
            {
                adjComp = GALDALOR.Nauticus.Hull.CsisModel.CompartmentsDSF.GetCompartmentByCCompartment_Id(prPanel.prCrossSection.CSISShip.CompAndLoads.DataSet, csisId);
            }
            else if (csisId == -2)
            {
                _adjacentCompartmentIsUnMapped = true;
            }
            return adjComp;
        }

        /// <summary>
        /// Runs the lookup only for its side effect on the flag and discards the compartment.
        /// </summary>
        public override bool IsCurrentCompartmentUnMapped()
        {
            CCompartment curComp = GetCurrentCsisCompartment();
            return _currentCompartmentIsUnMapped;
        }

        public override bool IsAdjacentCompartmentUnMapped()
        {
            CCompartment adjComp = GetAdjacentCsisCompartment();
            return _adjacentCompartmentIsUnMapped;
        }

        protected override bool IsCurrentCompartmentRightCompartment
        {
            get
            {
                return Stiffener.PanelSide == MEnumSegmentSide.MRight;
            }
        }

        public String GetCompartmentName(CCompartment curComp)
        {
            return OBBEBEX.ShipRules.PanelCalcComponent.PcCompartmentHelper.GetCompartmentName(curComp);
        }

        public String GetCompartmentTypeAsString(CSRCompartmentTypeEnum compType)
        {
            return OBBEBEX.ShipRules.PanelCalcComponent.PcCompartmentHelper.GetCompartmentTypeAsString(compType);
        }

        /// <summary>
        /// Undefined when no current compartment is mapped.
        /// </summary>
        public VesselAreaEnum GetVesselArea()
        {
            VesselAreaEnum vesselArea = VesselAreaEnum.Undefined;
            CCompartment curComp = this.GetCurrentCsisCompartment();
            if (curComp != null)
            {
                vesselArea = (VesselAreaEnum)GALDALOR.Nauticus.Hull.CsisModel.CompartmentsDSF.GetCSISCompartmentVesselArea(curComp);
            }
            return vesselArea;
        }

        /// <summary>
        /// Returns the point on the panel curve halfway between the element's start and end curve
        /// distances, or null when the element or panel is missing. Example: 2000 and 6000 give the
        /// point at 4000.
        /// </summary>
        public MPoint GetPointAtMiddleLength()
        {
            if (_stiffener == null || prPanel == null || prPanel.Panel == null) return null;
            double startDistance = _stiffener.CurveDistance;
            double endDistance = _stiffener.getEndCurveDistance();
            int initfield = 0;
            MPoint aPoint = new MPoint();
            prPanel.Panel.curNewPoint(prPanel.Panel.StartNode, (startDistance + endDistance) / 2.0, MEnumDistRef.DISTCURVE, aPoint, ref initfield);
            return aPoint;
        }

        /// <summary>
        /// Level codes come from the panel for the element's curve range, and the panel's
        /// default-value flag is ignored.
        /// </summary>
        private void CalculatePositionCodes()
        {
            if (prPanel == null) return;
            double startDistance = _stiffener.CurveDistance;
            double endDistance = _stiffener.getEndCurveDistance();
            MEnumLevel1 level1;
            MEnumLevel2 level2;
            bool isDefaultValue;
            prPanel.CalculatePositionCodes(startDistance, endDistance, out level1, out level2, out isDefaultValue);
            Level1Position = level1;
            Level2Position = level2;
        }

        /// <summary>
        /// Returns 0 for members that are not main frames. Otherwise it builds a library profile
        /// for the lower bracket section with the given corrosion addition and plate, and returns
        /// its smaller section modulus converted from m³ to cm³.
        /// </summary>
        public double CalculateActualSectionModulusLB(double corrosionAddition, double plateNettoThickness, double plateEffWidth)
        {
            if (!IsMainFrame) return 0.0;

            // If the bracket web is deeper than the frame web it is used directly. Otherwise the
            // depth is derived from the hopper geometry and written back into Hwb2, so later
            // WebDepthLowerBracket reads return the derived value.
            double profileHeight;
            if (WebDepthLowerBracket > WebHeight)
                profileHeight = WebDepthLowerBracket + FlangeThicknessLowerBracket;
            else
            {
                double hopperHeight = GetMainFrameLBHeightAtHopperTop();
                profileHeight = hopperHeight + FlangeThicknessLowerBracket;

                if (Stiffener?.MainFrameData != null)
                {
                    Stiffener.MainFrameData.Hwb2 = hopperHeight;
                }
            }

            IdentificationData dataLB = new IdentificationData(
                (ProfileType)(Stiffener.Properties.StType),
                Stiffener.Properties.RussianCode,
                profileHeight,
                FlangeBreadthLowerBracket,
                WebThicknessLowerBracket,
                FlangeThicknessLowerBracket);

            StiffenerProfile stiffenerLB = GetStiffenerFromLibrary(dataLB);
            stiffenerLB.WebSlopeAngleInDegrees = AngleBetweenWebAndPlate;
            stiffenerLB.FlangeToWebAngleInDegrees = FlangeToWebAngleInDegrees;
            // The same corrosion addition is applied to web and flange. The net plate thickness
            // passed in is given as gross with a zero plate addition, and the effective width
            // serves as both the total and the effective plate width.
            stiffenerLB.CorrosionAdditionFlangeInMilliMeter = corrosionAddition;
            stiffenerLB.CorrosionAdditionWebInMilliMeter = corrosionAddition;
            stiffenerLB.PlateBruttoThicknessInMilliMeter = plateNettoThickness;
            stiffenerLB.CorrosionAdditionPlateInMilliMeter = 0.0;
            stiffenerLB.PlateTotalWidthInMillimeter = plateEffWidth;
            stiffenerLB.PlateEffectiveWidthInMilliMeter = plateEffWidth;
            PropertiesForHeavyCalculations rpzLB = stiffenerLB.ResultsFromCalculation;
            // Moduli come back in m³ and are scaled by 1e6 to cm³, and the smaller of top and
            // bottom governs. Example: 0.0012 and 0.0015 give 1200.
            double ws2t = rpzLB.WyTopInMeter3 * 1e6;
            double ws2b = rpzLB.WyBotInMeter3 * 1e6;

            return Math.Min(ws2t, ws2b);
        }

        /// <summary>
        /// Same procedure as CalculateActualSectionModulusLB for the upper bracket, using the
        /// topside geometry and writing a derived depth into Hwb1.
        /// </summary>
        public double CalculateActualSectionModulusUB(double corrosionAddition, double plateNettoThickness, double plateEffWidth)
        {
            if (!IsMainFrame) return 0.0;

            double profileHeight;
            if (WebDepthUpperBracket > WebHeight)
                profileHeight = WebDepthUpperBracket + FlangeThicknessUpperBracket;
            else
            {
                double hopperHeight = GetMainFrameUBHeightAtTopsideBottom();
                profileHeight = hopperHeight + FlangeThicknessUpperBracket;

                if (Stiffener?.MainFrameData != null)
                {
                    Stiffener.MainFrameData.Hwb1 = hopperHeight;
                }
            }

            StiffenerProfile stiffenerUB = Library.GetProfile(
                new IdentificationData(
                (ProfileType)(Stiffener.Properties.StType),
                Stiffener.Properties.RussianCode,
                profileHeight,
                FlangeBreadthUpperBracket,
                WebThicknessUpperBracket,
                FlangeThicknessUpperBracket)
                );
            stiffenerUB.WebSlopeAngleInDegrees = AngleBetweenWebAndPlate;
            stiffenerUB.FlangeToWebAngleInDegrees = FlangeToWebAngleInDegrees;
            stiffenerUB.CorrosionAdditionFlangeInMilliMeter = corrosionAddition;
            stiffenerUB.CorrosionAdditionWebInMilliMeter = corrosionAddition;
            stiffenerUB.PlateBruttoThicknessInMilliMeter = plateNettoThickness;
            stiffenerUB.CorrosionAdditionPlateInMilliMeter = 0.0;
            stiffenerUB.PlateTotalWidthInMillimeter = plateEffWidth;
            stiffenerUB.PlateEffectiveWidthInMilliMeter = plateEffWidth;
            PropertiesForHeavyCalculations rpzUB = stiffenerUB.ResultsFromCalculation;
            double ws1t = rpzUB.WyTopInMeter3 * 1e6;
            double ws1b = rpzUB.WyBotInMeter3 * 1e6;

            return Math.Min(ws1t, ws1b);
        }

        /// <summary>
        /// Returns 0 when the point, element or panel is missing; otherwise the panel computes the
        /// value for the point relative to the element's stored end points.
        /// </summary>
        private double GetUnitWarping(MPoint pos)
        {
            if (pos == null) return 0;
            if (_stiffener == null) return 0;
            if (prPanel == null) return 0;
            double unitWarp;
            prPanel.GetUnitWarping(pos, _stiffener.StartPoint, _stiffener.EndPoint, out unitWarp);
            return unitWarp;
        }

        private double GetStaticSectorialMoment(MPoint pos)
        {
            if (pos == null) return 0;
            if (_stiffener == null) return 0;
            if (prPanel == null) return 0;
            double moment;
            prPanel.GetStaticSectorialMoment(pos, _stiffener.StartPoint, _stiffener.EndPoint, out moment);
            return moment;
        }

        /// <summary>
        /// A null result is ignored. Every Add method below follows the same rule.
        /// </summary>
        public void AddBucklingResult(Object result)
        {
            if (result != null)
            {
                _bucklingResults.Add(result);
            }
        }

        public void AddBucklingIntermediateResult(Object result)
        {
            if (result != null)
            {
                _bucklingIntermediateResults.Add(result);
            }
        }


        public void AddMainFrameBucklingResult(Object result)
        {
            if (result != null)
            {
                _mainFrameBucklingResults.Add(result);
            }
        }

        public void AddMainFrameBucklingIntermediateResult(Object result)
        {
            if (result != null)
            {
                _mainFrameBucklingIntermediateResults.Add(result);
            }
        }

        public void AddYieldingResult(Object result)
        {
            if (result != null)
            {
                _yieldingResults.Add(result);
            }
        }

        public void AddMainFrameYieldingResult(Object result)
        {
            if (result != null)
            {
                _mainFrameYieldingResults.Add(result);
            }
        }

        public void AddMainFrameBracketYieldingResult(Object result)
        {
            if (result != null)
            {
                _mainFrameBracketYieldingResults.Add(result);
            }
        }

        public void AddCorrosionAdditionResult(Object result)
        {
        }

        public void AddMinThicknessResult(Object result)
        {
            if (result != null)
            {
                _minThicknessResults.Add(result);
            }
        }

        public void AddMainFrameMinimumRequirement(Object result)
        {
            if (result != null)
            {
                _mainFrameMinimumRequirementResults.Add(result);
            }
        }

        public void AddPrescriptiveFatigueResult(Object result)
        {
            if (result != null)
            {
                _prescriptiveFatigueResults.Add(result);
            }
        }

        public void AddMainFramePrescriptiveFatigueResults(Object result)
        {
            if (result != null)
            {
                _mainFramePrescriptiveFatigueResults.Add(result);
            }
        }

        public void AddIceClassResult(Object result)
        {
            if (result != null)
            {
                _iceClassResults.Add(result);
            }
        }

        public void AddWeldingResult(Object result)
        {
            if (result != null)
            {
                _weldingResults.Add(result);
            }
        }

        public void AddBowImpactResult(Object result)
        {
            if (result != null)
            {
                _bowImpactResults.Add(result);
            }
        }

        public void AddPitchSlammingResult(Object result)
        {
            if (result != null)
            {
                _pitchSlammingResults.Add(result);
            }
        }

        public void AddWetDeckSlammingResult(Object result)
        {
            if (result != null)
            {
                _wetDeckSlammingResults.Add(result);
            }
        }

        public void AddBottomSlammingResult(Object result)
        {
            if (result != null)
            {
                _bottomSlammingResults.Add(result);
            }
        }

        public void AddConnectionStrengthResult(Object result)
        {
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// Clears the base results, then this object's result lists, the buckling maximum and every
        /// span's results. While the cross section is iterating, that second part runs only when
        /// CalculateThisStiffener is true. RequiredSectionModulusMainFrame is not touched.
        /// </summary>
        public override void ClearResults()
        {
            base.ClearResults();

            bool flag = true;
            if (prPanel.prCrossSection.IsIteration)
            {
                flag = CalculateThisStiffener;
            }
            else
            {
                flag = true;
            }

            if (flag)
            {

                slendernessResults.Clear();
                _bucklingResults.Clear();
                _bucklingIntermediateResults.Clear();
                _mainFrameBucklingResults.Clear();
                _mainFrameBucklingIntermediateResults.Clear();
                _yieldingResults.Clear();
                _mainFrameYieldingResults.Clear();
                _mainFrameBracketYieldingResults.Clear();
                _minThicknessResults.Clear();
                _mainFrameMinimumRequirementResults.Clear();
                _prescriptiveFatigueResults.Clear();
                _mainFramePrescriptiveFatigueResults.Clear();
                _iceClassResults.Clear();
                _weldingResults.Clear();
                _bowImpactResults.Clear();
                _pitchSlammingResults.Clear();
                _bottomSlammingResults.Clear();
                _wetDeckSlammingResults.Clear();
                _maxBucklingUtilisation = 0.0;
                _maxBucklingUtilisationRuleInterfaceObject = null;
                _maxBucklingUtilisationBucklingResultsObject = null;
                foreach (PrStiffenerSpan stifSpan in StiffenerSpans)
                {
                    if (stifSpan != null)
                    {
                        stifSpan.ClearResults();
                    }
                }
            }
        }

        /// <summary>
        /// Resets pressures on every listed load point, and does nothing when no capacity model was
        /// built.
        /// </summary>
        public void ResetLCPPressures()
        {
            if (_LCPList == null) return;
            foreach (PrLCP lCP in _LCPList)
            {
                lCP.ResetPresures();
            }
        }

        /// <summary>
        /// Derives the lower bracket depth at the hopper top. A line runs from a point one shorter
        /// arm length along the hopper slope from its end to a point offset by the clear web height
        /// sideways and by the bracket length in z, and is intersected with the horizontal through
        /// the hopper end. The y distance to that crossing is the height.
        /// </summary>
        private double GetMainFrameLBHeightAtHopperTop()
        {
            if (!IsMainFrame) return 0.0;
            if (_stiffener == null) return 0;
            if (prPanel == null) return 0;
            if (prPanel.prCrossSection == null) return 0.0;
            double armLength = ArmLengthShorterLowerBracket;
            double lengthB = LengthLowerBracket;

            // Missing bracket dimensions raise only a warning, and the calculation continues with
            // them; a zero arm leaves the first point on the hopper end.
            if (!((armLength > 0) && (lengthB > 0)))
            {
                prPanel.prCrossSection.Messages.AddWarning(
                    "Main frame lower bracket dimensions are not set."
                    , "", null);
            }

            double x, z;
            prPanel.prCrossSection.GetHopperStartPoint(out x, out z);
            Vector startPoint = new Vector(0.0, x, z);

            prPanel.prCrossSection.GetHopperEndPoint(out x, out z);
            Vector hopperEndPoint = new Vector(0.0, x, z);

            // The direction between the hopper end and start points is normalised and scaled to
            // the shorter arm length before being added to the hopper end.
            Vector directionVector = new Vector(hopperEndPoint, startPoint);
            directionVector.unit();
            directionVector.scale(armLength);

            Vector firstPoint = new Vector();
            firstPoint.copy(hopperEndPoint);
            firstPoint.add(directionVector);

            Vector secondPoint = new Vector();
            secondPoint.copy(hopperEndPoint);
            // The second point is offset from the hopper end by minus the clear web height (Height
            // less FlangeThickness) in y and by +lengthB in z.
            secondPoint.add(0.0, -(Height - FlangeThickness), lengthB);

            LineD bracketLine = new LineD(new PointD(firstPoint.y, firstPoint.z), new PointD(secondPoint.y, secondPoint.z));
            // The horizontal line at the hopper end's z spans ±9.999E100 in y so it acts as
            // unbounded. With no intersection the height stays 0.
            LineD hopperEndHorizontalLine = new LineD(new PointD(-9.999E100, hopperEndPoint.z), new PointD(9.999E100, hopperEndPoint.z));
            double hopperHeight = 0.0;
            PointD intersectionPoint = bracketLine.Intersection(hopperEndHorizontalLine);
            if (intersectionPoint != null)
            {
                hopperHeight = Math.Abs(hopperEndPoint.y - intersectionPoint.Y);
            }
            return hopperHeight;
        }

        /// <summary>
        /// Returns the angle between the vector built from the hopper end and start points and the
        /// downward vertical (0, 0, -1), and 0 for members that are not main frames or lack panel
        /// data.
        /// </summary>
        public double GetMainFrameLBConnectionAngle()
        {
            if (!IsMainFrame) return 0.0;
            if (_stiffener == null) return 0;
            if (prPanel == null) return 0;
            if (prPanel.prCrossSection == null) return 0.0;

            double x, z;
            prPanel.prCrossSection.GetHopperStartPoint(out x, out z);
            Vector startPoint = new Vector(0.0, x, z);

            prPanel.prCrossSection.GetHopperEndPoint(out x, out z);
            Vector endPoint = new Vector(0.0, x, z);

            Vector directionVector = new Vector(endPoint, startPoint);

            Vector verticalVector = new Vector(0.0, 0.0, -1.0);
            return directionVector.angle(verticalVector);
        }

        /// <summary>
        /// Upper-bracket counterpart: starts from the top wing reference point (y0, z0), steps the
        /// shorter arm length toward the topside bottom point, and offsets the second point by
        /// −lengthB in z. The height is the y distance at the horizontal through (y0, z0).
        /// </summary>
        private double GetMainFrameUBHeightAtTopsideBottom()
        {
            if (!IsMainFrame) return 0.0;
            if (_stiffener == null) return 0;
            if (prPanel == null) return 0;
            if (prPanel.prCrossSection == null) return 0.0;
            double armLength = ArmLengthShorterUpperBracket;
            double lengthB = LengthUpperBracket;

            if (!((armLength > 0) && (lengthB > 0)))
            {
                prPanel.prCrossSection.Messages.AddWarning(
                        "Main frame upper bracket dimensions are not set."
                        , "", null);
            }
            double x, z, y0, z0;
            prPanel.prCrossSection.GetTopWingData(out x, out z, out y0, out z0);
            Vector startPoint = new Vector(0.0, y0, z0);

            Vector topsideBottomPoint = new Vector(0.0, x, z);

            Vector directionVector = new Vector(startPoint, topsideBottomPoint);
            directionVector.unit();
            directionVector.scale(armLength);

            Vector firstPoint = new Vector();
            firstPoint.copy(startPoint);
            firstPoint.add(directionVector);

            Vector secondPoint = new Vector();
            secondPoint.copy(startPoint);
            secondPoint.add(0.0, -(Height - FlangeThickness), -lengthB);

            LineD bracketLine = new LineD(new PointD(firstPoint.y, firstPoint.z), new PointD(secondPoint.y, secondPoint.z));
            LineD hopperEndHorizontalLine = new LineD(new PointD(-9.999E100, startPoint.z), new PointD(9.999E100, startPoint.z));
            double hopperHeight = 0.0;
            PointD intersectionPoint = bracketLine.Intersection(hopperEndHorizontalLine);
            if (intersectionPoint != null)
            {
                hopperHeight = Math.Abs(startPoint.y - intersectionPoint.Y);
            }
            return hopperHeight;
        }

        /// <summary>
        /// Returns the angle of the vector built from the top wing reference point and the topside
        /// bottom point, measured against (0, 0, 1).
        /// </summary>
        public double GetMainFrameUBConnectionAngle()
        {
            if (!IsMainFrame) return 0.0;
            if (_stiffener == null) return 0;
            if (prPanel == null) return 0;
            if (prPanel.prCrossSection == null) return 0.0;
            double x, z, y0, z0;
            prPanel.prCrossSection.GetTopWingData(out x, out z, out y0, out z0);
            Vector startPoint = new Vector(0.0, y0, z0);
            Vector topsideBottomPoint = new Vector(0.0, x, z);


            Vector directionVector = new Vector(startPoint, topsideBottomPoint);

            Vector horizontalVector = new Vector(0.0, 0.0, 1.0);
            return directionVector.angle(horizontalVector);
        }
        
        /// <summary>
        /// Converts both given points and this stiffener's panel-derived ends to panel curve
        /// distances and returns the overlap of the two ranges.
        /// </summary>
        public double GetOverlapLength(MPoint sp, MPoint ep)
        {
            double panelStartCurveDist = prPanel.Panel.curLen(sp);
            double panelEndCurveDist = prPanel.Panel.curLen(ep);
            double thisStartCurveDist = prPanel.Panel.curLen(StartPoint);
            double thisEndCurveDist = prPanel.Panel.curLen(EndPoint);
            return PrUtils.GetOverlapLength(panelStartCurveDist, panelEndCurveDist, thisStartCurveDist, thisEndCurveDist);
        }
        public bool IsFbdgOverridden { get; set; }
        public double FbdgOverridden { get; set; }
        public bool IsFshrOverridden { get; set; }
        public double FshrOverridden { get; set; }
        public bool IsFplOverridden { get; set; }
        public double FplOverridden { get; set; }
        public bool IsBowDoor { get; set; }
        public bool IsDeadriseGiven { get; set; }
        public double Deadrise { get; set; }
        public bool IsAlphaGiven { get; set; }
        public double AlphaTier { get; set; }
        public bool IsTransverseChosen { get; set; }
        /// <summary>
        /// After the base reset, zeroes the warping and sectorial caches so their next reads
        /// recompute them from the panel.
        /// </summary>
        public new void ResetS11AProperties()
        {
            base.ResetS11AProperties();

            _unitWarpingStart = 0.0;
            _unitWarpingEnd = 0.0;
            _unitWarpingMiddle = 0.0;
            _unitWarpingLCP = 0.0;
            _staticSectorialMomentStart = 0.0;
            _staticSectorialMomentEnd = 0.0;
        }
        /// <summary>
        /// Deep girders are rejected without a message. An Undefined profile type, or a web height
        /// or web thickness below 0.00001, is rejected with a warning naming the stiffener and
        /// panel.
        /// </summary>
        public override bool IsValid(MessageLog messageLog)
        {
            if (IsDeepGirder)
            {
                return false;
            }
            if (StiffenerType == StiffenerTypeEnum.Undefined)
            {
                messageLog.AddWarning("Cross Section:", String.Format("The profile type of transverse stiffener {0} at {1} is Undefined.", Stiffener.Name, prPanel.Name), null);
                return false;
            }
            if (this.WebHeight < 0.00001 || this.WebThickness < 0.00001)
            {
                messageLog.AddWarning("Cross Section:", String.Format("The dimensions of transverse stiffener {0} at {1} are not given.", Stiffener.Name, prPanel.Name), null);
                return false;
            }
            return true;
        }

        /// <summary>
        /// The setter ignores the value and the panel stays the one given to the constructor.
        /// </summary>
        public OBBEBEX.ShipRules.PanelCalcComponent.IPcPanel PcPanel { get { return prPanel; } set { ;} }
        

        /// <summary>
        /// The span id is this stiffener's script id.
        /// </summary>
        public String SpanId
        {
            get
            {
                return this.ScriptId;
            }
        }
       

        public OBBEBEX.ShipRules.PanelCalcComponent.IPcStiffener PcStiffener { get { return null; } set { ;} }

        /// <summary>
        /// Builds a new list copying the LCP list on each read, so it needs the capacity model.
        /// </summary>
        public List<OBBEBEX.ShipRules.PanelCalcComponent.IPcLoadCalculationPoint> LoadCalculationPoints
        {
            get
            {
                List<OBBEBEX.ShipRules.PanelCalcComponent.IPcLoadCalculationPoint> points = new List<OBBEBEX.ShipRules.PanelCalcComponent.IPcLoadCalculationPoint>();
                foreach (PrLCP prlcp in LCPList)
                {
                    points.Add(prlcp);
                }
                return points;
            }
        }
        /// <summary>
        /// Main midpoint load point, which is null when the capacity model was not built.
        /// </summary>
        public OBBEBEX.ShipRules.PanelCalcComponent.IPcLoadCalculationPoint LoadCalculationPoint
        {
            get
            {
                return LCP;
            }
        }

        public String ProfileDimensionString
        {
            get
            {
                return DimensionsString;
            }
        }

        public int StType
        {
            get
            {
                return Stiffener.Properties.StType;
            }
        }

        public ProfileCategory ProfileCategory
        {
            get
            {
                throw new System.NotImplementedException();
            }
        }

        public int MaterialId
        {
            get
            {
                throw new System.NotImplementedException();
            }
        }

        public double Weight
        {
            get
            {
                throw new System.NotImplementedException();
            }
        }

        public bool IsSymmetrical
        {
            get
            {
                throw new System.NotImplementedException();
            }
        }

        public int IdNo
        {
            get
            {
                throw new System.NotImplementedException();
            }
        }

        public List<OBBEBEX.ShipRules.PanelCalcComponent.IPcStiffenerConnection> PcStiffenerConnections
        {
            get
            {
                throw new System.NotImplementedException();
            }
        }

        public List<object> ConnectionStrengthResults
        {
            get
            {
                throw new System.NotImplementedException();
            }
        }
        public OBBEBEX.ShipRules.PanelCalcComponent.IPcPlate AttachedPlating
        {
            get
            {
                return AttacedPlating;
            }
        }
        public void GetAttachedPlatingValues()
        {
            return;
        }

        public List<OBBEBEX.ShipRules.PanelCalcComponent.IPcConnectionStrengthData> ConnectionStrengthDataList { get; set; }

        public void AddConnectionStrengthData(double pressure, bool isCurrentComp, string designLoadSet, string loadType, double draught)
        { ;}
        public void AddConnectionStrengthData(double pressure, bool isCurrentComp, string designLoadSet, string loadType, double draught, int AC)
        { ;}
        public bool GetPressure(String designLoadSet, bool isCurrentCompartment, out double pressure)
        {
            pressure = 0.0;
            return false;
        }

        public CSRCompartmentTypeEnum GetCurrentCompartmentType()
        {
            throw new System.NotImplementedException();
        }

        public CSRCompartmentTypeEnum GetAdjacentCompartmentType()
        {
            throw new System.NotImplementedException();
        }

        public bool IsLowerPart(GALDALOR.Nauticus.Hull.Model.Ship ship)
        {
            return false;
        }

        MPoint OBBEBEX.ShipRules.PanelCalcComponent.IPcStiffenerSpan.GetPointAtMiddleLength()
        {
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// Returns Slope, the angle folded into 0 to 90 against the transverse axis and computed in
        /// the constructor.
        /// </summary>
        public double AngleBetweenStiffenerAndHorizontalPlane()
        {
            return Slope; ;
        }

        /// <summary>
        /// Buckling stiffeners are treated as fixed at both ends, and all others as simply
        /// supported and non-continuous.
        /// </summary>
        public EnumStiffenerEndFixity EndFixity
        {
            get
            {
                if (Stiffener.IsBucklingStiffener)
                {
                    return EnumStiffenerEndFixity.BothEndsFixed;
                }

                return EnumStiffenerEndFixity.NonContinuousSimplySupportedEnds;
            }
        }

        public bool IsLowerEnd
        {
            get {
                return true;
            }
        }

        public void GetEquivalentBulbDimensionsInmm(out double flangeBreadth, out double flangeThickness)
        {
            throw new NotImplementedException();
        }

        public bool IsExposedPartOfMachineryCasing()
        {
            throw new NotImplementedException();
        }

        public bool IsWithinCorrosionZoneBelowDeck()
        {
            Console.WriteLine("Not Implemented - PrTransverseStiffener.IsWithinCorrosionZoneBelowDeck -> should not be called -> see HgStiffener");
            throw new System.NotImplementedException();
        }

        public bool IsWithin3mAboveBottomInChainLocker()
        {
            Console.WriteLine("Not Implemented - PrTransverseStiffener.IsWithin3mAboveBottomInChainLocker -> should not be called -> see HgStiffener");
            throw new System.NotImplementedException();
        }

        public bool IsOnBoundary2HeatedOilTank()
        {
            Console.WriteLine("Not Implemented - PrTransverseStiffener.IsOnBoundary2HeatedOilTank -> should not be called -> see HgStiffener");
            throw new System.NotImplementedException();
        }

        public bool IsBC_A_or_BC_B_and_Lge150()
        {
            Console.WriteLine("Not Implemented - PrTransverseStiffener.IsBC_A_or_BC_B_and_Lge150 -> should not be called -> see HgStiffener");
            throw new System.NotImplementedException();
        }

        public bool IsBC_A_or_BC_B_and_Lllge150()
        {
            Console.WriteLine("Not Implemented - PrTransverseStiffener.IsBC_A_or_BC_B_and_Lllge150 -> should not be called -> see HgStiffener");
            throw new System.NotImplementedException();
        }

        public bool IsAtUpperPartOfHold()
        {
            Console.WriteLine("Not Implemented - PrTransverseStiffener.IsAtUpperPartOfHold -> should not be called -> see HgStiffener");
            throw new System.NotImplementedException();
        }

        public bool IsAtLowerPartOfHold()
        {
            Console.WriteLine("Not Implemented - PrTransverseStiffener.IsAtLowerPartOfHold -> should not be called -> see HgStiffener");
            throw new System.NotImplementedException();
        }

        public bool IsUpperBracketOnSideFrame()
        {
            Console.WriteLine("Not Implemented - PrTransverseStiffener.IsUpperBracketOnSideFrame -> should not be called -> see HgStiffener");
            throw new System.NotImplementedException();
        }

        public bool IsLowerBracketOnSideFrame()
        {
            Console.WriteLine("Not Implemented - PrTransverseStiffener.IsLowerBracketOnSideFrame -> should not be called -> see HgStiffener");
            throw new System.NotImplementedException();
        }

        public bool IsOnBoundary2BallastWaterTank()
        {
            Console.WriteLine("Not Implemented - PrTransverseStiffener.IsOnBoundary2BallastWaterTank -> should not be called -> see HgStiffener");
            throw new System.NotImplementedException();
        }

        public bool IsCurrentTankHeated()
        {
            Console.WriteLine("Not Implemented - PrTransverseStiffener.IsCurrentTankHeated -> should not be called -> see HgStiffener");
            throw new System.NotImplementedException();
        }
        #endregion // Public interface to calculation from other components and C#
    }
}
