/*
 * Wraps one hull cross section for prescriptive rule checks and registers itself as that section's
 * prescriptive analysis object. The constructor classifies the ship as bulk carrier, dry cargo or
 * single-sided and resets cached geometry values. When run from NEO, it also enters the section in
 * the ship's cross section component. Section properties such as Zn, Iy and It are read on every
 * access from the hull girder or shear flow object on the same section, and fall back to zero when
 * that object is missing. Section moduli divide them by distances measured from the deck corner.
 * Plates are gathered lazily from the panel list.
 */
using System;
using GALDALOR.Nauticus.Hull.CrossSection;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.ShipRules.Common;
using OBBEBEX.ShipRules.PanelCalcComponent;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.Model;


using mstring = System.String;
using mdouble = System.Double;
using mint = System.Int32;
using mlong = System.Int64;
using mdate = System.DateTime;
using GALDALOR.Nauticus.Hull.PrescriptiveCalcComponent.Results;
using GALDALOR.Common;

namespace GALDALOR.Nauticus.Hull.PrescriptiveCalcComponent
{
  using mbool = Boolean;
  using MEnumAnalysisObjectType = CrossSection.MEnumAnalysisObjectType;
  using MPilotObject = CrossSection.MPilotObject;
  using Math = System.Math;
  using HgCrossSection = HullGirderCalcComponent.HgCrossSection;
  using SFFacade = HullGirderCalcComponent.ShearFlow.SFFacade;
  using MessageType = Common.MessageType;

  [RuleInterfaceVisible("PrCrossSection", "object", false, "The interface to cross section")]
  public partial class PrCrossSection : MAnalysisObject, IPcStructurePart
  {
    private Model.Ship _hullModelShip;
    private MCrossSection _crossSection;
    /// <summary>
    /// Panels of this section; AllPrPlates and prPlates flatten their plates, so the plate views
    /// depend on what has been added here.
    /// </summary>
    private List<PrPanel> _prPanles;
    private mint _EPPCount;
    /// <summary>
    /// Stays false unless the ship-type test in the constructor passes and the geometric
    /// single-sided check then confirms it.
    /// </summary>
    private mbool _isSingleSidedBulkCarrier;
    private mbool _isBulkCarrier;
    private mbool _isDryCargo;
    private mbool _isS11A;
    /// <summary>
    /// Created once with the object and never replaced, so callers holding the container see every
    /// result added to it.
    /// </summary>
    private readonly PrResultsContainer _resultsContainer = new PrResultsContainer();

    // === Caching variables (used by Calculate... functions).
    private mbool _deckCornerCalculated;
    private mbool _highestDeckCornerCalculated;
    private mbool _freeboardDeckHeightCalculated;
    private mbool _foreCastleDeckHeightCalculated;
    private mbool _hasInnerSideCalculated;
    private mbool _innerSideYCalculated;
    private mbool _hopperDataCalculated;
    private mbool _topWingDataCalculated;
    private mbool _innerBottomHeightCLCalculated;
    private mbool _deckHeightCLCalculated;
    private mbool _bottomHeightCLCalculated;
    private mbool _innerBottomBreadthCalculated;
    private mbool _tunnelBreadthCalculated;
    private mbool _deadriseAngleCalculated;
    private mbool _verticalExtenteCalculated;
    private mbool _plateAreasCalculated;
    private mbool _plateAreasCalculatedOreCarrier;
    private mbool _hasLowerStoolsCalculated;
    private mbool _hasUpperStoolsCalculated;
    private mbool _isSingleSkinConstructionCalculated;
    private mbool _isSuperstructureCalculated;

    /// <summary>
    /// Cached results of the Calculate functions, kept next to the flags above; they start at zero,
    /// so a zero here alone does not show whether a value was computed.
    /// </summary>
    private mdouble _deckCornerY = 0.0;
    private mdouble _deckCornerZ = 0.0;
    private mdouble _highestDeckCornerY = 0.0;
    private mdouble _highestDeckCornerZ = 0.0;
    private mdouble _freeboardDeckHeight = 0.0;
    private mdouble _foreCastleDeckHeightPt = 0.0;
    private mdouble _foreCastleDeckHeightSb = 0.0;
    private mbool   _hasInnerSide = false;
    private mdouble _innerSideY = 0.0;
    private mdouble _zBotHopper = 0.0;
    private mdouble _zTopHopper = 0.0;
    private mdouble _yTopsideTop = 0.0;
    private mdouble _zTopsideTop = 0.0;
    private mdouble _yTopsideBottom = 0.0;
    private mdouble _zTopsideBottom = 0.0;    
    private mdouble _innerBottomHeightCL = 0.0;
    private mdouble _deckHeightCL = 0.0;
    private mdouble _bottomHeightCL = 0.0;
    private mdouble _innerBottomBreadth = 0.0;
    private mdouble _tunnelBreadth = 0.0;
    private mdouble _deadriseAngle = 0.0;
    private mdouble _verticalExtente = 0.0;
    private mdouble _areaSideShellPlates = 0.0;
    private mdouble _areaInnerHullPlates = 0.0;
    private mdouble _areaLongBhdPlates = 0.0;
    private mdouble _areaSideShellPlatesOreCarrier = 0.0;
    private mdouble _areaLongBhdPlatesOreCarrier = 0.0;
    private mdouble _zMaxLongBhdOreCarrier = 0.0;
    private mbool _hasLowerStools = false;
    private mbool _hasUpperStools = false;
    private mbool _isSingleSkinConstruction = false;
    private bool _hasSuperstruture = false;
    private List<mdouble> _superstructureTierLevel;


    private mbool _isTierNumberOverridden;
    private mint _tierNumberOverridden;

    private mbool _isDeckHouseBreadthOverridden;
    private mdouble _deckHouseBreadthOverridden;

    private mbool _isHatchCoamingBreadthOverridden;
    private mdouble _hatchCoamingBreadthOverridden;

    private mbool _isBreadthOverridden;
    private mdouble _breadthOverridden;

    /// <summary>
    /// Created at declaration, so adding and finding requirement entries never meets a null list.
    /// </summary>
    private List<HSLCSectionModulusRequirementEntry> _sectionModulusRequirementEntriesHSLC  = new List<HSLCSectionModulusRequirementEntry>();
    private List<RUNAVSectionModulusRequirementEntry> _sectionModulusRequirementEntriesRUNAV = new List<RUNAVSectionModulusRequirementEntry>();

    private mbool _setShearFlowToZero;
    private PrRuleCalculatorSettings _ruleCalculatorSettings;
    private FEMCommands_CrossSections _crossSecCmd;
    private mdouble? _zPosForUiwlInMeter;
    private mdouble? _wlAngleAlfaAtUiwlInDegrees;
    private mdouble? _frameAngleBettaAtUiwlInDegrees;
    private mdouble? _normalFrameAngleAtUiwlInDegrees;
    private MessageLog _messages;
    private string _sourceAtPortSide = string.Empty;
    private string _sourceAtSeaSide = string.Empty;
    /// <summary>
    /// Null until AllPrPlates first fills it; it is not rebuilt when panels are added later.
    /// </summary>
    private List<PrPlate> _allPrPlates;
    private List<PrStiffener> _allStiffener;
    private List<object> _hullGirderReqResults = new List<object>();
    private mint? _numberOfContinuousDecks;

    private mbool _isBilgeAdjacentPlateReqThickenssCalculated;
    private mdouble _thicknessAtPortSide;
    private mdouble _thicknessAtSeaSide;

    private bool? _hasHopper;
    private bool? _hasTopWingTank;
    private bool? _hasSuperstructureMembers;

    /// <summary>
    /// If the cross section is from the NEO, this is mandatory. If from
    /// Rule Calculator, this should be lower as possible if used for local
    /// scantling checks.
    /// </summary>
    public double CorrosionZoneBelowDeck { get; set; } = 1e99;


    /// <summary>
    /// Always returns the single container created with this object.
    /// </summary>
    public PrResultsContainer ResultsContainer
    {
      get
      {
        return _resultsContainer;
      }
    }

    public PrCrossSection( MCrossSection crossSection, Model.Ship hullModelShip )
    {
      // The section and ship are stored first because the classification and registration steps
      // below read both.
      _crossSection = crossSection;
      _hullModelShip = hullModelShip;

      // The type is set before the object joins the section's analysis objects, so lookups by
      // analysis type find it as the prescriptive calculation.
      AnalysisObjectType = MEnumAnalysisObjectType.PrescriptiveCalc;
      crossSection.AnalysisObjects.Add( this );
      _prPanles = new List<PrPanel>();
      _EPPCount = 0;
      _crossSecCmd = null;
      // Ship type flags are read once here and are not refreshed if HullModelShip is reassigned
      // later.
      _isBulkCarrier = hullModelShip.CsisShip.ShipData.IsBulkCarrier();
      _isDryCargo = hullModelShip.CsisShip.ShipData.IsDryCargo();

      _isSingleSidedBulkCarrier = false;
      // By operator precedence the SINGLEDECK notation qualifies on its own, without the dry cargo
      // flag, while SINGLE needs the dry cargo flag as well.
      if( _isBulkCarrier || (_isDryCargo &&
            hullModelShip.ApplicableRules.DryCargoEnum == DryCargoNotationsEnum.SINGLE) ||
            hullModelShip.ApplicableRules.DryCargoEnum == DryCargoNotationsEnum.SINGLEDECK )
      {
        // Whether the section really is single-sided is decided geometrically from its shape
        // together with depth D and breadth B.
        _isSingleSidedBulkCarrier = CrossSectionUtils.GetCrossSectionIsSingleSidedBulkCarrier( _crossSection, _hullModelShip.MainDimensions.D, _hullModelShip.MainDimensions.B );
      }

      // Cylindrical and prismatic A and B gas tankers run the same geometric check, and its result
      // replaces whatever the test above produced.
      if (hullModelShip.ApplicableRules.IsGasTanker_Cylindrical || hullModelShip.ApplicableRules.IsGasTanker_PrismaticAandB)
      {
        _isSingleSidedBulkCarrier = CrossSectionUtils.GetCrossSectionIsSingleSidedBulkCarrier(_crossSection, _hullModelShip.MainDimensions.D, _hullModelShip.MainDimensions.B);
      }

      // Clearing the cache flags makes the first call to each Calculate function compute from the
      // geometry instead of using a stale value.
      _deckCornerCalculated                   = false;
      _highestDeckCornerCalculated            = false;
      _freeboardDeckHeightCalculated          = false;
      _foreCastleDeckHeightCalculated         = false;
      _hasInnerSideCalculated                 = false;
      _innerSideYCalculated                   = false;
      _hopperDataCalculated                   = false;
      _topWingDataCalculated                  = false;
      _innerBottomHeightCLCalculated          = false;
      _deckHeightCLCalculated                 = false;
      _innerBottomBreadthCalculated           = false;
      _plateAreasCalculated                   = false;
      _plateAreasCalculatedOreCarrier         = false;
      _hasLowerStoolsCalculated               = false;
      _hasUpperStoolsCalculated               = false;
      _isSingleSkinConstructionCalculated     = false;
      _isSuperstructureCalculated             = false;


      _deckCornerY                            = 0.0;
      _deckCornerZ                            = 0.0;
      _highestDeckCornerY                     = 0.0;
      _highestDeckCornerZ                     = 0.0;
      _freeboardDeckHeight                    = 0.0;
      _foreCastleDeckHeightPt                 = 0.0;
      _foreCastleDeckHeightSb                 = 0.0;
      _hasInnerSide                           = false;
      _innerSideY                             = 0.0;
      _zBotHopper                             = 0.0;
      _zTopHopper                             = 0.0;
      _yTopsideTop                            = 0.0;
      _zTopsideTop                            = 0.0;
      _yTopsideBottom                         = 0.0;
      _zTopsideBottom                         = 0.0;
      _innerBottomHeightCL                    = 0.0;
      _deckHeightCL                           = 0.0;
      _innerBottomBreadth                     = 0.0;
      _areaSideShellPlates                    = 0.0;
      _areaInnerHullPlates                    = 0.0;
      _areaLongBhdPlates                      = 0.0;
      _areaSideShellPlatesOreCarrier          = 0.0;
      _areaLongBhdPlatesOreCarrier            = 0.0;
      _zMaxLongBhdOreCarrier                  = 0.0;
      _hasLowerStools                         = false;
      _hasUpperStools                         = false;
      _isSingleSkinConstruction               = false;
      // The tier list is created here so that superstructure code can add levels without a null
      // check.
      _superstructureTierLevel                = new List<double>();


      // Both run-mode flags are copied from the section at construction; changing the section
      // afterwards does not update them.
      this.IsRunningFromNEO                     = crossSection.IsFromNEO;
      this.IsRunningFromRuleCalculator          = crossSection.IsFromRuleCalculator;

      // If the calculations is run from the NEO then we need to add the cross
      // section to the ship's cross section component, if it's not already there.
      if ( IsRunningFromNEO && hullModelShip.CrossSectionComponent != null )
      {
        // try add the cross section to the CS list in the hullmoduleship's CS component.
        var aftFNum = hullModelShip.CsisShip.FrameTable.GetFrameNoAtPos(crossSection.XPos - 1000);    // 1m aft
        var foreFNum = hullModelShip.CsisShip.FrameTable.GetFrameNoAtPos(crossSection.XPos + 1000);   // 1m fwd
        // Section positions are in millimetres, so the extent spans the frames found one metre
        // either side of XPos.
        crossSection.AddExtent(aftFNum, foreFNum, 0.0);

        // A fresh extent is created and made current before the section is added to it, so the
        // section ends up in this new extent.
        var csExtent = new MCrossSectionExtent();
        hullModelShip.CrossSectionComponent.CrossSectionExtents.Add(csExtent);
        hullModelShip.CrossSectionComponent.Commands.CurrentCrossSectionExtent = csExtent;
        hullModelShip.CrossSectionComponent.Commands.CurrentCrossSectionExtent.CrossSections.Add(crossSection);


        // The component's ship is filled only when empty, so an existing link is kept.
        if (hullModelShip.CrossSectionComponent.Ship == null)
          hullModelShip.CrossSectionComponent.Ship = hullModelShip.CsisShip;
      }

      // Outside NEO, the listed rule sets do not cover wheel loads, so any vehicles on the section
      // produce a warning instead of a check.
      if (!IsRunningFromNEO)
      {
        if (hullModelShip.ApplicableRules.IsGALRETO ||
            hullModelShip.ApplicableRules.IsOBBEBEX_Offshore ||
            hullModelShip.ApplicableRules.IsOBBEBEX_HSLC ||
            hullModelShip.ApplicableRules.IsOBBEBEX_RUNAV)
        {
          if(_crossSection.Vehicles.Count > 0)
          {
          // Wheel loads are not supported in RC
            Messages.Add(new Message
            {
              Text = "Wheel loads are specified for the cross section",
              Description = "Rule check of wheel loads are not covered",
              Type = MessageType.Warning
            });
          }
        }
      }
    }



    /// <summary>
    /// Created on first access and bound to the ship's cross section component; later changes to
    /// HullModelShip do not rebuild it.
    /// </summary>
    private FEMCommands_CrossSections crossSecCmd
    {
      get
      {
        if (_crossSecCmd == null)
        {
          _crossSecCmd = new FEMCommands_CrossSections(_hullModelShip.CsisShip);
          _crossSecCmd.CrossSectionComponent = _hullModelShip.CrossSectionComponent;
        }
        return _crossSecCmd;
      }
    }

    public mbool   IsIteration              { get; set; } = false;
    public IterateSingleMember IterateSingleMember { get; set; }

    public string     ResultStoragePath     { get; set; }
    /// <summary>
    /// Falls back to an empty string when no section is attached.
    /// </summary>
    public string       Name
    {
      get
      {
        if( CrossSection != null )
          return CrossSection.GetCrossSectionName();

        return "";
      }
    }

    public mbool   IsS11A
    {
      get
      {
        return _isS11A;
      }

      // Setting the flag also switches the hull girder object to S11A values and resets the
      // S11A-dependent properties of every plate, its EPPs, the stiffeners and the transverse
      // stiffeners.
      set
      {
        _isS11A = value;

        // Tell the HgCrossSection to use S11 values
        if( _crossSection != null )
        {
          var hgcs = _crossSection.GetAnalysisObject( MEnumAnalysisObjectType.HullGirderCalc ) as HgCrossSection;
          if( hgcs != null )
          {
            hgcs.IsS11A = value;
          }
        }

        // Tell all our structures to use S11 values too.
        foreach( var prPlate in AllPrPlates )
        {
          prPlate.ResetS11AProperties();
          foreach (var epp in prPlate.EPPs)
          {
            epp.ResetS11AProperties();
          }
        }

        foreach (var stf in prStiffeners)
          stf.ResetS11AProperties();

        foreach( var transv in prTransverseStiffeners )
          transv.ResetS11AProperties();
      }
    }

    /// <summary>
    /// Assigning a different section neither registers this object on it nor clears the cached
    /// geometry.
    /// </summary>
    public MCrossSection CrossSection
    {
      get { return _crossSection; }
      set { _crossSection = value; }
    }

    public Model.Ship HullModelShip
    {
      get { return _hullModelShip; }
      set { _hullModelShip = value;}
    }
    /// <summary>
    /// Returns null when no ship is attached, rather than throwing.
    /// </summary>
    public CsisModel.CsisShip CSISShip
    {
      get
      {
        if (_hullModelShip == null)
          return null;
        else
          return _hullModelShip.CsisShip;
      }
    }
    public List<PrPanel> prPanels
    {
      get
      {
        return _prPanles;
      }
    }

    public RuleCategories  RuleCategory
    {
      get
      {
        // The category is fetched from the ship's data set on every access rather than cached.
        var pt = GALDALOR.Nauticus.Hull.CsisModel.csisShipDataDSF.GetRuleCategory(_hullModelShip.CsisShip.ShipData.DataSet);
        // The raw category number is clamped to the enum range. Zero or negative gives Undefined,
        // and a number past the last category (SelfElevatingDrilling, 216: the names this model
        // adds to 244's enum are numbered on after OFFSH_REG_3) gives OFFSH_REG_3.
        if (pt <= 0)
          return RuleCategories.DNVmin;
        if (pt > (int)RuleCategories.SelfElevatingDrilling)
          return RuleCategories.OFFSH_REG_3;
        return (RuleCategories)pt;
      }
    }

    public PrRuleCalculatorSettings RuleCalculatorSettings
    {
      get
      {
        return _ruleCalculatorSettings;
      }
    }

    public   mdouble Zn
    {
      // The centroid is held in millimetres and divided by 1000, so a centroid at 12500 mm gives
      // Zn = 12.5 m.
      get
      {
        if( _crossSection == null )
          return 0.0;

        var hgcs = _crossSection.GetAnalysisObject( MEnumAnalysisObjectType.HullGirderCalc ) as HgCrossSection;
        if( hgcs == null )
          return 0.0;

        return hgcs.Centroid.Z / 1000;
      }
    }

    public mdouble Yn
    {
      // Same conversion as Zn, applied to the horizontal centroid coordinate.
      get
      {
        if( _crossSection == null )
          return 0.0;

        var hgcs = _crossSection.GetAnalysisObject( MEnumAnalysisObjectType.HullGirderCalc ) as HgCrossSection;
        if( hgcs == null )
          return 0.0;

        return hgcs.Centroid.Y / 1000;
      }
    }

    public mdouble Iy
    {
      // Returned as the hull girder object stores it, with no unit conversion.
      get
      {
        if( _crossSection == null )
          return 0.0;

        var hgcs = _crossSection.GetAnalysisObject( MEnumAnalysisObjectType.HullGirderCalc ) as HgCrossSection;
        if( hgcs == null )
          return 0.0;

        return hgcs.Iy;
      }
    }

    public   mdouble Iz
    {
      get
      {
        if( _crossSection == null )
          return 0.0;

        var hgcs = _crossSection.GetAnalysisObject( MEnumAnalysisObjectType.HullGirderCalc ) as HgCrossSection;
        if( hgcs == null )
          return 0.0;

        return hgcs.Iz;
      }
    }

    public   mdouble Iyz
    {
      get
      {
        if( _crossSection == null )
          return 0.0;

        var hgcs = _crossSection.GetAnalysisObject( MEnumAnalysisObjectType.HullGirderCalc ) as HgCrossSection;
        if( hgcs == null )
          return 0.0;

        return hgcs.Iyz;
      }
    }

    public   mdouble It
    {
      // When IsS11A is set, the S11A shear flow object is read instead of the standard one.
      get
      {
        var sfManaged = MEnumAnalysisObjectType.ShearFlow;
        if( IsS11A )
          sfManaged = MEnumAnalysisObjectType.ShearFlowS11A;

        if( _crossSection == null )
          return 0.0;

        var mShearFlowSection = _crossSection.GetAnalysisObject( sfManaged ) as SFFacade.MShearFlowSection;
        if( mShearFlowSection == null )
          return 0.0;

        // The torsional moment of inertia is converted explicitly to metres to the fourth power.
        return mShearFlowSection.TorsionI.ConvertTo( Brix.Units.SecondMomentOfArea.MeterTotheFourth );
      }
    }

    public mdouble Iomega
    {
      get
      {
        if( _crossSection == null )
          return 0.0;

        var sfManaged = MEnumAnalysisObjectType.ShearFlow;
        if( IsS11A )
          sfManaged = MEnumAnalysisObjectType.ShearFlowS11A;

        var mShearFlowSection = _crossSection.GetAnalysisObject( sfManaged ) as SFFacade.MShearFlowSection;
        if( mShearFlowSection == null )
          return 0.0;

        // Unlike It, the raw amount is returned without a unit conversion.
        return mShearFlowSection.Iww.Amount;
      }
    }

    public mdouble FirstMomentOfAreaAboveNA
    {
      // Read from the hull girder object without conversion; zero when no section or no hull
      // girder object is present.
      get
      {
        if( _crossSection == null )
          return 0.0;

        var hgcs = _crossSection.GetAnalysisObject( MEnumAnalysisObjectType.HullGirderCalc ) as HgCrossSection;
        if( hgcs == null )
          return 0.0;

        return hgcs.FirstMomentOfInertiaAboveNeutralAxis;
      }
    }

    public   mdouble IoverS
    {
      get
      {
        if( _crossSection == null )
          return 0.0;

        var hgcs = _crossSection.GetAnalysisObject( MEnumAnalysisObjectType.HullGirderCalc ) as HgCrossSection;
        if( hgcs == null )
          return 0.0;

        return hgcs.I_S;
      }
    }

    public   mdouble SectionModulusAtDeck
    {
      // With Iy = 50 and a neutral axis to deck line distance of 10 m, this gives 5; a zero
      // distance gives infinity rather than an exception.
      get
      {
        return Iy/DistanceNaToDeckline;
      }
    }

    public   mdouble SectionModulusAtTop
    {
      // The distance comes from DistanceNaToTopOfContinuousStrMember, which takes a user-given
      // point when one is set.
      get
      {
        return Iy/DistanceNaToTopOfContinuousStrMember;
      }
    }

    public   mdouble SectionModulusAtBottom
    {
      // The bottom height is taken at the centreline (y = 0) and converted to metres: Zn = 8 m,
      // bottom 0 and Iy = 40 give 5.
      get
      {
        return Iy/(Zn - GetBottomHeight(0.0)/1000);
      }
    }

    public mdouble SectionModulusAtBottom_HSLC
    {
      // Uses the lowest bottom height of the section instead of the centreline value.
      get
      {
        return Iy / (Zn - GetMinBottomHeight() / 1000);
      }
    }



    public mdouble SectionModulusAtSide
    {
      // A symmetric section measures only to the largest y; otherwise the larger side wins. With
      // maxY 16000, minY -15000 and Yn -0.2 m, the sides give 16200 and 14800 mm, so 16.2 m is
      // used.
      get
      {
        var maxMin = new MMinMax();
        CrossSection.FindMinMax( ref maxMin);
        var Yn1 = Yn * 1000;

        var cs = CrossSection;
        var distNAToSide = cs.IsSymmetric ? (maxMin.maxY - Yn1) : Math.Max( (maxMin.maxY - Yn1), (Yn1 - maxMin.minY) );

        return Iz / ( distNAToSide / 1000 );
      }
    }

    public mdouble DistanceNaToDeckline   // Returns positive value in meter.
    {
      // Only the corner's z is used; the result is positive when the deck corner lies above the
      // neutral axis.
      get
      {
        mdouble yCorner = 0.0;
        mdouble zCorner = 0.0;
        GetDeckCorner( out yCorner, out zCorner);
        yCorner /= 1000;
        zCorner /= 1000;

        return zCorner - Zn;
      }
    }

    // Section Modulus, NEO User Manual Section 9.9.2.3:
    public double DistanceNaToTopOfContinuousStrMemberCalc(bool withUserValue,
                                                           out double yT, out double zT, out double zTbase,
                                                           out int numberOfPoints)
    {
      // Starts from the deck corner distance, then scales each candidate point's distance by 0.9 +
      // 0.2 |y| / B and keeps the largest. For example, with the corner at 20 m, Zn = 9 m, a point
      // 2 m above the corner at y = 8 and B = 32, the scaled value is 13 × 0.95 = 12.35. This
      // exceeds 11, so that point is chosen. If no point exceeds the corner distance, yT and zT
      // stay zero and zTbase equals the corner height.
      yT = 0.0; zT = 0.0; zTbase = 0.0;
      numberOfPoints = 0;

      mdouble yCorner = 0.0;
      mdouble zCorner = 0.0;
      GetDeckCorner(out yCorner, out zCorner);
      yCorner /= 1000;
      zCorner /= 1000;


      var D = _hullModelShip.MainDimensions.D;
      var B = _hullModelShip.MainDimensions.B;

      var dToC = zCorner - Zn;



      var listY = new List<double>();
      var listZ = new List<double>();
      // Without the user value, only the geometric points above deck and the qualifying plates are
      // considered.
      if (withUserValue == true)
      {
        if (DistanceFromVerticalCentreLine > 0 ||
           HeightFromBaseline > 0)   // Always ADDITION
        {
          listY.Add(DistanceFromVerticalCentreLine / 1000);
          listZ.Add(HeightFromBaseline / 1000 - zCorner);
        }
        else
        {
          // Candidate heights are stored relative to the deck corner, matching the user point
          // above.
          CrossSectionUtils.GetCrossSectionContinuousStrengthMemberPointsAboveDeck(_crossSection, D, B, listY, listZ); 
        }
      }
      else
      {
        CrossSectionUtils.GetCrossSectionContinuousStrengthMemberPointsAboveDeck(_crossSection, D, B, listY, listZ); 
      }

      // Only plates reaching above the deck corner with bending and shear efficiency both above
      // 0.9 count; both end points of each are added.
      foreach (var prPlate in AllPrPlates)
      {
        if (prPlate.MaxZ / 1000 > zCorner && prPlate.BendingEfficiency > 0.9 && prPlate.ShearEfficiency > 0.9)
        {
          listY.Add(prPlate.StartPoint.Y / 1000);
          listZ.Add(prPlate.StartPoint.Z / 1000 - zCorner);

          listY.Add(prPlate.EndPoint.Y / 1000);
          listZ.Add(prPlate.EndPoint.Z / 1000 - zCorner);
        }
      }

      // The strict comparison keeps the first point of several with equal scaled distance.
      for (var i = 0; i < listY.Count; i++)
      {
        var dToTopPoint = (zCorner - Zn + listZ[i]) * (0.9 + 0.2 * (Math.Abs(listY[i]) / B));
        if(dToTopPoint > dToC)
        {
          dToC = Math.Max(dToC, dToTopPoint);
          yT = listY[i];
          zT = listZ[i];
        }
      }
      // The chosen point is returned in millimetres, and zTbase adds back the corner height to
      // measure it from the baseline.
      yT = yT * 1000;
      zT = zT * 1000;
      zTbase = zT + zCorner * 1000;
      // Counts every candidate examined, not only points above the deck corner distance.
      numberOfPoints = listY.Count;

      return dToC;
    }



    public mdouble DistanceNaToTopOfContinuousStrMember
    {
      get
      {
        // Always includes the user-given point and discards the position outputs.
        return DistanceNaToTopOfContinuousStrMemberCalc(true, out var yT, out var zT, out var zTbase, out var numberOfPoints);
      }
    }


    public List<HSLCSectionModulusRequirementEntry> HSLCSectionModulusRequirementEntries
    {
      get
      {
        return _sectionModulusRequirementEntriesHSLC;
      }
    }

    public List<RUNAVSectionModulusRequirementEntry> RUNAVSectionModulusRequirementEntries
    {
      get
      {
        return _sectionModulusRequirementEntriesRUNAV;
      }
    }

    public void AddSectionModulusRequirementEntry(double zReq, EnumCalcPosition position, HSLCSagHogCreHolEnum sagHogCreHol, HSLCLoadScenarioEnum loadScenario, HSLCLoadingCondition loadingCondition)
    {
      // Entries are appended without a duplicate check, so the matching Find returns the first
      // entry added for a combination.
      var entry = new HSLCSectionModulusRequirementEntry();
      entry.ZReq = zReq;
      entry.Position = position;
      entry.LoadScenario = loadScenario;
      entry.SagHogCreHol = sagHogCreHol;
      entry.LoadingCondition = loadingCondition;

      _sectionModulusRequirementEntriesHSLC.Add(entry);
    }

    public void AddSectionModulusRequirementEntry(double zReq, EnumCalcPosition position, RUNAVSagHogCreHolEnum sagHogCreHol, RUNAVLoadScenarioEnum loadScenario, RUNAVLoadingCondition loadingCondition)
    {
      var entry = new RUNAVSectionModulusRequirementEntry();
      entry.ZReq = zReq;
      entry.Position = position;
      entry.LoadScenario = loadScenario;
      entry.SagHogCreHol = sagHogCreHol;
      entry.LoadingCondition = loadingCondition;

      _sectionModulusRequirementEntriesRUNAV.Add(entry);
    }
    /// <summary>
    /// Loading conditions are matched by their Condition value rather than by reference; the result
    /// is null when nothing matches.
    /// </summary>
    public HSLCSectionModulusRequirementEntry FindSectionModulusRequirementEntry(EnumCalcPosition position, HSLCSagHogCreHolEnum sagHogCreHol, HSLCLoadScenarioEnum loadScenario, HSLCLoadingCondition loadingCondition)
    {
      return HSLCSectionModulusRequirementEntries.Find(x => x.Position == position &&
                                                      x.SagHogCreHol == sagHogCreHol &&
                                                      x.LoadScenario == loadScenario &&
                                                      x.LoadingCondition.Condition == loadingCondition.Condition);
    }
    /// <summary>
    /// Same matching rule as the HSLC lookup, applied to the RUNAV entries.
    /// </summary>
    public RUNAVSectionModulusRequirementEntry FindSectionModulusRequirementEntry(EnumCalcPosition position, RUNAVSagHogCreHolEnum sagHogCreHol, RUNAVLoadScenarioEnum loadScenario, RUNAVLoadingCondition loadingCondition)
    {
      return RUNAVSectionModulusRequirementEntries.Find(x => x.Position == position &&
                                                      x.SagHogCreHol == sagHogCreHol &&
                                                      x.LoadScenario == loadScenario &&
                                                      x.LoadingCondition.Condition == loadingCondition.Condition);
    }
    /// <summary>
    /// Passes the section straight to the shared utility, so the value is not cached between calls.
    /// </summary>
    public   mdouble GetBottomHeightAtY( mdouble y )
    {
      return CrossSectionUtils.GetCrossSectionBottomHeight(CrossSection, y);
    }

    public   mdouble GetWetDeckHeightAtY( mdouble y )
    {
      return CrossSectionUtils.GetCrossSectionWetDeckHeight(CrossSection, y);
    }

    /// <summary>
    /// Zero when no section is attached.
    /// </summary>
    public   mdouble StandardSpanOfLongitudinals
    {
      get
      {
        if( _crossSection == null )
          return 0.0;

        return _crossSection.StdLongSpan;
      }
    }

    /// <summary>
    /// A user-given coordinate; a value above zero, either here or in HeightFromBaseline, makes the
    /// top-of-member calculation use it.
    /// </summary>
    public   mdouble DistanceFromVerticalCentreLine
    {
      get
      {
        if( _crossSection != null )
          return _crossSection.Ya_contmemb;

        return 0.0;
      }
    }

    public   mdouble HeightFromBaseline
    {
      get
      {
        if( _crossSection != null )
          return _crossSection.Za_contmemb;

        return 0.0;
      }
    }

    /// <summary>
    /// Fixed at construction from the ship type and geometry test.
    /// </summary>
    public mbool IsSingleSidedBulkCarrier
    {
      get
      {
        return _isSingleSidedBulkCarrier;
      }
    }

    public mbool IsBulkCarrier
    {
      get
      {
        return _isBulkCarrier;
      }
    }

    public mbool IsDryCargo
    {
      get
      {
        return _isDryCargo;
      }
    }

    public List<PrPlate> AllPrPlates
    {
      get
      {
        // Built from the panels on first access only; later panel additions are not reflected.
        if( _allPrPlates == null )
        {
          _allPrPlates = new List<PrPlate>();
          _allPrPlates = prPanels
            .SelectMany( prPanel => prPanel.AllPrPlates ).ToList();
        }

        return _allPrPlates;
      }
    }

    public List<PrPlate> prPlates
    {
      get
      {
        // Rebuilt from the current panels on every access, so each call returns a new list that
        // reflects panels added since.
        return prPanels
          .SelectMany( prPanel => prPanel.prPlates ).ToList();
      }
    }
  }
}
