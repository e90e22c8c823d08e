/*
 * Wraps transverse stiffeners, their spans and their cut parts in hull-girder analysis objects.
 * Each object attaches itself to the model element it describes and looks up the cross-section's
 * HgCrossSection when it is constructed. Each wrapper keeps two sets of corrosion additions, and
 * the part also keeps two areas. Every get and set chooses between the two by the cross-section's
 * IsS11A flag, so a value must be written while the flag is in the state it belongs to. Net web
 * and flange thicknesses subtract a percentage of the addition from the gross profile thickness.
 * Parts find the compartments on both sides of the panel at their mid-breadth, cache them, and
 * pass them to the HgPanel for corrosion-zone, tank-boundary and location queries.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.Nauticus.Hull.CsisModel;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.Hull.ProfileLibrary;
using GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel;
using GALDALOR.ShipRules.Common;

namespace GALDALOR.Nauticus.Hull.HullGirderCalcComponent
{
    /// <summary>
    /// One span of a transverse stiffener in the analysis. Construction registers it in the span's
    /// AnalysisObjects list and gives it a main-frame helper built from the parent stiffener, not
    /// from the span.
    /// </summary>
    public class HgTransverseStiffenerSpan : MAnalysisObject
    {
        private readonly HgCrossSection _hgCrossSection;
        private MTransverseStiffenerSpan _mTransverseStiffenerSpan;
        private List<HgTransverseStiffenerPart> _hgTransverseStiffenerParts;
        private readonly HgMainFrame _hgMainFrame;

        // thickness corrisions
        private double _corrosionAdditionWeb;
        private double _corrosionAdditionFlange;
        private double _corrosionAdditionGeneral;
        /// <summary>
        /// The S11A copies are separate storage. The properties below read and write them instead
        /// of the plain fields whenever the cross-section reports IsS11A, so the two sets never
        /// overwrite each other.
        /// </summary>
        private double _corrosionAdditionWebS11A;
        private double _corrosionAdditionFlangeS11A;
        private double _corrosionAdditionGeneralS11A;
        /// <summary>
        /// Set only in the constructor, from the span's element type.
        /// </summary>
        private readonly bool _isMainFrame;


        public MTransverseStiffenerSpan MTransverseStiffenerSpan
        {
            get { return _mTransverseStiffenerSpan; }
            set { _mTransverseStiffenerSpan = value; }
        }

        [RuleInterfaceVisible("HgTransverseStiffenerPart", "System.Collections.ArrayList", false,
            "List with plate parts")]
        public List<HgTransverseStiffenerPart> HgTransverseStiffenerParts
        {
            get { return _hgTransverseStiffenerParts; }
            set { _hgTransverseStiffenerParts = value; }
        }

        /// <summary>
        /// Both getter and setter branch on IsS11A at the moment of the call, so a value written
        /// with the flag off is not returned after the flag turns on. Needs _hgCrossSection to be
        /// non-null, which depends on the constructor's lookup succeeding.
        /// </summary>
        public double CorrosionAdditionWeb
        {
            get
            {
                if (_hgCrossSection.IsS11A)
                    return _corrosionAdditionWebS11A;
                return _corrosionAdditionWeb;
            }
            set
            {
                if (_hgCrossSection.IsS11A)
                    _corrosionAdditionWebS11A = value;
                else
                    _corrosionAdditionWeb = value;
            }
        }

        public double CorrosionAdditionFlange
        {
            get
            {
                if (_hgCrossSection.IsS11A)
                    return _corrosionAdditionFlangeS11A;
                return _corrosionAdditionFlange;
            }
            set
            {
                if (_hgCrossSection.IsS11A)
                    _corrosionAdditionFlangeS11A = value;
                else
                    _corrosionAdditionFlange = value;
            }
        }

        public double CorrosionAdditionGeneral
        {
            get
            {
                if (_hgCrossSection.IsS11A)
                    return _corrosionAdditionGeneralS11A;
                return _corrosionAdditionGeneral;
            }
            set
            {
                if (_hgCrossSection.IsS11A)
                    _corrosionAdditionGeneralS11A = value;
                else
                    _corrosionAdditionGeneral = value;
            }
        }

        public HgMainFrame HgMainFrame { get { return _hgMainFrame; } }

        public bool IsMainFrame { get { return _isMainFrame; } }

        /// <summary>
        /// Requires the span's panel cross-section to already hold a HullGirderCalc analysis object
        /// of type HgCrossSection. Otherwise the as-cast yields null and every corrosion property
        /// then dereferences null. The span's AnalysisObjects list receives this instance as the
        /// last step, after all fields are set.
        /// </summary>
        public HgTransverseStiffenerSpan(HgTransverseStiffener stiffener,
            MTransverseStiffenerSpan mTransverseStiffenerSpan)
        {
            _mTransverseStiffenerSpan = mTransverseStiffenerSpan;

            // Only MFRAME elements count as main frames; any other element type leaves the flag
            // false.
            if (_mTransverseStiffenerSpan.ElementType == MEnumLevel3Element.MFRAME)
                _isMainFrame = true;

            _hgMainFrame = new HgMainFrame(stiffener);
            _hgCrossSection = _mTransverseStiffenerSpan.Panel.CrossSection.GetAnalysisObject(MEnumAnalysisObjectType.HullGirderCalc) as HgCrossSection;
            AnalysisObjectType = MEnumAnalysisObjectType.HullGirderCalc;
            mTransverseStiffenerSpan.AnalysisObjects.Add(this);
        }

        /// <summary>
        /// Net flange thickness is gross tf minus corrosionFraction percent of the current flange
        /// addition, floored at zero. Example: tf 15, addition 3 and fraction 50 give 15 - 1.5 =
        /// 13.5. An addition larger than tf at fraction 100 returns 0 rather than a negative value.
        /// </summary>
        public double Get_t_flange_net(double corrosionFraction)
        {
            return Math.Max(_mTransverseStiffenerSpan.Properties.tf - CorrosionAdditionFlange * corrosionFraction / 100.0, 0);
        }

        /// <summary>
        /// Same rule for the web: tw 12, addition 2.5 and fraction 100 give 9.5.
        /// </summary>
        public double Get_t_web_net(double corrosionFraction)
        {
            return Math.Max(_mTransverseStiffenerSpan.Properties.tw - CorrosionAdditionWeb * corrosionFraction / 100.0, 0);
        }

        /// <summary>
        /// Looks the profile up in the profile library by type, code and the four section
        /// dimensions. It then multiplies the library's equivalent flange width and thickness by
        /// 1000 before returning them. The combination must be present in the library for sp to be
        /// usable.
        /// </summary>
        public void GetEquivalentBulbDimensions(out double flangeBreadth, out double flangeThickness)
        {
            StiffenerProfile sp = Library.GetProfile(new IdentificationData((ProfileType)this._mTransverseStiffenerSpan.Properties.StType, this._mTransverseStiffenerSpan.Properties.RussianCode,
                this._mTransverseStiffenerSpan.Properties.h, this._mTransverseStiffenerSpan.Properties.bf, this._mTransverseStiffenerSpan.Properties.tw, this._mTransverseStiffenerSpan.Properties.tf));
            flangeBreadth = sp.Property.EquivFlangeWidth.Amount * 1000d;
            flangeThickness = sp.Property.EquivFlangeThick.Amount * 1000d;
        }
    }

    /// <summary>
    /// A whole transverse stiffener in the analysis, with the same dual corrosion storage and
    /// net-thickness rules as the span wrapper. Its HgMainFrame is built from this instance. Its
    /// parts list is assigned through the property setter; nothing here fills it.
    /// </summary>
    public class HgTransverseStiffener : MAnalysisObject
    {
        private HgCrossSection _hgCrossSection;
        private MTransverseStiffener _mTransverseStiffener;
        private List<HgTransverseStiffenerPart> _hgTransverseStiffenerParts;
        private HgMainFrame _hgMainFrame;

        // thickness corrisions
        private double _corrosionAdditionWeb;
        private double _corrosionAdditionFlange;
        private double _corrosionAdditionGeneral;
        private double _corrosionAdditionWebS11A;
        private double _corrosionAdditionFlangeS11A;
        private double _corrosionAdditionGeneralS11A;
        private bool _isMainFrame;


        public MTransverseStiffener MTransverseStiffener
        {
            get { return _mTransverseStiffener; }
            set { _mTransverseStiffener = value; }
        }

        [RuleInterfaceVisible("HgTransverseStiffenerPart", "System.Collections.ArrayList", false,
            "List with plate parts")]
        public List<HgTransverseStiffenerPart> HgTransverseStiffenerParts
        {
            get { return _hgTransverseStiffenerParts; }
            set { _hgTransverseStiffenerParts = value; }
        }
        /// <summary>
        /// IsS11A is read on each access, so switching the cross-section flag switches which stored
        /// addition is visible.
        /// </summary>
        public double CorrosionAdditionWeb
        {
            get
            {
                if (_hgCrossSection.IsS11A)
                    return _corrosionAdditionWebS11A;
                return _corrosionAdditionWeb;
            }
            set
            {
                if (_hgCrossSection.IsS11A)
                    _corrosionAdditionWebS11A = value;
                else
                    _corrosionAdditionWeb = value;
            }
        }

        public double CorrosionAdditionFlange
        {
            get
            {
                if (_hgCrossSection.IsS11A)
                    return _corrosionAdditionFlangeS11A;
                return _corrosionAdditionFlange;
            }
            set
            {
                if (_hgCrossSection.IsS11A)
                    _corrosionAdditionFlangeS11A = value;
                else
                    _corrosionAdditionFlange = value;
            }
        }


        public double CorrosionAdditionGeneral
        {
            get
            {
                if (_hgCrossSection.IsS11A)
                    return _corrosionAdditionGeneralS11A;
                return _corrosionAdditionGeneral;
            }
            set
            {
                if (_hgCrossSection.IsS11A)
                    _corrosionAdditionGeneralS11A = value;
                else
                    _corrosionAdditionGeneral = value;
            }
        }


        public HgMainFrame HgMainFrame { get { return _hgMainFrame; } }
        public bool IsMainFrame { get { return _isMainFrame; } }


        /// <summary>
        /// Same preconditions as the span constructor: the panel's cross-section must already carry
        /// an HgCrossSection, and registration in AnalysisObjects comes last.
        /// </summary>
        public HgTransverseStiffener(MTransverseStiffener mTransverseStiffener)
        {
            _mTransverseStiffener = mTransverseStiffener;

            if (_mTransverseStiffener.ElementType == MEnumLevel3Element.MFRAME)
                _isMainFrame = true;

            _hgMainFrame = new HgMainFrame(this);
            _hgCrossSection = _mTransverseStiffener.Panel.CrossSection.GetAnalysisObject(MEnumAnalysisObjectType.HullGirderCalc) as HgCrossSection;
            AnalysisObjectType = MEnumAnalysisObjectType.HullGirderCalc;
            mTransverseStiffener.AnalysisObjects.Add(this);
        }

        /// <summary>
        /// Example: tf 20, flange addition 4 and fraction 25 give 20 - 1 = 19.
        /// </summary>
        public double Get_t_flange_net(double corrosionFraction)
        {
            return Math.Max(_mTransverseStiffener.Properties.tf - CorrosionAdditionFlange * corrosionFraction / 100.0, 0);
        }

        public double Get_t_web_net(double corrosionFraction)
        {
            return Math.Max(_mTransverseStiffener.Properties.tw - CorrosionAdditionWeb * corrosionFraction / 100.0, 0);
        }

        /// <summary>
        /// The profile key is built from the stiffener's own properties, so every call for the same
        /// stiffener looks up the same profile; the equivalent flange values are scaled by 1000.
        /// </summary>
        public void GetEquivalentBulbDimensions(out double flangeBreadth, out double flangeThickness)
        {

            StiffenerProfile sp = Library.GetProfile(new IdentificationData((ProfileType)this._mTransverseStiffener.Properties.StType, this._mTransverseStiffener.Properties.RussianCode,
                this._mTransverseStiffener.Properties.h, this._mTransverseStiffener.Properties.bf, this._mTransverseStiffener.Properties.tw, this._mTransverseStiffener.Properties.tf));
            flangeBreadth = sp.Property.EquivFlangeWidth.Amount * 1000d;
            flangeThickness = sp.Property.EquivFlangeThick.Amount * 1000d;
        }
    }

    /// <summary>
    /// One piece of a transverse stiffener along the panel, located by its start curve distance and
    /// breadth. At construction it fetches the HgCrossSection and HgPanel from the parent
    /// stiffener's panel, and it hands most location tests to that HgPanel.
    /// </summary>
    public class HgTransverseStiffenerPart : MAnalysisObject
    {
        private HgCrossSection _hgCrossSection;
        private HgPanel _hgPanel;

        private HgTransverseStiffener _hgTransverseStiffener;
        private double _curveDistance;
        private double _breadth;
        private MPoint _startPoint;
        private MPoint _endPoint;
        private MSegment _mSegment;
        
        private bool _isWithinCorrosionZoneBelowTopOfTank;
        private double _corrosionAdditionWeb;
        private double _corrosionAdditionFlange;
        private double _corrosionAdditionWebS11A;
        private double _corrosionAdditionFlangeS11A;
        /// <summary>
        /// Two stored areas, chosen by IsS11A in the same way as the corrosion additions.
        /// </summary>
        private double _area;
        private double _areaS11A;

        /// <summary>
        /// Filled lazily by the compartment getters below; both stay null until first asked for.
        /// </summary>
        private CCompartment _currentCsisCompartment;
        private CCompartment _adjacentCsisCompartment;

        public double CurveDistance
        {
            get { return _curveDistance; }
            set { _curveDistance = value; }
        }

        public double Breadth
        {
            get { return _breadth; }
            set { _breadth = value; }
        }

        public HgTransverseStiffener HgTransverseStiffener
        {
            get { return _hgTransverseStiffener; }
            set { _hgTransverseStiffener = value; }
        }

        public MPoint StartPoint
        {
            get { return _startPoint; }
            set { _startPoint = value; }
        }

        public MPoint EndPoint
        {
            get { return _endPoint; }
            set { _endPoint = value; }
        }

        public MSegment MSegment
        {
            get { return _mSegment; }
            set { _mSegment = value; }
        }

        public bool IsWithinCorrosionZoneBelowTopOfTank
        {
            get { return _isWithinCorrosionZoneBelowTopOfTank; }
            set { _isWithinCorrosionZoneBelowTopOfTank = value; }
        }

        public double CorrosionAdditionWeb
        {
            get
            {
                if (_hgCrossSection.IsS11A)
                    return _corrosionAdditionWebS11A;
                return _corrosionAdditionWeb;
            }
            set
            {
                if (_hgCrossSection.IsS11A)
                    _corrosionAdditionWebS11A = value;
                else
                    _corrosionAdditionWeb = value;
            }
        }

        public double CorrosionAdditionFlange
        {
            get
            {
                if (_hgCrossSection.IsS11A)
                    return _corrosionAdditionFlangeS11A;
                return _corrosionAdditionFlange;
            }
            set
            {
                if (_hgCrossSection.IsS11A)
                    _corrosionAdditionFlangeS11A = value;
                else
                    _corrosionAdditionFlange = value;
            }
        }

        public double Area
        {
            get
            {
                if (_hgCrossSection.IsS11A)
                    return _areaS11A;
                return _area;
            }
            set
            {
                if (_hgCrossSection.IsS11A)
                    _areaS11A = value;
                else
                    _area = value;
            }
        }

        /// <summary>
        /// Resolves the material through the ship's material library by the stiffener material's
        /// reference id. Yields null when the ship or its materials collection is missing.
        /// </summary>
        public Material MaterialLib
        {
            get
            {
                return _hgPanel.HgCrossSection.HullModelShip?.Materials?.GetMaterialById(
                    HgTransverseStiffener.MTransverseStiffener.Material.RefIdToCMaterials, true);
            }
        }

        /// <summary>
        /// Density times area times breadth, divided by 10^12. A missing material makes the product
        /// null, and the ?? turns it into 0. Example: density 7850, area 1000 and breadth 2000 give
        /// 1.57e10 / 1e12 = 0.0157.
        /// </summary>
        public double Weight
        {
            get
            {
                return MaterialLib?.Density * Area * Breadth / 1000.0 / 1000.0 / 1000.0 / 1000.0 ?? 0;
            }

        }

        /// <summary>
        /// A straight segment (|Radius| at most 1e-5) counts as horizontal when its start direction
        /// lies within 10 degrees of horizontal. A curved one counts when the part begins before
        /// the point reached 10 degrees around the arc.
        /// </summary>
        public bool IsHorizontal()
        {
            if (Math.Abs(MSegment.Radius) <= 0.00001)
            {
                // Converts radians to degrees, then folds angles above 180 to 360 minus the angle
                // so both directions share one range. Example: 355 becomes 5 and passes the < 10
                // test; 95 fails both tests.
                double orientationAtStart = MSegment.OrientationAtStart() * 180.0 / Math.PI;
                if (orientationAtStart > 180)
                {
                    orientationAtStart = 360 - orientationAtStart;
                }
                if (orientationAtStart < 10 || orientationAtStart > 170)
                    return true;
            }
            else
            {
                // Offset from the segment start after turning 10 degrees along the radius.
                // Example: radius 1000 adds y = 173.6 and z = 15.2 to the start point.
                double yPoint = MSegment.Radius * Math.Sin(10 * Math.PI / 180);
                double zPoint = MSegment.Radius * (1 - Math.Cos(10 * Math.PI / 180));
                double endY = MSegment.StartPoint.Y + yPoint;
                double endZ = MSegment.StartPoint.Z + zPoint;
                // The offset point is converted to a curve distance on the panel, and a part
                // starting before it is treated as horizontal.
                double curveDistanceAtEnd = HgTransverseStiffener.MTransverseStiffener.Panel.curLen(new MPoint(endY, endZ));
                if (CurveDistance < curveDistanceAtEnd)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Leaves Breadth at 0 and EndPoint null. Methods that read EndPoint, such as
        /// IsWithin3mAboveBottomInChainLocker, IsFlangeHorizontal and IsLowerPart, need it set
        /// through the property first.
        /// </summary>
        public HgTransverseStiffenerPart(HgTransverseStiffener hgTransverseStiffener, double curveDistance,
            MPoint startPoint)
        {
            _hgTransverseStiffener = hgTransverseStiffener;
            _hgCrossSection = _hgTransverseStiffener.MTransverseStiffener.Panel.CrossSection.GetAnalysisObject(MEnumAnalysisObjectType.HullGirderCalc) as HgCrossSection;
            _hgPanel = _hgTransverseStiffener.MTransverseStiffener.Panel.GetAnalysisObject(MEnumAnalysisObjectType.HullGirderCalc) as HgPanel;
            _curveDistance = curveDistance;
            _startPoint = startPoint;
        }
        
        public HgTransverseStiffenerPart(HgTransverseStiffener hgTransverseStiffener, double curveDistance,
            double breadth, MPoint startPoint, MPoint endPoint)
        {
            _hgTransverseStiffener = hgTransverseStiffener;
            _hgCrossSection = _hgTransverseStiffener.MTransverseStiffener.Panel.CrossSection.GetAnalysisObject(MEnumAnalysisObjectType.HullGirderCalc) as HgCrossSection;
            _hgPanel = _hgTransverseStiffener.MTransverseStiffener.Panel.GetAnalysisObject(MEnumAnalysisObjectType.HullGirderCalc) as HgPanel;
            _curveDistance = curveDistance;
            _breadth = breadth;
            _startPoint = startPoint;
            _endPoint = endPoint;
        }

        /// <summary>
        /// Example: start 2000 and breadth 600 end at 2600.
        /// </summary>
        public double GetEndCurveDistance()
        {
            return _curveDistance + _breadth;
        }

        /// <summary>
        /// Compartment on the stiffener's own side, sampled at the part's mid-breadth (curve
        /// distance 2000 with breadth 600 samples at 2300). The result is cached. A stiffener on
        /// neither side returns null without caching. If the lookup yields null, the cache stays
        /// empty and the next call repeats the lookup.
        /// </summary>
        public CCompartment GetCurrentCsisCompartment()
        {
            if (_currentCsisCompartment == null)
            {
                int compId = -1;
                MPanel panel = _hgTransverseStiffener.MTransverseStiffener.Panel;
                if (_hgTransverseStiffener.MTransverseStiffener.PanelSide == MEnumSegmentSide.MLeft)
                {
                    compId = panel.GetLeftCsisCompartmentId(_curveDistance + _breadth / 2.0);
                }
                else if (_hgTransverseStiffener.MTransverseStiffener.PanelSide == MEnumSegmentSide.MRight)
                {
                    compId = panel.GetRightCsisCompartmentId(_curveDistance + _breadth / 2.0);
                }
                else
                {
                    return null;
                }
                
                _currentCsisCompartment = CompartmentsDSF.GetCompartmentByCCompartment_Id(_hgCrossSection.HullModelShip.CsisShip.CompAndLoads.DataSet, compId);
            }
            return _currentCsisCompartment;
        }

        /// <summary>
        /// Mirror of GetCurrentCsisCompartment with the left and right lookups swapped, so it
        /// returns the compartment on the opposite side of the panel. Sampling and caching work the
        /// same way.
        /// </summary>
        public CCompartment GetAdjacentCsisCompartment()
        {
            if (_adjacentCsisCompartment == null)
            {
                int compId = -1;
                MPanel panel = _hgTransverseStiffener.MTransverseStiffener.Panel;
                if (_hgTransverseStiffener.MTransverseStiffener.PanelSide == MEnumSegmentSide.MLeft)
                {
                    compId = panel.GetRightCsisCompartmentId(_curveDistance + _breadth / 2.0);
                }
                else if (_hgTransverseStiffener.MTransverseStiffener.PanelSide == MEnumSegmentSide.MRight)
                {
                    compId = panel.GetLeftCsisCompartmentId(_curveDistance + _breadth / 2.0);
                }
                else
                {
                    return null;
                }
                
                _adjacentCsisCompartment = CompartmentsDSF.GetCompartmentByCCompartment_Id(_hgCrossSection.HullModelShip.CsisShip.CompAndLoads.DataSet, compId);
            }
            return _adjacentCsisCompartment;
        }

        /// <summary>
        /// Only the listed rule sets map the current compartment to a CSR compartment type. 1A1
        /// throws, and any other rule set yields Undefined without touching the compartment.
        /// </summary>
        public CSRCompartmentTypeEnum GetCurrentCompartmentType()
        {
            if (_hgCrossSection.HullModelShip.ApplicableRules.IsCSR
                || _hgCrossSection.HullModelShip.ApplicableRules.IsGALRETO
                || _hgCrossSection.HullModelShip.ApplicableRules.IsOBBEBEX_RUNAV 
                || _hgCrossSection.HullModelShip.ApplicableRules.IsOBBEBEX_Offshore 
                || _hgCrossSection.HullModelShip.ApplicableRules.IsCSRTank
                )
            {
                // A null compartment from GetCurrentCsisCompartment is passed straight on to the
                // compartment data lookup.
                CCompartment csisCompartment = this.GetCurrentCsisCompartment();
                CompartmentData compData = _hgCrossSection.HullModelShip.Compartments.GetCSRHCompartmentDataSimpleFromCsisComp(csisCompartment);
                return compData.Type;
            }
            else if (_hgCrossSection.HullModelShip.ApplicableRules.Is1A1)
            {
                throw new NotImplementedException("MELVENIX 1A1 Rules are no longer supported");
            }
            return CSRCompartmentTypeEnum.Undefined;
        }

        public CSRCompartmentTypeEnum GetAdjacentCompartmentType()
        {
            if (_hgCrossSection.HullModelShip.ApplicableRules.IsCSR 
                || _hgCrossSection.HullModelShip.ApplicableRules.IsGALRETO 
                || _hgCrossSection.HullModelShip.ApplicableRules.IsOBBEBEX_Offshore
                || _hgCrossSection.HullModelShip.ApplicableRules.IsOBBEBEX_RUNAV
                || _hgCrossSection.HullModelShip.ApplicableRules.IsCSRTank
            )
            {
                CCompartment csisCompartment = this.GetAdjacentCsisCompartment();
                CompartmentData compData = _hgCrossSection.HullModelShip.Compartments.GetCSRHCompartmentDataSimpleFromCsisComp(csisCompartment);
                return compData.Type;
            }
            else if (_hgCrossSection.HullModelShip.ApplicableRules.Is1A1)
            {
                throw new NotImplementedException("MELVENIX 1A1 Rules are no longer supported");
            }

            return CSRCompartmentTypeEnum.Undefined;
        }

        /// <summary>
        /// Tests the part's mid-breadth curve distance against the weather-deck corrosion zone.
        /// </summary>
        public bool IsWithinCorrosionZoneBelowDeck()
        {
            return this._hgPanel.IsWithinCorrosionZoneBelowWeatherDeck(this._curveDistance + Breadth / 2.0);
        }

        /// <summary>
        /// Uses whichever end has the lower Z, so the test is made at the part's lowest point.
        /// </summary>
        public bool IsWithin3mAboveBottomInChainLocker()
        {
            MPoint point = StartPoint;
            if (EndPoint.Z < StartPoint.Z)
                point = EndPoint;
            return this._hgPanel.IsWithin3mAboveBottomChainLocker(GetCurrentCsisCompartment(), point);
        }
               
        /// <summary>
        /// Fetches the compartments on both sides, which fills both caches.
        /// </summary>
        public bool IsOnBoundary2HeatedOilTank()
        {
            CCompartment curCompartment = GetCurrentCsisCompartment();
            CCompartment adjCompartment = GetAdjacentCsisCompartment();
            return this._hgPanel.IsBoundary2HeatedOilTank(curCompartment, adjCompartment);
        }

        public bool IsOnBoundary2BallastWaterTank()
        {
            CCompartment curCompartment = GetCurrentCsisCompartment();
            CCompartment adjCompartment = GetAdjacentCsisCompartment();
            return this._hgPanel.IsBoundary2BallastWaterTank(curCompartment, adjCompartment);
        }

        public bool IsCurrentTankHeated()
        {
            CCompartment curCompartment = GetCurrentCsisCompartment();
            return this._hgPanel.IsTankHeated(curCompartment);
        }
        public bool IsBC_A_or_BC_B_and_Lge150()
        {
            return this._hgPanel.IsBC_A_or_BC_B_and_Lge150();
        }
        public bool IsBC_A_or_BC_B_and_Lllge150()
        {
            return this._hgPanel.IsBC_A_or_BC_B_and_Lllge150();
        }
        
        /// <summary>
        /// Only StartPoint is passed, unlike the chain-locker test, which picks the lower end.
        /// </summary>
        public bool IsAtUpperPartOfHold()
        {
            return this._hgPanel.IsInUpperPartOfCargoHold(GetCurrentCsisCompartment(), StartPoint);
        }

        public bool IsWebHorizontal()
        {
            return false;
        }
        public bool IsFlangeHorizontal()
        {
            // Exact floating-point comparison: Y values that differ by any amount, however small,
            // return false.
            if (this.StartPoint.Y == this.EndPoint.Y)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Coordinates are divided by 1000 before the panel test, and only cargo oil, fuel oil and
        /// ballast water tanks can be lower parts. Example: StartPoint (4500, 1200) and EndPoint
        /// (4500, 900) test y 4.5 and z 0.9.
        /// </summary>
        public bool IsLowerPart()
        {
            bool ret = false;
            double z = Math.Min(StartPoint.Z, EndPoint.Z)/1000.0;
            switch (GetCurrentCompartmentType())
            {
                case CSRCompartmentTypeEnum.CargoOilTank:
                case CSRCompartmentTypeEnum.FuelOilTank:
                case CSRCompartmentTypeEnum.BallastWaterTank:
                    ret = _hgPanel.IsLowerPart(StartPoint.Y/1000.0, z);
                    break;
                default:
                    ret = false;
                    break;
            }
            return ret;
        }
    }
}
