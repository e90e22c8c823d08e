/*
 * Lets the user edit a cross section through a dialog, and refreshes a cross section's outer shell
 * from the 3D hull form. For an edit, the part's current values fill a view model. A modal dialog
 * shows it, and on OK the edited expression strings go through the parameter overload to the
 * part's own Edit. The connection-format choice then maps back onto the part's origin. The
 * hull-form refresh finds the global geometry part at the section position and intersects its
 * outer shell surfaces there. It checks the resulting curves and the section's existing outer
 * shell panels, then replaces the panel geometry, or creates new intersecting panels, inside one
 * undo scope. Both paths suspend data-flow processing while they work, and the refresh writes its
 * messages to one shared log category that it clears when it starts.
 */
namespace GALDALOR.Nauticus.CrossSection.Plugin
{
    using GALDALOR.Commons.Plugin.Model;
    using GALDALOR.Commons.Plugin.Service.Model;
    using GALDALOR.Commons.SurfaceConcepts;
    using GALDALOR.Commons.SurfaceGeometry;
    using GALDALOR.Nauticus.CrossSection.Plugin.Model;
    using GALDALOR.Nauticus.CrossSection.Plugin.UserControls;
    using GALDALOR.Nauticus.Commons.PresentationCore.Utils;
    using OBBEBEX.Sigma.ApplicationCore;
    using GALDALOR.Commons.DataFlow;
    using GALDALOR.Commons.ModelCore;
    using GALDALOR.Commons.Plugin.Interfaces;
    using GALDALOR.Commons.Plugin.Service;
    using GALDALOR.Nauticus.FrameTable.Plugin.Model;
    using System.Globalization;
    using System.Linq;
    using System.Windows.Input;
    using GALDALOR.Commons.SurfaceConcepts.Helpers;
    using System.Collections.Generic;
    using GALDALOR.Nauticus.CrossSection.Plugin.Commands;
    using System;

    /// <summary>
    /// Handles the commands for the cross section interface.
    /// </summary>
    public partial class CrossSectionCommands : GALDALOR.Commons.Plugin.Model.Observable
    {
        /// <summary>
        /// Edit selected cross section object with GUI.
        /// </summary>
        /// <param name="csPart">Cross section to be edited.</param>
        public static bool EditCrossSection(CrossSectionPart csPart)
        {
            // Any exception from building the view model, showing the dialog or applying the edit
            // is logged as a warning and turns into a false return instead of reaching the caller.
            try
            {
                // A null part is reported and rejected before anything reads its properties.
                if (csPart == null)
                {
                    LogService.Error("Not able to edit cross section. Cross section not valid.", true, false);
                    return false;
                }

                // Data-flow processing is suspended for the whole dialog and edit. The scope is
                // disposed on every exit from this block, including the successful return.
                using (var action = new SuspendDataFlowServiceScope(false, false))
                {
                    // Only the first frame table in the workspace is used. When there is none, the
                    // frame-number fields and the span lookup below are skipped.
                    var frameTable = Workspace.Children.OfType<FrameTable>().FirstOrDefault();

                    // The position is written with the invariant culture plus an "mm" suffix, so
                    // 12500.5 mm becomes "12500.5mm" with a dot on any locale. The
                    // connection-format checkbox starts ticked only when the origin is exactly
                    // GlobalModel.
                    var createCrossSectionPartViewModel = new ViewModels.CreateCrossSectionPartViewModel()
                    { EditCrossSectionPart = csPart,
                        CrossSectionName = csPart.Name,
                        PositionString = csPart.Position.ValueInMillimeter.ToString(CultureInfo.InvariantCulture) + "mm",
                        Intersect3DApplied = csPart.IsDefinedByIntersection(),
                        UseNewConnectionFormat = csPart.CsOrigin == CSOrigin.GlobalModel,
                        IsWithinCylindricalExtentOfShip = csPart.IsWithinCylindricalExtentOfShip,
                        IcreasedPermHGStressOutsideMidshipRegion = csPart.IcreasedPermHGStressOutsideMidshipRegion,
                    };

                    if (frameTable != null)
                    {
                        // The four stored extents are millimetre positions, and each is shown in
                        // the dialog as the frame number at that position.
                        createCrossSectionPartViewModel.SecondXStartFrame = frameTable.GetFrameNoAtPos(csPart.SecondXStart.ValueInMillimeter);
                        createCrossSectionPartViewModel.XStartFrame = frameTable.GetFrameNoAtPos(csPart.XStart.ValueInMillimeter);
                        createCrossSectionPartViewModel.XEndFrame = frameTable.GetFrameNoAtPos(csPart.XEnd.ValueInMillimeter);
                        createCrossSectionPartViewModel.SecondXEndFrame = frameTable.GetFrameNoAtPos(csPart.SecondXEnd.ValueInMillimeter);
                    }

                    createCrossSectionPartViewModel.StandardSpan = csPart.StandardSpan;
                    // A span below the snap tolerance counts as unset. The position string is then
                    // evaluated against the frame table and the millimetre result is passed on in
                    // metres, so "12500mm" gives 12.5. If the evaluation fails, the view model
                    // keeps the zero span.
                    if (createCrossSectionPartViewModel.StandardSpan.ValueInMillimeter < Tolerance.Snap)
                        if (frameTable != null)
                        {
                            if (frameTable.TryEvaluateXPosString(createCrossSectionPartViewModel.PositionString, out var _, out var posInMm, out var _))
                                createCrossSectionPartViewModel.FindPositions(posInMm / 1000);
                        }
                    createCrossSectionPartViewModel.StandardSpacing = csPart.StandardSpacing;

                    // Any override cursor is cleared so the dialog shows the normal cursor. The
                    // busy cursor is set again only after OK.
                    Mouse.OverrideCursor = null;
                    var dialog = new NewCrossectionPartDialog(createCrossSectionPartViewModel, true) { Owner = System.Windows.Application.Current.MainWindow };

                    // ShowDialog returns a nullable bool, so only an explicit true applies the
                    // edit. Cancel or closing the window falls through to the false return.
                    if (dialog.ShowDialog() == true)
                    {
                        MouseCursor.SetBusyState();

                        // Extents left undefined in the dialog are filled in before their
                        // expressions are read below.
                        SetCrossSectionExtentIfUndefined(createCrossSectionPartViewModel);
                        // The dialog's expression strings are passed, not evaluated numbers, so
                        // the part evaluates them itself.
                        EditCrossSection(csPart,
                            createCrossSectionPartViewModel.CrossSectionName,
                            createCrossSectionPartViewModel.Position.Expression,
                            createCrossSectionPartViewModel.SecondXStart.Expression,
                            createCrossSectionPartViewModel.XStart.Expression,
                            createCrossSectionPartViewModel.XEnd.Expression,
                            createCrossSectionPartViewModel.SecondXEnd.Expression,
                            createCrossSectionPartViewModel.StandardSpan.Expression,
                            createCrossSectionPartViewModel.StandardSpacing.Expression,
                            createCrossSectionPartViewModel.IsWithinCylindricalExtentOfShip,
                            createCrossSectionPartViewModel.IcreasedPermHGStressOutsideMidshipRegion);

                        // Only the two global-model origins swap with each other. For example, an
                        // origin of GlobalModelUseOldConnectionFormat with the box ticked becomes
                        // GlobalModel. Any other origin is left as it was, whatever the checkbox
                        // says.
                        if (createCrossSectionPartViewModel.UseNewConnectionFormat && csPart.CsOrigin == CSOrigin.GlobalModelUseOldConnectionFormat)
                            csPart.CsOrigin = CSOrigin.GlobalModel;
                        else if (!createCrossSectionPartViewModel.UseNewConnectionFormat && csPart.CsOrigin == CSOrigin.GlobalModel)
                            csPart.CsOrigin = CSOrigin.GlobalModelUseOldConnectionFormat;

                        return true;
                    }
                }
                return false;
            }
            catch (Exception ex)
            {
                // The exception message is logged under the modelling category. Changes already
                // applied to the part before the failure are not reversed here.
                LogService.Warning(Constants.LogServiceModellingCategory, ex.Message, ex, true);
                return false;
            }
        }

        /// <summary>
        /// Edit the selected CrossSection from parameters.
        /// </summary>
        /// <param name="part">The part.</param>
        /// <param name="csName">Name of the cs.</param>
        /// <param name="pos">The position.</param>
        /// <param name="secondAft">The second aft.</param>
        /// <param name="aft">The aft.</param>
        /// <param name="fwd">The FWD.</param>
        /// <param name="secondFwd">The second FWD.</param>
        /// <param name="stdSpan">The standard span.</param>
        /// <param name="stdSpacing">The standard spacing.</param>
        /// <param name="isWithinCylindricalExtentOfShip">Indicates if this CS is within the cylindrical extent of the ship.</param>
        /// <param name="increasedPermHGStressOutsideMidshipRegion">Indicates if an incresed (1.1) perm stress for local structures outside the midship region is allowed.</param>
        public static void EditCrossSection(CrossSectionPart part, string csName, string pos, string secondAft, string aft, string fwd, string secondFwd, string stdSpan, string stdSpacing, bool isWithinCylindricalExtentOfShip, bool increasedPermHGStressOutsideMidshipRegion)
        {
            // Forwards every argument unchanged and in the same order to the part. There is no
            // null check, so a null part throws here.
            part.Edit(csName,
            pos,
            secondAft,
            aft,
            fwd,
            secondFwd,
            stdSpan,
            stdSpacing,
            isWithinCylindricalExtentOfShip,
            increasedPermHGStressOutsideMidshipRegion);
        }

        /// <summary>
        /// Update the cross section from geometry model or Hull Form.
        /// </summary>
        /// <param name="csPart">The cross section.</param>
        public static void UpdateOuterShellFromHullForm(CrossSectionPart csPart)
        {
            // Messages left from an earlier refresh are cleared, so the log shows only the outcome
            // of this run.
            LogService.ClearMessageCategory(_updateOsFromHullFormLogCategory);
            try
            {
                // The global geometry service is suspended together with the data-flow service for
                // the whole update.
                var globalGeomService = ServiceContainer.Current.Resolve<IGlobalGeometryAndRoomsService>();
                using (new SuspendServicesScope(
                    null,
                    DataFlowService.Service,
                    null,
                    null,
                    globalGeomService))
                {
                    List<SurfaceConceptBase> outerShellSurfaces = null;
                    // Only workspace geometry concepts and structural parts are searched, at the
                    // section position in metres. The surfaces kept for intersection are other
                    // structural plating, outer skin, sheer strake and superstructure side, each
                    // with no level-2 function type.
                    var globalPart = GlobalGeometryHelper.GetGlobalGeometryPartWithOuterShell(
                        Workspace?.Children?.OfType<GeometryPartConceptModel>()?.Where(c => c is GeometryPartConcept || c is GALDALOR.Commons.StructuralModelConcept.StructuralPart),
                        csPart.Position.ValueInMeter,
                        out outerShellSurfaces,
                        surfConcept => (surfConcept.FunctionType == EnumSurfaceFunctionType.MpsOtherStructuralPlating
                                        || surfConcept.FunctionType == EnumSurfaceFunctionType.MpsOuterSkinPlatingOrBrackets
                                        || surfConcept.FunctionType == EnumSurfaceFunctionType.MpsSheerStrakeMainDeck
                                        || surfConcept.FunctionType == EnumSurfaceFunctionType.MpsSuperStructureSidePlatingOrBrackets)
                                       && surfConcept.FunctionTypeLevel2 == EnumSurfaceFunctionTypeLevel2.UNDEFINED);
                    // When no global part with an outer shell exists at this position, the method
                    // returns without logging a message.
                    if (globalPart == null)
                    {
                        return;
                    }

                    CreateCrossSectionFrom3DModelCommand.CreateIntersectionCurves(globalPart.Name, csPart.Position, outerShellSurfaces, false,
                        out List<PanelIntersectionCurve> portSidePanels,
                        out List<PanelIntersectionCurve> starboardSidePanels,
                        out BoundingBox portSideBoundingBox,
                        out BoundingBox starboardSideBoundingBox,
                        null);
                    // If neither side gave an intersection curve, there is nothing to update.
                    if (portSidePanels.Count <= 0 && starboardSidePanels.Count <= 0)
                    {
                        LogService.ErrorMessage(_updateOsFromHullFormLogCategory, "Failed to intersect the hull form.", true);
                        return;
                    }

                    // A port curve is rejected as reaching a deck when its last point ends well
                    // inboard of the widest port extent. With yMax = 16 m, a last Y of 10 m gives
                    // 0.625 < 0.8 and is rejected, while 14 m gives 0.875 and is accepted. Curves
                    // with fewer than two points are not checked.
                    var yMax = portSideBoundingBox.MaxPoint.Y;
                    foreach (var panelCurve in portSidePanels)
                    {
                        if (panelCurve.Curve.CurvePoints.Count > 1)
                        {
                            if (panelCurve.Curve.CurvePoints.Last().Y / yMax < 0.8)
                            {
                                LogService.ErrorMessage(_updateOsFromHullFormLogCategory, "The hull form seems to include a deck. Update outer-shell for such hull forms is not supported.", true);
                                return;
                            }
                        }
                    }

                    if (starboardSidePanels.Count > 0)
                    {
                        // Starboard Y values are negative, so the last point is divided by the box
                        // minimum and the ratio stays positive. For example, -12 m over -16 m
                        // gives 0.75 and is rejected.
                        var yMin = starboardSideBoundingBox.MinPoint.Y;
                        foreach (var panelCurve in starboardSidePanels)
                        {
                            if (panelCurve.Curve.CurvePoints.Count > 1)
                            {
                                if (panelCurve.Curve.CurvePoints.Last().Y / yMin < 0.8)
                                {
                                    LogService.ErrorMessage(_updateOsFromHullFormLogCategory, "The hull form seems to include a deck. Update outer-shell for such hull forms is not supported.", true);
                                    return;
                                }
                            }
                        }
                    }

                    // Despite the variable name, this set holds outer-skin panels from both sides.
                    // The loop below sorts them by side. The sheer strake and superstructure sets
                    // are used only to detect a split shell.
                    var panelsInNewPartPortSide = csPart.FindAllGeneralPanels(EnumSurfaceFunctionType.MpsOuterSkinPlatingOrBrackets, EnumSurfaceFunctionTypeLevel2.UNDEFINED);
                    var panelsInNewPartSheer = csPart.FindAllGeneralPanels(EnumSurfaceFunctionType.MpsSheerStrakeMainDeck, EnumSurfaceFunctionTypeLevel2.UNDEFINED);
                    var panelsInNewPartSup = csPart.FindAllGeneralPanels(EnumSurfaceFunctionType.MpsSuperStructureSidePlatingOrBrackets, EnumSurfaceFunctionTypeLevel2.UNDEFINED);

                    // The counters record how many candidate panels each side has. The distances
                    // and panel references track the largest candidate per side.
                    var nOutersPortSide = 0;
                    var nOutersStbdSide = 0;
                    var distPortMax = 0.0;
                    var distStbdMax = 0.0;
                    GeneralPanel3DBase outerpPortSide = null;
                    GeneralPanel3DBase outerpStbdSide = null;

                    // A panel whose box starts at or above the centre line counts as port, and one
                    // that ends at or below it counts as starboard. A panel lying on the centre
                    // line counts for both. Size is the squared box diagonal, and the strict
                    // comparison keeps the first panel when two are equal.
                    foreach (var generalPanel in panelsInNewPartPortSide)
                    {
                        var bb = generalPanel.GetBoundingBox();
                        var dist = (bb.MaxPoint - bb.MinPoint).LengthSquared;

                        if (bb.MinPoint.Y >= 0 - Tolerance.Snap)
                        {
                            if (dist > distPortMax)
                            {
                                distPortMax = dist;
                                outerpPortSide = generalPanel;
                            }
                            nOutersPortSide++;
                        }
                        if (bb.MaxPoint.Y <= 0 + Tolerance.Snap)
                        {
                            if (dist > distStbdMax)
                            {
                                distStbdMax = dist;
                                outerpStbdSide = generalPanel;
                            }


                            nOutersStbdSide++;
                        }
                    }


                    if (outerpPortSide != null)
                    {
                        // An existing port panel with no port intersection curve cannot be
                        // updated.
                        if (portSidePanels.Count <= 0)
                        {
                            LogService.ErrorMessage(_updateOsFromHullFormLogCategory, "Failed to intersect the hull form.", true);
                            return;
                        }

                        // The largest port panel counts as split if it has no sheer strake
                        // sub-type while the section still has separate sheer strake panels. The
                        // same test applies to superstructure side panels.
                        var portSplitted = !outerpPortSide.Surface.SubFunctionTypes.Contains(EnumSurfaceFunctionType.MpsSheerStrakeMainDeck) && panelsInNewPartSheer.Any();
                        var stbdSplitted = !outerpPortSide.Surface.SubFunctionTypes.Contains(EnumSurfaceFunctionType.MpsSuperStructureSidePlatingOrBrackets) && panelsInNewPartSup.Any();
                        if (portSplitted || stbdSplitted)
                        {
                            LogService.ErrorMessage(_updateOsFromHullFormLogCategory, "The outer shell in Section Scantlings is split into several panels. " +
                                "Updating the hull form only works on a continuous panel from the centre line to the deck-corner.", true);
                            return;
                        }

                        // The panel must start at the centre line: its lowest Y must be within the
                        // snap tolerance of zero.
                        var isPortOsStartAtCl = Math.Abs(outerpPortSide.GetBoundingBox().MinPoint.Y) < Tolerance.Snap;
                        if (nOutersPortSide > 0 && !isPortOsStartAtCl)
                        {
                            LogService.ErrorMessage(_updateOsFromHullFormLogCategory, "The outer shell panel in Section Scantlings does not start at centre line. " +
                                "Updating the hull form only works on a continuous panel from the centre line to the deck-corner.", true);
                            return;
                        }
                    }

                    if (outerpStbdSide != null)
                    {
                        if (starboardSidePanels.Count <= 0)
                        {
                            LogService.ErrorMessage(_updateOsFromHullFormLogCategory, "Failed to intersect the hull form.", true);
                            return;
                        }
                        // The starboard panel lies at negative Y, so its centre-line end is the
                        // box maximum rather than the minimum.
                        var isStbdOsStartAtCl = Math.Abs(outerpStbdSide.GetBoundingBox().MaxPoint.Y) < Tolerance.Snap;
                        if (nOutersStbdSide > 0 && !isStbdOsStartAtCl)
                        {
                            LogService.ErrorMessage(_updateOsFromHullFormLogCategory, "The outer shell panel in Section Scantlings does not start at centre line. Updating the hull form only works on a continuous panel from the centre line to the deck-corner.", true);
                            return;
                        }
                    }

                    if (nOutersPortSide > 0 && outerpPortSide != null)
                    {
                        // Every segment of the chosen panel must be one of these outer-shell
                        // function types. Otherwise the update stops with an explanatory error.
                        if (!outerpPortSide.IsSurfacePurelyOfTypes(new List<EnumSurfaceFunctionType>()
                        {
                            EnumSurfaceFunctionType.MpsOuterSkinPlatingOrBrackets,
                            EnumSurfaceFunctionType.MpsSuperStructureSidePlatingOrBrackets,
                            EnumSurfaceFunctionType.MpsSheerStrakeMainDeck,
                            EnumSurfaceFunctionType.MpsOtherStructuralPlating,
                            EnumSurfaceFunctionType.MpsShellDoor,
                            EnumSurfaceFunctionType.MpsSuperStructureFrontPlating,
                            EnumSurfaceFunctionType.MpsSuperStructureBackPlating,
                        }))
                        {
                            LogService.ErrorMessage(_updateOsFromHullFormLogCategory, "The outer shell panel in Section Scantlings is distinguished by having at least one segment with position code Side. " +
                                "\nOnly a panel where all segments having any of the position codes Bottom, Bilge, Side, Sheer strake or Superstructure side will be considered. The outer shell panel must be continuous from Y = 0 and the last segment in the panel must have position code Side, Sheer strake or Superstructure side.", true);

                            return;
                        }
                    }
                    if (nOutersStbdSide > 0 && outerpStbdSide != null)
                    {
                        if (!outerpStbdSide.IsSurfacePurelyOfTypes(new List<EnumSurfaceFunctionType>()
                        {
                            EnumSurfaceFunctionType.MpsOuterSkinPlatingOrBrackets,
                            EnumSurfaceFunctionType.MpsSuperStructureSidePlatingOrBrackets,
                            EnumSurfaceFunctionType.MpsSheerStrakeMainDeck,
                            EnumSurfaceFunctionType.MpsOtherStructuralPlating,
                            EnumSurfaceFunctionType.MpsShellDoor,
                            EnumSurfaceFunctionType.MpsSuperStructureFrontPlating,
                            EnumSurfaceFunctionType.MpsSuperStructureBackPlating
                        }))
                        {
                            LogService.ErrorMessage(_updateOsFromHullFormLogCategory, "The outer shell panel in Section Scantlings is distinguished by having at least one segment with position code Side. " +
                                "\nOnly a panel where all segments having any of the position codes Bottom, Bilge, Side, Sheer strake or Superstructure side will be considered. The outer shell panel must be continuous from Y = 0 and the last segment in the panel must have position code Side, Sheer strake or Superstructure side.", true);
                            return;
                        }
                    }
                    // Several candidate panels only trigger a warning. The update continues on the
                    // largest panel found for each side.
                    if (nOutersPortSide > 1)
                    {
                        LogService.WarningMessage(_updateOsFromHullFormLogCategory, "More than one panel contains segments with Position code Side on port side. Hull form updated for: " + outerpPortSide?.Name, true);
                    }
                    if (nOutersStbdSide > 1)
                    {
                        LogService.WarningMessage(_updateOsFromHullFormLogCategory, "More than one panel contains segments with Position code Side on starboard side. Hull form updated for: " + outerpStbdSide?.Name, true);
                    }

                    // All geometry changes are recorded under one undo scope. It is committed only
                    // by the Complete call at its end, so an exception before that leaves it
                    // uncommitted.
                    using (var ft = csPart.BeginGeometryUndoScope(csPart.ScriptableName + ".UpdateHullForm();", "Create cross section from global model."))
                    {
                        // With no port outer-shell panel to update, new intersecting panels are
                        // created from the global part at the section's x position.
                        if (outerpPortSide == null)
                        {
                            CreateCrossSectionFrom3DModelCommand.CreateIntersectingPanels(csPart, globalPart, new GALDALOR.Commons.Plugin.Service.Model.LengthParameter(csPart.XPositionInMeter));
                        }
                        else
                        {
                            if (nOutersPortSide >= 1)
                            {
                                // Only the first intersection curve of the side is applied to the
                                // panel.
                                UpdateCSPanelWithNewGeometry(outerpPortSide, portSidePanels.FirstOrDefault()?.Curve);
                            }

                            if (starboardSidePanels.Count >= 1 && outerpStbdSide != null)
                            {
                                UpdateCSPanelWithNewGeometry(outerpStbdSide, starboardSidePanels.FirstOrDefault()?.Curve);
                            }
                            else if (outerpStbdSide != null && nOutersPortSide >= 1)
                            {
                                // A starboard panel exists but the hull gave no starboard curves,
                                // so each port curve is mirrored about the centre line and used
                                // instead.
                                foreach (var panelCurve in portSidePanels)
                                {
                                    var mirroredCurve = panelCurve.Curve.CreateCopy(TransformationInfo.CreateMirrorAboutCentreLineInfo());
                                    starboardSidePanels.Add(new PanelIntersectionCurve(mirroredCurve, panelCurve.FunctionType, panelCurve.FunctionTypeLevel2, panelCurve.IsWaterTight));
                                }
                                UpdateCSPanelWithNewGeometry(outerpStbdSide, starboardSidePanels.FirstOrDefault()?.Curve);
                            }
                        }

                        // Geometry and relations are rebuilt after the panel changes so that
                        // dependent data matches the new shell.
                        csPart.BuildAllGeometry(GALDALOR.Commons.SurfaceGeometry.Services.GeometryAsyncService.Service);
                        csPart.UpdateRelations(false);

                        // For transverse bulkhead parts, the origin is also taken from the global
                        // part.
                        if (csPart is ITransverseBulkheadPart)
                        {
                            CreateCrossSectionFrom3DModelCommand.SetOrigin(csPart, globalPart);
                        }

                        ft.Complete();
                    }
                }
                // The change notification is raised after the suspension scope has been disposed.
                // It is skipped on every early return above.
                csPart.OnGeometryChanged();
            }
            catch (Exception ex)
            {
                // Unlike the edit dialog path, the error is logged and then rethrown to the
                // caller.
                LogService.Error(ex, false, true);
                throw;
            }
        }
    }
}
