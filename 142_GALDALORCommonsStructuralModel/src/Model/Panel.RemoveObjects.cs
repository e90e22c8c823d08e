/*
 * Removes scantlings objects (plate seams, plate strakes, plates, stiffeners and cutouts) from
 * panels and records each removal as an undoable command built by the delete helpers.
 * RemoveObjects takes a mixed list, splits it by type, and for every panel involved runs
 * RemoveObjectsFromPanel. That method removes the types in a fixed order: strakes, then seams
 * (passing the plates along), then plates, stiffeners and cutouts, all in one undo scope. The
 * type-specific removers call DeletePlatesHelper, DeleteStiffenerHelper or DeleteCutOutHelper and
 * then either rebuild topology or only notify the panels. OnScantlingsObjectDeleted rebuilds
 * topology and drops every object still under a panel, so its result tells whether anything was
 * really removed. Most removers also switch off ShouldCreateConnections3DGraphics on one panel.
 */
namespace GALDALOR.Commons.StructuralModel.Model
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Serialization;
    using GALDALOR.Commons.Geometry;
    using GALDALOR.Commons.ModelCore;
    using GALDALOR.Commons.Plugin.Interfaces;
    using GALDALOR.Commons.Plugin.Model;
    using GALDALOR.Commons.Plugin.Service.Model;
    using GALDALOR.Commons.StructuralModel.Helpers;
    using GALDALOR.Commons.StructuralModel.UndoRedo;
    using GALDALOR.Commons.SurfaceConcepts.Interfaces;
    using GALDALOR.Commons.SurfaceConcepts.UndoRedo;
    using GALDALOR.Nauticus.Commons.PresentationCore.Utils;
    using OBBEBEX.Sigma.ApplicationCore;

    /// <summary>
    /// Partial class for panel, with functionality for removing plates, seams, strakes, stiffeners and openings
    /// </summary>
    public partial class Panel : CompositeConcept, IPanel, ISurfaceConceptProvider
    {
        /// <summary>
        /// Remove an plate seam from the current panel
        /// </summary>
        /// <param name="seam">Plate seam which is going to be removed</param>
        /// <returns>Boolean to indicate remove is successful</returns>
        /// <param name="platesToDelete">optional: also delete specified plates - must be part of a connected seams entirely, otherwise no plates will be updated.</param>
        public static bool RemoveSeam(PlateSeam seam, IEnumerable<Plate> platesToDelete = null)
        {
            // Wraps the single seam in an array, so the return value and the platesToDelete rules
            // are exactly those of RemoveSeams.
            return RemoveSeams(new[] {seam}, platesToDelete);
        }

        /// <summary>
        /// Remove plate seams from the current panel
        /// </summary>
        /// <param name="seams">Plate seams which are going to be removed</param>
        /// <returns>Boolean to indicate remove is successful</returns>
        /// <param name="platesToDelete">optional: also delete specified plates - must be part of a connected seams entirely, otherwise no plates will be updated.</param>
        public static bool RemoveSeams(IEnumerable<PlateSeam> seams, IEnumerable<Plate> platesToDelete = null)
        {
            // A null or empty input returns false before any undo scope is opened or any panel is
            // touched.
            if (seams == null)
            {
                return false;
            }

            List<PlateSeam> seamList = seams.ToList();

            if (seamList.Count <= 0)
            {
                return false;
            }

            // Only the first seam's panel has connection graphics switched off, even when the
            // seams belong to several panels.
            PlateSeam firstRemovedSeam = seamList.FirstOrDefault();
            if (firstRemovedSeam?.Panel != null)
            {
                firstRemovedSeam.Panel.ShouldCreateConnections3DGraphics = false;
            }

            // The command text is taken from the whole seam list before any seam is detached, and
            // it becomes the command of the undo scope below.
            string command = DeletePlatesHelper.GetDeleteCommand(seamList);
            bool wireNameChanged = false;
            bool someSeamDeleted = false;

            // One entry per distinct panel, so a panel holding several of the seams is rebuilt or
            // notified only once.
            List<Panel> panels = seamList
                                .Select(s => s.Panel)
                                .Distinct()
                                .ToList();

            using (ScantlingsUndoTransactionScope scope = panels.BeginScantlingsUndoScope(
                    command, "Delete seams", ScantlingsChange.PlatesOnly, PanelUpdateTypeInUndoTransaction.BuildTopology))
            {
                foreach (PlateSeam seam in seamList)
                {
                    // Seams whose parent is not a GeneralPlateGroup are skipped without an error.
                    // If every seam is skipped, the scope still completes and the method returns
                    // false.
                    if (seam.GetParent() is GeneralPlateGroup parent)
                    {
                        someSeamDeleted = true;

                        // A single removed seam whose wire has co-edges is enough to send the
                        // whole batch down the topology-rebuild branch below.
                        if (!wireNameChanged && seam.Path.Wire.CoEdges.Count > 0)
                        {
                            wireNameChanged = true;
                        }

                        parent.Seams.Remove(seam);
                    }
                }

                // Failing objects are deleted and plates may be split or merged during the
                // rebuild. The optional plates are handed on so the rebuild can delete them too.
                var buildTopologyOptions = new BuildTopologyOptions {
                    DeleteFailingObjects = true,
                    AllowSplittingAndMergingPlates = true,
                    ScantlingsChange = ScantlingsChange.PlatesOnly,
                    PlatesToDelete = platesToDelete,
                };

                // There are three outcomes. If a seam with wire co-edges was removed, topology is
                // rebuilt for each panel. If seams were removed but none had co-edges, the panels
                // are only notified, and structure properties are raised on the first panel alone.
                // If nothing was removed, nothing is notified.
                if (someSeamDeleted && wireNameChanged)
                {
                    // The result item is null, so no error text can be printed here. The method's
                    // own return value is ignored, but it still prunes seamList in place.
                    OnScantlingsObjectDeleted(seamList, panels, null, buildTopologyOptions);
                }
                else if (someSeamDeleted)
                {
                    panels.ForEach(p => {
                        p.NotifyUpdatedWithoutBuildingTopology();
                    });

                    panels.FirstOrDefault()?.NotifyStructurePropertiesChanged();
                }

                scope.Complete();
            }

            // True once any seam was detached from its group, whatever the topology rebuild later
            // decides.
            return someSeamDeleted;
        }

        /// <summary>
        /// Remove an strake seam from the current panel
        /// </summary>
        /// <param name="strake">Plate strake which is going to be removed</param>
        public bool RemoveStrake(PlateStrake strake)
        {
            // The helper performs the deletion. An error status is printed to the console and
            // returns false before any flag or relation is changed.
            var result = DeletePlatesHelper.DeleteStrake(this, strake);

            if (result.Status == ResultStatus.Error)
            {
                Console.WriteLine(result.Message);
                return false;
            }

            // The strake is read after deletion, so the flag is only set if it still reports a
            // parent panel.
            if (strake.ParentPanel != null)
            {
                strake.ParentPanel.ShouldCreateConnections3DGraphics = false;
            }

            // Force building topology because Material change will be ignored since the PlateStrakePlate is being deleted.
            UpdateRelations(true);
            return true;
        }

        /// <summary>
        /// Remove an plate strake from the current panel
        /// </summary>
        /// <param name="strakes">Plate strakes which are going to be removed</param>
        public bool RemoveStrakes(List<PlateStrake> strakes)
        {
            // Panels are captured before deletion because OnScantlingsObjectDeleted counts an
            // object as removed only once it no longer has a Panel ancestor. Asking afterwards
            // would lose the panels that need rebuilding.
            var allPanelsInvolved = strakes.Select(p => p.GetAncestor<Panel>()).ToList();
            allPanelsInvolved = allPanelsInvolved.Where(p => p != null).Distinct().ToList();
            ResultItem result = DeletePlatesHelper.DeleteStrakes(this, strakes);
            if (result.Status == ResultStatus.Error)
            {
                Console.WriteLine(result.Message);
                // On error, the caller's list is emptied, so callers see no strakes as removed.
                strakes.Clear();
                return false;
            }

            var firstStrake = strakes.FirstOrDefault();
            if (firstStrake?.ParentPanel != null)
            {
                firstStrake.ParentPanel.ShouldCreateConnections3DGraphics = false;
            }

            // Uses the default options (DeleteFailingObjects only). Returns true if at least one
            // strake is no longer under a panel after the rebuild.
            return OnScantlingsObjectDeleted(strakes, allPanelsInvolved, result);
        }

        /// <summary>
        /// Remove a list of plates from the current panel
        /// </summary>
        /// <param name="plates">Plates which are going to be removed</param>
        public static bool RemovePlates(List<Plate> plates)
        {
            // Besides the result, the helper reports the panels it touched and whether removing
            // the plates also deleted a seam.
            ResultItem result = DeletePlatesHelper.DeletePlates(plates, out List<Panel> panels, out bool someSeamDeleted);

            // When a seam went with the plates, each panel is rebuilt and the plate list is pruned
            // in place to the plates that actually left their panel.
            if (panels.Count > 0 & someSeamDeleted)
            {
                return OnScantlingsObjectDeleted(plates, panels, result);
            }

            // Without a seam change, the touched panels are only timestamped and notified, with no
            // topology rebuild.
            if (panels.Count > 0)
            {
                foreach (Panel panel in panels)
                {
                    panel.LastModified = DateTime.Now;
                    panel.NotifyStructurePropertiesChanged();
                }
            }

            var firstPlate = plates.FirstOrDefault();
            if (firstPlate?.Panel != null)
            {
                firstPlate.Panel.ShouldCreateConnections3DGraphics = false;
            }

            // On this path, the return value only reflects whether the input list had any plates.
            // The helper's result status is not consulted.
            return plates.Any();
        }

        /// <summary>
        /// Splits a mixed object list by type, keeping input order and ignoring unsupported types.
        /// A null panel keeps everything; otherwise only objects whose Panel is that panel are
        /// kept. Plates exclude PlateStrakePlate, so for [strake plate a, plate b, stiffener c]
        /// with a null panel the lists are [a], [b], [], [c], [].
        /// </summary>
        private static void GetScantlingsObjectLists(Panel panel, 
                                                     List<object> objectList, 
                                                     out List<PlateStrakePlate> plateStrakePlateList,
                                                     out List<PlateSeam> plateSeamList,
                                                     out List<Plate> plateList,
                                                     out List<Stiffener> stiffenerList,
                                                     out List<CutOut> cutOutList)
        {
            if (panel == null)
            {
                plateStrakePlateList = objectList.OfType<PlateStrakePlate>().ToList();
                plateSeamList = objectList.OfType<PlateSeam>().ToList();
                plateList = objectList.OfType<Plate>().Where(p => !(p is PlateStrakePlate)).ToList();
                stiffenerList = objectList.OfType<Stiffener>().ToList();
                cutOutList = objectList.OfType<CutOut>().ToList();
                return;
            }

            plateStrakePlateList = objectList.OfType<PlateStrakePlate>()
                                             .Where(o => o.Panel == panel)
                                             .ToList();
            plateSeamList = objectList.OfType<PlateSeam>()
                                             .Where(o => o.Panel == panel)
                                             .ToList();
            plateList = objectList.OfType<Plate>()
                                  .Where(p => !(p is PlateStrakePlate) && p.Panel == panel)
                                  .ToList();
            stiffenerList = objectList.OfType<Stiffener>()
                                    .Where(o => o.Panel == panel)
                                    .ToList();
            cutOutList = objectList.OfType<CutOut>()
                                   .Where(o => o.Panel == panel)
                                   .ToList();
        }

        /// <summary>
        /// Builds this panel's undo command text from its share of the list. The order is strake
        /// plates, seams, plates, stiffeners, cutouts, and each non-empty part is followed by CRLF
        /// except the cutout part. For example, a seam and a stiffener give
        /// "seam\r\nstiffener\r\n". Nothing removable gives an empty string.
        /// </summary>
        private string RemoveObjectsCommand(List<object> objectList)
        {
            GetScantlingsObjectLists(this, objectList,
                                     out List<PlateStrakePlate> trakePlateList,
                                     out List<PlateSeam> plateSeamList,
                                     out List<Plate> plateList,
                                     out List<Stiffener> stiffenerList,
                                     out List<CutOut> cutOutList);


            string commandString = "";
            string result;

            result = DeletePlatesHelper.GetDeletePlateStrakeCommand(trakePlateList);
            if(!string.IsNullOrEmpty(result))
            {
                commandString += result + "\r\n";
            }

                  result = DeletePlatesHelper.GetDeleteCommand(plateSeamList);
            if (!string.IsNullOrEmpty(result))
            {
                commandString += result + "\r\n";
            }

            result = DeletePlatesHelper.GetDeleteCommand(plateList);
            if (!string.IsNullOrEmpty(result))
            {
                commandString += result + "\r\n";
            }

            result = DeleteStiffenerHelper.GetDeleteCommand(stiffenerList);
            if (!string.IsNullOrEmpty(result))
            {
                commandString += result + "\r\n";
            }

            result = DeleteCutOutHelper.DeleteOpeningCommandString(cutOutList);
            if (!string.IsNullOrEmpty(result))
            {
                commandString += result;
            }

            return commandString;
        }

        /// <summary>
        /// True only when platesToDelete is non-empty and holds every plate of the seam's group
        /// that names this seam. A null or empty list gives false. A seam with no parent group
        /// gives no limit plates, so any non-empty list gives true.
        /// </summary>
        public static bool AreAllInLimit(PlateSeam plateSeam, List<Plate> platesToDelete)
        {
            if (platesToDelete != null && platesToDelete.Count > 0)
            {
                var plateList = GetAllLimitPlates(plateSeam);
                foreach (var plate in plateList)
                {
                    if (!platesToDelete.Contains(plate))
                    {
                        return false;
                    }
                }

                return true;
            }
            return false;
        }

        /// <summary>
        /// Matching is by seam name string against each GeneralPlate's SeamNames in the seam's
        /// ParentGroup. A plate that lists the name twice is added twice. No group gives an empty
        /// list.
        /// </summary>
        private static List<Plate> GetAllLimitPlates(PlateSeam plateSeam)
        {
            var plateList = new List<Plate>();
            var group = plateSeam.ParentGroup;
            if (group != null)
            {
                foreach (var plate in group.Plates.OfType<GeneralPlate>().ToList())
                {
                    foreach (var name in plate.SeamNames)
                    {
                        if (name.Name == plateSeam.Name)
                        {
                            plateList.Add(plate);
                        }
                    }
                }
            }

            return plateList;
        }

        /// <summary>
        /// Remove plates from their panel
        /// </summary>
        /// <param name="objectList">Platestrake- or plate-objects which are going to be removed</param>
        public static bool RemoveObjects(List<object> objectList) 
        {
            // A null panel means no filtering, so every supported object in the list is collected,
            // whichever panel owns it.
            GetScantlingsObjectLists(null, objectList,
                                       out List<PlateStrakePlate> trakePlateList,
                                       out List<PlateSeam> plateSeamList,
                                       out List<Plate> plateList,
                                       out List<Stiffener> stiffenerList,
                                       out List<CutOut> cutOutList);

            // The same panel can appear once per object type here. Duplicates are removed only in
            // the loop below.
            List<Panel> panels = new List<Panel>();
            panels.AddRange(trakePlateList.Select(s => s.Panel).Distinct().ToList());
            panels.AddRange(plateSeamList.Select(s => s.Panel).Distinct().ToList());
            panels.AddRange(plateList.Select(s => s.Panel).Distinct().ToList());
            panels.AddRange(stiffenerList.Select(s => s.Panel).Distinct().ToList());
            panels.AddRange(cutOutList.Select(s => s.Panel).Distinct().ToList());

            // A list with no supported object types gives false without opening an undo scope.
            if (!panels.Any())
            {
                return false;
            }

            bool allObjectsRemoved = true;

            // The per-panel removals, each with its own undo scope, are all nested inside this one
            // workspace undo scope.
            using (var scope = PluginWorkspace.CurrentInstance().BeginUndoScope())
            {
                // Each panel receives the full list. RemoveObjectsFromPanel filters it down to the
                // objects whose Panel is that panel.
                foreach (Panel panel in panels.Distinct().ToList())
                {
                    if (!panel.RemoveObjectsFromPanel(objectList))
                    {
                        allObjectsRemoved = false;
                    }
                }

                scope.Complete();
            }

            // False as soon as any panel produced an empty command string, even if other panels
            // removed objects.
            return allObjectsRemoved;
        }

        /// <summary>
        /// Remove plates from the current panel
        /// </summary>
        /// <param name="objectList">Platestrake- or plate-objects which are going to be removed</param>
        private bool RemoveObjectsFromPanel(List<object> objectList)
        {
            GetScantlingsObjectLists(this, objectList,
                                       out List<PlateStrakePlate> trakePlateList,
                                       out List<PlateSeam> plateSeamList,
                                       out List<Plate> plateList,
                                       out List<Stiffener> stiffenerList,
                                       out List<CutOut> cutOutList);

            // Strakes are found as the parent groups of the selected strake plates. Parents that
            // are not PlateStrake are dropped.
            List<PlateStrake> strakeList = trakePlateList
                .Select(b => b.ParentGroup)
                .OfType<PlateStrake>()
                .ToList();

            // Built before anything is removed. The method's return value depends only on this
            // text being non-empty, not on whether each removal succeeded.
            string command = RemoveObjectsCommand(objectList);

            using (var undoTransactionScope = BeginUndoScope(command, null))
            {
                // remove PlateStrakePlates and their PlateStrakes first
                if (strakeList.Count > 0)
                {
                    // One strake goes through RemoveStrake, which forces a relations update
                    // itself. Several go through RemoveStrakes and its per-panel topology rebuild.
                    if (strakeList.Count == 1)
                    {
                        RemoveStrake(strakeList[0]);
                    }
                    else
                    {
                        RemoveStrakes(strakeList);
                    }
                }

                if (plateSeamList.Count > 0)
                {
                    // The selected plates are passed as platesToDelete so the seam topology
                    // rebuild may delete them. They are still handed to RemovePlate(s) below.
                    RemoveSeams(plateSeamList, plateList);
                }

                if (plateList.Count > 0)
                {
                    if (plateList.Count == 1)
                    {
                        RemovePlate(plateList[0]);
                    }
                    else
                    {
                        RemovePlates(plateList);
                    }
                }

                if (stiffenerList.Count > 0)
                {
                    if (stiffenerList.Count == 1)
                    {
                        // A single stiffener is removed through its own panel's instance method,
                        // which rebuilds only that panel when its wire has co-edges.
                        stiffenerList[0].Panel.RemoveStiffener(stiffenerList[0]);
                    }
                    else
                    {
                        RemoveStiffeners(stiffenerList);
                    }
                }

                if (cutOutList.Count > 0)
                {
                    if (cutOutList.Count == 1)
                    {
                        // A single cutout is removed through its Parent, which opens its own
                        // geometry undo scope inside this one.
                        cutOutList[0].Parent.RemoveCutOut(cutOutList[0]);
                    }
                    else
                    {
                        RemoveCutOutsOnPanels(cutOutList);
                    }
                }

                undoTransactionScope.Complete();
            }

            return !string.IsNullOrEmpty(command);
        }

        /// <summary>
        /// Remove plates from their panel
        /// </summary>
        /// <param name="plate">Plate which is going to be removed</param>
        public static bool RemovePlate(Plate plate)
        {
            return RemovePlates(new List<Plate> { plate });
        }

        /// <summary>
        /// Remove cutOuts or cutouts on panels from the current panel
        /// </summary>
        /// <param name="cutOuts">CutOuts which are going to be removed</param>
        public static bool RemoveCutOutsOnPanels(List<CutOut> cutOuts)
        {
            // A null or empty list returns false without changing the cursor or opening any scope.
            if (cutOuts == null || cutOuts.Count <= 0)
            {
                return false;
            }

            var cutoutsPerPanel = new Dictionary<Panel, List<CutOut>>();
            foreach (var cutOut in cutOuts)
            {
                // Null cutouts and cutouts without a panel are left out of the grouping and never
                // deleted.
                if (cutOut?.Panel == null)
                {
                    continue;
                }

                // Groups the cutouts by owning panel so each panel's relations and watertightness
                // are updated once per batch.
                if (cutoutsPerPanel.TryGetValue(cutOut.Panel, out var panelList))
                {
                    panelList.Add(cutOut);
                }
                else
                {
                    cutoutsPerPanel.Add(cutOut.Panel, new List<CutOut> { cutOut });
                }
            }

            // Ensure that we don't create unnecessary 3d graphics
            var panel = cutOuts.FirstOrDefault()?.Panel;
            // Only the first input entry is checked. A null or panel-less first entry makes the
            // method return false with nothing removed, even when later entries have panels.
            if (panel == null)
            {
                return false;
            }

            panel.ShouldCreateConnections3DGraphics = false;
            MouseCursor.SetBusyState();

            // The data flow service stays suspended for the whole batch, covering both command
            // building and every panel's removal.
            using (var unused = new SuspendDataFlowServiceScope(true))
            {
                // One command line per cutout, each ending in "\n". Two panels with 2 and 1
                // cutouts give three lines.
                var command = "";
                foreach (var cutouts in cutoutsPerPanel)
                {
                    foreach (var cutOut in cutouts.Value)
                    {
                        command += DeleteCutOutHelper.DeleteOpeningCommandString(cutOut) + "\n";
                    }
                }
                // A single geometry undo scope on the first panel's structural part covers the
                // removals on all panels.
                using (GeometryUndoTransactionScope scope = panel.StructuralPart.BeginGeometryUndoScope(command, "Delete openings"))
                {
                    foreach (var cutouts in cutoutsPerPanel)
                    {
                        // Each group runs on the Parent of its first cutout, while the grouping
                        // key was the cutout's Panel.
                        cutouts.Value[0].Parent.RemoveCutOutsOnPanel_Core(cutouts.Value);
                    }
                    scope.Complete();
                }
            }

            // True once the removal loop has run, even if a panel's core deletion reported an
            // error.
            return true;
        }

        /// <summary>
        /// On an error status, the message is printed and the group's list is cleared, and
        /// relations, watertightness and timestamps stay untouched. On success, relations are
        /// forced to update inside an InitializationScope, then watertightness, structure
        /// properties and the structural part's timestamp are refreshed.
        /// </summary>
        private void RemoveCutOutsOnPanel_Core(List<CutOut> cutOuts)
        {
            ResultItem result = DeleteCutOutHelper.DeleteCutouts(cutOuts);
            if (result.Status == ResultStatus.Error)
            {
                Console.WriteLine(result.Message);
                cutOuts.Clear();
                return;
            }

            using (new InitializationScope(false, false))
            {
                UpdateRelations(true);
            }

            CreateCutOutHelper.UpdateWatertight(this);
            NotifyStructurePropertiesChanged();
            StructuralPart.LastModified = DateTime.Now;
        }

        /// <summary>
        /// Remove cutOut from the current panel
        /// </summary>
        /// <param name="cutOut">CutOut which is going to be removed</param>
        public bool RemoveCutOut(CutOut cutOut)
        {
            // The data flow service is suspended around both the undo scope and the timestamp
            // update.
            using (new SuspendDataFlowServiceScope(true))
            {
                var command = DeleteCutOutHelper.DeleteOpeningCommandString(cutOut);
                using (GeometryUndoTransactionScope scope = this.StructuralPart.BeginGeometryUndoScope(command, "Delete openings"))
                {
                    // On an error status, the method returns false before scope.Complete is
                    // reached, and the timestamp is not updated.
                    ResultItem result = DeleteCutOutHelper.DeleteCutout(cutOut);
                    if (result.Status == ResultStatus.Error)
                    {
                        Console.WriteLine(result.Message);
                        return false;
                    }
                    
                    // Relations are only rebuilt when the removed cutout had a valid internal
                    // boundary. Watertightness and notification happen in either case.
                    if (cutOut.InternalBoundary?.IsValid() == true)
                    {
                        using (new InitializationScope(false, false))
                        {
                            UpdateRelations(true);
                        }
                    }

                    CreateCutOutHelper.UpdateWatertight(this);
                    NotifyStructurePropertiesChanged();

                    if (cutOut.Panel != null)
                    {
                        cutOut.Panel.ShouldCreateConnections3DGraphics = false;
                    }

                    scope.Complete();
                }
                // The structural part's timestamp is set only after the undo scope has completed.
                StructuralPart.LastModified = DateTime.Now;
                return true;
            }
        }

        public void DeleteOpening(string openingScriptName)
        {
            // Resolves the scripting service and looks up the opening by its script name. Removal
            // goes through the batch method, whose null and empty checks cover a failed lookup.
            var container = ServiceContainer.Current;
            var scriptingService = container.Resolve<IScriptingService>();
            // A missing scripting service or an unknown name gives null. RemoveCutOutsOnPanels
            // then skips that entry when grouping and stops at the null Panel check.
            var opening = scriptingService?.GetValue<CutOut>(openingScriptName);
            RemoveCutOutsOnPanels(new List<CutOut> { opening });
        }

        /// <summary>
        /// Remove stiffener from the current panel
        /// </summary>
        /// <param name="stiffener">Stiffener which is going to be removed</param>
        public bool RemoveStiffener(Stiffener stiffener)
        {
            // A transverse stiffener takes every stiffener of its parent group with it. Any other
            // type is deleted alone.
            var result = (stiffener.Type == StiffenerType.Transverse)
                            ? DeleteStiffenerHelper.DeleteStiffeners(stiffener.ParentGroup.Stiffeners.ToList())
                            : DeleteStiffenerHelper.DeleteStiffener(stiffener);
            if (result.Status == ResultStatus.Error)
            {
                Console.WriteLine(result.Message);
                return false;
            }

            // Read after deletion, so the flag is only set while the stiffener still reports a
            // panel.
            if (stiffener.Panel != null)
            {
                stiffener.Panel.ShouldCreateConnections3DGraphics = false;
            }

            // Check if a frame-starter is deleted: Then wire names need to be updated
            if (stiffener.Path.Wire.CoEdges.Count > 0)
            {
                // Rebuilds only this panel's topology, for stiffeners only, without renumbering,
                // without deleting failing objects and without recreating scantlings paths.
                var options = new BuildTopologyOptions
                {
                    UpdateNumbering = false,
                    DeleteFailingObjects = false,
                    ScantlingsChange = ScantlingsChange.StiffenersOnly,
                    RecreateScantlingsPaths = false
                };
                // The result list is created just for this call and not inspected, so rebuild
                // problems do not change the returned true.
                BuildTopology(new List<ResultItem>(), options);
            }

            return true;
        }

        /// <summary>
        /// Remove stiffeners from their panel
        /// </summary>
        /// <param name="stiffeners">Stiffeners which are going to be removed</param>
        public static bool RemoveStiffeners(List<Stiffener> stiffeners)
        {
            // A null or empty list returns false before any flag is set or helper is called.
            if (stiffeners == null || stiffeners.Count <= 0)
            {
                return false;
            }

            var firstStiffener = stiffeners.FirstOrDefault();
            if (firstStiffener?.Panel != null)
            {
                firstStiffener.Panel.ShouldCreateConnections3DGraphics = false;
            }

            var stiffenersToDelete = new List<Stiffener>();
            // Transverse stiffeners expand to their whole parent group. For example, two
            // transverse stiffeners from a group of 5 plus one longitudinal give 11 entries, and 6
            // after Distinct.
            foreach (var stiffener in stiffeners)
            {
                if (stiffener.Type == StiffenerType.Transverse)
                {
                    stiffenersToDelete.AddRange(stiffener.ParentGroup.Stiffeners.ToList());
                }
                else
                {
                    stiffenersToDelete.Add(stiffener);
                }
            }

            stiffenersToDelete = stiffenersToDelete.Distinct().ToList();

            // Panels are collected before deletion, because deleted stiffeners are expected to
            // lose their Panel ancestor.
            var allPanelsInvolved = stiffenersToDelete.Select(p => p.GetAncestor<Panel>()).ToList();
            allPanelsInvolved = allPanelsInvolved.Where(p => (p != null)).Distinct().ToList();

            ResultItem result = DeleteStiffenerHelper.DeleteStiffeners(stiffenersToDelete);
            if (result.Status == ResultStatus.Error)
            {
                Console.WriteLine(result.Message);
                // On error, the caller's list is emptied and no topology is rebuilt.
                stiffeners.Clear();
                return false;
            }

            // Keeps failing objects and existing scantlings paths, and limits the rebuild to
            // stiffeners.
            var buildTopologyOptions = new BuildTopologyOptions
            {
                RecreateScantlingsPaths = false,
                ScantlingsChange = ScantlingsChange.StiffenersOnly,
                DeleteFailingObjects = false
            };
            // Returns true if any expanded stiffener is no longer under a panel after every
            // involved panel has been rebuilt.
            return OnScantlingsObjectDeleted(stiffenersToDelete, allPanelsInvolved, result, buildTopologyOptions);
        }

        /// <summary>
        /// Iterates backwards so that RemoveAt never shifts an index not yet visited. For three
        /// entries with only index 1 still under a panel, entries 0 and 2 remain.
        /// </summary>
        private static void RemoveUnsuccessfullyDeletedScantlingsObjectsFromList<T>(List<T> objectsAttemptedDeleted)
            where T : WorkspaceObject
        {
            // if the object still belongs to a panel, its deletion was not successful, so we remove it from the removed objects list
            for (int i = objectsAttemptedDeleted.Count - 1; i >= 0; i--)
            {
                if (objectsAttemptedDeleted[i].GetAncestor<Panel>() != null)
                {
                    objectsAttemptedDeleted.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Rebuilds every listed panel first, so objects removed by the rebuild itself (for
        /// example, failing objects) count as deleted. The caller's list is then pruned in place.
        /// The helper's error message is printed only when nothing was removed.
        /// </summary>
        private static bool OnScantlingsObjectDeleted<T>(List<T> objectsAttemptedDeleted, List<Panel> panels, ResultItem result,
                                                         BuildTopologyOptions options = null)
            where T : WorkspaceObject
        {
            if (options == null)
            {
                // Without explicit options, only DeleteFailingObjects is set; every other option
                // keeps its default.
                options = new BuildTopologyOptions { DeleteFailingObjects = true };
            }

            foreach (var panel in panels)
            {
                panel.BuildTopology(options);
            }

            RemoveUnsuccessfullyDeletedScantlingsObjectsFromList(objectsAttemptedDeleted);

            if (objectsAttemptedDeleted.Any())
            {
                return true;
            }

            if (result?.Status == ResultStatus.Error)
            {
                Console.WriteLine(result.Message);
            }

            return false;
        }

        /// <summary>
        /// Get the adjusted position in meters of the original start-position of a panel with an seam, used for making it snap to the panel start considering a very small deviation
        /// </summary>
        public double GetAdjustedStartPositionOnLastPlateStrakeInMeter()
        {
            // Uses the last strake from GetAllPlateStrakes. No strakes, or a seam end that is not
            // PathPositions, gives 0. Otherwise the result is its WidthStart in meters.
            List<PlateStrake> strakes = GetAllPlateStrakes();

            if (!strakes.Any())
            {
                return 0d;
            }

            PlateStrake lastStrake = strakes.Last();
            if (!(lastStrake.SeamEnd is PathPositions))
            {
                return 0d;
            }

            return lastStrake.WidthStart.ValueInMeter;
        }

        /// <summary>
        /// Get the adjusted position in meters of the original end-position of a panel with an seam, used for making it snap to the panel start considering a very small deviation
        /// </summary>
        public double GetAdjustedEndPositionOnLastPlateStrakeInMeter()
        {
            // Same checks as the start variant, returning the last strake's WidthEnd in meters, or
            // 0.
            List<PlateStrake> strakes = GetAllPlateStrakes();

            if (!strakes.Any())
            {
                return 0d;
            }

            PlateStrake lastStrake = strakes.Last();
            if (!(lastStrake.SeamEnd is PathPositions))
            {
                return 0d;
            }

            return lastStrake.WidthEnd.ValueInMeter;
        }

        /// <summary>
        /// Without an argument, the last strake of the panel is used. The method does nothing when
        /// there is no strake or its seam end is not a PathPositions.
        /// </summary>
        private void AdjustSeamPositionOnLastPlateStrake(PlateStrake lastStrake = null)
        {
            if (lastStrake == null)
            {
                lastStrake = GetAllPlateStrakes().LastOrDefault();
            }

            if (!(lastStrake?.SeamEnd is PathPositions seam))
            {
                return;
            }

            foreach (Position position in seam.Positions)
            {
                // Passes each seam position to the overload taking a Position, before the start
                // and end positions are reset below.
                AdjustSeamPositionOnLastPlateStrake(position);
            }

            // After the per-position pass, the seam's start and end distances are set to this
            // panel's LengthStartMillimeter and LengthEndMillimeter.
            seam.StartPosition.DistanceFromPanelStartInMillimeter = LengthStartMillimeter;
            seam.EndPosition.DistanceFromPanelStartInMillimeter = LengthEndMillimeter;
        }
    }
}
