/*
 * Handles editor input that adds a node to the selected scantlings path (a plate seam or a
 * stiffener) at a clicked UV point, and that moves existing UV nodes by dragging. For an added
 * node, the code finds the panels under the point, narrows them to one panel shared with the
 * previous node, and rejects a first segment that overlaps an existing seam or stiffener. It then
 * turns the point into node input data through GetInputData, moves the path onto that panel and
 * adds the point. The first two nodes of a seam or stiffener are recorded while undo/redo is
 * suspended and then turned into one creation action. For moved nodes, the code builds input data
 * for each dragged node, puts rejected nodes back where they were, and applies the other updates
 * in one batch. GetInputData chooses between snapping to an object, binding to a master or slave
 * node, grid snapping and raw coordinates.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.Contracts;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Shapes;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Commands;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Interfaces.Projection2D;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;

using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Helpers;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.Commands;
using GALDALOR.Commons.SurfaceConcepts.GeneralPanels;
using GALDALOR.Commons.SurfaceConcepts.Interfaces;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Interfaces;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;
using GALDALOR.Commons.StructuralModel.Helpers;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.UndoRedo;
using GALDALOR.Commons.StructuralModelConcept.Commands;

using GALDALOR.Nauticus.Commons.PresentationCore.Utils;
using GALDALOR.Nauticus.FrameTable.Plugin.Model;
using GALDALOR.Nauticus.FrameTable.Plugin.Utils;
using GALDALOR.Nauticus.HullGeometry.Figures;
using GALDALOR.Nauticus.HullGeometry.Figures.Helpers;
using GALDALOR.Nauticus.Scantlings.Plugin.Helpers;
using GALDALOR.Nauticus.TransverseBulkhead.Plugin;
using GALDALOR.Nauticus.TransverseBulkhead.Plugin.Model;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ViewModel
{
    using OBBEBEX.One.Graphics;

    public partial class EditorViewViewModel : Observable, IDataFlowTarget, IViewCaseProvider, IProjection2DProvider
    {
        #region Event Handlers



        /// <summary>
        /// Adds a node at (doubleU, doubleV), given in the same units as the nodes' ValueInMeter.
        /// It returns early, after a log entry or a message box, when there is no path, no panel
        /// under the point, no panel shared with the previous node, an overlapping first segment,
        /// or null input data.
        /// </summary>
        private void EditorViewViewModel_ScantlingsPathNodeAdded(double doubleU, double doubleV)
        {
            TransverseBulkheadPart trvBulkhead = _scantlingDraw2DHelper.CurrentStructuralPart as TransverseBulkheadPart;

            GeneralUVPath currentScantlingsPath = GetSelectedScantlingsPath();
            // If the selected path has no Panel yet and the current part is a transverse bulkhead
            // with panels, a new path of the same kind (stiffener or plate seam) is started
            // through _addModeReceiver and replaces the selection.
            if (currentScantlingsPath != null && currentScantlingsPath.Panel == null && trvBulkhead != null &&
                trvBulkhead.TransverseBulkheadPanels.Any())
            {
                using (new InitializationScope(false, false))
                {
                    if (Utilities.PathIsStiffener(currentScantlingsPath, out _))
                        _addModeReceiver?.StartDefiningNewGeneralStiffenerPath(out currentScantlingsPath);
                    else
                        currentScantlingsPath = _addModeReceiver?.StartDefiningANewGeneralPlateSeam();
                }
            }

            if (currentScantlingsPath == null)
            {
                LogService.Error(Constants.LogServiceModellingCategory, "Please select path before adding node.", null,
                    true);
                return;
            }

            var newPoint = new Point(doubleU, doubleV);

            // The candidate panels under the clicked point; an empty list means the point lies
            // outside every panel.
            var feasiblePanelInfos = _drawingManager.GridManager.ResolveFeasiblePanels(newPoint);

            if (feasiblePanelInfos.Count < 1)
            {
                MessageBox.Show("Failed to find a panel at the current position.", "Error defining node", MessageBoxButton.OK, MessageBoxImage.Error);

                return;
            }

            // When the path already has a node, the candidates are narrowed to panels that also
            // contain the last node, so that the new segment stays within one panel.
            if (currentScantlingsPath.GeneralPanel.UVNodes.Count >= 1)
            {
                var p = new Point(currentScantlingsPath.GeneralPanel.UVNodes.Last().UPos.ValueInMeter,
                    currentScantlingsPath.GeneralPanel.UVNodes.Last().VPos.ValueInMeter);
                var feasiblePanelsLast = _drawingManager.GridManager.ResolveFeasiblePanels(p);
                feasiblePanelInfos = GALDALOR.Nauticus.HullGeometry.Figures.Helpers.TrvBulkHelper.MatchFeasiblePanels(feasiblePanelInfos, feasiblePanelsLast);

                if (feasiblePanelInfos.Count >= 1)
                {
                    // Midpoint test, for example last node (0,0) and click (4,2) give middle
                    // (2,1). If exactly one panel holds the middle and it is a candidate, it
                    // becomes the only candidate; if it is not a candidate, all candidates are
                    // dropped. Zero or several panels at the middle leave the candidates
                    // unchanged.
                    Point middle = new Point((newPoint.X + p.X) / 2, (newPoint.Y + p.Y) / 2);

                    var feasiblePanelsMiddle = _drawingManager.GridManager.ResolveFeasiblePanels(middle);
                    if (feasiblePanelsMiddle.Count == 1)
                    {
                        if (feasiblePanelInfos.Contains(feasiblePanelsMiddle[0]))
                        {
                            feasiblePanelInfos = feasiblePanelsMiddle;
                        }
                        else
                        {
                            feasiblePanelInfos.Clear();
                        }
                    }
                   
                }

                if (feasiblePanelInfos.Count < 1)
                {
                    MessageBox.Show("Failed to find a unique panel at the current positions.", "Error defining node", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }


              

                
            }



            // The out values plateSeam and stiffener are used further down for the overlap test
            // and for building the undo action.
            bool isSeam = Utilities.PathIsSeam(currentScantlingsPath, out PlateSeam plateSeam);

            bool isStiffener = Utilities.PathIsStiffener(currentScantlingsPath, out Stiffener stiffener);

            // With exactly one node on the path, the click completes the first segment, which runs
            // from that node's (u, v) to (doubleU, doubleV). That segment is checked against
            // existing seams or stiffeners on the candidate panels.
            if (currentScantlingsPath.GeneralPanel.UVNodes.Count == 1)
            {
                double u = currentScantlingsPath.GeneralPanel.UVNodes.First().UPos.ValueInMeter;
                double v = currentScantlingsPath.GeneralPanel.UVNodes.First().VPos.ValueInMeter;
                if (isSeam &&
                    Utilities.IsPathOverlappingWithExisting(plateSeam, currentScantlingsPath, u, v, doubleU, doubleV,
                        feasiblePanelInfos))
                {
                    MessageBox.Show("Overlap with seam found at the current position.", "Error defining node", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }

                if (isStiffener && Utilities.IsPathOverlappingWithExisting(stiffener, currentScantlingsPath, u, v,
                        doubleU, doubleV, feasiblePanelInfos))
                {
                    MessageBox.Show("Overlap with stiffener found at the current position.", "Error defining node", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
            }

            UVNodeInputData nodeCreationData;
            using (new InitializationScope(false, false))
            {
                // A hit on an existing node makes that node the master, and segments are only
                // snapped to, never split.
                nodeCreationData = GetInputData(newPoint, currentScantlingsPath.GeneralPanel,
                    NodeSnapOptions.SetAsMaster, SegmentSnapOptions.SnapOnly);
            }

            // GetInputData returns null when a node already sits at this spot or when snapping is
            // required and nothing was hit. The node is then not added.
            if (nodeCreationData == null)
                return;

           

            using (new InitializationScope(false, false))
            {
                // The path is placed on the first remaining candidate, cast to Panel. At this
                // point at least one candidate remains.
                FindBestPanelForGeneralUVPathHelper.MoveGeneralUVPath(currentScantlingsPath,
                    feasiblePanelInfos.FirstOrDefault() as Panel);
            }

            // Undo recording is suspended before the first node, so the actions for the first two
            // clicks are gathered. When the second node arrives, they are closed into a single
            // creation action.
            if (currentScantlingsPath.GeneralPanel.UVNodes.Count == 0)
                NauticusHullUndoRedoService.BeginUnsafeSuspend();

            if (currentScantlingsPath.GeneralPanel.UVNodes.Count < 2)
            {
                using (new InitializationScope(false, false))
                {
                    StructuralModelCommands.AddPointToGeneralUVPath(currentScantlingsPath, nodeCreationData);
                }

                if (currentScantlingsPath.GeneralPanel.UVNodes.Count == 2)
                {
                    if (isSeam)
                    {
                        // For a seam, the gathered actions become part of one "Create seam by two
                        // clicks" action that is built from the seam's definition script.
                        NauticusHullUndoRedoService.EndUnsafeSuspend(out IEnumerable<UndoRedoActionBase> unsafeUndoRedoActions);

                        NewPlateSeamInstanceUndoRedoAction.CreateAndAdd(plateSeam,
                            ScantlingsScriptCommands.GetDefinitionScript(plateSeam), "Create seam by two clicks",
                            unsafeUndoRedoActions);
                    }
                    else if (isStiffener)
                    {
                        NauticusHullUndoRedoService.EndUnsafeSuspend(out IEnumerable<UndoRedoActionBase> unsafeUndoRedoActions);
                        // For a stiffener, a creation action is built from the stiffener's
                        // definition script.
                        CreateStiffenersUndoRedoAction.Create(stiffener,
                            stiffener.GetDefinitionScript());
                    }
                }
            }
            else
                StructuralModelCommands.AddPointToGeneralUVPath(currentScantlingsPath, nodeCreationData);

            // The path's panel is selected, and the current structural part is then announced as
            // changed in modelling mode.
            Workspace.PublishSelectionChanged(currentScantlingsPath.GeneralPanel, this);
            PluginWorkspace.PublishModelChangedMessage(_scantlingDraw2DHelper.CurrentStructuralPart,
                ModelChangeMode.Modelling);
        }

        /// <summary>
        /// Applies dragged graphics nodes to their model nodes. A node whose input data is null (it
        /// coincides with another node, or it needed a snap that was not found) has its graphic
        /// reset to the model position. The others are updated together inside a suspended data
        /// flow scope.
        /// </summary>
        private void EditorViewViewModel_NodesMoved(IEnumerable<GrUVNode> grNodes, bool releaseMasterSlaveConnection)
        {
            MouseCursor.SetBusyState();

            List<UVNode> movedNodes = new List<UVNode>();

            using (new SuspendDataFlowServiceScope(false, false))
            {
                var uvNodeUpdaters = new List<UVNodeUpdater>();
                try
                {
                    foreach (GrUVNode grNode in grNodes)
                    {
                        if (grNode.Node != null)
                        {
                            UVNode node = grNode.Node;
                            UVNodeInputData inputData = GetInputData(node, grNode, node.ParentPanel,
                                NodeSnapOptions.SetAsMaster,
                                SegmentSnapOptions.SnapOnly);
                            if (inputData == null)
                            {
                                // The graphic is put back to the stored model coordinates, so that
                                // the view matches the unchanged model.
                                grNode.X = node.UPos.ValueInMeter;
                                grNode.Y = node.VPos.ValueInMeter;
                                grNode.Update();
                            }
                            else
                            {
                                inputData.ReleaseMasterSlaveConnection = releaseMasterSlaveConnection;
                                uvNodeUpdaters.Add(new UVNodeUpdater(node, inputData));

                                movedNodes.Add(node);
                            }
                        }
                    }

                    // All updaters are applied in one call after every node has been checked, so
                    // no node moves unless all inputs were built.
                    UVNodeUpdater.Update(uvNodeUpdaters);
                } catch (Exception ex)
                {
                    // On failure the message goes to the console, and the handler returns without
                    // publishing a model change.
                    Console.WriteLine("Could not move node: " + ex.Message);
                    return;
                }

               

               
            }

           
            // The message refers to the geometry part of the first moved node, which is null when
            // no node moved.
            var commonParent = movedNodes.FirstOrDefault()?.GeometryPart;

            // The mode is Modelling if any moved node lies under a Panel, and ModelSelecting
            // otherwise.
            var messageMode = movedNodes.Any(n => n.GetAncestor<Panel>() != null)
                ? ModelChangeMode.Modelling
                : ModelChangeMode.ModelSelecting;

            PluginWorkspace.PublishModelChangedMessage(commonParent, messageMode);
        }

        #endregion

        #region Class Implementation




        /// <summary>
        /// Wraps a clicked point in a temporary model node and a graphics node, so that a new point
        /// goes through the same checks as a dragged node.
        /// </summary>
        private UVNodeInputData GetInputData(Point coordinates, GeneralPanel generalPanel,
            NodeSnapOptions nodeSnapOption,
            SegmentSnapOptions segmentSnapOption)
        {
            UVNode uvNode = CreateTempNode(coordinates.X, coordinates.Y);

            GrUVNode grUvnode = new GrUVNode(uvNode)
            {
                Coordinates = coordinates
            };

            return GetInputData(uvNode, grUvnode, generalPanel, nodeSnapOption, segmentSnapOption);
        }

        /// <summary>
        /// Checks in this order. A coinciding node gives null with a message. A segment snap on a
        /// Bezier stiffener gives snap data at once, before node snapping. A node snap gives master
        /// or slave data. Any other segment snap gives snap data. A panel that requires snapping
        /// gives null. Otherwise coordinate data is returned.
        /// </summary>
        private UVNodeInputData GetInputData(UVNode modelNode, GrUVNode graphicsNode, GeneralPanel generalPanel,
            NodeSnapOptions nodeSnapOption, SegmentSnapOptions segmentSnapOption)
        {
            if (IsEqualToOtherNodeOnPanel(modelNode, graphicsNode, generalPanel))
            {
                ShowNodeModellingMessageBox.EqualNodeOnSamePanelExists();
                return null;
            }


            IObjectSnappableTo snapObjectU = null;
            IObjectSnappableTo snapObjectV = null;

            NodeSnapResult segmentSnap = segmentSnapOption == SegmentSnapOptions.SnapOnly
                ? CheckSnapToObject(graphicsNode, generalPanel, out snapObjectU, out snapObjectV)
                : null;

            // A circular dependency reported by either snap check is remembered and shown once,
            // but only if no earlier return happens.
            bool circleDependencyDetected = segmentSnap?.IsFoundAndErrorIsCircularDependency() == true;

            // Resolve coordinate on Bezier is currently not supported.
            // Current implementation will always create new nodes on Bezier.


            if (segmentSnap is { } &&
                segmentSnap.IsSnap() &&
                (snapObjectU is Stiffener stiffenerU && stiffenerU.Type == StiffenerType.Bezier ||
                  snapObjectV is Stiffener stiffenerV && stiffenerV.Type == StiffenerType.Bezier))
            {
                return new UVNodeSnapData(GetUCoordinate(graphicsNode.X),
                    graphicsNode.Y.ToString(CultureInfo.InvariantCulture) + "m", snapObjectU, snapObjectV);
            }

            // Node snapping is only tried for SetAsMaster. Otherwise nodeSnap stays null and the
            // code falls through to the segment and coordinate cases.
            NodeSnapResult nodeSnap = nodeSnapOption == NodeSnapOptions.SetAsMaster
                ? CheckSnapToNode(graphicsNode, generalPanel)
                : null;

            if (nodeSnap != null)
            {
                if (nodeSnap.IsFoundAndErrorIsCircularDependency())
                    circleDependencyDetected = true;

                // A found master node goes in the first argument and a slave node in the second;
                // the other argument is null.
                if (nodeSnap.IsMaster(out UVNode masterNode))
                    return new UVNodeMasterNodeData(masterNode,
                        null);
                if (nodeSnap.IsSlave(out UVNode slaveNode))
                    return new UVNodeMasterNodeData(null,
                        slaveNode);
            }

            if (circleDependencyDetected)
                ShowNodeModellingMessageBox.CircularDependencyDetected();

            if (segmentSnap is { } && segmentSnap.IsSnap())
            {
                return new UVNodeSnapData(GetUCoordinate(graphicsNode.X),
                    graphicsNode.Y.ToString(CultureInfo.InvariantCulture) + "m", snapObjectU, snapObjectV);
            }

            // If the panel requires nodes to be snapped to an object and no snap was found, the
            // input is rejected with null.
            if (generalPanel.RequireSnappingNodeToObject())
                return null;

            // Only when neither snap gave a usable result is grid snapping tried. InsertCommonNode
            // adds a Bezier line adjustment, and any coordinate string left empty falls back to
            // the raw graphics position.
            if (nodeSnap == null || nodeSnap.IsInvalid())
            {
                if (segmentSnap == null || segmentSnap.IsInvalid())
                {
                    string uCoord = string.Empty, vCoord = string.Empty;
                    CheckSnapToGrid(graphicsNode.X, graphicsNode.Y, ref uCoord, ref vCoord);

                    if (segmentSnapOption == SegmentSnapOptions.InsertCommonNode)
                    {
                        CheckSnapToLine_BezierAdjustment(graphicsNode.X, graphicsNode.Y,
                            ref uCoord, ref vCoord);
                    }

                    // V is written as invariant text followed by "m", for example 3.25 gives
                    // "3.25m". U comes from GetUCoordinate.
                    return new UVNodeCoordinateInputData(string.IsNullOrEmpty(uCoord) ? GetUCoordinate(graphicsNode.X) : uCoord,
                        string.IsNullOrEmpty(vCoord) ?
                            graphicsNode.Y.ToString(CultureInfo.InvariantCulture) + "m" : vCoord, false);
                }

                else
                    segmentSnap.IsFoundAndError();

                // A segment snap with an error leads to raw coordinates, without grid snapping.
                return new UVNodeCoordinateInputData(
                    GetUCoordinate(graphicsNode.X),
                    graphicsNode.Y.ToString(CultureInfo.InvariantCulture) + "m", false);
            }

            return new UVNodeCoordinateInputData(
                GetUCoordinate(graphicsNode.X),
                graphicsNode.Y.ToString(CultureInfo.InvariantCulture) + "m", false);
        }

        /// <summary>
        /// Formats a U value. If the current projection's U axis is the Y coordinate and the
        /// workspace has a frame table, the value times 1000 (12.5 gives 12500) is looked up as a
        /// frame number and written as a frame expression. Otherwise invariant text with " m" is
        /// used, for example "12.5 m".
        /// </summary>
        private string GetUCoordinate(double uValueInMeter)
        {
            EnumCoordinate coordAxis = default;
            var currentProjection = GetCurrentProjection(out bool isCombined);
            if (currentProjection != null && currentProjection.TryGetCoordinateAxisU(out coordAxis))
            {
                if (coordAxis == EnumCoordinate.Y)
                {
                    var frameTable = (PluginWorkspace.CurrentInstance()).Children
                        .OfType<GALDALOR.Nauticus.FrameTable.Plugin.Model.FrameTable>().FirstOrDefault();

                    if (frameTable is { })
                    {
                        var frameNo = frameTable.GetFrameNoAtPos(uValueInMeter * 1_000);
                        return FrameUtils.FrameToFrameExpression(frameNo);
                    }

                }
            }
            return uValueInMeter.ToString(CultureInfo.InvariantCulture) + " m";
        }

        /// <summary>
        /// True if a node on the panel other than modelNode lies within snap tolerance of the
        /// graphics position. Squared distances are compared, which avoids a square root. Any null
        /// argument gives false.
        /// </summary>
        private static bool IsEqualToOtherNodeOnPanel(UVNode modelNode, GrUVNode graphicsNode,
            GeneralPanel generalPanel)
        {
            if (modelNode == null || graphicsNode == null || generalPanel == null)
                return false;

            foreach (var item in
                     generalPanel.UVNodes.Where(c => c != modelNode))
            {
                Point2D a = new Point2D(item.X, item.Y);
                Point2D b = new Point2D(graphicsNode.X, graphicsNode.Y);

                if (a.DistanceToSquared(b) < Tolerance.SnapSquared)
                {
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Builds a standalone node holding only U and V, used as a probe for the snap and equality
        /// checks.
        /// </summary>
        private UVNode CreateTempNode(double u, double v)
        {
            using (new InitializationScope(true, false))
            {
                return new UVNode
                {
                    UPos =
                    {
                        ValueInMeter = u
                    },
                    VPos =
                    {
                        ValueInMeter = v
                    }
                };
            }
        }

        /// <summary>
        /// Finds the panel for the selection in this order: a selected GeneralPanel, then the first
        /// panel of a 3D panel base, then the path panel of a selected stiffener, then the common
        /// parent of the selected segments, then a stiffener found in the selection. It returns
        /// null if none of these applies.
        /// </summary>
        private GeneralPanel GetSelectedGeneralPanel()
        {
            if (_geometryDraw2DHelper.CurrentSelectedGeometryObject is GeneralPanel panel)
                return panel;

            if (_geometryDraw2DHelper.CurrentSelectedGeometryObject is GeneralPanel3DBase general3DBase &&
                general3DBase.GeneralPanels.Count > 0)
            {
                return general3DBase.GeneralPanels[0];
            }

            Stiffener stiffener = _scantlingDraw2DHelper.CurrentSelectedScObject as Stiffener;
            if (stiffener is { } && stiffener.Path is GeneralUVPath uvPath)
            {
                return uvPath.GeneralPanel;
            }

            List<UVSegment> uvSegment = SelectionHelper.GetObjectsOfTypeInSelection<UVSegment>(
                this._geometryDraw2DHelper.CurrentSelectedGeometryObject);
            // A segment selection counts only if every segment has the same parent panel as the
            // first one; mixed parents skip this step.
            if (uvSegment != null && uvSegment.Count > 0 && uvSegment.All(s => s.ParentPanel == uvSegment[0].ParentPanel))
                return uvSegment[0].ParentPanel;

            Stiffener stiffenerS = SelectionHelper.GetObjectOfTypeInSelection<Stiffener>(
                this._scantlingDraw2DHelper.CurrentSelectedScObject);
            if (stiffenerS is { } && stiffenerS.Path is GeneralUVPath generalUvPath)
            {
                return generalUvPath.GeneralPanel;
            }

            return null;
        }

        /// <summary>
        /// Prefers the GeneralUVPath that owns the selected panel and falls back to a selected
        /// scantlings object that is itself a path. The result may be null.
        /// </summary>
        private GeneralUVPath GetSelectedScantlingsPath()
        {
            GeneralPanel generalPanel = GetSelectedGeneralPanel();

            if (generalPanel?.GetParent() is GeneralUVPath p)
                return p;
            else
                return _scantlingDraw2DHelper.CurrentSelectedScObject as GeneralUVPath;
        }


        /// <summary>
        /// Asks the grid manager for an object under the node, and the flag u tells which axis it
        /// snaps on. Not found is returned when there is no model node or no object is hit.
        /// </summary>
        private NodeSnapResult CheckSnapToObject(GrUVNode grUVNode, GeneralPanel parentGeneralPanel,
        out IObjectSnappableTo snapObjectU,
        out IObjectSnappableTo snapObjectV)
        {
            snapObjectU = null;
            snapObjectV = null;

            if (grUVNode.Node == null)
                return NodeSnapResult.CreateNotFound();

            if (!this._drawingManager.GridManager.ResolveSnapObject(grUVNode, parentGeneralPanel, out IObjectSnappableTo snapObject, out bool u))
                return NodeSnapResult.CreateNotFound();

            // Snapping is an error when the panel has no snappable ancestor, or when the panel can
            // decide for this node and its ancestor cannot snap to the object. It is only reported
            // as not found if a slave of the node already belongs to that object.
            if (parentGeneralPanel.SnappableAncestor == null ||
                (parentGeneralPanel.CanDecideSnappingToNode(grUVNode.Node) &&
                 !parentGeneralPanel.SnappableAncestor.CanSnapTo(snapObject)))
            {
                if (grUVNode.Node.GetSlaves().Any(s => s.SnappableAncestor == snapObject))
                    return NodeSnapResult.CreateNotFound();
                else
                    return NodeSnapResult.CreateError(true);
            }

            // An object whose scantlings panel is the panel that holds this node is not snapped
            // to.
            if (snapObject is SurfaceConceptBase scBase)
            {
                Panel panel = parentGeneralPanel.GetAncestor<Panel>();
                if (panel != null && scBase.GetScantlingsPanel() == panel)
                    return NodeSnapResult.CreateNotFound();
            }

            // Only one out object is set, on the axis the grid manager reported; the other stays
            // null.
            if (u)
                snapObjectU = snapObject;
            else
                snapObjectV = snapObject;

            return NodeSnapResult.CreateFoundSnap();
        }


        #endregion
    }
}
