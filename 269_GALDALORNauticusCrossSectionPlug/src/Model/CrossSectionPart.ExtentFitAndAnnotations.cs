/*
 * Keeps a cross-section part's contents in line with its longitudinal extent, and supplies its
 * annotation geometry, editing helpers, snapping and stiffener-span rules. When the extent
 * changes, transverse stiffener positions given in global coordinates are rescaled linearly from
 * the old XStart–XEnd range to the new one. Stiffener groups without such positions are instead
 * replicated across the new length. Corrugation nodes and panel topology are rebuilt by separate
 * methods. SetGeometryPartFromConcepts appends the plate surfaces of longitudinal panels that
 * reference deck or bottom-side surfaces, plain or mirrored, to the geometry produced by the base
 * class.
 */
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.Geometry;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.RefGeometry;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Helpers;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.StructuralModelConcept;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.Interfaces;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Nauticus.CrossSection.Plugin.Helpers;
using GALDALOR.Nauticus.CrossSection.Plugin.Parameters;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.ExportImportHMX;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace GALDALOR.Nauticus.CrossSection.Plugin.Model;

public partial class CrossSectionPart : StructuralPartModel, ICrossSectionPart
{
    /// <summary>
    /// Rebuilds the nodes of each vertically corrugated longitudinal bulkhead among the combined
    /// panels; other combined panel types are left as they are.
    /// </summary>
    protected void UpdateCorrugationsToFitCrossSectionExtent()
    {
        foreach (var corrugatedBulkhead in CombinedPanels.OfType<VerticallyCorrugatedLongitudinalBulkhead3D>())
        {
            corrugatedBulkhead.RegenerateCorrugationNodes();
        }
    }

    protected virtual void InitializePanelTopologyAfterEdit()
    {
        foreach (var panel in StructuralObjects.SelectMany(so => so.Panels))
        {
            // Both X expressions are re-evaluated before InitializeTopology, so topology is built
            // from their current values rather than from values evaluated before the edit.
            panel.StartXPosition.ReEvaluateExpression();
            panel.EndXPosition.ReEvaluateExpression();
            
            panel.InitializeTopology();
        }
    }
    
    /// <summary>
    /// oldXStart and oldXEnd are the extent before the edit; XStart and XEnd must already hold the
    /// new extent, because both the rescaling and the replication read them.
    /// </summary>
    protected void UpdateTransverseStiffenersToFitCrossSectionExtent(double oldXStart, double oldXEnd)
    {
        foreach (var panel in StructuralObjects.SelectMany(so => so.Panels))
        {
            foreach (var stiffenerGroup in panel.StiffenerGroups)
            {
                // The first transverse stiffener stands for its whole group, so groups without one
                // are skipped.
                if (stiffenerGroup.TransverseStiffeners.Count == 0)
                {
                    continue;
                }

                var path = stiffenerGroup.TransverseStiffeners[0].Path as PathPositions;
                // Only positions with a Global distance reference are collected; a path that is
                // not PathPositions gives null, which the check below treats like an empty list,
                // sending the group to replication.
                var positionsInGlobalModelCoords =
                    path is null
                        ? null
                        : (from p in path.Positions
                            where p.DistanceReference.Value == EnumDistRef.Global
                            select p).ToList();
                if (positionsInGlobalModelCoords?.Count > 0)
                {
                    foreach (var position in positionsInGlobalModelCoords)
                    {
                        // Positions are overwritten in place on the first stiffener's path.
                        position.DistanceValue.ValueInMeter = ConvertOldGlobalXToNewCrossSectionExtent(
                            position.DistanceValue.ValueInMeter, oldXStart, oldXEnd);
                    }
                }
                else
                {
                    // Replication uses the absolute new length, so the order of XStart and XEnd
                    // does not matter here.
                    CreateStiffenerHelper.ReplicateTransverseStiffenersOnCrossSection(stiffenerGroup.TransverseStiffeners[0],
                        Math.Abs(XEnd.ValueInMeter - XStart.ValueInMeter), true);
                }
            }
        }
    }
    
    private double ConvertOldGlobalXToNewCrossSectionExtent(double oldXPos, double oldXStart, double oldXEnd)
    {
        // Example: an old range of 10 to 20 with a position at 15 gives progress 0.5, which maps
        // to 40 in a new range of 30 to 50. Positions outside the old range extrapolate by the
        // same ratio. An old range of zero length divides by zero, which for doubles gives
        // infinity or NaN rather than an exception.
        var progress = (oldXPos - oldXStart) / (oldXEnd - oldXStart);
        return XStart.ValueInMeter + progress * (XEnd.ValueInMeter - XStart.ValueInMeter);
    }

    protected override void SetGeometryPartFromConcepts()
    {
        // The base geometry is set first; the loops below only append to geometryPart.
        base.SetGeometryPartFromConcepts();

        #region Annotation Bottom Sides

        foreach (var surface in BottomSideReferences)
        {
            foreach (var panel in LongitudinalStructure.Panels)
            {
                // A panel qualifies when one of its non-null reference surfaces equals the
                // referenced surface and its plate topology has at least one surface. A panel that
                // matches several references has its surfaces added once per match.
                if (panel.RefSurfaces.Select(rs => rs.Surface).FirstOrDefault(s => s != null && s == surface.Value.Surface!) != null &&
                    panel.PlateTopology.GeometryPart!.Surfaces.Any())
                {
                    foreach (var panelGeomSurface in panel.PlateTopology.GeometryPart.Surfaces)
                    {
                        geometryPart!.Surfaces.Add(panelGeomSurface);
                    }
                }
            }
        }

        // Same matching for the mirrored bottom-side references.
        foreach (var surface in BottomSideReferencesMirrored)
        {
            foreach (var panel in LongitudinalStructure.Panels)
            {
                if (panel.RefSurfaces.Select(rs => rs.Surface).FirstOrDefault(s => s != null && s == surface.Value.Surface!) != null &&
                    panel.PlateTopology.GeometryPart!.Surfaces.Any())
                {
                    foreach (var panelGeomSurface in panel.PlateTopology.GeometryPart.Surfaces)
                    {
                        geometryPart!.Surfaces.Add(panelGeomSurface);
                    }
                }
            }
        }

        #endregion

        #region Annotate Deck

        // Deck references use the same matching as the bottom sides.
        foreach (var surface in DeckReferences)
        {
            foreach (var panel in LongitudinalStructure.Panels)
            {
                if (panel.RefSurfaces.Select(rs => rs.Surface).FirstOrDefault(s => s != null && s == surface.Value.Surface!) != null &&
                    panel.PlateTopology.GeometryPart!.Surfaces.Any())
                {
                    foreach (var panelGeomSurface in panel.PlateTopology.GeometryPart.Surfaces)
                    {
                        geometryPart!.Surfaces.Add(panelGeomSurface);
                    }
                }
            }
        }

        // Same matching for the mirrored deck references.
        foreach (var surface in DeckReferencesMirrored)
        {
            foreach (var panel in LongitudinalStructure.Panels)
            {
                if (panel.RefSurfaces.Select(rs => rs.Surface).FirstOrDefault(s => s != null && s == surface.Value.Surface!) != null &&
                    panel.PlateTopology.GeometryPart!.Surfaces.Any())
                {
                    foreach (var panelGeomSurface in panel.PlateTopology.GeometryPart.Surfaces)
                    {
                        geometryPart!.Surfaces.Add(panelGeomSurface);
                    }
                }
            }
        }

        #endregion
    }
    
    /// <summary>
    /// The four factory overrides give the base class's split, group, delete and merge operations
    /// scantlings-aware helpers, each bound to this part.
    /// </summary>
    protected override IGeneralPanelSplitter CreateUVSegmentDeleter(GeneralPanel3DBase panel,
        List<List<int>> groupedIndices)
    {
        return new UVSegmentWithScantlingsDeleter(this, panel, groupedIndices);
    }

    protected override IGeneralPanelSplitter CreateUVSegmentGrouper(
        GeneralPanel3DBase oldPanel, List<int> segmentIndices)
    {
        return new UVSegmentWithScantlingsGrouper(this, oldPanel, segmentIndices);
    }

    protected override IGeneralPanelDeleter CreateGeneralPanelDeleter(GeneralPanel3DBase panel,
        List<UVSegment> segments)
    {
        return new GeneralPanelWithScantlingsDeleter(this, segments);
    }

    protected override IGeneralPanelMerger CreateGeneralPanelMerger(
        List<GeneralPanel3DBase> panels)
    {
        return new GeneralPanelsWithScantlingsMerger(this, panels);
    }

    /// <summary>
    /// Example: "(12+300) x" is cut before ")" to "(12+300", the "(" is removed to give "12+300",
    /// and because the last '+' sits past index 1, "mm" is appended, giving "12+300mm". Without ")"
    /// the method returns false and frame is the unchanged tooltip. A sign at index 0 or 1 adds no
    /// unit.
    /// </summary>
    public bool FrameFromTooltip(string tooltip, out string frame)
    {
        frame = tooltip;

        var index = frame.IndexOf(")", StringComparison.Ordinal);
        if (index == -1)
        {
            return false;
        }

        if (index > 0)
        {
            frame = frame[..index];
        }

        frame = frame.Replace("(", "");

        if (frame.LastIndexOf('-') > 1 || frame.LastIndexOf('+') > 1)
            frame = frame + "mm";

        return true;
    }

    /// <summary>
    /// The context does not depend on the objects passed; each call creates a new context bound to
    /// this part.
    /// </summary>
    public override IObjectSnappingContext GetSnapContext(
        IEnumerable<ISnappable> objectsToSnap)
    {
        return GetSnapContext();
    }

    public IObjectSnappingContext GetSnapContext()
    {
        var snappingContext = new CrossSectionPartObjectSnappingContext(this);
        return snappingContext;
    }

    /// <summary>
    /// For a ScriptableName of "CS1" this gives "CS1.XStart"; the XEnd variant works the same way.
    /// </summary>
    public virtual string GetXStartExpressionForScript()
    {
        return ScriptableName + ".XStart";
    }

    public virtual string GetXEndExpressionForScript()
    {
        return ScriptableName + ".XEnd";
    }

    /// <summary>
    /// Spans are never created by hand here; automatic creation needs a Panel with at least one
    /// transverse stiffener.
    /// </summary>
    public override bool CanCreateStiffenerSpansManually()
    {
        return false;
    }

    public override bool CanCreateStiffenerSpansAutomatically(IPanel panel)
    {
        return panel is Panel { TransverseStiffeners.Count: > 0 };
    }

    /// <summary>
    /// For each group with at least one non-main-frame transverse stiffener, the group's first
    /// transverse stiffener is returned, whether or not it is itself a main-frame stiffener. A
    /// non-Panel gives an empty list.
    /// </summary>
    public override List<Stiffener> GetStiffenersForSpanCreation(IPanel panel)
    {
        if (panel is not Panel structuralPanel)
        {
            return new List<Stiffener>();
        }

        var stiffeners = new List<Stiffener>();
        foreach (var stiffenerGroup in structuralPanel.StiffenerGroups)
        {
            if (stiffenerGroup.TransverseStiffeners.Any(ts => ts.IsMainFrameStiffener == false))
            {
                stiffeners.Add(stiffenerGroup.TransverseStiffeners.First());
            }
        }
        return stiffeners;
    }

    /// <summary>
    /// Only a list made up entirely of non-main-frame transverse stiffeners yields a result, and
    /// that result is its first element. A mixed, empty or null input gives an empty list.
    /// </summary>
    public override List<Stiffener> GetStiffenersForSpanCreation(IEnumerable<Stiffener>? stiffeners)
    {
        if (stiffeners == null)
        {
            return new List<Stiffener>();
        }

        var list = stiffeners.ToList();
        if (!list.Any())
        {
            return new List<Stiffener>();
        }

        if (list.All(s => s.Type == StiffenerType.Transverse && s.IsMainFrameStiffener == false))
        {
            return new List<Stiffener> { list.First() };
        }

        return new List<Stiffener>();
    }

    /// <summary>
    /// Gathers scantlings panels from the general panels and from the panels inside combined
    /// panels. Each element is cast to SurfaceConceptBase, and OfType then drops results that are
    /// null or not a Panel.
    /// </summary>
    public override IEnumerable<Panel> GetPossibleIntersectingEppPanels(StructuralObject structuralObject)
    {
        var possibleIntersectingEppPanels = new List<Panel>();
        possibleIntersectingEppPanels.AddRange(
            GeneralPanel3Ds.Select(gp => ((SurfaceConceptBase)gp).ScantlingsPanel).OfType<Panel>()
        );

        possibleIntersectingEppPanels.AddRange(
            CombinedPanels.SelectMany(cp => cp.Panels).Select(p => ((SurfaceConceptBase)p).ScantlingsPanel).OfType<Panel>()
        );

        return possibleIntersectingEppPanels;
    }
    
    public void SetDefault()
    {
        TrvStiffener2DIntersect.ShowSpans = false;
    }

    /// <summary>
    /// This part's IsSectionScantlingsCrossSection always returns true, so here the value comes
    /// down to whether CsOrigin is GlobalModel.
    /// </summary>
    public bool UseGen2ConnectionsOnLongitudinalStiffeners =>
        IsSectionScantlingsCrossSection(out _) && CsOrigin == CSOrigin.GlobalModel;

    /// <summary>
    /// The part always reports itself as a section scantlings cross section and returns itself as
    /// cs.
    /// </summary>
    public override bool IsSectionScantlingsCrossSection(out ICrossSectionPart? cs)
    {
        cs = this;
        return true;
    }
}
