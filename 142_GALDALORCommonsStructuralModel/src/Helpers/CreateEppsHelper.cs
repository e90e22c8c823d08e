/*
 * Builds the EPP topology of every panel in a structural object and turns it into Epp objects
 * linked to plates. Each panel's EPP topology is split by X planes at the given transverse
 * positions, by intersection curves with other panels' surfaces, by loose edges at panel limits
 * and by the panel's stored split data. The seam and limit names found along the way decide how
 * faces are grouped, first into EppPlateIntersection objects on plates and then into Epps.
 * GetPlateForEppPartOfPlate links the two by matching faces, so plate mapping has to finish before
 * Epps are created. The public entry point switches the modelling category to EPP for the whole
 * run and restores the default category afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.StructuralModel.Analyses;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Helpers;
using GALDALOR.Commons.SurfaceGeometry.RefGeometry;
using GALDALOR.Commons.SurfaceGeometry.Services;
using QuantityTypes;
using GALDALOR.Commons.RefGeometry;
using GALDALOR.Commons.Plugin.Service.Model;

namespace GALDALOR.Commons.StructuralModel.Helpers
{
    /// <summary>
    /// Holds no state of its own; every method changes the panels, plates and topologies passed to
    /// it in place.
    /// </summary>
    public static class CreateEppsHelper
    {

        /// <summary>
        /// Each value in transverseStructuresPositionsInMeter becomes one X-axis cutting plane.
        /// Every panel uses its own EppTopology.SplitDataList and the names of its valid
        /// stiffeners.
        /// </summary>
        public static void CreateStructureEppTopology(StructuralObject structuralObject, List<double> transverseStructuresPositionsInMeter)
        {
            // The finally block restores the default category even when a panel throws, so a
            // failure never leaves the EPP category active.
            try
            {
                Constants.SetEPPCategory();

                CreatePanelHelper.SetProjections(structuralObject);

                foreach (var panel in structuralObject.Panels)
                {
                    // All panels are refreshed in a first pass, before the second loop. Each
                    // panel's build then sees current data for the other panels whose surfaces it
                    // intersects.
                    panel.UpdateRelations(true);
                }

                // Clearing runs once for the whole structure, not once per panel. A per-panel
                // clear could wipe intersections that an earlier panel added to a global-model
                // plate it shares.
                ClearEppIntersectionsOnReferencedGlobalModel(structuralObject);
                foreach (var panel in structuralObject.Panels)
                {
                    CreatePanelEppTopology(panel, transverseStructuresPositionsInMeter);
                }
            }
            finally
            {
                Constants.SetDefaultModellingCategory();
            }
        }

        private static void ClearEppIntersectionsOnReferencedGlobalModel(StructuralObject structuralObject)
        {
            //We will recreate all these indepenedently so no need to work with existing data. We can also have old data left from split done on epp in previous versions.
            foreach (Plate plate in structuralObject.Panels.SelectMany(p => p.GetAllValidPlates()))
            {
                //Global model plates.
                ScantlingsIntersectHelper.GetPlateToReference(plate).EppPlateIntersections.Clear();
            }
        }

        /// <summary>
        /// Rebuilds one panel from scratch: it clears the topology and Epps, cuts with planes, adds
        /// intersection and loose-edge curves, then applies each split data entry in turn. Split
        /// data names separate plate intersections only; topology seam and limit names plus
        /// stiffenerAndHelperNames decide the Epp grouping.
        /// </summary>
        public static void CreatePanelEppTopology(Panel currentPanel, List<Surface> otherPanelsSurfaces, List<double> transverseStructuresPositionsInMeters, List<MultiSplitDataList> splitDataList, List<string> stiffenerAndHelperNames)
        {
            currentPanel.EppTopology.ClearTopology();
            currentPanel.Epps.Clear();

            // The returned flag says whether loose edges remain. An empty positions list passes no
            // planes.
            var hasLooseEdges = currentPanel.EppTopology.Split(GetIntersectionPlanes(transverseStructuresPositionsInMeters));

            // Edges are cleaned while curves are inserted only when no split step follows;
            // otherwise cleanup is left to the split operations.
            bool cleanupSurfaceEdges = !splitDataList.Any();

            List<Tuple<Surface, Curve>> intersectionsData = SurfaceHelper.AddSurfaceIntersectionCurvesToTopology(currentPanel.EppTopology, otherPanelsSurfaces, cleanupSurfaceEdges);
            
            List<Curve> addedCurves = AddLooseEdgesFromPanelLimitCurves(currentPanel, cleanupSurfaceEdges);

            // Any inserted intersection or loose-edge curve means the sheet topology must be
            // rebuilt, unless a split step below clears this flag.
            hasLooseEdges = hasLooseEdges || intersectionsData.Count > 0 || addedCurves.Count > 0;

            HashSet<string> seamNames = new HashSet<string>();
            // Takes a snapshot of each surface's CleanupEdges setting before it is turned off.
            // ToDictionary throws ArgumentException if two surfaces share a name.
            Dictionary<string, bool> cleanupOptions = currentPanel.EppTopology.GeometryPart.Surfaces.ToDictionary(s => s.Name, s => s.PrepareOptions.CleanupEdges);


            // Cleanup is switched off only with two or more split steps. With exactly one step the
            // surfaces keep their own settings, and the restore in the loop writes the same values
            // back.
            if (splitDataList.Count > 1)
            {
                foreach (var surface in currentPanel.EppTopology.GeometryPart.Surfaces)
                {
                    surface.PrepareOptions.CleanupEdges = false;
                }
            }


            for (int i = 0; i < splitDataList.Count; i++)
            {
                MultiSplitDataList splitData = splitDataList[i];

                if (i == splitDataList.Count - 1)
                {
                    //only reset cleanup option for the last split operation, otherwise this may cause topology errors in previous operations
                    foreach (var surface in currentPanel.EppTopology.GeometryPart.Surfaces)
                    {
                        // Surfaces created by earlier splits can have names missing from the
                        // snapshot; these fall back to cleanup enabled.
                        if (cleanupOptions.TryGetValue(surface.Name, out bool cleanup))
                        {
                            surface.PrepareOptions.CleanupEdges = cleanup;
                        }
                        else
                        {
                            surface.PrepareOptions.CleanupEdges = true;
                        }
                    }
                }

                IntersectionHelper.SplitPanel(currentPanel, currentPanel.EppTopology, splitData, null, currentPanel.SectionTable, false, default(IntersectionCurveSplitTypes), true);

                // Any split step clears the flag, so the sheet topology rebuild below runs only
                // when no split data was applied.
                hasLooseEdges = false;

                foreach (MultiSplitData cutData in splitData)
                {
                    // These names are put in seamNames before the curve scan below. As a result
                    // they never reach the Epp grouping set.
                    seamNames.Add(cutData.Name);
                }
            }

            if(hasLooseEdges)
            {
                // With a UV-to-3D transform, the ACIS topology is preprocessed and the sheet
                // topology task is awaited before the optional patch mesh is built. Without one,
                // only the patch mesh is generated, and only if requested.
                if (currentPanel.EppTopology.TranformFunctionUv3D != null)
                {
                    currentPanel.EppTopology.PreProcessAcisTopology();
                    GeometryAsyncService.Service.AddAndAwaitCreateSheetTopologyTask(currentPanel.EppTopology);
                    if (currentPanel.EppTopology.DoCreatePlanePatchMesh)
                    {
                        Utilities.GeneratePatchMesh(currentPanel, currentPanel.EppTopology);
                    }
                }
                else if (currentPanel.EppTopology.DoCreatePlanePatchMesh)
                {
                    Utilities.GeneratePatchMesh(currentPanel, currentPanel.EppTopology);
                }
            }

            // Only names not already known are added to both sets. Example: split data named S1
            // and a curve with seam S1 and limit L2 give only L2 to the Epp grouping set, while
            // seamNames holds S1 and L2.
            HashSet<string> possibleSeamNamesEppPlateIntersection = new HashSet<string>();
            foreach (var refFace in currentPanel.EppTopology.GeometryPart.Surfaces.Select(b => b.Edges))
            {
                foreach (Curve curve in refFace.GetCurves())
                {
                    GetSeamAndLimitNameFromCurve(curve, out string seamName, out string limitName);

                    if (!string.IsNullOrWhiteSpace(seamName) && !seamNames.Contains(seamName))
                    {
                        seamNames.Add(seamName);
                        possibleSeamNamesEppPlateIntersection.Add(seamName);
                    }

                    if (!string.IsNullOrWhiteSpace(limitName) && !seamNames.Contains(limitName))
                    {
                        seamNames.Add(limitName);
                        possibleSeamNamesEppPlateIntersection.Add(limitName);
                    }
                }
            }

            // Plates are mapped with every known name, split data names included. This must run
            // before CreateEppsOnPanel, which reads the plate intersections it creates.
            MapEppTopologyToPlates(currentPanel, seamNames);

            //Add stiffeners and helpers as well
            foreach (var name in stiffenerAndHelperNames)
            {
                // Stiffener names are added after plate mapping, so they split Epps but not plate
                // intersections.
                possibleSeamNamesEppPlateIntersection.Add(name);
            }

            CreateEppsOnPanel(currentPanel, possibleSeamNamesEppPlateIntersection);
        }

        private static void GetSeamAndLimitNameFromCurve(Curve curve, out string seamName, out string limitName)
        {
            // A null curve, or a curve with empty name lists, yields nulls, which the caller skips
            // through its IsNullOrWhiteSpace checks.
            seamName = null;
            limitName = null;
            if (curve == null)
            {
                return;
            }
            
            // Only the first seam name and the first limit name are read; any further entries are
            // ignored.
            if (curve.SeamNames.Count > 0)
            {
                seamName = curve.SeamNames[0];
            }
            if (curve.LimitNames.Count > 0)
            {
                limitName = curve.LimitNames[0];
            }
        }

        /// <summary>
        /// Used to split epp where structure in original model is stopped.
        /// </summary>
        private static List<Curve> AddLooseEdgesFromPanelLimitCurves(Panel panel, bool cleanupSurfaceEdges)
        {
            // With no limits, nothing is inserted and an empty list is returned, so the caller
            // sees no change to the topology.
            var limits = Utilities.GetPanelLimits(panel);
            if (limits == null || limits.Count <= 0)
            {
                return new List<Curve>();
            }
            var curvesToAdd = new List<Curve>();
            foreach (var limit in limits)
            {
                // A limit without a SurfaceObjectConcept ancestor, or whose surface returns no
                // original limit curves, is skipped.
                var parentSurface = limit.GetAncestor<SurfaceObjectConcept>(false)?.SurfaceObject;
                var originalLimitCurves = parentSurface?.GetOriginalLimitCurves(limit.SurfaceLimit);
                if (originalLimitCurves == null)
                {
                    continue;
                }
                foreach (var curve in originalLimitCurves)
                {
                    var startPoint = curve.CurvePoints[0];
                    // A start piece is created only when no intersection curve starts at this
                    // curve's start, the limit has at least one intersection curve, and the start
                    // lies within the surface's limits. Example: original curve A to B with
                    // intersection curves starting at P and Q, none at A; the copy is trimmed from
                    // A to the first of P and Q in the sorted order.
                    if (!limit.SurfaceLimit.IntersectionCurves.Any(c => c.CurvePoints[0].SamePos(startPoint)) &&
                        limit.SurfaceLimit.IntersectionCurves.Any() &&
                        parentSurface.IsPointWithinLimits(startPoint, new HashSet<SurfaceLimit> { limit.SurfaceLimit }))
                    {
                        var intersections = limit.SurfaceLimit.IntersectionCurves.Select(c => c.CurvePoints[0].Point3D);
                        var sorted = curve.PointsToSortedList(intersections.ToList());
                        var newCurve = curve.CreateCopy();
                        newCurve.Name = curve.Name + "_LooseEdgeStart";
                        // The new curve's own name is added as a seam name, so the scan of
                        // topology curves later finds it as a seam.
                        newCurve.SeamNames.Add(newCurve.Name);
                        // The limit has intersection curves here, so sorted has a first point.
                        newCurve.Trim(startPoint, new CurvePoint(sorted.First()), false, true);
                        // The free end at the original curve start is marked AlwaysKeepVertex.
                        newCurve.CurvePoints[0].AlwaysKeepVertex = true;
                        
                        //Test for duplicate curves, logic should handle overlapping zones, but in case of shipbuilder model duplicate curves are present.
                        if (!EqualCurveExists(panel.EppTopology, newCurve))
                        {
                            curvesToAdd.Add(newCurve);
                        }
                    }
                    // Mirror case for the end of the curve: it compares last points and trims from
                    // the last sorted intersection point to the end point.
                    var endPoint = curve.CurvePoints[curve.CurvePoints.Count - 1];
                    if (!limit.SurfaceLimit.IntersectionCurves.Any(c => c.CurvePoints[c.CurvePoints.Count - 1].SamePos(endPoint)) &&
                        limit.SurfaceLimit.IntersectionCurves.Any() &&
                        parentSurface.IsPointWithinLimits(endPoint, new HashSet<SurfaceLimit> { limit.SurfaceLimit }))
                    {
                        var intersections = limit.SurfaceLimit.IntersectionCurves.Select(c => c.CurvePoints[c.CurvePoints.Count - 1].Point3D);
                        var sorted = curve.PointsToSortedList(intersections.ToList());
                        var newCurve = curve.CreateCopy();
                        newCurve.Name = curve.Name + "_LooseEdgeEnd";
                        newCurve.SeamNames.Add(newCurve.Name);
                        newCurve.Trim(new CurvePoint(sorted.Last()), endPoint, false, true);
                        newCurve.CurvePoints[newCurve.CurvePoints.Count - 1].AlwaysKeepVertex = true;

                        //Test for duplicate curves, logic should handle overlapping zones, but in case of shipbuilder model duplicate curves are present.
                        if (!EqualCurveExists(panel.EppTopology, newCurve))
                        {
                            curvesToAdd.Add(newCurve);
                        }
                    }
                }
            }
            // All collected curves are inserted in one call after the loop. The same list is
            // returned so the caller can tell whether the topology changed.
            panel.EppTopology.AddCurvesAndSplit(curvesToAdd, cleanupSurfaceEdges);
            return curvesToAdd;
        }

        /// <summary>
        /// Compares against every curve reference on every surface of the topology using IsEqualTo;
        /// a null topology or curve counts as no duplicate.
        /// </summary>
        private static bool EqualCurveExists(GALDALOR.Commons.RefGeometry.RefTopology topology, Curve curve)
        {
            if (topology == null || curve == null)
            {
                return false;
            }

            return topology.GeometryPart.Surfaces.SelectMany(s => s.CurveReferences).Any(cr => cr.Curve.IsEqualTo(curve));
        }

        /// <summary>
        /// Collects the other panels' surfaces and the names of valid stiffeners, and takes the
        /// split data stored on the panel's own EPP topology.
        /// </summary>
        private static void CreatePanelEppTopology(Panel currentPanel, List<double> transverseStructuresPositionsInMeters)
        {
            var allPanelsSurfaces = GetPossibleIntersectingPanels(currentPanel);
            var stiffenerAndHelperNames = currentPanel.GetAllValidStiffeners().Select(b => b.Name).ToList();
            CreatePanelEppTopology(currentPanel, allPanelsSurfaces, transverseStructuresPositionsInMeters, currentPanel.EppTopology.SplitDataList, stiffenerAndHelperNames);
        }


        /// <summary>Get all panels except those which for some reason already has surface due to common surface.</summary>
        private static List<Surface> GetPossibleIntersectingPanels(Panel currentPanel)
        {
            var structure = currentPanel?.StructuralObject;
            var model = currentPanel?.StructuralPart;
            // A panel without a structure or structural part gets no intersecting surfaces, so
            // only planes, loose edges and split data shape its topology.
            if (structure == null || model == null)
            {
                return new List<Surface>();
            }

            // Surfaces that already limit this panel are excluded below, since they already bound
            // its surface.
            HashSet<Surface> limitSurfacesOnCurrentPanel = new HashSet<Surface>(currentPanel.RefSurfaces.Select(rs => rs.Surface).SelectMany(GetLimitSurfaces));

            // The current panel is excluded by reference, and every RefSurface of each remaining
            // candidate panel contributes its surface.
            return model.GetPossibleIntersectingEppPanels(structure)
                .Where(panel => !ReferenceEquals(panel, currentPanel))
                .SelectMany(panel => panel.RefSurfaces)
                .Select(refSurface => refSurface.Surface)
                .Where(surface => !limitSurfacesOnCurrentPanel.Contains(surface))
                .ToList();
        }

        private static List<Surface> GetLimitSurfaces(Surface surface)
        {
            if (surface == null)
            {
                return new List<Surface>();
            }

            // For a combined surface, the limit surfaces come from each SurfaceObject part; the
            // combined surface's own limits are not read in this case. Limits with a null Surface
            // are dropped.
            if (surface.SurfacesToCombine.Count > 0)
            {
                return surface.SurfacesToCombine.Select(sc => sc.Surface).OfType<SurfaceObject>().SelectMany(so => so.LimitSurfaces).Where(l => l.Surface != null).Select(l => l.Surface).ToList();
            }

            if (surface is SurfaceObject so)
            {
                return so.LimitSurfaces.Where(l => l.Surface != null).Select(l => l.Surface).ToList();
            }
            return new List<Surface>();
        }

        /// <summary>
        /// Clears the intersections of every plate on the panel, then maps strake plates, general
        /// plates and the indexed-face plate in turn. Each mapping adds intersections both to the
        /// plate and to its global-model reference.
        /// </summary>
        private static void MapEppTopologyToPlates(Panel panel, HashSet<string> possibleSeamNamesEppPlateIntersection)
        {
            //We are recreating the intersections so we can clear all existing intersections.
            foreach (var plate in panel.PlateGroups.SelectMany(b => b.Plates))
            {
                plate.EppPlateIntersections.Clear();
            }

            MapEppTopologyToPlateStrakePlates(panel, possibleSeamNamesEppPlateIntersection);
            MapEppTopologyToGeneralPlates(panel, possibleSeamNamesEppPlateIntersection);
            MapEppTopologyToPlateIndexedFace(panel, possibleSeamNamesEppPlateIntersection);
        }

        private static void MapEppTopologyToPlateIndexedFace(Panel panel, HashSet<string> possibleSeamNamesEppPlateIntersection)
        {
            var facePlates = panel.PlateGroups.OfType<PlateGroupIndexedFace>().ToList();
            // At most one indexed-face group holding one plate is supported: more throws, and none
            // returns. That single plate receives all EPP faces.
            if (facePlates.Count > 1)
            {
                throw new Exception("More than one PlateIndexedFace on Panel not implemented");
            }

            if(facePlates.Count != 1)
            {
                return;
            }

            if(facePlates[0].Plates.Count > 1)
            {
                throw new Exception("More than one PlateIndexedFace on Panel not implemented");
            }

            if (facePlates[0].Plates.Count != 1)
            {
                return;
            }

            var facePlate = facePlates[0].Plates.First();
            if(!(facePlate is PlateIndexedFace))
            {
                return;
            }


            CreateEppPlateIntersection(facePlate, panel.EppTopology.Faces, possibleSeamNamesEppPlateIntersection);
        }

        private static void MapEppTopologyToGeneralPlates(Panel panel, HashSet<string> possibleSeamNamesEppPlateIntersection)
        {
            // Built on the panel's EPP topology, the helper assigns faces to general plates, and
            // each plate's own Faces list is used.
            var helper = new CreateGeneralPlateGroupHelper(panel, false, panel.EppTopology);
            helper.MapFacesToPlates();
            foreach (var plate in helper.GetGeneralPlates())
            {
                CreateEppPlateIntersection(plate, plate.Faces, possibleSeamNamesEppPlateIntersection);
            }
        }

        private static void MapEppTopologyToPlateStrakePlates(Panel panel, HashSet<string> possibleSeamNamesEppPlateIntersection)
        {
            // Skipped when there is no valid strake or the panel's plate topology has no faces.
            // The SeamEnd names of valid strakes are passed to the face grouping.
            var strakes = panel.GetAllPlateStrakes().Where(p => p.Validity == EnumValidation.Valid).ToList();
            if (!strakes.Any() || !panel.PlateTopology.Faces.Any())
            {
                return;
            }

            HashSet<string> seamNames = new HashSet<string>();
            foreach (var strake in panel.GetAllValidPlateStrakes().Where(s => s.SeamEnd != null))
            {
                seamNames.Add(strake.SeamEnd.Name);
            }

            var strakeFaceGroups = CreatePlatesHelper.GetStrakeFaceGroups(panel, panel.EppTopology, strakes, seamNames);

            //Map faces to strakes
            foreach (var strakeFaceGroup in strakeFaceGroups)
            {

                var plates = strakeFaceGroup.Key.Plates.OfType<PlateStrakePlate>().ToList();
                var plateFaceGroups = CreatePlatesHelper.GetPlateFaceDictionary(plates, strakeFaceGroup.Value);


                foreach (var plateFace in plateFaceGroups)
                {
                    CreateEppPlateIntersection(plateFace.Key, plateFace.Value, possibleSeamNamesEppPlateIntersection);
                }
            }
        }

        /// <summary>
        /// Without a name set, a single intersection holds all faces. With one, the faces are
        /// grouped by the names and each group becomes one intersection. The same instances go into
        /// the plate and, when it differs, its global reference plate.
        /// </summary>
        private static void CreateEppPlateIntersection(Plate plate, List<RefFace> plateFaces, HashSet<string> possibleSeamNamesEppPlateIntersection = null)
        {
            var plateSource = ScantlingsIntersectHelper.GetPlateToReference(plate);

            if(possibleSeamNamesEppPlateIntersection == null)
            {
                var plateIntersection = new EppPlateIntersection();
                plateIntersection.Faces.AddRange(plateFaces);
                plateIntersection.Plate = plate;
                if (plateSource != plate)
                {
                    plateSource.EppPlateIntersections.Add(plateIntersection);
                }
                plate.EppPlateIntersections.Add(plateIntersection);
                return;
            }

            var faceGroups = SurfaceGeometry.RefGeometry.GetFaceGroupsHelper.GetFaceGroups(plateFaces, possibleSeamNamesEppPlateIntersection);
            var eppIntersections = new List<EppPlateIntersection>();
            foreach (var faceGroup in faceGroups)
            {
                var plateIntersection = new EppPlateIntersection();
                plateIntersection.Faces.AddRange(faceGroup);
                plateIntersection.Plate = plate;
                eppIntersections.Add(plateIntersection);
            }

            if (plateSource != plate)
            {
                plateSource.EppPlateIntersections.AddRange(eppIntersections);
            }
            plate.EppPlateIntersections.AddRange(eppIntersections);
        }

        private static List<PlaneObject> GetIntersectionPlanes(List<double> webAndBhdPosList)
        {
            // Example: positions 12.5 and 20.0 give two X-axis intersect planes, at X = 12.5 and X
            // = 20.0.
            return webAndBhdPosList.Select(GetXPlane).ToList();
        }

        private static PlaneObject GetXPlane(double xPosition)
        {
            // Each plane has no boundary curve and a new empty GeometryPart.
            return new PlaneObject
            {
                BoundaryCurve = null,
                PlaneType = EnumPlaneType.IntersectAxis,
                Axis = EnumIntersectPlane.X,
                Value = xPosition,
                GeometryPart = new GeometryPart()
            };

        }

        private static void CreateEppsOnPanel(Panel panel, HashSet<string> possibleSeamNames)
        {
            // Each face group becomes one Epp. Every plate on the panel is then checked, and a
            // plate is linked when one of its intersections shares a face with that Epp.
            var faceGroups = GetFaceGroupsHelper.GetFaceGroups(panel.EppTopology.Faces, possibleSeamNames);
            var epps = new List<Epp>();
            //Map faces to epps
            foreach (var faceGroup in faceGroups)
            {
                var epp = new Epp();
                epp.Faces.AddRange(faceGroup);
                epps.Add(epp);

                foreach (var plate in panel.PlateGroups.SelectMany(b => b.Plates))
                {
                    var plateForEpp = GetPlateForEppPartOfPlate(plate, epp);
                    if (plateForEpp != null)
                    {
                        epp.Plates.Add(plateForEpp);
                    }
                }
            }
            panel.Epps.AddRange(epps);
        }

        /// <summary>
        /// Returns the Plate of the first intersection that shares a face with the Epp, so a plate
        /// is added to a given Epp at most once. The Epp is set on the intersection only if not set
        /// already, so when an intersection's faces span several Epps, the first Epp created keeps
        /// it.
        /// </summary>
        private static Plate GetPlateForEppPartOfPlate(Plate plate, Epp epp)
        {
            foreach (var plateIntersection in plate.EppPlateIntersections)
            {
                foreach (var plateFace in plateIntersection.Faces)
                {
                    foreach (var face in epp.Faces)
                    {
                        if (face.Equals(plateFace))
                        {
                            if(plateIntersection.Epp == null)
                            {
                                plateIntersection.Epp = epp;
                            }

                            return plateIntersection.Plate;
                        }
                    }
                }
            }

            return null;
        }
    }
}
