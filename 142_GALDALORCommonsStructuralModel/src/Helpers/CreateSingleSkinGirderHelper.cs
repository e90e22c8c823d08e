/*
 * Builds single-skin girders on a structural panel: a web surface standing off the panel along a
 * trace line and, optionally, a flange (face plate) along the web's free edge, each with a
 * scantlings panel, plates and, when the face plate is a stiffener type, a flat-bar stiffener.
 * CreateCurveConceptsForWeb derives the trace line, side lines and flange line first. The flange
 * plate is then built from offsets of the flange line. The web is built from the collected limits,
 * overlaps are resolved, and the flange is trimmed to whichever web pieces survive. The copy
 * overloads replay creation for each web/flange pair of existing girder properties. The
 * outer-shell update path rewrites limits and owners of existing surfaces instead of creating new
 * ones.
 */
#nullable enable
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.Commands;
using GALDALOR.Commons.SurfaceConcepts.Helpers;
using GALDALOR.Commons.SurfaceConcepts.Surfaces;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Interfaces;
using GALDALOR.Commons.SurfaceGeometry.Model;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection3D;
using GALDALOR.Commons.SurfaceGeometry.Services;
using GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel;
using SurfaceGeometryConcepts;
using static GALDALOR.Commons.SurfaceConcepts.Commands.CreateSurfaceObjectsIn3DModelCommand;

namespace GALDALOR.Commons.StructuralModel.Helpers;

/// <summary>
/// Stateless static helper: all data flows through parameters and the global geometry part fetched
/// at the start of each public entry point, so calls do not depend on each other.
/// </summary>
public static class CreateSingleSkinGirderHelper
{
    /// <summary>
    /// Used by GetValidName both as the whole name for blank input and as a prefix for names that
    /// start with a digit.
    /// </summary>
    private const string defaultName = "GIR";
    private const double _angleTolerance = 10d;
    /// <summary>
    /// Result returned to callers; the creation path starts it as Success true with an empty
    /// message and each failure branch flips Success and sets a user-facing message before
    /// returning.
    /// </summary>
    public class ResultItem
    {
        public bool Success { get; set; }
        public string? Message { get; set; }
    }

    /// <summary>
    /// Blank or whitespace names become "GIR"; a name starting with a digit is prefixed, e.g. "12"
    /// becomes "GIR12"; any other name is returned unchanged.
    /// </summary>
    public static string GetValidName(string? name)
    {
        if (string.IsNullOrWhiteSpace(name))
            return defaultName;
        if (char.IsDigit(name[0]))
            return $"{defaultName}{name}";
        return name;
    }

    /// <summary>
    /// Web and flange names share the girder name as stem, and the side lines, flange line, topline
    /// and stiffener names are all built from these two helpers, so renaming either changes every
    /// derived concept name.
    /// </summary>
    private static string GetWebName(SingleSkinGirderInputData inputData)
    {
        return $"{inputData.Name}_web";
    }

    private static string GetFlangeName(SingleSkinGirderInputData inputData)
    {
        return $"{inputData.Name}_flange";
    }

    /// <summary>
    /// Produces signed flange widths: positive on FrontSide and negative on BackSide, so
    /// GetFlangePoint and OffsetCurvePointsBySurfaceNormal place the flange on the requested side
    /// of the flange line. Example: face plate 0.2 m, T-bar, BackSide gives -0.1 at both ends,
    /// because a T-bar flange is made of two halves on opposite sides of the web.
    /// </summary>
    private static void GetFlangeWidth(SingleSkinGirderInputData inputData, PanelSides panelSide, out double flangeWidthStart, out double flangeWidthEnd)
    {
        flangeWidthStart = panelSide == PanelSides.FrontSide ? inputData.Properties.FacePlateWidth.ValueInMeter : -inputData.Properties.FacePlateWidth.ValueInMeter;
        if (inputData.Properties.IsTBar)
        {
            flangeWidthStart = flangeWidthStart / 2;
        }
        // Without a taper the end width equals the start width, giving a constant-width flange.
        flangeWidthEnd = flangeWidthStart;
        // A tapered end with a zero or negative tapered width is ignored, keeping the constant
        // width.
        if (inputData.Properties.IsTaperedEnd && inputData.Properties.TaperedEndFacePlateWidth.ValueInMeter > 0.0)
        {
            flangeWidthEnd = panelSide == PanelSides.FrontSide ? inputData.Properties.TaperedEndFacePlateWidth.ValueInMeter : -inputData.Properties.TaperedEndFacePlateWidth.ValueInMeter;
            if (inputData.Properties.IsTBar)
            {
                flangeWidthEnd = flangeWidthEnd / 2;
            }
        }
    }

    /// <summary>
    /// Returns the display name of the first surface in the part that is coplanar with the web and
    /// overlaps it, or an empty string when the web is not planar or nothing overlaps; used only to
    /// word the failure message after the web was fully removed as a duplicate.
    /// </summary>
    private static string? IsOverlappingWithOtherSurfaces(GeometryPartConceptModel part, SurfaceConceptBase webSurfaceConcept)
    {
        if (!webSurfaceConcept.Surface.IsPlane(out PlaneObject? webPlane))
            return string.Empty;

        foreach (var surfaceConcept in part.Surfaces)
        {
            // Unbounded planes, owner surfaces, reference surfaces, combined surfaces and the web
            // itself are never reported, so only ordinary bounded surfaces are named.
            if (surfaceConcept.Surface.IsUnboundedPlane())
                continue;
            if (surfaceConcept.IsOwner)
                continue;
            if (surfaceConcept.IsReferenceSurface)
                continue;
            if (surfaceConcept.IsCombined())
                continue;
            if (surfaceConcept == webSurfaceConcept)
                continue;
            if (!surfaceConcept.Surface.IsPlane(out var otherPlane))
                continue;
            // When IsPlane succeeds without yielding a plane, the coplanarity filter is not
            // applied and every planar candidate is tested for overlap.
            if (webPlane != null && !webPlane.IsSamePlaneAs(otherPlane))
                continue;
            if (webSurfaceConcept.Surface.IsOverlapping(surfaceConcept.Surface, out _))
                return surfaceConcept.Surface.DisplayName;
        }
        return string.Empty;
    }

    /// <summary>
    /// Convenience overload for callers that only need the success flag and message; the created
    /// panels are discarded.
    /// </summary>
    public static ResultItem CreateSingleSkinGirder(SingleSkinGirderInputData inputData)
    { 
        return CreateSingleSkinGirder(inputData, out _, out _);
    } 

    /// <summary>
    /// Creates web and flange in one undoable step. Order matters: curves first, then the flange
    /// (which may replace the web's tip limit), then the web, whose surviving pieces decide how the
    /// flange is trimmed, then scantlings, then optional splitting. webPanel and flangePanel stay
    /// null when their part is not created or creation fails.
    /// </summary>
    public static ResultItem CreateSingleSkinGirder(SingleSkinGirderInputData inputData, out Panel? webPanel, out Panel? flangePanel)
    {
        var resultItem = new ResultItem
        {
            Success = true,
            Message = string.Empty
        };
        webPanel = null;
        flangePanel = null;

        // Outer suspend scope around the whole operation; a second suspend scope with true is
        // opened inside the undo scope.
        using (new SuspendDataFlowServiceScope())
        {
            // The global part is cast to StructuralPartModel; if it is another type, part is null
            // and CreateWizardProperties returns null wizard properties.
            var part = SurfaceConcepts.Commands.GeometryScriptCommandsBase.GetGlobalGeometryPart() as StructuralPartModel;

            // Complete is called only at the end of the success path; every failure return leaves
            // this scope without calling it and without resetting the post-undo/redo action.
            using (var undoScope = inputData.Panel.BeginUndoScope(inputData.GetScriptCommand()))
            {
                // Switched on before any edits and off again just before Complete, so the
                // data-flow clearing action is registered for this girder's undo step.
                SetPostUndoRedoAction(true);

                using (new SuspendDataFlowServiceScope(true))
                {
                    // Created before any surface so every web and flange surface can point back to
                    // the same wizard properties.
                    var wizardProperties = CreateWizardProperties(part, inputData);
                    var returnMessage = CreateCurveConceptsForWeb(inputData, out List<GirderLimitHelperCurve>? limits, out CurveConcept flangeLineCurveConcept, out PlaneObject? webPlane, out StiffenerLimitObject? sideLimit1, out StiffenerLimitObject? sideLimit2);
                    var flangelineCurve = flangeLineCurveConcept.Curve;
                    // An error text from curve building wins; otherwise an empty limit list
                    // produces the generic intersection message.
                    if (!string.IsNullOrEmpty(returnMessage) || limits == null || limits.Count == 0)
                    {
                        resultItem.Success = false;
                        if (!string.IsNullOrEmpty(returnMessage))
                            resultItem.Message = returnMessage;
                        else
                            resultItem.Message = "Failed to create girder web. Possibly intersection errors with the panel and/or End1/End2";
                        return resultItem;
                    }

                    // A flange plate is made only when requested, the face plate width and
                    // thickness both exceed the snap tolerance and the face plate type is a plate;
                    // a stiffener-type face plate is handled later on the web.
                    if (inputData.ShouldCreateFlange && inputData.Properties.FacePlateWidth.ValueInMeter > Tolerance.Snap &&
                        inputData.Properties.FacePlateThickness.ValueInMeter > Tolerance.Snap && inputData.Properties.HasFacePlateTypePlate)
                    {
                        // The host panel's first surface supplies the function type; First throws
                        // if the panel has no surfaces.
                        var webFunctionType = GetEnumSurfaceFunctionType(inputData.Panel.GetSurfaces().First().FunctionType);
                        var flangeSurface = CreateGirderFlangePlate(part, wizardProperties, webFunctionType, inputData.Panel.BendingEfficiency, inputData.Panel.ShearEfficiency,
                            flangeLineCurveConcept, inputData, sideLimit1, sideLimit2, out var owner1, out var owner2, out var trimmingSucceeded);
                        if (flangeSurface == null)
                        {
                            resultItem.Success = false;
                            resultItem.Message = "Failed to create the flange. Possibly completely overlapping existing geometry";
                            return resultItem;
                        }
                        // Scantlings panel of the single flange surface or of the combined flange
                        // surface built in CreateGirderFlangePlate.
                        flangePanel = flangeSurface!.GetScantlingsPanel();
                        // When overlap removal changed the flange, the web's last limit (the
                        // flange line curve) is replaced by the flange owner surface, bounded
                        // between the flange line's first and last points, so the web's free edge
                        // follows that surface instead of the bare curve.
                        if (trimmingSucceeded)
                        {
                            var webTipLine = limits.Last().GetCurve();
                            limits.RemoveAt(limits.Count - 1);
                            limits.Add(new GirderLimitHelperCurve(owner2!,
                                webTipLine!.CurvePoints.First().Point3D, webTipLine!.CurvePoints.Last().Point3D));
                        }
                    }

                    if (inputData.ShouldCreateWeb)
                    {
                        var name = GetWebName(inputData);
                        // Owner plane of the web; webPlane comes from CreateCurveConceptsForWeb
                        // and is dereferenced here without a null check.
                        var owner = CreateWebOwner(part, inputData, webPlane!, name);
                        // The web surface is bounded by the limit list, which at this point may
                        // contain the flange owner surface as its last entry.
                        var surfaceConcept = CreateWebSurface(part, owner, name, limits);

                        // wantedSurfaces holds the web pieces to keep after duplicate removal;
                        // zero pieces means the new web was wholly taken by existing geometry, one
                        // piece may still differ from the surface just created, and several pieces
                        // are combined below.
                        RemoveDuplicatedSurfaces(owner, surfaceConcept as SurfaceObjectConcept, out var wantedSurfaces);

                        // Each kept piece gets the host panel's function type, the level-2 type
                        // derived from the web normal, and the shared wizard properties.
                        foreach (var surface in wantedSurfaces)
                        {
                            surface.FunctionType = GetEnumSurfaceFunctionType(inputData.Panel.GetSurfaces().First().FunctionType);
                            surface.FunctionTypeLevel2 = GetEnumSurfaceFunctionTypeLevel2(inputData.Panel, webPlane!);
                            surface.WizardProperties = wizardProperties;
                        }

                        // The failure message names the overlapping surface when
                        // IsOverlappingWithOtherSurfaces finds one, otherwise a generic overlap
                        // text.
                        if (wantedSurfaces.Count == 0)
                        {
                            var overlappingSurface = IsOverlappingWithOtherSurfaces(part, surfaceConcept);
                            if (!string.IsNullOrEmpty(overlappingSurface))
                            {
                                resultItem.Message = $"Girder is overlapping with {overlappingSurface}.";
                            }
                            else
                                resultItem.Message = $"Girder overlapping other surfaces";
                            resultItem.Success = false;
                            return resultItem;
                        }

                        // A single piece different from the created surface means the web's
                        // outline changed, so the flange must follow: an existing flange is
                        // trimmed to the piece, otherwise the flange line used for a face-plate
                        // stiffener is rebuilt from the piece's edges.
                        if (wantedSurfaces.Count == 1)
                        {
                            webPanel = wantedSurfaces[0].CreateScantlingsPanel();
                            if (wantedSurfaces[0] != surfaceConcept)
                            {
                                if (flangePanel != null)
                                {
                                    // Side limits that the surviving web piece no longer carries
                                    // are passed on, so TrimFlange can recompute bounding points
                                    // of the matching flange limits.
                                    var removedLimits = GetRemovedSideLimits(wantedSurfaces[0], sideLimit1, sideLimit2);
                                    TrimFlange(flangePanel, wantedSurfaces[0], removedLimits);
                                }
                                else
                                    //Web might have been changed, update flangeLine
                                    flangelineCurve = GetFlangeLineCurve(wantedSurfaces[0], flangelineCurve);
                            }
                        }
                        else
                        {
                            // Create two - or more - new surfaces which shall replace this one:
                            var combinedSurface = CreateCombinedSurfaceCommand.Create(part, GetWebName(inputData), wantedSurfaces, true, true);
                            // The combined surface gets the same function types and wizard
                            // properties as single pieces, and its scantlings panel becomes the
                            // web panel.
                            combinedSurface.FunctionType = GetEnumSurfaceFunctionType(inputData.Panel.GetSurfaces().First().FunctionType);
                            combinedSurface.FunctionTypeLevel2 = GetEnumSurfaceFunctionTypeLevel2(inputData.Panel, webPlane!);
                            combinedSurface.WizardProperties = wizardProperties;
                            webPanel = combinedSurface.GetScantlingsPanel();
                            if (flangePanel != null)
                            {
                                var removedLimits = GetRemovedSideLimits(combinedSurface, sideLimit1, sideLimit2);
                                TrimFlange(flangePanel, combinedSurface, removedLimits);
                            }
                            else
                                //Web might have been changed, update flangeLine
                                flangelineCurve = GetFlangeLineCurve(combinedSurface, flangelineCurve);
                        }
                        // Web panel efficiencies are copied from the host panel, as is done for
                        // the flange panel in CreateGirderFlangePlate.
                        webPanel.BendingEfficiency = inputData.Panel.BendingEfficiency;
                        webPanel.ShearEfficiency = inputData.Panel.ShearEfficiency;


                        // The web plate is added only when scantlings are requested and both web
                        // height and thickness exceed the snap tolerance; seams and extra limits
                        // start empty.
                        if (inputData.CreateScantlings && inputData.Properties.WebHeight.ValueInMeter > Tolerance.Snap && inputData.Properties.WebThickness.ValueInMeter > Tolerance.Snap)
                        {
                            CreateGeneralPlatesHelper.AddGeneralPlate(new GeneralPlateInputData
                            {
                                Panel = webPanel,
                                Material = inputData.Properties.GetWebMaterial(),
                                MaterialSide = inputData.Properties.GetWebMaterialSide(),
                                Thickness = new LengthParameter(inputData.Properties.WebThickness),
                                Seams = new List<PlateSeamLimit>(),
                                Limits = new List<SurfaceObjectLimitData>()
                            }, out var generalPlate);
                            // Effectiveness overrides are applied only when AddGeneralPlate
                            // produced a plate.
                            if (generalPlate != null)
                            {
                                generalPlate.BendingEffectivenessOverride = inputData.Properties.GetWebBendingOverride();
                                generalPlate.ShearEffectivenessOverride = inputData.Properties.GetWebShearOverride();
                            }
                        }

                        // A stiffener-type face plate becomes a flat bar on the web panel
                        // following the flange line, which may have been rebuilt above from the
                        // surviving web piece.
                        if (inputData.CreateScantlings && inputData.Properties.FacePlateWidth.ValueInMeter > Tolerance.Snap && inputData.Properties.FacePlateThickness.ValueInMeter > Tolerance.Snap && inputData.Properties.HasFacePlateStiffener)
                        {
                            CreateGirderFlangeStiffener(webPanel, flangelineCurve, inputData);
                        }
                        // Topology is built after the plate and stiffener exist so both are
                        // included.
                        webPanel.BuildTopology();
                    }

                    // With ShouldCreateWeb false, webPanel is still null here; splitting is
                    // then skipped.
                    if (inputData.SplitWeb && webPanel != null)
                    {
                        // After splitting, webPanel refers to the panel of the first resulting
                        // surface; when the split yields nothing it stays as it was.
                        TrySplitSurface(webPanel.GetSurfaceConceptsOnPanel().FirstOrDefault(), out var webPanels, false);
                        if (webPanels.Any())
                        {
                            webPanel = webPanels[0].GetScantlingsPanelThisOrTarget() as Panel;
                        }
                    }
                    // With no flange created, flangePanel is null here; splitting is then
                    // skipped.
                    if (inputData.SplitFlange && flangePanel != null)
                    {
                        // Same handling for the flange: the first split piece's panel replaces
                        // flangePanel.
                        TrySplitSurface(flangePanel.GetSurfaceConceptsOnPanel().FirstOrDefault(), out var flangePanels, false);
                        if (flangePanels.Any())
                        {
                            flangePanel = flangePanels[0].GetScantlingsPanelThisOrTarget() as Panel;
                        }
                    }
                }

                // Reached only on the success path, after every edit inside the undo scope.
                SetPostUndoRedoAction(false);
                undoScope.Complete();
            }
        }
        return resultItem;
    }

    /// <summary>
    /// Copies girders: every web/flange pair found in the source surfaces is rebuilt through the
    /// main creation path with input data built from the copy mapping. Failures of single pairs are
    /// only logged, their result items are discarded, and the method reports success unless the
    /// properties are of the wrong type.
    /// </summary>
    public static ResultItem CreateSingleSkinGirder(ISingleSkinGirderWizardProperties girderProperties, List<SurfaceConceptBase> girderSurfaces,
        CopyTranslateGeometryInput copyInput, ICopyMappings copyMap, bool copyScantlings)
    {
        if (girderProperties is not SingleSkinGirderWizardProperties properties)
            return new ResultItem
            {
                Message = $"Could not copy single-skin girder. The properties are of the wrong type",
                Success = false
            };

        foreach (var webFlangePair in girderProperties.GetWebsAndFlanges(girderSurfaces))
        {
            try
            {
                _ = CreateSingleSkinGirder(new SingleSkinGirderInputData(properties, webFlangePair, copyInput, copyMap, copyScantlings));
            }
            catch (Exception e)
            {
                // The exception is logged per pair so remaining pairs are still copied.
                LogService.Error(Constants.LogServiceModellingCategory, $"Copy girder {webFlangePair?.Web?.ScriptableName}", e);
            }
        }

        return new ResultItem
        {
            Success = true
        };
    }

    /// <summary>
    /// Re-fits an existing girder after its outer shell was replaced: curves are recomputed, then
    /// the existing flange and web surfaces receive new limits, owners and stiffener path instead
    /// of being recreated. Failures found while computing curves return their own result;
    /// exceptions are only logged and the method then still reports success.
    /// </summary>
    public static ResultItem UpdateSingleSkinGirderAfterReplacingOuterShell(WebAndFlangeToCopy webFlangePair, CopyTranslateGeometryInput copyInput,
        Panel? oldOuterShell, ICopyMappings copyMap, bool copyScantlings)
    {
        if (webFlangePair?.GirderProperties is not SingleSkinGirderWizardProperties properties)
            return new ResultItem
            {
                Message = $"Could not create single-skin girder. The properties are of the wrong type",
                Success = false
            };

        try
        {
            // The old outer shell is forwarded only when one of the girder's panels is an outer
            // shell; otherwise null is passed on.
            oldOuterShell = properties.Panels.Any(p => p.Value.IsOuterShell) ? oldOuterShell : null;
            var inputData = new SingleSkinGirderInputData(properties, webFlangePair, copyInput, copyMap, copyScantlings, oldOuterShell);
            var resultItem = new ResultItem
            {
                Success = true,
                Message = string.Empty
            };

            // This suspend scope lasts until the method returns; no undo scope is opened on this
            // path.
            using var _ = new SuspendDataFlowServiceScope(true);

            var part = SurfaceConcepts.Commands.GeometryScriptCommandsBase.GetGlobalGeometryPart() as StructuralPartModel;

            // Properties are refreshed from the input definition before curves are built from
            // them.
            inputData.Definition.CopyToPropertiesConcept(properties);
            var returnMessage = CreateCurveConceptsForWeb(inputData, out List<GirderLimitHelperCurve>? limits, out CurveConcept flangeLineCurveConcept, out PlaneObject? webPlane, out StiffenerLimitObject? sideLimit1, out StiffenerLimitObject? sideLimit2);
            // Existing panels of the pair; the flange branch below dereferences both without null
            // checks.
            var flange = webFlangePair.Flange as Panel;
            var web = webFlangePair.Web as Panel;
            if (!string.IsNullOrEmpty(returnMessage) || limits == null || limits.Count == 0)
            {
                resultItem.Success = false;
                if (!string.IsNullOrEmpty(returnMessage))
                    resultItem.Message = returnMessage;
                else
                    resultItem.Message = "Failed to create girder web. Possibly intersection errors with the panel and/or End1/End2";
                return resultItem;
            }

            if (inputData.ShouldCreateFlange && inputData.Properties.FacePlateWidth.ValueInMeter > Tolerance.Snap &&
                inputData.Properties.FacePlateThickness.ValueInMeter > Tolerance.Snap && inputData.Properties.HasFacePlateTypePlate)
            {
                // Reuses the existing flange sub-surfaces: new flange curves are computed and
                // assigned as their limits, and a combined flange is rebuilt.
                TranslateGirderFlangePlate(part!, web!, flange!, flangeLineCurveConcept, inputData, sideLimit1, sideLimit2);
                flange?.BuildTopology();
            }

            if (inputData.ShouldCreateWeb)
            {
                var webSurfaces = web?.GetSurfaceConceptsOnPanel();
                // The web's owner plane is found by walking the owner chain of the web's first
                // surface, then moved to the new plane position.
                var owner = GetWebOwner(webSurfaces?.FirstOrDefault());
                UpdateWebOwner(owner, inputData, webPlane!);
                if (webSurfaces != null)
                {
                    // The web surfaces' curve limits are replaced by the new curves, and bounding
                    // points of surface limits are refreshed.
                    SetNewCurveLimits(webSurfaces, limits);

                    var companyFlangeSurface = web?.GetSurfaceConceptsOnPanel().FirstOrDefault();
                    // A combined web surface is rebuilt after its pieces changed so it reflects
                    // the new limits.
                    if (companyFlangeSurface?.IsCombined() == true)
                    {
                        companyFlangeSurface.BuildGeometry();
                    }
                }

                if (inputData.CreateScantlings && inputData.Properties.FacePlateWidth.ValueInMeter > Tolerance.Snap && inputData.Properties.FacePlateThickness.ValueInMeter > Tolerance.Snap && inputData.Properties.HasFacePlateStiffener)
                {
                    // Only the first stiffener on the web is treated as the face-plate stiffener;
                    // its path curve is overwritten with the new flange line.
                    var flangeStiffenerPath = web?.GetAllStiffeners().FirstOrDefault()?.Path as CurvePath;
                    if (flangeStiffenerPath != null)
                    {
                        flangeStiffenerPath.Curve.SetFromCurve(flangeLineCurveConcept.Curve, true);
                    }
                }

                // Topology is rebuilt once after owner, limits and stiffener path were updated.
                web?.BuildTopology();
            }
        }
        catch (Exception e)
        {
            LogService.Error(Constants.LogServiceModellingCategory, $"Copy girder {webFlangePair.Web?.ScriptableName}", e);
        }

        return new ResultItem
        {
            Success = true
        };
    }

    /// <summary>
    /// Collects the side limits that are missing from at least one piece of the web (every piece of
    /// a combined web is checked, or the web itself); each limit appears at most once.
    /// </summary>
    private static List<StiffenerLimitObject> GetRemovedSideLimits(SurfaceConceptBase webSurfaceConcept, StiffenerLimitObject? sideLimit1, StiffenerLimitObject? sideLimit2)
    {
        var removedLimits = new List<StiffenerLimitObject>();
        if (webSurfaceConcept.IsCombined(out List<SurfaceConceptBase> surfaceConcepts))
        {
            foreach (var surfaceConcept in surfaceConcepts)
            {
                AddToRemovedLimitList(surfaceConcept, sideLimit1, sideLimit2, removedLimits);
            }
        }
        else
        {
            AddToRemovedLimitList(webSurfaceConcept, sideLimit1, sideLimit2, removedLimits);
        }
        return removedLimits;
    }

    /// <summary>
    /// Only owner-limits surface objects are examined; a side limit is added when it is non-null,
    /// not yet listed and not matched by any of this surface's limits through AreLimitsEqual.
    /// </summary>
    private static void AddToRemovedLimitList(SurfaceConceptBase webSurfaceConcept, StiffenerLimitObject? sideLimit1, StiffenerLimitObject? sideLimit2, List<StiffenerLimitObject> removedLimits)
    {
        if (webSurfaceConcept is SurfaceObjectConcept surfaceObject)
        {
            if (surfaceObject.Definition is OwnerLimitsSurfaceObjectDefinition objectDefinition)
            {
                if (sideLimit1 != null && !removedLimits.Contains(sideLimit1) && !objectDefinition.SurfaceLimits.Any(l => AreLimitsEqual(l, sideLimit1)))
                    removedLimits.Add(sideLimit1!);
                if (sideLimit2 != null && !removedLimits.Contains(sideLimit2) && !objectDefinition.SurfaceLimits.Any(l => AreLimitsEqual(l, sideLimit2)))
                    removedLimits.Add(sideLimit2!);
            }
        }
    }

    /// <summary>
    /// Surface limits match when they reference the same surface concept; coordinate limits match
    /// when the restriction plane maps to the same axis and the values differ by less than Snap1D,
    /// e.g. 5.0 and 5.0 plus 1e-9 m match. Any other limit kind never matches.
    /// </summary>
    private static bool AreLimitsEqual(SurfaceLimitConcept limitConcept, StiffenerLimitObject limObj)
    {
        if (limObj.IsSurfaceLimit(out SurfaceConceptBase? surfaceConcept))
            return limitConcept.Surface.Value == surfaceConcept;
        else if (limObj.IsCoordinateLimit(out EnumCoordinate coordinate, out LengthParameter paramValue))
            return limitConcept.RestrictionPlane.ToEnumCoordinate() == coordinate && limitConcept.Value != null && Math.Abs(limitConcept.Value.ValueInMeter - paramValue.ValueInMeter) < Tolerance.Snap1D;
        return false;
    }

    /// <summary>
    /// Rebuilds the flange line from the web's own boundary curves: every curve reference lying on
    /// the original flange line between its own end points is collected, several are joined into
    /// one curve, and with none found the original flange line is kept.
    /// </summary>
    private static Curve GetFlangeLineCurve(SurfaceConceptBase webSurface, Curve originalFlangeLine)
    {
        var list = new List<Curve>();
        foreach (var curveReference in webSurface.Surface.CurveReferences)
        {
            var curve = curveReference.Curve;
            if (curve.IsEqualToOnInterval(originalFlangeLine, curve.CurvePoints.First(), curve.CurvePoints.Last()))
                list.Add(curve);
        }
        if (list.Count > 1)
            return list.Join();
        else if (list.Count == 1)
            return list[0];
        return originalFlangeLine;
    }

    /// <summary>
    /// Trims the flange to the web's extent. The web/flange intersection gives a curve whose start
    /// and end tangents and dominant axes define the trim at each end. Retained side limits get new
    /// bounding points, then either the web-top and flange-tip curves are cut or axis limits are
    /// added, and the flange geometry and topology are rebuilt.
    /// </summary>
    private static void TrimFlange(Panel flangePanel, SurfaceConceptBase webSurface, List<StiffenerLimitObject> removedSideLimits)
    {
        // Only the flange panel's first surface is intersected; several intersection pieces are
        // joined into one trim curve.
        var trimCurves = webSurface.Surface.GetIntersectionCurves(flangePanel.GetSurfaceConceptsOnPanel().First().Surface, false);
        Curve? trimCurve;
        if (trimCurves.Count > 1)
            trimCurve = trimCurves.Join();
        else
            trimCurve = trimCurves.FirstOrDefault();

        // Without an intersection curve of at least two points there is nothing to trim against
        // and the flange is left unchanged.
        if (trimCurve == null || trimCurve.CurvePoints.Count < 2)
        {
            return;
        }
        var trimStartPoint = trimCurve.CurvePoints.First();
        var trimStartDir = (Vector3D)trimStartPoint.DirectionOut;
        // The dominant component of each end tangent picks the axis of the coordinate limit at
        // that end, e.g. tangent (0.9, 0.1, 0.4) gives X.
        var trimStartAxis = trimStartDir.GetBiggestComponent();
        var trimEndPoint = trimCurve.CurvePoints.Last();
        var trimEndDir = (Vector3D)trimEndPoint.DirectionIn;
        var trimEndAxis = trimEndDir.GetBiggestComponent();

        var flangeSurface = flangePanel.GetSurfaceConceptsOnPanel().First();
        var isCombined = flangeSurface.IsCombined(out List<SurfaceConceptBase> surfaceConcepts);
        // For a combined flange every piece is handled; otherwise a one-element list keeps the
        // code below uniform.
        var flangeSurfaces = isCombined ? surfaceConcepts! : [flangeSurface];
        List<CurveConcept>? curvesToTrim;
        if (removedSideLimits.Any())
        {
            foreach (var sfc in flangeSurfaces)
            {
                if (sfc is SurfaceObjectConcept surfaceObject)
                {
                    if (surfaceObject.Definition is OwnerLimitsSurfaceObjectDefinition objectDefinition)
                    {
                        foreach (var flangeLimit in objectDefinition.SurfaceLimits)
                        {
                            // Bounding points are recomputed only for flange limits that equal a
                            // removed side limit and whose limit surface has exactly one
                            // intersection curve, using that curve's first and last points.
                            if (removedSideLimits.Any(l => AreLimitsEqual(flangeLimit, l)))
                            {
                                // limit is retained, recalculate bounding points:
                                if (flangeLimit.SurfaceLimit?.IntersectionCurves.Count == 1)
                                {
                                    var limitStartPoint = flangeLimit.SurfaceLimit?.IntersectionCurves.First().CurvePoints.First();
                                    var limitEndPoint = flangeLimit.SurfaceLimit?.IntersectionCurves.First().CurvePoints.Last();
                                    if (limitStartPoint != null && limitEndPoint != null)
                                        flangeLimit.BoundingPoints = new BoundingPoints(limitStartPoint.Point3D, limitEndPoint.Point3D);
                                }
                            }
                        }
                    }
                }
            }
        }
        // When curve limits can be found, the curves themselves are cut at the trim planes;
        // otherwise coordinate limits are added at both ends.
        if (TryGetWebTopAndFlangeTipCurvesFromFlangeSurfaces(flangeSurfaces, out curvesToTrim))
        {
            TryTrimLimitCurve(curvesToTrim, flangeSurfaces, trimStartPoint, trimStartDir, trimStartAxis, trimEndPoint, trimEndDir, trimEndAxis);
        }
        else
        {
            foreach (var sfc in flangeSurfaces)
            {
                if (sfc is SurfaceObjectConcept surfaceObject)
                {
                    if (surfaceObject.Definition is OwnerLimitsSurfaceObjectDefinition objectDefinition)
                    {
                        // The restriction sign follows the tangent direction. Example: a trim
                        // curve running along +X from x=2 to x=8 gives a limit "greater than 2" at
                        // the start and "less than 8" at the end, keeping the part between.
                        var axisPlaneRestriction = trimStartDir.GetComponent(trimStartAxis) > 0 ? GeometryRestrictions.GreaterThan : GeometryRestrictions.LessThan;
                        objectDefinition.CreateSurfaceLimit(new LengthParameter(trimStartPoint.GetCoordinate(trimStartAxis)), axisPlaneRestriction, trimStartAxis.ToEnumIntersectPlane());
                        axisPlaneRestriction = trimEndDir.GetComponent(trimEndAxis) < 0 ? GeometryRestrictions.GreaterThan : GeometryRestrictions.LessThan;
                        objectDefinition.CreateSurfaceLimit(new LengthParameter(trimEndPoint.GetCoordinate(trimEndAxis)), axisPlaneRestriction, trimEndAxis.ToEnumIntersectPlane());
                    }
                }
            }
        }

        // All flange pieces are built first; a combined flange is rebuilt afterwards so it picks
        // up the rebuilt pieces.
        flangeSurface.ParentPart.BuildAllGeometry(flangeSurfaces, null);
        if (isCombined)
        {
            flangeSurface.BuildGeometry();
        }
        flangePanel.BuildTopology();
    }

    /// <summary>
    /// Cuts each limit curve where the planes perpendicular to the trim curve at its ends cross the
    /// curve's interior. For each cut, every flange surface also gets a coordinate limit on the
    /// end's dominant axis, and the curve is trimmed on that axis with the same sign rule as in
    /// TrimFlange.
    /// </summary>
    private static void TryTrimLimitCurve(List<CurveConcept> curvesToTrim, ICollection<SurfaceConceptBase> flangeSurfaces, PointObject startPlanePoint, Vector3D startPlaneNormal, EnumCoordinate startAxis,
        PointObject endPlanePoint, Vector3D endPlaneNormal, EnumCoordinate endAxis)
    {
        // Planes are built from the end point and tangent, so each is perpendicular to the trim
        // curve at that end, while the cut itself uses the axis-aligned plane of the dominant
        // axis.
        var startPlane = new PlaneObject(startPlanePoint, startPlaneNormal);
        var endPlane = new PlaneObject(endPlanePoint, endPlaneNormal);
        foreach (var curveConcept in curvesToTrim)
        {
            var trimCurve = false;
            if (IsIntersectingAtInternalPoint(curveConcept.Curve, startPlane))
            {
                foreach (var flangeSurface in flangeSurfaces)
                {
                    AddFlangeCoordinateLimit(flangeSurface, new LengthParameter(startPlanePoint.GetCoordinate(startAxis)), GeometryRestrictions.Undefined, startAxis.ToEnumIntersectPlane());
                }
                var axisPlaneRestriction = startPlaneNormal.GetComponent(startAxis) > 0 ? GeometryRestrictions.GreaterThan : GeometryRestrictions.LessThan;
                curveConcept.Curve.Trim(startAxis.ToEnumIntersectPlane(), startPlanePoint.GetCoordinate(startAxis), axisPlaneRestriction);
                trimCurve = true;
            }
            if (IsIntersectingAtInternalPoint(curveConcept.Curve, endPlane))
            {
                foreach (var flangeSurface in flangeSurfaces)
                {
                    AddFlangeCoordinateLimit(flangeSurface, new LengthParameter(endPlanePoint.GetCoordinate(endAxis)), GeometryRestrictions.Undefined, endAxis.ToEnumIntersectPlane());
                }
                var axisPlaneRestriction = endPlaneNormal.GetComponent(endAxis) < 0 ? GeometryRestrictions.GreaterThan : GeometryRestrictions.LessThan;
                curveConcept.Curve.Trim(endAxis.ToEnumIntersectPlane(), endPlanePoint.GetCoordinate(endAxis), axisPlaneRestriction);
                trimCurve = true;
            }
            // After a cut, points closer than the reduction tolerance are merged and a copy of the
            // curve is written back into the concept so its stored points match the cut geometry.
            if (trimCurve)
            {
                curveConcept.Curve.ReduceCurvePoints(curveConcept.CurvePlanePoints.Count, Tolerance.CurvePointReductionTolerance);
                var copy = curveConcept.Curve.CreateCopy();
                curveConcept.SetFromCurve(copy);
            }
        }
    }

    /// <summary>
    /// Collects the first curve limit of the first flange surface and the last curve limit of every
    /// flange surface. Example: a T-bar with two flange surfaces yields three curves. Any surface
    /// that is not an owner-limits surface object, or lacks a curve limit, gives false; fewer than
    /// two curves also gives false.
    /// </summary>
    private static bool TryGetWebTopAndFlangeTipCurvesFromFlangeSurfaces(IEnumerable<SurfaceConceptBase> flangeSurfaces,
        [NotNullWhen(true)] out List<CurveConcept>? curves)
    {
        curves = new List<CurveConcept>();
        var foundFirst = false;
        foreach (var surface in flangeSurfaces)
        {
            if (surface is not SurfaceObjectConcept objectConcept)
                return false;
            if (objectConcept.Definition is not OwnerLimitsSurfaceObjectDefinition definition)
                return false;

            if (!foundFirst)
            {
                var firstLimit = definition.SurfaceLimits.FirstOrDefault(l => l.Curve.HasValue);
                var firstCurve = firstLimit?.Curve.Value;
                if (firstCurve == null)
                    return false;
                curves.Add(firstCurve);
                foundFirst = true;
            }

            var lastLimit = definition.SurfaceLimits.LastOrDefault(l => l.Curve.HasValue);
            var lastCurve = lastLimit?.Curve.Value;
            if (lastCurve == null)
                return false;
            curves.Add(lastCurve);
        }

        return curves.Count > 1;
    }

    /// <summary>
    /// Surfaces that are not owner-limits surface objects are left without the new limit.
    /// </summary>
    private static void AddFlangeCoordinateLimit(SurfaceConceptBase flange, LengthParameter limitPlaneValue, GeometryRestrictions restriction, EnumIntersectPlane restrictionPlane)
    {
        if (flange is SurfaceObjectConcept surfaceObject)
        {
            if (surfaceObject.Definition is OwnerLimitsSurfaceObjectDefinition definition)
            {
                definition.CreateSurfaceLimit(limitPlaneValue, restriction, restrictionPlane);
            }
        }
    }

    /// <summary>
    /// True only when the plane crosses the curve away from its end points; a crossing exactly at
    /// an end does not count, so an end already lying on the plane is not cut again.
    /// </summary>
    private static bool IsIntersectingAtInternalPoint(Curve curve, PlaneObject intersectionPlane)
    {
        var intersections = curve.Intersect(intersectionPlane);
        return intersections != null &&
               intersections.Any(p => !curve.IsPointOnCurveStartOrEnd(p));
    }

    /// <summary>
    /// Registers new wizard properties in the part and copies the input's girder settings into them
    /// inside an initialization scope; returns null when there is no structural part.
    /// </summary>
    private static SingleSkinGirderWizardProperties? CreateWizardProperties(StructuralPartModel? part, SingleSkinGirderInputData inputData)
    {
        var wizardProperties = part?.CreateSingleSkinGirder(inputData.Name);
        if (wizardProperties == null)
            return null;
        using (var _ = new InitializationScope(false, false))
        {
            wizardProperties.Panels.Add(inputData.Panel);
            inputData.Definition.CopyToPropertiesConcept(wizardProperties);
            wizardProperties.MaterialId = inputData.Properties.MaterialId;
            wizardProperties.WebOrientation = inputData.Properties.WebOrientation;
            wizardProperties.IsInsidePanel = inputData.Properties.IsInsidePanel;
            wizardProperties.IsTBar = inputData.Properties.IsTBar;
            wizardProperties.WebHeightExpression = inputData.Properties.WebHeight.Expression;
            wizardProperties.WebThicknessExpression = inputData.Properties.WebThickness.Expression;
            wizardProperties.FacePlateThicknessExpression = inputData.Properties.FacePlateThickness.Expression;
            wizardProperties.FacePlateWidthExpression = inputData.Properties.FacePlateWidth.Expression;
            wizardProperties.HasFacePlateStiffener = inputData.Properties.HasFacePlateStiffener;
            wizardProperties.IsFlangeDirectionRight = inputData.Properties.IsFlangeDirectionRight;
        }
        return wizardProperties;
    }

    /// <summary>
    /// Each helper becomes one limit of the new surface object owned by the given owner.
    /// </summary>
    private static SurfaceConceptBase? CreateWebSurface(GeometryPartConceptModel? part, SurfaceConceptBase owner, string name, List<GirderLimitHelperCurve> limitCurves)
    {
        var limits = limitCurves.Select(c => c.GetLimitData()).ToList();
        return CreateSurfaceObjectCommand.Create(part, name, owner, limits);
    }

    /// <summary>
    /// A web lying in a coordinate plane gets an axis-aligned owner plane driven by the input's
    /// expression; any other web gets a point-normal plane through the intersection plane's first
    /// point.
    /// </summary>
    private static SurfaceConceptBase? CreateWebOwner(GeometryPartConceptModel part, SingleSkinGirderInputData input, PlaneObject intersectionPlane, string name)
    {
        if (input.IsWebInCoordinatePlane(out var coordinate, out var value))
        {
            return CreatePlaneCommand.CreatePlane(part, $"{name}Owner", coordinate, (value as LengthParameter)!.Expression, true);
        }
        else
        {
            return CreatePlaneCommand.CreatePlane(part, $"{name}Owner", new PointInput(intersectionPlane.P1.Point3D), intersectionPlane.GetNormal(), true);
        }
    }

    /// <summary>
    /// Applies the same two plane modes to an existing owner plane concept and rebuilds it; owners
    /// that are not plane concepts are left untouched.
    /// </summary>
    private static void UpdateWebOwner(SurfaceConceptBase owner, SingleSkinGirderInputData input, PlaneObject intersectionPlane)
    {
        if (owner is not PlaneObjectConcept planeOwner)
            return;

        if (input.IsWebInCoordinatePlane(out var coordinate, out var value))
        {
            planeOwner.PlaneType = EnumPlaneType.IntersectAxis;
            planeOwner.Axis = coordinate.ToEnumIntersectPlane();
            planeOwner.PlaneValue.Expression = value.Expression;
        }
        else
        {
            planeOwner.PlaneType = EnumPlaneType.PointNormal;
            planeOwner.Point1.SetPoint(intersectionPlane.P1.X, intersectionPlane.P1.Y, intersectionPlane.P1.Z);
            planeOwner.Normal = intersectionPlane.GetNormal();
        }
        owner.BuildGeometry();
    }

    /// <summary>
    /// The flange's owner is a connection surface between the first helper (the flange line) and
    /// the last (the topline), which is why CreateCurveConceptsForFlange adds the topline last; all
    /// helpers become limits.
    /// </summary>
    private static SurfaceConceptBase CreateFlangeSurface(GeometryPartConceptModel part, string name, ICollection<GirderLimitHelperCurve> curves, out SurfaceConceptBase owner)
    {
        owner = CreateFlangeOwner(part, curves.FirstOrDefault()!, curves.LastOrDefault()!, name);
        var limits = curves.Select(c => c.GetLimitData()).ToList();
        return CreateSurfaceObjectCommand.Create(part, name, owner, limits);
    }

    /// <summary>
    /// Builds a ruled connection surface between extended copies of the web-top and flange-tip
    /// curves, so the owner reaches past the flange's own limits. Returns null when either helper
    /// lacks a curve concept.
    /// </summary>
    private static SurfaceConceptBase CreateFlangeOwner(GeometryPartConceptModel part, GirderLimitHelperCurve webTopCurve, GirderLimitHelperCurve flangeTipCurve, string name)
    {
        var webTopCurveConcept = webTopCurve.GetLimitData().Curve;
        var flangeTipCurveConcept = flangeTipCurve.GetLimitData().Curve;
        if (webTopCurveConcept == null || flangeTipCurveConcept == null)
            return null;
        var connectionSurface = part.CreateConnectionSurfaceConcept(name);
        using (var _ = new InitializationScope(false, false))
        {
            connectionSurface.CreateInlineBaseCurve1();
            connectionSurface.CreateInlineBaseCurve2();

            // Copies are extended, so the helpers' own curve concepts keep their original end
            // points.
            var copy = webTopCurve.GetCurve()!.CreateCopy();
            ExtendCurve(copy);
            connectionSurface.BaseCurveInline1.SetFromCurve(copy);

            var curve2 = flangeTipCurve.GetCurve()!.CreateCopy();
            ExtendCurve(curve2);
            connectionSurface.BaseCurveInline2.SetFromCurve(curve2);
            connectionSurface.UseOneGeneratedCurvePerPointOnBaseCurve = false;
        }
        // The creation notification is raised after the initialization scope closes, once both
        // base curves are set.
        SurfaceGeometryConceptsCommands.OnSurfaceCreated(connectionSurface);
        return connectionSurface;
    }

    /// <summary>
    /// Counterpart of CreateFlangeOwner for the update path: rewrites both base curves of an
    /// existing connection surface owner and rebuilds it; other owner types or helpers without
    /// curves leave it unchanged.
    /// </summary>
    private static void UpdateFlangeOwner(SurfaceConceptBase flangeOwner, GirderLimitHelperCurve webTopCurve, GirderLimitHelperCurve flangeTipCurve)
    {
        var webTopCurveConcept = webTopCurve.GetLimitData().Curve;
        var flangeTipCurveConcept = flangeTipCurve.GetLimitData().Curve;
        if (webTopCurveConcept == null || flangeTipCurveConcept == null)
            return;
        if (flangeOwner is not ConnectionSurfaceConcept connectionSurface)
            return;
        var copy = webTopCurve.GetCurve()!.CreateCopy();
        ExtendCurve(copy);
        connectionSurface.BaseCurveInline1.SetFromCurve(copy);

        var curve2 = flangeTipCurve.GetCurve()!.CreateCopy();
        ExtendCurve(curve2);
        connectionSurface.BaseCurveInline2.SetFromCurve(curve2);
        connectionSurface.UseOneGeneratedCurvePerPointOnBaseCurve = false;
        connectionSurface.BuildGeometry();
    }

    /// <summary>
    /// Prepends a point 10 units behind the first point against its outgoing direction and appends
    /// one 10 units past the last point along its incoming direction. Example with unit directions:
    /// a curve from (0,0,0) to (5,0,0) becomes (-10,0,0), (0,0,0), (5,0,0), (15,0,0). Curves with
    /// fewer than two points are left as they are.
    /// </summary>
    private static void ExtendCurve(Curve? curve)
    {
        if (curve == null || curve.CurvePoints.Count < 2)
            return;
        var firstPoint = curve.CurvePoints.First();
        var dirOut = firstPoint.DirectionOut;
        var tolerance = 10.0;
        var extendPoint1 = new CurvePoint(firstPoint.Point3D - dirOut * tolerance);
        // RoundFixed angle codes on both sides of each join set how the curve turns at the
        // original end points.
        extendPoint1.AngleOutCode = EnumAngleCode.RoundFixed;
        firstPoint.AngleInCode = EnumAngleCode.RoundFixed;

        var lastPoint = curve.CurvePoints.Last();
        var dirIn = lastPoint.DirectionIn;
        var extendPoint2 = new CurvePoint(lastPoint.Point3D + dirIn * tolerance);
        extendPoint2.AngleInCode = EnumAngleCode.RoundFixed;
        lastPoint.AngleOutCode = EnumAngleCode.RoundFixed;

        curve.InsertCurvePoint(0, extendPoint1);
        curve.AddCurvePoint(extendPoint2);
        // Segments are recreated so the inserted points take part in the curve geometry.
        curve.CreateCurveSegments();
    }

    private static void SetPostUndoRedoAction(bool doAfterUndo)
    {
        // Toggles the service's post-undo/redo data-flow clearing; CreateSingleSkinGirder turns it
        // on before editing and off before completing the undo scope.
        NauticusHullUndoRedoService.SetPostUndoRedoClearDataFlowAction(doAfterUndo);
    }

    /// <summary>
    /// Passes the parent panel's function type through unchanged; UNDEFINED maps to UNDEFINED like
    /// every other value.
    /// </summary>
    private static EnumSurfaceFunctionType GetEnumSurfaceFunctionType(EnumSurfaceFunctionType parentFunctionType)
    {
        if (parentFunctionType == EnumSurfaceFunctionType.UNDEFINED)
            return EnumSurfaceFunctionType.UNDEFINED;
        return parentFunctionType;
    }

    /// <summary>
    /// Derives the level-2 type from the web normal's dominant axis: X always gives TGIRDER; Y or Z
    /// gives GIRDERFLG when one of the panel surface's two remaining Outside components strictly
    /// exceeds the other. Example: web normal (0,1,0) with panel outside (0,0,1) gives GIRDERFLG;
    /// outside (0,1,0) gives UNDEFINED, as does a null panel or one without surfaces.
    /// </summary>
    private static EnumSurfaceFunctionTypeLevel2 GetEnumSurfaceFunctionTypeLevel2(Panel panel, PlaneObject webPlane)
    {
        var webNormalAxis = webPlane.GetNormal().GetBiggestComponent();
        var firstSubPanel = panel?.GetSurfaceConceptsOnPanel().FirstOrDefault();
        if (firstSubPanel != null)
        {
            if (webNormalAxis == EnumCoordinate.X)
                return EnumSurfaceFunctionTypeLevel2.TGIRDER;
            if (webNormalAxis == EnumCoordinate.Y)
            {
                if (Math.Abs(firstSubPanel.Surface.Outside.X) > 0)
                {
                    if (Math.Abs(firstSubPanel.Surface.Outside.X) > Math.Abs(firstSubPanel.Surface.Outside.Z))
                        return EnumSurfaceFunctionTypeLevel2.GIRDERFLG;
                }
                if (Math.Abs(firstSubPanel.Surface.Outside.Z) > 0)
                {
                    if (Math.Abs(firstSubPanel.Surface.Outside.Z) > Math.Abs(firstSubPanel.Surface.Outside.X))
                        return EnumSurfaceFunctionTypeLevel2.GIRDERFLG;
                }
            }
            if (webNormalAxis == EnumCoordinate.Z)
            {
                if (Math.Abs(firstSubPanel.Surface.Outside.X) > 0)
                {
                    if (Math.Abs(firstSubPanel.Surface.Outside.X) > Math.Abs(firstSubPanel.Surface.Outside.Y))
                        return EnumSurfaceFunctionTypeLevel2.GIRDERFLG;
                }
                if (Math.Abs(firstSubPanel.Surface.Outside.Y) > 0)
                {
                    if (Math.Abs(firstSubPanel.Surface.Outside.Y) > Math.Abs(firstSubPanel.Surface.Outside.X))
                        return EnumSurfaceFunctionTypeLevel2.GIRDERFLG;
                }
            }
        }
        return EnumSurfaceFunctionTypeLevel2.UNDEFINED;
    }

    /// <summary>
    /// Builds the flange: one surface on the chosen side, or two for a T-bar (suffixed 1 and 2, on
    /// opposite sides), each bounded by offsets of the flange line. Overlaps are removed, several
    /// survivors are combined, and the panel gets efficiencies, an optional plate and topology. The
    /// first out value mirrors the return; flangeOwner is the owner of the first flange only.
    /// </summary>
    private static SurfaceConceptBase? CreateGirderFlangePlate(GeometryPartConceptModel part, SingleSkinGirderWizardProperties wizardProperties, EnumSurfaceFunctionType webFunctionType,
        double bending, double shear,
        CurveConcept flangeTraceLineCurveConcept, SingleSkinGirderInputData inputData, StiffenerLimitObject? sideLimit1, StiffenerLimitObject? sideLimit2,
        out SurfaceConceptBase? flangeSurface, out SurfaceConceptBase? flangeOwner, out bool flangeWasTrimmed)
    {
        flangeWasTrimmed = false;
        // FrontSide when the flange points right, which GetFlangeWidth turns into a positive
        // width.
        var panelSide = inputData.Properties.IsFlangeDirectionRight ? PanelSides.FrontSide : PanelSides.BackSide;
        var flangeName = GetFlangeName(inputData);
        if (inputData.Properties.IsTBar)
            flangeName += "1";
        var flangeCurveConcepts = CreateCurveConceptsForFlange(part, flangeTraceLineCurveConcept, panelSide, inputData, sideLimit1, sideLimit2);
        var flange = CreateFlangeSurface(part, flangeName, flangeCurveConcepts, out var owner);
        flangeOwner = owner;
        flange.FunctionType = webFunctionType;
        flange.FunctionTypeLevel2 = EnumSurfaceFunctionTypeLevel2.GIRDERFLG;
        RemoveDuplicatedSurfaces(owner, flange as SurfaceObjectConcept, out var wantedSurfaces);
        // The flange counts as trimmed when overlap removal split it or replaced it by a different
        // surface; the caller then rebinds the web tip to the flange owner.
        if (wantedSurfaces.Count > 1 ||
            (wantedSurfaces.Count == 1 && wantedSurfaces[0] != flange))
        {
            flangeWasTrimmed = true;
        }
        if (inputData.Properties.IsTBar)
        {
            // The second half of a T-bar takes the opposite side, so its widths have the opposite
            // sign.
            panelSide = inputData.Properties.IsFlangeDirectionRight ? PanelSides.BackSide : PanelSides.FrontSide;

            var flangeCurveConcepts2 = CreateCurveConceptsForFlange(part, flangeTraceLineCurveConcept, panelSide, inputData, sideLimit1, sideLimit2);
            var flange2 = CreateFlangeSurface(part, GetFlangeName(inputData) + "2", flangeCurveConcepts2, out var owner2);
            flange2.FunctionType = webFunctionType;
            flange2.FunctionTypeLevel2 = EnumSurfaceFunctionTypeLevel2.GIRDERFLG;
            RemoveDuplicatedSurfaces(owner2, flange2 as SurfaceObjectConcept, out var wantedFlangeSurfaces2);
            if (wantedFlangeSurfaces2.Count > 1 ||
                (wantedFlangeSurfaces2.Count == 1 && wantedFlangeSurfaces2[0] != flange2))
            {
                flangeWasTrimmed = true;
            }
            wantedSurfaces.AddRange(wantedFlangeSurfaces2);
        }

        wantedSurfaces.ForEach(s => s.WizardProperties = wizardProperties);

        // With several surviving pieces, including both halves of a T-bar, a combined surface
        // named after the flange carries the panel; a single survivor gets its scantlings panel
        // created here; none returns null.
        if (wantedSurfaces.Count > 1)
        {
            flangeSurface = CreateCombinedSurfaceCommand.Create(part, GetFlangeName(inputData), wantedSurfaces, true, true);
            flangeSurface.FunctionType = webFunctionType;
            flangeSurface.FunctionTypeLevel2 = EnumSurfaceFunctionTypeLevel2.GIRDERFLG;
            flangeSurface.WizardProperties = wizardProperties;
        }
        else if (wantedSurfaces.Count == 1)
        {
            flangeSurface = wantedSurfaces[0];
            flangeSurface.CreateScantlingsPanel();
        }
        else
        {
            flangeSurface = null;
            return null;
        }
        var flangePanel = flangeSurface.GetScantlingsPanel();
        flangePanel.BendingEfficiency = bending;
        flangePanel.ShearEfficiency = shear;

        // The flange plate thickness comes from the face plate thickness expression, so it stays
        // parametric.
        if (inputData.CreateScantlings)
        {
            CreateGeneralPlatesHelper.AddGeneralPlate(new GeneralPlateInputData
            {
                Panel = flangePanel,
                Material = inputData.Properties.GetFlangeMaterial(),
                MaterialSide = inputData.Properties.GetFlangeMaterialSide(),
                Thickness = new LengthParameter(inputData.Properties.FacePlateThickness.Expression),
                Seams = new List<PlateSeamLimit>(),
                Limits = new List<SurfaceObjectLimitData>()
            }, out var generalPlate);
            if (generalPlate != null)
            {
                generalPlate.BendingEffectivenessOverride = inputData.Properties.GetFlangeBendingOverride();
                generalPlate.ShearEffectivenessOverride = inputData.Properties.GetFlangeShearOverride();
            }
        }

        flangePanel.BuildTopology();
        return flangeSurface;
    }

    /// <summary>
    /// Update-path counterpart of CreateGirderFlangePlate: recomputes the flange curves per side
    /// and assigns them as limits of the existing flange sub-surfaces on that side, then rebuilds a
    /// combined flange.
    /// </summary>
    private static void TranslateGirderFlangePlate(GeometryPartConceptModel part, Panel webPanel,  Panel flangePanel,
        CurveConcept flangeTraceLineCurveConcept, SingleSkinGirderInputData inputData,
        StiffenerLimitObject? sideLimit1, StiffenerLimitObject? sideLimit2)
    {
        var panelSide = inputData.Properties.IsFlangeDirectionRight ? PanelSides.FrontSide : PanelSides.BackSide;
        var flangeName = GetFlangeName(inputData);
        if (inputData.Properties.IsTBar)
            flangeName += "1";
        var flangeCurveConcepts = CreateCurveConceptsForFlange(part, flangeTraceLineCurveConcept, panelSide, inputData, sideLimit1, sideLimit2);
        GetFlangeSurfaces(webPanel, flangePanel, panelSide, out var flangeSubSurfaces);
        SetNewCurveLimits(flangeSubSurfaces, flangeCurveConcepts);
        if (inputData.Properties.IsTBar)
        {
            panelSide = inputData.Properties.IsFlangeDirectionRight ? PanelSides.BackSide : PanelSides.FrontSide;
            var flangeCurveConcepts2 = CreateCurveConceptsForFlange(part, flangeTraceLineCurveConcept, panelSide, inputData, sideLimit1, sideLimit2);
            GetFlangeSurfaces(webPanel, flangePanel, panelSide, out var flangeSubSurfaces2);
            SetNewCurveLimits(flangeSubSurfaces2, flangeCurveConcepts2);
        }

        var flangeSurfaceConcept = flangePanel.GetSurfaceConceptsOnPanel().FirstOrDefault();
        if (flangeSurfaceConcept?.IsCombined() == true)
        {
            flangeSurfaceConcept.BuildGeometry();
        }
    }

    /// <summary>
    /// For each owner-limits surface, old curve limits are dropped and, if there were any,
    /// recreated from every helper that has a curve concept; existing surface limits that match a
    /// helper's surface get the helper's bounding points. The owner chain is then walked: a
    /// connection-surface owner is refitted and ends the walk, a surface-object owner gets the same
    /// treatment and the walk continues.
    /// </summary>
    private static void SetNewCurveLimits(List<SurfaceConceptBase> girderSurfaces, List<GirderLimitHelperCurve> newLimitCurves)
    {
        var validCurves = newLimitCurves.Where(l => l.GetCurve() != null).ToArray();
        var changedSurfaces = new List<SurfaceConceptBase>();

        foreach (var webSurface in girderSurfaces)
        {
            if (IsSurfaceObject(webSurface, out var surfaceObject, out var surfaceObjectDefinition, out var webOwner))
            {
                RemoveOldFreeEdgeLimits(surfaceObjectDefinition, out var wasAny);
                if (wasAny)
                {
                    foreach (var curveHelper in validCurves)
                    {
                        curveHelper.GetLimitData().CreateSurfaceLimit(surfaceObject, surfaceObjectDefinition);
                    }
                }
                foreach (var curveHelper in newLimitCurves)
                {
                    var data = curveHelper.GetLimitData();
                    var limitToModify = surfaceObjectDefinition.SurfaceLimits.FirstOrDefault(l => l.Surface.Value == data.Surface && data.Surface != null);
                    if (limitToModify != null)
                    {
                        limitToModify.BoundingPoints = data.BoundingPoints;
                    }
                }
                changedSurfaces.Add(webSurface);
                while (webOwner != null)
                {
                    if (webOwner is ConnectionSurfaceConcept connectionSurface)
                    {
                        // The first and last helpers are used as web-top and flange-tip curves for
                        // the connection-surface owner.
                        UpdateFlangeOwner(connectionSurface, newLimitCurves.First(), newLimitCurves.Last());
                        break;
                    }
                    if (!IsSurfaceObject(webOwner, out var webSurfaceObject, out var webSurfaceObjectDefinition, out webOwner))
                        break;
                    RemoveOldFreeEdgeLimits(webSurfaceObjectDefinition, out wasAny);
                    if (wasAny)
                    {
                        foreach (var curveHelper in validCurves)
                        {
                            curveHelper.GetLimitData().CreateSurfaceLimit(webSurfaceObject, webSurfaceObjectDefinition);
                        }
                    }
                    foreach (var curveHelper in newLimitCurves)
                    {
                        var data = curveHelper.GetLimitData();
                        var limitToModify = webSurfaceObjectDefinition.SurfaceLimits.FirstOrDefault(l => l.Surface.Value == data.Surface && data.Surface != null);
                        if (limitToModify != null)
                        {
                            limitToModify.BoundingPoints = data.BoundingPoints;
                        }
                    }
                    changedSurfaces.Add(webSurfaceObject);
                }
            }
        }
        // All touched surfaces, including those found along the owner chain, are rebuilt in one
        // call.
        GeometryPartConceptModel.BuildAllGeometry(null, null, changedSurfaces, null);
    }

    /// <summary>
    /// Removes every curve limit and clears the bounding points of all other limits. Iterating
    /// backwards keeps RemoveAt from shifting entries not yet visited. Removed curve concepts that
    /// no concept targets any more are deleted, using the parent part of the first removed curve.
    /// </summary>
    private static void RemoveOldFreeEdgeLimits(OwnerLimitsSurfaceObjectDefinition surfaceObjectDef, out bool wasAny)
    {
        wasAny = false;
        List<CurveConcept> allCurves = [];
        for (int i = surfaceObjectDef.SurfaceLimits.Count - 1; i >= 0; i--)
        {
            if (surfaceObjectDef.SurfaceLimits[i].Curve.HasValue)
            {
                wasAny = true;
                allCurves.Add(surfaceObjectDef.SurfaceLimits[i].Curve!.Value);
                surfaceObjectDef.SurfaceLimits.RemoveAt(i);
            }
            else
                surfaceObjectDef.SurfaceLimits[i].BoundingPoints = null;
        }

        // Remove newly obsolete CurveConcepts
        var orphanedCurves = allCurves.Where(c => !c.GetGeometryConceptTargets().Any()).ToArray();
        if (orphanedCurves.Any())
        {
            new DeleteGeometryConceptHelper(allCurves.FirstOrDefault()?.GetParent() as GeometryPartConceptModel, orphanedCurves).DeleteConcepts(true, true);
        }
    }

    /// <summary>
    /// A non-combined flange is returned as the only sub-surface for either side. For a combined
    /// flange, each piece is picked by the sign of the squared signed distance of one interior
    /// point from the web plane.
    /// </summary>
    private static void GetFlangeSurfaces(Panel webPanel, Panel flangePanel, PanelSides panelSide, out List<SurfaceConceptBase> flangeSubSurfaces)
    {
        flangeSubSurfaces = [];
        var flangeSurface = flangePanel.GetSurfaceConceptsOnPanel().FirstOrDefault();
        if (flangeSurface == null)
            return;

        if (flangeSurface.IsCombined(out List<SurfaceConceptBase> surfaceConcepts))
        {
            var webSurface = webPanel?.GetSurfaceConceptsOnPanel().FirstOrDefault()?.Surface;
            if (webSurface == null || !webSurface.Faces.Any())
                return;
            if (!webSurface.IsPlane(out var webPlane))
                return;
            // When the web plane normal points away from the web face normal (angle over 90
            // degrees), the sign test is flipped. Example: not flipped, FrontSide and a piece at
            // positive signed distance selects that piece.
            var forward = Vector3D.AngleBetween(webPlane.GetNormal(), webSurface.Faces[0].GetSurfaceNormal(false)) > 90.0;
            foreach (var surfaceConcept in surfaceConcepts!)
            {
                // Pieces without an interior point, or lying exactly on the web plane, go to
                // neither side.
                if (surfaceConcept.Surface.Faces[0].TryGetAnyInteriorPoint(out var pickedPoint))
                {
                    var distanceSigned = webPlane.DistanceSquaredFromPlaneSigned(pickedPoint);
                    if (forward)
                    {
                        if ((panelSide == PanelSides.FrontSide && distanceSigned < 0) ||
                            (panelSide == PanelSides.BackSide && distanceSigned > 0))
                                flangeSubSurfaces.Add(surfaceConcept);
                    }
                    else
                    {
                        if ((panelSide == PanelSides.FrontSide && distanceSigned > 0) ||
                            (panelSide == PanelSides.BackSide && distanceSigned < 0))
                                flangeSubSurfaces.Add(surfaceConcept);
                    }
                }
            }
        }
        else
        { 
            flangeSubSurfaces.Add(flangeSurface);
        }
    }

    /// <summary>
    /// The owner is looked up even when the result is false; the result is true only for surface
    /// objects with an owner-limits definition.
    /// </summary>
    private static bool IsSurfaceObject(SurfaceConceptBase surface, [NotNullWhen(true)] out SurfaceObjectConcept? surfaceObject,
        [NotNullWhen(true)] out OwnerLimitsSurfaceObjectDefinition? surfaceObjectDef, out SurfaceConceptBase? owner)
    {
        surfaceObject = surface as SurfaceObjectConcept;
        surfaceObjectDef = surfaceObject?.Definition as OwnerLimitsSurfaceObjectDefinition;
        owner = GetOwner(surface);
        return surfaceObjectDef != null;
    }

    private static SurfaceConceptBase? GetOwner(SurfaceConceptBase? surface)
    {
        var surfaceObjectConcept = surface as SurfaceObjectConcept;
        var surfaceObjectDef = surfaceObjectConcept?.Definition as OwnerLimitsSurfaceObjectDefinition;
        return surfaceObjectDef?.Owner;
    }

    /// <summary>
    /// Walks the owner chain from the web surface to the first plane concept; null when the surface
    /// is not an owner-limits surface object or the chain reaches an owner that is neither a plane
    /// nor such an object.
    /// </summary>
    private static PlaneObjectConcept? GetWebOwner(SurfaceConceptBase? surface)
    {
        if (surface == null)
            return null;
        if (IsSurfaceObject(surface, out var surfaceObject, out var surfaceObjectDef, out var owner))
        {
            while (owner != null)
            {
                if (owner is PlaneObjectConcept plane)
                    return plane;
                if (!IsSurfaceObject(owner, out surfaceObject, out surfaceObjectDef, out owner))
                    return null;
            }
        }
        return null;
    }

    #region Creation of stiffener for the flange

    /// <summary>
    /// Creates one stiffener group with a single flat bar numbered 1: centred for a T-bar,
    /// otherwise on the side the flange points to.
    /// </summary>
    private static void CreateGirderFlangeStiffener(Panel panel, Curve flangeTraceline, SingleSkinGirderInputData inputData)
    {
        var grp = panel.CreateStiffenerGroup();
        using (var _ = new InitializationScope(true, false))
        {
            if (inputData.Properties.IsTBar)
            {
                CreateGirderFlangeStiffener(panel, flangeTraceline, inputData, grp, 1, PanelSides.Centered);
            }
            else 
            {
                var panelSide = inputData.Properties.IsFlangeDirectionRight ? PanelSides.FrontSide : PanelSides.BackSide;
                CreateGirderFlangeStiffener(panel, flangeTraceline, inputData, grp, 1, panelSide);
            }
        }
    }

    /// <summary>
    /// Models the face plate as a flat bar whose web height is the face plate width and whose
    /// thickness is the face plate thickness, laid along a copy of the flange line's points.
    /// </summary>
    private static void CreateGirderFlangeStiffener(Panel panel, Curve flangeTraceline, SingleSkinGirderInputData inputData, StiffenerGroup? stiffenerGroup, int idNo, PanelSides panelSide)
    {
        var flangeSizeMm = inputData.Properties.FacePlateWidth.ValueInMillimeter;
        var stiffenerName = GetFlangeName(inputData) + idNo;
        var stiffener = stiffenerGroup!.CreateStiffener(stiffenerName);
        stiffener.Panel = panel;
        stiffener.WebOrientationValue = WebOrientations.Normal;
        stiffener.PSMWebOrientationAft.Value = WebOrientations.Normal;
        stiffener.PSMWebOrientationFwd.Value = WebOrientations.Normal;
        stiffener.PanelSideValue = panelSide;
        stiffener.FlangeOrientationValue = FlangeOrientations.Left;
        stiffener.MaterialId = inputData.Properties.MaterialId;
        stiffener.IdNo = idNo;
        var path = new CurvePath();

        // The path gets its own copies of the trace line's points instead of a reference to the
        // flange line curve.
        foreach (var cp in flangeTraceline.CurvePoints)
        {
            path.CreateNonRelationalCurvePoint(cp);
        }
        stiffener.Path = path;
        stiffener.Path.BuildGeometry(null);

        stiffener.ProfilePropertyEntries.Add(new ProfilePropertiesEntry());
        stiffener.ProfilePropertyEntries[0].Properties.ProfileType = (int)ProfileType.FlatBar;
        stiffener.ProfilePropertyEntries[0].Properties.WebHeight.ValueInMillimeter = flangeSizeMm;
        stiffener.ProfilePropertyEntries[0].Properties.WebThickness.ValueInMillimeter = inputData.Properties.FacePlateThickness.ValueInMillimeter;
        stiffener.ProfilePropertyEntries[0].Properties.FlangeBreadth.Expression = "0mm";
        stiffener.ProfilePropertyEntries[0].Properties.FlangeThickness.Expression = "0mm";

        // Create a profile if it's missing from the profile library
        var newProfile = new StiffenerProfile(ProfileType.FlatBar)
        {
            Dimension =
            {
                FlangeWidthInMillimeter = 0.0,
                FlangeThicknessInMillimeter = 0.0,
                ProfileHeightInMillimeter = flangeSizeMm,
                WebThicknessInMillimeter = inputData.Properties.FacePlateThickness.ValueInMillimeter
            },
            Selection = true,
            isNeo = true
        };
        // If the profile cannot be added to the library, the failure is logged as a warning and
        // the stiffener still receives the profile name built below.
        try
        {
            StiffenerProfileUtilities.AddIfMissingAndSetStiffenerProfileSelected(newProfile);
        }
        catch (Exception e)
        {
            LogService.Warning(Constants.LogServiceModellingCategory,
                $"Single-skin girder: Failed to add chosen stiffener profile to the profile library. Calculations will give wrong results.", e, true, false, false, null);
        }

        stiffener.ProfilePropertyEntries[0].Properties.ProfileName = StiffenerProfileUtilities.CreateProfileName(newProfile);
    }

    #endregion

    #region Creation of girder web (in smart way)

    /// <summary>
    /// Girder helper curves are kept out of the graphics and have no projection plane, so they are
    /// built as full 3D curves.
    /// </summary>
    private static void FinalizeGirderCurveConcept(this CurveConcept curveConcept)
    {
        curveConcept.CurvePlane = EnumProjection.Undefined;
        curveConcept.IncludeInGraphics = false;
        curveConcept.BuildGeometry();
    }

    /// <summary>
    /// Thins points around bends before offsetting by the web height. At each interior point whose
    /// surface normals turn by 10 to 170 degrees, neighbouring interior points within height times
    /// tan(half angle) are dropped. Example: a 90 degree bend with height 1.0 m drops neighbours
    /// within 1.0 m. End points are never dropped, and the original list is returned when nothing
    /// was dropped.
    /// </summary>
    private static List<CurvePoint> AdjustCurvePointsToAvoidIntersectingTopline(Curve curve, double webHeight)
    {
        var takeCurvePoint = curve.CurvePoints.Select(p => true).ToList();
        var foundCornersToSmooth = false;
        for (var idx = 1; idx < curve.CurvePoints.Count - 1; ++idx)
        {
            // Points already dropped by an earlier corner are not treated as corners themselves.
            if (!takeCurvePoint[idx])
                continue;
            var currentPoint = curve.CurvePoints[idx];
            var angle = Vector3D.AngleBetween(currentPoint.SurfaceNormalIn, currentPoint.SurfaceNormalOut);
            double distance;
            if (angle < 10.0 || angle > 170.0)
                continue;
            {
                // angle * PI / 360 is half the bend angle in radians.
                distance = webHeight * Math.Tan(angle * Math.PI / 360.0);
            }
            for (var i = idx - 1; i > 0; --i)
            {
                var p = curve.CurvePoints[i].Point3D;
                if (p.DistanceTo(currentPoint.Point3D) > distance)
                    break;
                takeCurvePoint[i] = false;
                foundCornersToSmooth = true;
            }
            for (var i = idx + 1; i < curve.CurvePoints.Count - 1; ++i)
            {
                var p = curve.CurvePoints[i].Point3D;
                if (p.DistanceTo(currentPoint.Point3D) > distance)
                    break;
                takeCurvePoint[i] = false;
                foundCornersToSmooth = true;
            }
        }
        if (!foundCornersToSmooth)
            return curve.CurvePoints;
        var curvePoints = new List<CurvePoint>();
        for (var idx = 0; idx < curve.CurvePoints.Count; ++idx)
        {
            if (takeCurvePoint[idx])
                curvePoints.Add(curve.CurvePoints[idx]);
        }
        return curvePoints;
    }

    /// <summary>
    /// Copies the original point's attributes, then overrides its coordinates with the offset
    /// position as length parameters.
    /// </summary>
    private static void CreateCurvePointConceptOffset(this CurveConcept curveConcept, CurvePoint point, Point3D offsetPoint)
    {
        var cp = curveConcept.CreateCurvePointConcept();
        cp.SetPoint(point);
        cp.X = new LengthParameter(offsetPoint.X);
        cp.Y = new LengthParameter(offsetPoint.Y);
        cp.Z = new LengthParameter(offsetPoint.Z);
    }

    /// <summary>
    /// Builds the offset curve concept from flangePoint1, through the interior offset points lying
    /// strictly inside the offset polyline trimmed to the two flange points, to flangePoint2. With
    /// a plane normal, each point's surface normals are then set to the web normal's component
    /// perpendicular to that point's offset direction, which CreateCurveConceptsForFlange later
    /// uses to offset the flange sideways.
    /// </summary>
    private static void CreateGirderCurveConceptOffset(this CurveConcept curveConcept, Curve curve,
        CurveOffsetPoints offsetPointsWithoutLimits, Vector3D? planeNormal, bool createPlateAtOffsetCurve,
        Point3D flangePoint1, Point3D flangePoint2)
    {
        var trimmedCurve = GetTrimmedCurve(offsetPointsWithoutLimits.Select(p => p.OffsetPoint), flangePoint1, flangePoint2);
        var surfaceNormalsList = new List<Vector3D>();

        // Start at end1
        curveConcept.CreateCurvePointConceptOffset(curve.CurvePoints.First(), flangePoint1);
        surfaceNormalsList.Add(offsetPointsWithoutLimits.First().OffsetVectorNormalized);

        for (var i = 1; i < offsetPointsWithoutLimits.Count - 1; i++)
        {
            var originalPoint = offsetPointsWithoutLimits[i].OriginalPoint;
            var offsetPoint = offsetPointsWithoutLimits[i].OffsetPoint;
            // Interior points outside the trimmed section, or on its end points, are skipped, so
            // the curve does not double back past the ends that side limits may have moved.
            if (trimmedCurve.IsCurvePointOnCurve(new CurvePoint(offsetPoint)) && !trimmedCurve.IsPointOnCurveStartOrEnd(new CurvePoint(offsetPoint)))
            {
                curveConcept.CreateCurvePointConceptOffset(originalPoint, offsetPoint);
                surfaceNormalsList.Add(offsetPointsWithoutLimits[i].OffsetVectorNormalized);
            }
        }

        // Add End2
        curveConcept.CreateCurvePointConceptOffset(offsetPointsWithoutLimits.Last().OriginalPoint, flangePoint2);
        surfaceNormalsList.Add(offsetPointsWithoutLimits.Last().OffsetVectorNormalized);

        // Marks every ratio-th interior point as RoundFixed, with ratio = point count / 10 and at
        // least 1. Example: 25 points gives ratio 2, so every second interior point is marked.
        if (createPlateAtOffsetCurve && curveConcept.CurvePlanePoints.Count > 3)
        {
            var ratio = Math.Max(1, curveConcept.CurvePlanePoints.Count / 10);
            var cnt = 0;
            for (var idx = 1; idx < curveConcept.CurvePlanePoints.Count - 1; ++idx)
            {
                ++cnt;
                if (cnt >= ratio)
                {
                    cnt = 0;
                    curveConcept.CurvePlanePoints[idx].AngleInCode = EnumAngleCode.RoundFixed;
                    curveConcept.CurvePlanePoints[idx].AngleOutCode = EnumAngleCode.RoundFixed;
                }
            }
        }

        curveConcept.FinalizeGirderCurveConcept();

        if (planeNormal == null)
            return;

        // Relies on the built curve having one point per recorded normal. Example: web normal
        // (0,1,0) and offset direction (0,0,1) give right (1,0,0) and up (0,1,0), i.e. the web
        // normal itself.
        for (var i = 0; i < curveConcept.Curve.CurvePoints.Count; i++)
        {
            var right = Vector3D.CrossProduct(planeNormal.Value, surfaceNormalsList[i]);
            var up = Vector3D.CrossProduct(surfaceNormalsList[i], right);

            curveConcept.Curve.CurvePoints[i].SurfaceNormalIn = up;
            curveConcept.Curve.CurvePoints[i].SurfaceNormalOut = up;
        }
    }

    /// <summary>
    /// Builds an unsorted polyline through the offset points and cuts it at the nearest points to
    /// the two flange points, only where those differ from the current ends by more than the snap
    /// tolerance.
    /// </summary>
    private static Curve GetTrimmedCurve(IEnumerable<Point3D> points, Point3D flangePoint1, Point3D flangePoint2)
    {
        var curveTop = new Curve();
        curveTop.ProjectionPlane = EnumProjection.Undefined;
        curveTop.CurvePlane = EnumProjection.Undefined;
        curveTop.DoSortCurvePoints = false;
        curveTop.CurvePoints.AddRange(points.Select(p => new CurvePoint(p)));
        curveTop.CreateCurveSegments();
        var nearestPoint1 = curveTop.NearestPointOnCurve(flangePoint1);
        var nearestPoint2 = curveTop.NearestPointOnCurve(flangePoint2);

        var trimStart = curveTop.CurvePoints.First();
        var trimEnd = curveTop.CurvePoints.Last();
        CurvePoint? newStart = null;
        CurvePoint? newEnd = null;
        if (trimStart.DistanceToSquared(nearestPoint1) > Tolerance.SnapSquared)
        {
            newStart = new CurvePoint(nearestPoint1);
        }
        if (trimEnd.DistanceToSquared(nearestPoint2) > Tolerance.SnapSquared)
        {
            newEnd = new CurvePoint(nearestPoint2);
        }
        if (newStart != null || newEnd != null)
        {
            trimStart = newStart ?? curveTop.CurvePoints.First();
            trimEnd = newEnd ?? curveTop.CurvePoints.Last();
            curveTop.Trim(trimStart, trimEnd, false, true);
        }
        return curveTop;
    }

    /// <summary>
    /// Offsets each kept point along its averaged surface normal, projected into the web plane when
    /// one is given. The height varies linearly with arc length: start 0.8 m, end 0.4 m, halfway
    /// gives 0.6 m. At bends of 10 to 170 degrees the height is divided by cos(half angle), e.g.
    /// about 1.414 times at 90 degrees, so the offset along the bisector keeps the set distance
    /// from both legs.
    /// </summary>
    private static CurveOffsetPoints OffsetCurvePointsBySurfaceNormal(Curve curve, double heightStart, double heightEnd, PlaneObject? webPlane)
    {
        // Points are thinned using the larger absolute end height, so a tapered girder still
        // avoids folding at its tallest end.
        var points = AdjustCurvePointsToAvoidIntersectingTopline(curve, Math.Max(Math.Abs(heightStart), Math.Abs(heightEnd)));
        var curvePointOffsets = new CurveOffsetPoints();
        var totalLength = curve.GetArcLength();

        foreach (var p in points)
        {
            var lengthFactor = curve.GetArcLengthAtPoint(p.Point3D);
            var offsetValue = heightStart + (heightEnd - heightStart) * lengthFactor / totalLength;

            var surfaceNormalVector = (0.5 * (p.SurfaceNormalIn + p.SurfaceNormalOut)).Normalized();
            var angle = Vector3D.AngleBetween(p.SurfaceNormalIn, p.SurfaceNormalOut);
            if (angle >= 10 && angle <= 170)
            {
                offsetValue = offsetValue / Math.Cos(angle * Math.PI / 360.0);
            }
            var adjustedVector = AdjustVector(surfaceNormalVector, webPlane);
            curvePointOffsets.Add(new CurveOffsetPoint(p, adjustedVector, offsetValue));
        }
        return curvePointOffsets;
    }

    /// <summary>
    /// Returns the axis and the point's coordinate on it when the normal lies within Snap1D of a
    /// unit axis, e.g. (0,0,-1) gives Z and point.Z; any other normal gives Undefined and 0.
    /// </summary>
    private static void GetAxisAndValue(Point3D point, Vector3D normal,
        out EnumCoordinate coordinate, out LengthParameter coordinateValue)
    {
        if (Math.Abs(normal.X) > 1.0 - Tolerance.Snap1D)
        {
            coordinate = EnumCoordinate.X;
            coordinateValue = new LengthParameter(point.X);
        }
        else if (Math.Abs(normal.Y) > 1.0 - Tolerance.Snap1D)
        {
            coordinate = EnumCoordinate.Y;
            coordinateValue = new LengthParameter(point.Y);
        }
        else if (Math.Abs(normal.Z) > 1.0 - Tolerance.Snap1D)
        {
            coordinate = EnumCoordinate.Z;
            coordinateValue = new LengthParameter(point.Z);
        }
        else
        {
            coordinate = EnumCoordinate.Undefined;
            coordinateValue = new LengthParameter(0); ;
        }
    }

    /// <summary>
    /// Builds the limit closing one girder end from the base point point1 towards point2, which is
    /// passed by ref and may be moved. Without a side limit it is a straight two-point curve
    /// concept. With a coordinate limit it returns a coordinate limit helper, and with a surface
    /// limit a bounded surface limit helper, each moving point2 to where the limit meets the offset
    /// line.
    /// </summary>
    private static GirderLimitHelperCurve CreateGirderCurveConceptSide(GeometryPartConceptModel part, string curveName, CurvePoint point1, ref Point3D point2, bool point1IsStart,
        StiffenerLimitObject? sideLimit, CurveOffsetPoints offsetPoints)
    {
        if (sideLimit == null || (sideLimit.Coordinate == null && sideLimit.Surface == null))
        {
            var newConcept = part.CreateCurveConcept(curveName);
            newConcept.CreateCurvePointConcept(point1.X, point1.Y, point1.Z);
            newConcept.CreateCurvePointConcept(point2.X, point2.Y, point2.Z);
            newConcept.FinalizeGirderCurveConcept();
            return new GirderLimitHelperCurve(newConcept);
        }

        // The side plane normal is the cross product of the end tangent (outgoing at the start,
        // incoming at the end) and the direction towards point2.
        var flangeDir = (point2 - point1.Point3D).Normalized();
        var sideDir = Vector3D.Undefined;
        if (point1IsStart)
        {
            if (!Vector3D.IsUndefined(point1.DirectionOut) && !point1.DirectionOut.Equals(Vector3D.Null))
            {
                sideDir = Vector3D.CrossProduct(point1.DirectionOut, flangeDir).Normalized();
            }
        }
        else
        {
            if (!Vector3D.IsUndefined(point1.DirectionIn) && !point1.DirectionIn.Equals(Vector3D.Null))
            {
                sideDir = Vector3D.CrossProduct(point1.DirectionIn, flangeDir).Normalized();
            }
        }
        if (Vector3D.IsUndefined(sideDir))
        {
            // Thrown when the end tangent is undefined or zero, since no side plane can then be
            // formed.
            throw new Exception("Can we ever get here? - If so, fix!");
        }
        var curve = Curve.CreateIntersectionCurve();
        if (sideLimit.Coordinate != null)
        {
            curve.AddCurvePoint(new CurvePoint(point1));
            var axis = sideLimit.Coordinate.Item1;
            // Only X, Y and Z axes are resolved geometrically; any other coordinate falls back to
            // a straight curve concept.
            if (axis == EnumCoordinate.X || axis == EnumCoordinate.Y || axis == EnumCoordinate.Z)
            {
                var axisDir = Vector3D.Undefined;
                if (axis == EnumCoordinate.X)
                    axisDir = Vector3D.UnitX;
                else if (axis == EnumCoordinate.Y)
                    axisDir = Vector3D.UnitY;
                else if (axis == EnumCoordinate.Z)
                    axisDir = Vector3D.UnitZ;
                var planesIntersection = IntersectHelper.IntersectionOfThreePlanes(point1.Point3D, axisDir, point1.Point3D, sideDir, point2, flangeDir);
                var offsetCurve = Curve.CreateIntersectionCurve();
                offsetCurve.CurvePoints.AddRange(offsetPoints.Select(p => new CurvePoint(p.OffsetPoint)));
                offsetCurve.CreateCurveSegments();
                var axisIntersection = offsetCurve.IntersectAxis(axis.ToEnumIntersectPlane(), point1.GetCoordinate(axis));
                // point2 becomes the point where the offset polyline crosses the axis plane
                // through point1's coordinate, or else the intersection of the axis, side and
                // flange planes; through the ref, the caller's flange end point moves with it.
                point2 = axisIntersection?.Point3D ?? planesIntersection;
                return new GirderLimitHelperCurve(axis, sideLimit.Coordinate.Item2.Expression);
            }
            else
            {
                var newConcept = part.CreateCurveConcept(curveName);
                newConcept.CreateCurvePointConcept(point1.X, point1.Y, point1.Z);
                newConcept.CreateCurvePointConcept(point2.X, point2.Y, point2.Z);
                newConcept.FinalizeGirderCurveConcept();
                return new GirderLimitHelperCurve(newConcept);
            }
        }
        else if (sideLimit.Surface != null)
        {
            // With no intersection of the limit surface and the side and flange planes, a straight
            // curve concept is used instead.
            var limitIntersections = IntersectHelper.IntersectSurfacesWithTwoPlanes(new List<Surface> { sideLimit.Surface.Surface },
                new PlaneObject(new PointObject(point1.Point3D), sideDir), new PlaneObject(new PointObject(point2), flangeDir));
            if (limitIntersections == null || !limitIntersections.Any())
            {
                var newConcept = part.CreateCurveConcept(curveName);
                newConcept.CreateCurvePointConcept(point1.X, point1.Y, point1.Z);
                newConcept.CreateCurvePointConcept(point2.X, point2.Y, point2.Z);
                newConcept.FinalizeGirderCurveConcept();
                return new GirderLimitHelperCurve(newConcept);
            }
            GetAxisAndValue(point1.Point3D, sideDir, out var offsetAxis, out var offsetAxisValue);
            var fallbackPoint = limitIntersections.FirstOrDefault()?.Point3D ?? point2;

            var flangeCurveForIntersectionCalculation = offsetPoints.GetCurve();
            var list = new List<Vector3D>();
            flangeCurveForIntersectionCalculation.GetPointList3D(new List<Point3D>(), list, new List<Vector3D>(),
                flangeCurveForIntersectionCalculation.CurvePoints.First().Point3D,
                flangeCurveForIntersectionCalculation.CurvePoints.Last().Point3D,
                16);
            // The limit surface is cut by the axis plane derived from the side direction, and each
            // cut curve is tested against the offset polyline.
            var intersections = sideLimit.Surface.Surface.IntersectPlane(
                "",
                new PlaneObject(offsetAxis.ToEnumIntersectPlane(), offsetAxisValue.ValueInMeter),
                (PlaneObject)null, (PlaneObject)null,
                null);
            Point3D? point2A = null;
            foreach (var se in intersections)
            {
                se.Curve.CreateCurveSegments();
                // A true intersection with the offset line is preferred, then the nearest point;
                // the first cut curve giving either wins, and the first plane intersection point
                // is the fallback.
                var intersecting = se.Curve.FindNearestPointsCurveCurve(flangeCurveForIntersectionCalculation, 100, 4, Tolerance.Snap, 1.0, Tolerance.Snap,
                    out var nearestPoints, out _, out _, false, true, false);
                if (intersecting.Any())
                {
                    point2A = intersecting.First().Point3D;
                    break;
                }
                else if (nearestPoints.Any())
                {
                    point2A = nearestPoints.First().Point3D;
                    break;
                }
            }
            point2 = point2A ?? fallbackPoint;
            return new GirderLimitHelperCurve(sideLimit.Surface, point1.Point3D, point2);
        }
        var concept = part.CreateCurveConcept(curveName);
        concept.CreateCurvePointConcept(point1.X, point1.Y, point1.Z);
        concept.CreateCurvePointConcept(point2.X, point2.Y, point2.Z);
        concept.FinalizeGirderCurveConcept();
        return new GirderLimitHelperCurve(concept);

    }

    /// <summary>
    /// Keeps only the components allowed by the web orientation: Vertical and GlobalZ keep Z,
    /// Horizontal and GlobalY keep Y, GlobalX keeps X, and InPlaneX/Y/Z drop that axis. Example:
    /// (0.6,0,0.8) with Vertical gives (0,0,1). When every kept component is zero the result is
    /// Null; other orientations return the vector unchanged.
    /// </summary>
    private static Vector3D AdjustVector(WebOrientations webOrient, Vector3D surfaceNormalVector)
    {
        switch (webOrient)
        {
            case WebOrientations.Vertical:
            case WebOrientations.GlobalZ:
                // Z-direktion
                if (surfaceNormalVector.Z == 0.0)
                    return Vector3D.Null;
                return new Vector3D(0.0, 0.0, surfaceNormalVector.Z).Normalized();
            case WebOrientations.Horizontal:
            case WebOrientations.GlobalY:
                // Y-direktion
                if (surfaceNormalVector.Y == 0.0)
                    return Vector3D.Null;
                return new Vector3D(0.0, surfaceNormalVector.Y, 0.0).Normalized();
            case WebOrientations.GlobalX:
                // X-direktion
                if (surfaceNormalVector.X == 0.0)
                    return Vector3D.Null;
                return new Vector3D(surfaceNormalVector.X, 0.0, 0.0).Normalized();
            case WebOrientations.InPlaneX:
                if(surfaceNormalVector.Y == 0.0 && surfaceNormalVector.Z == 0.0)
                    return Vector3D.Null;
                return new Vector3D(0.0, surfaceNormalVector.Y, surfaceNormalVector.Z).Normalized();
            case WebOrientations.InPlaneY:
                if (surfaceNormalVector.X == 0.0 && surfaceNormalVector.Z == 0.0)
                    return Vector3D.Null;
                return new Vector3D(surfaceNormalVector.X, 0.0, surfaceNormalVector.Z).Normalized();
            case WebOrientations.InPlaneZ:
                if (surfaceNormalVector.X == 0.0 && surfaceNormalVector.Y == 0.0)
                    return Vector3D.Null;
                return new Vector3D(surfaceNormalVector.X, surfaceNormalVector.Y, 0.0).Normalized();
            default:
                return surfaceNormalVector;
        }
    }

    /// <summary>
    /// Adjust vector to be perpendicular to the normal of the given plane
    /// </summary>
    private static Vector3D AdjustVector(Vector3D surfaceNormalVector, PlaneObject? webPlane)
    {
        if (webPlane == null)
            return surfaceNormalVector;

        // Removes the normal component: v - (v·n)n, then normalizes. Example: v (0,0.6,0.8) with
        // normal (0,1,0) gives (0,0,0.8), normalized to (0,0,1).
        var planeNormal = webPlane.GetNormal();
        var adjustedVector = surfaceNormalVector - Vector3D.DotProduct(surfaceNormalVector, planeNormal) * planeNormal;
        adjustedVector = adjustedVector.Normalized();
        return adjustedVector;
    }

    /// <summary>
    /// Offsets the point by h along the adjusted normal; a negative h (inside-panel height or
    /// back-side width) places it on the opposite side.
    /// </summary>
    private static Point3D GetFlangePoint(Point3D point, double h, Vector3D normal, PlaneObject? webPlane)
    {
        var adjVector = AdjustVector(normal, webPlane);
        return new Point3D(point.X + h * adjVector.X ,point.Y + h * adjVector.Y, point.Z + h * adjVector.Z);
    }

    /// <summary>
    /// Checks that the requested orientation leaves a usable direction at every point: the outgoing
    /// normal of the first point and the incoming normal of each later point. Undefined or zero
    /// normals are skipped. Example: Vertical with normal (1,0,0) has no Z component, so the
    /// orientation is rejected.
    /// </summary>
    private static bool IsGirderWebDirectionPossible(WebOrientations webOrient, Curve curve)
    {
        bool firstIteration = true;
        foreach (var surfaceNormal in curve.CurvePoints)
        {
            var normal = (firstIteration ? surfaceNormal.SurfaceNormalOut : surfaceNormal.SurfaceNormalIn).ToVector3D();
            firstIteration = false;
            if(Vector3D.IsUndefined(normal) || normal.Equals(Vector3D.Null))
                continue;
            var adjustedVector = AdjustVector(webOrient, normal);
            if (Vector3D.IsUndefined(adjustedVector))
                return false;
            if (adjustedVector.LengthSquared == 0)
                return false;
        }
        return true;
    }

    /// <summary>
    /// Computes everything the web needs and returns an error text, or an empty string on success.
    /// With a panel surface it fills limits with the panel surface, both side lines and the flange
    /// line, plus the web plane and side limits. A null panel or one without surfaces returns an
    /// empty string with limits still empty.
    /// </summary>
    private static string CreateCurveConceptsForWeb(SingleSkinGirderInputData inputData,
        out List<GirderLimitHelperCurve>? limits, out CurveConcept flangeLineCurveConcept, out PlaneObject? webPlane,
        out StiffenerLimitObject? sideLimit1, out StiffenerLimitObject? sideLimit2)
    {
        flangeLineCurveConcept = new CurveConcept();
        webPlane = null;
        sideLimit1 = null;
        sideLimit2 = null;
        limits = new List<GirderLimitHelperCurve>();
        // The flange line gets RoundFixed points only when a plate-type face plate will be built
        // on it.
        var createPlateAtOffsetCurve = inputData.Properties.FacePlateWidth.ValueInMeter > Tolerance.Snap &&
                                       inputData.Properties.FacePlateThickness.ValueInMeter > Tolerance.Snap && inputData.Properties.HasFacePlateTypePlate;
        if (inputData.Panel?.GetSurfaceConceptsOnPanel().FirstOrDefault() is { } surfaceOnPanel)
        {
            // Heights are negated for a girder inside the panel, so offsets run against the
            // surface normal.
            var webHeight = inputData.Properties.IsInsidePanel ? -inputData.Properties.WebHeight.ValueInMeter : inputData.Properties.WebHeight.ValueInMeter;
            var taperedEndWebHeight = webHeight;
            if (inputData.Properties.IsTaperedEnd && inputData.Properties.TaperedEndWebHeight.ValueInMeter > 0.0)
            {
                taperedEndWebHeight = inputData.Properties.IsInsidePanel ? -inputData.Properties.TaperedEndWebHeight.ValueInMeter : inputData.Properties.TaperedEndWebHeight.ValueInMeter;
            }
            
            Curve? traceLine;
            inputData.CreateTraceLine(out traceLine, out webPlane, out sideLimit1, out sideLimit2);
            // Could turn out to be null for instance if 'End1' or 'End2' doesn't overlap 'Position'
            if (traceLine == null)
            {
                return $"No intersection with panel {inputData.Panel!.Name}.\nPlease check position, end 1 and end 2.";
            }
            if (inputData.IsWebOrientationNeeded() && !IsGirderWebDirectionPossible(inputData.Properties.WebOrientation, traceLine))
            {
                return $"Please check web orientation or position.";
            }

            limits.Add(new GirderLimitHelperCurve(surfaceOnPanel));

            // For the Normal orientation each segment's web normal is the cross product of the
            // segment direction and the surface normal; if consecutive normals differ by more than
            // 0.0001 the web would twist and creation stops with a message.
            if (inputData.IsWebOrientationNeeded() && inputData.Properties.WebOrientation == WebOrientations.Normal)
            {
                var prevPoint = new Vector3D();
                for (var i = 0; i < traceLine.CurvePoints.Count; i++)
                {
                    var traceLinePoint = traceLine.CurvePoints[i];
                    var traceLineDir = i > 0 ? traceLine.CurvePoints[i].Point3D - traceLine.CurvePoints[i - 1].Point3D : traceLine.CurvePoints[i + 1].Point3D - traceLine.CurvePoints[i].Point3D;
                    var thisWebNormal = Vector3D.Undefined;
                    if (i > 0)
                    {
                        thisWebNormal = Vector3D.CrossProduct(traceLineDir, traceLinePoint.SurfaceNormalIn).Normalized();
                        if ((thisWebNormal - prevPoint).Length > 0.0001)
                        {
                            return $"Could not create a girder with twisted web. Please check web orientation.";
                        }
                    }
                    if (i < traceLine.CurvePoints.Count - 1)
                    {
                        thisWebNormal = Vector3D.CrossProduct(traceLineDir, traceLinePoint.SurfaceNormalOut).Normalized();
                        if (i > 0)
                        {
                            if ((thisWebNormal - prevPoint).Length > 0.0001)
                            {
                                return $"Could not create a girder with twisted web. Please check web orientation.";
                            }
                        }
                    }
                    prevPoint = thisWebNormal;
                }
            }

            if (traceLine.CurvePoints.Count >= 2)
            {
                // Surface normals are set on the trace line before any offset is taken from them.
                SetSurfaceNormalVectorsOnTraceLineCurve(traceLine, surfaceOnPanel, webPlane);
                // End flange points use the outgoing normal at the start and the incoming normal
                // at the end, with the start height and the tapered end height respectively.
                Point3D end1FlangeMidPoint = GetFlangePoint(traceLine.CurvePoints.First().Point3D, webHeight, traceLine.CurvePoints.First().SurfaceNormalOut, webPlane);
                Point3D end2FlangeMidPoint = GetFlangePoint(traceLine.CurvePoints.Last().Point3D, taperedEndWebHeight, traceLine.CurvePoints.Last().SurfaceNormalIn, webPlane);
                var curveToOffset = OffsetCurvePointsBySurfaceNormal(traceLine, webHeight, taperedEndWebHeight, webPlane);
                var end1CurvePoint = traceLine.CurvePoints.First();
                var helper = CreateGirderCurveConceptSide(surfaceOnPanel.ParentPart, $"{GetWebName(inputData)}_sideline1", end1CurvePoint, ref end1FlangeMidPoint, true, sideLimit1, curveToOffset);
                limits.Add(helper);
                var end2CurvePoint = traceLine.CurvePoints.Last();
                var helper2 = CreateGirderCurveConceptSide(surfaceOnPanel.ParentPart, $"{GetWebName(inputData)}_sideline2",  end2CurvePoint, ref end2FlangeMidPoint, false, sideLimit2, curveToOffset);
                limits.Add(helper2);
                // Important that this is added after sides (flange relies on this)
                flangeLineCurveConcept = surfaceOnPanel.ParentPart.CreateCurveConcept($"{GetWebName(inputData)}_flangeline");
                flangeLineCurveConcept.CreateGirderCurveConceptOffset(traceLine, curveToOffset, webPlane!.GetNormal(), createPlateAtOffsetCurve, end1FlangeMidPoint, end2FlangeMidPoint);
                limits.Add(new GirderLimitHelperCurve(flangeLineCurveConcept));
            }
        }
        return string.Empty;
    }

    /// <summary>
    /// Sets the panel surface normals on the trace line, then normalizes them in place so offsets
    /// made without a web plane move exactly the given height.
    /// </summary>
    private static void SetSurfaceNormalVectorsOnTraceLineCurve(Curve curve, SurfaceConceptBase surface, PlaneObject? intersectionPlane)
    {
        surface.Surface.SetSurfaceNormalOnCurve(curve, intersectionPlane);
        foreach (var cp in curve.CurvePoints)
        {
            cp.SurfaceNormalIn.Normalize();
            cp.SurfaceNormalOut.Normalize();
        }
    }

    private static List<GirderLimitHelperCurve> CreateCurveConceptsForFlange(GeometryPartConceptModel part, CurveConcept flangelineCurveConcept, PanelSides panelSide,
        SingleSkinGirderInputData inputData, StiffenerLimitObject? sideLimit1, StiffenerLimitObject? sideLimit2)
    {
        var concepts = new List<GirderLimitHelperCurve>();
        GetFlangeWidth(inputData, panelSide, out var flangeWidthStart, out var flangeWidthEnd);
        concepts.Add(new GirderLimitHelperCurve(flangelineCurveConcept));
        var flangePoint1 = GetFlangePoint(flangelineCurveConcept.Curve.CurvePoints.First().Point3D, flangeWidthStart, flangelineCurveConcept.Curve.CurvePoints.First().SurfaceNormalOut, null);
        var flangePoint2 = GetFlangePoint(flangelineCurveConcept.Curve.CurvePoints.Last().Point3D, flangeWidthEnd, flangelineCurveConcept.Curve.CurvePoints.Last().SurfaceNormalIn, null);
        var curveToOffset = OffsetCurvePointsBySurfaceNormal(flangelineCurveConcept.Curve, flangeWidthStart, flangeWidthEnd, null);
        var firstPoint = flangelineCurveConcept.Curve.CurvePoints.First();
        var helper = CreateGirderCurveConceptSide(part, $"{GetFlangeName(inputData)}_sideline1", firstPoint, ref flangePoint1, true, sideLimit1, curveToOffset);
        concepts.Add(helper);
        var end2CurvePoint = flangelineCurveConcept.Curve.CurvePoints.Last();
        var helper2 = CreateGirderCurveConceptSide(part, $"{GetFlangeName(inputData)}_sideline2", end2CurvePoint, ref flangePoint2, false, sideLimit2, curveToOffset);
        concepts.Add(helper2);
        var flangeTopCurve = part.CreateCurveConcept($"{GetFlangeName(inputData)}_topline");
        flangeTopCurve.CreateGirderCurveConceptOffset(flangelineCurveConcept.Curve, curveToOffset, null, true, flangePoint1, flangePoint2);
        concepts.Add(new GirderLimitHelperCurve(flangeTopCurve));
        return concepts;
    }

    /// <summary>
    /// Holds one kind of limit: a curve concept, a surface (optionally bounded by start and end
    /// points) or a coordinate axis with an expression. GetLimitData checks surface first, then
    /// coordinate, then curve, and returns null when none is set; GetCurve returns a curve only for
    /// the curve-concept kind.
    /// </summary>
    private class GirderLimitHelperCurve
    {
        private Tuple<EnumCoordinate, string>? _coordinateValue { get; }
        private readonly CurveConcept? _concept;
        private readonly SurfaceConceptBase? _surfaceRef;
        /// <summary>
        /// Bounding points are set only by the bounded-surface constructor; the plain surface
        /// constructor leaves them null.
        /// </summary>
        private readonly Point3D? _start;
        private readonly Point3D? _end;

        public GirderLimitHelperCurve(CurveConcept curveConcept)
        {
            _concept = curveConcept;
        }

        public GirderLimitHelperCurve(SurfaceConceptBase surface)
        {
            _surfaceRef = surface;
        }

        public GirderLimitHelperCurve(SurfaceConceptBase surface, Point3D start, Point3D end)
        {
            _surfaceRef = surface;
            _start = start;
            _end = end;
        }

        public GirderLimitHelperCurve(EnumCoordinate axis, string expression)
        {
            _coordinateValue = new Tuple<EnumCoordinate, string>(axis, expression);
        }

        public SurfaceObjectLimitData? GetLimitData()
        {
            if (_surfaceRef != null)
                return new SurfaceObjectLimitData(_surfaceRef, _start, _end);
            if (_coordinateValue != null)
                return new SurfaceObjectLimitData(_coordinateValue.Item2, GeometryRestrictions.Undefined, _coordinateValue.Item1);
            if (_concept != null)
                return new SurfaceObjectLimitData(_concept);
            return null;
        }

        public Curve? GetCurve()
        {
            return _concept?.Curve;
        }
    }

    #endregion
}
