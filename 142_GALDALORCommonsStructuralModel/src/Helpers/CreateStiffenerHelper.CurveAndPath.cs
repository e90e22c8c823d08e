/*
 * Finds the curve a stiffener is placed along and the arc length already used on it, and edits
 * stiffener positions and passes the change on through panel topologies. Placement starts from the
 * position's structure reference. That reference selects a panel boundary, a seam, a node, a
 * surface, a panel-panel intersection or a global axis position. The resulting curve and length
 * feed the path helpers and the YZ grid intersection list. Position edits run inside an undo
 * transaction with data flow suspended; only afterwards are the root panel and the panels whose
 * stiffeners reference the edited ones rebuilt, and UV nodes refreshed across the structural part.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.Plugin.Service.Model.GridLines;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.Commands;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Helpers;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.RefGeometry;


namespace GALDALOR.Commons.StructuralModel.Helpers
{
    public static partial class CreateStiffenerHelper
    {
        #region GetCurveAndPreviousLength

        /// <summary>
        /// Chooses by the structure reference type of the current position: the curve to place on,
        /// the arc length already taken up on it up to the previous stiffener, the seam name and,
        /// in some cases, a plane. All outputs are reset first, so a case that finds nothing
        /// returns a null curve, zero length, an empty seam name and a null plane. The two
        /// panel-node cases instead set previousLength to -1 when the node length cannot be found,
        /// which callers can tell apart from zero.
        /// </summary>
        static void GetCurveAndPreviousLength(Panel panel, Position currentPosition, StiffenerType type, Stiffener previous, ClickPoint clickPoint,
           out Curve curve, out double previousLength, out string seamName, out PlaneObject plane)
        {
            // True when distances are measured backward; only the start/end curve lookups use it.
            var direction = currentPosition.DistanceReferenceDirection.Value == EnumDistRefDirection.Backward;
            // In the Surface and Position cases this decides whether curves come from the
            // stiffener topology, as named reusable seams, or from a direct plate intersection
            // that yields no seam name.
            var createStiffenerTopology = panel.DoCreateStiffenerTopology();

            plane = null;
            curve = null;
            seamName = string.Empty;
            previousLength = 0;

            switch (currentPosition.StructureReference.ReferenceType)
            {
                case StructureReferenceType.StartPanel:
                        // For a start-of-panel reference, the axis lookup gets false and the curve
                        // search gets true; the EndPanel case flips both flags.
                        AxisAndSortCriterionHelper.GetPanelIntersectionAxisAndSortCriterion(panel, type, false, out var panelIntersectionAxis, out var panelSortCriterion);
                        IntersectionHelper.FindLengthOnPanelStartEndCurve(panel.StiffenerTopology, direction, panelIntersectionAxis, panelSortCriterion, true, previous?.Name ?? string.Empty, out curve, out previousLength);
                    break;
                case StructureReferenceType.EndPanel:
                        AxisAndSortCriterionHelper.GetPanelIntersectionAxisAndSortCriterion(panel, type, true, out panelIntersectionAxis, out panelSortCriterion);
                        IntersectionHelper.FindLengthOnPanelStartEndCurve(panel.StiffenerTopology, direction, panelIntersectionAxis, panelSortCriterion, false, previous?.Name ?? string.Empty, out curve, out previousLength);
                    break;
                case StructureReferenceType.Stiffener:
                    {
                        // The seam is looked up by the referenced object's name in the stiffener
                        // topology; when none is found, all outputs keep their defaults.
                        var existingCurveRef = IntersectionHelper.FindCurveWithSeamName(panel.StiffenerTopology, currentPosition.StructureReference.PanelObjectName);
                        if (existingCurveRef != null)
                        {
                            curve = existingCurveRef.Curve;
                            previousLength = IntersectionHelper.GetArcLenghtOnCurveOnSeamEndPoint(existingCurveRef, previous?.Name ?? string.Empty);
                            seamName = currentPosition.StructureReference.PanelObjectName;
                        }
                    }
                    break;
                case StructureReferenceType.Node:
                    {
                        // A node reference takes the curve found at the node's position, and the
                        // seam name is that curve's own name.
                        var existingCurveRef = IntersectionHelper.FindCurveAtNodePosition(panel, currentPosition);
                        if (existingCurveRef != null)
                        {
                            previousLength = IntersectionHelper.GetArcLenghtOnCurveOnSeamEndPoint(existingCurveRef, previous?.Name ?? string.Empty);
                            curve = existingCurveRef.Curve;
                            seamName = existingCurveRef.Curve.Name;
                        }
                    }
                    break;
                case StructureReferenceType.Surface:
                    // With stiffener topology, the surface intersection is added to the topology
                    // only when no curve of that surface's name exists yet, and is then looked up
                    // again so a seam name can be reported.
                    if (createStiffenerTopology)
                    {
                        // Empty when the reference holds no surface, in which case the lookups
                        // search for an empty seam name.
                        var surfaceName = currentPosition.StructureReference.ReferenceSurface.HasValue ? currentPosition.StructureReference.ReferenceSurface.Value?.ScriptableName : string.Empty;
                        var existingCurveRef = IntersectionHelper.FindCurveWithSeamName(panel.StiffenerTopology, surfaceName);
                        if (existingCurveRef?.Curve == null)
                        {
                            SurfaceHelper.AddSurfaceIntersectionCurveToTopology(panel.StiffenerTopology, surfaceName, panel.StructuralPart, out _);
                            existingCurveRef = IntersectionHelper.FindCurveWithSeamName(panel.StiffenerTopology, surfaceName);
                        }
                        // If the curve is still not found after the intersection was added, the
                        // method returns with all outputs at their defaults.
                        if (existingCurveRef == null)
                        {
                            seamName = string.Empty;
                            return;
                        }
                        curve = existingCurveRef.Curve;
                        previousLength = IntersectionHelper.GetArcLenghtOnCurveOnSeamEndPoint(existingCurveRef, previous?.Name ?? string.Empty);
                        seamName = curve?.Name ?? string.Empty;
                    }
                    else
                    {
                        // Without stiffener topology, the plate is intersected directly with the
                        // reference surface and plane comes from the surface's IsPlane check;
                        // seamName stays empty and previousLength stays 0.
                        var surface = currentPosition.StructureReference.ReferenceSurface.Value.Surface;
                        panel.PlateTopology.Intersect_FindOneCurve(surface, EnumSortCriterion.BestFit, true, out curve);
                        surface.IsPlane(out plane);
                    }
                    break;
                case StructureReferenceType.StartPanelPanelIntersection:
                    AxisAndSortCriterionHelper.GetPanelIntersectionAxisAndSortCriterion(panel, type, false, out panelIntersectionAxis, out panelSortCriterion);
                    // The curve is the panel's start intersection curve, and the length is
                    // measured along it from the panel start coordinate with the click point; the
                    // end case uses the end curve and the end coordinate.
                    curve = IntersectionHelper.GetCurve(panel.StiffenerTopology, panelIntersectionAxis, panelSortCriterion, true)?.Curve;
                    IntersectionHelper.FindLengthOnPanelIntersectPanel(panel, currentPosition.StructureReference, panel.StartCoordinate, curve, clickPoint, out previousLength, panelIntersectionAxis, panelSortCriterion, currentPosition.DistanceReferenceDirectionValue);
                    break;
                case StructureReferenceType.EndPanelPanelIntersection:
                    AxisAndSortCriterionHelper.GetPanelIntersectionAxisAndSortCriterion(panel, type, true, out panelIntersectionAxis, out panelSortCriterion);
                    curve = IntersectionHelper.GetCurve(panel.StiffenerTopology, panelIntersectionAxis, panelSortCriterion, false)?.Curve;
                    IntersectionHelper.FindLengthOnPanelIntersectPanel(panel, currentPosition.StructureReference, panel.EndCoordinate, curve, clickPoint, out previousLength, panelIntersectionAxis, panelSortCriterion, currentPosition.DistanceReferenceDirectionValue);
                    break;
                case StructureReferenceType.StartPanelNode:
                        AxisAndSortCriterionHelper.GetPanelIntersectionAxisAndSortCriterion(panel, type, false, out panelIntersectionAxis, out panelSortCriterion);
                        // A position without a reference node leaves every output at its default.
                        if (currentPosition.StructureReference.ReferenceNode.HasValue)
                        {
                            if (currentPosition.StructureReference.ReferenceNode.Value.ParentPanel != null)
                            {
                                curve = IntersectionHelper.GetCurve(panel.StiffenerTopology, panelIntersectionAxis, panelSortCriterion, true)?.Curve;

                                // -1 marks that the node could not be located on the curve; break
                                // then leaves the switch with the curve already set.
                                if (!IntersectionHelper.FindLengthOnPanelNode(currentPosition, curve, out previousLength, panelIntersectionAxis, panelSortCriterion))
                                {
                                    previousLength = -1;
                                    break;
                                }
                            }
                            else //its a node that was stored last time, that didn't belong to a panel, but suddenly does now...
                            {
                                // For a node stored earlier without a parent panel, the group's
                                // positions that reference it are turned back into plain panel-end
                                // distances first, and the length is then measured from the panel
                                // start curve as in the StartPanel case.
                                UpdateStiffenersWithDeletedNodeOnPanel(currentPosition);
                                IntersectionHelper.FindLengthOnPanelStartEndCurve(panel.StiffenerTopology, direction, panelIntersectionAxis, panelSortCriterion, true, previous?.Name ?? string.Empty, out curve, out previousLength);
                            }
                        }
                    break;
                case StructureReferenceType.EndPanelNode:
                        AxisAndSortCriterionHelper.GetPanelIntersectionAxisAndSortCriterion(panel, type, true, out panelIntersectionAxis, out panelSortCriterion);
                        if (currentPosition.StructureReference.ReferenceNode.HasValue)
                        {
                            if (currentPosition.StructureReference.ReferenceNode.Value.ParentPanel != null)
                            {
                                curve = IntersectionHelper.GetCurve(panel.StiffenerTopology, panelIntersectionAxis, panelSortCriterion, false)?.Curve;

                                if (!IntersectionHelper.FindLengthOnPanelNode(currentPosition, curve, out previousLength, panelIntersectionAxis, panelSortCriterion))
                                {
                                    previousLength = -1;
                                    break;
                                }
                            }
                            else//its a node that was stored last time, that didn't belong to a panel, but suddenly does now...
                            {
                                UpdateStiffenersWithDeletedNodeOnPanel(currentPosition);
                                IntersectionHelper.FindLengthOnPanelStartEndCurve(panel.StiffenerTopology, direction, panelIntersectionAxis, panelSortCriterion, false, previous?.Name ?? string.Empty, out curve, out previousLength);                      
                            }
                        }
                    break;
                case StructureReferenceType.Position:
                    {
                        // The seam name holds the axis and the coordinate converted from mm to m;
                        // for example, 12500 mm gives 12.5 after the axis. The same axis and
                        // coordinate therefore reuse one split seam.
                        var positionName = $"IntersectionCurve_StiffenerPosition_{currentPosition.StructureReference.PositionAxis}{currentPosition.StructureReference.PositionCoordinate.ValueInMillimeter / 1000}";
                        if (!createStiffenerTopology)
                        {
                            // Without stiffener topology, a plane at the axis coordinate cuts the
                            // plate and the curve is split into segments; no seam name is produced
                            // and previousLength stays 0.
                            plane = new PlaneObject(currentPosition.StructureReference.PositionAxis, currentPosition.StructureReference.PositionCoordinate.ValueInMeter);
                            panel.PlateTopology.Intersect(plane,EnumSortCriterion.BestFit, true, out curve);
                            curve.CreateCurveSegments();
                        }
                        else if (type == StiffenerType.Longitudinal)
                        {
                            var x = currentPosition.StructureReference.PositionCoordinate.ValueInMeter;

                            // For longitudinal stiffeners with topology, the topology is split by
                            // the plane only when no seam of this name exists; later calls find
                            // the named seam and reuse it.
                            var splitPlane = IntersectionUtilities.GetSplitPlaneGlobalCoordinate(currentPosition.StructureReference.PositionAxis, x);
                            var curveRef = IntersectionHelper.FindCurveWithSeamName(panel.StiffenerTopology, positionName);
                            if (curveRef?.Curve == null)
                            {
                                panel.StiffenerTopology.Split(splitPlane, positionName, EnumSortCriterion.BestFit, null, null);
                                curveRef = IntersectionHelper.FindCurveWithSeamName(panel.StiffenerTopology, positionName);
                                curve = curveRef.Curve;
                            }
                            else
                            {
                                curve = curveRef.Curve;
                            }
                            previousLength = IntersectionHelper.GetArcLenghtOnCurveOnSeamEndPoint(curveRef, previous?.Name ?? string.Empty);
                            seamName = positionName;
                            return;
                        }
                        else
                        {
                            // Other stiffener types get only a console message and leave all
                            // outputs at their defaults.
                            Console.WriteLine("Only longitudinal stiffeners are handled now for Position functionality.");
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Turns every position in the stiffener's group that references the same node at the same
        /// panel end into a plain start- or end-of-panel reference. Distances are rewritten so each
        /// is measured from the previously converted position: matches at 500 mm and 1200 mm from
        /// the panel start become 500 and 700. Does nothing unless the position's distance from the
        /// panel start is above -1.
        /// </summary>
        private static void UpdateStiffenersWithDeletedNodeOnPanel(Position currentPosition)
        {
            if (!(currentPosition.DistanceFromPanelStartInMillimeter > -1)) return;

            using (new InitializationScope(false, false))
            {
                var referenceType = currentPosition.StructureReference.ReferenceType;
                var node = currentPosition.StructureReference.ReferenceNode.Value;
                double deltaX = 0;
                foreach (var stiffener in currentPosition.ParentStiffener.ParentGroup.Stiffeners)
                {
                    if (stiffener.Path is PathPositions path) {
                        // Start positions are checked only for a start-node reference, and end
                        // positions only for an end-node reference.
                        var position = referenceType == StructureReferenceType.StartPanelNode ? path.StartPosition : path.EndPosition;
                        if (position.StructureReference.ReferenceType == referenceType) {
                            if (position.StructureReference.ReferenceNode.Value == node)
                            {
                                // The right side is read before the distance is overwritten, so
                                // the new value is this position's distance from the panel start
                                // minus that of the last converted position.
                                position.DistanceValue.ValueInMillimeter = position.DistanceFromPanelStartInMillimeter - deltaX;
                                position.ReferenceObject.Value = DistanceReferenceObject.StartOfPanel;
                                position.StructureReference.ReferenceNode = (UVNode)null;
                                position.StructureReference.ReferenceType = referenceType == StructureReferenceType.StartPanelNode
                                    ? StructureReferenceType.StartPanel
                                    : StructureReferenceType.EndPanel;
                                // The sum equals this position's absolute distance from the panel
                                // start, which the next match is measured from.
                                deltaX = position.DistanceValue.ValueInMillimeter + deltaX;
                            }
                        }
                    }
                }
            }
        }

        #endregion
       
        #region Path
        /// <summary>
        /// Builds one co-edge per distinct topology edge of every curve reference named name,
        /// across all surfaces of the stiffener topology. Edges already added (by RefId) or without
        /// a matching topology edge are skipped, so an edge shared by two surfaces appears once.
        /// Co-edges carry no face and default UV end points, and are not reversed. An unknown name
        /// gives an empty list.
        /// </summary>
        static List<RefCoEdge> GetApplicableEdges(Panel panel, string name)
        {
            var applicableEdges = new List<RefCoEdge>();
            var addedSurfaceEdges = new HashSet<int>();
            RefEdge refEdge = default;
            foreach (var curveRef in panel.StiffenerTopology.GeometryPart.Surfaces.SelectMany(surface => surface.CurveReferences).Where(curveRef => curveRef.CurveName.Equals(name))) {
                foreach (var edge in curveRef.Edges) {
                    if (addedSurfaceEdges.Contains(edge.RefId) || !panel.StiffenerTopology.TryGetRefEdge(edge, out refEdge)) continue;

                    var refCoedge = new RefCoEdge {
                        SurfaceEdge = edge,
                        SurfaceFace = null,
                        Edge = refEdge,
                        StartPoint = new PointUV(),
                        EndPoint = new PointUV(),
                        Reverse = false
                    };
                    applicableEdges.Add(refCoedge);
                    addedSurfaceEdges.Add(edge.RefId);
                }
            }
            return applicableEdges;
        }

        /// <summary>
        /// Replaces the wire's co-edges with the given edges in their enumeration order.
        /// </summary>
        static void AddCoEdgesToStiffenerPathWire(IScantlingsObjectWithPathDefinition stiffener, IEnumerable<RefCoEdge> edges)
        {
            stiffener.Path.Wire.CoEdges.Clear();
            stiffener.Path.Wire.CoEdges.AddRange(edges.ToArray());
        }
        #endregion

        /// <summary>
        /// Writes the distance expression, reference and direction into a position. Only when a
        /// previous node is given is the position tied to it: the reference object becomes Node and
        /// the type becomes StartPanelNode or EndPanelNode by isStartPosition. With no node, the
        /// existing reference type is kept.
        /// </summary>
        static void ModifyPosition(Position position, LengthParameter distance, bool isStartPosition, EnumDistRef distRef,
            EnumDistRefDirection distRefDirection, UVNode previousNode)
        {
            position.DistanceValue.Expression = distance.Expression;
            position.DistanceReference.Value = distRef;
            position.DistanceReferenceDirection.Value = distRefDirection;
            if (previousNode != null)
            {
                position.ReferenceObject.Value = DistanceReferenceObject.Node;
                position.StructureReference.ReferenceTypeEnum.Value = isStartPosition ? StructureReferenceType.StartPanelNode : StructureReferenceType.EndPanelNode;
                position.StructureReference.ReferenceNode = previousNode;
            }
        }

        /// <summary>
        /// Sets both the start and the end of a stiffener's path to the same distance as one
        /// undoable step; a stiffener whose path is not position-based is ignored without opening a
        /// transaction.
        /// </summary>
        public static void ModifyStiffenerPosition(Stiffener stiffener, LengthParameter distance, EnumDistRef distRef, UVNode previousNode)
        {
            if (!(stiffener.Path is PathPositions path))
            {
                return;
            }
            NauticusHullUndoRedoService.Service.BeginUndoTransaction(new GALDALOR.Commons.ModelCore.UndoDescription(GeometryScriptCommandsBase.GetScriptCommand(nameof(ModifyStiffenerPosition), null, stiffener, distance, distRef, previousNode)));
            try
            {
                // Data flow is suspended while both positions are edited, so dependents are
                // rebuilt once, by the call below, rather than after each edit.
                using (new SuspendDataFlowServiceScope(false, false))
                {
                    ModifyPosition(path.StartPosition, distance, true, distRef, path.StartPosition.DistanceReferenceDirectionValue, previousNode);
                    ModifyPosition(path.EndPosition, distance, false, distRef, path.StartPosition.DistanceReferenceDirectionValue, previousNode);
                }
                // The rebuild sits inside the try, so a failure during it also cancels the whole
                // transaction.
                new List<Stiffener> { stiffener }.BuildTopologyAndUpdateDependencies();
                NauticusHullUndoRedoService.Service.EndUndoTransaction();
            }
            catch (Exception exception)
            {
                // On any failure the transaction is cancelled and a warning is logged; the
                // exception is not rethrown.
                NauticusHullUndoRedoService.Service.CancelUndoTransaction();
                LogService.Warning(Constants.LogServiceModellingCategory, @"Could not update stiffeners: " + exception.Message, exception);
            }
        }

        /// <summary>
        /// Places stiffeners that are sorted along one panel at growing distances: the first at
        /// distanceToPreviousNode, each next one spacingBetween further. With 0.3 and 0.6, three
        /// stiffeners get 0.3, 0.9 and 1.5. An empty list or a single stiffener is left unchanged.
        /// </summary>
        public static void ModifySpacings(List<Stiffener> sortedStiffenersAlongOnePanel, LengthParameter distanceToPreviousNode,
            LengthParameter spacingBetween, EnumDistRef distRef, EnumDistRefDirection distRefDirection, UVNode previousNode)
        {
            if (sortedStiffenersAlongOnePanel.Count <= 1)
            {
                return;
            }
            NauticusHullUndoRedoService.Service.BeginUndoTransaction(new GALDALOR.Commons.ModelCore.UndoDescription(GeometryScriptCommandsBase.GetScriptCommand(nameof(ModifySpacings), null, sortedStiffenersAlongOnePanel.ToArray(),
                distanceToPreviousNode, spacingBetween, distRef, distRefDirection, previousNode)));
            try
            {
                using (new SuspendDataFlowServiceScope(false, false))
                {
                    // A new parameter holds the running distance, so the caller's
                    // distanceToPreviousNode is not incremented.
                    var newDistanceToPreviousNode = new LengthParameter(distanceToPreviousNode.ValueInMeter);
                    foreach (var stiffener in sortedStiffenersAlongOnePanel)
                    {
                        if (stiffener.Path is PathPositions path) {
                            ModifyPosition(path.StartPosition, newDistanceToPreviousNode, true, distRef, distRefDirection, previousNode);
                            ModifyPosition(path.EndPosition, newDistanceToPreviousNode, false, distRef, distRefDirection, previousNode);
                        }
                        // The distance advances for every stiffener, including one without a
                        // position path, so such a stiffener still takes up a spacing slot.
                        newDistanceToPreviousNode.Value += spacingBetween.Value;
                    }
                }
                sortedStiffenersAlongOnePanel.BuildTopologyAndUpdateDependencies();
                NauticusHullUndoRedoService.Service.EndUndoTransaction();
            }
            catch (Exception exception)
            {
                // A failure cancels the transaction and only writes the message to the console.
                NauticusHullUndoRedoService.Service.CancelUndoTransaction();
                Console.WriteLine(@"Could not update parameter: " + exception.Message);
            }
        }

        /// <summary>
        /// Rebuilds the root panel's topology together with the panels that reference these
        /// stiffeners.
        /// </summary>
        static void BuildTopologyAndUpdateDependencies(this List<Stiffener> stiffeners)
        {
            UpdateModel(stiffeners, true);
        }
               
        /// <summary>
        /// Updates dependents without rebuilding the root panel's topology; the root panel is only
        /// notified.
        /// </summary>
        public static void UpdateDependencies(this List<Stiffener> stiffeners)
        {
            UpdateModel(stiffeners, false);
        }

        /// <summary>
        /// The root panel comes from the first stiffener, so the list must not be empty and every
        /// stiffener is treated as lying on that panel; a first stiffener with no panel stops the
        /// update.
        /// </summary>
        static void UpdateModel(List<Stiffener> stiffeners, bool includeRootPanels)
        {
            var rootPanel = stiffeners.First().Panel;
            if(rootPanel == null) return;

            var panelsToUpdate = new List<Panel>();
            if (includeRootPanels)
            {
                panelsToUpdate.Add(rootPanel);
            }
            else
            {
                rootPanel.NotifyUpdatedWithoutBuildingTopology();
            }

            // Adds every other panel of the structural part that owns a stiffener referencing any
            // of the given stiffeners, because their topology depends on them.
            panelsToUpdate.AddRange(rootPanel.StructuralPart.GetPanels().Where(p => p != rootPanel &&
                                                                                     p.GetAllStiffeners().Any(s => s.HasStiffenerReference(stiffeners, false))));

            panelsToUpdate.UpdateTopologies(false,false,false,false,true);

            // After the topologies are rebuilt, each stiffener in the part refreshes its UV nodes
            // that point at the changed stiffeners, with data flow suspended for the loop.
            using (new SuspendDataFlowServiceScope(false, false)) {
                foreach (var p in rootPanel.StructuralPart.GetPanels()) {
                    foreach (var s in p.GetAllStiffeners()) {
                        s.UpdateReferencingUVNodes(stiffeners);
                    }
                }
            }
        }

        /// <summary>
        /// Finds the Y and Z grid lines inside the curve's bounding box. When there is a previous
        /// stiffener, the box is narrowed to the curve part on one side of its start point: the
        /// first split part for Forward, the second for Backward. Returns false when the workspace
        /// has no grid service or the service reports no lines in the box; the lists start empty.
        /// </summary>
        static bool GetFromYZGrid(Stiffener previous, Curve curve, EnumDistRefDirection direction,
            out List<IGridLineConcept> gridLineYList, out List<IGridLineConcept> gridLineZList)
        {
            var girdLineService = ((PluginWorkspace) ServiceContainer.Current
                .Resolve<IWorkspaceService>().CurrentWorkspace).Children.OfType<IYZGridInterface>()
                .FirstOrDefault();
            gridLineYList = new List<IGridLineConcept>();
            gridLineZList = new List<IGridLineConcept>();
            if (girdLineService != null)
            {
                var boundingBox = curve.BoundingBox;
                if (previous != null)
                {
                    // If the previous start point does not split the curve into more than one
                    // part, the full bounding box is kept.
                    var splitCurves = curve.Split(previous.Path.StartPoint);
                    if (splitCurves.Count > 1)
                    {
                        boundingBox = direction == EnumDistRefDirection.Forward ? splitCurves[0].BoundingBox : splitCurves[1].BoundingBox;
                    }
                }
                if (girdLineService.GetGridLinesInsideBox(boundingBox, out gridLineYList, out gridLineZList))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Reports the grid's Y and Z line counts, or zero for both when the workspace has no grid
        /// service.
        /// </summary>
        static void GetGridLinesCount(out int yCount, out int zCount)
        {
            yCount = 0;
            zCount = 0;
            var girdLineService = ((PluginWorkspace) ServiceContainer.Current
                .Resolve<IWorkspaceService>().CurrentWorkspace).Children.OfType<IYZGridInterface>()
                .FirstOrDefault();
            girdLineService?.GetGridLinesCount(out yCount, out zCount);
        }

        /// <summary>
        /// Builds the list of points where grid lines cross the curve, each with its arc length
        /// along the curve, for placing stiffeners on a YZ grid. Returns null when the input is not
        /// in grid mode, and an empty list when no grid lines are found. Y lines are used when the
        /// first path's distance reference is UNDEFINED or GLOBALY, and Z lines when it is
        /// UNDEFINED or GLOBALZ.
        /// </summary>
        static List<YZGridStiffenerIntersection> PrepareYZGridIntersectionList(Stiffener previous, Curve curve, PathPositions firstPath, AddStiffenerInput input) {
            if (!input.IsYZGrid) return null;

            var yzGridIntersectionList = new List<YZGridStiffenerIntersection>();
            if (!GetFromYZGrid(previous, curve, firstPath.StartPosition.DistanceReferenceDirectionValue, out var gridLineYList, out var gridLineZList)) return yzGridIntersectionList;

            if (firstPath.StartPosition.DistanceReference.Value == EnumDistRef.UNDEFINED ||
                firstPath.StartPosition.DistanceReference.Value == EnumDistRef.GLOBALY) {
                foreach (var gridLineY in gridLineYList) {
                    // The grid line's coordinate is taken at parameter 0 and intersected with the
                    // curve as a global Y plane.
                    var yPosition = gridLineY.GetValue(0.0).Value;
                    var intersectionsY = curve.Intersect(EnumIntersectPlane.Y, yPosition);

                    if (intersectionsY.Count > 0) {
                        // Only the first crossing of each grid line is kept, and a crossing
                        // exactly at the previous stiffener's start point is skipped so no
                        // stiffener is placed there twice.
                        var intersection = intersectionsY.FirstOrDefault();
                        var arcLengthY = curve.GetArcLengthAtPoint(intersection.Point3D);
                        if (previous == null || previous.Path.StartPoint != intersection.Point3D) {
                            var intersect = new YZGridStiffenerIntersection();
                            intersect.Distance = arcLengthY;
                            intersect.GridLine = gridLineY;
                            intersect.DistRef = EnumDistRef.GLOBALY;
                            intersect.IntersectionPoint = intersection.Point3D;
                            intersect.GridLineLabel = gridLineY.GetLabel();
                            yzGridIntersectionList.Add(intersect);
                        }
                    }
                }
            }
            if (firstPath.StartPosition.DistanceReference.Value == EnumDistRef.UNDEFINED ||
                firstPath.StartPosition.DistanceReference.Value == EnumDistRef.GLOBALZ) {
                foreach (var gridLineZ in gridLineZList) {
                    // Z grid lines are handled as the Y lines above, but intersected as global Z
                    // planes.
                    var zPosition = gridLineZ.GetValue(0.0).Value;
                    var intersectionsZ = curve.Intersect(EnumIntersectPlane.Z, zPosition);

                    if (intersectionsZ.Count > 0) {
                        var intersection = intersectionsZ.FirstOrDefault();
                        var arcLengthZ = curve.GetArcLengthAtPoint(intersection.Point3D);
                        if (previous == null || previous.Path.StartPoint != intersection.Point3D) {
                            var intersect = new YZGridStiffenerIntersection();
                            intersect.Distance = arcLengthZ;
                            intersect.GridLine = gridLineZ;
                            intersect.DistRef = EnumDistRef.GLOBALZ;
                            intersect.IntersectionPoint = intersection.Point3D;
                            intersect.GridLineLabel = gridLineZ.GetLabel();
                            yzGridIntersectionList.Add(intersect);
                        }
                    }
                }
            }

            // The list is sorted by arc length, ascending for Forward and descending for Backward;
            // for example, 2.0, 0.5 and 1.2 become 0.5, 1.2, 2.0 going forward and 2.0, 1.2, 0.5
            // going backward.
            if (yzGridIntersectionList.Count > 1) {
                //need to reverse sort if backward
                if (firstPath.StartPosition.DistanceReferenceDirectionValue == EnumDistRefDirection.Backward) {
                    yzGridIntersectionList.Sort((entry1, entry2) => entry1.Distance > entry2.Distance ? -1 : 1);
                }
                else {
                    yzGridIntersectionList.Sort((entry1, entry2) => entry1.Distance > entry2.Distance ? 1 : -1);
                }
            }
            return yzGridIntersectionList;
        }
    }
}
