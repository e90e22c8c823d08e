/*
 * Wraps one transverse stiffener span, or a whole transverse stiffener when no span object is
 * given, as an object for prescriptive rule checks. It exposes the member's geometry, scantlings,
 * materials, corrosion additions, compartment lookups and result lists to those checks.
 * Construction links the object to its model element and panel, then derives position codes, slope
 * and the material factor, and can also build the load calculation points. Many properties are
 * computed on first read and cached in fields, where zero or null means not yet computed. Some
 * corrosion additions are read from the hull-girder analysis object. Rule checks append results
 * through the Add methods, and ClearResults empties them between runs.
 */
using M = GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel;
using System;
using System.Collections.Generic;
using OBBEBEX.ShipRules.PanelCalcComponent;
using System.Globalization;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.HullGirderCalcComponent;
using GALDALOR.Nauticus.Hull.ProfileLibrary;
using GALDALOR.ShipRules.Common;
using GALDALOR.ShipRules.HSR;
using GALDALOR.Common;
using GALDALOR.Nauticus.Hull.Basis.Trigonometry;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
using GALDALOR.Brix.Units;
using MEnumLevel1 = GALDALOR.Nauticus.Hull.CrossSection.MEnumLevel1;
using MEnumLevel2 = GALDALOR.Nauticus.Hull.CrossSection.MEnumLevel2;
using MEnumSteelType = GALDALOR.Nauticus.Hull.CrossSection.MEnumSteelType;

namespace GALDALOR.Nauticus.Hull.PrescriptiveCalcComponent
{
    [RuleInterfaceVisible("PrStiffenerSpan", "object", false, "The interface to stiffener span")]
    public sealed class PrStiffenerSpan : PrGeneralStiffener, IPcStiffenerSpan, IPcLocalScantlings
    {
        /// <summary>
        /// Set only by the first constructor. When it is null, the object stands for a whole
        /// stiffener held in _transverseStiffener, and every span-or-stiffener property below falls
        /// back to that stiffener.
        /// </summary>
        private readonly M.MTransverseStiffenerSpan _stiffenerSpan;
        /// <summary>
        /// Set only by the second constructor, which is used when no span object exists.
        /// </summary>
        private readonly M.MTransverseStiffener _transverseStiffener;
        /// <summary>
        /// Null until CreateCapacityModel runs. It then holds one load calculation point for
        /// members sloped under 10 degrees, or nine points along the curve for steeper members.
        /// </summary>
        private ListPrLCP _LCPList;
        /// <summary>
        /// Model spans are copied once at construction. The Span, EffectiveBendingSpan and
        /// EffectiveShearSpan getters return them unless an iteration override above 0.001 is set.
        /// They stay 0 when the second constructor gets a null stiffener.
        /// </summary>
        private readonly double _span;
        private readonly double _spanBending;
        private readonly double _spanShear;
        /// <summary>
        /// Bracket corrosion additions cached by the CorrosionAdditionUpperBracket and
        /// CorrosionAdditionLowerBracket getters. A value of 0 or less means not yet resolved.
        /// </summary>
        private double _corrosionAdditionUpperBracket;
        private double _corrosionAdditionLowerBracket;
        /// <summary>
        /// Empty until Dimension first builds the profile text; after that the text is reused
        /// unchanged.
        /// </summary>
        private string _dimension;
        private double _slope;
        private double _slopeAngleInwardsAndUpwards;
        /// <summary>
        /// Set once by SetMaterialFactor from Yield during construction, so later yield overrides
        /// do not change it.
        /// </summary>
        private double _materialFactor;
        /// <summary>
        /// Warping and sectorial moment caches. 0 marks a value as not computed, so a true result
        /// of 0 is computed again on every read. ResetS11AProperties zeroes them to force
        /// recomputation.
        /// </summary>
        private double _unitWarpingStart;
        private double _unitWarpingEnd;
        private double _unitWarpingMiddle;
        private double _unitWarpingLCP;
        private double _staticSectorialMomentStart;
        private double _staticSectorialMomentEnd;
        /// <summary>
        /// Result lists are assigned only in the constructors and afterwards only cleared.
        /// References handed out by the result getters therefore stay valid across ClearResults.
        /// </summary>
        private readonly List<object> _bucklingResults;
        private readonly List<object> _bucklingIntermediateResults;
        private readonly List<object> _yieldingResults;
        private readonly List<object> _minThicknessResults;
        private readonly List<object> _mainFrameYieldingResults;
        private List<object> _mainFrameBracketYieldingResults;
        private List<object> _mainFrameBucklingResults;
        private List<object> _mainFrameBucklingIntermediateResults;
        private List<object> _prescriptiveFatigueResults;
        private readonly List<object> _iceClassResults;
        private readonly List<object> _weldingResults;
        private readonly List<object> _bowImpactResults;
        private readonly List<object> _bottomSlammingResults;
        private readonly List<object> _pitchSlammingResults;
        private readonly List<object> _wetDeckSlammingResults;
        /// <summary>
        /// Holds the largest value ever assigned through RequiredSectionModulusMainFrame.
        /// ClearResults does not reset it.
        /// </summary>
        private double _requiredSectionModulusMainFrame;
        /// <summary>
        /// Buckling summary values are set from outside through their properties, and ClearResults
        /// resets all three.
        /// </summary>
        private double _maxBucklingUtilisation;
        private object _maxBucklingUtilisationRuleInterfaceObject;
        private object _maxBucklingUtilisationBucklingResultsObject;
        /// <summary>
        /// Undefined until IsInForemostHold resolves it for a member that is not a main frame. Once
        /// it holds another value, it is not looked up again.
        /// </summary>
        private CargoRegionEnum _cargoRegion;
        /// <summary>
        /// Web and flange corrosion additions cached by their getters. 0 or less means unresolved,
        /// so a member with no overlapping hull-girder part repeats the search on every call.
        /// </summary>
        private double _corrosionAdditionWeb;
        private double _corrosionAdditionFlange;
        /// <summary>
        /// Largest plate efficiencies found along the member, null until computed. They stay null
        /// when no plate is found.
        /// </summary>
        private double? _bendingEfficiency;
        private double? _shearEfficiency;
        /// <summary>
        /// Cached watertightness and bounding values of the start and end points. Each is null
        /// until first read and is never cleared afterwards.
        /// </summary>
        private bool? _isWatertight;
        private double? _maxY;
        private double? _minY;
        private double? _maxZ;
        private double? _minZ;
        /// <summary>
        /// Compartment caches for the stiffener's own side and for the opposite side. A null
        /// compartment is not cached, so the lookup repeats. The flags record that the panel
        /// reported id -2 for that side.
        /// </summary>
        private CCompartment _currentCsisCompartment;
        private bool _currentCompartmentIsUnMapped;
        private CCompartment _adjacentCsisCompartment;
        private bool _adjacentCompartmentIsUnMapped;
        /// <summary>
        /// Prefers the span's own stiffener and falls back to the directly given stiffener, so it
        /// is null only when both are missing.
        /// </summary>
        private M.MTransverseStiffener Stiffener => _stiffenerSpan?.Stiffener ?? _transverseStiffener;
        /// <summary>
        /// Curve distances along the panel for this member's ends. For a whole stiffener, the
        /// full-span values equal the ordinary ones because both read the stiffener's own
        /// distances.
        /// </summary>
        private double _curveLengthAtStart => _stiffenerSpan?.CurveDistance ?? Stiffener.CurveDistance;
        private double _curveLengthAtEnd => _stiffenerSpan?.getEndCurveDistance() ?? Stiffener.getEndCurveDistance();
        private double _curveLengthAtStartFullSpan => _stiffenerSpan?.CurveDistanceFullSpan ?? Stiffener.CurveDistance;
        private double _curveLengthAtEndFullSpan => _stiffenerSpan?.getEndCurveDistanceFullSpan() ?? Stiffener.getEndCurveDistance();

        /// <summary>
        /// Read by ClearResults during a cross-section iteration to decide whether this member's
        /// results are cleared.
        /// </summary>
        public bool CalculateThisStiffener { get; set; } = true;

        /// <summary>
        /// Requires a non-null stiffenerSpan, because its Span, SpanBending and SpanShear are read
        /// without a null check. The model references and prPanel are assigned first, since
        /// position codes, slope and the material factor read them. CreateCapacityModel runs last
        /// because it needs the slope.
        /// </summary>
        public PrStiffenerSpan(M.MTransverseStiffenerSpan stiffenerSpan, PrPanel prPanel, PrTransverseStiffener prTrvSTiffener, bool createCapacityModel = false)
        {
            _stiffenerSpan = stiffenerSpan;
            base.Stiffener = stiffenerSpan.Stiffener;
            StiffenerProperties = _stiffenerSpan?.Stiffener?.Properties;
            this.prPanel = prPanel;
            PrTrvStiffener = prTrvSTiffener;

            // Registers this object in the span's AnalysisObjects list.
            _stiffenerSpan?.AnalysisObjects.Add(this);

            // Load calculation points stay null unless createCapacityModel is true. Members that
            // read LCP need it set, such as the compartment lookups, IsWatertight and
            // UnitWarpingLCP.
            LCP = null;
            _LCPList = null;

            this.corrosionAdditionForWeb = null;
            this.corrosionAdditionForFlange = null;
            this.corrosionAdditionForPlate = null;
            this._corrosionAdditionUpperBracket = 0.0;
            this._corrosionAdditionLowerBracket = 0.0;
            this.plateNetThickness = 0.0;
            this.plateEffectiveWidth = 0.0;

            this._dimension = "";

            _span = stiffenerSpan.Span;

            _spanBending = stiffenerSpan.SpanBending;
            _spanShear = stiffenerSpan.SpanShear;

            this._requiredSectionModulusMainFrame = 0.0;

            this._cargoRegion = CargoRegionEnum.Undefined;

            this._unitWarpingStart = 0.0;
            this._unitWarpingEnd = 0.0;
            this._unitWarpingMiddle = 0.0;
            this._unitWarpingLCP = 0.0;

            this._staticSectorialMomentStart = 0.0;
            this._staticSectorialMomentEnd = 0.0;

            // Base initialisation runs before the derived values. Position codes and slope are
            // then computed from the panel and curve distances, and the material factor from
            // Yield.
            this.InitializePrGenneralStiffener();
            this.CalculatePositionCodes();
            this.CalculateSlope();

            this.SetMaterialFactor();

            slendernessResults = new List<object>();
            this._bucklingResults = new List<object>();
            this._bucklingIntermediateResults = new List<object>();
            this._yieldingResults = new List<object>();
            this._minThicknessResults = new List<object>();
            this._mainFrameYieldingResults = new List<object>();
            this._mainFrameBracketYieldingResults = new List<object>();
            this._mainFrameBucklingResults = new List<object>();
            this._mainFrameBucklingIntermediateResults = new List<object>();
            this._prescriptiveFatigueResults = new List<object>();
            this._iceClassResults = new List<object>();
            this._weldingResults = new List<object>();
            this._bowImpactResults = new List<object>();
            this._pitchSlammingResults = new List<object>();
            this._bottomSlammingResults = new List<object>();
            this._wetDeckSlammingResults = new List<object>();

            this._maxBucklingUtilisation = 0.0;
            this._maxBucklingUtilisationRuleInterfaceObject = null;
            this._maxBucklingUtilisationBucklingResultsObject = null;

            // Builds LCP and the LCP list now. This must follow CalculateSlope because the number
            // of points depends on Slope.
            if (createCapacityModel)
            {
                this.CreateCapacityModel();
            }
        }

        /// <summary>
        /// Variant for a whole transverse stiffener without a span object. A null stiffener is
        /// accepted here and leaves the spans at 0, but later members that read Stiffener then fail
        /// or return their defaults.
        /// </summary>
        public PrStiffenerSpan(GALDALOR.Nauticus.Hull.CrossSection.MTransverseStiffener stiffener, PrPanel prPanel, PrTransverseStiffener prTrvStiffener, bool createCapacityModel = false)
        {
            _transverseStiffener = stiffener;
            base.Stiffener = stiffener;
            StiffenerProperties = stiffener?.Properties;
            this.prPanel = prPanel;
            PrTrvStiffener = prTrvStiffener;

            stiffener?.AnalysisObjects.Add(this);

            LCP = null;
            _LCPList = null;

            this.corrosionAdditionForWeb = null;
            this.corrosionAdditionForFlange = null;
            this.corrosionAdditionForPlate = null;
            this._corrosionAdditionUpperBracket = 0.0;
            this._corrosionAdditionLowerBracket = 0.0;
            this.plateNetThickness = 0.0;
            this.plateEffectiveWidth = 0.0;

            this._dimension = "";

            if (stiffener != null)
            {
                _span = stiffener.Span;

                _spanBending = stiffener.SpanBending;
                _spanShear = stiffener.SpanShear;
            }

            this._requiredSectionModulusMainFrame = 0.0;

            this._cargoRegion = CargoRegionEnum.Undefined;

            this._unitWarpingStart = 0.0;
            this._unitWarpingEnd = 0.0;
            this._unitWarpingMiddle = 0.0;
            this._unitWarpingLCP = 0.0;

            this._staticSectorialMomentStart = 0.0;
            this._staticSectorialMomentEnd = 0.0;

            this.InitializePrGenneralStiffener();
            this.CalculatePositionCodes();
            this.CalculateSlope();

            this.SetMaterialFactor();

            slendernessResults = new List<object>();
            this._bucklingResults = new List<object>();
            this._bucklingIntermediateResults = new List<object>();
            this._yieldingResults = new List<object>();
            this._minThicknessResults = new List<object>();
            this._mainFrameYieldingResults = new List<object>();
            this._mainFrameBracketYieldingResults = new List<object>();
            this._mainFrameBucklingResults = new List<object>();
            this._mainFrameBucklingIntermediateResults = new List<object>();
            this._prescriptiveFatigueResults = new List<object>();
            this._iceClassResults = new List<object>();
            this._weldingResults = new List<object>();
            this._bowImpactResults = new List<object>();
            this._pitchSlammingResults = new List<object>();
            this._bottomSlammingResults = new List<object>();
            this._wetDeckSlammingResults = new List<object>();

            this._maxBucklingUtilisation = 0.0;
            this._maxBucklingUtilisationRuleInterfaceObject = null;
            this._maxBucklingUtilisationBucklingResultsObject = null;

            if (createCapacityModel)
            {
                this.CreateCapacityModel();
            }
        }

        /// <summary>
        /// True when either model reference is set. Because Stiffener already falls back to the
        /// direct stiffener, this is true whenever Stiffener is non-null.
        /// </summary>
        private bool HasStiffenerReference()
        {
            return _stiffenerSpan != null || Stiffener != null;
        }

        /// <summary>
        /// Places the main load calculation point at the middle of the full span, with its third
        /// argument set to half the curve length between the full-span ends. It needs
        /// prPanel.Panel: with no panel the midpoint is null and reading its Y throws.
        /// </summary>
        private void CreateCapacityModel()
        {
            if (!HasStiffenerReference())
            {
                return;
            }

            double curvelengthAtStart = _curveLengthAtStartFullSpan;
            double curvelengthAtEnd = _curveLengthAtEndFullSpan;

            M.MPoint startPos = StartPointFullSpan;
            M.MPoint endPos = EndPointFullSpan;

            var point = this.GetPointAtMiddleLengthOfFullSpan();

            this.LCP = new PrLCP(point.Y, point.Z, Math.Abs(curvelengthAtEnd - curvelengthAtStart) / 2.0);
            this._LCPList = new ListPrLCP();

            // If slope more than 10 deg, do e.g. 9 LCPs
            if (this.Slope < 10.0)
                this._LCPList.Add(new PrLCP(point.Y, point.Z, Math.Abs(curvelengthAtEnd - curvelengthAtStart) / 2.0));
            else
            {
                // Steeper members get nine points spaced evenly over eight intervals of the full
                // span. Example: curve distances 1000 and 9000 give incr 1000, so points fall at
                // 1000, 2000 up to 9000, with third arguments 0, 1000 up to 8000.
                var dist = Math.Abs(curvelengthAtEnd - curvelengthAtStart);
                var start = curvelengthAtStart;
                var incr = dist / (9.0 - 1.0);
                // When the end lies lower than the start, the walk begins at the end and steps
                // backwards. With the start before the end along the curve, the first point, with
                // distance 0, therefore sits at the lower end of the member.
                if (endPos.Z < startPos.Z)
                {
                    start = curvelengthAtEnd;
                    incr *= -1.0;
                }
                double dis = 0.0;
                for (int iLCP = 0; iLCP < 9; iLCP++)
                {
                    var pos = new M.MPoint();
                    // curNewPoint fills pos with the panel point at the given curve distance.
                    this.prPanel.Panel.curNewPoint(start, ref pos);
                    this._LCPList.Add(new PrLCP(pos.Y, pos.Z, dis));
                    // The stored distance grows by the absolute step, so it counts from the first
                    // point whichever way the walk goes.
                    dis += Math.Abs(incr);
                    start += incr;
                }
            }

            // A member counts as centre-line structure when both full-span ends have an absolute Y
            // below 1.
            this.IsOnCentreLineStrucure = (Math.Abs(startPos.Y) < 1.0 && Math.Abs(endPos.Y) < 1.0);
        }
        public PrTransverseStiffener PrTrvStiffener { get; private set; }

        /// <summary>
        /// Writes the profile data into the shared model stiffener, then into the base class.
        /// Dimension text that was already built is not refreshed, because _dimension is filled
        /// only on its first read.
        /// </summary>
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

        #region IPcStiffenerSpan & IPcLocalScantlings

        /// <summary>
        /// Returns the LCPList
        /// </summary>
        public ListPrLCP LCPList => this._LCPList;

        /// <summary>
        /// Returns the Load calculation Point List as a ListPcLoadCalolationPoint
        /// </summary>
        public ListIPcLoadCalculationPoint PcLCPList
        {
            // Builds a new interface-typed list on each read. Iterating a null _LCPList throws, so
            // CreateCapacityModel must have run first.
            get
            {
                var returnList = new ListIPcLoadCalculationPoint();
                foreach (var passedItem in this._LCPList)
                {
                    returnList.Add(passedItem);
                }

                return returnList;
            }
        }

        public override M.MPoint StartPoint
        {
            // The start point comes straight from the model, while EndPoint below is recomputed on
            // the panel curve at every read.
            get { return _stiffenerSpan == null ? Stiffener.StartPoint : _stiffenerSpan.StartPoint; }
        }

        public override M.MPoint EndPoint
        {
            get
            {
                // A new point is evaluated from the end curve distance on each call. Each caller
                // gets a separate object, and repeated reads repeat the curve evaluation.
                var endPoint = new M.MPoint();
                if (_stiffenerSpan != null)
                {
                    this.prPanel.Panel.curNewPoint(_stiffenerSpan.getEndCurveDistance(), ref endPoint);
                }
                else
                {
                    this.prPanel.Panel.curNewPoint(Stiffener.getEndCurveDistance(), ref endPoint);
                }

                return endPoint;
            }
        }

        public M.MPoint StartPointFullSpan
        {
            // For a whole stiffener, the full-span points are the same as StartPoint and EndPoint.
            get { return _stiffenerSpan == null ? Stiffener.StartPoint : _stiffenerSpan.StartPointFullSpan; }
        }

        public M.MPoint EndPointFullSpan
        {
            get
            {
                var endPoint = new M.MPoint();
                if (_stiffenerSpan != null)
                {
                    this.prPanel.Panel.curNewPoint(_stiffenerSpan.getEndCurveDistanceFullSpan(), ref endPoint);
                }
                else
                {
                    this.prPanel.Panel.curNewPoint(Stiffener.getEndCurveDistance(), ref endPoint);
                }

                return endPoint;
            }
        }

        protected override PrPlate GetAttachedPlate()
        {
            // The attached plate is the panel plate found at the span midpoint. The result is null
            // when no plate is there or when its prescriptive analysis object is not a PrPlate.
            var midPointOfStiffener = this.GetPointAtMiddleLength();
            var midPlateSegment = this.prPanel.GetPlate(midPointOfStiffener);
            return midPlateSegment?.GetAnalysisObject(M.MEnumAnalysisObjectType.PrescriptiveCalc) as PrPlate;
        }

        /// <summary>
        /// span in mm
        /// </summary>
        public override double Span
        {
            get
            {
                // Iteration overrides win when above 0.001, so 0 means no override. Example:
                // IterateSpan 2500 returns 2500, while IterateSpan 0 returns the model span.
                if (IterateSpan > 0.001)
                {
                    return IterateSpan;
                }

                return _span;
            }
        }

        /// <summary>
        /// span in mm
        /// </summary>
        public override double EffectiveBendingSpan
        {
            get
            {
                if (IterateEffectiveBendingSpan > 0.001)
                {
                    return IterateEffectiveBendingSpan;
                }

                return _spanBending;
            }
        }

        /// <summary>
        /// span in mm
        /// </summary>
        public override double EffectiveShearSpan
        {
            get
            {
                if (IterateEffectiveShearSpan> 0.001)
                {
                    return IterateEffectiveShearSpan;
                }

                return _spanShear;
            }
        }

        /// <summary>
        /// Sets _slope to the angle in degrees between the member direction at its full-span
        /// midpoint and the Y axis, folded into 0 to 90. A missing panel, midpoint or direction
        /// leaves _slope at 0 and the second angle unchanged.
        /// </summary>
        private void CalculateSlope()
        {
            _slope = 0.0;

            if (this.prPanel == null)
            {
                return;
            }

            var midPoint = this.GetPointAtMiddleLengthOfFullSpan();
            if (midPoint == null)
            {
                return;
            }

            Vector stiffenerVector = prPanel.GetDirectionVector(midPoint);
            if (stiffenerVector == null)
            {
                return;
            }

            Vector xzVector = new Vector(0, 1, 0);
            _slope = xzVector.angle(stiffenerVector);
            // Example: a direction 120 degrees from +Y becomes 60, the same as a direction at 60,
            // since either sense of the vector describes the member.
            if (_slope > 90) _slope = 180 - _slope;  // As the vector direction as not given

            // The reference axis points away from the centre line on either side: +Y for a
            // midpoint Y of 0 or more, -Y for a negative Y. Mirrored members on both sides
            // therefore get the same angle.
            if (midPoint.Y < 0)
            {
                xzVector = new Vector(0, -1, 0);
            }
            // Same calculation with a positive y (towards the host)
            _slopeAngleInwardsAndUpwards = xzVector.angle(stiffenerVector);
            // Angles above 180 are mapped back into 0 to 180. Unlike _slope, this angle is not
            // folded to 90, so it keeps which way the member leans relative to the outward axis.
            if (_slopeAngleInwardsAndUpwards > 180) _slopeAngleInwardsAndUpwards = 360 - _slopeAngleInwardsAndUpwards;
        }

        /// <summary>
        /// Steps the factor by yield stress bands. Example: Yield 355 fails the 265, 315 and 355
        /// tests, passes Yield &lt; 390 and gets 1.39; Yield 235 gets 1.0; 390 or more gets 1.47.
        /// Every band gives at least 1.0.
        /// </summary>
        private void SetMaterialFactor()
        {
            _materialFactor = 0;

            if (Yield < 265) { _materialFactor = 1.0; }
            else if (Yield < 315) { _materialFactor = 1.08; }
            else if (Yield < 355) { _materialFactor = 1.28; }
            else if (Yield < 390) { _materialFactor = 1.39; }
            else _materialFactor = 1.47;
        }

        /// <summary>
        /// spacing of stiffeners in mm spacing, can be upper and lower spacing
        /// </summary>
        private double GetSpacingWithoutUpperLower()
        {
            // Uses the span's spacing when a span exists, otherwise the stiffener's spacing.
            return _stiffenerSpan == null ? Stiffener.Spacing : _stiffenerSpan.Spacing;
        }

        /// <summary>
        /// spacing of stiffeners in mm spacing, can be upper and lower spacing
        /// </summary>
        public override double Spacing
        {
            get
            {
                // With no model stiffener the spacing is 0, even if an iteration spacing is set.
                if (Stiffener == null) return 0.0;

                // Allow IterateSpacing to override - used in calcs after fatigue
                if (IterateSpacing > 0.001)
                {
                    return IterateSpacing;
                }

                var spacing = this.GetSpacingWithoutUpperLower();

                // A whole stiffener has no upper or lower spacing and returns its plain spacing.
                if (_stiffenerSpan == null) return spacing;

                var upperSpacing = spacing;

                if (_stiffenerSpan.HasSpacingUpper)
                {
                    upperSpacing = _stiffenerSpan.SpacingUpper;
                }

                var lowerSpacing = this.GetSpacingWithoutUpperLower();

                if (_stiffenerSpan.HasSpacingLower)
                {
                    lowerSpacing = _stiffenerSpan.SpacingLower;
                }

                // Averages the two sides, each defaulting to the plain spacing. Example: spacing
                // 800 with SpacingUpper 700 and no lower value gives (700 + 800) / 2 = 750.
                return (upperSpacing + lowerSpacing) / 2.0;
            }
        }

        public double AngleBetweenWebAndPlate
        {
            get
            {
                // Turns WebPP into an angle measured from the plate. Example: WebPP 0 gives 90 and
                // WebPP 15 gives 75. With no model element the angle is 90.
                if (this._stiffenerSpan != null)
                {
                    return 90 - this._stiffenerSpan.WebPP;
                }
                else if (this.Stiffener != null)
                {
                    return 90 - this.Stiffener.WebPP;
                }

                return 90;
            }
        }

        protected override double FlangeToWebAngleInDegrees
        {
            get
            {
                // The flange is always treated as perpendicular to the web here, and this value is
                // also passed to the library profiles in the bracket section modulus calculations.
                return 90;
            }
        }

        public override double WebSlopeAngleInDegrees
        {
            get
            {
                return this.AngleBetweenWebAndPlate;
            }
        }

        public string Dimension
        {
            get
            {
                // Builds the text once and then reuses it. Numbers use invariant culture with up
                // to three decimals. Bulbs and flat bars show height x web thickness; other types
                // add flange breadth and thickness, for example 300 x 12 x 100 x 15.
                if (_dimension == "")
                {
                    _dimension = StiffenerProperties.h.ToString("0.###", CultureInfo.InvariantCulture) + " x " +
                                 StiffenerProperties.tw.ToString("0.###", CultureInfo.InvariantCulture);

                    if (StiffenerType != StiffenerTypeEnum.Bulb &&
                        StiffenerType != StiffenerTypeEnum.FlatBar)
                    {
                        _dimension = _dimension + " x " + StiffenerProperties.bf.ToString("0.###", CultureInfo.InvariantCulture) +
                                     " x " + StiffenerProperties.tf.ToString("0.###", CultureInfo.InvariantCulture);
                    }
                }

                return _dimension;
            }
        }

        public double WebHeight
        {
            get
            {
                if (Stiffener == null) return 0.0;

                // The usable web height depends on profile type. Flat bars and user-defined
                // profiles use the full height, and flanged profiles subtract the flange
                // thickness. Bulbs are derived from library dimensions, and undefined or unlisted
                // types give 0.
                switch (this.StiffenerType)
                {
                    case StiffenerTypeEnum.Undefined: return 0.0;
                    case StiffenerTypeEnum.FlatBar: return Height;
                    case StiffenerTypeEnum.Bulb:
                    {
                        // Looks the bulb up in the profile library by type, code, height and web
                        // thickness. It throws if the identification data or the library lookup
                        // fails.
                        var basicDimension = new IdentificationData((ProfileType)StiffenerProperties.StType, StiffenerProperties.RussianCode, Height, 0.0, WebThickness, 0.0);
                        if (basicDimension.FlangeWidth == null)
                        {
                            throw new Exception("Not properly initializing in BasicDimension");
                        }

                        var stiffenerIn = GetStiffenerFromLibrary(basicDimension);
                        if (stiffenerIn == null) { throw new Exception("Not able to get bulb from library"); }

                        var bulbDimension = (DimensionsForBulb)stiffenerIn.Dimension;

                        // Profiles with form Q or q subtract only the straight nose height.
                        if (StiffenerProperties.Form == 'Q' || StiffenerProperties.Form == 'q')
                        {
                            return bulbDimension.ProfileHeightInMillimeter - bulbDimension.BulbStraightNoseHeightInMillimeter;
                        }

                        // Otherwise, with nose radius r, width c and neck angle a, the bulb part
                        // is d1 + d3. Here d1 = r(1 + 1/cos a) when a is below 90, and d3 = (c -
                        // r) tan a. Example: height 200, r 5, c 30, a 45 give d1 12.07, d3 25 and
                        // a web height of 162.93.
                        double distance2 = (bulbDimension.BulbWidthCInMillimeter - bulbDimension.BulbNoseRadiusInMillimeter);
                        double distance1 = 0.0;

                        if (bulbDimension.BulbNeckAngleInDegrees < 90.0)
                        {
                            distance1 = bulbDimension.BulbNoseRadiusInMillimeter * (1.0 + 1.0 / Math.Cos(bulbDimension.BulbNeckAngleInDegrees * Math.PI / 180.0));
                        }

                        double distance3 = distance2 * Math.Tan(bulbDimension.BulbNeckAngleInDegrees * Math.PI / 180.0);

                        // Clamped at 0, so an oversized bulb part cannot give a negative web
                        // height.
                        return Math.Max(bulbDimension.ProfileHeightInMillimeter - (distance1 + distance3), 0.0);
                    }

                    case StiffenerTypeEnum.RolledAngles: return Height - FlangeThickness;
                    case StiffenerTypeEnum.TBar: return Height - FlangeThickness;
                    case StiffenerTypeEnum.L2Profile: return Height - FlangeThickness;
                    case StiffenerTypeEnum.UProfile: return Height - FlangeThickness;
                    case StiffenerTypeEnum.UserDefined: return Height;
                    default: return 0.0;
                }
            }
        }

        protected override double GetCorrosionAdditionForPlate()
        {
            // The plate corrosion addition comes from the attached plating, or is 0 when there is
            // none.
            if (this.AttacedPlating != null)
            {
                return this.AttacedPlating.CorrosionAddition;
            }

            return 0.0;
        }

        public bool IsCorrosionAdditionPlateOverridden
        {
            get { return this.AttacedPlating != null && this.AttacedPlating.IsCorrosionAdditionOverridden; }
        }

        protected override double GetCorrosionAdditionForWeb()
        {
            // Resolved once and cached while positive. An override on the parent PrTrvStiffener
            // wins. Otherwise the largest web value among hull-girder parts that overlap this span
            // is taken, without averaging.
            if (_corrosionAdditionWeb <= 0)
            {
                if (this.IsCorrosionAdditionWebOverridden)
                {
                    _corrosionAdditionWeb = this.PrTrvStiffener.CorrosionAdditionWebOverrideValue;
                }
                else
                {
                    // Orders the span's curve positions, so the overlap test gets a low and a high
                    // bound even when the span runs backwards along the panel.
                    var s1 = Math.Min(this.prPanel.Panel.curLen(StartPoint), this.prPanel.Panel.curLen(EndPoint));
                    var s2 = Math.Max(this.prPanel.Panel.curLen(StartPoint), this.prPanel.Panel.curLen(EndPoint));

                    var hgTranStiff = this.GetHgAnalysisObject();
                    if (hgTranStiff is not null)
                    {
                        // Find hgTrvStiffenerPart
                        foreach (var hgTrvStiffeneParts in hgTranStiff.HgTransverseStiffenerParts)
                        {
                            var sh1 = this.prPanel.Panel.curLen(hgTrvStiffeneParts.StartPoint);
                            var sh2 = this.prPanel.Panel.curLen(hgTrvStiffeneParts.EndPoint);
                            // Find the one with max CA and use no averaging!
                            var overlap = PrUtils.GetOverlapLength(s1, s2, sh1, sh2);
                            // Parts must overlap by more than 0.01. Example: for a span from 2000
                            // to 5000, a part from 0 to 3000 with 1.5 and a part from 3000 to 8000
                            // with 2.0 both overlap, giving 2.0. A part that only touches at 5000
                            // is ignored.
                            if (overlap > 0.01 && hgTrvStiffeneParts.CorrosionAdditionWeb > _corrosionAdditionWeb)
                            {
                                _corrosionAdditionWeb = hgTrvStiffeneParts.CorrosionAdditionWeb;
                            }
                        }
                    }
                }
            }

            return _corrosionAdditionWeb;
        }

        protected override double GetCorrosionAdditionForFlange()
        {
            // Same scheme as the web addition, using the flange override and the parts' flange
            // values.
            if (_corrosionAdditionFlange <= 0)
            {
                if (this.IsCorrosionAdditionFlangeOverridden)
                {
                    _corrosionAdditionFlange = this.PrTrvStiffener.CorrosionAdditionFlangeOverrideValue;
                }
                else
                {
                    var s1 = Math.Min(this.prPanel.Panel.curLen(StartPoint), this.prPanel.Panel.curLen(EndPoint));
                    var s2 = Math.Max(this.prPanel.Panel.curLen(StartPoint), this.prPanel.Panel.curLen(EndPoint));

                    var hgTranStiff = this.GetHgAnalysisObject();
                    if (hgTranStiff is not null)
                    {
                        // Find hgTrvStiffenerPart
                        foreach (var hgTrvStiffeneParts in hgTranStiff.HgTransverseStiffenerParts)
                        {
                            var sh1 = this.prPanel.Panel.curLen(hgTrvStiffeneParts.StartPoint);
                            var sh2 = this.prPanel.Panel.curLen(hgTrvStiffeneParts.EndPoint);
                            // Find the one with max CA and use no averaging!
                            var overlap = PrUtils.GetOverlapLength(s1, s2, sh1, sh2);
                            if (overlap > 0.01 && hgTrvStiffeneParts.CorrosionAdditionFlange > _corrosionAdditionFlange)
                            {
                                _corrosionAdditionFlange = hgTrvStiffeneParts.CorrosionAdditionFlange;
                            }
                        }
                    }
                }
            }

            return _corrosionAdditionFlange;
        }

        /// <summary>
        /// The general addition follows the web override when one is set. Otherwise it is the
        /// hull-girder object's general value, or 0 when the stiffener or the hull-girder object is
        /// missing.
        /// </summary>
        protected override double GetCorrosionAdditionGeneral()
        {
            if (Stiffener == null)
            {
                return 0;
            }

            if (this.IsCorrosionAdditionWebOverridden)
            {
                return this.PrTrvStiffener.CorrosionAdditionWebOverrideValue;
            }

            var hgTranStiff = this.GetHgAnalysisObject();
            if (hgTranStiff is not null)
            {
                return hgTranStiff.CorrosionAdditionGeneral;
            }

            return 0;
        }

        public double NetFlangeArea
        {
            get
            {
                // Everything in the net area that is not net web area is counted as flange.
                return this.NetStiffenerProperties.NetArea - this.NetStiffenerProperties.NetWebArea;
            }
        }

        public double NetWebArea
        {
            get
            {
                return this.NetStiffenerProperties.NetWebArea;
            }
        }

        public override double Yield
        {
            get
            {
                // An iteration yield above 0.001 replaces the material yield. With no stiffener
                // the yield is 0, which falls in the lowest material factor band.
                if (IterateYield > 0.001)
                {
                    return IterateYield;
                }

                return Stiffener != null ? Stiffener.Material.SigmaF : 0;
            }
        }

        public double TensileStrength
        {
            get
            {
                // Unlike Yield, this and the following material members read Stiffener.Material
                // without a null check, so they need a model stiffener.
                return Stiffener.Material.TensileStrength;
            }
        }

        public string Steel
        {
            get
            {
                if (Stiffener == null) return "";

                return PrUtils.SteelGrade(Stiffener.Material);
            }
        }

        public Material MaterialLib
        {
            get
            {
                // Resolves the full material record from the ship's material table by the model
                // material's reference id.
                return this.prPanel.prCrossSection.HullModelShip.Materials.GetMaterialById(Stiffener.Material.RefIdToCMaterials, true);
            }
        }

        public MEnumSteelType MaterialTypeId
        {
            get
            {
                return this.Stiffener.Material.MaterialTypeId;
            }
        }

        public string MaterialName
        {
            get
            {
                return Stiffener.Material.Name;
            }
        }

        public double GetBendingEfficiency()
        {
            // Cached after the first successful lookup. It takes the largest bending efficiency
            // among the plates between the start and end points; for example, plates with 0.8 and
            // 1.0 give 1.0. With no plates it returns 0 and searches again next time.
            if (_bendingEfficiency.HasValue)
            {
                return this._bendingEfficiency.Value;
            }

            var plateArray = new List<M.MPlate>();
            this.prPanel.GetPlates(this.StartPoint, this.EndPoint, plateArray);

            foreach (var pl in plateArray)
            {
                if (this._bendingEfficiency.HasValue)
                {
                    if (pl.BendingEfficiency <= this._bendingEfficiency.Value)
                    {
                        continue;
                    }
                }

                _bendingEfficiency = pl.BendingEfficiency;
            }

            if (_bendingEfficiency.HasValue)
            {
                return this._bendingEfficiency.Value;
            }
            return 0.0;
        }

        public double GetShearEfficiency()
        {
            // Same scheme as GetBendingEfficiency, but takes the largest plate shear efficiency.
            if (_shearEfficiency.HasValue)
            {
                return this._shearEfficiency.Value;
            }

            var plateArray = new List<M.MPlate>();
            this.prPanel.GetPlates(this.StartPoint, this.EndPoint, plateArray);

            foreach (var pl in plateArray)
            {
                if (this._shearEfficiency.HasValue)
                {
                    if (pl.ShearEfficiency <= this._shearEfficiency.Value)
                    {
                        continue;
                    }
                }

                this._shearEfficiency = pl.ShearEfficiency;
            }

            if (_shearEfficiency.HasValue)
            {
                return _shearEfficiency.Value;
            }

            return 0.0;
        }

        public double UnitWarpingStart
        {
            get
            {
                // 0 marks the value as not computed. ResetS11AProperties sets it back to 0, so the
                // next read recomputes it.
                if (_unitWarpingStart == 0)
                {
                    _unitWarpingStart = GetUnitWarping(StartPoint);
                }

                return _unitWarpingStart;
            }
        }

        public double UnitWarpingEnd
        {
            get
            {
                if (_unitWarpingEnd == 0)
                {
                    _unitWarpingEnd = GetUnitWarping(EndPoint);
                }

                return _unitWarpingEnd;
            }
        }

        public double UnitWarpingMid
        {
            get
            {
                // Evaluated at the full-span midpoint. The value stays 0 when there is no panel to
                // place that point.
                if (_unitWarpingMiddle == 0)
                {
                    // Get point in middle of the stiffener
                    var midPoint = this.GetPointAtMiddleLengthOfFullSpan();

                    if (midPoint != null)
                    {
                        _unitWarpingMiddle = GetUnitWarping(midPoint);
                    }
                }

                return _unitWarpingMiddle;
            }
        }

        public double UnitWarpingLCP
        {
            get
            {
                // Evaluated at the main load calculation point, so LCP must exist. Reading this
                // before CreateCapacityModel has run throws.
                if (_unitWarpingLCP == 0)
                {
                    // _unitWarpingLCP needs full span.
                    this.GetPointAtMiddleLengthOfFullSpan();

                    if (this.LCP.Position != null)
                    {
                        _unitWarpingLCP = this.GetUnitWarping(this.LCP.Position);
                    }
                }

                return _unitWarpingLCP;
            }
        }

        public double StaticSectorialMomentStart
        {
            get
            {
                // Cached like the unit warping values, with 0 as the unset marker, and evaluated
                // by the panel at the member's start or end point.
                if (_staticSectorialMomentStart == 0)
                {
                    _staticSectorialMomentStart = GetStaticSectorialMoment(StartPoint);
                }

                return _staticSectorialMomentStart;
            }
        }

        public double StaticSectorialMomentEnd
        {
            get
            {
                if (_staticSectorialMomentEnd == 0)
                {
                    _staticSectorialMomentEnd = GetStaticSectorialMoment(EndPoint);
                }

                return _staticSectorialMomentEnd;
            }
        }

        // Results
        public List<object> SlendernessResults
        {
            // Result lists are handed out by reference. Callers may read or change them, and
            // ClearResults empties these same instances.
            get { return slendernessResults; }
        }

        public List<object> BucklingResults
        {
            get { return _bucklingResults; }
        }

        public List<object> BucklingInterMediateResults
        {
            get { return _bucklingIntermediateResults; }
        }

        public List<object> MainFrameBucklingResults
        {
            get { return _mainFrameBucklingResults; }
        }

        public List<object> MainFrameBucklingIntermediateResults
        {
            get { return _mainFrameBucklingIntermediateResults; }
        }

        public double MaxBucklingUtilisation
        {
            get { return _maxBucklingUtilisation; }
            // Set by the buckling checks that track the worst utilisation, and reset to 0 by
            // ClearResults.
            set { _maxBucklingUtilisation = value; }
        }

        public object MaxBucklingUtilisationRuleInterfaceObject
        {
            get { return _maxBucklingUtilisationRuleInterfaceObject; }
            set { _maxBucklingUtilisationRuleInterfaceObject = value; }
        }

        public double Test
        {
            get
            {
                // Fails when a stiffener span is also a slice because a slice is a stiffenerspan without stiffener
                // This line causes the error but is not the cause
                string panelId = Stiffener.Panel.Name;
                // This line is the cause (note it only happens for slices)
                string stiffenerId = _stiffenerSpan?.ScriptId ?? Stiffener.ScriptId;

                return 0.0;
            }
        }

        public object MaxBucklingUtilisationBucklingResultsObject
        {
            get { return this._maxBucklingUtilisationBucklingResultsObject; }
            set { _maxBucklingUtilisationBucklingResultsObject = value; }
        }

        public List<object> YieldingResults
        {
            get
            {
                return this._yieldingResults;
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
                return this._bowImpactResults;
            }
        }

        public List<object> BottomSlammingResults
        {
            get
            {
                return this._bottomSlammingResults;
            }
        }

        public List<object> PitchSlammingResults
        {
            get
            {
                return this._pitchSlammingResults;
            }
        }

        public List<object> WetDeckSlammingResults
        {
            get
            {
                return this._wetDeckSlammingResults;
            }
        }

        public List<object> CorrosionAdditionResults { get { return null; } }

        public List<object> MinThicknessResults
        {
            get
            {
                return _minThicknessResults;
            }
        }

        public List<object> PrescriptiveFatigueResults
        {
            get
            {
                return _prescriptiveFatigueResults;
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

        public bool IsInCargoHold
        {
            get
            {
                // Only the compartment on the stiffener's own side is checked. If no compartment
                // is found, the result is false.
                var existingCsisCompartment = this.GetCurrentCsisCompartment();
                if (existingCsisCompartment == null)
                {
                    return false;
                }

                var compartmentType = CompartmentsDSF.GetCSISCompartmentCSRType(existingCsisCompartment);

                if (compartmentType == (int)GALDALOR.Nauticus.Hull.Basis.CSRCompartmentTypeEnum.CargoHold)
                {
                    return true;
                }

                return false;
            }
        }

        public bool IsAtContainerHold
        {
            get
            {
                // True when either the stiffener's own side or the opposite side is a cellular
                // container hold.
                var existingCsisCompartment = this.GetCurrentCsisCompartment();

                if (existingCsisCompartment != null)
                {
                    var compartmentType = CompartmentsDSF.GetCSISCompartmentCSRType(existingCsisCompartment);
                    if (compartmentType == (int)CSRCompartmentTypeEnum.CellularContainerHold)
                    {
                        return true;
                    }
                }

                var existingAdjCsisCompartment = this.GetAdjacentCsisCompartment();

                if (existingAdjCsisCompartment != null)
                {
                    var compartmentType = CompartmentsDSF.GetCSISCompartmentCSRType(existingAdjCsisCompartment);
                    if (compartmentType == (int)CSRCompartmentTypeEnum.CellularContainerHold)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        public bool IsInForemostHold
        {
            get
            {
                // Main frames take the hold flag from their main-frame data, and are false when
                // that data is missing. Other members map the current compartment's hold number to
                // a cargo region once. They count as in the foremost hold only for the forward
                // region.
                bool inForemostHold = false;

                if (IsMainFrame)
                {
                    if (MainFrameData != null)
                    {
                        inForemostHold = MainFrameData.InHold1;
                    }
                }
                else
                {
                    if (this._cargoRegion == CargoRegionEnum.Undefined)
                    {
                        var existingCsisCompartment = this.GetCurrentCsisCompartment();
                        if (existingCsisCompartment != null)
                        {
                            var holdNo = CompartmentsDSF.GetCSISCompartmentHoldNo(existingCsisCompartment);

                            var hsrComps = new HSRFEMCommands_Compartments(this.prPanel.prCrossSection.CSISShip);
                            this._cargoRegion = hsrComps.GetCargoRegion(holdNo);
                        }
                    }

                    inForemostHold = this._cargoRegion == CargoRegionEnum.ForwardRegion;
                }

                return inForemostHold;
            }
        }

        public override bool IsWatertight
        {
            get
            {
                // Cached after the first check that reaches the panel. A missing panel returns
                // false without caching, so a later read can still succeed. The segment is looked
                // up at the LCP position, which needs LCP to be set.
                if (this._isWatertight == null || this._isWatertight == null)
                {
                    if (this.prPanel == null)
                    {
                        return false;
                    }
                    if (this.prPanel.Panel == null)
                    {
                        return false;
                    }

                    M.MSegment segment = this.prPanel.GetSegment(this.LCP.Position);
                    this._isWatertight = segment != null && PrUtils.IsSegmentWatertight(segment);
                }
                return (bool)this._isWatertight;
            }
        }

        public double Slope
        {
            get { return this._slope; }
        }

        public double PlateSlopeAngleInwardsAndUpwards
        {
            get { return _slopeAngleInwardsAndUpwards; }
        }

        public bool IsMainFrame
        {
            get
            {
                if (Stiffener == null)
                {
                    return false;
                }

                // Main-frame status comes only from the model element type.
                return Stiffener.ElementType == GALDALOR.Nauticus.Hull.CrossSection.MEnumLevel3Element.MFRAME;
            }
        }

        public double RequiredSectionModulusMainFrame
        {
            get { return _requiredSectionModulusMainFrame; }
            // Keeps the maximum of all values set. Example: setting 500 and then 300 leaves 500,
            // and nothing in this class lowers it again.
            set { _requiredSectionModulusMainFrame = Math.Max(_requiredSectionModulusMainFrame, value); }
        }

        public int MainFrameTrippingBrackets
        {
            get
            {
                if (MainFrameData == null)
                {
                    return 0;
                }

                return MainFrameData.TrippingBrackets;
            }
        }

        public bool IsTweenDeckFrame
        {
            get
            {
                if (Stiffener == null) { return false; }

                return Stiffener.ElementType == GALDALOR.Nauticus.Hull.CrossSection.MEnumLevel3Element.TDFRAME;
            }
        }

        public bool IsDeepGirder
        {
            get
            {
                if (Stiffener == null) { return false; }

                return Stiffener.ElementType == GALDALOR.Nauticus.Hull.CrossSection.MEnumLevel3Element.TGIRDER;
            }
        }

        public string IsDeepGirderAsString
        {
            get
            {
                if (!this.IsDeepGirder) return "No";
                else return "Yes";
            }
        }

        private M.MMainFrame MainFrameData
        {
            get
            {
                return Stiffener?.MainFrameData;
            }
        }

        public bool IsImmediatelyAbaftCollisionBulkhead
        {
            get
            {
                if (!this.IsMainFrame)
                {
                    return false;
                }

                if (MainFrameData == null)
                {
                    return false;
                }

                return MainFrameData.IsImmediatelyAbaftCollisionBulkhead;
            }
        }

        public int FrameDistFromCollBhd_n
        {
            get
            {
                // Members that are not main frames, and main frames without data, count as n = 1.
                if (!IsMainFrame) return 1;

                if (MainFrameData == null) return 1;

                return MainFrameData.FrameDistFromCollBhd;
            }
        }

        public double CorrosionAdditionUpperBracket
        {
            get
            {
                // Bracket corrosion additions apply to main frames only. An override from the
                // parent stiffener wins; otherwise the hull-girder main-frame value is used.
                // Missing references return 0 without caching, so the lookup repeats.
                if (!this.IsMainFrame)
                {
                    return 0;
                }

                if (this._corrosionAdditionUpperBracket <= 0)
                {
                    if (this.IsCorrosionAdditionUpperBracketOverridden)
                    {
                        this._corrosionAdditionUpperBracket = this.PrTrvStiffener.CorrosionAdditionUpperBracketOverrideValue;
                    }
                    else
                    {
                        if (!HasStiffenerReference())
                        {
                            return 0;
                        }

                        var hgTranStiff = this.GetHgAnalysisObject();
                        if (hgTranStiff?.HgMainFrame == null)
                        {
                            return 0;
                        }

                        this._corrosionAdditionUpperBracket = hgTranStiff.HgMainFrame.CorrosionAdditionUpperBracket;
                    }
                }

                return this._corrosionAdditionUpperBracket;
            }
        }

        public double CorrosionAdditionLowerBracket
        {
            get
            {
                if (!this.IsMainFrame)
                {
                    return 0;
                }

                if (this._corrosionAdditionLowerBracket <= 0)
                {
                    if (this.IsCorrosionAdditionLowerBracketOverridden)
                    {
                        this._corrosionAdditionLowerBracket = this.PrTrvStiffener.CorrosionAdditionLowerBracketOverrideValue;
                    }
                    else
                    {
                        if (!HasStiffenerReference())
                        {
                            return 0;
                        }

                        var hgTranStiff = this.GetHgAnalysisObject();
                        if (hgTranStiff?.HgMainFrame == null)
                        {
                            return 0;
                        }

                        this._corrosionAdditionLowerBracket = hgTranStiff.HgMainFrame.CorrosionAdditionLowerBracket;
                    }
                }

                return this._corrosionAdditionLowerBracket;
            }
        }

        public bool IsCorrosionAdditionWebOverridden
        {
            // Each override flag is false when there is no parent stiffener, so the getters above
            // then fall back to computed values.
            get { return this.PrTrvStiffener != null && this.PrTrvStiffener.IsCorrosionAdditionWebOverridden; }
        }
        public bool IsCorrosionAdditionFlangeOverridden
        {
            get { return this.PrTrvStiffener != null && this.PrTrvStiffener.IsCorrosionAdditionFlangeOverridden; }
        }
        public bool IsCorrosionAdditionUpperBracketOverridden
        {
            get { return this.PrTrvStiffener != null && this.PrTrvStiffener.IsCorrosionAdditionUpperBracketOverridden; }
        }
        public bool IsCorrosionAdditionLowerBracketOverridden
        {
            get { return this.PrTrvStiffener != null && this.PrTrvStiffener.IsCorrosionAdditionLowerBracketOverridden; }
        }

        public double WebThicknessUpperBracket
        {
            get
            {
                // Bracket dimensions exist only on main frames that have main-frame data. In all
                // other cases they are 0.
                if (!IsMainFrame)
                {
                    return 0.0;
                }

                if (MainFrameData == null)
                {
                    return 0.0;
                }

                return MainFrameData.Twb1;
            }
        }

        public double WebThicknessUpperBracketNet
        {
            get
            {
                if (!IsMainFrame)
                {
                    return 0.0;
                }

                if (MainFrameData == null)
                {
                    return 0.0;
                }

                // Net thickness is the gross value minus the upper bracket corrosion addition,
                // floored at 0. Example: Twb1 12 with an addition of 3.5 gives 8.5, and an
                // addition above 12 gives 0.
                return Math.Max((MainFrameData.Twb1 - CorrosionAdditionUpperBracket), 0.0);
            }
        }

        public double WebThicknessLowerBracket
        {
            get
            {
                if (!IsMainFrame)
                {
                    return 0.0;
                }

                if (MainFrameData == null)
                {
                    return 0.0;
                }

                return MainFrameData.Twb2;
            }
        }

        public double WebThicknessLowerBracketNet
        {
            get
            {
                if (!IsMainFrame)
                {
                    return 0.0;
                }

                if (MainFrameData == null)
                {
                    return 0.0;
                }

                return Math.Max((MainFrameData.Twb2 - CorrosionAdditionLowerBracket), 0.0);
            }
        }

        public double FlangeThicknessUpperBracket
        {
            get
            {
                if (!IsMainFrame)
                {
                    return 0.0;
                }

                if (MainFrameData == null)
                {
                    return 0.0;
                }

                return MainFrameData.Tfb1;
            }
        }

        public double FlangeThicknessUpperBracketNet
        {
            get
            {
                if (!IsMainFrame)
                {
                    return 0.0;
                }

                if (MainFrameData == null)
                {
                    return 0.0;
                }

                return Math.Max((MainFrameData.Tfb1 - this.CorrosionAdditionUpperBracket), 0.0);
            }
        }

        public double FlangeThicknessLowerBracket
        {
            get
            {
                if (!IsMainFrame)
                {
                    return 0.0;
                }

                if (MainFrameData == null)
                {
                    return 0.0;
                }

                return MainFrameData.Tfb2;
            }
        }

        public double FlangeThicknessLowerBracketNet
        {
            get
            {
                if (!IsMainFrame)
                {
                    return 0.0;
                }

                if (MainFrameData == null)
                {
                    return 0.0;
                }

                return Math.Max((MainFrameData.Tfb2 - this.CorrosionAdditionLowerBracket), 0.0);
            }
        }

        public double FlangeBreadthUpperBracket
        {
            get
            {
                if (!IsMainFrame)
                {
                    return 0.0;
                }

                if (MainFrameData == null)
                {
                    return 0.0;
                }

                return MainFrameData.Hfb1;
            }
        }

        public double FlangeBreadthUpperBracketNet
        {
            get
            {
                if (!IsMainFrame)
                {
                    return 0.0;
                }

                if (MainFrameData == null)
                {
                    return 0.0;
                }

                // The breadth is reduced by the same single bracket corrosion addition and floored
                // at 0.
                return Math.Max((MainFrameData.Hfb1 - this.CorrosionAdditionUpperBracket), 0.0);
            }
        }

        public double FlangeBreadthLowerBracket
        {
            get
            {
                if (!IsMainFrame)
                {
                    return 0.0;
                }

                if (MainFrameData == null)
                {
                    return 0.0;
                }

                return MainFrameData.Hfb2;
            }
        }

        public double FlangeBreadthLowerBracketNet
        {
            get
            {
                if (!IsMainFrame)
                {
                    return 0.0;
                }

                if (MainFrameData == null)
                {
                    return 0.0;
                }

                return Math.Max((MainFrameData.Hfb2 - this.CorrosionAdditionLowerBracket), 0.0);
            }
        }

        public double ArmLengthShorterUpperBracket
        {
            get
            {
                if (!IsMainFrame)
                {
                    return 0.0;
                }

                if (MainFrameData == null)
                {
                    return 0.0;
                }

                // The shorter arm is lbWithoutSoftToe1 and the longer arm is Lb1. The lower
                // bracket uses the matching values ending in 2.
                return MainFrameData.lbWithoutSoftToe1;
            }
        }

        public double ArmLengthLongerUpperBracket
        {
            get
            {
                if (!IsMainFrame)
                {
                    return 0.0;
                }

                if (MainFrameData == null)
                {
                    return 0.0;
                }

                return MainFrameData.Lb1;
            }
        }
        public double ArmLengthShorterLowerBracket
        {
            get
            {
                if (!IsMainFrame)
                {
                    return 0.0;
                }

                if (MainFrameData == null)
                {
                    return 0.0;
                }

                return MainFrameData.lbWithoutSoftToe2;
            }
        }

        public double ArmLengthLongerLowerBracket
        {
            get
            {
                if (!IsMainFrame)
                {
                    return 0.0;
                }

                if (MainFrameData == null)
                {
                    return 0.0;
                }

                return MainFrameData.Lb2;
            }
        }

        public double LengthUpperBracket
        {
            get
            {
                if (!IsMainFrame)
                {
                    return 0.0;
                }

                if (MainFrameData == null)
                {
                    return 0.0;
                }

                return MainFrameData.tb1;
            }
        }

        public double LengthLowerBracket
        {
            get
            {
                if (!IsMainFrame)
                {
                    return 0.0;
                }

                if (MainFrameData == null)
                {
                    return 0.0;
                }

                return MainFrameData.tb2;
            }
        }

        public bool FBnoHullGirderBending
        {
            get
            {
                // True for every flat bar, wherever it is placed.
                return this.StiffenerType == StiffenerTypeEnum.FlatBar;
            }
        }

        public bool FBisStrengtheningHatchCoamingOrCover
        {
            get
            {
                // Only flat bars placed in other, tank boundary, superstructure or bulwark
                // structure qualify.
                return this.StiffenerType == StiffenerTypeEnum.FlatBar &&
                       (Level1Position == MEnumLevel1.STRUCTURE_OTHER ||
                        Level1Position == MEnumLevel1.STRUCTURE_TANK_BOUNDARY ||
                        Level1Position == MEnumLevel1.STRUCTURE_SUPERSTRUCTURE ||
                        Level1Position == MEnumLevel1.STRUCTURE_BULWARK);
            }
        }

        public bool FBbottomGirderSpecialSlendernessReq
        {
            get
            {
                return false;
            }
        }
            
        public double MaterialFactorUpperBracket
        {
            get
            {
                if (!IsMainFrame) return 0;

                if (!this.HasStiffenerReference())
                {
                    return 0;
                }

                // The upper bracket factor reads KstressEnd2 and the lower bracket factor reads
                // Kstress. Each comes from the span when one exists, otherwise from the stiffener.
                return this._stiffenerSpan?.KstressEnd2 ?? Stiffener.KstressEnd2;
            }
        }

        public double MaterialFactorLowerBracket
        {
            get
            {
                if (!IsMainFrame) return 0;

                if (!this.HasStiffenerReference())
                {
                    return 0;
                }

                return this._stiffenerSpan?.Kstress ?? Stiffener.Kstress;
            }
        }

        public double WebDepthUpperBracket
        {
            get
            {
                // Unlike the bracket getters above, these main-frame values are returned whenever
                // main-frame data exists, without checking IsMainFrame.
                if (MainFrameData == null) return 0;
                else return MainFrameData.Hwb1;
            }
        }

        public double WebDepthLowerBracket
        {
            get
            {
                if (MainFrameData == null) return 0;
                else return MainFrameData.Hwb2;
            }
        }

        public bool IsNextToBhd
        {
            get
            {
                if (MainFrameData == null) return false;
                else return MainFrameData.NextToBhd;
            }
        }

        public double WebHeightOfAdjacentFrame
        {
            get
            {
                if (MainFrameData == null) return 0;
                else return MainFrameData.HWebAdjFrame;
            }
        }

        public bool SymmetricalFlange
        {
            get
            {
                // Defaults to symmetric, so flat bars, T-bars and U-profiles count as symmetric.
                // Angles, L2 and user-defined profiles do not. Bulbs are symmetric only for the
                // two-sided and double-bulb library types.
                if (Stiffener == null) { return true; }

                bool symmetricalFlange = true;

                if (this.StiffenerType == StiffenerTypeEnum.RolledAngles || this.StiffenerType == StiffenerTypeEnum.L2Profile
                   || this.StiffenerType == StiffenerTypeEnum.UserDefined)
                {
                    symmetricalFlange = false;
                }

                else if (this.StiffenerType == StiffenerTypeEnum.Bulb)
                {
                    symmetricalFlange = StiffenerProperties.StType == (int)GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel.ProfileType.Dp2SidedBulb
                                        || StiffenerProperties.StType == (int)GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel.ProfileType.RussianDoubleBulb;
                }

                return symmetricalFlange;
            }
        }

        /// <summary>
        /// Returns the bool saying wether the transverse stiffener span is a primary support member
        /// </summary>
        public bool IsPrimarySupportMember
        {
            get
            {
                // Classification uses the position codes that CalculatePositionCodes set at
                // construction.
                return PrUtils.IsPrimarySupportMember(Level1Position, Level2Position);
            }
        }

        public override double MaxY
        {
            get
            {
                // The bounding values are computed once from StartPoint and EndPoint and never
                // refreshed, so they keep the geometry seen at the first read.
                if (this._maxY == null || this._maxY == null)
                {
                    this._maxY = Math.Max(StartPoint.Y, EndPoint.Y);
                }

                return (double)this._maxY;
            }
        }

        public override double MinY
        {
            get
            {
                if (this._minY == null || this._minY == null)
                {
                    this._minY = Math.Min(StartPoint.Y, EndPoint.Y);
                }

                return (double)this._minY;
            }
        }

        public override double MaxZ
        {
            get
            {
                if (this._maxZ == null || this._maxZ == null)
                {
                    this._maxZ = Math.Max(StartPoint.Z, EndPoint.Z);
                }

                return (double)this._maxZ;
            }
        }

        public override double MinZ
        {
            get
            {
                if (this._minZ == null || this._minZ == null)
                {
                    this._minZ = Math.Min(StartPoint.Z, EndPoint.Z);
                }

                return (double)this._minZ;
            }
        }

        public double MaterialFactor
        {
            get
            {
                // Only valid for ships whose data passes Is1A1; for any other ship this throws.
                if (!this.prPanel.prCrossSection.CSISShip.ShipData.Is1A1())
                {
                    throw new Exception("Trv.Stiffener MaterialFactor kan only be used for MELVENIX 1A1 vessels.");
                }

                if (this._materialFactor < 1)
                {
                    string stiffenerName = _stiffenerSpan?.Name ?? Stiffener.Name;
                    Console.WriteLine("Warning: The Trv stiffener {0}'s material factor f1 is less than 1 due to earlier CSRH calculations. \nPlease open the cross section in Section Scantlings and save it there before new calculations.", stiffenerName);
                    this.prPanel.prCrossSection.Messages.AddWarning("The Trv.Stiffener MaterialFactor f1 is less than 1 due to earlier CSRH calculations. \nPlease open the cross section in Section Scantlings and save it there before new calculations.", "");
                }

                return this._materialFactor;
            }
        }

        #endregion

        /// <summary>
        /// Used by scantling functionality on LCP (projecting) on the panel...
        /// Will be phased out later..
        /// LCP is on the midpart of the stiffener
        /// </summary>
        /// <returns> CSIS Compartment </returns>
        public override CCompartment GetCurrentCsisCompartment()
        {
            // Note that this is used in a lot of places, and is both cached and used to set fields..
            // So clear all usages before clearing.

            if (this._currentCsisCompartment == null)
            {
                // Reset before each uncached lookup, so the flag describes the latest attempt.
                this._currentCompartmentIsUnMapped = false;

                // No panel, can't continue
                if (this.Stiffener?.Panel == null)
                {
                    return null;
                }
                // Clamps the LCP curve position to at least 1 inside each end of the span.
                // Example: for a span curve from 1000 to 4000 with the LCP at 4000, the lookup
                // uses 3999.
                var deltaphi = this._curveLengthAtStart;
                var curveLength = this._curveLengthAtEnd;

                // Avoid indexoutofrangeexception
                // These conditions should not occur, but means that some of the stiffeners have LCP = EndPoint or StartPoint
                // So lenStart or lenEnd is very close, which will either mean a assert error or an index out of range error
                var lcpPosLenphi = this.Stiffener.Panel.curLen(LCP.Position);
                lcpPosLenphi = Math.Max(lcpPosLenphi, deltaphi + 1.0);
                lcpPosLenphi = Math.Min(lcpPosLenphi, curveLength - 1.0);

                var compId = -1;

                // The current compartment is the one on the stiffener's own panel side;
                // GetAdjacentCsisCompartment asks the opposite side.
                if (Stiffener.PanelSide == M.MEnumSegmentSide.MRight)
                {
                    compId = Stiffener.Panel.GetRightCsisCompartmentId(lcpPosLenphi);
                }
                else if (Stiffener.PanelSide == M.MEnumSegmentSide.MLeft)
                {
                    compId = Stiffener.Panel.GetLeftCsisCompartmentId(lcpPosLenphi);
                }

                // -2 : Is virtual CSIS compartment id, according to some mapping info, see cs_cmpids.cpp, Ansys/SESAM hand code the "stored" IDs
                if (compId >= 0)
                {
                    // Non-negative ids are resolved in the CSIS compartment data set and cached.
                    // An id of -2 only sets the unmapped flag, and any other id leaves the
                    // compartment null and uncached.
                    this._currentCsisCompartment = CompartmentsDSF.GetCompartmentByCCompartment_Id(this.prPanel.prCrossSection.CSISShip.CompAndLoads.DataSet, compId);
                }
                else if (compId == -2)
                {
                    this._currentCompartmentIsUnMapped = true;
                }
            }
            return this._currentCsisCompartment;
        }

        public override CCompartment GetAdjacentCsisCompartment()
        {
            if (this._adjacentCsisCompartment == null)
            {
                this._adjacentCompartmentIsUnMapped = false;

                // No panel, can't continue
                if (this.Stiffener?.Panel == null)
                {
                    return null;
                }

                // This should in theory not be the LCP point as
                // regardless of placement it should be nice with a little distance to every side for the adjacent comps..

                // One approach is to use the edges as a point of reference, e.g. the middle arc length of the panel,
                // then subtract some arc length from the edges, to make sure you are inside the panel.
                // This is more or less what is done in creating the LCP points..

                var deltaPhi = this._curveLengthAtStart;
                var curveLength = this._curveLengthAtEnd;

                // Uses the same clamped LCP position as the current-side lookup, so both
                // compartments are sampled at one point on the panel curve.
                var lcpPosLenphi = this.Stiffener.Panel.curLen(LCP.Position);
                lcpPosLenphi = Math.Max(lcpPosLenphi, deltaPhi + 1.0);
                lcpPosLenphi = Math.Min(lcpPosLenphi, curveLength - 1.0);

                var compId = -1;

                // Sides are swapped relative to GetCurrentCsisCompartment: a right-side stiffener
                // reads the left compartment, and a left-side stiffener reads the right one.
                if (this.Stiffener.PanelSide == M.MEnumSegmentSide.MRight)
                {
                    compId = this.Stiffener.Panel.GetLeftCsisCompartmentId(lcpPosLenphi);
                }
                else if (Stiffener.PanelSide == M.MEnumSegmentSide.MLeft)
                {
                    compId = this.Stiffener.Panel.GetRightCsisCompartmentId(lcpPosLenphi);
                }

                // -2 : Is virtual CSIS compartment id, according to some mapping info, see cs_cmpids.cpp, Ansys/SESAM hand code the "stored" IDs
                if (compId >= 0)
                {
                    this._adjacentCsisCompartment = CompartmentsDSF.GetCompartmentByCCompartment_Id(this.prPanel.prCrossSection.CSISShip.CompAndLoads.DataSet,
                                                                                compId);
                }
                else if (compId == -2)
                {
                    this._adjacentCompartmentIsUnMapped = true;
                }
            }
            return this._adjacentCsisCompartment;
        }

        protected override bool IsCurrentCompartmentRightCompartment
        {
            get
            {
                // Only a right-side stiffener reports true; left-side and any other side give
                // false.
                return this.Stiffener.PanelSide == M.MEnumSegmentSide.MRight;
            }
        }

        public string GetCompartmentName(CCompartment curComp)
        {
            return PcCompartmentHelper.GetCompartmentName(curComp);
        }

        public string GetCompartmentTypeAsString(CSRCompartmentTypeEnum compType)
        {
            return PcCompartmentHelper.GetCompartmentTypeAsString(compType);
        }

        public override bool IsCurrentCompartmentUnMapped()
        {
            // Reflects the last GetCurrentCsisCompartment lookup, and stays false until that
            // method has run.
            return this._currentCompartmentIsUnMapped;
        }

        public override bool IsAdjacentCompartmentUnMapped()
        {
            return this._adjacentCompartmentIsUnMapped;
        }

        /// <summary>
        /// Returns the vessel area based on the compartment numbes on both midsides
        /// </summary>
        public VesselAreaEnum GetVesselArea()
        {
            // Undefined when no current compartment is found.
            var currentVesselArea = VesselAreaEnum.Undefined;

            var currentCompartment = this.GetCurrentCsisCompartment();
            if (currentCompartment != null)
            {
                currentVesselArea = (VesselAreaEnum)CompartmentsDSF.GetCSISCompartmentVesselArea(currentCompartment);
            }

            return currentVesselArea;
        }

        /// <summary>
        /// Return the point at the middle of the stiffener
        /// </summary>
        public M.MPoint GetPointAtMiddleLength()
        {
            // This function is used often, but only to call curnewpoint, so we could get by only saving length for instance...

            if (this.prPanel?.Panel == null) return null;

            int intError = 0;
            var point = new M.MPoint();
            // Evaluates the panel curve from its start node at the mean of the span's start and
            // end curve distances. Example: 1000 and 5000 place the point at 3000.
            this.prPanel.Panel.curNewPoint(this.prPanel.Panel.StartNode ,(this._curveLengthAtStart + this._curveLengthAtEnd) / 2.0, M.MEnumDistRef.DISTCURVE, point, ref intError);
            return point;
        }

        public M.MPoint GetPointAtMiddleLengthOfFullSpan()
        {
            if (this.prPanel?.Panel == null) return null;

            int intError = 0;
            var point = new M.MPoint();
            // Same as GetPointAtMiddleLength, but uses the full-span distances, which differ when
            // the span is part of a longer stiffener.
            this.prPanel.Panel.curNewPoint(this.prPanel.Panel.StartNode, (this._curveLengthAtStartFullSpan + this._curveLengthAtEndFullSpan) / 2.0, M.MEnumDistRef.DISTCURVE, point, ref intError);
            return point;
        }

        private void CalculatePositionCodes()
        {
            if (this.prPanel == null) return;

            // Position codes come from the panel for the span's curve interval. Both
            // Level1Position and Level2Position stay unchanged when there is no panel.
            prPanel.CalculatePositionCodes(this._curveLengthAtStart, this._curveLengthAtEnd,
                out MEnumLevel1 level1, out MEnumLevel2 level2, out bool isOutOfPanel);

            Level1Position = level1;
            Level2Position = level2;
        }

        #region Calculated properties

        /// <summary>
        /// Calculate from web height, web thickness and flange
        /// </summary>
        public double CalculateActualSectionModulusLB(double corrosionAddition, double plateNettoThickness, double plateEffWidth)
        {
            // Section modulus of the lower bracket cross-section, built as a library profile. It
            // is 0 for members that are not main frames.
            if (!this.IsMainFrame) return 0;

            // 'Handling of fixed brackets, web height can be greater than given in the brackets -> use true height
            double actualWebHeight;

            // When the bracket web depth already exceeds the profile web height, it is used
            // directly. Otherwise the depth is derived from the hopper geometry and written back
            // into MainFrameData.Hwb2, which changes WebDepthLowerBracket for later reads.
            if (this.WebDepthLowerBracket > this.WebHeight)
            {
                actualWebHeight = this.WebDepthLowerBracket + this.FlangeThicknessLowerBracket;
            }
            else
            {
                var hopperWebHeight = this.GetMainFrameLBHeightAtHopperTop();
                actualWebHeight = hopperWebHeight + this.FlangeThicknessLowerBracket;
                if (this.MainFrameData != null)
                {
                    this.MainFrameData.Hwb2 = hopperWebHeight;
                }
            }
            var basicDimension = new IdentificationData((ProfileType)StiffenerProperties.StType, StiffenerProperties.RussianCode, actualWebHeight,
                                                        this.FlangeBreadthLowerBracket, this.WebThicknessLowerBracket, this.FlangeThicknessLowerBracket);

            var stiffenerIn = GetStiffenerFromLibrary(basicDimension);

            stiffenerIn.WebSlopeAngleInDegrees = this.AngleBetweenWebAndPlate;
            stiffenerIn.FlangeToWebAngleInDegrees = FlangeToWebAngleInDegrees;
            stiffenerIn.CorrosionAdditionFlangeInMilliMeter = corrosionAddition;
            stiffenerIn.CorrosionAdditionWebInMilliMeter = corrosionAddition;
            // The given net plate thickness is passed as the gross thickness with a zero plate
            // corrosion addition, so the library uses it unchanged.
            stiffenerIn.PlateBruttoThicknessInMilliMeter = plateNettoThickness;
            stiffenerIn.CorrosionAdditionPlateInMilliMeter = 0.0;
            stiffenerIn.PlateEffectiveWidthInMilliMeter = plateEffWidth;

            var result = stiffenerIn.ResultsFromCalculation;
            // Both library moduli are scaled by 1,000,000 and the smaller one governs. Example:
            // top 0.0012 and bottom 0.0009 give 900.
            var wyTopInMm3 = result.WyTopInMeter3 * 1000.0 * 1000.0;
            var wyBotInMm3 = result.WyBotInMeter3 * 1000.0 * 1000.0;

            return Math.Min(wyTopInMm3, wyBotInMm3);
        }

        /// <summary>
        /// Mirror of the lower bracket calculation for the upper bracket. It uses the top wing
        /// geometry and writes the derived depth into MainFrameData.Hwb1.
        /// </summary>
        public double CalculateActualSectionModulusUB(double corrosionAddition, double plateNettoThickness, double plateEffWidth)
        {
            if (!this.IsMainFrame) return 0;

            double actualWebHeight;
            if (this.WebDepthUpperBracket > this.WebHeight)
            {
                actualWebHeight = this.WebDepthUpperBracket + this.FlangeThicknessUpperBracket;
            }
            else
            {
                var wingWebHeight = this.GetMainFrameUBHeightAtTopsideBottom();
                actualWebHeight = wingWebHeight + this.FlangeThicknessUpperBracket;
                if (this.MainFrameData != null)
                {
                    this.MainFrameData.Hwb1 = wingWebHeight;
                }
            }
            var basicDimension1 = new IdentificationData((ProfileType)StiffenerProperties.StType, StiffenerProperties.RussianCode, actualWebHeight,
                                                         this.FlangeBreadthUpperBracket, this.WebThicknessUpperBracket, this.FlangeThicknessUpperBracket);

            var stiffenerIn = Library.GetProfile(basicDimension1);

            stiffenerIn.WebSlopeAngleInDegrees = this.AngleBetweenWebAndPlate;
            stiffenerIn.FlangeToWebAngleInDegrees = FlangeToWebAngleInDegrees;
            stiffenerIn.CorrosionAdditionFlangeInMilliMeter = corrosionAddition;
            stiffenerIn.CorrosionAdditionWebInMilliMeter = corrosionAddition;
            stiffenerIn.PlateBruttoThicknessInMilliMeter = plateNettoThickness;
            stiffenerIn.CorrosionAdditionPlateInMilliMeter = 0.0;
            stiffenerIn.PlateEffectiveWidthInMilliMeter = plateEffWidth;

            var result = stiffenerIn.ResultsFromCalculation;
            var wyTopInMm3 = result.WyTopInMeter3 * 1000.0 * 1000.0;
            var wyBotInMm3 = result.WyBotInMeter3 * 1000.0 * 1000.0;

            return Math.Min(wyTopInMm3, wyBotInMm3);
        }

        /// <summary>
        /// Gets UnitWarping for a position, typically Start or End of stiffener
        /// </summary>
        private double GetUnitWarping(M.MPoint pos)
        {
            // Returns 0 when the point, stiffener or panel is missing. Otherwise the panel
            // evaluates warping at pos relative to this member's start and end points.
            if (pos == null) { return 0; }

            if (this.Stiffener == null) { return 0; }

            if (this.prPanel == null) { return 0; }

            prPanel.GetUnitWarping(pos, StartPoint, EndPoint, out double unitWarping);

            return unitWarping;
        }

        /// <summary>
        /// Gets Static Sectorial Moments for a position, typically Start or End of stiffener
        /// </summary>
        private double GetStaticSectorialMoment(M.MPoint pos)
        {
            if (pos == null) { return 0; }

            if (this.Stiffener == null) { return 0; }

            if (this.prPanel == null) { return 0; }

            prPanel.GetStaticSectorialMoment(pos, StartPoint, EndPoint, out double staticSectorialMoment);

            return staticSectorialMoment;
        }

        #endregion Calculated properties

        /// <summary>
        /// Null results are ignored by every Add method here, so the lists only ever hold non-null
        /// objects.
        /// </summary>
        public void AddBucklingResult(object result)
        {
            if (result != null)
            {
                this._bucklingResults.Add(result);
            }
        }

        public void AddBucklingIntermediateResult(object result)
        {
            if (result != null)
            {
                this._bucklingIntermediateResults.Add(result);
            }
        }

        public void AddMainFrameBucklingResult(object result)
        {
            if (result != null)
            {
                this._mainFrameBucklingResults.Add(result);
            }
        }

        public void AddMainFrameBucklingIntermediateResult(object result)
        {
            if (result != null)
            {
                this._mainFrameBucklingIntermediateResults.Add(result);
            }
        }

        public void AddYieldingResult(object result)
        {
            if (result != null)
            {
                this._yieldingResults.Add(result);
            }
        }

        public void AddMainFrameYieldingResult(object result)
        {
            if (result != null)
            {
                this._mainFrameYieldingResults.Add(result);
            }
        }

        public void AddMainFrameBracketYieldingResult(object result)
        {
            if (result != null)
            {
                this._mainFrameBracketYieldingResults.Add(result);
            }
        }

        public void AddCorrosionAdditionResult(object result)
        {
        }

        public void AddMinThicknessResult(object result)
        {
            if (result != null)
            {
                this._minThicknessResults.Add(result);
            }
        }

        public void AddPrescriptiveFatigueResult(object result)
        {
            if (result != null)
            {
                this._prescriptiveFatigueResults.Add(result);
            }
        }

        public void AddIceClassResult(object result)
        {
            if (result != null)
            {
                this._iceClassResults.Add(result);
            }
        }

        public void AddWeldingResult(object result)
        {
            if (result != null)
            {
                this._weldingResults.Add(result);
            }
        }

        public void AddBowImpactResult(object result)
        {
            if (result != null)
            {
                this._bowImpactResults.Add(result);
            }
        }

        public void AddPitchSlammingResult(object result)
        {
            if (result != null)
            {
                this._pitchSlammingResults.Add(result);
            }
        }

        public void AddWetDeckSlammingResult(object result)
        {
            if (result != null)
            {
                this._wetDeckSlammingResults.Add(result);
            }
        }

        public void AddBottomSlammingResult(object result)
        {
            if (result != null)
            {
                this._bottomSlammingResults.Add(result);
            }
        }

        /// <summary>
        /// Clears all the results: slenderness, buckling, yielding, fatigue..
        /// </summary>
        public override void ClearResults()
        {
            // Base results are always cleared. During a cross-section iteration, only members
            // flagged by CalculateThisStiffener lose their lists; outside an iteration every
            // member is cleared. This needs prPanel and its cross section.
            base.ClearResults();

            var doClear = true;
            if (this.prPanel.prCrossSection.IsIteration)
            {
                // Only iteration to calc bracket scantlings
                doClear = this.CalculateThisStiffener;
            }
            else
            {
                // Clear all for new calcs
                doClear = true;
            }

            if (doClear)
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
                _prescriptiveFatigueResults.Clear();
                _iceClassResults.Clear();
                _weldingResults.Clear();
                _bowImpactResults.Clear();
                _pitchSlammingResults.Clear();
                _bottomSlammingResults.Clear();
                _wetDeckSlammingResults.Clear();
                // The buckling summary fields are reset together with the lists.
                // RequiredSectionModulusMainFrame and the load point pressures are left untouched.
                _maxBucklingUtilisation = 0.0;
                _maxBucklingUtilisationRuleInterfaceObject = null;
                _maxBucklingUtilisationBucklingResultsObject = null;
            }
        }

        public void ResetLCPPressures()
        {
            // Does nothing until CreateCapacityModel has built the list.
            if (this._LCPList == null)
            {
                return;
            }

            foreach (var lcp in this._LCPList)
            {
                lcp.ResetPresures();
            }
        }

        #region Main Frame Calculations

        /// <summary>
        /// Derives the lower bracket web height at the hopper top from the bracket arms and the
        /// hopper slope. Missing bracket dimensions only add a warning, and the calculation
        /// continues with them.
        /// </summary>
        private double GetMainFrameLBHeightAtHopperTop()
        {
            if (!this.IsMainFrame) { return 0; }

            if (Stiffener == null) { return 0; }

            if (this.prPanel == null) { return 0; }

            if (this.prPanel.prCrossSection == null) { return 0; }

            double shorterArm = this.ArmLengthShorterLowerBracket;
            double length = this.LengthLowerBracket;

            if (shorterArm <= 0 || length <= 0)
            {
                this.prPanel.prCrossSection.Messages.AddWarning("Main frame lower bracket dimensions are not set.", "");
            }

            this.prPanel.prCrossSection.GetHopperStartPoint(out double y1, out double z1);
            var hopperTop = new Vector(0, y1, z1);

            this.prPanel.prCrossSection.GetHopperEndPoint(out double y2, out double z2);
            var hopperEndPoint = new Vector(0, y2, z2);

            // A unit direction built from the hopper end and start points, scaled by the shorter
            // arm, gives a point on the slope measured from the hopper end.
            var wingEndToHopperTop = new Vector(hopperEndPoint, hopperTop);
            wingEndToHopperTop.unit();
            wingEndToHopperTop.scale(shorterArm);

            var shorterArmPoint = new Vector();
            shorterArmPoint.copy(hopperEndPoint);
            shorterArmPoint.add(wingEndToHopperTop);

            var longerArmPoint = new Vector();
            longerArmPoint.copy(hopperEndPoint);
            // The longer arm point is shifted from the hopper end by minus the profile web height
            // in Y and by the bracket length in Z.
            longerArmPoint.add(0, -(this.Height - this.FlangeThickness), length);

            var hopperSlopeLineD = new LineD(new PointD(shorterArmPoint.y, shorterArmPoint.z), new PointD(longerArmPoint.y, longerArmPoint.z));
            // The bracket line is intersected with a horizontal line at the hopper end height
            // spanning ±9.999e100 in Y. The height is the Y distance from the hopper end to that
            // crossing, or 0 when no intersection is returned.
            var horizontalLineD = new LineD(new PointD(-9.999e100, hopperEndPoint.z), new PointD(9.999e100, hopperEndPoint.z));
            var hopperMainFrameHeight = 0.0;
            var intersectPoint = hopperSlopeLineD.Intersection(horizontalLineD);
            if (intersectPoint != null)
            {
                hopperMainFrameHeight = Math.Abs(hopperEndPoint.y - intersectPoint.Y);
            }

            return hopperMainFrameHeight;
        }

        /// <summary>
        /// For t he lower bracket, returns the angle between the web and the hopper slope
        /// </summary>
        public double GetMainFrameLBConnectionAngle()
        {
            // Assumes the hopperSlope to have inner skin on y-axis
            if (!this.IsMainFrame) { return 0; }

            if (Stiffener == null) { return 0; }

            if (this.prPanel == null) { return 0; }

            if (this.prPanel.prCrossSection == null) { return 0; }

            this.prPanel.prCrossSection.GetHopperStartPoint(out double y1, out double z1);
            var hopperTop = new Vector(0, y1, z1);

            this.prPanel.prCrossSection.GetHopperEndPoint(out double y2, out double z2);
            var hopperEndPoint = new Vector(0, y2, z2);
            var wingEndToHopperTop = new Vector(hopperEndPoint, hopperTop);

            var vertical = new Vector(0, 0, -1);

            // Angle between the hopper vector and a downward vertical.
            return wingEndToHopperTop.angle(vertical);
        }

        /// <summary>
        /// Upper bracket counterpart. It uses the top wing points, the shorter upper arm along the
        /// wing slope, and a longer arm point shifted by minus the web height in Y and down by the
        /// bracket length in Z.
        /// </summary>
        private double GetMainFrameUBHeightAtTopsideBottom()
        {
            if (!this.IsMainFrame) { return 0; }

            if (Stiffener == null) { return 0; }

            if (this.prPanel == null) { return 0; }

            if (this.prPanel.prCrossSection == null) { return 0; }

            double shorterArm = this.ArmLengthShorterUpperBracket;
            double length = this.LengthUpperBracket;
            if (shorterArm <= 0 || length <= 0)
            {
                this.prPanel.prCrossSection.Messages.AddWarning("Main frame upper bracket dimensions are not set.", "");
            }

            // GetTopWingData gives two point pairs, and the second pair, topside, is the origin
            // for both arm points.
            this.prPanel.prCrossSection.GetTopWingData(out double y1, out double z1, out double topY, out double topZ);
            var topside = new Vector(0, topY, topZ);
            var topStart = new Vector(0, y1, z1);

            var wingStartToTopSide = new Vector(topside, topStart);
            wingStartToTopSide.unit();
            wingStartToTopSide.scale(shorterArm);

            var shorterArmPoint = new Vector();
            shorterArmPoint.copy(topside);
            shorterArmPoint.add(wingStartToTopSide);

            var longerArmPoint = new Vector();
            longerArmPoint.copy(topside);
            longerArmPoint.add(0, -(this.Height - this.FlangeThickness), -length);

            var topSlopeLineD = new LineD(new PointD(shorterArmPoint.y, shorterArmPoint.z), new PointD(longerArmPoint.y, longerArmPoint.z));
            // The bracket line is intersected with the horizontal line at the topside height; no
            // intersection gives 0.
            var horizontalLineD = new LineD(new PointD(-9.999e100, topside.z), new PointD(9.999e100, topside.z));
            double topWingHeight = 0.0;
            var intersectPoint = topSlopeLineD.Intersection(horizontalLineD);
            if (intersectPoint != null)
            {
                topWingHeight = Math.Abs(topside.y - intersectPoint.Y);
            }

            return topWingHeight;
        }

        /// <summary>
        /// For the upper bracket, returns the angle between the web and the top wing
        /// </summary>
        public double GetMainFrameUBConnectionAngle()
        {
            // Assumes the hopperSlope to have inner skin on y-axis
            if (!this.IsMainFrame) { return 0; }

            if (Stiffener == null) { return 0; }

            if (this.prPanel == null) { return 0; }

            if (this.prPanel.prCrossSection == null) { return 0; }

            this.prPanel.prCrossSection.GetTopWingData(out double topY, out double topZ, out double y2, out double z2);
            var topSide = new Vector(0, y2, z2);
            var topWing = new Vector(0, topY, topZ);
            var wingStartToTopSide = new Vector(topSide, topWing);

            var vertical = new Vector(0, 0, 1);

            // Angle between the wing vector and an upward vertical.
            return wingStartToTopSide.angle(vertical);
        }

        #endregion

        /// <summary>
        /// Calculates what for instance main frame scantlings (WTH LB UB) that we have inputted corresponds to
        /// Compare with input from s11 for given stiffeners
        /// </summary>
        public double GetOverlapLength(M.MPoint sp, M.MPoint ep)
        {
            // Overlap, in panel curve length, between the given segment and this member's
            // start-to-end interval.
            double sh1 = prPanel.Panel.curLen(sp);
            double sh2 = prPanel.Panel.curLen(ep);

            var sh3 = prPanel.Panel.curLen(this.StartPoint);
            var sh4 = prPanel.Panel.curLen(this.EndPoint);

            return PrUtils.GetOverlapLength(sh1, sh2, sh3, sh4);
        }
        #region CSRHullGeneral iteration
        /// <summary>
        /// The overridden fpgl as calculated by the iterated approach
        /// Default 0.6 for decks and shell and 0.8 for other structures
        /// Calculated by iteration
        /// Per stiffener span
        /// </summary>
        public bool IsFbdgOverridden { get; set; }

        public double FbdgOverridden { get; set; }

        public bool IsFshrOverridden { get; set; }

        public double FshrOverridden { get; set; }

        public bool IsFplOverridden { get; set; }

        public double FplOverridden { get; set; }

        /// <summary>
        /// The deadrise in degrees, per stiffenerspan
        /// </summary>
        public bool IsDeadriseGiven { get; set; }
        public double Deadrise { get; set; }  // Calculated in hull

        /// <summary>
        /// The alpha per superstructure tier, calculated by iteration
        /// </summary>
        public bool IsAlphaGiven { get; set; }
        public double AlphaTier { get; set; }   // Calculated in hull with reduction on forecastle etc

        #endregion

        #region Panel & Stiffener interface
        public bool IsTransverseChosen { get; set; }

        public void ResetS11AProperties()
        {
            // Clears the cached warping and sectorial moment values after the base reset, so they
            // are recomputed for changed properties.
            base.ResetS11AProperties();

            this._unitWarpingStart = 0.0;
            this._unitWarpingEnd = 0.0;
            this._unitWarpingMiddle = 0.0;
            this._unitWarpingLCP = 0.0;

            this._staticSectorialMomentStart = 0.0;
            this._staticSectorialMomentEnd = 0.0;
        }

        public override bool IsValid(MessageLog messageLog)
        {
            // Deep girders are rejected without a message. Undefined profile types and missing web
            // dimensions are rejected with a warning naming the member and panel.
            if (this.IsDeepGirder)
            {
                return false;
            }

            if (StiffenerType == StiffenerTypeEnum.Undefined)
            {
                // Only warning, supposed to remain as it always has been after moving data..
                string stiffenerName = _stiffenerSpan?.Name ?? Stiffener.Name;
                messageLog.AddWarning("Cross Section:", string.Format("The profile type of transverse stiffener {0} at {1} is Undefined.", stiffenerName, prPanel.Name));
                return false;
            }

            // A web height or thickness below 1E-5 counts as not given. For bulbs, WebHeight
            // itself throws if the library lookup fails.
            if (this.WebHeight < 1E-5 || this.WebThickness < 1E-5)
            {
                string stiffenerName = _stiffenerSpan?.Name ?? Stiffener.Name;
                messageLog.AddWarning("Cross Section:", string.Format("The dimensions of transverse stiffener {0} at {1} are not given.", stiffenerName, prPanel.Name));
                return false;
            }

            return true;
        }

        public double BoundaryCondition
        {
            // These fixity and support values are read through the parent PrTrvStiffener, so they
            // require it to be set.
            get { return this.PrTrvStiffener.Stiffener.BoundaryCondition; }
        }

        public bool IceFrameEndBracket
        {
            get { return this.PrTrvStiffener.Stiffener.IceFrameEndBracket; }
        }

        public int SupportFixity
        {
            get { return this.PrTrvStiffener.Stiffener.SupportFixity; }
        }

        public int LoadDistribStringer
        {
            get { return this.PrTrvStiffener.Stiffener.LoadDistribStringer; }
        }

        public bool IsBucklingStiffener
        {
            get { return this.PrTrvStiffener.IsBucklingStiffener; }
        }

        /// <summary>
        /// The setter ignores its value; the panel is fixed at construction.
        /// </summary>
        public IPcPanel PcPanel { get { return this.prPanel; } set { } }
        
        /// <summary>
        /// Uses the span's script id, or the whole stiffener's id when there is no span.
        /// </summary>
        public string SpanId => _stiffenerSpan?.ScriptId ?? _transverseStiffener.ScriptId;

        public IPcStiffener PcStiffener { get { return this.PrTrvStiffener; } set { } }

        public List<IPcLoadCalculationPoint> LoadCalculationPoints
        {
            get
            {
                var list = new List<IPcLoadCalculationPoint>();
                // Copies the list on each read. Like PcLCPList, it throws when no list was built.
                foreach (var lcp in this.LCPList)
                {
                    list.Add(lcp);
                }

                return list;
            }
        }

        /// <summary>
        /// Returns the LoadCalPoint
        /// </summary>
        public IPcLoadCalculationPoint LoadCalculationPoint => this.LCP;

        /// <summary>
        /// Returns the ResultsContainer
        /// </summary>
        IPcResultsContainer IPcStiffenerSpan.ResultsContainer => this.ResultsContainer;

        /// <summary>
        /// Returns the Dimension of the profile, to be used in output on this format:
        /// Height, web thickness, flange breadth and thickness
        /// </summary>
        public string ProfileDimensionString => this.DimensionsString;

        /// <summary>
        /// Returns the StType of the profile
        /// </summary>
        public int StType => StiffenerProperties.StType;

        public IPcPlate AttachedPlating => this.AttacedPlating;
        public void GetAttachedPlatingValues()
        {
        }
        #region Connection Strength at end stiffeners

        public List<IPcConnectionStrengthData> ConnectionStrengthDataList { get; set; }

        public void AddConnectionStrengthData(double pressure, bool isCurrentComp, string designLoadSet, string loadType, double draught)
        {
        }

        public void AddConnectionStrengthData(double pressure, bool isCurrentComp, string designLoadSet,
                                              string loadType, double draught, int AC)
        {
        }

        public bool GetPressure(string designLoadSet, bool isCurrentCompartment, out double pressure)
        {
            pressure = 0.0;
            return false;
        }

        #endregion

        public bool IsLowerPart(Ship ship)
        {
            return false;
        }

        #endregion Panel & Stiffener interface

        public double AngleBetweenStiffenerAndHorizontalPlane()
        {
            // Returns the folded angle to the Y axis from CalculateSlope: 0 for a member along Y
            // and 90 for one along Z.
            return this.Slope;
        }

        public EnumStiffenerEndFixity EndFixity
        {
            get
            {
                // Fixity depends on the model stiffener's own buckling flag, not on the parent's
                // IsBucklingStiffener. Buckling stiffeners are treated as fixed at both ends, all
                // others as simply supported at one end.
                if (this.Stiffener.IsBucklingStiffener)
                {
                    return EnumStiffenerEndFixity.BothEndsFixed;
                }

                return EnumStiffenerEndFixity.OneEndSimplySupported;
            }
        }

        /// <summary>
        /// Upper or lower end... we have no information about that. So, assume bottom
        /// </summary>
        public bool IsLowerEnd => true;

        public bool IsWithinCorrosionZoneBelowDeck()
        {
            Console.WriteLine("Not Implemented - PrTransverseStiffener.IsWithinCorrosionZoneBelowDeck -> should not be called -> see HgStiffener");
            return false;
        }

        public bool IsWithin3mAboveBottomInChainLocker()
        {
            Console.WriteLine("Not Implemented - PrTransverseStiffener.IsWithin3mAboveBottomInChainLocker -> should not be called -> see HgStiffener");
            return false;
        }

        public bool IsOnBoundary2HeatedOilTank()
        {
            Console.WriteLine("Not Implemented - PrTransverseStiffener.IsOnBoundary2HeatedOilTank -> should not be called -> see HgStiffener");
            return false;
        }

        public bool IsBC_A_or_BC_B_and_Lge150()
        {
            Console.WriteLine("Not Implemented - PrTransverseStiffener.IsBC_A_or_BC_B_and_Lge150 -> should not be called -> see HgStiffener");
            return false;
        }

        public bool IsBC_A_or_BC_B_and_Lllge150()
        {
            Console.WriteLine("Not Implemented - PrTransverseStiffener.IsBC_A_or_BC_B_and_Lllge150 -> should not be called -> see HgStiffener");
            return false;
        }

        public bool IsAtUpperPartOfHold()
        {
            Console.WriteLine("Not Implemented - PrTransverseStiffener.IsAtUpperPartOfHold -> should not be called -> see HgStiffener");
            return false;
        }

        public bool IsAtLowerPartOfHold()
        {
            Console.WriteLine("Not Implemented - PrTransverseStiffener.IsAtLowerPartOfHold -> should not be called -> see HgStiffener");
            return false;
        }

        public bool IsUpperBracketOnSideFrame()
        {
            Console.WriteLine("Not Implemented - PrTransverseStiffener.IsUpperBracketOnSideFrame -> should not be called -> see HgStiffener");
            return false;
        }

        public bool IsLowerBracketOnSideFrame()
        {
            Console.WriteLine("Not Implemented - PrTransverseStiffener.IsLowerBracketOnSideFrame -> should not be called -> see HgStiffener");
            return false;
        }

        public bool IsOnBoundary2BallastWaterTank()
        {
            Console.WriteLine("Not Implemented - PrTransverseStiffener.IsOnBoundary2BallastWaterTank -> should not be called -> see HgStiffener");
            return false;
        }

        public bool IsCurrentTankHeated()
        {
            Console.WriteLine("Not Implemented - PrTransverseStiffener.IsCurrentTankHeated -> should not be called -> see HgStiffener");
            return false;
        }

        private HgTransverseStiffener GetHgAnalysisObject()
        {
            // Returns the hull-girder analysis object registered on the stiffener, or null when it
            // is absent or of another type. Stiffener must not be null.
            return this.Stiffener.GetAnalysisObject(M.MEnumAnalysisObjectType.HullGirderCalc)
                       as HgTransverseStiffener;
        }
    }
}
