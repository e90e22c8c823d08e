/*
 * Assigns the faces of a panel's split plate topology to the panel's general plates by comparing
 * the seam and limit names on edge curves with each plate's seam and limit lists. It also provides
 * static helpers that create seams, split a panel with seams and produce unique names. The
 * constructor fixes which names count. MapFacesToPlates groups faces between those curves and
 * joins groups across cutouts into super groups. It then runs matching passes that grow more
 * tolerant, each removing assigned groups from shared available lists so later passes skip them,
 * with optional plate splitting or merging between passes. Panel splitting runs through
 * SplitPanel_Internal, which switches NURBS patch mapping on only for the intersection and then
 * drops faces lying outside the panel surface.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.RefGeometry;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.Commands;
using GALDALOR.Commons.SurfaceConcepts.GeneralPanels;
using GALDALOR.Commons.SurfaceGeometry;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.SurfaceConcepts.Curves;
using GALDALOR.Commons.SurfaceGeometry.Helpers;
using GALDALOR.Commons.SurfaceGeometry.RefGeometry;
using GALDALOR.Nauticus.ShipData.Plugin.Model;

namespace GALDALOR.Commons.StructuralModel.Helpers
{
    /// <summary>
    /// Instance state is built once by the constructor, except the available group lists and the
    /// face-to-super-group map. MapFacesToPlates fills those, and the two TryGetSeamsAndLimits
    /// methods replace the available face groups. The matching helpers read whatever those fields
    /// hold when they are called.
    /// </summary>
    public class CreateGeneralPlateGroupHelper
    {
        /// <summary>
        /// Filter for which curve names count when matching face groups to plates and when deriving
        /// names for new plates. It is fixed in the constructor, and internal limit names are added
        /// when the panel has no surface object.
        /// </summary>
        private readonly HashSet<string> _applicableSeamAndLimitNames;
        /// <summary>
        /// Names of curves that separate faces into groups in GetFaceGroups. It holds seam names,
        /// every cutout's scriptable name (so cutout outlines also split groups) and, in the same
        /// case as above, topology limit names.
        /// </summary>
        private readonly HashSet<string> _applicableSeamAndCutoutNames;
        /// <summary>
        /// Optional map from limit name to an object. FaceRefersLimit treats two limit names as
        /// equivalent when they map to the same object reference.
        /// </summary>
        private readonly Dictionary<string, object> _combinedLimitsMap;

        /// <summary>
        /// Face groups not yet given to a plate. Every successful assignment removes its group, so
        /// the order of the passes decides which plate gets a contested group.
        /// </summary>
        private List<FaceGroup> _availableFaceGroups;
        private List<FaceSuperGroup> _availableSuperGroups;
        /// <summary>
        /// Maps each face that belongs to a cutout super group to that super group. It stays null
        /// until MapFacesToPlates runs, and the tolerant matchers then return plain groups without
        /// substituting super groups.
        /// </summary>
        private Dictionary<RefFace, FaceGroup> _faceToSuperGroupMap;
        
        private readonly Panel _panel;
        /// <summary>
        /// Topology whose faces are grouped and assigned; it falls back to the panel's plate
        /// topology when none is given.
        /// </summary>
        private readonly RefTopology _topology;

        /// <summary>
        /// useOnlyReferencedSeamNames narrows the applicable names to seams the plates themselves
        /// list. It is overridden when the panel surface is a surface object and every one of
        /// several plates has no seams; all seams on the plate groups are then used, because the
        /// plates give nothing to narrow by.
        /// </summary>
        public CreateGeneralPlateGroupHelper(Panel panel, bool useOnlyReferencedSeamNames, RefTopology topology = null, Dictionary<string, object> combinedLimitsMap = null)
        {
            // _panel must be set before GetGeneralPlates and the name-collecting helpers below
            // run, since they all read it.
            _panel = panel;
            _topology = topology ?? panel.PlateTopology;

            HashSet<string> seams;

            RefSurface refSurface = panel.RefSurfaces.Count > 0 ? panel.RefSurfaces[0] : null;
            bool plateWithoutPathDefinition = false;
            if (refSurface?.Surface is SurfaceObject)
            {
                GeneralPlate[] plates = GetGeneralPlates();
                // Needs at least two plates. For example, three plates with empty seam lists set
                // the flag, while a single plate with no seams leaves it false.
                plateWithoutPathDefinition = plates.Length > 1 && plates.All(p => p.SeamNames.Count == 0);
            }
            if (!plateWithoutPathDefinition && useOnlyReferencedSeamNames)
                seams = GetSeamNamesReferencedByPlates();
            else
                seams = GetSeamNamesFromAllSeamsOnPanel();
            // The same condition picks between the plates' own seam names and every seam in the
            // plate groups. The plates' limit names are included in both cases.
            _applicableSeamAndLimitNames = GetSeamAndLimitNamesReferencedByPlates(!plateWithoutPathDefinition && useOnlyReferencedSeamNames);
            // Cutout names are added so that the cutout outline also bounds the face groups.
            _applicableSeamAndCutoutNames = new HashSet<string>(seams.Concat(GetCutoutSeamNames(panel)));
            // Without a surface object on the panel, limit curves found in the topology act like
            // seams. They both split face groups and count as matchable names.
            if (UseInternalLimitsAsSeams())
            {
                var limitNames = GetLimitNamesInTopology();
                _applicableSeamAndCutoutNames.UnionWith(limitNames);
                _applicableSeamAndLimitNames.UnionWith(limitNames);
            }
            // Stored last; none of the constructor's earlier calls read it.
            _combinedLimitsMap = combinedLimitsMap;
        }
        

        /// <summary>
        /// Runs the whole face-to-plate assignment in order: strict match, optional split/merge,
        /// super groups across unreferenced seams, tolerant level 1, tolerant level 2, an optional
        /// geometric pass, contour-limit renaming and cutout face assignment. Every exception,
        /// including the one for multiple plate groups, is caught and logged as a warning. The
        /// caller then gets plates mapped only up to the failing step.
        /// </summary>
        public void MapFacesToPlates(BuildTopologyOptions options = null)
        {
            try
            {
                // Both switches stay false when no options are passed.
                bool allowSplittingAndMergingPlates = false;
                bool useGeometricalFaceToPlateMapping = false;
                if (options != null)
                {
                    allowSplittingAndMergingPlates = options.AllowSplittingAndMergingPlates;
                    useGeometricalFaceToPlateMapping = options.UseGeometricalFaceToPlateMapping;
                }
                // 1. try to find all plate faces
                if (_panel.GetAllGeneralPlateGroups().Count > 1)
                {
                    // Thrown inside the try block, so it only ends up as a logged warning and no
                    // plate is touched.
                    throw new NotSupportedException("Panel with more than one General Plate Group not supported");
                }

                // Get general plates in panel
                GeneralPlate[] plates = GetGeneralPlates();
                // Returns before any face group is built, so the available lists keep whatever
                // they held before.
                if (plates == null || plates.Length == 0)
                {
                    return;
                }

                // This value is passed on as allowPlatesWithNoLimits. When true, plates with empty
                // seam and limit lists pass validation. That happens when splitting/merging is on
                // or when no topology edge curve carries a seam name.
                bool allPlatesMustHaveLimits = allowSplittingAndMergingPlates || _topology.Edges.All(e => !e.Curve.HasSeamName());
                if (_panel.RefSurfaces.Any())
                {
                    SurfaceObject panel = _panel.RefSurfaces[0].Surface as SurfaceObject;
                    // && binds tighter than ||, so this reads as (last limit surface name starts
                    // with "contour_limit") or (any of its intersection curves contains
                    // "_OuterContourLimit"). In the second half, panel?.LimitSurfaces.Count > 0 is
                    // false for a null panel, so a non-surface-object panel never takes this
                    // branch.
                    if (panel != null && panel.LimitSurfaces.Count > 0 && panel.LimitSurfaces.Last().Name.StartsWith("contour_limit") ||
                        panel?.LimitSurfaces.Count > 0 && panel.LimitSurfaces.Last().IntersectionCurves.Any(c => c.Name.Contains("_OuterContourLimit")))
                    {
                        allPlatesMustHaveLimits = true;
                        useGeometricalFaceToPlateMapping = true;
                    }
                }

                // Store topology faces
                List<FaceGroup> faceGroups = GetFaceGroups();
                // Only stores edge curves for display when the import option asks for it; mapping
                // itself does not use them.
                SaveEdges(faceGroups);

                // A new list holding the same group objects, so removals during matching leave
                // faceGroups, used for the super groups below, intact.
                _availableFaceGroups = faceGroups.Select(g => g).ToList();
                List<FaceSuperGroup> superGroups = GetFaceSuperGroupsCrossingCutouts(faceGroups);
                _availableSuperGroups = superGroups.Select(g => g).ToList();
                // Filled before any pass runs, so the tolerant passes can widen a matched plain
                // group to its cutout super group.
                _faceToSuperGroupMap = GetFaceToFaceGroupMapping(superGroups);

                // Snapshot of each plate's faces taken before any pass clears them. The
                // split/merge step and the geometric pass look up previous faces here by plate.
                var outerOriginalPlateFaces = plates.ToDictionary(p => (Plate)p, p => p.Faces.ToList());

                if (!allPlatesMustHaveLimits && plates.Length > 1)
                {
                    //If no limits are assigned to the plates, assume they do not have any and need to be created for all or none
                    if (plates.All(p => p.SeamNames.Count == 0 && p.LimitNames.Count == 0))
                    {
                        // When there are several plates and none has any seam or limit, plates
                        // without limits are accepted, so either all of them or none get matched
                        // by names.
                        allPlatesMustHaveLimits = true;
                    }
                }

                // Will only try to map plates with identical seams/limits to a face-group
                MapFacesToPlates_Internal(plates, 0, false, allPlatesMustHaveLimits);

                // Get plates not yet mapped
                var unMappedPlates = plates.Where(p => IsPlateValid(p, true, out _) && p.Faces.Count <= 0).ToList();

                if (allowSplittingAndMergingPlates)
                {
                    // Try to map plates with different/no seams or limits to remaining face-groups
                    TrySplitOrMergePlates(unMappedPlates, outerOriginalPlateFaces, options);

                    // Update plates not yet mapped
                    unMappedPlates = this.GetGeneralPlates().Where(p => IsPlateValid(p, true, out _) && p.Faces.Count <= 0).ToList();
                }

                if (unMappedPlates.Any())
                {
                    // Gives unmapped plates a chance to take several neighbouring groups joined
                    // across seams they do not reference.
                    MapPlatesToFaceSuperGroupsCrossingSeamsNotReferencedByPlateCandidates(unMappedPlates);
                }

                // Get plates not yet mapped
                unMappedPlates = this.GetGeneralPlates().Where(p => IsPlateValid(p, true, out _) && p.Faces.Count <= 0).ToList();

                // Will map plates with identical seams/limits that spans more than one face-group
                MapFacesToPlates_Internal(unMappedPlates, 1, false, allPlatesMustHaveLimits);

                // Get plates not yet mapped
                unMappedPlates = this.GetGeneralPlates().Where(p => IsPlateValid(p, true, out _) && p.Faces.Count <= 0).ToList();

                // Will map plates with seams/limits that spans more than one face-group
                MapFacesToPlates_Internal(unMappedPlates, 2, false, allPlatesMustHaveLimits);

                if (useGeometricalFaceToPlateMapping) 
                {
                    // Get plates not yet mapped
                    unMappedPlates = this.GetGeneralPlates().Where(p => IsPlateValid(p, true, out _) && p.Faces.Count <= 0).ToList();

                    // Will map plates with seams/limits that spans more than one face-group
                    MapFacesToPlates_Internal(unMappedPlates, 2, true, true, outerOriginalPlateFaces);
                }

                // Only when the panel provides contour-limit renames is each plate's limit list
                // rewritten.
                Dictionary<string, List<string>> limitNameMapping = Utilities.GetPlateTopologyContourLimitNamesMapping(_panel);
                if (limitNameMapping.Count > 0)
                {
                    foreach (GeneralPlate plate in plates)
                    {
                        UpdatePlateLimitNamesBasedOnOuterContourLimit(plate, limitNameMapping);
                    }
                }

                // Must run after all passes, since it only considers faces that no plate has
                // claimed.
                SetCutoutFaces(plates);
            }
            catch (Exception e)
            {
                LogService.Warning(Constants.LogServiceModellingCategory, "Error creating plate: " + e.Message);
            }
        }

        /// <summary>
        /// Builds a throwaway helper that uses only plate-referenced seams. It returns a freshly
        /// computed name set, so internal limit names added in the constructor are not part of the
        /// result.
        /// </summary>
        public static HashSet<string> GetSeamAndLimitNamesReferencedByPlates(Panel panel)
        {
            var helper = new CreateGeneralPlateGroupHelper(panel, true);
            return helper.GetSeamAndLimitNamesReferencedByPlates(true);
        }

        /// <summary>
        /// For each plate it clears the faces, validates the plate, finds a group and removes that
        /// group from the available lists. A plate that finds nothing ends with no faces and counts
        /// as unmapped for the next pass. tolerantMappingLevel 0 means complete matching, 1
        /// tolerant without extra seams and 2 tolerant with extra seams. A non-null
        /// oldPlateToFaceMap switches to nearest-previous-faces selection.
        /// </summary>
        private void MapFacesToPlates_Internal(IEnumerable<GeneralPlate> plates, int tolerantMappingLevel, bool logError, bool allowPlatesWithNoLimits = false,
                                               Dictionary<Plate, List<RefFace>> oldPlateToFaceMap = null)
        {
            foreach (GeneralPlate plate in plates)
            {
                // Cleared even if validation then fails, so stale faces from a previous run never
                // survive.
                plate.Faces.Clear();

                if (IsPlateValid(plate, allowPlatesWithNoLimits, out string invalidMessage))
                {
                    FaceGroup facesOnPlate = oldPlateToFaceMap != null
                        ? FindFacesOnPlate_ByPreviousFaces(oldPlateToFaceMap[plate])
                        : FindFacesOnPlate(plate, tolerantMappingLevel, logError);

                    // Only the geometric pass derives names from the chosen faces, using every
                    // seam and limit name on the panel. Names are appended to the plate's existing
                    // lists.
                    if (oldPlateToFaceMap != null && facesOnPlate != null)
                    {
                        UpdatePlateLimitNamesBasedOnFaces(plate, facesOnPlate, GetAllSeamAndLimitNamesOnPanel());
                    }

                    // The super group case has to come before the base-type case. The FaceGroup
                    // pattern would catch super groups too, and the compiler rejects the reverse
                    // order as subsumed.
                    switch (facesOnPlate)
                    {
                        case FaceSuperGroup superGroup:
                            foreach (FaceGroup faceGroup in superGroup.FaceGroups)
                            {
                                // Each member group is consumed along with the super group, so no
                                // other plate can take a piece of it.
                                _availableFaceGroups.Remove(faceGroup);
                            }
                            _availableSuperGroups.Remove(superGroup);
                            break;
                        case FaceGroup faceGroup:
                            // A plain group is removed only from the plain list. Super groups that
                            // contain it stay available.
                            _availableFaceGroups.Remove(faceGroup);
                            break;
                    }
                    if (facesOnPlate != null)
                    {
                        plate.Faces.AddRange(facesOnPlate);
                    }
                }
                else
                {
                    // Only reached for a null plate, or when limits are required and both lists
                    // are empty; the plate is named in the warning.
                    LogService.Warning(Constants.LogServiceModellingCategory, invalidMessage + Utilities.GenerateScantlingsObjectNameForErrorMessages(plate));
                }
            }
        }

        /// <summary>
        /// Gives each face that no plate owns and that is not yet a cutout face to the first valid
        /// cutout it touches through an internal edge, then marks it as cut. Internal edges are
        /// recomputed from the cutout's growing face list on every check. A face that comes later
        /// in topology order can therefore attach through a face added earlier in this same loop.
        /// </summary>
        private void SetCutoutFaces(GeneralPlate[] plates)
        {
            foreach (RefFace topologyFace in _topology.Faces)
            {
                if (!topologyFace.IsCutCutoutFace && !plates.Any(p => p.Faces.Contains(topologyFace)))
                {
                    foreach (CutOut cutout in _panel.GetAllValidCutouts())
                    {
                        // Cutouts without faces are skipped, because they have no edges to touch.
                        if (cutout.Faces.Count > 0 && !cutout.Faces.Contains(topologyFace))
                        {
                            if (GetCutoutInternalEdges(cutout).Any(e => e.Faces.Contains(topologyFace)))
                            {
                                topologyFace.IsCutCutoutFace = true;
                                cutout.Faces.Add(topologyFace);
                                // First matching cutout wins, so a face bordering two cutouts
                                // joins the one listed first.
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// First splits unmapped plates whose names reach several available groups, then merges
        /// plates whose old faces all lie inside one remaining group. Each removed or created plate
        /// gets an undo action. The first plate group is indexed directly; the caller already
        /// guarantees exactly one group with at least one plate.
        /// </summary>
        private void TrySplitOrMergePlates(List<GeneralPlate> unMappedPlates, Dictionary<Plate, List<RefFace>> oldPlateToFaceMap, BuildTopologyOptions options = null)
        {
            var plateGroup = _panel.GetAllGeneralPlateGroups()[0];

            // Try to split unmapped plate
            foreach (GeneralPlate plate in unMappedPlates.ToList())
            {
                // The old-face map is indexed by plate, so the plate must have been in the
                // snapshot taken before any pass.
                if (TrySplitPlate(plate, oldPlateToFaceMap[plate], out List<FaceGroup> faceGroupsOnPlate))
                {
                    // Recorded before removal because the undo action stores the plate's current
                    // index in the collection.
                    CreateRemovePlateUndoRedoAction(plate);
                    plateGroup.Plates.Remove(plate);
                    unMappedPlates.Remove(plate);

                    var plateList = new List<GeneralPlate>();
                    foreach (FaceGroup faceGroup in faceGroupsOnPlate)
                    {
                        // Every new plate gets a name checked against the group's current plates,
                        // so names go up as plates are added.
                        GeneralPlate newPlate = plateGroup.CreateGeneralPlate(GetUniquePlateName(plateGroup));
                        plateList.Add(newPlate);
                        CreateAddPlateUndoRedoAction(newPlate);
                        using (new InitializationScope())
                        {
                            // Each split plate copies the original's properties, then appends
                            // names derived only from its own group and takes that group's faces.
                            newPlate.CopyProperties(plate, null);
                            UpdatePlateLimitNamesBasedOnFaces(newPlate, faceGroup);
                            newPlate.Faces.AddRange(faceGroup);
                        }

                        _availableFaceGroups.Remove(faceGroup);
                    }

                    // Split plates that end up with identical seam and limit name sets cannot be
                    // told apart by names. Side restrictions are therefore set on their seams from
                    // their own faces.
                    foreach (var ambiguousPlate in GetAmbiguousPlates(plateList))
                    {
                        SetLimitRestrictions(ambiguousPlate.Faces, ambiguousPlate);
                    }
                }
            }

            // Try to merge plates together
            foreach (FaceGroup unMappedFaceGroup in _availableFaceGroups.ToList())
            {
                if (FoundPlatesOnFaceGroup(unMappedFaceGroup, unMappedPlates, oldPlateToFaceMap, out ICollection<GeneralPlate> foundPlates))
                {
                    var foundPlatesList = foundPlates.ToList();
                    if (options != null)
                    {
                        if (options.PlatesToDelete != null)
                        {
                            // If every plate found in the group is scheduled for deletion, the
                            // group is dropped from the available list and no merged plate is
                            // created.
                            if (foundPlates.All(p => options.PlatesToDelete.Contains(p)))
                            {
                                _availableFaceGroups.Remove(unMappedFaceGroup);
                                continue;
                            }

                            // Deletion candidates are excluded only from choosing the property
                            // source. All found plates are still removed from the group below.
                            foreach (var plate in options.PlatesToDelete)
                            {
                                if (plate is GeneralPlate obj)
                                {
                                    foundPlatesList.Remove(obj);
                                }
                            }
                        }
                    }
                    // The candidate selected on T.ValueInMeter provides thickness, material and
                    // other properties for the merged plate. For example, among plates of 0.010
                    // and 0.012 m the minimum-value helper returns the 0.010 m one.
                    GeneralPlate plateWithMinThickness = foundPlatesList.GetObjectWithMinValue(p => p.T.ValueInMeter);
                    foreach (GeneralPlate plate in foundPlates)
                    {
                        CreateRemovePlateUndoRedoAction(plate);
                        plateGroup.Plates.Remove(plate);
                    }

                    GeneralPlate mergedPlate = plateGroup.CreateGeneralPlate(GetUniquePlateName(plateGroup));
                    CreateAddPlateUndoRedoAction(mergedPlate);
                    using (new InitializationScope())
                    {
                        mergedPlate.CopyProperties(plateWithMinThickness, null);
                        UpdatePlateLimitNamesBasedOnFaces(mergedPlate, unMappedFaceGroup);

                        // The merged group is still in the available list here, so a count above
                        // one means another available group carries the same names. Seam
                        // restrictions are then set so the seams pick the right side.
                        ICollection<FaceGroup> groups = FindAllFacesGroupsMatchingPlate(mergedPlate.SeamNames, mergedPlate.LimitNames);
                        if (groups.Count > 1)
                        {
                            SetLimitRestrictions(unMappedFaceGroup, mergedPlate.SeamNames);
                        }
                        mergedPlate.Faces.AddRange(unMappedFaceGroup);
                    }

                    _availableFaceGroups.Remove(unMappedFaceGroup);
                }
            }
        }

        /// <summary>
        /// Returns every plate whose seam and limit names equal those of another plate in the list.
        /// Example: for [A, B, C] with A equal to C, the first round removes C, records it, then
        /// removes A and records it. [B] alone ends the loop, giving [C, A].
        /// </summary>
        private static List<GeneralPlate> GetAmbiguousPlates(List<GeneralPlate> plates)
        {
            var ambiguousPlates = new List<GeneralPlate>();
            var checkedPlates = plates.ToList();
            while (checkedPlates.Count > 1)
            {
                GeneralPlate curPlate = checkedPlates[0];
                bool hasAmbiguities = false;
                // Walks backwards so RemoveAt does not shift indices that have not been visited
                // yet.
                for (var idx = checkedPlates.Count - 1; idx > 0; idx--)
                {
                    var plateToCheck = checkedPlates[idx];
                    if (ArePlateLimitsEqual(curPlate, plateToCheck))
                    {
                        hasAmbiguities = true;
                        checkedPlates.RemoveAt(idx);
                        ambiguousPlates.Add(plateToCheck);
                    }
                }

                checkedPlates.RemoveAt(0);
                if (hasAmbiguities)
                {
                    ambiguousPlates.Add(curPlate);
                }
            }
            return ambiguousPlates;
        }

        /// <summary>
        /// Compares by count and then by membership of each of plate1's names in plate2. Seams
        /// compare by name only, so their restrictions are ignored.
        /// </summary>
        private static bool ArePlateLimitsEqual(GeneralPlate plate1, GeneralPlate plate2)
        {
            if (plate1.SeamNames.Count != plate2.SeamNames.Count || plate1.LimitNames.Count != plate2.LimitNames.Count)
            {
                return false;
            }
            foreach (PlateSeamLimit seam in plate1.SeamNames)
            {
                if (plate2.SeamNames.All(s => seam.Name != s.Name))
                {
                    return false;
                }
            }
            foreach (string limit in plate1.LimitNames)
            {
                if (!plate2.LimitNames.Contains(limit))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Appends the applicable seam names found on the group as new seam limits bound to this
        /// panel, and the found limit names. Nothing is removed from the plate or checked against
        /// its existing entries.
        /// </summary>
        private void UpdatePlateLimitNamesBasedOnFaces(GeneralPlate newPlate, FaceGroup fg, HashSet<string> applicableSeamAndLimitNames = null)
        {
            if (applicableSeamAndLimitNames == null)
            {
                applicableSeamAndLimitNames = _applicableSeamAndLimitNames;
            }
            fg.GetSeamAndLimitsInFaceGroup(applicableSeamAndLimitNames, out IEnumerable<string> foundSeams, out IEnumerable<string> foundLimits);

            newPlate.SeamNames.AddRange(foundSeams.Select(s => new PlateSeamLimit(s, _panel)));
            newPlate.LimitNames.AddRange(foundLimits);
        }

        /// <summary>
        /// Replaces every limit name that is a key in the mapping with its mapped names, appended
        /// at the end. Example: [L1, C] with C mapped to [A, B] becomes [L1, A, B]. New names are
        /// de-duplicated among themselves only.
        /// </summary>
        private void UpdatePlateLimitNamesBasedOnOuterContourLimit(GeneralPlate newPlate, Dictionary<string, List<string>> contourLimitMapping)
        {
            var newLimits = new List<string>();
            // Backwards so RemoveAt does not disturb indices still to be visited.
            for (int id = newPlate.LimitNames.Count - 1; id >= 0; id--)
            {
                if (contourLimitMapping.ContainsKey(newPlate.LimitNames[id]))
                {
                    foreach (string limitName in contourLimitMapping[newPlate.LimitNames[id]])
                    {
                        if (!newLimits.Contains(limitName))
                        {
                            newLimits.Add(limitName);
                        }
                    }
                    newPlate.LimitNames.RemoveAt(id);
                }
            }
            newPlate.LimitNames.AddRange(newLimits);
        }

        /// <summary>
        /// Reports a merge only when at least two unmapped plates fit the group; one plate alone is
        /// not a merge.
        /// </summary>
        private bool FoundPlatesOnFaceGroup(FaceGroup unMappedFaceGroup, List<GeneralPlate> unMappedPlates, Dictionary<Plate, List<RefFace>> oldPlateToFaceMap, out ICollection<GeneralPlate> foundPlates)
        {
            var foundPlatesInternal = new List<GeneralPlate>();
            foreach (GeneralPlate plate in unMappedPlates)
            {
                if (IsPartOfBiggerFaceGroup(oldPlateToFaceMap[plate], unMappedFaceGroup))
                {
                    foundPlatesInternal.Add(plate);
                }
            }
            foundPlates = foundPlatesInternal;
            return foundPlatesInternal.Count > 1;
        }

        /// <summary>
        /// Records an Add on the parent's plate collection at index Count - 1. A plate without a
        /// parent group records nothing.
        /// </summary>
        private static void CreateAddPlateUndoRedoAction(Plate plate)
        {
            PlateGroup parentGroup = plate?.ParentGroup;
            if (parentGroup == null)
            {
                return;
            }
            NauticusHullUndoRedoService.AddUndoActionInUnsafeSuspend(
                new CollectionChangeUndoRedoAction(parentGroup.Plates, System.Collections.Specialized.NotifyCollectionChangedAction.Add,
                                                   new Plate[1] { plate }, null, parentGroup.Plates.Count - 1, -1, string.Empty));
        }

        /// <summary>
        /// Records a Remove with the plate's current index, so it must be called while the plate is
        /// still in the collection.
        /// </summary>
        private static void CreateRemovePlateUndoRedoAction(Plate plate)
        {
            PlateGroup parentGroup = plate?.ParentGroup;
            if (parentGroup == null)
            {
                return;
            }
            NauticusHullUndoRedoService.AddUndoActionInUnsafeSuspend(
                new CollectionChangeUndoRedoAction(parentGroup.Plates, System.Collections.Specialized.NotifyCollectionChangedAction.Remove,
                                                   null, new Plate[1] { plate }, -1, parentGroup.Plates.IndexOf(plate), string.Empty));
        }
        
        /// <summary>
        /// Collects available faces reachable through the plate's own seam and limit names within
        /// the bounding box of its old faces. It maps them back to distinct available groups and
        /// reports a split when there are two or more. Faces outside every available group are
        /// ignored.
        /// </summary>
        private bool TrySplitPlate(GeneralPlate plate, List<RefFace> oldPlateFaces, out List<FaceGroup> faceGroupsOnPlate)
        {
            // Built from the current available groups, so groups already taken by other plates
            // cannot contribute.
            Dictionary<RefFace, FaceGroup> faceToFaceGroupMap = GetFaceToFaceGroupMapping(_availableFaceGroups);

            var applicableSeamsAndLimits = new HashSet<string>();
            applicableSeamsAndLimits.UnionWith(plate.SeamNames.Select(s => s.Name));
            applicableSeamsAndLimits.UnionWith(plate.LimitNames);

            List<RefFace> refFacesOnPlate = GetFaceGroupsHelper.GetFaceGroup_BySeamOrLimitName(_availableFaceGroups.SelectMany(fg => fg), new HashSet<RefFace>(), applicableSeamsAndLimits, true, oldPlateFaces.GetBoundingBox());
            var faceGroupsInternal = new HashSet<FaceGroup>();
            foreach (RefFace face in refFacesOnPlate)
            {
                if (faceToFaceGroupMap.TryGetValue(face, out FaceGroup faceGroup))
                {
                    faceGroupsInternal.Add(faceGroup);
                }
            }
            faceGroupsOnPlate = faceGroupsInternal.ToList();

            return faceGroupsOnPlate.Count > 1;
        }

        /// <summary>
        /// True when every vertex of the old faces either coincides, within snap tolerance, with a
        /// vertex of the new group or lies on one of its edges or faces. A position that still
        /// holds a vertex in _topology with any edge bordering a face rejects the group
        /// immediately. Old faces with no vertices return false.
        /// </summary>
        private bool IsPartOfBiggerFaceGroup(IEnumerable<RefFace> facesOnOldPlate, FaceGroup faceGroupInNewTopology)
        {
            var oldVertices = GetVerticesInFaceGroup(facesOnOldPlate);
            if (oldVertices == null || oldVertices.Count <= 0)
            {
                return false;
            }

            var edgesInNewFaceGroupArray = faceGroupInNewTopology.SelectMany(f => f.RefEdges).ToArray();
            var verticesInNewFaceGroup = GetVerticesInFaceGroup(faceGroupInNewTopology);
            foreach (RefVertex vertex in oldVertices)
            {
                if (!verticesInNewFaceGroup.Any(v => v.SamePos(vertex.Point, Tolerance.Snap)))
                {
                    // A snapped-away vertex is only excused when no faced edge still meets at that
                    // position in the topology.
                    if (_topology.TryFindVertexAtPosition(vertex.Point, out RefVertex vertexInOldTopology))
                    {
                        if (vertexInOldTopology.Edges.Any(e => e.Faces.Count > 0))
                        {
                            return false;
                        }
                    }

                    if (edgesInNewFaceGroupArray.Any(e => e.Edges[0].IsPointOnEdge(vertex.Point.Point3D, Tolerance.Snap))
                        || faceGroupInNewTopology.Any(f => SurfaceHelper.IsPointOnFace(vertex.Point.Point3D, f.Faces[0])))
                    {
                        continue;
                    }

                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Vertices shared by neighbouring edges are collected once through the HashSet. A null
        /// input gives an empty list.
        /// </summary>
        private static List<RefVertex> GetVerticesInFaceGroup(IEnumerable<RefFace> faces)
        {
            if (faces == null)
            {
                return new List<RefVertex>();
            }

            var vertices = new HashSet<RefVertex>();
            foreach (RefFace face in faces)
            {
                vertices.UnionWith(face.RefEdges.SelectMany(e => new[] { e.Vertex1, e.Vertex2 }));
            }

            return vertices.ToList();
        }

        /// <summary>
        /// Builds one display curve per face edge, named face name plus edge name. Any failure is
        /// logged, and mapping continues without display edges.
        /// </summary>
        private void SaveEdges(IEnumerable<FaceGroup> faceGroups)
        {
            if (!ImportOptions.DisplayFaceEdges)
            {
                return;
            }
            try
            {
                var edges = new List<CurveConcept>();
                foreach (Face surfaceFace in faceGroups.SelectMany(x => x).SelectMany(x => x.Faces))
                {
                    foreach (Edge surfaceEdge in surfaceFace.Edges)
                    {
                        var edgeConcept = new CurveConcept { Name = surfaceFace.Name + "_" + surfaceEdge.Name };
                        edgeConcept.SetFromCurve(surfaceEdge.Curve);
                        edges.Add(edgeConcept);
                    }
                }
                _panel.OcxGeometryContainer.FaceEdges = edges;
            }
            catch (Exception e)
            {
                LogService.WarningMessage("OCX", "Cannot retrieve face edges for display purposes.", true, false);
                LogService.Warning(Constants.LogServiceModellingCategory, "Cannot retrieve face edges for display purposes.", e, false, true, false);
            }
        }

        /// <summary>
        /// Replaces _availableFaceGroups with freshly built groups, or with a single group of all
        /// faces when the panel has no seam or limit names. Returns names for the first group
        /// containing the point. foundExistingPlate is true when any valid plate already owns a
        /// face of that group. Outputs stay null when no group contains the point.
        /// </summary>
        public bool TryGetSeamsAndLimitsForClickPoint(Point3D point, out List<PlateSeamLimit> seams, out List<string> limits, out bool foundExistingPlate)
        {
            seams = null;
            limits = null;
            foundExistingPlate = false;

            var seamNames = GetAllSeamAndLimitNamesOnPanel();
            _availableFaceGroups = seamNames.Count > 0 ? GetFaceGroups() : new List<FaceGroup> { new FaceGroup(_topology.Faces) };
            foreach (FaceGroup group in _availableFaceGroups)
            {
                if (group.IsPointInFaceGroup(point))
                {
                    group.GetSeamAndLimitsInFaceGroup(seamNames, out IEnumerable<string> foundSeams, out IEnumerable<string> foundLimits);
                    foundExistingPlate = GetGeneralPlates().Any(p => group.Any(f => p.Faces.Contains(f)));
                    seams = foundSeams.Select(s => new PlateSeamLimit(s, _panel)).ToList();
                    limits = foundLimits.ToList();

                    // _availableSuperGroups may still be null here; the complete matcher then
                    // falls back to an empty result.
                    if (FindAllFacesGroupsMatchingPlate(seams, limits).Count > 1)
                    {
                        // If more than on refFace match given seamAndLimits
                        SetLimitRestrictions(group, seams);
                    }
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Same flow as the click-point variant, but it finds the group by Face reference. It also
        /// passes the internal-limits-as-seams setting so limit curves are reported as seams when
        /// the panel has no surface object.
        /// </summary>
        public bool TryGetSeamsAndLimitsFromFace(Face face, out List<PlateSeamLimit> seams, out List<string> limits, out bool foundExistingPlate)
        {
            seams = null;
            limits = null;
            foundExistingPlate = false;

            var seamNames = GetAllSeamAndLimitNamesOnPanel();
            _availableFaceGroups = seamNames.Count > 0 ? GetFaceGroups() : new List<FaceGroup> { new FaceGroup(_topology.Faces) };
            foreach (FaceGroup group in _availableFaceGroups)
            {
                if (group.Any(rf => rf.Faces.Any(f => f == face)))
                {
                    bool useInternalLimitsAsSeams = UseInternalLimitsAsSeams();
                    group.GetSeamAndLimitsInFaceGroup(seamNames, out IEnumerable<string> foundSeams, out IEnumerable<string> foundLimits, useInternalLimitsAsSeams);
                    foundExistingPlate = GetGeneralPlates().Any(p => group.Any(f => p.Faces.Contains(f)));
                    seams = foundSeams.Select(s => new PlateSeamLimit(s, _panel)).ToList();
                    limits = foundLimits.ToList();
                    
                    if (FindAllFacesGroupsMatchingPlate(seams, limits).Count > 1)
                    {
                        // If more than on refFace match given seamAndLimits
                        SetLimitRestrictions(group, seams);
                    }
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Internal limits act as seams only when the panel holds no surface object.
        /// </summary>
        private bool UseInternalLimitsAsSeams()
        {
            return !Utilities.PanelContainsSurfaceObject(_panel);
        }

        /// <summary>
        /// Resolves the requested seam names to the panel's seam objects and the limit names to
        /// limit data. Names that do not resolve are dropped, and equal limit data entries are kept
        /// once.
        /// </summary>
        public static void OnPanelFoundForNewPlate(Panel panel, out List<PlateSeamLimit> seams, out List<SurfaceObjectLimitData> limits, out string error, List<PlateSeamLimit> seamsNames, List<string> limitsNames)
        {
            seams = null;
            limits = null;
            error = null;
            seams = seamsNames.Select(s => CreatePlateSeamLimit(panel, s)).Where(sc => sc != null).ToList();

            List<SurfaceObjectLimitData> foundLimits = limitsNames.Select(limitName => GetLimitData(panel, limitName)).Where(limitData => limitData != null).ToList();

            limits = new List<SurfaceObjectLimitData>();
            foreach (SurfaceObjectLimitData lim in foundLimits)
            {
                if (!limits.Any(l => l.Equals(lim)))
                {
                    limits.Add(lim);
                }
            }
        }

        /// <summary>
        /// Keeps the requested side restriction but rebinds it to the actual seam object. An
        /// unknown seam name yields null, which the caller filters out.
        /// </summary>
        private static PlateSeamLimit CreatePlateSeamLimit(Panel panel, PlateSeamLimit tempSeamLimit)
        {
            PlateSeam plateSeamObject = Utilities.GetSeam(panel, tempSeamLimit.Name);
            if (plateSeamObject == null)
            {
                return null;
            }
            return new PlateSeamLimit(plateSeamObject) { Restriction = tempSeamLimit.Restriction, RestrictionCoordinatePlane = tempSeamLimit.RestrictionCoordinatePlane };
        }

        /// <summary>
        /// Prefers a surface limit, then a curve limit, then an expression limit with a defined
        /// restriction plane. Anything else, including an unknown name, yields null.
        /// </summary>
        private static SurfaceObjectLimitData GetLimitData(Panel panel, string limitName)
        {
            SurfaceLimitConcept surfaceLimitConcept = Utilities.GetLimit(limitName, panel);
            if (surfaceLimitConcept?.Surface != null)
            {
                return new SurfaceObjectLimitData(surfaceLimitConcept.Surface.Value, surfaceLimitConcept.Restriction, surfaceLimitConcept.RestrictionPlane.ToEnumCoordinate()) 
                                                 { BoundingBox = surfaceLimitConcept.BoundingBox?.CreateCopy() };
            }
            if (surfaceLimitConcept?.Curve != null)
            {
                return new SurfaceObjectLimitData(surfaceLimitConcept.Curve.Value);
            }
            if (surfaceLimitConcept != null && surfaceLimitConcept.RestrictionPlane != default)
            {
                return new SurfaceObjectLimitData(surfaceLimitConcept.Value.Expression, surfaceLimitConcept.Restriction, surfaceLimitConcept.RestrictionPlane.ToEnumCoordinate()) 
                                                 { BoundingBox = surfaceLimitConcept.BoundingBox?.CreateCopy() };
            }
            return null;
        }

        /// <summary>
        /// Uses every seam and limit name on the panel as the filter, so plain panel seams also
        /// count here.
        /// </summary>
        public void GetSeamsAndLimitsInFaceGroup(List<RefFace> group, out List<PlateSeamLimit> seams, out List<string> limits, bool boundarySeamsOnly = false)
        {
            group.GetSeamAndLimitsInFaceGroup(GetAllSeamAndLimitNamesOnPanel(), out IEnumerable<string> foundSeams, out IEnumerable<string> foundLimits, boundarySeamsOnly: boundarySeamsOnly);
            seams = foundSeams.Select(s => new PlateSeamLimit(s, _panel)).ToList();
            limits = foundLimits.ToList();
        }

        /// <summary>
        /// Faces are split into groups along curves whose names are in the seam-and-cutout set.
        /// </summary>
        private List<FaceGroup> GetFaceGroups()
        {
            return _topology.GetFaceGroups(_applicableSeamAndCutoutNames)
                .Select(group => new FaceGroup(group))
                .ToList();
        }

        /// <summary>
        /// After a split, removes every ref face that neither comes from the panel surface itself
        /// nor is a cutout face and whose probe point is not on the panel surface. Missing panel,
        /// topology or surface faces leave the topology untouched.
        /// </summary>
        private static void RemoveRefFacesOutsidePanelSurface(Panel panel, RefTopology topology, IEnumerable<PlateSeam> seamsForProbe = null)
        {
            if (panel == null || topology == null)
            {
                return;
            }

            Surface panelSurface = panel.RefSurfaces.FirstOrDefault()?.Surface;
            if (panelSurface == null || panelSurface.Faces.Count == 0)
            {
                return;
            }

            var panelFaceSet = new HashSet<Face>(panelSurface.Faces);
            BoundingBox surfaceBox = panelSurface.GetBoundingBox();
            // The grid and bounding box are built once and shared by every face test.
            var spatialGrid = new FaceSpatialGrid(panelSurface.Faces, surfaceBox);

            // Iterates a copy because faces are removed from the topology inside the loop.
            foreach (RefFace refFace in topology.Faces.ToList())
            {
                if (panelFaceSet.Contains(refFace.Faces.FirstOrDefault())
                    || refFace.IsCutCutoutFace)
                {
                    continue;
                }

                if (!IsFaceInsidePanelSurface(refFace, panelSurface, panelFaceSet, surfaceBox, spatialGrid))
                {
                    topology.RemoveRefFace(refFace);
                }
            }
        }

        /// <summary>
        /// Checks to see if the given refFace is inside the panelSurface,
        /// note this method IGNORES holes in the panelSurface
        /// </summary>
        /// <param name="refFace"> Refface to test </param>
        /// <param name="panelSurface"> Surface to test against </param>
        /// <param name="panelFaceSet"> Cached panelSurface.Faces set for O(1) lookup </param>
        /// <param name="surfaceBox"> Cached panelSurface bounding box </param>
        /// <param name="spatialGrid"> Spatial grid over panelSurface faces for candidate lookup </param>
        /// <returns> true if the face is inside it </returns>
        private static bool IsFaceInsidePanelSurface(RefFace refFace, Surface panelSurface, HashSet<Face> panelFaceSet, BoundingBox surfaceBox, FaceSpatialGrid spatialGrid)
        {
            // A ref face without underlying faces is treated as outside and will be removed.
            Face probeFace = refFace.Faces.FirstOrDefault();
            if (probeFace == null)
            {
                return false;
            }

            // If the probe face itself belongs to the panel surface, it is inside by definition
            if (panelFaceSet.Contains(probeFace))
            {
                return true;
            }

            if (!probeFace.TryGetAnyInteriorPoint(out Point3D interiorPoint, false))
            {
                // Falls back to the bounding-box centre when no interior point can be found. For a
                // strongly curved or L-shaped face the centre may lie off the face.
                interiorPoint = refFace.GetBoundingBox().GetCentre();
            }

            // Fast early-out via bounding box if available
            if (surfaceBox != null && !surfaceBox.Includes(interiorPoint))
            {
                return false;
            }

            // Only test faces whose bounding box contains the point (spatial grid candidates)
            foreach (Face surfaceFace in spatialGrid.GetCandidates(interiorPoint))
            {
                if (!surfaceFace.BoundingBox.Includes(interiorPoint))
                {
                    continue;
                }

                if (surfaceFace.IsPlane)
                {
                    // For planar faces a cheap boundary test comes first; the general on-face test
                    // is the fallback.
                    if (surfaceFace.CreatePlane().IsPointWithinBoundary(interiorPoint, Tolerance.Snap))
                    {
                        return true;
                    }
                    if (SurfaceHelper.IsPointOnFace(interiorPoint, surfaceFace))
                    {
                        return true;
                    }
                }
                else if (SurfaceHelper.IsPointOnFace(interiorPoint, surfaceFace))
                {
                    return true;
                }
            }

            return false;
        }
        
        /// <summary>
        /// For each cutout, takes edges between two faces whose curve carries exactly the cutout's
        /// name. It joins the face groups on both sides into super groups, so a plate can span a
        /// cutout. Example: the cutout separates G1 from G2, giving {G1, G2}; a later edge G2–G3
        /// extends that super group to {G1, G2, G3}.
        /// </summary>
        private List<FaceSuperGroup> GetFaceSuperGroupsCrossingCutouts(List<FaceGroup> faceGroups)
        {
            if (_panel.CutOuts.Count <= 0)
            {
                return new List<FaceSuperGroup>();
            }

            Dictionary<RefFace, FaceGroup> faceToFaceGroupMap = GetFaceToFaceGroupMapping(faceGroups);
            var combinedFaceGroups = new List<FaceSuperGroup>();
            foreach (CutOut cutout in _panel.CutOuts)
            {
                List<RefEdge> internalCutouts = GetCutoutEdges(cutout);

                foreach (RefEdge edge in internalCutouts)
                {
                    // Skipped unless every underlying edge's faces belong to ref faces, so both
                    // sides are mapped topology faces.
                    if (edge.Edges.All(e => e.Faces.All(f => f.RefFace != null)))
                    {
                        if (faceToFaceGroupMap.TryGetValue(edge.Faces[0], out FaceGroup group0)
                            && faceToFaceGroupMap.TryGetValue(edge.Faces[1], out FaceGroup group1))
                        {
                            // Both sides already in one super group: nothing to join.
                            if (combinedFaceGroups.Any(g => g.Contains(edge.Faces[0]) && g.Contains(edge.Faces[1])))
                            {
                                continue;
                            }

                            // Extends a super group holding side 0 with side 1's group, else one
                            // holding side 1 with side 0's group. Only if neither exists is a new
                            // pair created.
                            FaceSuperGroup superGroup0 = combinedFaceGroups.FirstOrDefault(g => g.Contains(edge.Faces[0]) && !g.FaceGroups.Contains(group1));
                            if (superGroup0 != null)
                            {
                                //Add faceGroup1
                                superGroup0.AddFaceGroup(group1);
                            }
                            else
                            {
                                FaceSuperGroup superGroup1 = combinedFaceGroups.FirstOrDefault(g => g.Contains(edge.Faces[1]) && !g.FaceGroups.Contains(group0));
                                if (superGroup1 != null)
                                {
                                    //Add faceGroup0
                                    superGroup1.AddFaceGroup(group0);
                                }
                                else
                                {
                                    //Add both
                                    var combinedFaceGroup = new FaceSuperGroup(new List<FaceGroup> { group0, group1 });
                                    combinedFaceGroups.Add(combinedFaceGroup);
                                }
                            }
                        }
                    }
                }
            }

            return combinedFaceGroups;
        }

        /// <summary>
        /// For each unmapped plate, the candidate groups are those touching any of its names.
        /// Candidates are joined across edges whose seams the plate does not reference, except
        /// pairs that one of the plate's own seams also separates. The plate is then matched
        /// tolerantly against those super groups only and assigned only when exactly one fits.
        /// </summary>
        private void MapPlatesToFaceSuperGroupsCrossingSeamsNotReferencedByPlateCandidates(List<GeneralPlate> unMappedPlates)
        {
            // Built once from the available groups as they stand before this method removes
            // anything.
            Dictionary<RefFace, FaceGroup> faceToFaceGroupMap = GetFaceToFaceGroupMapping(_availableFaceGroups);

            var plateToFacegroupsMap = new Dictionary<GeneralPlate, List<FaceGroup>>();
            foreach (GeneralPlate plate in unMappedPlates)
            {
                // Cleared first, so a plate with no unique match stays unmapped for the later
                // passes.
                plate.Faces.Clear();

                List<FaceGroup> facegroups = FaceGroupsWithAnyConnectionToPlate(_availableFaceGroups, _availableSuperGroups, plate);
                plateToFacegroupsMap.Add(plate, facegroups);
            }

            foreach (KeyValuePair<GeneralPlate, List<FaceGroup>> plateToFacegroups in plateToFacegroupsMap)
            {
                var combinedFaceGroups = new List<FaceSuperGroup>();
                // Edge filters are evaluated against this one plate only, so other plates' seams
                // count as foreign.
                var unMappedPlateList = new List<GeneralPlate> { plateToFacegroups.Key };

                foreach (FaceGroup candidateFg in plateToFacegroups.Value)
                {
                    List<RefEdge> edgesNotReferencedByOtherPlates = GetEdgesNotReferencedByPlates(candidateFg, unMappedPlateList);
                    List<RefEdge> edgesOnUnMappedPlateSeams = GetEdgesOnUnMappedPlateSeams(candidateFg, unMappedPlateList);

                    // Records which candidate pairs are separated by the plate's own seams, in
                    // both directions, so they are never joined below.
                    var seamsToFaceGroupsMap = new Dictionary<FaceGroup, List<FaceGroup>>();
                    foreach (RefEdge edge in edgesOnUnMappedPlateSeams)
                    {
                        if (faceToFaceGroupMap.TryGetValue(edge.Faces[0], out FaceGroup faceGroup0)
                            && faceToFaceGroupMap.TryGetValue(edge.Faces[1], out FaceGroup faceGroup1) && faceGroup0 != faceGroup1
                            && plateToFacegroups.Value.Contains(faceGroup0) && plateToFacegroups.Value.Contains(faceGroup1))
                        {
                            if (!seamsToFaceGroupsMap.ContainsKey(faceGroup0))
                            {
                                seamsToFaceGroupsMap.Add(faceGroup0, new List<FaceGroup> { faceGroup1 });
                            }
                            else if (!seamsToFaceGroupsMap[faceGroup0].Contains(faceGroup1))
                            {
                                seamsToFaceGroupsMap[faceGroup0].Add(faceGroup1);
                            }

                            if (!seamsToFaceGroupsMap.ContainsKey(faceGroup1))
                            {
                                seamsToFaceGroupsMap.Add(faceGroup1, new List<FaceGroup> { faceGroup0 });
                            }
                            else if (!seamsToFaceGroupsMap[faceGroup1].Contains(faceGroup0))
                            {
                                seamsToFaceGroupsMap[faceGroup1].Add(faceGroup0);
                            }
                        }
                    }

                    foreach (RefEdge edge in edgesNotReferencedByOtherPlates)
                    {
                        if (edge.Edges.All(e => e.Faces.All(f => f.RefFace != null)))
                        {
                            if (faceToFaceGroupMap.TryGetValue(edge.Faces[0], out FaceGroup group0)
                                && faceToFaceGroupMap.TryGetValue(edge.Faces[1], out FaceGroup group1) && group0 != group1
                                && plateToFacegroups.Value.Contains(group0) && plateToFacegroups.Value.Contains(group1)
                                && !combinedFaceGroups.Any(g => g.Contains(edge.Faces[0]) && g.Contains(edge.Faces[1])))
                            {
                                if (seamsToFaceGroupsMap.TryGetValue(group0, out List<FaceGroup> faceGroupList) && faceGroupList.Contains(group1))
                                {
                                    continue;
                                }
                                if (seamsToFaceGroupsMap.TryGetValue(group1, out faceGroupList) && faceGroupList.Contains(group0))
                                {
                                    continue;
                                }

                                FaceSuperGroup superGroup0 = combinedFaceGroups.FirstOrDefault(g => g.Contains(edge.Faces[0]) && !g.FaceGroups.Contains(group1));
                                if (superGroup0 != null)
                                {
                                    //Add faceGroup1
                                    superGroup0.AddFaceGroup(group1);
                                }
                                else
                                {
                                    FaceSuperGroup superGroup1 = combinedFaceGroups.FirstOrDefault(g => g.Contains(edge.Faces[1]) && !g.FaceGroups.Contains(group0));
                                    if (superGroup1 != null)
                                    {
                                        //Add faceGroup0
                                        superGroup1.AddFaceGroup(group0);
                                    }
                                    else
                                    {
                                        //Add both
                                        var combinedFaceGroup = new FaceSuperGroup(new List<FaceGroup> { group0, group1 });
                                        combinedFaceGroups.Add(combinedFaceGroup);
                                    }
                                }
                            }
                        }
                    }
                }

                // With an empty plain group list only the super groups are searched. A super group
                // qualifies by containing all of the plate's names.
                List<FaceGroup> correctFaceGroups = FaceGroupsMatchingPlateTolerantly(new List<FaceGroup>(), combinedFaceGroups, 1, plateToFacegroups.Key);

                // Zero or several matches leave the plate without faces.
                if (correctFaceGroups.Count == 1)
                {
                    switch (correctFaceGroups[0])
                    {
                        case FaceSuperGroup superGroup:
                            {
                                foreach (FaceGroup faceGroup in superGroup.FaceGroups)
                                {
                                    _availableFaceGroups.Remove(faceGroup);
                                }
                                break;
                            }
                    }

                    plateToFacegroups.Key.Faces.AddRange(correctFaceGroups[0]);
                }
            }
        }

        /// <summary>
        /// Edges between two faces where some underlying curve carries exactly one seam name, the
        /// cutout's own name.
        /// </summary>
        private static List<RefEdge> GetCutoutEdges(CutOut cutout)
        {
            return cutout.Faces
                .SelectMany(f => f.RefEdges).Where(e => e.Faces.Count == 2)
                .Where(e => e.Edges.Any(edge => edge.Curve.SeamNames.Count == 1 && edge.Curve.SeamNames[0] == cutout.ScriptableName)).ToList();
        }

        /// <summary>
        /// Two-face edges whose named curves carry only seams the given plates do not list. Returns
        /// nothing when the plates have no seams or the group touches none of their seams.
        /// </summary>
        private static List<RefEdge> GetEdgesNotReferencedByPlates(FaceGroup faceGroup, List<GeneralPlate> unMappedPlates)
        {
            List<string> notValidSeamNames = unMappedPlates.SelectMany(p => p.SeamNames.Select(s => s.Name)).ToList();
            if (notValidSeamNames.Count == 0)
            {
                return new List<RefEdge>();
            }

            if (faceGroup.Any(f => f.RefEdges.Any(e => e.Edges.Any(edge=> edge.Curve.SeamNames.Count > 0 && edge.Curve.SeamNames.Any(n => notValidSeamNames.Contains(n))))))
            {
                return faceGroup
                    .SelectMany(f => f.RefEdges).Where(e => e.Faces.Count == 2)
                    .Where(e => e.Edges.Any(edge => edge.Curve.SeamNames.Count > 0 && edge.Curve.SeamNames.All(n => !notValidSeamNames.Contains(n)))).ToList();
            }
            return new List<RefEdge>();
        }

        /// <summary>
        /// Two-face edges with a curve carrying at least one of the given plates' seam names.
        /// </summary>
        private static List<RefEdge> GetEdgesOnUnMappedPlateSeams(FaceGroup faceGroup, List<GeneralPlate> unMappedPlates)
        {
            List<string> seamNames = unMappedPlates.SelectMany(p => p.SeamNames.Select(s => s.Name)).ToList();
            if (seamNames.Count == 0)
            {
                return new List<RefEdge>();
            }

            return faceGroup
                .SelectMany(f => f.RefEdges).Where(e => e.Faces.Count == 2)
                .Where(e => e.Edges.Any(edge => edge.Curve.SeamNames.Count > 0 && edge.Curve.SeamNames.Any(n => seamNames.Contains(n)))).ToList();
        }

        /// <summary>
        /// Two-face edges of the cutout's faces where every curve carries no seam or a single seam
        /// other than the cutout's name, so the cutout's own outline is excluded.
        /// </summary>
        private static List<RefEdge> GetCutoutInternalEdges(CutOut cutout)
        {
            return cutout.Faces.SelectMany(f => f.RefEdges).Where(e => e.Faces.Count == 2)
                .Where(e => e.Edges.All(edge => (edge.Curve.SeamNames.Count == 1 && edge.Curve.SeamNames[0] != cutout.ScriptableName) || edge.Curve.SeamNames.Count == 0)).ToList();
        }

        /// <summary>
        /// A face listed in several groups maps to the first group that contains it.
        /// </summary>
        private static Dictionary<RefFace, FaceGroup> GetFaceToFaceGroupMapping(IEnumerable<FaceGroup> faceGroups)
        {
            var faceIdToFaceGroupMap = new Dictionary<RefFace, FaceGroup>();

            foreach (FaceGroup group in faceGroups)
            {
                foreach (RefFace face in group)
                {
                    if (!faceIdToFaceGroupMap.ContainsKey(face))
                    {
                        faceIdToFaceGroupMap.Add(face, group);
                    }
                }
            }

            return faceIdToFaceGroupMap;
        }
        
        /// <summary>
        /// Plate limit names plus either the plates' own seam names or every seam in the plate
        /// groups. A null panel gives an empty set.
        /// </summary>
        private HashSet<string> GetSeamAndLimitNamesReferencedByPlates(bool useOnlyReferencedSeamNames)
        {
            List<GeneralPlateGroup> plateGroups = _panel?.GetAllGeneralPlateGroups();
            if (plateGroups == null)
            {
                return new HashSet<string>();
            }
            GeneralPlate[] generalPlates = GetGeneralPlates();
            if (useOnlyReferencedSeamNames)
            {
                return new HashSet<string>(generalPlates.SelectMany(p => p.LimitNames).Concat(generalPlates.SelectMany(pg => pg.SeamNames).Select(s => s.Name)));
            }
            return new HashSet<string>(generalPlates.SelectMany(p => p.LimitNames).Concat(plateGroups.SelectMany(p => p.Seams).Select(s => s.Name)));
        }

        private HashSet<string> GetSeamNamesFromAllSeamsOnPanel()
        {
            List<GeneralPlateGroup> plateGroups = _panel?.GetAllGeneralPlateGroups();
            if (plateGroups == null)
            {
                return new HashSet<string>();
            }
            return new HashSet<string>(plateGroups.SelectMany(p => p.Seams).Select(s => s.Name));
        }

        /// <summary>
        /// Reads the curve references of the panel's plate topology. Lists starting with
        /// "contour_limit" yield the entries after it; entries starting with "old_contour_limit"
        /// are cut to the name following that 17-character prefix, up to any "new_contour_limit".
        /// Example: "old_contour_limitL1new_contour_limitL2" has the marker at index 19, giving
        /// Substring(17, 2) = "L1".
        /// </summary>
        private HashSet<string> GetLimitNamesInTopology()
        {
            var limitNames = new HashSet<string>();

            foreach (CurveReference cRef in _panel.PlateTopology.CurveReferences)
            {
                if (cRef.Curve.LimitNames.Count > 0 && cRef.Curve.LimitNames[0] == "contour_limit")
                {
                    for (var i = 1; i < cRef.Curve.LimitNames.Count; i++)
                    {
                        if (cRef.Curve.LimitNames[i].StartsWith("old_contour_limit"))
                        {
                            // The search starts after the prefix, so any hit is at index 17 or
                            // above and a miss is -1.
                            var newContourLimitIdx = cRef.Curve.LimitNames[i].IndexOf("new_contour_limit", 17, StringComparison.Ordinal);
                            if (newContourLimitIdx > 16)
                            {
                                limitNames.Add(cRef.Curve.LimitNames[i].Substring(17, newContourLimitIdx - 17));
                            }
                            else
                            {
                                limitNames.Add(cRef.Curve.LimitNames[i].Substring(17));
                            }
                        }
                        else
                        {
                            limitNames.Add(cRef.Curve.LimitNames[i]);
                        }
                    }

                }
                else
                {
                    limitNames.UnionWith(cRef.Curve.LimitNames);
                }
            }

            return limitNames;
        }

        private HashSet<string> GetSeamNamesReferencedByPlates()
        {
            List<GeneralPlateGroup> plateGroups = _panel?.GetAllGeneralPlateGroups();
            if (plateGroups == null)
            {
                return new HashSet<string>();
            }

            return new HashSet<string>(GetGeneralPlates().SelectMany(p => p.SeamNames).Select(s => s.Name));
        }
        /// <summary>
        /// Panel limit names plus every seam name in all plate groups, regardless of what plates
        /// reference.
        /// </summary>
        private HashSet<string> GetAllSeamAndLimitNamesOnPanel()
        {
            List<GeneralPlateGroup> plateGroups = _panel?.GetAllGeneralPlateGroups();
            if (plateGroups == null)
            {
                return new HashSet<string>();
            }

            var panelLimitNames = Utilities.GetPanelLimitNames(_panel);
            IEnumerable<string> panelSeamNames = plateGroups.SelectMany(p => p.Seams.Select(s => s.Name));
            return new HashSet<string>(panelLimitNames.Concat(panelSeamNames));
        }

        /// <summary>
        /// Cutout curves carry the cutout's scriptable name as their seam name.
        /// </summary>
        private static HashSet<string> GetCutoutSeamNames(Panel panel)
        {
            return new HashSet<string>(panel.CutOuts.Select(c => c.ScriptableName));
        }

        /// <summary>
        /// Only plates whose validity is Valid and that are GeneralPlate instances count.
        /// </summary>
        private static GeneralPlate[] GetGeneralPlates(IEnumerable<GeneralPlateGroup> plateGroups)
        {
            // Only valid plates count.
            return plateGroups.SelectMany(x => x.Plates).Where(p => p.Validity == EnumValidation.Valid).OfType<GeneralPlate>().ToArray();
        }

        /// <summary>
        /// Returns an empty array rather than null when the panel or its plate group list is null.
        /// </summary>
        public GeneralPlate[] GetGeneralPlates()
        {
            List<GeneralPlateGroup> plateGroups = _panel?.GetAllGeneralPlateGroups();
            if (plateGroups == null)
            {
                return Array.Empty<GeneralPlate>();
            }

            return GetGeneralPlates(plateGroups);
        }

        /// <summary>
        /// Collects seam names from every edge of the group but limit names only from edges with a
        /// single face, the group's outer boundary. Contour-limit entries are decoded the same way
        /// as in GetLimitNamesInTopology. A null filter keeps every name.
        /// </summary>
        private static HashSet<string> GetSeamAndLimitNamesInFaceGroup(IReadOnlyCollection<RefFace> faceGroup, HashSet<string> applicableSeams)
        {
            if (faceGroup == null)
            {
                return new HashSet<string>();
            }

            var limitsAndSeams = new HashSet<string>();
            var curveSeamAndLimitNames = new List<string>();
            foreach (RefEdge refEdge in faceGroup.SelectMany(f => f.RefEdges))
            {
                curveSeamAndLimitNames.AddRange(refEdge.Edges.Where(e => e != null).SelectMany(e => e.Curve.SeamNames));
                if (refEdge.Faces.Count == 1)
                {
                    foreach (Edge edge in refEdge.Edges)
                    {
                        if (edge.Curve.LimitNames.Count > 0 && edge.Curve.LimitNames[0] == "contour_limit")
                        {
                            for (var i = 1; i < edge.Curve.LimitNames.Count; i++)
                            {
                                if (edge.Curve.LimitNames[i].StartsWith("old_contour_limit"))
                                {
                                    var newContourLimitIdx = edge.Curve.LimitNames[i].IndexOf("new_contour_limit", 17, StringComparison.Ordinal);
                                    if (newContourLimitIdx > 16)
                                    {
                                        curveSeamAndLimitNames.Add(edge.Curve.LimitNames[i].Substring(17, newContourLimitIdx - 17));
                                    }
                                    else
                                    {
                                        curveSeamAndLimitNames.Add(edge.Curve.LimitNames[i].Substring(17));
                                    }
                                }
                                else
                                {
                                    curveSeamAndLimitNames.Add(edge.Curve.LimitNames[i]);
                                }
                            }
                        }
                        else
                        {
                            curveSeamAndLimitNames.AddRange(edge.Curve.LimitNames);
                        }
                    }
                    curveSeamAndLimitNames.AddRange(refEdge.Edges.Where(e => e != null).SelectMany(e => e.Curve.LimitNames));
                }
            }

            foreach (string seamAndLimitName in curveSeamAndLimitNames)
            {
                if (applicableSeams == null || applicableSeams.Contains(seamAndLimitName))
                {
                    limitsAndSeams.Add(seamAndLimitName);
                }
            }

            return limitsAndSeams;
        }

        /// <summary>
        /// One entry per distinct curve that carries any name, listing only the names in the
        /// filter. A curve whose names are all filtered out still gets an empty list, and the
        /// caller ignores it.
        /// </summary>
        private static Dictionary<Curve, List<string>> GetCurvesWithSeamAndLimitNamesInFaceGroup(IReadOnlyCollection<RefFace> faceGroup, HashSet<string> applicableSeams)
        {
            var curveSeamAndLimitNames = new Dictionary<Curve, List<string>>();
            if (faceGroup == null)
            {
                return curveSeamAndLimitNames;
            }

            foreach (Curve curve in faceGroup.SelectMany(f => f.RefEdges.SelectMany(re => re.Edges.Select(e => e.Curve))).ToHashSet())
            {
                if (curve.SeamNames.Count > 0 || curve.LimitNames.Count > 0)
                {
                    var result = new List<string>();
                    curveSeamAndLimitNames.Add(curve, result);
                    foreach (string seamName in curve.SeamNames)
                    {
                        if (applicableSeams == null || applicableSeams.Contains(seamName))
                        {
                            result.Add(seamName);
                        }
                    }

                    foreach (string limitName in curve.LimitNames)
                    {
                        if (applicableSeams == null || applicableSeams.Contains(limitName))
                        {
                            result.Add(limitName);
                        }
                    }
                }
            }

            return curveSeamAndLimitNames;
        }

        /// <summary>
        /// Null seam or limit lists count as empty. With allowNoLimits true, only a null plate is
        /// invalid.
        /// </summary>
        private static bool IsPlateValid(GeneralPlate plate, bool allowNoLimits, out string invalidMessage)
        {
            if (plate == null)
            {
                invalidMessage = "Plate is null.";
                return false;
            }

            if (!allowNoLimits &&
                (plate.LimitNames == null || plate.LimitNames.Count <= 0)
                && (plate.SeamNames == null || plate.SeamNames.Count <= 0))
            {
                invalidMessage = "Error assigning faces to plates: No plate limits defined.";
                return false;
            }

            invalidMessage = null;
            return true;
        }

        /// <summary>
        /// No match logs an error, when requested, and returns null; a single match is returned.
        /// Several matches with an expected bounding box pick the group overlapping it most and set
        /// seam restrictions. Without a box the ambiguity is logged and null is returned.
        /// </summary>
        private FaceGroup FindFacesOnPlate(GeneralPlate plate, int tolerantMappingLevel, bool logError = true)
        {
            BoundingBox expectedBoundingBox = plate.ExpectedBoundingBox;

            List<FaceGroup> facesGroupsOnPlate = tolerantMappingLevel > 0
                ? FaceGroupsMatchingPlateTolerantly(_availableFaceGroups, _availableSuperGroups, tolerantMappingLevel, plate)
                : FaceGroupsMatchingPlateCompletely(_availableFaceGroups, _availableSuperGroups, plate);

            if (facesGroupsOnPlate.Count == 0)
            {
                if (logError)
                {
                    Panel panelForPlate = plate.ParentGroup?.ParentPanel;
                    var message = "Error establishing plate boundary for " + GetPlateInfoString(plate, panelForPlate) + " , please check seam connectivity. "
                                  + Utilities.GenerateExternalReferenceStringForErrorMessages(panelForPlate);
                    ErrorInfo errorInfo = CreateErrorInfo(plate, expectedBoundingBox);
                    LogService.Warning(Constants.LogServiceModellingCategory, message, null, referenceObject: errorInfo);
                }
            }
            else if (facesGroupsOnPlate.Count == 1)
            {
                return facesGroupsOnPlate[0];
            }
            else if (expectedBoundingBox != null)
            {
                // The chosen group is not unique by names, so the plate's seams get side
                // restrictions from its faces for later lookups.
                FaceGroup correctFaceGroup = facesGroupsOnPlate.GetObjectWithMaxValue(g => FaceGroupBoundingBoxOverlap(g, expectedBoundingBox));
                SetLimitRestrictions(correctFaceGroup, plate);
                return correctFaceGroup;
            }
            else if (facesGroupsOnPlate.Count > 1 & logError)
            {
                LogAmbiguityWarning(plate, facesGroupsOnPlate.Count);
            }

            return null;
        }

        private List<FaceGroup> FindAllFacesGroupsMatchingPlate(ICollection<PlateSeamLimit> plateSeams, ICollection<string> plateLimitNames)
        {
            return FaceGroupsMatchingPlateCompletely(_availableFaceGroups, _availableSuperGroups, plateSeams, plateLimitNames);
        }

        /// <summary>
        /// Scores each available group without cutout faces by centre distance plus absolute area
        /// difference and returns the lowest. Example: old centre at the origin, area 10; group A
        /// at distance 1 with area 12 scores 3, group B at 0.5 with area 15 scores 5.5, so A wins.
        /// Returns null when no group remains.
        /// </summary>
        private FaceGroup FindFacesOnPlate_ByPreviousFaces(IReadOnlyCollection<RefFace> previousFacesOnPlate)
        {
            Point3D prevCentre = previousFacesOnPlate.GetBoundingBox().GetCentre();

            double previousArea = previousFacesOnPlate.Sum(f => f.Geometry.GetArea());
            return _availableFaceGroups.Where(g => g.All(f => !f.IsCutCutoutFace))
                .Select(g => new Tuple<FaceGroup, Point3D, double>(g, g.GetBoundingBox().GetCentre(), g.Sum(f => f.Geometry?.GetArea() ?? 0)))
                .ToList().GetObjectWithMinValue(g => prevCentre.DistanceTo(g.Item2) + Math.Abs(previousArea - g.Item3))?.Item1;
        }

        /// <summary>
        /// Produces text such as "Deck - P1 (12 mm, steel-name)", leaving out the panel part when
        /// there is no panel.
        /// </summary>
        private static string GetPlateInfoString(Plate plate, Panel panel)
        {
            if (plate == null)
            {
                return "";
            }
            var info = panel != null ? $"{panel.Name} - " : "";
            info += $"{plate.Name} ({plate.T.ValueInMillimeter:0} mm, {Materials.GetNameFromId(plate.MaterialId)})";
            return info;
        }

        /// <summary>
        /// Gathers the outer contour points for display and also stores the error info on the plate
        /// itself.
        /// </summary>
        private static ErrorInfo CreateErrorInfo(Plate plate, IBoundingBox expectedBoundingBox)
        {
            if (plate == null)
            {
                return null;
            }

            var trimPts = new List<Point3D>();
            if (plate.OuterContour != null)
            {
                foreach (ContourCurve contourCurve in plate.OuterContour.Get())
                {
                    trimPts.AddRange(contourCurve.GetPoints());
                }
            }

            var errorInfo = new ErrorInfo("Generating plates error: " + plate.Name, "Could not find plate boundaries.")
            {
                BoundingBox = expectedBoundingBox as BoundingBox,
                TrimPoints = trimPts
            };

            plate.ErrorInfo = errorInfo;
            return errorInfo;
        }

        private static void SetLimitRestrictions(IReadOnlyCollection<RefFace> faceGroup, GeneralPlate plate)
        {
            SetLimitRestrictions(faceGroup, plate.SeamNames);
        }

        /// <summary>
        /// For every plate seam that some edge of the group carries, the first underlying edge and
        /// the face of it inside the group set the seam's side restriction. The plate's seam limit
        /// objects are changed in place.
        /// </summary>
        private static void SetLimitRestrictions(IReadOnlyCollection<RefFace> faceGroup, IReadOnlyCollection<PlateSeamLimit> plateSeams)
        {
            foreach (PlateSeamLimit seam in plateSeams)
            {
                if (FaceGroupRefersSeam(faceGroup, seam, out RefEdge refEdgeOnSeam))
                {
                    Edge edgeOnSeam = refEdgeOnSeam.Edges[0];
                    Face faceOnGroup = edgeOnSeam?.Faces.FirstOrDefault(f => faceGroup.Any(ff => ff.Faces.Contains(f)));
                    SurfaceHelper.SetCurveLimitRestriction(seam, edgeOnSeam, faceOnGroup);
                }
            }
        }

        private List<FaceGroup> FaceGroupsMatchingPlateCompletely(IReadOnlyCollection<FaceGroup> faceGroups, IReadOnlyCollection<FaceSuperGroup> faceSuperGroups, GeneralPlate plate)
        {
            return FaceGroupsMatchingPlateCompletely(faceGroups, faceSuperGroups, plate.SeamNames, plate.LimitNames);
        }

        /// <summary>
        /// First filters by the applicable names. If that leaves several groups, it retries with
        /// every panel name, where curves outside the applicable set must also be referenced, and
        /// takes the result if it is unique. Example: two groups both contain S1 and S2, but one is
        /// also bounded by unlisted S9; the wider set rejects it. Super groups are searched the
        /// same way only when no plain group matched.
        /// </summary>
        private List<FaceGroup> FaceGroupsMatchingPlateCompletely(IReadOnlyCollection<FaceGroup> faceGroups, IReadOnlyCollection<FaceSuperGroup> faceSuperGroups, ICollection<PlateSeamLimit> plateSeams, ICollection<string> plateLimitNames)
        {
            var plateFaceGroups = faceGroups.Where(faceGroup => FaceGroupMatchesPlateCompletely(faceGroup, plateSeams, plateLimitNames, _applicableSeamAndLimitNames)).ToList();
            if (plateFaceGroups.Count > 1)
            {
                var plateFaceGroupLimited = faceGroups.Where(faceGroup => FaceGroupMatchesPlateCompletely(faceGroup, plateSeams, plateLimitNames, GetAllSeamAndLimitNamesOnPanel())).ToList();
                if (plateFaceGroupLimited.Count == 1)
                {
                    return plateFaceGroupLimited;
                }
            }
            if (plateFaceGroups.Count > 0)
            {
               return plateFaceGroups;
            }

            List<FaceSuperGroup> faceSuperGroupsOnPlate = faceSuperGroups?.Where(faceGroup => FaceGroupMatchesPlateCompletely(faceGroup, plateSeams, plateLimitNames, _applicableSeamAndLimitNames)).ToList();
            if (faceSuperGroupsOnPlate?.Count > 1)
            {
                var plateFaceGroupLimited = faceSuperGroups.Where(faceGroup => FaceGroupMatchesPlateCompletely(faceGroup, plateSeams, plateLimitNames, GetAllSeamAndLimitNamesOnPanel())).ToList();
                if (plateFaceGroupLimited.Count == 1)
                {
                    return plateFaceGroupLimited.Cast<FaceGroup>().ToList();
                }
            }

            return faceSuperGroupsOnPlate?.Count > 0 ? faceSuperGroupsOnPlate.Cast<FaceGroup>().ToList() : new List<FaceGroup>();
        }

        /// <summary>
        /// Plain groups qualify when they hold no cutout-cut face, contain all of the plate's names
        /// and, below level 2, carry no unlisted seam. Only when none qualify are super groups
        /// checked, by containment alone. Each matched plain group whose first face lies in a
        /// cutout super group is replaced by that super group.
        /// </summary>
        private List<FaceGroup> FaceGroupsMatchingPlateTolerantly(IEnumerable<FaceGroup> faceGroups, IEnumerable<FaceSuperGroup> faceSuperGroups, int tolerantMappingLevel, GeneralPlate plate)
        {
            var plateFaceGroups = faceGroups.Where(faceGroup => faceGroup.All(f => !f.IsCutCutoutFace) && FaceGroupContainsAllPlateLimits(faceGroup, plate)
                                                                  && (tolerantMappingLevel > 1 || !FaceGroupContainsSeamsNotReferencedByPlate(faceGroup, plate))).ToList();
            if (plateFaceGroups.Count <= 0)
            {
                List<FaceSuperGroup> plateSuperFaceGroups = faceSuperGroups.Where(faceGroup => FaceGroupContainsAllPlateLimits(faceGroup, plate)).ToList();
                if (plateSuperFaceGroups.Count > 0)
                {
                    var convertedResult = new List<FaceGroup>();
                    convertedResult.AddRange(plateSuperFaceGroups);
                    return convertedResult;
                }
            }

            if (_faceToSuperGroupMap == null) return plateFaceGroups;

            for (var i = 0; i < plateFaceGroups.Count; i++)
            {
                if (_faceToSuperGroupMap.TryGetValue(plateFaceGroups[i][0], out FaceGroup superGroup))
                {
                    plateFaceGroups[i] = superGroup;
                }
            }

            return plateFaceGroups;
        }

        /// <summary>
        /// Same shape as the tolerant matcher but accepts any group touching at least one plate
        /// name, with no cutout-face or extra-seam checks.
        /// </summary>
        private List<FaceGroup> FaceGroupsWithAnyConnectionToPlate(IEnumerable<FaceGroup> faceGroups, IEnumerable<FaceSuperGroup> faceSuperGroups, GeneralPlate plate)
        {
            var plateFaceGroups = faceGroups.Where(faceGroup => FaceGroupContainsAnyPlateLimits(faceGroup, plate)).ToList();
            if (plateFaceGroups.Count <= 0)
            {
                List<FaceSuperGroup> plateSuperFaceGroups = faceSuperGroups.Where(faceGroup => FaceGroupContainsAnyPlateLimits(faceGroup, plate)).ToList();
                if (plateSuperFaceGroups.Count > 0)
                {
                    var convertedResult = new List<FaceGroup>();
                    convertedResult.AddRange(plateSuperFaceGroups);
                    return convertedResult;
                }
            }

            if (_faceToSuperGroupMap == null)
            {
                return plateFaceGroups;
            }

            for (var i = 0; i < plateFaceGroups.Count; i++)
            {
                if (_faceToSuperGroupMap.TryGetValue(plateFaceGroups[i][0], out FaceGroup superGroup))
                {
                    plateFaceGroups[i] = superGroup;
                }
            }

            return plateFaceGroups;
        }

        /// <summary>
        /// A plate with empty seam and limit lists matches every group, since no check can fail.
        /// </summary>
        private bool FaceGroupContainsAllPlateLimits(IReadOnlyCollection<RefFace> faceGroup, GeneralPlate plate)
        {
            foreach (PlateSeamLimit seam in plate.SeamNames)
            {
                if (!FaceGroupRefersSeam(faceGroup, seam, out _))
                {
                    return false;
                }
            }

            foreach (string limitName in plate.LimitNames)
            {
                if (!FaceGroupRefersLimit(faceGroup, limitName))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// A plate with empty seam and limit lists matches no group.
        /// </summary>
        private bool FaceGroupContainsAnyPlateLimits(IReadOnlyCollection<RefFace> faceGroup, GeneralPlate plate)
        {
            foreach (PlateSeamLimit seam in plate.SeamNames)
            {
                if (FaceGroupRefersSeam(faceGroup, seam, out _))
                {
                    return true;
                }
            }

            foreach (string limitName in plate.LimitNames)
            {
                if (FaceGroupRefersLimit(faceGroup, limitName))
                {
                    return true;
                }
            }

            return false;
        }

        private bool FaceGroupContainsAllPlateLimits(IReadOnlyCollection<RefFace> faceGroup, IEnumerable<PlateSeamLimit> plateSeams, IEnumerable<string> plateLimitNames)
        {
            foreach (PlateSeamLimit seam in plateSeams)
            {
                if (!FaceGroupRefersSeam(faceGroup, seam, out _))
                {
                    return false;
                }
            }

            foreach (string limitName in plateLimitNames)
            {
                if (!FaceGroupRefersLimit(faceGroup, limitName))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Any seam name on the group's edge curves that the plate does not list makes this true.
        /// </summary>
        private bool FaceGroupContainsSeamsNotReferencedByPlate(IReadOnlyCollection<RefFace> faceGroup, GeneralPlate plate)
        {
            IEnumerable<string> seamsOnFaceGroup = faceGroup.SelectMany(f => f.RefEdges.SelectMany(refEdge => refEdge.Curve.SeamNames));
            IEnumerable<string> seamNames = plate.SeamNames.Select(s => s.Name);
            if (seamsOnFaceGroup.Any(s => !seamNames.Contains(s)))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Both directions must hold: every named curve on the group is referenced by the plate,
        /// and every plate name appears on the group.
        /// </summary>
        private bool FaceGroupMatchesPlateCompletely(IReadOnlyCollection<RefFace> faceGroup, ICollection<PlateSeamLimit> plateSeams, ICollection<string> plateLimitNames, HashSet<string> applicableSeamNames)
        {
            return AllLimitsOnFaceGroupAreReferencedByPlate(faceGroup, plateSeams, plateLimitNames, applicableSeamNames) && FaceGroupContainsAllPlateLimits(faceGroup, plateSeams, plateLimitNames);
        }

        /// <summary>
        /// Each curve with at least one name in the filter must share a name with the plate.
        /// Example: a curve named [S1, L2] passes for a plate listing S1, while a curve named only
        /// [S3] fails the whole group.
        /// </summary>
        private static bool AllLimitsOnFaceGroupAreReferencedByPlate(IReadOnlyCollection<RefFace> faceGroup, ICollection<PlateSeamLimit> plateSeams, ICollection<string> plateLimitNames, HashSet<string> applicableSeamNames)
        {
            Dictionary<Curve, List<string>> curveSeamAndLimitNames = GetCurvesWithSeamAndLimitNamesInFaceGroup(faceGroup, applicableSeamNames);
            foreach (KeyValuePair<Curve, List<string>> curveWithSeamsAndLimits in curveSeamAndLimitNames)
            {
                if (curveWithSeamsAndLimits.Value.Count > 0)
                {
                    if (plateSeams.All(s => !curveWithSeamsAndLimits.Value.Contains(s.Name)) && plateLimitNames.All(s => !curveWithSeamsAndLimits.Value.Contains(s)))
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        private static double FaceGroupBoundingBoxOverlap(IEnumerable<RefFace> faceGroup, IBoundingBox expectedBoundingBox)
        {
            // Reset before Update so the box grows only from this group's faces.
            var faceGroupBox = new BoundingBox();
            faceGroupBox.Reset();
            foreach (RefFace face in faceGroup)
            {
                faceGroupBox.Update(face.GetBoundingBox());
            }
            return faceGroupBox.CalcOverlappingValue(expectedBoundingBox);
        }

        private static void LogAmbiguityWarning(ScantlingsObjectBase plate, int numberOfFaceGroups)
        {
            LogService.Warning(
                Constants.LogServiceModellingCategory,
                $"Possible ambiguity in assigning faces to plates: {numberOfFaceGroups} face groups assigned to the plate. "
                + Utilities.GenerateScantlingsObjectNameForErrorMessages(plate));
        }

        private bool FaceGroupRefersLimit(IEnumerable<RefFace> faceGroup, string limitId)
        {
            return faceGroup.Any(face => FaceRefersLimit(face, limitId));
        }

        /// <summary>
        /// Returns the first face's edge that satisfies the seam and its restriction; edgeOnSeam is
        /// null when nothing matches.
        /// </summary>
        private static bool FaceGroupRefersSeam(IEnumerable<RefFace> faceGroup, PlateSeamLimit seam, out RefEdge edgeOnSeam)
        {
            edgeOnSeam = null;
            foreach (RefFace refFace in faceGroup)
            {
                if (FaceRefersSeam(refFace, seam, out edgeOnSeam))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns null when there is no map or the name is absent, so unmapped limits never
        /// compare equal through it.
        /// </summary>
        private object TryGetCombinedLimit(string limitId)
        {
            if (_combinedLimitsMap != null && _combinedLimitsMap.TryGetValue(limitId, out object combinedLimit))
            {
                return combinedLimit;
            }

            return null;
        }

        /// <summary>
        /// Gathers all limit names on the face's edges, decoding contour-limit entries. Matches the
        /// name directly, or through a shared combined-limit object: with L1 and L2 both mapped to
        /// X, a face carrying L2 refers to L1.
        /// </summary>
        private bool FaceRefersLimit(RefFace face, string limitId)
        {
            object combinedLimit = TryGetCombinedLimit(limitId);
            var allLimitIds = new HashSet<string>();
            foreach (RefEdge refEdge in face.RefEdges)
            {
                if (refEdge.Curve.LimitNames.Count > 0 && refEdge.Curve.LimitNames[0] == "contour_limit")
                {
                    for (var i = 1; i < refEdge.Curve.LimitNames.Count; i++)
                    {
                        if (refEdge.Curve.LimitNames[i].StartsWith("old_contour_limit"))
                        {
                            var newContourLimitIdx = refEdge.Curve.LimitNames[i].IndexOf("new_contour_limit", 17, StringComparison.Ordinal);
                            if (newContourLimitIdx > 16)
                            {
                                allLimitIds.Add(refEdge.Curve.LimitNames[i].Substring(17, newContourLimitIdx - 17));
                            }
                            else
                            {
                                allLimitIds.Add(refEdge.Curve.LimitNames[i].Substring(17));
                            }
                        }
                        else
                        {
                            allLimitIds.Add(refEdge.Curve.LimitNames[i]);
                        }
                    }

                }
                else
                {
                    allLimitIds.UnionWith(refEdge.Curve.LimitNames);
                }
            }

            return allLimitIds.Contains(limitId) || (combinedLimit != null && allLimitIds.Any(lm => TryGetCombinedLimit(lm) == combinedLimit));
        }

        /// <summary>
        /// Drops plate limit names that no longer appear among the seam names or boundary limit
        /// names of the plate's current faces. Iterates backwards so RemoveAt keeps unvisited
        /// indices valid.
        /// </summary>
        public void LimitNamesCleanupForCombinedSurfaces(GeneralPlate plate)
        {
            HashSet<string> allNames = GetSeamAndLimitNamesInFaceGroup(plate.Faces, null);
            for (int id = plate.LimitNames.Count - 1; id >= 0; id--)
            {
                if (!allNames.Contains(plate.LimitNames[id]))
                {
                    plate.LimitNames.RemoveAt(id);
                }
            }
        }

        /// <summary>
        /// Without a restriction plane, any edge carrying the seam counts. With one, only an edge
        /// whose midpoint test places this face on the restricted side counts.
        /// </summary>
        private static bool FaceRefersSeam(RefFace face, PlateSeamLimit seam, out RefEdge edgeOnSeam)
        {
            IEnumerable<RefEdge> refEdGesOnSeam = face.RefEdges.Where(refEdge => refEdge.Edges.Any(e => e.Curve.SeamNames.Contains(seam.Name)));
            EnumCoordinate restriction = seam.RestrictionCoordinatePlane;
            if (restriction == EnumCoordinate.Undefined)
            {
                // No restrictions, just return the first seam
                edgeOnSeam = refEdGesOnSeam.FirstOrDefault();
                return edgeOnSeam != null;
            }
            // Seam has restrictions, need to check if this is the correct refFace for this seam
            foreach (RefEdge refEdge in refEdGesOnSeam.Where(refE=> refE.Edges.Count > 0))
            {
                (Point3D pointOnEdge, Vector3D direction) = refEdge.Edges[0].GetPointAndDirectionAtT(0.5);
                if (IsPlateFaceWithinSeamPoint(face, refEdge, seam, restriction, direction, pointOnEdge))
                {
                    edgeOnSeam = refEdge;
                    return true;
                }
            }
            edgeOnSeam = null;
            return false;
        }

        /// <summary>
        /// The test applies only when the edge runs roughly perpendicular to the axis and the
        /// face's direction at the edge is roughly parallel to it. The sign then decides. Example:
        /// axis X with GreaterThan, an edge along Y and direction (1,0,0) gives true; the face
        /// across the seam with (-1,0,0) gives false. Other restriction values give false.
        /// </summary>
        private static bool IsPlateFaceWithinSeamPoint(RefFace refFace, RefEdge refEdge, PlateSeamLimit seam, EnumCoordinate axis, Vector3D direction, Point3D pointOnEdge)
        {
            Face face = refFace?.Faces.FirstOrDefault();
            Edge edge = refEdge?.Edges.FirstOrDefault();
            if (face == null || edge == null)
            {
                return false;
            }

            Vector3D coordinateVector = GetVectorFromCoordinatePlane(axis);
            if (Math.Abs(Vector3D.DotProduct(direction, coordinateVector)) < Tolerance.DotProductSnap &&
                face.GetFaceDirectionOnEdge(pointOnEdge, edge, out Vector3DS normalVector) &&
                Math.Abs(Vector3D.DotProduct(normalVector, coordinateVector)) > (1 - Tolerance.DotProductSnap))
            {
                if (seam.Restriction == GeometryRestrictions.GreaterThan)
                {
                    return normalVector.GetCoordinate(seam.RestrictionCoordinatePlane) > 0;
                }

                if (seam.Restriction == GeometryRestrictions.LessThan)
                {
                    return normalVector.GetCoordinate(seam.RestrictionCoordinatePlane) < 0;
                }
            }

            return false;
        }
        
        /// <summary>
        /// Undefined throws; FaceRefersSeam returns before this call in that case.
        /// </summary>
        private static Vector3D GetVectorFromCoordinatePlane(EnumCoordinate coordinatePlane)
        {
            switch (coordinatePlane)
            {
                case EnumCoordinate.X:
                    return Vector3D.UnitX;
                case EnumCoordinate.Y:
                    return Vector3D.UnitY;
                case EnumCoordinate.Z:
                    return Vector3D.UnitZ;
                default:
                    throw new ArgumentOutOfRangeException(nameof(coordinatePlane), coordinatePlane, null);
            }
        }

        /// <summary>
        /// The name is computed from the existing first group, or "Seam0" when there is none,
        /// before a group is created. Creation runs with data flow suspended inside an undo scope
        /// that is completed only after the path exists.
        /// </summary>
        public static PlateSeam InitializeGeneralPlateSeam(Panel panel)
        {
            if (panel == null)
            {
                return null;
            }
            GeneralPlateGroup refGroup = panel.GetAllGeneralPlateGroups().FirstOrDefault();
            var name = GetUniqueSeamName(refGroup);
            
            using (new SuspendDataFlowServiceScope(true, false))
            {
                using (UndoTransactionScope undoScope = panel.BeginUndoScope(GetInitGeneralSeamScriptString(panel, name)))
                {
                    if (refGroup == null)
                    {
                        refGroup = panel.CreateGeneralPlateGroup("GeneralPlateGroup");
                    }
                    PlateSeam returnSeam = refGroup.CreateGeneralUVPath(name);
                    undoScope.Complete();
                    return returnSeam;
                }
            }
        }
        
        
        /// <summary>
        /// Same steps without an undo scope, so nothing is recorded for undo.
        /// </summary>
        public static PlateSeam InitializeGeneralPlateSeam_WithoutUndoScope(Panel panel)
        {
            if (panel == null)
            {
                return null;
            }
            GeneralPlateGroup refGroup = panel.GetAllGeneralPlateGroups().FirstOrDefault();
            var name = GetUniqueSeamName(refGroup);
            
            using (new SuspendDataFlowServiceScope(true, false))
            {
                if (refGroup == null)
                {
                    refGroup = panel.CreateGeneralPlateGroup("GeneralPlateGroup");
                }
                return refGroup.CreateGeneralUVPath(name);
            }
        }

        /// <summary>
        /// Returns the lowest free number, ignoring case. Existing "Seam0" and "seam1" give
        /// "Seam2", and an existing "Seam1" alone gives "Seam0".
        /// </summary>
        public static string GetUniqueSeamName(GeneralPlateGroup group)
        {
            if (group == null)
            {
                return "Seam0";
            }
            var count = 0;
            var name = "Seam" + count;
            while (group.Seams.Any(s => string.Equals(s.Name, name, StringComparison.OrdinalIgnoreCase)))
            {
                count++;
                name = "Seam" + count;
            }
            return name;
        }

        /// <summary>
        /// Same numbering scheme over the panel's cutout names, starting at "OP0".
        /// </summary>
        public static string GetUniqueOpeningName(Panel panel)
        {
            if (panel == null)
            {
                return "OP0";
            }
            var count = 0;
            var name = "OP" + count;
            while (panel.CutOuts.Any(c => string.Equals(c.Name, name, StringComparison.OrdinalIgnoreCase)))
            {
                count++;
                name = "OP" + count;
            }
            return name;
        }

        /// <summary>
        /// Same numbering scheme over the group's plate names, starting at "Plate0".
        /// </summary>
        private static string GetUniquePlateName(PlateGroup group)
        {
            if (group == null)
            {
                return "Plate0";
            }
            var count = 0;
            var name = "Plate" + count;
            while (group.Plates.Any(s => string.Equals(s.Name, name, StringComparison.OrdinalIgnoreCase)))
            {
                count++;
                name = "Plate" + count;
            }
            return name;
        }

        private static string GetInitGeneralSeamScriptString(Panel panel, string name)
        {
            return GeometryScriptCommandsBase.GetScriptCommand("InitializeGeneralSeam", Utilities.GetSuggestedPlateSeamScriptName(panel, name), Utilities.GetPanelObjectForScriptCommandInput(panel));
        }

        /// <summary>
        /// Always returns an empty result list; the node is created directly on the seam.
        /// </summary>
        public static List<ResultItem> AddPointToGeneralUVPath(GeneralUVPath seam, UVNodeInputData inputData)
        {
            seam.CreateNode(inputData, true, true, true);
            return new List<ResultItem>();
        }

        /// <summary>
        /// Returns an empty list for null or empty seams, or when the panel has no plate group.
        /// Otherwise it splits using the last plate group.
        /// </summary>
        public static List<ResultItem> SplitPanelWithNewSeams(Panel panel, IEnumerable<PlateSeam> newSeams, IntersectionCurveSplitTypes splitType = default)
        {
            var results = new List<ResultItem>();
            if (newSeams == null)
            {
                return results;
            }

            var seamArray = newSeams.ToArray();
            if (seamArray.Length == 0)
            {
                return results;
            }

            GeneralPlateGroup plateGroup = panel.GetAllGeneralPlateGroups().LastOrDefault();
            if (plateGroup == null)
            {
                return results;
            }

            return SplitPanel_Internal(panel, plateGroup, seamArray, splitType: splitType);
        }

        private static void BuildSeamGeometry(IEnumerable<PlateSeam> seams)
        {
            foreach (PlateSeam seam in seams)
            {
                seam.Path.BuildGeometry();
            }
        }

        /// <summary>
        /// Groups seams by dependency and builds each group's geometry before requesting its split
        /// curves. Seams with position paths keep the resulting split curve and its segments. All
        /// collected split data is then applied in one split.
        /// </summary>
        public static List<ResultItem> SplitPanel(Panel panel, GeneralPlateGroup plateGroup, bool removeReferenceToLooseSeam)
        {
            var resultItems = new List<ResultItem>();
            if (plateGroup.Seams.Count == 0)
            {
                return resultItems;
            }
            
            // Try to split and seams using StiffenerGroupingOptions.GroupByDependency, as specified
            List<List<PlateSeam>> groupOfSeams = plateGroup.Seams.ToList().GroupScantlingsObjects(StiffenerGroupingOptions.GroupByDependency);
            var listOfSplitData = new List<Tuple<IScantlingsObjectWithPathDefinition, MultiSplitData>>();
            foreach (List<PlateSeam> seamGroup in groupOfSeams)
            {
                BuildSeamGeometry(seamGroup);
                List<Tuple<IScantlingsObjectWithPathDefinition, MultiSplitData>> splitDataWithCurves =
                    CreateScantlingsObjectsIn3DModelHelper.GetScantlingsSplitDataWithCurves(seamGroup, resultItems, false);
                if (splitDataWithCurves != null)
                {
                    listOfSplitData.AddRange(splitDataWithCurves);
                    foreach ((IScantlingsObjectWithPathDefinition splitObject, MultiSplitData  multiSplitData) in splitDataWithCurves)
                    {
                        if (!(splitObject.Path is PathPositions)) continue;
                        if (multiSplitData?.Curve == null) continue;
                        (splitObject.Path as PathPositions).ResultingSplitCurve = multiSplitData.Curve;
                        (splitObject.Path as PathPositions).ResultingSplitCurve.CreateCurveSegments();
                    }
                }
            }

            return SplitPanel_Internal(panel, plateGroup, listOfSplitData, removeReferenceToLooseSeam);
        }

        [SuppressMessage("ReSharper", "UnusedMethodReturnValue.Local")]
        [SuppressMessage("ReSharper", "SuggestBaseTypeForParameter")]
        internal static void SetNurbsPatchMapping(Panel panel, bool mapNurbs)
        {
            // Returns quietly when any link down to the geometry surfaces is missing.
            if (panel?.PlateTopology?.GeometryPart?.Surfaces == null)
            {
                return;
            }

            foreach (Surface surface in panel.PlateTopology.GeometryPart.Surfaces)
            {
                if (surface == null)
                {
                    continue;
                }

                bool hasTrimmedPatches = surface.Faces.Any(f => f.Geometry is SurfaceTrimmedPatch);
                if (surface.PrepareOptions != null)
                {
                    // Mapping is enabled only when requested and the surface has trimmed patch
                    // faces. Surfaces without prepare options are left alone.
                    surface.PrepareOptions.MapNurbsSurfaces = mapNurbs && hasTrimmedPatches;
                }
            }
        }

        /// <summary>
        /// If any seam uses a position path, the whole set goes through the position-based
        /// splitter, which skips the NURBS toggle and loose-seam cleanup. Otherwise each seam's
        /// geometry object provides split data. Results are marked Completed before splitting; on
        /// an exception every seam is reported as TopologyCorruptedError.
        /// </summary>
        private static List<ResultItem> SplitPanel_Internal(Panel panel, GeneralPlateGroup plateGroup, IReadOnlyCollection<PlateSeam> seams, bool removeReferenceToLooseSeams = false, IntersectionCurveSplitTypes splitType = default)
        {
            try
            {
                // Check quality of all seams and try to repair them.
                BuildSeamGeometry(seams);

                // Perform split
                if (seams.Any(s => s.Path is PathPositions))
                {
                    List<ResultItem> positionResults =
                        CreateScantlingsObjectsIn3DModelHelper.SplitPanel_PathDefinedByPositions_WithoutStartAndEndCurve(panel, panel.PlateTopology, seams.ToList(), splitType, false, true);
                    RemoveRefFacesOutsidePanelSurface(panel, panel.PlateTopology, seams);
                    return positionResults;
                }

                var splitData = new List<MultiSplitData>();
                var results = new List<ResultItem>();

                splitData.AddRange(seams.Select(s => Utilities.GetSplitDataFromPathDefinedByGeometryObject(s.Name, s.Path)));
                results.AddRange(seams.Select(s => new ResultItem {Status = ResultStatus.Completed, ObjectCreated = s}));

                // Enabled only around the intersection and reset right after, and again in the
                // catch block, so the setting never outlives the split.
                SetNurbsPatchMapping(panel, true);
                IntersectionHelper.SplitPanel(panel, panel.PlateTopology, splitData, panel.EppTopology);
                SetNurbsPatchMapping(panel, false);

                // Faces produced outside the panel outline by the split are discarded before
                // plates are mapped.
                RemoveRefFacesOutsidePanelSurface(panel, panel.PlateTopology, seams);
                if (removeReferenceToLooseSeams)
                {
                    RemoveReferencesToLoosePlateSeams(plateGroup, panel.PlateTopology);
                }

                return results;
            }
            catch (Exception e)
            {
                SetNurbsPatchMapping(panel, false);
                LogService.Error(e, false, true);
                var results = new List<ResultItem>();
                foreach (PlateSeam seam in seams)
                {
                    results.Add(new ResultItem {ObjectCreated = seam, Status = ResultStatus.TopologyCorruptedError});
                }
                return results;
            }
        }

        /// <summary>
        /// Same split, cleanup and error reporting, using split data already computed by
        /// SplitPanel. Items that are not PlateSeam objects give results with a null ObjectCreated.
        /// </summary>
        private static List<ResultItem> SplitPanel_Internal(Panel panel, GeneralPlateGroup plateGroup, IReadOnlyCollection<Tuple<IScantlingsObjectWithPathDefinition, MultiSplitData>> seamsAndSplitData, bool removeReferenceToLooseSeams = false)
        {
            try
            {
                var results = new List<ResultItem>();
                results.AddRange(seamsAndSplitData.Select(s => new ResultItem {Status = ResultStatus.Completed, ObjectCreated = s.Item1 as PlateSeam}));

                var splitData = seamsAndSplitData.Select(s => s.Item2).ToList();
                SetNurbsPatchMapping(panel, true);
                IntersectionHelper.SplitPanel(panel, panel.PlateTopology, splitData, panel.EppTopology);
                SetNurbsPatchMapping(panel, false);

                RemoveRefFacesOutsidePanelSurface(panel, panel.PlateTopology, seamsAndSplitData.Select(s => s.Item1).OfType<PlateSeam>());
                if (removeReferenceToLooseSeams)
                {
                    RemoveReferencesToLoosePlateSeams(plateGroup, panel.PlateTopology);
                }

                return results;
            }
            catch (Exception e)
            {
                SetNurbsPatchMapping(panel, false);
                LogService.Error(e, false, true);
                var results = new List<ResultItem>();
                foreach (Tuple<IScantlingsObjectWithPathDefinition, MultiSplitData> seamAndSplitData in seamsAndSplitData)
                {
                    results.Add(new ResultItem {ObjectCreated = seamAndSplitData.Item1 as PlateSeam, Status = ResultStatus.TopologyCorruptedError});
                }
                return results;
            }
        }
                
        /// <summary>
        /// Keeps only plate seam names still carried by curves that have edges in the topology.
        /// Iterates backwards for safe RemoveAt.
        /// </summary>
        private static void RemoveReferencesToLoosePlateSeams(PlateGroup plateGroup, RefTopology topology)
        {
            if (plateGroup == null || topology == null)
            {
                return;
            }
            var limitsAndSeams = new HashSet<string>(topology.CurveReferences.Where(cRef => cRef.Edges.Count > 0).SelectMany(cRef => cRef.Curve.SeamNames));
            foreach (GeneralPlate plate in plateGroup.Plates.OfType<GeneralPlate>())
            {
                for (var i = plate.SeamNames.Count - 1; i >= 0; i--)
                {
                    if (!limitsAndSeams.Contains(plate.SeamNames[i].Name))
                    {
                        plate.SeamNames.RemoveAt(i);
                    }
                }
            }
        }

        /// <summary>
        /// A plain list of ref faces. List equality is by reference, so Remove and Contains on
        /// group lists find the exact instance.
        /// </summary>
        private class FaceGroup : List<RefFace>
        {
            internal FaceGroup(IEnumerable<RefFace> faces)
            {
                AddRange(faces);
            }
        }

        /// <summary>
        /// Keeps the flat face list and its member groups in step; AddFaceGroup appends to both,
        /// and the constructor copies the caller's group list.
        /// </summary>
        private class FaceSuperGroup : FaceGroup
        {
            internal readonly List<FaceGroup> FaceGroups;
            internal FaceSuperGroup(ICollection<FaceGroup> faceGroups) : base(faceGroups.SelectMany(g => g))
            {
                FaceGroups = faceGroups.ToList();
            }

            internal void AddFaceGroup(FaceGroup faceGroup)
            {
                FaceGroups.Add(faceGroup);
                AddRange(faceGroup);
            }
        }
    }
}
