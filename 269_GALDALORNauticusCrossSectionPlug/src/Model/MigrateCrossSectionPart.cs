/*
 * Migrates saved cross section parts to newer model versions by overriding the type-specific hooks
 * of MigrateStructuralPart. The October 2018 property step remaps stainless plate materials and
 * turns the part's millimetre X limits into frame expressions taken from the workspace frame
 * table. The October 2018 model step infers undefined corrugation start sides, refreshes girder
 * snap references and flips stiffener and girder panel sides where the outside normal rule
 * changed. The January 2024 step copies stiffener-level span overrides onto the single span of
 * transverse stiffeners. Several steps throw after logging when the workspace frame table or ship
 * data material table is missing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.RefGeometry;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Nauticus.CrossSection.Plugin.Commands;
using GALDALOR.Nauticus.CrossSection.Plugin.Parameters;
using GALDALOR.Nauticus.CrossSection.Plugin.Utils;
using GALDALOR.Nauticus.FrameTable.Plugin.Model;
using GALDALOR.Nauticus.FrameTable.Plugin.Utils;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.SurfaceGeometry.Interfaces;
using GALDALOR.Commons.SurfaceGeometry.Services;

namespace GALDALOR.Nauticus.CrossSection.Plugin.Model
{
    /// <summary>
    /// Each hook receives the part being migrated and edits it in place.
    /// </summary>
    public class MigrateCrossSectionPart : MigrateStructuralPart<CrossSectionPart>
    {
        protected override bool MigratePropertiesToOctober2018TypeSpecific(CrossSectionPart part)
        {
            // The non-short-circuiting & makes both updates run even if the first returned false;
            // both return true or throw.
            return UpdateMaterialsToOctober2018(part) & UpdateCrossSectionExtentToOctober2018(part);
        }

        /// <summary>
        /// Girder snap references are refreshed before panel sides are updated, so
        /// GetAllGirdersOnPanel filters girders using the updated SnapSegmentReference values.
        /// </summary>
        protected override void MigrateModelToOctober2018TypeSpecific(CrossSectionPart part)
        {
            UpdateCorrugationStartSideToOctober2018(part);
            UpdateSingleSkinGirderSegmentReferenceToOctober2018(part);
            UpdateStiffenerPanelSideToOctober2018(part);
        }

        protected override void MigrateModelToJanuary2024(CrossSectionPart part)
        {
            if (part.LongitudinalStructure == null)
            {
                return;
            }

            // Only groups that have transverse stiffeners are visited, and only the first
            // transverse stiffener of each group is inspected.
            foreach (var group in part.LongitudinalStructure.Panels.SelectMany(p => p.StiffenerGroups).Where(g => g.TransverseStiffeners.Any()))
            {
                // The overrides are copied only when that stiffener has exactly one span;
                // stiffeners with several spans are left unchanged.
                if (group.TransverseStiffeners[0].Spans.Count == 1)
                {
                    Stiffener stiffener = group.TransverseStiffeners[0];
                    StiffenerSpan span = group.TransverseStiffeners[0].Spans[0];
                    if (stiffener.UserSpanOverrides.HasSpan)
                    {
                        span.UserSpan = stiffener.UserSpanOverrides.Span;
                    }
                    if (stiffener.UserSpanOverrides.HasBendingSpan)
                    {
                        span.UserBendingSpan = stiffener.UserSpanOverrides.BendingSpan;
                    }
                    if (stiffener.UserSpanOverrides.HasShearSpan)
                    {
                        span.UserShearSpan = stiffener.UserSpanOverrides.ShearSpan;
                    }
                    if (stiffener.TransverseStiffenerProperties.HasLowerSpacing)
                    {
                        // Spacings are stored on the span as plain millimetre values rather than
                        // as the quantity objects held on the stiffener properties.
                        span.UserSpacingLower = stiffener.TransverseStiffenerProperties.LowerSpacing.ValueInMillimeter;
                    }
                    if (stiffener.TransverseStiffenerProperties.HasUpperSpacing)
                    {
                        span.UserSpacingUpper = stiffener.TransverseStiffenerProperties.UpperSpacing.ValueInMillimeter;
                    }
                    if (stiffener.HasWebAnglePlate)
                    {
                        span.UserWebAnglePlate = stiffener.WebAnglePlateInDegrees;
                    }
                }
            }
        }

        private static bool UpdateCrossSectionExtentToOctober2018(CrossSectionPart part)
        {
            // A missing workspace service or workspace yields a null frame table, which ends in
            // the exception below.
            IWorkspace workspace = GALDALOR.Commons.ComponentModel.ServiceContainer.Current.Resolve<IWorkspaceService>()?.CurrentWorkspace;
            var frameTable = workspace?.Items.OfType<FrameTable.Plugin.Model.FrameTable>().FirstOrDefault();
            
            if (frameTable == null)
            {
                string errorMsg = $"Error when updating cross section {part.ScriptableName} to model version october 2018: Frame table not found.";
                // The error is logged before the exception is thrown, so the message is recorded
                // even if a caller swallows the exception.
                LogService.Error(errorMsg, false, false);
                throw new Exception(errorMsg);
            }

            // Each stored millimetre position is replaced by an expression for the frame at that
            // position, so the limits follow the frame table from now on.
            part.XStart.Expression = GetFrameExpressionFromXPos(frameTable, part.XStart.ValueInMillimeter);
            part.XEnd.Expression = GetFrameExpressionFromXPos(frameTable, part.XEnd.ValueInMillimeter);
            part.SecondXStart.Expression = GetFrameExpressionFromXPos(frameTable, part.SecondXStart.ValueInMillimeter);
            part.SecondXEnd.Expression = GetFrameExpressionFromXPos(frameTable, part.SecondXEnd.ValueInMillimeter);

            if (part.LongitudinalStructure != null)
            {
                foreach (Panel panel in part.LongitudinalStructure.Panels)
                {
                    // Panels are bound to the part's limits by expression; for a part named CS1
                    // the start becomes "CS1.XStart".
                    panel.StartXPosition.Expression = part.ScriptableName + ".XStart";
                    panel.EndXPosition.Expression = part.ScriptableName + ".XEnd";
                }
            }

            return true;
        }

        private static string GetFrameExpressionFromXPos(IFrameTable frameTable, double xPosInMM)
        {
            // Looks up the frame number at the position and formats it with FrameUtils.
            return FrameUtils.FrameToFrameExpression(frameTable.GetFrameNoAtPos(xPosInMM));
        }

        private static void UpdateSingleSkinGirderSegmentReferenceToOctober2018(CrossSectionPart part)
        {
            if (part == null)
            {
                return;
            }

            foreach (GirderStringer3D girderStringer3D in part.GirderStringers)
            {
                girderStringer3D.UpdateSnapSegmentReference();
            }
        }

        /// <summary>
        /// For each surface concept on a panel, this method decides whether the stiffeners and
        /// girders on it must swap panel side. It then restores both surface normals, so the only
        /// lasting change is to the panel sides.
        /// </summary>
        private static void UpdateStiffenerPanelSideToOctober2018(CrossSectionPart part)
        {
            if (part?.LongitudinalStructure == null)
            {
                return;
            }

            List<GirderStringer3D> girdersToUpdate = new List<GirderStringer3D>();
            
            foreach (Panel panel in part.LongitudinalStructure.Panels)
            {
                foreach (GeneralPanel3DBase surfaceConcept in panel.GetSurfaceConceptsOnPanel().OfType<GeneralPanel3DBase>())
                {
                    Surface surfaceOnSurfaceConcept = surfaceConcept.Surface;
                    // The panel's own copy of the surface is found by matching its parent concept
                    // name with the concept's scriptable name.
                    Surface surfaceOnPanel = panel.StiffenerTopology.GeometryPart.Surfaces.FirstOrDefault(s => s.ParentConceptScriptableName == surfaceConcept.ScriptableName);
                    if (surfaceOnSurfaceConcept == null || surfaceOnPanel == null)
                    {
                        continue;
                    }

                    Vector3DS previousNormal = surfaceOnSurfaceConcept.Outside;
                    // Because && short-circuits, the surface outside is recomputed only when the
                    // concept's Outside is shorter than the snap tolerance. forceFlipSides is true
                    // only if that recomputation moved the normal by more than one unit of the
                    // angle Vector3D.AngleBetween returns.
                    bool forceFlipSides = surfaceConcept.Outside.LengthSquared < Tolerance.SnapSquared && SetSurfaceOutsideToVersion00(surfaceOnSurfaceConcept);
                    // Both surfaces are given the same outside so the later face and flip checks
                    // see a consistent normal.
                    surfaceOnPanel.Outside = surfaceOnSurfaceConcept.Outside;
                    // Left-type surfaces without a forced flip need no change, so their normals
                    // are restored and the concept is skipped.
                    if (!forceFlipSides && surfaceOnSurfaceConcept.FunctionType == EnumSurfaceFunctionType.Left)
                    {
                        surfaceOnSurfaceConcept.Outside = previousNormal;
                        surfaceOnPanel.Outside = previousNormal;
                        continue;
                    }

                    if (surfaceOnSurfaceConcept.FunctionType == EnumSurfaceFunctionType.Left)
                    {
                        // On a forced flip, ShouldFlipLocalOutside decides whether every stiffener
                        // and every girder on the panel swaps side together.
                        if (surfaceOnSurfaceConcept.ShouldFlipLocalOutside())
                        {
                            foreach (Stiffener stiffener in panel.GetAllStiffeners())
                            {
                                FlipPanelSideOnStiffener(stiffener);
                            }

                            foreach (GirderStringer3D updateGirder in GetAllGirdersOnPanel(panel))
                            {
                                FlipPanelSideOnGirder(updateGirder);
                                girdersToUpdate.Add(updateGirder);
                            }
                        }
                    }
                    else
                    {
                        // The cache is shared by all stiffeners and girders of this surface
                        // concept, so IsOutsideDifferentFromOlderReleases runs once per face.
                        Dictionary<Face, bool> dictionaryPreviousOutsideFaces = new Dictionary<Face, bool>();
                        foreach (StiffenerGroup stiffenerGroup in panel.StiffenerGroups)
                        {
                            foreach (Stiffener longitudinalStiffener in stiffenerGroup.LongitudinalStiffeners)
                            {
                                if (ShouldFlipStiffener_October2018(longitudinalStiffener, dictionaryPreviousOutsideFaces))
                                {
                                    FlipPanelSideOnStiffener(longitudinalStiffener);
                                }
                            }

                            // The first transverse stiffener decides for the whole group, so
                            // transverse stiffeners in a group always flip together.
                            Stiffener firstTransverseStiffener = stiffenerGroup.TransverseStiffeners.FirstOrDefault();
                            if (firstTransverseStiffener != null && ShouldFlipStiffener_October2018(firstTransverseStiffener, dictionaryPreviousOutsideFaces))
                            {
                                foreach (Stiffener transverseStiffener in stiffenerGroup.TransverseStiffeners)
                                {
                                    FlipPanelSideOnStiffener(transverseStiffener);
                                }
                            }
                        }

                        foreach (GirderStringer3D updateGirder in GetAllGirdersOnPanel(panel))
                        {
                            if (ShouldFlipSingleSkinGirder_October2018(updateGirder, dictionaryPreviousOutsideFaces))
                            {
                                FlipPanelSideOnGirder(updateGirder);
                                girdersToUpdate.Add(updateGirder);
                            }
                        }
                    }

                    // Restoring the saved normal undoes any recomputation from
                    // SetSurfaceOutsideToVersion00.
                    surfaceOnSurfaceConcept.Outside = previousNormal;
                    surfaceOnPanel.Outside = previousNormal;
                }
            }
            

            // This query is deferred and is only enumerated after all girder geometry has been
            // rebuilt, so it reads each girder's Panels after the rebuild.
            IEnumerable<IPanel> girderPanels = girdersToUpdate.SelectMany(g => g.Panels).Select(p => p.ScantlingsPanel);
            Parallel.ForEach(girdersToUpdate, (girder) => { girder.BuildGeometry(GeometryAsyncService.Service); });
            // Girder panels without a ScantlingsPanel are skipped by the null-conditional call.
            Parallel.ForEach(girderPanels, (girderPanel) => { girderPanel?.UpdateRelations(true); });
        }

        private static IEnumerable<GirderStringer3D> GetAllGirdersOnPanel(Panel panel)
        {
            // Only the first surface concept on the panel is used, and a panel with none yields an
            // empty list.
            SurfaceConceptBase surfaceConcept = panel.GetSurfaceConceptsOnPanel().FirstOrDefault();
            if (surfaceConcept == null)
            {
                return new List<GirderStringer3D>(); 
            }

            // A girder counts as on the panel only when its web panel has a snap segment reference
            // whose ParentPanel3D is that same concept object.
            return panel.StructuralPart.CombinedPanels
                .OfType<GirderStringer3D>()
                .Where(gs => gs.WebPanel != null && (gs.WebPanel.SnapSegmentReference.HasValue && gs.WebPanel.SnapSegmentReference.Value.ParentPanel3D == surfaceConcept));
        }

        private static void UpdateCorrugationStartSideToOctober2018(CrossSectionPart part)
        {
            foreach (VerticallyCorrugatedLongitudinalBulkhead3D corrugatedBulkheadCs in part.CombinedPanels.OfType<VerticallyCorrugatedLongitudinalBulkhead3D>())
            {
                // With null BulkheadParameters the null-conditional comparison is false, so such
                // bulkheads are skipped.
                if (corrugatedBulkheadCs.BulkheadParameters?.VerticalCorrugation.CorrugationStart.Value == EnumCorrugationStart.Undefined)
                {
                    if (corrugatedBulkheadCs.CorrugationPanel.HasValue)
                    {
                        BoundingBox panelBbox = corrugatedBulkheadCs.CorrugationPanel.Value.GetBoundingBox();
                        // The start side is inferred from the first UV node of the first general
                        // panel on the corrugation panel.
                        UVNode uvNode = corrugatedBulkheadCs.CorrugationPanel.Value.GeneralPanels.FirstOrDefault()?.UVNodes.FirstOrDefault();
                        if (uvNode != null)
                        {
                            // The node's V position in metres is compared with the bounding box's
                            // Y limits. For example, with Y from 0 to 10 a node at V 10 gives
                            // Left, at V 0 gives Right and at V 4 gives Middle.
                            if (Math.Abs(uvNode.VPos.ValueInMeter - panelBbox.MaxPoint.Y) < Tolerance.Snap1D)
                            {
                                corrugatedBulkheadCs.BulkheadParameters.VerticalCorrugation.CorrugationStart.Value = EnumCorrugationStart.Left;
                            }
                            else if (Math.Abs(uvNode.VPos.ValueInMeter - panelBbox.MinPoint.Y) < Tolerance.Snap1D)
                            {
                                corrugatedBulkheadCs.BulkheadParameters.VerticalCorrugation.CorrugationStart.Value = EnumCorrugationStart.Right;
                            }
                            else
                            {
                                corrugatedBulkheadCs.BulkheadParameters.VerticalCorrugation.CorrugationStart.Value = EnumCorrugationStart.Middle;
                            }
                        }
                    }
                }
            }
        }

        private static bool ShouldFlipStiffener_October2018(Stiffener stiffener, Dictionary<Face, bool> faces)
        {
            try
            {
                // Every curve along the stiffener path is examined through its co-edges' surface
                // edges.
                foreach (CurveReference curve in stiffener.Path.Wire.CoEdges.Select(ce => ce.SurfaceEdge).Select(e => e.CurveReference))
                {
                    foreach (Face face in curve.GetFacesUsedToDefineOutsideNormal())
                    {
                        // A cached face returns true at once if it was marked changed; otherwise
                        // it adds nothing new and the loop moves on.
                        if (faces.TryGetValue(face, out var oldOrientation))
                        {
                            if (oldOrientation)
                            {
                                return true;
                            }
                            continue;
                        }

                        var isOldOutsideDifferentFromCurrent = face.IsOutsideDifferentFromOlderReleases();
                        // New faces are cached before the early return, so the same result is
                        // reused by later stiffeners and girders.
                        faces.Add(face, isOldOutsideDifferentFromCurrent);
                        if (isOldOutsideDifferentFromCurrent)
                        {
                            return true;
                        }
                    }
                }
            }
            catch
            {
                // Any failure inside the loop is replaced by this generic exception, and the
                // original exception is not kept as an inner exception.
                throw new Exception("Unexpected error when converting stiffeners on panel " + stiffener?.Panel.Name + " to October 2018 version.");
            }

            return false;
        }

        private static bool ShouldFlipSingleSkinGirder_October2018(GirderStringer3D ssg, Dictionary<Face, bool> faces)
        {
            try
            {   
                // Single skin girders are judged by the faces where their web root curve meets the
                // structure, using the same cache rules as stiffeners.
                foreach (Face face in ssg.WebPanel.WebRootCurve.IntersectionEntries.Select(i => i.Face))
                {
                    if (faces.TryGetValue(face, out var oldOrientation))
                    {
                        if (oldOrientation)
                        {
                            return true;
                        }

                        continue;
                    }

                    var isOldOutsideDifferentFromCurrent = face.IsOutsideDifferentFromOlderReleases();
                    faces.Add(face, isOldOutsideDifferentFromCurrent);
                    if (isOldOutsideDifferentFromCurrent)
                    {
                        return true;
                    }
                }
            }
            catch
            {
                // Failures are reported with the girder name in a new exception that does not keep
                // the original.
                throw new Exception("Unexpected error when converting " + ssg.Name + " to October 2018 version.");
            }

            return false;
        }

        private static bool SetSurfaceOutsideToVersion00(Surface surface)
        {
            if (surface == null)
            {
                return false;
            }
            var originalOutside = surface.Outside;
            // Clearing the outside to a zero vector before calling
            // SetOutsideAutomatically_January2018Version makes the outside be recomputed from
            // scratch.
            surface.Outside = new Vector3DS();
            surface.SetOutsideAutomatically_January2018Version();
            // The surface keeps the recomputed outside, and callers in this class restore the
            // previous normal afterwards.
            return Vector3D.AngleBetween(originalOutside, surface.Outside) > 1;
        }

        private static void FlipPanelSideOnStiffener(Stiffener stiffener)
        {
            // Only Right and Left are swapped; any other panel side value is left unchanged.
            if (stiffener.PanelSideValue == PanelSides.Right)
            {
                stiffener.PanelSideValue = PanelSides.Left;
            }
            else if (stiffener.PanelSideValue == PanelSides.Left)
            {
                stiffener.PanelSideValue = PanelSides.Right;
            }
        }

        private static void FlipPanelSideOnGirder(GirderStringer3D girder)
        {
            // Same swap as for stiffeners, applied to the girder parameters' PanelSide value.
            if (girder.GirderStringerParameters.PanelSide.Value == PanelSides.Right)
            {
                girder.GirderStringerParameters.PanelSide.Value = PanelSides.Left;
            }
            else if (girder.GirderStringerParameters.PanelSide.Value == PanelSides.Left)
            {
                girder.GirderStringerParameters.PanelSide.Value = PanelSides.Right;
            }
        }

        private static bool UpdateMaterialsToOctober2018(CrossSectionPart part)
        {
            bool matWasAdded = false;
            if (part.LongitudinalStructure != null)
            {
                foreach (Panel panel in part.LongitudinalStructure.Panels)
                {
                    foreach (PlateGroup plateGroup in panel.PlateGroups)
                    {
                        foreach (Plate plate in plateGroup.Plates)
                        {
                            int plateMatType = plate.SteelTypeIdBeforeMigrating;
                            // Steel types 0 and 1 keep their material; only type 2 is remapped
                            // below, and higher types fall through unchanged.
                            if (plateMatType <= 1)
                            {
                                continue;
                            }

                            int oldMatId = plate.MaterialId;
                            double yieldOfOld = Materials.GetYieldFromId(oldMatId);
                            if (plateMatType == 2)
                            {
                                // The invariant culture keeps a dot as the decimal separator in
                                // every locale, so a yield of 235.5 always gives "SS-235.5".
                                string materialName = "SS-" + yieldOfOld.ToString(System.Globalization.CultureInfo.InvariantCulture);
                                double emodule = Materials.GetEmoduleFromId(oldMatId);
                                double tensile = Materials.GetTensileStrengthFromId(oldMatId);

                                // Plates of equal yield share one material, because an existing
                                // material with the same name is reused and only the first plate
                                // creates it.
                                int materialIdByName = Materials.GetOrCreateMaterialIdByName(materialName, out matWasAdded, yieldOfOld, tensile, emodule, plateMatType);
                                plate.MaterialId = materialIdByName;
                                if (matWasAdded)
                                {
                                    Console.WriteLine("New stainless material added: " + materialName);
                                    var row = Materials.GetRowFromId(materialIdByName);
                                    // A newly created material is also added to the ship data
                                    // material table; if that table cannot be found, the migration
                                    // logs an error and throws.
                                    var materials = GALDALOR.Commons.ComponentModel.ServiceContainer.Current.Resolve<IWorkspaceService>()?.CurrentWorkspace?.Items.OfType<ShipData.Plugin.Model.ShipData>().FirstOrDefault()?.Materials;
                                    if (materials == null)
                                    {
                                        string errorMsg = $"Error when updating cross section {part.ScriptableName} to model version october 2018: Ship data material table not found.";
                                        LogService.Error(errorMsg, false, false);
                                        throw new Exception(errorMsg);
                                    }
                                    materials.AddRowFromThread(row);
                                }
                            }
                        }
                    }
                }
            }

            // The result is always true; failures surface only as exceptions.
            return true;
        }
    }
}
