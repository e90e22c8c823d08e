/*
 * Routes clicks and selections from the 2D scantlings editor to the active command receiver, and
 * switches the drawing between add, choose and copy modes. The selection and item-added handlers
 * pass work on to `_addModeReceiver` (and `_editPositionReceiver` for nodes). Before they do, they
 * may replace raw click coordinates with grid-snapped strings. Coordinates are handed over as
 * invariant-culture text ending in "m", and handlers that change the model run inside a
 * `SuspendDataFlowServiceScope`. `EnableAddMode` and `EnableChooseMode` store the receiver first,
 * then turn on one mode through a `Set*` toggle that calls `ResetAddModes` and installs a drawing
 * behavior. `DisableAddMode` undoes all of this and drops the receiver.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Media;
using System.Windows;
using DynamicGeometry;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils;
using log4net;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Nauticus.Scantlings.Plugin.Helpers;
using GALDALOR.Nauticus.Scantlings.Plugin.Views;
using GALDALOR.Nauticus.HullGeometry.Figures;
using GALDALOR.Obrezo.HullGeometry.Figures;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Interfaces;
using GALDALOR.Nauticus.CrossSection.Plugin;
using GALDALOR.Commons.DataFlow;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ViewModel
{
    public partial class EditorViewViewModel : Observable, IDataFlowTarget, IViewCaseProvider, IProjection2DProvider
    {
        #region member methods

        /// <summary>
        /// When the snapped figure is a Bezier segment and only one of u and v is filled in, fills
        /// in the other from where the segment's parent panel crosses a plane at the known snap
        /// coordinate. Example: u is empty, vSnapCoord is 2.5, and the first crossing has Y 1.2, so
        /// u becomes "1.2m". If both are empty, only u is computed, from vSnapCoord. Any other
        /// figure leaves u and v unchanged.
        /// </summary>
        private void CheckSnapToLine_BezierAdjustment(double uSnapCoord, double vSnapCoord, ref string u, ref string v)
        {
            GrUVSegmentBezier bezier = _drawingManager.SnappedFigure as GrUVSegmentBezier;
            if (bezier != null)
            {
                // Both values already given, so there is nothing to derive.
                if (!string.IsNullOrWhiteSpace(u) && !string.IsNullOrWhiteSpace(v))
                {
                    return;
                }

                GrUVSegmentBezier gr = bezier;
                if (string.IsNullOrWhiteSpace(u))
                {
                    // `FirstOrDefault` yields null when the constant-V plane does not cross the
                    // panel; u then stays empty.
                    var intersection = gr.ParentPanel.IntersectPlane(
                        EnumIntersectPlane.V, vSnapCoord).FirstOrDefault();
                    if (intersection != null)
                    {
                        // Invariant culture keeps "." as the decimal separator whatever the user's
                        // locale, so the string parses the same way downstream.
                        u = intersection.Item2.Y.ToString(CultureInfo.InvariantCulture) + "m";
                        return;
                    }
                }
                else
                {
                    var intersection = gr.ParentPanel.IntersectPlane(
                        EnumIntersectPlane.U, uSnapCoord).FirstOrDefault();
                    if (intersection != null)
                    {
                        v = intersection.Item2.Y.ToString(CultureInfo.InvariantCulture) + "m";
                    }
                }
            }
        }

        /// <summary>
        /// Decides how a node being placed relates to nearby snap candidates. It returns null when
        /// point snapping is off, the node is null, there are no candidates, or the node has no
        /// model node. The first candidate the panel accepts as master gives `FoundMaster`, and the
        /// first one that can swap roles gives `FoundSlave`. Otherwise it gives an error when the
        /// first menu-worthy candidate is not connected to the node, else `NotFound`.
        /// </summary>
        private NodeSnapResult CheckSnapToNode(GrUVNode grUVNode, GeneralPanel generalPanel)
        {
            if (grUVNode == null || !DynamicGeometry.Settings.Instance.EnableSnapToPoint)
            {
                return null;
            }

            var grMasterCandidates = _drawingManager.GridManager.ResolveSnapNode(grUVNode);

            if (grMasterCandidates == null)
            {
                return null;
            }

            // Checked only after `ResolveSnapNode`, so candidate resolution still runs for a
            // graphic node with no model node.
            if (grUVNode.Node == null)
            {
                return null;
            }

            List<UVNode> nodes = new List<UVNode>();
            // Out value of `CanSetMasterNode`, overwritten for each candidate; it says whether a
            // refused candidate is still worth offering.
            bool createMenu;
            foreach (GrUVNode grMasterCandidate in grMasterCandidates)
            {
                if (grMasterCandidate.Node == null)
                {
                    continue;
                }

                if (generalPanel.CanSetMasterNode(
                    grMasterCandidate.Node, grUVNode.Node, out createMenu))
                {
                    return NodeSnapResult.CreateFoundMaster(grMasterCandidate.Node);
                }

                // Candidates the panel neither accepts nor offers are skipped, so they never count
                // toward the error case below.
                if (!createMenu)
                {
                    continue;
                }

                if (GeneralUVPath.CanSwapMasterSlave(
                    grMasterCandidate.Node, grUVNode.Node))
                {
                    return NodeSnapResult.CreateFoundSlave(grMasterCandidate.Node);
                }

                nodes.Add(grMasterCandidate.Node);
            }

            // Only the first collected candidate is tested for connection; later ones do not
            // affect the result.
            if (nodes.Count > 0 && !IsNodeConnectedToSnapNode(grUVNode.Node, nodes[0]))
            {
                return NodeSnapResult.CreateError(true);
            }

            return NodeSnapResult.CreateNotFound();
        }


        /// <summary>
        /// Counts the nodes as connected when either is the other's master, or when the current
        /// node's snap panel is the snap node's 3D parent panel.
        /// </summary>
        private bool IsNodeConnectedToSnapNode(UVNode currentNode, UVNode snapNode)
        {
            return currentNode.MasterNode.Value == snapNode || 
                   snapNode.MasterNode.Value == currentNode || 
                   currentNode.GetSnapPanel() == snapNode.ParentPanel3D;
        }

        /// <summary>
        /// With grid snapping enabled and either grid axis snapped, replaces both u and v with the
        /// grid-list values for the snap coordinates; otherwise leaves both untouched.
        /// </summary>
        private void CheckSnapToGrid(double uSnapCoord, double vSnapCoord,
            ref string u, ref string v)
        {
            if (DynamicGeometry.Settings.Instance.EnableSnapToGrid)
            {
                if (DrawingHost.DrawingControl.Drawing.CoordinateGrid.GridLines.IsSnappedX
                    || DrawingHost.DrawingControl.Drawing.CoordinateGrid.GridLines.IsSnappedY)
                {
                    u = _drawingManager.GridManager.GetNodeSnapFromUList(uSnapCoord);
                    v = _drawingManager.GridManager.GetNodeSnapFromVList(vSnapCoord);
                }
            }
        }

        private void EditorViewViewModel_ObjectSelected(string scriptableName)
        {
            // Does nothing when no add-mode receiver is active.
            _addModeReceiver?.UpdateSelectedObjectFrom2DViewClick(scriptableName);
        }

        private void EditorViewViewModel_UvNodeSelected(Panel panel, UVNode node, string index)
        {
            // Both receivers are notified, and either may be null; the edit-position receiver is
            // set through `SetChooseNode(EditStiffenerPositionViewModel, bool?)`.
            _addModeReceiver?.UpdateSelectedNode(panel, node, index);
            _editPositionReceiver?.UpdateSelectedNode(panel, node, index);
        }

        private void EditorViewViewModel_StiffenerSelected(Stiffener stiffener)
        {
            _addModeReceiver?.UpdateSelectedStiffener(stiffener);
        }

        /// <summary>
        /// In `OffsetsForLowerLeftCorner` mode, replaces a clicked graphic wrapper with the model
        /// object behind it: a stiffener, plate, seam or parent surface. Unrecognised types, and
        /// every other mode, publish the clicked object as it is. The message always uses
        /// `SelectObjectByClick`.
        /// </summary>
        private void EditorViewViewModel_CoordinateObjectSelected(string gridLine, object gridObject, GALDALOR.Commons.Plugin.Messages.GridPickerMode gridPickerMode)
        {
            if (gridPickerMode == GALDALOR.Commons.Plugin.Messages.GridPickerMode.OffsetsForLowerLeftCorner)
            {
                // Despite its name, this holds any unwrapped model object, including plates, seams
                // and surfaces.
                object stiffener = null;
                if (gridObject is GrStiffener2D gr)
                {
                    stiffener = gr.Stiffener.Stiffener;
                }
                else if (gridObject is GrTrvStiffener trv)
                {
                    stiffener = trv.Stiffener.Stiffener;
                }
                else if (gridObject is GrTrvPlateStiffener grTrvStiffener)
                {
                    stiffener = grTrvStiffener.TrvPlateStiffener.Stiffener;
                }
                else if (gridObject is GrTrvPlate trvPlate)
                {
                    stiffener = trvPlate.TrvPlate.Plate;
                }
                else if (gridObject is GrPlateProfile profile)
                {
                    stiffener = profile.Plate;
                }
                else if (gridObject is GrPlateSeam grPlateSeam)
                {
                    stiffener = grPlateSeam.TrvPlateSeam2DIntersect.Seam;
                }
                else if (gridObject is GrTrvSurface grTrvSurface)
                {
                    stiffener = grTrvSurface.TrvSurface.ParentSurface;
                }

                // Keeps the original grid object when no wrapper type matched.
                if (stiffener != null)
                {
                    gridObject = stiffener;
                }
            }

            _eventAggregator.Publish(new GALDALOR.Commons.Plugin.Messages.CoordinatePickerModeChanged
            {
                Sender = this,
                Mode = gridPickerMode,
                ObjectMode = GALDALOR.Commons.Plugin.Messages.ObjectPickerMode.SelectObjectByClick,
                Selected = gridLine,
                SelectedObject = gridObject
            });
        }

        /// <summary>
        /// Dispatches on the add mode; modes other than plate, stiffener and general plate are
        /// ignored here.
        /// </summary>
        private void EditorViewViewModel_ScantlingsItemAdded(
            ScantlingsAddMode mode, ClickData data, Panel panel)
        {
            if (mode == ScantlingsAddMode.AddPlate)
            {
                AddStrakeByClick(panel, data);
            }
            else if (mode == ScantlingsAddMode.AddStiffener)
            {
                AddStiffenerByClick(panel, data);
            }
            else if (mode == ScantlingsAddMode.AddGeneralPlate)
            {
                AddGeneralPlateByClick(data);
            }
        }

        /// <summary>
        /// Forwards a transverse-stiffener click to the receiver. X is passed raw, while Y and Z (u
        /// and v) are grid-snapped when snapping applies. Example: with no snap and Y of 3.25, the
        /// u argument is "3.25m". The returned input state decides the pick cursor.
        /// </summary>
        private void EditorViewViewModel_TrvStiffenerOnSelected(ClickData data, GrUVNode node, GrStiffener2D stiffener, IFigure panel)
        {
            using (new GALDALOR.Commons.Plugin.Service.Model.SuspendDataFlowServiceScope())
            {
                if (_addModeReceiver == null)
                {
                    // Returning inside the `using` still disposes the data-flow suspension scope.
                    return;
                }

                string u = string.Empty;
                string v = string.Empty;
                if (DynamicGeometry.Settings.Instance.EnableSnapToGrid)
                {
                    if (DrawingHost.DrawingControl.Drawing.CoordinateGrid.GridLines.IsSnappedX
                        || DrawingHost.DrawingControl.Drawing.CoordinateGrid.GridLines.IsSnappedY)
                    {
                        u = _drawingManager.GridManager.GetNodeSnapFromUList(data.Y);
                        v = _drawingManager.GridManager.GetNodeSnapFromVList(data.Z);
                    }
                }

                // An empty snap result falls back to the raw coordinate, so the receiver always
                // gets a value with a unit.
                InputState input = _addModeReceiver.UpdateTrvStiffenerClick(panel, stiffener, node,
                    data.X.ToString(CultureInfo.InvariantCulture) + "m",
                    !string.IsNullOrEmpty(u) ? u : data.Y.ToString(CultureInfo.InvariantCulture) + "m",
                    !string.IsNullOrEmpty(v) ? v : data.Z.ToString(CultureInfo.InvariantCulture) + "m");

                // Any other input state leaves the cursor as it is.
                if (input == InputState.InputFirstPoint)
                {
                    ChangeCursor(CursorMode.TrvStiffenerPick1);
                }

                if (input == InputState.InputSecondPoint)
                {
                    ChangeCursor(CursorMode.TrvStiffenerPick2);
                }
            }
        }

        private void EditorViewViewModel_AddDetailedCutOutOnSelected(ClickData data, Panel panel)
        {
            // Assumes a receiver is set, since there is no null check here; this mode uses the
            // click's U and V rather than X, Y and Z.
            _addModeReceiver.AddDetailedCutOut.SetSelection(panel, data.U, data.V);
        }

        private void EditorViewViewModel_CopyTrvStiffenerOnSelected(ClickData point, GrUVNode grNode, IFigure anyOtherFigure, bool resolve)
        {
            using (new GALDALOR.Commons.Plugin.Service.Model.SuspendDataFlowServiceScope())
            {
                if (_addModeReceiver == null)
                {
                    return;
                }

                if (DynamicGeometry.Settings.Instance.EnableSnapToGrid)
                {
                    if (DrawingHost.DrawingControl.Drawing.CoordinateGrid.GridLines.IsSnappedX ||
                        DrawingHost.DrawingControl.Drawing.CoordinateGrid.GridLines.IsSnappedY)
                    {
                        _drawingManager.GridManager.GetNodeSnapFromUList(point.Y);
                        _drawingManager.GridManager.GetNodeSnapFromVList(point.Z);
                    }
                }

                // The click point goes to the copy view model unchanged, and the returned state
                // drives the cursor as in the transverse-stiffener handler.
                InputState input = _addModeReceiver.CopyTrvStiffenerViewModel.SetSelection(point, grNode, anyOtherFigure, resolve);

                if (input == InputState.InputFirstPoint)
                {
                    ChangeCursor(CursorMode.TrvStiffenerPick1);
                }

                if (input == InputState.InputSecondPoint)
                {
                    ChangeCursor(CursorMode.TrvStiffenerPick2);
                }
            }
        }

        private void EditorViewViewModel_CopyTrvStiffenerOnMoving(ClickData point, GrUVNode grNode, IFigure anyOtherFigure)
        {
            using (new GALDALOR.Commons.Plugin.Service.Model.SuspendDataFlowServiceScope())
            {
                if (_addModeReceiver == null)
                {
                    return;
                }

                // Forwards the hover position so the copy view model can follow the mouse between
                // picks.
                _addModeReceiver.CopyTrvStiffenerViewModel.SetMoving(point, grNode);
            }
        }

        private void EditorViewViewModel_GirderStringerAdded(ClickData data,
            SurfaceConceptBase intersectionPanel, UVSegment intersectingSegment)
        {
            AddGirderStringerByClick(intersectionPanel, intersectingSegment, data);
        }

        private void AddStrakeByClick(Panel panel, GALDALOR.Commons.StructuralModel.ClickData data)
        {
            using (new GALDALOR.Commons.Plugin.Service.Model.SuspendDataFlowServiceScope())
            {
                // Strakes are added only on panels whose structural part is a cross-section part;
                // a null panel also returns early.
                if (!(panel?.StructuralPart is CrossSection.Plugin.Model.CrossSectionPart))
                {
                    return;
                }

                string u = string.Empty;
                string v = string.Empty;
                // Either axis being snapped replaces both u and v, while an empty snap string
                // still falls back to the raw value below.
                if (DynamicGeometry.Settings.Instance.EnableSnapToGrid)
                {
                    if (DrawingHost.DrawingControl.Drawing.CoordinateGrid.GridLines.IsSnappedX
                        || DrawingHost.DrawingControl.Drawing.CoordinateGrid.GridLines.IsSnappedY)
                    {
                        u = _drawingManager.GridManager.GetNodeSnapFromUList(data.Y);
                        v = _drawingManager.GridManager.GetNodeSnapFromVList(data.Z);
                    }
                }

                _addModeReceiver?.UpdateClick(panel, data,
                    data.X.ToString(CultureInfo.InvariantCulture) + "m",
                    !string.IsNullOrEmpty(u) ? u : data.Y.ToString(CultureInfo.InvariantCulture) + "m",
                    !string.IsNullOrEmpty(v) ? v : data.Z.ToString(CultureInfo.InvariantCulture) + "m");
            }
        }

        private void AddGeneralPlateByClick(GALDALOR.Commons.StructuralModel.ClickData data)
        {
            using (new GALDALOR.Commons.Plugin.Service.Model.SuspendDataFlowServiceScope())
            {
                // General plates take the click data as it is, without grid snapping or coordinate
                // strings.
                _addModeReceiver?.UpdateClick(data);
            }
        }

        /// <summary>
        /// Snaps each axis separately: X grid lines give u from Y when a global Y distance
        /// reference is allowed, and Y grid lines give v from Z. When only one axis is snapped,
        /// `DistRef` is forced to match it. Example: X is snapped, Y is not, and the global Y
        /// reference is allowed, so u is snapped and `DistRef` becomes `GlobalYGap`. With both axes
        /// snapped, `DistRef` is kept.
        /// </summary>
        public void AddStiffenerByClick(Panel panel, GALDALOR.Commons.StructuralModel.ClickData data)
        {
            using (new GALDALOR.Commons.Plugin.Service.Model.SuspendDataFlowServiceScope())
            {
                string u = string.Empty;
                string v = string.Empty;

                if (DynamicGeometry.Settings.Instance.EnableSnapToGrid
                    && DrawingHost.DrawingControl.Drawing.CoordinateGrid.GridLines.IsSnappedX
                    && data.CanUseGlobalYDistRef)
                {
                    u = _drawingManager.GridManager.GetNodeSnapFromUList(data.Y);

                    if (data.DistRef != EnumDistRef.GlobalYGap)
                    {
                        if (!DrawingHost.DrawingControl.Drawing.CoordinateGrid.GridLines.IsSnappedY)
                        {
                            // `DistRef` is set on data before it is passed to `UpdateClick`, so
                            // the receiver sees the snapped reference.
                            data.DistRef = EnumDistRef.GlobalYGap;
                        }
                    }
                }

                if (DynamicGeometry.Settings.Instance.EnableSnapToGrid
                    && DrawingHost.DrawingControl.Drawing.CoordinateGrid.GridLines.IsSnappedY
                    && data.CanUseGlobalZDistRef)
                {
                    v = _drawingManager.GridManager.GetNodeSnapFromVList(data.Z);

                    if (data.DistRef != EnumDistRef.GlobalZGap)
                    {
                        if (!DrawingHost.DrawingControl.Drawing.CoordinateGrid.GridLines.IsSnappedX)
                        {
                            data.DistRef = EnumDistRef.GlobalZGap;
                        }
                    }
                }

                _addModeReceiver?.UpdateClick(panel, data,
                    data.X.ToString(CultureInfo.InvariantCulture) + "m",
                    !string.IsNullOrEmpty(u) ? u : data.Y.ToString(CultureInfo.InvariantCulture) + "m",
                    !string.IsNullOrEmpty(v) ? v : data.Z.ToString(CultureInfo.InvariantCulture) + "m");
            }
        }

        /// <summary>
        /// Snaps at most one axis: X grid lines first (u from Y, `GlobalZGap`), otherwise Y grid
        /// lines (v from Z, `GlobalYGap`). It then leaves add mode and runs the cross-section
        /// girder/stringer command with the resulting coordinate axis. Last, it switches point
        /// picking to manual tracking.
        /// </summary>
        private void AddGirderStringerByClick(SurfaceConceptBase panel, UVSegment segment,
            GALDALOR.Commons.StructuralModel.ClickData data)
        {
            string u = string.Empty;
            string v = string.Empty;

            // The data-flow suspension covers only the snapping step; the creation command below
            // runs outside it.
            using (new GALDALOR.Commons.Plugin.Service.Model.SuspendDataFlowServiceScope())
            {
                if (DynamicGeometry.Settings.Instance.EnableSnapToGrid && DrawingHost.DrawingControl.Drawing.CoordinateGrid.GridLines.IsSnappedX
                                    && data.CanUseGlobalZDistRef)
                {
                    u = _drawingManager.GridManager.GetNodeSnapFromUList(data.Y);
                    data.DistRef = EnumDistRef.GlobalZGap;
                }
                else if (DynamicGeometry.Settings.Instance.EnableSnapToGrid && DrawingHost.DrawingControl.Drawing.CoordinateGrid.GridLines.IsSnappedY
                    && data.CanUseGlobalYDistRef)
                {
                    v = _drawingManager.GridManager.GetNodeSnapFromVList(data.Z);
                    data.DistRef = EnumDistRef.GlobalYGap;
                }
            }

            // Add mode is ended, and the receiver cleared, before the creation command runs.
            DisableAddMode();

            // Any distance reference other than `GlobalYGap`, including one left unchanged by the
            // snapping, selects the Z coordinate.
            EnumCoordinate coordinate
                = data.DistRef == EnumDistRef.GlobalYGap ? EnumCoordinate.Y : EnumCoordinate.Z;

            MouseCursor.SetBusyState();

            CrossSectionCommands.CreateGirderStringer(
                !string.IsNullOrEmpty(u) ? u : data.Y.ToString(CultureInfo.InvariantCulture) + "m",
                !string.IsNullOrEmpty(v) ? v : data.Z.ToString(CultureInfo.InvariantCulture) + "m",
                coordinate, panel, segment);

            _eventAggregator.Publish(new GALDALOR.Commons.Plugin.Messages.PointPickerModeChanged
            {
                Sender = this,
                Mode = GALDALOR.Commons.Plugin.Messages.PointPickerMode.TrackPointsManually
            });
        }

        /// <summary>
        /// Stores the receiver, then turns on the choose mode that matches T. A T other than node,
        /// stiffener or figure leaves the receiver set with no mode started.
        /// </summary>
        public void EnableChooseMode<T>(Commands addReceiver)
        {
            _addModeReceiver = addReceiver;

            if (typeof(T) == typeof(UVNode))
            {
                SetChooseNode(true);
            }

            if (typeof(T) == typeof(Stiffener))
            {
                SetChooseStiffener(true);
            }

            if (typeof(T) == typeof(IFigure))
            {
                SetChooseObject(true);
            }
        }

        /// <summary>
        /// Enables editing mode specified by command receiver,
        /// where T is the type of object that can be added to the geometry
        /// </summary>
        /// <typeparam name="T">object type that can be added to geometry</typeparam>
        /// <param name="addReceiver">object that specifies editing mode</param>
        public Behavior EnableAddMode<T>(Commands addReceiver)
        {
            // The receiver is stored before any mode starts, because the stiffener branch reads
            // its dialog flags to pick a mode.
            _addModeReceiver = addReceiver;

            if (typeof(T) == typeof(Stiffener))
            {
                // Dialog flags are tested in order and the first open one wins, so a
                // long-stiffener dialog takes priority over the main-frame and transverse ones.
                if (_addModeReceiver.IsNewLongStiffenersDialogOpen)
                {
                    SetAddStiffener(true);
                }
                else if (_addModeReceiver.IsNewMainFrameDialogOpen)
                {
                    return SetAddTrvStiffener(true, TrvStiffenerBehaviorMode.MainFrame);
                }
                else if (_addModeReceiver.IsNewTrvStiffenersDialogOpen)
                {
                    return SetAddTrvStiffener(true, TrvStiffenerBehaviorMode.BulkThGdrTrvMode);
                }

                else if (_addModeReceiver.IsNewGeneralStiffenersDialogOpen)
                {
                    // Starts a general stiffener path in the receiver; the out value is discarded
                    // and no behavior is returned.
                    _addModeReceiver.StartDefiningNewGeneralStiffenerPath(out var _);
                }
                else if (_addModeReceiver.IsCopyScantlingsDialogOpen)
                {
                    return SetCopyStiffener(ScantlingsAddMode.CopyStiffener);
                }
            }
            else if (typeof(T) == typeof(PlateStrake))
            {
                SetAddPlate(true, ScantlingsAddMode.AddPlate);
            }
            else if (typeof(T) == typeof(GeneralPlate))
            {
                SetAddPlate(true, ScantlingsAddMode.AddGeneralPlate);
            }
            else if (typeof(T) == typeof(CutOut))
            {
                return SetDetailedCutOut(true);
            }

            // Null is also returned for modes that did start (long stiffener, general stiffener,
            // plates), so callers cannot use null to detect failure.
            return null;
        }

        /// <summary>
        /// Exits editing mode
        /// </summary>
        public void DisableAddMode()
        {
            // Behavior and mode flags are reset before the receiver is dropped, then the cursor
            // returns to default.
            ResetBehavior(true);
            ResetAddModes();
            _addModeReceiver = null;
            ChangeCursor(CursorMode.Default);
        }

        /// <summary>
        /// Toggles adding single node to model.
        /// SetAddNode(false) can be used to stop adding node without resetting add/edit mode.
        /// </summary>
        public bool SetAddNode(bool? isEditable, GALDALOR.Commons.Plugin.Messages.AddNodeType type = GALDALOR.Commons.Plugin.Messages.AddNodeType.Geometry, int maxNodes = int.MaxValue)
        {
            // Null only clears the flag and cursor without touching the drawing behavior.
            if (!isEditable.HasValue)
            {
                _isAddNode = false;
                RaisePropertyChanged(nameof(IsAddNodeChecked));
                ChangeCursor(CursorMode.Default);
                return false;
            }
            // False while active stops the behavior and returns true; false while inactive falls
            // through and ends up returning false.
            if (!isEditable.Value && _isAddNode)
            {              
                ResetBehavior(true);
                ChangeCursor(CursorMode.Default);
                return true;
            }

            ResetAddModes();

            // Adding nodes needs a selected general panel; without one the mode is switched off
            // and false is returned.
            GeneralPanel panel = GetSelectedGeneralPanel();
            if (panel == null)
            {
                _isAddNode = false;
                RaisePropertyChanged(nameof(IsAddNodeChecked));
                ChangeCursor(CursorMode.Default);

                return false;
            }

            // True when the flag is still set after `ResetAddModes` falls through to the default
            // cursor and returns false.
            if (isEditable.Value && !_isAddNode)
            {
                _isAddNode = true;
                SetUvNodeBehavior(panel, type, maxNodes);
                ChangeCursor(CursorMode.AddNode);
                RaisePropertyChanged(nameof(IsAddNodeChecked));
                return true;
            }

            ChangeCursor(CursorMode.Default);
            return false;
        }

        /// <summary>
        /// Records the edit-position receiver so node selections also reach it, then toggles node
        /// choosing.
        /// </summary>
        public bool SetChooseNode(EditStiffenerPositionViewModel sender, bool? isEditable)
        {
            _editPositionReceiver = sender;
            return SetChooseNode(isEditable);
        }

        /// <summary>
        /// Toggles choosing a single node in the model.
        /// SetChooseNode(false) can be used to stop choosing a node without resetting add/edit mode.
        /// </summary>
        public bool SetChooseNode(bool? isEditable)
        {
            // Same three-way toggle as `SetAddNode`, but no panel is needed and no property change
            // is raised.
            if (!isEditable.HasValue)
            {
                _isChooseNode = false;
                ChangeCursor(CursorMode.Default);
                return false;
            }
            if (!isEditable.Value && _isChooseNode)
            {
               
                ResetBehavior(true);
                ChangeCursor(CursorMode.Default);
                return true;
            }

            ResetAddModes();

            if (isEditable.Value && !_isChooseNode)
            {
                _isChooseNode = true;
                ChangeCursor(CursorMode.AddNode);
                SetUvNodePickerBehavior();
                return true;
            }

            ChangeCursor(CursorMode.Default);
            return false;
        }

        /// <summary>
        /// Choosing a stiffener needs the current selected scantlings object to be a Panel. When it
        /// is not, false is returned and the cursor is left unchanged.
        /// </summary>
        public bool SetChooseStiffener(bool? isEditable)
        {
            if (!isEditable.HasValue)
            {
                _isChooseStiffener = false;
                ChangeCursor(CursorMode.Default);
                return false;
            }

            if (!isEditable.Value && _isChooseStiffener)
            {
                ResetBehavior(true);
                ChangeCursor(CursorMode.Default);
                return true;
            }

            ResetAddModes();

            Panel currentObject = _scantlingDraw2DHelper.CurrentSelectedScObject as Panel;

            if (isEditable.Value && !_isChooseStiffener && currentObject != null)
            {
                _isChooseStiffener = true;
                ChangeCursor(CursorMode.AddLongStiff);
                SetStiffenerPickerBehavior(currentObject);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Same toggle pattern, installing the object-picker behavior with the select-object
        /// cursor.
        /// </summary>
        private bool SetChooseObject(bool? isEditable)
        {
            if (!isEditable.HasValue)
            {
                _isChooseObject = false;
                ChangeCursor(CursorMode.Default);
                return false;
            }
            if (!isEditable.Value && _isChooseObject)
            {
                ResetBehavior(true);
                ChangeCursor(CursorMode.Default);
                return true;
            }
            ResetAddModes();

            if (isEditable.Value && !_isChooseObject)
            {
                _isChooseObject = true;
                ChangeCursor(CursorMode.SelObject);
                SetObjectPickerBehavior();
                return true;
            }

            ChangeCursor(CursorMode.Default);
            return false;
        }
        /// <summary>
        /// Grid-line choosing follows the same toggle, but never changes the cursor.
        /// </summary>
        public bool SetChooseGridLine(bool? isEditable, GALDALOR.Commons.Plugin.Messages.GridPickerMode mode, GALDALOR.Commons.Plugin.Messages.ObjectPickerMode objectMode)
        {
            if (!isEditable.HasValue)
            {
                _isChooseGridLine = false;
                return false;
            }
            if (!isEditable.Value && _isChooseGridLine)
            {
                ResetBehavior(true);
                return true;
            }

            ResetAddModes();

            if (isEditable.Value && !_isChooseGridLine)
            {
                _isChooseGridLine = true;
                SetCoordinatePickerBehavior(mode, objectMode);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Toggles adding strakes to model.
        /// SetAddPlate(false) can be used to stop adding strakes without resetting add/edit mode.
        /// </summary>
        public bool SetAddPlate(bool? isEditable, ScantlingsAddMode mode)
        {
            if (!isEditable.HasValue)
            {
                _isAddPlate = false;
                RaisePropertyChanged(nameof(IsAddPlateChecked));
                return false;
            }
            if (!isEditable.Value && _isAddPlate)
            {
                ResetBehavior(true);
                return true;
            }

            ResetAddModes();

            if (isEditable.Value && !_isAddPlate)
            {
                _isAddPlate = true;
                SetAddScantlingsBehavior(_scantlingDraw2DHelper.CurrentStructuralObject, mode);
                RaisePropertyChanged(nameof(IsAddPlateChecked));
                ChangeCursor(CursorMode.AddPlate);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Toggles adding stiffeners to model.
        /// SetAddStiffener(false) can be used to stop adding stiffeners without resetting add/edit mode.
        /// </summary>
        public bool SetAddStiffener(bool? isEditable)
        {
            if (!isEditable.HasValue)
            {
                _isAddStiffener = false;
                ChangeCursor(CursorMode.Default);
                RaisePropertyChanged(nameof(IsAddStiffenerChecked));
                return false;
            }
            if (!isEditable.Value && _isAddStiffener)
            {
                ResetBehavior(true);
                ChangeCursor(CursorMode.Default);
                return true;
            }
            
            ResetAddModes();

            if (isEditable.Value && !_isAddStiffener)
            {
                _isAddStiffener = true;
                // Clears the stored transverse-stiffener behavior before the longitudinal
                // add-scantlings behavior is installed.
                _addTrvStiffener = null;
                SetAddScantlingsBehavior(_scantlingDraw2DHelper.CurrentStructuralObject, ScantlingsAddMode.AddStiffener);
                RaisePropertyChanged(nameof(IsAddStiffenerChecked));
                ChangeCursor(CursorMode.AddLongStiff);
                return true;
            }
            ChangeCursor(CursorMode.Default);
            return false;
        }

        /// <summary>
        /// Installs the copy-stiffener behavior, creating it on first use and reusing it after
        /// that. Other behaviors are detached from events only when the drawing is not already
        /// using it. It sets the copy flag, shows the first-pick cursor and returns the instance.
        /// </summary>
        public Behavior SetCopyStiffener(ScantlingsAddMode mode)
        {
            // On the first call `_copyTrvStiffener` is still null, so this comparison fails and
            // the current behaviors are detached.
            if (!DrawingHost.DrawingControl.Drawing.Behavior.Equals(_copyTrvStiffener))
            {
                DetachBehaviorsFromEvents();
            }

            if (_copyTrvStiffener == null)
            {
                _copyTrvStiffener = new CopyTrvStiffenerBehavior();
            }
            
            _copyStiffener = true;
            if (!DrawingHost.DrawingControl.Drawing.Behavior.Equals(_copyTrvStiffener))
            {
                DrawingHost.DrawingControl.Drawing.Behavior = _copyTrvStiffener;
            }
            ChangeCursor(CursorMode.TrvStiffenerPick1);
            return _copyTrvStiffener;
        }
        #endregion
    }
}
