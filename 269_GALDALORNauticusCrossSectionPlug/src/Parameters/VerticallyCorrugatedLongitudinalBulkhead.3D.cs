/*
 * Models a vertically corrugated longitudinal bulkhead as a group of 3D panels. The group holds
 * one corrugation limit panel, plus optional upper ("stool top") and lower ("stool inner bottom")
 * stools, each with left, middle and right parts and possibly mirrored copies. The single
 * parameter set in Parameters decides whether each stool exists (a positive height) and whether
 * right parts may be built. CreateOrDeleteStoolPanels brings the panel set in line with those
 * parameters, and CreateCorrugationLimits attaches bounding surfaces to the corrugation panel.
 * TransformPanel reassigns the role references when panels are mirrored or copied, and
 * UpdateRelations re-resolves them and reinstalls the corrugation regeneration delegate.
 */
namespace GALDALOR.Nauticus.CrossSection.Plugin.Parameters
{
  using System;
  using System.Collections.Generic;
  using System.Diagnostics.CodeAnalysis;
  using System.Linq;
  using System.Xml.Serialization;

  using OBBEBEX.One.Geometry;

  using GALDALOR.Commons.DataFlow;
  using GALDALOR.Commons.ModelCore;
  using GALDALOR.Commons.Plugin.Interfaces;
  using GALDALOR.Commons.Plugin.Model;
  using GALDALOR.Commons.Plugin.Service;
  using GALDALOR.Commons.Plugin.Service.Model;
  using GALDALOR.Commons.StructuralModel;
  using GALDALOR.Commons.StructuralModel.Model;
  using GALDALOR.Commons.SurfaceConcepts;
  using GALDALOR.Commons.SurfaceConcepts.Commands;
  using GALDALOR.Commons.SurfaceConcepts.Interfaces;
  using GALDALOR.Commons.SurfaceConcepts.UndoRedo;
  using GALDALOR.Commons.SurfaceGeometry;
  using GALDALOR.Commons.SurfaceGeometry.Interfaces;
  using GALDALOR.Commons.SurfaceGeometry.Model;
  using GALDALOR.Nauticus.CrossSection.Plugin.Commands;
  using GALDALOR.Nauticus.CrossSection.Plugin.Model;

  /// <summary>
  /// Sub-panels are tracked through Reference fields, one per role, so each role (stool top
  /// left/bottom/right, inner bottom left/top/right, corrugation) can be found again after copying,
  /// mirroring or resolving. Both constructors switch off deleting sub-panels or segments, so the
  /// set of roles changes only through this class's create and delete methods.
  /// </summary>
  public class VerticallyCorrugatedLongitudinalBulkhead3D : MultiGeneralParametersPanel3D
  {
    #region Constants

    /// <summary>
    /// Scriptable-name fragments. The two stool fragments are joined with the group's
    /// ScriptableName to name the mirrored transformed children. The corrugation fragment names
    /// both the limit panel and its span general panel.
    /// </summary>
    private const string stoolTopScriptableName = "StoolTop";

    private const string stoolInnerBottomScriptableName = "StoolInnerBottom";

    private const string corrugationScriptableName = "Corrugation";

    #endregion

    #region Fields

    // Nesting 1 panels.
    private Reference<GeneralPanel3D> _stoolTopPanelBottom;
    /// <summary>
    /// The left and right parts of the upper stool. The right part may be missing when
    /// CanCreateRightPartOfStoolTank is false, and may hold a transformed panel, which
    /// CreateOrDeleteStoolPanels replaces with a plain one.
    /// </summary>
    private Reference<GeneralPanel3D> _stoolTopPanelLeft;
    private Reference<GeneralPanel3D> _stoolTopPanelRight;

    // Nesting 1 panels.
    private Reference<GeneralPanel3D> _stoolInnerBottomPanelTop;
    /// <summary>
    /// The left and right parts of the lower stool; they follow the same rules as the upper stool's
    /// parts.
    /// </summary>
    private Reference<GeneralPanel3D> _stoolInnerBottomPanelLeft;
    private Reference<GeneralPanel3D> _stoolInnerBottomPanelRight;

    // Nesting 1 panels.
    private Reference<GeneralLimitPanel3D> _corrugationPanel;

    #endregion

    #region Constructors

    /// <summary>
    /// A public parameterless constructor, as XmlSerializer needs; the members marked XmlIgnore are
    /// left out of that serialization.
    /// </summary>
    public VerticallyCorrugatedLongitudinalBulkhead3D()
    {
      // Set in both constructors so the user can't remove single stool or corrugation panels; the
      // fixed roles would otherwise point at removed panels.
      CanDeleteSubPanelsOrSegments = false;
    }

    public VerticallyCorrugatedLongitudinalBulkhead3D(CompositeConcept parent, string name) : base(parent, name)
    {
      CanDeleteSubPanelsOrSegments = false;
    }

    #endregion

    #region ScantlingsPanel Properties

    #region Params

    /// <summary>
    /// Gets the verticalCorrugation bulkhead parameters
    /// </summary>
    public VerticallyCorrugatedLongitudinalBulkhead BulkheadParameters
    {
      get
      {
        // Returns null unless there is exactly one parameter set and it is a bulkhead set. Members
        // such as CanCreateRightPartOfStoolTank, CreateCorrugationLimits and
        // RegenerateFromParameters dereference it directly, so they need that single set to be
        // present.
        return Parameters.Count != 1 ? null : Parameters[0] as VerticallyCorrugatedLongitudinalBulkhead;
      }
    }

    private BulkheadStool _stoolInnerBottomParams
    {
      get
      {
        // Follows the same single-set rule; a null result makes UseStoolInnerBottom report that
        // there is no lower stool.
        return Parameters.Count != 1 ? null : (Parameters[0] as VerticallyCorrugatedLongitudinalBulkhead)?.StoolInnerBottom;
      }
    }

    private BulkheadStool _stoolTopParams
    {
      get
      {
        // Follows the same single-set rule; a null result makes UseStoolTop report that there is
        // no upper stool.
        return Parameters.Count != 1 ? null : (Parameters[0] as VerticallyCorrugatedLongitudinalBulkhead)?.StoolTop;
      }
    }

    #endregion

    #region Panels

    /// <summary>
    /// Gets or sets the stool top bottom (XF, YF, ZF)
    /// </summary>
    public Reference<GeneralPanel3D> StoolTopPanelBottom
    {
      get { return _stoolTopPanelBottom; }
      // The create methods and TransformPanel write this role; the delete methods set it to null
      // before removing the panel.
      set { SetReference(ref _stoolTopPanelBottom, value, () => StoolTopPanelBottom); }
    }

    /// <summary>
    /// Gets the stool top bottom mirrored (XF, YF, ZF)
    /// </summary>
    [XmlIgnore]
    public GeneralPanel3D StoolTopPanelBottomMirrored
    {
      get
      {
        // Scans Panels for the transformed child whose reference panel is the current stool top
        // bottom. The result is null when no bottom is set or when no transformed panel points at
        // it. Because it is computed on every read, it is excluded from XML.
        return
          Panels.OfType<IGeneralPanel3DTransformed>()
            .FirstOrDefault(p => StoolTopPanelBottom.HasValue && p.ReferencePanel.Panel.Value == StoolTopPanelBottom.Value) as
          GeneralPanel3D;
      }
    }

    /// <summary>
    /// Gets or sets the panel of the left stool top part
    /// </summary>
    public Reference<GeneralPanel3D> StoolTopPanelLeft
    {
      get { return _stoolTopPanelLeft; }
      set { SetReference(ref _stoolTopPanelLeft, value, () => StoolTopPanelLeft); }
    }

    /// <summary>
    /// Gets or sets the right stool top panel
    /// </summary>
    public Reference<GeneralPanel3D> StoolTopPanelRight
    {
      get { return _stoolTopPanelRight; }
      // After mirroring, this can hold a transformed panel, either from
      // CreateStoolTopPanelInstanceRightMirrored or from TransformPanel mapping the left part to
      // the right.
      set { SetReference(ref _stoolTopPanelRight, value, () => StoolTopPanelRight); }
    }

    /// <summary>
    /// Gets or sets the stool innerBottom top
    /// </summary>
    public Reference<GeneralPanel3D> StoolInnerBottomPanelTop
    {
      get { return _stoolInnerBottomPanelTop; }
      set { SetReference(ref _stoolInnerBottomPanelTop, value, () => StoolInnerBottomPanelTop); }
    }

    /// <summary>
    /// Gets the stool innerBottom top mirrored
    /// </summary>
    [XmlIgnore]
    public GeneralPanel3D StoolInnerBottomPanelTopMirrored
    {
      get
      {
        // Found the same way as StoolTopPanelBottomMirrored, by matching the reference panel of a
        // transformed child against the inner bottom top.
        return
          Panels.OfType<IGeneralPanel3DTransformed>().FirstOrDefault(
            p => StoolInnerBottomPanelTop.HasValue && p.ReferencePanel.Panel.Value == StoolInnerBottomPanelTop.Value) as
          GeneralPanel3D;
      }
    }

    /// <summary>
    /// Gets or sets the panel of the left stool innerBottom part
    /// </summary>
    public Reference<GeneralPanel3D> StoolInnerBottomPanelLeft
    {
      get { return _stoolInnerBottomPanelLeft; }
      set { SetReference(ref _stoolInnerBottomPanelLeft, value, () => StoolInnerBottomPanelLeft); }
    }

    /// <summary>
    /// Gets or sets the right stool innerBottom panel
    /// </summary>
    public Reference<GeneralPanel3D> StoolInnerBottomPanelRight
    {
      get { return _stoolInnerBottomPanelRight; }
      // Can hold a transformed panel after mirroring, set by
      // CreateStoolInnerBottomPanelInstanceRightMirrored or TransformPanel;
      // CreateOrDeleteStoolPanels swaps it for a plain panel.
      set { SetReference(ref _stoolInnerBottomPanelRight, value, () => StoolInnerBottomPanelRight); }
    }

    /// <summary>
    /// Gets or sets the corrugation panel
    /// </summary>
    public Reference<GeneralLimitPanel3D> CorrugationPanel
    {
      get { return _corrugationPanel; }
      // Holds the limit panel that the corrugation is built on. Whenever it changes,
      // SetCorrugationDelegate has to run again so the new panel regenerates its nodes through
      // this group.
      set { SetReference(ref _corrugationPanel, value, () => CorrugationPanel); }
    }

    #endregion Panels
    
    #endregion ScantlingsPanel Properties
    
    /// <summary>
    /// To make it easier to only delete a single stool tank panel instead of both (in the case of a CenterAndMirrored bulkhead).
    /// </summary>
    /// <returns></returns>
    public IEnumerable<GeneralPanel3DBase> GetPanelsSortedByParameterDependency()
    {
      // The order is fixed: for the upper stool, then the lower stool, it lists left, middle,
      // right and then the mirrored middle. Roles with no panel are skipped.
      var sortedList = new List<GeneralPanel3DBase>();
      if (StoolTopPanelLeft.HasValue) sortedList.Add(StoolTopPanelLeft.Value);
      if (StoolTopPanelBottom.HasValue) sortedList.Add(StoolTopPanelBottom.Value);
      if (StoolTopPanelRight.HasValue) sortedList.Add(StoolTopPanelRight.Value);
      if (StoolTopPanelBottomMirrored != null) sortedList.Add(StoolTopPanelBottomMirrored);
      if (StoolInnerBottomPanelLeft.HasValue) sortedList.Add(StoolInnerBottomPanelLeft.Value);
      if (StoolInnerBottomPanelTop.HasValue) sortedList.Add(StoolInnerBottomPanelTop.Value);
      if (StoolInnerBottomPanelRight.HasValue) sortedList.Add(StoolInnerBottomPanelRight.Value);
      if (StoolInnerBottomPanelTopMirrored != null) sortedList.Add(StoolInnerBottomPanelTopMirrored);
      // The corrugation panel always comes last, after every stool panel.
      sortedList.Add(CorrugationPanel.Value);
      
      return sortedList;
    }

    public bool UseStoolTop()
    {
      // The upper stool counts as used only when its HeightLeft is above zero; HeightRight is not
      // read here. RegenerateFromParameters writes the same expression to both. For example, a
      // height of 0 gives false and 1.5 gives true.
      return ((_stoolTopParams != null) && _stoolTopParams.HeightLeft.ValueInMeter > 0);
    }

    public bool UseStoolInnerBottom()
    {
      // Since && binds tighter than ||, this reads as (params and HeightRight > 0) or (params and
      // HeightLeft > 0). For example, left 0 and right 1.2 gives true, and both 0 gives false.
      return _stoolInnerBottomParams != null && _stoolInnerBottomParams.HeightRight.ValueInMeter > 0 || _stoolInnerBottomParams != null && _stoolInnerBottomParams.HeightLeft.ValueInMeter > 0;
    }

    #region CorrugationLimit
    
    /// <summary>
    /// Called from TransformPanel when this group's own inner bottom top is mirrored. It adds a Max
    /// limit on the U plane against the mirrored copy, matching the pair that
    /// CreateCorrugationLimits adds.
    /// </summary>
    private void AddMirroredBottomStoolTopCorrugationLimit()
    {
      CorrugationPanel.Value.CreateGeneralPanelLimit(StoolInnerBottomPanelTopMirrored, GeometryRestrictions.Max, EnumIntersectPlane.U);
    }

    /// <summary>
    /// The counterpart for the upper stool. When the stool top bottom is mirrored within this
    /// group, the copy becomes a Min limit on the U plane.
    /// </summary>
    private void AddMirroredTopStoolBottomCorrugationLimit()
    {
      CorrugationPanel.Value.CreateGeneralPanelLimit(StoolTopPanelBottomMirrored, GeometryRestrictions.Min, EnumIntersectPlane.U);
    }

    /// <summary>
    /// Bounds the corrugation panel in three stages: a lower-side block that adds Max limits, an
    /// upper-side block that adds Min limits, and a final step for a corrugation that crosses Y =
    /// 0. Each block takes the first branch that applies: the stool panels, then the given limit
    /// surfaces, then a search of the cross-section part by function type. minZ and maxZ default to
    /// -1000 and 1000, so the height filters in the searches start out wide.
    /// </summary>
    public void CreateCorrugationLimits(SurfaceConceptBase lowerLimit = null, SurfaceConceptBase upperLimit = null, EnumSurfaceFunctionType lowerLimitFunctionType = EnumSurfaceFunctionType.UNDEFINED, EnumSurfaceFunctionType upperLimitFunctionType = EnumSurfaceFunctionType.UNDEFINED, double minZ = -1000, double maxZ = 1000)
    {
      // Every later step reads CorrugationPanel.Value, so with no corrugation panel nothing is
      // done.
      if (!CorrugationPanel.HasValue) return;

      #region W3579 and E3579

      if (UseStoolInnerBottom())
      {
        // The lower stool's top plate bounds the corrugation with Max on the U plane. Its mirrored
        // copy, when present, gets the same limit so that both halves of a mirrored stool take
        // part.
        CorrugationPanel.Value.CreateGeneralPanelLimit(StoolInnerBottomPanelTop, GeometryRestrictions.Max, EnumIntersectPlane.U);
        if (StoolInnerBottomPanelTopMirrored != null)
        {
          CorrugationPanel.Value.CreateGeneralPanelLimit(StoolInnerBottomPanelTopMirrored, GeometryRestrictions.Max, EnumIntersectPlane.U);
        }
      }
      else if (lowerLimit != null && upperLimit != null && lowerLimit == upperLimit)
      {
        // When one surface is given as both the lower and the upper limit, it becomes a single
        // Equal limit with no intersect plane. If the bulkhead is off the centre line, the upper
        // block then skips the branches that need differing limits and falls through to its
        // function-type search.
        CorrugationPanel.Value.CreateGeneralPanelLimit(lowerLimit, GeometryRestrictions.Equal, EnumIntersectPlane.Undefined);
        if (this.BulkheadParameters.IsInCentreLine)
        {
          // Passes zNearest 0, so on the centre line the node picked is the one nearest Z = 0 on
          // the lower side.
          this.CreateLimitsOnCentreLineCorrugationWithoutStools(lowerLimit, GeometryRestrictions.Max, 0);
        }
      }
      else if (lowerLimit != null)
      {
        if (this.BulkheadParameters.IsInCentreLine)
        {
          this.CreateLimitsOnCentreLineCorrugationWithoutStools(lowerLimit, GeometryRestrictions.Max, 0);
        }
        else
        {
          // Off the centre line, the given lower surface becomes a plain Max limit on the U plane.
          CorrugationPanel.Value.CreateGeneralPanelLimit(lowerLimit, GeometryRestrictions.Max, EnumIntersectPlane.U);
        }
      }
      else
      {
        // With no limit given, each surface of lowerLimitFunctionType becomes a Max limit if its
        // bounding-box top lies below maxZ minus the snap tolerance. Disk NURBS and three-point
        // planes are left out. For example, with maxZ 10 a surface whose top is exactly at Z 10 is
        // skipped.
        foreach (SurfaceConceptBase nested1Surface in CrossSectionPart.FindAllSurfacesOfType(lowerLimitFunctionType).OfType<SurfaceConceptBase>())
        {
          if (nested1Surface.FunctionTypeLevel2 != EnumSurfaceFunctionTypeLevel2.NurbsSurface_Disk && nested1Surface.FunctionTypeLevel2 != EnumSurfaceFunctionTypeLevel2.PlaneSurface_3P)
          {
            if (nested1Surface.GetBoundingBox(lowerLimitFunctionType).MaxPoint.Z < maxZ - Tolerance.Snap)
            {
              CorrugationPanel.Value.CreateGeneralPanelLimit(nested1Surface, GeometryRestrictions.Max, EnumIntersectPlane.U);
            }
          }
        }
      }

      #endregion

      #region W3 and E3

      // Upper side: the stool top bottom and its mirror come first. After that, a distinct upper
      // limit is used, via the centre-line helper when IsInCentreLine. A shared upper limit on the
      // centre line also goes through the helper. Otherwise the search below runs.
      if (UseStoolTop())
      {
        CorrugationPanel.Value.CreateGeneralPanelLimit(StoolTopPanelBottom, GeometryRestrictions.Min, EnumIntersectPlane.U);
        if (StoolTopPanelBottomMirrored != null)
        {
          CorrugationPanel.Value.CreateGeneralPanelLimit(StoolTopPanelBottomMirrored, GeometryRestrictions.Min, EnumIntersectPlane.U);
        }
      }
      else if (upperLimit != null && upperLimit != lowerLimit && this.BulkheadParameters.IsInCentreLine)
      {
        // Passes zNearest 100, so the helper picks the centre-line node nearest a high Z, the
        // upper counterpart of the 0 used for the lower side.
        this.CreateLimitsOnCentreLineCorrugationWithoutStools(upperLimit, GeometryRestrictions.Min, 100);
      }
      else if (upperLimit != null && upperLimit != lowerLimit)
      {
        CorrugationPanel.Value.CreateGeneralPanelLimit(upperLimit, GeometryRestrictions.Min, EnumIntersectPlane.U);
      }
      else if (upperLimit != null && this.BulkheadParameters.IsInCentreLine)
      {
        this.CreateLimitsOnCentreLineCorrugationWithoutStools(upperLimit, GeometryRestrictions.Min, 100);
      }
      else
      {
        // Fallback search on the upper side. Any matching surface that also has the
        // BoundaryCurveXY or AllCtrlpnts function type becomes an Equal limit whatever its height.
        // The other surfaces become Min limits only when their bounding-box bottom lies above minZ
        // plus the snap tolerance.
        IEnumerable<SurfaceConceptBase> hullSurfaces = CrossSectionPart.FindAllSurfacesOfType(upperLimitFunctionType).OfType<SurfaceConceptBase>();
        List<SurfaceConceptBase> surfacesWithZeroAsNominator =
          CrossSectionPart.FindAllSurfacesOfType(EnumSurfaceFunctionType.BoundaryCurveXY).OfType<SurfaceConceptBase>().ToList();
        surfacesWithZeroAsNominator.AddRange(
          CrossSectionPart.FindAllSurfacesOfType(EnumSurfaceFunctionType.AllCtrlpnts).OfType<SurfaceConceptBase>());

        foreach (SurfaceConceptBase nested1Surface in hullSurfaces)
        {
          if (nested1Surface.FunctionTypeLevel2 != EnumSurfaceFunctionTypeLevel2.NurbsSurface_Disk && nested1Surface.FunctionTypeLevel2 != EnumSurfaceFunctionTypeLevel2.PlaneSurface_3P)
          {
            if (surfacesWithZeroAsNominator.Contains(nested1Surface))
            {
              CorrugationPanel.Value.CreateGeneralPanelLimit(nested1Surface, GeometryRestrictions.Equal, EnumIntersectPlane.Undefined);
            }
            else if (nested1Surface.GetBoundingBox(upperLimitFunctionType).MinPoint.Z > minZ + Tolerance.Snap)
            {
              CorrugationPanel.Value.CreateGeneralPanelLimit(nested1Surface, GeometryRestrictions.Min, EnumIntersectPlane.U);
            }
          }
        }
      }

      #endregion

      // True when the corrugation reaches below Y = 0 by half its height. For example, YPosition
      // 0.3 with Height 1.0 gives 0.3 - 0.5 = -0.2. Each existing limit is then repeated on its
      // counterpart: for a transformed surface, the panel it was made from, and otherwise the
      // transformed surface that ParentPart finds for it.
      if (this.BulkheadParameters.YPosition.ValueInMeter - this.BulkheadParameters.VerticalCorrugation.Height.ValueInMeter / 2 < 0)
      {
        // A snapshot taken with ToList, so the loop runs over the limits that exist before it
        // starts and does not revisit limits it creates.
        var dummyCreatedLimits = CorrugationPanel.Value.OppositeLimits.ToList();
        foreach (var limit in dummyCreatedLimits)
        {
          SurfaceConceptBase centerLineStiffener = null;
          if (limit.Surface.HasValue && limit.Surface.Value.IsTransformed()) centerLineStiffener = (limit.Surface.Value as IGeneralPanel3DTransformed)?.ReferencePanel.Panel.Value;
          else if (limit.Surface.HasValue) centerLineStiffener = this.ParentPart.FindTransformedSurface(limit.Surface.Value);
          // The restriction and plane are copied unchanged. LimitExists stops a second limit on
          // the same surface and plane.
          if (centerLineStiffener != null && !CorrugationPanel.Value.LimitExists(centerLineStiffener, limit.RestrictionPlane)) CorrugationPanel.Value.CreateGeneralPanelLimit(centerLineStiffener, limit.Restriction, limit.RestrictionPlane);
        }
      }
    }

    /// <summary>
    /// Function for creating limits on the centre line panels. If there are no stools, the corrugation
    /// on the centreline may still extend beyond the position adjacent to the other corrugation.
    /// Therefore, to put a limit on this corrugation a search for the panel with a Yposition 1 corrugation height
    /// from the bulkhead position. 
    /// </summary>
    /// <param name="suggestedLimitPanel"></param>
    /// <param name="restriction"></param>
    /// <param name="zNearest">To be used if we end up on a curved surface</param>
    private void CreateLimitsOnCentreLineCorrugationWithoutStools(SurfaceConceptBase suggestedLimitPanel, GeometryRestrictions restriction, double zNearest)
    {
      // Looks up a limit panel at each flange side of the corrugation, Y = YPosition - Height/2
      // and then Y = YPosition + Height/2. For example, YPosition 0 with Height 0.8 searches at
      // -0.4 and at 0.4.
      var limitPanel = GetPanelLimit(suggestedLimitPanel, EnumSurfaceFunctionType.UNDEFINED, this.BulkheadParameters.YPosition.ValueInMeter - this.BulkheadParameters.VerticalCorrugation.Height.ValueInMeter / 2, zNearest);
      GeneralPanelLimit oppositeLimit;
      // If the panel already bounds the corrugation on the U plane with the opposite restriction
      // (Max against Min), it bounds both ends. That existing limit is turned into Equal with no
      // plane, and no second limit is added.
      if (CorrugationPanel.Value.LimitExists(limitPanel, EnumIntersectPlane.U, out oppositeLimit) &&
        AreLimitRestrictionsOpposite(restriction, oppositeLimit.Restriction))
      {
        // The opposite limit plane has precedence
        oppositeLimit.Restriction = GeometryRestrictions.Equal;
        oppositeLimit.RestrictionPlane = EnumIntersectPlane.Undefined;
      }
      else if (limitPanel != null && !CorrugationPanel.Value.LimitExists(limitPanel, EnumIntersectPlane.Undefined))
      {
        CorrugationPanel.Value.CreateGeneralPanelLimit(limitPanel, restriction, EnumIntersectPlane.U);
      }

      limitPanel = GetPanelLimit(suggestedLimitPanel, EnumSurfaceFunctionType.UNDEFINED, this.BulkheadParameters.YPosition.ValueInMeter + this.BulkheadParameters.VerticalCorrugation.Height.ValueInMeter / 2, zNearest);
      // The same merge or add step for the far flange side.
      if (CorrugationPanel.Value.LimitExists(limitPanel, EnumIntersectPlane.U, out oppositeLimit) && AreLimitRestrictionsOpposite(restriction, oppositeLimit.Restriction))
      {
        // The opposite limit plane has precedence
        oppositeLimit.Restriction = GeometryRestrictions.Equal;
        oppositeLimit.RestrictionPlane = EnumIntersectPlane.Undefined;
      }
      else if (limitPanel != null && !CorrugationPanel.Value.LimitExists(limitPanel, EnumIntersectPlane.Undefined))
      {
        CorrugationPanel.Value.CreateGeneralPanelLimit(limitPanel, restriction, EnumIntersectPlane.U);
      }
    }

    /// <summary>
    /// True only for a Max and Min pair, in either order. Equal, or two identical restrictions,
    /// give false.
    /// </summary>
    private static bool AreLimitRestrictionsOpposite(GeometryRestrictions restriction1, GeometryRestrictions restriction2)
    {
      if (restriction1 == GeometryRestrictions.Max && restriction2 == GeometryRestrictions.Min)
      {
        return true;
      }

      if (restriction2 == GeometryRestrictions.Max && restriction1 == GeometryRestrictions.Min)
      {
        return true;
      }

      return false;
    }

    #endregion 

    /// <summary>
    /// Creates one new bulkhead parameter set on the target for each set here and copies it across,
    /// passing transInfo to CopyFrom.
    /// </summary>
    public override void CreateParametersCopiesTo(MultiGeneralPanel3D panelToCopyTo, TransformationInfo transInfo = null)
    {
      foreach (CrossSectionParameterBase parameter in Parameters)
      {
        var newDefinition = panelToCopyTo.CreateParameterSet<VerticallyCorrugatedLongitudinalBulkhead>();
        newDefinition.CopyFrom(parameter, transInfo);
      }
    }

    #region Stools
    
    /// <summary>
    /// Left and top parts are created when their role is empty or the stored panel is no longer in
    /// Panels. The right part is created only when CanCreateRightPartOfStoolTank allows it. Each
    /// new panel gets its aft and fwd general panels.
    /// </summary>
    public void CreateLowerStoolPanelsIfNecessary()
    {
      //Add SecS2_blWT, SecS4_blWTBL if needed
      if (!UseStoolInnerBottom())
        return;

      if (!StoolInnerBottomPanelLeft.HasValue || !Panels.Contains(StoolInnerBottomPanelLeft.Value)) CreateStoolInnerBottomPanelInstanceLeft(true);
      if (!StoolInnerBottomPanelTop.HasValue || !Panels.Contains(StoolInnerBottomPanelTop.Value)) CreateStoolInnerBottomPanelInstanceTop(true);

      if (CanCreateRightPartOfStoolTank())
      {
        if (!StoolInnerBottomPanelRight.HasValue || !Panels.Contains(StoolInnerBottomPanelRight.Value)) CreateStoolInnerBottomPanelInstanceRight(true);
      }
    }

    /// <summary>
    /// The reverse of CreateLowerStoolPanelsIfNecessary. If the stool is used but right parts
    /// aren't allowed, only the right part goes; if the stool is not used, all three go. Each role
    /// is cleared before DeletePanel so no role keeps pointing at a removed panel.
    /// </summary>
    private void DeleteLowerStoolPanelsIfPossible()
    {
      if (UseStoolInnerBottom())
      {
        if (!CanCreateRightPartOfStoolTank())
        {
          if (StoolInnerBottomPanelRight.HasValue)
          {
            GeneralPanel3D tempPanelRef = StoolInnerBottomPanelRight.Value;
            StoolInnerBottomPanelRight = null;
            DeletePanel(tempPanelRef);
          }
        }
      }
      else
      {
        if (StoolInnerBottomPanelLeft.HasValue)
        {
          GeneralPanel3D tempPanelRef = StoolInnerBottomPanelLeft.Value;
          StoolInnerBottomPanelLeft = null;
          DeletePanel(tempPanelRef);
        }

        if (StoolInnerBottomPanelTop.HasValue)
        {
          GeneralPanel3D tempPanelRef = StoolInnerBottomPanelTop.Value;
          StoolInnerBottomPanelTop = null;
          DeletePanel(tempPanelRef);
        }

        if (StoolInnerBottomPanelRight.HasValue)
        {
          GeneralPanel3D tempPanelRef = StoolInnerBottomPanelRight.Value;
          StoolInnerBottomPanelRight = null;
          DeletePanel(tempPanelRef);
        }
      }
    }

    /// <summary>
    /// By default the linked scantlings panel is removed from its structural object. With false,
    /// only its links to surface concepts are cleared so it can be reconnected;
    /// CreateOrDeleteStoolPanels uses this for transformed right parts. The 3D panel is then
    /// removed from Panels.
    /// </summary>
    private void DeletePanel(GeneralPanel3DBase panel, bool deleteScantlingsPanel = true)
    {
      Panel scantlingsPanel = panel.GetScantlingsPanel();
      if (deleteScantlingsPanel)
      {
        scantlingsPanel?.StructuralObject.Panels.Remove(scantlingsPanel);
      }
      else
      {
        scantlingsPanel?.ClearConnectionsToSurfaceConcepts();
      }

      Panels.Remove(panel);
    }
    
    /// <summary>
    /// Creates a plain general panel for the role. With createGeneralPanels it adds two general
    /// panels, named Aft and Fwd, at the cross-section part's XStart and XEnd. The new panel is
    /// then stored as the left inner bottom role, replacing any earlier one.
    /// </summary>
    public GeneralPanel3D CreateStoolInnerBottomPanelInstanceLeft(bool createGeneralPanels)
    {
      GeneralPanel3D panel = this.CreateGeneralPanel("StoolInnerBottomLeft");
      panel.Name = this.Name + " Stool inner bottom left";

      if (createGeneralPanels)
      {
        using (new InitializationScope(false, false))
        {
          // The aft and fwd general panels are referenced by expressions built from the
          // cross-section part's scriptable name, so they follow that part's start and end.
          panel.CreateGeneralPanel(EnumProjection.Undefined, CrossSectionPart.ScriptableName + ".XStart", "Aft");
          panel.CreateGeneralPanel(EnumProjection.Undefined, CrossSectionPart.ScriptableName + ".XEnd", "Fwd");
        }
      }

      StoolInnerBottomPanelLeft = panel;

      return panel;
    }
    
    /// <summary>
    /// Built the same way as the left part, but stored as the inner bottom top role.
    /// </summary>
    public GeneralPanel3D CreateStoolInnerBottomPanelInstanceTop(bool createGeneralPanels)
    {
      GeneralPanel3D panel = this.CreateGeneralPanel("StoolInnerBottomTop");
      panel.Name = this.Name + " Stool inner bottom top";

      if (createGeneralPanels)
      {
        using (new InitializationScope(false, false))
        {
          panel.CreateGeneralPanel(EnumProjection.Undefined, CrossSectionPart.ScriptableName + ".XStart", "Aft");
          panel.CreateGeneralPanel(EnumProjection.Undefined, CrossSectionPart.ScriptableName + ".XEnd", "Fwd");
        }
      }

      StoolInnerBottomPanelTop = panel;

      return panel;
    }
    
    /// <summary>
    /// Built the same way as the left part, but stored as the inner bottom right role.
    /// </summary>
    public GeneralPanel3D CreateStoolInnerBottomPanelInstanceRight(bool createGeneralPanels)
    {
      GeneralPanel3D panel = this.CreateGeneralPanel("StoolInnerBottomRight");
      panel.Name = this.Name + " Stool inner bottom right";
      if (createGeneralPanels)
      {
        using (new InitializationScope(false, false))
        {
          panel.CreateGeneralPanel(EnumProjection.Undefined, CrossSectionPart.ScriptableName + ".XStart", "Aft");
          panel.CreateGeneralPanel(EnumProjection.Undefined, CrossSectionPart.ScriptableName + ".XEnd", "Fwd");
        }
      }

      StoolInnerBottomPanelRight = panel;

      return panel;
    }
    
    /// <summary>
    /// Creates a transformed child without setting any role; StoolInnerBottomPanelTopMirrored finds
    /// it later through its reference panel.
    /// </summary>
    public GeneralPanel3DTransformed CreateStoolInnerBottomPanelInstanceTopMirrored()
    {
      var panel = CreateChild<GeneralPanel3DTransformed>(ScriptableName + "_" + stoolInnerBottomScriptableName + "TopS", "Geometry");
      panel.Name = this.Name + " Stool inner bottom top S";

      return panel;
    }

    /// <summary>
    /// Unlike the mirrored top, this result is stored as the right role, so
    /// StoolInnerBottomPanelRight can hold a transformed panel until CreateOrDeleteStoolPanels
    /// replaces it.
    /// </summary>
    public GeneralPanel3DTransformed CreateStoolInnerBottomPanelInstanceRightMirrored()
    {
      var panel = CreateChild<GeneralPanel3DTransformed>(ScriptableName + "_" + stoolInnerBottomScriptableName + "Right", "Geometry");
      panel.Name = this.Name + " Stool inner bottom right";
      StoolInnerBottomPanelRight = panel;

      return panel;
    }

    /// <summary>
    /// The upper-stool counterpart of CreateLowerStoolPanelsIfNecessary: missing left and bottom
    /// parts are created, and the right part is created only if allowed.
    /// </summary>
    public void CreateStoolTopPanelsIfNecessary()
    {
      //Add stool tanks if necessary
      if (!UseStoolTop()) { return; }

      if (!StoolTopPanelLeft.HasValue || !Panels.Contains(StoolTopPanelLeft.Value)) CreateStoolTopPanelInstanceLeft(true);
      if (!StoolTopPanelBottom.HasValue || !Panels.Contains(StoolTopPanelBottom.Value)) CreateStoolTopPanelInstanceBottom(true);

      if (CanCreateRightPartOfStoolTank())
      {
        if (!StoolTopPanelRight.HasValue || !Panels.Contains(StoolTopPanelRight.Value)) CreateStoolTopPanelInstanceRight(true);
      }
    }

    /// <summary>
    /// Brings the stool panels in line with the current parameters in five steps. A mirrored upper
    /// middle is merged into one rebuilt bottom, or simply deleted if the stool is gone. A
    /// transformed right part is swapped for a plain one, keeping its scantlings panel, or deleted.
    /// The same two steps follow for the lower stool. Last come the create and delete passes.
    /// </summary>
    public void CreateOrDeleteStoolPanels()
    {
      if (StoolTopPanelBottomMirrored != null)
      {
        if (UseStoolTop())
        {
          // Both scantlings panels are captured before DeletePanel detaches them, because
          // CopyConceptsFrom reads them after the new bottom and its scantlings panel exist.
          Panel stoolPanelBottomOld = StoolTopPanelBottom.Value.GetScantlingsPanel();
          Panel stoolPanelBottomMirroredOld = StoolTopPanelBottomMirrored.GetScantlingsPanel();
          DeletePanel(StoolTopPanelBottom.Value);
          DeletePanel(StoolTopPanelBottomMirrored);
          CreateStoolTopPanelInstanceBottom(true);
          var scantlingsStool = StoolTopPanelBottom.Value.CreateScantlingsPanel();
          using (new InitializationScope(false, false))
          {
            scantlingsStool.CopyConceptsFrom(stoolPanelBottomOld, true, null);
            scantlingsStool.CopyConceptsFrom(stoolPanelBottomMirroredOld, true, null);
          }
        }
        else
        {
          DeletePanel(StoolTopPanelBottomMirrored);
        }
      }

      if (StoolTopPanelRight.Value is IGeneralPanel3DTransformed)
      {
        var stoolRightMirroredTemp = StoolTopPanelRight.Value;
        // The role is cleared first, so if the panel is only deleted, no role keeps pointing at
        // it.
        StoolTopPanelRight = null;
        if (UseStoolTop() && this.CanCreateRightPartOfStoolTank())
        {
          var ss3Panel = stoolRightMirroredTemp.GetScantlingsPanel();
          // False keeps the scantlings panel, disconnecting it rather than removing it; it is then
          // connected to the freshly created plain right panel.
          DeletePanel(stoolRightMirroredTemp, false);
          CreateStoolTopPanelInstanceRight(true);
          ss3Panel.ConnectToSurfaceConcept(StoolTopPanelRight.Value);
        }
        else
        {
          DeletePanel(stoolRightMirroredTemp);
        }
      }

      if (StoolInnerBottomPanelTopMirrored != null)
      {
        if (UseStoolInnerBottom())
        {
          // The same merge as for the upper stool: the old top and its mirror are deleted, and
          // both scantlings panels' concepts are copied into the rebuilt top's new scantlings
          // panel.
          Panel stoolPanelTopOld = StoolInnerBottomPanelTop.Value.GetScantlingsPanel();
          Panel stoolPanelTopMirroredOld = StoolInnerBottomPanelTopMirrored.GetScantlingsPanel();
          DeletePanel(StoolInnerBottomPanelTop.Value);
          DeletePanel(StoolInnerBottomPanelTopMirrored);
          CreateStoolInnerBottomPanelInstanceTop(true);
          var scantlingsStoolInnerBottom = StoolInnerBottomPanelTop.Value.CreateScantlingsPanel();
          using (new InitializationScope(false, false))
          {
            scantlingsStoolInnerBottom.CopyConceptsFrom(stoolPanelTopOld, true, null);
            scantlingsStoolInnerBottom.CopyConceptsFrom(stoolPanelTopMirroredOld, true, null);
          }
        }
        else
        {
          DeletePanel(StoolInnerBottomPanelTopMirrored);
        }
      }

      if (StoolInnerBottomPanelRight.Value is IGeneralPanel3DTransformed)
      {
        var stoolRightMirroredTemp = StoolInnerBottomPanelRight.Value;
        StoolInnerBottomPanelRight = null;
        if (UseStoolInnerBottom() && this.CanCreateRightPartOfStoolTank())
        {
          // The lower-stool counterpart of the right-part swap: the old scantlings panel is kept
          // and reconnected to the new plain panel.
          var sideShellPanel = stoolRightMirroredTemp.GetScantlingsPanel();
          DeletePanel(stoolRightMirroredTemp, false);
          CreateStoolInnerBottomPanelInstanceRight(true);
          sideShellPanel.ConnectToSurfaceConcept(StoolInnerBottomPanelRight.Value);
        }
        else
        {
          DeletePanel(stoolRightMirroredTemp);
        }
      }

      // Each create pass runs before its delete pass. The create pass adds parts that are missing,
      // and the delete pass then removes whatever the parameters no longer allow.
      this.CreateStoolTopPanelsIfNecessary();
      this.DeleteStoolTopPanelsIfPossible();
      this.CreateLowerStoolPanelsIfNecessary();
      this.DeleteLowerStoolPanelsIfPossible();
    }

    /// <summary>
    /// Only a centre-line bulkhead in an unmirrored cross-section part gets no right stool parts;
    /// every other case returns true.
    /// </summary>
    public bool CanCreateRightPartOfStoolTank()
    {
      if (!BulkheadParameters.IsInCentreLine)
      {
        return true;
      }

      else if (BulkheadParameters.IsInCentreLine && CrossSectionPart.IsMirrored)
      {
        return true;
      }
      return false;
    }

    /// <summary>
    /// Built like the inner bottom parts, but stored as the stool top left role.
    /// </summary>
    public GeneralPanel3D CreateStoolTopPanelInstanceLeft(bool createGeneralPanels)
    {
      GeneralPanel3D panel = this.CreateGeneralPanel("StoolTopLeft");
      panel.Name = this.Name + " Stool top left";

      if (createGeneralPanels)
      {
        using (new InitializationScope(false, false))
        {
          panel.CreateGeneralPanel(EnumProjection.Undefined, CrossSectionPart.ScriptableName + ".XStart", "Aft");
          panel.CreateGeneralPanel(EnumProjection.Undefined, CrossSectionPart.ScriptableName + ".XEnd", "Fwd");
        }
      }

      StoolTopPanelLeft = panel;

      return panel;
    }

    /// <summary>
    /// Built like the inner bottom parts, but stored as the stool top bottom role.
    /// </summary>
    public GeneralPanel3D CreateStoolTopPanelInstanceBottom(bool createGeneralPanels)
    {
      GeneralPanel3D panel = this.CreateGeneralPanel("StoolTopBottom");
      panel.Name = this.Name + " Stool top bottom";

      if (createGeneralPanels)
      {
        using (new InitializationScope(false, false))
        {
          panel.CreateGeneralPanel(EnumProjection.Undefined, CrossSectionPart.ScriptableName + ".XStart", "Aft");
          panel.CreateGeneralPanel(EnumProjection.Undefined, CrossSectionPart.ScriptableName + ".XEnd", "Fwd");
        }
      }

      StoolTopPanelBottom = panel;

      return panel;
    }

    /// <summary>
    /// Built like the inner bottom parts, but stored as the stool top right role.
    /// </summary>
    public GeneralPanel3D CreateStoolTopPanelInstanceRight(bool createGeneralPanels)
    {
      GeneralPanel3D panel = this.CreateGeneralPanel("StoolTopRight");
      panel.Name = this.Name + " Stool top right";

      if (createGeneralPanels)
      {
        using (new InitializationScope(false, false))
        {
          panel.CreateGeneralPanel(EnumProjection.Undefined, CrossSectionPart.ScriptableName + ".XStart", "Aft");
          panel.CreateGeneralPanel(EnumProjection.Undefined, CrossSectionPart.ScriptableName + ".XEnd", "Fwd");
        }
      }

      StoolTopPanelRight = panel;

      return panel;
    }

    /// <summary>
    /// Like the inner bottom's mirrored top, no role is set; StoolTopPanelBottomMirrored finds this
    /// child through its reference panel.
    /// </summary>
    public GeneralPanel3DTransformed CreateStoolTopPanelInstanceBottomMirrored()
    {
      var panel = CreateChild<GeneralPanel3DTransformed>(ScriptableName + "_" + stoolTopScriptableName + "BottomS", "Geometry");
      panel.Name = this.Name + " Stool top bottom S";

      return panel;
    }

    /// <summary>
    /// Stored as the right role, so StoolTopPanelRight holds a transformed panel until
    /// CreateOrDeleteStoolPanels replaces it.
    /// </summary>
    public GeneralPanel3DTransformed CreateStoolTopPanelInstanceRightMirrored()
    {
      var panel = CreateChild<GeneralPanel3DTransformed>(ScriptableName + "_" + stoolTopScriptableName + "Right", "Geometry");
      panel.Name = this.Name + " Stool top right";
      StoolTopPanelRight = panel;

      return panel;
    }

    /// <summary>
    /// The upper-stool counterpart of DeleteLowerStoolPanelsIfPossible, with the same
    /// clear-then-delete order.
    /// </summary>
    private void DeleteStoolTopPanelsIfPossible()
    {
      if (UseStoolTop())
      {
        if (!this.CanCreateRightPartOfStoolTank())
        {
          if (StoolTopPanelRight.HasValue)
          {
            GeneralPanel3D tempPanelRef = StoolTopPanelRight.Value;
            StoolTopPanelRight = null;
            DeletePanel(tempPanelRef);
          }
        }
      }
      else
      {
        if (StoolTopPanelLeft.HasValue)
        {
          GeneralPanel3D tempPanelRef = StoolTopPanelLeft.Value;
          StoolTopPanelLeft = null;
          DeletePanel(tempPanelRef);
        }

        if (StoolTopPanelBottom.HasValue)
        {
          GeneralPanel3D tempPanelRef = StoolTopPanelBottom.Value;
          StoolTopPanelBottom = null;
          DeletePanel(tempPanelRef);
        }

        if (StoolTopPanelRight.HasValue)
        {
          GeneralPanel3D tempPanelRef = StoolTopPanelRight.Value;
          StoolTopPanelRight = null;
          DeletePanel(tempPanelRef);
        }
      }
    }

    #endregion


    #region Corrugation
    
    /// <summary>
    /// Does nothing unless the corrugation panel has at least one general panel and the first has
    /// at least one UV node; otherwise it hands off to the command's RegenerateCorrugation. A
    /// failure is logged with the group's name and then rethrown, so callers still receive the
    /// exception.
    /// </summary>
    public void RegenerateCorrugationNodes()
    {
      try
      {
        if (!CorrugationPanel.HasValue) return;
        if (CorrugationPanel.Value.GeneralPanels.Count <= 0 || CorrugationPanel.Value.GeneralPanels[0].UVNodes.Count <= 0) return;
        CreateVerticallyCorrugatedLongitudinalBulkheadCommand.RegenerateCorrugation(this);
      }
      catch (Exception e)
      {
        LogService.Error("Failed to regenerate corrugation nodes on " + Name, e, false);
        throw;
      }
    }
    
    /// <summary>
    /// Points the corrugation panel's RegenerateNodes at this group's RegenerateCorrugationNodes.
    /// CreateCorrugationPanel, TransformPanel and UpdateRelations call this after setting
    /// CorrugationPanel.
    /// </summary>
    public void SetCorrugationDelegate()
    {
      if (CorrugationPanel.HasValue)
      {
        CorrugationPanel.Value.RegenerateNodes = RegenerateCorrugationNodes;
      }
    }

    /// <summary>
    /// Adds one U-projected general panel at "0m", named after the corrugation fragment, with
    /// master-slave panels off. It then stores the panel as the corrugation role and installs the
    /// delegate.
    /// </summary>
    public GeneralLimitPanel3D CreateCorrugationPanel()
    {
      GeneralLimitPanel3D panel = CreateCorrugationPanelInstance();
      GeneralPanel spanGeneralPanel = panel.CreateGeneralPanel(EnumProjection.U, "0m");
      spanGeneralPanel.Name = corrugationScriptableName;
      spanGeneralPanel.IsMasterSlavePanels = false;

      CorrugationPanel = panel;
      SetCorrugationDelegate();

      return panel;
    }

    /// <summary>
    /// Creates only the bare limit panel, named after the group, with no general panel, no role and
    /// no delegate.
    /// </summary>
    public GeneralLimitPanel3D CreateCorrugationPanelInstance()
    {
      GeneralLimitPanel3D panel = CreateGeneralLimitPanel(corrugationScriptableName);
      panel.Name = Name;

      return panel;
    }
    #endregion

    #region Override methods

    /// <summary>
    /// Parallel.ForEach returns only once its whole batch is done, so the four batches run one
    /// after another: left parts, middle parts, mirrored middles, and then right parts with the
    /// corrugation. Within a batch, the two stools build at the same time. Empty roles give null
    /// entries, which ?. skips.
    /// </summary>
    public override void BuildGeometry(IGraphicsMeshGenerator meshGenerator, BuildGeometryOptions options = null)
    {
      // Stool panels first.
      System.Threading.Tasks.Parallel.ForEach(new List<GeneralPanel3DBase> { this.StoolTopPanelLeft.Value, this.StoolInnerBottomPanelLeft.Value }, panel => panel?.BuildGeometry(meshGenerator, options));
      System.Threading.Tasks.Parallel.ForEach(new List<GeneralPanel3DBase> { this.StoolTopPanelBottom.Value, this.StoolInnerBottomPanelTop.Value }, panel => panel?.BuildGeometry(meshGenerator, options));
      System.Threading.Tasks.Parallel.ForEach(new List<GeneralPanel3DBase> { this.StoolTopPanelBottomMirrored, this.StoolInnerBottomPanelTopMirrored }, panel => panel?.BuildGeometry(meshGenerator, options));
      System.Threading.Tasks.Parallel.ForEach(new List<GeneralPanel3DBase> { this.StoolTopPanelRight.Value, this.StoolInnerBottomPanelRight.Value, this.CorrugationPanel.Value }, panel => panel?.BuildGeometry(meshGenerator, options));
    }

    protected override GeneralPanel3DBase TransformPanel(GeneralPanel3DBase originalPanel, string newScriptableName, string newName, TransformationInfo transInfo, ICopyMappings mapping)
    {
      // The base call gets the original panel's scriptable name and name, not newScriptableName
      // and newName.
      var panel = base.TransformPanel(originalPanel, originalPanel.ScriptableName, originalPanel.Name, transInfo, mapping);

      // Null when the original comes from another kind of group; the ?. tests below then all fail
      // and no role is set.
      var parent = originalPanel.GetParent() as VerticallyCorrugatedLongitudinalBulkhead3D;

      #region W2 and E2

      // First check whether ReferenceSurface is in this pluginmodel (This is only true when mirroring)
      if (parent == this && parent.StoolInnerBottomPanelLeft.Value == originalPanel)
      {
        // If its the same, this one has been mirrored, so we set the mirrored value as right
        StoolInnerBottomPanelRight = panel as GeneralPanel3D;
      }
      else
      {
        // If its not the same, it has been transformed by copy-parameter, so we set the newer version as left
        if (parent?.StoolInnerBottomPanelLeft.Value == originalPanel)
        {
          StoolInnerBottomPanelLeft = panel as GeneralPanel3D;
        }
      }

      #endregion

      #region W3-0 and E3-0

      // A mirrored inner bottom top gets no role, since StoolInnerBottomPanelTopMirrored finds it;
      // it only adds the matching corrugation limit. A panel copied from another group takes over
      // the top role.
      if (parent == this && parent.StoolInnerBottomPanelTop.Value == originalPanel)
      {
        this.AddMirroredBottomStoolTopCorrugationLimit();
      }
      else if (parent != this && parent?.StoolInnerBottomPanelTop.Value == originalPanel)
      {
        StoolInnerBottomPanelTop = panel as GeneralPanel3D;
      }
      else if (parent?.StoolInnerBottomPanelRight.Value == originalPanel)
      {
        StoolInnerBottomPanelRight = panel as GeneralPanel3D;
      }

      #endregion

      #region W3-2 and E3-2

      if (parent == this && parent.StoolTopPanelLeft.Value == originalPanel)
      {
        // If its the same, this one has been mirrored, so we set the mirrored value as right
        StoolTopPanelRight = panel as GeneralPanel3D;
      }
      else
      {
        // If its not the same, it has been transformed by copy-parameter, so we set the newer version as left
        if (parent?.StoolTopPanelLeft.Value == originalPanel)
        {
          StoolTopPanelLeft = panel as GeneralPanel3D;
        }
      }

      #endregion

      #region W3 and E3

      // The last branch of this chain moves the corrugation role to the copied panel and
      // reinstalls its delegate. It is tried only when the original matched neither the stool top
      // bottom nor the right part.
      if (parent == this && parent.StoolTopPanelBottom.Value == originalPanel)
      {
        this.AddMirroredTopStoolBottomCorrugationLimit();
      }
      else if (parent != this && parent?.StoolTopPanelBottom.Value == originalPanel)
      {
        StoolTopPanelBottom = panel as GeneralPanel3D;
      }
      else if (parent?.StoolTopPanelRight.Value == originalPanel)
      {
        StoolTopPanelRight = panel as GeneralPanel3D;
      }
      else if (parent?.CorrugationPanel.Value == originalPanel)
      {
        CorrugationPanel = panel as GeneralLimitPanel3D;
        SetCorrugationDelegate();
      }

      #endregion

      return panel;
    }

    /// <summary>
    /// Forwards the call only to the corrugation panel.
    /// </summary>
    public override void UpdateAfterMirroringIfInCentreLine(ICopyMappings surfaceMap)
    {
      CorrugationPanel.Value.UpdateAfterMirroringIfInCentreLine(surfaceMap);
    }

    /// <summary>
    /// Forwards the call only to the corrugation panel.
    /// </summary>
    public override void UpdateAfterUnMirroringIfInCentreLine()
    {
      CorrugationPanel.Value.UpdateAfterUnMirroringIfInCentreLine();
    }

    /// <summary>
    /// When the deleted panel is one of the two right parts, that role is cleared first. The result
    /// reports whether Panels contained the panel.
    /// </summary>
    public override bool DeleteSubPanel(GeneralPanel3DBase panel)
    {
      if (panel == StoolInnerBottomPanelRight.Value)
      {
        StoolInnerBottomPanelRight = null;
      }
      else if (panel == StoolTopPanelRight.Value)
      {
        StoolTopPanelRight = null;
      }
      return Panels.Remove(panel);
    }
    
    /// <summary>
    /// Resolves the seven role references and reinstalls the corrugation delegate, but only when
    /// the parent is a CrossSectionPart; otherwise it stops after the base update.
    /// </summary>
    public override void UpdateRelations()
    {
      base.UpdateRelations();

      // we only want to restore references when we are lying in the midship section
      if (!(GetParent() is Model.CrossSectionPart)) return;

      // update left and right references for this parameterset
      ResolveReference(ref _stoolTopPanelLeft);
      ResolveReference(ref _stoolTopPanelBottom);
      ResolveReference(ref _stoolTopPanelRight);
      ResolveReference(ref _stoolInnerBottomPanelLeft);
      ResolveReference(ref _stoolInnerBottomPanelTop);
      ResolveReference(ref _stoolInnerBottomPanelRight);
      ResolveReference(ref _corrugationPanel);

      // Set the functionality of the CorrugationPanel.RegenerateNodes delegate
      // If there is no RegenerateNodes delegate, extraSpace does not work and the corrugation isn't on the correct distance from the longitudinal bulkhead.
      // See implementation details CreateVerticallyCorrugatedLongitudinalBulkheadCommand.RegenerateCorrugation.
      SetCorrugationDelegate();
    }

    #endregion
    #region Editing

    /// <summary>
    /// A single intersection surface is wrapped in a list, and null is passed as null, so the
    /// fallback function type is used only when no surface is given.
    /// </summary>
    public static PointConcept SetPointReferenceOnStoolTank(GeneralPanel panel, string yPos, string zNearest, SurfaceConceptBase intersectionSurface, EnumSurfaceFunctionType fallBackFunctionType, bool useInitializationScope)
    {
      // To use our logic in the SetPointReferenceOnStoolTank function, the EnumSurfaceFunctionType fallBackFunctionType should be ignored if a
      // SurfaceConceptBase is given. Therefore, a list is created, and the similar function is then called.
      return SetPointReferenceOnStoolTank(panel, yPos, zNearest, intersectionSurface != null ? new List<SurfaceConceptBase> { intersectionSurface } : null, fallBackFunctionType, useInitializationScope);
    }

    /// <summary>
    /// Builds a reference point on the general panel as a surface–plane–plane intersection. The
    /// parts are the candidate surfaces, the YPointXZ plane at the panel's location value, the V
    /// plane at yPos, and the U axis value nearest zNearest. Candidates are the given surfaces, or
    /// else every parent-part surface of the fallback type. Only those whose bounding-box Y range
    /// includes yPos are kept.
    /// </summary>
    private static PointConcept SetPointReferenceOnStoolTank(
      GeneralPanel panel, 
      string yPos, 
      string zNearest,
      List<SurfaceConceptBase> intersectionSurfaces, 
      EnumSurfaceFunctionType fallBackFunctionType,
      bool useInitializationScope)
    {
      // With this reset, given surfaces have their bounding boxes read with UNDEFINED instead of
      // the fallback type.
      if (intersectionSurfaces != null && intersectionSurfaces.Count > 0)
      {
        // if the suggested panel is given, then we shouldn't go looking for another surface function onto which to project.
        fallBackFunctionType = EnumSurfaceFunctionType.UNDEFINED;
      }

      // C# allows using on null, so when useInitializationScope is false no outer scope is opened.
      using (useInitializationScope ? new InitializationScope(false, false) : null)
      {
        PointConcept refPoint = panel.NewReferencePoint();

        using (new InitializationScope(false, false))
        {
          var pointDefinition = new SurfacePlanePlanePointDefinition();
          refPoint.Definition = pointDefinition;
          
          #region Planes

          List<SurfaceConceptBase> intersectionPlanes = new List<SurfaceConceptBase>();
          if (intersectionSurfaces != null && intersectionSurfaces.Count > 0)
          {
            intersectionPlanes.AddRange(intersectionSurfaces);
          }
          else
          {
            intersectionPlanes.AddRange(panel.ParentPart.FindAllSurfacesOfType(fallBackFunctionType).Cast<SurfaceConceptBase>());
          }

          foreach (var surface in intersectionPlanes)
          {
            var boundingBox = surface.GetBoundingBox(fallBackFunctionType);

            // The bounds are inclusive. For example, with yPos at 4.0, a box spanning Y 0 to 3.5
            // is skipped and a box spanning 0 to 4.0 is kept.
            var yPosParam = new LengthParameter(yPos).ValueInMeter;
            if (yPosParam > boundingBox.MaxPoint.Y)
              continue;

            if (yPosParam < boundingBox.MinPoint.Y)
              continue;

            pointDefinition.Surfaces.Add(surface);
          }

          // The plane parallel to XZ-plane.
          pointDefinition.Plane1 = EnumIntersectPlane.YPointXZ;
          // The plane where the knuckle is, on the stool panel
          pointDefinition.Plane1Value = new LengthParameter { Expression = panel.LocationPlaneValue.Expression };
          // The plane with the parameter to the panel.
          pointDefinition.Plane2 = EnumIntersectPlane.V;
          pointDefinition.Plane2Value = new LengthParameter { Expression = yPos };
          // Z-limit is an panel that should on the nearest axis
          pointDefinition.NearestAxis = EnumIntersectPlane.U;
          pointDefinition.NearestValue = new LengthParameter { Expression = zNearest };

          #endregion

          // The point's geometry is built only after the surfaces, planes and nearest value are
          // all set.
          refPoint.BuildGeometry();
        }

        return refPoint;
      }
    }

    /// <summary>
    /// Tries three sources in order. The first is the user's surface itself, or its centre-line
    /// counterpart, from TryGetUserGivenPanelLimit. The second is the first surface of the user's
    /// surface's function type whose Y range includes yPos. The third is the first surface of the
    /// fallback type that does so. A null user surface goes straight to the fallback.
    /// </summary>
    public SurfaceConceptBase GetPanelLimit(SurfaceConceptBase userGivenPanel, EnumSurfaceFunctionType fallbackFunctionType, double yPos, double zNearest)
    {
      if (userGivenPanel != null)
      {
        var refPanel = TryGetUserGivenPanelLimit(userGivenPanel, yPos, zNearest);
        if (refPanel != null)
        {
          return refPanel;
        }

        if (userGivenPanel.FunctionType != EnumSurfaceFunctionType.UNDEFINED)
        {
          refPanel = FindPanel(this.CrossSectionPart, userGivenPanel.FunctionType, yPos);
        }

        if (refPanel != null)
        {
          return refPanel;
        }
      }

      // CreateLimitsOnCentreLineCorrugationWithoutStools passes UNDEFINED as the fallback type.
      return FindPanel(this.CrossSectionPart, fallbackFunctionType, yPos);
    }

    /// <summary>
    /// In the case when there are no stools, the corrugation may extend beyond the centre line plate where the 
    /// other half of the corrugation also starts. When the user points at the centreline stiffener, we need to output a more specific limit.
    /// </summary>
    /// <param name="userGivenPanel"></param>
    /// <param name="yPos"></param>
    /// <returns></returns>
    private SurfaceConceptBase TryGetUserGivenPanelLimit(SurfaceConceptBase userGivenPanel, double yPos, double zNearest)
    {
      #region Centreline panel given as limit

      // The suggested panel is on the centreline
      var bb = userGivenPanel.GetBoundingBox(EnumSurfaceFunctionType.UNDEFINED);
      // The comparisons are strict. For example, a box spanning Y -0.5 to 0.5 accepts yPos -0.4,
      // but not yPos 0.5.
      if (bb.MaxPoint.Y > yPos && bb.MinPoint.Y < yPos)
      {
        return userGivenPanel;
      }

      // Off the centre line, a user surface that doesn't span yPos gives null. On it, the
      // transformed counterpart is tried first. Otherwise, among the first general panel's UV
      // nodes lying at Y = 0 within Snap1D, the node whose initial Z is nearest zNearest is taken,
      // and the flattest panel meeting there is returned.
      if (BulkheadParameters.IsInCentreLine)
      {
        // The suggested panel is transformed from the centreline
        var mirroredCentrelinePanel = this.CrossSectionPart.FindTransformedSurface(userGivenPanel);
        if (mirroredCentrelinePanel != null)
        {
          return mirroredCentrelinePanel;
        }

        // The pattern variable is definitely assigned after this early return, so userGivenPanel3D
        // can be used below.
        if (!(userGivenPanel is GeneralPanel3DBase userGivenPanel3D && userGivenPanel3D.GeneralPanels.Count > 0))
        {
          return null;
        }

        GeneralPanel panelNode = userGivenPanel3D.GeneralPanels.FirstOrDefault();
        var cl_Nodes = panelNode?.UVNodes.Where(n => Math.Abs(n.CurvePoint.Y) < Tolerance.Snap1D).ToList();

        UVNode closestNode = cl_Nodes?.GetObjectWithMinValue(n => Math.Abs((n.GetInitialXYZFromUV().Z - zNearest)));
        if (closestNode == null)
        {
          return null;
        }

        return FindFlattestPanelAtNode(closestNode);
      }
      #endregion

      #region shell panel given as a limit

      return null;
      #endregion
    }

    /// <summary>
    /// Looks at every node connected to the centre-line node, plus its slaves or closest nodes,
    /// added once each. For each it measures the angle between the node's incoming direction (the
    /// outgoing one if the incoming is shorter than snap) and the Y axis. It keeps the node closest
    /// to parallel, counting 180 as parallel. For example, 170 gives deviation 10. The start value
    /// of 90 means a node at exactly 90 is never picked.
    /// </summary>
    private static GeneralPanel3DBase FindFlattestPanelAtNode(UVNode centreLineNode)
    {
      double angleDeviation = 90;
      UVNode closestNode = null;
      var connectedNodes = centreLineNode.GetAllConnectedNodes();
      foreach (var addSlaveNode in centreLineNode.GetSlavesOrClosestNodes())
      {
        if (!connectedNodes.Contains(addSlaveNode))
        {
          connectedNodes.Add(addSlaveNode);
        }
      }

      foreach (var node in connectedNodes)
      {
        if (node == centreLineNode) continue;

        double angle =
          Vector3D.AngleBetween(
            node.CurvePoint.DirectionIn.LengthSquared > Tolerance.SnapSquared
              ? new Vector3D(node.CurvePoint.DirectionIn.X, node.CurvePoint.DirectionIn.Y, node.CurvePoint.DirectionIn.Z)
              : new Vector3D(node.CurvePoint.DirectionOut.X, node.CurvePoint.DirectionOut.Y, node.CurvePoint.DirectionOut.Z),
            new Vector3D(0, 1, 0));
        if (angle < angleDeviation)
        {
          angleDeviation = angle;
          closestNode = node;
        }
        else
        {
          if (Math.Abs(180-angle) < angleDeviation)
          {
            angleDeviation = Math.Abs(180-angle);
            closestNode = node;
          }
        }
      }

      // Returns the picked node's 3D panel, or null when no node deviates less than 90.
      return closestNode?.ParentPanel3D;
    }

    /// <summary>
    /// Returns the first surface of the type whose bounding-box Y range includes yPos, inclusive at
    /// both ends, in the order FindAllSurfacesOfType gives; returns null if none does.
    /// </summary>
    private static SurfaceConceptBase FindPanel(CrossSectionPart part, EnumSurfaceFunctionType type, double yPos)
    {
      foreach (SurfaceConceptBase surface in part.FindAllSurfacesOfType(type).OfType<SurfaceConceptBase>())
      {
        BoundingBox bb = surface.GetBoundingBox(type);
        if (bb.MinPoint.Y > yPos)
          continue;

        if (bb.MaxPoint.Y < yPos)
          continue;

        return surface;
      }
      return null;
    }
    
    /// <summary>
    /// Writes the given expressions into the parameter set and regenerates the bulkhead, inside an
    /// undo transaction recorded as a script command with every argument. stoolTopHeight goes to
    /// both HeightLeft and HeightRight. Complete is reached only if every step succeeds. On an
    /// exception, a "Geometry" data-flow update is begun and a warning is logged, and the exception
    /// is not rethrown.
    /// </summary>
    public void RegenerateFromParameters(LengthParameter yPos, LengthParameter corrugationHeight, LengthParameter flangeWidth, LengthParameter projectedWidth,
      LengthParameter stoolTopHeight, LengthParameter stoolTopWidthLeft, LengthParameter stoolTopWidthMid, LengthParameter stoolTopWidthRight,
      LengthParameter stoolIBHeightLeft, LengthParameter stoolIBHeightRight, LengthParameter stoolIBWidthLeft, LengthParameter stoolIBWidthMid, LengthParameter stoolIBWidthRight)
    {
      try
      {
        using (
          var undoTransaction = new GeometryUndoTransactionScope(
            this.ParentPart, this.Panels,
            GeometryScriptCommandsBase.GetScriptCommand(this.ScriptableName + ".RegenerateFromParameters", null, yPos, corrugationHeight, flangeWidth, projectedWidth, stoolTopHeight, stoolTopWidthLeft, stoolTopWidthMid, stoolTopWidthRight, stoolIBHeightLeft, stoolIBHeightRight, stoolIBWidthLeft, stoolIBWidthMid, stoolIBWidthRight)))
        {
          this.BulkheadParameters.YPosition.Expression = yPos.Expression;
          this.BulkheadParameters.VerticalCorrugation.Height.Expression = corrugationHeight.Expression;
          this.BulkheadParameters.VerticalCorrugation.FlangeWidth.Expression = flangeWidth.Expression;
          this.BulkheadParameters.VerticalCorrugation.WidthProj.Expression = projectedWidth.Expression;
          this.BulkheadParameters.StoolTop.HeightLeft.Expression = stoolTopHeight.Expression;
          this.BulkheadParameters.StoolTop.HeightRight.Expression = stoolTopHeight.Expression;
          this.BulkheadParameters.StoolTop.WidthLeft.Expression = stoolTopWidthLeft.Expression;
          this.BulkheadParameters.StoolTop.WidthMid.Expression = stoolTopWidthMid.Expression;
          this.BulkheadParameters.StoolTop.WidthRight.Expression = stoolTopWidthRight.Expression;
          this.BulkheadParameters.StoolInnerBottom.HeightLeft.Expression = stoolIBHeightLeft.Expression;
          this.BulkheadParameters.StoolInnerBottom.HeightRight.Expression = stoolIBHeightRight.Expression;
          this.BulkheadParameters.StoolInnerBottom.WidthLeft.Expression = stoolIBWidthLeft.Expression;
          this.BulkheadParameters.StoolInnerBottom.WidthMid.Expression = stoolIBWidthMid.Expression;
          this.BulkheadParameters.StoolInnerBottom.WidthRight.Expression = stoolIBWidthRight.Expression;
          // The command reads the expressions just written, so those assignments have to come
          // first.
          CreateVerticallyCorrugatedLongitudinalBulkheadCommand.RegenerateFromParameters(this);

          undoTransaction.Complete();
        }
      }
      catch (Exception e)
      {
        DataFlowService.Service.BeginUpdate("Geometry");
        LogService.Warning(Constants.LogServiceModellingCategory, e.Message, e, true, false, false);
      }
    }
    
    /// <summary>
    /// Records the creation of this group for undo and redo, at the last index of CombinedPanels.
    /// It carries a script line that recreates the bulkhead from the current expressions. The line
    /// passes only StoolTop.HeightLeft for the upper stool's height, matching the single
    /// stoolTopHeight argument of RegenerateFromParameters.
    /// </summary>
    public override void CreateNewInstanceUndoRedoAction()
    {
      GetUndoRedoService().AddUndoRedoAction(new NewMultiGeneralScantlingsPanel3DUndoRedoAction(CrossSectionPart, CrossSectionPart.LongitudinalStructure, 
        this, this.CrossSectionPart.CombinedPanels.Count - 1, ScriptableName,
        ScriptableName + " = " + "CreateVerticallyCorrugatedLongitudinalBulkhead(" + CrossSectionPart.ScriptableName + ", \"" + BulkheadParameters.YPosition.Expression + "\", \"" + BulkheadParameters.VerticalCorrugation.Height.Expression + "\", \"" + BulkheadParameters.VerticalCorrugation.FlangeWidth.Expression + "\", \"" + BulkheadParameters.VerticalCorrugation.WidthProj.Expression + "\", \"" + BulkheadParameters.StoolTop.HeightLeft.Expression + "\", \"" + BulkheadParameters.StoolTop.WidthLeft.Expression + "\", \"" + BulkheadParameters.StoolTop.WidthMid.Expression + "\", \"" + BulkheadParameters.StoolTop.WidthRight.Expression + "\", \"" + BulkheadParameters.StoolInnerBottom.HeightLeft.Expression + "\", \"" + BulkheadParameters.StoolInnerBottom.HeightRight.Expression + "\", \"" + BulkheadParameters.StoolInnerBottom.WidthLeft.Expression + "\", \"" + BulkheadParameters.StoolInnerBottom.WidthMid.Expression + "\", \"" + BulkheadParameters.StoolInnerBottom.WidthRight.Expression + "\");", null));
    }
    
    /// <summary>
    /// Returns the same label as GetDeleteSegmentsText.
    /// </summary>
    public override string GetDeleteSegmentText()
    {
      return "Delete bulkhead";
    }
    
    /// <summary>
    /// Returns the same label as GetDeleteSegmentText.
    /// </summary>
    public override string GetDeleteSegmentsText()
    {
      return "Delete bulkhead";
    }

    #endregion
  }
}
