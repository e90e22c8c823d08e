/*
 * Copies surface concepts of the current 3D model to translated locations. Each surface is either
 * rebuilt on the translated plane through the planar surface wizard or copied directly as a
 * flattened, transformed copy, and the work runs inside undo scopes whose script text describes
 * the operation. The public commands all lead to CopySurfaces. CopySurfaces splits girders from
 * other surfaces, copies the other surfaces level by level through CopySurfaces_Kernel, and hands
 * girders to the part. The kernel groups surfaces by combined parent and by plane, matches rebuilt
 * pieces back to their originals, and transfers function type, water tightness and wizard
 * properties. It then waits for meshing and data flow and deletes new surfaces it neither intended
 * nor finds in use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceConcepts.Helpers;
using GALDALOR.Commons.SurfaceConcepts.Interfaces;
using GALDALOR.Commons.SurfaceConcepts.Surfaces;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Services;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils;
using GALDALOR.Sesam.Commons.ApplicationCore;
using SurfaceGeometryConcepts;
using OBBEBEX.Sigma.ApplicationCore;

namespace GALDALOR.Commons.SurfaceConcepts.Commands
{
    /// <summary>
    /// Holds no state of its own. The model it changes comes from PluginWorkspace.CurrentInstance()
    /// or from the surfaces passed in.
    /// </summary>
    public static class CopySurfaceObjectsIn3DModelCommand
    {
        /// <summary>
        /// Wraps CopySurfaces and then publishes a WorkspaceChanged message, so callers of this
        /// method do not have to notify the workspace and UI themselves.
        /// </summary>
        public static void CopySurfacesCommand(IReadOnlyCollection<SurfaceConceptBase> surfacesToCopy,
            CopyTranslateGeometryInput input)
        {
            // CopySurfaces logs its own exceptions and does not rethrow them, so the message below
            // is published even when nothing was copied.
            CopySurfaces(surfacesToCopy, input);

            // Fixes 110-5733 until a better way to inform the UI to update is available
            var eventAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();
            // The change is reported as AllGeometry with ChangeIncidents.Other, so the message
            // names no specific surface.
            eventAggregator.Publish(new WorkspaceChanged(
                Plugin.Messages.WorkspaceChangeAction.Changed,
                PluginWorkspace.CurrentInstance(),
                EnumWorkspaceChangedItem.AllGeometry,
                ChangeIncidents.Other));
        }

        /// <summary>
        /// Copies the same selection once per entry in posList. Each copy moves from fromCoordinate
        /// to that position along panelOrientation and is offset by deltaU and deltaV. All copies
        /// run inside one outer undo scope, so the batch forms a single undo step.
        /// </summary>
        public static void CopySurfacesToPlanesCommand(
            IReadOnlyCollection<SurfaceConceptBase> surfacesToCopy,
            LengthParameter fromCoordinate,
            EnumCoordinate panelOrientation,
            LengthParameter deltaU,
            LengthParameter deltaV,
            ICollection<LengthParameter> posList)
        {
            // An empty selection returns before any undo scope is opened, which also keeps First()
            // below from throwing.
            if (!surfacesToCopy.Any())
            {
                return;
            }

            // Builds one CopyTranslateGeometryToPlaneInput per position. A null delta becomes a
            // default LengthParameter, and a non-null delta is passed to a new LengthParameter.
            // For posList [2 m, 4 m], two inputs are built that differ only in NewLocationValue.
            var copyTransforms = posList.Select(pos => new CopyTranslateGeometryToPlaneInput
                {
                    Copy = true,
                    PreviousLocationValue = fromCoordinate,
                    NewLocationCoordinate = panelOrientation,
                    NewLocationValue = pos,
                    DeltaU = deltaU != null ? new LengthParameter(deltaU) : new LengthParameter(),
                    DeltaV = deltaV != null ? new LengthParameter(deltaV) : new LengthParameter()
                })
                .ToArray();

            // This StringBuilder needs to contain everything that is needed to fully rebuild the object
            var stringBuilder = new StringBuilder();
            // Joins the script command of each input with CRLF and adds no trailing separator. For
            // three positions, the text holds three commands joined by two line breaks.
            for (var i = 0; i < copyTransforms.Length; i++)
            {
                var copyTransform = copyTransforms[i];
                stringBuilder.Append(copyTransform.GetCopyTranslateScriptCommand(surfacesToCopy));
                if (i < copyTransforms.Length - 1) // New copy, new line
                    stringBuilder.Append("\r\n");
            }

            // The batch scope is opened on the first surface. Each CopySurfacesCommand call inside
            // it opens its own nested scope and publishes its own WorkspaceChanged, so N positions
            // produce N notifications.
            using (var undoScope = surfacesToCopy.First().BeginUndoScope(stringBuilder.ToString()))
            {
                foreach (var copyTransform in copyTransforms)
                {
                    CopySurfacesCommand(surfacesToCopy, copyTransform);
                }
                // Reached only after every position's copy call has returned.
                undoScope.Complete();
            }
        }

        /// <summary>
        /// Wraps one surface in a one-element list and goes through CopySurfacesCommand, so the
        /// workspace notification is published as well.
        /// </summary>
        public static void CopySurfaceCommand(SurfaceConceptBase surfaceToCopy, CopyTranslateGeometryInput input)
        {
            var surfacesToCopy = new List<SurfaceConceptBase> { surfaceToCopy };
            CopySurfacesCommand(surfacesToCopy, input);
        }

        /// <summary>
        /// Copies a collection of surfaces, but does not notify plugin Workspace & UI about the changes. 
        /// The caller of this function needs to take care of that after the call has completed.
        /// </summary>
        /// <param name="surfacesToCopy"> The surfaces to copy.</param>
        /// <param name="copyMap">Optional copy mappings. ICopyMapping instance provides IPurePart mapping based on Copy(). The
        /// ICopyMappings.copy function will call Copy() on the original surfaceConcept, if a mapping is not found. The original and copy
        /// mappings are added to the copy mapping.</param>
        /// <param name="copyGirderScantlings">If true, also copy the girder scantlings</param>
        public static void CopySurfaces(IReadOnlyCollection<SurfaceConceptBase> surfacesToCopy,
            CopyTranslateGeometryInput input, ICopyMappings copyMap = null, bool copyGirderScantlings = false)
        {
            // Any exception in the copy, including one inside the undo scope before Complete, is
            // logged as a warning and not rethrown. The method gives the caller no signal of
            // failure.
            try
            {
                // A null or empty selection, or a null input, makes the call a silent no-op.
                if (surfacesToCopy == null || !surfacesToCopy.Any() || input == null)
                {
                    return;
                }

                var workspace = PluginWorkspace.CurrentInstance();
                // Copying needs a GeometryPartConceptModel. With any other model type the method
                // returns without doing anything.
                var part = workspace.Current3DModel as GeometryPartConceptModel;
                if (part == null)
                {
                    // Should never happen in the cae of surfaceConcepts. 
                    return;
                }

                // Produces two outputs. The first is a collection that is copied surface by
                // surface below. The second maps girder wizard properties to their surfaces; each
                // entry is copied as a whole girder through the part.
                surfacesToCopy.GetGirdersOnOuterShellAndOtherSurfaces(
                    out var singleSkinGirderNotOnOuterShell, out var girderToSurfaces);

                // The levels are copied in the order the leveled list returns them. Each level is
                // a separate kernel call with its own meshing wait and cleanup.
                var notDisplayedObjects = singleSkinGirderNotOnOuterShell.ToLeveledListSortedByDependency();

                // One mapping is shared by every level and every girder of this call. Wizard
                // properties copied at an earlier level are therefore found by TryGetCopy and
                // reused instead of being copied again.
                if (copyMap == null)
                    copyMap = new CopyMapping();

                // The script text stored for undo describes the whole selection and input, not the
                // split into levels and girders.
                using (var undoScope = workspace.BeginUndoScope(input.GetCopyTranslateScriptCommand(surfacesToCopy)))
                {
                    foreach (var surfaceCopyLevel in notDisplayedObjects)
                    {
                        CopySurfaces_Kernel(part, surfaceCopyLevel, input, copyMap);
                    }

                    // Girders are copied after all other levels, each with its own surface list
                    // and the shared copy map.
                    foreach (var girder in girderToSurfaces)
                    {
                        CopyGirder(part, girder.Key, girder.Value ,input, copyMap, copyGirderScantlings);
                    }
                    undoScope.Complete();
                }
            }
            catch (Exception e)
            {
                LogService.Warning(Constants.LogServiceModellingCategory, "Failed to copy surfaces", e);
            }
        }

        /// <summary>
        /// Passes all arguments, including copyGirderScantlings, unchanged to the part's girder
        /// copy.
        /// </summary>
        private static void CopyGirder(GeometryPartConceptModel part, ISingleSkinGirderWizardProperties girderProperties,
            List<SurfaceConceptBase> girderSurfaces, CopyTranslateGeometryInput input, ICopyMappings copyMap, bool copyGirderScantlings)
        {
            part.CreateGirderCopy(girderProperties, girderSurfaces, input, copyMap, copyGirderScantlings);
        }

        /// <summary>
        /// Copies one dependency level. Surfaces are grouped first by combined parent and then by
        /// plane. A combined parent with more than one selected sub-surface is rebuilt as a new
        /// combined surface from the copies of its subs. Every other surface is copied plane group
        /// by plane group. At the end, any surface that appeared in the part during the call, is
        /// not an intended copy and is not used by the model is deleted.
        /// </summary>
        private static void CopySurfaces_Kernel(GeometryPartConceptModel part,
            IReadOnlyCollection<SurfaceConceptBase> surfacesToCopy, CopyTranslateGeometryInput input, ICopyMappings copyMap)
        {
            try
            {
                MouseCursor.SetBusyState();
                // This snapshot, together with intendedCopies, identifies surfaces that the
                // creation commands produced as side effects, so that the cleanup at the end can
                // remove them.
                var surfaceBeforeCopying = new HashSet<SurfaceConceptBase>(part.Surfaces);
                var intendedCopies = new HashSet<SurfaceConceptBase>();

                foreach (var combinedGroup in GroupByCombined(surfacesToCopy))
                {
                    // Within one combined group, surfaces are grouped again by the plane they lie
                    // in.
                    var planeGroup = GroupByPlane(combinedGroup.Item2);
                    // This branch runs only for a real combined parent (Item1 is not null; group 0
                    // holds loose surfaces under a null key) with two or more subs. A combined
                    // group with a single sub, and the loose group, take the per-plane branch
                    // below.
                    if (combinedGroup.Item1 != null && combinedGroup.Item2.Count > 1)
                    {
                        var copies = new List<SurfaceConceptBase>();
                        // If all subs lie in one plane, they are rebuilt together on the
                        // translated plane with merging switched off, because the combined surface
                        // is recreated here from all the pieces.
                        if (planeGroup.Count == 1)
                        {
                            var plane = planeGroup[0].Item1;
                            
                            CopySurfaces_UsingTranslatedOwnerSurface(planeGroup[0].Item2, plane, input, false, copyMap, out copies);
                        }
                        else
                        {
                            // When the subs lie in different planes, each sub is copied directly
                            // and its pieces are collected.
                            foreach (var surf in combinedGroup.Item2)
                            {
                                // Each sub-surface's splits are added, so after the loop copies
                                // holds the splits of all sub-surfaces.
                                CopySurfaces_PureCopy(input, part, surf, out var surfCopies);
                                copies.AddRange(surfCopies);
                            }
                        }
                        // Recreates the combined surface under the original combined surface's
                        // name from every piece collected above. The result may be null, and the
                        // calls and check below allow for that.
                        var combinedCopy = CreateCombinedSurfaceCommand.Create(part, combinedGroup.Item1.Name, copies);

                        CopySurfaceProperties(combinedGroup.Item1, combinedCopy);                    
                        // Wizard properties are set on the combined copy and on each sub copy.
                        // This is why CopySurfaces_UsingTranslatedOwnerSurface was called with
                        // merging off.
                        SetWizardPropertiesOnCopy(combinedGroup.Item1, combinedCopy, copies, input, copyMap);
                        // All sub copies, and the combined copy when it exists, are recorded as
                        // intended so that the cleanup keeps them.
                        intendedCopies.UnionWith(copies);
                        if (combinedCopy != null)
                        {
                            intendedCopies.Add(combinedCopy);
                        }
                    }
                    else
                    {
                        foreach (var plane in planeGroup)
                        {
                            // A surface without a plane forms its own group under a null plane,
                            // and GetWizardInput turns that into a direct copy. Here an original
                            // that yields several pieces has them merged into a new combined
                            // panel.
                            CopySurfaces_UsingTranslatedOwnerSurface(plane.Item2, plane.Item1, input, true, 
                                copyMap, out var copies);
                            intendedCopies.UnionWith(copies);
                        }
                    }
                }

                // Waits for patch meshing, when the geometry service exists, and for data flow
                // updates before part.Surfaces is read for cleanup.
                GeometryAsyncService.Service?.WaitForPatchMeshingToFinish();
                DataFlowService.AwaitDataFlowUpdate();

                // A surface is removed only if it is new, is not an intended copy, and has no
                // scantlings panel, is not an owner and is not part of a combined surface. A stray
                // piece produced by a creation step with none of these links is therefore deleted.
                var unintendedCopies = part.Surfaces
                    .Where(s => !surfaceBeforeCopying.Contains(s) && !intendedCopies.Contains(s) && !IsSurfaceUsedByModel(s));
                var deleter = new DeleteGeometryConceptHelper(part, unintendedCopies);
                deleter.DeleteConcepts();
            }
            catch (Exception e)
            {
                // Exceptions are logged and not rethrown, so CopySurfaces still runs the next
                // level.
                LogService.Warning(Constants.LogServiceModellingCategory, "Failed to copy surfaces", e);
            }
        }

        /// <summary>
        /// A surface counts as used when it carries a scantlings panel, has IsOwner set, or belongs
        /// to a combined surface. The cleanup never deletes a used surface.
        /// </summary>
        private static bool IsSurfaceUsedByModel(SurfaceConceptBase surface)
        {
            return surface.ScantlingsPanel != null || surface.IsOwner || surface.IsPartOfCombined(out _);
        }

        /// <summary>
        /// Copies surfaces that share one original plane. If that plane gives a constant-coordinate
        /// wizard input and any surface references the outer shell, the surfaces are rebuilt with
        /// the planar wizard at the translated position. The limits come from either the translated
        /// free-edge planes of the definition or the translated bounding-box planes. Surfaces that
        /// cannot be rebuilt are copied directly. copies starts empty and holds whatever was added
        /// before any exception.
        /// </summary>
        private static void CopySurfaces_UsingTranslatedOwnerSurface(IReadOnlyCollection<SurfaceConceptBase> surfacesToCopy,
            PlaneObject originalPlane, CopyTranslateGeometryInput copyInput, bool mergeNewSplitsIntoCombinedPanel, ICopyMappings copyMap, out List<SurfaceConceptBase> copies)
        {
            copies = new List<SurfaceConceptBase>();
            try
            {
                // Returns with no copies when the current model is not a GeometryPartConceptModel.
                if (!(PluginWorkspace.CurrentInstance().Current3DModel is GeometryPartConceptModel part))
                {
                    return;
                }
                var notPlane3DSurfaces = new List<SurfaceConceptBase>();

                // Null unless originalPlane has a constant X, Y or Z value.
                var input = GetWizardInput(originalPlane, copyInput, part);
                // A rebuild is attempted only when at least one surface references the outer
                // shell. Otherwise every surface takes the direct copy at the end.
                if (input != null && IsReferencingOuterShell(surfacesToCopy))
                {
                    // Surfaces with equal free-edge limits share a group, so one wizard run serves
                    // the whole group. Surfaces without an owner-limits definition form single
                    // groups under a null definition.
                    foreach (var defGroup in GroupByFreeEdges(surfacesToCopy))
                    {
                        // Groups with curve limits, through-curves surfaces, or owners flagged by
                        // HasSelfLimitedOwner cannot reuse the definition's free-edge planes.
                        // Instead, each surface in such a group is rebuilt from limits taken from
                        // its own translated bounding box.
                        if (HasFreeEdgeCurve(defGroup.Item1) || IsThroughCurvesSurfaces(defGroup.Item2)
                                                            || HasSelfLimitedOwner(defGroup.Item2))
                        {
                            foreach (var surface in defGroup.Item2)
                            {
                                // Fails when any free edge of the surface does not lie on a
                                // bounding-box plane. The surface is then queued for a direct
                                // copy.
                                if (TryGetTranslatedFreeEdgeLimits(surface, copyInput, out var translatedLimits))
                                {
                                    // The same wizard input object is reused for every surface and
                                    // group, so its limits are cleared and refilled each time.
                                    input.SuggestedLimits.Clear();
                                    input.SuggestedLimits.AddRange(translatedLimits);

                                    // Free edges are allowed only when there are limits to bound
                                    // them.
                                    input.AllowFreeEdges = input.SuggestedLimits.Any();
                                    input.ReportErrorIfNoSurfacesFound = false;

                                    // Runs the planar wizard with the translated limits.
                                    // allSurfaces holds every piece it produced at the translated
                                    // plane.
                                    CreateSurfaceObjectsIn3DModelCommand.Create(input, out _, out _, out var allSurfaces);
                                    // Pieces outside the hull are deleted. Only pieces that still
                                    // have a ParentPart are added to copies below.
                                    CreateSurfaceObjectsIn3DModelCommand.DeleteSurfacesOutsideHull(allSurfaces);
                                    // Matches each piece to an original in the group by position,
                                    // deleting pieces with no match.
                                    MapCopiesToOriginals(allSurfaces, defGroup.Item2, copyInput, out var copiesGroupedByOriginal);
                                    if (mergeNewSplitsIntoCombinedPanel)
                                    {
                                        foreach (var panelMap in copiesGroupedByOriginal)
                                        {
                                            // An original that came out as several pieces gets a
                                            // new combined surface named after the wizard input
                                            // and carrying the original's properties. An original
                                            // with a single piece only receives the wizard
                                            // properties.
                                            if (panelMap.Item2.Count > 1)
                                            {
                                                var combinedCopy = CreateCombinedSurfaceCommand.Create(part, input.Name, 
                                                    panelMap.Item2);
                                                CopySurfaceProperties(panelMap.Item1, combinedCopy);
                                                SetWizardPropertiesOnCopy(panelMap.Item1, combinedCopy, panelMap.Item2,
                                                    copyInput, copyMap);
                                            }
                                            else
                                            {
                                                SetWizardPropertiesOnCopy(panelMap.Item1, null, panelMap.Item2, copyInput, copyMap);
                                            }
                                        }
                                    }
                                    // Pieces are returned whether or not they were merged, so the
                                    // kernel can record them as intended copies.
                                    copies.AddRange(allSurfaces.Where(s => s.ParentPart != null));
                                }
                                else
                                {
                                    // This surface falls back to a direct copy after the groups
                                    // are processed.
                                    notPlane3DSurfaces.Add(surface);
                                }
                            }

                            // Skips the definition-based rebuild below for this group.
                            continue;
                        }

                        // Limits from default definition cannot be copied. The bounding box of the original surface is projected onto the new plane.
                        input.SuggestedLimits.Clear();
                        // Each limit keeps its restriction and axis, and only its value is
                        // transformed. For example, if the transform moves X by +2 m, a limit X >
                        // 10 m becomes X > 12 m.
                        input.SuggestedLimits.AddRange(GetTranslatedFreeEdgePlanes(defGroup.Item1, copyInput));
                        input.AllowFreeEdges = input.SuggestedLimits.Any();
                        input.ReportErrorIfNoSurfacesFound = false;

                        // The wizard run, hull cleanup and mapping below follow the per-surface
                        // branch above, but use one set of limits for the whole group.
                        CreateSurfaceObjectsIn3DModelCommand.Create(input, out _, out _, out var allSurfaces_);
                        CreateSurfaceObjectsIn3DModelCommand.DeleteSurfacesOutsideHull(allSurfaces_);
                        MapCopiesToOriginals(allSurfaces_, defGroup.Item2, copyInput, out var copiesGroupedByOriginal_);
                        // Merging is done in the same way as in the per-surface branch.
                        if (mergeNewSplitsIntoCombinedPanel)
                        {
                            foreach (var panelMap in copiesGroupedByOriginal_)
                            {
                                if (panelMap.Item2.Count > 1)
                                {
                                    var combinedCopy = CreateCombinedSurfaceCommand.Create(part, input.Name, panelMap.Item2);
                                    CopySurfaceProperties(panelMap.Item1, combinedCopy);
                                    SetWizardPropertiesOnCopy(panelMap.Item1, combinedCopy, panelMap.Item2, copyInput, copyMap);
                                }
                                else
                                {
                                    SetWizardPropertiesOnCopy(panelMap.Item1, null, panelMap.Item2, copyInput, copyMap);
                                }
                            }
                        }

                        // Only pieces still attached to a part are returned.
                        copies.AddRange(allSurfaces_.Where(s => s.ParentPart != null));
                    }
                }
                else
                {
                    // Without a rebuildable plane or an outer-shell reference, every surface is
                    // copied directly.
                    notPlane3DSurfaces.AddRange(surfacesToCopy);
                }

                // Copies each surface directly. Wizard properties are set per original only when
                // merging is requested, because in the combined-parent path the kernel sets them
                // on all pieces itself.
                foreach (var surf in notPlane3DSurfaces)
                {
                    CopySurfaces_PureCopy(copyInput, part, surf, out var copiesOfCurrent);
                    copies.AddRange(copiesOfCurrent);
                    if (mergeNewSplitsIntoCombinedPanel)
                    {
                        // Wizard properties from this original are set only on its own copies.
                        SetWizardPropertiesOnCopy(surf, null, copiesOfCurrent, copyInput, copyMap);
                    }
                }
            }
            catch (Exception e)
            {
                LogService.Warning(Constants.LogServiceModellingCategory, "Failed to copy surfaces", e);
            }
        }

        /// <summary>
        /// Collects the owners of owner-limited surface objects. Returns true when any owner is a
        /// through-curves surface or a facet or cylinder surface concept.
        /// </summary>
        private static bool HasSelfLimitedOwner(IReadOnlyCollection<SurfaceConceptBase> surfacesToCopy)
        {
            // If owner cannot be reconstructed, 3d model surfaces using it as parent surface should not be copied by limits (if self limited)
            var ownerSurfaces = surfacesToCopy
                .OfType<SurfaceObjectConcept>()
                .Select(so => so.Definition)
                .OfType<OwnerLimitsSurfaceObjectDefinition>()
                .Select(def => def.Owner.Value).ToList();
            // A null owner is skipped by OfType and fails both type tests, so it never makes the
            // result true.
            if (!IsThroughCurvesSurfaces(ownerSurfaces))
                return ownerSurfaces.Any(o => o is SurfaceGeometryConcepts.FacetSurfaceConcept
                                              || o is SurfaceGeometryConcepts.CylinderSurfaceConcept);
            return true;
        }

        /// <summary>
        /// Only items that are SurfaceConcept instances are inspected. Any other type never makes
        /// the result true.
        /// </summary>
        private static bool IsThroughCurvesSurfaces(IReadOnlyCollection<SurfaceConceptBase> surfacesToCopy)
        {
            return surfacesToCopy.OfType<SurfaceConcept>().Any(sc => sc.Definition is ThroughCurvesSurfaceDefinition);
        }

        /// <summary>
        /// Turns the definition's free-edge plane limits into wizard limit data. Each value goes
        /// through the transformation and is formatted as text for its axis, while restriction and
        /// axis are copied as they are. The default centre-line limit at Y = 0 is not included.
        /// </summary>
        private static IEnumerable<SurfaceObjectLimitData> GetTranslatedFreeEdgePlanes(
            OwnerLimitsSurfaceObjectDefinition def, CopyTranslateGeometryInput copyInput)
        {
            var result = new List<SurfaceObjectLimitData>();
            var transformInfo = copyInput.CreateTransformationInfo();
            foreach (var limit in GetFreeEdgeLimits(def))
            {
                var translated = new SurfaceObjectLimitData(
                    SurfaceGeometryConceptsCommands.GetStringFromDouble(
                        transformInfo.TransformCoordinate(limit.Value.ValueInMeter, limit.RestrictionPlane),
                        limit.RestrictionPlane.ToEnumCoordinate()),
                    limit.Restriction,
                    limit.RestrictionPlane.ToEnumCoordinate());
                result.Add(translated);
            }

            return result;
        }

        /// <summary>
        /// Builds wizard limits for rebuilding one surface from its bounding box. First every free
        /// edge must be accounted for: edges shared by several faces are skipped, as are edges
        /// whose curve meets the outer shell and edges cut by an outer-shell limit surface. Every
        /// other edge must lie on one of the box planes. Returns false if any edge fails or if
        /// there are no limit planes.
        /// </summary>
        private static bool TryGetTranslatedFreeEdgeLimits(SurfaceConceptBase surface,
            CopyTranslateGeometryInput copyInput, out List<SurfaceObjectLimitData> limits)
        {
            limits = new List<SurfaceObjectLimitData>();

            var transformInfo = copyInput.CreateTransformationInfo();

            // Lines on outer shell (for panels ownerd by facet or cylinder)
            var linesToLimitingSurface = GetDictionaryFromSurfaceObjectLimits(surface.Surface);
            // These planes are both the test set for the edges and the limits returned at the end.
            var relevantBoundingBoxLimitPlanes = GetRelevantBoundingBoxLimitPlanes(surface);

            foreach (var edge in surface.Surface.Edges)
            {
                // An edge with more than one face is an inner edge and does not need a limit.
                if (edge.NumberOfFaces > 1) continue; // Inner edge, limits already exists
                if (edge.Curve.IntersectionEntries?.Any(e => e.Face.Surface.FunctionType == EnumSurfaceFunctionType.OUTERSHELL) ?? false)
                    continue; // Should have been handeled by through curves check, but perhaps another step lies between the check.
                if (linesToLimitingSurface.TryGetValue(edge.Curve, out var limitSurface) &&
                    limitSurface.FunctionType == EnumSurfaceFunctionType.OUTERSHELL)
                    continue;

                // If not lines on outer shell, then they must be constructed from bounding box planes
                var isLimitLine = relevantBoundingBoxLimitPlanes
                    .Any(p =>
                    {
                        // An edge lies on a plane when both of its end points are within
                        // Tolerance.Snap1D of that plane's coordinate. For example, with a Z
                        // maximum of 5.0, an edge from (0,0,5.0) to (3,0,5.0) matches the Z < 5.0
                        // plane.
                        return Math.Abs(edge.GetStartPoint().GetCoordinate(p.Item1) - p.Item3) < Tolerance.Snap1D
                               && Math.Abs(edge.GetEndPoint().GetCoordinate(p.Item1) - p.Item3) < Tolerance.Snap1D;
                    });
                if (!isLimitLine)
                {
                    // One free edge that lies on no box plane means the shape cannot be reproduced
                    // from box limits.
                    return false;
                }
            }

            // Every relevant plane becomes a limit, with its coordinate transformed and formatted
            // for its axis.
            foreach (var limitingPlane in relevantBoundingBoxLimitPlanes)
            {
                var limit = new SurfaceObjectLimitData(
                    SurfaceGeometryConceptsCommands.GetStringFromDouble(
                        transformInfo.TransformCoordinate(limitingPlane.Item3, limitingPlane.Item1.ToEnumIntersectPlane()),
                        limitingPlane.Item1),
                    limitingPlane.Item2,
                    limitingPlane.Item1);

                limits.Add(limit);
            }

            return limits.Any();
        }

        /// <summary>
        /// Maps each intersection curve of a SurfaceObject's limits to the surface that limits it,
        /// skipping limits without a surface. Any other Surface type gives an empty map.
        /// Dictionary.Add throws if two limits report the same curve, and that exception reaches
        /// the caller's catch.
        /// </summary>
        private static Dictionary<Curve, Surface> GetDictionaryFromSurfaceObjectLimits(Surface surface)
        {
            var linesToLimitingSurface = new Dictionary<Curve, Surface>();
            if (surface is SurfaceObject so)
            {
                foreach (var limit in so.LimitSurfaces)
                {
                    if (limit.Surface != null)
                    {
                        foreach (var limitLine in limit.IntersectionCurves)
                        {
                            linesToLimitingSurface.Add(limitLine, limit.Surface);
                        }
                    }
                }
            }

            return linesToLimitingSurface;
        }

        /// <summary>
        /// Returns min and max bounding-box planes on each axis except the axis on which the
        /// surface's plane is constant. A surface that is not planar, or whose plane is not
        /// constant on any axis, gets up to six limits.
        /// </summary>
        private static List<Tuple<EnumCoordinate, GeometryRestrictions, double>> GetRelevantBoundingBoxLimitPlanes(SurfaceConceptBase surface)
        {
            var result = new List<Tuple<EnumCoordinate, GeometryRestrictions, double>>();
            Tuple<EnumCoordinate, double> planeInfo = null;
            if (surface.Surface.IsPlane(out var plane) && plane.HasConstantCoordinateValue(out var axis, out var value))
            {
                planeInfo = new Tuple<EnumCoordinate, double>(axis.ToEnumCoordinate(), value);
            }

            // For example, a plane at constant Z gives X > minX, X < maxX, Y > minY and Y < maxY,
            // which is four limits.
            if (planeInfo == null || planeInfo.Item1 != EnumCoordinate.X)
            {
                result.Add(new Tuple<EnumCoordinate, GeometryRestrictions, double>(
                    EnumCoordinate.X, GeometryRestrictions.GreaterThan, surface.BoundingBox.MinPoint.X));
                result.Add(new Tuple<EnumCoordinate, GeometryRestrictions, double>(
                    EnumCoordinate.X, GeometryRestrictions.LessThan, surface.BoundingBox.MaxPoint.X));
            }

            if (planeInfo == null || planeInfo.Item1 != EnumCoordinate.Y)
            {
                result.Add(new Tuple<EnumCoordinate, GeometryRestrictions, double>(
                    EnumCoordinate.Y, GeometryRestrictions.GreaterThan, surface.BoundingBox.MinPoint.Y));
                // For a surface that references the outer shell, no upper Y bound is added, so
                // only Y > minY is kept on that axis.
                if (!IsReferencingOuterShell(surface))
                {
                    result.Add(new Tuple<EnumCoordinate, GeometryRestrictions, double>(
                        EnumCoordinate.Y, GeometryRestrictions.LessThan, surface.BoundingBox.MaxPoint.Y));
                }
            }

            if (planeInfo == null || planeInfo.Item1 != EnumCoordinate.Z)
            {
                result.Add(new Tuple<EnumCoordinate, GeometryRestrictions, double>(
                    EnumCoordinate.Z, GeometryRestrictions.GreaterThan, surface.BoundingBox.MinPoint.Z));
                result.Add(new Tuple<EnumCoordinate, GeometryRestrictions, double>(
                    EnumCoordinate.Z, GeometryRestrictions.LessThan, surface.BoundingBox.MaxPoint.Z));
            }

            return result;
        }

        private static void CopySurfaces_PureCopy(CopyTranslateGeometryInput input, GeometryPartConceptModel part,
            SurfaceConceptBase surf, out List<SurfaceConceptBase> copies)
        {
            // Makes a flattened, transformed copy of the surface and adds it to the part, then
            // splits it. splits lists the resulting pieces.
            CreateSurfaceObjectsIn3DModelCommand.TrySplitSurface(
                CreateOwnerSurface(part, input, surf), out var splits, true);

            // The lone SurfaceConcept split of a single-skin girder is deleted. copies is then
            // taken from splits filtered by ParentPart.
            if (surf.IsSingleSkinGirder() && splits.Count == 1 && splits[0] is SurfaceConcept)
            {
                // If moved away from owner surface. There were no intersections with owner, but with something else. We do not allow a girderwizard panel that is not parallel to its owner. 
                var deleter = new DeleteGeometryConceptHelper(part, splits);
                deleter.DeleteConcepts(); // OBS: This may be unwanted due to user plates! 
            }
            CreateSurfaceObjectsIn3DModelCommand.DeleteSurfacesOutsideHull(splits);
            copies = splits.Where(s => s.ParentPart != null).ToList();
        }

        /// <summary>
        /// Builds a planar wizard input at the transformed position of a constant-coordinate plane.
        /// The name is S_, followed by the axis name in upper case and then the position text.
        /// </summary>
        private static Global3DModelSurfaceWizardInput GetWizardInput(PlaneObject plane, CopyTranslateGeometryInput input, GeometryPartConceptModel part)
        {
            var transformInfo = input.CreateTransformationInfo();

            // Only planes at a constant X, Y or Z can be rebuilt; any other plane, or no plane,
            // returns null and the caller falls back to a direct copy.
            if (plane != null && plane.HasConstantCoordinateValue(out var axis, out var value))
            {
                var posStr = SurfaceGeometryConceptsCommands.GetStringFromDouble(
                    transformInfo.TransformCoordinate(value, axis), axis.ToEnumCoordinate());
                var name = "S_" + axis.ToString().ToUpper() + posStr;

                // Splitting into independent surfaces at intersecting geometry is why one original
                // can yield several pieces that need MapCopiesToOriginals.
                return new Global3DModelPlanarSurfaceWizardInput
                {
                    Part = part,
                    Name = name,
                    Axis = axis.ToEnumCoordinate(),
                    Position = posStr,
                    SplitAtIntersectingGeometry = SplitOptions.SplitToIndependentSurfaces
                };
            }

            return null;
        }

        private static bool IsReferencingOuterShell(IEnumerable<SurfaceConceptBase> surfaces)
        {
            return surfaces.Any(IsReferencingOuterShell);
        }


        /// <summary>
        /// True for an owner-limited surface object with an outer-shell limit surface. Also true
        /// for a through-curves surface with a curve that intersects an outer-shell surface. False
        /// for every other surface.
        /// </summary>
        private static bool IsReferencingOuterShell(SurfaceConceptBase surface)
        {
            if (surface is SurfaceObjectConcept so && so.Definition is OwnerLimitsSurfaceObjectDefinition def)
            {
                // A limit without a surface value counts as not outer shell.
                return def.SurfaceLimits.Any(l => l.Surface.Value?.IsOuterShell() ?? false);
            }

            if (surface is SurfaceConcept sConcept && sConcept.Definition is ThroughCurvesSurfaceDefinition tDef)
            {
                return tDef.Curves.Any(c => c.Value.IntersectionSurfaces.Any(s => s.Value.IsOuterShell()));
            }

            return false;
        }

        /// <summary>
        /// Matches each created piece to an original. The originals are translated and ordered by
        /// the distance from their bounding-box centre to the piece's centre. The piece goes to the
        /// nearest original that overlaps it or, failing that, the nearest one with a coincident
        /// bounding box. Matched pieces get the original's properties and are grouped per original
        /// in the order the originals are first matched. Unmatched pieces are deleted.
        /// </summary>
        private static void MapCopiesToOriginals(IReadOnlyCollection<SurfaceConceptBase> copies,
            IReadOnlyCollection<SurfaceConceptBase> originals, CopyTranslateGeometryInput input,
            out List<Tuple<SurfaceConceptBase, List<SurfaceConceptBase>>> copiesGroupedBySameOriginal)
        {
            copiesGroupedBySameOriginal = new List<Tuple<SurfaceConceptBase, List<SurfaceConceptBase>>>();
            var noMatchesFound = new List<SurfaceConceptBase>();
            // With no originals, the grouping is empty and nothing is deleted.
            if (originals.Count <= 0)
                return;

            // First translate all originals, to compare by bounding box
            var translatedOriginalsWithOriginalFirst = originals.Select(s
                => new Tuple<SurfaceConceptBase, Surface>(s, s.Surface.CreateCopy(input.CreateTransformationInfo()))).ToList();

            foreach (var copy in copies)
            {
                // We need to match correct original to copy, solves problem of rounding to small values and missing mappings
                var midPoint = copy.BoundingBox.GetCentre();
                var surfacesBySmallestBoundingBoxDistance = translatedOriginalsWithOriginalFirst.OrderBy(
                    o => o.Item2.BoundingBox.GetCentre().DistanceTo(midPoint)).ToList();

                // Nearest first, so when several translated originals overlap the piece, the
                // closest one wins.
                var overlap = surfacesBySmallestBoundingBoxDistance.FirstOrDefault(s => s.Item2.IsOverlapping(copy.Surface, out _));

                if (overlap == null)
                {
                    // This is mainly for girder flanges. The default IsOverlapping, checks that the copy is completely inside the original surface, which is not the case for flanges.
                    overlap = surfacesBySmallestBoundingBoxDistance.FirstOrDefault(s => AreSurfacesCoincident(s.Item2, copy.Surface));
                }

                if (overlap != null)
                {
                    // For mapping to work, important that this is copied correctly.
                    CopySurfaceProperties(overlap.Item1, copy);
                    // Pieces of the same original are collected in one group. The original is
                    // compared by reference.
                    var existingMap =
                        copiesGroupedBySameOriginal.FirstOrDefault(e => e.Item1 == overlap.Item1);
                    if (existingMap != null)
                    {
                        existingMap.Item2.Add(copy);
                    }
                    else
                    {
                        copiesGroupedBySameOriginal.Add(new Tuple<SurfaceConceptBase, List<SurfaceConceptBase>>(
                            overlap.Item1, new List<SurfaceConceptBase>() { copy }));
                    }
                }
                else
                {
                    noMatchesFound.Add(copy);
                }
            }

            // Deletion uses the first original's part. When every piece matched, the list passed
            // here is empty.
            var deleter = new DeleteGeometryConceptHelper(originals.First().ParentPart, noMatchesFound);
            deleter.DeleteConcepts();
        }

        /// <summary>
        /// Fallback for pieces that are not completely inside the original. After rejecting null or
        /// face-less surfaces, it compares the two bounding boxes using IsEqualTo with 0.05.
        /// </summary>
        private static bool AreSurfacesCoincident(Surface translatedOriginal, Surface copy)
        {
            if (translatedOriginal == null || copy == null || translatedOriginal.Faces.Count <= 0 ||
                copy.Faces.Count <= 0)
            {
                return false;
            }

            return translatedOriginal.BoundingBox.IsEqualTo(copy.BoundingBox, 0.05);
        }

        /// <summary>
        /// Copies function types and water tightness to the copy, on both the concept and its
        /// geometry surface, inside an InitializationScope. A null on either side makes it a no-op.
        /// </summary>
        private static void CopySurfaceProperties(SurfaceConceptBase original, SurfaceConceptBase copy)
        {
            if (copy == null || original == null)
                return;
            using (new InitializationScope())
            {
                copy.FunctionType = original.FunctionType;
                copy.FunctionTypeLevel2 = original.FunctionTypeLevel2;
                copy.IsWaterTight.Value = original.IsWaterTight.Value;
                copy.Surface.IsWaterTight = original.IsWaterTight.Value;
            }
        }

        /// <summary>
        /// Does nothing when the original has no wizard properties. Otherwise it gets a transformed
        /// copy of the properties and assigns it to the combined copy, if there is one, and to
        /// every sub-surface. For girder properties that have no panel, panels are set on each sub.
        /// </summary>
        private static void SetWizardPropertiesOnCopy(SurfaceConceptBase original,
            SurfaceConceptBase combinedCopy, List<SurfaceConceptBase> subSurfaces, CopyTranslateGeometryInput input, ICopyMappings copyMap) 
        {
            // We only have wizard properties when there is difference between defintion of owner surface and extended panel. 
            if (original.WizardProperties.HasValue)
            {
                SurfaceWizardProperties copy;
                // Without a copy map, every call makes a fresh transformed copy. With one, the
                // first call records the copy and later calls for the same properties get that
                // same object.
                if (copyMap == null || !copyMap.TryGetCopy(original.WizardProperties.Value, out copy))
                {
                    // Copy wizard properties
                    copy = original.WizardProperties.Value.CreateCopy(null, input.CreateTransformationInfo());

                    if(copyMap != null) copyMap.AddNewMapping(original.WizardProperties.Value, copy);
                }

                // Set wizard properties
                if (combinedCopy != null)
                {
                    combinedCopy.WizardProperties = copy;
                }
                foreach (var sub in subSurfaces)
                {
                    sub.WizardProperties = copy;
                    // Copy scantlings panel if no need for splitting
                    if (copy is ISingleSkinGirderWizardProperties girderProperties && girderProperties.GetPanel() == null)
                    {
                        girderProperties.SetPanelsOnCopy(sub, original, input);
                    }
                }
            }
        }

        /// <summary>
        /// Returns false for a null surface. Otherwise it returns what IsPlane reports, with plane
        /// as its out value.
        /// </summary>
        private static bool TryGetPlane(SurfaceConceptBase surface, out PlaneObject plane)
        {
            plane = null;
            if (surface == null)
            {
                return false;
            }

            var isPlane = surface.Surface.IsPlane(out plane);
            return isPlane;
        }

        /// <summary>
        /// Groups surfaces that lie in the same plane according to IsSamePlaneAs. A non-planar
        /// surface gets its own null-keyed group and is never merged. Popping from the stack
        /// reverses the input order: input A, B on plane P and C non-planar gives [(null,[C]),
        /// (P,[B,A])].
        /// </summary>
        private static List<Tuple<PlaneObject, List<SurfaceConceptBase>>> GroupByPlane(
            IEnumerable<SurfaceConceptBase> surfaces)
        {
            var planesToSurface = new List<Tuple<PlaneObject, List<SurfaceConceptBase>>>();
            var surfacesToGroup = new Stack<SurfaceConceptBase>(surfaces);
            while (surfacesToGroup.Any())
            {
                var surface = surfacesToGroup.Pop();

                if (TryGetPlane(surface, out var currentPlane))
                {
                    // The null check skips the groups of non-planar surfaces.
                    var samePlaneGroup = planesToSurface.FirstOrDefault(p => p.Item1 != null && p.Item1.IsSamePlaneAs(currentPlane));
                    if (samePlaneGroup != null)
                    {
                        samePlaneGroup.Item2.Add(surface);
                    }
                    else
                    {
                        planesToSurface.Add(new Tuple<PlaneObject, List<SurfaceConceptBase>>(currentPlane,
                            new List<SurfaceConceptBase>() { surface }));
                    }
                }
                else
                {
                    planesToSurface.Add(new Tuple<PlaneObject, List<SurfaceConceptBase>>(null,
                        new List<SurfaceConceptBase>() { surface }));
                }
            }

            return planesToSurface;
        }

        /// <summary>
        /// Uses the same stack-based grouping as GroupByPlane, keyed by owner-limits definition.
        /// Surfaces with equal free-edge limits share the group of the first definition popped.
        /// Surfaces without such a definition each get their own null-keyed group.
        /// </summary>
        private static List<Tuple<OwnerLimitsSurfaceObjectDefinition, List<SurfaceConceptBase>>> GroupByFreeEdges(
            IEnumerable<SurfaceConceptBase> surfaces)
        {
            var freeEdgesToSurface = new List<Tuple<OwnerLimitsSurfaceObjectDefinition, List<SurfaceConceptBase>>>();
            var surfacesToGroup = new Stack<SurfaceConceptBase>(surfaces);
            while (surfacesToGroup.Any())
            {
                var currentSurface = surfacesToGroup.Pop();

                if (currentSurface is SurfaceObjectConcept so &&
                    so.Definition is OwnerLimitsSurfaceObjectDefinition def)
                {
                    var sameDefGroup = freeEdgesToSurface.FirstOrDefault(g => AreFreeEdgesTheSame(g.Item1, currentSurface));
                    if (sameDefGroup != null)
                    {
                        sameDefGroup.Item2.Add(currentSurface);
                    }
                    else
                    {
                        freeEdgesToSurface.Add(new Tuple<OwnerLimitsSurfaceObjectDefinition, List<SurfaceConceptBase>>(
                            def, new List<SurfaceConceptBase>() { currentSurface }));
                    }
                }
                else
                {
                    freeEdgesToSurface.Add(new Tuple<OwnerLimitsSurfaceObjectDefinition, List<SurfaceConceptBase>>(
                        null, new List<SurfaceConceptBase>() { currentSurface }));
                }
            }

            return freeEdgesToSurface;
        }

        /// <summary>
        /// Two definitions match when they have the same number of free-edge limits and each
        /// existing limit has a current limit with the same restriction and plane and a value
        /// within Tolerance.Snap1D. Two definitions with no free-edge limits also match. For
        /// example, {X &gt; 10, Z &lt; 4} matches {Z &lt; 4, X &gt; 10}.
        /// </summary>
        private static bool AreFreeEdgesTheSame(OwnerLimitsSurfaceObjectDefinition existingDef, SurfaceConceptBase surface)
        {
            if (!(surface is SurfaceObjectConcept so) || !(so.Definition is OwnerLimitsSurfaceObjectDefinition def))
            {
                return false;
            }

            var existingLimits = GetFreeEdgeLimits(existingDef);
            var currentLimits = GetFreeEdgeLimits(def);
            if (existingLimits.Count == 0 && currentLimits.Count == 0)
                return true;
            if (existingLimits.Count != currentLimits.Count)
                return false;
            foreach (var existing in existingLimits)
            {
                if (!currentLimits.Any(l =>
                    Math.Abs(l.Value.ValueInMeter - existing.Value.ValueInMeter) < Tolerance.Snap1D
                    && l.Restriction == existing.Restriction && l.RestrictionPlane == existing.RestrictionPlane))
                {
                    return false;
                }
            }
            return true;
        }

        private static bool HasFreeEdgeCurve(OwnerLimitsSurfaceObjectDefinition def)
        {
            // A null definition gives false.
            return def?.SurfaceLimits.Any(l => l.Curve.HasValue) ?? false;
        }

        /// <summary>
        /// Returns limits that are related to the bounding box of the surface object. I.e. free edges.
        /// </summary>
        private static List<SurfaceLimitConcept> GetFreeEdgeLimits(OwnerLimitsSurfaceObjectDefinition def)
        {
            // Keeps only the limits for which HasPlane is true, minus the default centre-line
            // limit.
            return def.SurfaceLimits.Where(l =>
                    l.HasPlane(out _, out _)
                    && !IsDefaultCentreLineLimit(l))
                .ToList();
        }

        /// <summary>
        /// Limit created to prevent copy from crossing centerline. 
        /// </summary>
        private static bool IsDefaultCentreLineLimit(SurfaceLimitConcept limit)
        {
            // A Y limit at 0 m, within Snap1D, is dropped. A Y limit at 1 m or an X limit at 0 m
            // is kept.
            return Math.Abs(limit.Value.ValueInMeter) < Tolerance.Snap1D
                   && limit.RestrictionPlane == EnumIntersectPlane.Y;
        }


        /// <summary>
        /// Groups surfaces by combined parent, and index 0 always holds surfaces with no combined
        /// relation. A selected combined surface gets a group with all of its subs, which replaces
        /// any subs collected earlier. A selected sub joins its parent's group only once. For
        /// example, selecting s1 and then combined K (subs s1, s2) gives [(null,[]), (K,[s1,s2])].
        /// </summary>
        private static List<Tuple<SurfaceConceptBase, List<SurfaceConceptBase>>> GroupByCombined(
            IEnumerable<SurfaceConceptBase> surfaces)
        {
            var combinedToSurfaces = new List<Tuple<SurfaceConceptBase, List<SurfaceConceptBase>>>()
            {
                new(null, new List<SurfaceConceptBase>()) // Has to be first to represent non-combined surfaces
            };
            foreach (var surface in surfaces)
            {
                if (surface.IsCombined(out List<SurfaceConceptBase> subSurfaces))
                {
                    var group = combinedToSurfaces.FirstOrDefault(g => g.Item1 == surface);
                    if (group != null)
                    {
                        group.Item2.Clear();
                        group.Item2.AddRange(subSurfaces);
                    }
                    else
                    {
                        combinedToSurfaces.Add(new Tuple<SurfaceConceptBase, List<SurfaceConceptBase>>(surface,
                            subSurfaces));
                    }
                }
                else if (surface.TryGetCombinedSurface(out var combined))
                {
                    var group = combinedToSurfaces.FirstOrDefault(g => g.Item1 == combined);
                    // A new group is added only when none exists for this combined surface; a
                    // surface the group already holds is not added again.
                    if (group != null)
                    {
                        if (!group.Item2.Contains(surface))
                            group.Item2.Add(surface);
                    }
                    else
                    {
                        combinedToSurfaces.Add(new Tuple<SurfaceConceptBase, List<SurfaceConceptBase>>(combined,
                            new List<SurfaceConceptBase> { surface }));
                    }
                }
                else
                {
                    // Surfaces with no combined relation go to the null-keyed group at index 0.
                    combinedToSurfaces[0].Item2.Add(surface);
                }
            }

            return combinedToSurfaces;
        }

        /// <summary>
        /// Creates the flattened, transformed copy, named after the original with Copy appended,
        /// and registers it with the part as added from the original. When input.Copy is false it
        /// throws NotImplementedException before anything is created.
        /// </summary>
        private static SurfaceConceptBase CreateOwnerSurface(GeometryPartConceptModel part,
            CopyTranslateGeometryInput input,
            SurfaceConceptBase surface)
        {
            if (!input.Copy)
            {
                throw new NotImplementedException(
                    "Support for translating surfaces, without also copying, is not implemented yet");
            }

            var transformInfo = input.CreateTransformationInfo();
            // Every direct copy of a surface gets the same name, so copying the same surface to
            // several positions repeats that name.
            var transformedName = surface.Name + "Copy";

            SurfaceConceptBase copied = input.Copy
                ? surface.CreateFlattenedCopy(part, transformedName, null, transformInfo, false)
                : surface;

            if (input.Copy)
            {
                part.OnGeometryAdded(new List<SurfaceConceptBase> { copied }, surface);
            }

            return copied;
        }
    }
}
