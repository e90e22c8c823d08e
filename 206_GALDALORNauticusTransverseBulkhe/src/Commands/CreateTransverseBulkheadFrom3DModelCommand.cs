/*
 * Builds a transverse bulkhead part in one of two ways: by copying an existing cross section, or
 * by taking the transverse surfaces that lie at the bulkhead's X position in a global 3D model. In
 * the global path, intersecting panels are first created at the position. Then owner surfaces,
 * points, curves, surface objects and combined surfaces are copied in dependency order, and
 * surface-object limits are remapped onto the intersection panels. Finally, scantlings panels are
 * copied from their global source panels. A shared geometry copy map, extended with plate-limit
 * name mappings, lets later copies resolve references made by earlier ones. Topologies of the
 * created panels are rebuilt last.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.Commands;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Extensions;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.SurfaceGeometry.Interfaces;
using GALDALOR.Commons.SurfaceGeometry.Services;
using GALDALOR.Nauticus.CrossSection.Plugin.Commands;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils;
using GALDALOR.Nauticus.TransverseBulkhead.Plugin.Model;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.StructuralModel.Helpers;
using GALDALOR.Commons.SurfaceGeometry.Model;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection3D;
using ISortableObject = GALDALOR.Commons.Plugin.Interfaces.ISortableObject;

namespace GALDALOR.Nauticus.TransverseBulkhead.Plugin.Commands
{
    /// <summary>
    /// Stateless entry point; every step receives the target bulkhead part and the source model
    /// explicitly, and intermediate maps are passed between steps as out parameters.
    /// </summary>
    public static class CreateTransverseBulkheadFrom3DModelCommand
    {
        /// <summary>
        /// Chooses the path by runtime type: a CrossSectionPart is copied directly, while any other
        /// value, including null, goes to the global-model path, which reports the null case.
        /// </summary>
        public static void CreateTransverseBulkhead(TransverseBulkheadPart trvBhdPart, GeometryPartConceptModel geometryPart)
        {
            CrossSectionPart crossSectionPart = geometryPart as CrossSectionPart;
            if (crossSectionPart != null)
            {
                CreateTransverseBulkheadFromCrossSection(trvBhdPart, crossSectionPart);
            }
            else
            {
                CreateTransverseBulkheadFromGlobalModel(trvBhdPart, geometryPart);
            }
        }

        /// <summary>
        /// Intersecting panels must exist before copying, because the resulting map from global
        /// surface scriptable names to 3D panels at the position is what surface-object limits are
        /// remapped onto later.
        /// </summary>
        private static void CreateTransverseBulkheadFromGlobalModel(TransverseBulkheadPart trvBhdPart, GeometryPartConceptModel globalPart)
        {
            // A missing global model is logged and the method returns, leaving the bulkhead
            // unchanged rather than throwing.
            if (globalPart == null)
            {
                LogService.Error("New transverse bulkhead: No global model found, please import or create a global model.");
                return;
            }

            // Both the panel creation and the copy run inside one initialization scope.
            using (new InitializationScope())
            {
                Dictionary<string, List<GeneralPanel3DBase>> surface3DToPanel2DMap;
                ICopyMappings geometryCopyMap;

                CreateCrossSectionFrom3DModelCommand.CreateIntersectingPanels(trvBhdPart, globalPart, trvBhdPart.Position,
                    out surface3DToPanel2DMap, out geometryCopyMap);

                CopyTransverseBulkhead(trvBhdPart, globalPart, trvBhdPart.Position, surface3DToPanel2DMap, geometryCopyMap);
            }
        }

        /// <summary>
        /// Copies the whole cross section into the bulkhead, then restores the bulkhead's own
        /// position and adds bulkhead panels.
        /// </summary>
        private static void CreateTransverseBulkheadFromCrossSection(TransverseBulkheadPart trvBhdPart, CrossSectionPart crossSectionPart)
        {
            // A null cross section is treated as an error and throws, unlike the global-model
            // path, which only logs.
            if (crossSectionPart == null)
            {
                throw new Exception("New transverse bulkhead: No cross section found.");
            }

            using (new InitializationScope())
            {
                trvBhdPart.StructuralObjects.Clear(); // this is done because the copy has it.

                // The cross section is taken in its loaded form so CopyFrom has its content
                // available.
                crossSectionPart = CrossSectionPart.GetCrossSection_LoadedIntoMemoryIfNeeded(crossSectionPart);
                // The position expression is captured before CopyFrom, so the bulkhead keeps its
                // own position instead of the one copied from the cross section.
                var positionExpression = trvBhdPart.Position.Expression;
                trvBhdPart.CopyFrom(crossSectionPart);

                // Reapplies the saved expression, which also resets the X extent to match that
                // position.
                trvBhdPart.SetPositionAndXExtent(new LengthParameter(positionExpression));
                // Re-runs the edit with the restored position so the part's name and position are
                // applied together after the copy.
                trvBhdPart.Edit(trvBhdPart.Name, trvBhdPart.Position.Expression, false);

                try
                {
                    // Any exception from adding panels is caught and ignored, so the copied
                    // geometry stays in place even if this step fails.
                    TransverseBulkheadCommands.AddBulkheadPanels();
                }
                catch (Exception)
                {
                }
            }
        }

        private static void CopyTransverseBulkhead(TransverseBulkheadPart trvBhdPart, GeometryPartConceptModel globalPart,
            LengthParameter position,
            Dictionary<string, List<GeneralPanel3DBase>> surface3DToPanel2DMap,
            ICopyMappings copyMap)
        {
            // The data-flow service is suspended for the whole copy, including topology
            // rebuilding.
            using (new SuspendDataFlowServiceScope())
            {
                var transverseBulkheadToGlobalModelPanelMap = new Dictionary<SurfaceConceptBase, Panel>();
                CopyMapping plateLimitMap;
                List<SurfaceConceptBase> transverseSurfacesAtPositionToBeUsedForPanels =
                    CreateTransverseGeometry(trvBhdPart, globalPart, position, surface3DToPanel2DMap,
                        out transverseBulkheadToGlobalModelPanelMap, out plateLimitMap);

                // Old-to-new plate limit names are merged into the geometry copy map, so the panel
                // CopyFrom below can translate plate limit references to the new surface limits.
                copyMap.Add(plateLimitMap);

                // Keyed by global source panel; Add throws if two copied surfaces map to the same
                // global panel. The stiffener copy step uses this map to find each bulkhead
                // counterpart.
                var globalSurfaceToTransverseBulkheadPanel = new Dictionary<Panel, Panel>();

                // Collects only the panels created in this loop; these are the panels whose
                // topologies are rebuilt at the end.
                HashSet<Panel> allCreatedTransverseBulkheadPanelsCombined = new HashSet<Panel>();
                foreach (SurfaceConceptBase sc in transverseSurfacesAtPositionToBeUsedForPanels)
                {
                    // Creates a panel in the cross section with the corresponding 2D panel in the global model as source
                    Panel globalSourcePanel;
                    // Surfaces with no global scantlings panel in the map get no bulkhead panel.
                    if (transverseBulkheadToGlobalModelPanelMap.TryGetValue(sc, out globalSourcePanel))
                    {
                        // The panel is created even for a surface without faces; only the geometry
                        // copy below is skipped.
                        var transverseBulkheadPanel = sc.CreateScantlingsPanel(null, null, null, EnumStrakeDirection.Undefined, false);
                        allCreatedTransverseBulkheadPanelsCombined.Add(transverseBulkheadPanel);
                        globalSurfaceToTransverseBulkheadPanel.Add(globalSourcePanel, transverseBulkheadPanel);

                        // The surface name already equals the global panel name when one existed,
                        // so the bulkhead panel carries the global panel's name.
                        transverseBulkheadPanel.Name = sc.Name;

                        // Only copy if Panel has Geometry
                        if (sc.Surface.Faces.Count > 0)
                        {
                            // The order matters: plates are copied with the limit mappings first,
                            // indexed plate groups are then turned into general plates, and curve
                            // paths are converted to UV paths after that.
                            transverseBulkheadPanel.CopyFrom(globalSourcePanel, null, copyMap);
                            ConvertIndexPlatesToGeneralPlates(transverseBulkheadPanel);
                            GeneralUVPathHelper.ConvertCurvePathsToUVPath(transverseBulkheadPanel);
                            ReducePointsOnCutouts(transverseBulkheadPanel);
                        }
                    }
                }

                // Runs after all bulkhead panels exist, so stiffener copies can look up their
                // panels in globalSurfaceToTransverseBulkheadPanel.
                CreatePanelsAsStiffenersFrom3DModelCommands.CopyPanelsToBeUsedAsStiffenersOnTBHD(
                    trvBhdPart, globalPart, position, surface3DToPanel2DMap, transverseBulkheadToGlobalModelPanelMap,
                    globalSurfaceToTransverseBulkheadPanel);

                var buildTopologyOptions = new BuildTopologyOptions
                {
                    DeleteFailingObjects = true, // Failing objects is assumed to be scantlings
                    UseGeometricalFaceToPlateMapping = true
                };
                // Topologies are rebuilt after stiffeners are copied, so that those copies are in
                // place first; geometrical face-to-plate mapping is used instead of copied
                // indices.
                allCreatedTransverseBulkheadPanelsCombined.UpdateTopologies(buildTopologyOptions);
            }
        }

        /// <summary>
        /// Copies every global object the transverse surfaces at the position depend on, and
        /// returns the copied surface objects and combined surfaces. It also returns a map from
        /// each copy to its global scantlings panel and the plate-limit name mappings.
        /// </summary>
        private static List<SurfaceConceptBase> CreateTransverseGeometry(TransverseBulkheadPart trvBhdPart, GeometryPartConceptModel globalPart,
            LengthParameter position,
            Dictionary<string, List<GeneralPanel3DBase>> surface3DToPanel2DMap,
            out Dictionary<SurfaceConceptBase, Panel> transverseBulkheadToGlobalModelPanelMap, out CopyMapping plateLimitMap)
        {
            List<SurfaceConceptBase> allCopiedTransverseBulkheadSurfaces = new List<SurfaceConceptBase>();
            transverseBulkheadToGlobalModelPanelMap = new Dictionary<SurfaceConceptBase, Panel>();
            // Maps global owner surfaces to their copies, so copied surface objects can be
            // attached to the right owner.
            var ownerMapping = new Dictionary<SurfaceConceptBase, SurfaceConceptBase>();
            plateLimitMap = new CopyMapping();
            // Maps global surface objects to their copies; combined surfaces use it to resolve
            // their targets.
            var copiedSurfaces = new Dictionary<SurfaceConceptBase, SurfaceConceptBase>();

            // A surface qualifies only if it can take scantlings and is transverse at the
            // position; ToArray evaluates the filter once for both uses below.
            var transverseSurfacesAtPositionToBeUsedForPanels = globalPart.Surfaces.Where(s =>
                s.CanAddScantlings() && IsTransverseAtPosition(s, position)).ToArray();

            // Only logs invalid codes; the surfaces are still copied.
            VerifyPositionCodes(transverseSurfacesAtPositionToBeUsedForPanels);
            // Non-surface sources such as points and curves are always kept, and source surfaces
            // only if they are transverse at the position. Sorting by dependency puts owners,
            // points and curves before the objects that reference them, which the owner lookup in
            // CreateSurfaceObject relies on.
            var sortedSources = globalPart.Surfaces.GetAllSources(
                    o => !(o is SurfaceConceptBase surfaceConceptBase) || IsTransverseAtPosition(surfaceConceptBase, position))
                .ToArray()
                .Concat(transverseSurfacesAtPositionToBeUsedForPanels).ToListSortedByDependency();

            // Shared by owner, point and curve copies, so each copy refers to copies made earlier
            // in the sorted order.
            var mapping = new CopyMapping();
            foreach (var sortableObject in sortedSources)
            {
                // The first matching branch wins: owner-limited surface objects, then combined
                // surfaces, then owner surfaces, then points, then curves. Anything else is not
                // copied.
                if (sortableObject is SurfaceObjectConcept soc && soc.Definition is OwnerLimitsSurfaceObjectDefinition)
                {
                    var newSurfaceObject = CreateSurfaceObject(trvBhdPart, surface3DToPanel2DMap, plateLimitMap, ownerMapping,
                         (OwnerLimitsSurfaceObjectDefinition)soc.Definition, soc, position, mapping);

                    if (newSurfaceObject == null)
                    {
                        // A null result means the owner was not copied, so the surface object is
                        // dropped along with its panel mapping.
                        continue;
                    }

                    allCopiedTransverseBulkheadSurfaces.Add(newSurfaceObject);
                    // Add throws if the same source appears twice in the sorted list.
                    copiedSurfaces.Add(soc, newSurfaceObject);
                    if (soc.ScantlingsPanel != null && soc.CanAddScantlings())
                    {
                        transverseBulkheadToGlobalModelPanelMap.Add(newSurfaceObject, soc.ScantlingsPanel as Panel);
                    }

                    // A surface object that is itself an owner is registered, so surface objects
                    // owned by it can be resolved later in the loop.
                    if (!soc.IsOwner)
                    {
                        continue;
                    }

                    ownerMapping.Add(soc, newSurfaceObject);
                }
                else if (sortableObject is SurfaceConceptBase sc && sc.IsCombined())
                {
                    // Its targets must already be in copiedSurfaces, which the dependency order
                    // provides.
                    SurfaceConcept combinedSurfaceInCS = CreateCombinedSurface(trvBhdPart, sc, copiedSurfaces);
                    if (combinedSurfaceInCS != null)
                    {
                        allCopiedTransverseBulkheadSurfaces.Add(combinedSurfaceInCS);
                        if (sc.ScantlingsPanel != null && sc.CanAddScantlings())
                        {
                            transverseBulkheadToGlobalModelPanelMap.Add(combinedSurfaceInCS, sc.ScantlingsPanel as Panel);
                        }
                    }
                }
                else if (sortableObject is SurfaceConceptBase surfaceConceptBase && surfaceConceptBase.IsOwner)
                {
                    // Owner copies are not added to the returned list, so they get no scantlings
                    // panel and are not passed to BuildAllGeometry.
                    SurfaceConceptBase surfaceConceptNew = surfaceConceptBase.CreateCopy(trvBhdPart, null, mapping);

                    mapping.AddNewMapping(surfaceConceptBase, surfaceConceptNew);
                    ownerMapping.Add(surfaceConceptBase, surfaceConceptNew);
                }
                else if (sortableObject is PointConcept pointConcept)
                {
                    // The point is created by name, then its properties are copied under an
                    // initialization scope before it is registered in the mapping.
                    var newPointConcept = trvBhdPart.CreatePointConcept(pointConcept.Name);

                    using (new InitializationScope())
                    {
                        newPointConcept.CopyFrom(pointConcept, null, mapping);
                    }

                    mapping.AddNewMapping(pointConcept, newPointConcept);
                } else if (sortableObject is CurveConcept curveConcept)
                {
                    CurveConcept curveConceptCopy = curveConcept.CreateCopy(trvBhdPart, null, mapping, null);
                    mapping.AddNewMapping(curveConcept, curveConceptCopy);
                }
            }

            // Geometry is built only after every object is copied, so relations between copies can
            // be resolved.
            trvBhdPart.BuildAllGeometry(allCopiedTransverseBulkheadSurfaces, GeometryAsyncService.Service);

            trvBhdPart.OnGeometryChanged();
            return allCopiedTransverseBulkheadSurfaces;
        }

        /// <summary>
        /// Logs one error for each surface whose position code is not allowed for transverse
        /// bulkheads, and one for each surface whose level-2 code is not UNDEFINED. A single
        /// surface can produce both messages.
        /// </summary>
        private static void VerifyPositionCodes(SurfaceConceptBase[] transverseSurfacesAtPositionToBeUsedForPanels)
        {
            foreach (var surfaceConcept in transverseSurfacesAtPositionToBeUsedForPanels)
            {
                if (!EnumsTypeFunctions.IsValidTransverseBulkheadPositionCode(surfaceConcept.FunctionType))
                {
                    LogService.ErrorMessage(Constants.LogServiceModellingCategory,
                        "Position code not allowed for transverse Bulkhead calculations detected: " + surfaceConcept.FunctionType.ToName(), true);
                }
                if (surfaceConcept.FunctionTypeLevel2 != EnumSurfaceFunctionTypeLevel2.UNDEFINED)
                {
                    LogService.ErrorMessage(Constants.LogServiceModellingCategory,
                        "Girder code not allowed for transverse Bulkhead calculations detected: " + surfaceConcept.FunctionTypeLevel2.ToName(), true);
                }
            }
        }

        /// <summary>
        /// Recreates a global surface object on the copied owner, with its limits remapped onto the
        /// bulkhead. It returns null when the owner has no copy.
        /// </summary>
        private static SurfaceObjectConcept CreateSurfaceObject(TransverseBulkheadPart trvBhdPart, Dictionary<string, List<GeneralPanel3DBase>> surface3DToPanel2DMap,
            ICopyMappings plateLimitMap,
            Dictionary<SurfaceConceptBase, SurfaceConceptBase> ownerMapping,
            OwnerLimitsSurfaceObjectDefinition ownerLimitDefinition, SurfaceConceptBase surfaceConcept, LengthParameter position, ICopyMappings copyMap)
        {
            SurfaceConceptBase ownerSurfaceConcept;
            if (!ownerMapping.TryGetValue(ownerLimitDefinition.Owner, out ownerSurfaceConcept))
            {
                return null;
            }

            // The side derived from the global surface's bounding box is used to skip intersection
            // panels that lie on a different side.
            EnumSymmetry symmetry = surfaceConcept.Surface.BoundingBox.GetSymmetryForMappingOfGeneralPanel3d();
            List<SurfaceObjectLimitData> surfaceObjectLimitData = MapGlobalSurfaceLimitToTrvBhdPartSurfaceLimit(
                ownerLimitDefinition.SurfaceLimits.ToList(), surface3DToPanel2DMap,
                symmetry, trvBhdPart, position, copyMap,
                out Dictionary<int, List<int>> limitIndexMap);

            // The name prefers the global scantlings panel's name, which later also becomes the
            // bulkhead panel's name.
            string scriptableName = surfaceConcept.ScantlingsPanel != null
                ? surfaceConcept.ScantlingsPanel.Name
                : surfaceConcept.Name;

            var newSurfaceObject = CreateSurfaceObjectCommand.Create(trvBhdPart, scriptableName, ownerSurfaceConcept, surfaceObjectLimitData);
            newSurfaceObject.CopyBasePropertiesFrom(surfaceConcept, null);

            // Plate-limit name mappings are recorded only for surface objects that are neither
            // owners nor reference surfaces.
            if (!surfaceConcept.IsOwner && !surfaceConcept.IsReferenceSurface)
            {
                MapSurfaceLimitsToPlateLimits(ownerLimitDefinition, newSurfaceObject.Definition as OwnerLimitsSurfaceObjectDefinition,
                    limitIndexMap, plateLimitMap);
            }

            return newSurfaceObject;
        }

        /// <summary>
        /// Returns null if the global surface is not combined. Targets without a copy are dropped,
        /// so the new combined surface may have fewer targets than the original, or none.
        /// </summary>
        private static SurfaceConcept CreateCombinedSurface(TransverseBulkheadPart trvBhdPart, SurfaceConceptBase surfaceConceptGlobalModel, Dictionary<SurfaceConceptBase, SurfaceConceptBase> surfaceToSurfaceMap)
        {
            List<SurfaceConceptBase> targets;
            if (!surfaceConceptGlobalModel.IsCombined(out targets))
            {
                return null;
            }

            var copiedTargets = new List<SurfaceConceptBase>();
            foreach (var target in targets)
            {
                if (surfaceToSurfaceMap.TryGetValue(target, out var copiedTarget))
                {
                    copiedTargets.Add(copiedTarget);
                }
            }

            string scriptableName = surfaceConceptGlobalModel.ScantlingsPanel != null
                ? surfaceConceptGlobalModel.ScantlingsPanel.Name
                : surfaceConceptGlobalModel.Name;

            var newSurfaceObject = CreateCombinedSurfaceCommand.Create(trvBhdPart, scriptableName, copiedTargets);

            newSurfaceObject.CopyBasePropertiesFrom(surfaceConceptGlobalModel, null);

            return newSurfaceObject;
        }

        /// <summary>
        /// Example: if global limit 0 became new limits 2 and 3, a one-to-many mapping from limit 0
        /// to both is added. If limit 1 became only new limit 4, each of limit 1's names maps to
        /// limit 4's name. A limit that produced nothing adds no mapping.
        /// </summary>
        private static void MapSurfaceLimitsToPlateLimits(OwnerLimitsSurfaceObjectDefinition ownerLimitDefinition,
            OwnerLimitsSurfaceObjectDefinition definition, Dictionary<int, List<int>> limitIndexMap,
            ICopyMappings plateLimitMap)
        {
            if (ownerLimitDefinition == null || definition == null || plateLimitMap == null)
            {
                return;
            }

            for (int i = 0; i < ownerLimitDefinition.SurfaceLimits.Count; i++)
            {
                // limitIndexMap has an entry for every index i, because it was filled from the
                // same SurfaceLimits list.
                if (limitIndexMap[i].Count > 1)
                {
                    plateLimitMap.AddNewOneToManyMapping(
                        ownerLimitDefinition.SurfaceLimits[i],
                        limitIndexMap[i].Select(j => definition.SurfaceLimits[j]).ToList());
                }
                else if (limitIndexMap[i].Count > 0)
                {
                    var newLimitName = definition.SurfaceLimits[limitIndexMap[i].First()].GetLimitName();
                    foreach (var oldLimitName in ownerLimitDefinition.SurfaceLimits[i].GetAllLimitNames())
                    {
                        plateLimitMap.AddNewMapping(oldLimitName, newLimitName);
                    }
                }
            }
        }

        #region Surface object limits
        /// <summary>
        /// Converts each global limit into zero or more bulkhead limit data entries.
        /// limitIndexMap[i] records the running indices of the entries made from global limit i, so
        /// plate-limit names can be mapped afterwards.
        /// </summary>
        private static List<SurfaceObjectLimitData> MapGlobalSurfaceLimitToTrvBhdPartSurfaceLimit(
            List<SurfaceLimitConcept> surfaceLimitsGlobalModel,
            Dictionary<string, List<GeneralPanel3DBase>> surface3DToPanel2DMap,
            EnumSymmetry symmetry,
            TransverseBulkheadPart bulkheadPart,
            LengthParameter position,
            ICopyMappings geometryCopyMap,
            out Dictionary<int, List<int>> limitIndexMap)
        {
            List<SurfaceObjectLimitData> surfaceObjectLimitsTrvBhd = new List<SurfaceObjectLimitData>();

            limitIndexMap = new Dictionary<int, List<int>>();
            // Unless the limiting surface is a sub-surface, a given 3D panel becomes a limit at
            // most once across all of this object's limits.
            HashSet<GeneralPanel3DBase> limitedGeneralPanel3Ds = new HashSet<GeneralPanel3DBase>();

            var limitIndex = 0;
            for (int i = 0; i < surfaceLimitsGlobalModel.Count; i++)
            {
                SurfaceLimitConcept surfaceObjectLimit = surfaceLimitsGlobalModel[i];
                limitIndexMap[i] = new List<int>();

                // Limits without intersection curves produce no entries, leaving limitIndexMap[i]
                // empty.
                if (surfaceObjectLimit.SurfaceLimit != null && surfaceObjectLimit.SurfaceLimit.IntersectionCurves.Count > 0)
                {
                    // We have intersections curves.
                    // These curves had SurfaceConcept as target in the global model. Map these as targets instead.
                    if (surfaceObjectLimit.Surface.HasValue && surface3DToPanel2DMap.TryGetValue(surfaceObjectLimit.Surface.Value.ScriptableName, out var generalPanel3DBases))
                    {
                        // This surface was created by the algorithm that create cross section as target:
                        foreach (GeneralPanel3DBase generalPanel3DBase in generalPanel3DBases)
                        {
                            // One global limit can yield several entries, one for each matching
                            // panel.
                            if (CanUseGeneralPanel3DAsSurfaceObjectLimit(generalPanel3DBase, surfaceObjectLimit.Surface.Value, symmetry))
                            {
                                bool isSubSurface = IsSubSurface(surfaceObjectLimit.Surface.Value, surface3DToPanel2DMap);

                                // If general panel has already been added and it is not a sub surface, add new limits to surface limits.
                                // Sub surfaces will get their own copy of the surface limits, since normals and other functionality
                                // in Blueprint needs to be intact.
                                if (!limitedGeneralPanel3Ds.Contains(generalPanel3DBase) || isSubSurface)
                                {
                                    limitedGeneralPanel3Ds.Add(generalPanel3DBase);

                                    // Inside or Outside may be flipped if the panel's orientation
                                    // opposes the global surface's.
                                    var limitRestrictionOnGeneralPanel3D = GetLimitRestrictionOnGeneralPanel3D(surfaceObjectLimit, generalPanel3DBase, position);

                                    var surfaceObjectLimitData = new SurfaceObjectLimitData(generalPanel3DBase,
                                        limitRestrictionOnGeneralPanel3D, surfaceObjectLimit.RestrictionPlane.ToEnumCoordinate());

                                    if (isSubSurface)
                                    {
                                        // The box is reset so the first curve defines it; only X
                                        // is widened, by 1 on each side. Example: curves spanning
                                        // X 10 to 10 give a box from X 9 to 11.
                                        surfaceObjectLimitData.BoundingBox = new BoundingBox();
                                        surfaceObjectLimitData.BoundingBox.Reset();
                                        foreach (Curve curve in surfaceObjectLimit.SurfaceLimit.IntersectionCurves)
                                        {
                                            Point3D minSpaceFrame = curve.BoundingBox.MinPoint;
                                            Point3D maxSpaceFrame = curve.BoundingBox.MaxPoint;
                                            // Adding an offset so that the intersection curves will not intersect the other surface
                                            surfaceObjectLimitData.BoundingBox.Update(minSpaceFrame.X - 1, minSpaceFrame.Y, minSpaceFrame.Z);
                                            surfaceObjectLimitData.BoundingBox.Update(maxSpaceFrame.X + 1, maxSpaceFrame.Y, maxSpaceFrame.Z);
                                        }
                                    }

                                    surfaceObjectLimitsTrvBhd.Add(surfaceObjectLimitData);
                                    limitIndexMap[i].Add(limitIndex++);
                                }
                            }
                        }
                    }
                    else if (surfaceObjectLimit.Surface.HasValue)
                    {
                        // The limiting surface has no intersection panel at the position, so each
                        // intersection curve becomes a non-relational free-edge curve. Two curves
                        // give two entries.
                        foreach (var curve in surfaceObjectLimit.SurfaceLimit.IntersectionCurves)
                        {
                            var curveConcept = bulkheadPart.CreateCurveConceptNonRelational(surfaceObjectLimit.Surface.Value.Name + " Free-edge limit");
                            curveConcept.CurvePoints.AddRange(curve.CurvePoints.Select(cp => new CurvePointNonRelational(cp)));
                            curveConcept.BuildGeometry();

                            var surfaceObjectLimitData = new SurfaceObjectLimitData(curveConcept);
                            surfaceObjectLimitsTrvBhd.Add(surfaceObjectLimitData);
                            limitIndexMap[i].Add(limitIndex++);
                        }
                    }
                    else if (surfaceObjectLimit.RestrictionPlane != EnumIntersectPlane.Undefined && surfaceObjectLimit.Value != null)
                    {
                        // Data was a value only, so use the original value from the global model.
                        var value = surfaceObjectLimit.Value.ToString();

                        bool isDirectional = false;
                        EnumCoordinate enumCoordinate = EnumCoordinate.Undefined;

                        switch (surfaceObjectLimit.RestrictionPlane)
                        {
                            case EnumIntersectPlane.X:
                                enumCoordinate = EnumCoordinate.X;
                                isDirectional = true;
                                break;
                            case EnumIntersectPlane.Y:
                                enumCoordinate = EnumCoordinate.Y;
                                isDirectional = true;
                                break;
                            case EnumIntersectPlane.Z:
                                enumCoordinate = EnumCoordinate.Z;
                                isDirectional = true;
                                break;
                            case EnumIntersectPlane.AxialNormalPlane:
                                break;
                            case EnumIntersectPlane.RadialNormalPlane:
                                break;
                        }

                        if (isDirectional)
                        {
                            SurfaceObjectLimitData surfaceObjectLimitData = new SurfaceObjectLimitData(value, surfaceObjectLimit.Restriction, enumCoordinate);
                            surfaceObjectLimitsTrvBhd.Add(surfaceObjectLimitData);
                            limitIndexMap[i].Add(limitIndex++);
                        }
                    }
                    else if (surfaceObjectLimit.Curve.HasValue)
                    {
                        CurveConcept curveConcept = null;
                        // The curve must already have been copied into the geometry map; otherwise
                        // a warning is logged and no entry is added.
                        if (!geometryCopyMap.TryGetCopy(surfaceObjectLimit.Curve.Value, out curveConcept))
                        {
                            LogService.Warning(Constants.LogServiceModellingCategory, "Not able to create free-edge curve limit.\nCurve: " + surfaceObjectLimit.Curve.Value.ScriptableName, null, true, false);
                        }
                        else
                        {
                            var surfaceObjectLimitData = new SurfaceObjectLimitData(curveConcept);
                            surfaceObjectLimitsTrvBhd.Add(surfaceObjectLimitData);
                            limitIndexMap[i].Add(limitIndex++);
                        }
                    }
                }
            }

            return surfaceObjectLimitsTrvBhd;
        }

        /// <summary>
        /// True when one of the surface's combined targets is itself a combined surface that has
        /// intersection panels, and another of that target's parts, other than this surface, also
        /// has intersection panels.
        /// </summary>
        private static bool IsSubSurface(SurfaceConceptBase surface, Dictionary<string, List<GeneralPanel3DBase>> surface3DToPanel2DMap)
        {
            foreach (var target in surface.GetCombinedTargets())
            {
                if (target.IsCombined(out List<SurfaceConceptBase> combinedTargets) && surface3DToPanel2DMap.ContainsKey(target.ScriptableName))
                {
                    if (combinedTargets.Any(s => s != surface && surface3DToPanel2DMap.ContainsKey(s.ScriptableName)))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        // GeneralPanel3DBase geometry was created from globalModel.Surface with matching symmetry mapping
        private static bool CanUseGeneralPanel3DAsSurfaceObjectLimit(GeneralPanel3DBase generalPanel3DBase, SurfaceConceptBase globalModelSurface, EnumSymmetry symmetry)
        {
            // If either symmetry is undefined, the side check passes; otherwise the panel's side
            // must match the global surface's side.
            if (symmetry != EnumSymmetry.Undefined)
            {
                EnumSymmetry symmetryForPanel =
                    generalPanel3DBase.Surface.BoundingBox.GetSymmetryForMappingOfGeneralPanel3d();

                // Panel create is CL - PS and the global model is AL
                if (symmetryForPanel != EnumSymmetry.Undefined && symmetryForPanel != symmetry)
                {
                    return false;
                }
            }

            var globalModelSurfaceBb = globalModelSurface.BoundingBox;
            // The panel must also overlap or touch the global surface's bounding box within the
            // snap tolerance.
            bool isOverlapping = globalModelSurfaceBb.IsOverlappingOrTouching(generalPanel3DBase.BoundingBox, Tolerance.Snap);
            return isOverlapping;
        }

        /// <summary>
        /// Gets correct restriction when having a non-relational surface and an offset value, by checking if the outside normals are facing the same direction
        /// </summary>
        private static GeometryRestrictions GetLimitRestrictionOnGeneralPanel3D(SurfaceLimitConcept surfaceObjectLimit, GeneralPanel3DBase generalPanel3DBase, LengthParameter position)
        {
            // The restriction is returned unchanged unless the limit has a surface and is Inside
            // or Outside.
            GeometryRestrictions limitRestrictionOnGeneralPanel3D =surfaceObjectLimit.Restriction;
            if (surfaceObjectLimit.Surface.HasValue)
            {
               
                    if (limitRestrictionOnGeneralPanel3D == GeometryRestrictions.Outside ||
                        limitRestrictionOnGeneralPanel3D == GeometryRestrictions.Inside)
                    {
                        double angleBetweenNormals =
                            Vector3D.AngleBetween(surfaceObjectLimit.Surface.Value.Surface.Outside, generalPanel3DBase.Surface.Outside);
                        // Only when the outside vectors differ by more than 1, in the same angle
                        // units as the 90 test below, are local normals sampled.
                        if (angleBetweenNormals > 1)
                        {
                            // Cuts the limiting surface with the plane X = position, computing
                            // surface normals so the curve can report them.
                            ListFaceIntersectEntry listFaceIntersectEntry = surfaceObjectLimit.Surface.Value.Surface.IntersectPlane(Curve.CreateIntersectionCurve(), new PlaneObject(EnumCoordinate.X, position.ValueInMeter), null, null,
                                new SurfaceIntersectionOptions
                                {
                                    NumberOfInternalFacePoints = 5,
                                    ReturnExistingCurvesIfPossible = false, ComputeSurfaceNormals = true
                                });
                            // Curve segments are created before sampling the parameter 0.5 point.
                            listFaceIntersectEntry.Curve.CreateCurveSegments();
                            Point3D atT = listFaceIntersectEntry.Curve.GetPointAtT(0.5);
                            Vector3D surfaceNormal1 = listFaceIntersectEntry.Curve.GetSurfaceNormal(atT);
                            Vector3D surfaceNormal2 = generalPanel3DBase.Surface.GetSurfaceNormal(atT);
                            // Opposing normals at the curve midpoint mean the sides are swapped,
                            // so Outside becomes Inside and Inside becomes Outside.
                            if(Vector3D.AngleBetween(surfaceNormal1, surfaceNormal2)>90)
                            {
                               limitRestrictionOnGeneralPanel3D = (limitRestrictionOnGeneralPanel3D == GeometryRestrictions.Outside) ? GeometryRestrictions.Inside : GeometryRestrictions.Outside;
                            }
                        }
                    }
                
            }

            return limitRestrictionOnGeneralPanel3D;
        }
       
        #endregion

        #region Utils
        /// <summary>
        /// Example: at a position of 45.0 m, a box spanning X 44.95 to 44.97 has an extent of 0.02,
        /// and its minimum X is 0.05 from the position, so it counts; a minimum X of 45.2 would
        /// not.
        /// </summary>
        private static bool IsTransverseAtPosition(ISurfaceConcept surfaceConcept, LengthParameter position)
        {
            var bb = surfaceConcept.Surface.GetBoundingBox();
            if (IsTransverse(bb))
            {
                if (Math.Abs(bb.MinPoint.X - position.ValueInMeter) < 0.1)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Flat in X means the bounding box's X extent is under 0.1, in the box's units.
        /// </summary>
        public static bool IsTransverse(BoundingBox boundingBox)
        {
            return Math.Abs(boundingBox.MinPoint.X - boundingBox.MaxPoint.X) < 0.1;
        }

        /// <summary>
        /// Replaces the panel's plate groups with one general plate group. Each plate that was in
        /// an indexed-face group is recreated as a general plate with the same name, properties,
        /// faces, seams and limits.
        /// </summary>
        private static void ConvertIndexPlatesToGeneralPlates(Panel panel)
        {
            Plate[] plates = panel?.PlateGroups
                .OfType<PlateGroupIndexedFace>()
                .SelectMany(pg => pg.Plates).ToArray(); //ToArray is mandatory, otherwise content will be deleted in the clear function

            // A null panel, or one without indexed-face plates, is left as it is.
            if (plates == null || !plates.Any()) return;

            // This clears every plate group, not only the indexed ones.
            panel.PlateGroups.Clear();

            GeneralPlateGroup generalPlateGroup = panel.CreateGeneralPlateGroup("GeneralPlateGroup");
            var createGeneralPlateHelper = new CreateGeneralPlateGroupHelper(panel, false);

            List<PlateSeamLimit> seamNames = null;
            List<string> limitNames = null;

            foreach (Plate plate in plates)
            {
                // Seam and limit names are derived from each plate's faces; the out variables are
                // overwritten on each pass.
                createGeneralPlateHelper.GetSeamsAndLimitsInFaceGroup(plate.Faces, out seamNames, out limitNames, false);

                GeneralPlate generalPlate = generalPlateGroup.CreateGeneralPlate(plate.Name);
                generalPlate.CopyProperties(plate, null);

                generalPlate.SeamNames.AddRange(seamNames);
                generalPlate.LimitNames.AddRange(limitNames);

                generalPlate.Faces.AddRange(plate.Faces);
            }
        }

        private static void ReducePointsOnCutouts(Panel panel)
        {
        }
        #endregion
    }
}
