/*
 * Builds surface objects in a geometry part from wizard input. Each owner surface is cut by its
 * intersections with the part's other surfaces, by suggested limits and by free edges into a
 * temporary surface. Each face of that surface becomes a limit-defined surface concept. When the
 * input is symmetric, the owner is mirrored for a second pass, and connected pieces can be grouped
 * into combined surfaces. Explode, split and dissolve reuse the same pipeline through an explode
 * input built around an existing surface. The work runs inside a services-suspension scope and an
 * undo scope that is completed only on the success paths. A private TempLocalData object carries
 * the shared state between the nested CreateSurfaceObjects overloads, so the order of their steps
 * matters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using OBBEBEX.One.Geometry;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceConcepts.Helpers;
using GALDALOR.Commons.SurfaceConcepts.Interfaces;
using GALDALOR.Commons.SurfaceConcepts.UndoRedo;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Helpers;
using GALDALOR.Commons.SurfaceGeometry.Interfaces;
using GALDALOR.Commons.SurfaceGeometry.Services;

namespace GALDALOR.Commons.SurfaceConcepts.Commands
{
    /// <summary>
    /// Stateless entry points: every call builds its own TempLocalData and passes it down the
    /// helper chain, so no state outlives a call apart from what is written into the part.
    /// </summary>
    public static class CreateSurfaceObjectsIn3DModelCommand
    {
        /// <summary>
        /// Seam name put on the centre-plane intersection curve in
        /// CreateCentrePlaneIntersectionCurve. TryGetSurfaceLimitDataFromLimitCurve later matches
        /// it to map face edges back to the centre-plane limit.
        /// </summary>
        private const string _centreLineLimitName = "Y0Plane";

        /// <summary>
        /// Overload for callers that need none of the created surfaces; all three outputs are
        /// discarded.
        /// </summary>
        public static void Create(Global3DModelSurfaceWizardInput input)
        {
            Create(input, out _, out _, out _);
        }

        /// <summary>
        /// Creates surface objects from either global 3d wizard input, or a 3d model surface that is to be exploded.
        /// </summary>
        /// <param name="input"></param>
        /// <param name="combinedSurfacePort"></param>
        /// <param name="combinedSurfaceSB"></param>
        /// <param name="independentSplitSurfaces"></param>
        public static void Create(Global3DModelSurfaceWizardInput input, 
            out SurfaceConcept combinedSurfacePort,
            out SurfaceConcept combinedSurfaceSB,
            out List<SurfaceConceptBase> independentSplitSurfaces)
        {
            // Both sides can produce several combined surfaces, but this overload exposes only the
            // first of each; any others stay in the part without being returned.
            Create_Internal(input, out List<SurfaceConcept> combinedSurfacesPort, out List<SurfaceConcept> combinedSurfacesSB, out independentSplitSurfaces);
            combinedSurfacePort = combinedSurfacesPort?.FirstOrDefault();
            combinedSurfaceSB = combinedSurfacesSB?.FirstOrDefault();
        }

        /// <summary>
        /// Validates and completes the input, then runs the whole pipeline inside one undo scope.
        /// The outer-shell input takes a separate path. Other inputs are split per owner, grouped
        /// into combined surfaces, announced to the part, and cleaned of invalid surfaces.
        /// </summary>
        private static void Create_Internal(Global3DModelSurfaceWizardInput input,
            out List<SurfaceConcept> combinedSurfacesPort, 
            out List<SurfaceConcept> combinedSurfacesSB, 
            out List<SurfaceConceptBase> independentSplitSurfaces)
        {
            try
            {
                // A missing part falls back to the workspace's current item. That can still be
                // null, which the check below turns into an error.
                if (input.Part == null)
                {
                    input.Part = GetCurrentPart();
                }

                // Connection 3D graphics are turned off on structural parts before any geometry is
                // created; nothing in this method turns them back on.
                if (input.Part is IStructuralPart part)
                {
                    part.ShouldCreateConnections3DGraphics = false;
                }

                if (input.Part == null)
                {
                    throw new GenericGeometryException("Could not create surface - no geometry model defined.");
                }
                if (input.Name == null)
                {
                    throw new GenericGeometryException("Could not create surface - no name set.");
                }

                // Must run before CreateSurfaceObjects, which decides whether to add its own
                // centre-plane curve by looking for a Y greater-than entry in SuggestedLimits.
                RemoveUnnecessaryCentreLineLimit(input);
                using (GetSuspendServicesScope())
                {
                    // Complete is reached only on the two success paths; when an exception
                    // escapes, the scope is disposed without it.
                    using (var undoScope = input.Part.BeginGeometryUndoScope(input.GetScriptString(), "Create surfaces."))
                    {
                        // Outer-shell input skips intersection and splitting altogether: the
                        // helper's single result is returned as the only independent surface, and
                        // both combined lists are empty.
                        if (input is Global3DModelOuterShellInput outerShellInput)
                        {
                            var outerShellHelper = new CreateOuterShellHelper(outerShellInput);
                            var outerShell = outerShellHelper.CreateOuterShell();

                            combinedSurfacesPort = new List<SurfaceConcept>();
                            combinedSurfacesSB = new List<SurfaceConcept>();
                            independentSplitSurfaces = new List<SurfaceConceptBase>() { outerShell };
                            undoScope.Complete();
                            return;
                        }

                        // Produces the split surfaces for each side, already deduplicated, sorted
                        // and named.
                        CreateSurfaceObjects(input, out var splitSurfacesPort, out var splitSurfacesSB);
                        GatherSplitSurfacesAndCreateCombinedSurface(input, out combinedSurfacesPort, out combinedSurfacesSB, out independentSplitSurfaces, splitSurfacesPort, splitSurfacesSB);

                        // Announces the results to the part, and can throw when
                        // ReportErrorIfNoSurfacesFound is set and nothing usable was produced.
                        OnGeometryCreated(input, combinedSurfacesPort, combinedSurfacesSB, independentSplitSurfaces, splitSurfacesPort, splitSurfacesSB);

                        // The full set, including the sub surfaces inside each combined surface,
                        // is passed so that DeleteInvalidSurfaces sees every surface made in this
                        // call.
                        var allSurfaces = GetAllSurfaces(combinedSurfacesPort, combinedSurfacesSB, independentSplitSurfaces);

                        input.Part.DeleteInvalidSurfaces(allSurfaces);

                        undoScope.Complete();
                    }
                }
            }
            catch (GenericGeometryException e)
            {
                throw new Exception(e.Message);
            }
            catch (Exception e)
            {
                throw new Exception(input.GetGenericErrorMessage(), e);
            }
        }

        /// <summary>
        /// Flattens the results into one list: each combined surface followed by its sub surfaces,
        /// then the independent surfaces. A null list is skipped instead of failing.
        /// </summary>
        private static IEnumerable<SurfaceConceptBase> GetAllSurfaces(List<SurfaceConcept> combinedSurfacesPort,
            List<SurfaceConcept> combinedSurfacesSb, List<SurfaceConceptBase> independentSplitSurfaces)
        {
            var allSurfaces = new List<SurfaceConceptBase>();

            if (combinedSurfacesPort != null)
            {
                foreach (var surface in combinedSurfacesPort)
                {
                    allSurfaces.Add(surface);
                    if (surface.IsCombined(out List<SurfaceConceptBase> splitSurfaces))
                    {
                        allSurfaces.AddRange(splitSurfaces);
                    }
                }
            }

            if (combinedSurfacesSb != null)
            {
                foreach (var surface in combinedSurfacesSb)
                {
                    allSurfaces.Add(surface);
                    if (surface.IsCombined(out List<SurfaceConceptBase> splitSurfaces))
                    {
                        allSurfaces.AddRange(splitSurfaces);
                    }
                }
            }

            if (independentSplitSurfaces != null)
            {
                allSurfaces.AddRange(independentSplitSurfaces);
            }
            
            return allSurfaces;
        }

        /// <summary>
        /// On a part that is not mirrored, removes the first suggested limit that is a plain Y
        /// greater-than limit at zero. With that entry gone, ShouldInsertCentreLineLimit(input)
        /// becomes true, and the pipeline adds its own centre-plane curve instead. Example: limits
        /// [Y &gt; 0m, X &lt; 10m] on an unmirrored part leave [X &lt; 10m]. On a mirrored part the
        /// list is left untouched.
        /// </summary>
        private static void RemoveUnnecessaryCentreLineLimit(Global3DModelSurfaceWizardInput input)
        {
            if (input == null)
            {
                return;
            }

            if (!ShouldInsertCentreLineLimit(input.Part))
            {
                return;
            }

            SurfaceObjectLimitData centreLineLimit = input.SuggestedLimits?.FirstOrDefault(IsCentreLineLimit);
            if (centreLineLimit != null)
            {
                input.SuggestedLimits.Remove(centreLineLimit);
            }
        }

        /// <summary>
        /// A centre-line limit is a coordinate limit on Y with a greater-than restriction, no
        /// limiting surface or curve, and a coordinate whose value in metres is within
        /// Tolerance.Snap1D of zero. Coordinate is checked for null before it is parsed.
        /// </summary>
        private static bool IsCentreLineLimit(SurfaceObjectLimitData l)
        {
            return l.Plane == EnumCoordinate.Y &&
                   l.Restriction == GeometryRestrictions.GreaterThan &&
                   l.Coordinate != null &&
                   l.Surface == null &&
                   l.Curve == null &&
                   Math.Abs(new LengthParameter(l.Coordinate).ValueInMeter) < Tolerance.Snap1D;
        }

        /// <summary>
        /// The error check only looks at the split surfaces, not the combined ones. Independent
        /// surfaces are handed to the part only when the input asks for scantlings panels. Combined
        /// surfaces are always first marked as created and then handed over. For explode input, the
        /// exploded surface is passed as the surface to preserve.
        /// </summary>
        static void OnGeometryCreated(Global3DModelSurfaceWizardInput input, List<SurfaceConcept> combinedSurfacePort, List<SurfaceConcept> combinedSurfaceSb, IReadOnlyCollection<SurfaceConceptBase> independentSplitSurfaces, IEnumerable<SurfaceConceptBase> splitSurfacesPort, IEnumerable<SurfaceConceptBase> splitSurfacesSB)
        {
            var allSurfaces = new List<SurfaceConceptBase>();
            allSurfaces.AddRange(splitSurfacesPort);
            allSurfaces.AddRange(splitSurfacesSB);

            var surfaceToPreserve = (input as Global3DModelExplodeSurfaceInput)?.Surface;

            if (independentSplitSurfaces.Count > 0 && input.CreateScantlingsPanels)
            {
                input.Part.OnGeometryAdded(independentSplitSurfaces, surfaceToPreserve);
            }

            if (combinedSurfacePort?.Count > 0)
            {
                combinedSurfacePort.ForEach(s => SurfaceGeometryConceptsCommands.OnSurfaceCreated(s, true));
                input.Part.OnGeometryAdded(combinedSurfacePort.OfType<SurfaceConceptBase>().ToList(), surfaceToPreserve);
            }
            if (combinedSurfaceSb?.Count > 0)
            {
                combinedSurfaceSb.ForEach(s => SurfaceGeometryConceptsCommands.OnSurfaceCreated(s, true));
                input.Part.OnGeometryAdded(combinedSurfaceSb.OfType<SurfaceConceptBase>().ToList(), surfaceToPreserve);
            }

            if (input.ReportErrorIfNoSurfacesFound)
            { 
                // Fails when there are no split surfaces at all, or when every split surface has
                // an empty face list.
                if (allSurfaces.Count == 0 || allSurfaces.All(s => s.Surface.Faces.Count == 0))
                { 
                    throw new GenericGeometryException(input.GetLimitLoopNotFoundErrorString());
                } 
            }
        }

        /// <summary>
        /// Handles each side on its own. With more than one split and the SplitToSubSurfaces
        /// option, connected splits are clustered: a cluster of one stays independent, and a larger
        /// cluster becomes one combined surface. Otherwise every split stays independent. Example:
        /// port splits A, B, C where only A and B touch give one combined surface (A, B) and
        /// independent C.
        /// </summary>
        private static void GatherSplitSurfacesAndCreateCombinedSurface(Global3DModelSurfaceWizardInput input,
            out List<SurfaceConcept> combinedSurfacesPort,
            out List<SurfaceConcept> combinedSurfacesSB,
            out List<SurfaceConceptBase> independentSplitSurfaces, List<SurfaceConceptBase> splitSurfacesPort,
            List<SurfaceConceptBase> splitSurfacesSB)
        {
            combinedSurfacesPort = new List<SurfaceConcept>();
            combinedSurfacesSB = new List<SurfaceConcept>();
            independentSplitSurfaces = new List<SurfaceConceptBase>();

            if (splitSurfacesPort.Count > 1 && input.SplitAtIntersectingGeometry == SplitOptions.SplitToSubSurfaces)
            {
                // Group all connected surfaces and create combined surface.
                foreach (var continuousSurfaces in SurfaceConceptHelper.GetContinuousClusters(splitSurfacesPort))
                {
                    if (continuousSurfaces.Count == 1)
                    {
                        independentSplitSurfaces.Add(continuousSurfaces[0]);
                    }
                    else
                    {
                        var combinedSurface = CreateCombinedSurface(continuousSurfaces, input);
                        combinedSurfacesPort.Add(combinedSurface);
                    }
                }
            }
            else
            {
                independentSplitSurfaces.AddRange(splitSurfacesPort);
            }
            if (splitSurfacesSB.Count > 1 && input.SplitAtIntersectingGeometry == SplitOptions.SplitToSubSurfaces)
            {
                // Group all connected surfaces and create combined surface.
                foreach (var continuousSurfaces in SurfaceConceptHelper.GetContinuousClusters(splitSurfacesSB))
                {
                    if (continuousSurfaces.Count == 1)
                    {
                        independentSplitSurfaces.Add(continuousSurfaces[0]);
                    }
                    else
                    {
                        var combinedSurface = CreateCombinedSurface(continuousSurfaces, input);
                        combinedSurfacesSB.Add(combinedSurface);
                    }
                }
            }
            else
            {
                independentSplitSurfaces.AddRange(splitSurfacesSB);
            }
        }

        /// <summary>
        /// The combined surface takes the input name, and its function types and water-tightness
        /// are copied from the input. These three properties are set inside an InitializationScope
        /// created with both flags false.
        /// </summary>
        private static SurfaceConcept CreateCombinedSurface(List<SurfaceConceptBase> splitSurfaces, Global3DModelSurfaceWizardInput input)
        {
            var combinedSurface = CreateCombinedSurfaceCommand.Create(input.Part, input.Name, splitSurfaces, false, false);

            using (new InitializationScope(false, false))
            {
                combinedSurface.FunctionType = input.FunctionType;
                combinedSurface.FunctionTypeLevel2 = input.FunctionType2;
                combinedSurface.IsWaterTight.Value = input.IsWaterTight;
            }

            return combinedSurface;
        }
        
        /// <summary>
        /// Removes, for each owner, the split surfaces that overlap other planar surfaces in the
        /// part. Overlapping groups are then rebuilt: the joined geometry is cut again against the
        /// same owner, and the new pieces replace the removed ones. Both the per-owner lists and
        /// allSurfaces are changed in place. Finally, surfaces that are no longer attached to a
        /// part are dropped.
        /// </summary>
        private static void RemoveDuplicatedSurfaces(
            Global3DModelOwnerSurface owner,
            Global3DModelSurfaceWizardInput input,
            List<SurfaceConceptBase> allSurfaces,
            Dictionary<SurfaceConceptBase, List<SurfaceConceptBase>> ownersAndSurfaces,
            TempLocalData inputLocalData)
        {
            foreach (var entry in ownersAndSurfaces)
            {
                var owningSurface = entry.Key;
                var surfacesOnOwner = entry.Value;
                // Surfaces already on this owner, plus every surface made in this process, are
                // excluded as duplicate candidates, so a split is never compared with its siblings
                // or its owners.
                var surfacesOnOwnerSet = new HashSet<SurfaceConceptBase>(surfacesOnOwner);
                surfacesOnOwnerSet.UnionWith(inputLocalData.SurfacesInThisProcess);

                var toJoin = new List<Tuple<List<Surface>, List<SurfaceConceptBase>>>();

                // Runs backwards so that RemoveAt(i) does not shift entries still to be visited.
                for (int i = surfacesOnOwner.Count - 1; i >= 0; i--)
                {
                    var potentialDuplicateSurface = surfacesOnOwner[i];

                    // Try add back any cut out hole that was previously removed, if the real surface still should have a hole
                    var removedCurveReferences = new List<CurveReference>();
                    // Leftover curves that were cut away earlier are added back as holes for the
                    // overlap test, but only when the curve's midpoint (T = 0.5) lies on this
                    // surface. The curve references are kept so the holes can be removed again.
                    if (inputLocalData.leftoverCurvesMap != null && inputLocalData.leftoverCurvesMap.TryGetValue(potentialDuplicateSurface.Surface, out var leftovers))
                    {
                        foreach (var curveFromLeftover in leftovers)
                        {
                            Point3D lPoint = curveFromLeftover.GetPointAtT(0.5);
                            if (potentialDuplicateSurface.Surface.IsPointOnSurface(lPoint, true))
                            {
                                removedCurveReferences.Add(potentialDuplicateSurface.Surface.AddCurve(curveFromLeftover));
                            }
                        }
                    }
                    
                    // True means the surface was judged a duplicate. It is then taken out of both
                    // lists and deleted from the part. Any join result is kept so the overlapping
                    // region can be rebuilt below.
                    if (RemoveOrJoinSurfaceIfDuplicatesInProcess(potentialDuplicateSurface, out var result, surfacesOnOwnerSet))
                    {
                        // Have to remove added curves because there could a be a reference to some part of this surface later on
                        foreach (var refer in removedCurveReferences)
                        {
                            potentialDuplicateSurface.Surface.RemoveCurve(refer);
                        }
                        
                        surfacesOnOwner.RemoveAt(i);
                        allSurfaces.Remove(potentialDuplicateSurface);
                        input.Part.Delete(potentialDuplicateSurface, false, true);
                        toJoin.Add(result);
                    }

                    // Have to remove added curves because there could a be a reference to some part of this surface later on
                    foreach (var refer in removedCurveReferences)
                    {
                        potentialDuplicateSurface.Surface.RemoveCurve(refer);
                    }
                }

                foreach (var tuple in toJoin)
                {
                    // Picks the last non-null surface in the group that is not part of this
                    // process. When every member was made here, nothing outside overlapped and the
                    // group is not rebuilt.
                    SurfaceConceptBase surfaceAddedBySplitCommand = null;
                    foreach (SurfaceConceptBase item in tuple.Item2)
                    {
                        if (inputLocalData.SurfacesInThisProcess.Contains(item) || item == null)
                        {
                            continue;
                        }

                        surfaceAddedBySplitCommand = item;
                    }

                    if (surfaceAddedBySplitCommand == null)
                    {
                        continue;
                    }

                    // Fresh state is built for each rebuild, using the centre-line settings of the
                    // port pass. SurfacesInThisProcess is left unset here, because the owner-level
                    // CreateSurfaceObjects assigns it.
                    TempLocalData localData = new TempLocalData
                    {
                        BaseName = input.Name,
                        InsertLimitAtCentreLine = ShouldInsertCentreLineLimit(input),
                        CentrePlaneLimit = ShouldInsertCentreLineLimit(input)
                            ? CreateCentrePlaneLimitData(GeometryRestrictions.GreaterThan)
                            : null
                    };

                    foreach (var joinedSurface in tuple.Item1)
                    {
                        // The joined geometry is broken into planar surfaces. Each one becomes
                        // JoinedSurfaceFromOverlap and is cut against the same owning surface
                        // only, passed as validIndependentOwner, so faces outside it are dropped.
                        var planeSurfaces = input.Part.BuildSurfacesFromPlaneFaces(joinedSurface.Faces);
                        var createdSplits = new List<SurfaceConceptBase>();
                        var splitsAndSources = new List<Tuple<SurfaceConceptBase, Surface>>();

                        foreach (var planeSurface in planeSurfaces)
                        {
                            localData.JoinedSurfaceFromOverlap = planeSurface;
                            CreateSurfaceObjects(owner, input, localData, out var joinedSplits, owningSurface);
                            foreach (var split in joinedSplits.Values.SelectMany(v => v))
                            {
                                splitsAndSources.Add(new Tuple<SurfaceConceptBase, Surface>(split, planeSurface));
                                createdSplits.Add(split);
                            }
                            surfacesOnOwnerSet.UnionWith(localData.SurfacesInThisProcess);
                        }

                        // The new splits are announced before filtering, so splits that get
                        // deleted below have been announced too.
                        SurfaceGeometryConceptsCommands.OnIndependentSurfacesCreated(input.Part, createdSplits);

                        // Drop splits that were removed, or that reach outside the surface they were created from
                        foreach (var splitAndSource in splitsAndSources)
                        {
                            if (splitAndSource.Item1.ParentPart == null)
                            {
                                createdSplits.Remove(splitAndSource.Item1);
                            }
                            else if (!splitAndSource.Item2.BoundingBox.IncludesGentle(splitAndSource.Item1.BoundingBox, 1e-05))
                            {
                                splitAndSource.Item1.ParentPart.Delete(splitAndSource.Item1, false, false);
                                createdSplits.Remove(splitAndSource.Item1);
                            }
                        }

                        // A second duplicate pass runs without joining: any rebuilt split that
                        // still overlaps another planar surface is deleted outright.
                        for (int k = createdSplits.Count - 1; k >= 0; k--)
                        {
                            if (RemoveOrJoinSurfaceIfDuplicatesInProcess(createdSplits[k], out _, surfacesOnOwnerSet, false))
                            {
                                createdSplits.RemoveAt(k);
                            }
                        }

                        allSurfaces.AddRange(createdSplits);
                        // Rebuilt splits are added to the owner's list only when missing, so a
                        // split is never listed twice.
                        foreach (var split in createdSplits)
                        {
                            if (!surfacesOnOwner.Contains(split))
                            {
                                surfacesOnOwner.Add(split);
                            }
                        }
                    }
                }



                RemoveSurfacesNotAttachedToParent(surfacesOnOwner);
                // The owning surface is deleted only when no split remains on it and the owner
                // wrapper holds several independent owners.
                if (surfacesOnOwner.Count == 0 && owner.HasManyIndependentOwners(out _))
                {
                    input.Part.Delete(owningSurface, deleteSourcesIfPossible: false, keepShapeOnTargets: false);
                }
            }
            
            RemoveSurfacesNotAttachedToParent(allSurfaces);
        }

        /// <summary>
        /// This function removes surfaces that are dublicated of other surfaces. This happens if split command which splits on free edges was split into two. With dirty geometric functions, one new out of that new dividing line will clip out a part of the original surface. The point of this function is to remove such surfaces
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="surfaceObject"></param>
        /// <param name="splitSurfaces"></param>
        public static void RemoveDuplicatedSurfaces(SurfaceConceptBase owner, SurfaceObjectConcept surfaceObject, out List<SurfaceConceptBase> splitSurfaces)
        {
            // The result list starts as the surface object itself, so a null owner or surface
            // returns that single entry unchanged.
            splitSurfaces = new List<SurfaceConceptBase> { surfaceObject };
            
            if (owner == null || surfaceObject == null)
            {
                return;
            }

            var ownerSurface = Global3DModelOwnerSurface.CreateIndependentOwner(owner);

            // The dictionary holds the same list instance as splitSurfaces, so removals and
            // additions made by the private overload show up directly in the out parameter.
            var ownersAndSurfaces = new Dictionary<SurfaceConceptBase, List<SurfaceConceptBase>>
            {
                { owner, splitSurfaces }
            };

            // I don't think the free edges should be anything else than true, given the explode / split mechanics. But it should be somewhat ok.
            var input = new Global3DModelPlanarSurfaceWizardInput
            {
                AllowFreeEdges = true,
                FunctionType = surfaceObject.FunctionType,
                FunctionType2 = surfaceObject.FunctionTypeLevel2,
                Name = surfaceObject.Name,
                IsWaterTight = surfaceObject.IsWaterTight.Value,
                Part = owner.ParentPart,
                SplitAtIntersectingGeometry = SplitOptions.SplitToSubSurfaces
            };

            // The surface object and the owner are both put in the process set, so neither can be
            // treated as a duplicate of the other.
            var localData = new TempLocalData { SurfacesInThisProcess = new HashSet<SurfaceConceptBase>(splitSurfaces) };
            localData.SurfacesInThisProcess.Add(owner);
            RemoveDuplicatedSurfaces(ownerSurface, input, splitSurfaces, ownersAndSurfaces, localData);

            // Names are reassigned only when the result differs from the input, that is when there
            // are several pieces or one piece that is a different object. A single replacement
            // piece then takes the original surface object's name.
            if (splitSurfaces.Count > 1 || (splitSurfaces.Count == 1 && !ReferenceEquals(splitSurfaces[0], surfaceObject)))
            {
                AdjustSurfaceNames(input.Part, surfaceObject.Name, splitSurfaces);
            }
        }

        /// <summary>
        /// Surfaces with no ParentPart count as removed from the model and are dropped from the
        /// list.
        /// </summary>
        private static void RemoveSurfacesNotAttachedToParent(List<SurfaceConceptBase> surfaces)
        {
            surfaces.RemoveAll(s => s.ParentPart == null);
        }

        /// <summary>
        /// Returns true in two cases. In the first, newSurface was deleted as a duplicate of an
        /// overlapping coplanar surface: an equal one, or any overlapping one when allowJoin is
        /// false, and the join output is cleared. In the second, overlapping groups were joined
        /// into new geometry that is returned in joinedSurfaces; newSurface is not deleted here,
        /// and the caller deletes it. A null or non-planar newSurface returns false.
        /// </summary>
        private static bool RemoveOrJoinSurfaceIfDuplicatesInProcess(SurfaceConceptBase newSurface, out Tuple<List<Surface>, List<SurfaceConceptBase>> joinedSurfaces, HashSet<SurfaceConceptBase> surfacesInThisProcess, bool allowJoin = true)
        {
            var surfacesOnSamePlane = new List<Tuple<SurfaceConceptBase, PlaneObject>>();
            joinedSurfaces = new Tuple<List<Surface>, List<SurfaceConceptBase>>(new List<Surface>(), new List<SurfaceConceptBase>());

            if (newSurface == null)
            {
                return false;
            }

            if (surfacesInThisProcess == null)
            {
                surfacesInThisProcess = new HashSet<SurfaceConceptBase>();
            }

            if (!newSurface.Surface.IsPlane(out var basePlane))
            {
                return false;
            }

            var basePlaneData = new Tuple<PlaneObject, List<SurfaceConceptBase>>(basePlane, new List<SurfaceConceptBase>());
            
            // Maps every sub surface of a combined surface in the part to its combined parent, for
            // the check that skips sub surfaces of combined surfaces built from this process.
            var combinedSurfaces = new Dictionary<SurfaceConceptBase, SurfaceConceptBase>();
            foreach (var surface in newSurface.ParentPart.Surfaces)
            {
                if (surface.IsCombined(out List<SurfaceConceptBase> surfaces))
                {
                    foreach (var item in surfaces)
                    {
                        combinedSurfaces.Add(item, surface);
                    }
                }
            }
            
            var surfacesInThisProcessSet = new HashSet<Surface>(surfacesInThisProcess.Select(s => s.Surface));

            foreach (var surface in newSurface.ParentPart.Surfaces)
            {
                var otherSurface = surface.Surface;

                if (otherSurface.IsUnboundedPlane())
                {
                    // These are not relevant - and will indeed lead to a lot of unnecessary work.
                    continue;
                }
                
                if (surface.IsOwner)
                {
                    // These are not relevant - and will indeed lead to a lot of unnecessary work.
                    continue;
                }

                if (surface.IsReferenceSurface)
                {
                    // These are not relevant - and will indeed lead to a lot of unnecessary work.
                    continue;
                }

                if (surface.IsCombined())
                {
                    // These are not relevant - and will indeed lead to a lot of unnecessary work.
                    continue;
                }

                if (surfacesInThisProcess.Contains(surface))
                {
                    // A surface cannot duplicate any of the owners or any of the surfaces on the current owner.
                    continue;
                }
                
                // To avoid removing overlapping copies with wert combined surface use only last part of combined surface.
                if ((combinedSurfaces.TryGetValue(surface, out var combinedSurface) && combinedSurface.Surface.SurfacesToCombine.Any(transSurf => surfacesInThisProcessSet.Contains(transSurf.Surface))))
                {
                    continue;
                }

                // If the other surface is not in a plane, this logic is not applicable at all.
                if (!otherSurface.IsPlane(out var otherPlane))
                {
                    continue;
                }
                

                surfacesOnSamePlane.Add(new Tuple<SurfaceConceptBase, PlaneObject>(surface, otherPlane));
            }

            // Of the planar candidates, only those lying in the same plane as newSurface are kept.
            // With none, no overlap is possible and the method returns false.
            foreach (var otherPlaneData in surfacesOnSamePlane)
            {
                if (otherPlaneData.Item2.IsSamePlaneAs(basePlaneData.Item1))
                {
                    basePlaneData.Item2.Add(otherPlaneData.Item1);
                }
            }

            if (basePlaneData.Item2.Count <= 0)
            {
                return false;
            }

            try
            {
                var removeSurfaces = SurfaceConceptHelper.FindSurfaceOverlappingNewSurface(newSurface, basePlaneData.Item2);

                foreach (var overlappingSurfaces in removeSurfaces)
                {
                    // Only groups that contain newSurface and at least one other surface matter.
                    // Within such a group, the first other member that qualifies, by surface
                    // equality when joining is allowed or any member otherwise, deletes newSurface
                    // and ends the search.
                    if (overlappingSurfaces.Count > 1 && overlappingSurfaces.Contains(newSurface))
                    {
                        foreach (var surface in overlappingSurfaces)
                        {
                            if (ReferenceEquals(surface, newSurface))
                            {
                                continue;
                            }

                            if (allowJoin && !Surface.AreSurfacesEqual(newSurface.Surface, surface.Surface, true))
                            {
                                continue;
                            }
                            
                            newSurface.ParentPart.Delete(newSurface, false, true);
                            joinedSurfaces.Item1.Clear();
                            joinedSurfaces.Item2.Clear();
                            return true;
                        }
                        
                        // No member was equal, so the whole group is joined into one geometry. A
                        // null join result is ignored.
                        var joinedSurface = Surface.Join(overlappingSurfaces.Select(s => s.Surface));
                        if (joinedSurface != null)
                        {
                            joinedSurfaces.Item1.Add(joinedSurface);
                            joinedSurfaces.Item2.AddRange(overlappingSurfaces);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogService.Warning(Constants.LogServiceModellingCategory, "Failed to resolve overlaps on surfaces: \r\n", ex);
            }

            if (joinedSurfaces.Item1.Count > 0)
            {
                return joinedSurfaces.Item2.Count > 0;
            }

            return false;
        }

        /// <summary>
        /// A surface can be exploded unless it is flagged CannotExplode or is a GeneralPanel3DBase.
        /// </summary>
        public static bool CanExplode(SurfaceConceptBase surface)
        {
            return !surface.CannotExplode && !(surface is GeneralPanel3DBase);
        }
        
        /// <summary>
        /// Explodes a surface into pieces inside one undo scope that records the Explode script
        /// line. A combined surface explodes each sub surface and keeps any that fail as they are,
        /// is then deleted, and always reports success. A standalone surface reports success only
        /// when it broke into more than one piece. Refused surfaces return false with a null list.
        /// </summary>
        public static bool TryExplodeSurface(SurfaceConceptBase surface, out List<SurfaceConceptBase> explodedSurfaces)
        {
            if (surface == null)
            {
                explodedSurfaces = null;
                return false;
            }

            // This is checked on its own before CanExplode only so that the outer-shell case can
            // log an info message.
            if (surface.CannotExplode)
            {
                LogService.InfoMessage(Constants.LogServiceModellingCategory, "Outer shell surfaces cannot be exploded.");
                explodedSurfaces = null;
                return false;
            }

            if (!CanExplode(surface))
            {
                explodedSurfaces = null;
                return false;
            }
            
            using (GetSuspendServicesScope())
            {
                using (var undoScope = surface.ParentPart.BeginGeometryUndoScope(GetExplodeScriptCommand(surface), "Explode surface"))
                {
                    bool result;

                    if (surface.IsCombined(out List<SurfaceConceptBase> splitSurfaces))
                    {
                        explodedSurfaces = new List<SurfaceConceptBase>();
                        
                        foreach (var splitParentSurface in splitSurfaces)
                        {
                            var success = TryExplodeStandaloneSurface(splitParentSurface, out var splits, true);
                            if (success)
                            {
                                explodedSurfaces.AddRange(splits);
                                // A sub surface that did explode has its deletion reported to the
                                // part through RemoveScantlingsPanelFromExplodedSurface.
                                RemoveScantlingsPanelFromExplodedSurface(splitParentSurface);
                            }
                            else
                            {
                                    explodedSurfaces.Add(splitParentSurface);
                            }
                        }
                        
                        surface.ParentPart.OnSurfaceExploded(surface, explodedSurfaces);
                        // The combined surface is deleted from the current workspace part, not
                        // through surface.ParentPart.
                        GetCurrentPart().Delete(surface, deleteSourcesIfPossible: false, keepShapeOnTargets: false);
                        result = true;
                    }
                    else
                    {
                        result = TryExplodeStandaloneSurface(surface, out explodedSurfaces, true);

                        if (result)
                        {
                            // Combined surfaces that use this surface as a sub surface are updated
                            // first: they are either deleted or rebuilt.
                            HandleCombinedSurfaceWhenExplodedSurfaceIsSubSurface(surface);
                            surface.ParentPart.OnSurfaceExploded(surface, explodedSurfaces);
                            RemoveScantlingsPanelFromExplodedSurface(surface);
                        }                    
                    }
                    undoScope.Complete();

                    return result;
                }
            }
        }

        public static bool CanSplitSurface(SurfaceConceptBase surface)
        {
            return CanExplode(surface);
        }

        /// <summary>
        /// Works like TryExplodeSurface but creates no scantlings panels and leaves a combined
        /// surface in place after splitting its sub surfaces. A translated surface passes
        /// surfaceIsTranslated on, which turns off the no-intersection abort.
        /// </summary>
        public static bool TrySplitSurface(SurfaceConceptBase surface, out List<SurfaceConceptBase> splitSurfaces, bool surfaceIsTranslated = false)
        {
            if (surface == null)
            {
                splitSurfaces = null;
                return false;
            }

            if (surface.CannotExplode)
            {
                LogService.InfoMessage(Constants.LogServiceModellingCategory, "Outer shell surfaces cannot be split.");
                splitSurfaces = null;
                return false;
            }

            if (!CanSplitSurface(surface))
            {
                splitSurfaces = null;
                return false;
            }
            
            using (GetSuspendServicesScope())
            {
                using (var undoScope = surface.ParentPart.BeginGeometryUndoScope(GetSplitScriptCommand(surface), "Split surface"))
                {
                    bool result;

                    // This IsCombined overload yields the sub surfaces as its second out value;
                    // the first is discarded.
                    if (surface.IsCombined(out _, out var splitParentSurfaces))
                    {
                        splitSurfaces = new List<SurfaceConceptBase>();
                        
                        foreach (var splitParentSurface in splitParentSurfaces)
                        {
                            
                            var success = TryExplodeStandaloneSurface(splitParentSurface, out var splits, false, surfaceIsTranslated);
                            if (success)
                            {
                                splitSurfaces.AddRange(splits);
                                RemoveScantlingsPanelFromExplodedSurface(splitParentSurface);
                            }
                            else
                            {
                                splitSurfaces.Add(splitParentSurface);
                            }
                        }
                        
                        surface.ParentPart.OnSurfaceSplit(surface, splitSurfaces);
                        result = true;
                    }
                    else
                    {
                        result = TryExplodeStandaloneSurface(surface, out splitSurfaces, false, surfaceIsTranslated);
                        if (result)
                        {
                            surface.ParentPart.OnSurfaceSplit(surface, splitSurfaces);
                            RemoveScantlingsPanelFromExplodedSurface(surface);
                        }
                        else if (surfaceIsTranslated && surface.ScantlingsPanel == null)
                        {
                            surface.ParentPart.OnGeometryAdded(splitSurfaces, null);
                        }
                    }
                    
                    undoScope.Complete();
                    return result;
                }
            }
        }

        /// <summary>
        /// The script line recorded with the explode undo scope, built from the surface's
        /// scriptable name.
        /// </summary>
        public static string GetExplodeScriptCommand(SurfaceConceptBase surface)
        {
            return "Explode(" + surface.ScriptableName + ");";
        }

        public static string GetSplitScriptCommand(SurfaceConceptBase surface)
        {
            return "Split(" + surface.ScriptableName + ");";
        }

        public static string GetDissolveScriptCommand(SurfaceConceptBase surface)
        {
            return "DissolvePanel(" + surface.ScriptableName + ");";
        }

        /// <summary>
        /// Reports this single surface to its parent part as deleted geometry.
        /// </summary>
        private static void RemoveScantlingsPanelFromExplodedSurface(SurfaceConceptBase surfaceConcept)
        {
            surfaceConcept.ParentPart.OnGeometryDeleted(new List<SurfaceConceptBase> {surfaceConcept});
        }

        /// <summary>
        /// The part first updates the combined surfaces that use this sub surface. Then each
        /// combined target asks its combined definition whether to delete itself or rebuild. A
        /// rebuilt target has its geometry built with the async geometry service and its panel
        /// relations refreshed.
        /// </summary>
        private static void HandleCombinedSurfaceWhenExplodedSurfaceIsSubSurface(SurfaceConceptBase explodedSurface)
        {
            GetCurrentPart().HandleCombinedSurfacesWhenDeletingSubs(new List<SurfaceConceptBase> {explodedSurface});


            foreach (var combinedTarget in explodedSurface.GetCombinedTargets())
            {
                if (combinedTarget.IsCombined(out CombineSurfacesSurfaceDefinition describedCombinedSurface))
                {
                    describedCombinedSurface.OnDeletingReferencedSurface(explodedSurface, null, true, out var deleteTarget, out var rebuildTarget);
                    if (deleteTarget)
                    {
                        GetCurrentPart().Delete(combinedTarget, deleteSourcesIfPossible: false, keepShapeOnTargets: false);
                    }
                    else if (rebuildTarget)
                    {
                        combinedTarget.BuildGeometry(GeometryAsyncService.Service);
                        combinedTarget.ScantlingsPanel?.UpdateRelations(false);
                    }
                }
            }
        }
        
        /// <summary>
        /// Runs the full Create pipeline on an explode input. Success means more than one piece. A
        /// single piece that is a new object is deleted again, unless the surface is translated.
        /// For a translated surface with any result, the original is reported deleted and its panel
        /// cleared. Wizard properties are copied onto every piece. Exceptions from Create propagate
        /// to the caller.
        /// </summary>
        private static bool TryExplodeStandaloneSurface(SurfaceConceptBase surface, out List<SurfaceConceptBase> explodedSurfaces, bool createScantlings = true, bool surfaceIsTranslated = false)
        {
            var input = new Global3DModelExplodeSurfaceInput(surface, createScantlings)
            {
                AbortIfNoIntersectionsFound = !surfaceIsTranslated
            };
            Create(input, out _, out _, out explodedSurfaces);
            var success = explodedSurfaces.Count > 1;

            if (explodedSurfaces.Count == 1 && !ReferenceEquals(explodedSurfaces[0], surface) && !surfaceIsTranslated)
            {
                var helper = new DeleteGeometryConceptHelper(GetCurrentPart(), explodedSurfaces[0]);
                helper.DeleteConcepts();
            }
            else if (surfaceIsTranslated && explodedSurfaces.Count > 0)
            {
                input.Part.OnGeometryDeleted(new []{surface});
                surface.ScantlingsPanel = null;
            }

            if (surface.WizardProperties.HasValue) {
                explodedSurfaces.ForEach(s => s.WizardProperties = surface.WizardProperties);
            }

            return success;
        }

        /// <summary>
        /// Breaks a combined surface back into its sub surfaces without changing their geometry. An
        /// undo action is recorded for each sub surface's ScantlingsPanel, and only the combined
        /// surface is deleted. Returns false for a null or non-dissolvable surface, or when the
        /// surface turns out not to be combined.
        /// </summary>
        public static bool TryDissolveCombinedSurface(SurfaceConceptBase surface)
        {
            if (surface == null)
            {
                return false;
            }

            if (!CanDissolveCombinedSurface(surface))
            {
                return false;
            }

            using (GetSuspendServicesScope())
            {
                using (var undoScope = surface.ParentPart.BeginGeometryUndoScope(GetDissolveScriptCommand(surface), "Dissolve panel"))
                {
                    bool result = false;

                    if (surface.IsCombined(out List<SurfaceConceptBase> splitSurfaces))
                    {
                        surface.ParentPart.OnSurfaceExploded(surface, splitSurfaces);

                        foreach (var splitParentSurface in splitSurfaces)
                        {
                            NauticusHullUndoRedoService.Service.AddUndoRedoAction(new PropertyChangeUndoRedoAction(splitParentSurface, nameof(SurfaceConceptBase.ScantlingsPanel), null, splitParentSurface.ScantlingsPanel));
                        }
                        
                        GetCurrentPart().Delete(surface, deleteSourcesIfPossible: false, keepShapeOnTargets: false);
                        result = true;
                    }

                    undoScope.Complete();

                    return result;
                }
            }
        }
        
        /// <summary>
        /// Dissolving needs a combined surface with more than one sub surface that is not flagged
        /// CannotExplode.
        /// </summary>
        public static bool CanDissolveCombinedSurface(SurfaceConceptBase surface)
        {
            return !surface.CannotExplode && surface.IsCombined(out List<SurfaceConceptBase> splitSurfaces) && splitSurfaces.Count > 1;
        }

        /// <summary>
        /// Null when there is no service container, no workspace service, no current workspace, or
        /// when the current item is not a GeometryPartConceptModel.
        /// </summary>
        private static GeometryPartConceptModel GetCurrentPart()
        {
            return ServiceContainer.Current?.Resolve<IWorkspaceService>()?.CurrentWorkspace?.CurrentItem as GeometryPartConceptModel;
        }

        private static IGlobalGeometryAndRoomsService GetCompartmentsService()
        {
            return ServiceContainer.Current?.TryResolve<IGlobalGeometryAndRoomsService>();
        }

        /// <summary>
        /// Only the data-flow service and the global geometry and rooms service, if one can be
        /// resolved, are passed to the scope. The undo, journal and async geometry services are
        /// left out, and data-flow change notifications are blocked while the scope lives.
        /// </summary>
        private static SuspendServicesScope GetSuspendServicesScope()
        {
            return new SuspendServicesScope(undoRedoService: null,
                dataFlowService: DataFlowService.Service, 
                journalService: null, 
                geometryAsyncService: null,
                globalGeometryService: GetCompartmentsService(),
                blockDataFlowNotifyChanged: true);
        }

        /// <summary>
        /// Runs the port pass on the untrimmed owner. A mirrored starboard pass follows only for
        /// symmetric input whose owner lies on the port side of a mirrored part. Both sides are
        /// then announced, deduplicated, sorted and named. One TempLocalData object is shared by
        /// both passes, and only this entry point creates leftoverCurvesMap.
        /// </summary>
        private static void CreateSurfaceObjects(Global3DModelSurfaceWizardInput input, out List<SurfaceConceptBase> splitSurfacesPort, out List<SurfaceConceptBase> splitSurfacesSB) {
            splitSurfacesPort = new List<SurfaceConceptBase>();
            splitSurfacesSB = new List<SurfaceConceptBase>();

            var inputOwnerSurface = input.CreateUntrimmedOwner();
            // Port-side symmetry holds when a combined owner is on the port side, or when several
            // independent owners all are.
            var portSymmetryOwner = inputOwnerSurface.HasCombinedOwner(out var combinedOwner) && combinedOwner.Surface.IsAtPortSide() ||
                                    inputOwnerSurface.HasManyIndependentOwners(out var owners) && owners.TrueForAll(o => o.Surface.IsAtPortSide());
            var baseNamePort = input.Name;
            // Starboard pieces are named from the input name with " S" appended.
            var baseNameSb = input.Name + " S";
            TempLocalData localData = new TempLocalData
            {
                BaseName = baseNamePort,
                InsertLimitAtCentreLine = ShouldInsertCentreLineLimit(input),
                CentrePlaneLimit = ShouldInsertCentreLineLimit(input)
                    ? CreateCentrePlaneLimitData(GeometryRestrictions.GreaterThan)
                    : null,
                leftoverCurvesMap = new Dictionary<Surface, List<Curve>>()
            };
            CreateSurfaceObjects(inputOwnerSurface, input, localData, out var splitSurfacesMapPort);
            splitSurfacesPort.AddRange(splitSurfacesMapPort.Values.SelectMany(v => v));
            
            var splitSurfacesMapSb = new Dictionary<SurfaceConceptBase, List<SurfaceConceptBase>>();
            Global3DModelOwnerSurface inputOwnerSurfaceMirrored = null;
            if (input.Symmetric && portSymmetryOwner && input.Part.IsMirrored)
            {
                if (combinedOwner != null)
                {
                    var mirroredCombinedOwner = combinedOwner.Mirror();
                    
                    localData.SurfacesInThisProcess.Add(mirroredCombinedOwner);
                    if (mirroredCombinedOwner.IsCombined(out List<SurfaceConceptBase> allOwners))
                    {
                        localData.SurfacesInThisProcess.UnionWith(allOwners);
                    }

                    // The combined owner for the starboard pass is built from the mirrored one
                    // just made.
                    inputOwnerSurfaceMirrored = Global3DModelOwnerSurface.CreateCombinedOwner(mirroredCombinedOwner);
                }
                else
                {
                    if (inputOwnerSurface.HasOneOrManyIndependentOwners(out var independentOwnersPort))
                    {
                        var independentMirroredOwners = new List<SurfaceConceptBase>();
                        foreach (var ownerPort in independentOwnersPort)
                        {
                            var ownerMirrored = ownerPort.Mirror();
                            independentMirroredOwners.Add(ownerMirrored);
                            localData.SurfacesInThisProcess.Add(ownerMirrored);
                        }
                        inputOwnerSurfaceMirrored = Global3DModelOwnerSurface.CreateIndependentOwners(independentMirroredOwners);
                    }
                }
                
                // The starboard pass uses its own base name. It adds no centre-plane curve of its
                // own and uses a less-than Y limit at zero as its centre-plane limit.
                localData.BaseName = baseNameSb;
                localData.InsertLimitAtCentreLine = false;
                localData.CentrePlaneLimit = CreateCentrePlaneLimitData(GeometryRestrictions.LessThan);
                CreateSurfaceObjects(inputOwnerSurfaceMirrored, input, localData, out splitSurfacesMapSb);
                splitSurfacesSB.AddRange(splitSurfacesMapSb.Values.SelectMany(v => v));
            }
	    
            // All splits are announced before deduplication, so some announced splits may be
            // deleted just below.
            SurfaceGeometryConceptsCommands.OnIndependentSurfacesCreated(input.Part, splitSurfacesPort.Concat(splitSurfacesSB));
            RemoveDuplicatedSurfaces(inputOwnerSurface, input, splitSurfacesPort, splitSurfacesMapPort, localData);
            RemoveDuplicatedSurfaces(inputOwnerSurface, input, splitSurfacesSB, splitSurfacesMapSb, localData);
            
            // A translated explode that produced nothing on either side deletes the input's owner
            // surfaces that are not themselves owners.
            if (input is Global3DModelExplodeSurfaceInput explodeInput
                && !explodeInput.AbortIfNoIntersectionsFound
                && !splitSurfacesPort.Any()
                && !splitSurfacesSB.Any()
                && inputOwnerSurface.HasOneOrManyIndependentOwners(out var ownerSurfaces))
            {
                var surfacesToDelete = ownerSurfaces.Where(o => !o.IsOwner);
                input.Part.Delete(surfacesToDelete);
            }
            
            // Sorting comes before naming, so the numeric suffixes follow sort order. Example:
            // three port pieces of "Deck" become "Deck 0", "Deck 1" and "Deck 2", and starboard
            // pieces become "Deck S 0" and so on.
            SortSplitSurfacesByDistanceToReferencePoint(splitSurfacesPort);
            SortSplitSurfacesByDistanceToReferencePoint(splitSurfacesSB);
            AdjustSurfaceNames(input.Part, baseNamePort, splitSurfacesPort);
            AdjustSurfaceNames(input.Part, baseNameSb, splitSurfacesSB);

            // Panel warnings are added for every surface left in the shared process set.
            LogWarningMessages(localData.SurfacesInThisProcess);
        }

        private static void LogWarningMessages(IEnumerable<SurfaceConceptBase> surfaces)
        {
            foreach (var surface in surfaces)
            {
                surface.AddPanelWarnings();
            }
        }

        /// <summary>
        /// True only on an unmirrored part whose suggested limits contain no Y greater-than limit.
        /// Example: limits [X &lt; 10m] give true, and [Y &gt; 2m, X &lt; 10m] give false. A
        /// missing input or part gives false.
        /// </summary>
        private static bool ShouldInsertCentreLineLimit(Global3DModelSurfaceWizardInput input)
        {
            if (input?.Part == null)
            {
                return false;
            }
            
            if (ShouldInsertCentreLineLimit(input.Part))
            {
                return !input.SuggestedLimits.Any(l => l.Plane == EnumCoordinate.Y &&
                                                       l.Restriction == GeometryRestrictions.GreaterThan);
            }

            return false;
        }

        /// <summary>
        /// The centre line is inserted only on parts that are not mirrored. A null part gives
        /// false.
        /// </summary>
        private static bool ShouldInsertCentreLineLimit(IGeometryPartConcept part)
        {
            return part != null && !part.IsMirrored;
        }

        /// <summary>
        /// A single surface gets the base name itself. Several surfaces get the base name plus a
        /// space and their index. Script names are asked from the workspace, using the part's
        /// scriptable-name prefix followed by the display name. An empty or null list is left
        /// alone.
        /// </summary>
        private static void AdjustSurfaceNames(GeometryPartConceptModel part, string baseName, IReadOnlyList<SurfaceConceptBase> splitSurfaces)
        {
            if (splitSurfaces == null || splitSurfaces.Count <= 0)
            {
                return;
            }

            if (splitSurfaces.Count > 1)
            {
                for (int i = 0; i < splitSurfaces.Count; i++)
                {
                    var splitSurface = splitSurfaces[i];
                    var objectName = baseName + " " + i;
                    var scriptName = PluginWorkspace.CurrentInstance().SuggestConceptName(part.GetScriptableNamePrefix() + objectName);
                    SetSurfaceNames(splitSurface, scriptName, objectName);
                }
            }
            else if(splitSurfaces.Count == 1)
            {
                var scriptName = PluginWorkspace.CurrentInstance().SuggestConceptName(part.GetScriptableNamePrefix() + baseName);
                SetSurfaceNames(splitSurfaces[0], scriptName, baseName);
            }
        }

        /// <summary>
        /// The script name goes to the concept's ScriptableName, the geometry's Name and
        /// ParentConceptScriptableName. The display name goes to the concept's Name, DisplayName
        /// and ParentConceptName.
        /// </summary>
        private static void SetSurfaceNames(SurfaceConceptBase splitSurface, string scriptName, string name)
        {
            splitSurface.ScriptableName = scriptName;

            splitSurface.Name = name;
            splitSurface.Surface.Name = scriptName;

            splitSurface.Surface.DisplayName = name;
            splitSurface.Surface.ParentConceptScriptableName = scriptName;
            splitSurface.Surface.ParentConceptName = name;
        }

        /// <summary>
        /// Sorts a copy with a comparer built from the original list, then refills the original.
        /// Callers holding the list instance see the new order.
        /// </summary>
        private static void SortSplitSurfacesByDistanceToReferencePoint(List<SurfaceConceptBase> splitSurfacesUnsorted)
        {
            var sorter = new SplitSurfacesSortComparer(splitSurfacesUnsorted);
            var sortedSurfaces = splitSurfacesUnsorted.ToList();
            sortedSurfaces.Sort(sorter);

            splitSurfacesUnsorted.Clear();
            splitSurfacesUnsorted.AddRange(sortedSurfaces);
        }

        /// <summary>
        /// Fills one split list per owner. For a combined owner, each sub owner is processed. For
        /// several independent owners, each is processed, and owners that produce nothing are
        /// deleted unless a single owner is being rebuilt. For one owner, only that owner is
        /// processed. validIndependentOwner, when set, limits the work to that owner. Each branch
        /// replaces SurfacesInThisProcess with its owners, plus the combined owner.
        /// </summary>
        private static void CreateSurfaceObjects(Global3DModelOwnerSurface owner,
            Global3DModelSurfaceWizardInput input, 
            TempLocalData localData, 
            out Dictionary<SurfaceConceptBase, List<SurfaceConceptBase>> splitSurfacesMap,
            SurfaceConceptBase validIndependentOwner = null)
        {
            splitSurfacesMap = new Dictionary<SurfaceConceptBase, List<SurfaceConceptBase>>();
            if (owner.HasCombinedOwner(out var combinedOwner, out var owners))
            {
                localData.SurfacesInThisProcess = new HashSet<SurfaceConceptBase>(owners);
                localData.SurfacesInThisProcess.Add(combinedOwner);

                for (var i = 0; i < owners.Count; i++)
                {
                    var currentOwner = owners[i];
                    if (validIndependentOwner != null && validIndependentOwner != currentOwner)
                    {
                        continue;
                    }

                    // Pieces get temporary per-owner names here; AdjustSurfaceNames renames them
                    // at the end.
                    localData.BaseName = input.Name + " Temp " + i;
                    
                    splitSurfacesMap.Add(currentOwner, new List<SurfaceConceptBase>());
                    splitSurfacesMap[currentOwner].AddRange(CreateSurfaceObjects(currentOwner, input, localData));
                }
            }
            else if (owner.HasManyIndependentOwners(out var independentOwners))
            {
                localData.SurfacesInThisProcess = new HashSet<SurfaceConceptBase>(independentOwners);
                for (var i = 0; i < independentOwners.Count; i++)
                {
                    var currentOwner = independentOwners[i];
                    if (validIndependentOwner != null && validIndependentOwner != currentOwner)
                    {
                        continue;
                    }

                    localData.BaseName = input.Name + " Temp " + i;
                    
                    // When free edges are not allowed, the owner's internal free-edge curves from
                    // the owner wrapper are used as free edges instead.
                    if (!input.AllowFreeEdges)
                    {
                        localData.FreeEdgeCurves = new HashSet<Curve>(owner.GetInternalFreeEdgeCurves(currentOwner));
                    }
                    
                    var createdSplits = CreateSurfaceObjects(currentOwner, input, localData);
                    splitSurfacesMap.Add(currentOwner, new List<SurfaceConceptBase>());
                    splitSurfacesMap[currentOwner].AddRange(createdSplits);

                    if (createdSplits.Count <= 0 && validIndependentOwner == null)
                    {
                        input.Part.Delete(currentOwner, deleteSourcesIfPossible: false, keepShapeOnTargets: false);
                    }
                }
            }
            else if (owner.HasOneOwner(out var onlyOwner))
            {
                if (validIndependentOwner == null || validIndependentOwner == onlyOwner)
                {
                    localData.SurfacesInThisProcess = new HashSet<SurfaceConceptBase>(new List<SurfaceConceptBase> { onlyOwner });
                    splitSurfacesMap.Add(onlyOwner, new List<SurfaceConceptBase>());
                    splitSurfacesMap[onlyOwner].AddRange(CreateSurfaceObjects(onlyOwner, input, localData));
                }
            }
        }

        /// <summary>
        /// Cuts one owner into pieces: intersect with the other surfaces, add suggested-limit and
        /// free-edge curves, build a temporary surface, filter its faces, and turn each face into a
        /// surface concept. When localData is given, only its Owner is replaced and the rest of the
        /// shared state is reused.
        /// </summary>
        private static List<SurfaceConceptBase> CreateSurfaceObjects(SurfaceConceptBase owner, Global3DModelSurfaceWizardInput input, TempLocalData localData = null)
        {
            if (localData == null)
            {
                localData = new TempLocalData
                {
                    BaseName = input.Name,
                    Owner = owner,
                    InsertLimitAtCentreLine = ShouldInsertCentreLineLimit(input),
                    CentrePlaneLimit = ShouldInsertCentreLineLimit(input)
                        ? CreateCentrePlaneLimitData(GeometryRestrictions.GreaterThan)
                        : null
                };
            }
            else
            {
                localData.Owner = owner;
            }

            IntersectExistingSurfaces(input.Part, input, localData);

            // With free edges allowed, a bounded owner, no suggested limits and no valid
            // intersection there is nothing to cut, so the owner itself is returned as its only
            // piece.
            if (input.AllowFreeEdges &&
                   !localData.Owner.Surface.IsUnboundedPlane() &&
                   (input.SuggestedLimits.Count <= 0) &&
                   !localData.IntersectionCurves.Any(c => c.IsValid))
            {
                return new List<SurfaceConceptBase> { owner };
            }

            // Also resets NameToSuggestedLimitDataMap. The free-edge and explode limits added
            // later go into that fresh map.
            var suggestedLimitCurves = GetSuggestedLimitCurves(input, localData);

            if (input.AllowFreeEdges)
            {
                localData.FreeEdgeCurves = GetFreeEdgeCurves(localData.Owner.Surface, input);
                localData.FreeEdgeCurves.UnionWith(suggestedLimitCurves);
            }

            // GetFreeEdgeCurves returns nothing while AllowFreeEdges is false, so the flag is
            // forced on to read the joined surface's boundary and then restored.
            var previousAllowFreeEdgesValue = input.AllowFreeEdges;
            input.AllowFreeEdges = true;
            var joinedSurfaceFreeEdgeCurves = localData.JoinedSurfaceFromOverlap != null ? GetFreeEdgeCurves(localData.JoinedSurfaceFromOverlap, input) : null;
            input.AllowFreeEdges = previousAllowFreeEdgesValue;
                
            var tempSurface = CreateTempSurfaceFromIntersectionCurves(localData.IntersectionCurves, localData.FreeEdgeCurves, joinedSurfaceFreeEdgeCurves, input, localData);
            
            // An explode that must find intersections gives up when the temporary surface has a
            // single face, because nothing cut it.
            if (input is Global3DModelExplodeSurfaceInput { AbortIfNoIntersectionsFound: true } && tempSurface.Faces.Count == 1)
            {
                // If we failed to intersect the expected surface with something else, the result of the curves will be identical - and we can't rely on quick compare, so compare faces.
                return new List<SurfaceConceptBase>();
            }

            if (input is Global3DModelExplodeSurfaceInput explodeInputSurface)
            {
                // Remove faces that are no longer interior after a split operation on the limits.
                var facesToRemove = new List<Face>();
                // Unless the temporary surface equals the exploded surface, faces that are not
                // inside the exploded surface are removed, so a split cannot reach beyond it.
                if (!Surface.AreSurfacesEqual(explodeInputSurface.Surface.Surface, tempSurface))
                {
                    foreach (var face in tempSurface.Faces)
                    {
                        if (!explodeInputSurface.Surface.Surface.IsFaceInside(face))
                        {
                            facesToRemove.Add(face);
                        }
                    }
                }

                foreach (var face in facesToRemove)
                {
                    tempSurface.DeleteFace(face);
                }

                // The curve limits of the exploded surface are registered under their limit Id, so
                // edges that carry those Ids as limit names map back to the same curves.
                if (explodeInputSurface.Surface is SurfaceObjectConcept objectConcept
                    && objectConcept.Definition is OwnerLimitsSurfaceObjectDefinition limitsDefinition)
                {
                    foreach (var limitConcept in limitsDefinition.SurfaceLimits)
                    {
                        if (limitConcept.Curve.HasValue)
                        {
                            localData.NameToSuggestedLimitDataMap.Add(limitConcept.Id.ToString(), new SurfaceObjectLimitData(limitConcept.Curve.Value));
                        }
                    }
                }
            }

            var createdSplits = CreateSurfaceObjectsFromTempSurfaceFaces(tempSurface, input, localData);

            // Leftover curves recorded for the temporary surface are copied to every created
            // piece, and the temporary key is removed, so the duplicate pass can look them up by
            // piece.
            if (localData.leftoverCurvesMap != null && localData.leftoverCurvesMap.ContainsKey(tempSurface))
            {
                foreach (var createdSplit in createdSplits)
                {
                    localData.leftoverCurvesMap.Add(createdSplit.Surface, new List<Curve>());
                    localData.leftoverCurvesMap[createdSplit.Surface].AddRange(localData.leftoverCurvesMap[tempSurface]);
                }
                
                localData.leftoverCurvesMap.Remove(tempSurface);
            }

            // The new pieces join the process set, so later owners in this pass neither intersect
            // with them nor count them as duplicates.
            localData.SurfacesInThisProcess.UnionWith(createdSplits);
            SetFunctionType(createdSplits, input);
            SetWaterTight(createdSplits, input);

            
            
            return createdSplits;
        }

        private static void SetFunctionType(IEnumerable<SurfaceConceptBase> splitSurfaces, Global3DModelSurfaceWizardInput input)
        {
            foreach (var surface in splitSurfaces)
            {
                surface.FunctionType = input.FunctionType;
                surface.FunctionTypeLevel2 = input.FunctionType2;
            }
        }

        private static void SetWaterTight(IEnumerable<SurfaceConceptBase> splitSurfaces, Global3DModelSurfaceWizardInput input)
        {
            foreach (var surface in splitSurfaces)
            {
                surface.IsWaterTight.Value = input.IsWaterTight;
            }
        }

        /// <summary>
        /// Drops faces outside the suggested limits and outside the joined overlap surface. Unless
        /// splitting is off, each remaining face becomes its own surface concept. With NoSplit, one
        /// concept is built from the boundary of the whole temporary surface. An empty temporary
        /// surface gives an empty list.
        /// </summary>
        private static List<SurfaceConceptBase> CreateSurfaceObjectsFromTempSurfaceFaces(Surface tempSurface, Global3DModelSurfaceWizardInput input, TempLocalData localData)
        {
            List<SurfaceConceptBase> splitSurfaces = new List<SurfaceConceptBase>();

            RemoveFacesOutsideSuggestedLimitsOnTempSurface(tempSurface, input);
            RemoveFacesOutsideJoinedOverlapSurface(tempSurface, localData.JoinedSurfaceFromOverlap);

            if (tempSurface.Faces.Count > 0 && input.SplitAtIntersectingGeometry != SplitOptions.NoSplit)
            {
                for (int i = 0; i < tempSurface.Faces.Count; i++)
                {
                    var face = tempSurface.Faces[i];

                    var curvesOnFace = face.Edges.GetCurves();
                    // A face is on the starboard side only when it lies wholly at or below zero Y.
                    // Example: a Y range of [-5, 0] passes, since the maximum is below Snap1D and
                    // the minimum below -Snap1D; a range of [-5, 3] does not.
                    var onStarboard = face.BoundingBox.MaxPoint.Y < Tolerance.Snap1D && face.BoundingBox.MinPoint.Y < -Tolerance.Snap1D;
                    var limits = GetSurfaceLimitsFromTempSurfaceCurves(curvesOnFace, localData, onStarboard);

                    // Curve-based limits have their restriction reset to Undefined, so that
                    // SetRestrictionsOnLimitsBasedOnFace works it out from this face.
                    foreach (var limit in limits)
                    {
                        if (limit.Item2.Curve != null && limit.Item2.Surface == null)
                        {
                            limit.Item2.SetRestriction(GeometryRestrictions.Undefined, EnumCoordinate.Undefined);
                        }
                    }

                    SetRestrictionsOnLimitsBasedOnFace(face, limits);

                    var uniqueName = " Temp " + i;
                    var tempFaceSurface = CreateSurfaceObjectCommand.Create(input.Part, localData.BaseName + uniqueName, localData.Owner, limits.Select(l => l.Item2).ToList(), checkForCircularReference: true);

                    // When the first attempt does not give exactly one face, each limit is
                    // narrowed to the bounding box of its edges on this face. A single edge uses
                    // its own box, and several edges that join into one chain use their common
                    // box. Other limits keep their box. The concept is then deleted and built
                    // again without the circular-reference check.
                    if (tempFaceSurface.Surface.Faces.Count != 1)
                    {
                        // Restrict each limit to the bounding box of its edges on this face
                        foreach (var curveEdgesTuple in face.Edges.GetCurvesWithGroupedEdges())
                        {
                            var limit = limits.FirstOrDefault(l => ReferenceEquals(l.Item1, curveEdgesTuple.Key));
                            if (limit != null)
                            {
                                if (curveEdgesTuple.Value.Count == 1)
                                {
                                    limit.Item2.BoundingBox = curveEdgesTuple.Value[0].GetBoundingBox();
                                }
                                else if (curveEdgesTuple.Value.ToConnectedLists().Count == 1)
                                {
                                    limit.Item2.BoundingBox = curveEdgesTuple.Value.GetBoundingBox();
                                }
                            }
                        }

                        // Delete and recreate to avoid any leftover points from the generation
                        input.Part.Delete(tempFaceSurface, false, false);
                        var betterTempSurface = CreateSurfaceObjectCommand.Create(input.Part, localData.BaseName + uniqueName, localData.Owner, limits.Select(l => l.Item2).ToList());
                        splitSurfaces.Add(betterTempSurface);
                    }
                    else
                    {
                        splitSurfaces.Add(tempFaceSurface);
                    }
                }
            }
            else if (tempSurface.Faces.Count > 0)
            {
                // Without splitting, the limits come from the boundary wire of the whole temporary
                // surface, and the side is judged for the surface as a whole.
                var curvesOnFace = tempSurface.GetBoundaryWire().GetCurves();
                var onStarboard = tempSurface.IsAtStarBoardSide();
                var limits = GetSurfaceLimitsFromTempSurfaceCurves(curvesOnFace, localData, onStarboard);

                SetRestrictionsOnLimitsBasedOnSurface(tempSurface, limits);

                var tempSurfaceSurface = CreateSurfaceObjectCommand.Create(input.Part, localData.BaseName + " Temp", localData.Owner, limits.Select(l => l.Item2).ToList());
                splitSurfaces.Add(tempSurfaceSurface);
            }

            return splitSurfaces;
        }

        /// <summary>
        /// Removes each face whose interior point does not lie on the joined overlap surface. Faces
        /// without an interior point are kept. The face list is copied first, because faces are
        /// deleted while it is walked.
        /// </summary>
        private static void RemoveFacesOutsideJoinedOverlapSurface(Surface tempSurface, Surface localDataJoinedSurfaceFromOverlap)
        {
            if (tempSurface == null || localDataJoinedSurfaceFromOverlap == null)
            {
                return;
            }
            
            foreach (var face in tempSurface.Faces.ToList())
            {
                if (face.TryGetAnyInteriorPoint(out var point) && !localDataJoinedSurfaceFromOverlap.IsPointOnSurface(point, false))
                {
                    tempSurface.DeleteFace(face);
                }
            }
        }

        /// <summary>
        /// Deletes every face that SurfaceHelper reports as outside the precomputed suggested
        /// limits; it iterates over a copy of the face list.
        /// </summary>
        private static void RemoveFacesOutsideSuggestedLimitsOnTempSurface(Surface tempSurface, Global3DModelSurfaceWizardInput input)
        {
            foreach (var face in tempSurface.Faces.ToList())
            {
                if (!IsFaceOnTempSurfaceWithinSuggestedLimits(input, face))
                {
                    tempSurface.DeleteFace(face);
                }
            }
        }

        /// <summary>
        /// Runs backwards for safe removal. Free-edge curves are always kept, even when outside the
        /// limits, so that the boundary can still knit into closed loops.
        /// </summary>
        private static void RemoveCurvesOutsideSuggestedLimits(List<Curve> curves, ICollection<Curve> freeEdgeCurves, Global3DModelSurfaceWizardInput input)
        {
            for (var i = curves.Count - 1; i >= 0; i--)
            {
                var curve = curves[i];

                // A free edge will not necessarily knit up between different free edge segments if one is determined to be outside limits. 
                if (freeEdgeCurves != null && freeEdgeCurves.Contains(curve))
                {
                    continue;
                }

                if (!IsCurveOutsideSuggestedLimits(input, curve))
                {
                    continue;
                }

                curves.RemoveAt(i);
            }
        }

        /// <summary>
        /// When no plane is given, the plane is derived from the face's vertices; a plane with a
        /// constant coordinate gives the matching axis, and Undefined is used otherwise. Undefined
        /// limits are then resolved by SurfaceHelper, which finds each limit's edges on the face
        /// through GetLimitEdgeOnTempSurfaceFace.
        /// </summary>
        private static void SetRestrictionsOnLimitsBasedOnFace(Face face, List<Tuple<Curve, SurfaceObjectLimitData>> limits, EnumCoordinate? facePlane = null)
        {
            if (face == null || limits == null || limits.Count <= 0)
            {
                return;
            }

            if (!facePlane.HasValue)
            {
                // If we know the plane of the face, and it is defined by one of the coordinate axes, we adjust the limits according to the face.
                if (face.GetVertices().Select(v => v.Point).ArePointsInPlane(out PlaneObject plane) 
                    && plane.HasConstantCoordinateValue(out var intersectPlane))
                {
                    facePlane = intersectPlane.ToEnumCoordinate();
                }
            }

            if (!facePlane.HasValue)
            {
                facePlane = EnumCoordinate.Undefined;
            }
            
            SurfaceHelper.SetRestrictionOnUndefinedLimitsBasedOnFace(face, limits.Select(l => l.Item2), (l) => GetLimitEdgeOnTempSurfaceFace(face, l, limits), facePlane.Value);
        }

        private static void SetRestrictionsOnLimitsBasedOnSurface(Surface surface, List<Tuple<Curve, SurfaceObjectLimitData>> limits)
        {
            if (surface == null || limits == null || limits.Count <= 0)
            {
                return;
            }
            
            // If we know the plane of the face, and it is defined by one of the coordinate axes, we adjust the limits according to the face.
            EnumCoordinate facePlane = EnumCoordinate.Undefined;
            // The plane is taken once from the whole surface. Each limit is then resolved on its
            // own, against the first face that has an edge on that limit's curve. When no face
            // matches, the callee returns early.
            if (surface.IsPlane(out var plane) && plane.HasConstantCoordinateValue(out var intersectPlane))
            {
                facePlane = intersectPlane.ToEnumCoordinate();
            }
            
            foreach (var limit in limits)
            {
                SetRestrictionsOnLimitsBasedOnFace(surface.Faces.FirstOrDefault(f => f.Edges.Any(e => ReferenceEquals(e.Curve, limit.Item1))),
                    new List<Tuple<Curve, SurfaceObjectLimitData>> {limit}, facePlane);
            }
        }

        /// <summary>
        /// Relies on PreComputeLimit having run on each suggested limit, which
        /// CreateTempSurfaceFromIntersectionCurves does before faces are tested.
        /// </summary>
        private static bool IsFaceOnTempSurfaceWithinSuggestedLimits(Global3DModelSurfaceWizardInput input, Face face)
        {
            return SurfaceHelper.IsFaceWithinLimits(input.SuggestedLimits.Select(lim => lim.PreComputedLimitObjet), face);
        }

        private static bool IsCurveOutsideSuggestedLimits(Global3DModelSurfaceWizardInput input, Curve curve)
        {
            return SurfaceHelper.IsCurveOutOfLimits(input.SuggestedLimits.Select(lim => lim.PreComputedLimitObjet), curve);
        }

        /// <summary>
        /// Maps the limit back to its curve by reference and returns the face edges lying on that
        /// curve. Returns null when the limit or the face is unknown.
        /// </summary>
        private static IEnumerable<Edge> GetLimitEdgeOnTempSurfaceFace(Face face, ISurfaceLimit limit, List<Tuple<Curve, SurfaceObjectLimitData>> limits)
        {
            var limitCurve = GetLimitCurveFromLimitData(limit, limits);

            if (limitCurve == null)
            {
                return null;
            }

            if (face == null)
            {
                return null;
            }
            
            return face.Edges.Where(e => ReferenceEquals(e.Curve, limitCurve));
        }

        /// <summary>
        /// Matching is by reference on the limit data object, so a copied limit gives null.
        /// </summary>
        private static Curve GetLimitCurveFromLimitData(ISurfaceLimit limit, List<Tuple<Curve, SurfaceObjectLimitData>> limits)
        {
            if (limits == null)
            {
                return null;
            }
            
            return limits.FirstOrDefault(l => ReferenceEquals(l.Item2, limit))?.Item1;
        }

        /// <summary>
        /// Intersects the owner with every non-combined surface in the part except the process
        /// surfaces, the owner itself, owner surfaces and reference surfaces. Each result is keyed
        /// by the other surface's scriptable name; Dictionary.Add throws when two surfaces share a
        /// name.
        /// </summary>
        private static void IntersectExistingSurfaces(GeometryPartConceptModel part, Global3DModelSurfaceWizardInput input, TempLocalData localData)
        {
            localData.IntersectionCurves = new List<IntersectionCurve>();
            localData.NameToSurfaceMap = new Dictionary<string, SurfaceConceptBase>();

            foreach (var surface in part.GetDescendantsOfTypeSurface().Where(s => !s.IsCombined()))
            {
                if (localData.SurfacesInThisProcess.Contains(surface))
                {
                    continue; // Never intersect with surfaces sharing the same owner.
                }
                
                if (ReferenceEquals(surface, localData.Owner) || surface.IsOwner || surface.IsReferenceSurface)
                {
                    continue;
                }

                var intersectionCurve = new IntersectionCurve(surface.ScriptableName, localData.Owner.Surface, surface.Surface);

                localData.NameToSurfaceMap.Add(surface.ScriptableName, surface);
                localData.IntersectionCurves.Add(intersectionCurve);
            }

            // The intersections run in parallel. Each one writes only to its own curve object, and
            // each resulting curve is tagged with the other surface's name, so that face edges can
            // be traced back to it.
            Parallel.ForEach(localData.IntersectionCurves, new SurfaceGeometryParallelOptions(), intersectionCurve =>
            {
                intersectionCurve.Intersect(useCopyOfIntersectionCurve: true);
                SetSeamNameOnCurve(intersectionCurve, intersectionCurve.GetScriptableName());
            });

            // The centre-plane curve is added only when insertion is enabled and there is
            // something to cut with: a valid intersection or at least one suggested limit.
            if ((localData.IntersectionCurves.Any(c => c.IsValid) || input.SuggestedLimits.Count > 0) && localData.InsertLimitAtCentreLine)
            {
                CreateCentrePlaneIntersectionCurve(localData);
            }
        }

        /// <summary>
        /// Intersects the owner with the plane built from EnumIntersectPlane.X at 0.0 and tags the
        /// resulting curves with the centre-line seam name.
        /// </summary>
        private static void CreateCentrePlaneIntersectionCurve(TempLocalData localData)
        {
            var yzPlane = new PlaneObject(EnumIntersectPlane.X, 0.0);
            yzPlane.Prepare();
            var intersectionCurve = new IntersectionCurve(_centreLineLimitName, localData.Owner.Surface, yzPlane);

            intersectionCurve.Intersect(true);
            
            localData.IntersectionCurves.Add(intersectionCurve);
            SetSeamNameOnCurve(intersectionCurve, _centreLineLimitName);
        }

        /// <summary>
        /// Replaces any existing seam names with this single name; the lookups later accept only
        /// curves carrying exactly one seam name.
        /// </summary>
        private static void SetSeamNameOnCurve(IntersectionCurve intersectionCurve, string seamName)
        {
            foreach (var curve in intersectionCurve.Curves)
            {
                curve.SeamNames = new List<string> { seamName };
            }
        }

        /// <summary>
        /// Merges intersection and free-edge curves into a non-overlapping set. When a joined
        /// overlap surface is present, its boundary curves replace the overlapping ones and are
        /// registered as free-edge limits. Curves are then adjusted at their mutual intersections,
        /// trimmed to the suggested limits, and prepared into one temporary surface.
        /// </summary>
        private static Surface CreateTempSurfaceFromIntersectionCurves(IReadOnlyCollection<IntersectionCurve> intersectionCurves, ICollection<Curve> freeEdgeCurves, IEnumerable<Curve> joinedSurfacesCurves, Global3DModelSurfaceWizardInput input, TempLocalData localData)
        {
            var nonOverlappingCurves = intersectionCurves.GetNonOverlappingCurves().GetNonOverlappingUnionWith(freeEdgeCurves);
            
            if (joinedSurfacesCurves != null)
            {
                var joinedCurvesArray = joinedSurfacesCurves.ToArray();
                nonOverlappingCurves = nonOverlappingCurves.ReplaceCurvesOnlyWithOverlappingOtherCurves(joinedCurvesArray);

                // Curve concepts for free-edge limits are created while the data-flow service is
                // suspended.
                using(new SuspendDataFlowServiceScope())
                {
                    foreach (var curve in nonOverlappingCurves)
                    {
                        if (joinedCurvesArray.Contains(curve))
                        {
                            AddFreeEdgeLimitToSuggestedLimitsMap(curve, localData);
                        }
                    }
                }
            }

            nonOverlappingCurves.FindImplicitCurveIntersectionsAndAdjustCurves();

            input.SuggestedLimits?.ForEach(l => l.PreComputeLimit());
            RemoveCurvesOutsideSuggestedLimits(nonOverlappingCurves, freeEdgeCurves, input);

            var tempSurface = new Surface();
            tempSurface.AddCurves(nonOverlappingCurves);
            bool joinedSurfaceIsNotNull = localData.JoinedSurfaceFromOverlap != null;
            // The last prepare flag is set only when the surface is being rebuilt from a joined
            // overlap.
            tempSurface.PrepareOptions = new SurfacePrepareOptions(0, 0, false, true, false, joinedSurfaceIsNotNull);
            tempSurface.Prepare();

            // When the curves leftover (i.e. cut away) from a split operation are added back as holes, it should always be removed - unless the surface gets broken into multiple faces
            if (localData.leftoverCurvesMap != null)
            {
                localData.leftoverCurvesMap.Add(tempSurface, new List<Curve>());
                // Curves that the prepared surface did not take up as curve references are
                // recorded as leftovers, so they can be put back as holes during the duplicate
                // check.
                localData.leftoverCurvesMap[tempSurface].AddRange(nonOverlappingCurves.Where(c => !tempSurface.CurveReferences.Exists(t => t.Curve == c)));
            }
            
            return tempSurface;
        }

        /// <summary>
        /// Turns a boundary curve of the joined overlap into a hidden 3D curve concept built from
        /// the curve's points, and wraps it as a limit. The curve's seam name is set to the limit's
        /// key, so that face edges on this curve resolve to this limit. Reusing a curve name throws
        /// on the map's Add.
        /// </summary>
        private static void AddFreeEdgeLimitToSuggestedLimitsMap(Curve freeEdgeCurve, TempLocalData localData)
        {
            var limitCurveConceptName = localData.BaseName + "_FreeEdgeLimit";
            var limitCurveConcept = localData.Owner.ParentPart.CreateCurveConcept(limitCurveConceptName);

            foreach (var point in freeEdgeCurve.CurvePoints)
            {
                limitCurveConcept.CreateCurvePointConcept().SetPoint(point);
            }

            limitCurveConcept.CurvePlane = EnumProjection.XYZ;
            limitCurveConcept.IncludeInGraphics = false;
            limitCurveConcept.BuildGeometry();

            var freeEdgeLimitData = new SurfaceObjectLimitData(limitCurveConcept);
            var limitName = "FreeEdgeLimit_" + freeEdgeCurve.Name;
            freeEdgeCurve.SeamNames = new List<string> { limitName };
            localData.NameToSuggestedLimitDataMap.Add(limitName, freeEdgeLimitData);
        }

        /// <summary>
        /// Each face curve becomes a limit in one of two ways. A seam name matching an intersected
        /// surface gives a surface limit. Otherwise a suggested, free-edge or centre-line entry is
        /// used. On starboard faces the shared centre-plane limit is replaced with a new less-than
        /// Y limit at zero. Curves that match nothing produce no limit.
        /// </summary>
        private static List<Tuple<Curve, SurfaceObjectLimitData>> GetSurfaceLimitsFromTempSurfaceCurves(IEnumerable<Curve> curvesOnFace, TempLocalData localData, bool onStarboard)
        {
            var limits = new List<Tuple<Curve, SurfaceObjectLimitData>>();

            // It should contain one seam naming curves for a split on top of the curve
            foreach (var curve in curvesOnFace)
            {
                if (TryGetLimitSurfaceConceptFromLimitCurve(curve, localData.NameToSurfaceMap, out var limitSurface))
                {
                    limits.Add(new Tuple<Curve, SurfaceObjectLimitData>(curve, new SurfaceObjectLimitData(limitSurface)));
                }
                else if (TryGetSurfaceLimitDataFromLimitCurve(curve, localData, out var surfaceLimitData))
                {
                    if (onStarboard && ReferenceEquals(surfaceLimitData, localData.CentrePlaneLimit))
                    {
                        limits.Add(new Tuple<Curve, SurfaceObjectLimitData>(curve, new SurfaceObjectLimitData("0m", GeometryRestrictions.LessThan, EnumCoordinate.Y)));
                    }
                    else
                    {
                        limits.Add(new Tuple<Curve, SurfaceObjectLimitData>(curve, surfaceLimitData));
                    }
                }
            }

            return limits;
        }

        private static SurfaceObjectLimitData CreateCentrePlaneLimitData(GeometryRestrictions restriction)
        {
            return new SurfaceObjectLimitData("0m", restriction, EnumCoordinate.Y);
        }

        /// <summary>
        /// Intersects the owner with each suggested limit. The resulting curves are tagged
        /// "SuggestedLimit_" plus the limit's index, and the limit is registered under that name.
        /// Example: the third limit is keyed "SuggestedLimit_2". For a coordinate limit with free
        /// edges allowed, every intersection curve found earlier is trimmed to the limit's side.
        /// </summary>
        private static IEnumerable<Curve> GetSuggestedLimitCurves(Global3DModelSurfaceWizardInput input, TempLocalData localData)
        {
            var limitAndIntersectionCurveList = new List<Tuple<SurfaceObjectLimitData, IntersectionCurve>>();

            localData.NameToSuggestedLimitDataMap = new Dictionary<string, SurfaceObjectLimitData>();
            for (var i = 0; i < input.SuggestedLimits.Count; i++)
            {
                var limit = input.SuggestedLimits[i];

                var surfaceLimit = CreateSurfaceLimitFromInputData(limit);
                var limitIntersectionCurve = new IntersectionCurve("", localData.Owner.Surface, surfaceLimit.Surface);

                limitIntersectionCurve.Intersect(useCopyOfIntersectionCurve: true);
                limitAndIntersectionCurveList.Add(new Tuple<SurfaceObjectLimitData, IntersectionCurve>(limit, limitIntersectionCurve));

                if (surfaceLimit.Value.HasValue && input.AllowFreeEdges)
                {
                    foreach (var curve in localData.IntersectionCurves.SelectMany(intersectionCurve => intersectionCurve.Curves))
                    {
                        curve.Trim(surfaceLimit.RestrictionPlane, surfaceLimit.Value.Value, surfaceLimit.Restriction);
                    }
                }

                var name = "SuggestedLimit_" + i;
                localData.NameToSuggestedLimitDataMap.Add(name, limit);
                    
                foreach (var curve in limitIntersectionCurve.Curves)
                {
                    curve.SeamNames = new List<string> {name};
                    limit.AddPreComputedIntersectionCurve(curve);
                }
            }

            return limitAndIntersectionCurveList.SelectMany(lim => lim.Item2.Curves).ToList();
        }

        /// <summary>
        /// Empty when free edges are not allowed or the owner is an unbounded plane. Otherwise it
        /// holds the boundary's free-edge curves plus curves made from its free edges.
        /// </summary>
        private static HashSet<Curve> GetFreeEdgeCurves(Surface owner, Global3DModelSurfaceWizardInput input)
        {
            var freeEdgeCurves = new HashSet<Curve>();

            if (input.AllowFreeEdges && !owner.IsUnboundedPlane())
            {
                owner.GetBoundary(out var externalFreeEdgeCurves, out var externalFreeEdges);

                freeEdgeCurves.UnionWith(externalFreeEdgeCurves);
                freeEdgeCurves.UnionWith(externalFreeEdges.Select(e => e.CreateCurveFromEdge()));
            }

            return freeEdgeCurves;
        }

        /// <summary>
        /// Accepts only curves with exactly one seam name that names a surface in the map.
        /// </summary>
        private static bool TryGetLimitSurfaceConceptFromLimitCurve(Curve curve, Dictionary<string, SurfaceConceptBase> nameToSurfaceMap, out SurfaceConceptBase limitSurface)
        {
            limitSurface = null;

            if (curve.SeamNames != null && curve.SeamNames.Count == 1)
            {
                nameToSurfaceMap.TryGetValue(curve.SeamNames[0], out limitSurface);
                return limitSurface != null;
            }

            return false;
        }

        /// <summary>
        /// A single seam name is looked up first among the suggested, free-edge and explode limits,
        /// then compared with the centre-line name. Without a single seam name, a single limit name
        /// is looked up in the same map.
        /// </summary>
        private static bool TryGetSurfaceLimitDataFromLimitCurve(Curve curve, TempLocalData localData, out SurfaceObjectLimitData limitData)
        {
            limitData = null;

            if (curve.SeamNames != null && curve.SeamNames.Count == 1)
            {
                if (localData.NameToSuggestedLimitDataMap != null && localData.NameToSuggestedLimitDataMap.TryGetValue(curve.SeamNames[0], out limitData))
                {
                    return limitData != null;
                }
                
                if (curve.SeamNames[0] == _centreLineLimitName)
                {
                    limitData = localData.CentrePlaneLimit;
                    // The shared centre-plane limit is reused for every face, so its bounding box
                    // is cleared each time to drop any box set for an earlier face.
                    limitData.BoundingBox = null;

                    return limitData != null;
                }
            }
            else if (curve.LimitNames != null && curve.LimitNames.Count == 1)
            {
                if (localData.NameToSuggestedLimitDataMap != null && localData.NameToSuggestedLimitDataMap.TryGetValue(curve.LimitNames[0], out limitData))
                {
                    return limitData != null;
                }
            }

            return false;
        }
            
        /// <summary>
        /// A limit with a surface limits by that surface's geometry; any other limit uses a plane
        /// with a coordinate converted to metres.
        /// </summary>
        private static SurfaceLimit CreateSurfaceLimitFromInputData(SurfaceObjectLimitData input)
        {
            if (input.Surface != null)
            {
                return new SurfaceLimit(input.Surface.Surface, input.Restriction, input.Plane.ToEnumIntersectPlane());
            }

            return new SurfaceLimit(input.Plane.ToEnumIntersectPlane(), new LengthParameter(input.Coordinate).ValueInMeter, input.Restriction);
        }
        
        /// <summary>
        /// Collects the owner-limit surface objects that have at least one Inside limit whose
        /// surface is an outer shell, and deletes them together in the current part. Every other
        /// surface is left alone.
        /// </summary>
        internal static void DeleteSurfacesOutsideHull(IEnumerable<SurfaceConceptBase> surfaces)
        {
            List<SurfaceConceptBase> redundantSections = new List<SurfaceConceptBase>();
            foreach (var surface in surfaces)
            {
                if (!(surface is SurfaceObjectConcept surfaceObjectConcept))
                {
                    continue;
                }

                if (!(surfaceObjectConcept.Definition is OwnerLimitsSurfaceObjectDefinition limitsDefinition))
                {
                    continue;
                }

                if (!limitsDefinition.SurfaceLimits.Any(l =>
                    l.Restriction == GeometryRestrictions.Inside &&
                    (l.Surface.Value?.IsOuterShell() ?? false)))
                {
                    continue;
                }

                redundantSections.Add(surface);
            }

            var helper = new DeleteGeometryConceptHelper(GetCurrentPart(), redundantSections);
            helper.DeleteConcepts();
        }
        
        /// <summary>
        /// Mutable state shared through one creation run. The nested CreateSurfaceObjects overloads
        /// overwrite its fields as they move from owner to owner and from port to starboard.
        /// </summary>
        private class TempLocalData
        {
            internal string BaseName { get; set; }
            /// <summary>
            /// Surfaces that must not be intersected with, or treated as duplicates of, the
            /// surfaces being made: the current owners and the pieces created so far.
            /// </summary>
            internal HashSet<SurfaceConceptBase> SurfacesInThisProcess { get; set; }
            internal SurfaceConceptBase Owner { get; set; }
            /// <summary>
            /// Set only while an overlapping group is being rebuilt; faces outside it are
            /// discarded.
            /// </summary>
            internal Surface JoinedSurfaceFromOverlap { get; set; }
            internal List<IntersectionCurve> IntersectionCurves { get; set; }
            internal Dictionary<string, SurfaceConceptBase> NameToSurfaceMap { get; set; }
            /// <summary>
            /// Maps a seam or limit name on a curve to the limit it came from: suggested limits,
            /// free-edge limits and the explode input's curve limits.
            /// </summary>
            internal Dictionary<string, SurfaceObjectLimitData> NameToSuggestedLimitDataMap { get; set; }
            internal bool InsertLimitAtCentreLine { get; set; }
            /// <summary>
            /// Limit used for curves carrying the centre-line seam name: greater-than on the port
            /// pass and less-than on the starboard pass.
            /// </summary>
            internal SurfaceObjectLimitData CentrePlaneLimit { get; set; }
            internal HashSet<Curve> FreeEdgeCurves { get; set; }
            /// <summary>
            /// Keyed first by the temporary surface and then by each created piece; holds curves
            /// cut away during preparation.
            /// </summary>
            internal Dictionary<Surface, List<Curve>> leftoverCurvesMap { get; set; }
        }
    }
}
