/*
 * Builds the objects of a cross-section part at one longitudinal position from the 3D-model
 * objects found there, and returns the surfaces created. The main loop takes the source objects in
 * dependency order. Points, curves and plain surfaces are copied. Owner-limited surface objects
 * and combined surfaces are rebuilt from objects already created for the part. State grows as the
 * loop runs: a copy mapping used by every later copy, a map of rebuilt surface objects, and a map
 * of owner copies. An owner must therefore come before the objects that use it. Each source
 * surface limit is translated into limits on this part's 2D panels, free-edge curves, coordinate
 * values or curve copies, and an index map ties every source limit to the limits it produced.
 * Geometry is built once, after every object exists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.Commands;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Extensions;
using GALDALOR.Commons.SurfaceGeometry.Services;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;

namespace GALDALOR.Nauticus.CrossSection.Plugin.Helpers
{
    /// <summary>
    /// Holds no state: every map lives in locals or out parameters of a single call.
    /// </summary>
    public static class CreatePanelsFrom3DModelHelper
    {
        /// <summary>
        /// The returned list holds rebuilt surface objects, combined surfaces and plain surface
        /// copies. Points, curves and owners copied only for reference are not in it. The out map
        /// pairs each returned surface that allows scantlings with its source's scantlings panel
        /// cast to Panel, so a value is null when that panel is not a Panel. plateLimitMap receives
        /// the limit mappings of rebuilt surface objects that are neither owners nor reference
        /// surfaces.
        /// </summary>
        public static List<SurfaceConceptBase> CreateSurfaceConceptsForCSPart(CrossSectionPart trvBhdPart,
            LengthParameter position, IEnumerable<ISortableObject> transverseGeometryObjectsAtPosition,
            Dictionary<string, List<GeneralPanel3DBase>> surface3DToPanel2DMap,
            out Dictionary<SurfaceConceptBase, Panel> transverseBulkheadToGlobalModelPanelMap, out CopyMapping plateLimitMap)
        {
            var objsCreated = new List<SurfaceConceptBase>();
            plateLimitMap = new CopyMapping();
            // Maps source owners to their part copies; CreateSurfaceObject looks up the new owner
            // here.
            var bhdSurfaceMap = new Dictionary<SurfaceConceptBase, SurfaceConceptBase>();
            // Maps each source owner-limited surface object to its rebuilt copy. It blocks
            // rebuilding the same source twice in the first branch and supplies the pieces for
            // combined surfaces.
            var surfaceMap = new Dictionary<SurfaceConceptBase, SurfaceConceptBase>();
            transverseBulkheadToGlobalModelPanelMap = new Dictionary<SurfaceConceptBase, Panel>();

            // Dependency order puts owners, points and curves ahead of the objects that refer to
            // them. Without it, owner lookups fail and those surface objects are silently dropped.
            var listOfTransverseCurvesSortedByDependency =
                transverseGeometryObjectsAtPosition.ToListSortedByDependency();
            // Every copy and rebuild is recorded here and passed to later copies, so references
            // can resolve to objects already created for the part. It also serves as the source of
            // curve copies for curve limits.
            var ownerMapping = new CopyMapping();
            foreach (var tObj in listOfTransverseCurvesSortedByDependency)
            {
                // Owner-limited surface objects are rebuilt, not copied, because their owner and
                // limits must point at this part's objects.
                if (tObj is SurfaceObjectConcept surfaceObject 
                    && surfaceObject.Definition is OwnerLimitsSurfaceObjectDefinition ownerLimitDefinition
                    && !surfaceMap.ContainsKey(surfaceObject))
                {
                    var createdSurfaceObject = CreateSurfaceObject(trvBhdPart, surface3DToPanel2DMap, plateLimitMap, bhdSurfaceMap, ownerLimitDefinition, surfaceObject, position, ownerMapping);
                    // Null means the owner had no copy yet; the source is then skipped and enters
                    // no map.
                    if (createdSurfaceObject != null)
                    {
                        objsCreated.Add(createdSurfaceObject);
                        surfaceMap.Add(surfaceObject, createdSurfaceObject);

                        // Only surfaces that have a scantlings panel and allow scantlings get an
                        // entry in the panel map.
                        if (surfaceObject.ScantlingsPanel != null && surfaceObject.CanAddScantlings())
                        {
                            transverseBulkheadToGlobalModelPanelMap.Add(createdSurfaceObject, surfaceObject.ScantlingsPanel as Panel);
                        }

                        // Owners rebuilt here are registered so later surface objects that they
                        // own can find them.
                        if (surfaceObject.IsOwner)
                        {
                            bhdSurfaceMap.Add(surfaceObject, createdSurfaceObject);
                        }
                    }
                }
                else if (tObj is SurfaceConceptBase combinedSurfaceObject && combinedSurfaceObject.IsCombined())
                {
                    // Built only from pieces already in surfaceMap; pieces not rebuilt earlier are
                    // left out.
                    var createdCombinedSurface = CreateCombinedSurface(trvBhdPart, combinedSurfaceObject, surfaceMap);
                    if (createdCombinedSurface != null)
                    {
                        objsCreated.Add(createdCombinedSurface);

                        if (combinedSurfaceObject.ScantlingsPanel != null && combinedSurfaceObject.CanAddScantlings())
                        {
                            transverseBulkheadToGlobalModelPanelMap.Add(createdCombinedSurface, combinedSurfaceObject.ScantlingsPanel as Panel);
                        }
                    }
                }
                else if (tObj is SurfaceConceptBase surfaceObjectToCopy && surfaceObjectToCopy.IsOwner)
                {
                    // Other owners are copied only so later objects can refer to them. They are
                    // mapped but not returned, get no scantlings entry and are not passed to
                    // BuildAllGeometry.
                    var transverseBulkheadObject = surfaceObjectToCopy.CreateCopy(trvBhdPart, null, ownerMapping);
                    ownerMapping.AddNewMapping(surfaceObjectToCopy, transverseBulkheadObject);

                    bhdSurfaceMap.Add(surfaceObjectToCopy, transverseBulkheadObject);
                }
                else if (tObj is SurfaceConceptBase surfaceConcept)
                {
                    // Any remaining surface is copied as is and returned.
                    var createdCopy = surfaceConcept.CreateCopy(trvBhdPart, null, ownerMapping);
                    ownerMapping.AddNewMapping(surfaceConcept, createdCopy);

                    objsCreated.Add(createdCopy);
                    if (surfaceConcept.ScantlingsPanel != null && surfaceConcept.CanAddScantlings())
                    {
                        transverseBulkheadToGlobalModelPanelMap.Add(createdCopy, surfaceConcept.ScantlingsPanel as Panel);
                    }
                }
                else if (tObj is PointConcept sourcePoint)
                {
                    // The point is created by name and filled by CopyFrom inside an initialization
                    // scope; the mapping is recorded only after that scope is disposed.
                    var newPoint = trvBhdPart.CreatePointConcept(sourcePoint.Name);
                    using (new InitializationScope(false, false))
                    {
                        newPoint.CopyFrom(sourcePoint, null, ownerMapping);
                    }

                    ownerMapping.AddNewMapping(sourcePoint, newPoint);
                }
                else if (tObj is CurveConcept curveConcept)
                {
                    // Curves are only mapped, so later objects and curve limits can resolve to the
                    // copy.
                    var createdCurveConcept = curveConcept.CreateCopy(trvBhdPart, null, ownerMapping, "");
                    ownerMapping.AddNewMapping(curveConcept, createdCurveConcept);
                }
            }

            // Runs once on the returned objects, after all references exist, and a single
            // geometry-changed notice follows.
            trvBhdPart.BuildAllGeometry(objsCreated, GeometryAsyncService.Service);
            trvBhdPart.OnGeometryChanged();

            return objsCreated;
        }

        /// <summary>
        /// The parameter named ownerMapping is the owner-copy map from the caller, not the copy
        /// mapping; copyMap is the copy mapping. Returns null when the owner has no copy. The name
        /// comes from the scantlings panel if there is one, otherwise from the source.
        /// </summary>
        private static SurfaceObjectConcept CreateSurfaceObject(CrossSectionPart trvBhdPart, Dictionary<string, List<GeneralPanel3DBase>> surface3DToPanel2DMap, 
            ICopyMappings plateLimitMap, Dictionary<SurfaceConceptBase, SurfaceConceptBase> ownerMapping, OwnerLimitsSurfaceObjectDefinition ownerLimitDefinition, 
            SurfaceConceptBase surfaceConcept,
            LengthParameter position, ICopyMappings copyMap)
        {
            if (!ownerMapping.TryGetValue(ownerLimitDefinition.Owner, out var newOwner))
            {
                return null;
            }

            // The source surface's symmetry later rejects candidate panels whose own symmetry
            // differs.
            var symmetry = surfaceConcept.Surface.BoundingBox.GetSymmetryForMappingOfGeneralPanel3d();
            // limitIndexMap links each source limit index to the indexes of the limits produced in
            // bhdSurfaceLimits.
            var bhdSurfaceLimits = MapGlobalSurfaceLimitToTrvBhdPartSurfaceLimit(ownerLimitDefinition.SurfaceLimits.ToList(), surface3DToPanel2DMap, symmetry, trvBhdPart, position, copyMap, out var limitIndexMap);
            var surfaceName = surfaceConcept.ScantlingsPanel != null ? surfaceConcept.ScantlingsPanel.Name : surfaceConcept.Name;
            var newSurfaceObject = CreateSurfaceObjectCommand.Create(trvBhdPart, surfaceName, newOwner, bhdSurfaceLimits);
            newSurfaceObject.CopyBasePropertiesFrom(surfaceConcept, null);

            if (!surfaceConcept.IsOwner && !surfaceConcept.IsReferenceSurface)
            {
                // Owners and reference surfaces get no plate-limit mappings.
                MapSurfaceLimitsToPlateLimits(ownerLimitDefinition, newSurfaceObject.Definition as OwnerLimitsSurfaceObjectDefinition, limitIndexMap, plateLimitMap);
            }

            return newSurfaceObject;
        }

        /// <summary>
        /// Returns null when the source is not combined. Targets missing from the map are dropped,
        /// so the combined surface may have fewer pieces than its source. CopyBasePropertiesFrom is
        /// skipped when the command returns null.
        /// </summary>
        public static SurfaceConcept CreateCombinedSurface(CrossSectionPart trvBhdPart, SurfaceConceptBase surfaceConceptGlobalModel,
            Dictionary<SurfaceConceptBase, SurfaceConceptBase> surfaceToSurfaceMap)
        {
            List<SurfaceConceptBase> combinedTargets;
            if (!surfaceConceptGlobalModel.IsCombined(out combinedTargets))
            {
                return null;
            }

            var localSurfaces = new List<SurfaceConceptBase>();

            foreach (var surfaceToCombine in combinedTargets)
            {
                SurfaceConceptBase localSurface;

                if (surfaceToSurfaceMap.TryGetValue(surfaceToCombine, out localSurface))
                {
                    localSurfaces.Add(localSurface);
                }
            }

            var surfaceName = surfaceConceptGlobalModel.ScantlingsPanel != null
                ? surfaceConceptGlobalModel.ScantlingsPanel.Name
                : surfaceConceptGlobalModel.Name;
            var combinedSurface = CreateCombinedSurfaceCommand.Create(trvBhdPart, surfaceName, localSurfaces);
            combinedSurface?.CopyBasePropertiesFrom(surfaceConceptGlobalModel, null);
            return combinedSurface;
        }

        /// <summary>
        /// For each source limit index: several produced limits give a one-to-many mapping of limit
        /// objects; exactly one gives a name-to-name mapping; none adds nothing. For example, index
        /// map {0:[0,1], 1:[2]} maps source limit 0 to new limits 0 and 1, and maps the name of
        /// source limit 1 to the name of new limit 2. Every index must have an entry, which the
        /// limit-mapping method ensures.
        /// </summary>
        private static void MapSurfaceLimitsToPlateLimits(OwnerLimitsSurfaceObjectDefinition ownerLimitDefinition,
            OwnerLimitsSurfaceObjectDefinition definition, Dictionary<int, List<int>> limitIndexMap, ICopyMappings plateLimitMap)
        {
            if (ownerLimitDefinition == null || definition == null || plateLimitMap == null)
            {
                return;
            }

            for (int i = 0; i < ownerLimitDefinition.SurfaceLimits.Count; i++)
            {
                if (limitIndexMap[i].Count > 1)
                {
                    plateLimitMap.AddNewOneToManyMapping(ownerLimitDefinition.SurfaceLimits[i],
                        limitIndexMap[i].Select(j => definition.SurfaceLimits[j]).ToList());
                }
                else if (limitIndexMap[i].Count > 0)
                {
                    plateLimitMap.AddNewMapping(ownerLimitDefinition.SurfaceLimits[i].GetLimitName(),
                        definition.SurfaceLimits[limitIndexMap[i].First()].GetLimitName());
                }
            }
        }

        /// <summary>
        /// Source limits are handled in order. Candidates are tried in this priority: a surface
        /// with mapped 2D panels, a surface without them, a coordinate-plane value, then a curve.
        /// limitDataIndex runs across all source limits, so the values in limitIndexMap are
        /// positions in the returned list.
        /// </summary>
        private static List<SurfaceObjectLimitData> MapGlobalSurfaceLimitToTrvBhdPartSurfaceLimit(
            List<SurfaceLimitConcept> surfaceLimitsGlobalModel,
            Dictionary<string, List<GeneralPanel3DBase>> surface3DToPanel2DMap, EnumSymmetry symmetry,
            CrossSectionPart bulkheadPart, LengthParameter position, ICopyMappings geometryCopyMap,
            out Dictionary<int, List<int>> limitIndexMap)
        {

            var limitsTrvBhd = new List<SurfaceObjectLimitData>();
            limitIndexMap = new Dictionary<int, List<int>>();
            // A 3D panel becomes a limit only once across all source limits, unless the limiting
            // surface is a sub-surface. If two limits lie on surfaces that both map to panel P,
            // only the first yields a limit.
            var surface3DRemembered = new HashSet<GeneralPanel3DBase>();
            var limitDataIndex = 0;

            for (var i = 0; i < surfaceLimitsGlobalModel.Count; i++)
            {
                var surfaceLimit = surfaceLimitsGlobalModel[i];
                // Every index gets an entry, even one that produces no limit.
                limitIndexMap[i] = new List<int>();
                // Limits with no intersection curves produce nothing, and their index entry stays
                // empty.
                if (surfaceLimit.SurfaceLimit != null && surfaceLimit.SurfaceLimit.IntersectionCurves.Count > 0)
                {
                    if (surfaceLimit.Surface.HasValue &&
                        surface3DToPanel2DMap.TryGetValue(surfaceLimit.Surface.Value.ScriptableName,
                            out var generalPanel3DBaseListToUseAsLimit))
                    {
                        foreach (var generalPanel3DBase in generalPanel3DBaseListToUseAsLimit)
                        {
                            if (!CanUseGeneralPanel3DAsSurfaceObjectLimit(generalPanel3DBase, surfaceLimit.Surface.Value,
                                symmetry))
                            {
                                continue;
                            }

                            var isSubSurface = IsSubSurface(surfaceLimit.Surface.Value, surface3DToPanel2DMap);
                            if (!surface3DRemembered.Contains(generalPanel3DBase) || isSubSurface)
                            {
                                surface3DRemembered.Add(generalPanel3DBase);
                                var limitRestricition =
                                    GetLimitRestrictionOnGeneralPanel3D(surfaceLimit, generalPanel3DBase, position);
                                var limitData = new SurfaceObjectLimitData(generalPanel3DBase,
                                    limitRestricition, surfaceLimit.RestrictionPlane.ToEnumCoordinate());
                                if (isSubSurface)
                                {
                                    // For sub-surfaces the limit is confined to a box around all
                                    // intersection curves, padded by 1 at each X end with Y and Z
                                    // exact. Curves spanning X 10 to 12 and 11 to 15 give a box
                                    // from 9 to 16. Reset comes before the updates that accumulate
                                    // the extent.
                                    limitData.BoundingBox = new BoundingBox();
                                    limitData.BoundingBox.Reset();
                                    foreach (var curve in surfaceLimit.SurfaceLimit.IntersectionCurves)
                                    {
                                        var min = curve.BoundingBox.MinPoint;
                                        var max = curve.BoundingBox.MaxPoint;
                                        limitData.BoundingBox.Update(min.X - 1, min.Y, min.Z);
                                        limitData.BoundingBox.Update(max.X + 1, max.Y, max.Z);
                                    }
                                }
                                limitsTrvBhd.Add(limitData);
                                limitIndexMap[i].Add(limitDataIndex++);
                            }
                        }
                    }
                    else if (surfaceLimit.Surface.HasValue)
                    {
                        // The limiting surface was not mapped to 2D (presumably because it's large) and we need to convert it to a curve
                        foreach (var curve in surfaceLimit.SurfaceLimit.IntersectionCurves)
                        {
                            // Each intersection curve becomes its own free-edge curve and its own
                            // limit, so one source limit can produce several.
                            var freeEdgeLimitCurve = bulkheadPart.CreateCurveConceptNonRelational(surfaceLimit.Surface.Value.Name + " Free-edge limit");
                            freeEdgeLimitCurve.CurvePoints.AddRange(
                                curve.CurvePoints.Select(cp => new CurvePointNonRelational(cp)));
                            freeEdgeLimitCurve.BuildGeometry();

                            var limitData = new SurfaceObjectLimitData(freeEdgeLimitCurve);
                            limitsTrvBhd.Add(limitData);
                            limitIndexMap[i].Add(limitDataIndex++);
                        }
                    }
                    else if (surfaceLimit.RestrictionPlane != EnumIntersectPlane.Undefined && surfaceLimit.Value != null)
                    {
                        // The value is stored as its string form, against the axis normal to the
                        // restriction plane: ZX gives Y, XY gives Z, YZ gives X. Normal, free-edge
                        // and other planes produce nothing.
                        var transverseValue = surfaceLimit.Value.ToString();
                        var isOfInterest = false;
                        var coordinate = EnumCoordinate.X;

                        switch (surfaceLimit.RestrictionPlane)
                        {
                            case EnumIntersectPlane.ZX:
                                coordinate = EnumCoordinate.Y;
                                isOfInterest = true;
                                break;
                            case EnumIntersectPlane.XY:
                                coordinate = EnumCoordinate.Z;
                                isOfInterest = true;
                                break;
                            case EnumIntersectPlane.YZ:
                                coordinate = EnumCoordinate.X;
                                isOfInterest = true;
                                break;
                            case EnumIntersectPlane.Normal:
                            case EnumIntersectPlane.Freeedge:
                            default:
                                break;
                        }

                        if(isOfInterest)
                        {
                            var limitData = new SurfaceObjectLimitData(transverseValue, surfaceLimit.Restriction, coordinate);
                            limitsTrvBhd.Add(limitData);
                            limitIndexMap[i].Add(limitDataIndex++);
                        }
                    }
                    else if (surfaceLimit.Curve.HasValue)
                    {
                        // The limiting curve was not mapped to 2D (because it's large), we need to create a copy of it 
                        if (!geometryCopyMap.TryGetCopy<CurveConcept>(surfaceLimit.Curve.Value, out var curveLimit))
                        {
                            LogService.Warning(Constants.LogServiceModellingCategory,
                                $"Not able to create free-edge curve limit.\nCurve: {surfaceLimit.Curve.Value.ScriptableName}");
                            continue;
                        }

                        var limitData = new SurfaceObjectLimitData(curveLimit);
                        limitsTrvBhd.Add(limitData);
                        limitIndexMap[i].Add(limitDataIndex++);
                    }
                }
            }

            return limitsTrvBhd;
        }

        /// <summary>
        /// True when some combined surface containing this surface also contains another member
        /// that has mapped 2D panels. If S and T combine into C and T is in the map, S is a
        /// sub-surface.
        /// </summary>
        private static bool IsSubSurface(SurfaceConceptBase surface, Dictionary<string, List<GeneralPanel3DBase>> map)
        {
            foreach (var combinedTarget in surface.GetCombinedTargets())
            {
                if (combinedTarget.IsCombined(out List<SurfaceConceptBase> combinedSurfaces))
                {
                    if (combinedSurfaces.Any(s => s != surface && map.ContainsKey(s.ScriptableName)))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// If the source has a defined symmetry, a panel with a different defined symmetry is
        /// rejected; an undefined symmetry on either side passes. The panel must also overlap or
        /// touch the source surface's bounding box within snap tolerance.
        /// </summary>
        private static bool CanUseGeneralPanel3DAsSurfaceObjectLimit(GeneralPanel3DBase generalPanel3DBase,
            SurfaceConceptBase globalModelSurface, EnumSymmetry symmetry)
        {
            // Are the general panel 3d in a mappable direction?
            if (symmetry != EnumSymmetry.Undefined)
            {
                var gpMappability = generalPanel3DBase.Surface.BoundingBox.GetSymmetryForMappingOfGeneralPanel3d();
                if (gpMappability != EnumSymmetry.Undefined && gpMappability != symmetry)
                {
                    return false;
                }
            }

            return globalModelSurface.BoundingBox.IsOverlappingOrTouching(generalPanel3DBase.BoundingBox,
                Tolerance.Snap);
        }

        /// <summary>
        /// Only right and left restrictions on surface limits can change; every other case returns
        /// the source restriction. The check runs only when the two outsides differ by more than 1
        /// degree.
        /// </summary>
        private static GeometryRestrictions GetLimitRestrictionOnGeneralPanel3D(SurfaceLimitConcept surfaceObjectLimit,
            GeneralPanel3DBase generalPanel3DBase, LengthParameter position)
        {
            var restrictionOnGp = surfaceObjectLimit.Restriction;

            if (surfaceObjectLimit.Surface.HasValue)
            {
                if (restrictionOnGp == GeometryRestrictions.RestrictedRight ||
                    restrictionOnGp == GeometryRestrictions.RestrictedLeft)
                {
                    // On the convex side of the limiting surface we have RestrictedRight, on the concave side we have RestrictedLeft
                    // Check if the general panel 3D is on the concave/outside side of the limiting surface by comparing normals.
                    if (Vector3D.AngleBetween(surfaceObjectLimit.Surface.Value.Surface.Outside,
                            generalPanel3DBase.Surface.Outside) > 1.0) // Modified outsides within the plugin may differ a tiny bit due to the double mapping
                    {
                        // The limiting surface is cut by the plane at X equal to the position, in
                        // metres, to get a point on this section.
                        var limitTransversePart = surfaceObjectLimit.Surface.Value.Surface.IntersectPlane(
                            Curve.CreateIntersectionCurve(),
                            new PlaneObject(EnumCoordinate.X, position.ValueInMeter),
                            (int) GeometryResolution.Fine);

                        // Segments are created before the curve is evaluated at a parameter.
                        limitTransversePart.Curve.CreateCurveSegments();

                        // Normals are compared at the midpoint parameter of the cut curve.
                        var pointOnLimitTransverse = limitTransversePart.Curve.GetPointAtT(0.5);
                        var limitSurfaceNormal = limitTransversePart.Curve.GetSurfaceNormal(pointOnLimitTransverse);
                        var surface3dNormal = generalPanel3DBase.Surface.GetSurfaceNormal(pointOnLimitTransverse);

                        // A general panel 3d cannot switch sides
                        // Hence if the angle between normals is more than 90 degrees, we 
                        // are on the opposite side, so we can flip the restriction
                        if (Vector3D.AngleBetween(limitSurfaceNormal, surface3dNormal) > 90.0)
                        {
                            restrictionOnGp =
                                restrictionOnGp == GeometryRestrictions.RestrictedRight
                                    ? GeometryRestrictions.RestrictedLeft
                                    : GeometryRestrictions.RestrictedRight;
                        }
                    }
                }
            }

            return restrictionOnGp;
        }
    }
}
