/*
 * Switches the 2D drawing between interaction behaviors and handles the events those behaviors
 * raise while nodes, plates, stiffeners, cut-outs and girders/stringers are edited. Most
 * Set...Behavior methods follow one pattern: detach handlers from the current behavior if it is
 * not the target, create the target lazily in its field and reuse it afterwards, refresh its
 * settings, then assign it to Drawing.Behavior. SetCurrentBehavior reattaches one of the already
 * created behaviors according to the mode flags, falling back to the custom dragger. The node
 * handlers build up a general panel node by node, register undo for the panel's creation and
 * publish cross-section change and add-node mode messages through the event aggregator.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.GeneralPanels;
using GALDALOR.Commons.SurfaceGeometry.Interfaces;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;
using GALDALOR.Nauticus.CrossSection.Plugin;
using GALDALOR.Nauticus.CrossSection.Plugin.Commands;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using GALDALOR.Nauticus.FrameTable.Plugin.Model;
using GALDALOR.Nauticus.FrameTable.Plugin.Utils;
using GALDALOR.Nauticus.HullGeometry.Figures;
using GALDALOR.Nauticus.Scantlings.Plugin.Helpers;
using GALDALOR.Nauticus.Scantlings.Plugin.Views;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.ModelCore;
using DynamicGeometry;
using GALDALOR.Obrezo.HullGeometry.Figures;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ViewModel
{
    public partial class EditorViewViewModel : Observable, IDataFlowTarget, IViewCaseProvider, IProjection2DProvider
    {
        #region Properties

        /// <summary>
        /// Visible only when a 2D geometry helper exists, the view is YZ or flat, and
        /// CrossSectionCommands reports that a girder/stringer can be created; in every other case
        /// it is collapsed.
        /// </summary>
        public Visibility AddGirderStringerVisible
        {
            get
            {
                if (_geometryDraw2DHelper != null
                    && (CurrentViewCase == PanelViewModeEnum.YZView || CurrentViewCase == PanelViewModeEnum.FlatView))
                {
                    if (CrossSectionCommands.CanCreateGirderStringer())
                    {
                        return Visibility.Visible;
                    }
                }

                return Visibility.Collapsed;
            }
        }

        /// <summary>
        /// These checked flags are plain field wrappers without change notification; setting one
        /// does not switch the behavior, and SetCurrentBehavior reads the backing fields to decide
        /// what to attach.
        /// </summary>
        public bool IsAddNodeChecked
        {
            get { return _isAddNode; }
            set { _isAddNode = value; }
        }

        public bool IsChooseNodeChecked
        {
            get { return _isChooseNode; }
            set { _isChooseNode = value; }
        }

        public bool IsChooseObjectChecked
        {
            get { return _isChooseObject; }
            set { _isChooseObject = value; }
        }

        public bool IsChooseStiffenerChecked
        {
            get { return _isChooseStiffener; }
            set {_isChooseStiffener = value; }
        }

        public bool IsAddPlateChecked
        {
            get { return _isAddPlate; }
            set { _isAddPlate = value; }
        }

        public bool IsAddStiffenerChecked
        {
            get { return _isAddStiffener; }
            set { _isAddStiffener = value; }
        }

        public bool IsAddDetailedCutOutChecked
        {
            get { return _isAddDetailedCutOut; }
            set { _isAddDetailedCutOut = value; }
        }

        public bool IsAddGirderStringerChecked
        {
            get { return _isAddGirderStringer; }
            set { _isAddGirderStringer = value; }
        }

        public bool IsChooseGridLineChecked
        {
            get { return _isChooseGridLine; }
            set { _isChooseGridLine = value; }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Precondition: Drawing.Behavior must be non-null, because Equals is called on it before
        /// anything else. Handlers are detached only when a different behavior is attached, so an
        /// already attached node creator keeps its handlers.
        /// </summary>
        private void SetUvNodeBehavior(GeneralPanel panel, AddNodeType type, int maxNodes)
        {
            if (!DrawingHost.DrawingControl.Drawing.Behavior.Equals(_nodeCreator))
            {
                DetachBehaviorsFromEvents();
            }

            if (_nodeCreator == null)
            {
                _nodeCreator = new UvNodeCreator
                {
                    CurrentPanel = panel,
                    Type = type,
                    MaxNumberOfPoints = maxNodes
                };
            }
            else
            {
                // Reusing the existing creator keeps one instance per view model; CurrentPanel
                // must be non-null here for the Equals call.
                if (!_nodeCreator.CurrentPanel.Equals(panel))
                {
                    _nodeCreator.CurrentPanel = panel;
                }

                _nodeCreator.Type = type;
                _nodeCreator.MaxNumberOfPoints = maxNodes;
                // Clears any drag and rubberband line left from the previous add-node session, so
                // the new type and point limit start from a clean state.
                _nodeCreator.ResetMoving();
                _nodeCreator.ClearRubberband();
            }

            // Assigned only after configuration, so the drawing never holds the creator with the
            // previous panel, type or limit.
            if (!DrawingHost.DrawingControl.Drawing.Behavior.Equals(_nodeCreator))
            {
                DrawingHost.DrawingControl.Drawing.Behavior = _nodeCreator;
            }
        }

        /// <summary>
        /// Needs no configuration: the picker is created once and then only reattached.
        /// </summary>
        private void SetUvNodePickerBehavior()
        {
            if (!DrawingHost.DrawingControl.Drawing.Behavior.Equals(_uvNodePicker))
            {
                DetachBehaviorsFromEvents();
            }

            if (_uvNodePicker == null)
            {
                _uvNodePicker = new UvNodePicker();
            }

            if (!DrawingHost.DrawingControl.Drawing.Behavior.Equals(_uvNodePicker))
            {
                DrawingHost.DrawingControl.Drawing.Behavior = _uvNodePicker;
            }
        }

        /// <summary>
        /// The panel is given at creation or swapped in when a different panel is passed; an equal
        /// panel leaves the picker untouched.
        /// </summary>
        private void SetStiffenerPickerBehavior(Panel panel)
        {
            if (!DrawingHost.DrawingControl.Drawing.Behavior.Equals(_stiffenerPicker))
            {
                DetachBehaviorsFromEvents();
            }

            if (_stiffenerPicker == null)
            {
                _stiffenerPicker = new StiffenerPicker()
                {
                    Panel = panel
                };
            }
            else if (!_stiffenerPicker.Panel.Equals(panel))
            {
                _stiffenerPicker.Panel = panel;
            }

            if (!DrawingHost.DrawingControl.Drawing.Behavior.Equals(_stiffenerPicker))
            {
                DrawingHost.DrawingControl.Drawing.Behavior = _stiffenerPicker;
            }
        }

        private void SetObjectPickerBehavior()
        {
            if (!DrawingHost.DrawingControl.Drawing.Behavior.Equals(_objectPicker))
            {
                DetachBehaviorsFromEvents();
            }

            if (_objectPicker == null)
            {
                _objectPicker = new ObjectPicker();
            }

            if (!DrawingHost.DrawingControl.Drawing.Behavior.Equals(_objectPicker))
            {
                DrawingHost.DrawingControl.Drawing.Behavior = _objectPicker;
            }
        }

        /// <summary>
        /// Mode, object mode and the YZ-grid reference flag are rewritten on every call, even when
        /// the picker is already attached, so a changed application setting takes effect on the
        /// next call.
        /// </summary>
        private void SetCoordinatePickerBehavior(GridPickerMode mode, ObjectPickerMode objectMode)
        {
            if (!DrawingHost.DrawingControl.Drawing.Behavior.Equals(_coordinatePickerBehavior))
            {
                DetachBehaviorsFromEvents();
            }

            if (_coordinatePickerBehavior == null)
            {
                _coordinatePickerBehavior = new CoordinatePickerBehavior();
            }

            _coordinatePickerBehavior.Mode = mode;
            _coordinatePickerBehavior.ObjectMode = objectMode;
            _coordinatePickerBehavior.UseReferencesToYZGrid = Properties.Settings.Default.UseReferencesToYZGrid;

            if (!DrawingHost.DrawingControl.Drawing.Behavior.Equals(_coordinatePickerBehavior))
            {
                DrawingHost.DrawingControl.Drawing.Behavior = _coordinatePickerBehavior;
            }
        }

        /// <summary>
        /// Returns the attached cut-out behavior to the caller; it has no settings to refresh.
        /// </summary>
        private Behavior SetAddDetailedCutOutBehavior()
        {
            if (!DrawingHost.DrawingControl.Drawing.Behavior.Equals(_addDetailedCutOut))
            {
                DetachBehaviorsFromEvents();
            }

            if (_addDetailedCutOut == null)
            {
                _addDetailedCutOut = new AddDetailedCutOutBehavior();
            }

            if (!DrawingHost.DrawingControl.Drawing.Behavior.Equals(_addDetailedCutOut))
            {
                DrawingHost.DrawingControl.Drawing.Behavior = _addDetailedCutOut;
            }

            return _addDetailedCutOut;
        }

        /// <summary>
        /// The mode is set after attaching, on every call, so calling again with another mode
        /// updates the already attached instance.
        /// </summary>
        private Behavior SetAddTrvStiffenerBehavior(TrvStiffenerBehaviorMode mode)
        {
            if (!DrawingHost.DrawingControl.Drawing.Behavior.Equals(_addTrvStiffener))
            {
                DetachBehaviorsFromEvents();
            }

            if (_addTrvStiffener == null)
            {
                _addTrvStiffener = new AddTrvStiffenerBehavior();
            }

            if (!DrawingHost.DrawingControl.Drawing.Behavior.Equals(_addTrvStiffener))
            {
                DrawingHost.DrawingControl.Drawing.Behavior = _addTrvStiffener;
            }

            _addTrvStiffener.Mode = mode;
            return _addTrvStiffener;
        }

        /// <summary>
        /// The projection is refreshed from the current view on every call, so the behavior always
        /// works in the projection of the current view case.
        /// </summary>
        private void SetAddScantlingsBehavior(StructuralObject strObj, ScantlingsAddMode mode)
        {
            if (!DrawingHost.DrawingControl.Drawing.Behavior.Equals(_addScantlingItem))
            {
                DetachBehaviorsFromEvents();
            }

            if (_addScantlingItem == null)
            {
                _addScantlingItem = new AddScantlingsItemBehavior();
            }

            _addScantlingItem.Mode = mode;
            _addScantlingItem.Projection = GetCurrentProjection(out _);

            // SelectedPanel is cleared first so a panel from an earlier use never survives. The
            // add-mode receiver takes priority even when its own SelectedPanel is null; only
            // without a receiver is the 2D helper's current selection used, and only if it is a
            // Panel.
            _addScantlingItem.SelectedPanel = null;
            if (_addModeReceiver != null)
            {
                _addScantlingItem.SelectedPanel = _addModeReceiver.SelectedPanel;
            }
            else
            {
                if (_scantlingDraw2DHelper.CurrentSelectedScObject is Panel selPanel)
                {
                    _addScantlingItem.SelectedPanel = selPanel;
                }
            }

            if (!DrawingHost.DrawingControl.Drawing.Behavior.Equals(_addScantlingItem))
            {
                DrawingHost.DrawingControl.Drawing.Behavior = _addScantlingItem;
            }
        }

        private void SetAddGirderStringerBehavior()
        {
            if (!DrawingHost.DrawingControl.Drawing.Behavior.Equals(_girderStringerCreator))
            {
                DetachBehaviorsFromEvents();
            }

            if (_girderStringerCreator == null)
            {
                _girderStringerCreator = new AddGirderStringerBehavior();
            }

            if (!DrawingHost.DrawingControl.Drawing.Behavior.Equals(_girderStringerCreator))
            {
                DrawingHost.DrawingControl.Drawing.Behavior = _girderStringerCreator;
            }
        }

        /// <summary>
        /// Unlike the other setters this tolerates a null host, control, drawing or behavior.
        /// behaviorChanged is true when the dragger exists but nothing is attached, when no dragger
        /// exists but something is attached, or when a different behavior is attached. With no
        /// dragger and no behavior all three are false.
        /// </summary>
        private void SetCustomDraggerBehavior()
        {
            var behaviorChanged = (_customDragger != null && DrawingHost?.DrawingControl?.Drawing?.Behavior == null) ||
                (_customDragger == null && DrawingHost?.DrawingControl?.Drawing?.Behavior != null) ||
                (DrawingHost?.DrawingControl?.Drawing?.Behavior?.Equals(_customDragger) == false);

            if (behaviorChanged)
            {
                if (DrawingHost?.DrawingControl?.Drawing != null)
                {
                    DrawingHost.DrawingControl.Drawing.Behavior = null;
                }
                DetachBehaviorsFromEvents();
            }

            // Creating the dragger forces behaviorChanged to true, so a newly created dragger is
            // always attached when a drawing exists.
            if (_customDragger == null)
            {
                _customDragger = new CustomDragger(this, this);
                behaviorChanged = true;
            }

            if (behaviorChanged)
            {
                if (DrawingHost?.DrawingControl?.Drawing != null)
                {
                    DrawingHost.DrawingControl.Drawing.Behavior = _customDragger;
                }
            }
        }

        /// <summary>
        /// Handlers are detached unconditionally before reattaching. Branch order sets priority:
        /// plate add, then scantlings stiffener add, then transverse stiffener add (reached only
        /// when no scantlings behavior exists), node add, girder/stringer add, and otherwise the
        /// dragger. Each branch also hands the drawing to the behavior it attaches.
        /// </summary>
        private void SetCurrentBehavior()
        {
            DetachBehaviorsFromEvents();

            var panel = GetSelectedGeneralPanel();
            if (_isAddPlate && _addScantlingItem != null)
            {
                DrawingHost.DrawingControl.Drawing.Behavior = _addScantlingItem;
                _addScantlingItem.Drawing = DrawingHost.DrawingControl.Drawing;
            }
            else if (_isAddStiffener && _addScantlingItem != null)
            {
                DrawingHost.DrawingControl.Drawing.Behavior = _addScantlingItem;
                _addScantlingItem.Drawing = DrawingHost.DrawingControl.Drawing;
            }
            else if (_isAddStiffener && _addTrvStiffener != null)
            {
                DrawingHost.DrawingControl.Drawing.Behavior = _addTrvStiffener;
                _addTrvStiffener.Drawing = DrawingHost.DrawingControl.Drawing;
            }
            else if (_isAddNode && ((panel != null) || (_nodeCreator != null)))
            {
                if (_nodeCreator == null)
                {
                    throw new Exception("_nodeCreator null - should not happen!");
                }
                // When the creator is already attached only its panel is synchronized with the
                // current selection.
                if (!DrawingHost.DrawingControl.Drawing.Behavior.Equals(_nodeCreator))
                {
                    DrawingHost.DrawingControl.Drawing.Behavior = _nodeCreator;
                    _nodeCreator.Drawing = DrawingHost.DrawingControl.Drawing;
                }
                else if (!_nodeCreator.CurrentPanel.Equals(panel))
                {
                    _nodeCreator.CurrentPanel = panel;
                }
            }
            else if (_isAddGirderStringer && _girderStringerCreator != null)
            {
                if (_girderStringerCreator == null)
                {
                    SetAddGirderStringerBehavior();
                }
                else
                {
                    DrawingHost.DrawingControl.Drawing.Behavior = _girderStringerCreator;
                    _girderStringerCreator.Drawing = DrawingHost.DrawingControl.Drawing;
                }
            }
            else
            {
                // A missing dragger is created through SetCustomDraggerBehavior; an existing one
                // is attached and given the drawing only when another behavior is active.
                if (_customDragger == null)
                {
                    SetCustomDraggerBehavior();
                }
                else if (!DrawingHost.DrawingControl.Drawing.Behavior.Equals(_customDragger))
                {
                    DrawingHost.DrawingControl.Drawing.Behavior = _customDragger;
                    _customDragger.Drawing = DrawingHost.DrawingControl.Drawing;
                }
            }
        }

        /// <summary>
        /// Each type is tested with its own if rather than else-if, so a behavior matching more
        /// than one of these types has each matching set of handlers removed. Removing a handler
        /// that is not subscribed is a no-op for C# events, so calling this repeatedly is harmless.
        /// </summary>
        private void DetachBehaviorsFromEvents()
        {
            if (DrawingHost.DrawingControl.Drawing.Behavior is Dragger dragger)
            {
                dragger.PreviewMouseMoveCoordinates -= EditorViewViewModel_PreviewMouseMoveCoordinates;
            }

            if (DrawingHost.DrawingControl.Drawing.Behavior is UvNodeCreator nodeCreator)
            {
                nodeCreator.NodeAdded -= EditorViewViewModel_NodeAdded;
                nodeCreator.AddNodeModeExit -= EditorViewViewModel_AddNodeModeExit;
                nodeCreator.AddNodeModeReset -= EditorViewViewModel_AddNodeModeReset;
                nodeCreator.AddNodeModeChangeCursor -= EditorViewViewModel_AddNodeChangeCursor;
            }

            if (DrawingHost.DrawingControl.Drawing.Behavior is UvNodePicker nodePicker)
            {
                nodePicker.OnItemSelected -= EditorViewViewModel_UvNodeSelected;
            }

            if (DrawingHost.DrawingControl.Drawing.Behavior is ObjectPicker objectPicker)
            {
                objectPicker.OnItemSelected -= EditorViewViewModel_ObjectSelected;
            }

            if (DrawingHost.DrawingControl.Drawing.Behavior is StiffenerPicker stiffenerPicker)
            {
                stiffenerPicker.OnItemSelected -= EditorViewViewModel_StiffenerSelected;
            }

            if (DrawingHost.DrawingControl.Drawing.Behavior is CoordinatePickerBehavior coordinatePicker)
            {
                coordinatePicker.OnCoordinateObjectSelected -= EditorViewViewModel_CoordinateObjectSelected;
            }

            if (DrawingHost.DrawingControl.Drawing.Behavior is CustomDragger customDragger)
            {
                customDragger.NodesMoved -= EditorViewViewModel_NodesMoved;
                customDragger.ChangeCursorEvent -= EditorViewViewModel_CustomDraggerChangeCursor;
            }

            if (DrawingHost.DrawingControl.Drawing.Behavior is AddScantlingsItemBehavior scanltingsBehavior)
            {
                scanltingsBehavior.OnItemAdded -= EditorViewViewModel_ScantlingsItemAdded;
            }

            if (DrawingHost.DrawingControl.Drawing.Behavior is AddTrvStiffenerBehavior addTrvBehavior)
            {
                addTrvBehavior.OnItemSelected -= EditorViewViewModel_TrvStiffenerOnSelected;
            }

            if (DrawingHost.DrawingControl.Drawing.Behavior is AddDetailedCutOutBehavior addDetailedCutOutBehavior)
            {
                addDetailedCutOutBehavior.OnItemSelected -= EditorViewViewModel_AddDetailedCutOutOnSelected;
            }

            if (DrawingHost.DrawingControl.Drawing.Behavior is AddGirderStringerBehavior girderStringer)
            {
                girderStringer.OnItemAdded -= EditorViewViewModel_GirderStringerAdded;
            }

            if (DrawingHost.DrawingControl.Drawing.Behavior is CopyTrvStiffenerBehavior copyTrvStiffRel)
            {
                copyTrvStiffRel.OnItemSelected -= EditorViewViewModel_CopyTrvStiffenerOnSelected;
                copyTrvStiffRel.OnItemMoving -= EditorViewViewModel_CopyTrvStiffenerOnMoving;
            }
        }

        /// <summary>
        /// Drawing coordinates are scaled by 1000 and printed as whole numbers in invariant
        /// culture; for example U = 12.3456 becomes "12346". When the projection's U axis is named
        /// "x" (case-insensitive) and the workspace holds a frame table, U is shown as the frame
        /// expression for the frame at that scaled position. The result is "u, v" in Coordinates;
        /// currentPoint is not changed.
        /// </summary>
        private void EditorViewViewModel_PreviewMouseMoveCoordinates(Point previousPoint, ref Point currentPoint)
        {
            var x = string.Format(CultureInfo.InvariantCulture, "{0:0}", currentPoint.X * 1000);

            var proj = GetCurrentProjection(out _);
            if (proj != null && string.Equals(proj.GetUAxisName(), "x", StringComparison.OrdinalIgnoreCase))
            {
                var p = PluginWorkspace.CurrentInstance().Children.OfType<FrameTable.Plugin.Model.FrameTable>().FirstOrDefault();

                if (p != null)
                    x = FrameUtils.FrameToFrameExpression(p.GetFrameNoAtPos(currentPoint.X * 1000));
            }

            Coordinates =
                $@"{x}, {string.Format(CultureInfo.InvariantCulture, "{0:0}", currentPoint.Y * 1000)}";
        }

        /// <summary>
        /// Does nothing when no one subscribes to CursorChanged.
        /// </summary>
        private void ChangeCursor(CursorMode mode)
        {
            CursorChanged?.Invoke(mode);
        }

        /// <summary>
        /// An error shows the error cursor; otherwise the add-node cursor is shown.
        /// </summary>
        private void EditorViewViewModel_AddNodeChangeCursor(bool error)
        {
            ChangeCursor(error ? CursorMode.Error : CursorMode.AddNode);
        }

        /// <summary>
        /// An error shows the error cursor; otherwise the default cursor is restored.
        /// </summary>
        private void EditorViewViewModel_CustomDraggerChangeCursor(bool error)
        {
            ChangeCursor(error ? CursorMode.Error : CursorMode.Default);
        }

        /// <summary>
        /// Receives the clicked U/V position from the node creator. Nodes for panels whose parent
        /// is a general UV path go to the path handler. Otherwise a cross-section part must be
        /// current, and a node is added to the selected general panel, creating that panel in the
        /// model first when it has no parent part yet.
        /// </summary>
        private void EditorViewViewModel_NodeAdded(double doubleU, double doubleV)
        {
            var generalPanel = GetSelectedGeneralPanel();

            if (generalPanel?.GetParent() is GeneralUVPath)
            {
                EditorViewViewModel_ScantlingsPathNodeAdded(doubleU, doubleV);
                return;
            }

            if (!(_scantlingDraw2DHelper.CurrentStructuralPart is CrossSectionPart currentCrossSectionPart))
            {
                LogService.Error(Constants.LogServiceModellingCategory, "Failed to find the current cross section.", null, true);
                return;
            }

            // A panel without a parent part is not yet in the model, so a new general panel is
            // created with the same curved and outer-shell defaults, and work continues with the
            // first panel of the part's last 3D panel.
            if (generalPanel != null && generalPanel.ParentPart == null)
            {
                CrossSectionCommands.Current.CreateGeneralPanel(generalPanel.IsCurvedDefault, generalPanel.IsOuterShellDefault);

                generalPanel = currentCrossSectionPart.GeneralPanel3Ds.LastOrDefault()?.GeneralPanels.FirstOrDefault();
            }

            if (generalPanel == null)
            {
                LogService.Error(Constants.LogServiceModellingCategory, "Please select Panel before adding node.", null, true);
                return;
            }

            // Transverse bulkhead panels keep the segment the node lies on; all other panels snap
            // segments according to the snapping setting.
            var segmentSnapping = generalPanel.ParentPart is ITransverseBulkheadPart
                ? SegmentSnapOptions.KeepOriginalSegment
                : SegmentSnapOptions.SnapAccordingToSnappingSetting;

            var input = GetInputData(new Point(doubleU, doubleV), generalPanel, NodeSnapOptions.SetAsMaster, segmentSnapping);

            // A null input aborts silently: no node is created and no change is published.
            if (input == null)
            {
                return;
            }

            // The first two nodes are created inside an InitializationScope. When a node brings
            // the count to two, the suspended undo actions are collected and registered as one
            // composite "Create general panel" action with the panel's definition script. Example:
            // an empty panel gets one node and no undo entry; the next click makes two nodes and
            // registers the composite action; later nodes are created directly.
            if (generalPanel.UVNodes.Count < 2)
            {

                using (new InitializationScope(false))
                {
                    generalPanel.CreateNode(input, isSegmentStraight: !generalPanel.IsCurvedDefault);
                }

                if (generalPanel.UVNodes.Count >= 2)
                {
                    NauticusHullUndoRedoService.EndUnsafeSuspend(out var undoRedoActions);
                    NewCompositeGeneralScantlingsPanel3DUndoRedoAction.CreateAndAdd(generalPanel.NodeSurface,
                        CrossSectionScriptCommands.GetDefinitionScript(generalPanel.NodeSurface),
                        "Create general panel", undoRedoActions);
                }
            }
            else
            {
                generalPanel.CreateNode(input, isSegmentStraight: !generalPanel.IsCurvedDefault);
            }

            // Every successful path publishes one CrossSectionChanged for the current part so
            // listeners redraw it.
            _eventAggregator.Publish(new CrossSectionChanged(CrossSectionChangeAction.Create, CrossSectionChangeMode.ValueChanged, currentCrossSectionPart));
        }

        /// <summary>
        /// Leaving add-node mode lifts the selection-update suppression before invalid panels are
        /// handled, so the selection that follows is no longer held back.
        /// </summary>
        private void EditorViewViewModel_AddNodeModeExit(GeneralPanel panel, AddNodeType type)
        {
            Commands.AvoidUpdateSelectionDuringAddNode = false;

            HandleInvalidPanelsInAddNodeMode(panel, type);

            // Needed to update checkboxes.
            _eventAggregator.Publish(new AddNodeModeChanged { Mode = AddNodeMode.Off });
        }

        /// <summary>
        /// GridCuts ends the mode. Plate seam, stiffener and cut-out start defining the next item
        /// through the add-mode receiver if one exists. Any other type throws.
        /// </summary>
        private void EditorViewViewModel_AddNodeModeReset(GeneralPanel panel, AddNodeType type)
        {
            HandleInvalidPanelsInAddNodeMode(panel, type);

            switch (type)
            {
                case AddNodeType.GridCuts:
                    // Needed to update checkboxes.
                    _eventAggregator.Publish(new AddNodeModeChanged { Mode = AddNodeMode.Off });
                    break;
                case AddNodeType.PlateSeam:
                    _addModeReceiver?.StartDefiningANewGeneralPlateSeam();
                    break;
                case AddNodeType.Stiffener:
                    _addModeReceiver?.StartDefiningNewGeneralStiffenerPath(out _);
                    break;
                case AddNodeType.Cutout:
                    _addModeReceiver?.AddCutOutCmd();
                    break;
                default:
                    throw new ArgumentOutOfRangeException("type", type, null);
            }
        }

        /// <summary>
        /// Acts only on a null panel or one with fewer than two nodes. Grid cuts reselect the
        /// geometry part in the workspace and publish the selection. A panel with exactly one node
        /// also triggers a CrossSectionChanged, as a value change for grid cuts and a group change
        /// otherwise; a null panel compares unequal to one and publishes none.
        /// </summary>
        private void HandleInvalidPanelsInAddNodeMode(GeneralPanel panel, AddNodeType type)
        {
            if (panel == null || panel.UVNodes.Count < 2)
            {
                var eventAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();
                var geometryPart = _geometryDraw2DHelper.CurrentGeometryPart;

                if (type == AddNodeType.GridCuts)
                {
                    // Panel is invalid so we spam the CurrentInstance Workspace to update the selected items that we need
                    PluginWorkspace.CurrentInstance()?.SelectionContext.SetSelected(geometryPart);
                    eventAggregator.Publish(new SelectionChanged { Sender = this, Item = geometryPart as IWorkspaceItem, Selected = geometryPart });
                }

                if (panel?.UVNodes.Count == 1)
                {
                    eventAggregator.Publish(new CrossSectionChanged(CrossSectionChangeAction.Create, type == AddNodeType.GridCuts ?
                        CrossSectionChangeMode.ValueChanged : CrossSectionChangeMode.GroupChange, geometryPart as ICrossSectionPart));
                }
            }
        }

        #endregion
    }
}
