/*
 * Adapts a stiffener span on a transverse bulkhead to the panel-calculation interface, so rule
 * checks can read its geometry, material, compartments and section properties and store their
 * results on it. Assigning StiffenerSpanPlateIntersection and Stiffener sets position codes,
 * watertightness, override factors and the profile held in a PcGeneralStiffenerSectionProperties
 * instance. Most section values are then obtained from that instance using the plate thickness,
 * effective width and web angle kept here. Span, spacing, bending and shear spans and yield can be
 * replaced by iteration values, which apply only while the owning structure part is iterating.
 * Load calculation points are built by MakeLCPList, and results are gathered in per-check lists
 * that ClearResults empties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OBBEBEX.One.Geometry;
using OBBEBEX.ShipRules.PanelCalcComponent;
using MEnumLevel1 = GALDALOR.Nauticus.Hull.CrossSection.MEnumLevel1;
using MEnumLevel2 = GALDALOR.Nauticus.Hull.CrossSection.MEnumLevel2;
using MEnumSteelType = GALDALOR.Nauticus.Hull.CrossSection.MEnumSteelType;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel.Helpers;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.CommonModels;
using GALDALOR.Nauticus.Hull.CsisModel;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.Hull.ProfileLibrary;
using GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel;
using GALDALOR.Nauticus.TransverseBulkhead.Plugin.Helpers;
using GALDALOR.Nauticus.TransverseBulkhead.Plugin.Model;

namespace GALDALOR.Nauticus.TransverseBulkhead.Plugin.CapacityModels;

/// <summary>
/// Holds one stiffener span's state for the panel calculation and forwards section-property work to
/// the private PcGeneralStiffenerSectionProperties created in the constructor; position codes and
/// compartment data come from the TrvBhdLocalScantling base.
/// </summary>
public class TrvBhdPcStiffenerSpan : TrvBhdLocalScantling, IPcStiffenerSpan
{
    #region Private members

    /// <summary>
    /// Backing field for StiffenerSpanPlateIntersection; it is null until the setter runs, and the
    /// end-fixity and position-code logic all read through it.
    /// </summary>
    private StiffenerSpanPlateIntersection _stiffenerSpanPlateIntersection;
    private Stiffener _stiffener;
    /// <summary>
    /// Load calculation points built by MakeLCPList; it stays null until that method is called, and
    /// ResetLCPPressures checks for that case.
    /// </summary>
    private ListIPcLoadCalculationPoint _lcpList;
    /// <summary>
    /// Connection strength entries added through the AddConnectionStrengthData overloads and
    /// searched by GetPressure in insertion order.
    /// </summary>
    private List<IPcConnectionStrengthData> _connectionStrengthDataList;

    /// <summary>
    /// Set by PrecomputeSlope; before that call it keeps the default 0, and a NaN from GetSlopeAt
    /// is replaced with 90 the first time Slope is read.
    /// </summary>
    private double _slope;
    /// <summary>
    /// Lazy cache for PlateSlopeAngleInwardsAndUpwards; null means not yet computed, and it is not
    /// cleared when the slope changes later.
    /// </summary>
    private double? _plateSlopeAngleInwardsAndUpwards;


    // Results:
    private readonly List<object> _corrosionAdditionResults = new();
    /// <summary>
    /// Each result list is filled only through its Add method, which skips null, and ClearResults
    /// empties all of them together; some lists here have no Add method in this class.
    /// </summary>
    private readonly List<object> _slendernessResults = new();
    private readonly List<object> _bucklingResults = new();
    private readonly List<object> _bucklingIntermediateResults = new();
    private readonly List<object> _yieldingResults = new();
    private readonly List<object> _minThicknessResults = new();
    private readonly List<object> _mainFrameYieldingResults = new();
    private readonly List<object> _mainFrameBracketYieldingResults = new();
    private readonly List<object> _mainFrameBucklingResults = new();
    private readonly List<object> _mainFrameBucklingIntermediateResults = new();
    private readonly List<object> _mainFrameMinimumRequirementResults = new();
    private readonly List<object> _mainFramePrescriptiveFatigueResults = new();
    private readonly List<object> _iceClassResults = new();
    private readonly List<object> _weldingResults = new();
    private readonly List<object> _bowImpactResults = new();
    private readonly List<object> _pitchSlammingResults = new();
    private readonly List<object> _bottomSlammingResults = new();
    private readonly List<object> _wetDeckSlammingResults = new();

    #endregion

    /// <summary>
    /// Raw iteration yield; the IterateYield getter returns it only when it is above 0.001 and the
    /// panel's structure part is iterating, so leaving it at 0 means no override.
    /// </summary>
    public double _iterateYield;

    /// <summary>
    /// Tri-state cache: null means the bottom-girder slenderness condition has not been evaluated
    /// yet.
    /// </summary>
    private bool? _FBbottomGirderSpecialSlendernessReq;
    private double _corrosionAdditionWeb;
    private double _corrosionAdditionFlange;

    /// <summary>
    /// Each public _iterate field pairs with a private base value below; the matching property
    /// returns the iterate value only during iteration and only when it is above 0.001.
    /// </summary>
    public double _iterateSpan;
    private double _span;

    public double _iterateEffectiveShearSpan;
    private double _effectiveShearSpan;

    public double _iterateEffectiveBendingSpan;
    private double _effectiveBendingSpan;

    public double _iterateSpacing;
    private double _spacing;
    /// <summary>
    /// The effective width and the three cached section values below belong together; changing the
    /// width through its setter zeroes the caches so the lazy getters compute again.
    /// </summary>
    protected double _plateEffectiveWidth;
    private double _netMomentOfInertiaAxisParallelToPlateEffectiveWidth;
    protected double _grossSectionModulusTopOfStiffenerPlateEffectiveWidth;
    private double _grossSectionModulusBottomOfStiffenerPlateEffectiveWidth;
    /// <summary>
    /// Set alongside IsWatertight whenever StiffenerSpanPlateIntersection is assigned; false when
    /// the intersection is null.
    /// </summary>
    private bool _isExposedPartOfMachineryCasing;

    /// <summary>
    /// Assigning this drives several derived values at once, so the intersection must be set before
    /// position codes, watertightness, end fixity or the f_bdg and f_shr overrides are read.
    /// </summary>
    public StiffenerSpanPlateIntersection StiffenerSpanPlateIntersection
    {
        get => _stiffenerSpanPlateIntersection;
        set
        {
            _stiffenerSpanPlateIntersection = value;

            // Runs first so Level1Position and Level2Position match the new span; with a null
            // intersection SetPosCode returns early and keeps the previous codes.
            SetPosCode();

            // A null intersection gives false for both watertight and machinery-casing flags
            // rather than throwing.
            IsWatertight = _stiffenerSpanPlateIntersection != null && GALDALOR.Commons.StructuralModel.Helpers.Utilities.GetWatertight(_stiffenerSpanPlateIntersection.StiffenerSpan);
            _isExposedPartOfMachineryCasing = _stiffenerSpanPlateIntersection != null && GALDALOR.Commons.StructuralModel.Helpers.Utilities.GetMachineryCasing(_stiffenerSpanPlateIntersection.StiffenerSpan);

            var stiffenerSpan = _stiffenerSpanPlateIntersection?.StiffenerSpan;

            // Only end-fixed spans turn on the overrides; for other fixities the existing override
            // flags and values are left as they were.
            if (stiffenerSpan != null && stiffenerSpan.EndFixity == StiffenerEndFixity.EndFixed)
            {
                IsFbdgOverridden = true;
                // A user-entered factor takes precedence, and the rule value is computed only when
                // the user value is null.
                FbdgOverridden = stiffenerSpan.User_f_bdg ?? stiffenerSpan.GetF_bdgRuleValue();

                IsFshrOverridden = true;
                FshrOverridden = stiffenerSpan.User_f_shr ?? stiffenerSpan.GetF_shrRuleValue();
            }
        }
    }

    /// <summary>
    /// The setter dereferences the new value at once, so assigning null throws a
    /// NullReferenceException.
    /// </summary>
    public Stiffener Stiffener
    {
        get => _stiffener;
        set
        {
            _stiffener = value;
            // The field is assigned before this point because StType and WebSlopeAngleInDegrees
            // both read the Stiffener property; only the first profile entry's dimensions feed the
            // section properties.
            if (_stiffener.ProfilePropertyEntries.Count >= 1)
            {
                PcGeneralStiffenerSectionProperties.SetMStiffenerProperties(0, _stiffener.RusCode(), StType,
                                                                            _stiffener.Height(), _stiffener.FlangeBreadth(), _stiffener.WebThickness(),
                                                                            _stiffener.FlangeThickness(), WebSlopeAngleInDegrees);
                PcGeneralStiffenerSectionProperties.Prof =
                    PcGeneralStiffenerSectionProperties.GetStiffenerProfile(false);
            }
            else
            {
                // Without profile entries an empty StiffenerProfile is used, so later section
                // queries work on a blank profile instead of stale data.
                PcGeneralStiffenerSectionProperties.Prof = new StiffenerProfile();
            }
        }
    }

    public StiffenerProfile GetStiffenerProfile(bool forcePerpendicular = false)
    {
        return PcGeneralStiffenerSectionProperties.GetStiffenerProfile(false);
    }

    /// <summary>
    /// Changes the stored dimensions and then rebuilds Prof from them, so the profile object and
    /// the raw dimensions stay in step.
    /// </summary>
    public void SetStiffenerProperties(ProfileType stType, double h, double bf, double tw, double tf, string russianCode)
    {
        PcGeneralStiffenerSectionProperties.ChangeMStiffenerProperties(russianCode, (int)stType, h, bf, tw, tf);
        PcGeneralStiffenerSectionProperties.Prof = PcGeneralStiffenerSectionProperties.GetStiffenerProfile(false);
    }


    /// <summary>
    /// Resolved through the stiffener's parent group on every access, so Stiffener must already be
    /// set.
    /// </summary>
    public override Panel Panel => Stiffener.ParentGroup.ParentPanel;

    public IPcStiffener PcStiffener { get; set; }

    public override IPcLoadCalculationPoint PcLCP { get; set; }

    public string Name => Stiffener.Name;

    public string SpanId { get; set; }

    private PcGeneralStiffenerSectionProperties PcGeneralStiffenerSectionProperties { get; set; }

    public bool CalculateThisStiffener { get; set; } = true;

    /// <summary>
    /// Creates the empty connection-strength list and the section-property holder that most
    /// geometric properties depend on.
    /// </summary>
    public TrvBhdPcStiffenerSpan()
    {
        _connectionStrengthDataList = new List<IPcConnectionStrengthData>();
        PcGeneralStiffenerSectionProperties = new PcGeneralStiffenerSectionProperties();
    }

/// <summary>
/// Steel type (Group 1, 2 or 3)
/// </summary>
    public MEnumSteelType MaterialTypeId => (MEnumSteelType)ShipData.Plugin.Model.Materials.GetMaterialTypeIdFromId(Stiffener.MaterialId);

/// <summary>
/// Tensile strength
/// </summary>
    public double TensileStrength => ShipData.Plugin.Model.Materials.GetTensileStrengthFromId(Stiffener.MaterialId);

/// <summary>
/// Material Name
/// </summary>
    public string MaterialName => ShipData.Plugin.Model.Materials.GetNameFromId(Stiffener.MaterialId);

    /// <summary>
    /// Returns the iteration yield only during iteration; any other time it reports 0, which the
    /// Yield getter treats as no override.
    /// </summary>
    public double IterateYield
    {
        get
        {
            if (_iterateYield > 0.001 && PcPanel.PcStructurePart.IsIteration)
            {
                return _iterateYield;
            }

            return 0;
        }
        set => _iterateYield = value;
    }

/// <summary>
/// Yield stress, N/mm2
/// </summary>
    public double Yield
    {
        get
        {
            if (IterateYield > 0.001)
            {
                return IterateYield;
            }

            return ShipData.Plugin.Model.Materials.GetYieldFromId(Stiffener.MaterialId);
        }
    }

    /// <summary>
    /// Grade text built from the steel group and the effective yield, so an iteration yield also
    /// changes this string.
    /// </summary>
    public string Steel => PcUtils.SteelGrade(MaterialTypeId, Yield);

    public double GetBendingEfficiency()
    {
        return 0;
    }

    public double GetShearEfficiency()
    {
        return 0;
    }

    public double UnitWarpingLCP => 0;

    /// <summary>
    /// Reads the value stored by PrecomputeSlope; a NaN is logged with the span end points and LCP
    /// position in metres, then replaced by 90 and stored so the error is logged only once.
    /// </summary>
    public double Slope
    {
        get
        {
            if (double.IsNaN(_slope))
            {
                LogService.ErrorMessage(Constants.LogServiceCalculateCategory, "Could not find slope of stiffener span at LCP point.", null, true, 
                    $"From [{pcStartPoint.X}, {pcStartPoint.Y}, {pcStartPoint.Z}] to [{pcEndPoint.X}, {pcEndPoint.Y}, {pcEndPoint.Z}]\n"
                    +$"LCP point: [{PcLCP.pcPosition.X / 1e3}, {PcLCP.pcPosition.Y / 1e3}, {PcLCP.pcPosition.Z / 1e3}]\n"
                    +"Default to 90 degree (vertical)");
                _slope = 90;
            }
            return _slope;
        }
    }

    /// <summary>
    /// PcLCP must be set before this call; its position is in millimetres and is divided by 1000
    /// because GetSlopeAt receives metres.
    /// </summary>
    public void PrecomputeSlope()
    {
        _slope = GetSlopeAt(PcLCP.pcPosition.X / 1000, PcLCP.pcPosition.Y / 1000, PcLCP.pcPosition.Z / 1000);
    }

    /// <summary>
    /// Computed from Slope on first read and then cached, so PrecomputeSlope should run before the
    /// first access.
    /// </summary>
    public double PlateSlopeAngleInwardsAndUpwards
    {
        get
        {
            if (_plateSlopeAngleInwardsAndUpwards == null)
            {
                _plateSlopeAngleInwardsAndUpwards = GetPlateSlopeAngleInwardsAndUpwards(Slope);
            }

            return Convert.ToDouble(_plateSlopeAngleInwardsAndUpwards);
        }
    }

    /// <summary>
    /// A stiffener without a web angle plate is treated as perpendicular to its plate, 90 degrees.
    /// </summary>
    public double AngleBetweenWebAndPlate
    {
        get
        {
            if (!Stiffener.HasWebAnglePlate)
            {
                return 90;
            }

            return Stiffener.WebAnglePlateInDegrees;
        }
    }

    public bool IsFbdgOverridden { get; set; }

    public double FbdgOverridden { get; set; }

    public bool IsFshrOverridden { get; set; }

    public double FshrOverridden { get; set; }

    /// <summary>
    /// Logs an error and returns 0 on every read.
    /// </summary>
    public double LengthLowerBracket
    {
        get
        {
            LogService.ErrorMessage("Not Implemented", "TrvBhdPcStiffenerSpan.LengthLowerBracket", false);
            return 0;
        }
    }

    /// <summary>
    /// True exactly for longitudinal stiffeners.
    /// </summary>
    public bool FBnoHullGirderBending =>
        StiffenerType == StiffenerTypeEnum.Longitudinal;



    /// <summary>
    /// Requires a longitudinal stiffener whose level-one position is hatch coaming, hatch cover,
    /// strength or local strengthening.
    /// </summary>
    public bool FBisStrengtheningHatchCoamingOrCover =>
    (StiffenerType == StiffenerTypeEnum.Longitudinal) &&
        ((Level1Position == MEnumLevel1.beam_hatch_coaming) ||
        (Level1Position == MEnumLevel1.beam_hatch_cover) ||
        (Level1Position == MEnumLevel1.strength) ||
        (Level1Position == MEnumLevel1.local_strengthening));

    /// <summary>
    /// Evaluated once and cached; it is true only for a watertight longitudinal stiffener in a
    /// ballast water tank with exactly two longitudinal stiffeners counted between its neighbouring
    /// bottom girders.
    /// </summary>
    public bool FBbottomGirderSpecialSlendernessReq
    {
        get
        {
            if (_FBbottomGirderSpecialSlendernessReq == null)
            {
                if (IsWatertight && StiffenerType == StiffenerTypeEnum.Longitudinal && GetCurrentCompartmentType() == CSRCompartmentTypeEnum.BallastWaterTank)
                {
                    _FBbottomGirderSpecialSlendernessReq = GetNumberOfLongStiffenerBetweenBottomGirder(TrvBhdPart) == 2;
                }
                else
                {
                    _FBbottomGirderSpecialSlendernessReq = false;
                }
            }

            return _FBbottomGirderSpecialSlendernessReq.Value;
        }
    }

    /// <summary>
    /// Reads log an error and return 0, and the setter discards the value.
    /// </summary>
    public double RequiredSectionModulusMainFrame
    {
        get
        {
            LogService.ErrorMessage("Not Implemented", "TrvBhdPcStiffenerSpan.RequiredSectionModulusMainFrame ", false);
            return 0;
        }
        set { }
    }

    /// <summary>
    /// Web height is taken with no attached plate (thickness and width 0) and a 90 degree web
    /// angle.
    /// </summary>
    public double prGeneralStiffener_hw
    {
        get
        {
            return PcGeneralStiffenerSectionProperties.GetNetPropertiesWithPlate(0, 0, 90, false).WebHeightNet;
        }
    }

    /// <summary>
    /// The stored integer profile type is mapped back to the ProfileType enum and its name is
    /// returned.
    /// </summary>
    public string ProfileTypeName =>
        Enum.GetName(typeof(ProfileType),
            ProfileTypeEnums.GetProfileTypeEnumFromIntegerValue(PcGeneralStiffenerSectionProperties.StiffenerProperties.StType,
                ProfileType.AllProfiles));

    public ProfileCategory ProfileCategory =>
        ProfileTypeEnums.GetCategoryFromType(ProfileTypeEnums.GetProfileTypeEnumFromIntegerValue(PcGeneralStiffenerSectionProperties.StiffenerProperties.StType,
            ProfileType.AllProfiles));

    public string ProfileDimensionString => PcGeneralStiffenerSectionProperties.StiffenerProperties.DimensionsString;

    public Compartment CurrentCompartment { get; set; }

    public Compartment AdjacentCompartment { get; set; }

    public override CCompartment GetCurrentCsisCompartment()
    {
        return CurrentCompartment?.CsisComp;
    }

    public override CCompartment GetAdjacentCsisCompartment()
    {
        return AdjacentCompartment?.CsisComp;
    }

    /// <summary>
    /// True when the compartment exists, has a negative CSIS mapping and is not the outside; a null
    /// compartment gives false.
    /// </summary>
    public bool IsCurrentCompartmentUnMapped()
    {
        return CurrentCompartment != null && CurrentCompartment.CsisMapping < 0 && !CurrentCompartment.IsOutside;
    }

    public bool IsAdjacentCompartmentUnMapped()
    {
        return AdjacentCompartment != null && AdjacentCompartment.CsisMapping < 0 && !AdjacentCompartment.IsOutside;
    }



    /// <summary>
    /// Falls back to Normal when the current compartment or its CSIS compartment is null.
    /// </summary>
    public CSRCompartmentTypeEnum GetCurrentCompartmentType()
    {
        if (CurrentCompartment?.CsisComp != null)
        {
            return (CSRCompartmentTypeEnum)CurrentCompartment.GetCompartmentType();
        }

        return CSRCompartmentTypeEnum.Normal;
    }

    /// <summary>
    /// Falls back to Normal only when the adjacent compartment is null; unlike the
    /// current-compartment version it does not check CsisComp.
    /// </summary>
    public CSRCompartmentTypeEnum GetAdjacentCompartmentType()
    {
        if (AdjacentCompartment != null)
        {
            return (CSRCompartmentTypeEnum)AdjacentCompartment.GetCompartmentType();
        }

        return CSRCompartmentTypeEnum.Normal;
    }

    public string GetCompartmentName(CCompartment curComp)
    {
        return PcCompartmentHelper.GetCompartmentName(curComp);
    }

    public string GetCompartmentTypeAsString(CSRCompartmentTypeEnum compType)
    {
        return PcCompartmentHelper.GetCompartmentTypeAsString(compType);
    }
    
    /// <summary>
    /// The setter also pushes the value into the section-property holder, so net properties
    /// computed there use the same corrosion addition.
    /// </summary>
    public double CorrosionAdditionWeb
    {
        get => _corrosionAdditionWeb;
        set
        {
            PcGeneralStiffenerSectionProperties.CorrosionAdditionWeb = value;
            _corrosionAdditionWeb = value;
        }
    }

    public double CorrosionAdditionFlange
    {
        get => _corrosionAdditionFlange;
        set
        {
            PcGeneralStiffenerSectionProperties.CorrosionAdditionFlange = value;
            _corrosionAdditionFlange = value;
        }
    }

    public bool IsCorrosionAdditionWebOverridden => false;

    public bool IsCorrosionAdditionFlangeOverridden => false;

    
    public bool IsCorrosionAdditionUpperBracketOverridden => false;

    public bool IsCorrosionAdditionLowerBracketOverridden => false;
    
    
    /// <summary>
    /// Gross web thickness minus the web corrosion addition, for example 12 minus 2 gives 10.
    /// </summary>
    public double WebThicknessNet => WebThickness - CorrosionAdditionWeb;

    public double WebThickness => PcGeneralStiffenerSectionProperties.tw;

    public double FlangeThicknessNet => FlangeThickness - CorrosionAdditionFlange;

    public double FlangeThickness => PcGeneralStiffenerSectionProperties.tf;

    /// <summary>
    /// Combines the watertight boundary flag with both CSIS compartments to decide tank-boundary
    /// status.
    /// </summary>
    public bool IsOnTankBoundary => PcCompartmentHelper.OnTankBoundary(IsOnCompartmentBoundary,
        GetCurrentCsisCompartment(), GetAdjacentCsisCompartment());

    public bool IsOnSeaChestBoundary => PcCompartmentHelper.IsOnSeaChestBoundary(IsOnCompartmentBoundary,
        GetCurrentCsisCompartment(), GetAdjacentCsisCompartment());

    public bool IsInnerBottom => PcUtils.IsInnerBottom(Level1Position, Level2Position);

    public IPcPlate AttachedPlating { get; set; }

    /// <summary>
    /// Copies the attached plate's corrosion addition, or 0 without plating, into the
    /// section-property holder; call it after AttachedPlating is assigned.
    /// </summary>
    public void GetAttachedPlatingValues()
    {
        PcGeneralStiffenerSectionProperties.CorrosionAdditionPlate = CorrosionAdditionPlate;
    }

    public bool IsMainFrame => Stiffener.IsMainFrameStiffener;

    public bool IsOnDryBulkCargoHoldBoundary => PcCompartmentHelper.IsOnDryBulkCargoHoldBoundary(IsOnCompartmentBoundary,
        GetCurrentCsisCompartment(), GetAdjacentCsisCompartment());

    public bool IsInForemostHold => Stiffener.InForemostCargoHold;

    public bool IsBucklingStiffener => false;

    /// <summary>
    /// Bounds of the span end points, which are in millimetres like the LCP positions.
    /// </summary>
    public double MaxY => Math.Max(pcStartPoint.Y, pcEndPoint.Y);

    public double MinY => Math.Min(pcStartPoint.Y, pcEndPoint.Y);

    public double MaxZ => Math.Max(pcStartPoint.Z, pcEndPoint.Z);

    public double MinZ => Math.Min(pcStartPoint.Z, pcEndPoint.Z);

    /// <summary>
    /// Derived from the first profile entry's profile type; with no entries it returns the enum
    /// default.
    /// </summary>
    public StiffenerTypeEnum StiffenerType
    {
        get => Stiffener.ProfilePropertyEntries.Count >= 1
            ? PcUtils.GetStiffenerType(Stiffener.ProfilePropertyEntries[0].Properties.ProfileType)
            : default;
    }

    public bool IsPrimarySupportMember
    {
        get => PcUtils.IsPrimarySupportMember(Level1Position, Level2Position);
    }

    public double Height => PcGeneralStiffenerSectionProperties.h;

    public double FlangeBreadth => PcGeneralStiffenerSectionProperties.bf;

    /// <summary>
    /// Integer profile type read from the stiffener each time.
    /// </summary>
    public int StType => Stiffener.StiffenerType();

    public double IterateSpan
    {
        get
        {
            if (_iterateSpan > 0.001 && PcPanel.PcStructurePart.IsIteration)
            {
                return _iterateSpan;
            }

            return 0;
        }
        set => _iterateSpan = value;
    }

    /// <summary>
    /// Example: with _iterateSpan set to 2500 and the structure part iterating, Span is 2500;
    /// outside iteration the stored _span is returned even though the iteration value is kept.
    /// </summary>
    public virtual double Span
    {
        get
        {
            if (IterateSpan > 0.001)
            {
                return IterateSpan;
            }

            return _span;
        }
        set => _span = value;
    }

    public double IterateEffectiveShearSpan
    {
        get
        {
            if (_iterateEffectiveShearSpan > 0.001 && PcPanel.PcStructurePart.IsIteration)
            {
                return _iterateEffectiveShearSpan;
            }

            return 0;
        }
        set => _iterateEffectiveShearSpan = value;
    }

    /// <summary>
    /// Follows the same iteration rule as Span, using the iteration shear span when it applies.
    /// </summary>
    public virtual double EffectiveShearSpan
    {
        get
        {
            if (IterateEffectiveShearSpan > 0.001)
            {
                return IterateEffectiveShearSpan;
            }

            return _effectiveShearSpan;
        }
        set => _effectiveShearSpan = value;
    }

    public double IterateEffectiveBendingSpan
    {
        get
        {
            if (_iterateEffectiveBendingSpan > 0.001 && PcPanel.PcStructurePart.IsIteration)
            {
                return _iterateEffectiveBendingSpan;
            }

            return 0;
        }
        set => _iterateEffectiveBendingSpan = value;
    }

    /// <summary>
    /// Follows the same iteration rule as Span, using the iteration bending span when it applies.
    /// </summary>
    public virtual double EffectiveBendingSpan
    {
        get
        {
            if (IterateEffectiveBendingSpan > 0.001)
            {
                return IterateEffectiveBendingSpan;
            }

            return _effectiveBendingSpan;
        }
        set => _effectiveBendingSpan = value;
    }

    /// <summary>
    /// Aliases that always reflect any active iteration values.
    /// </summary>
    public double BendingSpan => EffectiveBendingSpan;

    public double ShearSpan => EffectiveShearSpan;

    public double IterateSpacing
    {
        get
        {
            if (_iterateSpacing > 0.001 && PcPanel.PcStructurePart.IsIteration)
            {
                return _iterateSpacing;
            }

            return 0;
        }
        set => _iterateSpacing = value;
    }

    /// <summary>
    /// Follows the same iteration rule as Span for the stiffener spacing.
    /// </summary>
    public virtual double Spacing
    {
        get
        {
            if (IterateSpacing > 0.001)
            {
                return IterateSpacing;
            }

            return _spacing;
        }
        set => _spacing = value;
    }

    /// <summary>
    /// 0 when no attached plating is set, so net plate properties then carry no plate corrosion.
    /// </summary>
    public double CorrosionAdditionPlate
    {
        get
        {
            if (AttachedPlating != null)
            {
                return AttachedPlating.CorrosionAddition;
            }

            return 0;
        }
    }

    /// <summary>
    /// Taken from the holder's net stiffener properties, which depend on the corrosion additions
    /// already pushed into it.
    /// </summary>
    public double NetArea => PcGeneralStiffenerSectionProperties.NetStiffenerProperties.NetArea;

    public double FlangeBreadthNet => FlangeBreadth - CorrosionAdditionFlange;

    public double LateralDeformationAdditionWeb
    {
        get => PcGeneralStiffenerSectionProperties.LateralDeformationAdditionWeb;
        set => PcGeneralStiffenerSectionProperties.LateralDeformationAdditionWeb = value;
    }

    /// <summary>
    /// Changes smaller than or equal to 0.1 are ignored, for example 600 to 600.05 keeps 600 and
    /// keeps the caches; a larger change zeroes the cached inertia and section moduli so they are
    /// recomputed.
    /// </summary>
    public double PlateEffectiveWidth
    {
        get => _plateEffectiveWidth;
        set
        {
            if (Math.Abs(_plateEffectiveWidth - value) > 0.1)
            {
                _plateEffectiveWidth = value;
                _netMomentOfInertiaAxisParallelToPlateEffectiveWidth = 0;
                _grossSectionModulusTopOfStiffenerPlateEffectiveWidth = 0;
                _grossSectionModulusBottomOfStiffenerPlateEffectiveWidth = 0;
            }
        }
    }

    public double PlateEffectiveWidthYield { get; set; }

    public double PlateNetThickness { get; set; }

    public double PlateGrossThickness { get; set; }

    /// <summary>
    /// The governing gross section modulus is the smaller of the top and bottom values.
    /// </summary>
    public double GrossSectionModulusPlateEffectiveWidth => Math.Min(GrossSectionModulusBottomOfStiffenerPlateEffectiveWidth,
        GrossSectionModulusTopOfStiffenerPlateEffectiveWidth);

    /// <summary>
    /// While the cache field is 0 or less, the value is computed from the net plate thickness,
    /// effective width and web angle and returned without being stored, so each such read computes
    /// it again.
    /// </summary>
    public double NetMomentOfInertiaNAParallelToPlateEffectiveWidth
    {
        get
        {
            if (_netMomentOfInertiaAxisParallelToPlateEffectiveWidth <= 0)
            {
                var result = PcGeneralStiffenerSectionProperties.GetNetPropertiesWithPlate(PlateNetThickness,
                    PlateEffectiveWidth, WebSlopeAngleInDegrees);
                return result.NetMomentOfInertiaNAParallelToPlateEffectiveWidth;
            }

            return _netMomentOfInertiaAxisParallelToPlateEffectiveWidth;
        }
    }

    /// <summary>
    /// Plate thickness and width 0 give the inertia of the stiffener alone at its actual web angle.
    /// </summary>
    public double NetMomentOfInertiaNAParallelToPlate => GetNetPropertiesWithPlate(0, 0, WebSlopeAngleInDegrees).NetMomentOfInertiaNAParallelToPlateEffectiveWidth;

    /// <summary>
    /// Same plate inputs as the effective-width inertia but with the web forced to 90 degrees.
    /// </summary>
    public double NetMomentOfInertiaOfStiffenerPerpendicularToAttachedPlate()
    {
        var result = GetNetPropertiesWithPlate(PlateNetThickness, PlateEffectiveWidth, 90);
        return result.NetMomentOfInertiaNAParallelToPlateEffectiveWidth;
    }

    public bool IsWatertight { get; private set; } = false;

    /// <summary>
    /// Pattern matching yields the span only when both the intersection and its StiffenerSpan are
    /// non-null; otherwise the position codes stay unchanged.
    /// </summary>
    private void SetPosCode()
    {
        MEnumLevel1 l1 = 0;
        MEnumLevel2 l2 = 0;

        if (StiffenerSpanPlateIntersection is not { StiffenerSpan: { } stiffenerSpan })
        {
            return;
        }

        CapacityModelHelper.GetPosCodes(stiffenerSpan, out l1, out l2);

        Level1Position = l1;
        Level2Position = l2;
    }

    public virtual bool IsOnCompartmentBoundary => IsWatertight;

    public override bool IsCompartmentBoundary => IsOnCompartmentBoundary;

    /// <summary>
    /// Undefined when there is no current CSIS compartment; otherwise the area is read from the
    /// compartment data.
    /// </summary>
    public VesselAreaEnum GetVesselArea()
    {
        var vesselArea = VesselAreaEnum.Undefined;
        var curComp = GetCurrentCsisCompartment();
        if (curComp != null)
        {
            vesselArea = (VesselAreaEnum)CompartmentsDSF.GetCSISCompartmentVesselArea(curComp);
        }

        return vesselArea;
    }

    /// <summary>
    /// Null results are dropped, so the lists never contain null entries added through these
    /// methods.
    /// </summary>
    public void AddCorrosionAdditionResult(object result)
    {
        if (result != null)
        {
            _corrosionAdditionResults.Add(result);
        }
    }

    public void AddMinThicknessResult(object result)
    {
        if (result != null)
        {
            _minThicknessResults.Add(result);
        }
    }

    public void AddSlendernessResult(object result)
    {
        if (result != null)
        {
            _slendernessResults.Add(result);
        }
    }

    public void AddMainFrameYieldingResult(object result)
    {
        if (result != null)
        {
            _mainFrameYieldingResults.Add(result);
        }
    }

    public void AddYieldingResult(object result)
    {
        if (result != null)
        {
            _yieldingResults.Add(result);
        }
    }

    public void AddBucklingResult(object result)
    {
        if (result != null)
        {
            _bucklingResults.Add(result);
        }
    }

    public void AddBucklingIntermediateResult(object result)
    {
        if (result != null)
        {
            _bucklingIntermediateResults.Add(result);
        }
    }

    public void AddMainFrameBucklingResult(object result)
    {
        if (result != null)
        {
            _mainFrameBucklingResults.Add(result);
        }
    }

    public void AddMainFrameBucklingIntermediateResult(object result)
    {
        if (result != null)
        {
            _mainFrameBucklingIntermediateResults.Add(result);
        }
    }

    public void AddBowImpactResult(object result)
    {
        if (result != null)
        {
            _bowImpactResults.Add(result);
        }
    }

    /// <summary>
    /// Each property returns the live list, so callers that modify it change this object's results.
    /// </summary>
    public List<object> CorrosionAdditionResults => _corrosionAdditionResults;

    public List<object> MinThicknessResults => _minThicknessResults;

    public List<object> SlendernessResults => _slendernessResults;

    public List<object> YieldingResults => _yieldingResults;

    public List<object> BucklingResults => _bucklingResults;

    public List<object> BucklingInterMediateResults => _bucklingIntermediateResults;

    public List<object> MainFrameYieldingResults => _mainFrameYieldingResults;

    public List<object> MainFrameBracketYieldingResults => _mainFrameBracketYieldingResults;

    public List<object> MainFrameBucklingResults => _mainFrameBucklingResults;

    public List<object> MainFrameBucklingIntermediateResults => _mainFrameBucklingIntermediateResults;

    public List<object> BowImpactResults => _bowImpactResults;

    public List<object> IceClassResults => _iceClassResults;

    /// <summary>
    /// Second name for CurrentCompartment; both read and write the same compartment.
    /// </summary>
    public Compartment CurrentCompartment1 { get => CurrentCompartment; set => CurrentCompartment = value; }

    /// <summary>
    /// MinZ is in millimetres and is converted to metres to match the compartment bounding box;
    /// with no current compartment the answer is false.
    /// </summary>
    public bool IsLowerPart(Ship ship)
    {
        if (CurrentCompartment != null)
        {
            return PcCompartmentHelper.IsLowerPart(ship, GetCurrentCompartmentType(),
                                                        CurrentCompartment.BoundingBox.MinPoint.Z, ConvertMMToM(MinZ));
        }
        return false;
    }

    /// <summary>
    /// Uses the current net plate thickness and effective width; returns an empty
    /// SectionVariableProperties if the holder is null.
    /// </summary>
    public SectionVariableProperties GetNetPropertiesForNewFlange(double newFlangeBreadthGross, bool useOnlytres = false)
    {
        if(PcGeneralStiffenerSectionProperties != null)
        {
            return PcGeneralStiffenerSectionProperties.GetNetPropertiesForNewFlange(newFlangeBreadthGross, PlateNetThickness, PlateEffectiveWidth, useOnlytres);
        }
        return new SectionVariableProperties();
    }

    /// <summary>
    /// Plain forwarding to the holder with caller-supplied plate values, with the same empty
    /// fallback.
    /// </summary>
    public SectionVariableProperties GetNetPropertiesWithPlate(double newPlateThickness, double newEffectiveWidth, double angleBetweenWebAndPlate, bool useOnlytres = false)
    {
        if(PcGeneralStiffenerSectionProperties != null)
        {
            return PcGeneralStiffenerSectionProperties.GetNetPropertiesWithPlate(newPlateThickness, newEffectiveWidth, angleBetweenWebAndPlate, useOnlytres);
        }
        return new SectionVariableProperties();
    }

    /// <summary>
    /// Outside iteration every list is cleared; during iteration only stiffeners with
    /// CalculateThisStiffener set are cleared, so skipped stiffeners keep their previous results.
    /// </summary>
    public void ClearResults()
    {
        var calc = true;
        if (PcPanel.PcStructurePart.IsIteration)
        {
            calc = CalculateThisStiffener;
        }
        else
        {
            calc = true;
        }

        if (calc)
        {
            _corrosionAdditionResults.Clear();
            _slendernessResults.Clear();
            _bucklingResults.Clear();
            _bucklingIntermediateResults.Clear();
            _yieldingResults.Clear();
            _minThicknessResults.Clear();
            _mainFrameYieldingResults.Clear();
            _mainFrameBracketYieldingResults.Clear();
            _mainFrameBucklingResults.Clear();
            _mainFrameBucklingIntermediateResults.Clear();
            _mainFrameMinimumRequirementResults.Clear();
            _mainFramePrescriptiveFatigueResults.Clear();
            _iceClassResults.Clear();
            _weldingResults.Clear();
            _bowImpactResults.Clear();
            _pitchSlammingResults.Clear();
            _bottomSlammingResults.Clear();
            _wetDeckSlammingResults.Clear();
        }
    }

    /// <summary>
    /// PcLCP must be non-null; the list may still be null before MakeLCPList, in which case only
    /// PcLCP is reset.
    /// </summary>
    public void ResetLCPPressures()
    {
        PcLCP.PCurrentS = 0;
        PcLCP.PCurrentD = 0;
        PcLCP.PCurrentTot = 0;
        if (_lcpList == null)
        {
            return;
        }

        foreach (var iPcLoadCalculationPoint in _lcpList)
        {
            iPcLoadCalculationPoint.PCurrentS = 0;
            iPcLoadCalculationPoint.PCurrentD = 0;
            iPcLoadCalculationPoint.PCurrentTot = 0;
        }
    }

    /// <summary>
    /// Set by the caller; GetPointAtMiddleLength returns it unchanged, possibly null.
    /// </summary>
    public IPcPoint pcPointAtMiddleLength { get; set; }

    public IPcPoint GetPointAtMiddleLength()
    {
        return pcPointAtMiddleLength;
    }

    // the panel calculation takes the middle point in the section plane (y, z)
    GALDALOR.Nauticus.Hull.CrossSection.MPoint IPcStiffenerSpan.GetPointAtMiddleLength() =>
        pcPointAtMiddleLength == null ? null : new GALDALOR.Nauticus.Hull.CrossSection.MPoint(pcPointAtMiddleLength.Y, pcPointAtMiddleLength.Z);

    public override IPcPoint pcStartPoint { get; set; }

    public override IPcPoint pcEndPoint { get; set; }

    public bool IsExposedDeck => PcUtils.IsExposedDeck(Level1Position, Level2Position);

    public double WebSlopeAngleInDegrees => AngleBetweenWebAndPlate;

    /// <summary>
    /// Explicit interface implementations, reachable only through an IPcStiffenerSpan reference,
    /// with plain storage and no calculation.
    /// </summary>
    double IPcStiffenerSpan.ActualNetSectionModulusYielding { get; set; }

    double IPcStiffenerSpan.ActualGrossSectionModulusYielding { get; set; }

    double IPcStiffenerSpan.ActualTresSectionModulusYielding { get; set; }

    /// <summary>
    /// Lazily filled from gross properties with the gross plate thickness; a value of 0 or less
    /// means not computed, and a PlateEffectiveWidth change resets it.
    /// </summary>
    public double GrossSectionModulusTopOfStiffenerPlateEffectiveWidth
    {
        get
        {
            if (_grossSectionModulusTopOfStiffenerPlateEffectiveWidth <= 0)
            {
                var result = PcGeneralStiffenerSectionProperties.GetGrossPropertiesWithPlate(PlateGrossThickness,
                    PlateEffectiveWidth, WebSlopeAngleInDegrees);
                _grossSectionModulusTopOfStiffenerPlateEffectiveWidth = result.NetSectionModulusTopOfStiffenerPlateEffectiveWidth;
            }

            return _grossSectionModulusTopOfStiffenerPlateEffectiveWidth;
        }
    }

    /// <summary>
    /// Computed the same way as the top value through a separate call, then cached in its own
    /// field.
    /// </summary>
    public double GrossSectionModulusBottomOfStiffenerPlateEffectiveWidth
    {
        get
        {
            if (_grossSectionModulusBottomOfStiffenerPlateEffectiveWidth <= 0)
            {
                var result = PcGeneralStiffenerSectionProperties.GetGrossPropertiesWithPlate(PlateGrossThickness,
                    PlateEffectiveWidth, WebSlopeAngleInDegrees);
                _grossSectionModulusBottomOfStiffenerPlateEffectiveWidth = result.NetSectionModulusBottomOfStiffenerPlateEffectiveWidth;
            }

            return _grossSectionModulusBottomOfStiffenerPlateEffectiveWidth;
        }
    }

    /// <summary>
    /// NotDefined when there is no span; EndFixed maps to BothEndsFixed, Free to Free, and any
    /// other fixity to NotDefined.
    /// </summary>
    public EnumStiffenerEndFixity EndFixity
    {
        get
        {
            if (StiffenerSpanPlateIntersection?.StiffenerSpan == null)
            {
                return EnumStiffenerEndFixity.NotDefined;
            }

            return StiffenerSpanPlateIntersection.StiffenerSpan.EndFixity switch
            {
                StiffenerEndFixity.EndFixed => EnumStiffenerEndFixity.BothEndsFixed,
                StiffenerEndFixity.Free => EnumStiffenerEndFixity.Free,
                _ => EnumStiffenerEndFixity.NotDefined
            };
        }
    }

    /// <summary>
    /// The stiffener's lowest Z in metres is converted to millimetres and compared with the LCP
    /// height; it is false only when the LCP lies below that lowest point.
    /// </summary>
    public bool IsLowerEnd
    {
        get
        {
            if (ConvertMToMM(Stiffener.MinZValue()) > PcLCP.pcPosition.Z)
            {
                return false;
            }

            return true;
        }
    }

    public ListIPcLoadCalculationPoint PcLCPList => _lcpList;

    public List<IPcConnectionStrengthData> ConnectionStrengthDataList
    {
        get => _connectionStrengthDataList;
        set => _connectionStrengthDataList = value;
    }

    /// <summary>
    /// The two overloads differ only in whether an acceptance criterion is passed to the stored
    /// entry.
    /// </summary>
    public void AddConnectionStrengthData(double pressure, bool isCurrentComp, string designLoadSet, string loadType, double draught)
    {
        _connectionStrengthDataList.Add(new TrvBhdPcConnectionStrengthData(pressure, isCurrentComp, designLoadSet,
            loadType, draught));
    }

    public void AddConnectionStrengthData(double pressure, bool isCurrentComp, string designLoadSet, string loadType, double draught, int acceptanceCriteria)
    {
        _connectionStrengthDataList.Add(new TrvBhdPcConnectionStrengthData(pressure, isCurrentComp, designLoadSet,
            loadType, draught, acceptanceCriteria));
    }
    
    /// <summary>
    /// Returns the first entry matching both the load set and the compartment side; later
    /// duplicates are ignored, and with no match it returns false with pressure 0.
    /// </summary>
    public bool GetPressure(string designLoadSet, bool isCurrentCompartment, out double pressure)
    {
        pressure = 0;
        foreach (var connectionStrengthData in ConnectionStrengthDataList)
        {
            if (connectionStrengthData.DesignLoadSet == designLoadSet &&
                connectionStrengthData.IsCurrentCompartment == isCurrentCompartment)
            {
                pressure = connectionStrengthData.Pressure;
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Net properties with the web forced to 90 degrees; the smaller of the top and bottom moduli
    /// is returned.
    /// </summary>
    [Obsolete]
    public double NetSectionModulusOfStiffenerPerpendicularToAttachedPlate()
    {
        var result = PcGeneralStiffenerSectionProperties.GetNetPropertiesWithPlate(PlateNetThickness,
            PlateEffectiveWidth, 90);
        return Math.Min(result.NetSectionModulusBottomOfStiffenerPlateEffectiveWidth,
            result.NetSectionModulusTopOfStiffenerPlateEffectiveWidth);
    }

    /// <summary>
    /// Uses the gross plate thickness minus 0.5 and the useOnlytres flag, again taking the smaller
    /// modulus at 90 degrees.
    /// </summary>
    [Obsolete]
    public double TresSectionModulusOfStiffenerPerpendicularToAttachedPlate()
    {
        var result = PcGeneralStiffenerSectionProperties.GetNetPropertiesWithPlate(PlateGrossThickness - 0.5,
            PlateEffectiveWidth, 90, true);
        return Math.Min(result.NetSectionModulusBottomOfStiffenerPlateEffectiveWidth,
            result.NetSectionModulusTopOfStiffenerPlateEffectiveWidth);
    }

    /// <summary>
    /// Gross counterpart of the two methods above, using the gross plate thickness at 90 degrees.
    /// </summary>
    [Obsolete]
    public double GrossSectionModulusOfStiffenerPerpendicularToAttachedPlate()
    {
        var result = PcGeneralStiffenerSectionProperties.GetGrossPropertiesWithPlate(PlateGrossThickness,
            PlateEffectiveWidth, 90);
        return Math.Min(result.NetSectionModulusBottomOfStiffenerPlateEffectiveWidth,
            result.NetSectionModulusTopOfStiffenerPlateEffectiveWidth);
    }

    /// <summary>
    /// Looks the current profile up in the profile library by type, code and dimensions and returns
    /// its equivalent flange breadth and thickness in millimetres.
    /// </summary>
    public void GetEquivalentBulbDimensionsInmm(out double flangeBreadth, out double flangeThickness)
    {
        var profile = Library.GetProfile(new IdentificationData((ProfileType)StType,
            PcGeneralStiffenerSectionProperties.StiffenerProperties.RussianCode,
            PcGeneralStiffenerSectionProperties.StiffenerProperties.h,
            PcGeneralStiffenerSectionProperties.StiffenerProperties.bf,
            PcGeneralStiffenerSectionProperties.StiffenerProperties.tw,
            PcGeneralStiffenerSectionProperties.StiffenerProperties.tf));
        flangeBreadth = profile.ResultsFromCalculation.EquivFlangeWidthInMillimeter;
        flangeThickness = profile.ResultsFromCalculation.EquivFlangeThickInMillimeter;
    }

    /// <summary>
    /// Measured in the Y-Z plane, with X set to 0; a Y change under 0.001 returns 90, and otherwise
    /// the angle between the span and its horizontal projection is returned, for example dY 1000
    /// and dZ 1000 give 45.
    /// </summary>
    public double AngleBetweenStiffenerAndHorizontalPlane()
    {
        double baseVector = 0;
        if (Math.Abs(pcEndPoint.Y - pcStartPoint.Y) < 0.001)
        {
            return 90;
        }

        var stiffenerVector = new Vector3D(baseVector, pcEndPoint.Y - pcStartPoint.Y, pcEndPoint.Z - pcStartPoint.Z);
        var stiffenerVectorXZ = new Vector3D(baseVector, stiffenerVector.Y, 0);

        return Vector3D.AngleBetween(stiffenerVector, stiffenerVectorXZ);
    }

    /// <summary>
    /// The plating is read only when the structure is above the freeboard deck, and then
    /// AttachedPlating must be set.
    /// </summary>
    public override bool IsStructureAboveFreeboardDeckNotContributingToLongitudinalStrength =>
        IsStructureAboveFreeboardDeck &&
        (AttachedPlating.BendingEfficiency < 0.1);

    /// <summary>
    /// Input points are in metres; spans at 10 degrees or steeper get nine points at fractions 0,
    /// 1/8 up to 1 of the span, so a 4 m span gives points at lengths 0, 500 up to 4000 mm, while
    /// flatter spans reuse the single PcLCP.
    /// </summary>
    public void MakeLCPList(Point3D startPointOfTotalSpan, Point3D endPointOfTotalSpan)
    {
        _lcpList = new ListIPcLoadCalculationPoint();
        var start = startPointOfTotalSpan;
        var end = endPointOfTotalSpan;
        if (AngleBetweenStiffenerAndHorizontalPlane() >= 10)
        {
            for (var ii=0; ii < 9; ii++)
            {
                double numberOfPoints = 8;
                var paramPosOnCurve = ii / numberOfPoints;

                var pos = Point3D.Interpolate(start, end, paramPosOnCurve);

                var pcLCP = new PcLoadCalculationPoint
                {
                    pcPosition = new PcPoint
                    {
                        X = ConvertMToMM(pos.X),
                        Y = ConvertMToMM(pos.Y),
                        Z = ConvertMToMM(pos.Z),
                    },
                };

                // Length along the member is measured from the start point of the whole span and
                // stored in millimetres.
                pcLCP.LengthAlongMember = ConvertMToMM(LengthBetweenPoints(startPointOfTotalSpan, pos));
                _lcpList.Add(pcLCP);
            }
        }
        else
        {
            _lcpList.Add(PcLCP);
        }
    }

    /// <summary>
    /// Straight-line distance between the two points, in the same units as the input.
    /// </summary>
    private static double LengthBetweenPoints(Point3D startPoint, Point3D endPoint)
    {
        var lgStiffVect = new Vector3D(endPoint.X - startPoint.X, endPoint.Y - startPoint.Y, endPoint.Z - startPoint.Z);
        var ret = lgStiffVect.Length;

        return ret;
    }

    public bool IsExposedPartOfMachineryCasing()
    {
        return _isExposedPartOfMachineryCasing;
    }

    /// <summary>
    /// Returns a new, empty container on every access.
    /// </summary>
    public IPcResultsContainer ResultsContainer => new TrvBhdPcResultsContainer();

    /// <summary>
    /// Works only for a span with a nearly constant Y, at most 10 mm of spread, that lies no higher
    /// than the top of the inner bottom; any failed check returns 0.
    /// </summary>
    private int GetNumberOfLongStiffenerBetweenBottomGirder(TransverseBulkheadPart trvBhdPart)
    {
        const double toleranceModelingInMM = 10;
        double toleranceVerticalM = toleranceModelingInMM / 1000; // convert to m from mm
        if (MaxY - MinY > toleranceModelingInMM)
        {
            return 0;
        }

        var maxInnerbottom = trvBhdPart.GetMaxZInnerbottom();
        if (MaxZ > ConvertMToMM(maxInnerbottom))
        {
            return 0;
        }

        // Candidate girders are surfaces lying below the inner-bottom top, within the snap
        // tolerance, and narrower than 0.01 m in Y; each contributes its minimum Y in metres.
        var cands = trvBhdPart.GetAllSurfaces()
            .OfType<Surface>()
            .Where(s => s.BoundingBox.MaxPoint.Z < maxInnerbottom + Tolerance.Snap &&
                               s.BoundingBox.MaxPoint.Y - s.BoundingBox.MinPoint.Y < toleranceVerticalM)
            .ToList().Select(x => x.BoundingBox.MinPoint.Y);

        if (!cands.Any())
        {
            return 0;
        }

        // One girder must lie on each side of the stiffener; the nearest one below and the nearest
        // one above then bound the search.
        var lowerCands = cands.Where(y => ConvertMToMM(y) < MinY);
        var upperCands = cands.Where(y => ConvertMToMM(y) > MaxY);

        if (!lowerCands.Any() || !upperCands.Any())
        {
            return 0;
        }

        // Exactly one outer-shell panel must exist; with none or several the count is 0.
        var panels = trvBhdPart.GetPanels().Where(panel => panel.IsOuterShell).ToList();
        if (panels.Count != 1)
        {
            return 0;
        }

        var lgPosYLow = lowerCands.Max();
        var lgPosYHigh = upperCands.Min();

        // Counts that panel's valid stiffeners below the inner-bottom top whose maximum Y lies
        // strictly between the two bounding girders.
        var stiffeners = panels.First().GetAllValidStiffeners().Where(s =>
            s.GetBoundingBox().MaxPoint.Z < maxInnerbottom &&
            s.GetBoundingBox().MaxPoint.Y > lgPosYLow && s.GetBoundingBox().MaxPoint.Y < lgPosYHigh);

        return stiffeners.ToList().Count;
    }

    public bool IsSuperstructureSide => PcUtils.IsSuperstructureSide(Level1Position, Level2Position);

    public bool IsWeatherDeck => PcUtils.IsWeatherDeck(Level1Position, Level2Position);

    public bool IsSuperstructureTop => PcUtils.IsSuperstructureTop(Level1Position, Level2Position);

    public bool IsAccommodationDeck => PcUtils.IsAccommodationDeck(Level1Position, Level2Position);

    /// <summary>
    /// Logs an error and returns false on every read.
    /// </summary>
    public bool IsImmediatelyAbaftCollisionBulkhead
    {
        get
        {
            LogService.ErrorMessage("Not Implemented", "TrvBhdPcStiffenerSpan.IsImmediatelyAbaftCollisionBulkhead", false);
            return false;
        }
    }

    /// <summary>
    /// Logs an error and returns 0 on every read.
    /// </summary>
    public int FrameDistFromCollBhd_n
    {
        get
        {
            LogService.ErrorMessage("Not Implemented", "TrvBhdPcStiffenerSpan.FrameDistFromCollBhd_n", false);
            return 0;
        }
    }

    public double MaxBucklingUtilisation { get; set; } = 0;

    public object MaxBucklingUtilisationBucklingResultsObject { get; set; }

    public object MaxBucklingUtilisationRuleInterfaceObject { get; set; }

    public bool IsRecessUppDeck { get; set; }

    public double YRecessUppDeck { get; set; }

    public bool IsRecessLowDeck { get; set; }

    public bool IsFplOverridden { get; set; }

    /// <summary>
    /// Property override for calculation of minimum net thickness of Plating
    /// Bottom area requirement according to other kinds of zones except corrosion zone within water ballast tank
    /// From hydrostatic external sea pressure + static pressure from liquid in tank for side frame
    /// From hydrostatic external sea pressure + hydrostatic green sea for local support structure on supported plate panels
    /// </summary>
    public double FplOverridden { get; set; }

    /// <summary>
    /// Tests the corrosion zone at whichever end point is higher; when both Z values are equal the
    /// end point is used.
    /// </summary>
    public bool IsWithinCorrosionZoneBelowDeck()
    {
        // start location has greater Z
        if (pcStartPoint.Z > pcEndPoint.Z)
        {
            return IsWithinCorrosionZoneBelowDeck(pcStartPoint.Y, pcStartPoint.Z);
        }

        // end location has greater Z
        return IsWithinCorrosionZoneBelowDeck(pcEndPoint.Y, pcEndPoint.Z);
    }

    /// <summary>
    /// True if either the current or the adjacent compartment places the span's lowest point within
    /// the chain-locker bottom zone.
    /// </summary>
    public bool IsWithin3mAboveBottomInChainLocker()
    {
        return this.IsWithin3mAboveBottomChainLocker(GetCurrentCsisCompartment(), MinZ) ||
               this.IsWithin3mAboveBottomChainLocker(GetAdjacentCsisCompartment(), MinZ);
    }

    public bool IsOnBoundary2HeatedOilTank()
    {
        var curComp = GetCurrentCsisCompartment();
        var adjComp = GetAdjacentCsisCompartment();

        return IsBoundary2HeatedOilTank(curComp, adjComp);
    }

    /// <summary>
    /// Checks the span's highest point against both compartments, and either one is enough.
    /// </summary>
    public bool IsAtUpperPartOfHold()
    {
        return this.IsInUpperPartOfCargoHold(GetCurrentCsisCompartment(), MaxZ) ||
               this.IsInUpperPartOfCargoHold(GetAdjacentCsisCompartment(), MaxZ);
    }

    /// <summary>
    /// Checks the span's lowest point against both compartments, and either one is enough.
    /// </summary>
    public bool IsAtLowerPartOfHold()
    {
        return this.IsInLowerPartOfCargoHold(GetCurrentCsisCompartment(), MinZ) ||
               this.IsInLowerPartOfCargoHold(GetAdjacentCsisCompartment(), MinZ);
    }

    public bool IsInCargoHold
    {
        get
        {
            if (GetCurrentCompartmentType() == CSRCompartmentTypeEnum.CargoHold)
            {
                return true;
            }

            return false;
        }
    }

    /// <summary>
    /// Requires a hatch coaming or hatch cover level-one code together with an undefined level-two
    /// code.
    /// </summary>
    public bool IsHatchCoaming => (Level1Position == MEnumLevel1.beam_hatch_coaming ||
                                   Level1Position == MEnumLevel1.beam_hatch_cover) &&
                                  Level2Position == MEnumLevel2.Undefined;


    public bool IsTransom => PcUtils.IsTransom(Level1Position, Level2Position);

    /// <summary>
    /// Both side-frame bracket checks return false.
    /// </summary>
    public bool IsUpperBracketOnSideFrame()
    {
        return false;
    }

    public bool IsLowerBracketOnSideFrame()
    {
        return false;
    }

    /// <summary>
    /// Delegates to the base-class check with both CSIS compartments, either of which may be null.
    /// </summary>
    public bool IsOnBoundary2BallastWaterTank()
    {
        var curComp = GetCurrentCsisCompartment();
        var adjComp = GetAdjacentCsisCompartment();

        return IsBoundary2BallastWaterTank(curComp, adjComp);
    }
}
